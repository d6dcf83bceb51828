/*
 * Fills one row of the revival panel from PetForm's per-pet arrays and formats the row's time.
 * Hide destroys the row's GameObject, and PetDeath uses it on the rows it cloned.
 */
using UnityEngine;

public class PetDeathList : MonoBehaviour {

    public UISprite m_Icon;
    public UILabel m_DPS;
    public UILabel m_TouchDPS;
    public UILabel m_Money;
    public UILabel m_Crity;
    public UILabel m_AllDPS;
    public UILabel m_BakemonoMoney;
    public UILabel m_RebirthTime;
    public void SetList(int i_Number)
    {
        m_Icon.spriteName = GetName(i_Number);
        m_DPS.text = "-" + ACValue.instance.SetString(PetForm.instance.GetDps(i_Number));
        m_TouchDPS.text = PetForm.instance.m_DMGpasu[i_Number].ToString();
        m_Money.text = PetForm.instance.m_addCoin[i_Number].ToString();
        m_Crity.text = (PetForm.instance.m_Critpasu[i_Number]* 100f).ToString();
        m_AllDPS.text = PetForm.instance.m_BossAddDamage[i_Number].ToString();
        m_BakemonoMoney.text = PetForm.instance.m_addRWCoin[i_Number].ToString();

        // The time is (index+1)*900 split into hours and leftover minutes, with seconds always
        // shown as 00. Index 4 gives 4500, which is 1 hour and 900/60 = 15 minutes, so "01 : 15 :
        // 00". Index 3 gives 3600, so "01 : 00 : 00".
        int _Limit = (i_Number +1) * 900;
        int _Hour = _Limit / 3600;
        int _min = 0;
        if ((_Limit / 3600) > 0 && (_Limit % 3600) == 0)
        {
            _min = 0;
        }
        else
        {
            _min = ((_Limit % 3600) / 60);
        }
        m_RebirthTime.text = _Hour.ToString("00") + " : " + _min.ToString("00") +" : 00";
    }
    public void Hide()
    {
        Destroy(this.gameObject);
    }
    private string GetName(int i)
    {
        string[] _name = new string[] {"PT0011h","PT0041h","PT0051h","PT0061h","PT0071h","PT0081h","PT0091h","PT0101h","PT0161h",
        "PT0191h","PT0221h","PT0231h","PT0241h","PT0251h","PT0261h","PT0271h","PT0341h","PT0351h","PT0361h","PT0381h","PT0391h",
        "PT0281h","PT0411h","PT0421h","PT0431h","PT0441h","PT0451h","PT0461h","PT0471h","PT0531h","PT0541h","PT0551h","PT0592h"};
        string[] _name2 = new string[] {"PT0013h","PT0043h","PT0053h","PT0063h","PT0073h","PT0083h","PT0093h","PT0103h","PT0163h",
        "PT0193h","PT0223h","PT0233h","PT0243h","PT0253h","PT0263h","PT0273h","PT0343h","PT0353h","PT0363h","PT0383h","PT0393h",
        "PT0283h","PT0413h","PT0423h","PT0433h","PT0443h","PT0453h","PT0463h","PT0473h","PT0533h","PT0543h","PT0553h","PT0593h"};
        // Both tables are indexed by pet number and hold 33 names each, so a larger index throws;
        // a nonzero evolution picks the second table.
        return PetForm.instance.GetEvolution(i) == 0 ? _name[i] : _name2[i];
    }
}
