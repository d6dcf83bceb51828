/*
 * Runs the hero equipment screen. It shows the chosen hero model, six slot buttons and a scrolling
 * list of owned items for the selected slot, and plays preview effects around the hero. OpenUI
 * fills the labels, slot buttons and list, then spawns one pooled preview effect for each equipped
 * slot. Clicking a slot button switches m_nowPage and refills the list. Clicking an item writes
 * its fields into the static HeroForm slot arrays, swaps the preview and in-game effects, and
 * refreshes the screen. The page index 0 to 5 is shared by m_EqForm, m_EqBtnIcon, m_EqNewItemMask,
 * the HeroForm slot arrays and EquipmentForm's page argument, so all of them must keep the same
 * slot order.
 */
using System;
using System.Text;
using DarkTonic.MasterAudio;
using UnityEngine;

public class HeroEquipmentStock : MonoBehaviour
{
    /// <summary>
    /// Selected slot page. Its integer value 0 to 5 is used directly as an array index and as the
    /// page argument to EquipmentForm, so the member order must match the slot order everywhere.
    /// </summary>
    public enum NowEmPage
    {
        Em1xx,
        Em2xx,
        Em3xx,
        Em4xx,
        Em5xx,
        Em6xx
    }

    public UILabel m_PlayerName;

    public UILabel m_Lv;

    public UILabel m_AllAby;

    public GameObject m_FBShare;

    public GameObject m_ShopUI;

    public GameObject m_ShopBtn;

    public UIScrollView m_ScrollView;

    /// <summary>
    /// Slot buttons. OnEqClick matches a clicked button by name against entries 0 to 4, so button
    /// names must be distinct, and index i selects page i.
    /// </summary>
    public GameObject[] m_EqBtn;

    /// <summary>
    /// Per-slot markers that SetEMBtn switches on when any item of that slot is still in
    /// EquipmentForm's new-item list.
    /// </summary>
    public GameObject[] m_EqNewItemMask;

    public UISprite[] m_EqForm;

    public UISprite[] m_EqBtnIcon;

    /// <summary>
    /// Reusable list rows. SetEMItem fills the first GetEMQuantity rows of the current page, so
    /// there must be at least that many rows.
    /// </summary>
    public EquipmentItem[] m_EqItem;

    /// <summary>
    /// Hero model whose position anchors the preview effects. OpenUI overwrites it with the active
    /// entry of m_AllHeros.
    /// </summary>
    public GameObject m_EffectHero;

    public GameObject[] m_AllHeros;

    /// <summary>
    /// Pooled preview effects shown on this screen, one per slot. Slot four uses the GFX type with
    /// Setup instead of SetOpen and SetClose.
    /// </summary>
    private GFXS m_ef1xx;

    private GFXS m_ef2xx;

    private GFXS m_ef3xx;

    private GFX m_ef4xx;

    private GFXS m_ef5xx;

    private GFXS m_ef6xx;

    /// <summary>
    /// Companion effect, used only for character 0 in slot four. The slot-four preview is placed at
    /// the x position of this effect's first child.
    /// </summary>
    private GFX m_ef4xxS;

    /// <summary>
    /// Flips between 0 and 1 each time the character-0 slot-four preview is placed. A value of 0
    /// takes the GKLatkmahon effect, and any other value takes GKRatkmahon.
    /// </summary>
    private int m_efcount;

    private NowEmPage m_nowPage;

    /// <summary>
    /// Registers click handlers for the slot buttons, rows, share button and shop button. Rows also
    /// forward press, drag and scroll to the scroll view, so dragging over a row still scrolls the
    /// list.
    /// </summary>
    private void Start()
    {
        for (int i = 0; i < m_EqBtn.Length; i++)
        {
            UIEventListener.Get(m_EqBtn[i]).onClick = OnEqClick;
        }
        for (int j = 0; j < m_EqItem.Length; j++)
        {
            UIEventListener.Get(m_EqItem[j].gameObject).onClick = OnEmClick;
        }
        for (int k = 0; k < m_EqItem.Length; k++)
        {
            UIEventListener.Get(m_EqItem[k].gameObject).onDrag = OnEmDrag;
        }
        for (int l = 0; l < m_EqItem.Length; l++)
        {
            UIEventListener.Get(m_EqItem[l].gameObject).onScroll = OnEmScroll;
        }
        for (int m = 0; m < m_EqItem.Length; m++)
        {
            UIEventListener.Get(m_EqItem[m].gameObject).onPress = OnEmPress;
        }
        UIEventListener.Get(m_FBShare).onClick = OnFBShare;
        UIEventListener.Get(m_ShopBtn).onClick = OnShopOpen;
    }

