/*
 * Fills a statistics panel each time it is enabled, and builds a share message when asked.
 * OnEnable reads live combat values from the player control, pet, artifact, equipment and soul
 * equipment singletons, stored counters from the save singleton, and time and check-in data from
 * the login server, then writes them into the labels set in the inspector. OnShareClick builds a
 * short summary and passes it to the server's share call.
 */
using System;
using UnityEngine;
using XmlDatabase;

public class AllStatistics : MonoBehaviour
{
    public UILabel m_NowPetLvTotal;
    public UILabel m_NowCrit;
    public UILabel m_NowCritDamage;
    public UILabel m_NowDPSRatio;

    public UILabel m_ReincarnLastTime;
    public UILabel m_KillBakemonoCount;
    public UILabel m_KillBossCount;
    public UILabel m_KillMonetBakemonoCount;
    public UILabel m_TouchCount;
    public UILabel m_CritCount;
    public UILabel m_SkillCount;
    public UILabel m_MaxLevel;
    public UILabel m_MaxCoin;
    public UILabel m_TcCount;
    public UILabel m_AtviceCount;
    public UILabel m_MaxPetDps;
    public UILabel m_MaxPetLevel;
    public UILabel m_ReincarnCount;
    public UILabel m_GameTimeTotal;
    public UILabel m_SkillCountTitle;
    /// <summary>
    /// Runs on every activation, so the labels show the values current when the panel opens; each
    /// singleton it reads must already exist or this throws.
    /// </summary>
    void OnEnable()
    {
        m_NowPetLvTotal.text = PetForm.instance.GetAllLv().ToString();

        // Base crit and pet skill crit are fractions scaled by 100, while the other three are
        // added as percentages: 0.02 and 0.01 give 3, plus 5, 2 and 0 gives "10%".
        m_NowCrit.text =
            ((PxTapGameControl.instance.m_Crit + PetForm.instance.GetPetSkillCrit()) * 100f + ArtifactForm.instance.m_Crit +
             EquipmentForm.GetCrity() + SoulEquipmentForm.GetCrity()) + "%";

        // Base crit damage is multiplied by one plus the summed percentage bonuses, so base 10
        // with bonuses totalling 50 gives 15.
        m_NowCritDamage.text = (PxTapGameControl.instance.m_CritDamage * (1f +
                                                                                    (ArtifactForm.instance.m_CritDamage +
                                                                                     PetForm.instance
                                                                                         .GetPetSkillCritDamage() +
                                                                                     EquipmentForm.GetCrityDamage() +
                                                                                     SoulEquipmentForm
                                                                                         .GetCrityDamage()) / 100f)).ToString(string.Empty);

        // Each bonus is truncated to int before summing, and the sum is integer-divided by 100, so
        // 250 shows "2" and anything under 100 shows "0".
        m_NowDPSRatio.text = ((ArtifactForm.instance.GetAllAFDPS() + (int)EquipmentForm.GetAllDamage() + (int)SoulEquipmentForm.GetAllDamage()) /
                              100).ToString();

        
        // Year 1 is the DateTime default, so it yields a zero span instead of a subtraction from
        // server time.
        TimeSpan _ReincarnLastTime = PXSave.instance.LastTransTime.Year == 1 ? new TimeSpan() : ZallaDexLogin.GameServer.ServerTime.Subtract(PXSave.instance.LastTransTime);
        // Stored years below 2017, including that default, show the "NotRe" text instead of a
        // duration.
        if (PXSave.instance.LastTransTime.Year >= 2017)
        {
            // Shows days, hours and minutes after a full day, hours and minutes after a full hour,
            // and otherwise minutes only; 1 day 3 h 20 min gives "1" day "3" hour "20" minute.
            if (_ReincarnLastTime.Days > 0)
            {
                m_ReincarnLastTime.text = _ReincarnLastTime.Days + TextLocalization.Language.text("day") +
                                          _ReincarnLastTime.Hours + TextLocalization.Language.text("hour") +
                                          _ReincarnLastTime.Minutes +
                                          TextLocalization.Language.text("minute");
            }
            else if (_ReincarnLastTime.Hours > 0 || _ReincarnLastTime.Days > 0)
            {
                m_ReincarnLastTime.text = _ReincarnLastTime.Hours + TextLocalization.Language.text("hour") +
                                          _ReincarnLastTime.Minutes +
                                          TextLocalization.Language.text("minute");
            }
            else
            {
                m_ReincarnLastTime.text = _ReincarnLastTime.Minutes + TextLocalization.Language.text("minute");
            }
        }
        else m_ReincarnLastTime.text = TextLocalization.Language.text("NotRe");

        m_KillBakemonoCount.text = ACValue.instance.SetString(PXSave.instance.KillBakemonoCount);
        m_KillBossCount.text = ACValue.instance.SetString(PXSave.instance.KillBossCount);
        m_KillMonetBakemonoCount.text = ACValue.instance.SetString(PXSave.instance.KillMoneyBakemonoCount);
        m_TouchCount.text = ACValue.instance.SetString(PXSave.instance.TouchCount);
        m_CritCount.text = ACValue.instance.SetString(PXSave.instance.CritCount);
        m_SkillCount.text = PXSave.instance.SkillCount.ToString();
        // The "[skill]" placeholder becomes the localized text keyed by "cohtap002" plus the
        // current m_Character value.
        m_SkillCountTitle.text = TextLocalization.Language.text("cohtap305").Replace("[skill]", TextLocalization.Language.text("cohtap002" + PxTapGameControl.instance.m_Character));
        m_MaxLevel.text = PXSave.instance.MaxLevel.ToString();
        m_MaxCoin.text = ACValue.instance.SetString(PXSave.instance.MaxCoin);
        m_TcCount.text = ACValue.instance.SetString(PXSave.instance.TcCount);
        m_AtviceCount.text = ArtifactForm.instance.GetAFHaveCount().ToString();
        m_MaxPetDps.text = ACValue.instance.SetString(PXSave.instance.MaxPetDps);
        m_MaxPetLevel.text = PXSave.instance.MaxPetLv.ToString();
        m_ReincarnCount.text = PXSave.instance.ReincarnCount.ToString();
        m_GameTimeTotal.text = ZallaDexLogin.GameServer.playerInfo.checkinTotal.ToString() + TextLocalization.Language.text("day");
    }
    /// <summary>
    /// Builds "level:L,pets:P,touch:T" with localized labels, the level truncated to int, and sends
    /// it as the description with a localized title and caption.
    /// </summary>
    public void OnShareClick()
    {
        System.Text.StringBuilder _StringBuilder = new System.Text.StringBuilder();
        _StringBuilder.Append(TextLocalization.Language.text("playerLvl") + ":");
        _StringBuilder.Append((int)PxTapGameControl.instance.m_CharacterLV);
        _StringBuilder.Append(",");
        _StringBuilder.Append(TextLocalization.Language.text("petcount") + ":");
        _StringBuilder.Append(PxTapGameControl.instance.m_PetCount);
        _StringBuilder.Append(",");
        _StringBuilder.Append(TextLocalization.Language.text("touchattack") + ":");
        _StringBuilder.Append(ACValue.instance.SetString(HeroForm.instance.GetAllTouchDamage()));
        ZallaDexLogin.GameServer.shareToFB(
            "http://www.gamestudio.example/Qrcode/p3biTap.php",
            TextLocalization.Language.text("shareTitle"),
            TextLocalization.Language.text("shareCaption"),
            _StringBuilder.ToString(),
            "http://www.gamestudio.example/p3btap128x128.jpg");
    }
}
