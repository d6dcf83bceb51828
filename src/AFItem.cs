/*
 * Shows one owned artifact in the list and recomputes every owned artifact's bonus into
 * ArtifactForm's fields. LoadHave reads the server's level for each of the 30 artifacts and
 * appends each owned one at the next index of ArtifactForm's owned table and EquipmentForm's
 * points. It then fills the list row with the same index. SetInfor recomputes all effects and DPS
 * each time a row is filled. Slot finds an artifact's index in the owned table by a linear search.
 */
using DarkTonic.MasterAudio;
using TextLocalization;
using UnityEngine;

// 神器列表的一列: 名稱與等級, 點一下看說明 (AFInfo). 擁有的神器的加成都由這裡算進 ArtifactForm.
public class AFItem : MonoBehaviour
{
	public UILabel m_Name;
	public UILabel m_Lv;
	public AFInfo m_AFInfo;
	public int m_AFNumber;

	void Start()
	{
		UIEventListener.Get(gameObject).onClick = OnClick;
	}

	void OnClick(GameObject i_go)
	{
		MasterAudio.PlaySoundAndForget("Click");
		m_AFInfo.OpenUI(m_AFNumber, Slot(m_AFNumber));
	}

	public void SetInfor(int i_afnumber)
	{
		m_AFNumber = i_afnumber;
		int _slot = Slot(i_afnumber);
		// Bonus points are shown only when the artifact's data column 3 is at least 9000. They are
		// the sum of this slot's points and the points shared by all artifacts.
		int _pts = int.Parse(ArtifactForm.instance.GetAFData(i_afnumber, 3)) >= 9000 ? (int)EquipmentForm.instance.m_AFPoints[_slot] + (int)EquipmentForm.instance.m_AllAFPoints : 0;
		m_Name.text = Language.text(ArtifactForm.instance.GetAFHave(_slot, 1));
		m_Lv.text = "Lv " + ArtifactForm.instance.GetAFHave(_slot, 2) + (_pts > 0 ? "(+" + _pts + ")" : string.Empty);
		gameObject.SetActive(true);
		SetAbility();
	}

	public void CloseUI()
	{
		gameObject.SetActive(false);
	}

	// 擁有的神器在伺服器上 (AF0nn 的數量是等級): 開場時排進列表
	public static void LoadHave(AFItem[] i_items)
	{
		// The server keys are the number padded to two digits: artifact 5 is "AF005".
		for (int n = 0; n < 30; n++)
		{
			int _lv = ZallaDexLogin.GameServer.ItemList["AF0" + n.ToString("00")].AsInt;
			if (_lv > 0)
			{
				// The post-increment takes the current count as the new index and then grows the
				// count by one.
				int _slot = ArtifactForm.instance.m_AFHaveCount++;
				ArtifactForm.instance.m_AFHave[_slot, 0] = ArtifactForm.instance.GetAFData(n, 0);
				ArtifactForm.instance.m_AFHave[_slot, 1] = ArtifactForm.instance.GetAFData(n, 1);
				ArtifactForm.instance.m_AFHave[_slot, 2] = _lv.ToString();
				EquipmentForm.instance.m_AFPoints[_slot] = PXSave.instance.AFPoints[n];
				i_items[_slot].SetInfor(n);
			}
		}
	}

	static int Slot(int i_afnumber)
	{
		for (int i = 0; i < ArtifactForm.instance.GetAFHaveCount(); i++)
		{
			if (int.Parse(ArtifactForm.instance.GetAFHave(i, 0)) == i_afnumber) return i;
		}
		return -1;
	}

