/*
 * Runs the timed and input-driven parts of a tap battle: a boss countdown that can launch boss
 * attacks, pet death and revive timers, a repeating flying-reward timer, a periodic server save,
 * the rebirth sequence, and mouse and touch hit detection. BossTime picks an attack schedule from
 * the level. A successful attack starts KillPet, and each kill starts RebornPet to count down
 * revive times. HeroReincarnGO resets saved progress, reports and saves it, then starts
 * ReincarnAnimation, which rebuilds the first level and restarts FlyRewardShow. Both input
 * handlers raycast from the main camera and pass the hit collider's name to TouchDamage.
 */
using GameSecurity;
using ZallaDexLogin;
using DarkTonic.MasterAudio;
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public partial class PxTapGameControl : MonoBehaviour
{
	/// <summary>
	/// Counts m_BossTimeCount down by 0.1 every 0.1 seconds while m_isPlayBoss stays true, updating
	/// the timer text and the fill bar as remaining over total. At the scheduled moments it rolls
	/// for a pet-killing attack. At zero it shows a time-over message and leaves the fight in a way
	/// that depends on whether this is a daily, weekly/activity or normal boss.
	/// </summary>
	IEnumerator BossTime()
    {
        if (m_DailyBossScene == false && m_WeekOrActivityBossScene==false)
        {
            // The level number (NowLevel + 1) modulo 10 picks the attack schedule, in seconds
            // elapsed. For example, NowLevel 3 gives 4, so attacks come at 10, 15, 20 and 25
            // seconds. Remainders 1 and 6 turn attacks off for that fight, and daily or
            // weekly/activity bosses never attack.
            switch (((int)PXSave.instance.NowLevel + 1) % 10)
            {
                case 0: m_BossDelay = new float[] { 5f, 10f, 15f, 20f, 25f, 99f };
                    m_isBossAttac = true;
                    break;
                case 1: m_isBossAttac = false;
                    break;
                case 2: m_BossDelay = new float[] { 20f, 25f, 99f };
                    m_isBossAttac = true;
                    break;
                case 3: m_BossDelay = new float[] { 15f, 20f, 25f, 99f };
                    m_isBossAttac = true;
                    break;
                case 4: m_BossDelay = new float[] { 10f, 15f, 20f, 25f, 99f };
                    m_isBossAttac = true;
                    break;
                case 5: m_BossDelay = new float[] { 5f, 10f, 15f, 20f, 25f, 99f };
                    m_isBossAttac = true;
                    break;
                case 6: m_isBossAttac = false;
                    break;
                case 7: m_BossDelay = new float[] { 20f, 25f, 99f };
                    m_isBossAttac = true;
                    break;
                case 8: m_BossDelay = new float[] { 15f, 20f, 25f, 99f };
                    m_isBossAttac = true;
                    break;
                case 9: m_BossDelay = new float[] { 10f, 15f, 20f, 25f, 99f };
                    m_isBossAttac = true;
                    break;
            }
        }
        else
        {
            m_isBossAttac = false;
        }
        m_NowBakemono.m_BossAttackProbability = 5;

    
        // The list is rebuilt for each fight. Its first entry is the monster's name, and KillPet
        // then appends the int index of each pet it kills.
        if (m_PetDeathList == null)
        {
            m_PetDeathList = new ArrayList();
        }
        else
        {
            m_PetDeathList.Clear();
        }

        m_PetDeathList.Add(m_NowBakemono.name);

        m_Clontrol.m_BossTimeTxt.SetActive(true);
        while (m_isPlayBoss)
        {
            m_BossTimeCount -= 0.1f;
            m_Clontrol.m_BossTimeTxt.text = m_BossTimeCount.ToString("#0.0");
            m_Clontrol.m_BossTimeBar.fillAmount = m_BossTimeCount / m_BossTim;

            
            // Elapsed time is total minus remaining, rounded to one decimal, so it only matches a
            // schedule entry on the tick that lands on it. For example, with m_BossTim 30 and 20.0
            // left, the elapsed 10.0 matches a delay of 10. No attacks are checked while server
            // time is before m_CashSkillPetNotDeathOverTime.
            if (m_isBossAttac && GameServer.ServerTime > m_CashSkillPetNotDeathOverTime && Math.Round(m_BossTim - m_BossTimeCount,1) == m_BossDelay[m_BossAttackCount])
            {
                
                m_BossAttackCount++;
                int _Atk = UnityEngine.Random.Range(0, 100);

                // The roll is an int from 0 to 99. It hits when it is below the current
                // probability times (1 − m_PetDeathPossibility / 100), and only when m_PetCount is
                // above zero.
                if (_Atk < (m_NowBakemono.m_BossAttackProbability) * (1f - ArtifactForm.instance.m_PetDeathPossibility / 100) && m_PetCount > 0)
                {

                    m_isKillPet = true;


                    // Counts pets whose state is neither 0 nor 3. KillPet keeps drawing random
                    // indices until it lands on such a pet, so it is started only when at least
                    // one exists.
                    int _count = 0;
                    for (int i = 0; i < m_Pet.Length; i++)
                    {
                        if (PetForm.instance.GetPetState(i) != 3 && PetForm.instance.GetPetState(i) != 0)
                        {
                            _count++;
                        }
                    }
                    if (_count > 0)
                    {
                        StartCoroutine(KillPet());
                    }
                }

                m_NowBakemono.m_BossAttackProbability += 5f;
            }

            // Time ran out. Stop the fight, hide the tap panel and boss button, reset the bar, and
            // show the localized time-over text in red.
            if (m_BossTimeCount <= 0)
            {

                m_isPlayBoss = false;
                m_TouchPanel.SetActive(false);
                m_Clontrol.m_BossBut.SetActive(false);
                m_Clontrol.m_BossTimeBar.fillAmount = 1f;
                m_LevelSceneBG.m_LevelMassageTxt.text = "[FF0000]" + TextLocalization.Language.text("timeover") + "[-]";
                // Raises the message alpha by the frame delta on each fixed step until it is
                // clamped at exactly 1. The fade-out below mirrors this down to 0.
                float _color = Mathf.Min(m_LevelSceneBG.m_LevelMassageFrom.color.a + Time.deltaTime, 1f);
                while (_color != 1f)
                {
                    _color = Mathf.Min(m_LevelSceneBG.m_LevelMassageFrom.color.a + Time.deltaTime, 1f);
                    m_LevelSceneBG.m_LevelMassageFrom.color = new Color(_color, _color, _color, _color);
                    yield return new WaitForFixedUpdate();
                }
                if (m_DailyBossScene)
                {
                    m_DailyBossScene = false;
                    m_Clontrol.m_ExitDailyBut.SetActive(false);

                    // A full level-point bar sends the next monster as type 2, otherwise type 0.
                    if (m_LevelPoint == m_LevelPointMax)
                    {
                        m_isType = 2;
                    }
                    else
                    {
                        m_isType = 0;
                    }

                    // One background per five levels, wrapping around the list. For example,
                    // NowLevel 12 with 4 backgrounds gives 12 / 5 = 2, and 2 % 4 = 2.
                    int _scenes = ((int)PXSave.instance.NowLevel / 5) % m_LevelSceneBG.m_BGList.Length;
                    StartCoroutine(ExitDailyBoss(_scenes));
                }
                else if (m_WeekOrActivityBossScene)
                {
                    m_Clontrol.m_ExitWeekBut.SetActive(false);
                    m_WBKill = false;
                    m_WeekOrActivityBossScene = false;

                    // Shows the loading overlay and asks the server for the draw result. The CP
                    // amount comes from the weekly UI when m_WeekOrActivity is 0, otherwise from
                    // the activity UI. OnKillWeekBoss handles the reply.
                    Loading.WaitShow();
                    if (m_WeekOrActivity == 0)
                        GameServer.weeklyBossQuery(new WeeklyBossQuery(WeeklyBossAction.draw, "WBnull", m_WeekBossUI.m_UseCP), OnKillWeekBoss);
                    else GameServer.weeklyBossQuery(new WeeklyBossQuery(WeeklyBossAction.draw, "WBnull", m_ActivityBossUI.m_UseCP), OnKillWeekBoss);
                }
                else
                {
                    //代表BOSS沒有死掉 地圖倒退
                    m_NotKillBoss = m_NowBakemono;
                    // A normal boss that survived is kept in m_NotKillBoss before OverBoss runs.
                    m_isReturnBoss = false;
                    PXSave.instance.IsKillBoss = true;
                    OverBoss();
                }
                while (_color != 0f)
                {
                    _color = Mathf.Max(m_LevelSceneBG.m_LevelMassageFrom.color.a - Time.deltaTime, 0);
                    m_LevelSceneBG.m_LevelMassageFrom.color = new Color(_color, _color, _color, _color);
                    yield return new WaitForFixedUpdate();
                }

                // Leaves the countdown loop once the message has faded out.
                break;
            }

            yield return new WaitForSeconds(0.1f);
        }

        // Reached both after a timeout and when m_isPlayBoss is cleared elsewhere during a wait.
        m_Clontrol.m_BossTimeTxtObj.SetActive(false);
        m_Clontrol.m_BossTimeTxt.SetActive(false);
    }

    /// <summary>
    /// Picks a random living pet, flashes a warning over it, then drops the boss skill effect onto
    /// it. The pet is killed, its revive time is stored, and a revive countdown starts.
    /// </summary>
    IEnumerator KillPet()
    {
        float _alpha = 0;

        int _height = 256;
        m_petnumber = UnityEngine.Random.Range(0, m_Pet.Length);

        // States 0 and 3 are skipped. 3 is the dead state set below.
        while (PetForm.instance.GetPetState(m_petnumber) == 3 || PetForm.instance.GetPetState(m_petnumber) == 0)
        {
            m_petnumber = UnityEngine.Random.Range(0, m_Pet.Length);
        }

        m_LevelSceneBG.m_Warning.transform.position = new Vector3(m_Pet[m_petnumber].transform.position.x, m_LevelSceneBG.m_Warning.transform.position.y, m_LevelSceneBG.m_Warning.transform.position.z);
        m_LevelSceneBG.m_Warning.SetActive(true);
        for (int i = 0; i < 5; i++)
        {
            // The alpha flips on each pass, 0 to 1, 0, 1, 0, 1, while the warning line grows by
            // 189 each pass, from 256 to 1201 after five passes.
            _alpha = Mathf.Abs(_alpha - 1);
            _height += 189;
            m_LevelSceneBG.m_Warning.GetComponent<UISprite>().color = new Color(1, 1, 1, _alpha);
            m_LevelSceneBG.m_WarningLine.height = _height;
            yield return new WaitForSeconds(0.1f);
        }
        m_LevelSceneBG.m_Warning.SetActive(false);

        GFX _BossSkillHit = ObjectPool.instance.GetObj<GFX>("BossSkillHIT");
        // The check repeats because half a second has passed since the attack roll, and the pet
        // may already be dead.
        if (m_isKillPet && PetForm.instance.GetPetState(m_petnumber) != 3)
        {
            GFXS _BossSkill = ObjectPool.instance.GetObj<GFXS>("BossSkill");

            if (_BossSkill != null)
                _BossSkill.SetOpen(new Vector3(m_Pet[m_petnumber].transform.position.x, 1f, 0));

            // Moves the effect down 0.05 per fixed step. Max keeps it from passing below the pet,
            // and the loop ends once it is within 0.1 above the pet.
            float _GfxY = Mathf.Max(_BossSkill.transform.position.y, m_Pet[m_petnumber].transform.position.y);
            while (_GfxY > m_Pet[m_petnumber].transform.position.y + 0.1f)
            {
                _GfxY = Mathf.Max(_BossSkill.transform.position.y, m_Pet[m_petnumber].transform.position.y);
                _BossSkill.transform.position = new Vector3(_BossSkill.transform.position.x, _GfxY - 0.05f, _BossSkill.transform.position.z);
                yield return new WaitForFixedUpdate();
            }
            _BossSkillHit.Setup(_BossSkill.transform.position);

            _BossSkill.SetClose();
			DarkTonic.MasterAudio.MasterAudio.PlaySoundAndForget("PetDeath");
			m_Pet[m_petnumber].DeathPet();
			PXSave.instance.AllPetDeathCount+=1d;

            m_isDeathPet = true;

            m_PetDeathList.Add(m_petnumber);
            // The revive delay is (index + 1) × 900 seconds times (1 − m_PetDeathTime / 100). For
            // example, index 2 with no reduction gives 2700 seconds, split into 0 h 45 m 0 s. The
            // label shows this unpadded as "0:45:0".
            double _seconds = ((m_petnumber + 1) * 900)*(1f - ArtifactForm.instance.m_PetDeathTime / 100);
            int _hh = (int)_seconds / 3600;
            int _mm = (int)_seconds / 60 % 60;
            int _ss = (int)_seconds % 60;

            TimeSpan _RebornpetSec = new TimeSpan(0, _hh, _mm, _ss);
            // Stored as a local-time string. RebornPet parses it back with Convert.ToDateTime, so
            // both sides rely on the same culture format.
            PetForm.instance.m_RebornTime[m_petnumber] = DateTime.Now.Add(_RebornpetSec).ToString();
            PetForm.instance.m_State[m_petnumber] = 3;
            m_Clontrol.m_SummonPetField.m_Item[m_petnumber].SetItem(PetForm.instance.GetLv(m_petnumber), PetForm.instance.GetPetState(m_petnumber), (double)PXSave.instance.coin, PetForm.instance.GetEvolution(m_petnumber));
            m_Clontrol.m_SummonPetField.m_Item[m_petnumber].m_BtnText.text = _hh + ":" + _mm + ":" + _ss;
            // Each kill starts another RebornPet loop, so several can run at once.
            StartCoroutine(RebornPet());
        }

    }

    /// <summary>
    /// Once per second, refreshes the countdown label of every dead pet (state 3). When the
    /// remaining hours, minutes and seconds are all at or below zero, the pet's state is restored
    /// from GetLearningSkills and the pet is reopened. The loop stops when no dead pets remain, or
    /// as soon as a weekly/activity boss scene is active.
    /// </summary>
    IEnumerator RebornPet()
    {
        int _count = 0;
        while (true)
        {
            if (m_WeekOrActivityBossScene == true)
            {
                break;
            }

            for (int i = 0; i < m_Pet.Length; i++)
            {
                if (PetForm.instance.GetPetState(i) == 3)
                {
                    _count++;
                    DateTime _reborntime = Convert.ToDateTime(PetForm.instance.GetRebornTime(i));
                    TimeSpan _left = _reborntime.Subtract(DateTime.Now);
                    // Only the hours component of the TimeSpan is used, so any whole days in the
                    // remainder are not shown.
                    int _hh = _left.Hours;
                    int _mm = _left.Minutes;
                    int _ss = _left.Seconds;

                    m_Clontrol.m_SummonPetField.m_Item[i].m_BtnText.text = _hh + ":" + _mm + ":" + _ss;

                    m_Clontrol.m_SummonPetField.m_Item[i].SetItem(PetForm.instance.GetLv(i), PetForm.instance.GetPetState(i), (double)PXSave.instance.coin, PetForm.instance.GetEvolution(i));

                    if (_hh <= 0 && _mm <= 0 && _ss <= 0)
                    {
                        PetForm.instance.m_State[i] = m_Clontrol.m_SummonPetField.m_Item[i].GetLearningSkills(PetForm.instance.GetLv(i));
                        m_Clontrol.m_SummonPetField.m_Item[i].SetItem(PetForm.instance.GetLv(i), PetForm.instance.GetPetState(i), (double)PXSave.instance.coin, PetForm.instance.GetEvolution(i));
                        // A revived pet is taken back out of this pass's count.
                        _count = _count - 1;
                        m_Pet[i].OpenPet(4);

                    }
                    // Yields one frame after each dead pet, spreading the updates across frames.
                    yield return null;
                }

            }

            // No dead pets were left after this pass, so pending local notifications are cancelled
            // and the loop ends.
            if (_count == 0)
            {
                UM_NotificationController.Instance.CancelAllLocalNotifications();
                break;
            }
            _count = 0;
            yield return new WaitForSeconds(1f);
        }
    }

    /// <summary>
    /// Waits a random 100 to 130 seconds of accumulated frame time, stopping early if m_isReward is
    /// cleared. It then shows a reward and schedules the next one by restarting itself, so the
    /// chain runs until m_isReward is false.
    /// </summary>
    IEnumerator FlyRewardShow()
    {
        float _time = UnityEngine.Random.Range(100f, 130f);
        for (float i = 0; i <= _time; i += Time.deltaTime)
        {
            yield return new WaitForEndOfFrame();
            if (!m_isReward)
            {
                break;
            }
        }
        if (m_isReward)
        {
            // && binds tighter than ||. The reward is doubled while server time is before
            // m_DoubleRewardsOverTime, or when a positive buff beats a 0 to 99 roll. For example,
            // a buff of 30 wins on rolls 0 to 29, a 30 percent chance. A doubled reward shows both
            // flyers with 2, otherwise one flyer shows with 1.
            if (GameServer.ServerTime < m_DoubleRewardsOverTime || HeroForm.instance.m_RewardServerBuff > 0 && HeroForm.instance.m_RewardServerBuff> UnityEngine.Random.Range(0, 100))
            {
                m_DoubleRewards = true;
                m_FlyReward[0].Show(2);
                m_FlyReward[1].Show(2);
            }
            else
            {
                m_DoubleRewards = false;
                m_FlyReward[0].Show(1);
            }
            StartCoroutine(FlyRewardShow());
        }
    }

    /// <summary>
    /// Calls BeforeReportBattle every m_saveWaitTime seconds, forever, by restarting itself after
    /// each call.
    /// </summary>
    IEnumerator ServerSave()
    {
        yield return new WaitForSeconds(m_saveWaitTime);
        BeforeReportBattle();
        StartCoroutine(ServerSave());
    }

	/// <summary>
	///  轉生處理
	/// i_isRank -> 是否代表以上榜狀態進入轉生
	/// </summary>
    public void HeroReincarnGO(bool i_isRank )
    {
        
        // Level, level points, pets, skills, hero damage, spend cost and coins are all reset here,
        // before the animation starts. The later steps read these values.
        m_ReturnRank = i_isRank;
        PXSave.instance.LastTransTime = GameServer.ServerTime;
        m_Clontrol.m_OfflineCoinBtn.SetActive(false);
        m_Clontrol.m_BossBut.SetActive(false);
		PXSave.instance.IsKillBoss = false;
        m_isReward = false;
        PXSave.instance.NowLevel = 0;
        m_LevelPoint = 0;

		m_PetCount =0;
        m_CharacterLV = 1;

        PetForm.ResetPet();
        HeroSkillForm.ResetSkill();
        HeroForm.instance.m_AttackDamage = 1;
        HeroForm.instance.m_SpendCoin = 5;

        // Fetches ten instances of each touch-attack effect from the pool and closes them.
        for (int i = 0; i < 10; i++)
        {
            NewAttackTouchEffect _Touch = ObjectPool.instance.GetObj<NewAttackTouchEffect>("TouchAttack1");
            NewAttackTouchEffect _Touch2 = ObjectPool.instance.GetObj<NewAttackTouchEffect>("TouchAttack2");
            _Touch.Close();
            _Touch2.Close();
        }

        PXSave.instance.ReincarnCount = PXSave.instance.ReincarnCount+1d;

        //更新排行狀態
        GameServer.playerStats["pstate"].AsDouble = m_isRank;

        PXSave.instance.coin = 0;
        // Zeroes coins on the server as well as locally. NowUpdateUI handles the reply.
        GameServer.statsQuery(new StatsQuery(StatsAction.set, "coin", 0), NowUpdateUI);
        PXSave.pay(InGameCurrency.coin, 0);
		// The flag is set just before the report. PXSave.save runs after it.
		m_isBeforeReportBattle = true;
		BeforeReportBattle ();
		PXSave.save(true);
        StartCoroutine(ReincarnAnimation());
    }

    /// <summary>
    /// Slides the top and bottom UI off screen, plays the rebirth effect, and closes and levels the
    /// active pets. It lifts the character into the effect and fades in the rebirth count message.
    /// Then it rebuilds the first level with a random monster type, brings the character back down,
    /// and slides the UI back in. Finally it restarts the reward timer and handles the hero unlock
    /// and tutorial checks.
    /// </summary>
    IEnumerator ReincarnAnimation()
    {
        m_TouchPanel.SetActive(false);
        m_NowBakemono.Close();
        float _TopY = Mathf.Min(m_Clontrol.m_TopUI.localPosition.y, 700);
        float _BotY = Mathf.Max(m_Clontrol.m_BotUI.localPosition.y, -700);
        // Each fixed step moves the bars 20 percent of the way toward ±700. CeilToInt ends the
        // loop once the top bar rounds up to 700 (for example, 699.2) or the bottom bar to −700.
        while (Mathf.CeilToInt(_TopY) < 700 && Mathf.CeilToInt(_BotY) > -700)
        {
            _TopY = Mathf.Min(m_Clontrol.m_TopUI.localPosition.y, 700);
            _BotY = Mathf.Max(m_Clontrol.m_BotUI.localPosition.y, -700);
            m_Clontrol.m_TopUI.localPosition = Vector3.Lerp(new Vector3(0, _TopY, 0), new Vector3(0, 700, 0), 0.2f);
            m_Clontrol.m_BotUI.localPosition = Vector3.Lerp(new Vector3(0, _BotY, 0), new Vector3(0, -700, 0), 0.2f);
            yield return new WaitForFixedUpdate();
        }

        m_ReturnRank = false;

        yield return new WaitForSeconds(0.1f);
        GFXS _RE = ObjectPool.instance.GetObj<GFXS>("ReincarnEffect");
        _RE.SetOpen(new Vector3(0, 0.65f, -0.5f));
        yield return new WaitForSeconds(0.5f);
		// Pet 0 keeps its summon item UI. Inactive pets are skipped with no delay, and each active
		// one is closed, levelled and given a sound 0.1 seconds apart.
		for (int i = 0; i < m_Pet.Length; i++) {
            if (i >= 1) {
                m_Clontrol.m_SummonPetField.m_Item[i].CloseUI();
            }

			if (m_Pet [i].gameObject.activeSelf) {
				m_Pet [i].ClosePet ();
				m_Pet [i].PetLevelUP ();
				MasterAudio.PlaySoundAndForget ("RePetC");
			} else {
				continue;
			}

			yield return new WaitForSeconds (0.1f);
		}
        MasterAudio.PlaySoundAndForget("Re");
        yield return new WaitForSeconds(0.1f);
        float _ChY = Mathf.Min(m_NowCharacter.transform.position.y, _RE.transform.position.y);

        if (HeroForm.m_1xx != null)
            HeroForm.m_1xx.SetOpen(m_NowCharacter.transform.position);
        if (HeroForm.m_3xx != null)
            HeroForm.m_3xx.SetOpen(m_NowCharacter.transform.position);

        // The character rises 5.5 percent of the remaining distance per step, until it is within
        // 0.01 of the effect's height.
        while (_ChY < _RE.transform.position.y - 0.01f)
        {
            _ChY = Mathf.Min(m_NowCharacter.transform.position.y, _RE.transform.position.y);
            m_NowCharacter.transform.position = Vector3.Lerp(new Vector3(0, _ChY, 0), new Vector3(0, _RE.transform.position.y, 0), 0.055f);
            yield return new WaitForFixedUpdate();
        }
        m_NowCharacter.CloseCharacter();
        if (HeroForm.m_1xx != null)
            HeroForm.m_1xx.SetClose();
        if (HeroForm.m_2xx != null)
            HeroForm.m_2xx.SetClose();
        if (HeroForm.m_3xx != null)
            HeroForm.m_3xx.SetClose();
        if (HeroForm.m_5xx != null)
            HeroForm.m_5xx.SetClose();
        if (HeroForm.m_6xx != null)
            HeroForm.m_6xx.SetClose();

        yield return new WaitForSeconds(0.1f);
        float _color = Mathf.Min(m_LevelSceneBG.m_Reflective.color.a + Time.deltaTime, 1f);
        while (_color != 1f)
        {
            // Eases the reflective overlay toward full alpha, moving a tenth of the way from
            // (alpha + delta) to 1 on each step, clamped at 1.
            _color = Mathf.Min(Mathf.Lerp(m_LevelSceneBG.m_Reflective.color.a + Time.deltaTime, 1f, 0.1f), 1f);
            m_LevelSceneBG.m_Reflective.color = new Color(_color, _color, _color, _color);
            yield return new WaitForFixedUpdate();
        }
        m_LevelSceneBG.m_LevelMassageTxt.text = "[FF0000]" + TextLocalization.Language.text("cohtap023") + "[-] [AAAAAA]" + PXSave.instance.ReincarnCount + "[-]";
        float _color1 = Mathf.Min(m_LevelSceneBG.m_LevelMassageFrom.color.a + Time.deltaTime, 1f);
        while (_color1 != 1f)
        {
            _color1 = Mathf.Min(m_LevelSceneBG.m_LevelMassageFrom.color.a + Time.deltaTime, 1f);
            m_LevelSceneBG.m_LevelMassageFrom.color = new Color(_color1, _color1, _color1, _color1);
            yield return new WaitForFixedUpdate();
        }

        _RE.SetClose();

        // After HeroReincarnGO, NowLevel and m_LevelPoint are both 0. So _level is 1, _scenes is
        // 0, and type 2 comes only when m_LevelPointMax is 0 or less.
        if (m_LevelPoint >= m_LevelPointMax)
        {
            m_isType = 2;
            m_LevelPoint = m_LevelPointMax;
        }
        else
        {
            m_isType = 0;
        }

        int _level = (int)PXSave.instance.NowLevel + 1;
        int _scenes = ((int)PXSave.instance.NowLevel / 5) % m_LevelSceneBG.m_BGList.Length;

        m_LevelSceneBG.m_Effect.SetActive(true);
        yield return new WaitForSeconds(1f);
        ExChangeLevel(_scenes);

        yield return new WaitForSeconds(0.5f);

        // Coins are zeroed again after the level change, locally and on the server.
        PXSave.instance.coin = 0;
        PXSave.pay(InGameCurrency.coin, 0);

        GameServer.statsQuery(new StatsQuery(StatsAction.set, "coin", 0), NowUpdateUI);


        //怪物隨機取得
        m_BakemonoType = UnityEngine.Random.Range(0, 6);
        // Range with int bounds excludes 6, so the monster type is 0 to 5.
        m_LevelBakemono.BakamonoInit(m_LevelSceneBG.m_NowBGT.m_MapNumber, m_BakemonoType);


        // For a boss, a level that is a multiple of 5 is labelled POWER, and any other level MINI.
        if (m_isType != 2)
        {
            m_Clontrol.m_LevelPointLabel.text = m_LevelPoint + " / " + m_LevelPointMax;
            m_Clontrol.m_LevelLabel.text = ((int)PXSave.instance.NowLevel + 1).ToString();
        }
        else if (m_isType == 2 && _level % 5 != 0)
        {
            m_Clontrol.m_LevelPointLabel.text = "BOSS";
            m_Clontrol.m_LevelLabel.text = "MINI";
        }
        else if (m_isType == 2 && _level % 5 == 0)
        {
            m_Clontrol.m_LevelPointLabel.text = "BOSS";
            m_Clontrol.m_LevelLabel.text = "POWER";
        }
        m_LevelSceneBG.m_Effect.SetActive(false);
        while (_color1 != 0f)
        {
            _color1 = Mathf.Max(m_LevelSceneBG.m_LevelMassageFrom.color.a - Time.deltaTime, 0);
            m_LevelSceneBG.m_LevelMassageFrom.color = new Color(_color1, _color1, _color1, _color1);
            yield return new WaitForFixedUpdate();
        }
        while (_color != 0f)
        {
            _color = Mathf.Max(m_LevelSceneBG.m_Reflective.color.a - Time.deltaTime, 0);
            m_LevelSceneBG.m_Reflective.color = new Color(_color, _color, _color, _color);
            yield return new WaitForFixedUpdate();
        }

        yield return new WaitForSeconds(0.5f);
        m_NowCharacter = m_AllCharacter[m_Character];
        m_NowCharacter.OpenCharacter();
        if (HeroForm.m_1xx != null)
            HeroForm.m_1xx.SetOpen(m_NowCharacter.transform.position);
        if (HeroForm.m_2xx != null)
            HeroForm.m_2xx.SetOpen(m_NowCharacter.transform.position);
        if (HeroForm.m_3xx != null)
            HeroForm.m_3xx.SetOpen(m_NowCharacter.transform.position);
        if (HeroForm.m_5xx != null)
            HeroForm.m_5xx.SetOpen(m_NowCharacter.transform.position);
        if (HeroForm.m_6xx != null)
            HeroForm.m_6xx.SetOpen(m_NowCharacter.transform.position);

        // Starts the character at local y −850 and eases it 5 percent per step toward −35. The int
        // cast truncates toward zero, so −35.9 reads as −35 and ends the loop.
        m_NowCharacter.transform.localPosition = new Vector3(0, -850, 0);
        yield return new WaitForSeconds(0.5f);
        int _ChY1 = Mathf.Min((int)m_NowCharacter.transform.localPosition.y, -35);
        while (_ChY1 < -35)
        {
            _ChY1 = Mathf.Min((int)m_NowCharacter.transform.localPosition.y, -35);
            m_NowCharacter.transform.localPosition = Vector3.Lerp(new Vector3(0, _ChY1, 0), new Vector3(0, -35, 0), 0.05f);
            yield return new WaitForFixedUpdate();
        }
        if (HeroForm.m_1xx != null)
            HeroForm.m_1xx.SetClose();
        if (HeroForm.m_3xx != null)
            HeroForm.m_3xx.SetClose();

        for (int i = 0; i < m_Clontrol.m_HeroSkill.Length; i++)
        {
            m_Clontrol.m_HeroSkill[i].SetSkill(m_Character);
        }

        StartCoroutine(NextBakemono(m_isType));
        UpdateUI(null, null);
        Vector3 _Pos = Vector3.zero;
        // The bars return to ±100 on NewMobile screens and to 0 otherwise.
        if (m_Screen == ScreenRatio.NewMobile)
        {
            _Pos = new Vector3(0, 100, 0);
        }
        else
        {
            _Pos = new Vector3(0, 0, 0);
        }

        _TopY = Mathf.Max((int)m_Clontrol.m_TopUI.localPosition.y, (int)_Pos.y);
        _BotY = Mathf.Min((int)m_Clontrol.m_BotUI.localPosition.y, (int)-_Pos.y);
        while (_TopY > _Pos.y && _BotY < -_Pos.y)
        {
            _TopY = Mathf.Max((int)m_Clontrol.m_TopUI.localPosition.y, (int)_Pos.y);
            _BotY = Mathf.Min((int)m_Clontrol.m_BotUI.localPosition.y, (int)-_Pos.y);
            m_Clontrol.m_TopUI.localPosition = Vector3.Lerp(new Vector3(0, _TopY, 0), new Vector3(0, _Pos.y, 0), 0.2f);
            m_Clontrol.m_BotUI.localPosition = Vector3.Lerp(new Vector3(0, _BotY, 0), new Vector3(0, -_Pos.y, 0), 0.2f);
            yield return new WaitForFixedUpdate();
        }
        // The flag must be true before the restart, or FlyRewardShow would stop after its first
        // wait.
        m_isReward = true;
        StartCoroutine(FlyRewardShow());

        // Hero 4 is granted when there are at least 20 rebirths, it is not owned yet, and
        // m_ChangeCharacter4 is set. The save and report happen before EarnHero.
        if (PXSave.instance.ReincarnCount >= 20)
        {
            if (PXSave.instance.Heros[4] != true)
            {
                if (m_ChangeCharacter4)
                {
                    PXSave.instance.NowHeros = PXSave.instance.NowHeros + 1;
                    PXSave.instance.Heros[4] = true;
                    PXSave.save(true);
					BeforeReportBattle ();
                    HeroCharacter.EarnHero(4);
                    
                }
            }
        }

        // Moves the tutorial to step 8 when trophy 6 is collected but trophy 7 is not achieved.
        if (NewAtvice.TeachTrophy[6].collected && !NewAtvice.TeachTrophy[7].achieved)
        {
            PXSave.instance.TeachProgress = 8;
            BeforeReportBattle();
        }
    }

    /// <summary>
    /// Resets m_Dps to zero once a second, without end.
    /// </summary>
    IEnumerator DpsUpdate()
    {
		while (true) {
			
			m_Dps = (0);
			yield return new WaitForSeconds (1f);
		}
    }

    /// <summary>
    /// Does nothing while the tap panel is hidden. A fresh click hits once with the hold flag
    /// false. Holding the button repeats hits with the flag true, but only while server time is
    /// before m_CashSkillTouchOverTime and outside weekly/activity boss scenes.
    /// </summary>
    void MouseInput()
    {
        if (!m_TouchPanel.activeSelf)
        {
            return;
        }

        if (Input.GetMouseButtonDown(0))
        {
            Ray _ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit _hit;
            if (Physics.Raycast(_ray, out _hit, 100f))
            {
                TouchDamage(_hit.collider.name, false);
            }
        }
        else if (Input.GetMouseButton(0) && GameServer.ServerTime < m_CashSkillTouchOverTime)
        {
            // Frame deltas add up in m_TouchTime, and a hit fires once the total reaches 0.03,
            // which also resets it. At about 0.0167 seconds per frame, two frames add up to 0.033,
            // so the third frame fires.
            if (m_TouchTime >= 0.03)
            {
                m_TouchTime = 0f;
            }
            else
            {
                m_TouchTime += Time.deltaTime;
                return;
            }

            Ray _ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit _hit;
            if (Physics.Raycast(_ray, out _hit, 100f) && !m_WeekOrActivityBossScene)
            {
                TouchDamage(_hit.collider.name, true);
            }
        }
    }

    /// <summary>
    /// Reads only the first touch. A new touch hits once, and a held or moving touch repeats hits
    /// under the same timer and throttle rules as the mouse. The ray is built from
    /// Input.mousePosition, not from the touch's own position.
    /// </summary>
    void MobileInput()
    {
        if (!m_TouchPanel.activeSelf)
        {
            return;
        }

        if (Input.touchCount <= 0)
        {
            return;
        }

        if (Input.touches[0].phase == TouchPhase.Began)
        {
            Ray _ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit _hit;
            if (Physics.Raycast(_ray, out _hit, 100f))
            {
                TouchDamage(_hit.collider.name, false);
            }
        }
        else if (Input.touches[0].phase == TouchPhase.Stationary || Input.touches[0].phase == TouchPhase.Moved)
        {
            if (GameServer.ServerTime < m_CashSkillTouchOverTime)
            {
                // The ray is built before the throttle check, so frames that return early still
                // build it.
                Ray _ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                if (m_TouchTime >= 0.03)
                {
                    m_TouchTime = 0f;
                }
                else
                {
                    m_TouchTime += Time.deltaTime;
                    return;
                }

                RaycastHit _hit;
                if (Physics.Raycast(_ray, out _hit, 100f) && !m_WeekOrActivityBossScene)
                {
                    TouchDamage(_hit.collider.name, true);
                }
            }
        }
    }
}
