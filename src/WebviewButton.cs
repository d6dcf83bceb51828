/*
 * Turns a sprite into a button that opens its url in the shared web view. Pressing darkens the
 * sprite. Releasing restores the colour and, unless a drag happened during the press, plays the
 * optional sound and calls SharedWebView Load.
 */
using UnityEngine;
using DarkTonic.MasterAudio;

public class WebviewButton : MonoBehaviour {

	public string url;
	public string sound;

	UISprite _mySprite=null;
	UISprite mySprite{
		get{
			if(toGetSprite)
			{
				GetSprite();
			}
			return _mySprite;
		}
	}
	void GetSprite()
	{
		// Cleared first because the origColor line reads mySprite, whose getter would otherwise
		// call GetSprite again.
		toGetSprite=false;
		_mySprite=GetComponent<UISprite>();
		origSize = transform.localScale.x;
		origColor=mySprite.color;
		// Halves each colour channel and keeps alpha at 1; for example, (0.8, 0.6, 1) becomes
		// (0.4, 0.3, 0.5).
		greyColor=new Color(origColor.r*0.5f,origColor.g*0.5f,origColor.b*0.5f,1);
		hasSound=sound.Length>0;


	}

	bool isDragged=false;
	float origSize;
	Color origColor;
	Color greyColor;
	bool hasSound;
	bool toGetSprite=true;
	void OnDrag(Vector2 delta)
	{
		if (!isDragged) {
			mySprite.color = origColor;
		}
		
		isDragged = true;
	}
	public void OnPress(bool pressed){
		if (pressed) {
			mySprite.color = greyColor;
			isDragged = false;
		} else {
			// A drag during the press cancels the click; OnDrag has already restored the colour.
			if (isDragged) {
				return;
			}
			mySprite.color = origColor;
			if(hasSound)
				MasterAudio.PlaySoundAndForget(sound);
			
			SharedWebView.instance.Load(url);
		}
	}
	
	void Awake()
	{
		if(toGetSprite)
		{
			GetSprite();
		}
	}
}
