/*
 * Keeps the main menu's shared state as a scene-wide singleton. Start seeds selection indices,
 * fixed-size buffers and deck slots, then loads the card manager prefab and initialises the
 * trainer. The battle-preparation helpers look up the selected stage in one of three stage tables,
 * chosen by SysDataMgr's battle mode. They fill shared arrays of monster icon ids and reward
 * icons, plus their counts, for other UI code to read. ChangeMenuState swaps panels by destroying
 * the previous panel by GameObject name, creating the next prefab and recording both states. The
 * remaining members toggle cameras and menu roots, edit the current deck set, save content-unlock
 * flags to a local file and evaluate mission progress for the notification mark.
 */
using System;
using UnityEngine;
using System.Collections;

public class MainMenuManager : MonoSingleton<MainMenuManager>
{
	public bool allUIAnchor;

	[HideInInspector]
	public int USER_MAX_LEVEL;
	/// <summary>
	/// The first dimension of characDeckID holds deck sets. Start clears one slot in each of five
	/// rows, and SetDeckSystem.setDeckNumber selects the row that the deck helpers below edit.
	/// </summary>
	public const int DECK_SET_COUNT = 5;

	[HideInInspector]
	public bool[] bInfiniteListPoolSet;

	public GameObject mainMenuRootObj;
	public GameObject mainInfoRootObj;
	public GameObject topMenuRootObj;
	public GameObject bottomMenuRootObj;
	public Camera mainMenuCam;
	public UICamera mainMenuUICam;
	/// <summary>
	/// Both arrays must hold at least five entries, because Start and SetBottomMenuAnim index slots
	/// 0 to 4 directly.
	/// </summary>
	public GameObject[] bottomMenuFocus;
	public GameObject[] bottomIcon;
	public int selectIndex1;
	/// <summary>
	/// Both state fields are written only at the end of ChangeMenuState, after the old panel is
	/// removed and the new one created.
	/// </summary>
	public MAIN_MENU prevMenuState;
	public MAIN_MENU currMenuState;

	/// <summary>
	/// Start allocates five entries at -1, except entry 4, which starts at 0.
	/// </summary>
	[HideInInspector]		public int[]				subMenuPageNum;
	[HideInInspector]		public int					combatPlaceSubPageNum;
	[HideInInspector]		public int					characInfoSubPageNum;
	[HideInInspector]		public byte					characPhotoPage;
	[HideInInspector]		public int					subPageTapNum;
	[HideInInspector]		public int					subPageTapNum2;
	[HideInInspector]		public int					subPageTapNum5;
	[HideInInspector]		public bool 				cardMakerUpdate;
	[HideInInspector]		public int					cardResetUpdateDelayNum;
	[HideInInspector]		public int					currSelectIndex1;
	[HideInInspector]		public int					currSelectIndex2;
	[HideInInspector]		public string 				currSelecCardID;
	[HideInInspector]		public int					currCardSelecIndex;
	[HideInInspector]		public int 					stepInfCharacIndex;
							public int 					reconSelecAreaNum;
	/// <summary>
	/// These three arrays are allocated with ten slots in Start, with -1 indices and null objects
	/// as their initial values.
	/// </summary>
	[HideInInspector]		public GameObject[]			reconSelecCharacObj;
	[HideInInspector]		public int[]				reconSelecAreaTras;
	[HideInInspector]		public int[]				reconSelecAreaCharac;
							public bool					currMessageTicker;
	[HideInInspector]		public bool					updateCharacInfo;
    [HideInInspector]       public bool                 resetDeckCharacObj;
    [HideInInspector]       public bool                 resetSupCharacObj;
	[HideInInspector]		public int					trainPoint;
	[HideInInspector]		public int					evoluSelectType;
	[HideInInspector]		public CSBattleStage[]		battleStageInf;
	[HideInInspector]		public CSBattleStage[]		trainStageInf;
	[HideInInspector]		public CSBattleStage[]		controlStageInf;
	[HideInInspector]		public CSMonsterSet[]		monsterWaveSet;
	/// <summary>
	/// The monster buffers hold twelve entries each: up to three wave columns times four monsters
	/// per wave set. The counts below say how many leading entries are valid.
	/// </summary>
	[HideInInspector]		public string[]				monsterIcons;
	[HideInInspector]		public string[]				originMonsID;
	[HideInInspector]		public int[]				getRwIcons;
	[HideInInspector]		public int[]				getRwGrade;
	[HideInInspector]		public int					monsterIconCnt;
	[HideInInspector]		public int					getRwIconCnt;
	[HideInInspector]		public int					listCurrPosIndex;
	[HideInInspector]		public bool					resetCommBgm;
    /// <summary>
    /// The same levels appear as literals in LoadContentsState: flag 1 opens at level 3, flag 0 at
    /// level 5 and flag 2 at level 7.
    /// </summary>
    public int[] OpenContentsLv = new int[] { 5, 3, 7 };

	[HideInInspector]		public GameObject 			uiCardMgr;
	[HideInInspector]		public GameObject 			uiCardScroll;
	[HideInInspector]		public GameObject 			uiCardScrollBg;
	/// <summary>
	/// Set by SetCardProfileIndex and read by every GetCardProfile* accessor. It keeps its old
	/// value (initially 0) when no profile matches.
	/// </summary>
	private					int profileDatIndex;
					public int chkMenuToolTipNum;
					public int chkUICardMgr;
					public Trainer trainer;
					public GameObject[] charIconObj = null;
                    /// <summary>
                    /// Set in OnDestroy. StartMoveIcon checks it at the top of each cycle to leave
                    /// its endless loop.
                    /// </summary>
                    private bool destroyScript = false;

	void Start ()
	{	

		USER_MAX_LEVEL = 50;
		monsterWaveSet = null;
		// Fixed capacity of twelve. SetMonsterIcon writes without bounds checks, so a stage whose
		// matching wave sets add more than twelve ids would overflow.
		monsterIcons = new string[12];
		originMonsID = new string[12];
		monsterIconCnt = 0;
		getRwIcons = new int[12];
		getRwGrade = new int[12];
		getRwIconCnt = 0;

		battleStageInf = null;
		trainStageInf = null;
		controlStageInf = null;

		combatPlaceSubPageNum = 0;
		characInfoSubPageNum = 0;
		cardMakerUpdate = false; 
		cardResetUpdateDelayNum = 0;
		currSelecCardID = null;
		selectIndex1 = 0;
		currSelectIndex1 = 0;
		currSelectIndex2 = 0;

		// Five sub-menu page slots start at -1, and slot 4 is then set to 0.
		subMenuPageNum = new int[5]; 
		for (int i = 0; i < 5; i ++)
			subMenuPageNum[i] = -1;
		subMenuPageNum[4] = 0;

		reconSelecAreaTras = new int[10];
		reconSelecAreaCharac = new int[10];
		reconSelecCharacObj = new GameObject[10];
		for (int i = 0; i < reconSelecAreaCharac.Length; i ++)
		{
			reconSelecAreaTras[i] = -1;
			reconSelecAreaCharac[i] = -1;
			reconSelecCharacObj[i] = null;
		}
		bInfiniteListPoolSet = new bool[500];
		
		currMessageTicker = true;
        resetDeckCharacObj = false;
        resetSupCharacObj = false;
		updateCharacInfo = false;

		// Clears any popup number left from a previous scene before the menu becomes interactive.
		PopupWinManager.instance.popupNum = POPUP_NUMBER.NONE;
		for (int i = 0; i < 5; i ++)
		{
			// This is the rest pose (y 19, scale 0.75) that SetBottomMenuAnim and StartMoveIcon
			// also restore before animating.
			bottomIcon[i].transform.localPosition = new Vector3(0f, 19f, 0f);
			bottomIcon[i].transform.localScale = new Vector3(0.75f, 0.75f, 1f);
		}

		// A chapter value of 0 is treated as unset, and the scenario open index is computed once
		// here.
		if (SysDataMgr.instance.openSceneChapter == 0) SysDataMgr.instance.SetScenarioOpenIdx();
		// The reset flag is raised before the card manager prefab is instantiated. The object is
		// then renamed to a fixed name, the same way the other menu panels are named.
		NetServiceMgr.instance.resetCardMgr = true;
		GameObject deckObj = CommonFunction.instance.GetResPrefab("MenuPrefab/UI_CardMgr");
		deckObj.name = "UI_CardMgr";

		chkMenuToolTipNum = 0;
		chkUICardMgr = 0;

        // Clears slot 5 of each of the five deck sets. CheckMyDeckFull counts slots 0 to 5 while
        // CheckSetDeckFull counts only 0 to 4, so this extra slot starts empty every time the menu
        // starts.
        for (int i = 0; i < 5; i++)
            NetServiceMgr.instance.myDeckInfo.characDeckID[i, 5] = 0;

		// trainer must be assigned in the Inspector. The training-mode lookups below call
		// trainer.GetNowTrainingTime.
		trainer.InitTrainer();
	}

