/*
 * Each Create builds a fresh window from the prefab through Open, then shows or hides the cost
 * line. A click on yes or no goes through Close, which hides and destroys the window and then runs
 * the callback.
 */
using UnityEngine;

/// <summary>A yes/no question (the prefab Resources/ConfirmationWindow): a click on yes or no calls back true or false and closes it.</summary>
public class ConfirmationWindow : MonoBehaviour
{
	public UILabel m_Message;
	public UILabel m_Cost;
	public GameObject m_YesButton;
	public GameObject m_NoButton;

	private GenericCallback<bool> m_Callback;

	/// <summary>
	/// The buttons are wired when the window is instantiated, before Create fills it.
	/// </summary>
	private void Awake()
	{
		UIEventListener.Get(m_YesButton).onClick = OnYes;
		UIEventListener.Get(m_NoButton).onClick = OnNo;
	}

	public static void Create(string text, GenericCallback<bool> callback)
	{
		ConfirmationWindow window = Open(text, callback);
		window.m_Cost.gameObject.SetActive(false);
	}

	public static void Create(string text, ItemCost cost, GenericCallback<bool> callback)
	{
		ConfirmationWindow window = Open(text, callback);
		// N0 groups the thousands with no decimals: 12500 gems shows as "12,500 gem" under the
		// current culture.
		window.m_Cost.text = cost.amount.ToString("N0") + " " + cost.currency;
		window.m_Cost.gameObject.SetActive(true);
	}

	private static ConfirmationWindow Open(string text, GenericCallback<bool> callback)
	{
		ConfirmationWindow window = Instantiate(Resources.Load<ConfirmationWindow>("ConfirmationWindow"));
		window.name = "ConfirmationWindow";
		window.m_Message.text = text;
		window.m_Callback = callback;
		return window;
	}

	private void OnYes(GameObject go)
	{
		Close(true);
	}

	private void OnNo(GameObject go)
	{
		Close(false);
	}

	private void Close(bool value)
	{
		// Hiding first makes the window vanish at once. Unity's Destroy takes effect only after
		// the frame, so the callback still runs on a live object.
		gameObject.SetActive(false);
		Destroy(gameObject);
		// A null callback just closes the window.
		if (m_Callback != null) m_Callback(value);
	}
}
