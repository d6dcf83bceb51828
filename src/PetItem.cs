/*
 * Drives one pet's row in a list. SetItem recomputes the pet's current and next-level DPS from its
 * level, evolution and many global buffs, writes both into PetForm's per-pet arrays, and picks a
 * button mode: unlock, level up or evolve, learn a skill, or a gem-priced action. It greys the
 * button and removes its collider when the coin passed in does not cover the price. OnClickBtn
 * later carries out the mode and price cached by that SetItem, pays through PXSave and asks the
 * game controller to update the UI. PetSkill runs at the start of SetItem and resets and refills
 * this pet's buff entries, including its share of one total shared by all pets, while
 * PetEnhancement supplies a DPS multiplier and can grant a hero as a side effect.
 */
using UnityEngine;
using DarkTonic.MasterAudio;

/// <summary>
/// One row per pet, tied to its pet by m_Number. Persistent pet data lives in PetForm's arrays
/// indexed by that number. The row's private fields only cache what the last SetItem computed, so
/// the click and info handlers can act on it.
/// </summary>
public class PetItem : MonoBehaviour 
{
	/// <summary>
	/// Pet index used to read and write every PetForm per-pet array, to pick the
	/// PxTapGameControl.m_Pet entry, to choose the PetSkill case and inside the DPS formulas. It
	/// must be a valid index for all of them.
	/// </summary>
	public int m_Number = 0;

	// UI
	public UILabel m_HeroName;
	public UISprite m_Head;
	public UILabel m_LvText;
	public UILabel m_DpsText;
	public UISprite m_SpendSprite;
	public UILabel m_SpendCoinText;
	/// <summary>
	/// Its UISprite and BoxCollider are fetched on each state change, so both components must be
	/// present. Disabling the collider is how an unaffordable action is blocked.
	/// </summary>
	public GameObject m_Btn;
	public UILabel m_BtnTitle;
	public UILabel m_BtnText;
	/// <summary>
	/// Re-enabled both when SetItem shows the row and when CloseUI hides it.
	/// </summary>
	public UIGrid m_Grid;
	
	public GameObject m_Info;
	/// <summary>
	/// Detail panel opened by OnPetInfo with this row's index and evolution.
	/// </summary>
	public PetInfo m_PetInfoUI;

	/// <summary>
	/// Head sprite names indexed by the evolution value passed to SetItem, so it needs an entry for
	/// each evolution value in use.
	/// </summary>
	public string[] m_EvolutionAvatarName;
	/// <summary>
	/// SetItem shows the first m_SkillCount[m_Number] of these icons, so the array must be at least
	/// as long as the largest skill count.
	/// </summary>
	public UISprite[] m_SkillSprite;

	/// <summary>
	/// Action chosen in SetItem and read by OnClickBtn: 0 unlock, 1 level up or evolve, 2 learn the
	/// next skill, 3 gem-priced action timed by GetRebornTime.
	/// </summary>
	int m_BtnState;
	/// <summary>
	/// Evolution and level from the last SetItem; OnClickBtn uses them to decide whether a mode 1
	/// click evolves instead of levelling.
	/// </summary>
	int m_Evolution;
	int m_Lv;
	/// <summary>
	/// Current DPS and projected DPS after the offered level-up; the button shows their difference.
	/// </summary>
	double m_Dps;
	double m_DpsUp;
	/// <summary>
	/// Coin price shown on the button. Modes 0 and 2 and the evolve path pay this cached value on
	/// click, while a normal level-up recomputes its own total.
	/// </summary>
	double m_SpendCoin;
	/// <summary>
	/// Gem price for mode 3; OnClickBtn checks it against saved gems because SetItem leaves that
	/// button enabled.
	/// </summary>
	int m_Gem;
	/// <summary>
	/// This row's share of the shared PetForm.m_DDMGpasu total from the last PetSkill call, kept so
	/// the next call can remove it before adding again.
	/// </summary>
	float m_DDMGpasu;

	void Start () 
	{
		// Handlers are attached once here; both act on values cached by the most recent SetItem.
		UIEventListener.Get(m_Btn).onClick = OnClickBtn;
		UIEventListener.Get(m_Info).onClick = OnPetInfo;
	}

