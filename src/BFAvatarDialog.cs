/*
 * Lets the player choose between a game avatar picked by level and a downloaded avatar image, and
 * reports the choice to the server. On enable it sets the toggles from the profile's avatarType,
 * then shows the image option only when a cached texture exists or an avatar address is present to
 * load. OnOK sends a changed type through FHHttpClient and, on success, updates the profile and
 * the main menu before closing. Closing plays the TweenScale in reverse and deactivates the object
 * once the tween's duration has passed.
 */
using UnityEngine;
using System.Collections;

public class BFAvatarDialog : MonoBehaviour
{
    public UISprite gameAvatar;
    public UITexture facebookAvatar;
    public UIToggle gameToggle;
    public UIToggle facebookToggle;

    void OnEnable()
    {
        // Toggles are set from the profile first, so the stored choice holds even when LoadAvatar
        // then hides the image toggle.
        ResetToggles();
        LoadAvatar();
    }

    void ResetToggles()
    {
        // Both are cleared so that exactly one ends up on; every avatarType other than Facebook
        // selects the game avatar.
        facebookToggle.value = false;
        gameToggle.value = false;

        if (SingletonMono<FHPlayerProfile>.instance.avatarType == FHPlayerProfile.AvatarType.Facebook)
        {
            facebookToggle.value = true;
        }
        else
        {
            gameToggle.value = true;
        }
    }

    void LoadAvatar()
    {
        // Hidden by default and shown only in the two branches below.
        facebookAvatar.gameObject.SetActive(false);
        facebookToggle.gameObject.SetActive(false);
        if (SingletonMono<FHPlayerProfile>.instance.user_avatar == null)
        {
            if (!string.IsNullOrEmpty(SingletonMono<FHPlayerProfile>.instance.avatar))
            {
                facebookAvatar.gameObject.SetActive(true);
                facebookToggle.gameObject.SetActive(true);

                // The loaded texture is stored in the profile's user_avatar, so later openings
                // take the else branch and need no download.
                ZalteVo.Loader.ImageLoader loader = new ZalteVo.Loader.ImageLoader();
                loader.Load(SingletonMono<FHPlayerProfile>.instance.avatar, (Texture avatar) =>
                {
                    SingletonMono<FHPlayerProfile>.instance.user_avatar = avatar;
                    facebookAvatar.mainTexture = SingletonMono<FHPlayerProfile>.instance.user_avatar;
                });
            }
        }
        else
        {
            facebookAvatar.gameObject.SetActive(true);
            facebookToggle.gameObject.SetActive(true);
            facebookAvatar.mainTexture = SingletonMono<FHPlayerProfile>.instance.user_avatar;
        }

        // The game avatar sprite follows the player's level.
        gameAvatar.spriteName = FHPlayerProfile.GetAvatarName(SingletonMono<FHPlayerProfile>.instance.level);
    }

    public void OnOK()
    {
        // facebookToggle is checked last, so if both toggles were on, Facebook would win.
        FHPlayerProfile.AvatarType newAvatar = SingletonMono<FHPlayerProfile>.instance.avatarType;

        if (gameToggle.value)
        {
            newAvatar = FHPlayerProfile.AvatarType.Local;
        }

        if (facebookToggle.value)
        {
            newAvatar = FHPlayerProfile.AvatarType.Facebook;
        }

        // Only a changed type is sent; an unchanged choice makes no request and does not close the
        // dialog here.
        if (newAvatar != SingletonMono<FHPlayerProfile>.instance.avatarType)
        {
            FHHttpClient.ChangeAvatarType(newAvatar, (bool isOK) =>
            {
                if (isOK)
                {
                    SingletonMono<FHPlayerProfile>.instance.avatarType = newAvatar;
                    FHMainMenuPanel.instance.UpdateUserInfo();
                }

                // Closes on either outcome; OnCancel resets the toggles from the profile, which
                // after a failure still holds the old type.
                OnCancel();
            });
        }
    }

    public void OnCancel()
    {
        ResetToggles();
        // hide popup
        gameObject.GetComponent<TweenScale>().PlayReverse();
        StartCoroutine(OnClose());
    }    

    IEnumerator OnClose()
    {
        // Waiting for the tween's duration lets the scale-down animation finish before the object
        // is deactivated.
        yield return new WaitForSeconds(gameObject.GetComponent<TweenScale>().duration);
        gameObject.SetActive(false);
    }
}
