/*
 * Shows countdown bars for four timed effects whose end times are kept on
 * PxTapGameControl.instance, each compared with ZallaDexLogin.GameServer.ServerTime. OpenUI
 * activates the panel and starts the OGSkill coroutine. Every half second that coroutine shows or
 * hides each of the four m_ProgressBar entries, writes a localized "waitAction" prefix plus an
 * hh:mm:ss remainder into the matching m_ProgressTxt, and sets the matching m_Progress fill. It
 * stops itself once all four bars are inactive. CloseUI hides the panel and the first two bars.
 */
using UnityEngine;
using System.Collections;

public class OtherItemField : MonoBehaviour
{
    public CashItem[] m_CashItem;        /**< 目前技能物件 */
    /// <summary>
    /// Index i of m_ProgressBar, m_Progress and m_ProgressTxt belongs to the same timer, and
    /// OGSkill reads indices 0 to 3, so each array needs at least four entries.
    /// </summary>
    public GameObject[] m_ProgressBar;
    public UISprite[] m_Progress;           /**< 倒數計時入口 */
    public UILabel[] m_ProgressTxt;        /**< 倒數計時入口 */

    public void OpenUI()
    {

        this.gameObject.SetActive(true);
        // The coroutine runs on this component, so Unity halts it when the game object is
        // deactivated, as CloseUI does; each OpenUI starts a fresh one.
        StartCoroutine(OGSkill());
    }

    public void CloseUI()
    {
        this.gameObject.SetActive(false);
        m_ProgressBar[0].SetActive(false);
        m_ProgressBar[1].SetActive(false);
    }

    private IEnumerator OGSkill()
    {
        yield return new WaitForEndOfFrame();
        while (true)
        {
            if (ZallaDexLogin.GameServer.ServerTime < PxTapGameControl.instance.m_CashSkillTouchOverTime)
            {
                m_ProgressBar[0].SetActive(true);
                // Remaining time, which is positive whenever this branch is entered.
                var _left = PxTapGameControl.instance.m_CashSkillTouchOverTime.Subtract(ZallaDexLogin.GameServer.ServerTime);
                int _hh = _left.Hours; // 經過的小時數
                int _mm = _left.Minutes; // 經過的分鐘數, 一小時等於 60 分鐘, 此數值是將小時的進位數扣除後所得結果
                int _ss = _left.Seconds; // 經過的秒數, 一分鐘等於 60 秒, 此數值是將分鐘的進位數扣除後所得結果
                m_ProgressTxt[0].text = TextLocalization.Language.text("waitAction") + _hh.ToString("00") + ":" + _mm.ToString("00") + ":" + _ss.ToString("00");
                // The first bar fills as a share of a two-minute span: 60 s left gives 60000 /
                // 120000 = 0.5.
                m_Progress[0].fillAmount = (float)(_left.TotalMilliseconds / 120000);
                if (_left.TotalMilliseconds <= 0)
                {
                    m_Progress[0].fillAmount = 1f;
                    // Passes the whole bar array, not just this entry, to GoUtil.SetActive.
                    GoUtil.SetActive(m_ProgressBar, false);
                   
                }
            }
            else
            {
                m_ProgressBar[0].SetActive(false);
            }
            if (ZallaDexLogin.GameServer.ServerTime < PxTapGameControl.instance.m_CashSkillPetNotDeathOverTime)
            {
                m_ProgressBar[1].SetActive(true);
                var _left = PxTapGameControl.instance.m_CashSkillPetNotDeathOverTime.Subtract(ZallaDexLogin.GameServer.ServerTime);
                int _hh = _left.Hours; // 經過的小時數
                int _mm = _left.Minutes; // 經過的分鐘數, 一小時等於 60 分鐘, 此數值是將小時的進位數扣除後所得結果
                int _ss = _left.Seconds; // 經過的秒數, 一分鐘等於 60 秒, 此數值是將分鐘的進位數扣除後所得結果
                m_ProgressTxt[1].text = TextLocalization.Language.text("waitAction") + _hh.ToString("00") + ":" + _mm.ToString("00") + ":" + _ss.ToString("00");
                // The other three bars scale against one day: 12 h left gives 43200000 / 86400000
                // = 0.5.
                m_Progress[1].fillAmount = (float)(_left.TotalMilliseconds / 86400000);
                if (_left.TotalMilliseconds <= 0)
                {
                    m_Progress[1].fillAmount = 1f;
                    GoUtil.SetActive(m_ProgressBar, false);
                   
                }
            }
            else
            {
                m_ProgressBar[1].SetActive(false);
            }

            if (ZallaDexLogin.GameServer.ServerTime < PxTapGameControl.instance.m_CashSkillBakemonoTonTonOverTime)
            {
                m_ProgressBar[2].SetActive(true);
                var _left = PxTapGameControl.instance.m_CashSkillBakemonoTonTonOverTime.Subtract(ZallaDexLogin.GameServer.ServerTime);
                int _hh = _left.Hours; // 經過的小時數
                int _mm = _left.Minutes; // 經過的分鐘數, 一小時等於 60 分鐘, 此數值是將小時的進位數扣除後所得結果
                int _ss = _left.Seconds; // 經過的秒數, 一分鐘等於 60 秒, 此數值是將分鐘的進位數扣除後所得結果
                m_ProgressTxt[2].text = TextLocalization.Language.text("waitAction") + _hh.ToString("00") + ":" + _mm.ToString("00") + ":" + _ss.ToString("00");
                m_Progress[2].fillAmount = (float)(_left.TotalMilliseconds / 86400000);
                if (_left.TotalMilliseconds <= 0)
                {
                    m_Progress[2].fillAmount = 1f;
                    GoUtil.SetActive(m_ProgressBar, false);
                  
                }
            }
            else
            {
                m_ProgressBar[2].SetActive(false);
            }
            if (ZallaDexLogin.GameServer.ServerTime < PxTapGameControl.instance.m_CashSkillAutoClearanceTime)
            {
                m_ProgressBar[3].SetActive(true);
                var _left = PxTapGameControl.instance.m_CashSkillAutoClearanceTime.Subtract(ZallaDexLogin.GameServer.ServerTime);
                int _hh = _left.Hours; // 經過的小時數
                int _mm = _left.Minutes; // 經過的分鐘數, 一小時等於 60 分鐘, 此數值是將小時的進位數扣除後所得結果
                int _ss = _left.Seconds; // 經過的秒數, 一分鐘等於 60 秒, 此數值是將分鐘的進位數扣除後所得結果
                m_ProgressTxt[3].text = TextLocalization.Language.text("waitAction") + _hh.ToString("00") + ":" + _mm.ToString("00") + ":" + _ss.ToString("00");
                m_Progress[3].fillAmount = (float)(_left.TotalMilliseconds / 86400000);
                if (_left.TotalMilliseconds <= 0)
                {
                    m_Progress[3].fillAmount = 1f;
                    GoUtil.SetActive(m_ProgressBar, false);
                    
                }
            }
            else
            {
                m_ProgressBar[3].SetActive(false);
            }
            // Ends the coroutine when no timer is running, so OpenUI must be called again to show
            // a timer that starts later.
            if (!m_ProgressBar[0].activeSelf && !m_ProgressBar[1].activeSelf && !m_ProgressBar[2].activeSelf && !m_ProgressBar[3].activeSelf)
                {
                    break;
                }
            // Half-second polling, so text and fills change at most twice a second.
            yield return new WaitForSeconds(0.5f);
        }
    }
}
