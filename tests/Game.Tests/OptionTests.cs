/*
 * Drives the options panel and its language, avatar, country and nickname sub-dialogs against the
 * test server. Each change must reach the server account, the local profile and the main menu HUD.
 * MakeOptions builds all sub-dialogs hidden under one BFUIOption, each with a TweenScale, and
 * installs an FHMainMenuPanel instance whose HUD the options refresh. Tests open a dialog through
 * the panel, act on it, then run frames until it has closed before checking the saved values.
 */
using UnityEngine;
using Xunit;

public class OptionTests : AccountScreenTest
{
    static T Dialog<T>(string name, Transform parent) where T : Component
    {
        // Every sub-dialog starts inactive with a TweenScale, and then Fill wires its fields.
        var go = Go(name, parent);
        go.SetActive(false);
        go.AddComponent<TweenScale>();
        return Fill(go.AddComponent<T>());
    }

    // The options panel with its four sub-dialogs, and the main menu HUD it refreshes.
    static BFUIOption MakeOptions(out FHPlayerHudPanel hud)
    {
        var o = new GameObject("guiBFOption").AddComponent<BFUIOption>();
        Transform t = o.transform;
        var lang = Dialog<BFUILanguage>("Language", t);
        lang.selectLanguage = new GameObject[6];
        // Six entries named after Language values 0 to 5, each with a checked child, so entry i
        // matches enum value i.
        for (int i = 0; i < 6; i++) Go("checked", (lang.selectLanguage[i] = Go(((FHLocalization.Language)i).ToString(), lang.transform)).transform);
        var avatar = Dialog<BFAvatarDialog>("Avatar", t);
        // The toggles in each dialog share a group, so picking one clears the other. Avatar and
        // country use separate groups, 1 and 2.
        avatar.gameToggle.group = avatar.facebookToggle.group = 1;
        var country = Dialog<BFCountryDialog>("Country", t);
        country.myCountry.group = country.loginCountry.group = 2;
        (o.dialogLanguage, o.dialogAvatar, o.dialogCountry) = (lang.gameObject, avatar.gameObject, country.gameObject);
        o.dialogNickname = Dialog<BFNicknameDialog>("Nickname", t).gameObject;
        Fill(Fill(o).selectOption);
        for (int i = 0; i < 2; i++) Add<UIShopTabController>("Tab" + i, o.tabs.transform).dataIndex = i;
        GuiManager.instance.guiBFOption = o;
        o.gameObject.SetActive(false);
        var menu = new GameObject("MainMenu");
        menu.SetActive(false);
        // FHMainMenuPanel.instance points at this panel, whose HUD the options update.
        FHMainMenuPanel.instance = menu.AddComponent<FHMainMenuPanel>();
        hud = FHMainMenuPanel.instance.uiUser = Fill(Add<FHPlayerHudPanel>("Hud", menu.transform));
        return o;
    }

