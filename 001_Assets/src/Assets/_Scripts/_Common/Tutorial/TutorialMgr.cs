/*
 * Runs a step-by-step tutorial whose current step is held in phaseNum. StartTutorial reads the
 * server-side progress value userData.tute, picks a starting phase and resets deck slots.
 * CheckButtonLock then decides for each click whether to block it by comparing SysDataMgr's
 * clicked object name with the one the phase expects, and an accepted click often advances the
 * phase. SetCursor shows and moves a shared pointer object to fixed positions for the phase.
 * LateUpdate reacts once to each tutorial-result reply and otherwise advances phases or reopens
 * the talk scenario once scene and popup state allow. State is shared through the SysDataMgr,
 * NetServiceMgr and PopupWinManager singletons, and Start must run first because it creates the
 * cursor.
 */
using UnityEngine;

public class TutorialMgr : MonoSingleton<TutorialMgr>
{
	/// <summary>
	/// Current tutorial step, read and written by all three big switches; PHASE_43 and PHASE_80
	/// advance it by adding one to its integer value.
	/// </summary>
	public T_PHASE_NUM phaseNum;
	
	/// <summary>
	/// Pointer object built from a resource prefab and kept across scene loads; shown, hidden and
	/// moved per phase. DestroyCursor and the finished-tutorial path destroy it, and LateUpdate's
	/// PHASE_23 branch creates a new one.
	/// </summary>
	private GameObject cursorObj;
	
	/// <summary>
	/// Guard so StartTutorial runs its setup only once; Start clears it.
	/// </summary>
	public bool initStartTuto;
	
	/// <summary>
	/// Talk scenario UI object, either loaded hidden by LateUpdate when loadTalkObj is set or
	/// looked up by name in ReStartTalkMode; while it is active, CheckButtonLock blocks every
	/// click.
	/// </summary>
	[HideInInspector]
	public GameObject sceneTalkObj;
	
	/// <summary>
	/// Request flag: when true and no talk object exists, LateUpdate instantiates the scenario
	/// prefab once and clears the flag.
	/// </summary>
	private bool loadTalkObj;
	
	/// <summary>
	/// Two-step toggle for PHASE_82: false expects AutoSetButton, true expects SetOKButton;
	/// CheckButtonLock flips it and SetCursor reads it to choose the cursor position.
	/// </summary>
	public bool autoTeamSet;
	
	/// <summary>
	/// One-shot latch: several LateUpdate branches act only while it is false and then set it, and
	/// the phases leading into them reset it to false.
	/// </summary>
	private bool sendTutoResult;
	
	/// <summary>
	/// Creates the cursor hidden and marks it DontDestroyOnLoad so phases in later scenes reuse the
	/// same object; also resets the StartTutorial guard and the talk-load request.
	/// </summary>
	void Start()
	{
		this.initStartTuto = false;
		if(this.cursorObj == null)
		{
			this.cursorObj = MonoSingleton<CommonFunction>.instance.GetResPrefab("TutoData/TutoCursor2");
			this.cursorObj.name = "TutoCursor";
			this.cursorObj.SetActive(false);
			DontDestroyOnLoad(this.cursorObj);
		}
		this.loadTalkObj = false;
	}
	
	/// <summary>
	/// Removes the persistent cursor; the only replacement is the one LateUpdate's PHASE_23 branch
	/// creates.
	/// </summary>
	public void DestroyCursor()
	{
		Destroy(this.cursorObj);
	}
	
	/// <summary>
	/// Maps userData.tute to a starting phase and patches local deck data to match. Example: tute 0
	/// requests the talk object and starts at PHASE_2, tute 1 clears deck row 0 and starts at
	/// PHASE_6, and tute 5 starts at PHASE_90. A tute value that matches no branch leaves phaseNum
	/// as it was but still sets the guard.
	/// </summary>
	public void StartTutorial()
	{
		if(this.initStartTuto == true) return;
		
		// Values of 6 or more take the finished path: mark phaseEnd, then destroy both the cursor
		// and this manager's own GameObject.
		if(MonoSingleton<NetServiceMgr>.instance.userData.tute >= 6)
		{
			// Talk characters are loaded here with argument 1, and only when PopupWinManager's
			// check returns false and none are loaded yet; the in-tutorial path below loads them
			// with argument 0.
			if(MonoSingleton<PopupWinManager>.instance.CheckEndInform_Tutorial() == false)
  	        {
				if(MonoSingleton<SysDataMgr>.instance.commTalkCharac == null || 
					MonoSingleton<SysDataMgr>.instance.commTalkCharac.Length == 0)
				{
					MonoSingleton<SysDataMgr>.instance.LoadCommonTalkCharac(1);
				}
			}
			
			MonoSingleton<SysDataMgr>.instance.phaseEnd = true;
			this.initStartTuto = true;
			
			Destroy(this.cursorObj);
			Destroy(gameObject);
			
			return;
		}
		
		
		// Tutorial path: clear phaseEnd and switch SysDataMgr into tutorial talk mode before a
		// phase is chosen.
		MonoSingleton<SysDataMgr>.instance.phaseEnd = false;
		MonoSingleton<SysDataMgr>.instance.talkMode = TALK_MODE.TUTORIAL;
		
		if(MonoSingleton<SysDataMgr>.instance.commTalkCharac == null || 
			MonoSingleton<SysDataMgr>.instance.commTalkCharac.Length == 0)
		{
			MonoSingleton<SysDataMgr>.instance.LoadCommonTalkCharac(0);
		}
		
		if(MonoSingleton<NetServiceMgr>.instance.userData.tute == 0) //처음부터시작.
		{
			this.loadTalkObj = true;
			this.phaseNum = T_PHASE_NUM.PHASE_2;
		}
		else if(MonoSingleton<NetServiceMgr>.instance.userData.tute == 1) //캐릭가챠결과확인부터.
		{
			// Clears all six entries, indices 0 to 5, of deck row 0, both the character IDs and
			// their slot numbers.
			for(int i = 0 ; i < 6; i++)
			{
				MonoSingleton<NetServiceMgr>.instance.myDeckInfo.characDeckID[0,i] = 0;
				MonoSingleton<NetServiceMgr>.instance.myDeckInfo.characDeckSlot[0,i] = 0;
			}
			
			this.loadTalkObj = true;
			this.phaseNum = T_PHASE_NUM.PHASE_6;
		}
		else if(MonoSingleton<NetServiceMgr>.instance.userData.tute == 2) //지원가챠부터.
		{
			// More than five cards takes a different route: a card operation with arguments 6, 1,
			// 2 is sent, local tute is raised to 3 and play resumes at PHASE_42 without requesting
			// the talk object. Five or fewer resumes at PHASE_39.
			if(MonoSingleton<NetServiceMgr>.instance.myCardDeckTotalCnt > 5)
			{
				MonoSingleton<NetServiceMgr>.instance.SendCardOpt(6, 1, 2);//보상카드강제삭제.
				
				MonoSingleton<NetServiceMgr>.instance.userData.tute = 3;
				
				this.phaseNum = T_PHASE_NUM.PHASE_42; 
				
			}
			else
			{
				this.loadTalkObj = true;
				this.phaseNum = T_PHASE_NUM.PHASE_39; 
			}
		}
		else if(MonoSingleton<NetServiceMgr>.instance.userData.tute == 3) //캐릭3칸부족부터.
		{
			this.loadTalkObj = true;
			// Clears only the last entry, index 5, of deck row 0; the tute 4 branch does the same
			// for row 2.
			MonoSingleton<NetServiceMgr>.instance.myDeckInfo.characDeckID[0,5] = 0;
			MonoSingleton<NetServiceMgr>.instance.myDeckInfo.characDeckSlot[0,5] = 0;
			
			this.phaseNum = T_PHASE_NUM.PHASE_43; 
			
		}
		else if(MonoSingleton<NetServiceMgr>.instance.userData.tute == 4) //캐릭2칸부족부터.
		{
			this.loadTalkObj = true;
			MonoSingleton<NetServiceMgr>.instance.myDeckInfo.characDeckID[2,5] = 0;
			MonoSingleton<NetServiceMgr>.instance.myDeckInfo.characDeckSlot[2,5] = 0;
			
			this.phaseNum = T_PHASE_NUM.PHASE_80; 
			
		}
		else if(MonoSingleton<NetServiceMgr>.instance.userData.tute == 5) //스킬강화가이드.
		{
			this.loadTalkObj = true;
			
			this.phaseNum = T_PHASE_NUM.PHASE_90;
		}
		
		this.initStartTuto = true;
	}
	
