// Stand-in for NGUI's event system (UICamera, UIEventListener): a click reaches an object as NGUI
// delivers it, OnPress(true), OnPress(false), then OnClick, sent as messages to the object.
using UnityEngine;

public class UICamera : MonoBehaviour
{
	/// <summary>Sends a message to go and its components, as NGUI's events do.</summary>
	public static void Notify(GameObject go, string funcName, object obj)
	{
		// NGUI also sends the event on to its generic event handler; this stub has none.
		if (go != null && go.activeInHierarchy) go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
	}
}

public class UIEventListener : MonoBehaviour
{
	public delegate void VoidDelegate(GameObject go);
	public delegate void BoolDelegate(GameObject go, bool state);
	public delegate void VectorDelegate(GameObject go, Vector2 delta);
	public delegate void FloatDelegate(GameObject go, float delta);

	public VoidDelegate onClick;
	public BoolDelegate onPress;
	public VectorDelegate onDrag;
	public FloatDelegate onScroll;

	void OnClick() { if (onClick != null) onClick(gameObject); }
	void OnPress(bool isPressed) { if (onPress != null) onPress(gameObject, isPressed); }
	void OnDrag(Vector2 delta) { if (onDrag != null) onDrag(gameObject, delta); }
	void OnScroll(float delta) { if (onScroll != null) onScroll(gameObject, delta); }

	public static UIEventListener Get(GameObject go)
	{
		UIEventListener listener = go.GetComponent<UIEventListener>();
		if (listener == null) listener = go.AddComponent<UIEventListener>();
		return listener;
	}
}
