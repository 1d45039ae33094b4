using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Online table lobby (scene TablesRoom): the players joined to the match being made, whether it
/// started, and the time-out of the wait.
/// </summary>
public class FHTableRoomController : MonoBehaviour {
    [HideInInspector]
    public BFUIWaitingRoom WaitingDialog;
    [HideInInspector]
    public int joinPlayers;
    [HideInInspector]
    public bool isStarted;

    private Coroutine timeOut;

    /// <summary>
    /// Runs onTimeOut after the given seconds unless the match has started by then.
    /// </summary>
    public void CheckTimeOutJoin(float seconds, Action onTimeOut) {
        stopTimeOut();
        timeOut = StartCoroutine(waitJoin(seconds, onTimeOut));
    }

    private IEnumerator waitJoin(float seconds, Action onTimeOut) {
        yield return new WaitForSeconds(seconds);
        timeOut = null;
        if (!isStarted)
            onTimeOut();
    }

    /// <summary>
    /// Entry for the room server's news: players joined so far and whether the match started.
    /// </summary>
    public void UpdateJoinPlayers(int count, bool started) {
        joinPlayers = count;
        isStarted = started;
        if (started)
            stopTimeOut();
        if (WaitingDialog != null)
            WaitingDialog.RefreshDialog();
    }

    /// <summary>
    /// Leaves the waiting room; does nothing once the match has started.
    /// </summary>
    public void CancelJoinRoom() {
        if (isStarted)
            return;
        stopTimeOut();
        joinPlayers = 0;
        FHNetworkManager.SendMessageToServer(new GameMessage(GameMessagesToServer.MeLeaveWaitingRoom));
    }

    private void stopTimeOut() {
        if (timeOut != null)
            StopCoroutine(timeOut);
        timeOut = null;
    }
}
