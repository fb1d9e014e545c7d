/*
 * Stages the opening of each battle wave: passive buffs, run-in tweens, music, the wave banner,
 * the PVP clock, monster arrival, tutorial phase steps, camera shake and monster voice cues.
 * SetBuff_StartBattleWave applies the player passives and then starts StartBattleWave. That goes
 * straight to MonsterMeetReady in defense mode; otherwise it only sets the characters running.
 * SetMonsterMeet walks the monsters in, clears the gem input state and starts
 * StartBattleCharacTurn, or in PVP first runs SetBuff_StartMonster for the monster passives.
 * Coroutine handles live in myCoroutine slots 0, 1 and 22, and most waits are divided by SPEED so
 * they shrink as game speed rises.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Edelweiss.Coroutine;
using Spine;

/// <summary>
/// 전투가 진행되는 메인
/// 1. 기본공격, 스킬 대미지 계산과 시스템적인 넘버를 처리
/// 2. 대미지 출력 및 각종 사운드와 이펙트는 다른 스크립트들에서 맡고 있음
/// </summary>
public partial class BattleMgr : MonoSingleton<BattleMgr>{
    /// <summary>
    /// Applies one monster's passive buff to the targets its data names. Slots 0 and 1 read the p1_
    /// fields and every higher slot reads p2_. The percent is stored in thousandths, so a buffPer
    /// of 150 adds 0.15. Target code 1 hits only this monster, 2 hits every living monster, and 3
    /// to 7 hit living monsters of one corp. Any other code changes no stat but still records the
    /// target and shows the label.
    /// </summary>
    void SetMonsPassiveSkill(int mDataNum, bool mReplay)
    {
        int i;
        int mBuff = 0, mTarget = 0;
        float mBuffPer = 0;
        // Must be set before the buff calls, because EffMonsPassiveSkill reads it to decide
        // whether to spawn effects; a replay (true) reapplies the stats silently and shows no
        // label.
        monsPSkillReset = mReplay;
        if (mDataNum < 2)
        {
            mBuff = monsterStatus[mDataNum].p1_buff;
            mBuffPer = monsterStatus[mDataNum].p1_buffPer;
            mTarget = monsterStatus[mDataNum].p1_buffTarget;
        }
        else
        {
            mBuff = monsterStatus[mDataNum].p2_buff;
            mBuffPer = monsterStatus[mDataNum].p2_buffPer;
            mTarget = monsterStatus[mDataNum].p2_buffTarget;
        }
        // Stored as a byte, so only codes up to 255 survive the cast.
        monsterStatus[mDataNum].currPassTarget = (byte)mTarget;
        switch (mTarget)
        {
            case 1:
                EffMonsPassiveSkill(mBuff, mDataNum, mBuffPer / 1000f);
                break;
            case 2:
                for (i = 0; i < MEMBER_COUNT; i++)
                {
                    if (monsterStatus[i].alive)
                    {
                        EffMonsPassiveSkill(mBuff, i, mBuffPer / 1000f);
                    }
                }
                break;

            case 3:
                for (i = 0; i < MEMBER_COUNT; i++)
                {
                    if (monsterStatus[i].alive && monsterStatus[i].corp == (short)CharacData.CHAR_TYPE.INDIE)
                    {
                        EffMonsPassiveSkill(mBuff, i, mBuffPer / 1000f);
                    }
                }
                break;
            case 4:
                for (i = 0; i < MEMBER_COUNT; i++)
                {
                    if (monsterStatus[i].alive && monsterStatus[i].corp == (short)CharacData.CHAR_TYPE.NAPOLI)
                    {
                        EffMonsPassiveSkill(mBuff, i, mBuffPer / 1000f);
                    }
                }
                break;
            case 5:
                for (i = 0; i < MEMBER_COUNT; i++)
                {
                    if (monsterStatus[i].alive && monsterStatus[i].corp == (short)CharacData.CHAR_TYPE.ROMANO)
                    {
                        EffMonsPassiveSkill(mBuff, i, mBuffPer / 1000f);
                    }
                }
                break;
            case 6:
                for (i = 0; i < MEMBER_COUNT; i++)
                {
                    if (monsterStatus[i].alive && monsterStatus[i].corp == (short)CharacData.CHAR_TYPE.FRANCE)
                    {
                        EffMonsPassiveSkill(mBuff, i, mBuffPer / 1000f);
                    }
                }
                break;
            case 7:
                for (i = 0; i < MEMBER_COUNT; i++)
                {
                    if (monsterStatus[i].alive && monsterStatus[i].corp == (short)CharacData.CHAR_TYPE.GERMANY)
                    {
                        EffMonsPassiveSkill(mBuff, i, mBuffPer / 1000f);
                    }
                }
                break;
        }

        // The label appears at full alpha in cyan, holds for 0.5 s, then fades to 0 over 0.3 s.
        if (!monsPSkillReset)
        {
            pSkillDescLbl.gameObject.SetActive(true);
            pSkillDescLbl.text = GetPSkillDesc(mDataNum, monsterStatus[mDataNum].id);
            pSkillDescLbl.color = Color.cyan;
            pSkillDescLbl.alpha = 1f;
            var mTween = TweenAlpha.Begin(pSkillDescLbl.gameObject, 0.3f, 0f);
            mTween.delay = 0.5f;
        }
    }

    /// <summary>
    /// Adds mValue to one percent stat of a monster and, unless replaying, spawns the matching buff
    /// effect. Additions accumulate, so applying the same buff twice doubles it. Buffs 6 to 8 only
    /// pick an effect number and change no stat, and since only buffs below 6 spawn an object they
    /// show nothing either. The effect prefab index is the effect number minus 201: buff 5 gives
    /// 203, which is index 2.
    /// </summary>
    void EffMonsPassiveSkill(int mBuffNum, int mDataNum, float mValue)
    {
        int mActNum = 0;
        Vector3 mPos = Vector3.zero;
        mPos = v3OriginMonster[mDataNum];
        // Every effect sits 0.05 further along z than the monster's origin; the y offset then
        // depends on the buff, lower for defense and higher for the rest.
        mPos.z -= 0.05f;
        switch (mBuffNum)
        {
            case 1: //월드와이드 밀리지 피해 증가 
                mPos.y += 1f;
                mActNum = 201;
                monsterStatus[mDataNum].pAtkPer += mValue;
                break;
            case 2:
                mPos.y -= 0.5f;
                mActNum = 202;
                monsterStatus[mDataNum].pDefPer += mValue;
            break;
            case 3: //적 명중률 하락 
                mPos.y += 1f;
                mActNum = 204;
                monsterStatus[mDataNum].pAccPer += mValue;
                break;
            case 4: //적 치명타 피해 감소 
                mPos.y += 1f;
                mActNum = 205;
                monsterStatus[mDataNum].pCriPer += mValue;
                break;
            case 5: //피해 회피율 상승 
                mPos.y += 1f;
                mActNum = 203;
                monsterStatus[mDataNum].pAvdPer += mValue;
                break;
            case 6:
                mActNum = 206;
                break;
            case 7:
                mActNum = 207;
                break;
            case 8:
                mActNum = 208;
                break;
        }
        // A replay returns here, after the stat change but before any object is created.
        if (monsPSkillReset) return;
        if (mBuffNum < 6)
        {
            GameObject m_GotObj = buffEffObj[mActNum-201] as GameObject;
            GameObject m_ShowObj = Instantiate(m_GotObj) as GameObject;
            m_ShowObj.transform.localPosition = mPos;
        }
    }

    /// <summary>
    /// Decides whether a monster's damage passive applies to the character in slot mTarget, using
    /// the same p1/p2 split by monster slot. Codes below 5 apply to anyone, 5 to 9 need a matching
    /// corp, and 10 to 26 need one exact subset value from an uneven table (11 means subset 3, 20
    /// means subset 16). Codes above 26 fall through to false.
    /// </summary>
    bool CheckRun_MonsPassiveSkill(int mActNum, int mTarget)
    {
        int mPassTarget;
        if (mActNum < 2)
        {
            mPassTarget = monsterStatus[mActNum].p1_dmgTarget;
        }
        else
        {
            mPassTarget = monsterStatus[mActNum].p2_dmgTarget;
        }
        if (mPassTarget < 5) return true;
        switch (mPassTarget)
        {
            case 5:
                if (characStatus[mTarget].corp == (int)CharacData.CHAR_TYPE.INDIE) return true;
                break;
            case 6:
                if (characStatus[mTarget].corp == (int)CharacData.CHAR_TYPE.NAPOLI) return true;
                break;
            case 7:
                if (characStatus[mTarget].corp == (int)CharacData.CHAR_TYPE.ROMANO) return true;
                break;
            case 8:
                if (characStatus[mTarget].corp == (int)CharacData.CHAR_TYPE.FRANCE) return true;
                break;
            case 9:
                if (characStatus[mTarget].corp == (int)CharacData.CHAR_TYPE.GERMANY) return true;
                break;
            case 10:
                if (characStatus[mTarget].subset == 1) return true;
                break;
            case 11:
                if (characStatus[mTarget].subset == 3) return true;
                break;
            case 12:
                if (characStatus[mTarget].subset == 5) return true;
                break;
            case 13:
                if (characStatus[mTarget].subset == 6) return true;
                break;
            case 14:
                if (characStatus[mTarget].subset == 8) return true;
                break;
            case 15:
                if (characStatus[mTarget].subset == 10) return true;
                break;
            case 16:
                if (characStatus[mTarget].subset == 11) return true;
                break;
            case 17:
                if (characStatus[mTarget].subset == 12) return true;
                break;
            case 18:
                if (characStatus[mTarget].subset == 13) return true;
                break;
            case 19:
                if (characStatus[mTarget].subset == 14) return true;
                break;
            case 20:
                if (characStatus[mTarget].subset == 16) return true;
                break;

            case 21:
                if (characStatus[mTarget].subset == 18) return true;
                break;

            case 22:
                if (characStatus[mTarget].subset == 19) return true;
                break;
            case 23:
                if (characStatus[mTarget].subset == 20) return true;
                break;
            case 24:
                if (characStatus[mTarget].subset == 21) return true;
                break;
            case 25:
                if (characStatus[mTarget].subset == 23) return true;
                break;
            case 26:
                if (characStatus[mTarget].subset == 24) return true;
                break;
        }
        return false;
    }

   /// <summary>
   /// Brings the front pair (slots 0 and 1) home over 0.3 s, then the back pair (2 and 3) over 0.2
   /// s, each with a run animation that turns to idle once its tween ends. Slots 2 and 3 are set to
   /// idle whether or not they are alive.
   /// </summary>
   IEnumerator SetBuff_StartBattleWave() //시작전 버프 작동
    {
        yield return new WaitForSeconds(0.3f);
        if (characStatus[0].alive)
        {
            TweenPosition.Begin(characObj[0], 0.3f, v3OriginCharac[0]);
            characAnim[0].state.SetAnimation(0, "run", false);
        }
        if (characStatus[1].alive)
        {
            TweenPosition.Begin(characObj[1], 0.3f, v3OriginCharac[1]);
            characAnim[1].state.SetAnimation(1, "run", false);
        }
        yield return new WaitForSeconds(0.3f);
        if (characStatus[0].alive)
        {
            characAnim[0].state.SetAnimation(0, "idle", true);
        }
        if (characStatus[1].alive)
        {
            characAnim[1].state.SetAnimation(1, "idle", true);
        }
        if (characStatus[2].alive)
        {
            TweenPosition.Begin(characObj[2], 0.2f, v3OriginCharac[2]);
            characAnim[2].state.SetAnimation(2, "run", false);
        }
        if (characStatus[3].alive)
        {
            TweenPosition.Begin(characObj[3], 0.2f, v3OriginCharac[3]);
            characAnim[3].state.SetAnimation(3, "run", false);
        }
        yield return new WaitForSeconds(0.2f);
        characAnim[2].state.SetAnimation(2, "idle", true);
        characAnim[3].state.SetAnimation(3, "idle", true);

        // Story mode (NONE) picks battle1 for a stage with bossType 0 and battle2 otherwise; every
        // other mode plays boss3. The name goes into prevMusicName first because playMusic is
        // handed that same field.
        if (MonoSingleton<SysDataMgr>.instance.battleMode == BATTLE_MODE.NONE)
        {
            if (battleStageInf[stageAreaInfDataIndex].bossType == 0)
            {
                MonoSingleton<VoiceHandler>.instance.prevMusicName = "battle1";
            }
            else
            {
                MonoSingleton<VoiceHandler>.instance.prevMusicName = "battle2";
            }
        }
        else
        {
            MonoSingleton<VoiceHandler>.instance.prevMusicName = "boss3";
        }
        MonoSingleton<SoundHandler>.instance.playEffect(MonoSingleton<SoundHandler>.instance.SEB_01); //배틀시작
        StartCoroutine(MonoSingleton<VoiceHandler>.instance.playMusic(MonoSingleton<VoiceHandler>.instance.prevMusicName, bgmClip));  //전투 음악 틀기
        // Both branches do the same thing: one character passive, then a 0.8 s pause, so the buffs
        // pop one after another.
        for (int i = 0; i < MEMBER_COUNT; i++)
        {
            if (i < 2)
            {
                SetMyPassiveSkill(i, false);
                yield return new WaitForSeconds(0.8f);
            }
            else
            {
                SetMyPassiveSkill(i, false);
                yield return new WaitForSeconds(0.8f);
            }
        }
        MonoSingleton<SysDataMgr>.instance.PlayVoice(characStatus[0].id, "015");
        // Only after every passive has shown does slot 0 speak and the wave begin, with its handle
        // kept in slot 0.
        myCoroutine[0] = this.StartSafeCoroutine(StartBattleWave());
    }

    /// <summary>
    /// The monster-side counterpart used for PVP: it waits one frame, applies each monster passive
    /// with the same 0.8 s spacing, then starts the turn loop in slot 1.
    /// </summary>
    IEnumerator SetBuff_StartMonster() //시작전 버프 작동
    {
        yield return new WaitForEndOfFrame();
        for (int i = 0; i < MEMBER_COUNT; i++)
        {
            if (i < 2)
            {
                SetMonsPassiveSkill(i, false);
                yield return new WaitForSeconds(0.8f);
            }
            else
            {
                SetMonsPassiveSkill(i, false);
                yield return new WaitForSeconds(0.8f);
            }
        }
        myCoroutine[1] = this.StartSafeCoroutine(StartBattleCharacTurn());
    }

    /// <summary>
    /// Sets battle condition 3, bounces the wave banner to three times its size and back over
    /// 0.2/SPEED s each way (0.1 s at SPEED 2), then posts the wave or start message. With a
    /// totalWaveCount of 0 the start message gets a fixed 1.8 s that ignores SPEED; otherwise the
    /// pause is 0.3/SPEED.
    /// </summary>
    IEnumerator StartBattleWave()
    {
        eBattleCondition = 3;
        TweenScale.Begin(waveCntSpr.gameObject, 0.2f / SPEED, new Vector3(3f, 3f, 1f)).method = UITweener.Method.BounceIn;
        yield return new WaitForSeconds(0.2f / SPEED);
        TweenScale.Begin(waveCntSpr.gameObject, 0.2f / SPEED, new Vector3(1f, 1f, 1f));
        if (totalWaveCount > 0) gameProgMessage = (int)GAME_PROG_MESSAGE.BATTLE_WAVE_COUNT;
        if (totalWaveCount == 0)
        {
            gameProgMessage = (int)GAME_PROG_MESSAGE.BATTLE_START;
            yield return new WaitForSeconds(1.8f);
        } else yield return new WaitForSeconds(0.3f / SPEED);
        // Defense mode meets the monsters at once. Otherwise the background scrolls and living
        // characters loop their run animation at TIME_RUN times SPEED with any run effect shown,
        // and this branch does not start the meeting.
        if (MonoSingleton<SysDataMgr>.instance.battleMode == BATTLE_MODE.DEFENSE)
        {
            MonsterMeetReady();
        }
        else
        {
            BackGroundScroll(true);
            for (int i = 0; i < MEMBER_COUNT; i++)
            {
                if (characStatus[i].alive)
                {
                    characAnim[i].state.TimeScale = TIME_RUN * SPEED;
                    characAnim[i].state.SetAnimation(i, "run", true);
                    if (characStatus[i].runEff != null)
                    {
                        characStatus[i].runEff.SetActive(true);
                    }
                }
            }
            
        }
        // The PVP clock starts whatever the branch above did, and its handle is kept in
        // pvpTimerCorou.
        if (MonoSingleton<SysDataMgr>.instance.battleMode == BATTLE_MODE.PVP)
        {
            timerCntObj.SetActive(true);
            pvpTimerCorou = StartCoroutine(BattleTimer());
        }
    }

    /// <summary>
    /// Counts battleTimer down once every 1/SPEED s, drawing minutes and seconds as digit sprites.
    /// While all three digit sprites are hidden it waits a frame without counting, so the clock
    /// pauses. For 75 the minute is 1 and the seconds 15, giving wave_number_01, wave_number_01 and
    /// wave_number_05; for 7 the seconds sprites are wave_number_00 and wave_number_07. The count
    /// drops after the wait, so each value stays on screen for a full tick, and the loop ends at 0
    /// without drawing 0.
    /// </summary>
    IEnumerator BattleTimer()
    {
        int mMin = 0, mSec = 0, mSec2_1 = 0, mSec2_2 = 0;
        while (battleTimer > 0)
        {
            if (!timeMinSecSpr[0].gameObject.activeSelf && !timeMinSecSpr[1].gameObject.activeSelf && !timeMinSecSpr[2].gameObject.activeSelf)
            {
                yield return null;
                continue;
            }
            mMin = battleTimer / 60;
            mSec = battleTimer % 60;
            timeMinSecSpr[0].spriteName = "wave_number_0" + mMin;
            if (mSec < 10)
            {
                timeMinSecSpr[1].spriteName = "wave_number_00";
                timeMinSecSpr[2].spriteName = "wave_number_0" + mSec;
            }
            else
            {
                mSec2_1 = mSec / 10;
                mSec2_2 = mSec % 10;
                timeMinSecSpr[1].spriteName = "wave_number_0" + mSec2_1;
                timeMinSecSpr[2].spriteName = "wave_number_0" + mSec2_2;
            }
            timeMinSecSpr[0].MakePixelPerfect();
            timeMinSecSpr[1].MakePixelPerfect();
            timeMinSecSpr[2].MakePixelPerfect();
            yield return new WaitForSeconds(1f / SPEED);
            battleTimer--;
        }
    }

    /// <summary>
    /// The handle goes in slot 22, apart from the turn loop in slot 1.
    /// </summary>
    public void MonsterMeetReady()
    {
        myCoroutine[22] = this.StartSafeCoroutine(SetMonsterMeet());
    }

    /// <summary>
    /// Ends the run phase: startWaveRun is set, scrolling stops, the condition becomes 4, effects
    /// stop, and every character idles at plain SPEED with its run effect hidden. Each living
    /// monster tweens to its origin over 0.4/SPEED s with idle queued after that delay, unless this
    /// is a final-boss fight in NONE, TARINNING or COTROL mode, where no monster is moved here.
    /// </summary>
    public IEnumerator SetMonsterMeet()
    {
        int mBossNum = 0;
        float mRunWait = 0.4f;
        startWaveRun = true;
        BackGroundScroll(false);
        eBattleCondition = 4;
        MonoSingleton<SoundHandler>.instance.StopEffect();
        for (int i = 0; i < MEMBER_COUNT; i++)
        {
            characAnim[i].state.TimeScale = (float)SPEED;
            characAnim[i].state.SetAnimation(i, "idle", true);
            if (characStatus[i].runEff != null)
            {
                characStatus[i].runEff.SetActive(false);
            }
            if (
                bossBattle &&
            (MonoSingleton<SysDataMgr>.instance.battleMode == BATTLE_MODE.NONE ||
            MonoSingleton<SysDataMgr>.instance.battleMode == BATTLE_MODE.TARINNING ||
            MonoSingleton<SysDataMgr>.instance.battleMode == BATTLE_MODE.COTROL) &&
            battleStageInf[GetScenarioAreaIndex()].bossType == (int)BOSS_TYPE.FINAL
              )
            {

            }
            else
            {
                if (monsterStatus[i].alive)
                {
                    monsterAnim[i].state.SetAnimation(i, "run", false);
                    monsterAnim[i].state.AddAnimation(i, "idle", true, mRunWait / SPEED);
                    TweenPosition.Begin(monsterObj[i], mRunWait / SPEED, v3OriginMonster[i]);
                }
            }
        }

        // Outside a boss battle, appear type 0 only plays the cue, plus the boss UI and intro
        // voice for a solo boss in slot 0. Type 1 picks slot 1 as the boss and type 2 picks slot
        // 2; any other value leaves slot 0. The boss is then shrunk to 0.172 and sent to a fixed
        // point near the centre instead of its origin.
        if (!bossBattle)
        {
            if (bossAppearType == 0)
            {
                MonoSingleton<SoundHandler>.instance.playEffect(MonoSingleton<SoundHandler>.instance.SEB_05);
                if (monsterStatus[0].monsType == (int)MONS_TYPE.SOLO_BOSS)
                {
                    MonoSingleton<UI_Manager>.instance.enableBossUI = true;
                    MonoSingleton<SysDataMgr>.instance.PlayVoiceMons(monsterStatus[0].id, "017");
                }
            }
            else
            {
                if (bossAppearType == 1) mBossNum = 1;
                    else if (bossAppearType == 2) mBossNum = 2;
                if (bossAppearType < 2)
                {
                    monsterAnim[0].state.SetAnimation(0, "run", false);
                    TweenPosition.Begin(monsterObj[0], mRunWait / SPEED, v3OriginMonster[0]);
                }
                if (bossAppearType == 2)
                {
                    monsterAnim[1].state.SetAnimation(1, "run", false);
                    TweenPosition.Begin(monsterObj[1], mRunWait / SPEED, v3OriginMonster[1]);
                }
                monsterAnim[mBossNum].state.SetAnimation(mBossNum, "run", false);
                monsterObj[mBossNum].transform.localScale = new Vector3(0.172f, 0.172f, 1f);
                monsterObj[mBossNum].transform.SetPositionY(-0.7f + HEIGHT_POS);
                TweenPosition.Begin(monsterObj[mBossNum], mRunWait / SPEED, new Vector3(-2.3f, -0.7f + HEIGHT_POS, -0.3f));
                MonoSingleton<SoundHandler>.instance.playEffect(MonoSingleton<SoundHandler>.instance.SEB_05);
                if (monsterStatus[mBossNum].monsType == (int)MONS_TYPE.CHARAC_BOSS)
                {
                    // The voice ID is always looked up from slot 2, whichever slot holds the boss.
                    var mID = GetMosterOriginCharacID(monsterStatus[2].id, 2);
                    if (mID != null) MonoSingleton<SysDataMgr>.instance.PlayVoiceMons(mID, "017");
                }
            }
        }
        // After the run-in time, any living monster not already idle is switched to idle on its
        // own track.
        yield return new WaitForSeconds(mRunWait / SPEED);
        for (int i = 0; i < MEMBER_COUNT; i++)
        {
            if (monsterStatus[i].alive && monsterAnim[i].state.GetCurrent(i).animation.name != "idle")
            {
                monsterAnim[i].state.SetAnimation(i, "idle", true);
            }
        }
        // A totalWaveCount of exactly 1 shows the tutorial message in place of the normal one.
        if (!bossBattle && MonoSingleton<SysDataMgr>.instance.battleMode != BATTLE_MODE.PVP)
        {
            if (totalWaveCount != 1) gameProgMessage = (int)GAME_PROG_MESSAGE.BATTLE_IN;
            else gameProgMessage = (int)GAME_PROG_MESSAGE.TUTORIAL_IN; // 튜토리얼 시작 메세지
        }
        // Resets gem input: no touches, with -1 marking each head slot empty.
        gemTouchCount = 0;
        gemHeadNum[0] = gemHeadNum[1] = gemHeadNum[2] = gemHeadNum[3] = -1;
        gemNumData[0] = gemNumData[1] = gemNumData[2] = gemNumData[3] = 000;
        // In the tutorial each matching phase moves the script on. Phase 29 also fills slot 0's
        // skill gauge to 100. The 56-to-65 range, reached only after 62 has been tested, starts
        // the turn and jumps to 65, and 85 starts the turn and stays at 85. Other phases start
        // nothing here.
        if (MonoSingleton<SysDataMgr>.instance.CheckTutorial())
        {
            if (MonoSingleton<TutorialMgr>.instance.phaseNum == T_PHASE_NUM.PHASE_22)
            {
                MonoSingleton<TutorialMgr>.instance.phaseNum = T_PHASE_NUM.PHASE_23;
            }
            else if (MonoSingleton<TutorialMgr>.instance.phaseNum == T_PHASE_NUM.PHASE_26)
            {
                MonoSingleton<TutorialMgr>.instance.phaseNum = T_PHASE_NUM.PHASE_27;
            }
            else if (MonoSingleton<TutorialMgr>.instance.phaseNum == T_PHASE_NUM.PHASE_29)
            {
                characStatus[0].skillGage = 100;
                gageFullSpr[0].enabled = true;
                MonoSingleton<TutorialMgr>.instance.phaseNum = T_PHASE_NUM.PHASE_30;
            }
            else if (MonoSingleton<TutorialMgr>.instance.phaseNum == T_PHASE_NUM.PHASE_62)
            {
                MonoSingleton<TutorialMgr>.instance.phaseNum = T_PHASE_NUM.PHASE_63;
            }
            else if ((int)MonoSingleton<TutorialMgr>.instance.phaseNum >= 56 &&
                     (int)MonoSingleton<TutorialMgr>.instance.phaseNum < 66)
            {
                myCoroutine[1] = this.StartSafeCoroutine(StartBattleCharacTurn());
                MonoSingleton<TutorialMgr>.instance.phaseNum = T_PHASE_NUM.PHASE_65;
            }
            else if (MonoSingleton<TutorialMgr>.instance.phaseNum == T_PHASE_NUM.PHASE_85)
            {
                myCoroutine[1] = this.StartSafeCoroutine(StartBattleCharacTurn());
                MonoSingleton<TutorialMgr>.instance.phaseNum = T_PHASE_NUM.PHASE_85;
            }
        }
        else
        {
            // Outside the tutorial a turn loop starts only when slot 1 is empty or finished, so a
            // running one is never doubled; PVP goes through the monster passives first.
            if (myCoroutine[1] == null || !myCoroutine[1].IsRunning)
            {
                if (MonoSingleton<SysDataMgr>.instance.battleMode != BATTLE_MODE.PVP)
                    myCoroutine[1] = this.StartSafeCoroutine(StartBattleCharacTurn());
                else
                    myCoroutine[1] = this.StartSafeCoroutine(SetBuff_StartMonster());
            }
        }
    }

    /// <summary>
    /// Overwrites slot 1 without checking whether a turn loop is already running.
    /// </summary>
    public void RestartBattleCharacTurn()
    {
        myCoroutine[1] = this.StartSafeCoroutine(StartBattleCharacTurn());
    }

    /// <summary>
    /// Starts the turn, then steps phase 25 to 26 with the cursor shown, 28 to 29 and 31 to 32.
    /// </summary>
    public void StartMyFirstTurn() // 튜토리얼
    {
        myCoroutine[1] = this.StartSafeCoroutine(StartBattleCharacTurn());
        if (MonoSingleton<TutorialMgr>.instance.phaseNum == T_PHASE_NUM.PHASE_25) // 2타 대사 후 들어감
        {
            MonoSingleton<TutorialMgr>.instance.SetCursor();
            MonoSingleton<TutorialMgr>.instance.phaseNum = T_PHASE_NUM.PHASE_26;
        }
        else if (MonoSingleton<TutorialMgr>.instance.phaseNum == T_PHASE_NUM.PHASE_28) // 2타 대사 후 들어감
        {
            MonoSingleton<TutorialMgr>.instance.phaseNum = T_PHASE_NUM.PHASE_29;
        }
        else if (MonoSingleton<TutorialMgr>.instance.phaseNum == T_PHASE_NUM.PHASE_31) // 3타 대사 후 들어감
        {
            MonoSingleton<TutorialMgr>.instance.phaseNum = T_PHASE_NUM.PHASE_32;
        }
    }

    /// <summary>
    /// Keeps the big boss pinned to a screen point as the map scrolls. The table index is
    /// currBossID minus 170001, so boss 170003 reads entry 2. Each frame the screen point becomes a
    /// world x and the boss is placed there plus its offset, and the loop stops after the first
    /// frame whose x is at least 3, with that frame's position already set.
    /// </summary>
    IEnumerator StartBigBossMapAppear()
    {
        float mBossPosX = 0f;
        int mArrNum = currBossID - 170001;
        while (true)
        {
            Vector3 mV3Map = mainCamera.ScreenToWorldPoint(bossAppearPos);
            mBossPosX = mV3Map.x;
            monsterObj[0].transform.localPosition = new Vector3(mBossPosX + mBigBossLocalX[mArrNum],
                                                                         mBigBossLocalY[mArrNum],
                                                                         mBigBossLocalZ[mArrNum]);
            yield return null;
            if (mV3Map.x >= 3f)
            {
                break;
            }
        }
    }

    /// <summary>
    /// Enters STANDBY, then reaches CONDITION_CALCULATE after 1/SPEED s for a normal wave, a
    /// character boss on a non-final stage, INVADE mode, or a FUNGROUP boss in story mode outside
    /// stages 3, 6 and 10. Every other boss case plays cut-in 0 and leaves the phase at STANDBY
    /// here.
    /// </summary>
    IEnumerator StartBattleCharacTurn()
    {
        eBattlePhase = (int)BATTLE_PHASE.STANDBY;
        if (!bossBattle)
        {
            yield return new WaitForSeconds(1f / SPEED);
            eBattlePhase = (int)BATTLE_PHASE.CONDITION_CALCULATE; //일반전 가는 부분
        } else if (CheckMonsterCharac(monsterStatus[2].id) && battleStageInf != null && battleStageInf[stageAreaInfDataIndex].bossType != (int)BOSS_TYPE.FINAL)
        {
            yield return new WaitForSeconds(1f / SPEED);
            eBattlePhase = (int)BATTLE_PHASE.CONDITION_CALCULATE; //일반전 가는 부분
        }
        else if (MonoSingleton<SysDataMgr>.instance.battleMode == BATTLE_MODE.INVADE)
        {
            yield return new WaitForSeconds(1f / SPEED);
            eBattlePhase = (int)BATTLE_PHASE.CONDITION_CALCULATE;//일반전 가는 부분
        } else
        {
            if (MonoSingleton<SysDataMgr>.instance.battleMode == BATTLE_MODE.NONE)
            {
                if (battleStageInf[stageAreaInfDataIndex].bossType == (int)BOSS_TYPE.FUNGROUP)
                {
                    if (currStageNum == 3 || currStageNum == 6 || currStageNum == 10)
                    {
                        CreateCutInEff(0);
                    }
                    else
                    {
                        yield return new WaitForSeconds(1f / SPEED);
                        eBattlePhase = (int)BATTLE_PHASE.CONDITION_CALCULATE; //일반전 가는 부분
                    }
                }
                else
                {
                    CreateCutInEff(0);
                }
            }
            else
            {
                CreateCutInEff(0);
            }
        }
    }

    /// <summary>
    /// A wave ends as soon as either side has no one left alive.
    /// </summary>
    bool CheckEndBattleWave()
    {
        if (CheckCharacterAllDead() || CheckMonsterAllDead()) return true;
        return false;
    }

    #region 카메라 이펙트 

    /// <summary>
    /// Shakes for 0.2 s, or 0.4 s after a critical, both divided by SPEED (0.2 s for a critical at
    /// SPEED 2). The critical flag is cleared here, so it affects one shake only.
    /// </summary>
    void EventCamera(bool mLeft) //적이 죽었으면 
    {
        mDecay = 0.2f;
        if (shakeCritical)
            mDecay = 0.4f;
        shakeCam.StartLeftRightShake(mDecay / SPEED, mLeft);
        StartCoroutine(mapShake(mLeft));
        shakeCritical = false;
    }

    /// <summary>
    /// The map camera follows fifteen times the shake camera's x each frame. mDecay is a shared
    /// field read every frame, so a new EventCamera call changes when a running shake ends; the
    /// camera is put back at zero afterwards.
    /// </summary>
    IEnumerator mapShake(bool mLeft)
    {
        float mTimer = 0f;
        while (true)
        {
            mapShakeCam1.transform.localPosition = new Vector3(shakeCam.transform.localPosition.x * 15, 0f, 0f);
            yield return null;
            mTimer += Time.deltaTime;
            if (mTimer >= mDecay / SPEED)
            {
                break;
            }
        }
        mapShakeCam1.transform.localPosition = Vector3.zero;
    }
#endregion

    /// <summary>
    /// A living target only gets a hit voice. A dead one refills its gauge ball, records dataNum as
    /// the killer, plays the death animation, clears its debuffs and speaks its death line.
    /// </summary>
    void MonsterHitOrDead(int dataNum, int mTargetNum)
    {
        if (monsterStatus[mTargetNum].alive)
        {
            MonsterHit_Voice(mTargetNum);
        }
        else
        {
            SetMonsterHitGageBall(mTargetNum);
            monKillCharacNum = dataNum;
            MonsterDeadAni(mTargetNum);
            OffMonsterDeBuff(mTargetNum);
            MonsterDead_Voice(mTargetNum);
        }
    }

    void MonsterHit_Voice(int dataNum)
    {
        if (monsterStatus[dataNum].alive == false) return;
        if (monsterStatus[dataNum].monsType == (int)MONS_TYPE.CHARAC_BOSS)
        {
            var mMonID = GetMosterOriginCharacID(monsterStatus[dataNum].id, dataNum);
            if (mMonID != null) MonoSingleton<SysDataMgr>.instance.PlayVoiceMons(mMonID, "007");
        }
    }

    /// <summary>
    /// The death line is 010, falling back to the monster's own ID when no original character ID is
    /// found.
    /// </summary>
    void MonsterDead_Voice(int dataNum)
    {
        if (monsterStatus[dataNum].alive) return;

        if (monsterStatus[dataNum].monsType == (int)MONS_TYPE.CHARAC_BOSS)
        {
            var mMonID = GetMosterOriginCharacID(monsterStatus[dataNum].id, dataNum);
            if (mMonID != null) MonoSingleton<SysDataMgr>.instance.PlayVoiceMons(mMonID, "010");
            else MonoSingleton<SysDataMgr>.instance.PlayVoice(monsterStatus[dataNum].id, "010");
        }
    }

    /// <summary>
    /// Win and loss lines come from the slot 2 monster and play after a 1 s delay: 009 for a win
    /// and 008 for a loss.
    /// </summary>
    void MonsterWin_Voice()
    {
        if (monsterStatus[2].monsType == (int)MONS_TYPE.CHARAC_BOSS)
        {
            var mMonID = GetMosterOriginCharacID(monsterStatus[2].id, 2);
            if (mMonID != null) StartCoroutine(StartMonsterWin_Voice(mMonID));
        }
    }

    void MonsterLose_Voice()
    {
        if (monsterStatus[2].monsType == (int)MONS_TYPE.CHARAC_BOSS)
        {
            var mMonID = GetMosterOriginCharacID(monsterStatus[2].id, 2);
            if (mMonID != null) StartCoroutine(StartMonsterLose_Voice(mMonID));
        }
    }

    IEnumerator StartMonsterWin_Voice(string mID)
    {
        yield return new WaitForSeconds(1f);
        MonoSingleton<SysDataMgr>.instance.PlayVoiceMons(mID, "009");
    }

    IEnumerator StartMonsterLose_Voice(string mID)
    {
        yield return new WaitForSeconds(1f);
        MonoSingleton<SysDataMgr>.instance.PlayVoiceMons(mID, "008");
    }
}
