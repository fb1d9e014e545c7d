/*
 * Sets up and drives the battle scene's per-wave state, the pause and speed controls, and the
 * animated swaps that bring a support unit into a front slot. SetInitData is a coroutine: it
 * places the player and monster objects, rebuilds the monster side according to the battle mode
 * (with asset-bundle downloads in defense), sets per-slot skill-ball flags, starts the wave
 * coroutines and fills the wave or PvP header. The option, give-up and speed handlers share one
 * set of guards: open popups, scenario or catch overlays, the result panel and pauseProcessing.
 * The two support coroutines share slot arrays (status, object, animation) and the SPEED
 * multiplier, and they hold changeMonsterPos or changeCharacPos true until their tween finishes.
 */
using JsonFx.Json;
using System;
using System.Collections;
using UnityEngine;
using Edelweiss.Coroutine;
using System.Collections.Generic;

public partial class BattleMgr : MonoSingleton<BattleMgr>
{
/// <summary>
/// Pass mInit as 1 to destroy and rebuild the monster side; 0 keeps the current monster objects and
/// only repositions and resets them. Must run as a coroutine, because the defense branch yields on
/// downloads before any monster exists.
/// </summary>
private IEnumerator SetInitData(int mInit)
{
    string mBundleName;
    this.skillEventStart = false;
    // Origins are per slot: slots 0 and 2 form the upper row and 1 and 3 the lower one, each with
    // a deeper z. Player x is positive and monster x mirrors it negatively.
    this.v3OriginCharac[0] = new Vector3(1f, 0.1f + this.HEIGHT_POS, -0.2f);
    this.v3OriginCharac[1] = new Vector3(1f, -1.1f + this.HEIGHT_POS, -0.4f);
    this.v3OriginCharac[2] = new Vector3(2.3f, 0.1f + this.HEIGHT_POS, -0.2f);
    this.v3OriginCharac[3] = new Vector3(2.3f, -1.1f + this.HEIGHT_POS, -0.4f);
    this.v3OriginMonster[0] = new Vector3(-1f, 0.1f + this.HEIGHT_POS, -0.2f);
    this.v3OriginMonster[1] = new Vector3(-1f, -1.1f + this.HEIGHT_POS, -0.4f);
    this.v3OriginMonster[2] = new Vector3(-2.3f, 0.1f + this.HEIGHT_POS, -0.2f);
    this.v3OriginMonster[3] = new Vector3(-2.3f, -1.1f + this.HEIGHT_POS, -0.4f);
    this.eBattlePhase = 0;
    int num = 0;
    while (num < (int)this.MEMBER_COUNT)
    {
        // Dead characters are parked at local x 20 instead of being deactivated, so their slot
        // objects stay in place for later reuse.
        if (!this.characStatus[num].alive)
        {
            this.characObj[num].transform.localPosition = new Vector3(20f, 0f, 0f);
        }
        else
        {
            // On the first wave, living characters start 8 units right of their origin (x 1
            // becomes 9), presumably so the opening wave coroutine can move them in. Later waves
            // place them directly on the origin.
            if (this.totalWaveCount == 0)
            {
                this.characObj[num].transform.position = new Vector3(this.v3OriginCharac[num].x + 8f, this.v3OriginCharac[num].y, this.v3OriginCharac[num].z);
            }
            else
            {
                this.characObj[num].transform.position = this.v3OriginCharac[num];
            }
            // Animation time scale follows the current game speed (1 or 2), so a speed toggled
            // before this wave still applies.
            this.characAnim[num].state.TimeScale = (float)this.SPEED;
        }
        num++;
    }
    if (mInit == 1)
    {
        MonoSingleton<CommonFunction>.instance.DestoryAllChild(this.monsterRoot);
        // In invade mode every slot reference is cleared before loading. A zero-based
        // totalWaveCount with remainder 4 modulo 5 (values 4, 9, 14: the 5th, 10th and 15th waves)
        // loads a boss wave; any other wave loads a normal set.
        if (MonoSingleton<SysDataMgr>.instance.battleMode == BATTLE_MODE.INVADE)
        {
            MonoSingleton<CommonFunction>.instance.DestoryAllChild(this.monsterRoot);
            for (num = 0; num < (int)this.MEMBER_COUNT; num++)
            {
                this.monsterObj[num] = null;
            }
            if (this.totalWaveCount % 5 == 4)
            {
                this.bossBattle = true;
                this.ChangeLoadMonsterObj();
            }
            else
            {
                this.bossBattle = false;
                this.LoadMonsterObjWave();
                // Each freshly loaded monster is marked alive, and its SkeletonAnimation is cached
                // and hooked up to the event handlers. Costume setup is applied only when
                // CheckMonsterCharac accepts the object's name.
                for (num = 0; num < (int)this.MEMBER_COUNT; num++)
                {
                    this.monsterStatus[num].alive = true;
                    this.monsterAnim[num] = this.monsterObj[num].GetComponent<SkeletonAnimation>();
                    this.SetMonsterAnimationEvent(num, this.monsterObj[num].GetComponent<SkeletonAnimation>().state);
                    if (this.CheckMonsterCharac(this.monsterObj[num].name))
                    {
                        this.SetMonsterCostume(num, this.monsterObj[num].name);
                    }
                }
            }
            MonoSingleton<UI_Manager>.instance.SetObjRootTrans();
        }
        else if (MonoSingleton<SysDataMgr>.instance.battleMode == BATTLE_MODE.DEFENSE)
        {
            MonoSingleton<CommonFunction>.instance.DestoryAllChild(this.monsterRoot);
            for (num = 0; num < (int)this.MEMBER_COUNT; num++)
            {
                this.monsterObj[num] = null;
            }
            // The opponent deck ids are logged only when the server target is not IP_Release.
            if (MonoSingleton<SysDataMgr>.instance.Get_Server_target != SERVER_TARGET.IP_Release)
            {
                UnityEngine.Debug.Log("NextLoadMonsterObj ::: " + MonoSingleton<NetServiceMgr>.instance.oppUserDeck1.id);
                UnityEngine.Debug.Log("NextLoadMonsterObj ::: " + MonoSingleton<NetServiceMgr>.instance.oppUserDeck2.id);
                UnityEngine.Debug.Log("NextLoadMonsterObj ::: " + MonoSingleton<NetServiceMgr>.instance.oppUserDeck3.id);
                UnityEngine.Debug.Log("NextLoadMonsterObj ::: " + MonoSingleton<NetServiceMgr>.instance.oppUserDeck4.id);
            }
            // The four opponent bundles are awaited one after another, and only then are the four
            // slots loaded. Each bundle name is "Z" followed by the deck id and ".assetBundle".
            mBundleName = "Z" + MonoSingleton<NetServiceMgr>.instance.oppUserDeck1.id + ".assetBundle";
            yield return base.StartCoroutine(DownloadManager.Instance.WaitDownload(mBundleName));
            mBundleName = "Z" + MonoSingleton<NetServiceMgr>.instance.oppUserDeck2.id + ".assetBundle";
            yield return base.StartCoroutine(DownloadManager.Instance.WaitDownload(mBundleName));
            mBundleName = "Z" + MonoSingleton<NetServiceMgr>.instance.oppUserDeck3.id + ".assetBundle";
            yield return base.StartCoroutine(DownloadManager.Instance.WaitDownload(mBundleName));
            mBundleName = "Z" + MonoSingleton<NetServiceMgr>.instance.oppUserDeck4.id + ".assetBundle";
            yield return base.StartCoroutine(DownloadManager.Instance.WaitDownload(mBundleName));
            this.LoadMonsterObj(0, MonoSingleton<NetServiceMgr>.instance.oppUserDeck1.id.ToString());
            this.LoadMonsterObj(1, MonoSingleton<NetServiceMgr>.instance.oppUserDeck2.id.ToString());
            this.LoadMonsterObj(2, MonoSingleton<NetServiceMgr>.instance.oppUserDeck3.id.ToString());
            this.LoadMonsterObj(3, MonoSingleton<NetServiceMgr>.instance.oppUserDeck4.id.ToString());
            // The opponent deck references are cleared only after all four ids have been read for
            // the downloads and loads. Reordering these lines would dereference null.
            MonoSingleton<NetServiceMgr>.instance.oppUserDeck1 = null;
            MonoSingleton<NetServiceMgr>.instance.oppUserDeck2 = null;
            MonoSingleton<NetServiceMgr>.instance.oppUserDeck3 = null;
            MonoSingleton<NetServiceMgr>.instance.oppUserDeck4 = null;
            for (num = 0; num < (int)this.MEMBER_COUNT; num++)
            {
                this.monsterStatus[num].alive = true;
                this.monsterAnim[num] = this.monsterObj[num].GetComponent<SkeletonAnimation>();
                this.SetMonsterAnimationEvent(num, this.monsterObj[num].GetComponent<SkeletonAnimation>().state);
                if (this.CheckMonsterCharac(this.monsterObj[num].name))
                {
                    this.SetMonsterCostume(num, this.monsterObj[num].name);
                }
            }
            MonoSingleton<UI_Manager>.instance.SetObjRootTrans();
        }
        else
        {
            // Every other mode except PvP and defense uses ChangeLoadMonsterObj, the same loader
            // as the invade boss wave.
            this.ChangeLoadMonsterObj();
            MonoSingleton<UI_Manager>.instance.SetObjRootTrans();
        }
    }
    for (num = 0; num < (int)this.MEMBER_COUNT; num++)
    {
        // Living monsters start 4.5 units further left than their origin (-1 becomes -5.5), fully
        // opaque and at the current speed. Any leftover TweenPosition from an earlier wave is
        // removed so it cannot drag the object back.
        if (this.monsterStatus[num].alive)
        {
            this.monsterObj[num].transform.position = new Vector3(this.v3OriginMonster[num].x - 4.5f, this.v3OriginMonster[num].y, this.v3OriginMonster[num].z);
            this.monsterAnim[num].skeleton.a = 1f;
            this.monsterAnim[num].state.TimeScale = (float)this.SPEED;
            if (this.monsterObj[num].GetComponent<TweenPosition>() != null)
            {
                UnityEngine.Object.Destroy(this.monsterObj[num].GetComponent<TweenPosition>());
            }
        }
        // The HP bar amount resets to full for every slot, alive or not.
        this.monsterHpMount[num] = 1f;
        // Skill balls are off for monsters in PvP, defense and invade, and on in every other mode.
        if (MonoSingleton<SysDataMgr>.instance.battleMode == BATTLE_MODE.PVP || MonoSingleton<SysDataMgr>.instance.battleMode == BATTLE_MODE.DEFENSE || MonoSingleton<SysDataMgr>.instance.battleMode == BATTLE_MODE.INVADE)
        {
            this.monsterStatus[num].enableSkillBall = false;
        }
        else
        {
            this.monsterStatus[num].enableSkillBall = true;
        }
        // During the tutorial before phase 30, this overrides the mode rule. No slot gets skill
        // balls in waves 0 and 1, and from wave 2 on only slot 0 does.
        if (MonoSingleton<SysDataMgr>.instance.CheckTutorial() && (int)MonoSingleton<TutorialMgr>.instance.phaseNum < 30)
        {
            if (this.totalWaveCount < 2)
            {
                this.monsterStatus[num].enableSkillBall = false;
            }
            else if (num == 0)
            {
                this.monsterStatus[num].enableSkillBall = true;
            }
            else
            {
                this.monsterStatus[num].enableSkillBall = false;
            }
        }
    }
    this.eBattleCondition = 2;
    // The battle-time counter starts only on a non-reloading call in mode 0.
    if (mInit == 0 && (int)MonoSingleton<SysDataMgr>.instance.battleMode == 0)
    {
        this.successTimeCoroutine = this.StartSafeCoroutine(this.CountBattleTime());
    }
    // Wave 0 goes through SetBuff_StartBattleWave, later waves straight to StartBattleWave. The
    // handles are kept in myCoroutine so they can be referenced later.
    if (this.totalWaveCount == 0)
    {
        this.myCoroutine[23] = this.StartSafeCoroutine(this.SetBuff_StartBattleWave());
    }
    else
    {
        this.myCoroutine[0] = this.StartSafeCoroutine(this.StartBattleWave());
    }
    if (MonoSingleton<SysDataMgr>.instance.battleMode != BATTLE_MODE.PVP)
    {
        // Defense and invade use the second wave header. The total reads "15" in defense and "20"
        // in invade, and the remaining-supporter label is shown only in defense.
        if (MonoSingleton<SysDataMgr>.instance.battleMode == BATTLE_MODE.DEFENSE || MonoSingleton<SysDataMgr>.instance.battleMode == BATTLE_MODE.INVADE)
        {
            if (MonoSingleton<SysDataMgr>.instance.battleMode == BATTLE_MODE.DEFENSE)
            {
                this.remainSuppLbl.gameObject.SetActive(true);
            }
            this.waveRootObj.SetActive(false);
            if (!this.waveRootObj2.activeSelf)
            {
                this.waveRootObj2.SetActive(true);
            }
            if (MonoSingleton<SysDataMgr>.instance.battleMode == BATTLE_MODE.DEFENSE)
            {
                this.waveTotalSpr2[0].spriteName = "wave_number_01";
                this.waveTotalSpr2[1].spriteName = "wave_number_05";
            }
            else
            {
                this.waveTotalSpr2[0].spriteName = "wave_number_02";
                this.waveTotalSpr2[1].spriteName = "wave_number_00";
            }
            this.waveTotalSpr2[0].MakePixelPerfect();
            this.waveTotalSpr2[1].MakePixelPerfect();
            // The current wave is totalWaveCount + 1. Up to wave 9 a single digit sprite is used
            // with the tens sprite hidden. For example, totalWaveCount 11 gives 12, which becomes
            // "wave_number_01" and "wave_number_02".
            if (this.totalWaveCount < 9)
            {
                this.waveCntSpr2[0].gameObject.SetActive(false);
                this.waveCntSpr2[1].spriteName = "wave_number_0" + (this.totalWaveCount + 1);
                this.waveCntSpr2[1].MakePixelPerfect();
            }
            else
            {
                int num2 = this.totalWaveCount + 1;
                this.waveCntSpr2[0].gameObject.SetActive(true);
                this.waveCntSpr2[0].spriteName = "wave_number_0" + num2 / 10;
                this.waveCntSpr2[0].MakePixelPerfect();
                this.waveCntSpr2[1].spriteName = "wave_number_0" + num2 % 10;
                this.waveCntSpr2[1].MakePixelPerfect();
            }
        }
        // The first header shows single-digit sprites built from the wave number and TOTAL_WAVE,
        // in mode 0, training and control mode.
        if ((int)MonoSingleton<SysDataMgr>.instance.battleMode == 0 || MonoSingleton<SysDataMgr>.instance.battleMode == BATTLE_MODE.TARINNING || MonoSingleton<SysDataMgr>.instance.battleMode == BATTLE_MODE.COTROL)
        {
            this.waveCntSpr.spriteName = "wave_number_0" + (this.totalWaveCount + 1);
            this.waveTotalSpr.spriteName = "wave_number_0" + this.TOTAL_WAVE;
        }
    }
    else
    {
        // In PvP the wave and synastry panels are hidden and the opponent's name, rating, leader
        // icon and rating grade are shown instead.
        this.waveRootObj.SetActive(false);
        this.synastryInf.SetActive(false);
        this.pvpOppInf.SetActive(true);
        this.oppNameLbl.text = MonoSingleton<NetServiceMgr>.instance.oppUser.eName;
        this.oppPointLbl.text = MonoSingleton<NetServiceMgr>.instance.oppUser.rating.ToString();
        this.oppIconSpr.spriteName = this.oppPvpLeaderID.ToString();
        this.oppGradeSpr.spriteName = MonoSingleton<NetServiceMgr>.instance.GetPVP_RatingGrade(MonoSingleton<NetServiceMgr>.instance.oppUser.rating);
        this.oppGradeSpr.MakePixelPerfect();
        // The grade sprite is sized pixel-perfect first and then reduced to a third, so a 90x60
        // texture displays at 30x20.
        this.oppGradeSpr.width = this.oppGradeSpr.width / 3;
        this.oppGradeSpr.height = this.oppGradeSpr.height / 3;
    }
}

/// <summary>
/// Leaves the battle for the main menu through the loading scene. Nothing happens while a tutorial
/// talk is visible, or while the result panel is up with a popup open.
/// </summary>
public void ReturnMainMenu()
{
    if (MonoSingleton<SysDataMgr>.instance.CheckTutorial() && MonoSingleton<TutorialMgr>.instance.sceneTalkObj.activeSelf)
    {
        return;
    }
    if (this.resultPanelObj.activeSelf && MonoSingleton<PopupWinManager>.instance.GetPopupSet())
    {
        return;
    }
    // Clears the guild supporter and, for each of the three decks, the id and slot stored in
    // column 5.
    MonoSingleton<NetServiceMgr>.instance.guildSupproter = null;
    for (int i = 0; i < 3; i++)
    {
        MonoSingleton<NetServiceMgr>.instance.myDeckInfo.characDeckID[i, 5] = 0;
        MonoSingleton<NetServiceMgr>.instance.myDeckInfo.characDeckSlot[i, 5] = 0;
    }
    // The loading scene is opened with the previous and next scene names recorded, so it knows
    // what it is leaving and what to load.
    MonoSingleton<SysDataMgr>.instance.preLoadedSceneName = "5.GameScene";
    MonoSingleton<SysDataMgr>.instance.nextSceneName = "3.MainMenu";
    MonoSingleton<SysDataMgr>.instance.LoadLevel("4.Loading");
}

/// <summary>
/// Opens the option popup with none of the guards or pause handling that SetGameOption applies.
/// </summary>
public void ResetGameOption()
{
    MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.GAME_OPTION, POPUP_TYPE.CLR, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU, string.Empty, string.Empty, true);
}

