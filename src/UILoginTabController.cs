/*
 * Handles a dialog tab: on click it clears every tab's selection through its controller, shows its
 * own mode, then marks itself selected.
 */
using UnityEngine;

public class UILoginTabController : UITabController
{
    private LoginSystemController controller;
    public SystemLoginType TabType;

    public void Setup(LoginSystemController controller)
    {
        this.controller = controller;
    }

    /// <summary>
    /// Needs Setup to have run first, since controller is used straight away.
    /// </summary>
    public override void OnTabClick()
    {
        controller.ResetTabSelect();

        switch (TabType)
        {
            case SystemLoginType.Login:
                controller.ShowLogin();
                break;

            case SystemLoginType.Register:
                controller.ShowRegister();
                break;
        }

        SetState(true);
    }

}
