/*
 * Draws one title over its background sprite, grey when GameServer.ItemList holds null for it and
 * white otherwise. Pressing it shows the localized title text as a tooltip.
 */
using UnityEngine;
using TextLocalization;
using ZallaDexLogin;

public class TitleSprite : MBehaviour
{
	public UISprite back;
	public UISprite sprite;
	string trophy;
	
	public void Setup(string _trophy)
	{
		trophy = _trophy;
		sprite.spriteName = trophy;
		back.spriteName = MjConfig.Instance.titleBack[trophy];
		if (GameServer.ItemList[trophy] == null) {
			sprite.color = Color.gray;
			back.color = Color.gray;
		} else {
			sprite.color = Color.white;
			back.color = Color.white;
		}
	}
	
	void OnPress(bool pressed)
	{
		if (pressed) {
			UITooltip.Show(Language.text(trophy));
		}
	}
}