    /// <summary>
    /// Hiding this panel runs OnDisable, which closes the SetOpen preview effects before the shop
    /// panel is shown.
    /// </summary>
    private void OnShopOpen(GameObject go)
    {
        MasterAudio.PlaySoundAndForget("Click");
        base.gameObject.SetActive(value: false);
        m_ShopUI.SetActive(value: true);
    }

    /// <summary>
    /// Must be called to show the screen. m_Character must be a valid index into m_AllHeros, or the
    /// indexing below throws. A slot holding NoItem leaves its effect field as it was.
    /// </summary>
    public void OpenUI()
    {
        for (int i = 0; i < m_AllHeros.Length; i++)
        {
            m_AllHeros[i].SetActive(value: false);
        }
        // Only the current character's model stays active, and that model becomes the anchor for
        // every preview effect below.
        m_AllHeros[PxTapGameControl.instance.m_Character].SetActive(value: true);
        m_EffectHero = m_AllHeros[PxTapGameControl.instance.m_Character];
        m_PlayerName.text = PXSave.instance.playerName;
        m_Lv.text = PxTapGameControl.instance.m_CharacterLV.ToString();
        SetEMBtn();
        SetEMItem();
        base.gameObject.SetActive(value: true);
        if (HeroForm.m_EM1xx[0] != "NoItem")
        {
            // Preview effects are fetched from the pool under the slot's item key prefixed with
            // ShowEF/ef. For example, key 100 requests ShowEF/ef100.
            m_ef1xx = ObjectPool.instance.GetObj<GFXS>("ShowEF/ef" + HeroForm.m_EM1xx[0]);
        }
        if (m_ef1xx != null)
        {
            m_ef1xx.SetOpen(m_EffectHero.transform.position);
        }
        if (HeroForm.m_EM2xx[0] != "NoItem")
        {
            m_ef2xx = ObjectPool.instance.GetObj<GFXS>("ShowEF/ef" + HeroForm.m_EM2xx[0]);
        }
        if (m_ef2xx != null)
        {
            m_ef2xx.SetOpen(m_EffectHero.transform.position);
        }
        if (HeroForm.m_EM3xx[0] != "NoItem")
        {
            m_ef3xx = ObjectPool.instance.GetObj<GFXS>("ShowEF/ef" + HeroForm.m_EM3xx[0]);
        }
        if (m_ef3xx != null)
        {
            m_ef3xx.SetOpen(m_EffectHero.transform.position);
        }
        // Picks the companion effect by m_efcount: 0 requests GKLatkmahon, and 1 requests
        // GKRatkmahon.
        m_ef4xxS = ((m_efcount != 0) ? ObjectPool.instance.GetObj<GFX>("GKRatkmahon") : ObjectPool.instance.GetObj<GFX>("GKLatkmahon"));
        if (HeroForm.m_EM4xx[0] != "NoItem")
        {
            m_ef4xx = ObjectPool.instance.GetObj<GFX>("ShowEF/ef" + HeroForm.m_EM4xx[0]);
        }
        if (m_ef4xx != null)
        {
            if (PxTapGameControl.instance.m_Character == 0)
            {
                m_ef4xxS.Setup(m_EffectHero.transform.position);
                Transform t = m_ef4xxS.transform.GetChild(0);
                // The two-argument Vector3 leaves z at 0. The x value comes from the companion's
                // first child, and the y value comes from the hero.
                m_ef4xx.Setup(new Vector3(t.transform.position.x, m_EffectHero.transform.position.y));
                // Flips 0 to 1 (Abs(-1)) or 1 to 0 (Abs(0)), so the next placement uses the other
                // companion effect.
                m_efcount = Mathf.Abs(m_efcount - 1);
            }
            else
            {
                m_ef4xx.Setup(m_EffectHero.transform.position);
            }
        }
        if (HeroForm.m_EM5xx[0] != "NoItem")
        {
            m_ef5xx = ObjectPool.instance.GetObj<GFXS>("ShowEF/ef" + HeroForm.m_EM5xx[0]);
        }
        if (m_ef5xx != null)
        {
            m_ef5xx.SetOpen(m_EffectHero.transform.position);
        }
        if (HeroForm.m_EM6xx[0] != "NoItem")
        {
            m_ef6xx = ObjectPool.instance.GetObj<GFXS>("ShowEF/ef" + HeroForm.m_EM6xx[0]);
        }
        if (m_ef6xx != null)
        {
            m_ef6xx.SetOpen(m_EffectHero.transform.position);
        }
    }

