/*
 * Loads a fixed 30 by 10 table of artifact strings from a bundled JSON config during Awake and
 * exposes itself through a static instance. It also holds an owned-artifact table, an owned count
 * and float modifiers that other scripts read, such as the crit, crit damage and DPS values the
 * statistics panel sums.
 */
using SimpleJSON;
using UnityEngine;
using XmlDatabase;

public class ArtifactForm : MonoBehaviour
{
    public static ArtifactForm instance;
    public string[,] m_AFData;
    public string[,] m_AFHave;
    public int m_AFHaveCount;
    public float m_Skill1_CD;
    public float m_Skill2_HT;
    public float m_Skill2_CD;
    public float m_Skill3_HT;
    public float m_Skill3_CD;
    public float m_Skill4_HT;
    public float m_Skill4_CD;
    public float m_Skill5_HT;
    public float m_Skill5_CD;
    public float m_Skill6_HT;
    public float m_Skill6_CD;
    public float m_Crit;
    public float m_CritDamage;
    public float m_TouchDamage;
    public int[] m_DPS;
    public int m_AFDPS;
    public float m_AFAddDPS_On;
    public float m_AFAddDPS_Off;
    public float m_Upgrade_SD;
    public float m_AFAddCoin_Off;
    public float m_AFAddCoin_On;
    public float m_AFAddCoin_Ordinary;
    public float m_AFAddCoin_Boss;
    public float m_AFAddCoin_Money;
    public float m_MoneyShow;
    public float m_AF10Coin_Ordinary;
    public float m_PetDeathPossibility;
    public float m_PetDeathTime;
    public float m_Holy_AD;
    public float m_Level_SD;
    public float m_BossHP_SD;
    public float m_BossTime_AD;
    private void Awake()
    {
        instance = this;
        LoadJSON();
    }
    /// <summary>
    /// AFData in the Resources/Config/ArtifactForm asset must have at least 30 rows of 10 entries.
    /// m_AFHave and m_DPS start empty at the same 30-row size.
    /// </summary>
    private void LoadJSON()
    {
        JSONClass _form =
        (JSONClass)
            JSONNode.Parse(((TextAsset)Resources.Load("Config/ArtifactForm")).text);

        m_AFData = new string[30, 10];

        for (int _i = 0; _i < 30; _i++)
        {
            for (int _j = 0; _j < 10; _j++)
            {
                m_AFData[_i, _j] = (string)_form["AFData"][_i][_j];
            }
        }

        m_AFHave = new string[30, 3];
        m_DPS = new int[30];
    }

    public int GetAFHaveCount()
    {
        return m_AFHaveCount;
    }

    public string GetAFData(int i_AFNumber, int i_AFData)
    {
        return m_AFData[i_AFNumber, i_AFData];
    }

    public string GetAFHave(int i_AFNumber, int i_AFData)
    {
        return m_AFHave[i_AFNumber, i_AFData];
    }

    public int GetAllAFDPS()
    {
        return m_AFDPS;
    }

    /// <summary>
    /// Parses column 2 of the first m_AFHaveCount rows, so those cells must hold integer text.
    /// Levels "3", "7" and "5" return 7, and a count of 0 returns 0.
    /// </summary>
    public int GetMaxAFLevel()
    {
        int _Max = 0;
        for (int _i = 0; _i < GetAFHaveCount(); _i++)
        {
            if (_Max < int.Parse(GetAFHave(_i, 2)))
            {
                _Max = int.Parse(GetAFHave(_i, 2));
            }
        }

        return _Max;
    }

}