	public void SetActiveCardScrMgr(bool mAct)
	{
		// Only uiCardMgr is null-checked, so uiCardScroll and uiCardScrollBg must be assigned
		// whenever uiCardMgr is.
		if (uiCardMgr == null)
			return;
		uiCardMgr.SetActive(mAct);
		uiCardScroll.SetActive(mAct);
		uiCardScrollBg.SetActive(mAct);
	}

	public void RefreshCardScrMgr() 
	{
		// Marks one pool flag per owned card as set. See the 500-entry limit on
		// bInfiniteListPoolSet.
		for (int i = 0; i < NetServiceMgr.instance.myCardDeckTotalCnt; i++)
			bInfiniteListPoolSet[i] = true;
	}

	public void ResetCardScrMgr()
	{
		// Order matters: old children are removed before InitList repopulates, and the table is
		// repositioned before the scroll view resets, so the layout is measured on the new items.
		// There is no null guard, so uiCardMgr must exist.
		CommonFunction.instance.DestoryAllChild(uiCardMgr);		
		uiCardMgr.GetComponent<InfiniteListPopulator>().InitList();
		uiCardMgr.GetComponent<UITable>().Reposition();
		uiCardMgr.GetComponent<UIScrollView>().ResetPosition();
		// Restores the list's fixed local offset after ResetPosition.
		uiCardMgr.transform.localPosition = new Vector3(-183.3f, -209f, 0f);
	}

	public void SetCardProfileIndex(string mID)
	{
		// Convert.ToInt32 throws a FormatException for non-numeric text and returns 0 for null.
		// The search stops at the first profile with a matching id.
		int chkID = Convert.ToInt32(mID);
		for (int i = 0; i < MasterManager.instance.CardProfiles.Length; i ++)
		{
			if (MasterManager.instance.CardProfiles[i].id == chkID)
			{
				profileDatIndex = i;
				break;
			}
		}
	}

	public int GetScenarioStageIdx()
	{
		// Assumes battleStageInf is ordered by stage, then area, with five areas per stage. For
		// stage 2, area 3: (2-1)*5 + (3-1) = 7.
		int tempIndex = (NetServiceMgr.instance.stageSelect.stage - 1) * 5 + (NetServiceMgr.instance.stageSelect.area - 1);
		return battleStageInf[tempIndex].idx;
	}

	public int GetReqStamina()
	{
		// Stays 0 when no row matches the selection, or when the battle mode is none of the three
		// handled here.
		int reqStamina = 0;
        if (SysDataMgr.instance.battleMode == BATTLE_MODE.NORMAL)
        {
            // Only normal mode loads its table on demand. It picks the normal or hard chapter list
            // from CurScenarioLevel, so switching difficulty needs battleStageInf set back to null
            // to take effect.
            if (battleStageInf == null)
                battleStageInf = NetServiceMgr.instance.CurScenarioLevel == NetServiceMgr.ScenarioLevel.Normal
                    ? MasterManager.instance.GetChapterDataList(NetServiceMgr.instance.stageSelect.chapter)
                    : MasterManager.instance.GetChapterHardDataList(NetServiceMgr.instance.stageSelect.chapter);
            for (int i = 0; i < battleStageInf.Length; i++)
            {
                if (battleStageInf[i].stageNum == NetServiceMgr.instance.stageSelect.stage && battleStageInf[i].areaNum == NetServiceMgr.instance.stageSelect.area)
                {
                    reqStamina = battleStageInf[i].stamina;
                    break;
                }
            }
        }
        else if (SysDataMgr.instance.battleMode == BATTLE_MODE.TARINNING)
        {
			// Training rows are matched on today's day, the selected stage and the trainer's
			// current time slot. trainStageInf must already be assigned, because Start leaves it
			// null.
			for (int i = 0; i < trainStageInf.Length; i ++) 
				if (trainStageInf[i].dayOf == NetServiceMgr.instance.GetToday() && 
				    trainStageInf[i].stageNum == NetServiceMgr.instance.stageSelect.stage &&
				    trainStageInf[i].time == trainer.GetNowTrainingTime())
				{
					reqStamina = trainStageInf[i].stamina;
					break;
				}
        }
		else if (SysDataMgr.instance.battleMode == BATTLE_MODE.COTROL)
		{
			// During the tutorial, control mode always costs 2 and the table is not consulted.
			if (SysDataMgr.instance.CheckTutorial())
			{
				return 2;
			}
			for (int i = 0; i < controlStageInf.Length; i ++) 
				if (controlStageInf[i].stageNum == NetServiceMgr.instance.stageSelect.stage &&
				    controlStageInf[i].areaNum == NetServiceMgr.instance.stageSelect.area)
				{
					reqStamina = controlStageInf[i].stamina;
					break;
				}
		}

		return reqStamina;
	}