    /// <summary>
    /// Runs whenever the panel is deactivated, for example by OnShopOpen, and closes each SetOpen
    /// preview that has been fetched.
    /// </summary>
    private void OnDisable()
    {
        if (m_ef1xx != null)
        {
            m_ef1xx.SetClose();
        }
        if (m_ef2xx != null)
        {
            m_ef2xx.SetClose();
        }
        if (m_ef3xx != null)
        {
            m_ef3xx.SetClose();
        }
        if (m_ef5xx != null)
        {
            m_ef5xx.SetClose();
        }
        if (m_ef6xx != null)
        {
            m_ef6xx.SetClose();
        }
    }

    /// <summary>
    /// Forwards the press state so that a drag starting on a row drives the scroll view.
    /// </summary>
    private void OnEmPress(GameObject go, bool state)
    {
        m_ScrollView.Press(state);
    }

    private void OnEmDrag(GameObject go, Vector2 delta)
    {
        // Drags only when the scroll view exists and this component is active in NGUI's sense.
        // OnEmScroll applies the same check.
        if ((bool)m_ScrollView && NGUITools.GetActive(this))
        {
            m_ScrollView.Drag();
        }
    }

    private void OnEmScroll(GameObject go, float delta)
    {
        if ((bool)m_ScrollView && NGUITools.GetActive(this))
        {
            m_ScrollView.Scroll(delta);
        }
    }

    /// <summary>
    /// Simulates a click on the second row, index 1, so at least two rows are needed.
    /// </summary>
    public void TeachSelectItem()
    {
        OnEmClick(m_EqItem[1].gameObject);
    }

    /// <summary>
    /// Simulates a click on slot button i_Shire, which must be a valid index into m_EqBtn.
    /// </summary>
    public void TeachSelectShire(int i_Shire)
    {
        OnEqClick(m_EqBtn[i_Shire]);
    }

