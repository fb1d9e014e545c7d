/*
 * Sets up a battle when the scene starts: it chooses map, weather and wave count from the battle
 * mode, loads the player's characters and the opposing monsters, hooks up their animation events,
 * updates the stamina timer, and then either starts the battle or first shows a scenario. Start
 * fixes the order of these steps. The stage-area index must exist before anything reads
 * battleStageInf, and characters and monsters must be loaded before SetAnimationEvent reads
 * characObj and monsterObj. The battle mode held in SysDataMgr chooses the branch in
 * LoadCharacObj, LoadMonsObj and Start alike. Smaller helpers cache particle effects, fill the
 * option arrays from five option tables, and find indices in the animation and passive-skill data.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using QualaNor;
using QualaNor.TemplatePattern;

public partial class BattleMgr : MonoSingleton<BattleMgr>
{
    #region Loading

    /// <summary>
    /// Slots 0–3 get fully loaded battle characters and slots 4–5 get preloaded support characters.
    /// Ids come from the selected deck row (SetDeckSystem.setDeckNumber), or from defenseDeck in
    /// defense mode. In defense and the default branch, source index 5 goes to slot 4 and
    /// supportIcon[0], and index 4 goes to slot 5 and supportIcon[1]. In PVP and invade only slot 5
    /// is preloaded, from index 4, and both icons show that same id.
    /// </summary>
    void LoadCharacObj()
    {
        if (SysDataMgr.instance.battleMode == BATTLE_MODE.PVP || SysDataMgr.instance.battleMode == BATTLE_MODE.INVADE)
        {
            // Prefixing "" turns the numeric deck id into the string name that the loader expects.
            LoadCharacObj(0, "" + NetServiceMgr.instance.myDeckInfo.characDeckID[SetDeckSystem.setDeckNumber, 0]);
            LoadCharacObj(1, "" + NetServiceMgr.instance.myDeckInfo.characDeckID[SetDeckSystem.setDeckNumber, 1]);
            LoadCharacObj(2, "" + NetServiceMgr.instance.myDeckInfo.characDeckID[SetDeckSystem.setDeckNumber, 2]);
            LoadCharacObj(3, "" + NetServiceMgr.instance.myDeckInfo.characDeckID[SetDeckSystem.setDeckNumber, 3]);
            PreLoadCharacObj(5, "" + NetServiceMgr.instance.myDeckInfo.characDeckID[SetDeckSystem.setDeckNumber, 4]);
            supportIcon[0].spriteName = "" + NetServiceMgr.instance.myDeckInfo.characDeckID[SetDeckSystem.setDeckNumber, 4];
            supportIcon[1].spriteName = "" + NetServiceMgr.instance.myDeckInfo.characDeckID[SetDeckSystem.setDeckNumber, 4];
        }
        else if (SysDataMgr.instance.battleMode == BATTLE_MODE.DEFENSE)
        {
            LoadCharacObj(0, NetServiceMgr.instance.defenseDeck[0].id.ToString());
            LoadCharacObj(1, NetServiceMgr.instance.defenseDeck[1].id.ToString());
            LoadCharacObj(2, NetServiceMgr.instance.defenseDeck[2].id.ToString());
            LoadCharacObj(3, NetServiceMgr.instance.defenseDeck[3].id.ToString());
            PreLoadCharacObj(4, NetServiceMgr.instance.defenseDeck[5].id.ToString());
            PreLoadCharacObj(5, NetServiceMgr.instance.defenseDeck[4].id.ToString());
            supportIcon[0].spriteName = NetServiceMgr.instance.defenseDeck[5].id.ToString();
            supportIcon[1].spriteName = NetServiceMgr.instance.defenseDeck[4].id.ToString();
        }
        else
        {
            LoadCharacObj(0, "" + NetServiceMgr.instance.myDeckInfo.characDeckID[SetDeckSystem.setDeckNumber, 0]);
            LoadCharacObj(1, "" + NetServiceMgr.instance.myDeckInfo.characDeckID[SetDeckSystem.setDeckNumber, 1]);
            LoadCharacObj(2, "" + NetServiceMgr.instance.myDeckInfo.characDeckID[SetDeckSystem.setDeckNumber, 2]);
            LoadCharacObj(3, "" + NetServiceMgr.instance.myDeckInfo.characDeckID[SetDeckSystem.setDeckNumber, 3]);
            PreLoadCharacObj(4, "" + NetServiceMgr.instance.myDeckInfo.characDeckID[SetDeckSystem.setDeckNumber, 5]);
            PreLoadCharacObj(5, "" + NetServiceMgr.instance.myDeckInfo.characDeckID[SetDeckSystem.setDeckNumber, 4]);
            supportIcon[0].spriteName = "" + NetServiceMgr.instance.myDeckInfo.characDeckID[SetDeckSystem.setDeckNumber, 5];
            supportIcon[1].spriteName = "" + NetServiceMgr.instance.myDeckInfo.characDeckID[SetDeckSystem.setDeckNumber, 4];
        }
        // Init Support Icon Color
        supportIcon[0].color = supportIcon[1].color = Color.white;
        // Both support icons are reset to opaque white, so they start fully visible whatever tint
        // or fade they had before.
        supportIcon[0].alpha = supportIcon[1].alpha = 1.0f;
    }

    /// <summary>
    /// Fills in any opponent slot whose id is still 0. Each slot draws a random id from its own
    /// fixed range; the ranges do not overlap, so two slots never get the same id. The grade and
    /// level are copied from the player's character in the same slot, which keeps the substitute
    /// matched in strength. It reads characStatus[0..4], and Start reaches it only after the
    /// characters have been loaded.
    /// </summary>
    void CheckSet_OppUser()
    {
        if (NetServiceMgr.instance.oppUserDeck1.id == 0)
        {
            NetServiceMgr.instance.oppUserDeck1.id = NGUITools.RandomRange(100001, 100028);
            NetServiceMgr.instance.oppUserDeck1.grade = characStatus[0].grade;
            NetServiceMgr.instance.oppUserDeck1.lv = characStatus[0].level;
        }
        if (NetServiceMgr.instance.oppUserDeck2.id == 0)
        {
            NetServiceMgr.instance.oppUserDeck2.id = NGUITools.RandomRange(100029, 100056);
            NetServiceMgr.instance.oppUserDeck2.grade = characStatus[1].grade;
            NetServiceMgr.instance.oppUserDeck2.lv = characStatus[1].level;
        }
        if (NetServiceMgr.instance.oppUserDeck3.id == 0)
        {
            NetServiceMgr.instance.oppUserDeck3.id = NGUITools.RandomRange(100057, 100084);
            NetServiceMgr.instance.oppUserDeck3.grade = characStatus[2].grade;
            NetServiceMgr.instance.oppUserDeck3.lv = characStatus[2].level;
        }
        if (NetServiceMgr.instance.oppUserDeck4.id == 0)
        {
            NetServiceMgr.instance.oppUserDeck4.id = NGUITools.RandomRange(100085, 100112);
            NetServiceMgr.instance.oppUserDeck4.grade = characStatus[3].grade;
            NetServiceMgr.instance.oppUserDeck4.lv = characStatus[3].level;
        }
        if (NetServiceMgr.instance.oppUserDeck5.id == 0)
        {
            NetServiceMgr.instance.oppUserDeck5.id = NGUITools.RandomRange(100113, 100142);
            NetServiceMgr.instance.oppUserDeck5.grade = characStatus[4].grade;
            NetServiceMgr.instance.oppUserDeck5.lv = characStatus[4].level;
        }
    }

    /// <summary>
    /// Builds monsterObj according to the mode. PVP uses MEMBER_COUNT + 1 entries: four loaded
    /// monsters plus one preloaded. Defense uses MEMBER_COUNT entries. Normal mode uses
    /// MEMBER_COUNT * 3 entries for the whole stage area. Invade hands the work to the wave loader.
    /// </summary>
    void LoadMonsObj()
    {
        #region PVP Mode
        if (SysDataMgr.instance.battleMode == BATTLE_MODE.PVP)
        {
            monsterObj = new GameObject[MEMBER_COUNT + 1];
            // This must run before the loads below, so that none of them receives an id of 0.
            CheckSet_OppUser();
            LoadMonsterObj(0, NetServiceMgr.instance.oppUserDeck1.id.ToString());
            LoadMonsterObj(1, NetServiceMgr.instance.oppUserDeck2.id.ToString());
            LoadMonsterObj(2, NetServiceMgr.instance.oppUserDeck3.id.ToString());
            LoadMonsterObj(3, NetServiceMgr.instance.oppUserDeck4.id.ToString());
            PreLoadMonsterObj(4, NetServiceMgr.instance.oppUserDeck5.id.ToString());

            // The loop marks the preloaded fifth slot alive as well, so monsterStatus needs at
            // least MEMBER_COUNT + 1 entries.
            for (int i = 0; i < (MEMBER_COUNT + 1); i++)
            {
                monsterStatus[i].alive = true;
            }

            // This is read after CheckSet_OppUser, so it holds the random substitute id whenever
            // the server left slot 1 at 0.
            oppPvpLeaderID = NetServiceMgr.instance.oppUserDeck1.id;
        }
        #endregion
        #region Defense Mode
        else if (SysDataMgr.instance.battleMode == BATTLE_MODE.DEFENSE)
        {
            monsterObj = new GameObject[MEMBER_COUNT];
            LoadMonsterObj(0, NetServiceMgr.instance.oppUserDeck1.id.ToString());
            LoadMonsterObj(1, NetServiceMgr.instance.oppUserDeck2.id.ToString());
            LoadMonsterObj(2, NetServiceMgr.instance.oppUserDeck3.id.ToString());
            LoadMonsterObj(3, NetServiceMgr.instance.oppUserDeck4.id.ToString());
            for (int i = 0; i < MEMBER_COUNT; i++)
            {
                monsterStatus[i].alive = true;
            }

            // The opponent deck entries are released once they are loaded, so any later read of
            // oppUserDeck1–4 in defense mode finds null.
            NetServiceMgr.instance.oppUserDeck1 = null;
            NetServiceMgr.instance.oppUserDeck2 = null;
            NetServiceMgr.instance.oppUserDeck3 = null;
            NetServiceMgr.instance.oppUserDeck4 = null;
        }
        #endregion
        #region Invade Mode
        else if (SysDataMgr.instance.battleMode == BATTLE_MODE.INVADE)
        {
            LoadMonsterObjWave();
        }
        #endregion
        #region Normal Mode
        else
        {
            monsterObj = new GameObject[MEMBER_COUNT * 3];
            LoadMonsterObjTotal(currStageNum, currAreaNum);
            // For boss type 3, this searches for the wave set whose mopSet equals the area's
            // mopSet3 and stops at the first match. The area's mopSet3 must appear in
            // monsterWaveSet; otherwise findIndex ends at monsterWaveSet.Length.
            if (battleStageInf[stageAreaInfDataIndex].bossType == 3)
            {
                int findIndex;
                for (findIndex = 0; findIndex < monsterWaveSet.Length; findIndex++)
                {
                    if (battleStageInf[stageAreaInfDataIndex].mopSet3 == monsterWaveSet[findIndex].mopSet)
                    {
                        break;
                    }
                }
                // The bundle file is "Z" + mop1 + ".assetBundle" and the asset inside it is named
                // mop1. The boss is placed at local (0, 100, 0) and kept inactive.
                bossMonsterObj = Instantiate(MonoBehaviourSingleton<ResourceManager>.Get.LoadFromBundle<GameObject>("Z" + monsterWaveSet[findIndex].mop1 + ".assetBundle", monsterWaveSet[findIndex].mop1, false));
                bossMonsterObj.transform.localPosition = new Vector3(0, 100, 0);
                bossMonsterObj.SetActive(false);
            }
        }
        #endregion
    }

    #endregion

    #region Set GameObj

    /// <summary>
    /// Finds the first event-costume child found under the object, checking the names in the listed
    /// order. It resets that child's sprite sorting order, colour and shader. When mType is 1 it
    /// also mirrors the child to face the other way.
    /// </summary>
    void SetEventCharacEff(GameObject obj, int mID, byte mType)
    {
        // Ids above 102000 return without any change.
        if (mID > 102000)
            return;

        Vector3 mPos = Vector3.zero;
        Transform eventEftTs = null;
        if (eventEftTs == null)
        {
            eventEftTs = obj.transform.FindChild("Tube");
        }

        if (eventEftTs == null)
        {
            eventEftTs = obj.transform.FindChild("Hotspring");
        }

        if (eventEftTs == null)
        {
            eventEftTs = obj.transform.FindChild("Hallowin");
        }

        if (eventEftTs == null)
        {
            eventEftTs = obj.transform.FindChild("Xmas");
        }

        if (eventEftTs == null)
        {
            eventEftTs = obj.transform.FindChild("NewYear");
        }

        if (eventEftTs == null)
        {
            eventEftTs = obj.transform.FindChild("Vallen");
        }

        if (eventEftTs == null)
        {
            eventEftTs = obj.transform.FindChild("School");
        }

        if (eventEftTs == null)
        {
            eventEftTs = obj.transform.FindChild("Work");
        }

        if (eventEftTs == null)
        {
            eventEftTs = obj.transform.FindChild("ev_brde");
        }

        if (eventEftTs != null)
        {
            eventEftTs.GetComponent<SpriteRenderer>().sortingOrder = 0;
            eventEftTs.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 1);
            // The shader is set on sharedMaterial, so every renderer that uses this material
            // switches to Sprites/Default, not just this one.
            eventEftTs.GetComponent<SpriteRenderer>().sharedMaterial.shader = Shader.Find("Sprites/Default");
        }

        if (eventEftTs != null)
        {
            if (mType == 1)
            {
                // Mirroring negates x, keeps y and forces z to 0, then turns the child 180 degrees
                // around y. For example, a child at (12, 5, 3) moves to (-12, 5, 0).
                mPos = new Vector3(-eventEftTs.localPosition.x, eventEftTs.localPosition.y, 0);
                eventEftTs.localRotation = Quaternion.Euler(0, -180, 0);
                eventEftTs.localPosition = mPos;
            }
        }
    }

    /// <summary>
    /// For each of the MEMBER_COUNT slots, this caches the SkeletonAnimation component and
    /// registers event handlers on its state. It needs characObj and monsterObj filled first, which
    /// is why Start calls it after both loaders.
    /// </summary>
    void SetAnimationEvent()
    {
        for (int i = 0; i < MEMBER_COUNT; i++)
        {
            characAnim[i] = characObj[i].GetComponent<SkeletonAnimation>();
            SetCharacterAnimationEvent(i, characObj[i].GetComponent<SkeletonAnimation>().state);

            // Monster slots that are not alive are skipped, so a missing object is never touched.
            // A costume is applied only when CheckMonsterCharac accepts the object's name.
            if (monsterStatus[i].alive)
            {
                monsterAnim[i] = monsterObj[i].GetComponent<SkeletonAnimation>();
                SetMonsterAnimationEvent(i, monsterObj[i].GetComponent<SkeletonAnimation>().state);

                if (CheckMonsterCharac(monsterObj[i].name))
                {
                    SetMonsterCostume(i, monsterObj[i].name);
                }
            }
            // The attack-animation flag is cleared for every character slot, whether or not the
            // monster in that slot is alive.
            characStatus[i].atkAnimPlay = false;
        }
    }

    #endregion

    #region FX Load & Get

    /// <summary>
    /// Loads a particle system from Resources into exploEffSys[mEffNum] only when that slot is
    /// empty, so repeated calls reuse the cached one. Cases 2 and 3, and any number outside 0–16,
    /// do nothing. If a load returns null, the slot stays empty and the next call tries again.
    /// </summary>
    void LoadFX_EffparticleSys(int mEffNum)
    {
        switch (mEffNum)
        {
            // 몬스터 폭사 FX
            case 0:
                if (exploEffSys[0] == null)
                {
                    exploEffSys[0] = (ParticleSystem)Resources.Load("FxEff/ExploSmokeGrSmall 1", typeof(ParticleSystem));
                }
                break;
            // 몬스터 폭사 FX
            case 1:
                if (exploEffSys[1] == null)
                {
                    exploEffSys[1] = (ParticleSystem)Resources.Load("FxEff/ExploSmall", typeof(ParticleSystem));
                }
                break;
            case 2:
                break;
            case 3:
                break;
            case 4:
                if (exploEffSys[4] == null)
                {
                    exploEffSys[4] = (ParticleSystem)Resources.Load("FxEff/01_revolver", typeof(ParticleSystem));
                }
                break;
            case 5:
                if (exploEffSys[5] == null)
                {
                    exploEffSys[5] = (ParticleSystem)Resources.Load("FxEff/02_shot_gun", typeof(ParticleSystem));
                }
                break;
            case 6:
                if (exploEffSys[6] == null)
                {
                    exploEffSys[6] = (ParticleSystem)Resources.Load("FxEff/02_shot_gun2_1_green", typeof(ParticleSystem));
                }
                break;
            case 7:
                if (exploEffSys[7] == null)
                {
                    exploEffSys[7] = (ParticleSystem)Resources.Load("FxEff/03_sub_gun_1", typeof(ParticleSystem));
                }
                break;
            case 8:
                if (exploEffSys[8] == null)
                {
                    exploEffSys[8] = (ParticleSystem)Resources.Load("FxEff/04_sub_gun_2", typeof(ParticleSystem));
                }
                break;
            case 9:
                if (exploEffSys[9] == null)
                {
                    exploEffSys[9] = (ParticleSystem)Resources.Load("FxEff/05_cannon_s", typeof(ParticleSystem));
                }
                break;
            case 10:
                if (exploEffSys[10] == null)
                {
                    exploEffSys[10] = (ParticleSystem)Resources.Load("FxEff/06_cannon_l", typeof(ParticleSystem));
                }
                break;
            case 11:
                if (exploEffSys[11] == null)
                {
                    exploEffSys[11] = (ParticleSystem)Resources.Load("FxEff/09_torpedo_attack", typeof(ParticleSystem));
                }
                break;
            case 12:
                if (exploEffSys[12] == null)
                {
                    exploEffSys[12] = (ParticleSystem)Resources.Load("FxEff/10_torpedo_skill", typeof(ParticleSystem));
                }
                break;
            case 13:
                if (exploEffSys[13] == null)
                {
                    exploEffSys[13] = (ParticleSystem)Resources.Load("FxEff/11_torpedo_d_skill", typeof(ParticleSystem));
                }
                break;
            case 14:
                if (exploEffSys[14] == null)
                {
                    exploEffSys[14] = (ParticleSystem)Resources.Load("FxEff/12_torpedo_d_attack", typeof(ParticleSystem));
                }
                break;
            case 15:
                if (exploEffSys[15] == null)
                {
                    exploEffSys[15] = (ParticleSystem)Resources.Load("FxEff/07_boom_s_storn", typeof(ParticleSystem));
                }
                break;
            case 16:
                if (exploEffSys[16] == null)
                {
                    exploEffSys[16] = (ParticleSystem)Resources.Load("FxEff/08_boom_l_storn", typeof(ParticleSystem));
                }
                break;
            default: break;
        }
    }
    #endregion

    /// <summary>
    /// Unity calls this once before the first frame. Battle values are reset, then stage, chapter
    /// and area are read from the stage selection, and the remaining steps run in a fixed order.
    /// </summary>
    void Start()
    {
        // NGUI List Setting Flag
        SysDataMgr.instance.initListPanelSet = true;
        SysDataMgr.instance.cardBattleMode = false;

        InitBattleValue();
        currChapterNum = NetServiceMgr.instance.stageSelect.chapter;
        currStageNum = NetServiceMgr.instance.stageSelect.stage;
        // With no preloaded scene name, the battle always starts from area 1 instead of the
        // selected area.
        if (SysDataMgr.instance.preLoadedSceneName == null)
        {
            currAreaNum = 1;
        }
        else
        {
            currAreaNum = NetServiceMgr.instance.stageSelect.area;
        }

        CHARACTER_SCALE = 0.132f;

        // Monster 정보 파싱
        loadTextAsset();

        // Animation string data to InitValue
        chAniData = MonoSingleton<MasterManager>.instance.CardAnimationDatas;
        for(int i = 0; i < chAniData.Length; i++)
        {
            // Every card animation record converts its skill animation string into runtime data
            // before any character is loaded.
            ConverStrDataFromJson(chAniData[i].skillAni, chAniData[i].aniName);
        }

        // The wave count comes from the stage and area first; the PVP (1), defense (15) and invade
        // (20) branches below then override it. stageAreaInfDataIndex is also used later by
        // LoadMonsObj's boss check.
        TOTAL_WAVE = GetTotalWaveCount(currStageNum, currAreaNum);
        stageAreaInfDataIndex = GetScenarioAreaIndex();

        #region PVP, Defense
        if (SysDataMgr.instance.battleMode == BATTLE_MODE.PVP || SysDataMgr.instance.battleMode == BATTLE_MODE.DEFENSE)
        {
            TOTAL_WAVE = 1;
            if (SysDataMgr.instance.battleMode == BATTLE_MODE.DEFENSE)
            {
                TOTAL_WAVE = 15;
            }

            // Set Map
            CSBattleStage cbsSt = SysDataMgr.instance.GetRandomBattleStageData(false);
            // A random battle stage only supplies the background image and its time value. PVP and
            // defense pass 2 as the third argument, while invade passes 0.
            mapManager.SetMapBackground(cbsSt.stageNum, cbsSt.areaNum, 2, cbsSt.time);

            // Set Weather
            currWeather = NGUITools.RandomRange(1, 10);
            mapNameLbl.gameObject.SetActive(false);
        }
        #endregion
        #region Invade
        else if (SysDataMgr.instance.battleMode == BATTLE_MODE.INVADE)
        {
            TOTAL_WAVE = 20;
            // Set Map
            CSBattleStage cbsSt = SysDataMgr.instance.GetRandomBattleStageData(false);
            mapManager.SetMapBackground(cbsSt.stageNum, cbsSt.areaNum, 0, cbsSt.time);
            // Set Weather
            currWeather = NGUITools.RandomRange(1, 10);
            mapNameLbl.gameObject.SetActive(false);
        }
        #endregion
        #region Normal
        else
        {
            // This writes bossType into the battleStageInf entry itself, so later reads in this
            // battle, including LoadMonsObj's boss check, see 1 instead of 0.
            if (SysDataMgr.instance.battleMode == BATTLE_MODE.NORMAL && currAreaNum == 5 && battleStageInf[stageAreaInfDataIndex].bossType == 0)
            {
                battleStageInf[stageAreaInfDataIndex].bossType = 1;
            }

            int curGetBgChapter = NetServiceMgr.instance.stageSelect.chapter;
            if (NetServiceMgr.instance.CurScenarioLevel == NetServiceMgr.ScenarioLevel.Hard)
            {
                // Hard-level chapters reuse the background of the chapter 90 lower; for example,
                // chapter 93 on Hard draws the chapter 3 background.
                curGetBgChapter = NetServiceMgr.instance.stageSelect.chapter - 90;
            }

            // Set Map
            mapManager.SetMapBackground(curGetBgChapter, currAreaNum, battleStageInf[stageAreaInfDataIndex].bossType, battleStageInf[stageAreaInfDataIndex].time);

            // Set Weather
            currWeather = battleStageInf[stageAreaInfDataIndex].weather;

            // During the tutorial, the map name is shown only before phase 20 and hidden from
            // phase 20 onward.
            if (SysDataMgr.instance.CheckTutorial())
            {
                if (TutorialMgr.instance.phaseNum < T_PHASE_NUM.PHASE_20)
                {
                    mapNameLbl.text = SysDataMgr.instance.curStageFullName;
                }
                else
                {
                    mapNameLbl.gameObject.SetActive(false);
                }
            }
            else
            {
                mapNameLbl.text = SysDataMgr.instance.curStageFullName;
            }
        }
        #endregion

        resultViewState = 0;

        // A separate AudioSource is added at runtime for effect sounds.
        m_FXAudioSrc = gameObject.AddComponent<AudioSource>();
        loadCharacGameObj = true;
        // The array has room for the four battle members plus the supports, because LoadCharacObj
        // passes slot numbers up to 5.
        characObj = new GameObject[MEMBER_COUNT + SUPPORT_COUNT];
        LoadCharacObj();
        SetCharacDataNext();

        loadMonsGameObj = true;
        LoadMonsObj();

        MonoSingleton<UI_Manager>.instance.SetObjRootTrans();

        SetAnimationEvent();
        SetWeatherFx();

        // Init Battle Timer
        battleTimer = 300;
        // The stamina countdown is reduced by the seconds elapsed since loading started. If remain
        // is 100 and elapsed is 30, remain becomes 70. If remain is 20 and elapsed is 30, the
        // overshoot of -10 is carried over: remain becomes STAMINA_RECOVER_TIME - 10. An exact tie
        // (30 and 30) also takes the reset path, with an overshoot of 0.
        TimeSpan elapsedTime = NetServiceMgr.instance.GetCurrUtcNow() - SysDataMgr.instance.loadingTimer;
        if (SysDataMgr.instance.staminaRemainTimer > elapsedTime.Seconds)
        {
            SysDataMgr.instance.staminaRemainTimer -= elapsedTime.Seconds;
        }
        else
        {
            int elapsedTimeOver = SysDataMgr.instance.staminaRemainTimer - elapsedTime.Seconds;
            SysDataMgr.instance.staminaRemainTimer = SysDataMgr.STAMINA_RECOVER_TIME;
            SysDataMgr.instance.staminaRemainTimer += elapsedTimeOver;
        }

#region Tutorial or PVP Battle
        // PVP, defense and invade never show a scenario and go straight into battle.
        if (SysDataMgr.instance.battleMode == BATTLE_MODE.PVP || SysDataMgr.instance.battleMode == BATTLE_MODE.DEFENSE || SysDataMgr.instance.battleMode == BATTLE_MODE.INVADE)
        {
            uiGameRootPanel.SetActive(true);
            StartBattle();
        }
#endregion
#region GameScenario
        else
        {
            NetServiceMgr.instance.LoadScenario();
            
            // Scenarios are considered only in normal mode outside the tutorial.
            // NetServiceMgr.instance.viewScenario counts the scenarios already shown and is
            // compared against a number derived from the chapter.
            if (SysDataMgr.instance.battleMode == BATTLE_MODE.NORMAL && (!SysDataMgr.instance.CheckTutorial()) )
            {
                int viewScenarioNum = 0;
                uiGameRootPanel.SetActive(true);
                if (NetServiceMgr.instance.stageSelect.stage == 1)
                {
                    if (NetServiceMgr.instance.stageSelect.chapter == 1)
                    {
                        #region 1-1-2
                        // Chapter 1 shows its opening scenario at area 2, while other chapters
                        // show it at area 1. For chapter 1, the target is 1 * 3 - 2 = 1, so the
                        // scenario plays only while the counter is still 0.
                        if (NetServiceMgr.instance.stageSelect.area == 2)
                        {
                            viewScenarioNum = NetServiceMgr.instance.stageSelect.chapter * 3 - 2;
                            if (NetServiceMgr.instance.viewScenario >= viewScenarioNum)
                            {
                                StartBattle();
                            }
                            else
                            {
                                InitCharac_StartPos(0);
                                StartScenarioMod(0);
                            }
                        }
                        #endregion
                        #region 2-1-2
                        else
                        {
                            StartBattle();
                        }
                        #endregion
                    }
                    #region X-1-2
                    else if (NetServiceMgr.instance.stageSelect.area == 1)
                    {
                        // The opening scenario target is chapter * 3 - 2; for chapter 2 that is 4.
                        // The scenario plays only while the counter is below it.
                        viewScenarioNum = NetServiceMgr.instance.stageSelect.chapter * 3 - 2;
                        if (NetServiceMgr.instance.viewScenario >= viewScenarioNum)
                        {
                            StartBattle();
                        }
                        else
                        {
                            InitCharac_StartPos(0);
                            StartScenarioMod(0);
                        }
                    }
                    #endregion
                    #region X-[2~9]-2
                    else
                    {
                        StartBattle();
                    }
                    #endregion
                }
                #region X-X-1
                else if (NetServiceMgr.instance.stageSelect.stage == 10 && NetServiceMgr.instance.stageSelect.area == 1)
                {
                    // Stage 10, area 1 uses the next target, chapter * 3 - 1; for chapter 2 that
                    // is 5. As a result, each chapter's two scenarios are numbered consecutively.
                    viewScenarioNum = NetServiceMgr.instance.stageSelect.chapter * 3 - 1;
                    if (NetServiceMgr.instance.viewScenario < viewScenarioNum)
                    {
                        InitCharac_StartPos(0);
                        StartScenarioMod(1);
                    }
                    else
                    {
                        StartBattle();
                    }
                }
                #endregion
                #region X-X-[2~6]
                else
                {
                    StartBattle();
                }
                #endregion
            }
            else
            {
                // In the tutorial and in other non-normal modes that reach here, a positive
                // counter is reset to 0 and saved before the battle starts.
                if(NetServiceMgr.instance.viewScenario > 0)
                {
                    NetServiceMgr.instance.viewScenario = 0;
                    NetServiceMgr.instance.SaveScenario();
                }

                uiGameRootPanel.SetActive(true);
                StartBattle();
            }
        }
#endregion
    }

    /// <summary>
    /// This coroutine resets battleSuccessTime to 0 and then adds 1 after each WaitForSeconds(1)
    /// wait. It loops forever and ends only when it is stopped or its object is disabled.
    /// </summary>
    IEnumerator CountBattleTime()
    {
        battleSuccessTime = 0f;
        while (true)
        {
            yield return new WaitForSeconds(1);
            battleSuccessTime++;
        }
    }

    /// <summary>
    /// Stores the talk settings, with mType recorded as talkReturnType: 0 from the area-start
    /// branches and 1 from stage 10. The counter is incremented and saved before the scenario UI
    /// opens, so the same scenario does not play again on the next entry.
    /// </summary>
    void StartScenarioMod(byte mType)
    {
        SysDataMgr.instance.talkReturnType = mType;
        SysDataMgr.instance.talkMode = TALK_MODE.MISSION;
        SysDataMgr.instance.talkCardGrade2 = 1;
        ////횟수카운팅
        NetServiceMgr.instance.viewScenario++;
        NetServiceMgr.instance.SaveScenario();
        MonoSingleton<CommonFunction>.instance.GetResPrefab("MenuPrefab/UI_ScenarioMod").name = "UI_ScenarioMod";
    }

    /// <summary>
    /// Weather 1 creates no effect object. Any other value loads the prefab "Weather/Wd" followed
    /// by that number; for example, weather 4 loads "Weather/Wd4".
    /// </summary>
    void SetWeatherFx()
    {
        string mPath = null;
        if (currWeather == 1)
            return;

        mPath = "Weather/Wd" + currWeather;
        weatherObj = MonoSingleton<CommonFunction>.instance.GetResPrefab(mPath);
    }

    /// <summary>
    /// This is a linear search in which the first matching id wins. When no record matches,
    /// animDatIndex keeps its previous value.
    /// </summary>
    void SetAnimDataIndex(int mId)
    {
        for (int i = 0; i < chAniData.Length; i++)
        {
            if (chAniData[i].id == mId)
            {
                animDatIndex = i;
                break;
            }
        }
    }

    /// <summary>
    /// Returns the index of the first entry with a matching id, or 0 when there is none, so an
    /// unknown id falls back to the first entry.
    /// </summary>
    int SetPSkillDataIndex(int mId)
    {
        for (int i = 0; i < PSkillData1.Length; i++)
        {
            if (PSkillData1[i].id == mId)
            {
                return i;
            }
        }
        //ERROR
        return 0;
    }

    /// <summary>
    /// mType 0 fills a character's three option slots and any other value fills a monster's. An
    /// option number selects its table by thousands and its row by subtracting that table's base.
    /// For example, 2005 reads optDat2[4], and anything 5000 or above reads optDat5 at num - 5001.
    /// Non-zero numbers must be at least 1001 and have a row in the chosen table.
    /// </summary>
    void SetCardOptData(int mArrNum, byte mType)
    {
        int i;
        int[] optNum = new int[3];
        // CHARACTER
        if (mType == 0)
        {
            optNum[0] = characStatus[mArrNum].opt1;
            optNum[1] = characStatus[mArrNum].opt2;
            optNum[2] = characStatus[mArrNum].opt3;

            if (TEST_SKILL)
            {
                // TEST_SKILL clears all three character options; monster options are not affected.
                optNum[0] = 0; optNum[1] = 0; optNum[2] = 0;
            }

            for (i = 0; i < 3; i++)
            {
                // An option number of 0 clears only the trigger. Buff, value and target keep
                // whatever they held before.
                if (optNum[i] == 0)
                {
                    characStatus[mArrNum].optTri[i] = 0;
                }
                else if (optNum[i] < 2000)
                {
                    characStatus[mArrNum].optTri[i] = optDat1[optNum[i]-1001].trigger;
                    characStatus[mArrNum].optBuff[i] = optDat1[optNum[i]-1001].buff;
                    characStatus[mArrNum].optValue[i] = optDat1[optNum[i]-1001].value;
                    characStatus[mArrNum].optTarget[i] = optDat1[optNum[i]-1001].target;
                }
                else if (optNum[i] < 3000)
                {
                    characStatus[mArrNum].optTri[i] = optDat2[optNum[i]-2001].trigger;
                    characStatus[mArrNum].optBuff[i] = optDat2[optNum[i]-2001].buff;
                    characStatus[mArrNum].optValue[i] = optDat2[optNum[i]-2001].value;
                    characStatus[mArrNum].optTarget[i] = optDat2[optNum[i]-2001].target;
                }
                else if (optNum[i] < 4000)
                {
                    characStatus[mArrNum].optTri[i] = optDat3[optNum[i]-3001].trigger;
                    characStatus[mArrNum].optBuff[i] = optDat3[optNum[i]-3001].buff;
                    characStatus[mArrNum].optValue[i] = optDat3[optNum[i]-3001].value;
                    characStatus[mArrNum].optTarget[i] = optDat3[optNum[i]-3001].target;
                }
                else if (optNum[i] < 5000)
                {
                    characStatus[mArrNum].optTri[i] = optDat4[optNum[i]-4001].trigger;
                    characStatus[mArrNum].optBuff[i] = optDat4[optNum[i]-4001].buff;
                    characStatus[mArrNum].optValue[i] = optDat4[optNum[i]-4001].value;
                    characStatus[mArrNum].optTarget[i] = optDat4[optNum[i]-4001].target;
                }
                else
                {
                    characStatus[mArrNum].optTri[i] = optDat5[optNum[i]-5001].trigger;
                    characStatus[mArrNum].optBuff[i] = optDat5[optNum[i]-5001].buff;
                    characStatus[mArrNum].optValue[i] = optDat5[optNum[i]-5001].value;
                    characStatus[mArrNum].optTarget[i] = optDat5[optNum[i]-5001].target;
                }
            }
        }
        // MONSTER
        else
        {
            optNum[0] = monsterStatus[mArrNum].opt1;
            optNum[1] = monsterStatus[mArrNum].opt2;
            optNum[2] = monsterStatus[mArrNum].opt3;

            for (i = 0; i < 3; i++)
            {
                if (optNum[i] == 0)
                {
                    monsterStatus[mArrNum].optTri[i] = 0;
                }
                else if (optNum[i] < 2000)
                {
                    monsterStatus[mArrNum].optTri[i] = optDat1[optNum[i]-1001].trigger;
                    monsterStatus[mArrNum].optBuff[i] = optDat1[optNum[i]-1001].buff;
                    monsterStatus[mArrNum].optValue[i] = optDat1[optNum[i]-1001].value;
                    monsterStatus[mArrNum].optTarget[i] = optDat1[optNum[i]-1001].target;
                }
                else if (optNum[i] < 3000)
                {
                    monsterStatus[mArrNum].optTri[i] = optDat2[optNum[i]-2001].trigger;
                    monsterStatus[mArrNum].optBuff[i] = optDat2[optNum[i]-2001].buff;
                    monsterStatus[mArrNum].optValue[i] = optDat2[optNum[i]-2001].value;
                    monsterStatus[mArrNum].optTarget[i] = optDat2[optNum[i]-2001].target;
                }
                else if (optNum[i] < 4000)
                {
                    monsterStatus[mArrNum].optTri[i] = optDat3[optNum[i]-3001].trigger;
                    monsterStatus[mArrNum].optBuff[i] = optDat3[optNum[i]-3001].buff;
                    monsterStatus[mArrNum].optValue[i] = optDat3[optNum[i]-3001].value;
                    monsterStatus[mArrNum].optTarget[i] = optDat3[optNum[i]-3001].target;
                }
                else if (optNum[i] < 5000)
                {
                    monsterStatus[mArrNum].optTri[i] = optDat4[optNum[i]-4001].trigger;
                    monsterStatus[mArrNum].optBuff[i] = optDat4[optNum[i]-4001].buff;
                    monsterStatus[mArrNum].optValue[i] = optDat4[optNum[i]-4001].value;
                    monsterStatus[mArrNum].optTarget[i] = optDat4[optNum[i]-4001].target;
                }
                else
                {
                    monsterStatus[mArrNum].optTri[i] = optDat5[optNum[i]-5001].trigger;
                    monsterStatus[mArrNum].optBuff[i] = optDat5[optNum[i]-5001].buff;
                    monsterStatus[mArrNum].optValue[i] = optDat5[optNum[i]-5001].value;
                    monsterStatus[mArrNum].optTarget[i] = optDat5[optNum[i]-5001].target;
                }
            }
        }
    }
}
