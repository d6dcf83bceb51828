using UnityEngine;

/// <summary>Keeps one panel open at a time: Open shows the given panel (a GameObject or a component's object) and hides the one open before; Open(null) only hides.</summary>
public class OpenPanelButton : MonoBehaviour
{
	private static GameObject m_Current;

	public static void Open(Object panel)
	{
		GameObject go = panel is Component ? ((Component)panel).gameObject : panel as GameObject;
		if (m_Current != null && m_Current != go) m_Current.SetActive(false);
		m_Current = go;
		if (go != null) go.SetActive(true);
	}
}
