/*
 * Derives scenario stage and chapter numbers for normal and hard difficulty from NetServiceMgr
 * user data and MasterManager chapter tables. Hard chapters use two numberings, a small chapter
 * number and that number plus 90. GetOpenChapterID and GetAdjustSelectChapterID convert between
 * them, e.g. hard chapter 3 is 93. GetOpenHardChapter decides which hard chapter is open by
 * parsing the hard stage id digit by digit.
 */
using UnityEngine;
using System;

public class ScenarioData
{
	public int OpenChapter;	// 진행가능한 챕터인덱스
}

public class ScenarioManager : MonoBehaviour
{
	public const int HardBaseNum = 9000000;
	public const int NormalBaseNum = 1000000;
	public const int DefaultHardChapterID = 1011005;

	public string GetOpenStage()
    {
        if (MonoSingleton<NetServiceMgr>.instance.CurScenarioLevel == NetServiceMgr.ScenarioLevel.Normal)
		{
            return MonoSingleton<NetServiceMgr>.instance.userData.openStg.ToString();
		}
		else if(MonoSingleton<NetServiceMgr>.instance.CurScenarioLevel == NetServiceMgr.ScenarioLevel.Hard)
        {
            return MonoSingleton<NetServiceMgr>.instance.userData.openHardStg.ToString();
		}
        // Returns null when the current level is neither Normal nor Hard.
        return null;
    }

	/// <summary>
	/// 일반의경우는 챕터인덱스는 그대로 존재
	/// 하드의 경우는 -90한 결과가 리스트에 존재
	/// </summary>
	public int GetAdjustSelectChapterID()
	{
		int stage = MonoSingleton<NetServiceMgr>.instance.stageSelect.chapter;
        if (MonoSingleton<NetServiceMgr>.instance.CurScenarioLevel == NetServiceMgr.ScenarioLevel.Hard)
        {
			stage = MonoSingleton<NetServiceMgr>.instance.stageSelect.chapter - 90;
        }
		return stage;
	}


	public int GetOpenChapterID()
	{
		int stage = MonoSingleton<SysDataMgr>.instance.openSceneChapter;
        if (MonoSingleton<NetServiceMgr>.instance.CurScenarioLevel == NetServiceMgr.ScenarioLevel.Hard)
        {
			stage = GetOpenHardChapter() + 90;
        }
		return stage;
	}

    public int GetOpenHardChapter()
    {
        if (MonoSingleton<NetServiceMgr>.instance.CurScenarioLevel == NetServiceMgr.ScenarioLevel.Hard)
        {
			int openStg = Convert.ToInt32( MonoSingleton<NetServiceMgr>.instance.userData.openStg.ToString() );
			int openHardStg = Convert.ToInt32( MonoSingleton<NetServiceMgr>.instance.userData.openHardStg.ToString() );

            // openHardStg must have at least seven digits, or the Substring calls below throw.
            string temp = MonoSingleton<NetServiceMgr>.instance.userData.openHardStg.ToString();

			// Digit layout: one leading digit, two chapter digits, two stage-group digits and two
			// stage digits; e.g. 9021005 gives 9, 2, 10 and 5.
			int openHardStgChapter = Convert.ToInt32(temp.Substring(0, 1));
			int openHardStgChapter2 = Convert.ToInt32(temp.Substring(1, 2));
			int openHardStgStageGroup = Convert.ToInt32(temp.Substring(3, 2));
			int openHardStgStage = Convert.ToInt32(temp.Substring(5, 2));

            // Reaching group 10, stage 5 moves on to the next chapter unless the leading digit is
            // 1; in the 9021005 example, chapter 2 becomes 3.
            if (openHardStgChapter != 1 && openHardStgStageGroup == 10 && openHardStgStage == 5)
            {
                openHardStgChapter2 += 1;
            }
            
			CSBattleStage[] hardBattlestage = MonoSingleton<MasterManager>.instance.GetChapterHardDataList(openHardStgChapter2 + 90);

            bool canPlay = false;

            // The chapter counts as playable if any of its stages meets both requirements:
            // reqStage2 against normal progress and reqStage against hard progress.
            for (int i = 0; i < hardBattlestage.Length; i++)
            {
                if (openStg >= hardBattlestage[i].reqStage2 && openHardStg >= hardBattlestage[i].reqStage)
                {
                    canPlay = true;
                    break;
                }
            }

            if (canPlay)
            {
                int openHardOpenChapter = MonoSingleton<MasterManager>.instance.GetScenarioDataHard.OpenChapter;
                int playerOpenHardStgChapter = openHardStgChapter2 + 90;

                // If the chapter lies past the hard scenario's OpenChapter, which is stored in the
                // +90 numbering, the chapter before it is returned.
                if (playerOpenHardStgChapter > openHardOpenChapter)
                {
                    return (openHardStgChapter2 - 1);
                }
                else
                {
                    return openHardStgChapter2;
                }
            }
            else
            {
                // When nothing in the chapter is playable yet, the previous chapter is returned;
                // chapter 1 falls through to 0, as does any non-Hard level.
                if (openHardStgChapter2 > 1)
                {
                    return openHardStgChapter2 - 1;
                }
            }
        }
        return 0;
    }
}
