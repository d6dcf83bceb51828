/*
 * Shows one hero row with its level, touch damage and the price of the next level-up, and performs
 * that level-up when the button is clicked. SetItem runs the cost chain for the selected
 * multiplier (1, 10, 100, or any other value meaning as many levels as coins allow) to price the
 * button and preview the damage gain. OnLvUpClick repeats the same chain, advancing HeroForm's
 * stored cost each step. It then raises PxTapGameControl's level, recomputes HeroForm's attack
 * damage, pays the coins and asks for a UI refresh. m_isBtn blocks repeat clicks between a
 * purchase and the next SetItem.
 */
using UnityEngine;
using System;
using DarkTonic.MasterAudio;

public class HeroItem : MonoBehaviour
{
    public int m_Number;
    public UILabel m_NameTxt;
    public UISprite m_HeadSprite;
    public UILabel m_LvTxt;
    public UILabel m_DpsTxt;
    public UILabel m_RankTxt;
    public UILabel m_SpendCoinTxt;
    public GameObject m_LvBtn;
    public UILabel m_BtnTitle;
    public UILabel m_BtnText;
    public HeroEquipmentStock m_EmStockUI;

    /// <summary>
    /// Sprite names picked by m_Number in SetItem, so the item number must be 0 to 4 or the array
    /// lookup throws.
    /// </summary>
    string[] m_HeadIcon = { "00", "01", "02", "03", "04" };

    /// <summary>
    /// Damage gain shown on the button: damage at the target level minus damage at the current
    /// level.
    /// </summary>
    double m_DPS;
    /// <summary>
    /// Click guard, set by OnLvUpClick and cleared at the end of SetItem.
    /// </summary>
    bool m_isBtn;

    void Start()
    {
        UIEventListener.Get(m_LvBtn).onClick = OnLvUpClick;
        UIEventListener.Get(m_HeadSprite.gameObject).onClick = OnEquipmentKuOpen;
    }

