/*
 * Holds per-slot data for two skills in a scene singleton, and converts an experience total into a
 * level or into the experience target of that level. Awake stores the component in the static
 * instance, and every static getter reads through it, so none may be called before Awake has run.
 * Valid slot numbers are 0 and 1, matching the two-entry arrays. ExpToLv and ExpBar share the same
 * pair of threshold tables, selected by i_item, so a level and its bar target stay in step.
 */
using UnityEngine;

public class OtherSkillForm : MonoBehaviour
{
    /// <summary>
    /// Set by Awake; the last instance to wake replaces any earlier one.
    /// </summary>
    public static OtherSkillForm instance;

    /// <summary>
    /// Per-slot strings returned by GetSkillName, indexed by the slot number the getters take.
    /// </summary>
    private string[] m_SkillName = { "cohtap017", "cohtap019" };
    private string[] m_SkillIcon = { "CHS043", "CHS044" };
    public int[] m_SkillState = new int[2]; // 0未開啟 1閒置中 2使用中 3冷卻中
    /// <summary>
    /// Usage times are kept as strings, both starting as "0", and GetSkillUsage returns them
    /// unchanged.
    /// </summary>
    public string[] m_UsageTime = { "0", "0" };
    /// <summary>
    /// Per-slot multipliers read by GetSkillUtility, both starting at 1.
    /// </summary>
    public float[] m_Utility = { 1f, 1f };

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Like the other getters, this throws IndexOutOfRangeException for a slot outside 0 to 1, and
    /// NullReferenceException if no instance has woken yet.
    /// </summary>
    public static string GetSkillName(int i_number)
    {
        return instance.m_SkillName[i_number];
    }

    public static string GetSkillIcon(int i_number)
    {
        return instance.m_SkillIcon[i_number];
    }

    public static int GetSkillState(int i_number)
    {
        return instance.m_SkillState[i_number];
    }

    public static float GetSkillUtility(int i_number)
    {
        return instance.m_Utility[i_number];
    }

    public static string GetSkillUsage(int i_number)
    {
        return instance.m_UsageTime[i_number];
    }

    /// <summary>
    /// 經驗值轉等級
    /// </summary>
    /// <returns>等級</returns>
    public static int ExpToLv(int i_item, int i_exp)
    {
        // Stays 0 when i_item is neither 0 nor 1, or when i_exp is negative, since no band
        // matches.
        int _Lv=0;
        switch (i_item)
        {
            case 0 :
                // Each band is [lower, upper), and the upper bound is the total at which the next
                // level starts. For example, 10 exp falls in [7, 13) and gives level 3. From 13285
                // up, the level is capped at 20.
                if (i_exp >= 0 && i_exp < 3)
                    _Lv=1;//3
                else if (i_exp >= 3 && i_exp < 7)
                    _Lv = 2;//7
                else if (i_exp >= 7 && i_exp < 13)
                    _Lv = 3;//13
                else if (i_exp >= 13 && i_exp < 23)
                    _Lv = 4;//23
                else if (i_exp >= 23 && i_exp < 38)
                    _Lv = 5;//38
                else if (i_exp >= 38 && i_exp < 60)
                    _Lv = 6;//60
                else if (i_exp >= 60 && i_exp < 94)
                    _Lv = 7;//94
                else if (i_exp >= 94 && i_exp < 145)
                    _Lv = 8;//145
                else if (i_exp >= 145 && i_exp < 221)
                    _Lv = 9;//221
                else if (i_exp >= 221 && i_exp < 336)
                    _Lv = 10;//336
                else if (i_exp >= 336 && i_exp < 508)
                    _Lv = 11;//508
                else if (i_exp >= 508 && i_exp < 767)
                    _Lv = 12;//767
                else if (i_exp >= 767 && i_exp < 1156)
                    _Lv = 13;//1156
                else if (i_exp >= 1156 && i_exp < 1739)
                    _Lv = 14;//1739
                else if (i_exp >= 1739 && i_exp < 2614)
                    _Lv = 15;//2614
                else if (i_exp >= 2614 && i_exp < 3927)
                    _Lv = 16;//3927
                else if (i_exp >= 3927 && i_exp < 5897)
                    _Lv = 17;//5897
                else if (i_exp >= 5897 && i_exp < 8852)
                    _Lv = 18;//8852
                else if (i_exp >= 8852 && i_exp < 13285)
                    _Lv = 19;//13285
                else if (i_exp >= 13285)
                    _Lv = 20;
                break;
            case 1:
                // Same layout as table 0 with steeper thresholds: 30 exp falls in [25, 45) and
                // gives level 4, and level 20 starts at 62946.
                if (i_exp >= 0 && i_exp < 5)
                    _Lv = 1;
                else if (i_exp >= 5 && i_exp < 13)
                    _Lv = 2;
                else if (i_exp >= 13 && i_exp < 25)
                    _Lv = 3;
                else if (i_exp >= 25 && i_exp < 45)
                    _Lv = 4;
                else if (i_exp >= 45 && i_exp < 77)
                    _Lv = 5;
                else if (i_exp >= 77 && i_exp < 129)
                    _Lv = 6;
                else if (i_exp >= 129 && i_exp < 212)
                    _Lv = 7;
                else if (i_exp >= 212 && i_exp < 346)
                    _Lv = 8;
                else if (i_exp >= 346 && i_exp < 560)
                    _Lv = 9;
                else if (i_exp >= 560 && i_exp < 903)
                    _Lv = 10;
                else if (i_exp >= 903 && i_exp < 1452)
                    _Lv = 11;
                else if (i_exp >= 1452 && i_exp < 2331)
                    _Lv = 12;
                else if (i_exp >= 2331 && i_exp < 3738)
                    _Lv = 13;
                else if (i_exp >= 3738 && i_exp < 5989)
                    _Lv = 14;
                else if (i_exp >= 5989 && i_exp < 9591)
                    _Lv = 15;
                else if (i_exp >= 9591 && i_exp < 15355)
                    _Lv = 16;
                else if (i_exp >= 15355 && i_exp < 24578)
                    _Lv = 17;
                else if (i_exp >= 24578 && i_exp < 39335)
                    _Lv = 18;
                else if (i_exp >= 39335 && i_exp < 62946)
                    _Lv = 19;
                else if (i_exp >= 62946)
                    _Lv = 20;
                break;
        }
        return _Lv;
    }

