/*
 * Lists incoming message codes, and names shared with GameMessagesToServer, such as RoomReady at
 * 4, use the same number.
 */
using UnityEngine;


public enum MessagesFromServer
{
	None,
	Connected = 1,
	SubscribeResult = 2,
	RoomReady = 4,
	SycnReady = 5, // Baccarat
	ClientLogic = 6,
	FinalResult = 7,
	HasError = 10,
	MeLeaveRoom = 23,
	UserLeaveRoom = 25,
	OtherPlayerJoin = 27,
	Notice = 30,
	LevelUp = 31,
	SysTime = 111,
	ChatPublic =1000,
	PlayerJoinChatRoom = 1001,
	open = 2000,
	connect = 2001,

}