	public void SetMonsterIcon()
	{
		int i, j;
		int setNum = 0;
		int stageIndex = 0;
		int resultCnt = 0;

		int setCnt = 0;

		// Tutorial phases 52 and 82 return fixed icon lists and skip the stage tables and the
		// de-duplication below.
		if (SysDataMgr.instance.CheckTutorial())
		{
			if (TutorialMgr.instance.phaseNum == T_PHASE_NUM.PHASE_52)
			{
				monsterIcons[setNum] = "160006";
				setNum ++;
				monsterIcons[setNum] = "100117";
				setNum ++;
				monsterIcons[setNum] = "100015";
				setNum ++;
				monsterIcons[setNum] = "100010";
				setNum ++;
				monsterIconCnt = 4;
				return;
			}
			else if (TutorialMgr.instance.phaseNum == T_PHASE_NUM.PHASE_82)
			{
				monsterIcons[setNum] = "160002";
				setNum ++;
				monsterIcons[setNum] = 170005.ToString();
				setNum ++;
				monsterIconCnt = 2;
				return;
			}
		}

        // The stage lookup mirrors GetReqStamina. If no row matches, stageIndex stays 0, so the
        // first row of the table is used.
        if (SysDataMgr.instance.battleMode == BATTLE_MODE.NORMAL)
        {
            for (i = 0; i < battleStageInf.Length; i++)
            {
                if (battleStageInf[i].stageNum == NetServiceMgr.instance.stageSelect.stage && battleStageInf[i].areaNum == NetServiceMgr.instance.stageSelect.area)
                {
                    stageIndex = i;
                    break;
                }
            }
        }
        else if (SysDataMgr.instance.battleMode == BATTLE_MODE.TARINNING)
        {
			for (i = 0; i < trainStageInf.Length; i ++)
				if (trainStageInf[i].dayOf == NetServiceMgr.instance.GetToday() &&
				    trainStageInf[i].stageNum == NetServiceMgr.instance.stageSelect.stage &&
				    trainStageInf[i].time == trainer.GetNowTrainingTime())
				{
					stageIndex = i;
					break;
				}
		}
		else if (SysDataMgr.instance.battleMode == BATTLE_MODE.COTROL)
		{
			for (i = 0; i < controlStageInf.Length; i ++) 
				if (controlStageInf[i].stageNum == NetServiceMgr.instance.stageSelect.stage &&
				    controlStageInf[i].areaNum == NetServiceMgr.instance.stageSelect.area)
				{
					stageIndex = i;
					break;
				}
		}

		if (SysDataMgr.instance.battleMode == BATTLE_MODE.NORMAL)
		{
			// Normal mode iterates the monsterWaveSet field, which Start sets to null. Other code
			// must assign it before this runs. The other two modes read their wave sets from
			// MasterManager.
			setCnt = monsterWaveSet.Length;
		}
		else if (SysDataMgr.instance.battleMode == BATTLE_MODE.TARINNING)
		{
			setCnt = MasterManager.instance.MonsterTrainingWaveSet.Length;
		}
		else
		{
			setCnt = MasterManager.instance.MonsterControlWaveSet.Length;
		}

        // For every wave set, each of the stage's three columns whose mopSet equals that set's
        // mopSet appends the set's four monsters. One set matching two columns therefore appends
        // its four ids twice, and the de-duplication below removes the repeats.
        for (i = 0; i < setCnt; i++)
		{
			if (SysDataMgr.instance.battleMode == BATTLE_MODE.NORMAL)
			{
				if (battleStageInf[stageIndex].mopSet1 == monsterWaveSet[i].mopSet)
				{
					monsterIcons[setNum] = monsterWaveSet[i].mop1;
					setNum++;
					monsterIcons[setNum] = monsterWaveSet[i].mop2;
					setNum++;
					monsterIcons[setNum] = monsterWaveSet[i].mop3;
					setNum++;
					monsterIcons[setNum] = monsterWaveSet[i].mop4;
					setNum++;
				}
				
				if (battleStageInf[stageIndex].mopSet2 == monsterWaveSet[i].mopSet)
				{
					monsterIcons[setNum] = monsterWaveSet[i].mop1;
					setNum++;
					monsterIcons[setNum] = monsterWaveSet[i].mop2;
					setNum++;
					monsterIcons[setNum] = monsterWaveSet[i].mop3;
					setNum++;
					monsterIcons[setNum] = monsterWaveSet[i].mop4;
					setNum++;
				}
				
				if (battleStageInf[stageIndex].mopSet3 == monsterWaveSet[i].mopSet)
				{
					monsterIcons[setNum] = monsterWaveSet[i].mop1;
					setNum++;
					monsterIcons[setNum] = monsterWaveSet[i].mop2;
					setNum++;
					monsterIcons[setNum] = monsterWaveSet[i].mop3;
					setNum++;
					monsterIcons[setNum] = monsterWaveSet[i].mop4;
					setNum++;
				}
			}
			else if (SysDataMgr.instance.battleMode == BATTLE_MODE.TARINNING)
			{
				// Training and control repeat the same three-column match against their own stage
				// row and wave table.
				CSMonsterSet eachTrain = MasterManager.instance.MonsterTrainingWaveSet[i];
				if (trainStageInf[stageIndex].mopSet1 == eachTrain.mopSet)
				{
					monsterIcons[setNum] = eachTrain.mop1;
					setNum ++;
					monsterIcons[setNum] = eachTrain.mop2;
					setNum ++;
					monsterIcons[setNum] = eachTrain.mop3;
					setNum ++;
					monsterIcons[setNum] = eachTrain.mop4;
					setNum ++;
				}
				
				if (trainStageInf[stageIndex].mopSet2 == eachTrain.mopSet)
				{
					monsterIcons[setNum] = eachTrain.mop1;
					setNum ++;
					monsterIcons[setNum] = eachTrain.mop2;
					setNum ++;
					monsterIcons[setNum] = eachTrain.mop3;
					setNum ++;
					monsterIcons[setNum] = eachTrain.mop4;
					setNum ++;
				}
				
				if (trainStageInf[stageIndex].mopSet3 == eachTrain.mopSet)
				{
					monsterIcons[setNum] = eachTrain.mop1;
					setNum ++;
					monsterIcons[setNum] = eachTrain.mop2;
					setNum ++;
					monsterIcons[setNum] = eachTrain.mop3;
					setNum ++;
					monsterIcons[setNum] = eachTrain.mop4;
					setNum ++;
				}
			}
			else if (SysDataMgr.instance.battleMode == BATTLE_MODE.COTROL)
			{
				CSMonsterSet eachControl = MasterManager.instance.MonsterControlWaveSet[i];
				if (controlStageInf[stageIndex].mopSet1 == eachControl.mopSet)
				{
					monsterIcons[setNum] = eachControl.mop1;
					setNum ++;
					monsterIcons[setNum] = eachControl.mop2;
					setNum ++;
					monsterIcons[setNum] = eachControl.mop3;
					setNum ++;
					monsterIcons[setNum] = eachControl.mop4;
					setNum ++;
				}
				
				if (controlStageInf[stageIndex].mopSet2 == eachControl.mopSet)
				{
					monsterIcons[setNum] = eachControl.mop1;
					setNum ++;
					monsterIcons[setNum] = eachControl.mop2;
					setNum ++;
					monsterIcons[setNum] = eachControl.mop3;
					setNum ++;
					monsterIcons[setNum] = eachControl.mop4;
					setNum ++;
				}
				
				if (controlStageInf[stageIndex].mopSet3 == eachControl.mopSet)
				{
					monsterIcons[setNum] = eachControl.mop1;
					setNum ++;
					monsterIcons[setNum] = eachControl.mop2;
					setNum ++;
					monsterIcons[setNum] = eachControl.mop3;
					setNum ++;
					monsterIcons[setNum] = eachControl.mop4;
					setNum ++;
				}
			}
        }

        // Moves the raw list into tempMonster and originMonsID and clears monsterIcons, which is
        // rebuilt below with only unique entries.
        monsterIconCnt = setNum;
        string[] tempMonster = new string[12];
        for (i = 0; i < monsterIconCnt; i++)
		{
			tempMonster[i] = monsterIcons[i];
			originMonsID[i] = tempMonster[i];
			monsterIcons[i] = null;
        }

        resultCnt = 0;

        bool chkSame = false;

        int tempIconID = 0;
        int tempBanID = 0;
        string tempBanIconID = null;

        // An entry is kept only if no later entry equals it, so the last occurrence of each id
        // survives. For [A, B, A], index 0 is dropped and the result is [B, A]. The loop is
        // quadratic, but there are at most twelve entries.
        for (i = 0; i < monsterIconCnt; i++)
		{
			chkSame = false;
			for (j = i + 1; j < monsterIconCnt; j++)
            {
				if(tempMonster[i] != null && tempMonster[j] != null)
                {
					tempIconID = Convert.ToInt32(tempMonster[i]);
					// Ids strictly between 160000 and 170000 are normalised before comparing.
					// Characters 4-5 are parsed, and if that number is below 16 the id is rebuilt
					// as "1600" plus that number padded to two digits. For example, "161203" gives
					// 3 and becomes "160003", so it then equals a plain "160003".
					if (tempIconID > 160000 && tempIconID < 170000)
					{
						tempBanID = Convert.ToInt32(tempMonster[i].Substring(4, 2));

						if (tempBanID < 16)
						{
							if (tempBanID < 10)
								tempBanIconID = "16000" + tempBanID;
							else
								tempBanIconID = "1600" + tempBanID;
							
							tempMonster[i] = tempBanIconID;
						}
					}
					
					tempIconID = Convert.ToInt32(tempMonster[j]);
					if (tempIconID > 160000 && tempIconID < 170000)
					{
						tempBanID = Convert.ToInt32(tempMonster[j].Substring(4, 2));
						
						if (tempBanID < 16)
						{
							if (tempBanID < 10)
								tempBanIconID = "16000" + tempBanID;
							else
								tempBanIconID = "1600" + tempBanID;
							
							tempMonster[j] = tempBanIconID;
						}
					}

					// Equals is only reached when both entries are non-null, so null slots never
					// count as duplicates of each other.
					if (tempMonster[i].Equals(tempMonster[j]))
                    {
                        chkSame = true;
                        break;
                    }
                }
			}
			if(chkSame == false)
			{
				monsterIcons[resultCnt] = tempMonster[i];
				resultCnt++;
			}
		}

		// monsterIconCnt now counts only the unique entries at the front of monsterIcons. Entries
		// past it are null.
		monsterIconCnt = resultCnt;
	}

