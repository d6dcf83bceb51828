/*
 * Keeps one UniWebView for the whole app, created on a new GameObject the first time instance is
 * read, and shows web pages in it over the game. Load shows the Loading indicator and starts the
 * page. The view appears when the load succeeds. The indicator is hidden when the load fails, when
 * the page sends a "close" message, or when the view asks to close.
 */
using UnityEngine;

public class SharedWebView {
	static SharedWebView _instance=null;

	static bool toInit=true;
	public static SharedWebView instance{
		get{
			if(toInit)
			{
				_instance=new SharedWebView();
				toInit=false;
			}
			return _instance;
		}
	}




	UniWebView webview=null;

	public SharedWebView(){
		webview=new GameObject().AddComponent <UniWebView>();

		webview.OnReceivedMessage += OnReceivedMessage;
		webview.OnLoadComplete += OnLoadComplete;
		webview.OnWebViewShouldClose += OnWebViewShouldClose;
		webview.OnEvalJavaScriptFinished += OnEvalJavaScriptFinished;
		webview.InsetsForScreenOreitation += InsetsForScreenOreitation;
		webview.backButtonEnable=false;
	}

	public void Load (string url) {

		Loading.WaitShow();
		webview.url = url;

		webview.Load();
	}
	
	void OnLoadComplete(UniWebView webView, bool success, string errorMessage) {
		if (success) {
			// Loading is not hidden on success; it stays up until the page closes.
			webView.Show(false, UniWebViewTransitionEdge.None, 0.4f, null);
			
		} else {
			Loading.Hide();
		}
	}

	void OnReceivedMessage(UniWebView webView, UniWebViewMessage message) {
		if(string.Equals(message.path,"close")){
			webView.Hide(false, UniWebViewTransitionEdge.None, 0.4f, null);
			Loading.Hide();
		}
	}
	
	
	void OnEvalJavaScriptFinished(UniWebView webView, string result) {
		
		
	}

	bool OnWebViewShouldClose(UniWebView webView) {
		
		webview.Hide(false, UniWebViewTransitionEdge.None, 0.4f, null);
		Loading.Hide();
		// Returning false declines the close, so after hiding, the same view remains for later
		// Load calls.
		return false;
	}
	
	UniWebViewEdgeInsets InsetsForScreenOreitation(UniWebView webView, UniWebViewOrientation orientation) {
		// Zero insets on every side let the view fill the screen in any orientation.
		return new UniWebViewEdgeInsets(0, 0, 0, 0);
	}

}
