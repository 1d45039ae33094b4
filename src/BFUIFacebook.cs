/*
 * Drives a dialog that shows which login the player used (Facebook, an email system login, or a
 * KJClub web login) and, when Facebook is linked, lists Facebook friends under an Invite tab and a
 * Playing tab. OnInit stores the static instance and the two tab controllers. Each show or login
 * change runs refreshLogin, which sets headers and buttons from SavedSettings.loginType and then
 * calls OnTabChanged; that marks the selected tab and passes the matching friend list through
 * SetDataForTab to the infinite list. LoadFriendData sends parallel Graph and server requests and
 * counts their replies up to three before calling back, and scrolling to the last row pulls the
 * next Graph page. The Facebook and KJClub login flows follow one pattern: check the id with the
 * server, confirm an existing account in a dialog, then log in and save settings. Static members
 * (s_Instance, s_InvitedFBList, the error handler) let logout, profile loading and invite blocking
 * work outside a dialog instance.
 */
using DG.Tweening;
using Facebook.Unity;
using FH.MessageBox;
using SimpleJSON;
using System;
using System.Collections;
using System.Collections.Generic;
using ZalteVo;
using ZalteVo.Facebook;
using ZalteVo.Loader;
using UnityEngine;

public class BFUIFacebook : UIBaseDialogHandler
{
    /// <summary>
    /// Number of tab controllers cached in OnInit and the width of the window that OnTabChanged
    /// walks; the children must be named Tab0 up to Tab{TotalTab-1}.
    /// </summary>
    private const int TotalTab = 2;                        
    /// <summary>
    /// Color value that GetWelcomeText places in an NGUI color tag around the player name.
    /// </summary>
    private const string ColorName = "D1FF00FF";                   
    public ConfirmLoginDialog confirmLoginDialog;                    
    public ConfirmLogoutDialog confirmLogoutDialog;                     
    public InfiniteListPopulator infiniteList;                      
    public GameObject facebookLoginHeader;                                    
    public GameObject loginSystemHeader;                                     
    public GameObject kjLoginHeader;                                
    public UIButton facebookLoginButton;                   
    public UIButton facebookLogoutButton;                            
    public UIButton facebookInviteButton;                             
    public GameObject tabs;                         
    public UIToggle allToggle;                        
    public UILabel welcomeLabel;                         
    public GameObject loadingPanel;                            
    /// <summary>
    /// Filled in OnInit from children Tab0 and Tab1, so index 0 holds Tab0; OnTabChanged indexes it
    /// by slot.
    /// </summary>
    private List<UIShopTabController> m_TabControllers = new List<UIShopTabController>();                                           
    /// <summary>
    /// Tab whose list is in the view. It starts as Playing while m_CurrentTabSelectedID starts at 0
    /// (Invite), so the first comparison of the two, in OnBeginShow or showFacebookLogin, finds
    /// them different and repopulates the list.
    /// </summary>
    private Tab m_SelectedTab = Tab.Playing;               
    /// <summary>
    /// Only ever 0 in this class, so OnTabChanged always shows tabs 0 and 1.
    /// </summary>
    private int m_CurrentTabStartID;                
    /// <summary>
    /// Tab the user picked, stored as a Tab value; it defaults to 0, which is Invite, and only
    /// OnClickTab changes it.
    /// </summary>
    private int m_CurrentTabSelectedID;                       
    /// <summary>
    /// Set in OnInit; lets the static DoLogoutFacebook and LoadMyFacebook reach the welcome label,
    /// and both check it for null first.
    /// </summary>
    private static BFUIFacebook s_Instance;                        
    /// <summary>
    /// Null until the first LoadFriendData, which replaces both friend lists together;
    /// HandleFacebookLogout and OnFacebookInvite use them without a null check.
    /// </summary>
    private List<FBFriendInfo> m_GameFriends;                                         
    private List<FBFriendInfo> m_InviteFriends;                                         
     /// <summary>
     /// Last Graph page of invitable friends; its paging.next drives LoadMoreInvitableFriends. It
     /// is set by the first LoadFriendData reply and again by every later page.
     /// </summary>
     GraphData<FBUserData> pagingInvitableFriend;              
    private GraphData<FBUserData> pagingPlayingFriends;                                             
     /// <summary>
     /// Counts finished parts of LoadFriendData; the callback fires when it reaches exactly 3.
     /// </summary>
     int m_ProgressLoading;              
    /// <summary>
    /// Keeps OnLoginButtonClick from sliding the system login dialog in twice; OnCloseLoginDialog
    /// clears it.
    /// </summary>
    private bool isShowLoginDialog;                                             
    [SerializeField]
    private GameObject descriptionLabel;                                                    
    [SerializeField]
    private UILabel nameLabel;                                                     
    [SerializeField]
    private UIButton systemLoginButton;                                  
    [SerializeField]
    private UIButton systemLogoutButton;                                                       
    [SerializeField]
    private Transform loginDialog;                                                
    [SerializeField]
    private Vector3 dialogAppearPos;                                  
    [SerializeField]
    private GameObject loginGreyBG;
    /// <summary>
    /// Blocks a second KJClub web view from opening; cleared when the view closes or sends a
    /// message.
    /// </summary>
    private bool isShowKJClubDialog;                                         
    /// <summary>
    /// Template that ShowWebView copies for each KJClub login attempt.
    /// </summary>
    public UniWebView sampleUniWeb;                               
    public GameObject webViewAnchor;                                      
    private UniWebView uniWeb;                                  
    public GameObject kjClubLogoutButton;                                   
    public GameObject kjClubLoginButton;                                  

    /// <summary>
    /// Installs FacebookErrorHandler only when no handler is set, so calling this on every OnInit
    /// leaves an earlier handler in place.
    /// </summary>
    public static void RegisterErrorHandler()
    {
        if (FBGraph.errorHandler == null)
        {
            FBGraph.errorHandler = FacebookErrorHandler;
        }
    }

    /// <summary>
    /// Reacts only to error code 190, and only while the SDK reports a logged-in user: the dialog
    /// shows the Graph error text and closes the game when dismissed. Other errors are ignored
    /// here.
    /// </summary>
    private static void FacebookErrorHandler(FBGraph.Error error)
    {
        if (Facebook.Unity.FB.IsLoggedIn && (error.code == 190))
        {
            GUIMessageDialog.Show(delegate (FH.MessageBox.DialogResult result) {
                FHUtils.CloseGame();
                return true;
            }, error.message, ManualSingletonMono<FHLocalization>.instance.GetString(8003, new object[0]), FH.MessageBox.MessageBoxButtons.OK);
        }
    }

