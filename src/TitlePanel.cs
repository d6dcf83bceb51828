/*
 * Builds a grid of TitleSprite tiles on first enable, one for each key in
 * MjConfig.Instance.titleBack except TLE00000. Every enable then runs Setup on each tile again, so
 * the colours follow the player's current items.
 */
using UnityEngine;
using System.Collections.Generic;
using ZallaDexLogin;
using TextLocalization;

public class TitlePanel : MBehaviour 
{
	public TitleSprite template;
	TitleSprite[] spriteList;
	
	List<string> titles;
	bool toInit = true;
	void OnEnable()
	{
		if (toInit) {
			Init();
			toInit = false;
		}
		int i = 0;
		foreach (string title in titles) {
			spriteList[i].Setup(title);
			++i;
		}
	}
	
	private void Init()
	{
		titles = new List<string>(MjConfig.Instance.titleBack.Keys);
		titles.Remove("TLE00000");
		int count = titles.Count;
		spriteList = new TitleSprite[count];
		spriteList[0] = template;
		for (int i = 1; i < count; i++) {
			spriteList[i] = Instantiate(template);
			spriteList[i].transform.parent = template.transform.parent;
			spriteList[i].transform.localScale = template.transform.localScale;
			// Four tiles per row, 192 apart, rows 70 lower; i = 5 lands at (-96, 130). Tile 0
			// keeps the template's own position.
			spriteList[i].transform.localPosition = new Vector3(-288+(192)*(i%4),200-70*(i/4),0);
		}
	}
	
	void OnDisable()
	{
		UITooltip.Hide();
	}
}
