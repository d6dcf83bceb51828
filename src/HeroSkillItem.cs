/*
 * Fills one row of a hero's skill list and handles its learn/level-up button and its detail
 * button. SetItem takes the hero number, hero level, skill level and coins, computes the
 * discounted coin cost, then picks one of five button states: locked, learnable, upgradable, or
 * unaffordable for a learned or unlearned skill. It reads skill data from HeroSkillForm,
 * EquipmentForm, HeroForm and ArtifactForm. It stores the skill level and cost so that OnBtnClick
 * can spend them later. SkillMessage and SkillBtnText build the effect text and the button value
 * with one formula per skill number, 0 to 5.
 */
using UnityEngine;
using ZallaDexLogin;

// 영웅의 스킬 목록 아이템
// 아이템에서 스킬 목록에서의 정보를 세팅
public class HeroSkillItem : MonoBehaviour
{
    /// <summary>
    /// Not assigned anywhere in this class, so it must be set before SetItem runs. It indexes the
    /// HeroSkillForm, EquipmentForm and m_SkillBtn lookups, and SkillMessage and SkillBtnText only
    /// produce text for values 0 to 5.
    /// </summary>
    public int                   m_SkillNumber;     // 스킬번호
    public UILabel               m_NameTxt;         // 스킬이름      
    public UISprite              m_IconSprite;      // 스킬아이콘 
    public UILabel               m_LvTxt;           // 스킬 현재 레벨

    /// <summary>
    /// Filled by SkillMessage for a learned skill, or with the "learningskill" text otherwise.
    /// </summary>
    public UILabel               m_MassageTxt;              // 스킬 효과                
    public UILabel               m_SpendCoinTxt;            // 스킬 레벨업시 소모 코인   
    /// <summary>
    /// Its UISprite colour and BoxCollider are toggled together: white with the collider enabled
    /// when clickable, gray with it disabled when not.
    /// </summary>
    public GameObject            m_Btn;                     // 레벨업, 배우기 버튼

    public UILabel               m_BtnTitle;                // 버튼제목
    public UILabel               m_BtnText;                 // 버튼내용
    /// <summary>
    /// Opens the m_SkillInOf detail panel through OnInOfClick.
    /// </summary>
    public GameObject            m_InOfBtn;                 // 윗첨자버튼

    public HeroSkillInOf         m_SkillInOf;               // 스킬 자세히 보기
    /// <summary>
    /// Indexed by m_SkillNumber when a skill is learned, so it needs an entry for every skill
    /// number this row can hold.
    /// </summary>
    public HeroSkill[]           m_SkillBtn;                // 스킬 버튼

    /// <summary>
    /// Cached by SetItem and passed to the slot button when the skill is learned.
    /// </summary>
    private int                  m_HeroNumber;              // 영웅 번호
    /// <summary>
    /// The i_skilllv value from the last SetItem call; OnBtnClick uses it to choose between
    /// leveling up (above zero) and learning.
    /// </summary>
    private int                  m_SkillLv;                 // 스킬 레벨
    /// <summary>
    /// The discounted cost from the last SetItem call; OnBtnClick pays exactly this amount, so a
    /// stale value is charged if SetItem has not run since the state changed.
    /// </summary>
    private double               m_SpendCoin;               // 레벨업시 소모 코인 

    // 초기화
    void Start()
    {
        // 레벨업, 배우기
        UIEventListener.Get(m_Btn).onClick = OnBtnClick;
        // Handlers are registered once in Start, so m_Btn and m_InOfBtn must be assigned before
        // the object becomes active.
        UIEventListener.Get(m_InOfBtn).onClick = OnInOfClick;
    }