/// <summary>
/// Opens the option popup mid-battle. It does nothing while the skill UI is disabled, while a popup
/// or scenario overlay is open, once the result panel shows, or while a pause is being processed.
/// </summary>
public void SetGameOption()
{
    if (!this.skillUI_Obj.enabled)
    {
        return;
    }
    if (MonoSingleton<PopupWinManager>.instance.GetPopupSet() || GameObject.Find("UI_ScenarioMod") != null)
    {
        return;
    }
    if (this.resultPanelObj.activeSelf)
    {
        return;
    }
    if (this.pauseProcessing)
    {
        return;
    }
    // isStoped records whether the game was already halted before the popup. It stays false when
    // this call itself pauses a running game through PauseResume_Game.
    this.isStoped = false;
    if (this.isRunning)
    {
        this.PauseResume_Game();
    }
    else
    {
        this.isStoped = true;
    }
    // resumeRoot 0 marks the option popup as the pause source; BattleGiveUp uses 1.
    this.resumeRoot = 0;
    MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.GAME_OPTION, POPUP_TYPE.CLR, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU, string.Empty, string.Empty, true);
}

/// <summary>
/// Same pause bookkeeping as SetGameOption, but it opens the yes/no return-to-menu popup and does
/// not check the skill UI.
/// </summary>
private void BattleGiveUp()
{
    if (MonoSingleton<PopupWinManager>.instance.GetPopupSet() || GameObject.Find("UI_ScenarioMod") != null)
    {
        return;
    }
    if (this.resultPanelObj.activeSelf)
    {
        return;
    }
    if (this.pauseProcessing)
    {
        return;
    }
    this.isStoped = false;
    if (this.isRunning)
    {
        this.PauseResume_Game();
    }
    else
    {
        this.isStoped = true;
    }
    this.resumeRoot = 1;
    MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.RETURN_MAIN_MENU, POPUP_TYPE.YES_NO, 0, 0, POPUP_REQ_LOCALE.GAME, string.Empty, "RETURN_MAIN_MENU", true);
}

