/*
 * Room join kinds, with none at 0, and bet and diamond at 1 and 2.
 */
using UnityEngine;

public enum SocketJoinRoomType
{
	none = 0,
	roomTypeBet = 1,
	roomTypeDiamond = 2
}
