/*
 * A click in state 1 or 4 stores when the cooldown ends, fixes the effect amount in m_Value and
 * applies it with Buff(1). Each frame Update compares that end time with server time: while the
 * effect lasts it runs Hold and the countdown, then removes the effect with Buff(-1) and counts
 * the cooldown down to state 1.
 */
using System;
using UnityEngine;
using ZallaDexLogin;

// 主角技能按鈕: 學會後出現; 點擊施放, 效果持續技能時間 (× 神器加成), 從施放起冷卻 (× 神器減少) 後可再施放.
// 技能狀態 (HeroSkillForm.m_SkillState) 0:未學 1,4:可施放 2:施放中 3:冷卻中; m_UsageTime: 冷卻結束的時間.
// 效果量依技能等級 (加裝備的技能點與換裝加成), 同技能說明: 0 一擊 ×倍率, 1 每秒自動點擊, 2 暴擊率 +%,
// 3 夥伴攻擊速度 +% (夥伴四處攻擊), 4 點擊傷害 +%, 5 金幣 +%
public class HeroSkill : MonoBehaviour
{
	public int m_SkillNumber;
	public UISprite m_Icon;
	public UILabel m_TimeTxt;
	public UISprite m_CDMask;

	private float m_Value;
	private float m_Tick;

	public void SetSkill(int i_heronumber)
	{
		m_Icon.spriteName = HeroSkillForm.instance.GetSkillIconName(i_heronumber, m_SkillNumber);
		gameObject.SetActive(HeroSkillForm.instance.GetSkillState(m_SkillNumber) > 0);
	}

	// 週魔王戰時暫停技能
	public void SkillOrBuffStop(bool i_run)
	{
		GetComponent<BoxCollider>().enabled = i_run;
	}

	void OnClick()
	{
		int _state = HeroSkillForm.instance.GetSkillState(m_SkillNumber);
		if (_state != 1 && _state != 4)
		{
			return;
		}
		HeroSkillForm.instance.m_SkillState[m_SkillNumber] = 2;
		HeroSkillForm.instance.m_UsageTime[m_SkillNumber] = GameServer.ServerTime.AddSeconds(CoolDown()).ToString();
		// Fixed at cast time, so Buff(-1) later removes exactly what Buff(1) added.
		m_Value = Value();
		m_Tick = 0;
		if (m_SkillNumber == 0)
		{
			PXSave.instance.SkillCount += 1;
			Hit(0, HeroForm.instance.GetAllTouchDamage(), m_Value);
		}
		Buff(1);
	}

	void Update()
	{
		int _state = HeroSkillForm.instance.GetSkillState(m_SkillNumber);
		if (_state != 2 && _state != 3)
		{
			return;
		}
		double _left = (Convert.ToDateTime(HeroSkillForm.instance.GetUsageTime(m_SkillNumber)) - GameServer.ServerTime).TotalSeconds;
		// Example: cooldown 600 s, duration 30 s; just after the click _left is 600 and _hold 30,
		// and the effect ends when _left reaches 570.
		double _hold = _left - CoolDown() + Duration();
		if (_state == 2 && _hold > 0)
		{
			Hold();
			Show(_hold, Duration());
			return;
		}
		// Reached once per cast: the effect is removed and the state moves to cooldown.
		if (_state == 2)
		{
			Buff(-1);
			HeroSkillForm.instance.m_SkillState[m_SkillNumber] = 3;
		}
		if (_left > 0)
		{
			Show(_left, CoolDown());
			return;
		}
		HeroSkillForm.instance.m_SkillState[m_SkillNumber] = 1;
		Show(0, 1);
	}

	// 學會的技能重設 (轉生) 或按鈕關閉時, 效果結束
	void OnDisable()
	{
		// Buff(-1) returns at once when m_Value is already 0, so this does nothing after a normal
		// end.
		Buff(-1);
	}

	void Show(double i_left, double i_all)
	{
		// Example: 125.7 seconds left shows 02:05.
		m_TimeTxt.text = i_left > 0 ? ((int)i_left / 60).ToString("00") + ":" + ((int)i_left % 60).ToString("00") : string.Empty;
		m_CDMask.fillAmount = (float)(i_left / i_all);
	}

