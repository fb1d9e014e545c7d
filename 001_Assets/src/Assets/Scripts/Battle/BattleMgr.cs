/*
 * Builds the data and state a battle runs on. loadTextAsset fills the battle's tables from the
 * "Masters.assetBundle" text files, from `Resources` JSON under "SpineData" and from
 * MasterManager, choosing stage and wave data by SysDataMgr's battle mode, the scenario level and
 * currChapterNum. Awake allocates the per-slot arrays sized by MEMBER_COUNT and SUPPORT_COUNT.
 * InitBattleValue then resets flags, gauges and play queues inside those arrays, so it depends on
 * Awake having run first. PVP and DEFENSE leave loadTextAsset early, before any monster, wave,
 * boss-skill or gem-set data is loaded.
 */
using UnityEngine;
using QualaNor;
using JsonFx.Json;
using Edelweiss.Coroutine;

public partial class BattleMgr : MonoSingleton<BattleMgr> {
	/// <summary>
	/// Fills battle tables in a fixed order: skill and card data first, then stage info, then
	/// monster appearance, waves, invade data, boss skills and gem sets. currChapterNum and the
	/// battle mode must be set before the call. A missing asset leaves `_TxtAsset` null, and the
	/// following `.text` read throws.
	/// </summary>
	void loadTextAsset()
	{
		TextAsset _TxtAsset = null;
		// Becomes true only when the tutorial check passes and the tutorial is at PHASE_85; every
		// other tutorial phase falls through to the mode-based stage lookup below.
		bool bTutorialSet = false;
		
		ResourceManager _rm = ResourceManager.Get;

		// Skill descriptions and skill lists are loaded for every mode, including PVP and DEFENSE,
		// because this runs before the early return.
		_TxtAsset = _rm.LoadFromBundle<TextAsset>("Masters.assetBundle","SkillDesc.txt");
		skillDesc = JsonReader.Deserialize<CSSkillDesc[]>( _TxtAsset.text);
		// The active pair takes front then back, while the passive pair below takes back
		// (PSkillData1) then front (PSkillData2), so the numeric suffixes do not line up with
		// front and back in the same way.
		ASkillData1 = MonoSingleton<MasterManager>.instance.ActiveFrontSkill;
		ASkillData2 = MonoSingleton<MasterManager>.instance.ActiveBackSkill;
		PSkillData1 = MonoSingleton<MasterManager>.instance.PassiveBackSkill;
		PSkillData2 = MonoSingleton<MasterManager>.instance.PassiveFrontSkill;

		// CardOpt1 to CardOpt5 each deserialize into their own array, optDat1 to optDat5; they are
		// never merged.
		_TxtAsset = _rm.LoadFromBundle<TextAsset>("Masters.assetBundle","CardOpt1.txt");
		optDat1 = JsonReader.Deserialize<CSCardOpt[]>( _TxtAsset.text);
		_TxtAsset = _rm.LoadFromBundle<TextAsset>("Masters.assetBundle","CardOpt2.txt");
		optDat2 = JsonReader.Deserialize<CSCardOpt[]>( _TxtAsset.text);
		_TxtAsset = _rm.LoadFromBundle<TextAsset>("Masters.assetBundle","CardOpt3.txt");
		optDat3 = JsonReader.Deserialize<CSCardOpt[]>( _TxtAsset.text);
        _TxtAsset = _rm.LoadFromBundle<TextAsset>("Masters.assetBundle", "CardOpt4.txt");
        optDat4 = JsonReader.Deserialize<CSCardOpt[]>(_TxtAsset.text);
        _TxtAsset = _rm.LoadFromBundle<TextAsset>("Masters.assetBundle", "CardOpt5.txt");
        optDat5 = JsonReader.Deserialize<CSCardOpt[]>(_TxtAsset.text);

		_TxtAsset = _rm.LoadFromBundle<TextAsset>("Masters.assetBundle","WeaponFx.txt");
		weaponFx = JsonReader.Deserialize<CSWeaponFx[]>( _TxtAsset.text);
		

		if( MonoSingleton<SysDataMgr>.instance.CheckTutorial()) // 튜토리얼 전용 스테이지 데이타 교체
		{
			if( MonoSingleton<TutorialMgr>.instance.phaseNum == T_PHASE_NUM.PHASE_85)
				bTutorialSet = true;
		}

		if( bTutorialSet == true)	// 튜토리얼일 경우 임시 스테이지로 처리한다.
		{
			// Replaces the stage list with one hand-built stage: chapter 2, stage 1, area 1, boss
			// type 3. Time and weather are both set to 1 by the chained assignment. The mob and
			// gem set IDs are copied as given.
			battleStageInf = new CSBattleStage[1];
			battleStageInf[0] = new CSBattleStage();
			battleStageInf[0].chapterNum = 2;
			battleStageInf[0].stageNum = 1;
			battleStageInf[0].areaNum = 1;
			battleStageInf[0].bossType = 3;
			battleStageInf[0].time = battleStageInf[0].weather = 1;
			battleStageInf[0].mopSet1 = "1051";
			battleStageInf[0].mopSet2 = "1052";
			battleStageInf[0].mopSet3 = "3005";
			battleStageInf[0].gemSet1 = "1001";
			battleStageInf[0].gemSet2 = "1001";
			battleStageInf[0].gemSet3 = "1002";
		}
		else if( MonoSingleton<SysDataMgr>.instance.battleMode <= BATTLE_MODE.INVADE)
		{
            if (MonoSingleton<SysDataMgr>.instance.battleMode == BATTLE_MODE.NORMAL)
            {
                // The Normal scenario level reads the chapter list; every other level reads the
                // hard list for the same chapter.
                if (MonoSingleton<NetServiceMgr>.instance.CurScenarioLevel == NetServiceMgr.ScenarioLevel.Normal)
                {
                    battleStageInf = MonoSingleton<MasterManager>.instance.GetChapterDataList(currChapterNum);
                }
                else
                {
                    battleStageInf = MonoSingleton<MasterManager>.instance.GetChapterHardDataList(currChapterNum);
                }
            }
            else if (MonoSingleton<SysDataMgr>.instance.battleMode == BATTLE_MODE.TARINNING)
            {
                battleStageInf = MonoSingleton<MasterManager>.instance.TrainingStageData;
            }
            else if (MonoSingleton<SysDataMgr>.instance.battleMode == BATTLE_MODE.COTROL)
            {
                battleStageInf = MonoSingleton<MasterManager>.instance.ControlStageData;
            }
		}
		
		// For PVP and DEFENSE the method stops here. Monster info, body and hair tables, wave
		// sets, invade data, boss skills and gem sets keep whatever values they already held.
		if( MonoSingleton<SysDataMgr>.instance.battleMode == BATTLE_MODE.PVP || 
            MonoSingleton<SysDataMgr>.instance.battleMode == BATTLE_MODE.DEFENSE )
			return;

		monsterInf = MonoSingleton<MasterManager>.instance.MonsterInfos;

		// These come from `Resources`, not the asset bundle. A missing resource makes the cast
		// yield null, and reading `.text` on it throws.
		_TxtAsset = (TextAsset) Resources.Load("SpineData/monbody1");
		monBodyD1 = JsonReader.Deserialize<CSMonBodyDat[]>( _TxtAsset.text);
		_TxtAsset = (TextAsset) Resources.Load("SpineData/monbody2");
		monBodyD2 = JsonReader.Deserialize<CSMonBodyDat[]>( _TxtAsset.text);
        _TxtAsset = (TextAsset)Resources.Load("SpineData/monbody3");
        monBodyD3 = JsonReader.Deserialize<CSMonBodyDat[]>(_TxtAsset.text);
        _TxtAsset = (TextAsset)Resources.Load("SpineData/monbody4");
        monBodyD4 = JsonReader.Deserialize<CSMonBodyDat[]>(_TxtAsset.text);
        _TxtAsset = (TextAsset)Resources.Load("SpineData/monbody5");
        monBodyD5 = JsonReader.Deserialize<CSMonBodyDat[]>(_TxtAsset.text);		
		
		// Turns each raw row's named fields b1..b20 into the indexed bodys array, so b1 goes to
		// bodys[0] and b20 to bodys[19]. Each new CSMonBody's bodys must already hold at least 20
		// slots, or these writes throw.
		monBody1 = new CSMonBody[monBodyD1.Length];
		for( int i = 0; i < monBodyD1.Length; i++)
		{
			monBody1[i] = new CSMonBody();
            monBody1[i].id = monBodyD1[i].id;
            monBody1[i].bodys[0] = monBodyD1[i].b1; monBody1[i].bodys[1] = monBodyD1[i].b2;
            monBody1[i].bodys[2] = monBodyD1[i].b3; monBody1[i].bodys[3] = monBodyD1[i].b4;
            monBody1[i].bodys[4] = monBodyD1[i].b5;
            monBody1[i].bodys[5] = monBodyD1[i].b6; monBody1[i].bodys[6] = monBodyD1[i].b7;
            monBody1[i].bodys[7] = monBodyD1[i].b8; monBody1[i].bodys[8] = monBodyD1[i].b9;
            monBody1[i].bodys[9] = monBodyD1[i].b10;
            monBody1[i].bodys[10] = monBodyD1[i].b11; monBody1[i].bodys[11] = monBodyD1[i].b12;
            monBody1[i].bodys[12] = monBodyD1[i].b13; monBody1[i].bodys[13] = monBodyD1[i].b14;
            monBody1[i].bodys[14] = monBodyD1[i].b15;
            monBody1[i].bodys[15] = monBodyD1[i].b16; monBody1[i].bodys[16] = monBodyD1[i].b17;
            monBody1[i].bodys[17] = monBodyD1[i].b18; monBody1[i].bodys[18] = monBodyD1[i].b19;
            monBody1[i].bodys[19] = monBodyD1[i].b20;
		}
		// Drops the raw rows once converted; from here on only monBody1 holds set 1's data.
		monBodyD1 = null;

		// Same conversion for set 2, again mapping b1..b20 into bodys[0..19] and releasing the raw
		// rows.
		monBody2 = new CSMonBody[monBodyD2.Length];
		for( int i = 0; i < monBodyD2.Length; i++)
		{
			monBody2[i] = new CSMonBody();
            monBody2[i].id = monBodyD2[i].id;
            monBody2[i].bodys[0] = monBodyD2[i].b1; monBody2[i].bodys[1] = monBodyD2[i].b2;
            monBody2[i].bodys[2] = monBodyD2[i].b3; monBody2[i].bodys[3] = monBodyD2[i].b4;
            monBody2[i].bodys[4] = monBodyD2[i].b5;
            monBody2[i].bodys[5] = monBodyD2[i].b6; monBody2[i].bodys[6] = monBodyD2[i].b7;
            monBody2[i].bodys[7] = monBodyD2[i].b8; monBody2[i].bodys[8] = monBodyD2[i].b9;
            monBody2[i].bodys[9] = monBodyD2[i].b10;
            monBody2[i].bodys[10] = monBodyD2[i].b11; monBody2[i].bodys[11] = monBodyD2[i].b12;
            monBody2[i].bodys[12] = monBodyD2[i].b13; monBody2[i].bodys[13] = monBodyD2[i].b14;
            monBody2[i].bodys[14] = monBodyD2[i].b15;
            monBody2[i].bodys[15] = monBodyD2[i].b16; monBody2[i].bodys[16] = monBodyD2[i].b17;
            monBody2[i].bodys[17] = monBodyD2[i].b18; monBody2[i].bodys[18] = monBodyD2[i].b19;
            monBody2[i].bodys[19] = monBodyD2[i].b20;
		}
		monBodyD2 = null;

        // Same conversion for set 3.
        monBody3 = new CSMonBody[monBodyD3.Length];
        for (int i = 0; i < monBodyD3.Length; i++)
        {
            monBody3[i] = new CSMonBody();
            monBody3[i].id = monBodyD3[i].id;
            monBody3[i].bodys[0] = monBodyD3[i].b1; monBody3[i].bodys[1] = monBodyD3[i].b2;
            monBody3[i].bodys[2] = monBodyD3[i].b3; monBody3[i].bodys[3] = monBodyD3[i].b4;
            monBody3[i].bodys[4] = monBodyD3[i].b5;
            monBody3[i].bodys[5] = monBodyD3[i].b6; monBody3[i].bodys[6] = monBodyD3[i].b7;
            monBody3[i].bodys[7] = monBodyD3[i].b8; monBody3[i].bodys[8] = monBodyD3[i].b9;
            monBody3[i].bodys[9] = monBodyD3[i].b10;
            monBody3[i].bodys[10] = monBodyD3[i].b11; monBody3[i].bodys[11] = monBodyD3[i].b12;
            monBody3[i].bodys[12] = monBodyD3[i].b13; monBody3[i].bodys[13] = monBodyD3[i].b14;
            monBody3[i].bodys[14] = monBodyD3[i].b15;
            monBody3[i].bodys[15] = monBodyD3[i].b16; monBody3[i].bodys[16] = monBodyD3[i].b17;
            monBody3[i].bodys[17] = monBodyD3[i].b18; monBody3[i].bodys[18] = monBodyD3[i].b19;
            monBody3[i].bodys[19] = monBodyD3[i].b20;
        }
        monBodyD3 = null;

        // Same conversion for set 4.
        monBody4 = new CSMonBody[monBodyD4.Length];
        for (int i = 0; i < monBodyD4.Length; i++)
        {
            monBody4[i] = new CSMonBody();
            monBody4[i].id = monBodyD4[i].id;
            monBody4[i].bodys[0] = monBodyD4[i].b1; monBody4[i].bodys[1] = monBodyD4[i].b2;
            monBody4[i].bodys[2] = monBodyD4[i].b3; monBody4[i].bodys[3] = monBodyD4[i].b4;
            monBody4[i].bodys[4] = monBodyD4[i].b5;
            monBody4[i].bodys[5] = monBodyD4[i].b6; monBody4[i].bodys[6] = monBodyD4[i].b7;
            monBody4[i].bodys[7] = monBodyD4[i].b8; monBody4[i].bodys[8] = monBodyD4[i].b9;
            monBody4[i].bodys[9] = monBodyD4[i].b10;
            monBody4[i].bodys[10] = monBodyD4[i].b11; monBody4[i].bodys[11] = monBodyD4[i].b12;
            monBody4[i].bodys[12] = monBodyD4[i].b13; monBody4[i].bodys[13] = monBodyD4[i].b14;
            monBody4[i].bodys[14] = monBodyD4[i].b15;
            monBody4[i].bodys[15] = monBodyD4[i].b16; monBody4[i].bodys[16] = monBodyD4[i].b17;
            monBody4[i].bodys[17] = monBodyD4[i].b18; monBody4[i].bodys[18] = monBodyD4[i].b19;
            monBody4[i].bodys[19] = monBodyD4[i].b20;
        }
        monBodyD4 = null;

        // Same conversion for set 5.
        monBody5 = new CSMonBody[monBodyD5.Length];
        for (int i = 0; i < monBodyD5.Length; i++)
        {
            monBody5[i] = new CSMonBody();
            monBody5[i].id = monBodyD5[i].id;
            monBody5[i].bodys[0] = monBodyD5[i].b1; monBody5[i].bodys[1] = monBodyD5[i].b2;
            monBody5[i].bodys[2] = monBodyD5[i].b3; monBody5[i].bodys[3] = monBodyD5[i].b4;
            monBody5[i].bodys[4] = monBodyD5[i].b5;
            monBody5[i].bodys[5] = monBodyD5[i].b6; monBody5[i].bodys[6] = monBodyD5[i].b7;
            monBody5[i].bodys[7] = monBodyD5[i].b8; monBody5[i].bodys[8] = monBodyD5[i].b9;
            monBody5[i].bodys[9] = monBodyD5[i].b10;
            monBody5[i].bodys[10] = monBodyD5[i].b11; monBody5[i].bodys[11] = monBodyD5[i].b12;
            monBody5[i].bodys[12] = monBodyD5[i].b13; monBody5[i].bodys[13] = monBodyD5[i].b14;
            monBody5[i].bodys[14] = monBodyD5[i].b15;
            monBody5[i].bodys[15] = monBodyD5[i].b16; monBody5[i].bodys[16] = monBodyD5[i].b17;
            monBody5[i].bodys[17] = monBodyD5[i].b18; monBody5[i].bodys[18] = monBodyD5[i].b19;
            monBody5[i].bodys[19] = monBodyD5[i].b20;
        }
        monBodyD5 = null;

		_TxtAsset = (TextAsset) Resources.Load("SpineData/monhair1");
		monHairD1 = JsonReader.Deserialize<CSMonHairDat[]>( _TxtAsset.text);
		_TxtAsset = (TextAsset) Resources.Load("SpineData/monhair2");
		monHairD2 = JsonReader.Deserialize<CSMonHairDat[]>( _TxtAsset.text);
        _TxtAsset = (TextAsset)Resources.Load("SpineData/monhair3");
        monHairD3 = JsonReader.Deserialize<CSMonHairDat[]>(_TxtAsset.text);
        _TxtAsset = (TextAsset)Resources.Load("SpineData/monhair4");
        monHairD4 = JsonReader.Deserialize<CSMonHairDat[]>(_TxtAsset.text);
        _TxtAsset = (TextAsset)Resources.Load("SpineData/monhair5");
        monHairD5 = JsonReader.Deserialize<CSMonHairDat[]>(_TxtAsset.text);

		// Hair rows carry six fields, b1..b6, mapped into colors[0..5]. The colors array of each
		// new CSMonHair needs at least 6 slots.
		monHair1 = new CSMonHair[monHairD1.Length];
		for( int i = 0; i < monHairD1.Length; i++)
		{
			monHair1[i] = new CSMonHair();
            monHair1[i].id = monHairD1[i].id;
            monHair1[i].colors[0] = monHairD1[i].b1; monHair1[i].colors[1] = monHairD1[i].b2;
            monHair1[i].colors[2] = monHairD1[i].b3; monHair1[i].colors[3] = monHairD1[i].b4;
            monHair1[i].colors[4] = monHairD1[i].b5; monHair1[i].colors[5] = monHairD1[i].b6;
		}
		monHairD1 = null;

		// Same hair conversion for set 2; each raw array is nulled once its converted copy exists.
		monHair2 = new CSMonHair[monHairD2.Length];
		for( int i = 0; i < monHairD2.Length; i++)
		{
			monHair2[i] = new CSMonHair();
            monHair2[i].id = monHairD2[i].id;
            monHair2[i].colors[0] = monHairD2[i].b1; monHair2[i].colors[1] = monHairD2[i].b2;
            monHair2[i].colors[2] = monHairD2[i].b3; monHair2[i].colors[3] = monHairD2[i].b4;
            monHair2[i].colors[4] = monHairD2[i].b5; monHair2[i].colors[5] = monHairD2[i].b6;
		}
		monHairD2 = null;

        // Same hair conversion for set 3.
        monHair3 = new CSMonHair[monHairD3.Length];
        for (int i = 0; i < monHairD3.Length; i++)
        {
            monHair3[i] = new CSMonHair();
            monHair3[i].id = monHairD3[i].id;
            monHair3[i].colors[0] = monHairD3[i].b1; monHair3[i].colors[1] = monHairD3[i].b2;
            monHair3[i].colors[2] = monHairD3[i].b3; monHair3[i].colors[3] = monHairD3[i].b4;
            monHair3[i].colors[4] = monHairD3[i].b5; monHair3[i].colors[5] = monHairD3[i].b6;
        }
        monHairD3 = null;

        // Same hair conversion for set 4.
        monHair4 = new CSMonHair[monHairD4.Length];
        for (int i = 0; i < monHairD4.Length; i++)
        {
            monHair4[i] = new CSMonHair();
            monHair4[i].id = monHairD4[i].id;
            monHair4[i].colors[0] = monHairD4[i].b1; monHair4[i].colors[1] = monHairD4[i].b2;
            monHair4[i].colors[2] = monHairD4[i].b3; monHair4[i].colors[3] = monHairD4[i].b4;
            monHair4[i].colors[4] = monHairD4[i].b5; monHair4[i].colors[5] = monHairD4[i].b6;
        }
        monHairD4 = null;

        // Same hair conversion for set 5.
        monHair5 = new CSMonHair[monHairD5.Length];
        for (int i = 0; i < monHairD5.Length; i++)
        {
            monHair5[i] = new CSMonHair();
            monHair5[i].id = monHairD5[i].id;
            monHair5[i].colors[0] = monHairD5[i].b1; monHair5[i].colors[1] = monHairD5[i].b2;
            monHair5[i].colors[2] = monHairD5[i].b3; monHair5[i].colors[3] = monHairD5[i].b4;
            monHair5[i].colors[4] = monHairD5[i].b5; monHair5[i].colors[5] = monHairD5[i].b6;
        }
        monHairD5 = null;


		// COTROL and INVADE share the control wave set and TARINNING gets the training set. Every
		// mode left after the PVP/DEFENSE return, NORMAL included, uses the chapter's wave list,
		// chosen by scenario level just as the stage list was.
		if( MonoSingleton<SysDataMgr>.instance.battleMode == BATTLE_MODE.COTROL ||
            MonoSingleton<SysDataMgr>.instance.battleMode == BATTLE_MODE.INVADE )
			monsterWaveSet = MonoSingleton<MasterManager>.instance.MonsterControlWaveSet;
		else if( MonoSingleton<SysDataMgr>.instance.battleMode == BATTLE_MODE.TARINNING)
			monsterWaveSet = MonoSingleton<MasterManager>.instance.MonsterTrainingWaveSet;
		else
        {
            if (MonoSingleton<NetServiceMgr>.instance.CurScenarioLevel == NetServiceMgr.ScenarioLevel.Normal)
            {
                monsterWaveSet = MonoSingleton<MasterManager>.instance.GetMonsterSetDataList(currChapterNum);
            }
            else
            {
                monsterWaveSet = MonoSingleton<MasterManager>.instance.GetMonsterSetHardDataList(currChapterNum);
            }
        }
		
		// Invade battles pick one row from InvadeWave.txt. guildwarMobSet is treated as 1-based: a
		// value of 3 reads invadeSetData[2]. A value of 0, or one above the row count, throws an
		// index error.
		if( MonoSingleton<SysDataMgr>.instance.battleMode == BATTLE_MODE.INVADE)	// 초토벌전 부분
		{
			_TxtAsset = _rm.LoadFromBundle<TextAsset>("Masters.assetBundle","InvadeWave.txt");
			invadeSetData = JsonReader.Deserialize<CSInvadeSet[]>( _TxtAsset.text);
			invadeSet = new CSInvadeSet();
			invadeSet = invadeSetData[ MonoSingleton<NetServiceMgr>.instance.guildwarMobSet - 1];	// 몬스터셋 정보 상시 보관
			invadeSetData = null;
			
			// Flattens the row's mob1..mob20 and moblv1..moblv20 into two parallel 20-slot arrays.
			// Index i holds the mob and level of entry i+1; for example, mob7 and moblv7 land at
			// index 6.
			invadeWaveMobSet = new int[20];
			invadeWaveLvSet = new int[20];
            invadeWaveMobSet[0] = invadeSet.mob1;		invadeWaveLvSet[0] = invadeSet.moblv1;
            invadeWaveMobSet[1] = invadeSet.mob2;		invadeWaveLvSet[1] = invadeSet.moblv2;
            invadeWaveMobSet[2] = invadeSet.mob3;		invadeWaveLvSet[2] = invadeSet.moblv3;
            invadeWaveMobSet[3] = invadeSet.mob4;		invadeWaveLvSet[3] = invadeSet.moblv4;
            invadeWaveMobSet[4] = invadeSet.mob5;		invadeWaveLvSet[4] = invadeSet.moblv5;
            invadeWaveMobSet[5] = invadeSet.mob6;		invadeWaveLvSet[5] = invadeSet.moblv6;
            invadeWaveMobSet[6] = invadeSet.mob7;		invadeWaveLvSet[6] = invadeSet.moblv7;
            invadeWaveMobSet[7] = invadeSet.mob8;		invadeWaveLvSet[7] = invadeSet.moblv8;
            invadeWaveMobSet[8] = invadeSet.mob9;		invadeWaveLvSet[8] = invadeSet.moblv9;
            invadeWaveMobSet[9] = invadeSet.mob10;		invadeWaveLvSet[9] = invadeSet.moblv10;
            invadeWaveMobSet[10] = invadeSet.mob11;		invadeWaveLvSet[10] = invadeSet.moblv11;
            invadeWaveMobSet[11] = invadeSet.mob12;		invadeWaveLvSet[11] = invadeSet.moblv12;
            invadeWaveMobSet[12] = invadeSet.mob13;		invadeWaveLvSet[12] = invadeSet.moblv13;
            invadeWaveMobSet[13] = invadeSet.mob14;		invadeWaveLvSet[13] = invadeSet.moblv14;
            invadeWaveMobSet[14] = invadeSet.mob15;		invadeWaveLvSet[14] = invadeSet.moblv15;
            invadeWaveMobSet[15] = invadeSet.mob16;		invadeWaveLvSet[15] = invadeSet.moblv16;
            invadeWaveMobSet[16] = invadeSet.mob17;		invadeWaveLvSet[16] = invadeSet.moblv17;
            invadeWaveMobSet[17] = invadeSet.mob18;		invadeWaveLvSet[17] = invadeSet.moblv18;
            invadeWaveMobSet[18] = invadeSet.mob19;		invadeWaveLvSet[18] = invadeSet.moblv19;
            invadeWaveMobSet[19] = invadeSet.mob20;		invadeWaveLvSet[19] = invadeSet.moblv20;
			// After the copy, only invadeWaveMobSet and invadeWaveLvSet keep the selected row's
			// data.
			invadeSet = null;
		}

		// Boss skill data is loaded for every mode that got past the PVP/DEFENSE return, not just
		// boss stages.
		_TxtAsset = _rm.LoadFromBundle<TextAsset>("Masters.assetBundle","BossSkill.txt");
		bossSkillAI = JsonReader.Deserialize<CSBossSkill[]>( _TxtAsset.text);
		
        // Left-pads each of trigger1..trigger5 with '0' to 10 characters. For example, "101"
        // (length 3) gets 7 zeros and becomes "0000000101". Strings of 10 or more characters are
        // left as they are, not cut. The padding string starts null, and C# concatenation treats
        // null as empty, so the first += yields "0". A null trigger would throw on `.Length`.
        for (int i = 0; i < bossSkillAI.Length; i++)
        {
			if( bossSkillAI[i].trigger1.Length < 10)
			{
				string trigger1zero = null;
				for( int t = 0; t < 10 - bossSkillAI[i].trigger1.Length; t++)
					trigger1zero += "0";
				bossSkillAI[i].trigger1 = trigger1zero + bossSkillAI[i].trigger1;
			}
			if( bossSkillAI[i].trigger2.Length < 10)
			{
				string trigger2zero = null;
				for( int t = 0; t < 10 - bossSkillAI[i].trigger2.Length; t++)
					trigger2zero += "0";
				bossSkillAI[i].trigger2 = trigger2zero + bossSkillAI[i].trigger2;
			}
            if (bossSkillAI[i].trigger3.Length < 10)
            {
                string trigger3zero = null;
                for (int t = 0; t < 10 - bossSkillAI[i].trigger3.Length; t++)
                    trigger3zero += "0";
                bossSkillAI[i].trigger3 = trigger3zero + bossSkillAI[i].trigger3;
            }
            if (bossSkillAI[i].trigger4.Length < 10)
            {
                string trigger4zero = null;
                for (int t = 0; t < 10 - bossSkillAI[i].trigger4.Length; t++)
                    trigger4zero += "0";
                bossSkillAI[i].trigger4 = trigger4zero + bossSkillAI[i].trigger4;
            }
            if (bossSkillAI[i].trigger5.Length < 10)
            {
                string trigger5zero = null;
                for (int t = 0; t < 10 - bossSkillAI[i].trigger5.Length; t++)
                    trigger5zero += "0";
                bossSkillAI[i].trigger5 = trigger5zero + bossSkillAI[i].trigger5;
            }
		}
		
		// Gem sets are read through a separate local but from the same bundle; this is the last
		// table loaded.
		TextAsset tmpText = _rm.LoadFromBundle<TextAsset>("Masters.assetBundle","GemSet.txt");
		gageGemSet = JsonReader.Deserialize<CSGageGemSet[]>( tmpText.text);

	}
	