    /// <summary>
    /// Equips the clicked row's item in the current slot. Row data comes from
    /// EquipmentForm.GetEMHave(page, m_EMNumber, field). Field 0 is the item key, used as the icon
    /// sprite and the pool key. Field 1 is the entry kept in the new-item list. Field 3 is the
    /// level that SetFrom reads. These three fields are copied into the slot array as entries 0, 1
    /// and 2.
    /// </summary>
    private void OnEmClick(GameObject i_go)
    {
        // The first click on a new item clears its marker, removes it from the new-item list and
        // reruns SetEMBtn, so the slot button's marker also updates.
        if (i_go.GetComponent<EquipmentItem>().m_NewMask.activeInHierarchy)
        {
            i_go.GetComponent<EquipmentItem>().m_NewMask.SetActive(value: false);
            EquipmentForm.instance.m_NewEMItem.Remove(EquipmentForm.GetEMHave((int)m_nowPage, i_go.GetComponent<EquipmentItem>().m_EMNumber, 1));
            SetEMBtn();
        }
        MasterAudio.PlaySoundAndForget("Click");
        // A save is requested on every click, including a click that re-equips the item already
        // worn.
        PxTapGameControl.SaveSoon();
        // Field 3 must parse as an integer. Otherwise int.Parse throws before any slot array
        // changes.
        m_EqForm[(int)m_nowPage].spriteName = SetFrom(int.Parse(EquipmentForm.GetEMHave((int)m_nowPage, i_go.GetComponent<EquipmentItem>().m_EMNumber, 3)));
        m_EqBtnIcon[(int)m_nowPage].spriteName = EquipmentForm.GetEMHave((int)m_nowPage, i_go.GetComponent<EquipmentItem>().m_EMNumber, 0);
        switch ((int)m_nowPage)
        {
            // Each case closes the old preview, copies the item's fields into the slot array, and
            // fetches the in-game effect from the pool by key, or sets null for NoItem. It then
            // opens a new preview at the hero.
            case 0:
                if (m_ef1xx != null)
                {
                    m_ef1xx.SetClose();
                }
                HeroForm.m_EM1xx[0]=EquipmentForm.GetEMHave((int)m_nowPage,i_go.GetComponent<EquipmentItem>().m_EMNumber,0);
                HeroForm.m_EM1xx[1]=EquipmentForm.GetEMHave((int)m_nowPage,i_go.GetComponent<EquipmentItem>().m_EMNumber,1);
                HeroForm.m_EM1xx[2]=EquipmentForm.GetEMHave((int)m_nowPage,i_go.GetComponent<EquipmentItem>().m_EMNumber,3);
                if (HeroForm.m_EM1xx[0] != "NoItem")
                {
                    HeroForm.m_1xx = ObjectPool.instance.GetObj<GFXS>(HeroForm.m_EM1xx[0]);
                }
                else
                {
                    HeroForm.m_1xx = null;
                }
                if (HeroForm.m_EM1xx[0] != "NoItem")
                {
                    m_ef1xx = ObjectPool.instance.GetObj<GFXS>("ShowEF/ef" + HeroForm.m_EM1xx[0]);
                }
                else
                {
                    m_ef1xx = null;
                }
                if (m_ef1xx != null)
                {
                    m_ef1xx.SetOpen(m_EffectHero.transform.position);
                }
                break;
            // Pages 1, 4 and 5 also close the in-game effect and open the new one at the current
            // character's position.
            case 1:
                if (m_ef2xx != null)
                {
                    m_ef2xx.SetClose();
                }
                if (HeroForm.m_2xx != null)
                {
                    HeroForm.m_2xx.SetClose();
                }
                HeroForm.m_EM2xx[0]=EquipmentForm.GetEMHave((int)m_nowPage,i_go.GetComponent<EquipmentItem>().m_EMNumber,0);
                HeroForm.m_EM2xx[1]=EquipmentForm.GetEMHave((int)m_nowPage,i_go.GetComponent<EquipmentItem>().m_EMNumber,1);
                HeroForm.m_EM2xx[2]=EquipmentForm.GetEMHave((int)m_nowPage,i_go.GetComponent<EquipmentItem>().m_EMNumber,3);
                if (HeroForm.m_EM2xx[0] != "NoItem")
                {
                    HeroForm.m_2xx = ObjectPool.instance.GetObj<GFXS>(HeroForm.m_EM2xx[0]);
                }
                else
                {
                    HeroForm.m_2xx = null;
                }
                if (HeroForm.m_2xx != null)
                {
                    HeroForm.m_2xx.SetOpen(PxTapGameControl.instance.m_NowCharacter.transform.position);
                }
                if (HeroForm.m_EM2xx[0] != "NoItem")
                {
                    m_ef2xx = ObjectPool.instance.GetObj<GFXS>("ShowEF/ef" + HeroForm.m_EM2xx[0]);
                }
                else
                {
                    m_ef2xx = null;
                }
                if (m_ef2xx != null)
                {
                    m_ef2xx.SetOpen(m_EffectHero.transform.position);
                }
                break;
            case 2:
                if (m_ef3xx != null)
                {
                    m_ef3xx.SetClose();
                }
                HeroForm.m_EM3xx[0]=EquipmentForm.GetEMHave((int)m_nowPage,i_go.GetComponent<EquipmentItem>().m_EMNumber,0);
                HeroForm.m_EM3xx[1]=EquipmentForm.GetEMHave((int)m_nowPage,i_go.GetComponent<EquipmentItem>().m_EMNumber,1);
                HeroForm.m_EM3xx[2]=EquipmentForm.GetEMHave((int)m_nowPage,i_go.GetComponent<EquipmentItem>().m_EMNumber,3);
                if (HeroForm.m_EM3xx[0] != "NoItem")
                {
                    HeroForm.m_3xx = ObjectPool.instance.GetObj<GFXS>(HeroForm.m_EM3xx[0]);
                }
                else
                {
                    HeroForm.m_3xx = null;
                }
                if (HeroForm.m_EM3xx[0] != "NoItem")
                {
                    m_ef3xx = ObjectPool.instance.GetObj<GFXS>("ShowEF/ef" + HeroForm.m_EM3xx[0]);
                }
                else
                {
                    m_ef3xx = null;
                }
                if (m_ef3xx != null)
                {
                    m_ef3xx.SetOpen(m_EffectHero.transform.position);
                }
                break;
            // Slot four uses Setup rather than SetOpen, with the same character-0 placement and
            // m_efcount flip as OpenUI.
            case 3:
                HeroForm.m_EM4xx[0]=EquipmentForm.GetEMHave((int)m_nowPage,i_go.GetComponent<EquipmentItem>().m_EMNumber,0);
                HeroForm.m_EM4xx[1]=EquipmentForm.GetEMHave((int)m_nowPage,i_go.GetComponent<EquipmentItem>().m_EMNumber,1);
                HeroForm.m_EM4xx[2]=EquipmentForm.GetEMHave((int)m_nowPage,i_go.GetComponent<EquipmentItem>().m_EMNumber,3);
                m_ef4xxS = ((m_efcount != 0) ? ObjectPool.instance.GetObj<GFX>("GKRatkmahon") : ObjectPool.instance.GetObj<GFX>("GKLatkmahon"));
                if (HeroForm.m_EM4xx[0] != "NoItem")
                {
                    HeroForm.m_4xx = ObjectPool.instance.GetObj<GFX>(HeroForm.m_EM4xx[0]);
                }
                else
                {
                    HeroForm.m_4xx = null;
                }
                if (HeroForm.m_EM4xx[0] != "NoItem")
                {
                    m_ef4xx = ObjectPool.instance.GetObj<GFX>("ShowEF/ef" + HeroForm.m_EM4xx[0]);
                }
                else
                {
                    m_ef4xx = null;
                }
                if (m_ef4xx != null)
                {
                    if (PxTapGameControl.instance.m_Character == 0)
                    {
                        m_ef4xxS.Setup(m_EffectHero.transform.position);
                        Transform t = m_ef4xxS.transform.GetChild(0);
                        m_ef4xx.Setup(new Vector3(t.transform.position.x, m_EffectHero.transform.position.y));
                        m_efcount = Mathf.Abs(m_efcount - 1);
                    }
                    else
                    {
                        m_ef4xx.Setup(m_EffectHero.transform.position);
                    }
                }
                break;
            case 4:
                if (m_ef5xx != null)
                {
                    m_ef5xx.SetClose();
                }
                if (HeroForm.m_5xx != null)
                {
                    HeroForm.m_5xx.SetClose();
                }
                HeroForm.m_EM5xx[0]=EquipmentForm.GetEMHave((int)m_nowPage,i_go.GetComponent<EquipmentItem>().m_EMNumber,0);
                HeroForm.m_EM5xx[1]=EquipmentForm.GetEMHave((int)m_nowPage,i_go.GetComponent<EquipmentItem>().m_EMNumber,1);
                HeroForm.m_EM5xx[2]=EquipmentForm.GetEMHave((int)m_nowPage,i_go.GetComponent<EquipmentItem>().m_EMNumber,3);
                if (HeroForm.m_EM5xx[0] != "NoItem")
                {
                    HeroForm.m_5xx = ObjectPool.instance.GetObj<GFXS>(HeroForm.m_EM5xx[0]);
                }
                else
                {
                    HeroForm.m_5xx = null;
                }
                if (HeroForm.m_5xx != null)
                {
                    HeroForm.m_5xx.SetOpen(PxTapGameControl.instance.m_NowCharacter.transform.position);
                }
                if (HeroForm.m_EM5xx[0] != "NoItem")
                {
                    m_ef5xx = ObjectPool.instance.GetObj<GFXS>("ShowEF/ef" + HeroForm.m_EM5xx[0]);
                }
                else
                {
                    m_ef5xx = null;
                }
                if (m_ef5xx != null)
                {
                    m_ef5xx.SetOpen(m_EffectHero.transform.position);
                }
                break;
            // Any page value above 4 is handled as slot six.
            default:
                if (m_ef6xx != null)
                {
                    m_ef6xx.SetClose();
                }
                if (HeroForm.m_6xx != null)
                {
                    HeroForm.m_6xx.SetClose();
                }
                HeroForm.m_EM6xx[0]=EquipmentForm.GetEMHave((int)m_nowPage,i_go.GetComponent<EquipmentItem>().m_EMNumber,0);
                HeroForm.m_EM6xx[1]=EquipmentForm.GetEMHave((int)m_nowPage,i_go.GetComponent<EquipmentItem>().m_EMNumber,1);
                HeroForm.m_EM6xx[2]=EquipmentForm.GetEMHave((int)m_nowPage,i_go.GetComponent<EquipmentItem>().m_EMNumber,3);
                if (HeroForm.m_EM6xx[0] != "NoItem")
                {
                    HeroForm.m_6xx = ObjectPool.instance.GetObj<GFXS>(HeroForm.m_EM6xx[0]);
                }
                else
                {
                    HeroForm.m_6xx = null;
                }
                if (HeroForm.m_6xx != null)
                {
                    HeroForm.m_6xx.SetOpen(PxTapGameControl.instance.m_NowCharacter.transform.position);
                }
                if (HeroForm.m_EM6xx[0] != "NoItem")
                {
                    m_ef6xx = ObjectPool.instance.GetObj<GFXS>("ShowEF/ef" + HeroForm.m_EM6xx[0]);
                }
                else
                {
                    m_ef6xx = null;
                }
                if (m_ef6xx != null)
                {
                    m_ef6xx.SetOpen(m_EffectHero.transform.position);
                }
                break;
        }
        // Refreshes the rows so the equipped flag moves to the chosen item. This call also runs
        // Loading.Hide.
        SetEMItem();
    }

