/*
 * Sets up pooled visual effects and switches between the feature tabs of one shared panel.
 * EffectSetting registers every effect prefab with ObjectPool.instance by name, so later code can
 * request each one by that same name. Each tab handler shares the m_NowMenu index and the
 * m_Clontrol panel references. A click on a different tab opens that tab's field, closes the
 * others, shows the panel and moves m_info aside, then may call the ads controller at random. A
 * click on the tab that is already current only toggles the panel's visibility and moves m_info
 * between two fixed spots.
 */
using UnityEngine;

public partial class PxTapGameControl : MonoBehaviour {

    #region Sprites, Effects

    /// <summary>
    /// Registers each effect with the pool under a component type, a name, an empty string and a
    /// count. A name passed here must match exactly what the spawning code asks for later. What
    /// happens when a name is registered twice depends on ObjectPool, so call this once unless that
    /// behaviour is checked.
    /// </summary>
    void EffectSetting()
    {
        // The count differs per entry: 2 here and 15 for the two touch effects below, while most
        // later entries pass 1. Changing a count changes only what is handed to the pool for that
        // one name.
        ObjectPool.instance.RegisterObj<GFX>("BakemonoDeath", "", 2);
        ObjectPool.instance.RegisterObj<GFX>("Touch_Tap", "", 15);
        ObjectPool.instance.RegisterObj<GFX>("Touch_Ton", "", 15);

        // Entries are registered under either GFX or GFXS. Each name keeps the type given here, so
        // switching a name's type also changes which component the pool is registering for it.
        ObjectPool.instance.RegisterObj<GFXS>("Finger", "", 1);

        // Buff, cast and skill names come in groups that share one numeric suffix (0 to 4). Within
        // a group the type argument is not uniform: Buff0, Skill10 and Skill11_Cast use GFX, while
        // Buff1 and Skill13_Cast use GFXS.
        ObjectPool.instance.RegisterObj<GFX>("Buff0", "", 1);
        ObjectPool.instance.RegisterObj<GFXS>("Skill10_Cast", "", 5);
        ObjectPool.instance.RegisterObj<GFX>("Skill10", "", 1);
        ObjectPool.instance.RegisterObj<GFXS>("Skill20", "", 1);

        ObjectPool.instance.RegisterObj<GFXS>("Buff1", "", 1);
        ObjectPool.instance.RegisterObj<GFXS>("Buff1s", "", 1);
        ObjectPool.instance.RegisterObj<GFX>("Skill11_Cast", "", 1);
        ObjectPool.instance.RegisterObj<GFX>("Skill11", "", 1);
        ObjectPool.instance.RegisterObj<GFXS>("Skill21", "", 1);

        ObjectPool.instance.RegisterObj<GFXS>("Buff2", "", 1);
        ObjectPool.instance.RegisterObj<GFXS>("Buff2s", "", 1);
        ObjectPool.instance.RegisterObj<GFXS>("Skill12", "", 1);
        ObjectPool.instance.RegisterObj<GFXS>("Skill22", "", 1);

        ObjectPool.instance.RegisterObj<GFXS>("Buff3", "", 1);
        ObjectPool.instance.RegisterObj<GFXS>("Buff3s", "", 1);
        ObjectPool.instance.RegisterObj<GFXS>("Skill13_Cast", "", 1);
        ObjectPool.instance.RegisterObj<GFXS>("Skill13", "", 1);
        ObjectPool.instance.RegisterObj<GFXS>("Skill23", "", 1);

        ObjectPool.instance.RegisterObj<GFXS>("Buff4", "", 1);
        ObjectPool.instance.RegisterObj<GFXS>("Buff4s", "", 1);
        ObjectPool.instance.RegisterObj<GFX>("Skill14_Cast", "", 1);
        ObjectPool.instance.RegisterObj<GFX>("Skill14", "", 1);
        ObjectPool.instance.RegisterObj<GFXS>("Skill24", "", 1);

        // Skill3, Skill4, Skill5, SkillF and SkillG stand outside the numbered groups above. Each
        // is registered under GFXS with a count of 1.
        ObjectPool.instance.RegisterObj<GFXS>("Skill3", "", 1);
        ObjectPool.instance.RegisterObj<GFXS>("Skill4", "", 1);
        ObjectPool.instance.RegisterObj<GFXS>("Skill5", "", 1);
        ObjectPool.instance.RegisterObj<GFXS>("SkillF", "", 1);
        ObjectPool.instance.RegisterObj<GFXS>("SkillG", "", 1);

        // This group passes larger counts than the skill entries: 10 for LevelUP and Summon, and
        // 33 for Rebirth.
        ObjectPool.instance.RegisterObj<GFX>("LevelUP", "", 10);
        ObjectPool.instance.RegisterObj<GFX>("Summon", "", 10);
        ObjectPool.instance.RegisterObj<GFX>("Rebirth", "", 33);
        ObjectPool.instance.RegisterObj<GFX>("RewardBoom", "", 5);

        ObjectPool.instance.RegisterObj<GFXS>("BossSkill", "", 1);
        ObjectPool.instance.RegisterObj<GFX>("BossSkillHIT", "", 1);

        // The three Acquire entries share the GFXS type but get different counts: 10 for the coin
        // entry and 2 for each of the other two.
        ObjectPool.instance.RegisterObj<GFXS>("AcquireSkillBuff", "", 2);
        ObjectPool.instance.RegisterObj<GFXS>("AcquireCoinBuff", "", 10);
        ObjectPool.instance.RegisterObj<GFXS>("AcquireGemBuff", "", 2);

        ObjectPool.instance.RegisterObj<GFX>("CashSkill2", "", 5);
        ObjectPool.instance.RegisterObj<GFXS>("ReincarnEffect", "", 1);

        // The pet laser entries each get their own count, from 5 for PetLaser_B up to 18 for
        // PetLaser_RB. PetLaser_HIT gets 40, the largest count in this method.
        ObjectPool.instance.RegisterObj<GFX>("PetLaser_R", "", 15);
        ObjectPool.instance.RegisterObj<GFX>("PetLaser_B", "", 5);
        ObjectPool.instance.RegisterObj<GFX>("PetLaser_G", "", 6);
        ObjectPool.instance.RegisterObj<GFX>("PetLaser_Y", "", 8);
        ObjectPool.instance.RegisterObj<GFX>("PetLaser_RB", "", 18);
        ObjectPool.instance.RegisterObj<GFX>("PetLaser_HIT", "", 40);

        ObjectPool.instance.RegisterObj<GFXS>("TonTon", "", 1);

        // The touch and slide attack entries are registered under NewAttackTouchEffect and
        // NewAttackSlideEffect, not GFX or GFXS. Code that spawns them by name gets objects of
        // that type.
        ObjectPool.instance.RegisterObj<NewAttackTouchEffect>("TouchAttack1", "", 5);
        ObjectPool.instance.RegisterObj<NewAttackTouchEffect>("TouchAttack2", "", 10);
        ObjectPool.instance.RegisterObj<GFX>("NewAttackBoom", "", 3);

        ObjectPool.instance.RegisterObj<NewAttackSlideEffect>("SlideAttack1", "", 2);

        ObjectPool.instance.RegisterObj<GFX>("NewAttackRedChopped", "", 3);
        ObjectPool.instance.RegisterObj<GFX>("NewAttackBlackChopped", "", 3);

        ObjectPool.instance.RegisterObj<GFXS>("EmLevelUP", "", 10);

        ObjectPool.instance.RegisterObj<GFX>("BuyItem", "", 5);

        ObjectPool.instance.RegisterObj<GFX>("EMEranS", "", 2);
        ObjectPool.instance.RegisterObj<GFX>("EMEranA", "", 2);

        // The L and R prefixed entries form matched pairs with equal counts: 6 each for this pair
        // and 2 each for the GK pair below.
        ObjectPool.instance.RegisterObj<GFX>("Latkmahon", "", 6);
        ObjectPool.instance.RegisterObj<GFX>("Ratkmahon", "", 6);

        ObjectPool.instance.RegisterObj<GFX>("GKLatkmahon", "", 2);
        ObjectPool.instance.RegisterObj<GFX>("GKRatkmahon", "", 2);

        // The purely numeric names are registered in blocks: 100 to 130, 201 to 211, 301 to 313,
        // 400 to 410, 501 to 516 and 601 to 610. Every block except the 400s uses GFXS with a
        // count of 1.
        ObjectPool.instance.RegisterObj<GFXS>("100", "", 1);
        ObjectPool.instance.RegisterObj<GFXS>("101", "", 1);
        ObjectPool.instance.RegisterObj<GFXS>("102", "", 1);
        ObjectPool.instance.RegisterObj<GFXS>("103", "", 1);
        ObjectPool.instance.RegisterObj<GFXS>("104", "", 1);
        ObjectPool.instance.RegisterObj<GFXS>("105", "", 1);
        ObjectPool.instance.RegisterObj<GFXS>("106", "", 1);
        ObjectPool.instance.RegisterObj<GFXS>("107", "", 1);
        ObjectPool.instance.RegisterObj<GFXS>("108", "", 1);
        ObjectPool.instance.RegisterObj<GFXS>("109", "", 1);
        ObjectPool.instance.RegisterObj<GFXS>("110", "", 1);
        ObjectPool.instance.RegisterObj<GFXS>("111", "", 1);
        ObjectPool.instance.RegisterObj<GFXS>("112", "", 1);
        ObjectPool.instance.RegisterObj<GFXS>("113", "", 1);
        ObjectPool.instance.RegisterObj<GFXS>("114", "", 1);
        ObjectPool.instance.RegisterObj<GFXS>("115", "", 1);
        ObjectPool.instance.RegisterObj<GFXS>("116", "", 1);
        ObjectPool.instance.RegisterObj<GFXS>("117", "", 1);
        ObjectPool.instance.RegisterObj<GFXS>("118", "", 1);
        ObjectPool.instance.RegisterObj<GFXS>("119", "", 1);
        ObjectPool.instance.RegisterObj<GFXS>("120", "", 1);
        ObjectPool.instance.RegisterObj<GFXS>("121", "", 1);
        ObjectPool.instance.RegisterObj<GFXS>("122", "", 1);
        ObjectPool.instance.RegisterObj<GFXS>("123", "", 1);
        ObjectPool.instance.RegisterObj<GFXS>("124", "", 1);
        ObjectPool.instance.RegisterObj<GFXS>("125", "", 1);
        ObjectPool.instance.RegisterObj<GFXS>("126", "", 1);
        ObjectPool.instance.RegisterObj<GFXS>("127", "", 1);
        ObjectPool.instance.RegisterObj<GFXS>("128", "", 1);
        ObjectPool.instance.RegisterObj<GFXS>("129", "", 1);
        ObjectPool.instance.RegisterObj<GFXS>("130", "", 1);
        // This block of eleven names (201 to 211) follows the same pattern of GFXS with a count of
        // 1. Its names are mirrored later under the ShowEF folder.
        ObjectPool.instance.RegisterObj<GFXS>("201", "", 1);
        ObjectPool.instance.RegisterObj<GFXS>("202", "", 1);
        ObjectPool.instance.RegisterObj<GFXS>("203", "", 1);
        ObjectPool.instance.RegisterObj<GFXS>("204", "", 1);
        ObjectPool.instance.RegisterObj<GFXS>("205", "", 1);
        ObjectPool.instance.RegisterObj<GFXS>("206", "", 1);
        ObjectPool.instance.RegisterObj<GFXS>("207", "", 1);
        ObjectPool.instance.RegisterObj<GFXS>("208", "", 1);
        ObjectPool.instance.RegisterObj<GFXS>("209", "", 1);
        ObjectPool.instance.RegisterObj<GFXS>("210", "", 1);
        ObjectPool.instance.RegisterObj<GFXS>("211", "", 1);
        // This block of thirteen names (301 to 313) keeps the pattern of GFXS with a count of 1.
        ObjectPool.instance.RegisterObj<GFXS>("301", "", 1);
        ObjectPool.instance.RegisterObj<GFXS>("302", "", 1);
        ObjectPool.instance.RegisterObj<GFXS>("303", "", 1);
        ObjectPool.instance.RegisterObj<GFXS>("304", "", 1);
        ObjectPool.instance.RegisterObj<GFXS>("305", "", 1);
        ObjectPool.instance.RegisterObj<GFXS>("306", "", 1);
        ObjectPool.instance.RegisterObj<GFXS>("307", "", 1);
        ObjectPool.instance.RegisterObj<GFXS>("308", "", 1);
        ObjectPool.instance.RegisterObj<GFXS>("309", "", 1);
        ObjectPool.instance.RegisterObj<GFXS>("310", "", 1);
        ObjectPool.instance.RegisterObj<GFXS>("311", "", 1);
        ObjectPool.instance.RegisterObj<GFXS>("312", "", 1);
        ObjectPool.instance.RegisterObj<GFXS>("313", "", 1);
        // The 400 to 410 block is the only numeric block registered under GFX, and it passes a
        // count of 10 for each name instead of 1.
        ObjectPool.instance.RegisterObj<GFX>("400", "", 10);
        ObjectPool.instance.RegisterObj<GFX>("401", "", 10);
        ObjectPool.instance.RegisterObj<GFX>("402", "", 10);
        ObjectPool.instance.RegisterObj<GFX>("403", "", 10);
        ObjectPool.instance.RegisterObj<GFX>("404", "", 10);
        ObjectPool.instance.RegisterObj<GFX>("405", "", 10);
        ObjectPool.instance.RegisterObj<GFX>("406", "", 10);
        ObjectPool.instance.RegisterObj<GFX>("407", "", 10);
        ObjectPool.instance.RegisterObj<GFX>("408", "", 10);
        ObjectPool.instance.RegisterObj<GFX>("409", "", 10);
        ObjectPool.instance.RegisterObj<GFX>("410", "", 10);
        // This block runs from 501 to 516, sixteen names, each under GFXS with a count of 1.
        ObjectPool.instance.RegisterObj<GFXS>("501", "", 1);
        ObjectPool.instance.RegisterObj<GFXS>("502", "", 1);
        ObjectPool.instance.RegisterObj<GFXS>("503", "", 1);
        ObjectPool.instance.RegisterObj<GFXS>("504", "", 1);
        ObjectPool.instance.RegisterObj<GFXS>("505", "", 1);
        ObjectPool.instance.RegisterObj<GFXS>("506", "", 1);
        ObjectPool.instance.RegisterObj<GFXS>("507", "", 1);
        ObjectPool.instance.RegisterObj<GFXS>("508", "", 1);
        ObjectPool.instance.RegisterObj<GFXS>("509", "", 1);
        ObjectPool.instance.RegisterObj<GFXS>("510", "", 1);
        ObjectPool.instance.RegisterObj<GFXS>("511", "", 1);
        ObjectPool.instance.RegisterObj<GFXS>("512", "", 1);
        ObjectPool.instance.RegisterObj<GFXS>("513", "", 1);
        ObjectPool.instance.RegisterObj<GFXS>("514", "", 1);
        ObjectPool.instance.RegisterObj<GFXS>("515", "", 1);
        ObjectPool.instance.RegisterObj<GFXS>("516", "", 1);
        // The last numeric block covers 601 to 610, ten names under GFXS with a count of 1.
        ObjectPool.instance.RegisterObj<GFXS>("601", "", 1);
        ObjectPool.instance.RegisterObj<GFXS>("602", "", 1);
        ObjectPool.instance.RegisterObj<GFXS>("603", "", 1);
        ObjectPool.instance.RegisterObj<GFXS>("604", "", 1);
        ObjectPool.instance.RegisterObj<GFXS>("605", "", 1);
        ObjectPool.instance.RegisterObj<GFXS>("606", "", 1);
        ObjectPool.instance.RegisterObj<GFXS>("607", "", 1);
        ObjectPool.instance.RegisterObj<GFXS>("608", "", 1);
        ObjectPool.instance.RegisterObj<GFXS>("609", "", 1);
        ObjectPool.instance.RegisterObj<GFXS>("610", "", 1);

        // Each numeric name above has a ShowEF/ef counterpart with the same number, and each
        // counterpart passes a count of 1. Adding a numeric effect above means adding its ShowEF
        // entry here too, or that name will have no ShowEF version in the pool.
        ObjectPool.instance.RegisterObj<GFXS>("ShowEF/ef100", "", 1);
        ObjectPool.instance.RegisterObj<GFXS>("ShowEF/ef101", "", 1);
        ObjectPool.instance.RegisterObj<GFXS>("ShowEF/ef102", "", 1);
        ObjectPool.instance.RegisterObj<GFXS>("ShowEF/ef103", "", 1);
        ObjectPool.instance.RegisterObj<GFXS>("ShowEF/ef104", "", 1);
        ObjectPool.instance.RegisterObj<GFXS>("ShowEF/ef105", "", 1);
        ObjectPool.instance.RegisterObj<GFXS>("ShowEF/ef106", "", 1);
        ObjectPool.instance.RegisterObj<GFXS>("ShowEF/ef107", "", 1);
        ObjectPool.instance.RegisterObj<GFXS>("ShowEF/ef108", "", 1);
        ObjectPool.instance.RegisterObj<GFXS>("ShowEF/ef109", "", 1);
        ObjectPool.instance.RegisterObj<GFXS>("ShowEF/ef110", "", 1);
        ObjectPool.instance.RegisterObj<GFXS>("ShowEF/ef111", "", 1);
        ObjectPool.instance.RegisterObj<GFXS>("ShowEF/ef112", "", 1);
        ObjectPool.instance.RegisterObj<GFXS>("ShowEF/ef113", "", 1);
        ObjectPool.instance.RegisterObj<GFXS>("ShowEF/ef114", "", 1);
        ObjectPool.instance.RegisterObj<GFXS>("ShowEF/ef115", "", 1);
        ObjectPool.instance.RegisterObj<GFXS>("ShowEF/ef116", "", 1);
        ObjectPool.instance.RegisterObj<GFXS>("ShowEF/ef117", "", 1);
        ObjectPool.instance.RegisterObj<GFXS>("ShowEF/ef118", "", 1);
        ObjectPool.instance.RegisterObj<GFXS>("ShowEF/ef119", "", 1);
        ObjectPool.instance.RegisterObj<GFXS>("ShowEF/ef120", "", 1);
        ObjectPool.instance.RegisterObj<GFXS>("ShowEF/ef121", "", 1);
        ObjectPool.instance.RegisterObj<GFXS>("ShowEF/ef122", "", 1);
        ObjectPool.instance.RegisterObj<GFXS>("ShowEF/ef123", "", 1);
        ObjectPool.instance.RegisterObj<GFXS>("ShowEF/ef124", "", 1);
        ObjectPool.instance.RegisterObj<GFXS>("ShowEF/ef125", "", 1);
        ObjectPool.instance.RegisterObj<GFXS>("ShowEF/ef126", "", 1);
        ObjectPool.instance.RegisterObj<GFXS>("ShowEF/ef127", "", 1);
        ObjectPool.instance.RegisterObj<GFXS>("ShowEF/ef128", "", 1);
        ObjectPool.instance.RegisterObj<GFXS>("ShowEF/ef129", "", 1);
        ObjectPool.instance.RegisterObj<GFXS>("ShowEF/ef130", "", 1);
        ObjectPool.instance.RegisterObj<GFXS>("ShowEF/ef201", "", 1);
        ObjectPool.instance.RegisterObj<GFXS>("ShowEF/ef202", "", 1);
        ObjectPool.instance.RegisterObj<GFXS>("ShowEF/ef203", "", 1);
        ObjectPool.instance.RegisterObj<GFXS>("ShowEF/ef204", "", 1);
        ObjectPool.instance.RegisterObj<GFXS>("ShowEF/ef205", "", 1);
        ObjectPool.instance.RegisterObj<GFXS>("ShowEF/ef206", "", 1);
        ObjectPool.instance.RegisterObj<GFXS>("ShowEF/ef207", "", 1);
        ObjectPool.instance.RegisterObj<GFXS>("ShowEF/ef208", "", 1);
        ObjectPool.instance.RegisterObj<GFXS>("ShowEF/ef209", "", 1);
        ObjectPool.instance.RegisterObj<GFXS>("ShowEF/ef210", "", 1);
        ObjectPool.instance.RegisterObj<GFXS>("ShowEF/ef211", "", 1);
        ObjectPool.instance.RegisterObj<GFXS>("ShowEF/ef301", "", 1);
        ObjectPool.instance.RegisterObj<GFXS>("ShowEF/ef302", "", 1);
        ObjectPool.instance.RegisterObj<GFXS>("ShowEF/ef303", "", 1);
        ObjectPool.instance.RegisterObj<GFXS>("ShowEF/ef304", "", 1);
        ObjectPool.instance.RegisterObj<GFXS>("ShowEF/ef305", "", 1);
        ObjectPool.instance.RegisterObj<GFXS>("ShowEF/ef306", "", 1);
        ObjectPool.instance.RegisterObj<GFXS>("ShowEF/ef307", "", 1);
        ObjectPool.instance.RegisterObj<GFXS>("ShowEF/ef308", "", 1);
        ObjectPool.instance.RegisterObj<GFXS>("ShowEF/ef309", "", 1);
        ObjectPool.instance.RegisterObj<GFXS>("ShowEF/ef310", "", 1);
        ObjectPool.instance.RegisterObj<GFXS>("ShowEF/ef311", "", 1);
        ObjectPool.instance.RegisterObj<GFXS>("ShowEF/ef312", "", 1);
        ObjectPool.instance.RegisterObj<GFXS>("ShowEF/ef313", "", 1);
        // The ShowEF 400 to 410 entries use GFX, matching their numeric block above. Unlike that
        // block, they pass a count of 1 instead of 10.
        ObjectPool.instance.RegisterObj<GFX>("ShowEF/ef400", "", 1);
        ObjectPool.instance.RegisterObj<GFX>("ShowEF/ef401", "", 1);
        ObjectPool.instance.RegisterObj<GFX>("ShowEF/ef402", "", 1);
        ObjectPool.instance.RegisterObj<GFX>("ShowEF/ef403", "", 1);
        ObjectPool.instance.RegisterObj<GFX>("ShowEF/ef404", "", 1);
        ObjectPool.instance.RegisterObj<GFX>("ShowEF/ef405", "", 1);
        ObjectPool.instance.RegisterObj<GFX>("ShowEF/ef406", "", 1);
        ObjectPool.instance.RegisterObj<GFX>("ShowEF/ef407", "", 1);
        ObjectPool.instance.RegisterObj<GFX>("ShowEF/ef408", "", 1);
        ObjectPool.instance.RegisterObj<GFX>("ShowEF/ef409", "", 1);
        ObjectPool.instance.RegisterObj<GFX>("ShowEF/ef410", "", 1);
        // The remaining ShowEF blocks (501 to 516 and 601 to 610) return to GFXS with a count of
        // 1, as their numeric blocks do.
        ObjectPool.instance.RegisterObj<GFXS>("ShowEF/ef501", "", 1);
        ObjectPool.instance.RegisterObj<GFXS>("ShowEF/ef502", "", 1);
        ObjectPool.instance.RegisterObj<GFXS>("ShowEF/ef503", "", 1);
        ObjectPool.instance.RegisterObj<GFXS>("ShowEF/ef504", "", 1);
        ObjectPool.instance.RegisterObj<GFXS>("ShowEF/ef505", "", 1);
        ObjectPool.instance.RegisterObj<GFXS>("ShowEF/ef506", "", 1);
        ObjectPool.instance.RegisterObj<GFXS>("ShowEF/ef507", "", 1);
        ObjectPool.instance.RegisterObj<GFXS>("ShowEF/ef508", "", 1);
        ObjectPool.instance.RegisterObj<GFXS>("ShowEF/ef509", "", 1);
        ObjectPool.instance.RegisterObj<GFXS>("ShowEF/ef510", "", 1);
        ObjectPool.instance.RegisterObj<GFXS>("ShowEF/ef511", "", 1);
        ObjectPool.instance.RegisterObj<GFXS>("ShowEF/ef512", "", 1);
        ObjectPool.instance.RegisterObj<GFXS>("ShowEF/ef513", "", 1);
        ObjectPool.instance.RegisterObj<GFXS>("ShowEF/ef514", "", 1);
        ObjectPool.instance.RegisterObj<GFXS>("ShowEF/ef515", "", 1);
        ObjectPool.instance.RegisterObj<GFXS>("ShowEF/ef516", "", 1);
        ObjectPool.instance.RegisterObj<GFXS>("ShowEF/ef601", "", 1);
        ObjectPool.instance.RegisterObj<GFXS>("ShowEF/ef602", "", 1);
        ObjectPool.instance.RegisterObj<GFXS>("ShowEF/ef603", "", 1);
        ObjectPool.instance.RegisterObj<GFXS>("ShowEF/ef604", "", 1);
        ObjectPool.instance.RegisterObj<GFXS>("ShowEF/ef605", "", 1);
        ObjectPool.instance.RegisterObj<GFXS>("ShowEF/ef606", "", 1);
        ObjectPool.instance.RegisterObj<GFXS>("ShowEF/ef607", "", 1);
        ObjectPool.instance.RegisterObj<GFXS>("ShowEF/ef608", "", 1);
        ObjectPool.instance.RegisterObj<GFXS>("ShowEF/ef609", "", 1);
        ObjectPool.instance.RegisterObj<GFXS>("ShowEF/ef610", "", 1);

    }