	/// <summary>
	/// Returns true to block the click and false to let it through. The checks run in order: a
	/// network request in flight (SENDED or RECVED), the global touch locks, a visible talk object,
	/// and then the rule for the current phase. It is not a pure query, because passing branches
	/// write currEnableClickObjName, hide the cursor, change phaseNum or send requests.
	/// </summary>
	public bool CheckButtonLock()
	{
		if(MonoSingleton<NetServiceMgr>.instance.state == NET_STATE.SENDED || 
			MonoSingleton<NetServiceMgr>.instance.state == NET_STATE.RECVED)
  	    {
			return true;
		}
		
		if(MonoSingleton<SysDataMgr>.instance.nextTouchLock == true || 
   	    	MonoSingleton<SysDataMgr>.instance.uiAllButtonLock == true)
		{
			return true;
		}
		
		if(this.sceneTalkObj != null && this.sceneTalkObj.activeSelf == true)
		{
			return true;
		}
		
		// These phases block every click while the main menu scene "3.MainMenu" is loaded and let
		// clicks through in any other scene.
		switch(this.phaseNum)
		{
			case T_PHASE_NUM.PHASE_2 :
			case T_PHASE_NUM.PHASE_6 :
			case T_PHASE_NUM.PHASE_39 :
			case T_PHASE_NUM.PHASE_42 :
			case T_PHASE_NUM.PHASE_80 :
			case T_PHASE_NUM.PHASE_81 :
			case T_PHASE_NUM.PHASE_90 :
			{
				if(MonoSingleton<SysDataMgr>.instance.loadedLevelName == "3.MainMenu")
				{
					return true;
				}
				break;
			}
			case T_PHASE_NUM.PHASE_3 :
			{
				// Only the first gacha button passes. A pass sends tutorial result 1, and
				// LateUpdate's PHASE_3 branch handles the reply.
				MonoSingleton<SysDataMgr>.instance.currEnableClickObjName = "1GachaBtn";
				
				if(MonoSingleton<SysDataMgr>.instance.eventTrigCickObjName != "1GachaBtn")
				{
					return true;
				}
				
				MonoSingleton<NetServiceMgr>.instance.SendTute_Result(1);
				break;
			}
			case T_PHASE_NUM.PHASE_7 :
			{
				MonoSingleton<SysDataMgr>.instance.currEnableClickObjName = "AutoSetButton";
				
				if(MonoSingleton<SysDataMgr>.instance.eventTrigCickObjName != "AutoSetButton")
				{
					return true;
				}
				
				// An accepted AutoSetButton hides the cursor, moves to PHASE_8 and reopens the
				// talk popup.
				this.OffCursor();
				
				this.phaseNum = T_PHASE_NUM.PHASE_8;
				
				this.ReStartTalkMode();
				
				break;
			}
			case T_PHASE_NUM.PHASE_8 :
			{
				// The expected button depends on the talk page: page 1 expects SetOKButton and
				// every other page expects the object named "5". SetCursor applies the same page
				// test, and sceneTalkObj must exist here.
				if(this.sceneTalkObj.GetComponent<UI_ScenarioMod>().scenarioPageNum == 1)
				{
					MonoSingleton<SysDataMgr>.instance.currEnableClickObjName = "SetOKButton";
					if(MonoSingleton<SysDataMgr>.instance.eventTrigCickObjName != "SetOKButton") return true;
				}
				else
				{
					MonoSingleton<SysDataMgr>.instance.currEnableClickObjName = "5";
					if(MonoSingleton<SysDataMgr>.instance.eventTrigCickObjName != "5") return true;
				}
				
				break;
			}
			
			case T_PHASE_NUM.PHASE_51 :
			{
				MonoSingleton<SysDataMgr>.instance.currEnableClickObjName = "SetOKButton";
				if(MonoSingleton<SysDataMgr>.instance.eventTrigCickObjName != "SetOKButton") return true;
				
				break;
			}
			case T_PHASE_NUM.PHASE_10 :
			{
				MonoSingleton<SysDataMgr>.instance.currEnableClickObjName = "2.Button";
				if(MonoSingleton<SysDataMgr>.instance.eventTrigCickObjName != "2.Button") return true;
				
				break;
			}
			// PHASE_52 never blocks: any click moves to PHASE_53 and shows the cursor at (0,
			// -3.8), where PHASE_53 expects StartButton.
			case T_PHASE_NUM.PHASE_52 :
			{
				this.phaseNum = T_PHASE_NUM.PHASE_53;
				this.SetCursor();
				
				break;
			}
			case T_PHASE_NUM.PHASE_83 : 
			{
				MonoSingleton<SysDataMgr>.instance.currEnableClickObjName = "2.Button";
				if(MonoSingleton<SysDataMgr>.instance.eventTrigCickObjName != "2.Button") return true;
				
				break;
			}
			// PHASE_11 and PHASE_84 share the FSelButton rule and hide the cursor on a pass;
			// PHASE_54 below expects the same button but leaves the cursor visible.
			case T_PHASE_NUM.PHASE_11 :
			case T_PHASE_NUM.PHASE_84 :
			{
				MonoSingleton<SysDataMgr>.instance.currEnableClickObjName = "FSelButton";
				
				if(MonoSingleton<SysDataMgr>.instance.eventTrigCickObjName != "FSelButton")
				{
					return true;
				}
				else 
				{
					this.cursorObj.SetActive(false);
				}
				break;
			}
			case T_PHASE_NUM.PHASE_53 :
			{
				MonoSingleton<SysDataMgr>.instance.currEnableClickObjName = "StartButton";
				
				if(MonoSingleton<SysDataMgr>.instance.eventTrigCickObjName != "StartButton")
				{
					return true;
				}
				else 
				{
					this.cursorObj.SetActive(false);
				}
				break;
			}
			case T_PHASE_NUM.PHASE_54 :
			{
				MonoSingleton<SysDataMgr>.instance.currEnableClickObjName = "FSelButton";
				
				if(MonoSingleton<SysDataMgr>.instance.eventTrigCickObjName != "FSelButton")
				{
					return true;
				}
				break;
			}
			case T_PHASE_NUM.PHASE_12 :
			{
				MonoSingleton<SysDataMgr>.instance.currEnableClickObjName = "StartButton";
				
				if(MonoSingleton<SysDataMgr>.instance.eventTrigCickObjName != "StartButton")
				{
					return true;
				}
				else 
				{
					this.cursorObj.SetActive(false);
				}
				
				// A pass clears the latch and jumps straight to PHASE_20.
				this.sendTutoResult = false;
				
				this.phaseNum = T_PHASE_NUM.PHASE_20;
				
				break;
			}
			// Blocks every click; LateUpdate sends tutorial result 2 once no popup is open, and
			// the reply moves the step to PHASE_35.
			case T_PHASE_NUM.PHASE_33 :
			{
				return true;
			}
			
			// Any click starts the control battle. The cursor is hidden, chapter 1, stage 0 and
			// area 1 are selected, and deck row 0 is copied into row SetDeckSystem.setDeckNumber.
			// "4.Loading" is then loaded with "5.GameScene" as the next scene, and the phase moves
			// to PHASE_60, which blocks every click.
			case T_PHASE_NUM.PHASE_55 :
			{
				this.cursorObj.SetActive(false);
				
				// MasterManager's control stage data is used only when MainMenuManager has none
				// set.
				if(MonoSingleton<MainMenuManager>.instance.controlStageInf == null)
				{
					MonoSingleton<MainMenuManager>.instance.controlStageInf = MonoSingleton<MasterManager>.instance.ControlStageData;
				}
				
				MonoSingleton<SysDataMgr>.instance.battleMode = BATTLE_MODE.COTROL;
				
				MonoSingleton<NetServiceMgr>.instance.currStageIdx = 0;
				MonoSingleton<NetServiceMgr>.instance.stageSelect.chapter = 1;
				MonoSingleton<NetServiceMgr>.instance.stageSelect.stage = 0;
				MonoSingleton<NetServiceMgr>.instance.stageSelect.area = 1;
				
				for(int i = 0 ; i < 6; i++)
				{
					MonoSingleton<NetServiceMgr>.instance.myDeckInfo.characDeckID[SetDeckSystem.setDeckNumber,i] = MonoSingleton<NetServiceMgr>.instance.myDeckInfo.characDeckID[0,i];
					MonoSingleton<NetServiceMgr>.instance.myDeckInfo.characDeckSlot[SetDeckSystem.setDeckNumber,i] = MonoSingleton<NetServiceMgr>.instance.myDeckInfo.characDeckSlot[0,i];
				}
				
				MonoSingleton<SysDataMgr>.instance.preLoadedSceneName = "3.MainMenu";
				
				MonoSingleton<SysDataMgr>.instance.nextSceneName = "5.GameScene";
				MonoSingleton<SysDataMgr>.instance.LoadLevel("4.Loading");
				
				this.phaseNum = T_PHASE_NUM.PHASE_60;
				break;
			}
			// These phases block every click regardless of the clicked name.
			case T_PHASE_NUM.PHASE_21 :
			case T_PHASE_NUM.PHASE_22 :
			case T_PHASE_NUM.PHASE_23 :
			case T_PHASE_NUM.PHASE_24 :
			case T_PHASE_NUM.PHASE_26 :
			case T_PHASE_NUM.PHASE_27 :
			case T_PHASE_NUM.PHASE_29 :
			case T_PHASE_NUM.PHASE_30 :
			case T_PHASE_NUM.PHASE_32 :
			case T_PHASE_NUM.PHASE_34 :
			case T_PHASE_NUM.PHASE_35 :
			case T_PHASE_NUM.PHASE_36 :
			case T_PHASE_NUM.PHASE_60 :
			case T_PHASE_NUM.PHASE_61 :
			case T_PHASE_NUM.PHASE_62 :
			case T_PHASE_NUM.PHASE_96 :
			case T_PHASE_NUM.PHASE_32_1 :
			case T_PHASE_NUM.PHASE_32_2 :
			case T_PHASE_NUM.PHASE_32_3 :
			
			{
				return true;
			}
			
			// Accepts either Sk1 or Sk3 and, unlike most phases, does not set
			// currEnableClickObjName.
			case T_PHASE_NUM.PHASE_25: 
			{
				if( MonoSingleton<SysDataMgr>.instance.eventTrigCickObjName != "Sk1" &&
					MonoSingleton<SysDataMgr>.instance.eventTrigCickObjName != "Sk3")
				{
					return true;
				}
				
				break;
			}
			
			case T_PHASE_NUM.PHASE_28 :
			{
				MonoSingleton<SysDataMgr>.instance.currEnableClickObjName = "CharacSlot1";
				
				if(MonoSingleton<SysDataMgr>.instance.eventTrigCickObjName != "CharacSlot1")
				{
					return true;
				}
				else 
				{
					this.cursorObj.SetActive(false);
				}
				
				// An accepted CharacSlot1 starts the player's first battle turn; phaseNum is left
				// unchanged here, and PHASE_31 below does the same for Sk1.
				MonoSingleton<BattleMgr>.instance.StartMyFirstTurn();
				
				break;
			}
			
			case T_PHASE_NUM.PHASE_31 :
			{
				MonoSingleton<SysDataMgr>.instance.currEnableClickObjName = "Sk1";
				
				if(MonoSingleton<SysDataMgr>.instance.eventTrigCickObjName != "Sk1")
				{
					return true;
				}
				else 
				{
					this.cursorObj.SetActive(false);
				}
				
				MonoSingleton<BattleMgr>.instance.StartMyFirstTurn();
				
				break;
			}
			
			case T_PHASE_NUM.PHASE_41 :
			{
				MonoSingleton<SysDataMgr>.instance.currEnableClickObjName = "1GachaBtn";
				
				if(MonoSingleton<SysDataMgr>.instance.eventTrigCickObjName != "1GachaBtn")
				{
					return true;
				}
				else 
				{
					this.cursorObj.SetActive(false);
				}
				
				// An accepted gacha click turns on uiAllButtonLock, so later calls block at the
				// global lock check. Then currGachaMgr is set to 7 and the tutorial gacha request
				// is sent with 3; LateUpdate's PHASE_41 branch opens UI_GetCha once when a
				// tutorial-result reply arrives.
				MonoSingleton<SysDataMgr>.instance.uiAllButtonLock = true;
				
				this.OffCursor();
				
				MonoSingleton<NetServiceMgr>.instance.currGachaMgr = 7;
				
				MonoSingleton<NetServiceMgr>.instance.SendTutorialGacha(3);
				
				break;
			}
			
			case T_PHASE_NUM.PHASE_45 :
			{
				// Blocks unless the clicked name is one of "0" to "4" or a popup is open. Example:
				// a click on "2" with popupNum 0 passes and the cursor stays visible, while any
				// click with a popup open passes and hides the cursor.
				if( MonoSingleton<SysDataMgr>.instance.eventTrigCickObjName != "0" &&
					MonoSingleton<SysDataMgr>.instance.eventTrigCickObjName != "1" &&
					MonoSingleton<SysDataMgr>.instance.eventTrigCickObjName != "2" &&
					MonoSingleton<SysDataMgr>.instance.eventTrigCickObjName != "3" &&
					MonoSingleton<SysDataMgr>.instance.eventTrigCickObjName != "4" &&
					(int)MonoSingleton<PopupWinManager>.instance.popupNum == 0)
				{
					return true;
				}
				else if((int)MonoSingleton<PopupWinManager>.instance.popupNum != 0)
				{
					this.cursorObj.SetActive(false);
				}
				
				break;
			}
			
			case T_PHASE_NUM.PHASE_63 :
			{
				MonoSingleton<SysDataMgr>.instance.currEnableClickObjName = "SpeedButton";
				
				if(MonoSingleton<SysDataMgr>.instance.eventTrigCickObjName != "SpeedButton")
				{
					return true;
				}
				else 
				{
					this.cursorObj.SetActive(false);
				}
				
				// An accepted SpeedButton clears the latch, starts the battle and moves to
				// PHASE_64.
				this.sendTutoResult = false;
				MonoSingleton<BattleMgr>.instance.StartBattle();
				
				this.phaseNum = T_PHASE_NUM.PHASE_64;
				
				break;
			}
			
			case T_PHASE_NUM.PHASE_64 :
			case T_PHASE_NUM.PHASE_65 :
			{
				MonoSingleton<SysDataMgr>.instance.currEnableClickObjName = "OptButton";
				
				// The test is inverted here: only OptButton is blocked, and every other click
				// passes.
				if( MonoSingleton<SysDataMgr>.instance.eventTrigCickObjName == "OptButton")
				{
					return true;
				}
				
				break;
			}
			case T_PHASE_NUM.PHASE_82 :
			{
				// Two presses in sequence: AutoSetButton sets autoTeamSet and moves the cursor to
				// the OK position through SetCursor, then SetOKButton clears it, so the pair can
				// repeat.
				if(this.autoTeamSet == false)
				{
					MonoSingleton<SysDataMgr>.instance.currEnableClickObjName = "AutoSetButton";
					
					if(MonoSingleton<SysDataMgr>.instance.eventTrigCickObjName != "AutoSetButton")
					{
						return true;
					}
					
					this.autoTeamSet = true;
					SetCursor();
				}
				else
				{
					MonoSingleton<SysDataMgr>.instance.currEnableClickObjName = "SetOKButton";
					if(MonoSingleton<SysDataMgr>.instance.eventTrigCickObjName != "SetOKButton") return true;
					
					this.autoTeamSet = false;
				}
				break;
			}
			case T_PHASE_NUM.PHASE_85 :
			{
				//보스등장시 자동재시작.
				if(MonoSingleton<SysDataMgr>.instance.loadedLevelName == "3.MainMenu")
				{
					this.sendTutoResult = false;
					this.cursorObj.SetActive(false);
					
					MonoSingleton<NetServiceMgr>.instance.stageSelect.chapter = 2;
					MonoSingleton<NetServiceMgr>.instance.stageSelect.stage = 1;
					MonoSingleton<NetServiceMgr>.instance.stageSelect.area = 1;
					
					MonoSingleton<SysDataMgr>.instance.preLoadedSceneName = "3.MainMenu";
				
					MonoSingleton<SysDataMgr>.instance.nextSceneName = "5.GameScene";
					MonoSingleton<SysDataMgr>.instance.LoadLevel("4.Loading");
				}
				else
				{
					MonoSingleton<SysDataMgr>.instance.currEnableClickObjName = "OptButton";
				
					if( MonoSingleton<SysDataMgr>.instance.eventTrigCickObjName == "OptButton")
					{
						return true;
					}
				}
				
				break;
			}
			
			case T_PHASE_NUM.PHASE_91 :
			{
				MonoSingleton<SysDataMgr>.instance.currEnableClickObjName = "Button4";
				
				if(MonoSingleton<SysDataMgr>.instance.eventTrigCickObjName != "Button4")
				{
					return true;
				}
				
				break;
			}
			
			case T_PHASE_NUM.PHASE_92 :
			{
				MonoSingleton<SysDataMgr>.instance.currEnableClickObjName = "Button1";
				
				if(MonoSingleton<SysDataMgr>.instance.eventTrigCickObjName != "Button1")
				{
					return true;
				}
				
				// PHASE_92, 93 and 94 form a chain in which each accepted button advances one
				// phase and places the cursor; 93 to 95 share the position (-2.5, 2.5).
				this.SetCursor();
				this.phaseNum = T_PHASE_NUM.PHASE_93;
				break;
			}
			
			case T_PHASE_NUM.PHASE_93 :
			{
				MonoSingleton<SysDataMgr>.instance.currEnableClickObjName = "Button2";
				
				if(MonoSingleton<SysDataMgr>.instance.eventTrigCickObjName != "Button2")
				{
					return true;
				}
				
				this.SetCursor();
				this.phaseNum = T_PHASE_NUM.PHASE_94;
				break;
			}
			
			case T_PHASE_NUM.PHASE_94 :
			{
				MonoSingleton<SysDataMgr>.instance.currEnableClickObjName = "ClrButton";
				
				if(MonoSingleton<SysDataMgr>.instance.eventTrigCickObjName != "ClrButton")
				{
					return true;
				}
				
				// The stored click name is cleared because PHASE_95 expects the same ClrButton, so
				// it needs a fresh click instead of passing on the old value.
				MonoSingleton<SysDataMgr>.instance.eventTrigCickObjName = null;
				
				this.SetCursor();
				
				this.sendTutoResult = false;
				this.phaseNum = T_PHASE_NUM.PHASE_95;
				break;
			}
			
			case T_PHASE_NUM.PHASE_95 :
			{
				MonoSingleton<SysDataMgr>.instance.currEnableClickObjName = "ClrButton";
				
				if(MonoSingleton<SysDataMgr>.instance.eventTrigCickObjName != "ClrButton")
				{
					return true;
				}
				
				// Final press: hides the cursor, clears preLoadedSceneName and moves to PHASE_96,
				// which blocks every click.
				this.cursorObj.SetActive(false);
				MonoSingleton<SysDataMgr>.instance.preLoadedSceneName = null;
				this.phaseNum = T_PHASE_NUM.PHASE_96;
				break;
			}
		}
		// Reached by any phase whose rule passed, or that has no case at all.
		return false;
	}
	
