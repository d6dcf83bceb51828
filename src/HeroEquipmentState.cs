/*
 * Fills a stats panel with the player name and equipment totals and then shows it. Each label is a
 * localized caption, a line break and a value. The percentage lines add the regular and soul
 * equipment values. CloseUI only hides the panel, so the values stay as they were until OpenUI
 * runs again.
 */
using UnityEngine;

public class HeroEquipmentState : MonoBehaviour {
	public UILabel m_PlayerName;
	public UILabel m_EMAllLevel;
	public UILabel m_EMAllDamage;
	public UILabel m_EMTouchDamage;
	public UILabel m_EMCrity;
	public UILabel m_EMCrityDamage;
	public UILabel m_EMAddCoin;
	public UILabel m_EMMoneyCoin;
	public UILabel m_AFLevelUP;
	public UILabel m_AllAFLevelUP;
	public UILabel m_SkillLevelUP;
	public UILabel m_AllSkillLevelUP;
	public UILabel m_EMLevelUP;

	public void OpenUI () {
		m_PlayerName.text = PXSave.instance.playerName;
		m_EMAllLevel.text = TextLocalization.Language.text ("EMtxt018") + ":\n" + EquipmentForm.GetAllLv ();
		// Each term is cast to int on its own before adding. Values of 2.7 and 3.6 therefore show
		// 5%, not 6%.
		m_EMAllDamage.text = TextLocalization.Language.text ("cohtap032") + " :\n" + ((int)EquipmentForm.GetAllDamage () + (int)SoulEquipmentForm.GetAllDamage ()) + "%";
		m_EMTouchDamage.text = TextLocalization.Language.text ("cohtap037") + ":\n" + ((int)EquipmentForm.GetTouchDamage () + (int)SoulEquipmentForm.GetTouchDamage ()) + "%";
		m_EMCrity.text = TextLocalization.Language.text ("cohtap036") + " :\n" + ((int)EquipmentForm.GetCrity () + (int)SoulEquipmentForm.GetCrity ()) + "%";
		m_EMCrityDamage.text = TextLocalization.Language.text ("cohtap033") + " :\n" + ((int)EquipmentForm.GetCrityDamage () + (int)SoulEquipmentForm.GetCrityDamage ()) + "%";
		m_EMAddCoin.text = TextLocalization.Language.text ("cohtap034") + " :\n" + ((int)EquipmentForm.GetAddCoin () + (int)SoulEquipmentForm.GetAddCoin ()) + "%";
		m_EMMoneyCoin.text = TextLocalization.Language.text ("cohtap035") + " :\n" + ((int)EquipmentForm.GetMoneyCoin () + (int)SoulEquipmentForm.GetMoneyCoin ()) + "%";
		// This line and the four after it read point counts from EquipmentForm.instance, so that
		// instance must exist when the panel opens.
		m_AFLevelUP.text = TextLocalization.Language.text ("EMtxt020") + ":\n" + EquipmentForm.instance.m_AFFreeUp;
		m_AllAFLevelUP.text = TextLocalization.Language.text ("EMtxt021") + ":\n" + EquipmentForm.instance.m_AllAFPoints;
		m_SkillLevelUP.text = TextLocalization.Language.text ("EMtxt022") + ":\n" + EquipmentForm.instance.m_SkillFreeUp;
		m_AllSkillLevelUP.text = TextLocalization.Language.text ("EMtxt023") + ":\n" + EquipmentForm.instance.m_AllSkillPoints;
		m_EMLevelUP.text = TextLocalization.Language.text ("EMtxt024") + ":\n" + EquipmentForm.instance.m_EMFreeUp;
		// Activation comes last, so the panel first appears with every label already filled.
		gameObject.SetActive (true);
	}

	public void CloseUI () {
		gameObject.SetActive (false);
	}
}