/// <summary>
/// Toggles speed between 1 and 2; any value other than 1 resets it to 1. The speed sprite becomes
/// "speed_01" or "speed_02".
/// </summary>
public void ChangeGameSpeed()
{
    if (GameObject.Find("UI_CatchMode") != null || GameObject.Find("UI_ScenarioMod") != null)
    {
        return;
    }
    if (MonoSingleton<PopupWinManager>.instance.GetPopupSet() || this.pauseRootObj.activeSelf)
    {
        return;
    }
    if (this.pauseProcessing)
    {
        return;
    }
    if (this.resultPanelObj.activeSelf)
    {
        return;
    }
    if (this.SPEED == 1)
    {
        this.SPEED *= 2;
    }
    else
    {
        this.SPEED = 1;
    }
    this.gameSpeedSpr.spriteName = "speed_0" + this.SPEED;
    // Every character animation is rescaled, but monster animations only for living monsters.
    for (int i = 0; i < (int)this.MEMBER_COUNT; i++)
    {
        this.characAnim[i].state.TimeScale = (float)this.SPEED;
        if (this.monsterStatus[i].alive)
        {
            this.monsterAnim[i].state.TimeScale = (float)this.SPEED;
        }
    }
}

/// <summary>
/// Brings the monster in slot mChange2 into front slot mChange1 with a run-in tween.
/// changeMonsterPos stays true until the tween ends. mTime is 0.3 / SPEED, so the move takes 0.3 s
/// at speed 1 and 0.15 s at speed 2.
/// </summary>
private IEnumerator ChangeSupportMonster(int mChange1, int mChange2)
{
    int mTmpArrNum = 0;
    float mTime = 0.3f / (float)this.SPEED;
    this.changeMonsterPos = true;
    // A pending counter-attack by either monster is cancelled, and characAtkWait is released so
    // the player side does not wait on it.
    if (this.monsterStatus[mChange1].counterAtkAct)
    {
        this.monsterStatus[mChange1].counterAtkAct = false;
        this.characAtkWait = false;
    }
    if (this.monsterStatus[mChange2].counterAtkAct)
    {
        this.monsterStatus[mChange2].counterAtkAct = false;
        this.characAtkWait = false;
    }
    // The incoming status is flagged as an added support and takes over the leaving monster's
    // atkAct before the two entries are exchanged. After the swap, slot mChange1 holds the
    // incoming stats.
    this.monsterStatus[mChange2].actPattern = ACT_TYPE.ADD_SUPPORT;
    this.monsterStatus[mChange2].recAddSupport = true;
    mTmpArrNum = mChange1;
    UnityEngine.Vector3 mV3_pos1 = this.v3OriginMonster[mTmpArrNum];
    this.monsterStatus[mChange2].atkAct = this.monsterStatus[mChange1].atkAct;
    BattleMgr.STMonsterStatus stmonsterStatus = this.monsterStatus[mChange2];
    this.monsterStatus[mChange2] = this.monsterStatus[mChange1];
    this.monsterStatus[mChange1] = stmonsterStatus;
    if (mTmpArrNum < 2)
    {
        this.monsterAnim[mTmpArrNum].skeleton.flipX = false;
    }
    // The voice uses the id now in the front slot, which is the incoming monster.
    MonoSingleton<SysDataMgr>.instance.PlayVoice(this.monsterStatus[mTmpArrNum].id, "014");
    yield return new WaitForSeconds(mTime);
    Destroy(this.monsterObj[mTmpArrNum].GetComponent<TweenPosition>());
    // The outgoing object is kept aside, a clone of the support object is parented under
    // monsterRoot in the front slot, and the outgoing one is then destroyed.
    GameObject gameObject = this.monsterObj[mChange1];
    this.monsterObj[mChange1] = NGUITools.AddChild(this.monsterRoot, this.monsterObj[mChange2]);
    this.monsterObj[mChange1].name = this.monsterObj[mChange2].name;
    this.monsterObj[mChange2] = gameObject;
    UnityEngine.Object.Destroy(this.monsterObj[mChange2]);
    this.monsterObj[mTmpArrNum].transform.localScale = new UnityEngine.Vector3(this.CHARACTER_SCALE, this.CHARACTER_SCALE, 1f);
    // The clone starts off-screen at local x -6, faces right (flipX), and is tweened to the saved
    // origin over mTime while a run effect plays alongside.
    this.monsterObj[mTmpArrNum].transform.localPosition = new UnityEngine.Vector3(-6f, this.v3OriginMonster[mTmpArrNum].y, this.v3OriginMonster[mTmpArrNum].z);
    this.monsterAnim[mTmpArrNum] = this.monsterObj[mTmpArrNum].GetComponent<SkeletonAnimation>();
    this.monsterAnim[mTmpArrNum].state.ClearTracks();
    this.monsterAnim[mTmpArrNum].state.SetAnimation(mTmpArrNum, "run", false);
    this.monsterAnim[mTmpArrNum].skeleton.a = 1f;
    this.monsterAnim[mTmpArrNum].skeleton.flipX = true;
    this.SetMonsterAnimationEvent(mTmpArrNum, this.monsterAnim[mTmpArrNum].state);
    MonoSingleton<UI_Manager>.instance.SetObjRootTrans();
    TweenPosition.Begin(this.monsterObj[mTmpArrNum], mTime, mV3_pos1);
    this.StartCoroutine(this.StartMonsterRunEffect(mTmpArrNum, mTime));
    yield return new WaitForSeconds(mTime);
    // After arrival the HP bar is set from the real ratio; for example hp 300 of fullHp 1200 gives
    // 0.25. Attack counters are reset and the swap and death-animation flags are released.
    this.monsterHpMount[mTmpArrNum] = (float)this.monsterStatus[mTmpArrNum].hp / (float)this.monsterStatus[mTmpArrNum].fullHp;
    this.monsterAnim[mTmpArrNum].state.SetAnimation(mTmpArrNum, "idle", true);
    this.monsterStatus[mTmpArrNum].atkActCount = 0;
    this.monsterStatus[mTmpArrNum].atkAct = false;
    this.monsterAnim[mTmpArrNum].skeleton.a = 1f;
    this.changeMonsterPos = false;
    this.deadAniPlaying = false;
}

