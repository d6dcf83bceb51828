/*
 * Draws one stage button: its two values, an optional unlock condition, and the stage number built
 * from digit sprites in either the English layout or the other word layout. Setup stores the stage
 * and whether the button is clickable, picks the word sprite set for the current language, greys
 * everything when inactive, and lays out the number. On a release without a drag, an active button
 * passes its stage to d_OnItemClick.
 */
using UnityEngine;
using System;

public class MainHallButton : MBehaviour {

	/// <summary>
	/// Digit sprites, indexed by the tens or units value computed in SetStageWord.
	/// </summary>
	private static string[] numSprite = new string[] {"PICCmn08j", "PICCmn08a", "PICCmn08b", "PICCmn08c",
		"PICCmn08d", "PICCmn08e", "PICCmn08f", "PICCmn08g", "PICCmn08h", "PICCmn08i"};
	
	public GameObject m_CoinUp,m_ExpUp;
	
	public UITexture buttonTexture;
	public UILabel m_TaiValue, m_DeValue, m_Condition, m_needCoin;

	public GameObject grey;
	
	public UISprite[] tw_word = new UISprite[4];
	public UISprite[] en_word = new UISprite[3];
	
	/// <summary>
	/// Points at en_word or tw_word after UpdateLocalized runs. The English set has three sprites,
	/// so only the non-English path touches index 3.
	/// </summary>
	private UISprite[] m_word = new UISprite[4];
	
	public Action<int> d_OnItemClick;
	
	string m_Key;
	
	bool active;
	bool isDragged;
	int stage;

	private void UpdateLocalized() {
		m_word = SystemSettings.SettingData.instance.language == "en" ? en_word : tw_word;
		tw_word[0].transform.parent.gameObject.SetActive(SystemSettings.SettingData.instance.language != "en");
		en_word[0].transform.parent.gameObject.SetActive(SystemSettings.SettingData.instance.language == "en");
	}
	
	
	public void Setup (int i_Tai, int i_De, string i_Condition, string i_needCoin, int i_Stage, string i_key, bool _active) {
		
		active = _active;
		m_Key = i_key;
		stage = i_Stage;
		UpdateLocalized();
		grey.SetActive(false);
		buttonTexture.color = active ? Color.white : Color.grey;
		m_TaiValue.text = i_Tai.ToString("N0");
		m_DeValue.text = i_De.ToString("N0");
		
		if(i_Condition != null) {
			m_Condition.text = i_Condition;
			m_needCoin.text = i_needCoin;
			m_Condition.SetActive(true);
			m_needCoin.SetActive(true);
		}
		else {
			m_Condition.SetActive(false);
			m_needCoin.SetActive(false);
		}
		
		
		
		// Stage indices are zero-based, while the displayed number is one-based.
		SetStageWord(i_Stage + 1);
		
		for(int i = 0; i < m_word.Length; ++i) {
			m_word[i].color = active ? Color.white : Color.grey;
		}
	}
	
	
	/// <summary>
	/// Splits the number into tens w1 and units w2, e.g. 13 gives 1 and 3.
	/// </summary>
	private void SetStageWord(int i_num) {
		int w1 = i_num / 10;
		int w2 = i_num % 10;
		
		
		if(SystemSettings.SettingData.instance.language == "en") {
			SetStageWordEn(i_num, w1, w2);
		}
		else if(i_num == 20) {
			m_word[1].gameObject.SetActive(true);
			
			m_word[0].transform.localPosition = Vector3.right * -96f;
			m_word[3].transform.localPosition = Vector3.right * 96f;
			
			m_word[1].transform.localPosition = new Vector3(-32, 0, 0);
			m_word[2].transform.localPosition = new Vector3(32, 0, 0);
			
			m_word[0].spriteName = "PICCmn09e";
			m_word[1].spriteName = "PICCmn09f";
			
			m_word[2].spriteName = SystemSettings.SettingData.instance.language == "jp" ? "PICCmn09c" : "PICCmn09b";
			
			m_word[3].spriteName = "PICCmn09g";
			
			for(int i = 0; i < m_word.Length; i++) m_word[i].MakePixelPerfect();
			
			
		}
		else {
			m_word[0].spriteName = "PICCmn09a";
			m_word[3].spriteName = "PICCmn09b";
			
			
			// Numbers above 10 need a tens sprite, so four sprites are spread at -96, -32, 32 and
			// 96. Up to 10, the tens sprite is hidden and the units sprite is centered between -68
			// and 68.
			if(i_num > 10) {
				m_word[1].gameObject.SetActive(true);
				
				m_word[0].transform.localPosition = Vector3.right * -96f;
				m_word[3].transform.localPosition = Vector3.right * 96f;
				
				m_word[1].transform.localPosition = new Vector3(-32, 0, 0);
				m_word[2].transform.localPosition = new Vector3(32, 0, 0);
			}
			else {
				m_word[1].gameObject.SetActive(false);
				
				m_word[0].transform.localPosition = Vector3.right * -68f;
				m_word[3].transform.localPosition = Vector3.right * 68f;
				
				m_word[2].transform.localPosition = Vector3.zero;
				
			}
			m_word[1].spriteName = numSprite[w1];
			// A tens digit of 1 uses numSprite[0] instead of numSprite[1], so 13 shows
			// numSprite[0] then numSprite[3].
			if(w1 == 1) m_word[1].spriteName = numSprite[0];
			m_word[2].spriteName = numSprite[w2];
			
			for(int i = 0; i < m_word.Length; i++) m_word[i].MakePixelPerfect();
		}
		
	}
	
