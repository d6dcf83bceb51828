/*
 * Shows a revival panel for dead pets, driven by an ArrayList whose first entry is a localization
 * key for the name and whose later entries are pet indices. OpenUI fills one PetDeathList row per
 * pet, cloning the template row below itself. It prices a gem revival from the rows' times and
 * gates an ad revival behind a cooldown stored in PXSave.instance.PetAdsTime. Both paths end in
 * PetRebirth, which m_isRT guards. Hiding the panel runs OnDisable, which destroys the cloned rows
 * and, when nothing was revived, passes the longest time to PetTip.
 */
using UnityEngine;
using System.Collections;
using ZallaDexLogin;
using ZallaDexAds;
using System.Collections.Generic;

public class PetDeath : MonoBehaviour {
    public PetDeathList m_List;
    public UILabel m_BakemonoName;
    public GameObject m_AdsBtn;
    public GameObject m_Btn;
    public UILabel m_GemTxt;
    public UILabel m_ADSlistTime;

    public float m_rowHeight;
    public UISprite m_Arrow;

    private int m_GemValue;
    /// <summary>
    /// This is the same ArrayList object the caller passed to OpenUI, so the Clear in OnDisable
    /// empties the caller's list too.
    /// </summary>
    private ArrayList m_PetDeathList;
    private bool m_isRT;

    private int m_MaxRT;

    private int m_PetAdsCDT;

    void Awake()
    {
        UIEventListener.Get(m_Btn).onClick = OnBuyPetRt;
        UIEventListener.Get(m_AdsBtn).onClick = OnAdsPetRt;
    }

    /// <summary>
	/// 复活面板
	/// </summary>
    private PetDeathList[] m_Lists;
    /// <summary>
    /// Index 0 of m_Lists stays null and index 1 reuses the template m_List, so rows and pets share
    /// indices 1 to i_DeathCount-1.
    /// </summary>
    public void OpenUI(int i_DeathCount,ArrayList i_DeathList)
    {
        m_isRT = false;
        m_PetDeathList = i_DeathList;
        m_BakemonoName.text = TextLocalization.Language.text("cohtap104").Replace("[XX]", TextLocalization.Language.text(i_DeathList[0].ToString()));
        m_Lists = new PetDeathList[i_DeathCount];
        //获取广告冷却时间
        if (TextLocalization.Language.text("PetAdsCDTime") != "PetAdsCDTime")
        {
            // TryParse leaves m_PetAdsCDT at 0 when the text is not a number, which makes the ad
            // button available at once.
            int.TryParse(TextLocalization.Language.text("PetAdsCDTime"), out m_PetAdsCDT);
        }
        else
        {
            m_PetAdsCDT = 6;
        }
        int sum = 0;

        if (i_DeathCount > 2)
        {
            m_Arrow.SetActive(true);
        }
        else
        {
            m_Arrow.SetActive(false);
        }

        for(int nn = 1; nn < i_DeathCount; nn++)
        {
            if (nn == 1)
            {
                m_Lists[1] = m_List;
                m_Lists[1].SetList((int)i_DeathList[1]);
                // Each row adds (index+1)*900 to sum, the same figure PetDeathList.SetList formats
                // as hours and minutes, and m_MaxRT keeps the largest of these.
                sum += (((int)i_DeathList[1]+1) * 900);
                m_MaxRT = (((int)i_DeathList[1] + 1) * 900);
            }
            else
            {
                m_Lists[nn] = Instantiate(m_List);
                m_Lists[nn].transform.parent = m_List.transform.parent;
                m_Lists[nn].transform.localScale = m_List.transform.localScale;
                m_Lists[nn].transform.localPosition = m_List.transform.localPosition + (Vector3.up * m_rowHeight * (-nn + 1));
                m_Lists[nn].SetList((int)i_DeathList[nn]);
                sum += (((int)i_DeathList[nn] + 1) * 900);
                m_MaxRT = m_MaxRT < (((int)i_DeathList[nn] + 1) * 900) ? (((int)i_DeathList[nn] + 1) * 900) : m_MaxRT;
            }
        }
        // The gem price grows with the log of the total. One pet at index 3 gives sum 3600, log10
        // about 3.56, so 35 gems. Pets at 0 and 1 give 2700, so 34 gems.
        m_GemValue = (int)(10 * Mathf.Log10(sum));
        m_GemTxt.text = m_GemValue.ToString();

        // The time elapsed since the last ad stamp decides whether the ad button starts greyed and
        // unclickable or live.
        if ((GameServer.ServerTime.Subtract(PXSave.instance.PetAdsTime)).TotalHours < m_PetAdsCDT)
        {
            NguiUtil.SetColor(m_AdsBtn.GetComponent<UISprite>(), Color.gray);
            m_AdsBtn.GetComponent<BoxCollider>().enabled = false;
            m_ADSlistTime.text = TextLocalization.Language.text("waitAction") + ": 00:00:00";
        }
        else
        {
            NguiUtil.SetColor(m_AdsBtn.GetComponent<UISprite>(), Color.white);
            m_AdsBtn.GetComponent<BoxCollider>().enabled = true;
            m_ADSlistTime.text = TextLocalization.Language.text("cohtap107a");
        }

        gameObject.SetActive(true);

        if (i_DeathCount > 2)
        {
            StartCoroutine(Arrowkirakira());
        }

        //启动广告时间倒计时

        if ((GameServer.ServerTime.Subtract(PXSave.instance.PetAdsTime)).TotalHours < m_PetAdsCDT)
        {
            StartCoroutine(AdsTimeQ());
        }
    }

