/*
 * Pauses or resumes the outfit button; with its BoxCollider off it takes no clicks.
 */
using UnityEngine;

// 換裝技能按鈕
public class HeroChange : MonoBehaviour
{
	// 週魔王戰時暫停技能
	public void SkillOrBuffStop(bool i_run)
	{
		GetComponent<BoxCollider>().enabled = i_run;
	}
}