	public void SetItem(int i_lv, int i_BtnState, double i_coin, int i_evolution)
	{
		// The row is shown when the owned pet count has reached this index or when the coin covers
		// the pet's base price from GetSoldCoin. With m_PetCount 3, rows 0 through 3 pass the
		// first test. A row failing both keeps whatever active state it had, since only CloseUI
		// hides it. Skill icons are hidden here and re-shown below up to the learned count.
		if(PxTapGameControl.instance.m_PetCount >= m_Number || i_coin >= PetForm.instance.GetSoldCoin(m_Number))
		{
			this.gameObject.SetActive(true);
			for(int i = 0; i < m_SkillSprite.Length; i++)
			{
				m_SkillSprite[i].gameObject.SetActive(false);
			}
			m_Grid.enabled = true;
		}

		// PetSkill must run first: it rebuilds m_AtkBuff[m_Number] and the other buff arrays that
		// the DPS formulas below read.
		PetSkill();

		// Level decay factor. Unevolved it is 0.904^(lv-1) * (1 -
		// 0.019*min(index+1,15))^(index+1), which is 1 * 0.981 = 0.981 for index 0 at level 1.
		// Evolved it is 0.904^(lv-1001) * 0.715^(index+33), so level 1001 restarts the decay.
		// Math.Max with 1e-308 keeps the factor from underflowing to zero at high levels.
		double AtkFnL = i_evolution == 0 ? System.Math.Max(
			System.Math.Pow(0.904f,(i_lv - 1))  *
			System.Math.Pow((1 - 0.019f * Mathf.Min((m_Number + 1),15)),(m_Number + 1)),
			System.Math.Pow(10,-308)) : System.Math.Max(System.Math.Pow(0.904f,(i_lv - 1001))  *
			System.Math.Pow(0.715f,(m_Number + 33)),System.Math.Pow(10,-308));
		// Growth factor 1.075^lv - 1, or 1.075^(lv-1000) - 1 once evolved. It is 0 at level 0, so
		// the base DPS is 0, and 0.075 at level 1.
		double AtkFnR = i_evolution == 0 ? System.Math.Pow(1.075f,i_lv) - 1 : System.Math.Pow(1.075f,i_lv - 1000) - 1;
		// Price term: GetSoldCoin times 1.075^lv, reduced by m_Upgrade_SD percent. Unevolved
		// rounds up before the reduction; evolved multiplies by 10 and rounds up after it. With a
		// base of 50, level 0 and m_Upgrade_SD 0 this is ceil(50) = 50, which is also the mode 0
		// price below.
		double AtkFnR_Pro = i_evolution == 0 ? System.Math.Ceiling(PetForm.instance.GetSoldCoin(m_Number) * 
			System.Math.Pow(1.075f,i_lv)) * (1-(ArtifactForm.instance.m_Upgrade_SD/100f)) : System.Math.Ceiling(PetForm.instance.GetSoldCoin(m_Number) *10* 
			System.Math.Pow(1.075f,i_lv) * (1-(ArtifactForm.instance.m_Upgrade_SD/100f)));

		// DPS is floor(decay * growth * price term / 0.75), then scaled by six factors: (1 + pet
		// buffs/100), (1 + artifact, equipment and soul-equipment damage/100), GetSkillUtility(1),
		// (1 + 0.5 per strengthen) and max(1, 10 * lowest strengthen count). The hero's flat pet
		// bonus is added last, times min(1, lv), so a level 0 pet gets 0. Example: pet buffs of
		// 150 give a 2.5 factor, and a lowest strengthen count of 2 gives 20. Equipment damage is
		// truncated to int before summing.
		m_Dps = System.Math.Floor((AtkFnL * AtkFnR * AtkFnR_Pro) / 0.75f) *
		        ( 1 + ((PetForm.instance.m_AtkBuff[m_Number] + PetForm.instance.GetPetSkillAllAtk()) / 100f)) *
		        ( 1 + ((ArtifactForm.instance.m_AFDPS + (int)EquipmentForm.GetAllDamage() + (int)SoulEquipmentForm.GetAllDamage()) / 100f)) *
		        OtherSkillForm.GetSkillUtility(1) * (1 + (PetForm.instance.m_StrengthenCount[m_Number] * 0.5f)) * 
			System.Math.Max(1,PetEnhancement() * 10) +(HeroForm.instance.m_ChangeBuffPetDPS * Mathf.Min(1,i_lv));


		// Projected values for exactly one more level use the same three factors at lv+1.
		// Unevolved, 0.904^lv equals 0.904^((lv+1)-1); evolved, lv-1000 equals (lv+1)-1001.
		double AtkFnL_Pro = i_evolution == 0 ? System.Math.Max(
			System.Math.Pow(0.904f,i_lv)  *
			System.Math.Pow((1 - 0.019f * Mathf.Min((m_Number + 1),15)),(m_Number + 1)),
			System.Math.Pow(10,-308)) : System.Math.Max(System.Math.Pow(0.904f,(i_lv - 1000))  *
			System.Math.Pow(0.715f,(m_Number + 33)),System.Math.Pow(10,-308));
		double AtkFnR_Pro1 = i_evolution == 0 ? System.Math.Pow(1.075f,(i_lv + 1)) - 1 : System.Math.Pow(1.075f,(i_lv - 999)) - 1;
		double AtkFnR_Pro2 = i_evolution == 0 ? System.Math.Ceiling(PetForm.instance.GetSoldCoin(m_Number) * 
			System.Math.Pow(1.075f,(i_lv + 1)) * (1-(ArtifactForm.instance.m_Upgrade_SD/100f))) : System.Math.Ceiling(PetForm.instance.GetSoldCoin(m_Number) *10* 
			System.Math.Pow(1.075f,(i_lv + 1)) * (1-(ArtifactForm.instance.m_Upgrade_SD/100f)));

		// Projected DPS with the same multipliers; mode 1's normal level-up path overwrites it
		// with the DPS at the bulk target level.
		m_DpsUp = System.Math.Floor((AtkFnL_Pro * AtkFnR_Pro1 * AtkFnR_Pro2) / 0.75f) *
			    ( 1 + ((PetForm.instance.m_AtkBuff[m_Number] + PetForm.instance.GetPetSkillAllAtk()) / 100f)) *
			    ( 1 + ((ArtifactForm.instance.m_AFDPS + (int)EquipmentForm.GetAllDamage() + (int)SoulEquipmentForm.GetAllDamage()) / 100f)) *
			    OtherSkillForm.GetSkillUtility(1) * (1 + (PetForm.instance.m_StrengthenCount[m_Number] * 0.5f)) * 
			System.Math.Max(1,PetEnhancement() * 10)+(HeroForm.instance.m_ChangeBuffPetDPS * Mathf.Min(1,i_lv));

		// Modes 1 and 2 are re-derived from the level on every call, so a pet switches to
		// learn-skill once it reaches a skill threshold and back after learning it. Modes 0 and 3
		// pass through unchanged.
		m_BtnState =  i_BtnState == 1 || i_BtnState == 2 ? GetLearningSkills(i_lv) : i_BtnState;

		m_LvText.text = i_lv.ToString();
		m_DpsText.text = ACValue.instance.SetString((m_Dps));
		// Name and head sprite follow the evolution value; PetForm holds separate evolved names.
		m_Head.spriteName = m_EvolutionAvatarName[i_evolution];
		m_Evolution = i_evolution;
		m_HeroName.text = m_Evolution == 0 ?
			PetForm.instance.GetName(m_Number) : PetForm.instance.GetEvoName(m_Number);
		m_Lv = i_lv;

		// Reveals one icon per learned skill, after the show path may have hidden them all.
		for(int i = 0; i < PetForm.instance.m_SkillCount[m_Number]; i++)
		{
			m_SkillSprite[i].gameObject.SetActive(true);
		}

		// Written back so code reading PetForm sees this pet's latest DPS and button mode.
		PetForm.instance.m_Dps[m_Number] = m_Dps;
		PetForm.instance.m_State[m_Number] = m_BtnState;

		// Mode 0: the price is the same price term used in the DPS formula at the given level. An
		// unaffordable button is tinted 0.3 and loses its collider, and that is what stops the
		// click.
		if(m_BtnState == 0)
		{
			// 잠겨있음
			m_SpendCoin = AtkFnR_Pro;
			if(i_coin >= m_SpendCoin)
			{
				m_Btn.GetComponent<UISprite>().spriteName = "BTNSTG01";
				m_Btn.GetComponent<UISprite>().color = new Color(1f,1f,1f);
				m_Btn.GetComponent<BoxCollider>().enabled = true;
				m_BtnTitle.text = TextLocalization.Language.text("cohtap108");
				// Shows the DPS gained by the offered level, m_DpsUp minus m_Dps.
				m_BtnText.text = "DPS " + ACValue.instance.SetString((m_DpsUp - m_Dps));
				m_SpendCoinText.text = ACValue.instance.SetString((m_SpendCoin));
				m_SpendSprite.spriteName = "IT0000";
			}
			else
			{
				m_Btn.GetComponent<UISprite>().spriteName = "BTNSTG01";
				m_Btn.GetComponent<UISprite>().color = new Color(0.3f,0.3f,0.3f);
				m_Btn.GetComponent<BoxCollider>().enabled = false;
				m_BtnTitle.text = TextLocalization.Language.text("cohtap108");
				m_BtnText.text = TextLocalization.Language.text("cannotAfford");
				m_SpendCoinText.text = ACValue.instance.SetString((m_SpendCoin));
				m_SpendSprite.spriteName = "IT0000";
			}
		}
		else if(m_BtnState == 1)
		{
			// Once an unevolved pet reaches level 1000, evolution replaces level-up. The price is
			// ceil(10.75 * base price * 1.075^1000 * discount). Since 1.075^1000 is about 2.6e31,
			// even a base of 1 costs about 2.8e32.
			if(i_lv >= 1000 && i_evolution == 0)
			{
				m_SpendCoin = System.Math.Ceiling(10.75f * PetForm.instance.GetSoldCoin(m_Number) * 
					(System.Math.Pow(1.075f,1000)) * (1-(ArtifactForm.instance.m_Upgrade_SD/100f)));

				m_Btn.GetComponent<UISprite>().spriteName = "BTNSTG03";
				m_BtnTitle.text = TextLocalization.Language.text("cohtap109");
				m_BtnText.text = "+DPS " + ACValue.instance.SetString((m_DpsUp - m_Dps));
				m_SpendCoinText.text = ACValue.instance.SetString((m_SpendCoin));
				m_SpendSprite.spriteName = "IT0000";

				if(i_coin >= m_SpendCoin)
				{
					m_Btn.GetComponent<UISprite>().color = new Color(1f,1f,1f);
					m_Btn.GetComponent<BoxCollider>().enabled = true;
				}
				else
				{
					m_Btn.GetComponent<UISprite>().color = new Color(0.3f,0.3f,0.3f);
					m_Btn.GetComponent<BoxCollider>().enabled = false;
				}
			}
			else
			{
				// Bulk level-up preview. It starts from PetForm's stored level and adds one level
				// at a time; the step to level L costs ceil(base * 1.075^(L-1) * discount), times
				// 10 inside the ceiling when evolved. With base 50 and no discount, level 1 to 2
				// costs ceil(53.75) = 54 and 2 to 3 costs ceil(57.78) = 58. An m_LvUpxN of 1, 10
				// or 100 fixes the step count; any other value means as many as saved coin allows.
				int m_tempLevel = (int)PetForm.instance.m_Lv[m_Number];
				double m_tempCoin = 0;
				double m_allcoin = 0;
				
				// 1레벨 일때
				if(PetForm.instance.m_LvUpxN == 1)
				{
					m_tempLevel++;
					
					m_tempCoin = m_Evolution == 0 ? System.Math.Ceiling(PetForm.instance.GetSoldCoin(m_Number) * 
						(System.Math.Pow(1.075f,(m_tempLevel - 1))) * (1-(ArtifactForm.instance.m_Upgrade_SD/100f))) : System.Math.Ceiling(PetForm.instance.GetSoldCoin(m_Number) * 10 *
						(System.Math.Pow(1.075f,(m_tempLevel - 1))) * (1-(ArtifactForm.instance.m_Upgrade_SD/100f)));
					
					m_allcoin += m_tempCoin;
				}
				else if(PetForm.instance.m_LvUpxN == 10 || PetForm.instance.m_LvUpxN == 100)
				{
					// Fixed 10 or 100 steps are summed with no coin limit; the preview shows the
					// full total, greyed when i_coin falls short.
					for(int i = 0; i < PetForm.instance.m_LvUpxN; i++)
					{
						m_tempLevel++;
						
						m_tempCoin = m_Evolution == 0 ? System.Math.Ceiling(PetForm.instance.GetSoldCoin(m_Number) * 
							(System.Math.Pow(1.075f,(m_tempLevel - 1))) * (1-(ArtifactForm.instance.m_Upgrade_SD/100f))) : System.Math.Ceiling(PetForm.instance.GetSoldCoin(m_Number) * 10 *
							(System.Math.Pow(1.075f,(m_tempLevel - 1))) * (1-(ArtifactForm.instance.m_Upgrade_SD/100f)));
						
						m_allcoin += m_tempCoin;
					}
				}
				else
				{
					// Buy-max preview, capped at 10000 steps. Each pass tests the running total
					// against PXSave.instance.coin before adding a level, so the level that pushed
					// the total over is taken back. If that leaves 0, even the first level is
					// unaffordable, so it is restored to still show one level and its price.
					// Example with base 50 from level 1: 100 coin gives 54, then 112 > 100, back
					// to one level for 54; 30 coin also shows one level for 54, greyed.
					for(int i = 0; i < 10000; i++)
					{
						if(m_allcoin > PXSave.instance.coin)
						{
							m_tempLevel--;
							m_allcoin -= m_tempCoin;
							if(m_allcoin == 0)
							{
								m_tempLevel++;
								m_allcoin += m_tempCoin;
							}
							break;
						}
						m_tempLevel++;
						
						m_tempCoin = m_Evolution == 0 ? System.Math.Ceiling(PetForm.instance.GetSoldCoin(m_Number) * 
							(System.Math.Pow(1.075f,(m_tempLevel - 1))) * (1-(ArtifactForm.instance.m_Upgrade_SD/100f))) : System.Math.Ceiling(PetForm.instance.GetSoldCoin(m_Number) * 10 *
							(System.Math.Pow(1.075f,(m_tempLevel - 1))) * (1-(ArtifactForm.instance.m_Upgrade_SD/100f)));
						
						m_allcoin += m_tempCoin;
					}
				}
				
				// Projected DPS is recomputed at the target level, using the current-level
				// formulas with m_tempLevel in place of lv.
				AtkFnL_Pro = i_evolution == 0 ? System.Math.Max(
					System.Math.Pow(0.904f,(m_tempLevel - 1))  *
					System.Math.Pow((1 - 0.019f * Mathf.Min((m_Number + 1),15)),(m_Number + 1)),
					System.Math.Pow(10,-308)) : System.Math.Max(System.Math.Pow(0.904f,(m_tempLevel - 1001))  *
					System.Math.Pow(0.715f,(m_Number + 33)),System.Math.Pow(10,-308));
				AtkFnR_Pro1 = i_evolution == 0 ? System.Math.Pow(1.075f,m_tempLevel) - 1 : System.Math.Pow(1.075f,m_tempLevel - 1000) - 1;
				AtkFnR_Pro2 = i_evolution == 0 ? System.Math.Ceiling(PetForm.instance.GetSoldCoin(m_Number) * 
					System.Math.Pow(1.075f,m_tempLevel) * (1-(ArtifactForm.instance.m_Upgrade_SD/100f))) : System.Math.Ceiling(PetForm.instance.GetSoldCoin(m_Number) * 10 *
					System.Math.Pow(1.075f,m_tempLevel) * (1-(ArtifactForm.instance.m_Upgrade_SD/100f)));
				
				m_DpsUp = System.Math.Floor((AtkFnL_Pro * AtkFnR_Pro1 * AtkFnR_Pro2) / 0.75f) *
					( 1 + ((PetForm.instance.m_AtkBuff[m_Number] + PetForm.instance.GetPetSkillAllAtk()) / 100f)) *
						( 1 + ((ArtifactForm.instance.m_AFDPS + (int)EquipmentForm.GetAllDamage() + (int)SoulEquipmentForm.GetAllDamage()) / 100f)) *
					OtherSkillForm.GetSkillUtility(1) * (1 + (PetForm.instance.m_StrengthenCount[m_Number] * 0.5f)) * 
					System.Math.Max(1,PetEnhancement() * 10)+(HeroForm.instance.m_ChangeBuffPetDPS * Mathf.Min(1,i_lv));

				m_SpendCoin = m_allcoin;

				m_Btn.GetComponent<UISprite>().spriteName = "BTNSTG01";
				// The localized title has its X replaced by the number of levels offered: target
				// level minus i_lv.
				m_BtnTitle.text = TextLocalization.Language.text("cohtap103_1").Replace("X",(m_tempLevel - i_lv).ToString());
				m_BtnText.text = "+DPS " + ACValue.instance.SetString((m_DpsUp - m_Dps));
				m_SpendCoinText.text = ACValue.instance.SetString((m_SpendCoin));
				m_SpendSprite.spriteName = "IT0000";
				
				if(i_coin >= m_SpendCoin)
				{
					m_Btn.GetComponent<UISprite>().color = new Color(1f,1f,1f);
					m_Btn.GetComponent<BoxCollider>().enabled = true;
				}
				else
				{
					m_Btn.GetComponent<UISprite>().color = new Color(0.3f,0.3f,0.3f);
					m_Btn.GetComponent<BoxCollider>().enabled = false;
				}
			}
		}
		else if(m_BtnState == 2)
		{
			// Mode 2: the next skill's threshold is the table entry at the current skill count,
			// from the evolved table when evolved. The price is ceil(base * 1.075^threshold * 5 *
			// discount), with 0.5 in place of 5 when evolved. With base 50, threshold 10 and no
			// discount: 50 * 2.061 * 5 = 515.3, so 516.
			int m_LearningSkill = m_Evolution == 0 ? PetForm.instance.m_LearningSkills[PetForm.instance.GetSkillCount(m_Number)] : PetForm.instance.m_EvoLearningSkills[PetForm.instance.GetSkillCount(m_Number)];

			m_SpendCoin = m_Evolution == 0 ? System.Math.Ceiling(PetForm.instance.GetSoldCoin(m_Number) * System.Math.Pow(1.075, m_LearningSkill) * 5 * (1-(ArtifactForm.instance.m_Upgrade_SD/100f))) : 
									 System.Math.Ceiling(PetForm.instance.GetSoldCoin(m_Number) * System.Math.Pow(1.075, m_LearningSkill) * 0.5  * (1-(ArtifactForm.instance.m_Upgrade_SD/100f)));
			if(i_coin >= m_SpendCoin)
			{
				m_Btn.GetComponent<UISprite>().spriteName = "BTNSTG02";
				m_Btn.GetComponent<UISprite>().color = new Color(1f,1f,1f);
				m_Btn.GetComponent<BoxCollider>().enabled = true;
				m_BtnTitle.text = TextLocalization.Language.text("cohtap101");
				// Appends the number of the skill to learn, which is the learned count plus 1.
				m_BtnText.text = TextLocalization.Language.text("lskill_2") + (PetForm.instance.GetSkillCount(m_Number) + 1);
				m_SpendCoinText.text = ACValue.instance.SetString((m_SpendCoin));
				m_SpendSprite.spriteName = "IT0000";
			}
			else
			{
				m_Btn.GetComponent<UISprite>().spriteName = "BTNSTG02";
				m_Btn.GetComponent<UISprite>().color = new Color(0.3f,0.3f,0.3f);
				m_Btn.GetComponent<BoxCollider>().enabled = false;
				m_BtnTitle.text = TextLocalization.Language.text("cohtap101");
				m_BtnText.text = TextLocalization.Language.text("lskill_2") + (PetForm.instance.GetSkillCount(m_Number) + 1);
				m_SpendCoinText.text = ACValue.instance.SetString((m_SpendCoin));
				m_SpendSprite.spriteName = "IT0000";
			}
		}
		else if(m_BtnState == 3)
		{
			// Mode 3: the stored time string is parsed with Convert.ToDateTime, which follows the
			// current culture and throws on a malformed string. The gem price is (int)(20 *
			// log10(remaining seconds)), with remaining time floored at 1 second. So 3600 s gives
			// 20 * 3.556 = 71, and a time already passed gives log10(1) = 0 gems.
			System.DateTime m_LastTime = System.Convert.ToDateTime(PetForm.instance.GetRebornTime(m_Number));
			System.TimeSpan m_Timecheck = m_LastTime.Subtract(System.DateTime.Now);
			m_Gem = (int)(20 * (System.Math.Log10(System.Math.Max(1, m_Timecheck.TotalSeconds))));
			
			m_Btn.GetComponent<UISprite>().spriteName = "BTNSTG00";
			m_Btn.GetComponent<UISprite>().color = new Color(1f,1f,1f);
			// Left enabled regardless of gems; OnClickBtn does the gem check.
			m_Btn.GetComponent<BoxCollider>().enabled = true;
			m_BtnTitle.text = TextLocalization.Language.text("cohtap107");
			m_SpendCoinText.text = ACValue.instance.SetString(m_Gem);
			m_SpendSprite.spriteName = "IT0004";
		}
	}

