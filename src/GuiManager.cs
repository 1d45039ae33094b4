/*
 * Dialogs are panels assigned in the scene; the static ShowPanel and HidePanel drive their
 * lifecycle hooks and tell UIBaseDialogHandler which are open. The instance methods build prompts
 * on top of GUIMessageDialog: ShowError fills in localized text when no message is given, and the
 * purchase prompts send an OK answer back into ShowPanel with the shop tab to open.
 * HidePanelAfterTime runs its delay on this instance, so it needs the manager in the scene.
 */
using System;
using System.Collections;
using FH.MessageBox;
using UnityEngine;

/// <summary>
/// Holds the scene's dialogs and shows or hides them, plus the error, waiting and purchase
/// suggestion prompts.
/// </summary>
public class GuiManager : SingletonMono<GuiManager>
{
    public Camera uiCamera;
    public GameObject blackBorder;
    public GameObject waitingObject;
    public GUIMessageDialog guiMessageDialog;

    public UIBaseDialogHandler guiDailyGift;
    public UIBaseDialogHandler guiBFShopHandler;
    public UIBaseDialogHandler guiBFShopChestConform;
    public UIBaseDialogHandler guiBFGiftInputNickName;
    public UIBaseDialogHandler guiBFOpenChest;
    public UIBaseDialogHandler guiPackageEvent;
    public UIBaseDialogHandler guiBFRanking;
    public UIBaseDialogHandler guiBFOption;
    public UIBaseDialogHandler guiBFMission;
    public UIBaseDialogHandler guiBFFacebook;
    public UIBaseDialogHandler guiBFBox;
    public UIBaseDialogHandler guiBFLevelUp;
    public UIBaseDialogHandler guiBFMiniGame;
    public UIBaseDialogHandler guiBFGunInventory;
    public UIBaseDialogHandler guiBFGunDetail;
    public UIBaseDialogHandler guiBFWaitingRoom;
    public UIBaseDialogHandler guiLogHandler;

    /// <summary>
    /// OnInit runs once before the first show; then activation (so OnBeginShow may start
    /// coroutines), OnBeginShow(parameter) and OnEndShow.
    /// </summary>
    public static void ShowPanel(UIBaseDialogHandler panel, object parameter = null)
    {
        // isInited guards OnInit, so later shows reuse the panel's first setup.
        if (!panel.isInited)
        {
            panel.isInited = true;
            panel.OnInit();
        }
        // Registered as opened before activation; HidePanel reverses this: hook, deactivate, then
        // Closed.
        UIBaseDialogHandler.Opened(panel);
        panel.gameObject.SetActive(true);
        panel.OnBeginShow(parameter);
        panel.OnEndShow();
    }

    public static void HidePanel(UIBaseDialogHandler panel)
    {
        panel.OnBeginHide(null);
        panel.gameObject.SetActive(false);
        UIBaseDialogHandler.Closed(panel);
    }

    public static void HidePanelAfterTime(UIBaseDialogHandler panel, float time)
    {
        // The delay runs as the manager's coroutine, so it still fires while the panel's own
        // object is inactive, and stops if the manager is destroyed.
        instance.StartCoroutine(HideAfter(panel, time));
    }

    static IEnumerator HideAfter(UIBaseDialogHandler panel, float time)
    {
        yield return new WaitForSeconds(time);
        // Hides even if the panel was hidden or shown again meanwhile, running OnBeginHide once
        // more.
        HidePanel(panel);
    }

    /// <summary>
    /// An empty message shows the generic game error with the code.
    /// </summary>
    public void ShowError(int code, Func<DialogResult, bool> callback, string message = "", MessageBoxButtons buttons = MessageBoxButtons.OK, object extra = null)
    {
        FHLocalization localization = ManualSingletonMono<FHLocalization>.instance;
        if (string.IsNullOrEmpty(message))
        {
            // For example, code 42 gives the text of string 1037 followed by " (42)".
            message = localization.GetString(1037) + " (" + code + ")";
        }
        // The caption is string 2070 whatever the message.
        GUIMessageDialog.Show(callback, message, localization.GetString(2070), buttons);
    }

    public void ShowWaiting(bool isWaiting)
    {
        // Scenes without a waiting object ignore the call.
        if (waitingObject != null)
        {
            waitingObject.SetActive(isWaiting);
        }
    }

    public void ShowRubyPurchaseSuggest(string message)
    {
        ShowPurchaseSuggest(message, BFShopContentType.SelectRubyPack);
    }

    public void ShowHeartPurchaseSuggest(string message)
    {
        ShowPurchaseSuggest(message, BFShopContentType.SelectHeartPack);
    }

    public void ShowGoldPurchaseSuggest(string message)
    {
        ShowPurchaseSuggest(message, BFShopContentType.SelectCoinPack);
    }

    /// <summary>
    /// OK opens the shop on the tab that sells what is missing.
    /// </summary>
    void ShowPurchaseSuggest(string message, BFShopContentType shopType)
    {
        GUIMessageDialog.Show(delegate (DialogResult result)
        {
            // Only Ok opens the shop; Cancel just closes the box.
            if (result == DialogResult.Ok)
            {
                ShowPanel(guiBFShopHandler, shopType);
            }
            return true;
        }, message, ManualSingletonMono<FHLocalization>.instance.GetString(8003), MessageBoxButtons.OKCancel);
    }
}
