using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base of the dialogs GuiManager shows and hides. Actions stacked while a dialog is open run
/// when it closes.
/// </summary>
public class UIBaseDialogHandler : MonoBehaviour
{
    static List<UIBaseDialogHandler> s_OpenDialogs = new List<UIBaseDialogHandler>();
    static List<Action> s_StackedActions = new List<Action>();

    /// <summary>The dialog shown last and still open, or null.</summary>
    public static UIBaseDialogHandler currentDialog
    {
        get
        {
            s_OpenDialogs.RemoveAll(d => d == null);
            return s_OpenDialogs.Count > 0 ? s_OpenDialogs[s_OpenDialogs.Count - 1] : null;
        }
    }

    [NonSerialized]
    public bool isInited;

    public static void StackAction(Action action)
    {
        s_StackedActions.Add(action);
    }

    internal static void Opened(UIBaseDialogHandler dialog)
    {
        s_OpenDialogs.Remove(dialog);
        s_OpenDialogs.Add(dialog);
    }

    internal static void Closed(UIBaseDialogHandler dialog)
    {
        if (!s_OpenDialogs.Remove(dialog) || currentDialog != null) return;
        List<Action> actions = new List<Action>(s_StackedActions);
        s_StackedActions.Clear();
        foreach (Action action in actions)
        {
            action();
        }
    }

    public virtual void OnInit()
    {
    }

    public virtual void OnBeginShow(object parameter)
    {
    }

    public virtual void OnEndShow()
    {
    }

    public virtual void OnBeginHide(object parameter)
    {
    }
}