    public override void OnInit()
    {
        RegisterErrorHandler();
        s_Instance = this;
        this.initLoginFeature();
        this.m_TabControllers.Clear();
        // Children named Tab0 and Tab1 must exist under tabs; otherwise FindChild returns null and
        // the .gameObject access throws.
        for (int i = 0; i < TotalTab; i++)
        {
            UIShopTabController tabController = this.tabs.transform.FindChild("Tab" + i).gameObject.GetComponent<UIShopTabController>();
            this.m_TabControllers.Add(tabController);
        }
    }        

    public override void OnBeginShow(object parameter)
    {
        base.OnBeginShow(parameter);
        // Friend data is touched only when the profile says the login is through Facebook.
        if (SingletonMono<FHPlayerProfile>.IsInstanceValid() && SingletonMono<FHPlayerProfile>.instance.IsLoggedByFB())
        {
            // Reloads when the profile's Facebook id differs from the SDK token's user id, for
            // instance after DoLogoutFacebook emptied it, or when no friends have been loaded.
            // Example: after a fresh start m_InviteFriends is null, so both LoadMyFacebookByAuto
            // and LoadFriendData run.
            if ((SingletonMono<FHPlayerProfile>.instance.user_facebookID != AccessToken.CurrentAccessToken.UserId) || (this.m_InviteFriends == null))
            {
                this.LoadMyFacebookByAuto();
                this.LoadFriendData(delegate {
                    this.SetDataForTab((Tab)this.m_CurrentTabSelectedID);
                    return;
                });
            }
            else if ((int)this.m_SelectedTab != this.m_CurrentTabSelectedID)
            {
                // Lists are already loaded, so the view is rebuilt only when the shown tab differs
                // from the picked one.
                this.SetDataForTab((Tab)this.m_CurrentTabSelectedID);
            }
            // Both lists are non-null here: either they were already loaded, or LoadFriendData
            // assigned new ones before starting its requests, in which case the counts may still
            // be zero.
            UnityEngine.Debug.LogWarning(" friend data : " + this.m_InviteFriends.Count + "===" + this.m_GameFriends.Count);
        }
        // Runs for every login type, after any friend reload has been started.
        this.refreshLogin();
    }        

    /// <summary>
    /// Acts only when the event came from allToggle. It copies the toggle's value onto every loaded
    /// invitable friend and redraws the rows; it does nothing before friends are loaded.
    /// </summary>
    public void OnToggleAll()
    {
        if (this.m_InviteFriends != null)
        {
            if (UIToggle.current == this.allToggle)
            {
                for (int i = 0; i < this.m_InviteFriends.Count; i++)
                {
                    this.m_InviteFriends[i].isInvited = this.allToggle.value;
                }
                this.infiniteList.RefreshItemViews();
            }
        }
    }               

    /// <summary>
    /// refreshLogin calls this with false to reset and then with true for a Facebook login. Even
    /// with true, the UI shows the logged-in state only if the profile agrees, and the reload check
    /// mirrors OnBeginShow.
    /// </summary>
    private void showFacebookLogin(bool isLogin)
    {
        UnityEngine.Debug.LogWarning("show facebook login :" + isLogin);
        if (isLogin)
        {
            if (SingletonMono<FHPlayerProfile>.IsInstanceValid() && SingletonMono<FHPlayerProfile>.instance.IsLoggedByFB())
            {
                this.setFacebookLoginUI(true);
                // When refreshLogin follows OnBeginShow, m_InviteFriends is already set, so a
                // second reload happens only if the Facebook id is still mismatched; a second
                // LoadFriendData replaces the lists and the first load's replies are dropped.
                if ((SingletonMono<FHPlayerProfile>.instance.user_facebookID != AccessToken.CurrentAccessToken.UserId) || (this.m_InviteFriends == null))
                {
                    this.LoadMyFacebookByAuto();
                    this.LoadFriendData(delegate {
                        this.SetDataForTab((Tab)this.m_CurrentTabSelectedID);
                        return;
                    });
                }
                else if ((int)this.m_SelectedTab != this.m_CurrentTabSelectedID)
                {
                    this.SetDataForTab((Tab)this.m_CurrentTabSelectedID);
                }
            }
            else
            {
                this.setFacebookLoginUI(false);
            }
        }
        else
        {
            this.setFacebookLoginUI(false);
        }
    }      

    /// <summary>
    /// Resets the three login areas to logged-out and then enables the one matching
    /// SavedSettings.loginType; the headers offering other logins show only while loginType is
    /// Normal.
    /// </summary>
    private void refreshLogin()
    {
        UnityEngine.Debug.LogWarning("refresh login : " + SavedSettings.instance.loginType + "===" + SavedSettings.instance.loginEmail);
        LoginType loginType = SavedSettings.instance.loginType;    this.loginSystemHeader.SetActive(loginType == LoginType.Normal);
        this.facebookLoginHeader.SetActive(loginType == LoginType.Normal);
        // KJClub login is offered only to logged-out players whose language is Korean or Japanese.
        this.kjLoginHeader.SetActive((loginType == LoginType.Normal) && ((ManualSingletonMono<FHLocalization>.instance.currLang == FHLocalization.Language.Korean) || (ManualSingletonMono<FHLocalization>.instance.currLang == FHLocalization.Language.Japanese)));
        // All three are reset first, so at most one login area ends up in the logged-in state.
        this.showKJLogin(false);
        this.showSystemLogin(false);
        this.showFacebookLogin(false);
        switch (loginType)
        {
            case LoginType.Normal:
                // With no login, the system login header stays visible only for country code CN.
                if (SingletonMono<FHPlayerProfile>.instance.countryCode != "CN")
                {
                    this.loginSystemHeader.SetActive(false);
                }
                break;

            case LoginType.Facebook:
                this.showFacebookLogin(true);
                break;

            case LoginType.System:
                this.showSystemLogin(true);
                break;

            case LoginType.KJClub:
                this.showKJLogin(true);
                break;
        }
        // Ends by re-marking the tabs and repopulating the list, so every refresh also rebuilds
        // the friend view.
        this.OnTabChanged();
    }       

