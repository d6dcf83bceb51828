/*
 * Shows a texture in a panel sized to its pixel dimensions, and mirrors a toggle through the
 * "show" PlayerPrefs integer (1 when on, 0 when off).
 */
using UnityEngine;

public class EventPanel : MonoBehaviour {
	public UITexture m_Texture;
	public UIToggle m_ToggleBtn;
	public string m_URL = string.Empty;
	
	public void Init(Texture i_Texture){
		m_Texture.mainTexture = i_Texture;
		m_Texture.height = i_Texture.height;
		m_Texture.width = i_Texture.width;
		// A missing "show" key reads as 0, so the toggle then starts off.
		m_ToggleBtn.value = PlayerPrefs.GetInt("show") == 1 ? true : false;
	}
	
	public void OpenUI(){
		this.gameObject.SetActive(true);
	}
	
	public void Close(){
		this.gameObject.SetActive(false);
	}
	
	public void CheckShowState(){
		if(m_ToggleBtn.value){
			PlayerPrefs.SetInt("show", 1);
		}else{
			PlayerPrefs.SetInt("show", 0);
		}
	}
}
