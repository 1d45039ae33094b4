using System.Linq;
using Facebook.Unity;
using UnityEngine;
using Xunit;
using ZalteVo.Facebook;

public class FacebookTests : AccountScreenTest
{
    /// <summary>
    /// Registers a canned Graph answer listing the given ids, each with an empty picture URL, plus
    /// a paging next link. A query with "/" is keyed with the field list appended; a bare one is a
    /// next-page link and is keyed as it stands. For example, Users("page2", "", "i3") maps "page2"
    /// to one user, i3, with an empty next link, which ends the paging.
    /// </summary>
    static void Users(string query, string next, params string[] ids)
    {
        FB.TestGraph[query.Contains("/") ? query + "?fields=id,name,picture.width(70).height(70)" : query] = "{\"data\":["
            + string.Join(",", ids.Select(i => "{\"id\":\"" + i + "\",\"picture\":{\"data\":{\"url\":\"\"}}}")) + "],\"paging\":{\"next\":\"" + next + "\"}}";
    }

    static FBFriendInfo[] Friends(BFUIFacebook f) { return f.infiniteList.dataList.Cast<FBFriendInfo>().ToArray(); }

    [Fact]
    public void FacebookLoginConfirmsTheLinkedAccountThenListsInvitesAndPlayingFriends()
    {
        StartServer();
        SignIn("Guest");
        // A second server account already carries fb1 at level 7, so the login finds it and asks
        // to confirm with that name and level (text 8019).
        var linked = server.State.NewAccount();
        linked.fbId = "fb1"; linked.user_name = "AnnL"; linked.level = 7;
        var carl = server.State.NewAccount();
        carl.fbId = "fb2"; carl.user_name = "Carl";
        SignInFacebook("fb1", "Ann Lee");
        // The invitable friends span two pages: i1 and i2, then i3 behind the "page2" link.
        Users("/me/invitable_friends", "page2", "i1", "i2");
        Users("page2", "", "i3");
        Users("/me/friends", "", "fb2");
        var box = MakeMessageDialog();
        var f = MakeFriendScreen();
        // Wired here so that setting allToggle.value later runs OnToggleAll.
        f.allToggle.onChange.Add(new EventDelegate(f.OnToggleAll));
        GuiManager.ShowPanel(f);
        f.OnFacebookLogin();
        RunUntil(() => GUIMessageDialog.isShowing);
        Assert.Equal(Text(8019, "AnnL", "7"), box.contentLabel.text);
        box.OnOkClick();
        // Only the first page, two friends, loads before the list is scrolled to its end.
        RunUntil(() => Profile.memberID == linked.memberID && Friends(f).Length == 2 && !f.loadingPanel.activeSelf);
        Assert.Equal((LoginType.Facebook, true), (SavedSettings.instance.loginType, SavedSettings.instance.isLinkedFacebook));
        Assert.Equal(Text(3017) + ",[D1FF00FF]Ann Lee![-]", f.welcomeLabel.text);
        Assert.True(f.facebookInviteButton.gameObject.activeSelf);
        // Reaching the end of the list fetches the next page, taking the count to 3.
        f.infiniteList.onEndScrolled(f.infiniteList, 1);
        RunUntil(() => Friends(f).Length == 3);
        f.allToggle.value = true;
        f.OnFacebookInvite();
        // A single request carries all three ids, and afterwards every listed friend is blocked
        // from being invited again.
        Assert.Equal(new[] { "i1", "i2", "i3" }, FB.SentRequests.Single().Value);
        Assert.All(Friends(f), i => Assert.True(i.isBlockInvite));
        // Selecting Tab1 and sending OnClick switches to playing friends: only the fb2 account is
        // listed, and the invite button hides.
        UICamera.selectedObject = f.tabs.transform.FindChild("Tab1").gameObject;
        f.SendMessage("OnClick");
        RunUntil(() => Friends(f).Single().nickname == "Carl");
        Assert.False(f.facebookInviteButton.gameObject.activeSelf);
    }

