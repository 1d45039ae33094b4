using FH.MessageBox;
using UnityEngine;

/// <summary>
/// Online battle scene (FishHuntOnline): the seats, the local player's seat record, the round
/// result, and leaving the room.
/// </summary>
public class FHSceneOnlineController : MonoBehaviour {
    /// <summary>
    /// Final result push: trophies and scores indexed by seat location, the table money won by
    /// the top seat, the player's gold after the round and the boss flag.
    /// </summary>
    class FinalResult { public int[] trophy; public int[] score; public long tableMoney; public long gold; public int boss; }

    public FHPlayerController[] players;
    public BFUIOnlineResult resultPanel;
    [HideInInspector]
    public OnlineUser userMe;

    void Start() {
        if (FHNetworkManager.client != null)
            FHNetworkManager.client.getFinalResult += OnFinalResult;
    }

    void OnDestroy() {
        if (FHNetworkManager.client != null)
            FHNetworkManager.client.getFinalResult -= OnFinalResult;
    }

    public void OnFinalResult(string json) {
        FinalResult r = JsonUtility.FromJson<FinalResult>(json);
        resultPanel.tableGoldController.goldLabel.text = r.tableMoney.ToString();
        resultPanel.SetupResult(r.trophy, r.score, r.tableMoney, r.gold, r.boss, resultPanel.tableGoldTarget.transform.position);
    }

    /// <summary>
    /// Leaves the room and goes back to the table lobby to find another match.
    /// </summary>
    public void LogoutRoomWithRetry() {
        leaveRoom("TablesRoom");
    }

    /// <summary>
    /// Answer to "leave the battle?": Yes leaves the room for the main menu.
    /// </summary>
    public bool UserClose(DialogResult result) {
        if (result != DialogResult.Yes)
            return false;
        leaveRoom("MainMenu");
        return true;
    }

    private void leaveRoom(string sceneName) {
        FHNetworkManager.SendMessageToServer(new GameMessage(GameMessagesToServer.MeLeaveCurrentRoom));
        SingletonMono<FHSceneManager>.instance.LoadSceneWithLoading(sceneName);
    }
}
