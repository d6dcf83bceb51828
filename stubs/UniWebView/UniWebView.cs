// Stand-in for the UniWebView plug-in (UniWebView and its message, insets, orientation and edge types):
// a web view with no network and nothing drawn. It records the page it is asked to load, raises its
// load-complete event on the next frame (a blank page loads; with Offline set by a test, the load fails as with
// no connection), keeps (and logs) whether it is shown, and raises OnReceivedMessage when the page's message
// arrives: the start sends it with `send UniWebView ReceivedMessage uniwebview://close`.
using System;
using UnityEngine;

public enum UniWebViewOrientation { Portrait, LandScape }
public enum UniWebViewTransitionEdge { None, Top, Left, Bottom, Right }

public struct UniWebViewEdgeInsets
{
	public int top, left, bottom, right;
	public UniWebViewEdgeInsets(int aTop, int aLeft, int aBottom, int aRight) { top = aTop; left = aLeft; bottom = aBottom; right = aRight; }
}

/// <summary>A message from the page, an address such as uniwebview://path?key=value.</summary>
public class UniWebViewMessage
{
	public string rawMessage { get; private set; }
	public string path { get; private set; }
	public UniWebViewMessage(string raw)
	{
		rawMessage = raw;
		string rest = raw.Contains("://") ? raw.Substring(raw.IndexOf("://") + 3) : raw;
		path = rest.Split('?')[0];
	}
}

public class UniWebView : MonoBehaviour
{
	public delegate void LoadCompleteDelegate(UniWebView webView, bool success, string errorMessage);
	public delegate void ReceivedMessageDelegate(UniWebView webView, UniWebViewMessage message);
	public delegate void EvalJavaScriptFinishedDelegate(UniWebView webView, string result);
	public delegate bool WebViewShouldCloseDelegate(UniWebView webView);
	public delegate UniWebViewEdgeInsets InsetsForScreenOrientationDelegate(UniWebView webView, UniWebViewOrientation orientation);

	public event LoadCompleteDelegate OnLoadComplete;
	public event ReceivedMessageDelegate OnReceivedMessage;
	public event EvalJavaScriptFinishedDelegate OnEvalJavaScriptFinished;
	public event WebViewShouldCloseDelegate OnWebViewShouldClose;
	public event InsetsForScreenOrientationDelegate InsetsForScreenOreitation;

	/// <summary>A test's switch: no network connection, every load fails.</summary>
	public static bool Offline;

	public string url;
	public bool backButtonEnable = true;
	bool loading;
	/// <summary>Whether the view is on screen.</summary>
	public bool isShowing { get; private set; }

	// the native side finds the view by its object's name
	void Awake() { gameObject.name = "UniWebView"; }

	public void Load() { loading = true; }

	void Update()
	{
		if (!loading) return;
		loading = false;
		Debug.Log("UniWebView " + (Offline ? "could not load " : "loaded ") + url);
		if (OnLoadComplete != null) OnLoadComplete(this, !Offline, Offline ? "no connection" : null);
	}

	public void Show(bool fade, UniWebViewTransitionEdge direction, float duration, Action finishAction) { isShowing = true; Debug.Log("UniWebView shown"); if (finishAction != null) finishAction(); }
	public void Hide(bool fade, UniWebViewTransitionEdge direction, float duration, Action finishAction) { isShowing = false; Debug.Log("UniWebView hidden"); if (finishAction != null) finishAction(); }

	/// <summary>The page's message, as the native side delivers it.</summary>
	public void ReceivedMessage(string rawMessage)
	{
		if (OnReceivedMessage != null) OnReceivedMessage(this, new UniWebViewMessage(rawMessage));
	}
}
