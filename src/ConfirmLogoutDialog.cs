using System;

/// <summary>
/// Logout confirmation. Button 1 is OK and 0 is Cancel; the caller also checks that the typed
/// confirmation equals defaultValue.
/// </summary>
public class ConfirmLogoutDialog : UIBaseDialogHandler
{
    public UIInput confirmInput;
    public string defaultValue;
    private Action<int> callback;

    public void Show(Action<int> callback)
    {
        this.callback = callback;
        confirmInput.value = string.Empty;
        GuiManager.ShowPanel(this);
    }

    public string GetConfirmValue()
    {
        return confirmInput.value;
    }

    public void OnOKClick()
    {
        close(1);
    }

    public void OnCancelClick()
    {
        close(0);
    }

    private void close(int buttonID)
    {
        GuiManager.HidePanel(this);
        if (callback != null)
        {
            callback(buttonID);
        }
    }
}