    /// <summary>
    /// The welcome label shows only for a logged-in Facebook user. Both branches refresh the invite
    /// button, which checks the profile on its own.
    /// </summary>
    private void setFacebookLoginUI(bool isLoggedFacebook)
    {
        UnityEngine.Debug.LogWarning("set facebook login UI : " + isLoggedFacebook);
        this.welcomeLabel.gameObject.SetActive(isLoggedFacebook);
        if (isLoggedFacebook)
        {
            this.facebookLoginButton.gameObject.SetActive(false);
            this.facebookLogoutButton.gameObject.SetActive(true);
            this.UpdateInviteButton();
        }
        else
        {
            this.facebookLoginButton.gameObject.SetActive(true);
            this.facebookLogoutButton.gameObject.SetActive(false);
            this.UpdateInviteButton();
        }
    }       

    /// <summary>
    /// The loading panel stays up through the prompt and the server check; a cancelled or failed
    /// prompt leaves FB.IsLoggedIn false, and the panel is simply hidden.
    /// </summary>
    public void OnFacebookLogin()
    {
        this.ShowLoadingPanel(true);
        FBLogin.PromptForLogin(delegate {
            if (!Facebook.Unity.FB.IsLoggedIn)
            {
                this.ShowLoadingPanel(false);
            }
            else
            {
                // The account check runs against the SDK's user id before any profile fetch or
                // server login.
                this.ConfirmLoginByFacebook(AccessToken.CurrentAccessToken.UserId, delegate (bool isOK) {
                    if (isOK)
                    {
                        // Fetches the profile, and RequestLoginByFacebook then logs in with it.
                        // The login type is set now, but it is written to disk only once that
                        // server login succeeds and saves.
                        LoadMyFacebook(new System.Action<FBUserData>(this.RequestLoginByFacebook));
                        SavedSettings.instance.loginType = LoginType.Facebook;
                    }
                    else
                    {
                    }
                    this.ShowLoadingPanel(false);
                    // Runs at once, before the asynchronous profile fetch and server login finish,
                    // so the Facebook branch of refreshLogin sees whatever the profile holds at
                    // this moment.
                    this.refreshLogin();
                });
            }
        });
    }

    /// <summary>
    /// Calls back once: false on any non-OK server code, true when AsObject yields no account
    /// object, and otherwise the user's OK or Cancel on a dialog built from string 8019 with the
    /// existing account's user_name and level.
    /// </summary>
    private void ConfirmLoginByFacebook(string fbID, Action<bool> callback)
    {
        FHHttpClient.CheckFBConnection(fbID, delegate (int code, JSONNode json) {
            // Hides the loading panel on every reply, before any dialog appears.
            this.ShowLoadingPanel(false);
            if (code == FHHttpClient.OK)
            {
                JSONClass accountData = json["data"].AsObject;
                if (accountData != null)
                {
                    string message = ManualSingletonMono<FHLocalization>.instance.GetString(8019, new object[] { json["data"]["user_name"].Value, json["data"]["properties"]["level"].Value });  
                    GUIMessageDialog.Show(delegate (FH.MessageBox.DialogResult result) {
                        callback(result == FH.MessageBox.DialogResult.Ok);
                        return true;
                    }, message, ManualSingletonMono<FHLocalization>.instance.GetString(8003, new object[0]), FH.MessageBox.MessageBoxButtons.OKCancel);                    
                }
                else
                {
                    callback(true);
                }
            }
            else
            {
                callback(false);
            }
        });
    }

    /// <summary>
    /// Logs out only when button 1 is pressed and the dialog's confirm value equals its
    /// defaultValue; any other answer changes nothing.
    /// </summary>
    public void OnFacebookLogout()
    {
        this.confirmLogoutDialog.Show(delegate (int buttonID) {
            if ((buttonID == 1) && (this.confirmLogoutDialog.GetConfirmValue() == this.confirmLogoutDialog.defaultValue))
            {
                this.HandleFacebookLogout();
            }
        });
    }

    /// <summary>
    /// Calls Clear directly, so both friend lists must already exist. They are emptied rather than
    /// nulled, so a later show reloads only when the Facebook id no longer matches.
    /// </summary>
    private void HandleFacebookLogout()
    {
        this.m_GameFriends.Clear();
        this.m_InviteFriends.Clear();
        this.infiniteList.Clear();
        DoLogoutFacebook();
        // The login type is reset and saved before the server login is requested again with false.
        SavedSettings.instance.loginType = LoginType.Normal;
        SavedSettings.Save();
        FHNetworkManager.RequestLoginToHttpServer(false);
    }

    /// <summary>
    /// Static, so it can run without the dialog. It ends the server and SDK sessions, empties the
    /// invited id list, clears the profile's avatar, Facebook id and member id, and then clears the
    /// saved login data.
    /// </summary>
    public static void DoLogoutFacebook()
    {
        FHHttpClient.LogoutByFacebook();
        FBLogin.Logout();
        if (s_Instance != null)
        {
            s_Instance.welcomeLabel.text = string.Empty;
        }
        s_InvitedFBList.Clear();
        SingletonMono<FHPlayerProfile>.instance.user_avatar = null;
        SingletonMono<FHPlayerProfile>.instance.user_facebookID = string.Empty;
        SingletonMono<FHPlayerProfile>.instance.memberID = string.Empty;
        SavedSettings.ClearLoginData();
    }

    /// <summary>
    /// Collects the ids of friends whose isInvited flag is set; with none checked, nothing is sent.
    /// </summary>
    public void OnFacebookInvite()
    {
        List<string> invitedIds = new List<string>();
        List<string> pictureUrls = new List<string>();
        for (int i = 0; i < this.m_InviteFriends.Count; i++)
        {
            FBFriendInfo info = this.m_InviteFriends[i];
            if (info.isInvited)
            {
                invitedIds.Add(info.userData.id);
                pictureUrls.Add(info.userData.picture.url);
            }
        }
        if (invitedIds.Count != 0)
        {
            string title = ManualSingletonMono<FHLocalization>.instance.GetString(3083, new object[0]);
            string message = ManualSingletonMono<FHLocalization>.instance.GetString(3084, new object[0]);
            // The request callback adds the ids to the static list and blocks their rows, so they
            // stay blocked when SetDataForTab rebuilds the Invite tab, until DoLogoutFacebook
            // clears the list. Inviting the same id twice only adds a duplicate that sets the same
            // flag again.
            FBRequest.AppRequest(title, message, invitedIds, delegate (List<string> requestIDs) {
                s_InvitedFBList.AddRange(invitedIds);
                this.BlockInviteFBItems(invitedIds);
            });
        }
    }

