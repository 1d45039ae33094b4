/*
 * Opens a guide web page in a UniWebView, with the language and member ID placed in the URL. The
 * view is cloned once from a template and reused. isShowGuide and the waiting indicator stay set
 * until the page sends a close message, the view asks to close, or the load fails. Any of these
 * runs onWebViewClose.
 */
using UnityEngine;


public class GuideController : MonoBehaviour {

    private const string GUIDE_LINK = "http://www.game.example/{0}/webview/guide/{1}";
    public UniWebView sampleUniWeb;
    private UniWebView uniWeb;
    private bool isShowGuide;

    public void ShowGuide()
    {
        // Repeat calls are ignored while a guide is loading or open.
        if (isShowGuide) return;
        isShowGuide = true;
        string link = string.Format(GUIDE_LINK, FHUtils.GetlanguagesLink(ManualSingletonMono<FHLocalization>.instance.currLang), SingletonMono<FHPlayerProfile>.instance.memberID);
        Debug.LogWarning("guide link : " + link);
        SingletonMono<GuiManager>.instance.ShowWaiting(true);
        showWebView(link);
    }

    private bool onWebViewClose(UniWebView uniWebView)
    {
        SingletonMono<GuiManager>.instance.ShowWaiting(false);
        isShowGuide = false;
        return true;
    }

    private void onReceiveMessage(UniWebView uniWebView, UniWebViewMessage message)
    {
        Debug.LogWarning("on receive message :" + message.rawMessage);
        //NOTE: process message from guide link
        string id = string.Empty;
        string name = string.Empty;
        if (message.path == "close")
        {
            //NOTE: close
            Object.Destroy(uniWebView.gameObject);
            // Clears only the parameter. The uniWeb field keeps the destroyed view, which Unity's
            // null check reports as null, so the next showWebView builds a fresh clone.
            uniWebView = null;
            onWebViewClose(uniWebView);
        }
    }

    private void showWebView(string url)
    {
        if (uniWeb == null)
        {
            uniWeb = Object.Instantiate(sampleUniWeb);
            uniWeb.transform.SetParent(transform);
            uniWeb.transform.localPosition = Vector3.zero;
            uniWeb.gameObject.SetActive(true);
            uniWeb.OnReceivedMessage += onReceiveMessage;
            uniWeb.OnWebViewShouldClose += onWebViewClose;
            uniWeb.OnLoadComplete += (webView, success, errorMessage) =>
            {
                // The view is shown only after a successful load. On failure the close handler
                // clears the flag and the waiting indicator, so the guide can be requested again.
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