    [Fact]
    public void FacebookLogoutNeedsTheTypedConfirmationThenSignsInAsGuest()
    {
        StartServer();
        var linked = SignIn("AnnL");
        linked.fbId = "fb1";
        SignInFacebook("fb1", "Ann Lee", true);
        Users("/me/invitable_friends", "", "i1", "i2");
        var f = MakeFriendScreen();
        // Graph answers come after the show, which has started a second friend load before the first returned.
        var answers = FB.TestHeld = new System.Collections.Generic.List<System.Action>();
        GuiManager.ShowPanel(f);
        // Clearing TestHeld before replaying lets any later Graph call answer directly.
        FB.TestHeld = null;
        answers.ForEach(a => a());
        RunUntil(() => !f.loadingPanel.activeSelf);
        f.OnClose();
        GuiManager.ShowPanel(f);
        // The reopened list holds exactly i1 and i2, so the two overlapping loads did not
        // duplicate any friend.
        Assert.Equal(new[] { "i1", "i2" }, Friends(f).Select(i => i.userData.id));
        f.OnFacebookLogout();
        // The lowercase word does not pass the confirmation, so the session stays logged in; only
        // the uppercase form goes through.
        f.confirmLogoutDialog.confirmInput.value = "logout";
        f.confirmLogoutDialog.OnOKClick();
        Assert.True(FB.IsLoggedIn);
        f.OnFacebookLogout();
        f.confirmLogoutDialog.confirmInput.value = "LOGOUT";
        f.confirmLogoutDialog.OnOKClick();
        // Waits for a new guest member id and for the linked account's sig to be cleared on the
        // server.
        RunUntil(() => Profile.memberID != "" && linked.sig == "");
        Assert.NotEqual(linked.memberID, Profile.memberID);
        Assert.Equal((false, LoginType.Normal), (FB.IsLoggedIn, SavedSettings.instance.loginType));
    }

    [Fact]
    public void PartnerClubLoginThroughTheWebViewLinksTheAccountAndLogsOut()
    {
        StartServer();
        var me = SignIn("Kim");
        // With Korean selected, the screen shows the partner-club header and login button.
        FHLocalization.instance.currLang = FHLocalization.Language.Korean;
        var f = MakeFriendScreen();
        GuiManager.ShowPanel(f);
        Assert.True(f.kjLoginHeader.activeSelf && f.kjClubLoginButton.activeSelf);
        f.OnLoginKJClubButtonClick();
        // Closing the web view without a login takes down the grey background.
        f.webViewAnchor.GetComponentInChildren<UniWebView>().RaiseMessage("uniwebview://close");
        Assert.False(Active(f, "loginGreyBG"));
        FrameLoop.Step();
        // A partner login the server does not answer is shown as failed and saves no login.
        server.State.NewAccount().kjId = "kj9";
        f.OnLoginKJClubButtonClick();
        f.webViewAnchor.GetComponentInChildren<UniWebView>().RaiseMessage("uniwebview://add?mb_id=kj9&mb_email=lee%40x.org");
        RunUntil(() => GUIMessageDialog.isShowing);
        ZalteVo.ZalteVoSettings.instance.serverURL = "http://127.0.0.1:1";
        GUIMessageDialog.Close(FH.MessageBox.DialogResult.Ok);
        RunUntil(() => !f.loadingPanel.activeSelf);
        Assert.Equal((LoginType.Normal, "", Text(1037) + " (500)"), (SavedSettings.instance.loginType, SavedSettings.instance.loginEmail, GUIMessageDialog.content));
        ZalteVo.ZalteVoSettings.instance.serverURL = server.BaseUrl;
        f.OnLoginKJClubButtonClick();
        // The %40 in mb_email is decoded to @ before it reaches the server account.
        f.webViewAnchor.GetComponentInChildren<UniWebView>().RaiseMessage("uniwebview://add?mb_id=kj7&mb_email=kim%40x.org");
        RunUntil(() => SavedSettings.instance.loginType == LoginType.KJClub);
        Assert.Equal(("kj7", "kim@x.org"), (me.kjId, me.email));
        Assert.True(f.kjClubLogoutButton.activeSelf && f.welcomeLabel.text.Contains("kim@x.org"));
        // Logging out of the partner club signs in as a new guest, clearing the saved login type
        // and email.
        f.OnLogoutKJClubButtonClick();
        RunUntil(() => Profile.memberID != me.memberID && Profile.memberID != "");
        Assert.Equal((LoginType.Normal, ""), (SavedSettings.instance.loginType, SavedSettings.instance.loginEmail));
    }
}
