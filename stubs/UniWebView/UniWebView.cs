// Stand-in for the UniWebView plug-in: a web view that records the url it loads and whether it is shown, and lets
// a test raise its events (RaiseLoadComplete, RaiseMessage). Uses src's UniWebViewTransitionEdge.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UniWebView : MonoBehaviour
{
    public delegate void LoadCompleteDelegate(UniWebView webView, bool success, string errorMessage);
    public delegate void ReceivedMessageDelegate(UniWebView webView, UniWebViewMessage message);
    public delegate bool WebViewShouldCloseDelegate(UniWebView webView);

    public event LoadCompleteDelegate OnLoadComplete;
    public event ReceivedMessageDelegate OnReceivedMessage;
    // No back button here, so nothing asks whether the view should close.
    public event WebViewShouldCloseDelegate OnWebViewShouldClose { add { } remove { } }

    public string url;
    public string loadedUrl;
    public bool isShowing;

    public void Load() { loadedUrl = url; }

    public void Show(bool fade, UniWebViewTransitionEdge direction, float duration, Action finishAction = null)
    {
        isShowing = true;
        if (finishAction != null) finishAction();
    }

    public void RaiseLoadComplete(bool success, string errorMessage = "")
    {
        if (OnLoadComplete != null) OnLoadComplete(this, success, errorMessage);
    }

    public void RaiseMessage(string rawMessage)
    {
        if (OnReceivedMessage != null) OnReceivedMessage(this, new UniWebViewMessage(rawMessage));
    }
}

// A message from the page, a url like uniwebview://path?key=value&key2=value2 (values left escaped).
public class UniWebViewMessage
{
    public string rawMessage, path;
    public Dictionary<string, string> args = new Dictionary<string, string>();

    public UniWebViewMessage(string raw)
    {
        rawMessage = raw;
        int s = raw.IndexOf("://");
        string rest = raw.Substring(s < 0 ? 0 : s + 3);
        int q = rest.IndexOf('?');
        path = (q < 0 ? rest : rest.Substring(0, q)).TrimEnd('/');
        if (q < 0) return;
        foreach (var pair in rest.Substring(q + 1).Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
        {
            int e = pair.IndexOf('=');
            args[e < 0 ? pair : pair.Substring(0, e)] = e < 0 ? "" : pair.Substring(e + 1);
        }
    }
}
