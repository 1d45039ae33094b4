/*
 * Fills a scrollable grid with gift rows fetched from the server each time the dialog is shown,
 * and tears them down when it closes. OnBeginShow clears old rows, shows the waiting indicator and
 * requests the gift list. On success it instantiates one row per item, choosing the chest prefab
 * or the plain prefab by type code, and tracks each row in itemlist. On failure it shows an error
 * whose dismissal closes the dialog. OnClose destroys the tracked rows, hides the panel, reloads
 * gift totals and may run closeCallback, while RemoveBoxItem drops a single row from the grid.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using FH;

public class BFUIBox : UIBaseDialogHandler
{
    #region public functions
    public override void OnInit()
    {

    }

    public bool isChestBox(BoxType boxType)
    {
        // Both bounds are exclusive, so type codes 11 through 99 count as chests while 10 and 100
        // do not.
        return ((int)boxType) > 10 && ((int)boxType) < 100;
    }

    public override void OnBeginShow(object parameter)
    {
        // The indicator stays visible until the response callback hides it, on success or failure
        // alike.
        ShowWaiting(true);
        // Rows from an earlier showing are destroyed first, so reopening the dialog does not stack
        // duplicates.
        RemoveItems();
        FHHttpClient.BoxItem.RequestGiftsInfo(delegate (BoxItemInfoResponse response)
        {
            ShowWaiting(false);
            if (response.resultCode == FHHttpClient.OK)
            {
                List<BoxItemInfo> items = response.listItem;
                for (int ii = 0; ii < items.Count; ++ii)
                {
                    BoxItemInfo item = items[ii];
                    Debug.LogWarning("box item :"+ item.expireTime);
                    GameObject itemObject = null;
                    if(isChestBox(item.type))
                    {
                        itemObject = GameObject.Instantiate(chestGiftPrefab);
                    }
                    else
                    {
                        itemObject = GameObject.Instantiate(itemPrefab);
                    }
                    // Keeping the row here is what lets RemoveItems destroy it later.
                    itemlist.Add(itemObject);
                    itemObject.SetActive(true);
                    itemObject.GetComponent<BFUIBoxItemController>().Setup(this, item);
                    // Only the first row gets the tutorial arrow and highlight, and only while the
                    // gift tutorial is unfinished.
                    if(ii == 0 && !SavedSettings.instance.finishGiftTutorial)
                    {
                        arrowController.followObject = itemObject.GetComponent<BFUIBoxItemController>().getButton;
                        arrowController.gameObject.SetActive(true);
                        itemObject.GetComponent<BFUIBoxItemController>().ActiveTutorial(true);
                    }
                    // Assigning transform.parent keeps the world scale, so the local scale is
                    // reset afterwards to match the grid.
                    itemObject.transform.parent = grid.transform;
                    itemObject.transform.localScale = new Vector3(1, 1, 1);
                    // Layout and scroll position are refreshed after every added row, not once at
                    // the end.
                    grid.Reposition();
                    scrollView.ResetPosition();
                }
            }
            else
            {
                // The error dialog's callback closes this dialog and returns true.
                SingletonMono<GuiManager>.instance.ShowError(response.resultCode, DialogResult => { OnClose(); return true; }, string.Empty);
            }

        });
    }

    public void OnClose()
    {
        RemoveItems();
        GuiManager.HidePanel(SingletonMono<GuiManager>.instance.guiBFBox);
        BFUIBoxTotal.LoadGiftTotal();
        // closeCallback runs only when the current scene is named "FishHuntSingle", even if it is
        // set.
        if((closeCallback!=null) && (SingletonMono<FHSceneManager>.instance.GetCurrentSceneName() == "FishHuntSingle"))
        {
            closeCallback();
        }

    }

    void RemoveItems()
    {
        for(int ii=0; ii < itemlist.Count; ++ii)
        {
            GameObject.DestroyImmediate(itemlist[ii]);
        }
        itemlist.Clear();
    }
    public override void OnBeginHide(object parameter)
    {
        base.OnBeginHide(parameter);
    }

    public void RemoveBoxItem(BFUIBoxItemController item)
    {
        // The row is destroyed only if it is one of the grid's children; the grid is repositioned
        // either way.
        for(int ii=0; ii < grid.GetChildList().Count; ++ii)
        {
            if(item.transform == grid.GetChildList()[ii])
            {
                grid.RemoveChild(item.transform);
                GameObject.DestroyImmediate(item.transform.gameObject);
                break;
            }
        }
        grid.Reposition();
    }

    public void ShowWaiting(bool isWaiting)
    {
        // A missing indicator is tolerated, and the call then does nothing.
        if(waitingObject != null)
        {
            waitingObject.SetActive(isWaiting);
        }
    }
    #endregion
    #region public variables
    public Action closeCallback;
    public UIScrollView scrollView;
    public UIGrid grid;
    public GameObject itemPrefab;
    public GameObject chestGiftPrefab;
    public ArrowController arrowController;
    public GameObject waitingObject;
    #endregion
    #region protected variables
    List<GameObject> itemlist = new List<GameObject>();
   
    #endregion
}