    // 아이템에 스킬 정보 세팅
    public void SetItem(int i_heronumber, int i_herolv, int i_skilllv, double i_coin)
    {
        // 스킬의 레벨
        m_SkillLv = i_skilllv;

        // 영웅의 번호
        m_HeroNumber = i_heronumber;

        // 스킬이 현재 레벨에서 레벨업할 때 코인 공식은 스킬 스크립트의 HeroSkillForm마다 다름
       double rawCoin = 25 * (System.Math.Pow(1.075, ( HeroSkillForm.instance.GetUnlockLevel(m_SkillNumber) + (HeroSkillForm.instance.GetSkillLv(m_SkillNumber) * HeroSkillForm.instance.GetSKspace(m_SkillNumber) )))) * 3;

       // rawCoin grows by 7.5% per step, with the exponent being the unlock level plus the current
       // level times the skill's spacing from HeroSkillForm (not the i_skilllv argument). The
       // result is then reduced by m_Upgrade_SD as a percentage. Example: unlock 0 and level 0
       // give 25 × 1 × 3 = 75, and m_Upgrade_SD = 20 gives 75 × 0.8 = 60 coins.
       m_SpendCoin = rawCoin * (1.0f - ArtifactForm.instance.m_Upgrade_SD / 100.0f);
        

        // 스킬의 아이콘 이미지 파일 이름 설정
        m_IconSprite.spriteName = HeroSkillForm.instance.GetSkillIconName(m_HeroNumber, m_SkillNumber);
 
        // 스킬의 이름 설정
        m_NameTxt.text = HeroSkillForm.instance.GetSkillName(PxTapGameControl.instance.m_Character, m_SkillNumber);

        // 스킬 획득 조건 충족시
        if (i_herolv >= HeroSkillForm.instance.GetUnlockLevel(m_SkillNumber))
        {
            // 코인이 충분히 있을 시
            if (i_coin >= m_SpendCoin)
            {
                // 레벨업 가능할 시
                if (HeroSkillForm.instance.GetSkillState(m_SkillNumber) > 0)
                {
                    // 버튼 활성화
                    m_Btn.GetComponent<UISprite>().color = Color.white;
                    // Re-enabling the collider here undoes the disable done in OnBtnClick; this is
                    // the only way the button becomes clickable again.
                    m_Btn.GetComponent<BoxCollider>().enabled = true;

                    // 레벨업 가능하다는 문구
                    m_BtnTitle.text = TextLocalization.Language.text("cohtap103");
                    // SkillBtnText receives HeroSkillForm's current level, so with a learned skill
                    // it shows the per-level increment.
                    m_BtnText.text = SkillBtnText(m_SkillNumber, HeroSkillForm.instance.GetSkillLv(m_SkillNumber));
                    // 소모코인 표시
                    m_SpendCoinTxt.text = ACValue.instance.SetString(m_SpendCoin);
                    // 스킬의 현재 레벨, 아티펙트 및 패시브 스킬 레벨이 반영된 수치를 레벨과 설명에 표시
                    if ((int)HeroForm.instance.m_ChangeBuffSkillLevel > 0)
                    {
                        // When a buff level is active, the bonus is the skill's own equipment
                        // points plus the all-skill points plus the buff level, wrapped in a blue
                        // colour tag. Example: level 5, 2 skill points, 1 all-skill point and buff
                        // 1 show "5([0044FF]+4[-])".
                        m_LvTxt.text = (HeroSkillForm.instance.GetSkillLv(m_SkillNumber)) + "([0044FF]+" + ((int)EquipmentForm.instance.m_SkillPoints[m_SkillNumber] + (int)EquipmentForm.instance.m_AllSkillPoints + (int)HeroForm.instance.m_ChangeBuffSkillLevel) + "[-])";
                    }
                    else if ((int)EquipmentForm.instance.m_SkillPoints[m_SkillNumber] > 0 || (int)EquipmentForm.instance.m_AllSkillPoints > 0)
                    {
                        // Reached only when the buff's integer part is not positive, so the bonus
                        // appears uncoloured. Example: level 5, 2 skill points, 1 all-skill point
                        // and buff 0 show "5(+3)".
                        m_LvTxt.text = (HeroSkillForm.instance.GetSkillLv(m_SkillNumber)) + "(+" + ((int)EquipmentForm.instance.m_SkillPoints[m_SkillNumber] + (int)EquipmentForm.instance.m_AllSkillPoints + (int)HeroForm.instance.m_ChangeBuffSkillLevel) + ")";
                    }
                    else
                    {
                        // With no buff and no equipment points, only the bare level is shown.
                        m_LvTxt.text = (HeroSkillForm.instance.GetSkillLv(m_SkillNumber)).ToString();
                    }
                        // The effect text follows the same three-way bonus split as the level
                        // label.
                        m_MassageTxt.text = SkillMessage(m_SkillNumber);
                }
                // 스킬 배우기 가능 할 시
                else
                {
                    // 버튼 활성화
                    m_Btn.GetComponent<UISprite>().color = Color.white;
                    // Learning uses the same enabled appearance as leveling up; only the title and
                    // texts differ.
                    m_Btn.GetComponent<BoxCollider>().enabled = true;

                    // 배우기 가능하다는 문구 
                    m_BtnTitle.text = TextLocalization.Language.text("lskill");
                    // For an unlearned skill, SkillBtnText shows the total value at the first
                    // level instead of an increment.
                    m_BtnText.text = SkillBtnText(m_SkillNumber, HeroSkillForm.instance.GetSkillLv(m_SkillNumber));
                    // 소모코인 표시
                    m_SpendCoinTxt.text = ACValue.instance.SetString(m_SpendCoin);
                    // 레벨이 표시 되지 않음
                    m_LvTxt.text = string.Empty;
                    // 아직 배우지 않았다는 설명
                    m_MassageTxt.text = TextLocalization.Language.text("learningskill");
                }
            }
            // 코인이 충분하지 않을 시
            else
            {
                // 스킬 레벨업할 수 없을 시
                if (i_skilllv > 0)
                {
                    // 비활성화
                    m_Btn.GetComponent<UISprite>().color = Color.gray;
                    // Too few coins always disables the button; here the branch is chosen by
                    // i_skilllv and not by the skill state used above.
                    m_Btn.GetComponent<BoxCollider>().enabled = false;

                    // 코인 부족할 시
                    m_BtnTitle.text = TextLocalization.Language.text("cohtap103");
                    // The value text is replaced by the "cannotAfford" string, while the cost is
                    // still shown so the player sees how much is missing.
                    m_BtnText.text = TextLocalization.Language.text("cannotAfford");
                    // 소모 코인 표시
                    m_SpendCoinTxt.text = ACValue.instance.SetString(m_SpendCoin);
                                    
                    // Same level-label rules as the affordable level-up case, so a learned skill
                    // still shows its bonuses while unaffordable.
                    if ((int)HeroForm.instance.m_ChangeBuffSkillLevel > 0)
                    {
                        m_LvTxt.text = (HeroSkillForm.instance.GetSkillLv(m_SkillNumber)) + "([0044FF]+" + ((int)EquipmentForm.instance.m_SkillPoints[m_SkillNumber] + (int)EquipmentForm.instance.m_AllSkillPoints + (int)HeroForm.instance.m_ChangeBuffSkillLevel) + "[-])";
                    }
                    else if ((int)EquipmentForm.instance.m_SkillPoints[m_SkillNumber] > 0 || (int)EquipmentForm.instance.m_AllSkillPoints > 0)
                    {
                        m_LvTxt.text = (HeroSkillForm.instance.GetSkillLv(m_SkillNumber)) + "(+" + ((int)EquipmentForm.instance.m_SkillPoints[m_SkillNumber] + (int)EquipmentForm.instance.m_AllSkillPoints + (int)HeroForm.instance.m_ChangeBuffSkillLevel) + ")";
                    }
                    else
                    {
                        m_LvTxt.text = (HeroSkillForm.instance.GetSkillLv(m_SkillNumber)).ToString();
                    }

                    // The current effect is still described even though the upgrade cannot be
                    // bought.
                    m_MassageTxt.text = SkillMessage(m_SkillNumber);
                }
                // 스킬 배우기 불가능 할 시
                else
                {
                    // 비활성화
                    m_Btn.GetComponent<UISprite>().color = Color.gray;
                    // An unlearned skill the player cannot afford: disabled, with no level and the
                    // "learningskill" description.
                    m_Btn.GetComponent<BoxCollider>().enabled = false;

                    // 배우기 불가능하다는 문구 
                    m_BtnTitle.text = TextLocalization.Language.text("lskill");
                    // Only the title differs from the learned case; the button text is the same
                    // "cannotAfford" string.
                    m_BtnText.text = TextLocalization.Language.text("cannotAfford");
                    // 레벨이 표시 되지 않음
                    m_LvTxt.text = string.Empty;
                    // 해금 안됐다는 설명
                    m_MassageTxt.text = TextLocalization.Language.text("learningskill");
                    // 소모코인 표시
                    m_SpendCoinTxt.text = ACValue.instance.SetString(m_SpendCoin);
                }
            }
        }
        // 스킬 획득 조건 미충족시
        else
        {
            // 비활성화
            m_Btn.GetComponent<UISprite>().color = Color.gray;
            // The hero level is below the unlock level, so the button is disabled whatever the
            // coin balance.
            m_Btn.GetComponent<BoxCollider>().enabled = false;

            // 배우기 불가능하다는 문구 
            m_BtnTitle.text = TextLocalization.Language.text("lskill");
            // Joins the localized prefix, the required unlock level and the localized suffix into
            // one message.
            m_BtnText.text = TextLocalization.Language.text("unlock") + HeroSkillForm.instance.GetUnlockLevel(m_SkillNumber) + TextLocalization.Language.text("playerLvl");
            // 레벨이 표시 되지 않음
            m_LvTxt.text = string.Empty;
            // 해금 안됐다는 설명
            m_MassageTxt.text = TextLocalization.Language.text("learningskill");
            // 소모코인 표시
            m_SpendCoinTxt.text = ACValue.instance.SetString(m_SpendCoin);
        }
    }

