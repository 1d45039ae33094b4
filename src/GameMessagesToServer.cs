/*
 * Lists outgoing message codes with explicit numbers in blocks: 0 to 10, 22 to 24, 30, and 101 to
 * 111. Several share their number with MessagesFromServer, such as RoomReady at 4.
 */
using UnityEngine;

public enum GameMessagesToServer
{
	None				= 0,
	JoinFishRoom		= 1,
	SubscribeResult		= 2,
	UnSubscribe			= 3,

	RoomReady			= 4,
	SycnReady			= 5, // Baccarat

	CaptureLogic		= 6,

	FinalResult			= 7,
	Benckmark = 8,
	PlayAuto = 9,
	ReConnect = 10,

	UpdateProperties	= 22,
	MeLeaveCurrentRoom  = 23, 
	MeLeaveWaitingRoom  = 24,


	BattleEnd = 30,

	FigureDown = 101,
	FigureUp = 102,
	FigureMove = 103,
	Shot = 104,
	HitFish = 105,
	UpgradeGun = 106,
	ChangeMoney = 107,
	ChangeLevel = 108,
	StopShot = 109,
	RecivePresent = 110,
	ReflectBullet=111,

}