    public void OnClose()
    {
        GuiManager.HidePanel(SingletonMono<GuiManager>.instance.guiBFFacebook);
    }
    
    /// <summary>
    /// Tab clicks arrive through UICamera.selectedObject; only objects named Tab0 and Tab1 are
    /// handled.
    /// </summary>
    private void OnClick()
    {
        GameObject go = UICamera.selectedObject;
        switch (go.name)
        {
            case "Tab0":
            case "Tab1":
                this.OnClickTab(go);
                break;
        }
    }

    /// <summary>
    /// dataIndex was written by OnTabChanged; clicking the tab that is already selected does
    /// nothing.
    /// </summary>
    private void OnClickTab(GameObject tab)
    {
        UIShopTabController tabController = tab.GetComponent<UIShopTabController>();
        if (this.m_CurrentTabSelectedID != tabController.dataIndex)
        {
            this.m_CurrentTabSelectedID = tabController.dataIndex;
            this.OnTabChanged();
        }
    }
   
    private void OnTabChanged()
    {
        UnityEngine.Debug.LogWarning("on tab changed ");
        // The last tab index in the window is start + TotalTab - 1. With start 0 this covers tabs
        // 0 and 1. i is the tab's data index and slot is its index in m_TabControllers, and the two
        // coincide while start is 0.
        int lastTabIndex = (this.m_CurrentTabStartID + TotalTab) - 1;
        int slot = 0;
        for (int i = this.m_CurrentTabStartID; i <= lastTabIndex; i++)
        {
            this.m_TabControllers[i].SetActive(true);
            if (i == this.m_CurrentTabSelectedID)
            {
                this.m_TabControllers[slot].SetState(true);
            }
            else
            {
                this.m_TabControllers[slot].SetState(false);
            }
            this.m_TabControllers[slot].dataIndex = i;
            slot++;
        }
        this.SetDataForTab((Tab)this.m_CurrentTabSelectedID);
    }        

    /// <summary>
    /// Refreshes the welcome label, Facebook id and avatar with no follow-up action.
    /// </summary>
    private void LoadMyFacebookByAuto()
    {
        BFUIFacebook.LoadMyFacebook(delegate (FBUserData myfacebook) {
        });
    }

    /// <summary>
    /// Static, so it can run without the dialog. For a null user the callback gets null and nothing
    /// else changes. Otherwise it sets the welcome label and Facebook id, starts the avatar
    /// download, and calls the callback at once without waiting for the avatar.
    /// </summary>
    public static void LoadMyFacebook(Action<FBUserData> callback)
    {
        FBGraph.GetUserInfo(delegate (FBUserData myFacebook) {
            if (myFacebook == null)
            {
                callback(myFacebook);
            }
            else
            {
                if (s_Instance != null)
                {
                    s_Instance.welcomeLabel.text = s_Instance.GetWelcomeText(myFacebook.name);
                }
                SingletonMono<FHPlayerProfile>.instance.user_facebookID = myFacebook.id;
                // When the texture arrives it becomes the profile avatar, and the main menu, if it
                // exists, redraws the user info.
                new ImageLoader().Load(myFacebook.picture.url, delegate (Texture userTexture) {
                    SingletonMono<FHPlayerProfile>.instance.user_avatar = userTexture;
                    if (FHMainMenuPanel.instance != null)
                    {
                        FHMainMenuPanel.instance.UpdateUserInfo();
                    }
                });
                callback(myFacebook);
            }
        }, 0x32, 0x32);
    }

    /// <summary>
    /// On success it saves the link, clears the saved email, loads friends and refreshes the invite
    /// button; on failure, OK on the error dialog runs OnLogoutButtonClick.
    /// </summary>
    private void RequestLoginByFacebook(FBUserData fbUserData)
    {
        FHHttpClient.LoginRequest.LoginByFacebook(fbUserData, delegate (LoginByFacebookResponse response) {
            if (response.resultCode == FHHttpClient.OK)
            {
                SavedSettings.instance.isLinkedFacebook = true;
                SavedSettings.instance.loginEmail = string.Empty;
                SavedSettings.Save();
                this.LoadFriendData(delegate {
                    this.SetDataForTab((Tab)this.m_CurrentTabSelectedID);
                });
                // Goes through s_Instance, which is the dialog that last ran OnInit, rather than
                // this.
                s_Instance.UpdateInviteButton();
            }
            else
            {
                SingletonMono<GuiManager>.instance.ShowError(response.resultCode, delegate (FH.MessageBox.DialogResult r) {
                    this.OnLogoutButtonClick();
                    return true;
                }, string.Empty, FH.MessageBox.MessageBoxButtons.OK, null);
            }
        });
    }
    
    /// <summary>
    /// A null or empty name gives an empty string. Otherwise, with greeting G from string 3017 and
    /// the name Ann, the result is G,[D1FF00FF]Ann![-], which tints the name and exclamation mark
    /// with NGUI color markup.
    /// </summary>
    private string GetWelcomeText(string name)
    {
        if (string.IsNullOrEmpty(name))
        {
            return string.Empty;
        }
        return string.Format("{0},[{1}]{2}![-]", ManualSingletonMono<FHLocalization>.instance.GetString(3017, new object[0]), ColorName,  name);
    }

    /// <summary>
    /// Only the first login asks for the reward; later logins do nothing.
    /// </summary>
    public static void RequestGetFacebookLoginReward(bool isFirstLogin)
    {
        if (isFirstLogin)
        {
            RequestGetFirstLoginReward();
        }
    }

