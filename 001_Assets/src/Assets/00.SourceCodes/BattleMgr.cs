/*
 * Runs one player character's turn in battle as a coroutine, along with the follow-up handling for
 * deaths, wave ends, the low-HP warning and skill-gauge gain from touches. StartCharacAttack first
 * waits out any pending death or revival animation. It then applies queued position swaps, support
 * entries and gem-touch attacks, plays the active-skill cut-in if one is queued, and performs a
 * skill or normal attack. At the end it picks the next eBattlePhase value from shared flags such
 * as monsterAtkWait, characAtkAndSkill and characSkillAndAtk. Wave ends go through
 * EndBattleWaveAfterProc or an inline branch with the same structure; both advance totalWaveCount
 * and choose between the next wave, the final wave or the boss result. Almost every wait is
 * divided by controlSpeedValue, so the battle speed setting scales the timings.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using JsonFx.Json;
using System;
using Edelweiss.Coroutine;

public partial class BattleMgr : MonoSingleton<BattleMgr>
{
    /// <summary>
    /// dataNum indexes characStatus, characObj, characAnim and the per-member queue arrays. Slots
    /// below 2 get a different HUD text type and camera offset from the other slots.
    /// </summary>
    private IEnumerator StartCharacAttack(int dataNum)
    {
        // Holds the monster index from FindMonsterTargetNumber. It is later used to index
        // monsterObj and monsterStatus when working out where a flying skill lands.
        int mTargetNum = 0;
        // Only read in the final default branch. It stays true when CheckEndBattleWave already
        // reports the wave over, is cleared when the wave goes on, and is set true again if every
        // monster dies after the last attacker.
        bool mWaveEndCheck = true;

        // The phase stays at -1 while this turn plays out; each ending branch below assigns the
        // next value.
        eBattlePhase = -1;

        // Waits for another character's death animation, for example 0.8 / 2 = 0.4 seconds at
        // double speed. Only the revival flag is cleared here.
        if (deadAniPlaying)
            yield return new WaitForSeconds(0.8f / MonoSingleton<CommonFunction>.instance.controlSpeedValue);
        else if (revivalAniPlaying)
        {
            yield return new WaitForSeconds(1.8f / MonoSingleton<CommonFunction>.instance.controlSpeedValue);
            revivalAniPlaying = false;
        }

        // Only the first dead member found triggers MyCharacAutoChangeSupport; the break stops any
        // further ones in the same turn.
        for (int i = 0; i < MEMBER_COUNT; i++)
        {
            if (!characStatus[i].alive)
            {
                MyCharacAutoChangeSupport(i);
                break;
            }
        }

        // Stays true until the character returns to idle near the end of this coroutine.
        characStatus[dataNum].atkAnimPlay = true;

        // The target is chosen before any position swap below, and the same index is reused for
        // the flight target later.
        mTargetNum = FindMonsterTargetNumber(dataNum);
        characAtkTargetNum = mTargetNum;

        // A queued character swap runs before the attack; the wait matches the swap coroutine's
        // CHANGE_TIME so the attack does not start mid-move.
        if (changeCharacPosEnable)
        {
            StartCoroutine(ChangeCharacterBattlePos(changeCharacNum1, changeCharacNum2));
            yield return new WaitForSeconds(CHANGE_TIME / MonoSingleton<CommonFunction>.instance.controlSpeedValue);
            changeCharacPosEnable = false;

            MonoSingleton<UI_Manager>.instance.InitChangePosData();
        }

        // May set changeMonsPosEnable, which the next block then acts on.
        CheckMonsChangePosAI();

        if (changeMonsPosEnable)
        {
            StartCoroutine(ChangeMonsBattlePos(changeMonsNum1, changeMonsNum2));
            yield return new WaitForSeconds(CHANGE_TIME / MonoSingleton<CommonFunction>.instance.controlSpeedValue);
            changeMonsPosEnable = false;
        }

        // Defense mode enters the support character, while other modes swap it in. The wait of
        // twice CHANGE_TIME plus 0.1 seconds covers both moves.
        if (supportCharacPosEnable)
        {
            if (MonoSingleton<SysDataMgr>.instance.battleMode == BATTLE_MODE.DEFENSE)
                StartCoroutine(EnterSupportCharacter(changeCharacNum1, changeCharacNum2));
            else
                StartCoroutine(ChangeSupportCharacter(changeCharacNum1, changeCharacNum2));

            yield return new WaitForSeconds(((CHANGE_TIME * 2) + 0.1f) / MonoSingleton<CommonFunction>.instance.controlSpeedValue);
            supportCharacPosEnable = false;
        }

        // In tutorial phase PHASE_32_2 only gem 0 fires, followed by a fixed unscaled 1 second
        // wait. Otherwise each of the gemTouchCount gems fires in order, each followed by its own
        // gemProcTime wait.
        if(gemTouchAtkAndBuff)
        {
            if (MonoSingleton<SysDataMgr>.instance.CheckTutorial() && MonoSingleton<TutorialMgr>.instance.phaseNum == T_PHASE_NUM.PHASE_32_2) 
            {
                StartCoroutine(TouchGemAttack(0));
                yield return new WaitForSeconds(1.0f);
            }
            else
            {
                for (int i = 0; i < gemTouchCount; i++)
                {
                    StartCoroutine(TouchGemAttack(i));
                    yield return new WaitForSeconds(gemProcTime[i] / MonoSingleton<CommonFunction>.instance.controlSpeedValue);
                }
            }

            // Resetting both values keeps the same gems from firing again on the next turn.
            gemTouchAtkAndBuff = false;
            gemTouchCount = 0;
        }

        // Shows the damage-over-time number in red and counts down one tick per turn; the debuff
        // is removed on the turn the count reaches zero. HP itself is not changed in this block.
        if (characStatus[dataNum].buffDotCnt > 0)
        {
            if(dataNum < 2)
                SetMyHudTextEff(dataNum, (int)characStatus[dataNum].buffDotDmg, 2, 1, Color.red);
            else
                SetMyHudTextEff(dataNum, (int)characStatus[dataNum].buffDotDmg, 3, 1, Color.red);

            characStatus[dataNum].buffDotCnt--;
            if (characStatus[dataNum].buffDotCnt == 0)
                OffCharacDeBuff(dataNum);
        }

        // A queued active skill first plays the cut-in sequence. Setting skillActQueue here makes
        // the attack step below take the skill branch.
        if (nextPlayQueue[dataNum])
        {
            SetMyActSkillTarget(dataNum);

            characStatus[dataNum].skillatkAct = true;
            cutInCardID = Convert.ToInt32(characStatus[dataNum].id);
            cutInCardGrade = characStatus[dataNum].grade;

            nextPlayQueue[dataNum] = false;
            skillActQueue[dataNum] = skillPlayAni[dataNum] = true;

            characStatus[dataNum].skillUse = true;
            // The gauge display is emptied as soon as the skill is committed.
            spGageSpr[dataNum].fillAmount = 0;
            gageUse[dataNum].SetActive(false);

            // The character's original depth is kept so it can be restored after it is pulled
            // forward for the cut-in.
            int mChNum = dataNum;
            float mZpos = characObj[mChNum].transform.localPosition.z;
            Camera mMainCam = mainCam.GetComponent<Camera>();

            if (weatherObj != null)
                weatherObj.SetActive(false);

            backRoot2Obj.SetActive(false);
            lineAnimObj.SetActive(true);

            // Music is lowered to 0.2 for the cut-in and set to 0.5 afterwards.
            MonoSingleton<VoiceHandler>.instance.SetMusicVolume(0.2f);

            pSkillDescLbl.gameObject.SetActive(true);
            pSkillDescLbl.text = GetASkillDesc(mChNum, characStatus[mChNum].id);
            pSkillDescLbl.color = Color.yellow;
            pSkillDescLbl.alpha = 1;
            // The skill description stays fully visible for 1 second, then fades to 0 over 0.8
            // seconds.
            TweenAlpha.Begin(pSkillDescLbl.gameObject, 0.8f, 0.0f).delay = 1;

            skillEventStart = true;
            MonoSingleton<UI_Manager>.instance.gageEvent = true;

            // The camera pans toward the acting side, to x 1 for the first two slots and x 2 for
            // the rest.
            if(mChNum < 2)
                TweenPosition.Begin(mainCam, 0.3f, new Vector3(1, 0, -10));
            else
                TweenPosition.Begin(mainCam, 0.3f, new Vector3(2, 0, -10));

            // Zooms in by 0.1 per frame until the size drops below 4; starting from 5 this takes
            // about ten frames. The next line snaps it to exactly 4.
            while (mMainCam.orthographicSize >= 4)
            {
                mMainCam.orthographicSize -= 0.1f;
                yield return new WaitForEndOfFrame();
            }

            mMainCam.orthographicSize = 4;

            // Pushing both roots back to z 1 and the actor to z -1 puts the acting character in
            // front of everyone else during the cut-in.
            characRoot.transform.SetPositionZ(1);
            monsterRoot.transform.SetPositionZ(1);
            characObj[mChNum].transform.SetLocalPositionZ(-1);

            // The win animation is sped up by the battle speed, and its time scale is put back to
            // 1 after the 2 second scaled wait.
            characAnim[mChNum].state.TimeScale = MonoSingleton<CommonFunction>.instance.controlSpeedValue;
            characAnim[mChNum].state.SetAnimation(mChNum, "win", false);

            // The voice line is picked at random by SkillVoiceShuffle.
            MonoSingleton<SysDataMgr>.instance.PlayVoice(characStatus[mChNum].id, SkillVoiceShuffle());
         
            yield return new WaitForSeconds(2.0f / MonoSingleton<CommonFunction>.instance.controlSpeedValue);

            characAnim[mChNum].state.TimeScale = 1.0f;

            CreateCutInEff(2);

            yield return new WaitForSeconds(1.8f / MonoSingleton<CommonFunction>.instance.controlSpeedValue);

            TweenPosition.Begin(mainCam, 0.3f, new Vector3(0, 0, -10));
            // Reverses the zoom, growing the size by 0.1 per frame until it reaches 5, then
            // snapping to exactly 5.
            while (mMainCam.orthographicSize < 5)
            {
                mMainCam.orthographicSize += 0.1f;
                yield return new WaitForEndOfFrame();
            }

            mMainCam.orthographicSize = 5;

            // Resets the actor's animation and depth and restores the hidden background and
            // weather objects in reverse order of the setup.
            characAnim[mChNum].state.SetAnimation(mChNum, "idle", false);
            characRoot.transform.SetPositionZ(0);
            monsterRoot.transform.SetPositionZ(0);
            characObj[mChNum].transform.SetLocalPositionZ(mZpos);

            skillEventStart = false;
            MonoSingleton<UI_Manager>.instance.gageEvent = false;

            lineAnimObj.SetActive(false);
            backRoot2Obj.SetActive(true);

            if (weatherObj != null)
                weatherObj.SetActive(true);

            MonoSingleton<VoiceHandler>.instance.SetMusicVolume(0.5f);
           
        }

        // turnActiveCnt counts every turn, whether or not an attack follows.
        characAnim[dataNum].state.SetAnimation(dataNum, "run", false);
        characStatus[dataNum].turnActiveCnt++;

        yield return new WaitForSeconds(0.06f / MonoSingleton<CommonFunction>.instance.controlSpeedValue);
        characAnim[dataNum].transform.SetLocalPositionZ(-0.5f);
        // The attack is skipped when no target is left or when this character's atkAct is already
        // set.
        if (FindMonsterTargetNumber(dataNum) != -1 && !characStatus[dataNum].atkAct)
        {
            if (skillActQueue[dataNum])
            {
                SetCharacDataSkill(dataNum);
                
                // Characters with event code "code10" in slots above 1 use aniName[1]; everyone
                // else starts the skill with aniName[0].
                characSkillAtkAniCnt = 0;

                int mAniArrNum = 0;
                if(characStatus[dataNum].eventCode == "code10" && dataNum > 1)
                {
                    mAniArrNum = 1;
                }

                int mCharacID = Convert.ToInt32(characStatus[dataNum].id);
                // The card ID goes through GetEventCard_ConvertDataID before the switch. Only the
                // listed converted IDs prepare the skFx_Audio1 effect ahead of the animation.
                mCharacID = MonoSingleton<SysDataMgr>.instance.GetEventCard_ConvertDataID(mCharacID);

                switch (mCharacID)
                {
                    case 100072:
                    case 100075:
                    case 100093:
                    case 100096:
                    case 100114:
                    case 100117:
                    case 100005:
                    case 100007:
                    case 100017:
                    case 100018:
                    case 100019:
                    case 100079:
                    case 100081:
                    case 100140:
                    case 100142:
                    case 100011:
                    case 100031:
                    case 100040:
                    case 100045:
                    case 100049:
                    case 100064:
                    case 100087:
                    case 100100:
                    case 100120:
                    case 100126:
                    case 100133:
                    case 100146:
                        ReadyAttackFX(characStatus[dataNum].skFx_Audio1);
                        break;
                }

                characAnim[dataNum].state.TimeScale = MonoSingleton<CommonFunction>.instance.controlSpeedValue;
                characAnim[dataNum].state.SetAnimation(dataNum, characStatus[dataNum].aniName[mAniArrNum], false);

                characStatus[dataNum].actPattern = ACT_TYPE.SKILL_ATTACK;
                characStatus[dataNum].recSkillAtk = true;

                // The landing point is the target monster's position shifted 1 right and raised by
                // 6.5 when monsType is 2, or by 1.5 otherwise.
                Vector3 mTargetFlyPos = monsterObj[mTargetNum].transform.localPosition;
                mTargetFlyPos.x += 1;
                if (monsterStatus[mTargetNum].monsType == 2)
                    mTargetFlyPos.y += 6.5f;
                else
                    mTargetFlyPos.y += 1.5f;

                // These two IDs dash beside the target, to monster x + 1 at depth -0.5, over a
                // scaled 0.1 seconds.
                if(characStatus[dataNum].id == "100055" || characStatus[dataNum].id == "100122")
                {
                    TweenPosition.Begin(characObj[dataNum], 0.1f / MonoSingleton<CommonFunction>.instance.controlSpeedValue, new Vector3(monsterObj[mTargetNum].transform.localPosition.x + 1.0f, monsterObj[mTargetNum].transform.localPosition.y, -0.5f));
                }

                // Flying skills move to the landing point at double animation speed for 0.65
                // scaled seconds. They then play aniName[1] and wait its raw duration, which is
                // not scaled by battle speed.
                if(characStatus[dataNum].eventCode == "code4" || characStatus[dataNum].eventCode == "code5")
                {
                    if (characStatus[dataNum].id == "100062" || characStatus[dataNum].id == "101028")
                        mTargetFlyPos.y -= 1.5f;

                    characAnim[dataNum].state.TimeScale = 2;

                    TweenPosition.Begin(characObj[dataNum], 0.65f / MonoSingleton<CommonFunction>.instance.controlSpeedValue, mTargetFlyPos);
                    yield return new WaitForSeconds(0.65f / MonoSingleton<CommonFunction>.instance.controlSpeedValue);

                    characAnim[dataNum].state.TimeScale = 1;
                    characAnim[dataNum].state.SetAnimation(dataNum, characStatus[dataNum].aniName[1], false);

                    yield return new WaitForSeconds(characAnim[dataNum].state.GetCurrent(dataNum).animation.duration);

                    // "code4" rises away (x - 5, y + 4.5) while playing aniName[2]. It then
                    // reappears 5 units right of its origin and runs back. For example, an origin
                    // at x -3 reappears at x 2 and tweens back to -3.
                    if(characStatus[dataNum].eventCode == "code4")
                    {
                        mTargetFlyPos.x -= 5;
                        mTargetFlyPos.y += 4.5f;

                        characAnim[dataNum].state.TimeScale = 2;
                        characAnim[dataNum].state.SetAnimation(dataNum, characStatus[dataNum].aniName[2], false);

                        TweenPosition.Begin(characObj[dataNum], 0.7f / MonoSingleton<CommonFunction>.instance.controlSpeedValue, mTargetFlyPos);
                        yield return new WaitForSeconds(0.7f / MonoSingleton<CommonFunction>.instance.controlSpeedValue);

                        characAnim[dataNum].state.TimeScale = 1;
                        characAnim[dataNum].state.SetAnimation(dataNum, "run", false);

                        characObj[dataNum].transform.localPosition = new Vector3(v3OriginCharac[dataNum].x + 5, v3OriginCharac[dataNum].y, v3OriginCharac[dataNum].z);
                        TweenPosition.Begin(characObj[dataNum], 0.7f / MonoSingleton<CommonFunction>.instance.controlSpeedValue, v3OriginCharac[dataNum]);
                        yield return new WaitForSeconds(0.7f / MonoSingleton<CommonFunction>.instance.controlSpeedValue);
                    }
                    else
                        yield return new WaitForSeconds(0.1f / MonoSingleton<CommonFunction>.instance.controlSpeedValue);
                }
                else
                    yield return new WaitForSeconds(characAnim[dataNum].state.GetCurrent(dataNum).animation.duration / MonoSingleton<CommonFunction>.instance.controlSpeedValue);
                
                // When this flag is set, the extra delay becomes the length of the animation still
                // playing on the track, or 0 if the track is empty. The delay is then consumed and
                // reset below.
                if(myTurnSkillAnimPlaying)
                {
                    myTurnSkillAnimPlaying = false;
                    if (characAnim[dataNum].state.GetCurrent(dataNum) != null)
                        SKILL_DELAY_TIME = characAnim[dataNum].state.GetCurrent(dataNum).animation.duration;
                    else
                        SKILL_DELAY_TIME = 0;
                }

                if (SKILL_DELAY_TIME > 0)
                {
                    yield return new WaitForSeconds(SKILL_DELAY_TIME / MonoSingleton<CommonFunction>.instance.controlSpeedValue);
                    SKILL_DELAY_TIME = 0;
                }
            }
            else
            {
                // Normal attack: ID "100122" dashes to the target the same way it does for skills,
                // then plays voice "001" and "attack_01" scaled by battle speed.
                if (characStatus[dataNum].id == "100122")
                {
                    TweenPosition.Begin(characObj[dataNum], 0.1f / MonoSingleton<CommonFunction>.instance.controlSpeedValue, new Vector3(monsterObj[mTargetNum].transform.localPosition.x + 1.0f, monsterObj[mTargetNum].transform.localPosition.y, -0.5f));
                }

                characAnim[dataNum].state.TimeScale = MonoSingleton<CommonFunction>.instance.controlSpeedValue;
                characNormalAtkAniCnt = 0;

                MonoSingleton<SysDataMgr>.instance.PlayVoice(characStatus[dataNum].id, "001");
                characAnim[dataNum].state.SetAnimation(dataNum, "attack_01", false);

                characStatus[dataNum].actPattern = ACT_TYPE.NORMAL_ATTACK;
                characStatus[dataNum].recNoramlAtk = true;

                if (characStatus[dataNum].id == "100040")
                    ReadyAttackFX(characStatus[dataNum].noFx_Audio1);

                yield return new WaitForSeconds(characAnim[dataNum].state.GetCurrent(dataNum).animation.duration / MonoSingleton<CommonFunction>.instance.controlSpeedValue);

                // This mirrors the skill branch's extra-delay handling, using the normal-attack
                // flag instead.
                if (myTurnAttackAnimPlaying)
                {
                    myTurnAttackAnimPlaying = false;
                    if (characAnim[dataNum].state.GetCurrent(dataNum) != null)
                        SKILL_DELAY_TIME = characAnim[dataNum].state.GetCurrent(dataNum).animation.duration;
                    else
                        SKILL_DELAY_TIME = 0;
                }

                if (SKILL_DELAY_TIME > 0)
                {
                    yield return new WaitForSeconds(SKILL_DELAY_TIME / MonoSingleton<CommonFunction>.instance.controlSpeedValue);
                    SKILL_DELAY_TIME = 0;

                    myTurnAttackAnimPlaying = false;
                }
            }
        }

        // While characAtkAndSkill is set, atkAct is not marked, so the same character can still
        // act again this round.
        if (!characAtkAndSkill)
            characStatus[dataNum].atkAct = true;

        // Under battle condition 6, a character's first skill action is checked after the fact. If
        // no member still has a skill queued, every member that used a skill and acted exactly
        // once gets atkAct cleared. chBattlePlayQueue is then reset to 0, 1, 2 and so on.
        characStatus[dataNum].atkActCount++;
        if(skillActQueue[dataNum])
        {
            if(eBattleCondition == 6 && characStatus[dataNum].atkActCount == 1)
            {
                int mCount = 0;
                bool mRemain = false;
                for (int i = 0; i < MEMBER_COUNT; i++)
                {
                    if (nextPlayQueue[i])
                        mCount++;
                }

                if (mCount == 0)
                {
                    for (int i = 0; i < MEMBER_COUNT; i++)
                    {
                        if (characStatus[i].skillatkAct && characStatus[i].atkActCount == 1)
                        {
                            characStatus[i].atkAct = false;
                            characSkillAndAtk = false;
                            mRemain = true;
                        }
                    }

                    for (int i = 0; i < MEMBER_COUNT; i++)
                        chBattlePlayQueue[i] = i;

                    // characSkillAndAtk is set only when no member was reopened above.
                    if(!mRemain)
                    {
                        for (int i = 0; i < MEMBER_COUNT; i++)
                            chBattlePlayQueue[i] = i;

                        characSkillAndAtk = true;
                    }                         
                }
            }

            // In the tutorial the skill never grants the follow-up attack.
            if(MonoSingleton<SysDataMgr>.instance.CheckTutorial())
                characSkillAndAtk = false;
        }
        
        // Snaps the character back to its origin over 0.05 scaled seconds, then leaves it in a
        // looping idle.
        TweenPosition.Begin(characObj[dataNum], 0.05f / MonoSingleton<CommonFunction>.instance.controlSpeedValue, v3OriginCharac[dataNum]);

        characAnim[dataNum].state.SetAnimation(dataNum, "run", false);

        yield return new WaitForSeconds(0.05f / MonoSingleton<CommonFunction>.instance.controlSpeedValue);

        characAnim[dataNum].state.SetAnimation(dataNum, "idle", true);
        characStatus[dataNum].atkAnimPlay = false;

        // Skill flags are cleared only after the animation has finished, so the gauge-use marker
        // and queue stay consistent during the attack.
        if (skillActQueue[dataNum])
        {            
            characSkillAtkAniCnt = 0;

            gageUse[dataNum].SetActive(false);

            skillActQueue[dataNum] = false;
            skillPlayAni[dataNum] = false;
        }

        // While monsters are waiting, an ended wave jumps straight to EndBattleWaveAfterProc and
        // stops. A remaining skill reopens characSkillWaitNum and moves to phase 100. Otherwise
        // the phase becomes 200 if monsters still have actions left, or 2 with initQueue set.
        if (monsterAtkWait)
        {
            if (CheckEndBattleWave())
            {
                monsterAtkWait = false;
                StartCoroutine(EndBattleWaveAfterProc());
                yield break;
            }

            if (CheckSkillActRemain())
            {
                characStatus[characSkillWaitNum].atkAct = false;
                eBattlePhase = 100;
            }
            else
            {
                if (characStatus[characSkillWaitNum].counterAtkAct)
                    characStatus[characSkillWaitNum].counterAtkAct = false;

                Debug.Log("============= monsterAtkWait =================");

                if (CheckMonsterActRemain())
                    eBattlePhase = 200;
                else
                {
                    initQueue = true;
                    eBattlePhase = 2;
                }

                monsterAtkWait = false;
            }
        }
        else if (characAtkAndSkill)
        {
            if(characStatus[dataNum].atkAct)
                characStatus[dataNum].atkAct = false;

            if (CheckEndBattleWave())
                StartCoroutine(EndBattleWaveAfterProc());
            else
                eBattlePhase = 100;

            characAtkAndSkill = false;
        }
        else if(characSkillAndAtk)
        {
            characStatus[dataNum].atkAct = false;
            characSkillAndAtk = false;

            if (CheckEndBattleWave())
                StartCoroutine(EndBattleWaveAfterProc());
            else
                eBattlePhase = 100;
        }
        else
        {
            if (!CheckEndBattleWave())
            {
                mWaveEndCheck = false;
                // Once every character has acted, pending swaps, support entries and gems run
                // before the monster side. This gem loop has no tutorial case, unlike the one at
                // the start of the turn.
                if(CheckAllCharacAttackAct())
                {
                    if (changeCharacPosEnable)
                    {
                        StartCoroutine(ChangeCharacterBattlePos(changeCharacNum1, changeCharacNum2));
                        yield return new WaitForSeconds(CHANGE_TIME / MonoSingleton<CommonFunction>.instance.controlSpeedValue);
                        changeCharacPosEnable = false;

                        MonoSingleton<UI_Manager>.instance.InitChangePosData();
                    }

                    if (supportCharacPosEnable)
                    {
                        if (MonoSingleton<SysDataMgr>.instance.battleMode == BATTLE_MODE.DEFENSE)
                            StartCoroutine(EnterSupportCharacter(changeCharacNum1, changeCharacNum2));
                        else
                            StartCoroutine(ChangeSupportCharacter(changeCharacNum1, changeCharacNum2));

                        yield return new WaitForSeconds(((CHANGE_TIME * 2) + 0.1f) / MonoSingleton<CommonFunction>.instance.controlSpeedValue);
                        supportCharacPosEnable = false;
                    }

                    if (gemTouchAtkAndBuff)
                    {
                        for (int i = 0; i < gemTouchCount; i++)
                        {
                            StartCoroutine(TouchGemAttack(i));
                            yield return new WaitForSeconds(gemProcTime[i] / MonoSingleton<CommonFunction>.instance.controlSpeedValue);
                        }

                        gemTouchAtkAndBuff = false;
                        gemTouchCount = 0;
                    }

                    // If the gems killed every monster, the wave ends here; otherwise the phase
                    // becomes 12.
                    if (CheckMonsterAllDead())
                        mWaveEndCheck = true;
                    else
                        eBattlePhase = 12;
                }
                else
                {
                    // Not everyone has acted yet: only a pending support entry is applied here,
                    // and the turn passes on with phase 100.
                    if (supportCharacPosEnable)
                    {
                        if (MonoSingleton<SysDataMgr>.instance.battleMode == BATTLE_MODE.DEFENSE)
                            StartCoroutine(EnterSupportCharacter(changeCharacNum1, changeCharacNum2));
                        else
                            StartCoroutine(ChangeSupportCharacter(changeCharacNum1, changeCharacNum2));

                        yield return new WaitForSeconds(((CHANGE_TIME * 2) + 0.1f) / MonoSingleton<CommonFunction>.instance.controlSpeedValue);
                        supportCharacPosEnable = false;
                    }

                    eBattlePhase = 100;
                    // Tutorial overrides hold the phase at -1. Slot 0 in PHASE_32 advances the
                    // tutorial to PHASE_32_1, and PHASE_32_2 opens the talk mode.
                    if(MonoSingleton<SysDataMgr>.instance.CheckTutorial())
                    {
                        if(dataNum == 0 && MonoSingleton<TutorialMgr>.instance.phaseNum == T_PHASE_NUM.PHASE_32)
                        {
                            eBattlePhase = -1;
                            MonoSingleton<TutorialMgr>.instance.phaseNum = T_PHASE_NUM.PHASE_32_1;
                        }
                        else if(MonoSingleton<TutorialMgr>.instance.phaseNum == T_PHASE_NUM.PHASE_32_2)
                        {
                            eBattlePhase = -1;
                            MonoSingleton<TutorialMgr>.instance.SetActiveTalkMode();
                        }
                    }
                }
            }

            // PVP moves to phase 13 without counting a wave. Defense, invade and stages with
            // bossType 0 count the wave, then move to 13.
            if (mWaveEndCheck)
            {
                if(MonoSingleton<SysDataMgr>.instance.battleMode == BATTLE_MODE.PVP) 
                {
                    eBattlePhase = 13;
                }
                else if (MonoSingleton<SysDataMgr>.instance.battleMode == BATTLE_MODE.DEFENSE)
                {
                    totalWaveCount++;
                    eBattlePhase = 13;
                }
                else if (MonoSingleton<SysDataMgr>.instance.battleMode == BATTLE_MODE.INVADE)
                {
                    totalWaveCount++;
                    eBattlePhase = 13;
                }
                else if (battleStageInf[stageAreaInfDataIndex].bossType == 0)
                {
                    totalWaveCount++;
                    eBattlePhase = 13;
                }
                else
                {
                    // Boss stages compare the new count with TOTAL_WAVE - 1: below gives phase 13,
                    // equal gives 14, above gives 20. If TOTAL_WAVE were 3, counts 1, 2 and 3
                    // would give 13, 14 and 20.
                    totalWaveCount++;
                    if (totalWaveCount < TOTAL_WAVE - 1)
                    {
                        eBattlePhase = 13;
                    }
                    else if (totalWaveCount == TOTAL_WAVE - 1)
                    {
                        eBattlePhase = 14;
                    }
                    else
                    {
                        // After a scaled 2 second pause, bossType 1 opens catch mode when
                        // CheckEnable_CatchMode allows it and otherwise moves to 13. bossType 3
                        // always plays the break scene.
                        eBattlePhase = 20;
                        yield return new WaitForSeconds(2.0f / MonoSingleton<CommonFunction>.instance.controlSpeedValue);

                        if (battleStageInf[stageAreaInfDataIndex].bossType == 1)
                        {
                            if (!CheckEnable_CatchMode())
                            {
                                eBattlePhase = 13;
                            }
                            else
                            {
                                skillUI_Obj.enabled = false;
                                (MonoSingleton<CommonFunction>.instance.GetResPrefab("MenuPrefab/UI_CatchMode")).name = "UI_CatchMode";
                            }
                        }
                        else if(battleStageInf[stageAreaInfDataIndex].bossType == 3)
                        {
                            StartBoss_BreakScene();
                        }
                        else if (MonoSingleton<SysDataMgr>.instance.battleMode == BATTLE_MODE.TARINNING)
                        {
                            // In training mode, stages up to 2 move to 13 and later stages play
                            // the break scene.
                            if (currStageNum <= 2)
                                eBattlePhase = 13;
                            else
                                StartBoss_BreakScene();
                        }
                        else
                        {
                            // In all other cases, the monster in slot 2 decides: if
                            // CheckMonsterCharac accepts its ID the phase becomes 13, otherwise
                            // the break scene plays.
                            if (CheckMonsterCharac(monsterStatus[2].id))
                            {
                                eBattlePhase = 13;
                            }
                            else
                            {
                                StartBoss_BreakScene();
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Random.Range with int arguments excludes the upper bound, so mVoiceNum is 1, 2 or 3. This
    /// gives "004", "005" or "006" with equal chance, and the default case returns "004".
    /// </summary>
    public string SkillVoiceShuffle()
    {
        int mVoiceNum = UnityEngine.Random.Range(1, 4);
        switch (mVoiceNum)
        {
            case 1:
                return "004".ToString();  
            case 2:
                return "005".ToString();
            case 3:
                return "006".ToString();            
            default:
                return "004".ToString();           
        }
    }

    /// <summary>
    /// cutInTypeNum is set before the UI_CutIn prefab is loaded, and the returned object is
    /// renamed.
    /// </summary>
    private void StartBoss_BreakScene()
    {
        cutInTypeNum = 100;
        (MonoSingleton<CommonFunction>.instance.GetResPrefab("MenuPrefab/UI_CutIn")).name = "UI_CutIn";
    }

    /// <summary>
    /// Plays "hit" and queues a looping "idle" on the same track with no delay. mType 0 records a
    /// normal hit and any other value a skill hit. Under monsterCriAttack the animation still plays
    /// but nothing is recorded.
    /// </summary>
    private void CharacDamageAni(int mTrackNum, byte mType)
    {
        characAnim[mTrackNum].state.SetAnimation(mTrackNum, "hit", false);
        characAnim[mTrackNum].state.AddAnimation(mTrackNum, "idle", true, 0);

        if (monsterCriAttack) return;

        if (mType == 0)
        {
            characStatus[mTrackNum].actPattern = ACT_TYPE.NORMAL_DAMAGE;
            characStatus[mTrackNum].recNoramlDmg = true;
        }
        else
        {
            characStatus[mTrackNum].actPattern = ACT_TYPE.SKILL_DAMAGE;
            characStatus[mTrackNum].recSkillDmg = true;
        }
    }

    /// <summary>
    /// Besides zeroing HP and the gauge, clearing both queues keeps a skill that was already queued
    /// from firing later.
    /// </summary>
    private void SetCharacDie(int mTrackNum)
    {
        characStatus[mTrackNum].hp = 0;
        characStatus[mTrackNum].alive = false;
        characStatus[mTrackNum].skillGage = 0;

        gageFullSpr[mTrackNum].enabled = false;
        gageUse[mTrackNum].SetActive(false);

        nextPlayQueue[mTrackNum] = false;
        skillActQueue[mTrackNum] = false;
    }

    /// <summary>
    /// Setting deadAniPlaying makes the next StartCharacAttack wait 0.8 scaled seconds. Passive
    /// skills are reset only when slots 4 and 5 are both dead.
    /// </summary>
    private void CharacDeadAni(int mTrackNum)
    {
        OffAllMyBuffIcon(mTrackNum);
        deadAniPlaying = true;

        nextPlayQueue[mTrackNum] = false;
        skillActQueue[mTrackNum] = false;

        if (!characStatus[4].alive && !characStatus[5].alive)
            ResetMyPassiveSkill(mTrackNum);

        characAnim[mTrackNum].state.SetAnimation(mTrackNum, "dead", false);

        characStatus[mTrackNum].actPattern = ACT_TYPE.DEAD;
        characStatus[mTrackNum].recDead = true;

        int mId = Convert.ToInt32(characStatus[mTrackNum].id);

        // For IDs strictly between 101000 and 102000, only the first child found in the listed
        // name order is made fully transparent and switched to the "Sprites/Default" shader.
        if (mId > 101000 && mId < 102000)
        {
            Transform mFind = null;
            if (mFind == null)
                mFind = characObj[mTrackNum].transform.FindChild("Tube");
            if (mFind == null)
                mFind = characObj[mTrackNum].transform.FindChild("Hotspring");
            if (mFind == null)
                mFind = characObj[mTrackNum].transform.FindChild("Hallowin");
            if (mFind == null)
                mFind = characObj[mTrackNum].transform.FindChild("Xmas");
            if (mFind == null)
                mFind = characObj[mTrackNum].transform.FindChild("NewYear");
            if (mFind == null)
                mFind = characObj[mTrackNum].transform.FindChild("Vallen");
            if (mFind == null)
                mFind = characObj[mTrackNum].transform.FindChild("School");
            if (mFind == null)
                mFind = characObj[mTrackNum].transform.FindChild("Work");
            if (mFind == null)
                mFind = characObj[mTrackNum].transform.FindChild("ev_brde");

            if (mFind != null)
            {
                mFind.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);
                mFind.GetComponent<SpriteRenderer>().sharedMaterial.shader = Shader.Find("Sprites/Default");
            }
        }
        
        characStatus[mTrackNum].buffActStopCnt = 0;
        characStatus[mTrackNum].buffActStop = 0;

        monsterDeadDataIndex = mTrackNum;
        // The death coroutine handle is stored at index 10 plus the slot. monsterDeadDataIndex is
        // set to this character's slot number.
        myCoroutine[10 + mTrackNum] = SafeCoroutineExtension.StartSafeCoroutine(this,StartCharacterDead(mTrackNum));
    }

    /// <summary>
    /// Wave-end handling after a chained attack. PVP does not count waves and reports a loss with
    /// NetSendData(1) when all characters are dead. Defense and invade count the wave and report
    /// with 2 and 3.
    /// </summary>
    private IEnumerator EndBattleWaveAfterProc()
    {
        if (MonoSingleton<SysDataMgr>.instance.battleMode == BATTLE_MODE.PVP)
        {
            if (CheckCharacterAllDead())
            {
                eBattlePhase = -1;
                battleLoseSkip = false;
                NetSendData(1);
            }
            else
                eBattlePhase = 13;
        }
        else if (MonoSingleton<SysDataMgr>.instance.battleMode == BATTLE_MODE.DEFENSE)
        {
            totalWaveCount++;
            if (CheckCharacterAllDead())
            {
                eBattlePhase = -1;
                NetSendData(2);
            }
            else
                eBattlePhase = 13;
        }
        else if (MonoSingleton<SysDataMgr>.instance.battleMode == BATTLE_MODE.INVADE)
        {
            totalWaveCount++;
            if (CheckCharacterAllDead())
            {
                eBattlePhase = -1;
                NetSendData(3);
            }
            else
                eBattlePhase = 13;
        }
        else
        {
            // Other modes count the wave; a total wipe before the boss wave starts BattleLose.
            // Otherwise the same thresholds as StartCharacAttack give phase 13, 14 or 20, and
            // phase 20 follows the same boss rules.
            totalWaveCount++;
            if (totalWaveCount < TOTAL_WAVE - 1)
            {
                if (CheckCharacterAllDead())
                    StartCoroutine(BattleLose());
                else
                    eBattlePhase = 13;
            }
            else if (totalWaveCount == TOTAL_WAVE - 1)
            {
                if (CheckCharacterAllDead())
                    StartCoroutine(BattleLose());
                else
                    eBattlePhase = 14;
            }
            else
            {
                eBattlePhase = 20;
                yield return new WaitForSeconds(2.0f / MonoSingleton<CommonFunction>.instance.controlSpeedValue);

                if (battleStageInf[stageAreaInfDataIndex].bossType == 1)
                {
                    if (!CheckEnable_CatchMode())
                    {
                        eBattlePhase = 13;
                    }
                    else
                    {
                        skillUI_Obj.enabled = false;
                        (MonoSingleton<CommonFunction>.instance.GetResPrefab("MenuPrefab/UI_CatchMode")).name = "UI_CatchMode";
                    }
                }
                else if (battleStageInf[stageAreaInfDataIndex].bossType == 3)
                {
                    StartBoss_BreakScene();
                }
                else if (MonoSingleton<SysDataMgr>.instance.battleMode == BATTLE_MODE.TARINNING)
                {
                    if (currStageNum <= 2)
                        eBattlePhase = 13;
                    else
                        StartBoss_BreakScene();
                }
                else
                {
                    if (CheckMonsterCharac(monsterStatus[2].id))
                    {
                        eBattlePhase = 13;
                    }
                    else
                    {
                        StartBoss_BreakScene();
                    }
                }
            }
        }
    }

    /// <summary>
    /// The threshold is 20% of full HP truncated to an int; for example, fullHp 1234 gives 246.8,
    /// which becomes 246. The warning starts at 246 or below and is hidden again at 246 or above.
    /// Hiding the sprite also ends StartMyHP_Warning's loop.
    /// </summary>
    private void CheckHpWarning(int mDataNum)
    {
        float mMinHp = 0;

        if (!characStatus[mDataNum].alive) return;

        mMinHp = characStatus[mDataNum].fullHp * 0.2f;

        if (!hpWarningSpr[mDataNum].enabled)
        {
            if (characStatus[mDataNum].hp <= (int)mMinHp)
                StartCoroutine(StartMyHP_Warning(mDataNum));
        }
        else
        {
            if (characStatus[mDataNum].hp >= (int)mMinHp)
                hpWarningSpr[mDataNum].enabled = false;
        }
    }

    /// <summary>
    /// mWarnTime is computed once, so a speed change during the blink does not affect it. Alpha
    /// rises 0, 0.15, 0.3, 0.45, 0.6, then swings between 0.45 and 0.6 until the sprite is hidden
    /// or the character dies.
    /// </summary>
    private IEnumerator StartMyHP_Warning(int mActNum)
    {
        bool mAdd = true;
        float mWarnTime = 0.2f / MonoSingleton<CommonFunction>.instance.controlSpeedValue;

        hpWarningSpr[mActNum].enabled = true;
        hpWarningSpr[mActNum].alpha = 0;
        hpWarningLbl[mActNum].SetActive(true);

        while (true)
        {
            if (!hpWarningSpr[mActNum].enabled || !characStatus[mActNum].alive)
                break;

            if (mAdd)
                hpWarningSpr[mActNum].alpha += 0.15f;
            else
                hpWarningSpr[mActNum].alpha -= 0.15f;

            yield return new WaitForSeconds(mWarnTime);
            if (hpWarningSpr[mActNum].alpha >= 0.6f)
                mAdd = false;
            else
                mAdd = true;
        }

        hpWarningSpr[mActNum].enabled = false;
        hpWarningLbl[mActNum].SetActive(false);
    }

    /// <summary>
    /// A gem value of 2 adds 25 and any other value adds 5, capped at 100; for example, 90 + 25
    /// gives 115, which is stored as 100 and lights the full marker. If this touch happens during
    /// phase -1 and every monster is dead, the phase moves to 12.
    /// </summary>
    public void CharacGet_MonsterTouchGage(int mActNum)
    {
        if (gemNumData[mActNum] == 2)
            characStatus[mActNum].skillGage += 25;
        else
            characStatus[mActNum].skillGage += 5;

        if (characStatus[mActNum].skillGage > 100)
            characStatus[mActNum].skillGage = 100;

        spGageSpr[mActNum].fillAmount = characStatus[mActNum].skillGage / 100.0f;
        if (characStatus[mActNum].skillGage == 100 && !gageFullSpr[mActNum].enabled)
            gageFullSpr[mActNum].enabled = true;

        if (eBattlePhase == -1 && CheckMonsterAllDead())
            eBattlePhase = 12;
    }
}
