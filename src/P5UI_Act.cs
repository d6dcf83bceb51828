/*
 * Shows a banner window with a title and an optional texture, and remembers a key for the banner;
 * a banner click only logs that key.
 */
using UnityEngine;


public class P5UI_Act : MonoBehaviour {

	public UILabel m_TitleMessage;
	public UITexture m_BannerButton;

  private string m_key;

	// Use this for initialization
	void Start () {
    Init();
    OpenWindow("Go To Website", null, "http://www.studio.example/");
	}
	
  public void Init() {
    UIEventListener.Get(m_BannerButton.gameObject).onClick = OnBannerClick;
  }

  public void OpenWindow(string i_message, Texture i_Texture, string i_key) {
    gameObject.SetActive(true);
    m_TitleMessage.text = i_message;
    // A null texture keeps the banner's current one.
    if (i_Texture != null) {
      m_BannerButton.mainTexture = i_Texture;
    }
    m_key = i_key;
  }

  private void OnBannerClick(GameObject i_Go) {
    Debug.Log("P5UI_Act OnBannerClick , key = " + m_key);
  }
}