	/// <summary>
	/// Allocates every per-slot array once. Slot counts come from MEMBER_COUNT, with SUPPORT_COUNT
	/// extra for characters. Object and animation entries start null, and numeric entries start at
	/// zero or false until filled.
	/// </summary>
	void Awake () {
		// Twenty particle-system slots, all null until assigned elsewhere.
		exploEffSys = new ParticleSystem[20];

		v3OriginCharac = new Vector3[ MEMBER_COUNT];
		v3OriginMonster = new Vector3[ MEMBER_COUNT];

		chBattlePlayQueue = new int[ MEMBER_COUNT];
		monBattlePlayQueue = new int[ MEMBER_COUNT];
		tmpPlayQueue = new int[ MEMBER_COUNT];

		nextPlayQueue = new bool[ MEMBER_COUNT];
		skillActQueue = new bool[ MEMBER_COUNT];
		skillPlayAni = new bool[ MEMBER_COUNT];
		skillMonsQueue = new bool[ MEMBER_COUNT];
		// The monster HP amounts, like monsterStatus below, have one slot more than MEMBER_COUNT.
		monsterHpMount = new float[ MEMBER_COUNT+1];
		tweenCharacPos = new TweenPosition[ MEMBER_COUNT];
		tweenMonsterPos = new TweenPosition[ MEMBER_COUNT];
		characAnim = new SkeletonAnimation[ MEMBER_COUNT + SUPPORT_COUNT];
		// Monster animations get three slots per member, three times the character member count.
		monsterAnim = new SkeletonAnimation[ MEMBER_COUNT * 3];

		// Character status covers members plus support slots. Each entry gets 2 debuff-effect
		// slots, 3 weapon objects, and 3-slot opt trigger, buff, value and target arrays.
		characStatus = new STCharacStatus[ MEMBER_COUNT + SUPPORT_COUNT];
		for( int i = 0; i < characStatus.Length; i++)
		{
			characStatus[i].deBuffEff = new GameObject[2];
			characStatus[i].weaponObj = new GameObject[3];
			characStatus[i].optTri = new int[3];
			characStatus[i].optBuff = new int[3];
			characStatus[i].optValue = new int[3];
			characStatus[i].optTarget = new int[3];
		}

		// Monster status has MEMBER_COUNT + 1 entries, each with the same sub-array sizes as the
		// character status entries.
		monsterStatus = new STMonsterStatus[ MEMBER_COUNT + 1];
		for( int i = 0; i < monsterStatus.Length; i++)
		{
			monsterStatus[i].deBuffEff = new GameObject[2];
			monsterStatus[i].weaponObj = new GameObject[3];
			monsterStatus[i].optTri = new int[3];
			monsterStatus[i].optBuff = new int[3];
			monsterStatus[i].optValue = new int[3];
			monsterStatus[i].optTarget = new int[3];
		}

		gemHeadNum = new int[ MEMBER_COUNT];
		gemNumData = new int[ MEMBER_COUNT];
		gemProcTime = new float[ MEMBER_COUNT];		// 젬 붙잡을때 시간을 재주는 변수 1초 이상일때 스킬 모드로 전환 

		currGemObj = new GameObject[ MEMBER_COUNT];

		// Both target counters start at 0; each target-number array can hold up to MEMBER_COUNT
		// entries.
		mySkillTargetCnt = 0;
		mySkillTargetNum = new int[MEMBER_COUNT];
		monsSkillTargetCnt = 0;
		monsSkillTargetNum = new int[MEMBER_COUNT];
		
		// Per-slot damage totals for normal attacks and skills, starting at zero.
		normalAtkTotalDmg = new int[MEMBER_COUNT];
		skillAtkTotalDmg = new int[MEMBER_COUNT];
	}
	