    /// <summary>
    /// Picks the sender of the newest app request and reports that sender to the server with the
    /// member id. newestTime starts at the default DateTime, so any parsed time wins the first
    /// comparison, and ties keep the earlier entry because the test is strict. With no requests, an
    /// empty uid and name are sent.
    /// </summary>
    private static void RequestGetFirstLoginReward()
    {
        FBGraph.GetAppRequests(delegate (List<FBAppRequestData> appRequests) {
            string uid = string.Empty;
            string name = string.Empty;
            DateTime newestTime = new DateTime();
            for (int i = 0; i < appRequests.Count; i++)
            {
                UnityEngine.Debug.LogWarning("date request : " + appRequests[i].createdTime);
                // DateTime.Parse throws on text it cannot read, which ends this callback before
                // the reward request.
                DateTime time = System.DateTime.Parse(appRequests[i].createdTime);
                UnityEngine.Debug.LogWarning("time : " + time.ToString("G"));
                if (time.CompareTo(newestTime) > 0)
                {
                    newestTime = time;
                    uid = appRequests[i].from.id;
                    name = appRequests[i].from.name;
                }
            }
            // A failed reply is only logged.
            FHHttpClient.GetFirstLoginReward(SingletonMono<FHPlayerProfile>.instance.memberID, uid, name, delegate (int code, JSONNode json) {
                if (code != FHHttpClient.OK)
                {
                    UnityEngine.Debug.LogError("get fist login invite reward error :");
                }
            });
        });
    }

    private static void RequestGetIntivationReward()
    {
        UnityEngine.Debug.LogWarning("request invitation Reward");
        // Asks for the invitation reward with the member id; a failed reply is only logged.
        FHHttpClient.GetInvitationReward(SingletonMono<FHPlayerProfile>.instance.memberID, delegate (int code, JSONNode json) {
            if (code != FHHttpClient.OK)
            {
                UnityEngine.Debug.LogError("get invitation reward error");
            }
        });
    }

    /// <summary>
    /// Does nothing unless bonus is above zero. gold goes through AsDouble and a cast to long,
    /// which drops any fraction: 1234.9 becomes 1234.
    /// </summary>
    private static void ShowRewardDialog(JSONNode json)
    {
        int joinBonous = json["data"]["bonus"].AsInt;
        long gold = (long)json["data"]["gold"].AsDouble;
        if (joinBonous > 0)
        {
            SingletonMono<FHPlayerProfile>.instance.gold = gold;
            // With no dialog open, the message shows at once; otherwise it goes to StackAction and
            // appears half a second after that action runs.
            if (UIBaseDialogHandler.currentDialog == null)
            {
                GUIMessageDialog.Show(delegate (FH.MessageBox.DialogResult result) {
                    return true;
                }, ManualSingletonMono<FHLocalization>.instance.GetString(8020, new object[] { joinBonous }), ManualSingletonMono<FHLocalization>.instance.GetString(8003, new object[0]), FH.MessageBox.MessageBoxButtons.OK);                
            }
            else
            {
                UIBaseDialogHandler.StackAction(delegate {
                    CoroutineManager.InvokeCoroutine(delegate {
                        GUIMessageDialog.Show(delegate (FH.MessageBox.DialogResult result) {
                            return true;
                        }, ManualSingletonMono<FHLocalization>.instance.GetString(8020, new object[] { joinBonous }), ManualSingletonMono<FHLocalization>.instance.GetString(8003, new object[0]), FH.MessageBox.MessageBoxButtons.OK, Vector2.zero, true, true);                        
                    }, 0.5f);
                });
            }
        }
    }
    
    /// <summary>
    /// The callback, if given, fires once both friend requests and the nickname request are done,
    /// as counted in m_ProgressLoading.
    /// </summary>
    private void LoadFriendData(Action callback = null)
    {
        // Fresh lists replace the old ones before any request returns. A reply to an earlier load
        // finds its lists replaced and is dropped, so it never mixes into this one or its count.
        this.m_GameFriends = new List<FBFriendInfo>();
        List<FBFriendInfo> inviteFriends = this.m_InviteFriends = new List<FBFriendInfo>();
        this.m_ProgressLoading = 0;
        this.ShowLoadingPanel(true);
        UnityEngine.Debug.LogWarning("get friend data: ");
        // Adds 1 no matter how many friends come back. An empty first page hides the loading panel
        // even while the playing-friends side is still running.
        FBGraph.GetInvitableFriends(delegate (GraphData<FBUserData> friendData) {
            if (inviteFriends != this.m_InviteFriends)
            {
                return;
            }
            this.pagingInvitableFriend = friendData;
            List<FBUserData> users = friendData.data;
            this.m_ProgressLoading++;
            if (users.Count == 0)
            {
                this.ShowLoadingPanel(false);
                UnityEngine.Debug.Log("GetInvitableFriends: " + this.m_ProgressLoading);
            }
            else
            {
                for (int i = 0; i < users.Count; i++)
                {
                    FBFriendInfo item = new FBFriendInfo();
                    item.userData = users[i];
                    this.m_InviteFriends.Add(item);
                }
            }
            UnityEngine.Debug.Log("GetInvitableFriends->After " + this.m_ProgressLoading + " Count: " + this.m_InviteFriends.Count);
            // Example: the invitable reply makes the count 1, a non-empty playing reply makes it
            // 2, and its nickname reply makes it 3; an empty playing reply adds 2 at once instead.
            // Whichever reply lands last sees 3 and calls back.
            if ((callback != null) && (this.m_ProgressLoading == 0x3))
            {
                this.ShowLoadingPanel(false);
                callback();
            }
        }, 70, 70);
        FBGraph.GetPlayingGameFriends(delegate (GraphData<FBUserData> friendData) {
            if (inviteFriends != this.m_InviteFriends)
            {
                return;
            }
            this.pagingPlayingFriends = friendData;
            List<FBUserData> users = friendData.data;
            if (users.Count == 0)
            {
                // An empty playing list skips the nickname request, so it counts both of its steps
                // at once.
                this.m_ProgressLoading += 2;
                if ((callback != null) && (this.m_ProgressLoading == 0x3))
                {
                    this.ShowLoadingPanel(false);
                    callback();
                }
            }
            else
            {
                for (int i = 0; i < users.Count; i++)
                {
                    FBFriendInfo item = new FBFriendInfo();
                    item.userData = users[i];
                    this.m_GameFriends.Add(item);
                }
                this.m_ProgressLoading++;
                UnityEngine.Debug.Log("GetPlayingGameFriends: " + this.m_ProgressLoading);
                // Nicknames are requested for the whole first page of playing friends, and their
                // reply is needed before the count can reach 3.
                FHHttpClient.GetFBFriendNickNames(this.m_GameFriends, delegate (List<FBFriendInfo> nickNames) {
                    if (inviteFriends != this.m_InviteFriends)
                    {
                        return;
                    }
                    this.m_ProgressLoading++;
                    UnityEngine.Debug.Log("GetPlayingGameFriends->After: " + this.m_ProgressLoading + " Count: " + this.m_GameFriends.Count);
                    if ((callback != null) && (this.m_ProgressLoading == 0x3))
                    {
                        this.ShowLoadingPanel(false);
                        callback();
                    }
                });
            }
        }, 70, 70);
    }
   
