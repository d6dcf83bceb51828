/*
 * At start, puts the Chinese or English string into the attached UILabel according to the language
 * setting; any other language leaves the text unchanged.
 */
using UnityEngine;

public class AlternativeTerms : MonoBehaviour {
	public string Chinese;
	public string English;
	void Start () {
		if(SystemSettings.SettingData.instance.language == "zh-tw"){
			this.GetComponent<UILabel> ().text = Chinese;
		}else if(SystemSettings.SettingData.instance.language == "en"){
			this.GetComponent<UILabel> ().text = English;
		}
	}
}