	/// <summary>
	/// Runs the action for m_BtnState as set by the last SetItem, using its cached price, level and
	/// evolution, so SetItem must have run since the pet's data last changed. The collider is
	/// switched off first to stop a second click, and stays off until SetItem turns it back on.
	/// Coin is not re-checked in modes 0 and 2; the collider SetItem disabled is what blocked an
	/// unaffordable click.
	/// </summary>
	void OnClickBtn(GameObject i_go)
	{
		MasterAudio.PlaySoundAndForget("LevelUp");

		m_Btn.GetComponent<BoxCollider>().enabled = false;

		switch(m_BtnState)
		{
		case 0:
			// Unlock: level 1 and mode 1 are stored, the pet object is opened, the owned count
			// grows, and the cached price is paid.
			PetForm.instance.m_State[m_Number] = 1;
			PetForm.instance.m_Lv[m_Number] = 1;
			PxTapGameControl.instance.m_Pet[m_Number].OpenPet(1);
			PxTapGameControl.instance.m_PetCount++;
			PXSave.pay(InGameCurrency.coin, m_SpendCoin);
			break;
		case 1:
			int m_tempLevel = (int)PetForm.instance.m_Lv[m_Number];

			double m_tempCoin = 0;
			double m_allcoin = 0;

			// Evolve path, chosen from the cached level: it sets the evolved flag, clears learned
			// skills, moves to the next level and pays the cached evolution price.
			if(m_Lv >= 1000 && m_Evolution == 0)
			{
				PetForm.instance.m_Evolution[m_Number] = 1;
				PetForm.instance.m_SkillCount[m_Number] = 0;

				m_tempLevel++;
				m_tempCoin = m_SpendCoin;
				m_allcoin = m_tempCoin;
			}
			else
			{
				// 1레벨 일때
				if(PetForm.instance.m_LvUpxN == 1)
				{
					m_tempLevel++;
					
					m_tempCoin = m_Evolution == 0 ? System.Math.Ceiling(PetForm.instance.GetSoldCoin(m_Number) * 
						(System.Math.Pow(1.075f,(m_tempLevel - 1))) * (1-(ArtifactForm.instance.m_Upgrade_SD/100f))) : System.Math.Ceiling(PetForm.instance.GetSoldCoin(m_Number) * 10 *
						(System.Math.Pow(1.075f,(m_tempLevel - 1)))* (1-(ArtifactForm.instance.m_Upgrade_SD/100f)));

					m_allcoin += m_tempCoin;
					// Daily_PetLevel counts levels bought, one per step.
					PXSave.instance.Daily_PetLevel++;
				}
				else if(PetForm.instance.m_LvUpxN == 10 || PetForm.instance.m_LvUpxN == 100)
				{
					// Unlike the preview, the 10 and 100 loops stop early against saved coin. When
					// the running total passes it, the last level, its price and its daily-count
					// step are undone.
					for(int i = 0; i < PetForm.instance.m_LvUpxN; i++)
					{
						if(m_allcoin > PXSave.instance.coin)
						{
							m_tempLevel--;
							m_allcoin -= m_tempCoin;
							PXSave.instance.Daily_PetLevel--;
							break;
						}

						m_tempLevel++;
						
						m_tempCoin = m_Evolution == 0 ? System.Math.Ceiling(PetForm.instance.GetSoldCoin(m_Number) * 
							(System.Math.Pow(1.075f,(m_tempLevel - 1))) * (1-(ArtifactForm.instance.m_Upgrade_SD/100f))) : System.Math.Ceiling(PetForm.instance.GetSoldCoin(m_Number) * 10 *
							(System.Math.Pow(1.075f,(m_tempLevel - 1))) * (1-(ArtifactForm.instance.m_Upgrade_SD/100f)));
						
						m_allcoin += m_tempCoin;
						PXSave.instance.Daily_PetLevel++;
					}
				}
				else
				{
					// Buy-max repeats the preview's search against saved coin, so with unchanged
					// coin it buys the number of levels that was shown.
					for(int i = 0; i < 10000; i++)
					{
						if(m_allcoin > PXSave.instance.coin)
						{
							m_tempLevel--;
							m_allcoin -= m_tempCoin;
							PXSave.instance.Daily_PetLevel--;
							if(m_allcoin == 0)
							{
								m_tempLevel++;
								m_allcoin += m_tempCoin;
							}
							break;
						}
						m_tempLevel++;
						
						m_tempCoin = m_Evolution == 0 ? System.Math.Ceiling(PetForm.instance.GetSoldCoin(m_Number) * 
							(System.Math.Pow(1.075f,(m_tempLevel - 1))) * (1-(ArtifactForm.instance.m_Upgrade_SD/100f))) : System.Math.Ceiling(PetForm.instance.GetSoldCoin(m_Number) * 10 *
							(System.Math.Pow(1.075f,(m_tempLevel - 1))) * (1-(ArtifactForm.instance.m_Upgrade_SD/100f)));
						
						m_allcoin += m_tempCoin;
						PXSave.instance.Daily_PetLevel++;
					}
				}

			}

			// Stores the new level, then recomputes the mode from it, so a level that crosses a
			// skill threshold switches the button to learn-skill; the total is paid last.
			PetForm.instance.m_Lv[m_Number] = m_tempLevel;

			PetForm.instance.m_State[m_Number] = GetLearningSkills(PetForm.instance.GetLv(m_Number));
			PxTapGameControl.instance.m_Pet[m_Number].PetLevelUP();

			PXSave.pay(InGameCurrency.coin, m_allcoin);
			break;
		case 2:
			// Learning a skill only raises the count and returns to mode 1; the buff itself
			// appears when the next SetItem calls PetSkill.
			PetForm.instance.m_SkillCount[m_Number]++;
			PetForm.instance.m_State[m_Number] = 1;
			PXSave.pay(InGameCurrency.coin, m_SpendCoin);
			break;
		case 3:
			// With enough gems: the mode is recomputed from the level, gems are paid, the spend is
			// reported to the game server with UpdateUI as its callback, and the pet is opened.
			// Otherwise a localized notice is shown and nothing is spent.
			if(PXSave.instance.gem >= m_Gem)
			{
				PetForm.instance.m_State[m_Number] = GetLearningSkills(PetForm.instance.GetLv(m_Number));
				PXSave.pay(InGameCurrency.gem, m_Gem);
				ZallaDexLogin.GameServer.statsQuery(new ZallaDexLogin.StatsQuery(ZallaDexLogin.StatsAction.spend, "gem", m_Gem),PxTapGameControl.instance.UpdateUI);
				PxTapGameControl.instance.m_Pet[m_Number].OpenPet(4);
			}
			else
			{
				TextEffect.Notice(TextLocalization.Language.text("cannotAffordGem"));
			}
			break;
		}

		// After any click, including a refused gem action, teach progress moves to 3 when the
		// first trophy is collected and the second is not yet achieved.
		if(NewAtvice.TeachTrophy[1].collected && !NewAtvice.TeachTrophy[2].achieved)
		{
			PXSave.instance.TeachProgress = 3;
			PxTapGameControl.instance.BeforeReportBattle();
		}
		// Requests an immediate UI update so the change is shown.
		PxTapGameControl.instance.UIUpdateNOW();
	}