/// <summary>
/// Refills a support character's HP by 0.3% of fullHp each tick (3 HP for fullHp 1000), with one
/// tick every 1 / SPEED seconds. mChange1 must be at least MEMBER_COUNT, because the gauge index is
/// mChange1 minus MEMBER_COUNT.
/// </summary>
private IEnumerator StartSupporter_HP_Recover(int mChange1)
{
    float mRecoverHP = (float)this.characStatus[mChange1].fullHp * 0.003f;
    float mOriginHP = this.characStatus[mChange1].hp;
    int mGageArr = mChange1 - MEMBER_COUNT;
    this.supportGage[mGageArr].fillAmount = mOriginHP / (float)this.characStatus[mChange1].fullHp;
    while (true) {
        yield return new WaitForSeconds(1f / (float)this.SPEED);
        // The check runs after each wait, so the last step can overshoot. The final lines set hp
        // to exactly fullHp and the gauge to full.
        if (mOriginHP >= (float)this.characStatus[mChange1].fullHp) {
            break;
        }
        mOriginHP += mRecoverHP;
        this.characStatus[mChange1].hp = (int)mOriginHP;
        this.supportGage[mGageArr].fillAmount = mOriginHP / (float)this.characStatus[mChange1].fullHp;
    }
    this.characStatus[mChange1].hp = (int)this.characStatus[mChange1].fullHp;
    this.supportGage[mGageArr].fillAmount = 1f;
}

