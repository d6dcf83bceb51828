/*
 * Shows the reward and the claim state of one daily-boss trophy, chosen by index in
 * DailyBossTask.Trophy.
 */
using UnityEngine;
using TextLocalization;

// 每日魔王的成就按鈕: 第 N 次擊倒每日魔王的獎勵與狀態 (已領取 / 可領取 / 進度)
public class TrophyBossButt : MonoBehaviour
{
	public UILabel m_RewardTxt;
	public UILabel m_StateTxt;

	public void SetTrophy(int i_number)
	{
		ZallaDexLogin.Trophy _trophy = DailyBossTask.Trophy[i_number];
		ZallaDexLogin.Reward _reward = _trophy.reward;
		// Reward type 0 names a currency through CheckinTab.currencyString; other types use the
		// item key.
		m_RewardTxt.text = Language.text(_reward.rewardType == 0 ? CheckinTab.currencyString[_reward.rewardEnum] : _reward.item) + " x" + _reward.amount;
		// Collected is checked before achieved; otherwise the progress text is shown without
		// localization.
		m_StateTxt.text = _trophy.collected ? Language.text("collected") : _trophy.achieved ? Language.text("collect") : _trophy.progress;
	}
}