	/// <summary>
	/// mGetRank false selects the first-clear reward columns and true selects the fixed ones.
	/// Control mode ignores the argument and recomputes it.
	/// </summary>
	public void SetGetRewardIcon(bool mGetRank)
	{
		int idxCnt = 0;
		int stageIndex = 0;
		// Tutorial phases return fixed reward ids and leave getRwGrade untouched.
		if (SysDataMgr.instance.CheckTutorial())
		{
			if (TutorialMgr.instance.phaseNum == T_PHASE_NUM.PHASE_52)
			{
				getRwIcons[idxCnt] = 100117;
				idxCnt ++;
				getRwIconCnt = 1;
				return;
			}
			else if (TutorialMgr.instance.phaseNum == T_PHASE_NUM.PHASE_82)
			{
				getRwIcons[idxCnt] = 210001;
				idxCnt ++;
				getRwIcons[idxCnt] = 220001;
				idxCnt ++;
				getRwIcons[idxCnt] = 230001;
				idxCnt ++;
				getRwIconCnt = 3;
				return;
			}
		}


        // The stage lookup mirrors SetMonsterIcon. An unmatched selection falls back to row 0.
        if (SysDataMgr.instance.battleMode == BATTLE_MODE.NORMAL)
        {
            for (int i = 0; i < battleStageInf.Length; i++)
            {
                if (battleStageInf[i].stageNum == NetServiceMgr.instance.stageSelect.stage && battleStageInf[i].areaNum == NetServiceMgr.instance.stageSelect.area)
                {
                    stageIndex = i;
                    break;
                }
            }
        }
        else if (SysDataMgr.instance.battleMode == BATTLE_MODE.TARINNING)
        {
			for (int i = 0; i < trainStageInf.Length; i ++)
				if (trainStageInf[i].dayOf == NetServiceMgr.instance.GetToday() &&
				    trainStageInf[i].stageNum == NetServiceMgr.instance.stageSelect.stage &&
				    trainStageInf[i].time == trainer.GetNowTrainingTime())
				{
					stageIndex = i;
					break;
				}
        }
		else if (SysDataMgr.instance.battleMode == BATTLE_MODE.COTROL)
		{
			for (int i = 0; i < controlStageInf.Length; i ++) 
				if (controlStageInf[i].stageNum == NetServiceMgr.instance.stageSelect.stage &&
				    controlStageInf[i].areaNum == NetServiceMgr.instance.stageSelect.area)
				{
					stageIndex = i;
					break;
				}
		}

        // 아이템 200000번
        if (SysDataMgr.instance.battleMode == BATTLE_MODE.NORMAL)
        {
            if (mGetRank == false)      // 최초진입보상
            {
                // Each candidate is added only when its id is positive and Check_ExitReward finds
                // it nowhere among the entries already written in this call.
                if (battleStageInf[stageIndex].firstItem1 > 0 && Check_ExitReward(battleStageInf[stageIndex].firstItem1, idxCnt) == false)
                {
                    getRwIcons[idxCnt] = battleStageInf[stageIndex].firstItem1;
                    getRwGrade[idxCnt] = battleStageInf[stageIndex].firstGrade1;
                    idxCnt++;
                }

                if (battleStageInf[stageIndex].firstItem2 > 0 && Check_ExitReward(battleStageInf[stageIndex].firstItem2, idxCnt) == false)
                {
                    getRwIcons[idxCnt] = battleStageInf[stageIndex].firstItem2;
                    getRwGrade[idxCnt] = battleStageInf[stageIndex].firstGrade2;
                    idxCnt++;
                }

                if (battleStageInf[stageIndex].firstItem3 > 0 && Check_ExitReward(battleStageInf[stageIndex].firstItem3, idxCnt) == false)
                {
                    getRwIcons[idxCnt] = battleStageInf[stageIndex].firstItem3;
                    getRwGrade[idxCnt] = battleStageInf[stageIndex].firstGrade3;
                    idxCnt++;
                }

                // A positive gold amount is listed under the fixed icon id 600001 with grade 0,
                // rather than the amount itself.
                if (battleStageInf[stageIndex].firstGold > 0 && Check_ExitReward(battleStageInf[stageIndex].firstGold, idxCnt) == false)
                {
                    getRwIcons[idxCnt] = 600001;
                    getRwGrade[idxCnt] = 0;
                    idxCnt++;
                }
            }
            else
            {
                if (battleStageInf[stageIndex].fixedItem1 > 0 && Check_ExitReward(battleStageInf[stageIndex].fixedItem1, idxCnt) == false)
                {
                    getRwIcons[idxCnt] = battleStageInf[stageIndex].fixedItem1;
                    getRwGrade[idxCnt] = battleStageInf[stageIndex].fixGrade1;
                    idxCnt++;
                }

                if (battleStageInf[stageIndex].fixedItem2 > 0 && Check_ExitReward(battleStageInf[stageIndex].fixedItem2, idxCnt) == false)
                {
                    getRwIcons[idxCnt] = battleStageInf[stageIndex].fixedItem2;
                    getRwGrade[idxCnt] = battleStageInf[stageIndex].fixGrade2;
                    idxCnt++;
                }

                if (battleStageInf[stageIndex].fixedItem3 > 0 && Check_ExitReward(battleStageInf[stageIndex].fixedItem3, idxCnt) == false)
                {
                    getRwIcons[idxCnt] = battleStageInf[stageIndex].fixedItem3;
                    getRwGrade[idxCnt] = battleStageInf[stageIndex].fixGrade3;
                    idxCnt++;
                }

                if (battleStageInf[stageIndex].fixedGold > 0 && Check_ExitReward(battleStageInf[stageIndex].fixedGold, idxCnt) == false)
                {
                    getRwIcons[idxCnt] = 600001;
                    getRwGrade[idxCnt] = 0;
                    idxCnt++;
                }
            }

            // Rare items are appended in both the first-clear and the fixed case. They write only
            // getRwIcons, leaving getRwGrade at those positions as it was.
            if (battleStageInf[stageIndex].rareItem1 > 0 && Check_ExitReward(battleStageInf[stageIndex].rareItem1, idxCnt) == false)
            {
                getRwIcons[idxCnt] = battleStageInf[stageIndex].rareItem1;
                idxCnt++;
            }

            if (battleStageInf[stageIndex].rareItem2 > 0 && Check_ExitReward(battleStageInf[stageIndex].rareItem2, idxCnt) == false)
            {
                getRwIcons[idxCnt] = battleStageInf[stageIndex].rareItem2;
                idxCnt++;
            }
        }
        else if (SysDataMgr.instance.battleMode == BATTLE_MODE.TARINNING)
        {
			// 트레이닝 모드의 경우 최초진입보상과 클리어 보상이 따로 없다.
			// 레어보상으로 통합한다
			// 고로 FixReward Part 를 통재한다.
			if (trainStageInf[stageIndex].firstItem1 > 0 && Check_ExitReward(trainStageInf[stageIndex].firstItem1, idxCnt) == false)
			{
				getRwIcons[idxCnt] = trainStageInf[stageIndex].firstItem1;
				getRwGrade[idxCnt] = trainStageInf[stageIndex].firstGrade1;
				idxCnt++;
			}
			
			if (trainStageInf[stageIndex].rareItem1 > 0 && Check_ExitReward(trainStageInf[stageIndex].rareItem1, idxCnt) == false)
			{
				getRwIcons[idxCnt] = trainStageInf[stageIndex].rareItem1;
				getRwGrade[idxCnt] = trainStageInf[stageIndex].rareGrade1;
				idxCnt++;
			}
			
			if (trainStageInf[stageIndex].rareItem2 > 0 && Check_ExitReward(trainStageInf[stageIndex].rareItem2, idxCnt) == false)
			{
				getRwIcons[idxCnt] = trainStageInf[stageIndex].rareItem2;
				getRwGrade[idxCnt] = trainStageInf[stageIndex].rareGrade2;
				idxCnt++;
			}
			
			if (trainStageInf[stageIndex].rareItem3 > 0 && Check_ExitReward(trainStageInf[stageIndex].rareItem3, idxCnt) == false)
			{
				getRwIcons[idxCnt] = trainStageInf[stageIndex].rareItem3;
				getRwGrade[idxCnt] = trainStageInf[stageIndex].rareGrade3;
				idxCnt++;
			}
			
			if (trainStageInf[stageIndex].rareItem4 > 0 && Check_ExitReward(trainStageInf[stageIndex].rareItem4, idxCnt) == false)
			{
				getRwIcons[idxCnt] = trainStageInf[stageIndex].rareItem4;
				getRwGrade[idxCnt] = trainStageInf[stageIndex].rareGrade4;
				idxCnt++;
			}
			
			if (trainStageInf[stageIndex].rareItem5 > 0 && Check_ExitReward(trainStageInf[stageIndex].rareItem5, idxCnt) == false)
			{
				getRwIcons[idxCnt] = trainStageInf[stageIndex].rareItem5;
				getRwGrade[idxCnt] = trainStageInf[stageIndex].rareGrade5;
				idxCnt++;
			}

			// Unlike the other modes, the gold entry here is appended without the duplicate check.
			if (trainStageInf[stageIndex].firstGold > 0)
            {
                getRwIcons[idxCnt] = 600001;
                getRwGrade[idxCnt] = 0;
                idxCnt++;
            }
        }
        else if (SysDataMgr.instance.battleMode == BATTLE_MODE.COTROL)
        {
			// Areas before the opened control stage or area count as cleared. With openCtrStageNum
			// 3 and openCtrAreaNum 2, selecting stage 3 area 1 yields true (fixed rewards), while
			// stage 3 area 2 yields false (first-clear rewards).
			if (NetServiceMgr.instance.stageSelect.stage < NetServiceMgr.instance.openCtrStageNum)
				mGetRank = true;
			else if (NetServiceMgr.instance.stageSelect.area < NetServiceMgr.instance.openCtrAreaNum)
				mGetRank = true;
			else
				mGetRank = false;

            if (mGetRank == false)      // 최초진입보상
            {
                if (controlStageInf[stageIndex].firstItem1 > 0 && Check_ExitReward(controlStageInf[stageIndex].firstItem1, idxCnt) == false)
                {
                    getRwIcons[idxCnt] = controlStageInf[stageIndex].firstItem1;
                    getRwGrade[idxCnt] = controlStageInf[stageIndex].firstGrade1;
                    idxCnt++;
                }

                if (controlStageInf[stageIndex].firstItem2 > 0 && Check_ExitReward(controlStageInf[stageIndex].firstItem2, idxCnt) == false)
                {
                    getRwIcons[idxCnt] = controlStageInf[stageIndex].firstItem2;
                    getRwGrade[idxCnt] = controlStageInf[stageIndex].firstGrade2;
                    idxCnt++;
                }

                if (controlStageInf[stageIndex].firstItem3 > 0 && Check_ExitReward(controlStageInf[stageIndex].firstItem3, idxCnt) == false)
                {
                    getRwIcons[idxCnt] = controlStageInf[stageIndex].firstItem3;
                    getRwGrade[idxCnt] = controlStageInf[stageIndex].firstGrade3;
                    idxCnt++;
                }

                if (controlStageInf[stageIndex].firstGold > 0 && Check_ExitReward(controlStageInf[stageIndex].firstGold, idxCnt) == false)
                {
                    getRwIcons[idxCnt] = 600001;
                    getRwGrade[idxCnt] = 0;
                    idxCnt++;
                }
            }
            else
            {
                if (controlStageInf[stageIndex].fixedItem1 > 0 && Check_ExitReward(controlStageInf[stageIndex].fixedItem1, idxCnt) == false)
                {
                    getRwIcons[idxCnt] = controlStageInf[stageIndex].fixedItem1;
                    getRwGrade[idxCnt] = controlStageInf[stageIndex].fixGrade1;
                    idxCnt++;
                }

                if (controlStageInf[stageIndex].fixedItem2 > 0 && Check_ExitReward(controlStageInf[stageIndex].fixedItem2, idxCnt) == false)
                {
                    getRwIcons[idxCnt] = controlStageInf[stageIndex].fixedItem2;
                    getRwGrade[idxCnt] = controlStageInf[stageIndex].fixGrade2;
                    idxCnt++;
                }

                if (controlStageInf[stageIndex].fixedItem3 > 0 && Check_ExitReward(controlStageInf[stageIndex].fixedItem3, idxCnt) == false)
                {
                    getRwIcons[idxCnt] = controlStageInf[stageIndex].fixedItem3;
                    getRwGrade[idxCnt] = controlStageInf[stageIndex].fixGrade3;
                    idxCnt++;
                }

                if (controlStageInf[stageIndex].fixedGold > 0 && Check_ExitReward(controlStageInf[stageIndex].fixedGold, idxCnt) == false)
                {
                    getRwIcons[idxCnt] = 600001;
                    getRwGrade[idxCnt] = 0;
                    idxCnt++;
                }
            }

            if (controlStageInf[stageIndex].rareItem1 > 0 && Check_ExitReward(controlStageInf[stageIndex].rareItem1, idxCnt) == false)
            {
                getRwIcons[idxCnt] = controlStageInf[stageIndex].rareItem1;
                idxCnt++;
            }

            if (controlStageInf[stageIndex].rareItem2 > 0 && Check_ExitReward(controlStageInf[stageIndex].rareItem2, idxCnt) == false)
            {
                getRwIcons[idxCnt] = controlStageInf[stageIndex].rareItem2;
                idxCnt++;
            }
        }

        // At most six entries in normal and control modes and seven in training, well within the
        // twelve-slot arrays.
        getRwIconCnt = idxCnt;
	}

