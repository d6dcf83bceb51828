/*
 * Holds scene references for the battle HUD: the mode and boss buttons, the bottom menu, the top
 * buttons, the currency labels, the monster's HP and boss timer, and the feature pages. It
 * declares no methods, so other scripts act on these fields.
 */
using UnityEngine;

public class UI_Control : MonoBehaviour
{
	// 戰鬥介面按鈕
	public GameObject m_EnterDailyBut;
	/// <summary>
	/// The daily, weekly and activity modes each have a separate enter button and exit button.
	/// </summary>
	public GameObject m_ExitDailyBut;
	public GameObject m_EnterWeekBut;
	public GameObject m_ExitWeekBut;
	public GameObject m_EnterActivityBut;
	public GameObject m_ExitActivityBut;
	public GameObject m_BossBut;
	public UILabel m_BossButtxt;

	// 下方選單
	public GameObject m_ChUIMenuBut;
	public GameObject m_PetUIMenuBut;
	public GameObject m_AFUIMenuBut;
	public GameObject m_OtUIMenuBut;
	public GameObject m_EmUIMenuBut;
	public GameObject m_CloseFeaturesBtn;
	public GameObject m_FeaturesPanelUI;
	public GameObject m_info;

	// 上方按鈕
	public GameObject m_RankBtn;
	public GameObject m_DailyBossBtn;
	public GameObject m_ServerBuffBtn;
	public GameObject m_PetWeaponBtn;
	public GameObject m_FriendBtn;
	public GameObject m_DailyBtn;
	public GameObject m_TrophyBtn;
	public GameObject m_SettingBtn;
	public GameObject m_OfflineCoinBtn;

	// 貨幣
	public UILabel m_CoinTxt;
	public UILabel m_GemTxt;
	public UILabel m_TCTxt;

	// 魔物資訊
	public UILabel m_BakemonoName;
	public UILabel m_BakemonoHP;
	public UISprite m_BakemonoHPBar;
	public UILabel m_LevelPointLabel;
	public UILabel m_LevelLabel;
	public GameObject m_BossTimeTxtObj;
	public UILabel m_BossTimeTxt;
	public UISprite m_BossTimeBar;

	public Transform m_TopUI;
	public Transform m_BotUI;
	public UIWidget[] m_BakemonoNewAttackUI;
	public UIWidget m_PetASUI;

	// 功能頁
	public CharacterSkillField m_CharacterSkillField;
	public SummonPetField m_SummonPetField;
	public ArtifactField m_ArtifactField;
	public OtherItemField m_OtherItemField;
	public EquipmentField m_EquipmentField;
	public PetDeath m_PetDeathPanel;
	public HeroSkill[] m_HeroSkill;
}
