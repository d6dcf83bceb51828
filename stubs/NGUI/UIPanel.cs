// Stand-in for NGUI's panels and scrolling (UIPanel, UIDrawCall.Clipping, UIScrollView, UICenterOnChild,
// SpringPanel, UIGrid): nothing is drawn or clipped; moving a scroll view moves its panel's transform and
// clip offset together, as NGUI does, so the positions the scripts read back follow the scrolling.
using UnityEngine;

public class UIDrawCall : MonoBehaviour
{
	public enum Clipping { None, TextureMask, SoftClip, ConstrainButDontClip }
}

public class UIPanel : MonoBehaviour
{
	public UIDrawCall.Clipping clipping = UIDrawCall.Clipping.None;
	[SerializeField] Vector2 mClipOffset = Vector2.zero;
	[SerializeField] Vector4 mClipRange = new Vector4(0, 0, 300, 200);
	[SerializeField] float mAlpha = 1f;
	public Vector2 clipOffset { get { return mClipOffset; } set { mClipOffset = value; } }
	/// <summary>The clip area: centre x, y and size z (width), w (height).</summary>
	public Vector4 baseClipRegion { get { return mClipRange; } set { mClipRange = value; } }
	public float alpha { get { return mAlpha; } set { mAlpha = Mathf.Clamp01(value); } }
	public Transform cachedTransform { get { return transform; } }
	public GameObject cachedGameObject { get { return gameObject; } }

	/// <summary>Moves the content by delta while the clip area stays in place.</summary>
	internal void MoveBy(Vector3 delta)
	{
		transform.localPosition += delta;
		mClipOffset -= new Vector2(delta.x, delta.y);
	}
}

public class UIScrollView : MonoBehaviour
{
	public enum Movement { Horizontal, Vertical, Unrestricted }
	public Movement movement = Movement.Horizontal;
	const float ScrollStep = 100f; // how far one unit of Scroll moves the content
	Vector3 startPosition;
	Vector2 startOffset;

	UIPanel panel { get { return GetComponent<UIPanel>(); } }
	public bool canMoveHorizontally { get { return movement != Movement.Vertical; } }
	public bool canMoveVertically { get { return movement != Movement.Horizontal; } }

	void Awake()
	{
		startPosition = transform.localPosition;
		if (panel != null) startOffset = panel.clipOffset;
	}

	/// <summary>A wheel or arrow scroll: positive delta moves the content left (or down).</summary>
	public void Scroll(float delta)
	{
		if (panel == null) return;
		panel.MoveBy(new Vector3(canMoveHorizontally ? -delta * ScrollStep : 0, canMoveHorizontally ? 0 : -delta * ScrollStep, 0));
	}

	/// <summary>The start of a press or its end: a drag's distance comes from the touch, which the start does not move.</summary>
	public void Press(bool pressed) { }
	/// <summary>
	/// Empty here. In NGUI, Drag moves the content by the current touch's movement, so here
	/// dragging scrolls nothing.
	/// </summary>
	public void Drag() { }

	/// <summary>Puts the content back where it was when the scroll view woke.</summary>
	public void ResetPosition()
	{
		// NGUI instead places the content at the start of its bounds, which need not be where it
		// woke.
		transform.localPosition = startPosition;
		if (panel != null) panel.clipOffset = startOffset;
	}
}

public class SpringPanel : MonoBehaviour
{
	public Vector3 target;
	public float strength = 10f;

	/// <summary>Moves the panel on go to pos over the next frames, ending there.</summary>
	public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
	{
		SpringPanel sp = go.GetComponent<SpringPanel>();
		if (sp == null) sp = go.AddComponent<SpringPanel>();
		sp.target = pos;
		sp.strength = strength;
		sp.enabled = true;
		return sp;
	}

	void Update()
	{
		Vector3 before = transform.localPosition;
		Vector3 next = Vector3.Lerp(before, target, Time.deltaTime * strength);
		if ((next - target).magnitude < 0.01f) { next = target; enabled = false; }
		UIPanel panel = GetComponent<UIPanel>();
		if (panel != null) panel.MoveBy(next - before);
		else transform.localPosition = next;
	}
}

public class UICenterOnChild : MonoBehaviour
{
	public delegate void OnCenterCallback(GameObject centeredObject);
	public OnCenterCallback onCenter;
	public float springStrength = 8f;
	GameObject mCenteredObject;
	public GameObject centeredObject { get { return mCenteredObject; } }

	/// <summary>Springs the scroll view's panel until target is at the middle of its clip area, then tells onCenter.</summary>
	public void CenterOn(Transform target)
	{
		UIPanel panel = NGUITools.FindInParents<UIPanel>(gameObject);
		if (panel == null || target == null) return;
		Vector4 clip = panel.baseClipRegion;
		Vector3 at = panel.cachedTransform.InverseTransformPoint(target.position);
		Vector3 middle = new Vector3(clip.x + panel.clipOffset.x, clip.y + panel.clipOffset.y, at.z);
		SpringPanel.Begin(panel.cachedGameObject, panel.cachedTransform.localPosition - (at - middle), springStrength);
		mCenteredObject = target.gameObject;
		if (onCenter != null) onCenter(mCenteredObject);
	}
}

public class UIGrid : MonoBehaviour { }
