using UnityEngine;

/// <summary>The loading overlay (the root "Loading" of the scene "loading"): its children show while the game waits for a reply.</summary>
public class Loading : MonoBehaviour
{
	private static Loading instance;

	/// <summary>WaitShow shows the overlay only when the wait lasts longer than this.</summary>
	public float waitDelay = 0.5f;

	private bool m_Waiting;
	private float m_WaitTimer;

	/// <summary>True from Show or WaitShow until Hide.</summary>
	public static bool isShowing
	{
		get { return instance != null && (instance.m_Waiting || instance.Shown); }
	}

	private bool Shown
	{
		get
		{
			foreach (Transform child in transform)
				if (child.gameObject.activeSelf) return true;
			return false;
		}
	}

	private void Awake()
	{
		instance = this;
	}

	private void Update()
	{
		if (!m_Waiting) return;
		m_WaitTimer -= Time.unscaledDeltaTime;
		if (m_WaitTimer <= 0f) Show();
	}

	private void SetShown(bool value)
	{
		foreach (Transform child in transform) child.gameObject.SetActive(value);
	}

	public static void Show()
	{
		if (instance == null) return;
		instance.m_Waiting = false;
		instance.SetShown(true);
	}

	/// <summary>Shows the overlay after waitDelay unless Hide comes first.</summary>
	public static void WaitShow()
	{
		if (instance == null || instance.Shown) return;
		instance.m_Waiting = true;
		instance.m_WaitTimer = instance.waitDelay;
	}

	public static void Hide()
	{
		if (instance == null) return;
		instance.m_Waiting = false;
		instance.SetShown(false);
	}
}
