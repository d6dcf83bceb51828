/*
 * Plays a short banner announcing a pet enhancement. The static ShowEnhancement fills the name and
 * icon from PetForm according to evolution state, then restarts the Move coroutine on the instance
 * registered in Awake, so it must run after Awake.
 */
using UnityEngine;
using System.Collections;

public class PetEary : MonoBehaviour {
    private static PetEary instance;

    public UILabel m_PetName;
    public UISprite m_PetIcon;
    public GameObject m_NameObj;
    public UISprite m_BG;

    void Awake()
    {
        instance = this;
    }
    /// <summary>
    /// 强化内容
    /// </summary>
    public static void ShowEnhancement(int i_PetNumber)
    {
        instance.m_NameObj.transform.localScale = new Vector3(0, 1, 1);
        instance.m_PetName.text = PetForm.instance.GetEvolution(i_PetNumber) == 0 ? PetForm.instance.GetName(i_PetNumber) + TextLocalization.Language.text("earyex") : PetForm.instance.GetEvoName(i_PetNumber) + TextLocalization.Language.text("earyex");
        instance.m_PetIcon.spriteName = PetForm.instance.GetEvolution(i_PetNumber) == 0 ? "PT0" + PetForm.instance.m_Icon[i_PetNumber] + "1h" : "PT0" + PetForm.instance.m_Icon[i_PetNumber] + "3h";
        // Stopping earlier runs lets a new call restart the animation, instead of two coroutines
        // writing the same alpha.
        instance.StopAllCoroutines();
        instance.StartCoroutine(instance.Move());
    }
    IEnumerator Move()
    {
        float _a = m_BG.color.a;
        while (m_BG.color.a < 1f || m_NameObj.transform.localScale.x < 1f)
        {
            // Alpha and name width grow together by 0.06 per fixed step from the background's
            // current alpha; from 0 that takes 17 steps. The banner then holds for 1.5 seconds and
            // fades at 0.07 per step.
            _a = Mathf.Min(1f, _a + 0.06f);
            m_NameObj.transform.localScale = new Vector3(_a, 1, 1);
            m_BG.color = new Color(1, 1, 1, _a);
            yield return new WaitForFixedUpdate();
        }
        NguiUtil.SetColor(m_BG, new Color(1, 1, 1, 1));
        yield return new WaitForSeconds(1.5f);
        while (m_BG.color.a > 0)
        {
            _a = Mathf.Max(0f, _a - 0.07f);
            m_BG.color = new Color(1, 1, 1, _a);
            yield return new WaitForFixedUpdate();
        }
        NguiUtil.SetColor(m_BG, new Color(1, 1, 1, 0));
    }
}