    /// <summary>
    /// Shows the loading indicator, which SetEMItem hides when it finishes.
    /// </summary>
    private void OnEqClick(GameObject i_go)
    {
        Loading.WaitShow();
        // Buttons are compared by name, so any button that matches none of the first five names
        // falls through to Em6xx.
        if (i_go.name == m_EqBtn[0].name)
        {
            m_nowPage = NowEmPage.Em1xx;
        }
        else if (i_go.name == m_EqBtn[1].name)
        {
            m_nowPage = NowEmPage.Em2xx;
        }
        else if (i_go.name == m_EqBtn[2].name)
        {
            m_nowPage = NowEmPage.Em3xx;
        }
        else if (i_go.name == m_EqBtn[3].name)
        {
            m_nowPage = NowEmPage.Em4xx;
        }
        else if (i_go.name == m_EqBtn[4].name)
        {
            m_nowPage = NowEmPage.Em5xx;
        }
        else
        {
            m_nowPage = NowEmPage.Em6xx;
        }
        // Resets the scroll before refilling, so the new page starts from the reset position
        // instead of the previous page's offset.
        m_ScrollView.ResetPosition();
        SetEMItem(); 
        MasterAudio.PlaySoundAndForget("Click");
    }

    /// <summary>
    /// Refreshes the six slot buttons from the HeroForm slot arrays, and the new-item markers from
    /// EquipmentForm.
    /// </summary>
    public void SetEMBtn()
    {
        // An empty second entry shows the NoItem icon and the PICCmn19 frame. Otherwise entry 0
        // becomes the icon and entry 2 is parsed to pick the frame.
        if (HeroForm.m_EM1xx[1] == string.Empty)
        {
            m_EqBtnIcon[0].spriteName = "NoItem";
            m_EqForm[0].spriteName = "PICCmn19";
        }
        else
        {
            m_EqBtnIcon[0].spriteName = HeroForm.m_EM1xx[0];
            m_EqForm[0].spriteName = SetFrom(int.Parse(HeroForm.m_EM1xx[2]));
        }
        if (HeroForm.m_EM2xx[1] == string.Empty)
        {
            m_EqBtnIcon[1].spriteName = "NoItem";
            m_EqForm[1].spriteName = "PICCmn19";
        }
        else
        {
            m_EqBtnIcon[1].spriteName = HeroForm.m_EM2xx[0];
            m_EqForm[1].spriteName = SetFrom(int.Parse(HeroForm.m_EM2xx[2]));
        }
        if (HeroForm.m_EM3xx[1] == string.Empty)
        {
            m_EqBtnIcon[2].spriteName = "NoItem";
            m_EqForm[2].spriteName = "PICCmn19";
        }
        else
        {
            m_EqBtnIcon[2].spriteName = HeroForm.m_EM3xx[0];
            m_EqForm[2].spriteName = SetFrom(int.Parse(HeroForm.m_EM3xx[2]));
        }
        if (HeroForm.m_EM4xx[1] == string.Empty)
        {
            m_EqBtnIcon[3].spriteName = "NoItem";
            m_EqForm[3].spriteName = "PICCmn19";
        }
        else
        {
            m_EqBtnIcon[3].spriteName = HeroForm.m_EM4xx[0];
            m_EqForm[3].spriteName = SetFrom(int.Parse(HeroForm.m_EM4xx[2]));
        }
        if (HeroForm.m_EM5xx[1] == string.Empty)
        {
            m_EqBtnIcon[4].spriteName = "NoItem";
            m_EqForm[4].spriteName = "PICCmn19";
        }
        else
        {
            m_EqBtnIcon[4].spriteName = HeroForm.m_EM5xx[0];
            m_EqForm[4].spriteName = SetFrom(int.Parse(HeroForm.m_EM5xx[2]));
        }
        if (HeroForm.m_EM6xx[1] == string.Empty)
        {
            m_EqBtnIcon[5].spriteName = "NoItem";
            m_EqForm[5].spriteName = "PICCmn19";
        }
        else
        {
            m_EqBtnIcon[5].spriteName = HeroForm.m_EM6xx[0];
            m_EqForm[5].spriteName = SetFrom(int.Parse(HeroForm.m_EM6xx[2]));
        }
        // For each page, scans its items and switches the marker on at the first item listed as
        // new, then stops. Each earlier miss switches the marker off. A page with zero items
        // leaves its marker unchanged. Example: with items A and B where only B is new, A sets the
        // marker off and B sets it on.
        for (int i = 0; i < 6; i++)
        {
            for (int j = 0; j < EquipmentForm.GetEMQuantity(i); j++)
            {
                if (EquipmentForm.instance.m_NewEMItem.Contains(EquipmentForm.GetEMHave(i, j, 1)))
                {
                    m_EqNewItemMask[i].SetActive(value: true);
                    break;
                }
                m_EqNewItemMask[i].SetActive(value: false);
            }
        }
    }

