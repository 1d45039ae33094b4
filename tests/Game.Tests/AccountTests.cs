using System.Linq;
using UnityEngine;
using Xunit;

public class AccountTests : AccountScreenTest
{
    static LoginSystemController OpenEmailDialog(BFUIFacebook f)
    {
        f.OnLoginButtonClick();
        var d = f.GetComponentInChildren<LoginSystemController>(true);
        RunUntil(() => d.loginButton.activeSelf && !d.conformPassLine.activeSelf);
        return d;
    }

    [Fact]
    public void EmailRegisterChecksTheFieldsThenLinksTheAccountAndTheScreenStaysLoggedIn()
    {
        StartServer();
        var me = SignIn("Ann");
        var f = MakeFriendScreen();
        new GameObject("Menu").AddComponent<BFMenuPanelController>().ShowFriend();
        Assert.True(Active(f, "systemLoginButton"));
        var d = OpenEmailDialog(f);
        d.GetComponentsInChildren<UILoginTabController>().First(t => t.TabType == SystemLoginType.Register).OnTabClick();
        Assert.True(d.registerButton.activeSelf && d.conformPassLine.activeSelf);
        foreach (var c in new[] { " secret1 secret1 5013", "ann@x.org secret1 secret2 5014", "ann.x.org secret1 secret1 5009", "ann@x.org short short 5008" })
        {
            var v = c.Split(' ');
            d.emailInput.value = v[0]; d.passInput.value = v[1]; d.conformPassInput.value = v[2];
            d.OnRegisterClick();
            Assert.Equal(Text(int.Parse(v[3])), d.errorLabel.text);
        }
        d.passInput.value = d.conformPassInput.value = "secret1";
        d.OnRegisterClick();
        RunUntil(() => !d.gameObject.activeSelf);
        Assert.Equal(("ann@x.org", "secret1", LoginType.System), (me.email, me.password, SavedSettings.instance.loginType));
        Assert.Equal(Text(3017) + ",[D1FF00FF]ann@x.org![-]", Get<UILabel>(f, "nameLabel").text);
        GuiManager.HidePanel(f);
        GuiManager.ShowPanel(f);
        Assert.True(Active(f, "systemLogoutButton") && !Active(f, "systemLoginButton"));
        f.OnLogoutButtonClick();
        RunUntil(() => Profile.memberID != me.memberID && Profile.memberID != "");
        Assert.Equal((LoginType.Normal, ""), (SavedSettings.instance.loginType, SavedSettings.instance.loginEmail));
    }

    [Fact]
    public void EmailLoginSignsIntoTheAccountOrShowsTheError()
    {
        StartServer();
        var owner = server.State.NewAccount();
        owner.email = "bob@x.org"; owner.password = "secret1"; owner.user_name = "Bob"; owner.gold = 4321; owner.lastLoginDay = System.DateTime.UtcNow;
        owner.level = 9;
        SignIn("Guest");
        FHMainMenuPanel.instance = new GameObject("MainMenu").AddComponent<FHMainMenuPanel>();
        var hud = FHMainMenuPanel.instance.uiUser = Fill(Add<FHPlayerHudPanel>("Hud"));
        var f = MakeFriendScreen();
        GuiManager.ShowPanel(f);
        var d = OpenEmailDialog(f);
        d.emailInput.value = "bob@x.org"; d.passInput.value = "";
        d.OnLoginClick();
        Assert.Equal(Text(5013), d.errorLabel.text);
        d.passInput.value = "wrong!";
        d.OnLoginClick();
        RunUntil(() => d.errorLabel.text == Text(5006));
        Assert.Equal("", d.passInput.value);
        d.passInput.value = "secret1";
        d.OnLoginClick();
        RunUntil(() => !d.gameObject.activeSelf);
        var p = Profile;
        Assert.Equal((owner.memberID, 4321L, LoginType.System, "bob@x.org"), (p.memberID, p.gold, SavedSettings.instance.loginType, SavedSettings.instance.loginEmail));
        Assert.Equal(("Bob", "9"), (hud.nameLabel.text, hud.levelLabel.text));
    }

    [Fact]
    public void LoginAtStartUsesTheSavedLoginType()
    {
        StartServer();
        var p = Profile;
        var eve = SignIn("Eve");
        eve.email = "eve@x.org";
        SavedSettings.instance.loginType = LoginType.System;
        FHNetworkManager.IsDailyBonus = false;
        FHNetworkManager.RequestLoginToHttpServer(true);
        RunUntil(() => p.gold == eve.gold && !p.isRefreshing);
        Assert.True(FHNetworkManager.IsDailyBonus && p.memberID == eve.memberID);

        // A first login by Facebook asks for the first-login reward with the sender of the newest app request.
        var fay = server.State.NewAccount();
        fay.fbId = "fb9";
        var (old, newest) = (server.State.NewAccount(), server.State.NewAccount());
        (old.fbId, newest.fbId) = ("fbOld", "fbNew");
        Facebook.Unity.FB.TestGraph["/me/apprequests?fields=id,created_time,from"] = "{\"data\":["
            + "{\"id\":\"r1\",\"created_time\":\"2026-01-02T10:00:00+0000\",\"from\":{\"id\":\"fbOld\",\"name\":\"Old\"}},"
            + "{\"id\":\"r2\",\"created_time\":\"2026-01-02T12:00:00+0000\",\"from\":{\"id\":\"fbNew\",\"name\":\"New\"}}]}";
        SignInFacebook("fb9", "Fay", true);
        p.sig = "";
        FHNetworkManager.RequestLoginToHttpServer(true);
        RunUntil(() => p.memberID == fay.memberID && fay.firstRewardTaken);
        Assert.Equal((1, 0), (newest.gifts.Count, old.gifts.Count));

        SavedSettings.instance.loginType = LoginType.Normal;
        FHNetworkManager.RequestLoginToHttpServer(false);
        RunUntil(() => p.memberID != "");
        Assert.Equal(SystemHelper.deviceUniqueID, server.State.Accounts[p.memberID].deviceId);
        Assert.DoesNotContain(p.memberID, new[] { eve.memberID, fay.memberID });
    }
}
