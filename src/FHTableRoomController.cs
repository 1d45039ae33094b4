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

    /// <summary>The table tutorial and the room its arrow points at.</summary>
    public TableTutorialController tableTutorial;
    public GameObject tutorialRoom;

    /// <summary>Zone joined again on arrival (the result screen's retry sets it).</summary>
    public static int rejoinZone;

    private Coroutine timeOut;

    void Start() {
        tableTutorial.SetTutorialRoom(tutorialRoom);
        IClient client = FHNetworkManager.client;
        FHNetworkManager.ConnectRoomServer();
        client.RegisterHandlerWithCallback(MessagesFromServer.OtherPlayerJoin, null, onSeats);
        client.RegisterHandlerWithCallback(MessagesFromServer.UserLeaveRoom, null, onSeats);
        client.checkedJoinRoomFailed += onJoinResult;
        client.BFcheckedUserOnlineReady += onReady;
        if (rejoinZone > 0)
            JoinZone(rejoinZone);
        rejoinZone = 0;
    }

    void OnDestroy() {
        FHNetworkManager.client.checkedJoinRoomFailed -= onJoinResult;
        FHNetworkManager.client.BFcheckedUserOnlineReady -= onReady;
    }

    /// <summary>
    /// Zone button: asks the room server for a seat at a table of the zone and waits for the match
    /// in the waiting room.
    /// </summary>
    public void JoinZone(int zoneId) {
        joinPlayers = 0;
        isStarted = false;
        GuiManager.ShowPanel(SingletonMono<GuiManager>.instance.guiBFWaitingRoom, this);
        FHNetworkManager.client.SendRequest(new Request_BF_GetRooms(SingletonMono<FHPlayerProfile>.instance.memberID, zoneId), typeof(Response_BF_GetRooms), null);
    }

    private void onSeats(object message) {
        FHRoomOnlinePlay room = FHNetworkManager.client.fhRoomOnlinePlay;
        UpdateJoinPlayers(room.users.Count, room.started);
    }

    private void onJoinResult(bool failed) {
        if (failed && WaitingDialog != null)
            WaitingDialog.OnClose();
    }

    /// <summary>Every seat is ready: the match starts in the online scene.</summary>
    private void onReady(int countReady, string golds, string rubies, int tablemoney) {
        UpdateJoinPlayers(countReady, true);
        if (WaitingDialog != null)
            WaitingDialog.OnClose();
        SingletonMono<FHSceneManager>.instance.LoadSceneWithLoading("FishHuntOnline");
    }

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
