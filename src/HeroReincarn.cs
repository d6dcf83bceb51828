/*
 * Shows the reincarnation panel, works out the crystal reward and reports it to the game server.
 * OpenUI builds the reward m_AF from summed GetLv values for indices 0 to 32, the current stage,
 * the artifact bonus, pet states and the Peeling toggle, then shows the panel. Confirming sends an
 * earn query for that amount. On success the callback uses up one Peeling use, plays an effect and
 * starts reincarnation through PxTapGameControl; on error it turns battle reporting back on and
 * shows a notice. m_isRank picks which cancel button appears and is passed on.
 */
using UnityEngine;

public class HeroReincarn : MonoBehaviour
{
    public UISprite[] m_HeroIcon;

    public UILabel m_HeroAF;
    public UILabel m_ClearanceAF;
    public UILabel m_PetAF;
    public UILabel m_PeelingCount;
    public UILabel m_PeelingAF;
    public UILabel m_AllAF;

    public UIToggle m_IsToggle;

    public GameObject m_Confirm;
    public GameObject m_Cancel;
    public GameObject m_CanelRank;

    double m_AF;
    int m_isRank;

    void Start()
    {
        UIEventListener.Get(m_Confirm).onClick = OnConfirmClick;
        UIEventListener.Get(m_Cancel).onClick = OnCancelClick;
        UIEventListener.Get(m_CanelRank).onClick = OnCancelRankClick;
    }

    void OnCancelRankClick(GameObject go)
    {
        this.gameObject.SetActive(false);
        // Leaving a rank-triggered panel also clears the game control's rank flag.
        PxTapGameControl.instance.m_isRank = 0;
    }

    void OnCancelClick(GameObject i_go)
    {
        this.gameObject.SetActive(false);
    }

    void OnConfirmClick(GameObject i_go)
    {
        Loading.WaitShow();
        // Battle reporting is paused while the request is pending, and the callback turns it back
        // on only on error.
        PxTapGameControl.instance.m_isBeforeReportBattle = false;
        ZallaDexLogin.GameServer.statsQuery(new ZallaDexLogin.StatsQuery(ZallaDexLogin.StatsAction.earn, "TransCrystal", m_AF),
            OnServerCallBack);
    }

    void OnServerCallBack(string err, string message)
    {
        Loading.Hide();

        if (err == null)
        {
            this.gameObject.SetActive(false);

            // A Peeling use is consumed only on success, and only if the toggle is on at that
            // moment.
            if ((int)PXSave.instance.Peeling > 0 && m_IsToggle.value)
            {
                PXSave.instance.Peeling = (int)PXSave.instance.Peeling - 1;
            }

            // Effect parts are m_AF truncated and capped at 10, and there is no effect when the
            // reward is zero.
            int PartsCount = (m_AF < 10) ? (int)m_AF : 10;

            if (m_AF > 0)
                SprayCGValue.instance.SetTC(PartsCount, m_AF, PxTapGameControl.instance.m_NowCharacter.gameObject);

            if (PxTapGameControl.instance.m_isRank == 1)
            {
                PxTapGameControl.instance.m_Clontrol.m_RankBtn.SetActive(false);
            }
            PxTapGameControl.instance.HeroReincarnGO(m_isRank == 1);
        }
        else
        {
            PxTapGameControl.instance.m_isBeforeReportBattle = true;
            TextEffect.Notice(TextLocalization.Language.text("confirmResumeGame"));
        }
    }

    public void CheckIsPeel()
    {
        // Reopens with the last rank mode only while Peeling uses remain.
        if ((int)PXSave.instance.Peeling <= 0) 
            return;
        OpenUI(m_isRank);

    }

    public void OpenUI(int i_isrank)
    {
        for (int i = 0; i < m_HeroIcon.Length; i++)
        {
            m_HeroIcon[i].SetActive(false);
        }

        m_HeroIcon[PxTapGameControl.instance.m_Character].SetActive(true);
        m_isRank = i_isrank;
        if (i_isrank == 0)
        {
            m_CanelRank.SetActive(false);
            m_Cancel.SetActive(true);
        }
        else
        {
            m_CanelRank.SetActive(true);
            m_Cancel.SetActive(false);

        }
        int levelCount = 0;
        for (int i = 0; i < 33; i++)
        {
            levelCount = levelCount + PetForm.instance.GetLv(i);
        }
        // levelCount / 1000 is integer division: 2500 total levels give 2, and with m_Holy_AD 50
        // that becomes 3.
        double HeroAF = levelCount / 1000 * ((100f + ArtifactForm.instance.m_Holy_AD) / 100f);
        // The stage reward starts past stage 75: NowLevel 104 gives stage 105, (105 − 75) / 15 =
        // 2, and 2^1.7 ≈ 3.25 rounds to 3 with no artifact bonus.
        double ClearanceAF = ((int)PXSave.instance.NowLevel + 1) > 75 ? Mathf.Round(Mathf.Pow((float)Mathf.FloorToInt((float)((((int)PXSave.instance.NowLevel + 1) - 75) / 15)), 1.7f) * ((100f + ArtifactForm.instance.m_Holy_AD) / 100f)) : 0f;

        m_HeroAF.text = HeroAF.ToString();

        m_ClearanceAF.text = ClearanceAF.ToString();

        bool isAwakening = true;

        for (int i = 0; i < 33; i++)
        {
            // Any index in state 3 cancels the pet bonus.
            if (PetForm.instance.GetPetState(i) == 3)
            {
                isAwakening = false;
                break;
            }
        }

        double PetAF = isAwakening ? HeroAF + ClearanceAF : 0d;

        m_PetAF.text = "+ " + PetAF;

        double PeelingAF = 0;

        m_PeelingCount.text = TextLocalization.Language.text("cohtap028") + "( " + PXSave.instance.Peeling + " )";

        // With Peeling available and the toggle on, the reward doubles; together with the pet
        // bonus the total reaches four times HeroAF + ClearanceAF.
        if ((int)PXSave.instance.Peeling > 0 && m_IsToggle.value)
        {
            PeelingAF = HeroAF + ClearanceAF + PetAF;
        }
        else
        {
            PeelingAF = 0;
        }

        m_PeelingAF.text = PeelingAF.ToString();

        m_AllAF.text = (HeroAF + ClearanceAF + PetAF + PeelingAF).ToString();

        // m_AF is fixed here and is the amount OnConfirmClick sends.
        m_AF = HeroAF + ClearanceAF + PetAF + PeelingAF;

        this.gameObject.SetActive(true);
    }
}
