/*
 * Shows the reincarnation entry and opens the reincarnation panel, or its info panel, when
 * clicked.
 */
using UnityEngine;

public class HeroReincarnItem : MonoBehaviour
{

    public UILabel m_ReName;
    public GameObject m_ReBtn;
    public UILabel m_ReBtnTxt;
    public UILabel m_ReTxt;

    public GameObject m_ReInOfBtn;
    public HeroAllSkill m_ReInOf;
    public HeroReincarn m_Re;

    void Start()
    {
        UIEventListener.Get(m_ReBtn).onClick = OnReClick;
        UIEventListener.Get(m_ReInOfBtn).onClick = OnInOfClick;
    }

    public void SetItem(int i_Lv)
    {
        // The button unlocks at the unlock level of skill 6 from HeroSkillForm; below that level
        // it is greyed out, disabled and shows the level required.
        if (i_Lv >= HeroSkillForm.instance.GetUnlockLevel(6))
        {

            m_ReBtn.GetComponent<UISprite>().spriteName = "BTNCmn02D";
            m_ReBtn.GetComponent<BoxCollider>().enabled = true;

            m_ReBtnTxt.text = TextLocalization.Language.text("cohtap023");
        }
        else
        {

            m_ReBtn.GetComponent<UISprite>().spriteName = "BTNCmn12A";
            m_ReBtn.GetComponent<BoxCollider>().enabled = false;

            m_ReBtnTxt.text = TextLocalization.Language.text("unlock") + HeroSkillForm.instance.GetUnlockLevel(6);
        }
        m_ReName.text = TextLocalization.Language.text("cohtap023");
        m_ReTxt.text = TextLocalization.Language.text("cohtap024");
    }

    void OnInOfClick(GameObject go)
    {
        m_ReInOf.OpenUI();
    }

    void OnReClick(GameObject go)
    {
        // Opens the panel in non-rank mode, so the plain cancel button is shown.
        m_Re.OpenUI(0);
    }
}