	// 重算全部神器的效果 (資料: 4 基礎, 6 每級; 等級上限 < 9000 的不加點數) 與 DPS (同 AFInfo.SetAbility)
	public static void SetAbility()
	{
		ArtifactForm _af = ArtifactForm.instance;
		// Every one of the 30 effects is zeroed first, so an artifact that is not owned adds
		// nothing.
		for (int n = 0; n < 30; n++) SetEffect(n, 0f);
		for (int i = 0; i < _af.GetAFHaveCount(); i++)
		{
			int _n = int.Parse(_af.GetAFHave(i, 0));
			// At level 1 the effect is only the base value. For example, with a base of 10, a
			// per-level value of 2 and level 3, the effect is 10 + 2*2 = 14.
			int _lv = int.Parse(_af.GetAFHave(i, 2)) - 1;
			if (int.Parse(_af.GetAFData(_n, 3)) >= 9000)
			{
				_lv += (int)EquipmentForm.instance.m_AFPoints[i] + (int)EquipmentForm.instance.m_AllAFPoints + (int)HeroForm.instance.m_ChangeBuffAFLeveUp;
			}
			SetEffect(_n, float.Parse(_af.GetAFData(_n, 4)) + _lv * float.Parse(_af.GetAFData(_n, 6)));
		}
		// This loop runs after the effects because it reads m_AFAddDPS_On and m_AFAddDPS_Off,
		// which artifact 14 and the default case set.
		_af.m_AFDPS = 0;
		for (int i = 0; i < _af.GetAFHaveCount(); i++)
		{
			int _n = int.Parse(_af.GetAFHave(i, 0));
			// Here the equipment points are always added; only the hero buff depends on column 3.
			int _lv = int.Parse(_af.GetAFHave(i, 2)) + (int)EquipmentForm.instance.m_AFPoints[i] + (int)EquipmentForm.instance.m_AllAFPoints - 1;
			if (int.Parse(_af.GetAFData(_n, 3)) >= 9000)
			{
				_lv += (int)HeroForm.instance.m_ChangeBuffAFLeveUp;
			}
			// With a base of 100, a per-level value of 10, _lv 2 and a DPS bonus of 50, the result
			// is (100 + 20) * 1.5 = 180, truncated to an int.
			_af.m_DPS[i] = (int)((int.Parse(_af.GetAFData(_n, 5)) + _lv * int.Parse(_af.GetAFData(_n, 7))) * (1 + (_af.m_AFAddDPS_Off + _af.m_AFAddDPS_On) / 100));
			_af.m_AFDPS += _af.m_DPS[i];
		}
	}

	static void SetEffect(int i_afnumber, float i_value)
	{
		ArtifactForm _af = ArtifactForm.instance;
		switch (i_afnumber)
		{
			case 0: _af.m_Skill1_CD = i_value; break;
			case 1: _af.m_Skill2_CD = i_value; break;
			case 2: _af.m_Skill2_HT = i_value; break;
			case 3: _af.m_Skill3_CD = i_value; break;
			case 4: _af.m_Skill3_HT = i_value; break;
			case 5: _af.m_Skill4_CD = i_value; break;
			case 6: _af.m_Skill4_HT = i_value; break;
			case 7: _af.m_Skill5_CD = i_value; break;
			case 8: _af.m_Skill5_HT = i_value; break;
			case 9: _af.m_Skill6_CD = i_value; break;
			case 10: _af.m_Skill6_HT = i_value; break;
			case 11: _af.m_Crit = i_value; break;
			case 12: _af.m_TouchDamage = i_value; break;
			case 13: _af.m_CritDamage = i_value; break;
			case 14: _af.m_AFAddDPS_On = i_value; break;
			case 15: _af.m_Upgrade_SD = i_value; break;
			case 16: _af.m_AFAddCoin_Off = i_value; break;
			case 17: _af.m_AFAddCoin_Ordinary = i_value; break;
			case 18: _af.m_AFAddCoin_On = i_value; break;
			case 19: _af.m_AFAddCoin_Boss = i_value; break;
			case 20: _af.m_AFAddCoin_Money = i_value; break;
			case 21: _af.m_MoneyShow = i_value; break;
			case 22: _af.m_AF10Coin_Ordinary = i_value; break;
			case 23: _af.m_PetDeathPossibility = i_value; break;
			case 24: _af.m_Holy_AD = i_value; break;
			case 25: _af.m_Level_SD = i_value; break;
			case 26: _af.m_PetDeathTime = i_value; break;
			case 27: _af.m_BossHP_SD = i_value; break;
			case 28: _af.m_BossTime_AD = i_value; break;
			// Artifact 29, or any other number, lands here.
			default: _af.m_AFAddDPS_Off = i_value; break;
		}
	}
}
