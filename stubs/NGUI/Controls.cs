// Stand-in for NGUI's controls (UIButton with EventDelegate, UIToggle, UIInput, UIPopupList, UIProgressBar,
// UITextList, UITooltip): nothing is drawn; each keeps its value and calls the methods the scene wires to
// its events (EventDelegate lists, as the inspector fills them) when the value changes, the input is
// submitted or the button is clicked.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.StandIn;

[Serializable]
public class EventDelegate
{
	[SerializeField] MonoBehaviour mTarget;
	[SerializeField] string mMethodName;
	[SerializeField] string mArg;

	public EventDelegate() { }
	/// <summary>arg: the value of the method's parameter, as the inspector sets it.</summary>
	public EventDelegate(MonoBehaviour target, string methodName, string arg = null) { mTarget = target; mMethodName = methodName; mArg = arg; }
	public string methodName { get { return mMethodName; } set { mMethodName = value; } }

	public void Execute() { if (mTarget != null && !string.IsNullOrEmpty(mMethodName)) Runtime.Call(mTarget, mMethodName, mArg); }
	public static void Execute(List<EventDelegate> list) { if (list != null) foreach (EventDelegate d in list.ToArray()) d.Execute(); }
}

public class UIButton : MonoBehaviour
{
	public List<EventDelegate> onClick = new List<EventDelegate>();
	void OnClick() { if (enabled) EventDelegate.Execute(onClick); }
}

public class UIToggle : MonoBehaviour
{
	[SerializeField] bool mValue;
	public List<EventDelegate> onChange = new List<EventDelegate>();
	public bool value
	{
		get { return mValue; }
		set { if (mValue == value) return; mValue = value; EventDelegate.Execute(onChange); }
	}
	void OnClick() { if (enabled) value = !value; }
}

public class UIInput : MonoBehaviour
{
	[SerializeField] string mValue = "";
	bool mSelected;
	public List<EventDelegate> onSubmit = new List<EventDelegate>();
	public List<EventDelegate> onChange = new List<EventDelegate>();
	public string value
	{
		get { return mValue; }
		set { if (value == null) value = ""; if (mValue == value) return; mValue = value; EventDelegate.Execute(onChange); }
	}
	public bool isSelected { get { return mSelected; } set { mSelected = value; } }
	/// <summary>The end of typing (the start's input command): runs onSubmit.</summary>
	public void Submit() { EventDelegate.Execute(onSubmit); }
}

public class UIPopupList : MonoBehaviour
{
	/// <summary>The list whose onChange is running.</summary>
	public static UIPopupList current;
	public List<string> items = new List<string>();
	public bool isLocalized;
	public List<EventDelegate> onChange = new List<EventDelegate>();
	[SerializeField] string mSelectedItem;
	/// <summary>The chosen item; choosing another runs onChange (the start chooses with `send PATH set_value ITEM`).</summary>
	public string value
	{
		get { return mSelectedItem; }
		set
		{
			if (mSelectedItem == value) return;
			mSelectedItem = value;
			UIPopupList before = current;
			current = this;
			try { EventDelegate.Execute(onChange); }
			finally { current = before; }
		}
	}
	public void AddItem(string text) { items.Add(text); }
	public void Clear() { items.Clear(); }
}

public class UIProgressBar : MonoBehaviour
{
	[SerializeField] float mValue = 1f;
	public float value { get { return mValue; } set { mValue = Mathf.Clamp01(value); } }
}

/// <summary>Paragraphs shown one a line in textLabel.</summary>
public class UITextList : MonoBehaviour
{
	public UILabel textLabel;
	List<string> mParagraphs = new List<string>();
	float mScroll;
	public float scrollValue { get { return mScroll; } set { mScroll = Mathf.Clamp01(value); } }
	public void Add(string text) { mParagraphs.Add(text); Rebuild(); }
	public void Clear() { mParagraphs.Clear(); Rebuild(); }
	void Rebuild() { if (textLabel != null) textLabel.text = string.Join("\n", mParagraphs); }
}

/// <summary>The one tooltip of the scene: its label shows the text while shown.</summary>
public class UITooltip : MonoBehaviour
{
	static UITooltip mInstance;
	public UILabel text;
	void Awake() { mInstance = this; }
	void OnDestroy() { if (mInstance == this) mInstance = null; }
	public static void Show(string tooltipText) { if (mInstance != null && mInstance.text != null) mInstance.text.text = tooltipText ?? ""; }
	public static void Hide() { Show(""); }
}