/// <summary>
/// Defense-mode entry of a support character into front slot mChange1. Unlike the monster swap, the
/// support status is copied rather than exchanged, so the old front status is lost. The copy is
/// forced alive and announced through gameProgMessage 10.
/// </summary>
private IEnumerator EnterSupportCharacter(int mChange1, int mChange2)
{
    int mTmpArrNum = 0;
    float mTime = 0.3f / (float)this.SPEED;
    UnityEngine.Vector3 mV3_pos1 = this.v3OriginCharac[mChange1];
    GameObject mTmpObj = null;
    this.changeCharacPos = true;
    this.characStatus[mChange2].actPattern = ACT_TYPE.ADD_SUPPORT;
    this.characStatus[mChange2].recAddSupport = true;
    mTmpArrNum = mChange1;
    this.characStatus[mChange1] = this.characStatus[mChange2];
    this.characStatus[mChange1].alive = true;
    this.msgCharacName = this.characStatus[mTmpArrNum].name;
    this.gameProgMessage = 10;
    MonoSingleton<SysDataMgr>.instance.PlayVoice(this.characStatus[mTmpArrNum].id, "014");
    // The clone of the support object starts at local x 6 (off the right side). The support slot
    // reference is cleared and the old front object destroyed, so characObj[mChange2] must be
    // non-null on entry.
    UnityEngine.Object.Destroy(this.characObj[mTmpArrNum].GetComponent<TweenPosition>());
    mTmpObj = this.characObj[mChange1];
    this.characObj[mTmpArrNum] = NGUITools.AddChild(this.characRoot, this.characObj[mChange2]);
    this.characObj[mTmpArrNum].transform.localPosition = new Vector3(6f, this.v3OriginCharac[mTmpArrNum].y, this.v3OriginCharac[mTmpArrNum].z);
    this.characObj[mTmpArrNum].transform.localScale = new Vector3(this.CHARACTER_SCALE, this.CHARACTER_SCALE, 1f);
    this.characObj[mTmpArrNum].name = this.characObj[mChange2].name;
    this.characObj[mChange2] = null;
    UnityEngine.Object.Destroy(mTmpObj);
    yield return new WaitForSeconds(0.1f / (float)this.SPEED);
    this.characAnim[mTmpArrNum] = this.characObj[mTmpArrNum].GetComponent<SkeletonAnimation>();
    this.characAnim[mTmpArrNum].state.ClearTracks();
    this.characAnim[mTmpArrNum].state.SetAnimation(mTmpArrNum, "run", false);
    this.characAnim[mTmpArrNum].skeleton.a = 1f;
    this.characAnim[mTmpArrNum].skeleton.flipX = false;
    this.SetCharacterAnimationEvent(mTmpArrNum, this.characAnim[mTmpArrNum].state);
    // Each entry uses one supporter from the defense order. With DEFENCE_SUPP_COUNT 5 and
    // currDefenseOrder now 2, the label reads "3 X"; once none remain, the label text is cleared.
    MonoSingleton<NetServiceMgr>.instance.currDefenseOrder++;
    if (MonoSingleton<NetServiceMgr>.instance.DEFENCE_SUPP_COUNT - MonoSingleton<NetServiceMgr>.instance.currDefenseOrder > 0)
    {
        this.remainSuppLbl.text = MonoSingleton<NetServiceMgr>.instance.DEFENCE_SUPP_COUNT - MonoSingleton<NetServiceMgr>.instance.currDefenseOrder + " X";
    }
    else
    {
        this.remainSuppLbl.text = null;
    }
    yield return new WaitForSeconds(0.1f / (float)this.SPEED);
    // The next supporters are preloaded from defenseDeck at order + 4 into slot 4 and order + 5
    // into slot 5, each only while that many supporters remain.
    if (MonoSingleton<NetServiceMgr>.instance.currDefenseOrder < MonoSingleton<NetServiceMgr>.instance.DEFENCE_SUPP_COUNT)
    {
        this.PreLoadCharacObj(4, MonoSingleton<NetServiceMgr>.instance.defenseDeck[MonoSingleton<NetServiceMgr>.instance.currDefenseOrder + 4].id.ToString());
    }
    if (MonoSingleton<NetServiceMgr>.instance.currDefenseOrder < MonoSingleton<NetServiceMgr>.instance.DEFENCE_SUPP_COUNT - 1)
    {
        this.PreLoadCharacObj(5, MonoSingleton<NetServiceMgr>.instance.defenseDeck[MonoSingleton<NetServiceMgr>.instance.currDefenseOrder + 5].id.ToString());
    }
    MonoSingleton<UI_Manager>.instance.SetObjRootTrans();
    // The run-in tween and run effect start only if the slot is alive. The wait that follows runs
    // either way.
    if (this.characStatus[mTmpArrNum].alive)
    {
        TweenPosition.Begin(this.characObj[mTmpArrNum], mTime, mV3_pos1);
        this.StartCoroutine(this.StartChRunEffect(mTmpArrNum, mTime));
    }
    yield return new WaitForSeconds(mTime);
    this.hpGageSpr[mTmpArrNum].fillAmount = 1f;
    this.characAnim[mTmpArrNum].state.SetAnimation(mTmpArrNum, "idle", true);
    // The full-gauge and HP-warning indicators are indexed by mChange1, which is the same slot as
    // mTmpArrNum here.
    this.gageFullSpr[mChange1].enabled = false;
    this.hpWarningSpr[mChange1].enabled = false;
    this.hpWarningLbl[mChange1].SetActive(false);
    this.characStatus[mTmpArrNum].atkActCount = 0;
    this.characStatus[mTmpArrNum].atkAct = false;
    // The support icons show the ids now in status slots 4 and 5 when those supporters remain.
    // Otherwise the icon is darkened to half alpha, the gauge emptied, the slot marked dead and
    // its cooldown label hidden.
    if (MonoSingleton<NetServiceMgr>.instance.currDefenseOrder < MonoSingleton<NetServiceMgr>.instance.DEFENCE_SUPP_COUNT)
    {
        this.supportIcon[0].spriteName = this.characStatus[4].id;
        this.supportGage[0].fillAmount = 1f;
    }
    else
    {
        this.supportIcon[0].color = Color.black;
        this.supportIcon[0].alpha = 0.5f;
        this.supportGage[0].fillAmount = 0f;
        this.characStatus[4].alive = false;
        this.supportReadyCoolLbl[0].gameObject.SetActive(false);
    }
    if (MonoSingleton<NetServiceMgr>.instance.currDefenseOrder < MonoSingleton<NetServiceMgr>.instance.DEFENCE_SUPP_COUNT - 1)
    {
        this.supportIcon[1].spriteName = this.characStatus[5].id;
        this.supportGage[1].fillAmount = 1f;
    }
    else
    {
        this.supportIcon[1].color = Color.black;
        this.supportIcon[1].alpha = 0.5f;
        this.supportGage[1].fillAmount = 0f;
        this.characStatus[5].alive = false;
        this.supportReadyCoolLbl[1].gameObject.SetActive(false);
    }
    yield return new WaitForSeconds(0.1f / (float)this.SPEED);
    // Passive skills are recomputed for the new front unit before the swap and death-animation
    // flags are cleared.
    this.ResetMyPassiveSkill(mTmpArrNum);
    this.changeCharacPos = false;
    this.deadAniPlaying = false;
}

