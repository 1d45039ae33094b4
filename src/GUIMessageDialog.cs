using System;
using FH.MessageBox;
using UnityEngine;

/// <summary>
/// Message box. The message, caption, buttons and callback of the box on show are kept in static
/// state, so a box can be shown and answered even where the scene has no dialog object.
/// </summary>
public class GUIMessageDialog : UIBaseDialogHandler
{
    public UILabel contentLabel;
    public UILabel captionLabel;
    public GameObject cancelButton;

    public static string content;
    public static string caption;
    public static MessageBoxButtons buttons;
    public static bool isShowing;
    static Func<DialogResult, bool> s_Callback;

    public static void Show(Func<DialogResult, bool> callback, string content, string caption, MessageBoxButtons buttons = MessageBoxButtons.OK, Vector2 position = default(Vector2), bool isStacked = false, bool isModal = false)
    {
        GUIMessageDialog.content = content;
        GUIMessageDialog.caption = caption;
        GUIMessageDialog.buttons = buttons;
        s_Callback = callback;
        isShowing = true;
        Debug.Log("Message [" + caption + "] " + content);
        GUIMessageDialog dialog = SingletonMono<GuiManager>.instance.guiMessageDialog;
        if (dialog != null)
        {
            GuiManager.ShowPanel(dialog);
        }
    }

    public override void OnBeginShow(object parameter)
    {
        contentLabel.text = content;
        captionLabel.text = caption;
        cancelButton.SetActive(buttons != MessageBoxButtons.OK);
    }

    /// <summary>
    /// The box closes before the callback runs, so the callback may show another box.
    /// </summary>
    public static void Close(DialogResult result)
    {
        Func<DialogResult, bool> callback = s_Callback;
        s_Callback = null;
        isShowing = false;
        GUIMessageDialog dialog = SingletonMono<GuiManager>.instance.guiMessageDialog;
        if (dialog != null)
        {
            GuiManager.HidePanel(dialog);
        }
        if (callback != null)
        {
            callback(result);
        }
    }

    public void OnOkClick()
    {
        Close(buttons == MessageBoxButtons.YesNo ? DialogResult.Yes : buttons == MessageBoxButtons.RetryCancel ? DialogResult.Retry : DialogResult.Ok);
    }

    public void OnCancelClick()
    {
        Close(buttons == MessageBoxButtons.YesNo ? DialogResult.No : DialogResult.Cancel);
    }
}