	public void OffCursor()
	{
		this.cursorObj.SetActive(false);
	}
	
	/// <summary>
	/// World-space y of the cursor; the cursor object must still exist.
	/// </summary>
	public float GetCursorPosY()
	{
		return this.cursorObj.transform.position.y;
	}
	
	/// <summary>
	/// Makes the cursor visible and moves it to fixed world coordinates for the current phase;
	/// phases with no case keep the previous position. Some cases also advance the phase: PHASE_44
	/// to 45, PHASE_9 to 10 and PHASE_39 to 41. PHASE_25 instead hides the cursor again.
	/// </summary>
	public void SetCursor()
	{
		if(this.cursorObj.activeSelf == false)
		{
			this.cursorObj.SetActive(true);
		}
		
		switch(this.phaseNum)
		{
			case T_PHASE_NUM.PHASE_2 :
			{
				this.cursorObj.transform.position = new Vector3(-1.6f,-3.4f,0);
				break;
			}
			case T_PHASE_NUM.PHASE_3 :
			{
				this.cursorObj.transform.position = new Vector3(-1.6f,-3.4f,0);
				break;
			}
			case T_PHASE_NUM.PHASE_81 :
			case T_PHASE_NUM.PHASE_6 :
			{
				this.cursorObj.transform.position = new Vector3(-1.5f,-3.8f,0);
				break;
			}
			case T_PHASE_NUM.PHASE_8 :
			{
				if(this.sceneTalkObj.GetComponent<UI_ScenarioMod>().scenarioPageNum == 1)
				{
					this.cursorObj.transform.position = new Vector3(1.5f,-3.8f,0);
				}
				else
				{
					this.cursorObj.transform.position = new Vector3(1.8f,-1.5f,0);
				}
				
				break;
			}
			
			case T_PHASE_NUM.PHASE_44 :
			{
				this.cursorObj.transform.position = new Vector3(-1.8f,1f,0);
				this.phaseNum = T_PHASE_NUM.PHASE_45;
				break;
			}
			
			case T_PHASE_NUM.PHASE_50 :
			{
				this.cursorObj.transform.position = new Vector3(1.5f,-3.8f,0);
				break;
			}
			case T_PHASE_NUM.PHASE_9 :
			{
				this.cursorObj.transform.position = new Vector3(1.6f,-0.4f,0);
				this.phaseNum = T_PHASE_NUM.PHASE_10;
				break;
			}
			
			case T_PHASE_NUM.PHASE_51 :
			{
				this.cursorObj.transform.position = new Vector3(1.6f,0.2f,0);
				break;
			}
			case T_PHASE_NUM.PHASE_82 :
			{
				if(this.autoTeamSet == false)
				{
					this.cursorObj.transform.position = new Vector3(1.6f,-0.4f,0);
				}
				else
				{
					this.cursorObj.transform.position = new Vector3(1.5f,-3.8f,0);
				}
				break;
			}
			case T_PHASE_NUM.PHASE_83 :
			case T_PHASE_NUM.PHASE_54 :
			case T_PHASE_NUM.PHASE_10 :
			{
				this.cursorObj.transform.position = new Vector3(2.1f,1.3f,0);
				break;
			}
			
			case T_PHASE_NUM.PHASE_11 :
			{
				this.cursorObj.transform.position = new Vector3(2.1f,1.3f,0);
				break;
			}
			
			
			case T_PHASE_NUM.PHASE_12 :
			{
				this.cursorObj.transform.position = new Vector3(0,-3.8f,0);
				break;
			}
			
			case T_PHASE_NUM.PHASE_53 :
			{
				this.cursorObj.transform.position = new Vector3(0,-3.8f,0);
				break;
			}
			
			case T_PHASE_NUM.PHASE_24 :
			{
				this.cursorObj.transform.position = new Vector3(-1.5f,-3.6f,0);
				// Adds a looping tween that slides the cursor between x -1.5 and x 1.5 at y -3.6,
				// taking 1 second per leg; the PHASE_25 case destroys that TweenPosition
				// component.
				TweenPosition.Begin(this.cursorObj, 1.0f, new Vector3(1.5f,-3.6f,0)).style = UITweener.Style.Loop;
				break;
			}
			
			case T_PHASE_NUM.PHASE_25 :
			{
				Destroy(this.cursorObj.GetComponent<TweenPosition>());
				this.cursorObj.SetActive(false);
				break;
			}
			
			case T_PHASE_NUM.PHASE_27 :
			{
				this.cursorObj.transform.position = new Vector3(1.4f,-2.5f,0);
				break;
			}
			
			case T_PHASE_NUM.PHASE_30 :
			{
				this.cursorObj.transform.position = new Vector3(-2.3f,-3.5f,0);
				break;
			}
			
			case T_PHASE_NUM.PHASE_32_1 :
			{
				this.cursorObj.transform.position = new Vector3(0f,2.3f,0);
				break;
			}
			
			case T_PHASE_NUM.PHASE_39 :
			{
				// Needs an object named GachaPanel with UI_GachaMain in the scene; it switches the
				// panel to its secret tab before the cursor is placed and the phase moves to
				// PHASE_41.
				GameObject g = GameObject.Find("GachaPanel");
				g.GetComponent<UI_GachaMain>().SecretTab();
				
				this.cursorObj.transform.position = new Vector3(-1.5f,-3.5f,0);
				this.phaseNum = T_PHASE_NUM.PHASE_41;
				break;
			}
			case T_PHASE_NUM.PHASE_45 :
			{
				this.cursorObj.transform.position = new Vector3(-1.8f,1f,0);
				break;
			}
			
			case T_PHASE_NUM.PHASE_62 :
			{
				this.cursorObj.transform.position = new Vector3(-2.4f,-2.8f,0);
				break;
			}
			
			case T_PHASE_NUM.PHASE_90 :
			{
				this.cursorObj.transform.position = new Vector3(2.4f,-1.9f,0);
				break;
			}
			
			case T_PHASE_NUM.PHASE_91 :
			{
				this.cursorObj.transform.position = new Vector3(-1.2f,-4f,0);
				break;
			}
			
			case T_PHASE_NUM.PHASE_92 :
			{
				this.cursorObj.transform.position = new Vector3(2f,-4f,0);
				break;
			}
			case T_PHASE_NUM.PHASE_93 :
			case T_PHASE_NUM.PHASE_94 :
			case T_PHASE_NUM.PHASE_95 :
			{
				this.cursorObj.transform.position = new Vector3(-2.5f,2.5f,0);
				break;
			}
		}
	}
	