    /// <summary>
    /// Only the first mArrIndex slots are scanned, so leftovers from an earlier call beyond that
    /// point are never mistaken for duplicates.
    /// </summary>
    private bool Check_ExitReward(int mID, int mArrIndex)
    {
        for (int i = 0; i < mArrIndex; i++)
        {
            if (getRwIcons[i] == mID)
            {
                return true;
            }
        }
        return false;
    }

	/// <summary>
	/// These three lookups scan CardProfiles linearly by numeric id and return null when the id is
	/// absent.
	/// </summary>
	public string GetMonsterName(int mID)
	{
		CSCardProfile[] tempProfiles = MasterManager.instance.CardProfiles;
		for (int i = 0; i < tempProfiles.Length; i++)
		{
			if (tempProfiles[i].id == mID) 
				return tempProfiles[i].S_name;
		}
		return null;
	}

	public string GetMonsterCorp(int mID)
	{
		CSCardProfile[] tempProfiles = MasterManager.instance.CardProfiles;
		for (int i = 0; i < tempProfiles.Length; i++)
		{
			if (tempProfiles[i].id == mID) 
				return tempProfiles[i].corp;
		}
		return null;
	}

	public string GetMonsterSubset(int mID)
	{
		CSCardProfile[] tempProfiles = MasterManager.instance.CardProfiles;
		for (int i = 0; i < tempProfiles.Length; i++)
		{
			if (tempProfiles[i].id == mID) 
				return tempProfiles[i].subset;
		}
		return null;
	}