	public void CloseUI()
	{
		// Counterpart of the show path at the top of SetItem; the grid is re-enabled either way.
		this.gameObject.SetActive(false);
		m_Grid.enabled = true;
	}

	void OnPetInfo(GameObject i_go)
	{
		MasterAudio.PlaySoundAndForget("Click");

		// Passes the cached index and evolution, which are current only after SetItem has run.
		m_PetInfoUI.OpenUI(m_Number, m_Evolution);
	}

	/////////////////////
	///////기술 배우기 체크
	/////////////////////
	public int GetLearningSkills(int i_lv)
	{
		// Returns 2 (learn skill) as soon as i_lv has reached a threshold at an index at or above
		// the learned count, otherwise 1 (level up). With thresholds {10, 25, 50} and one skill
		// learned, level 30 returns 2 through index 1, and level 20 returns 1. Evolution is read
		// from PetForm, not the cached m_Evolution. Once every skill is learned the result is
		// always 1.
		if(PetForm.instance.GetEvolution(m_Number) == 0)
		{
			for(int i = 0; i < PetForm.instance.m_LearningSkills.Length; i++)
			{
				if(i_lv >= PetForm.instance.m_LearningSkills[i] && 
				   PetForm.instance.GetSkillCount(m_Number) <= i)
				{
					return 2;
				}
			}
		}
		else
		{
			for(int i = 0; i < PetForm.instance.m_EvoLearningSkills.Length; i++)
			{
				if(i_lv >= PetForm.instance.m_EvoLearningSkills[i] && 
				   PetForm.instance.GetSkillCount(m_Number) <= i)
				{
					return 2;
				}
			}
		}
				
		return 1;
	}

