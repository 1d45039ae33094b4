/*
 * Shows an event web page in a UniWebView, with the URL built from the current language and the
 * player's member ID. A single web view is cloned from a template on first use and reused after
 * that. isShowEvent blocks repeat requests until the view closes or fails to load. A close message
 * from the page can suppress the event for today's date and can open the weekly ranking panel.
 */
using UnityEngine;

public class EventController : MonoBehaviour
{
    /// <summary>
    /// The first format slot takes the language path segment and the second takes the member ID.
    /// </summary>
    private const string EVENT_LINK = "http://www.game.example/{0}/webview/event/{1}";
	private const string WEEKLY_RANKING_PARAMS = "weekly_ranking";
    public UniWebView sampleUniWeb;
    private UniWebView uniWeb;
    private bool isShowEvent;

    public void ShowEvent()
    {
		// The don't-show flag stores the date as a count of days, so it matches only that date.
		if(isShowEvent || (System.DateTime.Today - System.DateTime.MinValue).Days == SavedSettings.instance.dontShowEventDay) return;

        string link = string.Format(EVENT_LINK, FHUtils.GetlanguagesLink(ManualSingletonMono<FHLocalization>.instance.currLang), SingletonMono<FHPlayerProfile>.instance.memberID);
        Debug.LogWarning("event link : " + link);
        isShowEvent = true;
        // The waiting indicator is cleared in onWebViewClose, which runs on a close message from
        // the page, when the view asks to close, or when loading fails.
        SingletonMono<GuiManager>.instance.ShowWaiting(true);
        showWebView(link);
    }

    private bool onWebViewClose(UniWebView uniWebView)
    {
        SingletonMono<GuiManager>.instance.ShowWaiting(false);
        isShowEvent = false;
        return true;
    }

    private void onReceiveMessage(UniWebView uniWebView, UniWebViewMessage message)
    {
        Debug.LogWarning("on receive message :" + message.rawMessage);
        //NOTE: process message from guide link
        string id = string.Empty;
        string name = string.Empty;
        bool dontShowEventAnyMore = false;
        if (message.path == "close")
        {
            //NOTE: close
            Object.Destroy(uniWebView.gameObject);
            // Only the parameter is cleared. The uniWeb field keeps the destroyed view, which
            // Unity's null comparison reports as null, so the next showWebView clones a new one.
            uniWebView = null;
            onWebViewClose(uniWebView);
            if (message.args.ContainsKey("dontshow"))
            {
                // bool.Parse accepts only true or false, ignoring case and surrounding whitespace,
                // and throws on anything else.
                dontShowEventAnyMore = bool.Parse(message.args["dontshow"]);
                if(dontShowEventAnyMore){
                    // Stores today as a count of days since DateTime.MinValue, the same value
                    // ShowEvent compares before opening.
                    SavedSettings.instance.dontShowEventDay = (System.DateTime.Today - System.DateTime.MinValue).Days;
                    SavedSettings.Save();
                }
            }
			if(message.args.ContainsKey("event")){
				string eventName = message.args["event"];
				// Only the weekly_ranking event name opens a panel, and other names are ignored.
				if(WEEKLY_RANKING_PARAMS.Equals(eventName)){
					GuiManager.ShowPanel(SingletonMono<GuiManager>.instance.guiBFRanking);
				}
			}
        }
    }

    private void showWebView(string url)
    {
        if (uniWeb == null)
        {
            // The template is cloned once. Later calls keep the clone and only change its URL
            // before loading.
            uniWeb = Object.Instantiate(sampleUniWeb);
            uniWeb.transform.SetParent(transform);
            uniWeb.transform.localPosition = Vector3.zero;
            uniWeb.gameObject.SetActive(true);
            uniWeb.OnReceivedMessage += onReceiveMessage;
            uniWeb.OnWebViewShouldClose += onWebViewClose;
            uniWeb.OnLoadComplete += (webView, success, errorMessage) =>
            {
                // The view is shown only after a successful load. A failed load runs the close
                // handler, so the waiting indicator clears and another request is possible.
                if (success)
                {
                    uniWeb.Show(false, UniWebViewTransitionEdge.None, 0.4f);
                }
                else
                {
                    onWebViewClose(uniWeb);
                }
            };
        }
        uniWeb.url = url;
        uniWeb.Load();
    }
}