    //广告倒计时
    IEnumerator AdsTimeQ()
    {
        // Ticks every fixed update, showing the cooldown minus the elapsed time as a TimeSpan
        // until the elapsed hours reach m_PetAdsCDT, then re-enables the ad button the same way
        // OpenUI does.
        System.TimeSpan _AllTime = new System.TimeSpan(m_PetAdsCDT, 0, 0);
        while ((GameServer.ServerTime.Subtract(PXSave.instance.PetAdsTime)).TotalHours < m_PetAdsCDT)
        {
            m_ADSlistTime.text = TextLocalization.Language.text("waitAction") + ": " + (_AllTime - (GameServer.ServerTime.Subtract(PXSave.instance.PetAdsTime)));
            yield return new WaitForFixedUpdate();
        }
        if ((GameServer.ServerTime.Subtract(PXSave.instance.PetAdsTime)).TotalHours >= m_PetAdsCDT)
        {
            NguiUtil.SetColor(m_AdsBtn.GetComponent<UISprite>(), Color.white);
            m_AdsBtn.GetComponent<BoxCollider>().enabled = true;
            m_ADSlistTime.text = TextLocalization.Language.text("cohtap107a");
        }
    }

    IEnumerator Arrowkirakira()
    {
        while (true)
        {
            // Flips the arrow's visibility every 0.7 seconds; the loop never exits on its own and
            // ends only when Unity stops the coroutine, as when the panel is deactivated.
            bool _active = m_Arrow.gameObject.activeSelf ? false : true;
            m_Arrow.SetActive(_active);
            yield return new WaitForSeconds(0.7f);
        }
    }
    /// <summary>
	/// 复活宠物
	/// </summary>
    public void PetRebirth()
    {
        // m_isRT is reset only in OpenUI, so revival happens at most once per opening, whichever
        // of the buy, ad or close paths run.
        if (m_isRT || (m_Lists == null || m_Lists.Length < 1))
        {
            return;
        }
        for (int nn = 1; nn < m_Lists.Length; nn++)
        {
            PxTapGameControl.instance.m_Pet[(int)m_PetDeathList[nn]].OpenPet(4);
        }
        m_isRT = true;
    }

    /// <summary>
	/// Unity广告结束 结Flg
	/// </summary>
    public void UniryAdsOver()
    {
        PXSave.instance.PetAdsTime = GameServer.ServerTime;
        PetRebirth();
        gameObject.SetActive(false);
    }

    void OnBuyPetRt(GameObject go)
    {
        if (PXSave.canAfford(new ItemCost(InGameCurrency.gem, m_GemValue)))
        {
            PetRebirth();
            PXSave.pay(InGameCurrency.gem, m_GemValue);
            GameServer.statsQuery(new StatsQuery(StatsAction.spend, "gem", m_GemValue), PxTapGameControl.instance.UpdateUI);
            gameObject.SetActive(false);
        }
        else
        {
            TextEffect.Notice(TextLocalization.Language.text("cannotAffordGem"));
        }
    }

    void OnAdsPetRt(GameObject go)
    {
        if (!m_isRT)
        {
            AdsController.instance.ShowPetReUnityAd();
        }
        // The cooldown stamp is written on every click, whether or not an ad is shown.
        PXSave.instance.PetAdsTime = GameServer.ServerTime;
    }

    void OnDisable()
    {
        m_PetDeathList.Clear();
        if (m_Lists != null && m_Lists.Length > 1)
        {
            for (int nn = 1; nn < m_Lists.Length; nn++)
            {
                 // Index 1 is the template row and must survive for the next OpenUI, so only
                 // clones from index 2 up are destroyed.
                 if (nn == 1) continue;
                 m_Lists[nn].Hide();
            }
        }
        if (!m_isRT)
        {
            // This is skipped after a revival, so PetTip only receives the longest time of pets
            // left dead.
            PxTapGameControl.instance.PetTip(m_MaxRT);
        }
    }
}
