using System.Linq;
using Facebook.Unity;
using UnityEngine;
using Xunit;
using ZalteVo.Facebook;

public class Issue5FacebookTests : Issue5Test
{
    const string Invitable = "/me/invitable_friends?fields=id,name,picture.width(70).height(70)";
    const string Playing = "/me/friends?fields=id,name,picture.width(70).height(70)";

    static string Users(string next, params string[] ids)
    {
        return "{\"data\":[" + string.Join(",", ids.Select(i => "{\"id\":\"" + i + "\",\"name\":\"N" + i + "\",\"picture\":{\"data\":{\"url\":\"\"}}}")) + "]"
            + (next == null ? "" : ",\"paging\":{\"next\":\"" + next + "\"}") + "}";
    }

    static object[] Friends(BFUIFacebook f) { return f.infiniteList.dataList.ToArray(); }

    [Fact]
    public void FacebookLoginConfirmsTheLinkedAccountThenListsInvitesAndPlayingFriends()
    {
        StartServer();
        SignIn("Guest");
        var linked = server.State.NewAccount();
        linked.fbId = "fb1"; linked.user_name = "AnnL"; linked.level = 7;
        server.State.NewAccount().fbId = "fb2";
        server.State.Accounts.Values.First(a => a.fbId == "fb2").user_name = "Carl";
        SignInFacebook("fb1", "Ann Lee");
        FB.TestGraph[Invitable] = Users("page2", "i1", "i2");
        FB.TestGraph["page2"] = Users(null, "i3");
        FB.TestGraph[Playing] = Users(null, "fb2");
        var box = MakeMessageDialog();
        var f = MakeFriendScreen();
        f.allToggle.onChange.Add(new EventDelegate(f.OnToggleAll));
        GuiManager.ShowPanel(f);
        f.OnFacebookLogin();
        RunUntil(() => GUIMessageDialog.isShowing);
        Assert.Equal(Text(8019, "AnnL", "7"), box.contentLabel.text);
        box.OnOkClick();
        RunUntil(() => FHPlayerProfile.instance.memberID == linked.memberID && Friends(f).Length == 2 && !f.loadingPanel.activeSelf);
        Assert.Equal((LoginType.Facebook, true), (SavedSettings.instance.loginType, SavedSettings.instance.isLinkedFacebook));
        Assert.Equal(Text(3017) + ",[D1FF00FF]Ann Lee![-]", f.welcomeLabel.text);
        Assert.True(f.facebookLogoutButton.gameObject.activeSelf && f.facebookInviteButton.gameObject.activeSelf);
        f.infiniteList.onEndScrolled(f.infiniteList, 1);
        RunUntil(() => Friends(f).Length == 3);
        f.allToggle.value = true;
        f.OnFacebookInvite();
        Assert.Equal(new[] { "i1", "i2", "i3" }, FB.SentRequests.Single().Value);
        Assert.All(Friends(f).Cast<FBFriendInfo>(), i => Assert.True(i.isBlockInvite));
        UICamera.selectedObject = f.tabs.transform.FindChild("Tab1").gameObject;
        f.SendMessage("OnClick");
        RunUntil(() => Friends(f).Cast<FBFriendInfo>().Single().nickname == "Carl");
        Assert.False(f.facebookInviteButton.gameObject.activeSelf);
    }

    [Fact]
    public void FacebookLogoutNeedsTheTypedConfirmationThenSignsInAsGuest()
    {
        StartServer();
        var linked = SignIn("AnnL");
        linked.fbId = "fb1";
        SignInFacebook("fb1", "Ann Lee");
        FBLogin.PromptForLogin(() => { });
        SavedSettings.instance.loginType = LoginType.Facebook;
        var f = MakeFriendScreen();
        GuiManager.ShowPanel(f);
        RunUntil(() => !f.loadingPanel.activeSelf);
        f.OnFacebookLogout();
        f.confirmLogoutDialog.confirmInput.value = "logout";
        f.confirmLogoutDialog.OnOKClick();
        Assert.True(FB.IsLoggedIn);
        f.OnFacebookLogout();
        f.confirmLogoutDialog.confirmInput.value = "LOGOUT";
        f.confirmLogoutDialog.OnOKClick();
        RunUntil(() => FHPlayerProfile.instance.memberID != "" && linked.sig == "");
        Assert.NotEqual(linked.memberID, FHPlayerProfile.instance.memberID);
        Assert.False(FB.IsLoggedIn);
        Assert.Equal((LoginType.Normal, ""), (SavedSettings.instance.loginType, FHPlayerProfile.instance.user_facebookID));
    }

    [Fact]
    public void PartnerClubLoginThroughTheWebViewLinksTheAccountAndLogsOut()
    {
        StartServer();
        var me = SignIn("Kim");
        FHLocalization.instance.currLang = FHLocalization.Language.Korean;
        var f = MakeFriendScreen();
        GuiManager.ShowPanel(f);
        Assert.True(f.kjLoginHeader.activeSelf && f.kjClubLoginButton.activeSelf);
        f.OnLoginKJClubButtonClick();
        var view = f.webViewAnchor.GetComponentInChildren<UniWebView>();
        Assert.True(view.isShowing && Active(f, "loginGreyBG"));
        view.RaiseMessage("uniwebview://close");
        Assert.False(Active(f, "loginGreyBG"));
        FrameLoop.Step();
        f.OnLoginKJClubButtonClick();
        view = f.webViewAnchor.GetComponentInChildren<UniWebView>();
        view.RaiseMessage("uniwebview://add?mb_id=kj7&mb_email=kim%40x.org");
        RunUntil(() => SavedSettings.instance.loginType == LoginType.KJClub);
        Assert.Equal(("kj7", "kim@x.org"), (me.kjId, me.email));
        Assert.Equal(Text(3017) + ",[D1FF00FF]kim@x.org![-]", f.welcomeLabel.text);
        Assert.True(f.kjClubLogoutButton.activeSelf);
        f.OnLogoutKJClubButtonClick();
        RunUntil(() => FHPlayerProfile.instance.memberID != me.memberID && FHPlayerProfile.instance.memberID != "");
        Assert.Equal((LoginType.Normal, ""), (SavedSettings.instance.loginType, SavedSettings.instance.loginEmail));
    }
}
