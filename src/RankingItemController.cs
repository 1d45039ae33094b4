/*
 * Fills one ranking row from a RankingItem: name, level, formatted score, trophies, country flag
 * and avatar, with a highlighted background for the player's own row. The top three ranks replace
 * the rank label with a medal, using a separate medal set for the friend and global filters.
 */
using UnityEngine;

public class RankingItemController : MonoBehaviour
{
	public RankingItem rankingItem;
	public UILabel nameItem;
	public UILabel score;
	public UILabel rank;
	public UISprite countrySprite;
	public void Init(RankingItem item, RankingFilter rankingFilter)
	{
		nameItem.text = item.userName;
		score.text = item.gold.ToString();
        // A rank of zero or below is shown as a dash.
        rank.text = (item.rank <= 0) ?  "-" : item.rank.ToString();
        // The player's own row is found by comparing user names with the profile.
        if (item.userName == SingletonMono<FHPlayerProfile>.instance.user_name) {
            this.transform.FindChild("BG").gameObject.SetActive(false);
            this.transform.FindChild("BGmine").gameObject.SetActive(true);
        }
        getAvatar(item);
        transform.FindChild("level").GetComponent<UILabel>().text = item.userLevel.ToString();
        // Overwrites the plain score set above with group separators, such as 12,345.
        score.text = item.gold.ToString("0,0");
        rank.gameObject.SetActive(true);
        // Example: global rank 2 activates legend_medal_2 and hides the number; rank 4 keeps the
        // number.
        if (rankingFilter == RankingFilter.FriendFilter)
        {
            if (item.rank == 1)
            {
                transform.Find("medal_1").gameObject.SetActive(true);
                rank.gameObject.SetActive(false);
            }
            else if (item.rank == 2)
            {
                transform.Find("medal_2").gameObject.SetActive(true);
                rank.gameObject.SetActive(false);
            }
            else if (item.rank == 3)
            {
                transform.Find("medal_3").gameObject.SetActive(true);
                rank.gameObject.SetActive(false);
            }
        }
        else if (rankingFilter == RankingFilter.GlobalFilter)
        {
            if (item.rank == 1)
            {
                transform.Find("legend_medal_1").gameObject.SetActive(true);
                rank.gameObject.SetActive(false);
            }
            else if (item.rank == 2)
            {
                transform.Find("legend_medal_2").gameObject.SetActive(true);
                rank.gameObject.SetActive(false);
            }
            else if (item.rank == 3)
            {
                transform.Find("legend_medal_3").gameObject.SetActive(true);
                rank.gameObject.SetActive(false);
            }
        }
        transform.FindChild("trophy").FindChild("counts").GetComponent<UILabel>().text = item.trophy.ToString();

        UpdateCountryFlag(item.countryFlag);
	}

    /// <summary>
    /// Shows the level-based avatar sprite right away; a remote picture is requested only for
    /// avatar type 1, a source other than the text null, and no texture yet.
    /// </summary>
    private void getAvatar(RankingItem item) {
        UITexture userPic = transform.FindChild("user_pic").GetComponent<UITexture>();
        UISprite userSpr = transform.FindChild("user_spr").GetComponent<UISprite>();
        if (item.avatarType == 1 && item.strAvatar != "null" && userPic.mainTexture == null) {
            ZalteVo.Loader.ImageLoader loader = new ZalteVo.Loader.ImageLoader();
            loader.Load(item.strAvatar, (userTexture) =>
            {
                // Unity's null check is true once the row's picture object is destroyed, so late
                // callbacks stop here; a texture of exactly 8 by 8 is ignored.
                if (userPic == null) return;

                if (userTexture.height != 8 || userTexture.width != 8)
                {
                    userPic.gameObject.SetActive(true);
                    userSpr.gameObject.SetActive(false);
                    userPic.mainTexture = userTexture;
                }
            });
        }

        userPic.gameObject.SetActive(false);
        userSpr.gameObject.SetActive(true);
        userSpr.spriteName = FHPlayerProfile.GetAvatarName(item.userLevel);
    }

	private void UpdateCountryFlag(string countryCode)
	{
		CountryCode.UpdateCountryFlag(countrySprite, countryCode);
	}
}