	////////////
	//강화체크//
	////////////
	public int PetEnhancement()
	{
		// Returns the lowest strengthen count over the pets in PxTapGameControl.m_Pet, or 0 when
		// there are none. SetItem calls it inside its DPS formulas, so refreshing any row can also
		// grant hero 1. That happens when every pet is strengthened at least once, the hero is not
		// owned and m_ChangeCharacter1 is set; the Heros[1] flag makes it happen once.
		int lowest = 0;
		for(int i = 0; i < PxTapGameControl.instance.m_Pet.Length; i++)
		{
			if(i == 0)
			{
				lowest = PetForm.instance.GetStrengthenCount(i);
			}
			else
			{
				if(lowest > PetForm.instance.GetStrengthenCount(i))
				{
					lowest = PetForm.instance.GetStrengthenCount(i);
				}
			}
		}

		if(lowest >= 1 && !PXSave.instance.Heros[1] && PxTapGameControl.instance.m_ChangeCharacter1)
		{
			// Grant steps: raise the owned hero count, mark the hero, save, report and award it.
			PXSave.instance.NowHeros ++;
			PXSave.instance.Heros[1] = true;
			PXSave.save(true);
			PxTapGameControl.instance.BeforeReportBattle();
			HeroCharacter.EarnHero(1);
		}

		return lowest;
	}