    #endregion;

    /// <summary>
    /// Handles the tab stored as m_NowMenu 0. It either switches to this tab or, if the tab is
    /// already current, toggles the panel. The other three handlers below follow the same steps
    /// with their own index and field.
    /// </summary>
    void OnChMenuButClick(GameObject i_go)
    {
        // If m_NowMenu already holds 0, including when 0 is its starting value, the first click
        // goes to the toggle branch rather than the switch branch.
        if (m_NowMenu != 0)
        {
            // Setting the index first means a second click on this tab takes the else branch and
            // toggles the panel instead of reopening it.
            m_NowMenu = 0;
            // The panel is turned on before the fields change, because an earlier re-click may
            // have hidden it.
            m_Clontrol.m_FeaturesPanelUI.SetActive(true);
            // Exactly one field gets OpenUI and the other four get CloseUI. m_EquipmentField is
            // closed by all four handlers here and opened by none of them.
            m_Clontrol.m_CharacterSkillField.OpenUI();
            m_Clontrol.m_SummonPetField.CloseUI();
            m_Clontrol.m_ArtifactField.CloseUI();
            m_Clontrol.m_OtherItemField.CloseUI();
            m_Clontrol.m_EquipmentField.CloseUI();
            // Sets x to 1000 and copies y and z from this component's own transform, not from
            // m_info's transform.
            m_Clontrol.m_info.transform.localPosition = new Vector3
                (1000, this.transform.localPosition.y, this.transform.localPosition.z);

            // Random.Range with int arguments returns 0 to 99, so the roll passes
            // m_NotAdProbability out of 100 times. For example, with a value of 25 the rolls 0 to
            // 24 pass, which is 25%. A value of 0 or less never passes, and 100 or more always
            // does. Both other conditions must also hold: NowLevel strictly above m_NotAdLevel,
            // and isVIP equal to 0.
            if(Random.Range(0,100) < m_NotAdProbability && PXSave.instance.NowLevel > m_NotAdLevel 
                && PXSave.instance.isVIP == 0)
            {
                // This call is reached only when the player switches to another tab, never when
                // re-clicking the current tab toggles the panel.
                ZallaDexAds.AdsController.BilOsanaShowADS(false, false, false);
            }
        }
        else
        {
            // In this branch m_NowMenu is already 0, so the choice between hiding and showing
            // depends only on the panel's activeSelf state.
            if(m_NowMenu == 0 && m_Clontrol.m_FeaturesPanelUI.activeSelf == true)
            {
                // Hiding the panel leaves each field's open or closed state unchanged, so showing
                // it again returns the same field.
                m_Clontrol.m_FeaturesPanelUI.SetActive(false);
                // While the panel is hidden, m_info sits at the fixed point (0, -100). Only z is
                // copied from this component's transform.
                m_Clontrol.m_info.transform.localPosition = new Vector3
                    (0, -100, this.transform.localPosition.z);
            }
            else if (m_NowMenu == 0 && m_Clontrol.m_FeaturesPanelUI.activeSelf == false)
            {
                // Showing the panel again puts m_info back at x 1000, the same spot used when
                // switching tabs.
                m_Clontrol.m_FeaturesPanelUI.SetActive(true);
                m_Clontrol.m_info.transform.localPosition = new Vector3
                        (1000, this.transform.localPosition.y, this.transform.localPosition.z);
            }
        }
    }
    /// <summary>
    /// Same flow as the handler for index 0, using index 1 and opening m_SummonPetField.
    /// </summary>
    void OnPetMenuButClick(GameObject i_go)
    {
        // A click here while another tab is current switches to index 1. A click while index 1 is
        // already current falls through to the toggle branch.
        if (m_NowMenu != 1)
        {
            m_NowMenu = 1;
            m_Clontrol.m_FeaturesPanelUI.SetActive(true);
            m_Clontrol.m_CharacterSkillField.CloseUI();
            m_Clontrol.m_SummonPetField.OpenUI();
            m_Clontrol.m_ArtifactField.CloseUI();
            m_Clontrol.m_OtherItemField.CloseUI();
            m_Clontrol.m_EquipmentField.CloseUI();
            m_Clontrol.m_info.transform.localPosition = new Vector3
                (1000, this.transform.localPosition.y, this.transform.localPosition.z);

            // The same percentage roll and conditions as the first handler. An ad can therefore
            // happen on any tab switch, not only on a particular tab.
            if (Random.Range(0, 100) < m_NotAdProbability && PXSave.instance.NowLevel > m_NotAdLevel
                && PXSave.instance.isVIP == 0)
            {
                ZallaDexAds.AdsController.BilOsanaShowADS(false, false, false);
            }
        }
        else
        {
            // This toggles the panel the same way as the first handler: hide it and move m_info to
            // (0, -100), or show it and move m_info to x 1000.
            if (m_NowMenu == 1 && m_Clontrol.m_FeaturesPanelUI.activeSelf == true)
            {
                m_Clontrol.m_FeaturesPanelUI.SetActive(false);
                m_Clontrol.m_info.transform.localPosition = new Vector3
                    (0, -100, this.transform.localPosition.z);
            }
            else if (m_NowMenu == 1 && m_Clontrol.m_FeaturesPanelUI.activeSelf == false)
            {
                m_Clontrol.m_FeaturesPanelUI.SetActive(true);
                m_Clontrol.m_info.transform.localPosition = new Vector3
                        (1000, this.transform.localPosition.y, this.transform.localPosition.z);
            }
        }
    }
    /// <summary>
    /// Same flow using index 2 and opening m_ArtifactField, with every other field closed.
    /// </summary>
    void OnAFMenuButClick(GameObject i_go)
    {
        if (m_NowMenu != 2)
        {
            m_NowMenu = 2;
            m_Clontrol.m_FeaturesPanelUI.SetActive(true);
            m_Clontrol.m_CharacterSkillField.CloseUI();
            m_Clontrol.m_SummonPetField.CloseUI();
            m_Clontrol.m_ArtifactField.OpenUI();
            m_Clontrol.m_OtherItemField.CloseUI();
            m_Clontrol.m_EquipmentField.CloseUI();
            m_Clontrol.m_info.transform.localPosition = new Vector3
                (1000, this.transform.localPosition.y, this.transform.localPosition.z);

            // The roll and the level and VIP checks here match the other handlers, so the settings
            // m_NotAdProbability and m_NotAdLevel apply to every tab switch.
            if (Random.Range(0, 100) < m_NotAdProbability && PXSave.instance.NowLevel > m_NotAdLevel
                && PXSave.instance.isVIP == 0)
            {
                ZallaDexAds.AdsController.BilOsanaShowADS(false, false, false);
            }
        }
        else
        {
            // This toggle leaves m_ArtifactField as it was, relying on the OpenUI call made when
            // the tab was switched to.
            if (m_NowMenu == 2 && m_Clontrol.m_FeaturesPanelUI.activeSelf == true)
            {
                m_Clontrol.m_FeaturesPanelUI.SetActive(false);
                m_Clontrol.m_info.transform.localPosition = new Vector3
                    (0, -100, this.transform.localPosition.z);
            }
            else if (m_NowMenu == 2 && m_Clontrol.m_FeaturesPanelUI.activeSelf == false)
            {
                m_Clontrol.m_FeaturesPanelUI.SetActive(true);
                m_Clontrol.m_info.transform.localPosition = new Vector3
                        (1000, this.transform.localPosition.y, this.transform.localPosition.z);
            }
        }
    }
    /// <summary>
    /// Same flow using index 3 and opening m_OtherItemField. It differs from the others only when
    /// the panel is reshown.
    /// </summary>
    void OnOtMenuButClick(GameObject i_go)
    {
        if (m_NowMenu != 3)
        {
            m_NowMenu = 3;
            m_Clontrol.m_FeaturesPanelUI.SetActive(true);
            m_Clontrol.m_CharacterSkillField.CloseUI();
            m_Clontrol.m_SummonPetField.CloseUI();
            m_Clontrol.m_ArtifactField.CloseUI();
            // m_OtherItemField is the one field opened on this switch. The other four fields,
            // m_EquipmentField included, are closed.
            m_Clontrol.m_OtherItemField.OpenUI();
            m_Clontrol.m_EquipmentField.CloseUI();
            m_Clontrol.m_info.transform.localPosition = new Vector3
                (1000, this.transform.localPosition.y, this.transform.localPosition.z);

            // The same roll and conditions as in the other handlers.
            if (Random.Range(0, 100) < m_NotAdProbability && PXSave.instance.NowLevel > m_NotAdLevel
                && PXSave.instance.isVIP == 0)
            {
                ZallaDexAds.AdsController.BilOsanaShowADS(false, false, false);
            }
        }
        else
        {
            // Hiding the panel here works exactly like the other tabs: the panel is turned off and
            // m_info moves to (0, -100).
            if (m_NowMenu == 3 && m_Clontrol.m_FeaturesPanelUI.activeSelf == true)
            {
                m_Clontrol.m_FeaturesPanelUI.SetActive(false);
                m_Clontrol.m_info.transform.localPosition = new Vector3
                    (0, -100, this.transform.localPosition.z);
            }
            else if (m_NowMenu == 3 && m_Clontrol.m_FeaturesPanelUI.activeSelf == false)
            {
                m_Clontrol.m_FeaturesPanelUI.SetActive(true);
                // Unlike the other three handlers, this one calls OpenUI on its field again when
                // the panel is reshown. Any work done in OpenUI therefore runs again for this tab
                // after every hide and show.
                m_Clontrol.m_OtherItemField.OpenUI();
                m_Clontrol.m_info.transform.localPosition = new Vector3
                        (1000, this.transform.localPosition.y, this.transform.localPosition.z);
            }
        }
    }
}