	public int GetTrainStageIdx()
	{
		int tempN = 0;
		// Same matching rule as GetReqStamina's training branch. If nothing matches, the idx of
		// row 0 is returned.
		for (int i = 0; i < trainStageInf.Length; i++)
		{
			if (trainStageInf[i].dayOf == NetServiceMgr.instance.GetToday() &&
			    trainStageInf[i].stageNum == NetServiceMgr.instance.stageSelect.stage &&
			    trainStageInf[i].time == trainer.GetNowTrainingTime())
            {
				tempN = i;
                break;
            }
		}

		return trainStageInf[tempN].idx;
	}

	public int GetControlStageIdx()
	{
		int tempN = 0;
		// Same stage and area match as the control branches above, also falling back to row 0.
		for (int i = 0; i < controlStageInf.Length; i++)
		{
			if (controlStageInf[i].stageNum == NetServiceMgr.instance.stageSelect.stage &&
			    controlStageInf[i].areaNum == NetServiceMgr.instance.stageSelect.area)
            {
				tempN = i;
                break;
            }
		}

		return controlStageInf[tempN].idx;
	}

	public int GetCardTotalCount()
	{
		// A zero total is replaced with 172 and written back into NetServiceMgr, so later reads
		// there also see the replaced value.
		if (NetServiceMgr.instance.cardInfoTotalCnt == 0)
			NetServiceMgr.instance.cardInfoTotalCnt = 172;
		return NetServiceMgr.instance.cardInfoTotalCnt;
	}

	public string GetCardProfileLName()
	{
		// The profile accessors index CardProfiles with profileDatIndex, so SetCardProfileIndex
		// must be called first for the intended card.
		return MasterManager.instance.CardProfiles[profileDatIndex].L_name;
	}
	
	public string GetCardProfileSName()
	{
		return MasterManager.instance.CardProfiles[profileDatIndex].S_name;
	}

	public string GetCardProfileCountry()
	{
		return MasterManager.instance.CardProfiles[profileDatIndex].country;
	}

	public string GetCardProfileCorp()
	{
		return MasterManager.instance.CardProfiles[profileDatIndex].corp;
	}

	public string GetCardProfileSubset()
	{
		return MasterManager.instance.CardProfiles[profileDatIndex].subset;
	}

	public string GetCardProfileEra()
	{
		return MasterManager.instance.CardProfiles[profileDatIndex].era;
	}

	public string GetCardProfileIllustrator()
	{
		return MasterManager.instance.CardProfiles[profileDatIndex].illustrator;
	}

	public string GetCardProfileCV()
	{
		return MasterManager.instance.CardProfiles[profileDatIndex].CV;
	}

	public string GetCardProfileDesc()
	{
		return MasterManager.instance.CardProfiles[profileDatIndex].Desc;
	}

	public int SetMap_BackGrNumber(byte mType, int mChapter)
	{
		int returnNum = 0;
		// mType 0, 1 and anything else select one of three tables. mChapter is 1-based and must
		// lie within 1..10, 1..7 and 1..25 respectively, or the indexing throws.
		int[] noView = {1, 2, 4, 3, 6, 6, 5, 4, 5, 1};	// st1 chapter1
		int[] inclinó = {1, 4, 6, 3, 6, 2, 5}; // st2 chapter 1
		int[] heart = {3, 5, 3, 6, 1, 6, 6, 1, 5, 2, 
						2, 2, 5, 4, 4, 5, 4, 3, 3, 6, 
						4, 6, 6, 1, 6};	// st3 chapter 1
		
		if (mType == 0) 
			returnNum = noView[mChapter- 1];
		else if (mType == 1)
			returnNum = inclinó[mChapter- 1];
		else
			returnNum = heart[mChapter- 1];

		// A table value of 6 is folded into 5, so results range from 1 to 5. For example, mType 1
		// with chapter 3 reads 6 and returns 5.
		if (returnNum == 6) returnNum = 5;
		
		return returnNum;
	}

