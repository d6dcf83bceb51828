/*
 * Acts as the scene's central game controller, a singleton that other objects reach through the
 * static instance and its many public fields. Awake sets up the UI bindings, the background, every
 * character and a fixed roster of pet prefabs, in that order. Each frame, Update runs a deferred
 * save countdown and input handling, refreshes the DPS label, and keeps the hero effect objects on
 * the current character. It also advances the play-time counters and the reset timers for the
 * touch and slide attack mechanics.
 */
using System;
using System.Collections;
using GameSecurity;
using SimpleJSON;
using UnityEngine;

public partial class PxTapGameControl : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake; if a second instance wakes up, it replaces the first.
    /// </summary>
    public static PxTapGameControl instance;
    public LevelBakemono m_LevelBakemono;
    public FlyReward[] m_FlyReward;
    public Bakemono m_NowBakemono;
    public Bakemono m_NotKillBoss;
    public double m_BossMoney;
    public double m_BossHP;
    public Character[] m_AllCharacter;
    public Character m_NowCharacter;
    public safeInt m_CharacterLV;
    // 自動點擊特效
    public bool m_TouchCoinSkill;
    // 自動點擊持續秒
    public float m_TouchCoin;

    public float m_BossTim = 30f;
    public float m_MoneyBossShow = 2f;

    public int m_Character = -1;

    public float m_Crit = 0.02f;
    public float m_CritDamage = 10f;

    //魔物血量倍率 額外血量隨關卡上升
    public double m_BakemonoHpX = 1d;
    //魔物血量倍率 固定血量 
    public double m_BakemonoHpY = 1d;
    //魔物血量倍率 最後血量倍率
    public double m_BakemonoHpZ = 1d;

    //魔物應得金錢倍率 額外血量隨關卡上升
    public double m_BakemonoMyX = 1d;
    //魔物應得金錢倍率 固定血量 
    public double m_BakemonoMyY = 1d;
    //魔物應得金錢倍率 最後血量倍率
    public double m_BakemonoMyZ = 1d;

    // 攻擊夥伴應強化
    public bool m_PetASaddSkill;

    //2倍寶箱
    public bool m_DoubleRewards;

    //2倍過期時間
    public DateTime m_DoubleRewardsOverTime;

    public DateTime m_CashSkillTouchOverTime;

    public DateTime m_CashSkillPetNotDeathOverTime;

    public DateTime m_CashSkillBakemonoTonTonOverTime;

    public DateTime m_CashSkillAutoClearanceTime;

    public CashSkill1Move m_Tanjian;

    public bool m_isCashSkill1;

    public bool m_isCashSkill2;

    public safeInt m_ItemPetUPWeapon;
    public safeInt m_ItemCashItem01;
    public safeInt m_ItemCashItem02;
    public safeInt m_ItemCashItem03;
    public safeInt m_ItemCashItem04;
    public safeInt m_ItemCashItem05;
    public safeInt m_ItemCashItem06;
    public safeInt m_ItemCashItem07;

    public Transform m_PetList;

    /// <summary>
    /// Filled in CharacterAndPetInit; entry j is the prefab name used to build m_Pet[j], so order
    /// matters.
    /// </summary>
    private string[] m_PetParfebName;

    /// <summary>
    /// Rebuilt in CharacterAndPetInit with one instantiated pet per name, index-aligned with
    /// m_PetParfebName.
    /// </summary>
    public PetAbility[] m_Pet;

    public int m_PetCount = 0;

    public HeroChange m_HeroChange;

    public GameObject m_TouchPanel;

    public LevelSceneBG m_LevelSceneBG;

    public UI_Control m_Clontrol;

    public GameObject m_BossBirthPos;

    public GameObject m_BossExitPos;

    public GameObject[] m_WobblePanel;

    public GameObject m_LoginPanel;

    public GameObject m_Mail;

    public DailyBossTask m_DailyBossUI;

    public WeekBossPanel m_WeekBossUI;

    public ActivityBossPanel m_ActivityBossUI;

    public WeekBossChallengeResults m_WeekBossResultsUI;

    public RewardPanel m_RewardPanelUI;

    public UISprite[] m_VipIcon;

    public UILabel m_DPSTxt;

    public PxTapGameControl.ScreenRatio m_Screen;

    /** 
      * 檢查寵物是否死亡 
      */
    private int m_petnumber = 0;
    // 自爆夥伴特效
    private bool m_isKillPet;

    // 檢查敵人身上的夥伴是否死亡
    private bool m_isDeathPet;

    private ArrayList m_PetDeathList;

    // 魔王攻擊
    private bool m_isBossAttac;
    // 魔王總血量
    private double m_AllBossHP;

    private float m_BossTimeCount;

    // 魔王遊戲
    private bool m_isPlayBoss = false;

    public int m_LevelPoint;

    // 判斷遊戲模式
    public int m_isType;

    private bool m_DailyBossScene = false;
    public bool m_WeekOrActivityBossScene = false;

    private bool m_FastLevel;

    private float[] m_BossDelay;

    // 魔王攻擊次數
    private int m_BossAttackCount = 0;

    // 背包主頁暫存
    public int m_NowMenu = 0;

    private float m_TouchTime;

    private bool BakemonoisDeathRepeat = false;

    private bool m_isReturnBoss = false;

    private bool m_isReturn;

    public int m_DailyBossUpdate;

    public int m_isRank;

    private bool m_saveReturn;

    private int m_BakemonoType = 0;
    /*
     (0:)魔物關卡，(1:)魔王關卡，(2:)藥水魔王，(3:)黑幕魔王，(4:)幻夢魔王
             */

    public int m_LevelPointMax = 10;

    public bool m_VIPvodeo = false;

    private double m_Dps;

    private int m_DSTime;

    private float m_WaitTime = 0.2f;

    public bool m_isReward = true;

    public int m_RankisStart;

    private bool m_ReturnRank;

    private bool m_PetGet = false;

    private float m_saveWaitTime = 30f;

    private DateTime m_LoadServerTime;

    private int m_NotAdLevel = 10;

    private int m_NotAdProbability = -1;

    public bool m_isBeforeReportBattle = true;

    private float m_GameDuration;

    private float m_GameDurationSecond;

    private bool m_isRunTime = false;

    private double m_TotalDMG;

    private bool m_WBKill;

    public int m_WeekOrActivity = 0;

    private JSONClass m_WBKillinfoJSON;

    /// <summary>
    /// Update zeroes this counter, together with m_NewAttackTouchResetTime, once the reset time
    /// reaches 5 seconds.
    /// </summary>
    public safeInt m_NewAttackTouchCount = 0;

    public safeFloat m_NewAttackTouchResetTime = 0;

    public safeInt m_NewAttackTouchEffectMax = 0;

    /// <summary>
    /// Counts up only while slide energy is above zero; at 20 seconds Update zeroes it and the
    /// energy.
    /// </summary>
    public safeFloat m_NewAttackSlideResetTime = 0;

    /// <summary>
    /// Update spawns a slide effect only while this is 0 or below, then adds 1, so only one spawn
    /// happens until another caller lowers it again.
    /// </summary>
    public safeInt m_NewAttackSlideEffectMax = 0;

    public safeInt m_NewAttackSlideEnergy = 0;

    /// <summary>
    /// Accumulates until 5 seconds; it goes back to zero only when an effect is spawned.
    /// </summary>
    public safeFloat m_NewAttackSlideShowTime = 0;

    public bool m_ChangeCharacter1;

    public bool m_ChangeCharacter2;

    public bool m_ChangeCharacter3;

    public bool m_ChangeCharacter4;

    private JSONClass result;

    /// <summary>
    /// Deferred save flag: while true, Update counts saveTimer down and saves once it reaches zero.
    /// </summary>
    private bool toSave;

    private float saveTimer;

    /// <summary>
    /// The instance is assigned before any init step, so objects set up during these calls can
    /// already reach PxTapGameControl.instance.
    /// </summary>
    private void Awake()
    {
        instance = this;
        UIInit();
        GameSettingInit();
        CharacterAndPetInit();
        EffectSetting();
    }

    private void Update()
    {
        if (toSave)
        {
            // Example: if saveTimer is set to 2, the save happens on the first frame after about 2
            // seconds have passed; clearing toSave first makes it run only once.
            saveTimer -= Time.deltaTime;
            if (saveTimer <= 0f)
            {
                toSave = false;
                PXSave.save(false);
            }
        }

        MobileInput();

        // Unity's bool conversion is false when the panel is unassigned or destroyed, so the DPS
        // label is only written while it exists.
        if ((bool)m_TouchPanel)
        {
            // The label shows the pets' total DPS plus this controller's own m_Dps.
            m_DPSTxt.text = ACValue.instance.SetString(PetForm.instance.GetAllDPS() + m_Dps);
        }

        if (m_NowCharacter != null)
        {
            // Each HeroForm effect object that exists is moved onto the current character every
            // frame, so the effects follow it.
            if (HeroForm.m_1xx != null)
            {
                HeroForm.m_1xx.transform.position = m_NowCharacter.transform.position;
            }
            if (HeroForm.m_2xx != null)
            {
                HeroForm.m_2xx.transform.position = m_NowCharacter.transform.position;
            }
            if (HeroForm.m_3xx != null)
            {
                HeroForm.m_3xx.transform.position = m_NowCharacter.transform.position;
            }
            if (HeroForm.m_5xx != null)
            {
                HeroForm.m_5xx.transform.position = m_NowCharacter.transform.position;
            }
            if (HeroForm.m_6xx != null)
            {
                HeroForm.m_6xx.transform.position = m_NowCharacter.transform.position;
            }
        }

        // m_GameDuration grows only while m_isRunTime is set, but m_GameDurationSecond grows every
        // frame.
        if (m_isRunTime)
        {
            m_GameDuration += Time.deltaTime;
        }
        m_GameDurationSecond += Time.deltaTime;

        // Only runs in modes below 2, with touch state 1 and at least one counted touch; the
        // counter then clears about 5 seconds after the first touch that started the timer.
        if (m_NewAttackTouchCount > 0 && HeroForm.instance.m_TouchAttackState == 1 && m_isType < 2)
        {
            if (m_NewAttackTouchResetTime >= 5f)
            {
                m_NewAttackTouchResetTime = 0;
                m_NewAttackTouchCount = 0;
            }
            else
            {
                m_NewAttackTouchResetTime += Time.deltaTime;
            }
        }

        // Slide handling applies only to modes 2 and up, and not in the week or activity boss
        // scene.
        if (HeroForm.instance.m_SlideAttackState > 0 && m_isType >= 2 && !m_WeekOrActivityBossScene)
        {
            if (m_NewAttackSlideShowTime >= 5f)
            {
                if (m_NewAttackSlideEffectMax <= 0)
                {
                    // The int overload of Random.Range excludes the upper bound, so any element of
                    // the UI array can be picked.
                    int area = UnityEngine.Random.Range(0, m_Clontrol.m_BakemonoNewAttackUI.Length);
                    Vector3 position = m_Clontrol.m_BakemonoNewAttackUI[area].transform.position;
                    // Half the widget size is scaled by a fixed factor to get a world offset; for
                    // example, width 200 gives 100 * 0.0015625 = 0.15625.
                    float halfWidth = m_Clontrol.m_BakemonoNewAttackUI[area].width / 2 * 0.0015625f;
                    float halfHeight = m_Clontrol.m_BakemonoNewAttackUI[area].height / 2 * 0.0015625f;
                    // If the pool returns nothing, no effect is shown, but the show timer and the
                    // spawn count below are still updated.
                    NewAttackSlideEffect effect = ObjectPool.instance.GetObj<NewAttackSlideEffect>("SlideAttack1");
                    if (effect != null)
                    {
                        effect.Setup(new Vector3(position.x + UnityEngine.Random.Range(-halfWidth, halfWidth), position.y + UnityEngine.Random.Range(-halfHeight, halfHeight)));
                    }
                    m_NewAttackSlideShowTime = 0f;
                    m_NewAttackSlideEffectMax += 1;
                }
            }
            else
            {
                m_NewAttackSlideShowTime += Time.deltaTime;
            }
            // With slide state 1, positive energy makes the reset timer run, and zero or less
            // keeps both values pinned at 0. Example: energy 3 held for 20 seconds is cleared back
            // to 0.
            if (HeroForm.instance.m_SlideAttackState == 1)
            {
                if (m_NewAttackSlideResetTime >= 20f)
                {
                    m_NewAttackSlideResetTime = 0;
                    m_NewAttackSlideEnergy = 0;
                }
                if (m_NewAttackSlideEnergy > 0)
                {
                    m_NewAttackSlideResetTime += Time.deltaTime;
                }
                else
                {
                    m_NewAttackSlideResetTime = 0;
                    m_NewAttackSlideEnergy = 0;
                }
            }
        }
    }

    /// <summary>
    /// Binds the button handlers, then sets the screen to its start state: login shown, touch panel
    /// and boss controls hidden.
    /// </summary>
    private void UIInit()
    {
        UIEventListener.Get(m_Clontrol.m_EnterDailyBut).onClick = OnEnterDailyClick;
        UIEventListener.Get(m_Clontrol.m_ExitDailyBut).onClick = OnExitDailyClick;
        UIEventListener.Get(m_Clontrol.m_EnterWeekBut).onClick = OnEnterWeekClick;
        UIEventListener.Get(m_Clontrol.m_ExitWeekBut).onClick = OnGetAwayWeekClick;
        UIEventListener.Get(m_Clontrol.m_EnterActivityBut).onClick = OnEnterActivityClick;
        // The activity exit button shares the week-boss exit handler.
        UIEventListener.Get(m_Clontrol.m_ExitActivityBut).onClick = OnGetAwayWeekClick;
        UIEventListener.Get(m_Clontrol.m_BossBut).onClick = OnBossButClick;
        UIEventListener.Get(m_Clontrol.m_ChUIMenuBut).onClick = OnChMenuButClick;
        UIEventListener.Get(m_Clontrol.m_PetUIMenuBut).onClick = OnPetMenuButClick;
        UIEventListener.Get(m_Clontrol.m_AFUIMenuBut).onClick = OnAFMenuButClick;
        UIEventListener.Get(m_Clontrol.m_OtUIMenuBut).onClick = OnOtMenuButClick;
        UIEventListener.Get(m_Clontrol.m_EmUIMenuBut).onClick = OnEmMenuButClick;
        UIEventListener.Get(m_Clontrol.m_CloseFeaturesBtn).onClick = OffUI;
        m_LoginPanel.SetActive(true);
        m_TouchPanel.SetActive(false);
        m_Clontrol.m_ExitDailyBut.SetActive(false);
        m_Clontrol.m_ExitWeekBut.SetActive(false);
        m_Clontrol.m_BossBut.SetActive(false);
        m_Clontrol.m_BossTimeTxtObj.SetActive(false);
        m_Clontrol.m_FeaturesPanelUI.SetActive(false);
        // The character skill field is the only menu left open, which matches m_NowMenu = 0.
        m_Clontrol.m_CharacterSkillField.OpenUI();
        m_Clontrol.m_SummonPetField.CloseUI();
        m_Clontrol.m_ArtifactField.CloseUI();
        m_Clontrol.m_OtherItemField.CloseUI();
        m_Clontrol.m_EquipmentField.CloseUI();
        m_NowMenu = 0;
        m_Clontrol.m_info.transform.localPosition = new Vector3(0f, -100f, 0f);
    }

    private void GameSettingInit()
    {
        m_LevelSceneBG.Init();
    }

    /// <summary>
    /// Indexes m_FlyReward[0] and [1] directly, so the array needs at least two entries.
    /// </summary>
    private void BakemonoInit()
    {
        m_Tanjian.Init();
        m_FlyReward[0].Init();
        m_FlyReward[1].Init();
        m_LevelBakemono.Init();
    }

    private void CharacterAndPetInit()
    {
        // Each character is initialized and then hidden, so none is visible until one is chosen.
        for (int i = 0; i < m_AllCharacter.Length; i++)
        {
            m_AllCharacter[i].Init();
            m_AllCharacter[i].CloseCharacter();
        }
        // 33 names; position j maps to m_Pet[j], so inserting or reordering entries changes which
        // pet each index refers to.
        m_PetParfebName = new string[33]
        {
            "PT001", //暴擊的史萊姆
            "PT004", //悠閒的傳說雞
            "PT005", //暴食的靈魂蝙蝠
            "PT006", //雷公金木
            "PT007", //森林的領主
            "PT008", //噴氣石魔
            "PT009", //暴灰石魔
            "PT010", //石魔少年
            "PT016", //魔法鎳礦
            "PT019", //成鼎礦精
            "PT022", //砍頭巨兵
            "PT023", //疾走嬌鼠
            "PT024", //大岩棒兵
            "PT025", //吉森精
            "PT026", //遊俠獸
            "PT027", //蜥蜴衛兵
            "PT034", //地熱石魔
            "PT035", //凍灰石魔
            "PT036", //多路礦精
            "PT038", //爪精
            "PT039", //曲翼魔香尾蝠
            "PT028", //香胸魔獸
            "PT041", //黑碎骷骸
            "PT042", //魔幹焰骷骸
            "PT043", //封石骷骸
            "PT044", //血劍禽
            "PT045", //魔力風蘭
            "PT046", //猛击兽
            "PT047", //双刀骷骸
            "PT053", //记忆禽
            "PT054", //外太空神族
            "PT055", //史莱姆
            "PT059", //巨型蠑螈
        };
        // The loop uses m_Pet.Length to index the name array, so both sizes must stay equal.
        m_Pet = new PetAbility[33];
        for (int j = 0; j < m_Pet.Length; j++)
        {
            // Loads the prefab from Resources and instantiates it at the origin under m_PetList; a
            // missing prefab makes Instantiate throw.
            m_Pet[j] = UnityEngine.Object.Instantiate(Resources.Load<PetAbility>("Parfeb/Pet/" + m_PetParfebName[j]), Vector3.zero, Quaternion.identity, m_PetList);
            // Every pet is initialized and then closed, so all pets start hidden.
            m_Pet[j].Init();
            m_Pet[j].ClosePet();
        }
    }
}