	/// <summary>
	/// Resets flags, gauges and queues for a new battle. It writes into the queue arrays from Awake
	/// and into hpGageSpr, spGageSpr and supportGage, which are not allocated in this code, so all
	/// of them must be filled before this runs.
	/// </summary>
	void InitBattleValue()
	{
		shakeCritical = false;
		isRunning = true;
		myTurnAttackAnimPlaying = false;
		myTurnSkillAnimPlaying = false;
		monsTurnAttackAnimPlaying = false;
		monsTurnSkillAnimPlaying = false;
		
		// Each call builds fresh arrays of 25 and 2 coroutine slots, with every entry null. The
		// arrays from the previous battle are replaced, not reused.
		myCoroutine = new SafeCoroutine[ 25];
		coolCoroutine = new SafeCoroutine[ 2];
		gemTouchAtkAndBuff = false;

		changeCharacPosEnable = false;
		supportCharacPosEnable = false;
		gameProgMessage = 0;

		bossBattle = false;
		// The wave total restarts at zero, with both the boss and last-wave flags cleared.
		totalWaveCount = 0;
		lastBattleWave = false;
		
		changeCharacPos = false;
		changeMonsterPos = false;
		
		// Every member slot starts with its HP gauge full and its SP gauge empty. Both play queues
		// are reset to identity order: with MEMBER_COUNT 3 they read 0, 1, 2. tmpPlayQueue is
		// reset to -1 and all skill and next-turn flags to false.
		for( int i = 0; i < MEMBER_COUNT; i++)
		{
			hpGageSpr[i].fillAmount = 1f;
			spGageSpr[i].fillAmount = 0f;
			chBattlePlayQueue[i] = i;
			monBattlePlayQueue[i] = i;

			tmpPlayQueue[i] = -1;
			nextPlayQueue[i] = false;
			skillActQueue[i] = false;
			skillMonsQueue[i] = false;
			skillPlayAni[i] = false;
		}
		
		// Marks the queues as freshly initialised and fills both support gauges. The gauges are
		// indexed 0 and 1 only, so supportGage must hold at least two entries.
		initQueue = true;
		supportGage[0].fillAmount = supportGage[1].fillAmount = 1f;
	}

}