    // 스킬 자세히 및  설명 보기
    void OnInOfClick(GameObject i_go)
    {
        // 스킬 자세히 표시
        m_SkillInOf.OpenUI(m_SkillNumber, SkillMessage(m_SkillNumber));

        // 사운드
        DarkTonic.MasterAudio.MasterAudio.PlaySoundAndForget("Click");
    }

    // 레벨업, 배우기 버튼 클릭
    void OnBtnClick(GameObject i_go)
    {
        // 버튼 비활성
        m_Btn.GetComponent<BoxCollider>().enabled = false;
        
        // 스킬 레벨업시
        if (m_SkillLv > 0)
        {
            // 사운드
            DarkTonic.MasterAudio.MasterAudio.PlaySoundAndForget("LevelUp");

            // 스킬 레벨업
            HeroSkillForm.instance.m_SkillLv[m_SkillNumber] += 1;
            // Coins are paid only after the level is raised, using the cost cached by SetItem, so
            // the amount charged matches what the row last displayed.
            PXSave.pay(InGameCurrency.coin, m_SpendCoin);
            // Reports the coin spend to the server, with NowUpdateUI as the callback to run once
            // the query completes.
            GameServer.statsQuery(new StatsQuery(StatsAction.spend, "coin", m_SpendCoin), PxTapGameControl.instance.NowUpdateUI);
        }
        // 스킬 배우기일시
        else
        {
            // 사운드
            DarkTonic.MasterAudio.MasterAudio.PlaySoundAndForget("Click");

            // 스킬 레벨 세팅
            HeroSkillForm.instance.m_SkillLv[m_SkillNumber] = 1;
            // 스킬 상태 세팅
            HeroSkillForm.instance.m_SkillState[m_SkillNumber] = HeroSkillForm.instance.GetSkillState(m_SkillNumber) == 0 ? 1 : 4;

            // 스킬을 배워서 해당 슬롯에 스킬 아이콘 세팅
            m_SkillBtn[m_SkillNumber].SetSkill(m_HeroNumber);

            // Learning costs the same cached m_SpendCoin as a level-up.
            PXSave.pay(InGameCurrency.coin, m_SpendCoin);
            // Same stats report and UI refresh callback as the level-up branch.
            GameServer.statsQuery(new StatsQuery(StatsAction.spend, "coin", m_SpendCoin), PxTapGameControl.instance.NowUpdateUI);
        }
    }

