/*
 * Changes the player's nickname in two steps: the typed name is first checked with the server,
 * then OK sends the change. validNickName and isChecked tie OK to the exact text that passed the
 * check, so editing the text after a check makes OK refuse it. A successful change counts up
 * user_name_changed, and while that count is above zero, OnEnable disables the input and the check
 * button.
 */
using System.Collections;
using FH.MessageBox;
using UnityEngine;

public class BFNicknameDialog : MonoBehaviour
{
    public UIInput input;
    public UILabel checkLabel;
    public UIButton checkButton;
    public UIButton okButton;
    public UIButton cancelButton;

    /// <summary>
    /// The text the server last reported as available; OnOkButton_Click compares it with the
    /// current input.
    /// </summary>
    string validNickName;
    bool isChecked;

    void OnEnable()
    {
        validNickName = string.Empty;
        isChecked = false;
        checkLabel.text = string.Empty;
        input.value = SingletonMono<FHPlayerProfile>.instance.user_name;
        // OK stays disabled until a check passes.
        okButton.isEnabled = false;

        // Any earlier change locks the name, leaving only OK and cancel usable.
        if (SingletonMono<FHPlayerProfile>.instance.user_name_changed > 0)
        {
            input.enabled = false;
            checkButton.isEnabled = false;
        }        
    }

    public void OnCheckButton_Click()
    {
        // Empty input and names over 12 characters are rejected locally, without a request; a
        // 13-character name, for example, shows the too-long message.
        if (string.IsNullOrEmpty(input.value) || input.value.Length > 12)
        {
            checkLabel.text = FHLocalization.instance.GetString((int)LocalizeIds.CELEBRITY_ERROR_NICKNAME_LONG);
            return;
        }

        // The callback runs when the reply arrives, and it reads the input at that moment.
        FHHttpClient.UserInfor.CheckNickName(input.value, (CheckNickNameResponse response) =>
        {
            if (response.resultCode == FHHttpClient.OK)
            {
                if (response.isAvail)
                {
                    checkLabel.text = string.Empty;
                    validNickName = input.value;
                    isChecked = true;
                    okButton.isEnabled = true;
                }
                else
                {
                    checkLabel.text = FHLocalization.instance.GetString((int)LocalizeIds.CELEBRITY_NICKNAME_DUPLICATED);
                }
            }
            else
            {
                GuiManager.instance.ShowError(response.resultCode, null, string.Empty, MessageBoxButtons.OK);
                okButton.isEnabled = false;
            }
        });
    }

    public void OnOkButton_Click()
    {
        // Both conditions are needed: text edited after a passing check no longer equals
        // validNickName.
        if (isChecked && validNickName == input.value)
        {
            FHHttpClient.ChangeNickName(SingletonMono<FHPlayerProfile>.instance.memberID, validNickName, (int status, SimpleJSON.JSONNode json) =>
            {
                if (status == FHHttpClient.OK)
                {
                    SingletonMono<FHPlayerProfile>.instance.user_name_changed++;
                    // The stored name comes from the reply's data.user_name rather than from the
                    // text that was sent.
                    SingletonMono<FHPlayerProfile>.instance.user_name = json["data"]["user_name"].Value;
                    FHMainMenuPanel.instance.UpdateUserInfo();
                }
                else
                {
                    GuiManager.instance.ShowError(status, null,
                        FHLocalization.instance.GetString((int)LocalizeIds.FRIEND_END_FRIEND_DENIED), MessageBoxButtons.OK);
                }

                // The dialog closes after either outcome.
                OnCancelButton_Click();
            });
        }
        else { checkLabel.text = FHLocalization.instance.GetString((int)LocalizeIds.CELEBRITY_INVALID_NICKNAME); }
    }

    public void OnCancelButton_Click()
    {
        gameObject.GetComponent<TweenScale>().PlayReverse();
        StartCoroutine(OnClose());
    }

    IEnumerator OnClose()
    {
        yield return new WaitForSeconds(gameObject.GetComponent<TweenScale>().duration);
        gameObject.SetActive(false);
    }
}
