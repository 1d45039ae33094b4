/*
 * Shows the player's level, name, avatar, country flag and XP bar from the FHPlayerProfile
 * singleton. Start only raises a refresh flag. Update does the refresh on the first frame in which
 * the profile is not refreshing, then clears the flag, so each raised flag gives one refresh.
 * RefreshData fills the labels through UpdateUI, then sets the XP bar from the config record for
 * the current level.
 */
using UnityEngine;
using ZalteVo.Loader;

public class FHPlayerHudPanel : MonoBehaviour
{
    bool needRefresh = false;

    [SerializeField]
    UITexture avatar;

    [SerializeField]
    UISprite avatarSprite;

    public UISprite countryFlag;

    public UILabel nameLabel;
    
    public UILabel levelLabel;
    
    public UISprite progressBar;

	void Start()
	{
		needRefresh = true;
	}
	
    void Update()
    {
        // Waits while the profile reports isRefreshing; needRefresh is cleared before RefreshData,
        // so the work runs once per request.
        if (!needRefresh || SingletonMono<FHPlayerProfile>.instance.isRefreshing)
            return;

        needRefresh = false;
        RefreshData();
    }

    public void RefreshData()
    {
        UpdateUI();

        ConfigLevelRecord curLevel = ConfigManager.configLevel.GetLevel(SingletonMono<FHPlayerProfile>.instance.level);
        // Progress counts XP within the current level: with xp 1500, accountXP 1200 and xpPerLevel
        // 600, it gives 300 of 600, a fill of 0.5.
        UpdateXPProgress(SingletonMono<FHPlayerProfile>.instance.xp - curLevel.accountXP, curLevel.xpPerLevel);
    }

    public void UpdateUI()
    {
        // update level
        levelLabel.text = SingletonMono<FHPlayerProfile>.instance.level.ToString();

        // update name
        Debug.LogWarning("update name : " + SingletonMono<FHPlayerProfile>.instance.user_name);
        nameLabel.text = SingletonMono<FHPlayerProfile>.instance.user_name;

        // update avatar
        UpdateAvatar();

        UpdateCountryFlag();
    }

    private void UpdateCountryFlag()
    {
        CountryCode.UpdateCountryFlag(countryFlag, SingletonMono<FHPlayerProfile>.instance.countryCode);
    }

    private void UpdateAvatar()
    {
        // Facebook avatars use a texture; every other type uses a sprite chosen by level.
        switch (SingletonMono<FHPlayerProfile>.instance.avatarType)
        {
            case FHPlayerProfile.AvatarType.Facebook:
                UpdateFacebookAvatar();
                break;

            default:
                UpdateGameAvatar();
                break;
        }
    }

    private void UpdateFacebookAvatar()
    {
        avatar.gameObject.SetActive(true);
        avatarSprite.gameObject.SetActive(false);

        // A cached texture is reused. Otherwise the image is loaded from the profile's avatar
        // value and stored in user_avatar, so later refreshes skip the load.
        if (SingletonMono<FHPlayerProfile>.instance.user_avatar != null)
        {
            avatar.mainTexture = SingletonMono<FHPlayerProfile>.instance.user_avatar;
        }
        else
        {
            ImageLoader loader = new ImageLoader();
            loader.Load(SingletonMono<FHPlayerProfile>.instance.avatar, delegate(Texture avatarTexture)
            {
                SingletonMono<FHPlayerProfile>.instance.user_avatar = avatarTexture;

                avatar.mainTexture = SingletonMono<FHPlayerProfile>.instance.user_avatar;
            });
        }
    }

    private void UpdateGameAvatar()
    {
        avatar.gameObject.SetActive(false);
        avatarSprite.gameObject.SetActive(true);

        avatarSprite.spriteName = FHPlayerProfile.GetAvatarName(SingletonMono<FHPlayerProfile>.instance.level);
    }

    public	void	UpdateXPProgress(long current, long total)
    {
        // Float division: with a total of 0, the fill becomes Infinity or NaN and no exception is
        // raised.
        progressBar.fillAmount = (float)current / total;
    }
}
