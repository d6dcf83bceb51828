/*
 * Holds shared hero state. Its static per-slot equipment arrays and pooled in-game effects are
 * read and written by the equipment screen. Each instance also holds damage and buff values that
 * GetAllTouchDamage combines.
 */
using UnityEngine;

public class HeroForm : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so the most recently awakened instance is the one stored.
    /// </summary>
    public static HeroForm instance;

    public static GFXS m_1xx;

    public static GFXS m_2xx;

    public static GFXS m_3xx;

    public static GFX m_4xx;

    public static GFXS m_5xx;

    public static GFXS m_6xx;

    /// <summary>
    /// Each slot array holds the item key or NoItem, the new-list entry, and the level string.
    /// Slots one and four start equipped, and the other four start empty.
    /// </summary>
    public static string[] m_EM1xx = new string[3]
    {
        "100",
        "WP100",
        "0"
    };

    public static string[] m_EM2xx = new string[3]
    {
        "NoItem",
        "WP000",
        "0"
    };

    public static string[] m_EM3xx = new string[3]
    {
        "NoItem",
        "WP000",
        "0"
    };

    public static string[] m_EM4xx = new string[3]
    {
        "400",
        "WP400",
        "0"
    };

    public static string[] m_EM5xx = new string[3]
    {
        "NoItem",
        "WP000",
        "0"
    };

    public static string[] m_EM6xx = new string[3]
    {
        "NoItem",
        "WP000",
        "0"
    };

    public double m_DamageBuff;

    public double m_DamageServerBuff;

    public double m_AddCoinServerBuff;

    public int m_RewardServerBuff;

    public int m_TouchAttackState;

    public int m_SlideAttackState;

    public double m_AttackDamage = 1.0;

    public double m_SpendCoin = 5.0;

    public int m_LvUpxN = 1;

    public GameSecurity.safeDouble m_ChangeBuffPetDPS = 0.0;

    public GameSecurity.safeInt m_ChangeBuffAFLeveUp = 0;

    public GameSecurity.safeFloat m_ChangeBuffEMAby = 1f;

    public GameSecurity.safeInt m_ChangeBuffSkillLevel = 0;

    private void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Multiplies the base damage by both percentage buffs. For example, 10 with buffs of 50 and 20
    /// gives 10 × 1.5 × 1.2 = 18.
    /// </summary>
    public double GetAllTouchDamage()
    {
        return m_AttackDamage * (1.0 + m_DamageBuff / 100.0) * (1.0 + m_DamageServerBuff / 100.0);
    }

    public double GetDMG()
    {
        return m_AttackDamage;
    }

    public double GetSpendCoin()
    {
        return m_SpendCoin;
    }
}