    /// <summary>
    /// Rebuilds the row list and the summary label for m_nowPage, then hides the loading indicator.
    /// </summary>
    public void SetEMItem()
    {
        // All rows are closed first, so rows beyond the new page's item count stay hidden.
        for (int i = 0; i < m_EqItem.Length; i++)
        {
            m_EqItem[i].CloseUI();
        }
        if ((int)m_nowPage == 0)
        {
            for (int j = 0; j < EquipmentForm.GetEMQuantity((int)m_nowPage); j++)
            {
                // A row is marked as equipped when its item key equals the key stored for the
                // slot.
                m_EqItem[j].SetEMList((int)m_nowPage, j, EquipmentForm.GetEMHave((int)m_nowPage, j, 0) == HeroForm.m_EM1xx[0]);
            }
            // Only this page puts a plus sign between the label and the total. Each page reads a
            // different EquipmentForm total.
            m_AllAby.text = TextLocalization.Language.text("cohtap032") + "+" + EquipmentForm.GetAllDamage() + "%";
        }
        else if (m_nowPage == NowEmPage.Em2xx)
        {
            for (int k = 0; k < EquipmentForm.GetEMQuantity((int)m_nowPage); k++)
            {
                m_EqItem[k].SetEMList((int)m_nowPage, k, EquipmentForm.GetEMHave((int)m_nowPage, k, 0) == HeroForm.m_EM2xx[0]);
            }
            m_AllAby.text = TextLocalization.Language.text("cohtap127") + EquipmentForm.GetCrityDamage() + "%";
        }
        else if (m_nowPage == NowEmPage.Em3xx)
        {
            for (int l = 0; l < EquipmentForm.GetEMQuantity((int)m_nowPage); l++)
            {
                m_EqItem[l].SetEMList((int)m_nowPage, l, EquipmentForm.GetEMHave((int)m_nowPage, l, 0) == HeroForm.m_EM3xx[0]);
            }
            m_AllAby.text = TextLocalization.Language.text("cohtap126") + EquipmentForm.GetAddCoin() + "%";
        }
        else if (m_nowPage == NowEmPage.Em4xx)
        {
            for (int m = 0; m < EquipmentForm.GetEMQuantity((int)m_nowPage); m++)
            {
                m_EqItem[m].SetEMList((int)m_nowPage, m, EquipmentForm.GetEMHave((int)m_nowPage, m, 0) == HeroForm.m_EM4xx[0]);
            }
            m_AllAby.text = TextLocalization.Language.text("cohtap118") + EquipmentForm.GetMoneyCoin() + "%";
        }
        else if (m_nowPage == NowEmPage.Em5xx)
        {
            for (int n = 0; n < EquipmentForm.GetEMQuantity((int)m_nowPage); n++)
            {
                m_EqItem[n].SetEMList((int)m_nowPage, n, EquipmentForm.GetEMHave((int)m_nowPage, n, 0) == HeroForm.m_EM5xx[0]);
            }
            m_AllAby.text = TextLocalization.Language.text("cohtap123") + EquipmentForm.GetCrity() + "%";
        }
        else if (m_nowPage == NowEmPage.Em6xx)
        {
            for (int num = 0; num < EquipmentForm.GetEMQuantity((int)m_nowPage); num++)
            {
                m_EqItem[num].SetEMList((int)m_nowPage, num, EquipmentForm.GetEMHave((int)m_nowPage, num, 0) == HeroForm.m_EM6xx[0]);
            }
            m_AllAby.text = TextLocalization.Language.text("cohtap125") + EquipmentForm.GetTouchDamage() + "%";
        }
        // Pairs with Loading.WaitShow in OnEqClick.
        Loading.Hide();
    }