    public void SetItem(int i_number, int i_lv)
    {
        // Percentage bonuses are turned into multipliers, so a bonus of 20 becomes 1.2.
        double petSkillAllAtk = (1f + PetForm.instance.GetPetSkillAllAtk() / 100f) * (1f + PetForm.instance.m_DDMGpasu / 100f);

        double emAllAtk = (1f + ArtifactForm.instance.GetAllAFDPS() / 100f) * (1f + ArtifactForm.instance.m_TouchDamage / 100f)
            * OtherSkillForm.GetSkillUtility(1);

        // Equipment and soul equipment bonuses are cast to int before summing, so fractional
        // percentages are dropped before the division by 100.
        double allSkillAndEmAllAtk = (1f + ((int)EquipmentForm.GetAllDamage() + (int)SoulEquipmentForm.GetAllDamage()) / 100f)
            * (1f + ((int)EquipmentForm.GetTouchDamage() + (int)SoulEquipmentForm.GetTouchDamage()) / 100f);

        // Damage at the current level is lv × 1.05^lv times all three multipliers, plus a share of
        // total pet DPS; for lv 10 the level term is about 10 × 1.629 = 16.29 before the
        // multipliers.
        double dpscache = (((double)i_lv * Math.Pow(1.05f, (double)i_lv)) * petSkillAllAtk * emAllAtk * allSkillAndEmAllAtk) + (PetForm.instance.GetAllDPS() * (PetForm.instance.GetPetSkillDMGPasu() / (float)100));


        // Refreshing the row also writes this value into HeroForm as a side effect.
        HeroForm.instance.m_AttackDamage = dpscache;

        int count = i_lv;
        // lvupSpendCoin tracks the undiscounted per-level cost as it advances, and lvupSpendCoin_s
        // sums the discounted costs, starting with the current level's; with m_Upgrade_SD 10 each
        // term is floored at 90 %.
        double lvupSpendCoin = Math.Floor(HeroForm.instance.GetSpendCoin());
        double lvupSpendCoin_s = Math.Floor(lvupSpendCoin * (1f - ArtifactForm.instance.m_Upgrade_SD / 100f));

        // Every branch adds one lookahead term beyond the levels bought, which LvCoin_s removes
        // below. Costs under 1000 grow by count × 0.8 and larger ones by 7.4 %: at cost 500 and
        // count 11 the next cost is floor(508.8) = 508, and at 2000 it is 2148.
        if (HeroForm.instance.m_LvUpxN == 1)
        {
            count = count + 1;

            if (lvupSpendCoin < 1000)
            {
                lvupSpendCoin = Math.Floor(count * 0.8f + lvupSpendCoin);
           
            }
            else
            {
                lvupSpendCoin = Math.Floor(lvupSpendCoin * 1.074f);
            }
            lvupSpendCoin_s = lvupSpendCoin_s + Math.Floor(lvupSpendCoin * (1f - ArtifactForm.instance.m_Upgrade_SD / 100f));
        }
        else if (HeroForm.instance.m_LvUpxN == 10 || HeroForm.instance.m_LvUpxN == 100)
        {
            // For 10 or 100 the chain runs that many steps, so count ends at i_lv + N and the
            // priced sum covers N levels.
            for (int i = 0; i < HeroForm.instance.m_LvUpxN; i++)
            {
                count = count + 1;

                if (lvupSpendCoin < 1000)
                {
                    lvupSpendCoin = Math.Floor(count * 0.8f + lvupSpendCoin);

                }
                else
                {
                    lvupSpendCoin = Math.Floor(lvupSpendCoin * 1.074f);
                }
                lvupSpendCoin_s = lvupSpendCoin_s + Math.Floor(lvupSpendCoin * (1f - ArtifactForm.instance.m_Upgrade_SD / 100f));
                
            }
        }
        else
        {
            count = count + 1;
            
            if (lvupSpendCoin < 1000)
            {
                lvupSpendCoin = Math.Floor(count * 0.8f + lvupSpendCoin);

            }
            else
            {
                lvupSpendCoin = Math.Floor(lvupSpendCoin * 1.074f);
            }
            lvupSpendCoin_s = lvupSpendCoin_s + Math.Floor(lvupSpendCoin * (1f - ArtifactForm.instance.m_Upgrade_SD / 100f));
            
            // While the running discounted total stays within the player's coins, another level is
            // added, for at most 10000 iterations. The term that first pushes the total past the
            // coins is the one removed afterwards, so at least one level is always priced, even if
            // it is unaffordable.
            for (int i = 0; i < 10000; i++)
            {
                if (lvupSpendCoin_s > PXSave.instance.coin)
                {
                    break;
                }
                else
                {
                    count = count + 1;

                    if (lvupSpendCoin < 1000)
                    {
                        lvupSpendCoin = Math.Floor(count * 0.8f + lvupSpendCoin);

                    }
                    else
                    {
                        lvupSpendCoin = Math.Floor(lvupSpendCoin * 1.074f);
                    }
                    lvupSpendCoin_s = lvupSpendCoin_s + Math.Floor(lvupSpendCoin * (1f - ArtifactForm.instance.m_Upgrade_SD / 100f));
                }
            }
        }
        // Subtracting the final term leaves the price of exactly count − i_lv levels; for x1 this
        // is just the discounted current cost.
        double LvCoin_s = lvupSpendCoin_s - Math.Floor(lvupSpendCoin * (1f - ArtifactForm.instance.m_Upgrade_SD / 100f));

        // Damage at the target level uses the same formula as above.
        double dpsBack = (((double)count * Math.Pow(1.05f, (double)count)) * petSkillAllAtk * emAllAtk * allSkillAndEmAllAtk) + (PetForm.instance.GetAllDPS() * (PetForm.instance.GetPetSkillDMGPasu() / (float)100));
        m_DPS = (dpsBack - dpscache);
        m_Number = i_number;
        m_HeadSprite.spriteName = m_HeadIcon[m_Number];
        m_NameTxt.text = PXSave.instance.playerName;
        m_LvTxt.text = i_lv.ToString();

        // The damage label shows HeroForm's total touch damage, not dpscache.
        m_DpsTxt.text =  ACValue.instance.SetString(HeroForm.instance.GetAllTouchDamage());
        // The rank label reads the tickG entry of the server's cached player stats, cast directly
        // to string.
        m_RankTxt.text = (string)ZallaDexLogin.GameServer.playerStats["tickG"];
        m_SpendCoinTxt.text =  ACValue.instance.SetString(LvCoin_s);
        
        // The button is white and clickable only when coins cover the whole batch; its title puts
        // the number of levels in place of X.
        if (PXSave.instance.coin >= LvCoin_s)
        {
            m_LvBtn.GetComponent<UISprite>().color = Color.white;
            m_LvBtn.GetComponent<BoxCollider>().enabled = true;

            m_BtnTitle.text = TextLocalization.Language.text("cohtap103_1").Replace("X", (count - i_lv).ToString());
            m_BtnText.text = "+"+ ACValue.instance.SetString(m_DPS)+ " DMG";
        }
        else
        {
            m_LvBtn.GetComponent<UISprite>().color = Color.gray;
            m_LvBtn.GetComponent<BoxCollider>().enabled = false;

            m_BtnTitle.text = TextLocalization.Language.text("cohtap103");
            m_BtnText.text = TextLocalization.Language.text("cannotAfford");
        }
        
        // Re-arms the click guard set by OnLvUpClick.
        m_isBtn = false;
    }