    /// <summary>
    /// Records the tab even when its list is not loaded; with no list, the view stays as it was but
    /// the invite button still updates.
    /// </summary>
    private void SetDataForTab(Tab activeTab)
    {
        this.m_SelectedTab = activeTab;
        if (!((this.m_InviteFriends == null) || (this.m_GameFriends == null)))
        {
            UnityEngine.Debug.LogWarning(string.Format("SetDataForTab[0]->game: {0} invite: {1}", this.m_GameFriends.Count, this.m_InviteFriends.Count));
        }
        List<FBFriendInfo> source = null;
        if (this.m_SelectedTab == Tab.Playing)
        {
            source = this.m_GameFriends;
        }
        else if (this.m_SelectedTab == Tab.Invite)
        {
            source = this.m_InviteFriends;
        }
        this.UpdateInviteButton();
        if (source != null)
        {
            this.InitListView(source);
            // Re-applies blocks from earlier invites, because a reload creates new FBFriendInfo
            // objects without the block flag.
            if (this.m_SelectedTab == Tab.Invite)
            {
                this.BlockInviteFBItems(s_InvitedFBList);
            }
        }
    }        

    /// <summary>
    /// Loads avatars one after another; each yield hands control back to Unity before the next
    /// friend.
    /// </summary>
    private IEnumerator LoadAvatarList(List<FBFriendInfo> source)
    {
        for (int i = 0; i < source.Count; i++)
        {
            yield return source[i].LoadAvatar();
        }
    }

    /// <summary>
    /// Starts avatar loading, sets the scroll-end hook, and fills the table from a copy of the
    /// list, starting at row 0.
    /// </summary>
    private void InitListView(List<FBFriendInfo> source)
    {
        base.StartCoroutine(this.LoadAvatarList(source));
        this.infiniteList.onEndScrolled = delegate (InfiniteListPopulator scroller, int endIndex) {
            // More friends are fetched only when the last visible row is the final data row; the
            // shown tab decides which Graph list is paged.
            if (endIndex == (scroller.dataCount - 1))
            {
                if (this.m_SelectedTab == Tab.Invite)
                {
                    this.LoadMoreInvitableFriends(endIndex);
                }
                else if (this.m_SelectedTab == Tab.Playing)
                {
                    this.LoadMorePlayingFriends(endIndex);
                }
            }
        };
        this.infiniteList.InitTableView(new ArrayList(source), null, 0);
    }

    /// <summary>
    /// Needs pagingInvitableFriend from an earlier load; when its paging has no next link, nothing
    /// happens.
    /// </summary>
    private void LoadMoreInvitableFriends(int startIndex)
    {
        if ((this.pagingInvitableFriend.paging != null) && !string.IsNullOrEmpty(this.pagingInvitableFriend.paging.next))
        {
            this.ShowLoadingPanel(true);
            FBGraph.GetPagingFriends<FBUserData>(this.pagingInvitableFriend, FBGraph.Navigation.Next, delegate (GraphData<FBUserData> friendData) {
                // Stored before the empty check, so even an empty page's paging becomes the cursor
                // for the next scroll.
                this.pagingInvitableFriend = friendData;
                List<FBUserData> users = friendData.data;
                if (users.Count == 0)
                {
                    this.ShowLoadingPanel(false);
                }
                else
                {
                    List<FBFriendInfo> newFriends = new List<FBFriendInfo>();
                    for (int i = 0; i < users.Count; i++)
                    {
                        FBFriendInfo item = new FBFriendInfo();
                        item.userData = users[i];
                        newFriends.Add(item);
                        // New friends go straight into m_InviteFriends, and the table is rebuilt
                        // from the whole list at the scroll position; only the new rows load
                        // avatars.
                        this.m_InviteFriends.Add(item);
                    }
                    base.StartCoroutine(this.LoadAvatarList(newFriends));
                    this.infiniteList.InitTableView(new ArrayList(this.m_InviteFriends), null, startIndex);
                    this.ShowLoadingPanel(false);
                    UnityEngine.Debug.Log("LoadMoreInvitableFriends: " + this.m_InviteFriends.Count);
                }
            });
        }
    }        

    /// <summary>
    /// Pages the same way as the invitable case, but new rows wait for nicknames and are appended
    /// from the nickname reply instead of as they arrive.
    /// </summary>
    private void LoadMorePlayingFriends(int startIndex)
    {
        if ((this.pagingPlayingFriends.paging != null) && !string.IsNullOrEmpty(this.pagingPlayingFriends.paging.next))
        {
            this.ShowLoadingPanel(true);
            FBGraph.GetPagingFriends<FBUserData>(this.pagingPlayingFriends, FBGraph.Navigation.Next, delegate (GraphData<FBUserData> friendData) {
                this.pagingPlayingFriends = friendData;
                List<FBUserData> users = friendData.data;
                if (users.Count == 0)
                {
                    this.ShowLoadingPanel(false);
                }
                else
                {
                    List<FBFriendInfo> newFriends = new List<FBFriendInfo>();
                    for (int i = 0; i < users.Count; i++)
                    {
                        FBFriendInfo item = new FBFriendInfo();
                        item.userData = users[i];
                        newFriends.Add(item);
                    }
                    base.StartCoroutine(this.LoadAvatarList(newFriends));
                    FHHttpClient.GetFBFriendNickNames(newFriends, delegate (List<FBFriendInfo> moreFriendsWithNickName) {
                        // The list returned by the nickname call is what gets appended, and the
                        // table is rebuilt from the whole playing list at the scroll position.
                        this.m_GameFriends.AddRange(moreFriendsWithNickName);
                        this.infiniteList.InitTableView(new ArrayList(this.m_GameFriends), null, startIndex);
                        this.ShowLoadingPanel(false);
                        UnityEngine.Debug.Log("LoadMorePlayingFriends: " + this.m_GameFriends.Count);
                    });
                }
            });
        }
    }        

    /// <summary>
    /// A null loadingPanel makes this do nothing.
    /// </summary>
    private void ShowLoadingPanel(bool isShow)
    {
        if (this.loadingPanel != null)
        {
            this.loadingPanel.SetActive(isShow);
        }
    }        

