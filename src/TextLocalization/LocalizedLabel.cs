using UnityEngine;
using SystemSettings;

namespace TextLocalization
{
	/// <summary>Shows the text of a key on its UILabel, again whenever the language changes.</summary>
	[RequireComponent(typeof(UILabel))]
	public class LocalizedLabel : MonoBehaviour
	{
		public string key;

		/// <summary>The key to show.</summary>
		public string Text {
			set {
				key = value;
				Refresh();
			}
		}

		void OnEnable()
		{
			SettingData.instance.onLanguageUpdate += Refresh;
			Refresh();
		}

		void OnDisable()
		{
			SettingData.instance.onLanguageUpdate -= Refresh;
		}

		void Refresh()
		{
			if (!string.IsNullOrEmpty(key)) GetComponent<UILabel>().text = Language.text(key);
		}
	}
}
