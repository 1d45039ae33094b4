/*
 * Request codes with explicit values, grouped as 0 to 20, 100 to 104, and 1000.
 */
using UnityEngine;

public enum RequestType
{
	Ping = 0,
	Login  = 1,
	MyInformation = 11,
	Rooms = 12,
	JoinWaittingRoom = 20,

	Ranking = 100,
	Message = 101,
	GetZones = 102,
	GetRooms = 103,
	InWaitingRoom = 104,


	TestDB = 1000


}