	/////////////
	////펫버프////
	/////////////
	public void PetSkill()
	{
		// Rebuilds this pet's buff entries in PetForm from its learned skill count. The per-pet
		// arrays are zeroed and refilled, but m_DDMGpasu is one total shared by all pets, so this
		// row first subtracts what it added last time. Example for pet 1 with one skill: total T
		// becomes T+5 and 5 is remembered. The next call subtracts 5 and adds 5 again, so the
		// total stays T+5 instead of growing.
		int Skillcount = PetForm.instance.GetSkillCount(m_Number);
		
		PetForm.instance.m_AllAtkBuff[m_Number] = 0;
		PetForm.instance.m_AtkBuff[m_Number] = 0;
		PetForm.instance.m_DMGpasu[m_Number] = 0;
		PetForm.instance.m_Critpasu[m_Number] = 0;
		PetForm.instance.m_CritDamage[m_Number] = 0;
		PetForm.instance.m_addCoin[m_Number] = 0;
		PetForm.instance.m_addRWCoin[m_Number] = 0;
		PetForm.instance.m_BossAddDamage[m_Number] = 0;
		PetForm.instance.m_DDMGpasu -= m_DDMGpasu;
		float _DDMGpasu = PetForm.instance.m_DDMGpasu;

		// Each case is one pet's table, and loop index i is the skill slot: a pet with k skills
		// gets slots 0 to k-1. m_AtkBuff values act as percentages in SetItem's DPS formula, so
		// pet 0's first two slots, 50 and 100, give a 2.5 factor before other buffs. A slot above
		// 6 or an index without a case adds nothing.
		switch(m_Number)
		{
		case 0:
			for(int i = 0; i < Skillcount; i++)
			{
				if(i == 0)
				{
					PetForm.instance.m_AtkBuff[m_Number] += 50;
				}
				else if(i == 1)
				{
					PetForm.instance.m_AtkBuff[m_Number] += 100;
				}
				else if(i == 2)
				{
					PetForm.instance.m_AllAtkBuff[m_Number] += 10;
				}
				else if(i == 3)
				{
					PetForm.instance.m_CritDamage[m_Number] += 10;
				}
				else if(i == 4)
				{
					PetForm.instance.m_AtkBuff[m_Number] += 1000;
				}
				else if(i == 5)
				{
					PetForm.instance.m_AllAtkBuff[m_Number] += 25;
				}
				else if(i == 6)
				{
					PetForm.instance.m_AtkBuff[m_Number] += 10000;
				}
			}
			break;
		case 1:
			for(int i = 0; i < Skillcount; i++)
			{
				if(i == 0)
				{
					// Goes into the shared total, not a per-pet entry; the subtraction at the top
					// removes it on the next call.
					PetForm.instance.m_DDMGpasu += 5;
				}
				else if(i == 1)
				{
					PetForm.instance.m_AtkBuff[m_Number] += 100;
				}
				else if(i == 2)
				{
					PetForm.instance.m_AtkBuff[m_Number] += 1000;
				}
				else if(i == 3)
				{
					PetForm.instance.m_DMGpasu[m_Number] += 0.4f;
				}
				else if(i == 4)
				{
					PetForm.instance.m_AllAtkBuff[m_Number] += 10;
				}
				else if(i == 5)
				{
					PetForm.instance.m_addCoin[m_Number] += 10;
				}
				else if(i == 6)
				{
					PetForm.instance.m_AtkBuff[m_Number] += 10000;
				}
			}
			break;
		case 2:
			for(int i = 0; i < Skillcount; i++)
			{
				if(i == 0)
				{
					PetForm.instance.m_AtkBuff[m_Number] += 150;
				}
				else if(i == 1)
				{
					PetForm.instance.m_addCoin[m_Number] += 10;
				}
				else if(i == 2)
				{
					PetForm.instance.m_AllAtkBuff[m_Number] += 10;
				}
				else if(i == 3)
				{
					PetForm.instance.m_DMGpasu[m_Number] += 0.4f;
				}
				else if(i == 4)
				{
					PetForm.instance.m_addRWCoin[m_Number] += 20;
				}
				else if(i == 5)
				{
					PetForm.instance.m_Critpasu[m_Number] += 0.01f;
				}
				else if(i == 6)
				{
					PetForm.instance.m_AllAtkBuff[m_Number] += 30;
				}
			}
			break;
		case 3:
			for(int i = 0; i < Skillcount; i++)
			{
				if(i == 0)
				{
					PetForm.instance.m_AtkBuff[m_Number] += 100;
				}
				else if(i == 1)
				{
					PetForm.instance.m_AtkBuff[m_Number] += 800;
				}
				else if(i == 2)
				{
					PetForm.instance.m_DMGpasu[m_Number] += 0.4f;
				}
				else if(i == 3)
				{
					PetForm.instance.m_AtkBuff[m_Number] += 500;
				}
				else if(i == 4)
				{
					PetForm.instance.m_CritDamage[m_Number] += 5;
				}
				else if(i == 5)
				{
					PetForm.instance.m_AllAtkBuff[m_Number] += 20;
				}
				else if(i == 6)
				{
					PetForm.instance.m_addRWCoin[m_Number] += 20;
				}
			}
			break;
		case 4:
			for(int i = 0; i < Skillcount; i++)
			{
				if(i == 0)
				{
					PetForm.instance.m_AtkBuff[m_Number] += 300;
				}
				else if(i == 1)
				{
					PetForm.instance.m_addCoin[m_Number] += 10;
				}
				else if(i == 2)
				{
					PetForm.instance.m_DMGpasu[m_Number] += 0.4f;
				}
				else if(i == 3)
				{
					PetForm.instance.m_addCoin[m_Number] += 15;
				}
				else if(i == 4)
				{
					PetForm.instance.m_addRWCoin[m_Number] += 20;
				}
				else if(i == 5)
				{
					PetForm.instance.m_DDMGpasu += 5;
				}
				else if(i == 6)
				{
					PetForm.instance.m_AtkBuff[m_Number] += 10000;
				}
			}
			break;
		case 5:
			for(int i = 0; i < Skillcount; i++)
			{
				if(i == 0)
				{
					PetForm.instance.m_AtkBuff[m_Number] += 200;
				}
				else if(i == 1)
				{
					PetForm.instance.m_AtkBuff[m_Number] += 700;
				}
				else if(i == 2)
				{
					PetForm.instance.m_AllAtkBuff[m_Number] += 10;
				}
				else if(i == 3)
				{
					PetForm.instance.m_AllAtkBuff[m_Number] += 20;
				}
				else if(i == 4)
				{
					PetForm.instance.m_DDMGpasu += 5;
				}
				else if(i == 5)
				{
					PetForm.instance.m_Critpasu[m_Number] += 0.02f;
				}
				else if(i == 6)
				{
					PetForm.instance.m_AtkBuff[m_Number] += 10000;
				}
			}
			break;
		case 6:
			for(int i = 0; i < Skillcount; i++)
			{
				if(i == 0)
				{
					PetForm.instance.m_AtkBuff[m_Number] += 200;
				}
				else if(i == 1)
				{
					PetForm.instance.m_BossAddDamage[m_Number] += 5;
				}
				else if(i == 2)
				{
					PetForm.instance.m_BossAddDamage[m_Number] += 7;
				}
				else if(i == 3)
				{
					PetForm.instance.m_AtkBuff[m_Number] += 600;
				}
				else if(i == 4)
				{
					PetForm.instance.m_DDMGpasu += 5;
				}
				else if(i == 5)
				{
					PetForm.instance.m_addRWCoin[m_Number] += 20;
				}
				else if(i == 6)
				{
					PetForm.instance.m_AllAtkBuff[m_Number] += 30;
				}
			}
			break;
		case 7:
			for(int i = 0; i < Skillcount; i++)
			{
				if(i == 0)
				{
					PetForm.instance.m_AtkBuff[m_Number] += 200;
				}
				else if(i == 1)
				{
					PetForm.instance.m_AllAtkBuff[m_Number] += 10;
				}
				else if(i == 2)
				{
					PetForm.instance.m_DMGpasu[m_Number] += 0.4f;
				}
				else if(i == 3)
				{
					PetForm.instance.m_addCoin[m_Number] += 15;
				}
				else if(i == 4)
				{
					PetForm.instance.m_addRWCoin[m_Number] += 20;
				}
				else if(i == 5)
				{
					PetForm.instance.m_AtkBuff[m_Number] += 1900;
				}
				else if(i == 6)
				{
					PetForm.instance.m_AllAtkBuff[m_Number] += 30;
				}
			}
			break;
		case 8:
			for(int i = 0; i < Skillcount; i++)
			{
				if(i == 0)
				{
					PetForm.instance.m_AtkBuff[m_Number] += 150;
				}
				else if(i == 1)
				{
					PetForm.instance.m_BossAddDamage[m_Number] += 5;
				}
				else if(i == 2)
				{
					PetForm.instance.m_AllAtkBuff[m_Number] += 30;
				}
				else if(i == 3)
				{
					PetForm.instance.m_CritDamage[m_Number] += 5;
				}
				else if(i == 4)
				{
					PetForm.instance.m_AtkBuff[m_Number] += 5000;
				}
				else if(i == 5)
				{
					PetForm.instance.m_AllAtkBuff[m_Number] += 25;
				}
				else if(i == 6)
				{
					PetForm.instance.m_AtkBuff[m_Number] += 10000;
				}
			}
			break;
		case 9:
			for(int i = 0; i < Skillcount; i++)
			{
				if(i == 0)
				{
					PetForm.instance.m_AtkBuff[m_Number] += 150;
				}
				else if(i == 1)
				{
					PetForm.instance.m_Critpasu[m_Number] += 0.01f;
				}
				else if(i == 2)
				{
					PetForm.instance.m_BossAddDamage[m_Number] += 5;
				}
				else if(i == 3)
				{
					PetForm.instance.m_addCoin[m_Number] += 15;
				}
				else if(i == 4)
				{
					PetForm.instance.m_addRWCoin[m_Number] += 20;
				}
				else if(i == 5)
				{
					PetForm.instance.m_addRWCoin[m_Number] += 25;
				}
				else if(i == 6)
				{
					PetForm.instance.m_AllAtkBuff[m_Number] += 15;
				}
			}
			break;
		case 10:
			for(int i = 0; i < Skillcount; i++)
			{
				if(i == 0)
				{
					PetForm.instance.m_AtkBuff[m_Number] += 200;
				}
				else if(i == 1)
				{
					PetForm.instance.m_AtkBuff[m_Number] += 750;
				}
				else if(i == 2)
				{
					PetForm.instance.m_DDMGpasu += 5;
				}
				else if(i == 3)
				{
					PetForm.instance.m_DMGpasu[m_Number] += 0.4f;
				}
				else if(i == 4)
				{
					PetForm.instance.m_addCoin[m_Number] += 15;
				}
				else if(i == 5)
				{
					PetForm.instance.m_Critpasu[m_Number] += 0.01f;
				}
				else if(i == 6)
				{
					PetForm.instance.m_AtkBuff[m_Number] += 3800;
				}
			}
			break;
		case 11:
			for(int i = 0; i < Skillcount; i++)
			{
				if(i == 0)
				{
					PetForm.instance.m_AtkBuff[m_Number] += 250;
				}
				else if(i == 1)
				{
					PetForm.instance.m_AllAtkBuff[m_Number] += 10;
				}
				else if(i == 2)
				{
					PetForm.instance.m_BossAddDamage[m_Number] += 5;
				}
				else if(i == 3)
				{
					PetForm.instance.m_CritDamage[m_Number] += 5;
				}
				else if(i == 4)
				{
					PetForm.instance.m_DMGpasu[m_Number] += 0.4f;
				}
				else if(i == 5)
				{
					PetForm.instance.m_DDMGpasu += 5;
				}
				else if(i == 6)
				{
					PetForm.instance.m_addCoin[m_Number] += 20;
				}
			}
			break;
		case 12:
			for(int i = 0; i < Skillcount; i++)
			{
				if(i == 0)
				{
					PetForm.instance.m_AtkBuff[m_Number] += 150;
				}
				else if(i == 1)
				{
					PetForm.instance.m_AtkBuff[m_Number] += 850;
				}
				else if(i == 2)
				{
					PetForm.instance.m_DDMGpasu += 5;
				}
				else if(i == 3)
				{
					PetForm.instance.m_AllAtkBuff[m_Number] += 20;
				}
				else if(i == 4)
				{
					PetForm.instance.m_AllAtkBuff[m_Number] += 30;
				}
				else if(i == 5)
				{
					PetForm.instance.m_CritDamage[m_Number] += 5;
				}
				else if(i == 6)
				{
					PetForm.instance.m_AtkBuff[m_Number] += 1500;
				}
			}
			break;
		case 13:
			for(int i = 0; i < Skillcount; i++)
			{
				if(i == 0)
				{
					PetForm.instance.m_AtkBuff[m_Number] += 200;
				}
				else if(i == 1)
				{
					PetForm.instance.m_AtkBuff[m_Number] += 800;
				}
				else if(i == 2)
				{
					PetForm.instance.m_DMGpasu[m_Number] += 0.4f;
				}
				else if(i == 3)
				{
					PetForm.instance.m_AtkBuff[m_Number] += 400;
				}
				else if(i == 4)
				{
					PetForm.instance.m_addCoin[m_Number] += 10;
				}
				else if(i == 5)
				{
					PetForm.instance.m_CritDamage[m_Number] += 10;
				}
				else if(i == 6)
				{
					PetForm.instance.m_addCoin[m_Number] += 20;
				}
			}
			break;
		case 14:
			for(int i = 0; i < Skillcount; i++)
			{
				if(i == 0)
				{
					PetForm.instance.m_AtkBuff[m_Number] += 300;
				}
				else if(i == 1)
				{
					PetForm.instance.m_AtkBuff[m_Number] += 300;
				}
				else if(i == 2)
				{
					PetForm.instance.m_AllAtkBuff[m_Number] += 40;
				}
				else if(i == 3)
				{
					PetForm.instance.m_BossAddDamage[m_Number] += 5;
				}
				else if(i == 4)
				{
					PetForm.instance.m_Critpasu[m_Number] += 0.02f;
				}
				else if(i == 5)
				{
					PetForm.instance.m_addRWCoin[m_Number] += 20;
				}
				else if(i == 6)
				{
					PetForm.instance.m_AtkBuff[m_Number] += 10000;
				}
			}
			break;
		case 15:
			for(int i = 0; i < Skillcount; i++)
			{
				if(i == 0)
				{
					PetForm.instance.m_AtkBuff[m_Number] += 350;
				}
				else if(i == 1)
				{
					PetForm.instance.m_addRWCoin[m_Number] += 25;
				}
				else if(i == 2)
				{
					PetForm.instance.m_addCoin[m_Number] += 20;
				}
				else if(i == 3)
				{
					PetForm.instance.m_BossAddDamage[m_Number] += 5;
				}
				else if(i == 4)
				{
					PetForm.instance.m_BossAddDamage[m_Number] += 7;
				}
				else if(i == 5)
				{
					PetForm.instance.m_AllAtkBuff[m_Number] += 15;
				}
				else if(i == 6)
				{
					PetForm.instance.m_AllAtkBuff[m_Number] += 20;
				}
			}
			break;
		case 16:
			for(int i = 0; i < Skillcount; i++)
			{
				if(i == 0)
				{
					PetForm.instance.m_AtkBuff[m_Number] += 150;
				}
				else if(i == 1)
				{
					PetForm.instance.m_AtkBuff[m_Number] += 900;
				}
				else if(i == 2)
				{
					PetForm.instance.m_addCoin[m_Number] += 10;
				}
				else if(i == 3)
				{
					PetForm.instance.m_addCoin[m_Number] += 10;
				}
				else if(i == 4)
				{
					PetForm.instance.m_DDMGpasu += 10;
				}
				else if(i == 5)
				{
					PetForm.instance.m_CritDamage[m_Number] += 10;
				}
				else if(i == 6)
				{
					PetForm.instance.m_addCoin[m_Number] += 25;
				}
			}
			break;
		case 17:
			for(int i = 0; i < Skillcount; i++)
			{
				if(i == 0)
				{
					PetForm.instance.m_AtkBuff[m_Number] += 400;
				}
				else if(i == 1)
				{
					PetForm.instance.m_AtkBuff[m_Number] += 500;
				}
				else if(i == 2)
				{
					PetForm.instance.m_BossAddDamage[m_Number] += 5;
				}
				else if(i == 3)
				{
					PetForm.instance.m_AtkBuff[m_Number] += 450;
				}
				else if(i == 4)
				{
					PetForm.instance.m_DDMGpasu += 5;
				}
				else if(i == 5)
				{
					PetForm.instance.m_addRWCoin[m_Number] += 20;
				}
				else if(i == 6)
				{
					PetForm.instance.m_AllAtkBuff[m_Number] += 15;
				}
			}
			break;
		case 18:
			for(int i = 0; i < Skillcount; i++)
			{
				if(i == 0)
				{
					PetForm.instance.m_AtkBuff[m_Number] += 200;
				}
				else if(i == 1)
				{
					PetForm.instance.m_AtkBuff[m_Number] += 1000;
				}
				else if(i == 2)
				{
					PetForm.instance.m_DMGpasu[m_Number] += 0.5f;
				}
				else if(i == 3)
				{
					PetForm.instance.m_DDMGpasu += 5;
				}
				else if(i == 4)
				{
					PetForm.instance.m_AllAtkBuff[m_Number] += 10;
				}
				else if(i == 5)
				{
					PetForm.instance.m_addCoin[m_Number] += 10;
				}
				else if(i == 6)
				{
					PetForm.instance.m_AllAtkBuff[m_Number] += 10;
				}
			}
			break;
		case 19:
			for(int i = 0; i < Skillcount; i++)
			{
				if(i == 0)
				{
					PetForm.instance.m_AtkBuff[m_Number] += 250;
				}
				else if(i == 1)
				{
					PetForm.instance.m_AtkBuff[m_Number] += 600;
				}
				else if(i == 2)
				{
					PetForm.instance.m_CritDamage[m_Number] += 20;
				}
				else if(i == 3)
				{
					PetForm.instance.m_AtkBuff[m_Number] += 450;
				}
				else if(i == 4)
				{
					PetForm.instance.m_DMGpasu[m_Number] += 0.4f;
				}
				else if(i == 5)
				{
					PetForm.instance.m_DDMGpasu += 10;
				}
				else if(i == 6)
				{
					PetForm.instance.m_addCoin[m_Number] += 10;
				}
			}
			break;
		case 20:
			for(int i = 0; i < Skillcount; i++)
			{
				if(i == 0)
				{
					PetForm.instance.m_AtkBuff[m_Number] += 200;
				}
				else if(i == 1)
				{
					PetForm.instance.m_DDMGpasu += 5;
				}
				else if(i == 2)
				{
					PetForm.instance.m_AllAtkBuff[m_Number] += 30;
				}
				else if(i == 3)
				{
					PetForm.instance.m_Critpasu[m_Number] += 0.02f;
				}
				else if(i == 4)
				{
					PetForm.instance.m_AllAtkBuff[m_Number] += 10;
				}
				else if(i == 5)
				{
					PetForm.instance.m_addRWCoin[m_Number] += 20;
				}
				else if(i == 6)
				{
					PetForm.instance.m_AtkBuff[m_Number] += 10000;
				}
			}
			break;
		case 21:
			for(int i = 0; i < Skillcount; i++)
			{
				if(i == 0)
				{
					PetForm.instance.m_AtkBuff[m_Number] += 250;
				}
				else if(i == 1)
				{
					PetForm.instance.m_AtkBuff[m_Number] += 750;
				}
				else if(i == 2)
				{
					PetForm.instance.m_AllAtkBuff[m_Number] += 10;
				}
				else if(i == 3)
				{
					PetForm.instance.m_AtkBuff[m_Number] += 500;
				}
				else if(i == 4)
				{
					PetForm.instance.m_AllAtkBuff[m_Number] += 20;
				}
				else if(i == 5)
				{
					PetForm.instance.m_CritDamage[m_Number] += 30;
				}
				else if(i == 6)
				{
					PetForm.instance.m_AllAtkBuff[m_Number] += 20;
				}
			}
			break;
		case 22:
			for(int i = 0; i < Skillcount; i++)
			{
				if(i == 0)
				{
					PetForm.instance.m_AtkBuff[m_Number] += 200;
				}
				else if(i == 1)
				{
					PetForm.instance.m_AtkBuff[m_Number] += 800;
				}
				else if(i == 2)
				{
					PetForm.instance.m_DMGpasu[m_Number] += 0.4f;
				}
				else if(i == 3)
				{
					PetForm.instance.m_CritDamage[m_Number] += 20;
				}
				else if(i == 4)
				{
					PetForm.instance.m_DDMGpasu += 10;
				}
				else if(i == 5)
				{
					PetForm.instance.m_Critpasu[m_Number] += 0.02f;
				}
				else if(i == 6)
				{
					PetForm.instance.m_AllAtkBuff[m_Number] += 15;
				}
			}
			break;
		case 23:
			for(int i = 0; i < Skillcount; i++)
			{
				if(i == 0)
				{
					PetForm.instance.m_AtkBuff[m_Number] += 200;
				}
				else if(i == 1)
				{
					PetForm.instance.m_AtkBuff[m_Number] += 500;
				}
				else if(i == 2)
				{
					PetForm.instance.m_AtkBuff[m_Number] += 1200;
				}
				else if(i == 3)
				{
					PetForm.instance.m_addCoin[m_Number] += 15;
				}
				else if(i == 4)
				{
					PetForm.instance.m_addRWCoin[m_Number] += 20;
				}
				else if(i == 5)
				{
					PetForm.instance.m_AtkBuff[m_Number] += 9000;
				}
				else if(i == 6)
				{
					PetForm.instance.m_AllAtkBuff[m_Number] += 15;
				}
			}
			break;
		case 24:
			for(int i = 0; i < Skillcount; i++)
			{
				if(i == 0)
				{
					// Pet 24's first slot adds 220 to the shared total, the largest single step
					// any pet adds there.
					PetForm.instance.m_DDMGpasu += 220;
				}
				else if(i == 1)
				{
					PetForm.instance.m_DDMGpasu += 5;
				}
				else if(i == 2)
				{
					PetForm.instance.m_DMGpasu[m_Number] += 0.4f;
				}
				else if(i == 3)
				{
					PetForm.instance.m_AllAtkBuff[m_Number] += 10;
				}
				else if(i == 4)
				{
					PetForm.instance.m_addCoin[m_Number] += 15;
				}
				else if(i == 5)
				{
					PetForm.instance.m_Critpasu[m_Number] += 0.02f;
				}
				else if(i == 6)
				{
					PetForm.instance.m_AtkBuff[m_Number] += 15000;
				}
			}
			break;
		case 25:
			for(int i = 0; i < Skillcount; i++)
			{
				if(i == 0)
				{
					PetForm.instance.m_AtkBuff[m_Number] += 350;
				}
				else if(i == 1)
				{
					PetForm.instance.m_AtkBuff[m_Number] += 650;
				}
				else if(i == 2)
				{
					PetForm.instance.m_DMGpasu[m_Number] += 0.4f;
				}
				else if(i == 3)
				{
					PetForm.instance.m_BossAddDamage[m_Number] += 5;
				}
				else if(i == 4)
				{
					PetForm.instance.m_AllAtkBuff[m_Number] += 10;
				}
				else if(i == 5)
				{
					PetForm.instance.m_BossAddDamage[m_Number] += 5;
				}
				else if(i == 6)
				{
					PetForm.instance.m_addCoin[m_Number] += 12;
				}
			}
			break;
		case 26:
			for(int i = 0; i < Skillcount; i++)
			{
				if(i == 0)
				{
					PetForm.instance.m_AtkBuff[m_Number] += 300;
				}
				else if(i == 1)
				{
					PetForm.instance.m_AtkBuff[m_Number] += 700;
				}
				else if(i == 2)
				{
					PetForm.instance.m_AllAtkBuff[m_Number] += 10;
				}
				else if(i == 3)
				{
					PetForm.instance.m_BossAddDamage[m_Number] += 10;
				}
				else if(i == 4)
				{
					PetForm.instance.m_Critpasu[m_Number] += 0.02f;
				}
				else if(i == 5)
				{
					PetForm.instance.m_CritDamage[m_Number] += 30;
				}
				else if(i == 6)
				{
					PetForm.instance.m_addRWCoin[m_Number] += 20;
				}
			}
			break;
		case 27:
			for(int i = 0; i < Skillcount; i++)
			{
				if(i == 0)
				{
					PetForm.instance.m_AtkBuff[m_Number] += 350;
				}
				else if(i == 1)
				{
					PetForm.instance.m_AllAtkBuff[m_Number] += 1;
				}
				else if(i == 2)
				{
					PetForm.instance.m_AtkBuff[m_Number] += 400;
				}
				else if(i == 3)
				{
					PetForm.instance.m_AtkBuff[m_Number] += 600;
				}
				else if(i == 4)
				{
					PetForm.instance.m_CritDamage[m_Number] += 20;
				}
				else if(i == 5)
				{
					PetForm.instance.m_Critpasu[m_Number] += 0.03f;
				}
				else if(i == 6)
				{
					PetForm.instance.m_AllAtkBuff[m_Number] += 15;
				}
			}
			break;
		case 28:
			for(int i = 0; i < Skillcount; i++)
			{
				if(i == 0)
				{
					PetForm.instance.m_AtkBuff[m_Number] += 330;
				}
				else if(i == 1)
				{
					PetForm.instance.m_AtkBuff[m_Number] += 550;
				}
				else if(i == 2)
				{
					PetForm.instance.m_addCoin[m_Number] += 10;
				}
				else if(i == 3)
				{
					PetForm.instance.m_DDMGpasu += 10;
				}
				else if(i == 4)
				{
					PetForm.instance.m_addCoin[m_Number] += 20;
				}
				else if(i == 5)
				{
					PetForm.instance.m_AllAtkBuff[m_Number] += 10;
				}
				else if(i == 6)
				{
					PetForm.instance.m_addCoin[m_Number] += 30;
				}
			}
			break;
		case 29:
			for(int i = 0; i < Skillcount; i++)
			{
				if(i == 0)
				{
					PetForm.instance.m_AtkBuff[m_Number] += 1000;
				}
				else if(i == 1)
				{
					PetForm.instance.m_DDMGpasu += 10;
				}
				else if(i == 2)
				{
					PetForm.instance.m_DMGpasu[m_Number] += 0.4f;
				}
				else if(i == 3)
				{
					PetForm.instance.m_addCoin[m_Number] += 20;
				}
				else if(i == 4)
				{
					PetForm.instance.m_AllAtkBuff[m_Number] += 10;
				}
				else if(i == 5)
				{
					PetForm.instance.m_AllAtkBuff[m_Number] += 20;
				}
				else if(i == 6)
				{
					PetForm.instance.m_AllAtkBuff[m_Number] += 30;
				}
			}
			break;
		case 30:
			for(int i = 0; i < Skillcount; i++)
			{
				if(i == 0)
				{
					PetForm.instance.m_AtkBuff[m_Number] += 900;
				}
				else if(i == 1)
				{
					PetForm.instance.m_AtkBuff[m_Number] += 2000;
				}
				else if(i == 2)
				{
					PetForm.instance.m_Critpasu[m_Number] += 0.01f;
				}
				else if(i == 3)
				{
					PetForm.instance.m_DDMGpasu += 60;
				}
				else if(i == 4)
				{
					PetForm.instance.m_addRWCoin[m_Number] += 25;
				}
				else if(i == 5)
				{
					PetForm.instance.m_AllAtkBuff[m_Number] += 10;
				}
				else if(i == 6)
				{
					PetForm.instance.m_addCoin[m_Number] += 15;
				}
			}
			break;
		case 31:
			for(int i = 0; i < Skillcount; i++)
			{
				if(i == 0)
				{
					PetForm.instance.m_AtkBuff[m_Number] += 40;
				}
				else if(i == 1)
				{
					PetForm.instance.m_AtkBuff[m_Number] += 20;
				}
				else if(i == 2)
				{
					PetForm.instance.m_addCoin[m_Number] += 25;
				}
				else if(i == 3)
				{
					PetForm.instance.m_DDMGpasu += 60;
				}
				else if(i == 4)
				{
					PetForm.instance.m_Critpasu[m_Number] += 0.02f;
				}
				else if(i == 5)
				{
					PetForm.instance.m_AllAtkBuff[m_Number] += 30;
				}
				else if(i == 6)
				{
					PetForm.instance.m_BossAddDamage[m_Number] += 10;
				}
			}
			break;
		case 32:
			for(int i = 0; i < Skillcount; i++)
			{
				if(i == 0)
				{
					// Last pet table; its slot 2 adds 0.1 to m_DMGpasu, where most pets add 0.4.
					PetForm.instance.m_AtkBuff[m_Number] += 2000;
				}
				else if(i == 1)
				{
					PetForm.instance.m_DDMGpasu += 20;
				}
				else if(i == 2)
				{
					PetForm.instance.m_DMGpasu[m_Number] += 0.1f;
				}
				else if(i == 3)
				{
					PetForm.instance.m_addCoin[m_Number] += 25;
				}
				else if(i == 4)
				{
					PetForm.instance.m_AllAtkBuff[m_Number] += 20;
				}
				else if(i == 5)
				{
					PetForm.instance.m_AllAtkBuff[m_Number] += 30;
				}
				else if(i == 6)
				{
					PetForm.instance.m_AllAtkBuff[m_Number] += 40;
				}
			}
			break;
		}
		// Remembers this call's net addition to the shared total, for the next call to subtract.
		m_DDMGpasu = PetForm.instance.m_DDMGpasu - _DDMGpasu;
	}
	/// <summary>
	/// Runs the click action directly, bypassing the collider, so it acts even when the button is
	/// disabled. It uses the mode and prices from the last SetItem.
	/// </summary>
	public void TeachCkickBtn()
	{
		OnClickBtn(m_Btn);
	}
}
