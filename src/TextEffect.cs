using UnityEngine;

/// <summary>A short notice over the screen: its label shows the text, then hides after showTime.</summary>
public class TextEffect : MonoBehaviour
{
	public static TextEffect instance;

	public UILabel m_Label;
	public float showTime = 2f;

	private float m_Timer;

	private void Awake()
	{
		instance = this;
		m_Label.gameObject.SetActive(false);
	}

	private void Update()
	{
		if (!m_Label.gameObject.activeSelf) return;
		m_Timer -= Time.unscaledDeltaTime;
		if (m_Timer <= 0f) m_Label.gameObject.SetActive(false);
	}

	public static void Notice(string text)
	{
		Debug.Log("Notice: " + text);
		if (instance == null) return;
		instance.m_Label.text = text;
		instance.m_Label.gameObject.SetActive(true);
		instance.m_Timer = instance.showTime;
	}
}