    /// <summary>
    /// 經驗值轉升級所需經驗值
    /// </summary>
    /// <returns>經驗值</returns>
    public static float ExpBar(int i_item, int i_exp)
    {
        // 500 is what comes back for an unknown i_item or a negative i_exp.
        float _ExpBar = 500;
        switch (i_item)
        {
            case 0:
                // Returns the upper bound of the band that ExpToLv matches for the same input: 10
                // exp gives 13, alongside level 3. At level 20 (13285 and above) the target equals
                // i_exp itself, so exp divided by target reads as a full bar.
                if (i_exp >= 0 && i_exp < 3) 
                    _ExpBar = 3;
                else if (i_exp >= 3 && i_exp < 7)
                    _ExpBar = 7;
                else if (i_exp >= 7 && i_exp < 13)
                    _ExpBar = 13;
                else if (i_exp >= 13 && i_exp < 23)
                    _ExpBar = 23;
                else if (i_exp >= 23 && i_exp < 38)
                    _ExpBar = 38;
                else if (i_exp >= 38 && i_exp < 60)
                    _ExpBar = 60;
                else if (i_exp >= 60 && i_exp < 94)
                    _ExpBar = 94;
                else if (i_exp >= 94 && i_exp < 145)
                    _ExpBar = 145;
                else if (i_exp >= 145 && i_exp < 221)
                    _ExpBar = 221;
                else if (i_exp >= 221 && i_exp < 336)
                    _ExpBar = 336;
                else if (i_exp >= 336 && i_exp < 508)
                    _ExpBar = 508;
                else if (i_exp >= 508 && i_exp < 767)
                    _ExpBar = 767;
                else if (i_exp >= 767 && i_exp < 1156)
                    _ExpBar = 1156;
                else if (i_exp >= 1156 && i_exp < 1739)
                    _ExpBar = 1739;
                else if (i_exp >= 1739 && i_exp < 2614)
                    _ExpBar = 2614;
                else if (i_exp >= 2614 && i_exp < 3927)
                    _ExpBar = 3927;
                else if (i_exp >= 3927 && i_exp < 5897)
                    _ExpBar = 5897;
                else if (i_exp >= 5897 && i_exp < 8852)
                    _ExpBar = 8852;
                else if (i_exp >= 8852 && i_exp < 13285)
                    _ExpBar = 13285;
                else if (i_exp >= 13285)
                    _ExpBar = i_exp;
                break;
            case 1:
                // Mirrors ExpToLv case 1: 30 exp gives 45, and from 62946 up the target is i_exp.
                if (i_exp >= 0 && i_exp < 5)
                    _ExpBar = 5;
                else if (i_exp >= 5 && i_exp < 13)
                    _ExpBar = 13;
                else if (i_exp >= 13 && i_exp < 25)
                    _ExpBar = 25;
                else if (i_exp >= 25 && i_exp < 45)
                    _ExpBar = 45;
                else if (i_exp >= 45 && i_exp < 77)
                    _ExpBar = 77;
                else if (i_exp >= 77 && i_exp < 129)
                    _ExpBar = 129;
                else if (i_exp >= 129 && i_exp < 212)
                    _ExpBar = 212;
                else if (i_exp >= 212 && i_exp < 346)
                    _ExpBar = 346;
                else if (i_exp >= 346 && i_exp < 560)
                    _ExpBar = 560;
                else if (i_exp >= 560 && i_exp < 903)
                    _ExpBar = 903;
                else if (i_exp >= 903 && i_exp < 1452)
                    _ExpBar = 1452;
                else if (i_exp >= 1452 && i_exp < 2331)
                    _ExpBar = 2331;
                else if (i_exp >= 2331 && i_exp < 3738)
                    _ExpBar = 3738;
                else if (i_exp >= 3738 && i_exp < 5989)
                    _ExpBar = 5989;
                else if (i_exp >= 5989 && i_exp < 9591)
                    _ExpBar = 9591;
                else if (i_exp >= 9591 && i_exp < 15355)
                    _ExpBar = 15355;
                else if (i_exp >= 15355 && i_exp < 24578)
                    _ExpBar = 24578;
                else if (i_exp >= 24578 && i_exp < 39335)
                    _ExpBar = 39335;
                else if (i_exp >= 39335 && i_exp < 62946)
                    _ExpBar = 62946;
                else if (i_exp >= 62946)
                    _ExpBar = i_exp;
                break;
        }
        return _ExpBar;
    }
}
