/*
 * Runs the equipment hub panel. Start initialises the shop and wires every button. Each time the
 * panel is enabled, the dropdown list is collapsed without animation and the summary labels are
 * refilled from EquipmentForm. The shop, state, stock and soul buttons open their sub-panel and
 * then toggle the list through ListOpenUI. The point buttons open the level-up panel and collapse
 * the list only if it is open. m_MoveState moves Close → Move → Open and back, and ListOpenUI does
 * nothing while it is Move.
 */
using UnityEngine;
using System.Collections;

public class EquipmentField : MonoBehaviour {
    public GameObject m_EmListBtn;
    public GameObject m_EmShopBtn;
    public GameObject m_EmStateBtn;
    public GameObject m_EmStockBtn;
    public GameObject m_EmSoulBtn;
    public GameObject m_EmListUI;
    public GameObject m_EmShopUI;
    public HeroEquipmentStock m_EmStockUI;
    public HeroEquipmentState m_EmStateUI;
    public HeroSoulEquipmentStock m_SolEmStockUI;
    public UILabel m_AllEMLevel;//裝備總等級
    public UILabel m_nextLevel;
    public UILabel m_nextAby;
    public UILabel m_AFFreeUpValue;
    public UILabel m_AllAFFreeUpValue;
    public UILabel m_SkillFreeUpValue;
    public UILabel m_AllSkillFreeUpValue;
    public UILabel m_EMFreeUpValue;    
    public GameObject m_SetAFPointsBtn;
    public GameObject m_SetSkillPointsBtn;
    public GameObject m_SetEMPointsBtn;
    public UISprite m_Array;
    public UISprite m_ShopMask;
    public UISprite m_EmkuMask;
    public UISprite m_SolEmKuMask;


    enum UIMove
    {
        Open,
        Move,
        Close
    }
    /// <summary>
    /// Move marks an animation in progress. A list toggle requested then is dropped.
    /// </summary>
    private UIMove m_MoveState = UIMove.Close;
    public EquipmentLevelUP m_EMlevelUpUI;

    void Start()
    {
        // The shop is initialised before its CheckisBuy result is used for the shop mask in
        // ListOpenUI.
        m_EmShopUI.GetComponent<EquipmentShop>().Init();
        UIEventListener.Get(m_EmListBtn).onClick = OnListOpen;
        UIEventListener.Get(m_EmShopBtn).onClick = OnOpenShop;
        UIEventListener.Get(m_EmStateBtn).onClick = OnOpenState;        
        UIEventListener.Get(m_EmStockBtn).onClick = OnOpenStock;
        UIEventListener.Get(m_EmSoulBtn).onClick = OnOpenSoul;

        UIEventListener.Get(m_SetAFPointsBtn).onClick = OnSetAFClick;
        UIEventListener.Get(m_SetEMPointsBtn).onClick = OnSetEMClick;
        UIEventListener.Get(m_SetSkillPointsBtn).onClick = OnSetSkillClick;
    }

    void OnEnable()
    {
        // The list is hidden and the state forced to Close without animation, so the next toggle
        // always expands it.
        m_EmListUI.SetActive(false);
        m_MoveState = UIMove.Close;
        m_Array.flip = UIBasicSprite.Flip.Nothing;
        SetValue();
    }

    public void SetValue()
    {
        m_AllEMLevel.text = TextLocalization.Language.text("EMtxt018") + " : " + EquipmentForm.GetAllLv();
        // At m_Ptv 80 or more both labels show the "EMtxt029" text. Otherwise the next threshold
        // is m_Ptv*50+50, so m_Ptv 10 shows 550.
        m_nextLevel.text = EquipmentForm.instance.m_Ptv >= 80 ? TextLocalization.Language.text("EMtxt029") : TextLocalization.Language.text("EMtxt025") + " : " + (EquipmentForm.instance.m_Ptv * 50 + 50) ;
        m_nextAby.text = EquipmentForm.instance.m_Ptv >= 80 ? TextLocalization.Language.text("EMtxt029") : TextLocalization.Language.text("EMtxt026") + ":" + EquipmentForm.SetEMLevelAby(EquipmentForm.instance.m_Ptv);
        m_AFFreeUpValue.text = TextLocalization.Language.text("EMtxt027") + ":" +  EquipmentForm.GetRemainAFPoints();
        m_AllAFFreeUpValue.text = TextLocalization.Language.text("EMtxt028") + ":" +EquipmentForm.instance.m_AllAFPoints;
        m_SkillFreeUpValue.text = TextLocalization.Language.text("EMtxt027") + ":" +EquipmentForm.GetRemainSkillPoints();
        m_AllSkillFreeUpValue.text = TextLocalization.Language.text("EMtxt028")+":"+ EquipmentForm.instance.m_AllSkillPoints;
        m_EMFreeUpValue.text = TextLocalization.Language.text("EMtxt027") + ":" +EquipmentForm.GetRemainEMPoints();
    }

    /// <summary>
    /// Same path as the list button, click sound included.
    /// </summary>
    public void TeachListOpen()
    {
        OnListOpen(m_EmListBtn);
    }
    /// <summary>
    /// Opens the stock panel without the Move check. A toggle requested during an animation is
    /// still dropped by ListOpenUI.
    /// </summary>
    public void TeachOpenStock()
    {
        DarkTonic.MasterAudio.MasterAudio.PlaySoundAndForget("Click");
        m_EmStockUI.OpenUI();
        StartCoroutine(ListOpenUI());
    }

