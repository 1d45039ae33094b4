/*
 * Drives an options panel with two tabs: tab 0 shows the option switch and tab 1 shows the board,
 * whose list is reloaded each time that tab is chosen. OnInit collects the two tab controllers and
 * selects tab 0, while OnBeginShow closes the language, nickname, avatar and country dialogs on
 * every show. Clicks on Tab0 or Tab1 go through OnClickTab, which calls OnTabChanged only when the
 * selection changes. The remaining handlers open the sub-dialogs with a scale tween.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using FH;
using static FHHttpClient;


public class BFUIOption : UIBaseDialogHandler
{
    public GameObject boardTab;
    public BFControlSwitch selectOption;
    public GameObject selectBoard;

    public GameObject tabs;
    public GameObject dialogLanguage;
    public GameObject dialogAvatar;
    public GameObject dialogNickname;
    public GameObject dialogCountry;
    public GameObject tutorialChangeNickname;
    
    /// <summary>
    /// Holds the two tab controllers in the order Tab0, Tab1. OnTabChanged indexes this list
    /// directly, so OnInit must fill it first.
    /// </summary>
    private List<UIShopTabController> tabControllers = new List<UIShopTabController>();
    private int currentTabStartID = 0;
    /// <summary>
    /// Selected tab index: 0 shows the option switch and 1 shows the board.
    /// </summary>
    private int currentTabSelectedID = 0;

    public override void OnInit()
    {
        dialogLanguage.SetActive(false);
        dialogNickname.SetActive(false);
        dialogAvatar.SetActive(false);
        tabControllers.Clear();
        // Tab0 and Tab1 must each exist under tabs. If one is missing, FindChild returns null and
        // the .gameObject access throws.
        for (int i = 0; i < 2; i++)
        {
            UIShopTabController tabController = tabs.transform.FindChild("Tab" + i).gameObject.GetComponent<UIShopTabController>();
            tabControllers.Add(tabController);
        }
        // Applies the initial selection, tab 0, so the option switch is visible and the board is
        // hidden.
        OnTabChanged();
    }

    void Update()
    {
        // The hint shows only when the gun tutorial is done, the name-change counter is 0 and the
        // nickname dialog is closed. It is re-checked every frame, so closing the dialog brings
        // the hint back.
        if (SingletonMono<FHPlayerProfile>.instance.finishTutorialGun && SingletonMono<FHPlayerProfile>.instance.user_name_changed == 0 && !dialogNickname.activeSelf)
        {
            tutorialChangeNickname.SetActive(true);
        }
        else
        {
            tutorialChangeNickname.SetActive(false);
        }
    }

    public override void OnBeginShow(object parameter)
    {
        dialogLanguage.SetActive(false);
        dialogNickname.SetActive(false);
        dialogAvatar.SetActive(false);
        dialogCountry.SetActive(false);
        selectOption.Init();
    }

    public void OnClose()
    {
        // An open language dialog gets its OnCancel before the panel hides.
        if (dialogLanguage.activeSelf)
        {
            dialogLanguage.GetComponent<BFUILanguage>().OnCancel();
        }

        GuiManager.HidePanel(SingletonMono<GuiManager>.instance.guiBFOption);
    }

    void OnClick()
    {
        GameObject go = UICamera.selectedObject;
        // Only objects named Tab0 or Tab1 are handled; any other selected object is ignored.
        switch (go.name)
        {
            case "Tab0":
            case "Tab1":
                OnClickTab(go);
                break;
        }
    }

    private void OnClickTab(GameObject tab)
    {
        UIShopTabController tabController = tab.GetComponent<UIShopTabController>();
        // Clicking the tab that is already selected does nothing, so the board is not reloaded
        // again.
        if (currentTabSelectedID != tabController.dataIndex)
        {
            currentTabSelectedID = tabController.dataIndex;
            OnTabChanged();
        }
    }

    /// <summary> on category is selected </summary>
    private void OnTabChanged()
    {
        int endIndex = currentTabStartID + 2 - 1;
        int targetIndex = 0;
        // With currentTabStartID at 0, this loop covers indexes 0 and 1, and targetIndex equals i.
        // Tab i is highlighted when it is the selected one, and it gets dataIndex i, which
        // OnClickTab reads back.
        for (int i = currentTabStartID; i <= endIndex; i++)
        {
            tabControllers[i].SetActive(true);
            if (i == currentTabSelectedID)
            {
                tabControllers[targetIndex].SetState(true);
            }
            else
            {
                tabControllers[targetIndex].SetState(false);
            }
            tabControllers[targetIndex].dataIndex = i;
            targetIndex += 1;
        }

        if (currentTabSelectedID == 0)
        {
            selectOption.gameObject.SetActive(true);
            selectBoard.SetActive(false);
        }
        else if (currentTabSelectedID == 1)
        {
            selectOption.gameObject.SetActive(false);
            selectBoard.SetActive(true);
            // Choosing the board tab requests the board list from the server each time.
            selectBoard.GetComponent<BoardController>().ShowBoard();
        }
    }

    public void OnSuggestShortcutClick()
    {
        // Switches to the tab held in boardTab, but only if it is not already selected. It then
        // opens the board editor in write mode.
        OnClickTab(boardTab);
        selectBoard.GetComponent<BoardController>().WriteBoard();
    }
    
    public void OnLanguage()
    {
        dialogLanguage.SetActive(true);
        StartCoroutine(OnOpenLanguage());
    }

    IEnumerator OnOpenLanguage()
    {
        // Waits one frame after activating the dialog before playing its tween and calling Init.
        yield return null;
        dialogLanguage.GetComponent<TweenScale>().PlayForward();
        dialogLanguage.GetComponent<BFUILanguage>().Init();
    }

    public void OnAvatar()
    {
        dialogAvatar.SetActive(true);
        dialogAvatar.GetComponent<TweenScale>().PlayForward();
    }

    public void OnCountry()
    {
        dialogCountry.SetActive(true);
        dialogCountry.GetComponent<TweenScale>().PlayForward();
    }

    public void OnNickname()
    {
        // A name that has already been changed at least once cannot be changed here. An OK-only
        // notice is shown instead, and the nickname dialog stays closed.
        if (SingletonMono<FHPlayerProfile>.instance.user_name_changed > 0)
        {
            GUIMessageDialog.Show((result) =>
            {
                return true;
            }, ManualSingletonMono<FHLocalization>.instance.GetString(FHLocalization.TID.BF_PLUGIN_NOTIFY_RETYPE_NICK),
                ManualSingletonMono<FHLocalization>.instance.GetString(FHLocalization.TID.COD_FIREARMS_SURE),
                FH.MessageBox.MessageBoxButtons.OK);
            return;
        }
        dialogNickname.SetActive(true);
        dialogNickname.GetComponent<TweenScale>().PlayForward();
    }
    
}