	// 持續中的效果: 自動點擊 (每秒 m_Value 次), 夥伴加速 (每秒多打夥伴 DPS 的 m_Value%)
	void Hold()
	{
		if (m_Value <= 0 || (m_SkillNumber != 1 && m_SkillNumber != 3))
		{
			return;
		}
		// Skill 1 hits m_Value times a second (4 gives a hit every 0.25 s); skill 3 once a second.
		// Leftover time stays in m_Tick, so a long frame gives several hits.
		float _every = m_SkillNumber == 1 ? 1f / m_Value : 1f;
		for (m_Tick += Time.deltaTime; m_Tick >= _every; m_Tick -= _every)
		{
			if (m_SkillNumber == 1)
			{
				Hit(0, HeroForm.instance.GetAllTouchDamage(), 1);
			}
			else
			{
				Hit(1, PetForm.instance.GetAllDPS() * m_Value / 100f, 1);
			}
		}
	}

	void Buff(int i_sign)
	{
		if (m_Value <= 0)
		{
			return;
		}
		float _value = i_sign * m_Value;
		switch (m_SkillNumber)
		{
			case 2: PxTapGameControl.instance.m_Crit += _value / 100f; break;
			// Skill 3 only switches a flag; its extra damage comes from Hold.
			case 3: PxTapGameControl.instance.m_PetASaddSkill = i_sign > 0; break;
			case 4: HeroForm.instance.m_DamageBuff += _value; break;
			case 5: HeroForm.instance.m_AddCoinServerBuff += _value; break;
		}
		if (i_sign < 0)
		{
			m_Value = 0;
		}
	}

	void Hit(int i_type, double i_damage, float i_multiple)
	{
		PxTapGameControl _game = PxTapGameControl.instance;
		// No damage while the touch panel is hidden, in a weekly or activity boss scene, or with
		// no living monster.
		if (i_damage <= 0 || !_game.m_TouchPanel.activeSelf || _game.m_WeekOrActivityBossScene || _game.m_NowBakemono == null || _game.m_NowBakemono.HP <= 0)
		{
			return;
		}
		_game.m_NowBakemono.Damage(i_type, i_damage, i_multiple, i_type == 0, false, false, false);
		_game.m_BossHP = _game.m_NowBakemono.HP;
		_game.BakemonoisDeath(_game.m_BossHP);
	}

	float Value()
	{
		int n = m_SkillNumber;
		float[] _base = { HeroSkillForm.instance.GetSkillFunction(0), 4, 14, 100, 40, 10 };
		int _lv = HeroSkillForm.instance.GetSkillLv(n) + (int)EquipmentForm.instance.m_SkillPoints[n] + (int)EquipmentForm.instance.m_AllSkillPoints + (int)HeroForm.instance.m_ChangeBuffSkillLevel;
		// Skill 2's amount is multiplied by 100 here and divided by 100 in Buff. Example: skill 4
		// at level 10 with function 5 and addition 1 gives (10×5+40)×1 = 90.
		return (_lv * HeroSkillForm.instance.GetSkillFunction(n) * (n == 2 ? 100 : 1) + _base[n]) * HeroSkillForm.instance.m_HeroAddition[n];
	}

	float Duration()
	{
		ArtifactForm _af = ArtifactForm.instance;
		float[] _add = { 0, _af.m_Skill2_HT, _af.m_Skill3_HT, _af.m_Skill4_HT, _af.m_Skill5_HT, _af.m_Skill6_HT };
		// Skill 0 gets no bonus; a bonus of 20 turns 30 s into 36 s.
		return HeroSkillForm.instance.GetDurationTime(m_SkillNumber) * (1f + _add[m_SkillNumber] / 100f);
	}

	float CoolDown()
	{
		ArtifactForm _af = ArtifactForm.instance;
		float[] _cut = { _af.m_Skill1_CD, _af.m_Skill2_CD, _af.m_Skill3_CD, _af.m_Skill4_CD, _af.m_Skill5_CD, _af.m_Skill6_CD };
		// A cut of 25 turns a 600 s cooldown into 450 s.
		return HeroSkillForm.instance.GetCoolDown(m_SkillNumber) * (1f - _cut[m_SkillNumber] / 100f);
	}
}