	public void ChangeMenuState(MAIN_MENU preState, MAIN_MENU currState, bool panelHide = false, bool destroy = true)
	{
		string a = null;
		// With destroy set, the previous panel is found by the name given when it was created
		// below, so those names and these strings must stay identical.
		if(destroy)
		{
			switch (preState)
			{
			case MAIN_MENU.COMBAT_PLACE:
				a = "UI_CombatPlace";
				break;

			case MAIN_MENU.CHARACTER_INFO:
				a = "UI_CharacInfo";
				break;
			case MAIN_MENU.SUB_MENU_1_2:
				a = "UI_Sub1_2";
				break;
			case MAIN_MENU.SUB_MENU_1_3:
				a = "UI_Sub1_3";
				break;
			case MAIN_MENU.SUB_MENU_1_4:
				
				break;
			case MAIN_MENU.SUB_MENU_1_5:
				
				break;
			case MAIN_MENU.SUB_MENU_1_6:
				
				break;
			case MAIN_MENU.SHOP:
				a = "UI_Shop";
				break;
			case MAIN_MENU.MAIL:
				a = "UI_Mail";
				break;
			case MAIN_MENU.GIFT:
				a = "UI_Gift";
				break;
			case MAIN_MENU.GUILD:
				a = "UI_Guild";
				break;
			case MAIN_MENU.EVENT:
				a = "UI_Event";
				break;
			case MAIN_MENU.CHARACTER_GET:
				a = "GachaPanel";
				break;
				
			case MAIN_MENU.OPTION:
				a = "UI_Option";
				break;
			}
			// Unity's Destroy takes effect at the end of the frame, so the old and new panels
			// briefly coexist during this call.
			Destroy(GameObject.Find(a));
		}
		else
		{
			// Without destroy, the previous panel stays alive. Only leaving the command center
			// hides the main menu cameras.
			switch (preState)
			{
			case MAIN_MENU.COMMAND_CENTER:
				EnableSetMainMenu(false);
				break;
			}
		}


		switch (currState)
		{
		// EnableSetMainMenu(true) shows the main menu cameras for these states and false hides
		// them. Cases without a call leave the cameras as they are.
		case MAIN_MENU.COMMAND_CENTER:			
			EnableSetMainMenu(true);
			currMessageTicker = true;
			break;
		case MAIN_MENU.COMBAT_PLACE:
			EnableSetMainMenu(false);

			UiCombatPlace = CommonFunction.instance.GetResPrefab("MenuPrefab/UI_CombatPlace");
			UiCombatPlace.name = "UI_CombatPlace";
			break;
        case MAIN_MENU.CHARACTER_INFO:
			UiCharaInfo = CommonFunction.instance.GetResPrefab("MenuPrefab/UI_CharacInfo");
			UiCharaInfo.name = "UI_CharacInfo";
			EnableSetMainMenu(true);
			break;
		case MAIN_MENU.CHARACTER_GET:
			// The gacha panel is added as a child of mainMenuRootObj through NGUITools and named
			// "GachaPanel" so that ChangeMenuState can find it later.
			NGUITools.AddChild(mainMenuRootObj, CommonFunction.instance.GetResourcesLoad("MenuPrefab/GachaPanel")).name = "GachaPanel";
			
			EnableSetMainMenu(true);
			break;
		case MAIN_MENU.EVENT:
			EnableSetMainMenu(true);
			
			UiEvent = CommonFunction.instance.GetResPrefab("MenuPrefab/UI_Event");
			UiEvent.name = "UI_Event";
			break;
		case MAIN_MENU.SUB_MENU_1_2:
			CommonFunction.instance.GetResPrefab("MenuPrefab/UI_Sub1_2").name = "UI_Sub1_2";
			break;
		case MAIN_MENU.SUB_MENU_1_3:
			CommonFunction.instance.GetResPrefab("MenuPrefab/UI_Sub1_3").name = "UI_Sub1_3";
			break;
		case MAIN_MENU.SHOP:
			CommonFunction.instance.GetResPrefab("MenuPrefab/UI_Shop").name = "UI_Shop";
			break;
		case MAIN_MENU.MAIL:
			CommonFunction.instance.GetResPrefab("MenuPrefab/UI_Mail").name = "UI_Mail";
			break;
		case MAIN_MENU.GIFT:
			CommonFunction.instance.GetResPrefab("MenuPrefab/UI_Gift").name = "UI_Gift";
			break;
		case MAIN_MENU.GUILD:
			CommonFunction.instance.GetResPrefab("MenuPrefab/UI_Guild").name = "UI_Guild";
			break;
		case MAIN_MENU.OPTION:
			CommonFunction.instance.GetResPrefab("MenuPrefab/UI_Option").name = "UI_Option";
			break;
		}

		prevMenuState = preState;
		currMenuState = currState;
	}
	
	public void SetBottomMenuAnim(int mNum)
	{
		// Stops the icon loop for the previously selected button. This also stops any other
		// coroutine started on this component.
		StopAllCoroutines();
		
		for (int i = 0; i < 5; i++)
		{
			// All five icons lose their tweens and return to the rest pose, and only the selected
			// slot keeps its focus sprite enabled, before a new loop starts for mNum.
			TweenPosition tween = bottomIcon[i].GetComponent<TweenPosition>();
			TweenScale scale = bottomIcon[i].GetComponent<TweenScale>();
			if (tween != null)
				Destroy(tween);
			if (scale != null)
				Destroy(scale);
			
			if (i == mNum)
				bottomMenuFocus[i].GetComponent<UISprite>().enabled = true;
			else bottomMenuFocus[i].GetComponent<UISprite>().enabled = false;
			
			bottomIcon[i].transform.localPosition = new Vector3(0f, 19f, 0f);
			bottomIcon[i].transform.localScale = new Vector3(0.75f, 0.75f, 1f);
		}
		
		StartCoroutine(StartMoveIcon(mNum));
	}

    private IEnumerator StartMoveIcon(int mNum)
    {
        // Each two-second cycle resets the pose, tweens up 10 units (y 19 to 29) and to full scale
        // over one second, then plays both tweens in reverse over the next second.
        float moveTime = 1f;
        while (true)
        {
            if (destroyScript) break;
            bottomIcon[mNum].transform.localPosition = new Vector3(0f, 19f, 0f);
            bottomIcon[mNum].transform.localScale = new Vector3(0.75f, 0.75f, 1f);

            TweenPosition mTween = TweenPosition.Begin(bottomIcon[mNum], moveTime, new Vector3(0f, bottomIcon[mNum].transform.localPosition.y + 10f, 0f));
            TweenScale mScale = TweenScale.Begin(bottomIcon[mNum], moveTime, new Vector3(1f, 1f, 1f));
            yield return new WaitForSeconds(moveTime);
            if (mTween != null)
                mTween.PlayReverse();
            if (mScale != null)
                mScale.PlayReverse();
            yield return new WaitForSeconds(moveTime);
        }
    }

	public void EnableSetMainMenu(bool mHide)
	{
        // During tutorial phase 2, requests to show the main menu cameras are ignored, but hiding
        // still works. A true argument enables the cameras.
        if (SysDataMgr.instance.CheckTutorial() && mHide && TutorialMgr.instance.phaseNum == T_PHASE_NUM.PHASE_2)
        {
            return;
        }
		mainMenuCam.enabled = mHide;
		mainMenuUICam.enabled = mHide;
	}

	public void EnableSetTopMenu(bool mHide)
	{
		topMenuRootObj.SetActive(mHide);
		// charIconObj must hold at least three entries. They are shown and hidden together with
		// the top menu.
		charIconObj[0].SetActive(mHide);
		charIconObj[1].SetActive(mHide);
		charIconObj[2].SetActive(mHide);
	}

	public void EnableSetBottomMenu(bool mHide)
	{
		bottomMenuRootObj.SetActive(mHide);
	}

	/// <summary>
	/// These three panel references are assigned only when ChangeMenuState creates the matching
	/// panel, and they keep pointing at the old object after that panel is destroyed.
	/// </summary>
	public GameObject UiCharaInfo
    {
        get;
        private set;
    }

    public GameObject UiEvent
    {
        get;
        private set;
    }

    public GameObject UiCombatPlace
    {
		get;
		private set;
	}

	public bool CheckDeckAnotherSet(int mIndex, int mCharacID)
	{
		// Checks slots 0 to 4 of the current deck set, skipping mIndex, for the same character id.
		for (int i = 0; i < 5; i ++)
		{
			if (i != mIndex && 
			    NetServiceMgr.instance.myDeckInfo.characDeckID[SetDeckSystem.setDeckNumber, i] == mCharacID)
				return true;
		}
		return false;
	}

	public bool CheckSetDeckFull()
	{
		int charCnt = 0;
		for (int i = 0; i < 5; i ++)
		{
			// Occupied means an id above zero. Only slots 0 to 4 count here, while CheckMyDeckFull
			// also includes slot 5.
			if (NetServiceMgr.instance.myDeckInfo.characDeckID[SetDeckSystem.setDeckNumber, i] > 0)
				charCnt ++;
		}

		if (charCnt == 5)
			return true;
		else
			return false;
	}

	public bool CheckMyDeckFull()
	{
		int charCnt = 0;
		for (int i = 0; i < 6; i ++)
		{
			if (NetServiceMgr.instance.myDeckInfo.characDeckID[SetDeckSystem.setDeckNumber, i] > 0)
				charCnt ++;
		}

		if (charCnt == 6)
			return true;
		else
			return false;
	}

