/*
 * Lets the player switch their country between the stored countryCode and the country they logged
 * in from. The login option appears only when the two codes differ, and both flags use the country
 * code as the sprite name. OnOK sends a change to the server; success updates the profile, saves
 * settings and closes, while failure shows the alert and leaves the dialog open.
 */
using UnityEngine;
using System.Collections;

public class BFCountryDialog : MonoBehaviour
{
    public UIToggle myCountry;
    public UISprite countryFlag;
    public UISprite loginFlag;
    public UIToggle loginCountry;

    public UILabel alert;

    void OnEnable()
    {
        RefreshUI();
    }

    void RefreshUI()
    {
        Debug.LogWarning("==="+SingletonMono<FHPlayerProfile>.instance.countryCode+"===="+SingletonMono<FHPlayerProfile>.instance.LoginCountry);
        // When the codes match, the second option is hidden and myCountry is the only choice.
        if(SingletonMono<FHPlayerProfile>.instance.countryCode == SingletonMono<FHPlayerProfile>.instance.LoginCountry)
        {
            loginCountry.gameObject.SetActive(false);
        }
        else
        {
            loginCountry.gameObject.SetActive(true);
            loginFlag.spriteName = SingletonMono<FHPlayerProfile>.instance.LoginCountry;
        }

        // myCountry is turned back on at every refresh, so cancelling or reopening drops any
        // pending pick of the login country.
        myCountry.value = true;
        countryFlag.spriteName = SingletonMono<FHPlayerProfile>.instance.countryCode;
    }

    public void OnOK()
    {
        string newCountryCode = SingletonMono<FHPlayerProfile>.instance.countryCode;

        if (loginCountry.value)
        {
            newCountryCode = SingletonMono<FHPlayerProfile>.instance.LoginCountry;
        }

        // An unchanged code sends no request.
        if (newCountryCode != SingletonMono<FHPlayerProfile>.instance.countryCode)
        {
            FHHttpClient.ChangeCountryCode(newCountryCode,(bool isOK) =>
            {
                if (isOK)
                {
                    SingletonMono<FHPlayerProfile>.instance.countryCode = newCountryCode;
                    FHMainMenuPanel.instance.UpdateUserInfo();
                    // Settings are saved only after the server accepts the new code.
                    SavedSettings.Save();
                    OnCancel();
                }
                else
                {
                    alert.gameObject.SetActive(true);
                }
            });
        }
    }

    public void OnCancel()
    {
        RefreshUI();
        // The alert is hidden on close so that an earlier failure does not show on the next
        // opening.
        alert.gameObject.SetActive(false);
        // hide popup
        gameObject.GetComponent<TweenScale>().PlayReverse();
        StartCoroutine(OnClose());
    }

    IEnumerator OnClose()
    {
        yield return new WaitForSeconds(gameObject.GetComponent<TweenScale>().duration);
        gameObject.SetActive(false);
    }
}