	/// <summary>
	/// Acts only while no popup is open (popupNum 0). The first time, it opens the TALK_MODE popup,
	/// looks up the object named UI_ScenarioMod, keeps it across loads and clears loadTalkObj so
	/// LateUpdate does not load a second copy. Later calls reuse that object: mark the popup as
	/// TALK_MODE, hide the black backdrop, reactivate it and call its Start again.
	/// </summary>
	public void ReStartTalkMode()
	{
		if((int)MonoSingleton<PopupWinManager>.instance.popupNum == 0)
		{
			if(this.sceneTalkObj == null)
			{
				MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.TALK_MODE,POPUP_TYPE.CLR,0,0,POPUP_REQ_LOCALE.MAIN_MENU,string.Empty,"TALK_MODE",false);
				this.sceneTalkObj = GameObject.Find("UI_ScenarioMod");
				Object.DontDestroyOnLoad(this.sceneTalkObj);
				this.loadTalkObj = false;
			}
			else
			{
				MonoSingleton<PopupWinManager>.instance.popupNum = POPUP_NUMBER.TALK_MODE;
				MonoSingleton<PopupWinManager>.instance.backBlackObj.SetActive(false);
				this.sceneTalkObj.SetActive(true);
				this.sceneTalkObj.GetComponent<UI_ScenarioMod>().Start();
			}
		}
	}
	
	/// <summary>
	/// Similar to the reuse branch of ReStartTalkMode, but it shows the backdrop, calls
	/// ReActiveTalkMode and does not check popupNum, so sceneTalkObj must already exist.
	/// </summary>
	public void SetActiveTalkMode()
	{
		this.OffCursor();
		MonoSingleton<PopupWinManager>.instance.popupNum = POPUP_NUMBER.TALK_MODE;
	 	MonoSingleton<PopupWinManager>.instance.backBlackObj.SetActive(true);
		this.sceneTalkObj.SetActive(true);
		this.sceneTalkObj.GetComponent<UI_ScenarioMod>().ReActiveTalkMode();
	}
	
	void LateUpdate()
	{
		// A reply is recognised by protocol "C_TUTE_RESULT_RET" together with showPopupNum 10.
		// Progress is saved and showPopupNum is reset so the reply is handled only once. The
		// branch then returns, skipping the per-frame switch and the talk-object load for this
		// frame.
		if(MonoSingleton<NetServiceMgr>.instance.currProtocol == "C_TUTE_RESULT_RET" && 
			MonoSingleton<NetServiceMgr>.instance.showPopupNum == 10)
		{
			MonoSingleton<NetServiceMgr>.instance.SaveTuto();
				
			MonoSingleton<NetServiceMgr>.instance.showPopupNum = 0;
			
   	        switch(this.phaseNum)
		    {
				case T_PHASE_NUM.PHASE_3 :
				{
					this.cursorObj.SetActive(false);
					
					// Builds five pickup entries from the first five cards of myCardDeck, which
					// must hold at least five. Entry 0 gets grade 3 and the rest grade 2; epoc,
					// opt2 and opt3 are zero. UI_GetCha then opens and the phase moves to PHASE_4.
					MonoSingleton<NetServiceMgr>.instance.getChaMulti = new CSGetChaMulti[5];
					
					for(int i = 0; i < 5; i++)
					{
						MonoSingleton<NetServiceMgr>.instance.getChaMulti[i] = new CSGetChaMulti();
						MonoSingleton<NetServiceMgr>.instance.getChaMulti[i].item =  MonoSingleton<NetServiceMgr>.instance.myCardDeck[i].id;
						MonoSingleton<NetServiceMgr>.instance.getChaMulti[i].slot = MonoSingleton<NetServiceMgr>.instance.myCardDeck[i].slot;
						
						if(i == 0)
						{
							MonoSingleton<NetServiceMgr>.instance.getChaMulti[i].grade = 3;
							
						}
						else
						{
							MonoSingleton<NetServiceMgr>.instance.getChaMulti[i].grade = 2;
						}
						MonoSingleton<NetServiceMgr>.instance.getChaMulti[i].epoc = 0;
						MonoSingleton<NetServiceMgr>.instance.getChaMulti[i].opt1 = MonoSingleton<NetServiceMgr>.instance.myCardDeck[i].opt1;
						MonoSingleton<NetServiceMgr>.instance.getChaMulti[i].opt2 = 0;
						MonoSingleton<NetServiceMgr>.instance.getChaMulti[i].opt3 = 0;
					}
					
					GameObject g = MonoSingleton<CommonFunction>.instance.GetResPrefab("MenuPrefab/UI_GetCha");
					g.name = "UI_GetCha";
					
					this.phaseNum = T_PHASE_NUM.PHASE_4;
					
					break;
				}
				case T_PHASE_NUM.PHASE_33 :
				{
					// The PHASE_33 reply moves to PHASE_35, whose per-frame case does nothing.
					this.phaseNum = T_PHASE_NUM.PHASE_35;
					
					break;
				}
				
				case T_PHASE_NUM.PHASE_41 :
				{
					// The latch keeps the window from opening twice if another matching reply
					// arrives in the same phase.
					if(this.sendTutoResult == false)
					{
						GameObject g = MonoSingleton<CommonFunction>.instance.GetResPrefab("MenuPrefab/UI_GetCha");
						g.name = "UI_GetCha";
						this.sendTutoResult = true;
					}
					break;
				}
				case T_PHASE_NUM.PHASE_67 :
				{
					if(this.sendTutoResult == false)
					{
						// Adds a character with the fixed arguments shown, then runs BattleWin as
						// a coroutine owned by this component, so it stops if this GameObject is
						// disabled or destroyed.
						MonoSingleton<NetServiceMgr>.instance.PushMyCharacInven(100117,7,3, 1,0, 1046, 0,0);
						
						this.sendTutoResult = true;
						
						StartCoroutine(MonoSingleton<BattleMgr>.instance.BattleWin());
					}
					
					break;
				}
				case T_PHASE_NUM.PHASE_85 :
				{
					if(this.sendTutoResult == false)
					{
						GameObject g = GameObject.Find("UI_CutIn");
						g.GetComponent<UI_CutIn>().RestartBattle_BossDead();
						this.sendTutoResult = true;
					}
					
					break;
				}
				case T_PHASE_NUM.PHASE_97 :
				{
					if(this.sendTutoResult == false)
					{
						this.sendTutoResult = true;
						
						// Walks five reward entries. Zero IDs are skipped, IDs strictly between
						// 100000 and 200000 go to the character inventory with slot, grade and the
						// shared card options, and all others go to the item inventory with their
						// counts. Example: 150000 becomes a character, while 100000 and 200000
						// become items. Two tickets are then added, the reward popup opens and the
						// phase moves to PHASE_98.
						for(int i = 0; i < 5; i++)
						{
							if(MonoSingleton<NetServiceMgr>.instance.getRewardItemID[i] == 0) continue;
							
							if( MonoSingleton<NetServiceMgr>.instance.getRewardItemID[i] > 100000 &&
								MonoSingleton<NetServiceMgr>.instance.getRewardItemID[i] < 200000)
							{
								MonoSingleton<NetServiceMgr>.instance.PushMyCharacInven(MonoSingleton<NetServiceMgr>.instance.getRewardItemID[i], 
  						  			MonoSingleton<NetServiceMgr>.instance.getRewardSlots[i], MonoSingleton<NetServiceMgr>.instance.getRewardGrades[i],
  		    			        	1,0,
  						      		MonoSingleton<NetServiceMgr>.instance.getRewardCardOp1, 
  				                    MonoSingleton<NetServiceMgr>.instance.getRewardCardOp2,
  				                    MonoSingleton<NetServiceMgr>.instance.getRewardCardOp3);
							}
							else
							{
								MonoSingleton<NetServiceMgr>.instance.PushItemInven(MonoSingleton<NetServiceMgr>.instance.getRewardSlots[i], 
  						  			MonoSingleton<NetServiceMgr>.instance.getRewardItemID[i], MonoSingleton<NetServiceMgr>.instance.getRewardCnts[i]);
							}
						}
						
				    	MonoSingleton<NetServiceMgr>.instance.PushTicketToCode(800001, 1);
						MonoSingleton<NetServiceMgr>.instance.PushTicketToCode(800003, 1);
				    	MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.COMMON_ITEM_REWARD,POPUP_TYPE.CLR,0,0,POPUP_REQ_LOCALE.MAIN_MENU,string.Empty,"COMMON_ITEM_REWARD",true);
						
						MonoSingleton<SysDataMgr>.instance.preLoadedSceneName = null;
						
						this.phaseNum = T_PHASE_NUM.PHASE_98;
					}
					break;
				}
			}
			
			return;
		}
		
		// Runs only on frames without a reply. Most branches wait for the main menu scene, for no
		// effect animation to be playing, or for popupNum 0.
		switch(this.phaseNum)
		{
			
			case T_PHASE_NUM.PHASE_2 :
			{
				if(MonoSingleton<SysDataMgr>.instance.loadedLevelName == "3.MainMenu" &&
					this.sceneTalkObj == null)
				{
					this.ReStartTalkMode();
				}
				break;
			}
			case T_PHASE_NUM.PHASE_4 : 
			{
				if(MonoSingleton<SysDataMgr>.instance.loadedLevelName == "3.MainMenu" &&
					MonoSingleton<SysDataMgr>.instance.fxAnimScenePlaying == false)
				{
					this.ReStartTalkMode();
					this.phaseNum = T_PHASE_NUM.PHASE_5;
				}
				break;
			}
			case T_PHASE_NUM.PHASE_6 : 
			{
				if(MonoSingleton<SysDataMgr>.instance.loadedLevelName == "3.MainMenu" &&
					MonoSingleton<SysDataMgr>.instance.fxAnimScenePlaying == false)
				{
					// Opens combat sub-page 4, switches the bottom menu of the UI_MainMenu object
					// found by name, places the cursor and moves to PHASE_7, where CheckButtonLock
					// expects AutoSetButton.
					MonoSingleton<MainMenuManager>.instance.combatPlaceSubPageNum = 4;
					
					GameObject g = GameObject.Find("UI_MainMenu");
					g.GetComponent<UI_MainMenu>().SetBottomMenu(1);
					
					this.SetCursor();
					this.phaseNum = T_PHASE_NUM.PHASE_7;
				}
				break;
			}
			case T_PHASE_NUM.PHASE_21 :
			case T_PHASE_NUM.PHASE_61 :
			{
				// Retried each frame while no popup is open; in its reuse branch ReStartTalkMode
				// sets popupNum, which stops the repeat.
				if((int)MonoSingleton<PopupWinManager>.instance.popupNum == 0)
				{
					this.ReStartTalkMode();
					this.cursorObj.SetActive(false);
				}
				break;
			}
			case T_PHASE_NUM.PHASE_23 :
			{
				if((int)MonoSingleton<PopupWinManager>.instance.popupNum == 0)
				{
					// Creates a new cursor with the same setup as Start before reopening talk
					// mode.
					this.cursorObj = MonoSingleton<CommonFunction>.instance.GetResPrefab("TutoData/TutoCursor2");
					this.cursorObj.name = "TutoCursor";
					this.cursorObj.SetActive(false);
					DontDestroyOnLoad(this.cursorObj);
					
					this.ReStartTalkMode();
				}
				break;
			}
			case T_PHASE_NUM.PHASE_27 :
			case T_PHASE_NUM.PHASE_30 :
			{
				// Called every frame; ReStartTalkMode itself does nothing while a popup is open.
				this.ReStartTalkMode();
				break;
			}
			
			case T_PHASE_NUM.PHASE_32_1 :
			{
				if((int)MonoSingleton<PopupWinManager>.instance.popupNum == 0)
				{
					this.ReStartTalkMode();
					this.cursorObj.SetActive(false);
				}
				break;
			}
			
			case T_PHASE_NUM.PHASE_33 :
			{
				if((int)MonoSingleton<PopupWinManager>.instance.popupNum == 0)
				{
					// The latch sends tutorial result 2 once, and the reply branch above then
					// moves to PHASE_35.
					if(this.sendTutoResult == false)
					{
						MonoSingleton<NetServiceMgr>.instance.SendTute_Result(2);
						this.sendTutoResult = true;
					}
				}
				break;
			}
			
			case T_PHASE_NUM.PHASE_35 :
			{
				break;
			}
			
			case T_PHASE_NUM.PHASE_37 :
			{
				if(	MonoSingleton<SysDataMgr>.instance.loadedLevelName == "3.MainMenu" &&
					(int)MonoSingleton<PopupWinManager>.instance.popupNum == 0)
				{
					this.OffCursor();
					this.ReStartTalkMode();
					
					this.cursorObj.SetActive(false);
				}
				break;
			}
	
			case T_PHASE_NUM.PHASE_39 :
			{
				// Runs once: SetCursor's PHASE_39 case opens the secret gacha tab and changes the
				// phase to PHASE_41.
				this.sendTutoResult = false;
				this.SetCursor();
				break;
			}
			
			case T_PHASE_NUM.PHASE_40 :
			{
				if(	MonoSingleton<SysDataMgr>.instance.loadedLevelName == "3.MainMenu")
				{
					if(this.phaseNum == T_PHASE_NUM.PHASE_39)
					{
						this.ReStartTalkMode();
					}
					else
					{
						this.sendTutoResult = false;
						this.SetCursor();
					}
				}
				break;
			}
			
			case T_PHASE_NUM.PHASE_42 :
			{
				if(	MonoSingleton<SysDataMgr>.instance.loadedLevelName == "3.MainMenu")
				{
					this.ReStartTalkMode();
				}
				break;
			}
			
			case T_PHASE_NUM.PHASE_43 :
			case T_PHASE_NUM.PHASE_80 :
			{
				if(	MonoSingleton<SysDataMgr>.instance.loadedLevelName == "3.MainMenu" &&
					MonoSingleton<SysDataMgr>.instance.fxAnimScenePlaying == false)
				{
					MonoSingleton<SysDataMgr>.instance.battleMode = BATTLE_MODE.SCENARIO;
					MonoSingleton<MainMenuManager>.instance.combatPlaceSubPageNum = 4;
					
					GameObject g = GameObject.Find("UI_MainMenu");
					g.GetComponent<UI_MainMenu>().SetBottomMenu(1);
					
					// PHASE_43 advances by one and places the cursor only if the new value is
					// PHASE_44, whose SetCursor case then moves on to PHASE_45. PHASE_80 clears
					// slot index 5 in deck rows 0, 1 and 2, advances by one and reopens talk mode.
					if(this.phaseNum == T_PHASE_NUM.PHASE_43)
					{
						this.phaseNum = (T_PHASE_NUM)((int)this.phaseNum + 1);
						
						if(this.phaseNum == T_PHASE_NUM.PHASE_44)
						{
							MonoSingleton<TutorialMgr>.instance.SetCursor();
						}
					}
					else
					{
						MonoSingleton<NetServiceMgr>.instance.myDeckInfo.characDeckID[0,5] = 0;
						MonoSingleton<NetServiceMgr>.instance.myDeckInfo.characDeckID[1,5] = 0;
						MonoSingleton<NetServiceMgr>.instance.myDeckInfo.characDeckID[2,5] = 0;
						
						this.phaseNum = (T_PHASE_NUM)((int)this.phaseNum + 1);
						this.ReStartTalkMode();
					}
				}
				
				break;
			}
			case T_PHASE_NUM.PHASE_50 :
			{
				// Places the cursor at the OK button position, then moves to PHASE_51, where
				// CheckButtonLock expects SetOKButton.
				this.SetCursor();
				this.phaseNum = T_PHASE_NUM.PHASE_51;
				break;
			}
			
			case T_PHASE_NUM.PHASE_86 :
			{
				this.ReStartTalkMode();
				break;
			}
			
			case T_PHASE_NUM.PHASE_90 :
			case T_PHASE_NUM.PHASE_96 :
			{
				if(	MonoSingleton<SysDataMgr>.instance.loadedLevelName == "3.MainMenu")
				{
					// Reopens talk mode in the main menu whenever the talk object is missing or
					// hidden.
					if(MonoSingleton<TutorialMgr>.instance.sceneTalkObj == null ||
						MonoSingleton<TutorialMgr>.instance.sceneTalkObj.activeSelf == false)
					{
						this.ReStartTalkMode();
					}
				}
				break;
			}
		}
		
		// Deferred load requested by StartTutorial. The prefab is instantiated hidden and kept
		// across loads, and clearing the flag stops repeats; ReStartTalkMode later reuses this
		// object instead of opening a new popup.
		if(this.loadTalkObj == true && this.sceneTalkObj == null)
		{
			this.sceneTalkObj = MonoSingleton<CommonFunction>.instance.GetResPrefab("MenuPrefab/UI_ScenarioMod");
			this.sceneTalkObj.name = "UI_ScenarioMod";
			this.sceneTalkObj.SetActive(false);
			Object.DontDestroyOnLoad(this.sceneTalkObj);
			this.loadTalkObj = false;
		}
		
	}
}