    // 스킬 설명 문구
    string SkillMessage(int i_SkillNumber)
    {
        // Numbers outside 0 to 5 match no case, so the method returns this empty string.
        string l_Message = string.Empty;

        // Each case has three variants with the same split as the level label: a blue-tagged bonus
        // when a buff is active, a plain "(+n)" when only equipment points exist, and no bonus
        // otherwise. Each bonus is the point total times the skill function times m_HeroAddition,
        // rounded down.
        switch (i_SkillNumber)
        {
            // 분노의 일격
            case 0 :
                if ((int)HeroForm.instance.m_ChangeBuffSkillLevel > 0)
                {
                    // The base value is the function times (level + 1) times the hero addition,
                    // rounded down. Example: function 2, level 3 and addition 1.5 give floor(2 × 4
                    // × 1.5) = 12, shown as "×12".
                    l_Message = TextLocalization.Language.text("cohtap003") + "×" + Mathf.Floor(HeroSkillForm.instance.GetSkillFunction(i_SkillNumber) * (HeroSkillForm.instance.GetSkillLv(i_SkillNumber) + 1) * HeroSkillForm.instance.m_HeroAddition[i_SkillNumber]) + "([0044FF]+" + Mathf.Floor(((int)EquipmentForm.instance.m_SkillPoints[i_SkillNumber] + (int)EquipmentForm.instance.m_AllSkillPoints + (int)HeroForm.instance.m_ChangeBuffSkillLevel) * HeroSkillForm.instance.GetSkillFunction(i_SkillNumber) * HeroSkillForm.instance.m_HeroAddition[i_SkillNumber]) + "[-])";
                }
                else if ((int)EquipmentForm.instance.m_SkillPoints[i_SkillNumber] > 0 || (int)EquipmentForm.instance.m_AllSkillPoints > 0)
                {
                    l_Message = TextLocalization.Language.text("cohtap003") + "×" + Mathf.Floor(HeroSkillForm.instance.GetSkillFunction(i_SkillNumber) * (HeroSkillForm.instance.GetSkillLv(i_SkillNumber) + 1) * HeroSkillForm.instance.m_HeroAddition[i_SkillNumber]) + "(+" + Mathf.Floor(((int)EquipmentForm.instance.m_SkillPoints[i_SkillNumber] + (int)EquipmentForm.instance.m_AllSkillPoints + (int)HeroForm.instance.m_ChangeBuffSkillLevel) * HeroSkillForm.instance.GetSkillFunction(i_SkillNumber) * HeroSkillForm.instance.m_HeroAddition[i_SkillNumber]) + ")";
                }
                else
                {
                    l_Message = TextLocalization.Language.text("cohtap003") + "×" + Mathf.Floor(HeroSkillForm.instance.GetSkillFunction(i_SkillNumber) * (HeroSkillForm.instance.GetSkillLv(i_SkillNumber) + 1) * HeroSkillForm.instance.m_HeroAddition[i_SkillNumber]);
                }
                // Each case ends with break, so only one message is built.
                break;
            // 몰아치기
            case 1 :
                if ((int)HeroForm.instance.m_ChangeBuffSkillLevel > 0)
                {
                    // The base value is (level × function + 4) × addition, rounded down, followed
                    // by a localized suffix.
                    l_Message = TextLocalization.Language.text("cohtap005") + Mathf.Floor((HeroSkillForm.instance.GetSkillLv(i_SkillNumber) * HeroSkillForm.instance.GetSkillFunction(i_SkillNumber) + 4) * HeroSkillForm.instance.m_HeroAddition[i_SkillNumber]) + "([0044FF]+" + Mathf.Floor(((int)EquipmentForm.instance.m_SkillPoints[i_SkillNumber] + (int)EquipmentForm.instance.m_AllSkillPoints + (int)HeroForm.instance.m_ChangeBuffSkillLevel) * HeroSkillForm.instance.GetSkillFunction(i_SkillNumber) * HeroSkillForm.instance.m_HeroAddition[i_SkillNumber]) + "[-])" + TextLocalization.Language.text("cohtap006");
                }
                else if ((int)EquipmentForm.instance.m_SkillPoints[i_SkillNumber] > 0 || (int)EquipmentForm.instance.m_AllSkillPoints > 0)
                {
                    l_Message = TextLocalization.Language.text("cohtap005") + Mathf.Floor((HeroSkillForm.instance.GetSkillLv(i_SkillNumber) * HeroSkillForm.instance.GetSkillFunction(i_SkillNumber) + 4) * HeroSkillForm.instance.m_HeroAddition[i_SkillNumber]) + "(+" + Mathf.Floor(((int)EquipmentForm.instance.m_SkillPoints[i_SkillNumber] + (int)EquipmentForm.instance.m_AllSkillPoints + (int)HeroForm.instance.m_ChangeBuffSkillLevel) * HeroSkillForm.instance.GetSkillFunction(i_SkillNumber) * HeroSkillForm.instance.m_HeroAddition[i_SkillNumber]) + ")" + TextLocalization.Language.text("cohtap006");
                }
                else
                {
                    l_Message = TextLocalization.Language.text("cohtap005") + Mathf.Floor((HeroSkillForm.instance.GetSkillLv(i_SkillNumber) * HeroSkillForm.instance.GetSkillFunction(i_SkillNumber) + 4) * HeroSkillForm.instance.m_HeroAddition[i_SkillNumber]) + TextLocalization.Language.text("cohtap006");
                }
                break;
            // 강타
            case 2 :
                if ((int)HeroForm.instance.m_ChangeBuffSkillLevel > 0)
                {
                    // The function is scaled by 100 to a percent and 14 is added. Example:
                    // function 0.05, level 2 and addition 1 give floor((0.1 × 100 + 14) × 1) = 24,
                    // shown as "24%". The bonus is scaled by 100 the same way.
                    l_Message = TextLocalization.Language.text("cohtap008") + Mathf.Floor((HeroSkillForm.instance.GetSkillLv(i_SkillNumber) * HeroSkillForm.instance.GetSkillFunction(i_SkillNumber) * 100 + 14) * HeroSkillForm.instance.m_HeroAddition[i_SkillNumber]) + "([0044FF]+" + Mathf.Floor(((int)EquipmentForm.instance.m_SkillPoints[i_SkillNumber] + (int)EquipmentForm.instance.m_AllSkillPoints + (int)HeroForm.instance.m_ChangeBuffSkillLevel) * HeroSkillForm.instance.GetSkillFunction(i_SkillNumber) * 100 * HeroSkillForm.instance.m_HeroAddition[i_SkillNumber]) + "[-])%";
                }
                else if ((int)EquipmentForm.instance.m_SkillPoints[i_SkillNumber] > 0 || (int)EquipmentForm.instance.m_AllSkillPoints > 0)
                {
                    l_Message = TextLocalization.Language.text("cohtap008") + Mathf.Floor((HeroSkillForm.instance.GetSkillLv(i_SkillNumber) * HeroSkillForm.instance.GetSkillFunction(i_SkillNumber) * 100 + 14) * HeroSkillForm.instance.m_HeroAddition[i_SkillNumber]) + "(+" + Mathf.Floor(((int)EquipmentForm.instance.m_SkillPoints[i_SkillNumber] + (int)EquipmentForm.instance.m_AllSkillPoints + (int)HeroForm.instance.m_ChangeBuffSkillLevel) * HeroSkillForm.instance.GetSkillFunction(i_SkillNumber) * 100 * HeroSkillForm.instance.m_HeroAddition[i_SkillNumber]) + ")%";
                }
                else
                {
                    l_Message = TextLocalization.Language.text("cohtap008") + Mathf.Floor((HeroSkillForm.instance.GetSkillLv(i_SkillNumber) * HeroSkillForm.instance.GetSkillFunction(i_SkillNumber) * 100 + 14) * HeroSkillForm.instance.m_HeroAddition[i_SkillNumber]) + "%";
                }
                break;
            // 원상회복
            case 3 :
                if ((int)HeroForm.instance.m_ChangeBuffSkillLevel > 0)
                {
                    // Same pattern as the previous case, but with 100 added to level × function
                    // and no percent scaling, between two localized texts.
                    l_Message = TextLocalization.Language.text("cohtap010") + Mathf.Floor((HeroSkillForm.instance.GetSkillLv(i_SkillNumber) * HeroSkillForm.instance.GetSkillFunction(i_SkillNumber) + 100) * HeroSkillForm.instance.m_HeroAddition[i_SkillNumber]) + "([0044FF]+" + Mathf.Floor(((int)EquipmentForm.instance.m_SkillPoints[i_SkillNumber] + (int)EquipmentForm.instance.m_AllSkillPoints + (int)HeroForm.instance.m_ChangeBuffSkillLevel) * HeroSkillForm.instance.GetSkillFunction(i_SkillNumber) * HeroSkillForm.instance.m_HeroAddition[i_SkillNumber]) + "[-])" + TextLocalization.Language.text("cohtap011");
                }
                else if ((int)EquipmentForm.instance.m_SkillPoints[i_SkillNumber] > 0 || (int)EquipmentForm.instance.m_AllSkillPoints > 0)
                {
                    l_Message = TextLocalization.Language.text("cohtap010") + Mathf.Floor((HeroSkillForm.instance.GetSkillLv(i_SkillNumber) * HeroSkillForm.instance.GetSkillFunction(i_SkillNumber) + 100) * HeroSkillForm.instance.m_HeroAddition[i_SkillNumber]) + "(+" + Mathf.Floor(((int)EquipmentForm.instance.m_SkillPoints[i_SkillNumber] + (int)EquipmentForm.instance.m_AllSkillPoints + (int)HeroForm.instance.m_ChangeBuffSkillLevel) * HeroSkillForm.instance.GetSkillFunction(i_SkillNumber) * HeroSkillForm.instance.m_HeroAddition[i_SkillNumber]) + ")" + TextLocalization.Language.text("cohtap011");
                }
                else
                {
                    l_Message = TextLocalization.Language.text("cohtap010") + Mathf.Floor((HeroSkillForm.instance.GetSkillLv(i_SkillNumber) * HeroSkillForm.instance.GetSkillFunction(i_SkillNumber) + 100) * HeroSkillForm.instance.m_HeroAddition[i_SkillNumber]) + TextLocalization.Language.text("cohtap011");
                }
                break;
            // 절제된 힘
            case 4:
                if ((int)HeroForm.instance.m_ChangeBuffSkillLevel > 0)
                {
                    // The base offset is 40, and the value ends with a percent sign.
                    l_Message = TextLocalization.Language.text("cohtap013") + Mathf.Floor((HeroSkillForm.instance.GetSkillLv(i_SkillNumber) * HeroSkillForm.instance.GetSkillFunction(i_SkillNumber) + 40) * HeroSkillForm.instance.m_HeroAddition[i_SkillNumber]) + "([0044FF]+" + Mathf.Floor(((int)EquipmentForm.instance.m_SkillPoints[i_SkillNumber] + (int)EquipmentForm.instance.m_AllSkillPoints + (int)HeroForm.instance.m_ChangeBuffSkillLevel) * HeroSkillForm.instance.GetSkillFunction(i_SkillNumber) * HeroSkillForm.instance.m_HeroAddition[i_SkillNumber]) + "[-])%";
                }
                else if ((int)EquipmentForm.instance.m_SkillPoints[i_SkillNumber] > 0 || (int)EquipmentForm.instance.m_AllSkillPoints > 0)
                {
                    l_Message = TextLocalization.Language.text("cohtap013") + Mathf.Floor((HeroSkillForm.instance.GetSkillLv(i_SkillNumber) * HeroSkillForm.instance.GetSkillFunction(i_SkillNumber) + 40) * HeroSkillForm.instance.m_HeroAddition[i_SkillNumber]) + "(+" + Mathf.Floor(((int)EquipmentForm.instance.m_SkillPoints[i_SkillNumber] + (int)EquipmentForm.instance.m_AllSkillPoints + (int)HeroForm.instance.m_ChangeBuffSkillLevel) * HeroSkillForm.instance.GetSkillFunction(i_SkillNumber) * HeroSkillForm.instance.m_HeroAddition[i_SkillNumber]) + ")%";
                }
                else
                {
                    l_Message = TextLocalization.Language.text("cohtap013") + Mathf.Floor((HeroSkillForm.instance.GetSkillLv(i_SkillNumber) * HeroSkillForm.instance.GetSkillFunction(i_SkillNumber) + 40) * HeroSkillForm.instance.m_HeroAddition[i_SkillNumber]) + "%";
                }
                break;
            // 체력단련 스킬스크립트 함수 따라(현재 + 영웅추가버프만,패시브 비율 아님)
            case 5:
                if ((int)HeroForm.instance.m_ChangeBuffSkillLevel > 0)
                {
                    // The base offset is 10, with localized text on both sides and no percent
                    // sign.
                    l_Message = TextLocalization.Language.text("cohtap015") + Mathf.Floor((HeroSkillForm.instance.GetSkillLv(i_SkillNumber) * HeroSkillForm.instance.GetSkillFunction(i_SkillNumber) + 10) * HeroSkillForm.instance.m_HeroAddition[i_SkillNumber]) + "([0044FF]+" + Mathf.Floor(((int)EquipmentForm.instance.m_SkillPoints[i_SkillNumber] + (int)EquipmentForm.instance.m_AllSkillPoints + (int)HeroForm.instance.m_ChangeBuffSkillLevel) * HeroSkillForm.instance.GetSkillFunction(i_SkillNumber) * HeroSkillForm.instance.m_HeroAddition[i_SkillNumber]) + "[-])" + TextLocalization.Language.text("cohtap016");
                }
                else if ((int)EquipmentForm.instance.m_SkillPoints[i_SkillNumber] > 0 || (int)EquipmentForm.instance.m_AllSkillPoints > 0)
                {
                    l_Message = TextLocalization.Language.text("cohtap015") + Mathf.Floor((HeroSkillForm.instance.GetSkillLv(i_SkillNumber) * HeroSkillForm.instance.GetSkillFunction(i_SkillNumber) + 10) * HeroSkillForm.instance.m_HeroAddition[i_SkillNumber]) + "(+" + Mathf.Floor(((int)EquipmentForm.instance.m_SkillPoints[i_SkillNumber] + (int)EquipmentForm.instance.m_AllSkillPoints + (int)HeroForm.instance.m_ChangeBuffSkillLevel) * HeroSkillForm.instance.GetSkillFunction(i_SkillNumber) * HeroSkillForm.instance.m_HeroAddition[i_SkillNumber]) + ")" + TextLocalization.Language.text("cohtap016");
                }
                else
                {
                    l_Message = TextLocalization.Language.text("cohtap015") + Mathf.Floor((HeroSkillForm.instance.GetSkillLv(i_SkillNumber) * HeroSkillForm.instance.GetSkillFunction(i_SkillNumber) + 10) * HeroSkillForm.instance.m_HeroAddition[i_SkillNumber]) + TextLocalization.Language.text("cohtap016");
                }
                    // The last case also breaks, so execution falls through to the return.
                    break;
        }

        // No case changes the skill's state; the text is only read from the forms.
        return l_Message;
    }

