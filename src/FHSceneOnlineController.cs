using System.Collections;
using FH.MessageBox;
using UnityEngine;

/// <summary>
/// Online battle scene (FishHuntOnline): the seats, the local player's seat record, the round
/// result, and leaving the room.
/// </summary>
public class FHSceneOnlineController : MonoBehaviour {
    /// <summary>
    /// Final result push (7), as SetupResult takes it: trophies and scores indexed by seat location,
    /// the table money won by the top seat, the player's gold after the round and the boss flag;
    /// then the player's new country and global ranks.
    /// </summary>
    class FinalResult { public int[] trophy; public int[] getscore; public long tableMoney; public long playergold; public int boss; public int rankCountry; public int rankGlobal; }

    public FHPlayerController[] players;
    public BFUIOnlineResult resultPanel;
    [HideInInspector]
    public OnlineUser userMe;

    /// <summary>Seats the room's players as the room client knows them.</summary>
    void Start() {
        FHNetworkManager.ConnectRoomServer();
        foreach (OnlineUser user in FHNetworkManager.client.fhRoomOnlinePlay.users) {
            players[user.location].playerOnline = user;
            players[user.location].playerName = user.name;
            if (user.uid == SingletonMono<FHPlayerProfile>.instance.memberID)
                userMe = user;
        }
        FHNetworkManager.client.getFinalResult += OnFinalResult;
    }

    void OnDestroy() {
        FHNetworkManager.client.getFinalResult -= OnFinalResult;
    }

    public void OnFinalResult(string json) {
        FinalResult result = JsonUtility.FromJson<FinalResult>(json);
        resultPanel.tableGoldController.goldLabel.text = result.tableMoney.ToString();
        resultPanel.SetupResult(result.trophy, result.getscore, result.tableMoney, result.playergold, result.boss, resultPanel.tableGoldTarget.transform.position);
        StartCoroutine(updateRank(result.rankCountry, result.rankGlobal));
    }

    /// <summary>The ranks go to the result once its rows are shown (the player's row is marked then).</summary>
    private IEnumerator updateRank(int rankCountry, int rankGlobal) {
        while (!resultPanel.resultItemControllers.Exists(c => c.isMyRank))
            yield return null;
        resultPanel.UpdateRank(rankCountry, rankGlobal);
    }

    /// <summary>
    /// Leaves the room and goes back to the table lobby to find another match.
    /// </summary>
    public void LogoutRoomWithRetry() {
        FHTableRoomController.rejoinZone = FHNetworkManager.client.roomType;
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