    void OnLvUpClick(GameObject i_go)
    {
        // Clicks are ignored until SetItem runs again, and the collider is disabled as well.
        if (m_isBtn) return;
        MasterAudio.PlaySoundAndForget("LevelUp");
        m_isBtn = true;
        m_LvBtn.GetComponent<BoxCollider>().enabled = false;

        // Lv and spendcoin start from live game state rather than from the values SetItem used for
        // the preview; spendCoinAll starts with the current level's cost.
        int Lv = (int)PxTapGameControl.instance.m_CharacterLV;
        double spendcoin = HeroForm.instance.GetSpendCoin();
        double spendCoinAll = spendcoin;
        if (HeroForm.instance.m_LvUpxN == 1)
        {
            Lv = Lv + 1;

            if (spendcoin < 1000)
            {
                spendcoin = Math.Floor(Lv * 0.8f + spendcoin);

            }
            else
            {
                spendcoin = Math.Floor(spendcoin * 1.074f);
            }

            // HeroForm's stored cost is advanced each step, and the 10/100 and max loops read it
            // back for their next step, so afterwards it holds the lookahead cost that is not paid
            // here.
            HeroForm.instance.m_SpendCoin = spendcoin;
            spendCoinAll = spendCoinAll + spendcoin;
        }
        else if (HeroForm.instance.m_LvUpxN == 10 || HeroForm.instance.m_LvUpxN == 100)
        {
            for (int i = 0; i < HeroForm.instance.m_LvUpxN; i++)
            {
                Lv = Lv + 1;

                if (spendcoin < 1000)
                {
                    spendcoin = Math.Floor(Lv * 0.8f + HeroForm.instance.m_SpendCoin);

                }
                else
                {
                    spendcoin = Math.Floor(HeroForm.instance.m_SpendCoin * 1.074f);
                }
                HeroForm.instance.m_SpendCoin = spendcoin;
                spendCoinAll = spendCoinAll + spendcoin;
            }
        }
        else
        {
            Lv = Lv + 1;

            if (spendcoin < 1000)
            {
                spendcoin = Math.Floor(Lv * 0.8f + spendcoin);

            }
            else
            {
                spendcoin = Math.Floor(spendcoin * 1.074f);
            }
            HeroForm.instance.m_SpendCoin = spendcoin;
            spendCoinAll = spendCoinAll + spendcoin;

            // Affordability is checked on the discounted running total, floored once.
            for (int i = 0; i < 10000; i++)
            {
                if (Math.Floor(spendCoinAll * (1f - ArtifactForm.instance.m_Upgrade_SD / 100f)) > PXSave.instance.coin)
                {
                    break;
                }
                else
                {
                    Lv = Lv + 1;

                    if (spendcoin < 1000)
                    {
                        spendcoin = Math.Floor(Lv * 0.8f + HeroForm.instance.m_SpendCoin);

                    }
                    else
                    {
                        spendcoin = Math.Floor(HeroForm.instance.m_SpendCoin * 1.074f);
                    }
                    HeroForm.instance.m_SpendCoin = spendcoin;
                    spendCoinAll = spendCoinAll + spendcoin;
                }
            }
        }

        PxTapGameControl.instance.m_CharacterLV = Lv;


        double petSkillAllAtk = (1f + PetForm.instance.GetPetSkillAllAtk() / 100f) * (1f + PetForm.instance.m_DDMGpasu / 100f);

        double emAllAtk = (1f + ArtifactForm.instance.GetAllAFDPS() / 100f) * (1f + ArtifactForm.instance.m_TouchDamage / 100f)
            * OtherSkillForm.GetSkillUtility(1);

        double allSkillAndEmAllAtk = (1f + ((int)EquipmentForm.GetAllDamage() + (int)SoulEquipmentForm.GetAllDamage()) / 100f)
            * (1f + ((int)EquipmentForm.GetTouchDamage() + (int)SoulEquipmentForm.GetTouchDamage()) / 100f);

        // Attack damage is recomputed at the new level with the same formula SetItem uses.
        HeroForm.instance.m_AttackDamage = (((double)Lv * Math.Pow(1.05f, (double)Lv)) * petSkillAllAtk * emAllAtk * allSkillAndEmAllAtk) + (PetForm.instance.GetAllDPS() * (PetForm.instance.GetPetSkillDMGPasu() / (float)100));

        // The lookahead cost is removed before the discount so the payment matches the levels
        // added to Lv; the discount is applied to the sum without flooring.
        double m_PayCoin = (spendCoinAll - spendcoin) * (1f - ArtifactForm.instance.m_Upgrade_SD / 100f);
        PXSave.pay(InGameCurrency.coin, m_PayCoin);
        PxTapGameControl.instance.UIUpdateNOW();

    }

    /// <summary>
    /// Public entry point that runs the same purchase as a button click, m_isBtn guard included.
    /// </summary>
    public void TeachLvUpClick()
    {
        OnLvUpClick(this.m_LvBtn); 
    }

    /// <summary>
    /// A click on the head sprite opens the equipment stock panel.
    /// </summary>
    void OnEquipmentKuOpen(GameObject go)
    {
        MasterAudio.PlaySoundAndForget("Click");
        m_EmStockUI.OpenUI();
    }
}