    /// <summary>
    /// Any selected id other than the two Tab values leaves the button as it was.
    /// </summary>
    private void UpdateInviteButton()
    {
        if (this.m_CurrentTabSelectedID == (int)Tab.Playing)
        {
            this.ShowInviteButton(false);
        }
        else if (this.m_CurrentTabSelectedID == (int)Tab.Invite)
        {
            this.ShowInviteButton(true);
        }
    }       

    /// <summary>
    /// The invite button and select-all toggle stay hidden whenever the profile is not logged in
    /// through Facebook, whatever value is passed.
    /// </summary>
    private void ShowInviteButton(bool value)
    {
        if (SingletonMono<FHPlayerProfile>.IsInstanceValid() && SingletonMono<FHPlayerProfile>.instance.IsLoggedByFB())
        {
            this.facebookInviteButton.gameObject.SetActive(value);
            this.allToggle.gameObject.SetActive(value);
        }
        else
        {
            this.facebookInviteButton.gameObject.SetActive(false);
            this.allToggle.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Swaps the buttons like setFacebookLoginUI but leaves the welcome label alone, then runs a
    /// full refreshLogin.
    /// </summary>
    private void SetFacebookUI(bool isLoggedFacebook)
    {
        UnityEngine.Debug.LogWarning("old set facebook ui:");
        if (isLoggedFacebook)
        {
            this.facebookLoginButton.gameObject.SetActive(false);
            this.facebookLogoutButton.gameObject.SetActive(true);
            this.UpdateInviteButton();
        }
        else
        {
            this.facebookLoginButton.gameObject.SetActive(true);
            this.facebookLogoutButton.gameObject.SetActive(false);
            this.UpdateInviteButton();
        }
        this.refreshLogin();
    }
        
    /// <summary>
    /// Marks every invitable friend whose id is in the list, repeated ids included, and redraws
    /// rows only when the list is non-empty. The work grows with the number of ids times the number
    /// of friends.
    /// </summary>
    private void BlockInviteFBItems(List<string> fbIDList)
    {
        for (int i = 0; i < fbIDList.Count; i++)
        {
            string fbID = fbIDList[i];
            for (int j = 0; j < this.m_InviteFriends.Count; j++)
            {
                FBFriendInfo info = this.m_InviteFriends[j];
                if (info.userData.id == fbID)
                {
                    info.isBlockInvite = true;
                }
            }
        }
        if (fbIDList.Count > 0)
        {
            this.infiniteList.RefreshItemViews();
        }
    }

    private void initLoginFeature()
    {
    }
        
    /// <summary>
    /// Slides the dialog from dialogAppearPos to local zero over 0.3 seconds, and only when that
    /// finishes hands this dialog to its LoginSystemController.
    /// </summary>
    public void OnLoginButtonClick()
    {
        if (!this.isShowLoginDialog)
        {
            this.loginGreyBG.SetActive(true);
            this.isShowLoginDialog = true;
            this.loginDialog.localPosition = this.dialogAppearPos;
            this.loginDialog.gameObject.SetActive(true);
            Tweener tweener = this.loginDialog.DOLocalMove(Vector3.zero, 0.3f, false);
            tweener.OnComplete(delegate {
                this.loginDialog.GetComponent<LoginSystemController>().OnBeginShowDialog(this);
            });
        }
    }
        
    /// <summary>
    /// Clears saved login data and requests the server login again with false; this method shows
    /// the loading panel but does not hide it.
    /// </summary>
    public void OnLogoutButtonClick()
    {
        this.ShowLoadingPanel(true);
        SavedSettings.ClearLoginData();
        FHNetworkManager.RequestLoginToHttpServer(false);
    }
    
    /// <summary>
    /// Shows exactly one of the two system buttons: logout when logged in, login otherwise.
    /// </summary>
    private void showSystemLogin(bool isLogin)
    {
        this.systemLoginButton.gameObject.SetActive(!isLogin);
        this.systemLogoutButton.gameObject.SetActive(isLogin);
    }
    
    /// <summary>
    /// The logged-in state comes from whether a login email is saved. The header stays visible for
    /// country CN or when an email exists. The name label gets the welcome text for that email, and
    /// the welcome label's visibility follows the same flag.
    /// </summary>
    private void refreshSystemLogin()
    {
        if ((SingletonMono<FHPlayerProfile>.instance.countryCode != "CN") && string.IsNullOrEmpty(SavedSettings.instance.loginEmail))
        {
            this.loginSystemHeader.SetActive(false);
        }
        else
        {
            this.loginSystemHeader.SetActive(true);
        }
        bool isLogin = !string.IsNullOrEmpty(SavedSettings.instance.loginEmail);
        this.systemLoginButton.gameObject.SetActive(!isLogin);
        this.systemLogoutButton.gameObject.SetActive(isLogin);
        this.nameLabel.text = this.GetWelcomeText(SavedSettings.instance.loginEmail);
        this.welcomeLabel.gameObject.SetActive(isLogin);
        this.descriptionLabel.SetActive(!isLogin);
        this.initLoginFeature();
    }
    
    /// <summary>
    /// Refreshes the system login state before sliding back; the dialog and grey background hide
    /// only when the 0.3 second tween completes.
    /// </summary>
    public void OnCloseLoginDialog()
    {
        this.refreshSystemLogin();
        this.isShowLoginDialog = false;
        Tweener tweener = this.loginDialog.DOLocalMove(this.dialogAppearPos, 0.3f, false);
        tweener.OnComplete(delegate {
            this.loginDialog.gameObject.SetActive(false);
            this.loginGreyBG.SetActive(false);
        });
    }        

    /// <summary>
    /// Opens at most one web view at a time, behind the grey background.
    /// </summary>
    public void OnLoginKJClubButtonClick()
    {
        if (!this.isShowKJClubDialog)
        {
            this.loginGreyBG.SetActive(true);
            this.isShowKJClubDialog = true;
            this.ShowWebView();
        }
    }        

    /// <summary>
    /// Same steps as OnLogoutButtonClick.
    /// </summary>
    public void OnLogoutKJClubButtonClick()
    {
        this.ShowLoadingPanel(true);
        SavedSettings.ClearLoginData();
        FHNetworkManager.RequestLoginToHttpServer(false);
    }

    /// <summary>
    /// The KJClub welcome text is built from the saved login email and set only when logged in; the
    /// description shows only when logged out.
    /// </summary>
    private void showKJLogin(bool isLogin)
    {
        this.kjClubLogoutButton.SetActive(isLogin);
        this.kjClubLoginButton.SetActive(!isLogin);
        if (isLogin)
        {
            this.welcomeLabel.text = this.GetWelcomeText(SavedSettings.instance.loginEmail);
        }
        this.welcomeLabel.gameObject.SetActive(isLogin);
        this.descriptionLabel.gameObject.SetActive(!isLogin);
    }
    
    /// <summary>
    /// Each call makes a new copy of sampleUniWeb under webViewAnchor, wires the message and close
    /// handlers, then loads and shows it.
    /// </summary>
    public void ShowWebView()
    {
        this.uniWeb = UnityEngine.Object.Instantiate<UniWebView>(this.sampleUniWeb);
        this.uniWeb.transform.SetParent(this.webViewAnchor.transform);
        this.uniWeb.transform.localPosition = Vector3.zero;
        this.uniWeb.OnReceivedMessage += new UniWebView.ReceivedMessageDelegate(this.onReceiveMessage);
        this.uniWeb.OnWebViewShouldClose += new UniWebView.WebViewShouldCloseDelegate(this.onWebViewClose);
        this.uniWeb.Load();
        this.uniWeb.Show(false, UniWebViewTransitionEdge.None, 0.4f, null);
    }
    
    /// <summary>
    /// Clears the grey background and the guard flag, and returns true so the view is allowed to
    /// close.
    /// </summary>
    private bool onWebViewClose(UniWebView uniWebView)
    {
        this.loginGreyBG.SetActive(false);
        this.isShowKJClubDialog = false;
        return true;
    }
    
    /// <summary>
    /// Path close destroys the view with no id. Path add reads mb_id and the URL-decoded mb_email,
    /// then destroys the view. Every message, whatever its path, ends in finishLogin, which only
    /// clears the background and flag when mb_id is empty.
    /// </summary>
    private void onReceiveMessage(UniWebView uniWebView, UniWebViewMessage message)
    {
        UnityEngine.Debug.LogWarning("on receive message :" + message.rawMessage);
        string mb_id = string.Empty;
        string email = string.Empty;
        if (message.path == "close")
        {
            UnityEngine.Object.Destroy(uniWebView.gameObject);
            uniWebView = null;
        }
        if (message.path == "add")
        {
            mb_id = message.args["mb_id"];
            email = WWW.UnEscapeURL(message.args["mb_email"]);
            UnityEngine.Object.Destroy(uniWebView.gameObject);
            uniWebView = null;
        }
        this.finishLogin(mb_id, email);
    }
    
    /// <summary>
    /// Clears the background and guard first, so they reset even when no id came back.
    /// </summary>
    private void finishLogin(string mb_id, string email)
    {
        this.loginGreyBG.SetActive(false);
        this.isShowKJClubDialog = false;
        if (!string.IsNullOrEmpty(mb_id))
        {
            // The KJClub id goes through the same server connection check that Facebook ids use.
            this.confirmLoginByKJAccount(mb_id, delegate (bool isOK) {
                if (isOK)
                {
                    this.ShowLoadingPanel(true);
                    this.loginKJClub(mb_id, email, delegate {
                        // Runs only after the server login succeeded; loginKJClub shows a failure
                        // itself and does not call back.
                        SavedSettings.instance.loginType = LoginType.KJClub;
                        SavedSettings.instance.loginEmail = email;
                        SavedSettings.Save();
                        this.ShowLoadingPanel(false);
                        UnityEngine.Debug.LogWarning("refresh login :" + SavedSettings.instance.loginType);
                        this.refreshLogin();
                    });
                }
                else
                {
                    // A declined confirmation or a failed check just redraws the current login
                    // state.
                    this.refreshLogin();
                }
            });
        }
    }

    /// <summary>
    /// On OK it stores the email, saves, and then calls back; the login type is set only in the
    /// callback.
    /// </summary>
    private void loginKJClub(string kjID, string email, Action callback)
    {
        FHHttpClient.LoginRequest.LoginByKJClub(kjID, email, delegate (LoginByKJClubResponse response) {
            if (response.resultCode == FHHttpClient.OK)
            {
                SavedSettings.instance.loginEmail = email;
                SavedSettings.Save();
            }
            else
            {
                this.ShowLoadingPanel(false);
                SingletonMono<GuiManager>.instance.ShowError(response.resultCode, null, string.Empty, MessageBoxButtons.OK, null);
                return;
            }
            callback();
        });
    }    

    /// <summary>
    /// Works like ConfirmLoginByFacebook but passes the KJClub id to CheckFBConnection: false on a
    /// non-OK code, true (with a log line) when no account object comes back, and otherwise the
    /// user's answer to the 8019 dialog.
    /// </summary>
    private void confirmLoginByKJAccount(string kjID, Action<bool> callback)
    {
        FHHttpClient.CheckFBConnection(kjID, delegate (int code, JSONNode json) {
            this.ShowLoadingPanel(false);
            if (code == FHHttpClient.OK)
            {
                JSONClass accountData = json["data"].AsObject;
                if (accountData != null)
                {
                    string message = ManualSingletonMono<FHLocalization>.instance.GetString(8019, new object[] { json["data"]["user_name"].Value, json["data"]["properties"]["level"].Value });
                    GUIMessageDialog.Show(delegate (DialogResult result) {
                        callback(result == DialogResult.Ok);
                        return true;
                    }, message, ManualSingletonMono<FHLocalization>.instance.GetString(8003, new object[0]), MessageBoxButtons.OKCancel);
                }
                else
                {
                    UnityEngine.Debug.LogWarning("login kj club success with no data : " + json.ToString());
                    callback(true);
                }
            }
            else
            {
                callback(false);
            }
        });
    }

    /// <summary>
    /// Ids that were sent invites; being static, they outlive the dialog and are reapplied on each
    /// Invite tab build until DoLogoutFacebook clears them.
    /// </summary>
    private static List<string> s_InvitedFBList = new List<string>();

    /// <summary>
    /// Values match the tab data indices: Tab0 holds Invite and Tab1 holds Playing, because
    /// OnTabChanged assigns dataIndex from the loop index.
    /// </summary>
    private enum Tab
    {
        Invite = 0,
        Playing = 1
    }
}