	public int PushDeckCharacID(int mIndex, int mCharacID, int mSlot)
	{
		// The id and slot arrays are written in the same row and column, so they stay in step.
		// mIndex is returned unchanged, and PopDeckCharacID clears both regardless of mCharacID.
		NetServiceMgr.instance.myDeckInfo.characDeckID[SetDeckSystem.setDeckNumber, mIndex] = mCharacID;
		NetServiceMgr.instance.myDeckInfo.characDeckSlot[SetDeckSystem.setDeckNumber, mIndex] = mSlot;

		return mIndex;
	}

	public int PopDeckCharacID(int mIndex, int mCharacID)
	{
		NetServiceMgr.instance.myDeckInfo.characDeckID[SetDeckSystem.setDeckNumber, mIndex] = 0;
		NetServiceMgr.instance.myDeckInfo.characDeckSlot[SetDeckSystem.setDeckNumber, mIndex] = 0;

		return mIndex;
	}

	public int GetPanelItemVisibleIndex(Transform trans)
	{
		for (int i = 0; i < trans.childCount; i++)
		{
			// Every child must carry an InfiniteItemBehavior. The first child reporting itself
			// visible supplies the index, and -1 means none are visible.
			if (trans.GetChild(i).GetComponent<InfiniteItemBehavior>().verifyVisibility())
				return trans.GetChild(i).GetComponent<InfiniteItemBehavior>().verifyVisibilityIndex();
		}

		return -1;
	}

    // 컨텐츠 관리
    public byte[] IsContentsOpen;
    public bool isUpdateContents;
    [HideInInspector]
    public bool exclamation_Marks;

    [HideInInspector]
    public int[] CheckingSequence = new int[2];
    public bool CheckingNew;
    public bool IsChecking;
    private bool IsStateLoaded;
	public void LoadContentsState()
	{
        // Runs once per instance. Later calls keep the flags computed the first time, even if the
        // player's level has risen since.
        if (IsStateLoaded) return;
        else IsStateLoaded = true;
        byte[] bytes = NGUITools.Load("ContentsState.dat");
        IsContentsOpen = new byte[3];

        // Flags follow the player level: below 3 all closed, 3-4 opens flag 1, 5-6 opens flags 0
        // and 1, and 7 or more opens all three. A level-5 player gets {1, 1, 0}, which is then
        // saved.
        if (NetServiceMgr.instance.userData.gLv < 5 && NetServiceMgr.instance.userData.gLv >= 3)
        {
            IsContentsOpen[0] = 0;
            IsContentsOpen[1] = 1;
            IsContentsOpen[2] = 0;
        }
        else if (NetServiceMgr.instance.userData.gLv < 7 && NetServiceMgr.instance.userData.gLv >= 5)
        {
            IsContentsOpen[0] = 1;
            IsContentsOpen[1] = 1;
            IsContentsOpen[2] = 0;
        }
        else if (NetServiceMgr.instance.userData.gLv >= 7)
        {
            for (int i = 0; i < 3; i++)
                IsContentsOpen[i] = 1;
        }
        else if (NetServiceMgr.instance.userData.gLv < 3)
        {
            for (int i = 0; i < 3; i++)
                IsContentsOpen[i] = 0;
        }
        SaveContentsState();
	}

	public void SaveContentsState()
	{
        // Writes one byte per flag at a running offset. The buffer is fixed at three bytes to
        // match IsContentsOpen.
        byte[] bytes = new byte[3];
        int up = 0;
		for(int i=0;i<IsContentsOpen.Length;i++)
		{
			Utils.SetByte(bytes, ref up, IsContentsOpen[i]);
		}
		NGUITools.Save("ContentsState.dat", bytes);
	}

	public bool isPatrolOpen()
	{
        // The three open checks read IsContentsOpen, which stays null until LoadContentsState has
        // run.
        if (IsContentsOpen[0] == 1)
            return true;
        return false;
	}
	public bool isGuildOpen()
	{
        if (IsContentsOpen[1] == 1)
            return true;
        return false;
	}

    public bool isRaidOpen()
    {
        if (IsContentsOpen[2] == 1)
            return true;
        return false;
    }

    private void OnDestroy()
    {
        destroyScript = true;
    }

    public IEnumerator CheckLoginBonus()
    {
        // Must be started as a coroutine. It waits until the end of the current frame, then
        // requests the login bonus only when the bonus flag equals 1.
        yield return new WaitForEndOfFrame();
        if (NetServiceMgr.instance.bBonus == 1)
        {
            NetServiceMgr.instance.SendLoginBonus();
        }
    }

    public void CheckMissionClear()
    {
        // IsChecking stays true until CheckNewDailyMission finds a claimable mission or
        // CheckNewBasicMission finishes.
        IsChecking = true;
        NetServiceMgr.instance.SendGetDay_QuestState(1);
    }

    public bool CheckNewDailyMission()
    {
        // The mark is reset first. d_mission_check and DailyMission are indexed in parallel, and a
        // mission counts when its count meets the required collect value and its today flag is
        // still 0.
        exclamation_Marks = false;
        for (int i = 0; i < NetServiceMgr.instance.d_mission_check.Length; i++)
        {
            if (NetServiceMgr.instance.d_mission_check[i].count >= SysDataMgr.instance.DailyMission[i].collect &&
                NetServiceMgr.instance.d_mission_check[i].today == 0)
            {
                exclamation_Marks = true;
                IsChecking = false;
                break;
            }
        }
        return exclamation_Marks;
    }


    public bool CheckNewBasicMission()
    {
        // exclamation_Marks is not reset here, so a mark already set by the daily check is still
        // returned as true.
        for (int i = 0; i < NetServiceMgr.instance.basicMission.Length; i++)
        {
            int collectCount = 0;
            int getrelicSLCount = 0;

            // Missions with seq 4 or 8 need a count of only 1. The rest take their target from
            // GetBasicMission_Collect.
            if (NetServiceMgr.instance.basicMission[i].seq == 4 || NetServiceMgr.instance.basicMission[i].seq == 8)
            {
                collectCount = 1;
            }
            else
            {
                collectCount = SysDataMgr.instance.GetBasicMission_Collect(NetServiceMgr.instance.basicMission[i].curid);
            }
			// 유니크 키에 따라서 가져오는 기준점이 다름. 구분한다. 저장된 시점부터 체크
			if (NetServiceMgr.instance.basicMission[i].seq == 5 || NetServiceMgr.instance.basicMission[i].seq == 7)
			{
				// For seq 5 and 7, progress is the value stored on the mission entry, while the
				// others compute current progress through SysDataMgr.
				getrelicSLCount = NetServiceMgr.instance.basicMission[i].collect;
            }
            else
            {
                getrelicSLCount = SysDataMgr.instance.CheckCurrSpecialMission_Count(NetServiceMgr.instance.basicMission[i].curid,
                    NetServiceMgr.instance.basicMission[i].seq, SysDataMgr.instance.GetBasicMission_Collect(NetServiceMgr.instance.basicMission[i].curid), false);
            }

            if (getrelicSLCount >= collectCount)
            {
                // Meeting the target raises the mark only if SysDataMgr reports a follow-up id
                // other than -1 for this seq and curid.
                if (SysDataMgr.instance.GetBasicMissionRelisticID(NetServiceMgr.instance.basicMission[i].seq, NetServiceMgr.instance.basicMission[i].curid) != -1)
                {
                    exclamation_Marks = true;
                    break;
                }
            }
        }
		IsChecking = false;
        return exclamation_Marks;
    }
}