    // 스킬버튼의 레벨 값
    string SkillBtnText(int i_SkillNumber, int i_SkillLv)
    {
        // Outside 0 to 5 the button text stays empty.
        string l_SkillText = string.Empty;

        switch (i_SkillNumber)
        {
            // 분노의 일격 
            case 0:
                {
                    // The branch depends on the i_SkillLv argument, but the formulas read the
                    // level again from HeroSkillForm. SetItem passes that same value, so the two
                    // agree here. A value of zero or less shows the total gained on learning, and
                    // a positive value shows the gain from one more level.
                    if (i_SkillLv <= 0)
                    {
                        // Unlearned, this shows the function times (level + 2). Example: function
                        // 3 at level 0 gives "+6". No hero addition or rounding is applied, unlike
                        // SkillMessage.
                        l_SkillText = "+" + HeroSkillForm.instance.GetSkillFunction(i_SkillNumber) * (HeroSkillForm.instance.GetSkillLv(i_SkillNumber) + 2);
                    }
                    else
                    {
                        // Learned, each level adds exactly one function step.
                        l_SkillText = "+" + HeroSkillForm.instance.GetSkillFunction(i_SkillNumber);
                    }
                    break;
                }
            // 몰아치기
            case 1:
                {
                    if (i_SkillLv <= 0)
                    {
                        // At level 0 this is function + 4, the same base SkillMessage uses but
                        // without the hero addition.
                        l_SkillText = "+" + ((HeroSkillForm.instance.GetSkillLv(i_SkillNumber) + 1) * HeroSkillForm.instance.GetSkillFunction(i_SkillNumber) + 4);
                    }
                    else
                    {
                        l_SkillText = "+" + HeroSkillForm.instance.GetSkillFunction(i_SkillNumber);
                    }
                    break;
                }
            // 강타 
            case 2:
                {
                    if (i_SkillLv <= 0)
                    {
                        // Example: function 0.05 at level 0 gives (1 × 5) + 14 = 19, shown as
                        // "+19%".
                        l_SkillText = "+" + ((HeroSkillForm.instance.GetSkillLv(i_SkillNumber) + 1) * (HeroSkillForm.instance.GetSkillFunction(i_SkillNumber) * 100) + 14) + "%";
                    }
                    else
                    {
                        // Learned, the increment is the function converted to a percent. Example:
                        // 0.05 shows as "+5%".
                        l_SkillText = "+" + HeroSkillForm.instance.GetSkillFunction(i_SkillNumber) * 100 + "%";
                    }
                    break;
                }
            // 원상회복
            case 3:
                {
                    if (i_SkillLv <= 0)
                    {
                        // Uses the same offsets as SkillMessage: 100 here, then 40 and 10 in the
                        // next two cases.
                        l_SkillText = "+" + ((HeroSkillForm.instance.GetSkillLv(i_SkillNumber) + 1) * HeroSkillForm.instance.GetSkillFunction(i_SkillNumber) + 100) + "%";
                    }
                    else
                    {
                        l_SkillText = "+" + HeroSkillForm.instance.GetSkillFunction(i_SkillNumber) + "%";
                    }
                    break;
                }
            // 절제된 힘
            case 4:
                {
                    if (i_SkillLv <= 0)
                    {
                        l_SkillText = "+" + ((HeroSkillForm.instance.GetSkillLv(i_SkillNumber) + 1) * HeroSkillForm.instance.GetSkillFunction(i_SkillNumber) + 40) + "%";
                    }
                    else
                    {
                        l_SkillText = "+" + HeroSkillForm.instance.GetSkillFunction(i_SkillNumber) + "%";
                    }
                    break;
                }
            // 체력단련, 스킬스크립트 함수 따라(현재 + 영웅추가버프만,패시브 비율 아님)
            case 5:
                {
                    if (i_SkillLv <= 0)
                    {
                        // Example: function 2 at level 0 gives 1 × 2 + 10 = 12, shown as "+12%".
                        l_SkillText = "+" + ((HeroSkillForm.instance.GetSkillLv(i_SkillNumber) + 1) * HeroSkillForm.instance.GetSkillFunction(i_SkillNumber) + 10) + "%";
                    }
                    else
                    {
                        l_SkillText = "+" + HeroSkillForm.instance.GetSkillFunction(i_SkillNumber) + "%";
                    }
                    break;
                }
        }

        // An unmatched skill number leaves the button text blank.
        return l_SkillText;
    }
}