	/// <summary>
	/// In the English layout, 20 shows only m_word[1], centered. Other numbers show a fixed sprite
	/// at -51 followed by the digits, and unlike the other layout a tens digit of 1 keeps
	/// numSprite[1].
	/// </summary>
	private void SetStageWordEn(int i_num, int _w1, int _w2) {
		if(i_num == 20) {
			m_word[0].gameObject.SetActive(false);
			m_word[1].gameObject.SetActive(true);
			m_word[2].gameObject.SetActive(false);
			
			m_word[1].spriteName = "PICCmn09f";
			m_word[1].transform.localPosition = Vector3.zero;
			for(int i = 0; i < m_word.Length; i++) m_word[i].MakePixelPerfect();
		}
		else {
			m_word[0].gameObject.SetActive(true);
			m_word[0].spriteName = "PICCmn09b";
			m_word[2].gameObject.SetActive(true);
			if(i_num > 10) {
				m_word[1].gameObject.SetActive(true);
				m_word[0].transform.localPosition = Vector3.right * -51f;
				m_word[1].transform.localPosition = new Vector3(70, 0, 0);
				m_word[2].transform.localPosition = new Vector3(117, 0, 0);
			}
			else {
				m_word[1].gameObject.SetActive(false);
				m_word[0].transform.localPosition = Vector3.right * -51f;
				m_word[2].transform.localPosition = new Vector3(94f, 0, 0);
			}
			
			m_word[1].spriteName = numSprite[_w1];
			m_word[2].spriteName = numSprite[_w2];
		}
		
		for(int i = 0; i < m_word.Length; i++) m_word[i].MakePixelPerfect();
	}
	
	void OnDrag (Vector2 delta) {
		isDragged = true;
	}
	
	
	/// <summary>
	/// Presses on an inactive button are ignored, and a drag between press and release cancels the
	/// click.
	/// </summary>
	private void OnPress (bool pressed) {
		if(!active) return;
		
		if(pressed) {
			isDragged = false;
		}
		else {
			if(isDragged) return;
			DarkTonic.MasterAudio.MasterAudio.PlaySoundAndForget("Click");
			if(d_OnItemClick != null) d_OnItemClick(stage);
			
		} 
	}
}
