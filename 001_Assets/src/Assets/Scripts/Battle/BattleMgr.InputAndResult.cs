/*
 * Handles battle input for bringing in support characters and firing character skills, then runs
 * the end-of-wave and end-of-battle sequence. The input methods check shared battle flags
 * (eBattlePhase, isRunning, skillEventStart, changeCharacPos, deadAniPlaying and others) before
 * writing a pending swap into changeCharacNum1/changeCharacNum2 with supportCharacPosEnable, or
 * queuing a skill through nextPlayQueue and RemakePlayQueue. StartCharacWinAnim carries out any
 * pending swap or gem touch, plays the win animations, and then either sets up the next wave or
 * sends a mode-specific result with NetSendData. BattleWin and BattleLose fill the result panel,
 * loading a card image through SetCardTextureFromBundle. GetRankPoint and CheckBattleAchv compute
 * the rank and the achievement bitmask and write them back to NetServiceMgr.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Edelweiss.Coroutine;
using Spine;


public partial class BattleMgr : MonoSingleton<BattleMgr>
{
    /// <summary>
    /// Returns true and records a pending swap of slot mArrIndex with a support slot when the
    /// battle is idle enough to allow it; on any failed check it returns false and writes nothing.
    /// StartCharacWinAnim later reads changeCharacNum1, changeCharacNum2 and supportCharacPosEnable
    /// to run the swap.
    /// </summary>
    public bool MyCharacAutoChangeSupport(int mArrIndex)
    {
        int i;
        // Only used as a found flag; the swap target written below is the fixed value 4 or 5, not
        // the index found.
        int mTemp = -1;

        // Phase 20 is refused here, as it is in CheckEnable_SkillAct.
        int cond = this.eBattlePhase;
        if (cond != 20)
        {
            if (!this.CheckMonsterAllDead())
            {
                if (!this.skillEventStart)
                {
                    if (this.isRunning)
                    {
                        if (!this.changeCharacPos)
                        {
                            if (!this.deadAniPlaying)
                            {
                                if (MonoSingleton<SysDataMgr>.instance.battleMode == BATTLE_MODE.DEFENSE)
                                {
                                    // In DEFENSE mode the only limit is how many support orders
                                    // have been used so far; no characStatus entry is checked, and
                                    // the target is always support slot 4.
                                    if (MonoSingleton<NetServiceMgr>.instance.currDefenseOrder < MonoSingleton<NetServiceMgr>.instance.DEFENCE_SUPP_COUNT)
                                    {
                                        this.changeCharacNum1 = mArrIndex;
                                        this.changeCharacNum2 = 4;
                                        this.supportCharacPosEnable = true;
                                        return true;
                                    }
                                    return false;
                                }
                                else
                                {
                                    i = 0;
                                    while (i < this.characStatus.Length)
                                    {
                                        // The first pass looks for a living, waiting entry with
                                        // supporter 5, so supporter 5 takes priority over
                                        // supporter 4. Example: if the supporter 5 entry is dead
                                        // and the supporter 4 entry is alive and waiting, the
                                        // second pass finds it and changeCharacNum2 becomes 4.
                                        if (this.characStatus[i].alive && this.characStatus[i].supporter == 5 && this.characStatus[i].waiting)
                                        {
                                            mTemp = i;
                                            break;
                                        }
                                        i += 1;
                                    }
                                    if (mTemp == -1)
                                    {
                                        i = 0;
                                        while (i < this.characStatus.Length)
                                        {
                                            if (this.characStatus[i].alive && this.characStatus[i].supporter == 4 && this.characStatus[i].waiting)
                                            {
                                                mTemp = i;
                                                break;
                                            }
                                            i += 1;
                                        }
                                        // When neither supporter is alive and waiting, nothing has
                                        // been written yet, so returning here leaves no pending
                                        // swap behind.
                                        if (mTemp == -1)
                                            return false;
                                        this.changeCharacNum1 = mArrIndex;
                                        this.changeCharacNum2 = 4;
                                    }
                                    else
                                    {
                                        this.changeCharacNum1 = mArrIndex;
                                        this.changeCharacNum2 = 5;
                                    }
                                    this.supportCharacPosEnable = true;
                                    return true;
                                }
                            }
                        }
                    }
                }
            }
        }
        // Reached when any of the outer state checks fails.
        return false;
    }

    /// <summary>
    /// Button handler for support 4. It needs the wave to have started, a mode other than DEFENSE,
    /// no open popup, support 4 ready, and both cooldown labels hidden. It then records the swap,
    /// starts cooldown 0 and counts the use.
    /// </summary>
    public void InputChangeSupport1()
    {
        
        if (!this.startWaveRun)
            return;
        if (MonoSingleton<SysDataMgr>.instance.battleMode == BATTLE_MODE.DEFENSE)
            return;
        if (MonoSingleton<PopupWinManager>.instance.GetPopupSet())
            return;
        // Both labels are tested, so while either support's cooldown label is showing, neither
        // support button does anything.
        if (!this.CheckReadySupportEnable(4) ||
            this.supportReadyCoolLbl[0].gameObject.activeSelf ||
            this.supportReadyCoolLbl[1].gameObject.activeSelf)
            return;

        // The on-field character to swap out is chosen by FindChangeCharacOfSupporter rather than
        // by the caller.
        this.changeCharacNum1 = this.FindChangeCharacOfSupporter();
        this.changeCharacNum2 = 4;
        this.supportCharacPosEnable = true;
        // The cooldown coroutine handle is kept in coolCoroutine[0]; support 5 uses entry 1.
        this.coolCoroutine[0] = this.StartSafeCoroutine(this.ReadSupporterCool(0));
        this.supportUseCount++;
    }

    /// <summary>
    /// Same as InputChangeSupport1 for support 5, using cooldown entry 1.
    /// </summary>
    public void InputChangeSupport2()
    {
        
        if (!this.startWaveRun)
            return;
        if (MonoSingleton<SysDataMgr>.instance.battleMode == BATTLE_MODE.DEFENSE)
            return;
        if (MonoSingleton<PopupWinManager>.instance.GetPopupSet())
            return;
        if (!this.CheckReadySupportEnable(5) ||
            this.supportReadyCoolLbl[0].gameObject.activeSelf ||
            this.supportReadyCoolLbl[1].gameObject.activeSelf)
            return;

        this.changeCharacNum1 = this.FindChangeCharacOfSupporter();
        this.changeCharacNum2 = 5;
        this.supportCharacPosEnable = true;
        this.coolCoroutine[1] = this.StartSafeCoroutine(this.ReadSupporterCool(1));
        this.supportUseCount++;
    }

    /// <summary>
    /// Returns true as soon as any member's gageUse marker is active, whichever slot is asking.
    /// CheckEnable_SkillAct uses this in battle condition 3 so that only one skill can be marked
    /// pending at a time.
    /// </summary>
    private bool CheckSkillInputRunTimeWait(int mInputNum)
    {
        for (int i = 0; i < MEMBER_COUNT; i++)
        {
            if (this.gageUse[i].activeSelf)
                return true;
        }
        return false;
    }

    /// <summary>
    /// Counts members whose skill is already queued in nextPlayQueue.
    /// </summary>
    private int GetSkillReserveCount()
    {
        int mCount = 0;

        for (int i = 0; i < MEMBER_COUNT; i++)
        {
            if (this.nextPlayQueue[i])
                mCount += 1;
        }
        return mCount;
    }

    /// <summary>
    /// Counts members whose skill animation is currently playing.
    /// </summary>
    private int GetSkillAnimCharacCount()
    {
        int mCount = 0;

        for (int i = 0; i < MEMBER_COUNT; i++)
        {
            if (this.skillPlayAni[i])
                mCount += 1;
        }
        return mCount;
    }

    /// <summary>
    /// Decides whether member mInputNum may fire its skill now. The checks run in order and the
    /// first failure returns false; TEST_SKILL skips all of them.
    /// </summary>
    private bool CheckEnable_SkillAct(int mInputNum)
    {
        if (this.TEST_SKILL)
            return true;
        if (MonoSingleton<PopupWinManager>.instance.GetPopupSet())
            return false;
        if (this.eBattlePhase == 20 || this.eBattlePhase == 2)
            return false;
        // GameObject.Find searches the scene on every call; any active object with this name
        // blocks skill input.
        if (this.CheckMonsterAllDead() || GameObject.Find("UI_ScenarioMod") != null)
            return false;
        if (
            this.skillEventStart ||
            !this.isRunning ||
            this.skillActQueue[mInputNum] ||
            !this.characStatus[mInputNum].alive
            )
            return false;
        // A skill may be reserved while another skill animation plays, but only one. Example: one
        // animating and none reserved passes this check; one animating and one reserved is
        // refused.
        if (this.GetSkillAnimCharacCount() > 0 && this.GetSkillReserveCount() >= 1)
            return false;
        // The gauge must have reached 100. Swaps, pending support entries and death animations
        // also block input, so a skill cannot start in the middle of one of them.
        if (this.characStatus[mInputNum].skillGage < 100 ||
            this.changeCharacPos ||
            this.supportCharacPosEnable ||
            this.deadAniPlaying)
            return false;
        // In condition 3, a gageUse marker already shown for any member blocks a second
        // reservation.
        if (this.eBattleCondition == 3 && this.CheckSkillInputRunTimeWait(mInputNum))
            return false;
        // skillLock is checked last, after every other condition.
        if (this.characStatus[mInputNum].skillLock)
            return false;
        return true;
    }

    /// <summary>
    /// Skill button for member 0. It spends the full gauge, plays the sound, then acts on
    /// eBattleCondition: in 6 or 4 it hands off to checkAttackPlayWait; in 7 it waits for the
    /// current hit, or queues the skill if the monster's last attack has begun; in 3 it shows the
    /// gageUse marker and queues the skill.
    /// </summary>
    public void InputSkillCutIn()
    {
        if (!this.CheckEnable_SkillAct(0))
            return;

        // The gauge is cleared before the branch, so a second tap fails the 100-point check in
        // CheckEnable_SkillAct.
        this.characStatus[0].skillGage = 0;
        this.gageFullSpr[0].enabled = false;
        MonoSingleton<SoundHandler>.instance.playEffect(MonoSingleton<SoundHandler>.instance.SEB_07, false);
        if (eBattleCondition == 6 || this.eBattleCondition == 4)
        {
            this.checkAttackPlayWait(0);
            return;
        }
        else if (this.eBattleCondition == 7)
        {
            if (monsterLastAtkStart == false)
            {
                this.StartCoroutine(this.checkHitPlayWait(0));
            }
            else
            {
                // Once the monster's last attack has begun, the skill is queued and atkAct is
                // cleared instead of waiting for the hit.
                nextPlayQueue[0] = true;
                characStatus[0].atkAct = false;
                // The third argument differs per member and per branch: member n passes 5 + 2n
                // here and 6 + 2n in condition 3. For member 0 that gives 5 and 6.
                RemakePlayQueue(false, 0, 5);
            }
            return;
        }
        else if (this.eBattleCondition == 3)
        {
            this.gageUse[0].SetActive(true);
            this.nextPlayQueue[0] = true;
            RemakePlayQueue(false, 0, 6);
        }
    }

    /// <summary>
    /// Same flow as InputSkillCutIn for member 1; it passes 7 and 8 to RemakePlayQueue.
    /// </summary>
    public void InputSkillCutIn2()
    {
        if (!this.CheckEnable_SkillAct(1))
            return;

        this.characStatus[1].skillGage = 0;
        this.gageFullSpr[1].enabled = false;
        MonoSingleton<SoundHandler>.instance.playEffect(MonoSingleton<SoundHandler>.instance.SEB_07, false);
        if (this.eBattleCondition == 6 || this.eBattleCondition == 4)
        {
            this.checkAttackPlayWait(1);
            return;
        }
        else if (this.eBattleCondition == 7)
        {
            if (monsterLastAtkStart == false)
            {
                this.StartCoroutine(this.checkHitPlayWait(1));
            }
            else
            {
                nextPlayQueue[1] = true;
                characStatus[1].atkAct = false;
                RemakePlayQueue(false, 1, 7);
            }
            return;
        }
        else if (this.eBattleCondition == 3)
        {
            this.gageUse[1].SetActive(true);
            this.nextPlayQueue[1] = true;
            RemakePlayQueue(false, 1, 8);
        }
    }

    /// <summary>
    /// Same flow for member 2. By the 5 + 2n rule it passes 9 in condition 7 and 10 in condition 3.
    /// </summary>
    public void InputSkillCutIn3()
    {
        if (!this.CheckEnable_SkillAct(2))
            return;

        this.characStatus[2].skillGage = 0;
        this.gageFullSpr[2].enabled = false;
        MonoSingleton<SoundHandler>.instance.playEffect(MonoSingleton<SoundHandler>.instance.SEB_07, false);
        if (this.eBattleCondition == 6 || this.eBattleCondition == 4)
        {
            this.checkAttackPlayWait(2);
            return;
        }
        else if (this.eBattleCondition == 7)
        {
            if (monsterLastAtkStart == false)
            {
                this.StartCoroutine(this.checkHitPlayWait(2));
            }
            else
            {
                nextPlayQueue[2] = true;
                characStatus[2].atkAct = false;
                RemakePlayQueue(false, 2, 9);
            }
            return;
        }
        else if (this.eBattleCondition == 3)
        {
            this.gageUse[2].SetActive(true);
            this.nextPlayQueue[2] = true;
            RemakePlayQueue(false, 2, 10);
        }
    }

    /// <summary>
    /// Same flow for member 3, passing 11 and 12 to RemakePlayQueue.
    /// </summary>
    public void InputSkillCutIn4()
    {
        if (!this.CheckEnable_SkillAct(3))
            return;

        this.characStatus[3].skillGage = 0;
        this.gageFullSpr[3].enabled = false;
        MonoSingleton<SoundHandler>.instance.playEffect(MonoSingleton<SoundHandler>.instance.SEB_07, false);
        if (this.eBattleCondition == 6 || this.eBattleCondition == 4)
        {
            this.checkAttackPlayWait(3);
            return;
        }
        else if (this.eBattleCondition == 7)
        {
            if (monsterLastAtkStart == false)
            {
                this.StartCoroutine(this.checkHitPlayWait(3));
            }
            else
            {
                nextPlayQueue[3] = true;
                characStatus[3].atkAct = false;
                RemakePlayQueue(false, 3, 11);
            }
            return;
        }
        else if (this.eBattleCondition == 3)
        {
            this.gageUse[3].SetActive(true);
            this.nextPlayQueue[3] = true;
            RemakePlayQueue(false, 3, 12);
        }
    }

    /// <summary>
    /// Returns true only when no checked characStatus entry is alive. PVP checks the members plus
    /// one more slot; other modes check the members and every support slot.
    /// </summary>
    private bool CheckCharacterAllDead()
    {
        int i;
        int mCharCnt = 0;

        if (MonoSingleton<SysDataMgr>.instance.battleMode == BATTLE_MODE.PVP)
            mCharCnt = (MEMBER_COUNT + 1);
        else
            mCharCnt = (MEMBER_COUNT + SUPPORT_COUNT);

        for (i = 0; i < mCharCnt; i++)
        {
            if (characStatus[i].alive)
                return false;
        }
        return true;
    }

    /// <summary>
    /// Only the first MEMBER_COUNT monster entries are checked.
    /// </summary>
    private bool CheckMonsterAllDead()
    {
        for (int i = 0; i < MEMBER_COUNT; i++)
        {
            if (monsterStatus[i].alive)
                return false;
        }
        return true;
    }

    /// <summary>
    /// Coroutine run when a wave is won. It first finishes any pending position swap, support swap
    /// and gem touches, then plays the win animations and voices and sets gameProgMessage. After
    /// that it either starts the next wave or reports the battle result. Every wait is divided by
    /// SPEED, so a higher battle speed shortens the sequence.
    /// </summary>
    private IEnumerator StartCharacWinAnim()
    {
        
        
		// The phase is set to -1 for the rest of this sequence.
		eBattlePhase = -1;
        if ((int)MonoSingleton<SysDataMgr>.instance.battleMode == (int)BATTLE_MODE.SCENARIO)
        {
            // In scenario mode the success timer is stopped once the final wave is cleared.
            if (totalWaveCount >= TOTAL_WAVE)
            {
                successTimeCoroutine.Stop();
            }
        }

        // A pending position swap is run first. The flag stays set until CHANGE_TIME / SPEED has
        // passed, so the swap coroutine has that long to finish.
        if (changeCharacPosEnable)
        {
            StartCoroutine(ChangeCharacterBattlePos(changeCharacNum1, changeCharacNum2));
            yield return new WaitForSeconds(CHANGE_TIME / SPEED);
            changeCharacPosEnable = false;
            MonoSingleton<UI_Manager>.instance.InitChangePosData();
        }

        if (supportCharacPosEnable)
        {
            if (MonoSingleton<SysDataMgr>.instance.battleMode == BATTLE_MODE.DEFENSE)
                StartCoroutine(EnterSupportCharacter(changeCharacNum1, changeCharacNum2));
            else
                StartCoroutine(ChangeSupportCharacter(changeCharacNum1, changeCharacNum2));
            // A support swap gets twice the change time plus 0.1 s. Example: CHANGE_TIME 0.5 and
            // SPEED 2 give (1.0 + 0.1) / 2 = 0.55 s before supportCharacPosEnable is cleared.
            yield return new WaitForSeconds(((CHANGE_TIME * 2) + 0.1f) / SPEED);
            supportCharacPosEnable = false;
        }

        int i;
        // Queued gem touches are played one after another, each waiting its own gemProcTime before
        // the next starts; the count is then reset.
        if (gemTouchAtkAndBuff)
        {
            for (i = 0; i < gemTouchCount; i++)
            {
                StartCoroutine(TouchGemAttack(i));
                yield return new WaitForSeconds(gemProcTime[i] / SPEED);
            }
            gemTouchAtkAndBuff = false;
            gemTouchCount = 0;
        }

        // Each member's win animation is set on Spine track i, without looping.
        for (i = 0; i < MEMBER_COUNT; i++)
            characAnim[i].state.SetAnimation(i, "win", false);

        // The win voice uses the character returned by CheckCharacAliveIndex.
        MonoSingleton<SysDataMgr>.instance.PlayVoice(characStatus[CheckCharacAliveIndex()].id, "011");

        MonsterWin_Voice();

        // Stage-type modes. The last wave shows message 8 only for boss type 0. Before the last
        // wave, when totalWaveCount is TOTAL_WAVE - 1, boss types 1 and 2 show messages 5 and 6.
        if (MonoSingleton<SysDataMgr>.instance.battleMode != BATTLE_MODE.PVP && MonoSingleton<SysDataMgr>.instance.battleMode != BATTLE_MODE.DEFENSE && MonoSingleton<SysDataMgr>.instance.battleMode != BATTLE_MODE.INVADE)
        {
            if (totalWaveCount >= TOTAL_WAVE)
                lastBattleWave = true;

            if (this.lastBattleWave)
            {
                if (battleStageInf[stageAreaInfDataIndex].bossType == 0)
                    gameProgMessage = 8;
            }
            else
            {
                if (battleStageInf[stageAreaInfDataIndex].bossType == 1 && totalWaveCount == (TOTAL_WAVE - 1))
                    gameProgMessage = 5;
                else if (battleStageInf[stageAreaInfDataIndex].bossType == 2 && totalWaveCount == (TOTAL_WAVE - 1))
                    gameProgMessage = 6;

                MonoSingleton<SysDataMgr>.instance.PlayVoice(characStatus[CheckCharacAliveIndex()].id, "017");
            }
        }
        else
        {
            // DEFENSE and INVADE show message 8 when the last wave ends. Every remaining mode, PVP
            // included, treats the first win as the last wave.
            if (MonoSingleton<SysDataMgr>.instance.battleMode == BATTLE_MODE.DEFENSE || MonoSingleton<SysDataMgr>.instance.battleMode == BATTLE_MODE.INVADE)
            {
                if (totalWaveCount >= TOTAL_WAVE)
                    lastBattleWave = true;

                if (lastBattleWave)
                    gameProgMessage = 8;
            }
            else
                lastBattleWave = true;
        }

        // The win pose holds for 2.4 s scaled by SPEED before the members go back to idle.
        yield return new WaitForSeconds(2.4f / SPEED);

        for (i = 0; i < MEMBER_COUNT; i++)
            characAnim[i].state.SetAnimation(i, "idle", false);

        // Runs again for gem touches that were queued while the win animation played.
        if (gemTouchAtkAndBuff)
        {
            for (i = 0; i < gemTouchCount; i++)
            {
                StartCoroutine(TouchGemAttack(i));
                yield return new WaitForSeconds(gemProcTime[i] / SPEED);
            }
            gemTouchAtkAndBuff = false;
            gemTouchCount = 0;
        }

        // Any gem objects still on the field are destroyed before the next wave or the result.
        for (i = 0; i < currGemObj.Length; i++)
        {
            if (currGemObj[i] != null)
                UnityEngine.Object.Destroy(currGemObj[i]);
        }

        // For a wave that is not the last, DEFENSE asks the server to continue with message 4;
        // every other mode starts SetInitData(1) locally.
        if (!lastBattleWave)
        {
            if (MonoSingleton<SysDataMgr>.instance.battleMode == BATTLE_MODE.DEFENSE)
                NetSendData(4);
            else
                this.StartCoroutine(this.SetInitData(1));
        }
        else
        {
            // Message 9 is shown for 3 s scaled by SPEED before the result is reported.
            gameProgMessage = 9;

            yield return new WaitForSeconds(3.0f / SPEED);
            
            // This stops every coroutine on this component, this one included at its next yield.
            // The code after it still runs because it has no further yield, and coroutines started
            // afterwards are not affected.
            StopAllCoroutines();
            MonoSingleton<SysDataMgr>.instance.PlayVoice(characStatus[CheckCharacAliveIndex()].id, "016");
            
            // battleMode 0 is the scenario mode. With STAGE_OPEN the result screen opens without a
            // server call. In the tutorial, phase 32_3 and earlier phases send result 5 with no
            // achievements, while later phases go straight to BattleWin. Outside the tutorial,
            // rank and achievements are computed before sending 5.
            if ((int)MonoSingleton<SysDataMgr>.instance.battleMode == 0)
            {
                if (MonoSingleton<SysDataMgr>.instance.STAGE_OPEN)
                    this.StartCoroutine(this.BattleWin());
                else if (MonoSingleton<SysDataMgr>.instance.CheckTutorial())
                {
                    if (MonoSingleton<TutorialMgr>.instance.phaseNum == T_PHASE_NUM.PHASE_32_3)
                    {
                        retRankPoint = GetRankPoint();
                        retAchvTotal = 0;
                        NetSendData(5);
                    }
                    else if ((int)MonoSingleton<TutorialMgr>.instance.phaseNum > (int)T_PHASE_NUM.PHASE_32_3)
                    {
                        retRankPoint = GetRankPoint();
                        this.StartCoroutine(this.BattleWin());
                    }
                    else
                    {
                        retRankPoint = GetRankPoint();
                        retAchvTotal = 0;
                        NetSendData(5);
                    }
                }
                else
                {
                    retRankPoint = GetRankPoint();
                    CheckBattleAchv();
                    NetSendData(5);
                }
            }
            else if (MonoSingleton<SysDataMgr>.instance.battleMode == BATTLE_MODE.TARINNING)
                NetSendData(6);
            else if (MonoSingleton<SysDataMgr>.instance.battleMode == BATTLE_MODE.COTROL)
            {
                if (MonoSingleton<SysDataMgr>.instance.CheckTutorial())
                    NetSendData(7);
                else
                    NetSendData(8);
            }
            else if (MonoSingleton<SysDataMgr>.instance.battleMode == BATTLE_MODE.PVP)
                NetSendData(9);
            else if (MonoSingleton<SysDataMgr>.instance.battleMode == BATTLE_MODE.DEFENSE)
                NetSendData(10);
            else if (MonoSingleton<SysDataMgr>.instance.battleMode == BATTLE_MODE.INVADE)
                NetSendData(11);
        }
    }

    /// <summary>
    /// Returns the battleStageInf index of the current stage and area, taking the first match. PVP,
    /// DEFENSE and INVADE return 0, and 0 is also returned when no entry matches.
    /// </summary>
    private int GetScenarioAreaIndex()
    {
        int i;
        int aInd = 0;

        if (MonoSingleton<SysDataMgr>.instance.battleMode == BATTLE_MODE.PVP ||
            MonoSingleton<SysDataMgr>.instance.battleMode == BATTLE_MODE.DEFENSE ||
            MonoSingleton<SysDataMgr>.instance.battleMode == BATTLE_MODE.INVADE)
            return 0;

        // Training entries must also match today's day value, so the same stage and area can map
        // to a different row on each day.
        if (MonoSingleton<SysDataMgr>.instance.battleMode == BATTLE_MODE.TARINNING) // 특훈
        {
            for (i = 0; i < battleStageInf.Length; i++)
            {
                if (battleStageInf[i].dayOf == MonoSingleton<NetServiceMgr>.instance.GetToday()
                    && battleStageInf[i].stageNum == currStageNum
                    && battleStageInf[i].areaNum == currAreaNum)
                {
                    aInd = i;
                    break;
                }
            }
        }
        else
        {
            for (i = 0; i < battleStageInf.Length; i++)
            {
                if (battleStageInf[i].stageNum == currStageNum
                    && battleStageInf[i].areaNum == currAreaNum)
                {
                    aInd = i;
                    break;
                }

            }
        }
        return aInd;
    }

    /// <summary>
    /// Builds the victory panel after 0.3 s. It does nothing while the scenario UI object exists.
    /// </summary>
    public IEnumerator BattleWin()
    {
        yield return new WaitForSeconds(0.3f);
        if (!GameObject.Find("UI_ScenarioMod"))
        {
            int mIndex = 0;
            int mKillCnt = 0;
            allBattleBossCheck = true;
            resultViewState = 1;

			// Entry 5 of the current deck's ID and slot tables is cleared when the battle ends;
			// BattleLose does the same.
			MonoSingleton<NetServiceMgr>.instance.myDeckInfo.characDeckID[SetDeckSystem.setDeckNumber, 5] = 0;
			MonoSingleton<NetServiceMgr>.instance.myDeckInfo.characDeckSlot[SetDeckSystem.setDeckNumber, 5] = 0;
            
            // Finds the character with the most monster kills among indexes 0 to MEMBER_COUNT.
            // Because the comparison is strict, a tie keeps the lower index. Example: kills 3, 5,
            // 5 choose index 1.
            mKillCnt = characStatus[0].monsKillCount;
            for (int i = 1; i < (MEMBER_COUNT + 1); i++)
            {
                if (mKillCnt < characStatus[i].monsKillCount)
                {
                    mKillCnt = characStatus[i].monsKillCount;
                    mIndex = i;
                }
            }
            resultPanelObj.SetActive(true);
            ret_WinObj.SetActive(true);
            retWinEff.SetActive(true);
            // In PVP the win text is moved, the back-light effect and timer are hidden, and the
            // PVP timer coroutine is stopped.
            if (MonoSingleton<SysDataMgr>.instance.battleMode == BATTLE_MODE.PVP)
            {
                winTexObj.transform.localPosition = new Vector3(0, 100, 0);
                backLightWinEff.SetActive(false);
                timerCntObj.SetActive(false);
                StopCoroutine(pvpTimerCorou);
            }
            MonoSingleton<VoiceHandler>.instance.StopMusic();
            MonoSingleton<SoundHandler>.instance.playEffect(MonoSingleton<SoundHandler>.instance.SEB_02, false);
            // The card bundle must finish downloading before SetCardTextureFromBundle can load the
            // texture from it.
            yield return StartCoroutine(DownloadManager.Instance.WaitDownload(characStatus[mIndex].id + ".assetBundle"));
            ret_winTex.gameObject.SetActive(true);
            SetCardTextureFromBundle(ret_winTex, characStatus[mIndex].id, characStatus[mIndex].grade);
            // The card starts at 10 times its size and eases down to normal size over 0.4 s.
            ret_winTex.gameObject.transform.localScale = new Vector3(10, 10, 1);
            TweenScale.Begin(ret_winTex.gameObject, 0.4f, new Vector3(1, 1, 1)).method = UITweener.Method.EaseIn;
            SetPVP_Result(0);
            // With STAGE_OPEN the panel ends here, with no rewards, rank or achievements shown.
            if (MonoSingleton<SysDataMgr>.instance.STAGE_OPEN)
            {
                yield break;
            }
            GetBattleReward();
            // Scenario mode plays the new-achievement and rank messages and shows the rank that
            // was already computed. Training and control modes compute the rank here. Other modes
            // hide the grade sprite.
            if ((int)MonoSingleton<SysDataMgr>.instance.battleMode == 0)
            {
                if (retBattleAchvNew_Cnt > 0 || retBattleRankNew_Cnt > 0)
                    StartCoroutine(SAchvResult());
                SetRank_Win();
            }
            else if (MonoSingleton<SysDataMgr>.instance.battleMode == BATTLE_MODE.TARINNING || MonoSingleton<SysDataMgr>.instance.battleMode == BATTLE_MODE.COTROL)
            {
                retRankPoint = GetRankPoint();
                SetRank_Win();
            }
            else
            {
                ret_GradeSpr.gameObject.SetActive(false);
            }
            // Finishing the battle at tutorial phase 32_3 advances the tutorial to phase 33.
            if (MonoSingleton<SysDataMgr>.instance.CheckTutorial())
                if (MonoSingleton<TutorialMgr>.instance.phaseNum == T_PHASE_NUM.PHASE_32_3)
                    MonoSingleton<TutorialMgr>.instance.phaseNum = T_PHASE_NUM.PHASE_33;
        }
    }

    /// <summary>
    /// Maps retRankPoint to a grade sprite: 6 is SS, 5 is S, 4 is A, 3 is B, and anything lower is
    /// C. The tutorial always shows SS.
    /// </summary>
    private void SetRank_Win()
    {
        ret_GradeSpr.gameObject.SetActive(true);
        if (MonoSingleton<SysDataMgr>.instance.CheckTutorial())
            retRankPoint = 6;
        if (retRankPoint == 6)
            ret_GradeSpr.spriteName = "imagefont_SS";
        else if (retRankPoint == 5)
            ret_GradeSpr.spriteName = "imagefont_S";
        else if (retRankPoint == 4)
            ret_GradeSpr.spriteName = "imagefont_A";
        else if (retRankPoint == 3)
            ret_GradeSpr.spriteName = "imagefont_B";
        else
            ret_GradeSpr.spriteName = "imagefont_C";

        // The sprite is sized to its pixel size and then halved. Example: 200 by 100 becomes 100
        // by 50, using integer division.
        ret_GradeSpr.MakePixelPerfect();
        ret_GradeSpr.width = ret_GradeSpr.width / 2;
        ret_GradeSpr.height = ret_GradeSpr.height / 2;

        // The grade drops in from 10 times its size with a bounce over 0.2 s.
        ret_GradeSpr.gameObject.transform.localScale = new Vector3(10, 10, 1);
        TweenScale.Begin(ret_GradeSpr.gameObject, 0.2f, new Vector3(1, 1, 1)).method = UITweener.Method.BounceIn;
    }

    /// <summary>
    /// Shows each new achievement line for 1.5 s with a background and fades it out over 0.2 s,
    /// then shows the rank bonus lines tinted green without the background. It relies on
    /// CheckBattleAchv and GetRankPoint having filled the strings and counts.
    /// </summary>
    private IEnumerator SAchvResult()
    {

        int mCount = 0;

        retAchvLbl.gameObject.SetActive(true);

        while (mCount < retBattleAchvNew_Cnt)
        {
            retAchvBg.gameObject.SetActive(true);
            retAchvLbl.alpha = 0;
            retAchvLbl.text = retBattleAchvStr[mCount];
            TweenAlpha.Begin(retAchvLbl.gameObject, 0.2f, 1);
            yield return new WaitForSeconds(1.5f);
            TweenAlpha.Begin(retAchvLbl.gameObject, 0.2f, 0);
            retAchvBg.gameObject.SetActive(false);
            yield return new WaitForSeconds(0.2f);
            mCount += 1;
        }

        mCount = 0;
        retAchvBg.gameObject.SetActive(false);

        while (mCount < retBattleRankNew_Cnt)
        {
            retAchvLbl.alpha = 0;
            retAchvLbl.color = Color.green;
            retAchvLbl.text = retBattleRankStr[mCount];
            TweenAlpha.Begin(retAchvLbl.gameObject, 0.2f, 1);
            yield return new WaitForSeconds(1.5f);
            TweenAlpha.Begin(retAchvLbl.gameObject, 0.2f, 0);
            yield return new WaitForSeconds(0.2f);
            mCount += 1;
        }
    }

    /// <summary>
    /// Builds the defeat panel. It sets the phase to -1, stops the music, plays the defeat voices
    /// and, in stage modes and PVP, shows the winning side's card.
    /// </summary>
    private IEnumerator BattleLose()
    {
        string mRetCardID = null;
        resultViewState = 1;
		MonoSingleton<NetServiceMgr>.instance.myDeckInfo.characDeckID[SetDeckSystem.setDeckNumber, 5] = 0;
		MonoSingleton<NetServiceMgr>.instance.myDeckInfo.characDeckSlot[SetDeckSystem.setDeckNumber, 5] = 0;
		
        allBattleBossCheck = true;
        eBattlePhase = -1;
        yield return new WaitForSeconds(0.5f);
        MonoSingleton<VoiceHandler>.instance.StopMusic();
        MonoSingleton<SysDataMgr>.instance.PlayVoice(characStatus[0].id, "012");

        MonsterLose_Voice();
        resultPanelObj.SetActive(true);
        ret_LoseObj.SetActive(true);
        if (MonoSingleton<SysDataMgr>.instance.battleMode == BATTLE_MODE.PVP)
        {
            loseTextObj.transform.localPosition = new Vector3(0, 100, 0);
            timerCntObj.SetActive(false);
            StopCoroutine(pvpTimerCorou);
        }
        MonoSingleton<SoundHandler>.instance.playEffect(MonoSingleton<SoundHandler>.instance.SEB_03, false);
        SetPVP_Result(1); // 1:Lose
        if ((int)MonoSingleton<SysDataMgr>.instance.battleMode == 0 ||
            MonoSingleton<SysDataMgr>.instance.battleMode == BATTLE_MODE.TARINNING ||
            MonoSingleton<SysDataMgr>.instance.battleMode == BATTLE_MODE.COTROL ||
            MonoSingleton<SysDataMgr>.instance.battleMode == BATTLE_MODE.PVP)
        {
            // PVP shows the opponent's leader card. Other modes show the last boss and an extra
            // lose object.
            if (MonoSingleton<SysDataMgr>.instance.battleMode == BATTLE_MODE.PVP) // pvp
                mRetCardID = oppPvpLeaderID.ToString();
            else
            {
                mRetCardID = MonoSingleton<SysDataMgr>.instance.lastBossID;
                loseRetObj1.SetActive(true);
            }
            yield return StartCoroutine(DownloadManager.Instance.WaitDownload(mRetCardID + ".assetBundle"));
            ret_winTex.gameObject.SetActive(true);
            // Grade 1 makes SetCardTextureFromBundle use the first image set and the cardPosData
            // layout.
            SetCardTextureFromBundle(ret_winTex, mRetCardID, 1);
            ret_winTex.gameObject.transform.localScale = new Vector3(10, 10, 1);
            TweenScale.Begin(ret_winTex.gameObject, 0.4f, new Vector3(1, 1, 1)).method = UITweener.Method.EaseIn;
        }
        // Decides whether allBattleBossCheck stays set after the defeat.
        CheckAllBattleMode();
    }

    /// <summary>
    /// Puts a card image from its asset bundle onto mTexture and applies the size and position
    /// stored for that card. The card ID "0" means no card, and the method returns without changing
    /// the texture.
    /// </summary>
    void SetCardTextureFromBundle(UITexture mTexture, string mCardID, int mGrade)
    {
        string mTexName = null;
        float f_texWidth;
        float f_texHeight;
        int i_postex_x;
        int i_postex_y;

        if (mCardID == "0")
            return;

        // The ID is converted with Convert.ToInt32 and remapped by TmpChangeID before the texture
        // and layout are looked up, so any other ID must be numeric.
        mCardID = MonoSingleton<SysDataMgr>.instance.TmpChangeID(System.Convert.ToInt32(mCardID)).ToString();
        int mIndex = MonoSingleton<SysDataMgr>.instance.GetCardMakeDataIndex(mCardID);
        // The grade picks the image set and its layout table: below 4 uses _1 and cardPosData, 4
        // to 6 use _2 and cardPosData2, and 7 or more use _3 and cardPosData3. Example: grade 5
        // loads the card's _2.png with cardPosData2.
        if (mGrade < 4)
        {
            mTexName = mCardID + "_1.png";
            f_texWidth = MonoSingleton<SysDataMgr>.instance.cardPosData[mIndex].W;
            f_texHeight = MonoSingleton<SysDataMgr>.instance.cardPosData[mIndex].H;
            i_postex_x = MonoSingleton<SysDataMgr>.instance.cardPosData[mIndex].X;
            i_postex_y = MonoSingleton<SysDataMgr>.instance.cardPosData[mIndex].Y;
        }
        else if (mGrade >= 4 && mGrade < 7)
        {
            mTexName = mCardID + "_2.png";
            f_texWidth = MonoSingleton<SysDataMgr>.instance.cardPosData2[mIndex].W;
            f_texHeight = MonoSingleton<SysDataMgr>.instance.cardPosData2[mIndex].H;
            i_postex_x = MonoSingleton<SysDataMgr>.instance.cardPosData2[mIndex].X;
            i_postex_y = MonoSingleton<SysDataMgr>.instance.cardPosData2[mIndex].Y;
        }
        else
        {
            mTexName = mCardID + "_3.png";
            f_texWidth = MonoSingleton<SysDataMgr>.instance.cardPosData3[mIndex].W;
            f_texHeight = MonoSingleton<SysDataMgr>.instance.cardPosData3[mIndex].H;
            i_postex_x = MonoSingleton<SysDataMgr>.instance.cardPosData3[mIndex].X;
            i_postex_y = MonoSingleton<SysDataMgr>.instance.cardPosData3[mIndex].Y;
        }
		mTexture.mainTexture = QualaNor.ResourceManager.Get.LoadFromBundle<Texture2D>(mCardID + ".assetBundle", mTexName, false);
        mTexture.width = (int)f_texWidth;
        mTexture.height = (int)f_texHeight;
        mTexture.transform.localPosition = new Vector3(i_postex_x, i_postex_y, 0);
    }

    /// <summary>
    /// allBattleBossCheck stays true only in scenario, training or control mode while the guild
    /// state equals ACT_GUILD; in every other case it is cleared.
    /// </summary>
    void CheckAllBattleMode()
    {
        if ((int)MonoSingleton<SysDataMgr>.instance.battleMode == 0 ||
            MonoSingleton<SysDataMgr>.instance.battleMode == BATTLE_MODE.TARINNING ||
            MonoSingleton<SysDataMgr>.instance.battleMode == BATTLE_MODE.COTROL)
        {
            if (MonoSingleton<NetServiceMgr>.instance.myGuildState != UI_Guild.ACT_GUILD)
                allBattleBossCheck = false;
        }
        else
            allBattleBossCheck = false;
    }

    /// <summary>
    /// Returns a rank score: one point for each living member or support whose supporter value is
    /// not 4, plus one point when the total turns of all those slots is 40 or fewer. Example: three
    /// alive and 35 turns give 4, which shows as A. It also fills up to two bonus strings for
    /// SAchvResult.
    /// </summary>
    private int GetRankPoint()
    {
        int i;
        int mTotalTurnCnt = 0;
        int mBattleRank = 0;
        bool mAliveChk = false;
        bool mTurnChk = false;

        // The two entries hold at most the turn bonus, then the survival bonus, in that order.
        retBattleRankStr = new string[2];
        retBattleRankNew_Cnt = 0;

        // 생존 스코어
        for (i = 0; i < (MEMBER_COUNT + SUPPORT_COUNT); i++)
        {
            if (characStatus[i].alive && characStatus[i].supporter != 4) // 공용지원캐릭제외
            {
                mAliveChk = true;
                mBattleRank += 1;
            }
        }

        // 턴 스코어
        for (i = 0; i < (MEMBER_COUNT + SUPPORT_COUNT); i++)
            mTotalTurnCnt += characStatus[i].turnActiveCnt;
        if (mTotalTurnCnt <= 40)
        {
            mTurnChk = true;
            mBattleRank += 1;
        }

        if (mTurnChk)
        {
            retBattleRankStr[retBattleRankNew_Cnt] = "40ターン内クリア";
            retBattleRankNew_Cnt += 1;
        }
        if (mAliveChk)
        {
            retBattleRankStr[retBattleRankNew_Cnt] = "味方戦姫生存ボーナス";
            retBattleRankNew_Cnt += 1;
        }
        
        // In scenario mode the stored area rank is raised only when a record exists and the new
        // score is higher.
        if ((int)MonoSingleton<SysDataMgr>.instance.battleMode == 0)
        {
            if (!MonoSingleton<NetServiceMgr>.instance.CheckStageAreaRec())
                return mBattleRank;
            if (MonoSingleton<NetServiceMgr>.instance.CurrGetStageAreaRank(battleStageInf[GetScenarioAreaIndex()].idx) < mBattleRank)
                MonoSingleton<NetServiceMgr>.instance.SetStageAreaRank(battleStageInf[GetScenarioAreaIndex()].idx, mBattleRank);
        }
        return mBattleRank;
    }

    /// <summary>
    /// Computes new achievements for the current area and stores the updated total. Achievement k
    /// (1 to 10) adds weight m_PointMap[k-1], which is 512 for k = 1 down to 1 for k = 10, so the
    /// ten weights form a 10-bit mask. Only achievements met now and not already marked in
    /// areaAchv_Success count. Example: new achievements 1 and 3 add 512 + 128 = 640 to the stored
    /// record.
    /// </summary>
    private void CheckBattleAchv()
    {
        int i;
        int mPoint = 0;
        int mCurrRecord = 0;
        int[] m_PointMap = { 512, 256, 128, 64, 32, 16, 8, 4, 2, 1, 0 };

        retAchvTotal = 0;
        // Eleven entries hold up to ten achievements plus the completion entry added below.
        retBattleAchvStr = new string[11];
        retBattleAchvNew_Cnt = 0;

        for (i = 0; i < 10; i++)
        {
            if (CheckBattleAchv(i + 1) && MonoSingleton<NetServiceMgr>.instance.areaAchv_Success[i] == 0)
            {
                mPoint += m_PointMap[i];
                retBattleAchvStr[retBattleAchvNew_Cnt] = MonoSingleton<SysDataMgr>.instance.GetScene_AchvDesc(i + 1);
                retBattleAchvNew_Cnt += 1;
            }
        }

        mCurrRecord = MonoSingleton<NetServiceMgr>.instance.CurrGetStageAreaAchv(battleStageInf[GetScenarioAreaIndex()].idx);
        // The stored total is written back only when something new was earned; otherwise it is
        // left as it was.
        if (retBattleAchvNew_Cnt > 0)
        {
            retAchvTotal = mCurrRecord + mPoint;
            MonoSingleton<NetServiceMgr>.instance.SetStageAreaAchv(battleStageInf[GetScenarioAreaIndex()].idx, retAchvTotal);
        }
        else
            retAchvTotal = mCurrRecord;


        // 1023 is all ten weights added together, so this adds the completion achievement once
        // every bit is earned. Its weight is 0, so it adds a message but does not change the
        // total.
        if (retAchvTotal >= 1023 && MonoSingleton<NetServiceMgr>.instance.areaAchv_Success[10] == 0)
        {
            mPoint += m_PointMap[10];
            retBattleAchvStr[retBattleAchvNew_Cnt] = MonoSingleton<SysDataMgr>.instance.GetScene_AchvDesc(11);
            retBattleAchvNew_Cnt += 1;
        }


        // The total is recomputed from the same record and points and stored again, which also
        // covers the case where only the completion achievement was new.
        if (retBattleAchvNew_Cnt > 0)
        {
            retAchvTotal = mCurrRecord + mPoint;
            MonoSingleton<NetServiceMgr>.instance.SetStageAreaAchv(battleStageInf[GetScenarioAreaIndex()].idx, retAchvTotal);
        }
        else
            retAchvTotal = mCurrRecord;
    }
}
