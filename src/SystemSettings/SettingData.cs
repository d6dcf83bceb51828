using System;
using UnityEngine;

namespace SystemSettings
{
	/// <summary>The player's settings: the language (kept in PlayerPrefs) and the screen shake.</summary>
	public class SettingData : MonoBehaviour
	{
		private static SettingData m_Instance;
		private string m_Language;

		/// <summary>The screen shake: 0 off, 1 small, otherwise big.</summary>
		public int shake = 1;

		/// <summary>Raised when the language changes.</summary>
		public event Action onLanguageUpdate;

		public static SettingData instance {
			get {
				if (m_Instance == null) {
					GameObject go = new GameObject("SettingData");
					DontDestroyOnLoad(go);
					m_Instance = go.AddComponent<SettingData>();
				}
				return m_Instance;
			}
		}

		/// <summary>"en", "zh-tw" or "jp".</summary>
		public string language {
			get {
				if (m_Language == null) m_Language = PlayerPrefs.GetString("language", "en");
				return m_Language;
			}
			set {
				if (value == language) return;
				m_Language = value;
				PlayerPrefs.SetString("language", value);
				if (onLanguageUpdate != null) onLanguageUpdate();
			}
		}
	}
}
