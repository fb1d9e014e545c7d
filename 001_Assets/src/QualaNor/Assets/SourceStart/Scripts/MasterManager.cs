/*
 * Reads master data tables from JSON text files in the Masters asset bundle and keeps each one in
 * memory after first use. Each single-table property checks its field for null, loads it through
 * getMaster and returns the cached array until ClearAllCache resets it. Chapter and monster-set
 * tables are loaded as a whole batch on the first lookup into lists that are indexed by chapter
 * number minus one. Hard-mode chapters are numbered above ChapterHardNum, and their batch is
 * bounded by OpenChapter from the hard scenario data. PreLoadDatas fills the batches ahead of
 * time.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

using QualaNor;
using QualaNor.TemplatePattern;
using JsonFx.Json;

//========================================================
//
// マスターデータを管理するクラス
//
// 20150212:初版
//
//========================================================
public class MasterManager : MonoSingleton<MasterManager>
{
	/// <summary>
	/// getMaster loads every master text file by name from this bundle.
	/// </summary>
	public const string MasterBundleName = "Masters.assetBundle";
	public const string NetTableBundleName = "NetTables.assetBundle";

	/// <summary>
	/// Number of normal chapters loaded per batch, from Chapter1.txt to Chapter10.txt and
	/// MonsterSet1.txt to MonsterSet10.txt, so valid normal chapter indices are 1 to 10.
	/// </summary>
	private const int MaxChapterNum = 10;
	private const int MaxMonsterWaveNum = 10;

	/// <summary>
	/// Offset for hard-mode chapter numbers: hard chapter 91 maps to list slot 0 and to the files
	/// Chapter91.txt and MonsterSet91.txt.
	/// </summary>
	public const int ChapterHardNum = 90;

	private CSCardProfile[] cardProfiles = null;


	private CSCharacAniData[] cardAnimationDatas = null;
	private CSCharacterInf[] monsterInfos = null;

	private CSMonsterSet[] monsterTrainingWaveSet = null;
	private CSMonsterSet[] monsterControlWaveSet = null;
	
	/// <summary>
	/// Slot i holds MonsterSet(i+1).txt; the list is filled all at once, not per chapter.
	/// </summary>
	private List<CSMonsterSet[]> monsterSetDataList = new List<CSMonsterSet[]>();
	/// <summary>
	/// Slot i holds MonsterSet(ChapterHardNum+i+1).txt, up to the OpenChapter value read at load
	/// time.
	/// </summary>
	private List<CSMonsterSet[]> monsterSetHardDataList = new List<CSMonsterSet[]>();

	private List<CSBattleStage[]> chapterDataList = new List<CSBattleStage[]>();
	private List<CSBattleStage[]> chapterHardDataList = new List<CSBattleStage[]>();

	/// <summary>
	/// The whole file is kept, but only element 0 is ever read by GetScenarioDataHard.
	/// </summary>
	private ScenarioData[] scenarioDataHardList = null;

	private CSBattleStage[] trainingStageData = null;
	private TrainingSchedule[] trainingScheduleData = null;


	private CSBattleStage[] controlStageData = null;

	private CSSkillData[] activeBackSkill = null;
	private CSSkillData[] activeFrontSkill = null;
	private CSSkillData[] passiveBackSkill = null;
	private CSSkillData[] passiveFrontSkill = null;

	public readonly string[] GameTips = new string[]
	{
		"下部アイコン2回タップでメニュー初期画面に戻れます",
		"戦闘でミッションを達成するとレア獲得確率が上がります",
		"高レベル戦姫で捜索するとレア獲得確率が上がります",
		"模擬演習で一日3回勝利すると報酬がもらえます",
		"模擬演習のスコアに応じて、報酬等級が上昇します",
		"共同作戦ボスレベルにより、報酬等級が上昇します",
		"共同作戦ボスを倒すのに、時間に制限があります",
		"各作戦のプレイの際に、行動力を消費します",
		"戦闘団拠点で、戦闘団のレベルを上げることができます",
		"戦闘団レベルを上げて、有利に進めましょう！",
		"キャラオプションにより同じ戦姫でも性能が異なります",
		"捜索では、報酬及び訓練ポイントが獲得できます",
		"制圧で各ステージごとに戦姫及び報酬が獲得できます",
		"訓練は、一日3回解放されます",
		"訓練は、難易度によって入手可能な進化素材のレア度が異なります",
		"制圧で各ステージボスを倒すと新しい戦姫を獲得できます",
		"制圧の挑戦可能回数は毎日0時にリセットされます",
		"模擬演習のランキングは、スコアによって決まります。",
		"報酬は、受け取り期限内にお受け取りください",
		"レベル５になると、副官の新しい服装が解放されます",
		"レベル５達成する度に、捜索地点が解放されます",
		"模擬演習の一日の報酬は、毎日4時にリセットされます",
		"戦姫の兵科による有利不利の相性関係が存在します",
		"戦闘で獲得できる物資情報には確率が低い物資も表示されます",
		"戦姫は訓練ポイントで成長可能です",
		"同じイラストの戦姫が2名いれば、進化させられます",
		"戦姫レアリティ４達成時、新しいイラストが解放されます",
		"戦姫レアリティ７達成時、新しいイラストが解放されます",
		"戦姫を退役させると、訓練ポイントがもらえます",
		"戦姫を退役させると、戦姫と装備している武装も消えます",
		"後衛戦姫は、攻撃力が７０％に調整されます",
		"サポート戦姫は、一番体力の低い戦姫と交代されます",
		"ボスは特定の兵科及び戦姫に大ダメージを与えます",
		"ボスは兵士を召喚することがあります",
		"戦姫は武装を着用すると、性能が上がります",
		"装着できる武装は戦場の時代や戦姫兵科により異なります",
		"戦姫の★の数が増えると最大レベルの上限が上昇します",
		"増加アイテムで、戦姫及び武装所持数を増やせます",
		"戦闘団に入ると、戦闘団拠点で戦闘団チケットを獲得できます",
		"戦闘団に入ると、戦闘団拠点で特別報酬が獲得できます",
		"戦闘団に入ると、戦闘団拠点でゴールドが獲得できます",
		"スキル攻撃は、特定条件により攻撃力が増幅します",
		"武装によっては、一部能力値が下がることがあります",
		"装着している武装を変更すると変更前の武装は消えます",
		"再制圧は通常モードでクリアしたCPが開放されます",
	};

	// スキル説明文用
	private CSSkillDesc[] skillDescription = null;
	// アクティブスキルアイコンのスプライト
	private CSSkillIcon[] skillIcon = null;

	//========================================
	// プロパティ
	//========================================
	public CSCardProfile[] CardProfiles
	{
		get
		{
			// A null field means the table has not been loaded yet or was reset by ClearAllCache;
			// every property below follows this same pattern.
			if( cardProfiles == null )
			{
				cardProfiles = getMaster<CSCardProfile[]>("CardProfile.txt");
			}

			return cardProfiles;
		}
	}

	public CSCharacAniData[] CardAnimationDatas
	{
		get
		{
			if (cardAnimationDatas == null)
			{
				cardAnimationDatas = getMaster<CSCharacAniData[]>("AnimationDat.txt");
			}

			return cardAnimationDatas;
		}
	}

	public CSCharacterInf[] MonsterInfos
	{
		get
		{
			if (monsterInfos == null)
			{
				monsterInfos = getMaster<CSCharacterInf[]>("MonsInfo.txt");
			}

			return monsterInfos;
		}
	}

	public CSMonsterSet[] MonsterTrainingWaveSet
	{
		get
		{
			if( monsterTrainingWaveSet == null )
			{
				monsterTrainingWaveSet = getMaster<CSMonsterSet[]>("MonsterSetTr.txt");
			}

			return monsterTrainingWaveSet;
		}
	}

	public CSMonsterSet[] MonsterControlWaveSet
	{
		get
		{
			if( monsterControlWaveSet == null )
			{
				monsterControlWaveSet = getMaster<CSMonsterSet[]>("MonsterSetCtr.txt");
			}

			return monsterControlWaveSet;
		}
	}


	/// <summary>
	/// chapterIndex is 1-based: 0 or below returns null, and a value above MaxChapterNum makes the
	/// list indexer throw ArgumentOutOfRangeException.
	/// </summary>
	public CSMonsterSet[] GetMonsterSetDataList( int chapterIndex )
	{
		if( chapterIndex <= 0 )
		{
			return null;
		}

		// The list is only loaded while it is empty, so the first call loads all MaxChapterNum
		// files and later calls only index into it.
		if( monsterSetDataList.Count <= 0 )
		{
			for( int index = 0; index < MaxChapterNum; index++ )
			{
				CSMonsterSet[] monsterSetData = getMaster<CSMonsterSet[]>("MonsterSet" + (index + 1) + ".txt");
				monsterSetDataList.Add (monsterSetData);
			}
		}

		// For example, chapterIndex 3 reads slot 2, which holds MonsterSet3.txt.
		return monsterSetDataList[ chapterIndex - 1 ];
	}

	public CSMonsterSet[] GetMonsterSetHardDataList( int chapterIndex )
	{
		// For example, chapterIndex 92 gives offset 2; any chapterIndex of 90 or below gives null.
		int offsetChapterIndex = chapterIndex - ChapterHardNum;
		if( offsetChapterIndex <= 0 )
		{
			return null;
		}

		// Reading OpenChapter also loads the hard scenario table if it is not cached yet.
		int openChapterIndex = GetScenarioDataHard.OpenChapter;
		if( chapterIndex > openChapterIndex)
		{
			// Chapters past the open one are clamped to it: with OpenChapter 93, chapterIndex 95
			// becomes offset 3.
			offsetChapterIndex = openChapterIndex - ChapterHardNum;
		}

		if( monsterSetHardDataList.Count <= 0 )
		{
			// With OpenChapter 93, the loop runs for index 90 to 92 and loads MonsterSet91.txt to
			// MonsterSet93.txt into slots 0 to 2.
			for( int index = ChapterHardNum; index < openChapterIndex; index++ )
			{
				CSMonsterSet[] monsterSetData = getMaster<CSMonsterSet[]>("MonsterSet" + (index + 1) + ".txt");
				monsterSetHardDataList.Add (monsterSetData);
			}
		}
		
		// With OpenChapter 93, chapterIndex 92 reads slot 1, which holds MonsterSet92.txt.
		return monsterSetHardDataList[ offsetChapterIndex - 1 ];
	}

	/// <summary>
	/// Works like GetMonsterSetDataList, with the same 1-based range, but over Chapter(n).txt stage
	/// files.
	/// </summary>
	public CSBattleStage[] GetChapterDataList( int chapterIndex )
	{
		if( chapterIndex <= 0 )
		{
			return null;
		}

		if( chapterDataList.Count <= 0 )
		{
			for( int index = 0; index < MaxChapterNum; index++ )
			{
				CSBattleStage[] ary = getMaster<CSBattleStage[]>("Chapter" + (index + 1) + ".txt");
				chapterDataList.Add( ary );
			}
		}

		return chapterDataList[ chapterIndex - 1 ];
	}

	/// <summary>
	/// Same offset, clamping and batch loading as GetMonsterSetHardDataList, but over
	/// Chapter(n).txt for n from 91 up to OpenChapter.
	/// </summary>
	public CSBattleStage[] GetChapterHardDataList( int chapterIndex )
	{
		int offsetChapterIndex = chapterIndex - ChapterHardNum;
		if( offsetChapterIndex <= 0 )
		{
			return null;
		}
		int openChapterIndex = GetScenarioDataHard.OpenChapter;
		if( chapterIndex > openChapterIndex)
		{
			offsetChapterIndex = openChapterIndex - ChapterHardNum;
		}

		if( chapterHardDataList.Count <= 0 )
		{
			for( int index = ChapterHardNum; index < openChapterIndex; index++ )
			{
				CSBattleStage[] ary = getMaster<CSBattleStage[]>("Chapter" + (index + 1) + ".txt");
				chapterHardDataList.Add( ary );
			}
		}
		
		return chapterHardDataList[ offsetChapterIndex - 1 ];
	}

	public ScenarioData GetScenarioDataHard
	{
		get
		{
			if( scenarioDataHardList == null )
			{
				scenarioDataHardList = getMaster<ScenarioData[]>("ScenarioDataHard.txt");
			}
			// The first entry holds the hard-mode settings; an empty array would make this index
			// throw.
			var scenarioData = scenarioDataHardList[0];
			return scenarioData;
		}
	}

	public CSBattleStage[] TrainingStageData
	{
		get
		{
			if (trainingStageData == null)
			{
				trainingStageData = getMaster<CSBattleStage[]>("Trainnig.txt");
			}

			return trainingStageData;
		}
	}

	public TrainingSchedule[] TrainingScheduleData
	{
		get
		{
			if (trainingScheduleData == null)
			{
				trainingScheduleData = getMaster<TrainingSchedule[]>("TrainingSchedule.txt");
			}

			return trainingScheduleData;
		}
	}

	public CSBattleStage[] ControlStageData
	{
		get
		{
			if( controlStageData == null )
			{
				controlStageData = getMaster<CSBattleStage[]>("ControlMode.txt");
			}

			return controlStageData;
		}
	}
	/// <summary>
	/// Back active skills come from ASkill2.txt and front ones from ASkill1.txt, while the passive
	/// pair below is numbered the other way round.
	/// </summary>
	public CSSkillData[] ActiveBackSkill
	{
		get
		{
			if (activeBackSkill == null)
			{
				activeBackSkill = getMaster<CSSkillData[]>("ASkill2.txt");
			}

			return activeBackSkill;
		}
	}

	public CSSkillData[] ActiveFrontSkill
	{
		get
		{
			if( activeFrontSkill == null )
			{
				activeFrontSkill = getMaster<CSSkillData[]>("ASkill1.txt");
			}

			return activeFrontSkill;
		}
	}

	public CSSkillData[] PassiveBackSkill
	{
		get
		{
			if( passiveBackSkill == null )
			{
				passiveBackSkill = getMaster<CSSkillData[]>("PSkill1.txt");
			}

			return passiveBackSkill;
		}
	}

	public CSSkillData[] PassiveFrontSkill
	{
		get
		{
			if( passiveFrontSkill == null )
			{
				passiveFrontSkill = getMaster<CSSkillData[]>("PSkill2.txt");
			}

			return passiveFrontSkill;
		}
	}

	//!! スキルの説明文を格納.
	public CSSkillDesc[] SkillDescription
	{
		get
		{
			if (skillDescription == null)
			{
				skillDescription = getMaster<CSSkillDesc[]>("SkillDesc.txt");
			}

			return skillDescription;
		}
	}

	public CSSkillIcon[] SkillIcon
	{
		get
		{
			if (skillIcon == null)
			{
				skillIcon = getMaster<CSSkillIcon[]>("SkillIcon.txt");
			}

			return skillIcon;
		}
	}
	//========================================
	// メソッド
	//========================================
	private T getMaster<T>( string data ) where T : class
	{
		// The master file is fetched as a TextAsset from the Masters bundle, using the file name
		// given by each caller.
		TextAsset text = ResourceManager.Get.LoadFromBundle<TextAsset>( MasterBundleName, data , false );
		// JsonFx parses the whole text into T; every caller in this class passes an array type.
		T cache = JsonReader.Deserialize<T>( text.text );
		return cache;
	}

	/// <summary>
	/// Each call below is made only for its caching side effect, and the return values are
	/// discarded. The indices 1 and ChapterHardNum+1 are the lowest that pass the null guards, so
	/// each batch loader actually runs.
	/// </summary>
	public void PreLoadDatas()
	{
		CSCardProfile[] monpro = this.CardProfiles;
		GetMonsterSetDataList(1);
		GetChapterDataList(1);

		GetMonsterSetHardDataList(ChapterHardNum + 1);
		GetChapterHardDataList(ChapterHardNum + 1);
	}

	/// <summary>
	/// After this, the next access to any property or lookup reloads that table from the bundle;
	/// GameTips is not touched.
	/// </summary>
	public void ClearAllCache()
	{
		cardProfiles = null;
		
		cardAnimationDatas = null;
		monsterInfos = null;

		monsterTrainingWaveSet = null;
		monsterControlWaveSet = null;

		// The batch lists are emptied rather than set to null because the lookups test their Count
		// and Add to them. Clearing them together with scenarioDataHardList means the hard batches
		// are rebuilt with a freshly read OpenChapter.
		monsterSetDataList.Clear();
		monsterSetHardDataList.Clear();
		chapterDataList.Clear();
		chapterHardDataList.Clear();
		scenarioDataHardList = null;

		trainingStageData = null;
		trainingScheduleData = null;

		controlStageData = null;

		activeBackSkill = null;
		activeFrontSkill = null;
		passiveBackSkill = null;
		passiveFrontSkill = null;

		skillDescription = null;
		skillIcon = null;
	}
}
