/*
 * Runs a login and register dialog. Its child tabs switch the form between the two modes, and the
 * two buttons check the email and password fields before sending a request through
 * FHHttpClient.LoginRequest. The isLoading flag blocks new submissions while a request is pending.
 * On success the email is saved to SavedSettings and the dialog closes through the parent passed
 * to OnBeginShowDialog, so that call must come first.
 */
using UnityEngine;

public class LoginSystemController : MonoBehaviour
{
    SystemLoginType currentLoginSystem;
    BFUIFacebook parentController;
    /// <summary>
    /// Set when a request starts and cleared in its callback. While it is true, the click handlers
    /// return at once, so repeated clicks send no second request.
    /// </summary>
    bool isLoading = false;

    public UIInput emailInput;
    public UIInput passInput;
    public UIInput conformPassInput;

    public UILabel errorLabel;
    public GameObject conformPassLine;
    public GameObject loadingObject;
    public GameObject tabList;

    UILoginTabController[] tabControllers;
    public GameObject loginButton;
    public GameObject registerButton;


    public void OnBeginShowDialog(BFUIFacebook parentController)
    {
        this.parentController = parentController;

        // Children are searched only on the first call, and later calls reuse the cached array.
        if (tabControllers == null)
        {
            tabControllers = gameObject.GetComponentsInChildren<UILoginTabController>();
        }

        // Every tab gets this controller before any tab is clicked, because OnTabClick calls back
        // into ResetTabSelect. The first Login tab is then opened.
        if (tabControllers != null && tabControllers.Length > 0)
        {
            foreach (UILoginTabController controller in tabControllers)
            {
                controller.Setup(this);
            }

            foreach (UILoginTabController controller in tabControllers)
            {
                if (controller.TabType == SystemLoginType.Login)
                {
                    controller.OnTabClick();
                    break;
                }
            }
        }
    }


    /// <summary>
    /// Looks up the child tabs again and clears all of them; the clicked tab marks itself selected
    /// afterwards.
    /// </summary>
    public void ResetTabSelect()
    {
        tabControllers = gameObject.GetComponentsInChildren<UILoginTabController>();

        if (tabControllers != null && tabControllers.Length > 0)
        {
            foreach (UITabController controller in tabControllers)
            {
                controller.SetState(false);
            }
        }
    }


    public void OnButtonClose()
    {
        errorLabel.gameObject.SetActive(false);
        parentController.OnCloseLoginDialog();
    }


    private void Update()
    {
        // Checked every frame, so the request callbacks only need to change isLoading.
        loadingObject.SetActive(isLoading);
    }


    public void OnRegisterClick()
    {
        if (isLoading) return;

        string userMail = emailInput.text;
        string userPass = passInput.text;
        string userConformPass = conformPassInput.text;

        // Checks run in order and the first failure wins. For "a" with "12345" in both password
        // fields, the passwords match, so the missing "@" shows 5009 before the length check runs.
        if (string.IsNullOrEmpty(userMail) || string.IsNullOrEmpty(userPass))
        {
            showError (5013);
            return;
        }
        if (!userPass.Equals(userConformPass))
        {
            showError (5014);
            return;
        }
        if (!userMail.Contains("@"))
        {
            showError (5009);
            return;
        }
        if (userPass.Length < 6)
        {
            showError (5008);
            return;
        }

        isLoading = true;

        FHHttpClient.LoginRequest.RequestRegister(userMail, userPass, (RegisterResponse response) =>
        {
            isLoading = false;

            // The email is saved and the dialog closed only when the result is OK and
            // registerSuccess is true. A result that is not OK shows 5007.
            if (response.resultCode == FHHttpClient.OK)
            {
                if (response.registerSuccess)
                {
                    Debug.LogWarning("register success");
                    SavedSettings.instance.loginEmail = userMail;
                    SavedSettings.Save();
                    OnButtonClose();
                }
            }
            else
            {
                showError (5007);
            }
        });
    }

    void showError(int errorCode)
    {
        // errorCode is a key that FHLocalization turns into the message text.
        errorLabel.text = FHLocalization.instance.GetString(errorCode);
        errorLabel.gameObject.SetActive(true);
    }


    public void OnLoginClick()
    {
        if (isLoading) return;

        string userMail = emailInput.text;
        string userPass = passInput.text;

        if (string.IsNullOrEmpty(userMail) || string.IsNullOrEmpty(userPass))
        {
            showError (5013);
            return;
        }

        login(userMail, userPass);
    }

    void login(string userMail, string userPass)
    {
        isLoading = true;

        FHHttpClient.LoginRequest.RequestLoginByUsername(userMail, userPass, (LoginByUsernameResponse response) =>
        {
            isLoading = false;

            if (response.resultCode == FHHttpClient.OK)
            {
                errorLabel.gameObject.SetActive(false);
                SavedSettings.instance.loginEmail = userMail;
                SavedSettings.Save();
                OnButtonClose();
            }
            else
            {
                // Only the password is cleared, so the user can try again with the same email.
                passInput.text = string.Empty;
                showError (5006);
            }
        });
    }


    public void ShowLogin()
    {
        // Both password fields are emptied on each tab switch, but the email is kept.
        conformPassInput.Set (string.Empty, true);
        passInput.Set (string.Empty, true);
        currentLoginSystem = SystemLoginType.Login;
        conformPassLine.gameObject.SetActive(false);
        loginButton.SetActive(true);
        registerButton.SetActive(false);
        errorLabel.gameObject.SetActive(false);
    }

    public void ShowRegister()
    {
        conformPassInput.Set (string.Empty, true);
        passInput.Set (string.Empty, true);
        currentLoginSystem = SystemLoginType.Register;
        conformPassLine.gameObject.SetActive(true);
        loginButton.SetActive(false);
        registerButton.SetActive(true);
        errorLabel.gameObject.SetActive(false);
    }
}