    /// <summary>
    /// There is no Move check here. ListOpenUI itself ignores the call while an animation runs.
    /// </summary>
    void OnListOpen(GameObject i_go)
    {
        DarkTonic.MasterAudio.MasterAudio.PlaySoundAndForget("Click");
        StartCoroutine(ListOpenUI());
    }
    void OnOpenShop(GameObject i_go)
    {
        if (m_MoveState == UIMove.Move) return;
        DarkTonic.MasterAudio.MasterAudio.PlaySoundAndForget("Click");
        // The shop is shown even when it is already active, and the list then toggles, collapsing
        // it if it was open.
        m_EmShopUI.SetActive(true);
        StartCoroutine(ListOpenUI());
    }
    void OnOpenState(GameObject i_go)
    {
        if (m_MoveState == UIMove.Move) return;
        DarkTonic.MasterAudio.MasterAudio.PlaySoundAndForget("Click");
        m_EmStateUI.OpenUI();
        StartCoroutine(ListOpenUI());
    }
    void OnOpenStock(GameObject i_go)
    {
        if (m_MoveState == UIMove.Move) return;
        DarkTonic.MasterAudio.MasterAudio.PlaySoundAndForget("Click");
        m_EmStockUI.OpenUI();
        StartCoroutine(ListOpenUI());
    }
    void OnOpenSoul(GameObject go)
    {
        if (m_MoveState == UIMove.Move) return;
        DarkTonic.MasterAudio.MasterAudio.PlaySoundAndForget("Click");
        m_SolEmStockUI.OpenUI();
        StartCoroutine(ListOpenUI());
    }

    void OnSetSkillClick(GameObject go)
    {
        DarkTonic.MasterAudio.MasterAudio.PlaySoundAndForget("Click");
        m_EMlevelUpUI.OpenUI((int)EquipmentLevelUP.EmType.Skill);
        // The list is collapsed after the level-up panel opens and is never expanded from here.
        if (m_MoveState == UIMove.Open)
        {
            StartCoroutine(ListOpenUI());
        }
    }

    void OnSetEMClick(GameObject go)
    {
        DarkTonic.MasterAudio.MasterAudio.PlaySoundAndForget("Click");
        m_EMlevelUpUI.OpenUI((int)EquipmentLevelUP.EmType.EM);
        if (m_MoveState == UIMove.Open)
        {
            StartCoroutine(ListOpenUI());
        }
    }

    void OnSetAFClick(GameObject go)
    {
        DarkTonic.MasterAudio.MasterAudio.PlaySoundAndForget("Click");
        m_EMlevelUpUI.OpenUI((int)EquipmentLevelUP.EmType.AF);
        if (m_MoveState == UIMove.Open)
        {
            StartCoroutine(ListOpenUI());
        }
    }

    public void OpenUI()
    {
        this.gameObject.SetActive(true);
    }

    public void CloseUI()
    {
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// Toggles the list. Opening first sets the three new-content masks, from CheckisBuy, new
    /// equipment items and new soul items. The scale then grows at nine times frame time per step,
    /// until _t passes 1.
    /// </summary>
    IEnumerator ListOpenUI()
    {
        if (m_MoveState == UIMove.Close)
        {
            m_MoveState = UIMove.Move;
            m_ShopMask.SetActive(m_EmShopUI.GetComponent<EquipmentShop>().CheckisBuy());
            m_EmkuMask.SetActive((EquipmentForm.instance.m_NewEMItem.Count > 0));
            m_SolEmKuMask.SetActive((SoulEquipmentForm.instance.m_NewSolEmItem.Count > 0));
            m_EmListUI.SetActive(true);
            for(float _t=0;_t<=1f;_t+=Time.deltaTime*9)
            {
                // The arrow's y scale, 1-2*xy, runs from 1 through 0 at xy 0.5 to -1, flipping the
                // arrow. The values after each loop are set explicitly because _t rarely lands
                // exactly on the end value.
                float xy =Mathf.Min(1f,_t);
                m_EmListUI.transform.localScale = new Vector3(1, xy, 1);
                m_Array.transform.localScale = new Vector3(1, 1-(xy*2), 1);
                yield return new WaitForFixedUpdate();
            }

            m_Array.transform.localScale = new Vector3(1, -1, 1);
            m_MoveState = UIMove.Open;
        }
        else if (m_MoveState == UIMove.Open)
        {
            m_MoveState = UIMove.Move;
            for (float _t = 1f; _t >= 0f; _t-=Time.deltaTime*9)
            {
                float xy = Mathf.Max(0f, _t);
                m_EmListUI.transform.localScale = new Vector3(1, xy, 1);
                m_Array.transform.localScale = new Vector3(1, 1-(xy*2), 1);
                yield return new WaitForFixedUpdate();
            }
            m_Array.transform.localScale = new Vector3(1, 1,1 );
            // The list is deactivated and the state returned to Close only after the collapse
            // finishes.
            m_EmListUI.SetActive(false);
            m_MoveState = UIMove.Close;
        }
    }
}