    [Fact]
    public void LanguageAvatarAndCountryChangesReachTheServerAndTheHud()
    {
        StartServer();
        var me = SignIn("Ann", 12);
        me.countryCode = "VN";
        var p = Profile;
        // Country VN and login country KR differ, so the country dialog can show two different
        // flags.
        p.countryCode = "VN"; p.LoginCountry = "KR"; p.avatar = server.BaseUrl + "/pic/ann.png";
        FHPlayerHudPanel hud;
        var o = MakeOptions(out hud);
        new GameObject("Menu").AddComponent<BFMenuPanelController>().ShowOption();
        Assert.True(o.selectOption.soundOn.value && !o.dialogAvatar.activeSelf);

        o.OnLanguage();
        var lang = o.dialogLanguage.GetComponent<BFUILanguage>();
        // On opening, the dialog marks the current language, entry 0.
        RunUntil(() => lang.selectLanguage[0].transform.FindChild("checked").gameObject.activeSelf);
        // The selection is read from UICamera.selectedObject, so entry 3 picks Korean. OK then
        // applies it to both the localization and the saved settings.
        UICamera.selectedObject = lang.selectLanguage[3];
        lang.SelectLanguage();
        lang.OnOK();
        Assert.Equal((FHLocalization.Language.Korean, FHLocalization.Language.Korean), (FHLocalization.instance.currLang, SavedSettings.instance.language));
        RunUntil(() => !o.dialogLanguage.activeSelf);
        // Switching to Japanese outside the dialog makes it mark entry 4 when it reopens.
        FHLocalization.instance.ChangeLanguage(FHLocalization.Language.Japanese);
        o.OnLanguage();
        RunUntil(() => lang.selectLanguage[4].transform.FindChild("checked").gameObject.activeSelf);
        lang.OnOK();
        Assert.Equal(FHLocalization.Language.Japanese, FHLocalization.instance.currLang);
        RunUntil(() => !o.dialogLanguage.activeSelf);

        o.OnAvatar();
        var avatar = o.dialogAvatar.GetComponent<BFAvatarDialog>();
        Assert.True(avatar.gameToggle.value && avatar.facebookToggle.gameObject.activeSelf);
        avatar.facebookToggle.value = true;
        avatar.OnOK();
        RunUntil(() => !o.dialogAvatar.activeSelf);
        // Choosing the Facebook toggle stores avatar type 1 on the server and Facebook in the
        // profile. The HUD then shows the avatar object instead of the sprite.
        Assert.Equal((1, FHPlayerProfile.AvatarType.Facebook), (me.avatarType, p.avatarType));
        Assert.True(Active(hud, "avatar") && !Active(hud, "avatarSprite"));

        o.OnCountry();
        var country = o.dialogCountry.GetComponent<BFCountryDialog>();
        Assert.Equal(("VN", "KR"), (country.countryFlag.spriteName, country.loginFlag.spriteName));
        country.loginCountry.value = true;
        country.OnOK();
        RunUntil(() => !o.dialogCountry.activeSelf);
        // Choosing the login country KR replaces the country on the server, in the profile and on
        // the HUD flag.
        Assert.Equal(("KR", "KR", "KR"), (me.countryCode, p.countryCode, hud.countryFlag.spriteName));
    }

    [Fact]
    public void NicknameIsCheckedByLengthAndOnTheServerAndChangedOnce()
    {
        StartServer();
        // An existing account named Bob makes lowercase bob a duplicate.
        server.State.NewAccount().user_name = "Bob";
        var me = SignIn("Guest7");
        FHPlayerHudPanel hud;
        var o = MakeOptions(out hud);
        var box = MakeMessageDialog();
        GuiManager.ShowPanel(o);
        o.OnNickname();
        var nick = o.dialogNickname.GetComponent<BFNicknameDialog>();
        // OK stays disabled until a name passes the check.
        Assert.False(nick.okButton.isEnabled);
        // A thirteen-character name fails the length check before any server call.
        nick.input.value = "ThirteenChars";
        nick.OnCheckButton_Click();
        Assert.Equal(Text((int)LocalizeIds.CELEBRITY_ERROR_NICKNAME_LONG), nick.checkLabel.text);
        nick.input.value = "bob";
        nick.OnCheckButton_Click();
        RunUntil(() => nick.checkLabel.text == Text((int)LocalizeIds.CELEBRITY_NICKNAME_DUPLICATED));
        nick.input.value = "Zed";
        nick.OnCheckButton_Click();
        RunUntil(() => nick.okButton.isEnabled);
        nick.OnOkButton_Click();
        RunUntil(() => !o.dialogNickname.activeSelf);
        // After the change, the rename counter is 1 on both sides. A second attempt shows the
        // retype notice in the message box.
        Assert.Equal(("Zed", 1, 1, "Zed"), (me.user_name, me.user_name_changed, Profile.user_name_changed, hud.nameLabel.text));
        o.OnNickname();
        Assert.Equal(Text((int)FHLocalization.TID.BF_PLUGIN_NOTIFY_RETYPE_NICK), box.contentLabel.text);
    }
}