    /// <summary>
    /// Shares a text built from three localized labels with their counts from playerStats, joined
    /// by commas (for example label:5,label:2,label:0), along with the localized title and caption.
    /// </summary>
    private void OnFBShare(GameObject i_go)
    {
        MasterAudio.PlaySoundAndForget("Click");
        StringBuilder stringBuilder = new StringBuilder();
        stringBuilder.Append(TextLocalization.Language.text("EMtxt002") + ":" + ZallaDexLogin.GameServer.playerStats["NormalWP"].AsInt);
        stringBuilder.Append(",");
        stringBuilder.Append(TextLocalization.Language.text("EMtxt003") + ":" + ZallaDexLogin.GameServer.playerStats["RareWP"].AsInt);
        stringBuilder.Append(",");
        stringBuilder.Append(TextLocalization.Language.text("EMtxt004") + ":" + ZallaDexLogin.GameServer.playerStats["LegendWP"].AsInt);
        ZallaDexLogin.GameServer.shareToFB("http://www.gamestudio.example/Qrcode/p3biTap.php", TextLocalization.Language.text("shareTitle"), TextLocalization.Language.text("shareCaption"), stringBuilder.ToString(), "http://www.gamestudio.example/p3btap128x128.jpg");
    }

    /// <summary>
    /// Maps an item level to a frame sprite. Levels 0 and 1 give PICCmn53, 2 gives PICCmn52, and
    /// any other value, including 3 or a negative number, gives PICCmn51.
    /// </summary>
    public string SetFrom(int i_EMlevel)
    {
        if (i_EMlevel == 0 || i_EMlevel == 1)
        {
            return "PICCmn53";
        }
        return (i_EMlevel != 2) ? "PICCmn51" : "PICCmn52";
    }
}
