/*
 * Waiting-room dialog for table matching that acts only in the TablesRoom scene. Showing it binds
 * the room controller, registers itself as that controller's WaitingDialog, starts a join timeout
 * that closes the panel, and lights one slot per joined player. OnBeginHide cancels the join when
 * a controller is bound.
 */
using UnityEngine;
using System;

public class BFUIWaitingRoom : UIBaseDialogHandler {
    public  GameObject[] objPlayers;
    public  GameObject btnCancel;

    private FHTableRoomController battleLobby;
    private int joinedCount;

    public override void OnInit()
    {
    }

    public override void OnBeginShow(object parameter){
        if(!SingletonMono<FHSceneManager>.instance.GetCurrentSceneName().Equals("TablesRoom")){
            return;
        }
        if (parameter is FHTableRoomController)
        {
            battleLobby = (FHTableRoomController)parameter;
            battleLobby.WaitingDialog = this;
        }
        battleLobby.CheckTimeOutJoin(FHUtils.MATCHING_TIME_OUT, delegate
        {
            OnClose();
        });
        Debug.LogWarning("update player : "+battleLobby.joinPlayers);
        RefreshDialog();
    }

    public override void OnBeginHide(object parameter){
        if (battleLobby != null)
            battleLobby.CancelJoinRoom();
    }

    public void OnClose()
    {
        GuiManager.HidePanel(SingletonMono<GuiManager>.instance.guiBFWaitingRoom);
    }

    public void RefreshDialog()
    {
        joinedCount = battleLobby.joinPlayers;

        // Slots below the joined count are shown and the rest hidden: 2 joined with 4 slots shows
        // slots 0 and 1.
        for (int i = 0; i < objPlayers.Length; i++)
        {
            if (i < joinedCount)
                objPlayers[i].SetActive(true);
            else
                objPlayers[i].SetActive(false);
        }
        // After the match starts, cancelling is no longer offered.
        if (battleLobby.isStarted)
            btnCancel.SetActive(false);
    }
}
