/*
 * Shows the ranking list for the tab the player picks. OnInit hands each tab this dialog, and
 * showing the dialog reloads the current tab. A tab click records currentType, updates every tab,
 * clears the grid and shows the waiting marker. It then asks the server for that ranking; for the
 * friend tab of a Facebook player, it first fetches the playing friends' ids. A reply counts only
 * if its tab is still current.
 */
using System.Collections.Generic;
using UnityEngine;
using ZalteVo.Facebook;

/// <summary>
/// The ranking dialog: its tabs report clicks here; the chosen tab shows as selected and its list
/// is asked from the server, one row cloned from itemTemplate per entry. The friend list ranks the
/// player with the Facebook friends who play.
/// </summary>
public class BFUIRanking : UIBaseDialogHandler
{
    public UIRankingTabController[] tabs;
    public BFRankingType currentType;
    public UIGrid grid;
    public UIScrollView scrollView;
    public RankingItemController itemTemplate;
    public GameObject waiting;

    public override void OnInit()
    {
        for (int i = 0; i < tabs.Length; i++)
        {
            tabs[i].Setup(this);
        }
    }

    public override void OnBeginShow(object parameter)
    {
        base.OnBeginShow(parameter);
        OnClickTab(currentType);
    }

    public void OnClickTab(BFRankingType rankType)
    {
        currentType = rankType;
        for (int i = 0; i < tabs.Length; i++)
        {
            tabs[i].SetEnable(rankType);
        }
        NGUITools.DestroyChildren(grid.transform);
        if (waiting != null) waiting.SetActive(true);
        if (rankType == BFRankingType.Friend && SingletonMono<FHPlayerProfile>.instance.IsLoggedByFB())
        {
            // The server request waits for this Facebook call, and the friend ids on the returned
            // page become its id list.
            FBGraph.GetPlayingGameFriends(page => RequestRanking(rankType, page.data.ConvertAll(f => f.id)), 50, 50);
        }
        else
        {
            // Other tabs, and the friend tab of a player not logged in through Facebook, send an
            // empty id list.
            RequestRanking(rankType, new List<string>());
        }
    }

    void RequestRanking(BFRankingType rankType, List<string> fbIds)
    {
        FHHttpClient.GetRanking(rankType, fbIds, delegate (RankingResponse response)
        {
            // A later tab click owns the list.
            if (rankType != currentType) return;
            if (waiting != null) waiting.SetActive(false);
            // On a failed reply or null rankings, the grid stays empty; the waiting marker is
            // already hidden.
            if (response.resultCode != FHHttpClient.OK || response.rankings == null) return;
            // Any type other than Friend or Local draws its rows with the global filter.
            RankingFilter filter = rankType == BFRankingType.Friend ? RankingFilter.FriendFilter : rankType == BFRankingType.Local ? RankingFilter.LocalFilter : RankingFilter.GlobalFilter;
            foreach (RankingItem item in response.rankings)
            {
                // Each clone is parented to the grid at unit scale and origin, and Reposition
                // below lays the rows out.
                RankingItemController row = Instantiate(itemTemplate);
                row.gameObject.SetActive(true);
                row.transform.parent = grid.transform;
                row.transform.localScale = Vector3.one;
                row.transform.localPosition = Vector3.zero;
                row.Init(item, filter);
            }
            grid.Reposition();
            if (scrollView != null) scrollView.ResetPosition();
        });
    }

    public void OnClose()
    {
        GuiManager.HidePanel(SingletonMono<GuiManager>.instance.guiBFRanking);
    }
}