/// <summary>
/// Refreshes the five buff icons (0 attack, 1 defense, 2 avoid, 3 accuracy, 4 critical) for each
/// living slot. An icon is on when either the timed buff or the matching percentage bonus is
/// positive.
/// </summary>
public void ChangeCharacterPosition(int mChange1, int mChange2)
{
    if (this.characStatus[mChange1].alive)
    {
        if (this.characStatus[mChange1].buffAtk > 0f || this.characStatus[mChange1].pAtkPer > 0f)
        {
            this.OnMyBuffIcon(mChange1, 0, true);
        }
        else
        {
            this.OffMyBuffIcon(mChange1, 0);
        }
        if (this.characStatus[mChange1].buffDef > 0f || this.characStatus[mChange1].pDefPer > 0f)
        {
            this.OnMyBuffIcon(mChange1, 1, true);
        }
        else
        {
            this.OffMyBuffIcon(mChange1, 1);
        }
        if (this.characStatus[mChange1].buffAvoid > 0f || this.characStatus[mChange1].pAvdPer > 0f)
        {
            this.OnMyBuffIcon(mChange1, 2, true);
        }
        else
        {
            this.OffMyBuffIcon(mChange1, 2);
        }
        if (this.characStatus[mChange1].buffAcc > 0f || this.characStatus[mChange1].pAccPer > 0f)
        {
            this.OnMyBuffIcon(mChange1, 3, true);
        }
        else
        {
            this.OffMyBuffIcon(mChange1, 3);
        }
        if (this.characStatus[mChange1].buffCri > 0f || this.characStatus[mChange1].pCriPer > 0f)
        {
            this.OnMyBuffIcon(mChange1, 4, true);
        }
        else
        {
            this.OffMyBuffIcon(mChange1, 4);
        }
    }
    if (this.characStatus[mChange2].alive)
    {
        if (this.characStatus[mChange2].buffAtk > 0f || this.characStatus[mChange2].pAtkPer > 0f)
        {
            this.OnMyBuffIcon(mChange2, 0, true);
        }
        else
        {
            this.OffMyBuffIcon(mChange2, 0);
        }
        if (this.characStatus[mChange2].buffDef > 0f || this.characStatus[mChange2].pDefPer > 0f)
        {
            this.OnMyBuffIcon(mChange2, 1, true);
        }
        else
        {
            this.OffMyBuffIcon(mChange2, 1);
        }
        if (this.characStatus[mChange2].buffAvoid > 0f || this.characStatus[mChange2].pAvdPer > 0f)
        {
            this.OnMyBuffIcon(mChange2, 2, true);
        }
        else
        {
            this.OffMyBuffIcon(mChange2, 2);
        }
        if (this.characStatus[mChange2].buffAcc > 0f || this.characStatus[mChange2].pAccPer > 0f)
        {
            this.OnMyBuffIcon(mChange2, 3, true);
        }
        else
        {
            this.OffMyBuffIcon(mChange2, 3);
        }
        if (this.characStatus[mChange2].buffCri > 0f || this.characStatus[mChange2].pCriPer > 0f)
        {
            this.OnMyBuffIcon(mChange2, 4, true);
        }
        else
        {
            this.OffMyBuffIcon(mChange2, 4);
        }
    }
    // Only the name fields are exchanged here; the other status fields, the objects and the
    // positions stay in their slots.
    string name = this.characStatus[mChange1].name;
    this.characStatus[mChange1].name = this.characStatus[mChange2].name;
    this.characStatus[mChange2].name = name;

    // Both HP warnings are cleared first, then re-evaluated by CheckHpWarning for each slot.
    this.hpWarningSpr[mChange1].enabled = false;
    this.hpWarningSpr[mChange2].enabled = false;
    this.hpWarningLbl[mChange1].SetActive(false);
    this.hpWarningLbl[mChange2].SetActive(false);
    this.CheckHpWarning(mChange1);
    this.CheckHpWarning(mChange2);
}
}
