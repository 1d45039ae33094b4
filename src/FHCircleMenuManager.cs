/*
 * Collects every FHCircleMenu in the scene and lets one menu close the gold-pack menus of all the
 * others. Init must run before HideAllGoldPacksMenusExcept, since circleMenus stays null until it
 * does.
 */
using UnityEngine;

public class FHCircleMenuManager : SingletonMono<FHCircleMenuManager>
{
    #region public functions
    public FHCircleMenuManager()
    {
    }

    public void Init()
    {
        circleMenus = FindObjectsOfType(typeof(FHCircleMenu)) as FHCircleMenu[];
    }

    public void HideAllGoldPacksMenusExcept(FHCircleMenu menu)
    {
        for (int ii = 0; ii < circleMenus.Length; ii++)
        {
            if (circleMenus[ii] == menu)
            {
                continue;
            }
            // A menu qualifies if it is showing gold packs or currently rotating to them; toggling
            // that type on it is meant to close it.
            if (((circleMenus[ii].IsShowed() == true)
                    && (circleMenus[ii].GetCurrentMenuType() == FHCircleMenuType.GoldPacks))
                || (circleMenus[ii].GetCurrentRotatingType() == FHCircleMenuType.GoldPacks))
            {
                circleMenus[ii].Toggle(FHCircleMenuType.GoldPacks);
            }
        }
    }
    #endregion

    #region public variables
    public FHCircleMenu[] circleMenus;
    #endregion
}
