/*
 * Paired stages where each ongoing state is followed by its finished one.
 */
using UnityEngine;
using SocketIOClient.Messages;
using SocketIOClient;


public enum getGoldState {
	None,
	Working, Worked,
	Moving, Moved,
	Removing, Removed,
}
