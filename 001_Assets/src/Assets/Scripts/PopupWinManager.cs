/*
 * Opens and closes every modal popup from one singleton. SetPopupMenu stores the requested number,
 * type, depth and texts in shared fields. It picks a prefab by popup number, or by the button type
 * found in the popup text table, and instantiates it under popupWindowRoot. To close a popup, code
 * sets popupNum to NONE, often from the delayed AutoClose or NetErrorClose coroutines, and
 * LateUpdate then destroys the popup objects. LateUpdate also turns network errors into popups,
 * advances the in-app purchase restore state after lobby authentication, and dismisses touch
 * popups on a tap outside them. Information tutorials already shown are remembered in a byte array
 * saved to a local file.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using JsonFx.Json;
using QualaNor;
using QualaNor.TemplatePattern;

public class PopupWinManager : MonoSingleton<PopupWinManager>
{
	/// <summary>
	/// One row of the popup text table, filled by JsonReader from the text asset loaded in Start.
	/// Key is what SetPopupMenu receives as mContext. Btn_Type can pick a generic layout; values 1
	/// and 6 are acted on. Text_JP is the body text that GetPopupContext returns.
	/// </summary>
	public class CSPopupText
	{
		public string Key;
		public byte Btn_Type;
		public string Text_JP;
	}

	/// <summary>
	/// Current popup state. NONE in popupNum means no popup is open, and LateUpdate closes the
	/// window and hides the backdrop as soon as it sees NONE. type decides whether a tap on empty
	/// space dismisses the popup.
	/// </summary>
	public POPUP_TYPE type = POPUP_TYPE.NONE;
	public POPUP_NUMBER popupNum = POPUP_NUMBER.NONE;
	public POPUP_REQ_LOCALE rqLocation = POPUP_REQ_LOCALE.NONE;
	/// <summary>
	/// Used for resolution setup in Start and for picking the clicked object in LateUpdate.
	/// </summary>
	public Camera popupCamera = null;
	
	/// <summary>
	/// Copied from the SetPopupMenu arguments. Before the prefab is instantiated, titleContext and
	/// popupContext may be replaced by localized text or by a composed message.
	/// </summary>
	[HideInInspector] public int panelDepth = 0;
	[HideInInspector] public string titleContext;
	[HideInInspector] public string popupContext;
	
	/// <summary>
	/// Parent of all instantiated popup prefabs. ClosePopupWindow and many SetPopupMenu branches
	/// clear its children first, while other branches stack a new popup on top of those already
	/// there.
	/// </summary>
	public GameObject popupWindowRoot = null;
	/// <summary>
	/// Dimming backdrop. It follows the mBack argument and is hidden whenever popupNum is NONE,
	/// TALK_MODE or INFORM_MODE.
	/// </summary>
	public GameObject backBlackObj = null;
	public GameObject characDetailObj = null;
	/// <summary>
	/// Connecting indicator, switched on and off by ConnectingAnimation at the end of LateUpdate.
	/// </summary>
	public GameObject netConnectedObj = null;
	public GameObject tmpPopupObj;
	public int selectIndex = 0;
	/// <summary>
	/// Set to the tutorial index by the INFORM_MODE branch and appended to the OK_GOHOME text, so
	/// it keeps a value between calls.
	/// </summary>
	public int addInfNumber = 0;
	[HideInInspector] public bool GradeUp = true;
	
	[HideInInspector] public CSCardFull cardFullInf = null;
	/// <summary>
	/// Cleared in Start; when set, a CARD_DETAIL popup hides the last recorded list popup before
	/// opening.
	/// </summary>
	[HideInInspector] public bool popupDirectCardFull = false;
	
	/// <summary>
	/// One flag per information tutorial, indexed by the mCommonType passed with INFORM_MODE; 1
	/// means the tutorial has been shown. Loaded by LoadInfoTuto in Start and written back by
	/// SaveInfoTuto.
	/// </summary>
	public byte[] informInfoPopupView;
	public bool IsNextPopUp = false;
	[HideInInspector] public int BuyPopupSelectedID;
	
	/// <summary>
	/// Null until Start deserializes it, so GetPopupContext, GetPopupBtnType and SetPopupMenu
	/// depend on Start having run.
	/// </summary>
	private PopupWinManager.CSPopupText[] popupText = null;
	/// <summary>
	/// Name of the last deck setting, patrol or discover list popup, used by CARD_DETAIL to find
	/// that popup with GameObject.Find.
	/// </summary>
	private string tmpPopupName;
	public int evolveStoneID = 0;	

	[HideInInspector] public GameObject sceneTalkObj;

	/// <summary>
	/// True for 0.1 seconds after each SetPopupMenu call; DockingSoundWait sets and clears it.
	/// </summary>
	public bool DockingSound = false;
	/// <summary>
	/// Cleared when a RECIEVE_DX_BONUS popup is dismissed by tapping outside it.
	/// </summary>
	public bool saveLoginBonus = false;

	/// <summary>
	/// Runs once per object. It fits the popup camera to the screen, resets the state to NONE,
	/// parses the popup text table from the masters asset bundle and restores the tutorial flags.
	/// </summary>
	void Start()
	{
	
		CameraMgr.UpdateResolution(popupCamera);
		
		type = POPUP_TYPE.NONE;
		popupNum = POPUP_NUMBER.NONE;
		rqLocation = POPUP_REQ_LOCALE.NONE;
		
		TextAsset popupDat = ResourceManager.Get.LoadFromBundle<TextAsset>("Masters.assetBundle", "PopupDat.txt", false);
		popupText = JsonReader.Deserialize <PopupWinManager.CSPopupText[]>(popupDat.text);
		
		LoadInfoTuto();

		popupDirectCardFull = false;

		tmpPopupObj = null;

		// The common talk characters are loaded here only when the server target is IP_Inspection,
		// some info tutorial is still unseen, and none are loaded yet.
		if(SysDataMgr.instance.Get_Server_target == SERVER_TARGET.IP_Inspection)
		{
			if(!PopupWinManager.instance.CheckEndInform_Tutorial())
			{
				if(SysDataMgr.instance.commTalkCharac == null || SysDataMgr.instance.commTalkCharac.Length == 0)
					SysDataMgr.instance.LoadCommonTalkCharac(0);
			}
		}
	}

	/// <summary>
	/// Copies the flags into a fixed 26-byte buffer and stores it under INFOTUTO.dat with
	/// NGUITools.Save. byteIndex is passed by reference so Utils.SetByte can move the write
	/// position forward. Trailing bytes that are never written stay 0, which reads back as not
	/// shown.
	/// </summary>
	void SaveInfoTuto()
	{
		byte[] saveValue = new byte[26];
		int byteIndex = 0;
		for (int i = 0; i < informInfoPopupView.Length; i++)
			Utils.SetByte(saveValue, ref byteIndex, informInfoPopupView[i]);

		NGUITools.Save("INFOTUTO.dat", saveValue);
	}
	
	/// <summary>
	/// With no saved file, all 26 flags start at 0, meaning no tutorial shown yet. Otherwise the
	/// array takes the saved file's length and copies its contents byte for byte.
	/// </summary>
	void LoadInfoTuto()
	{
		byte[] loadValue = NGUITools.Load("INFOTUTO.dat");

		if (loadValue == null)
		{
			informInfoPopupView = new byte[26];
		}
		else
		{
			informInfoPopupView = new byte[loadValue.Length];
			for (int i = 0; i < loadValue.Length; i++)
				informInfoPopupView[i] = loadValue[i];
		}
	}

	/// <summary>
	/// Returns true only when every flag is non-zero, stopping at the first 0. Example: flags
	/// {1,1,0,...} return false at index 2. An empty array returns true.
	/// </summary>
	public bool CheckEndInform_Tutorial()
	{
		bool Flag = true;
		for (int i = 0; i < informInfoPopupView.Length; i++)
		{
			if( informInfoPopupView[i] == 0 )
			{
				Flag = false;
				break;
			}
		}
		return Flag;
	}
	
	/// <summary>
	/// Clears the click-check flag, hides the backdrop and destroys every child under the popup
	/// root. LateUpdate calls it when popupNum is NONE but popup objects remain.
	/// </summary>
	private void ClosePopupWindow()
	{
		SysDataMgr.instance.onClickCheck = false;
		backBlackObj.SetActive(false);
		CommonFunction.instance.DestoryAllChild(popupWindowRoot);
	}

	/// <summary>
	/// Reports whether input should be treated as blocked. While the tutorial manager exists and
	/// its phase has not ended, the tutorial's button lock alone decides. Otherwise it returns true
	/// for any of these: the global UI lock, a playing effect scene, a request sent or received but
	/// not finished, the second touch lock, or an open popup. It returns false only when none of
	/// them apply.
	/// </summary>
	public bool GetPopupSet()
	{
		if(TutorialMgr.instance != null && SysDataMgr.instance.phaseEnd == false)
		{
			return TutorialMgr.instance.CheckButtonLock();
		}
		else 
		{
			if (SysDataMgr.instance && SysDataMgr.instance.uiAllButtonLock)
				return true;
			if (SysDataMgr.instance && SysDataMgr.instance.fxAnimScenePlaying)
				return true;
			if (NetServiceMgr.instance)
			{
				if (NetServiceMgr.instance.state == NET_STATE.SENDED || NetServiceMgr.instance.state == NET_STATE.RECVED)
				{
					return true;
				}
			}
			if (SysDataMgr.instance && SysDataMgr.instance.nextTouchLock2)
				return true;
			if(popupNum == POPUP_NUMBER.NONE)
			{
				return false;
			}
		}
		
		return true;
	}

	/// <summary>
	/// Same checks as GetPopupSet, except that the first lock tested is nextTouchLock instead of
	/// uiAllButtonLock, so the global UI lock does not count here.
	/// </summary>
	public bool GetPopupSet2()
	{
		if(TutorialMgr.instance != null && SysDataMgr.instance.phaseEnd == false)
		{
			return TutorialMgr.instance.CheckButtonLock();
		}
		else 
		{
			if (SysDataMgr.instance && SysDataMgr.instance.nextTouchLock)
				return true;
			if (SysDataMgr.instance && SysDataMgr.instance.fxAnimScenePlaying)
				return true;
			if (NetServiceMgr.instance)
			{
				if (NetServiceMgr.instance.state == NET_STATE.SENDED || NetServiceMgr.instance.state == NET_STATE.RECVED)
				{
					return true;
				}
			}
			if (SysDataMgr.instance && SysDataMgr.instance.nextTouchLock2)
				return true;
			if(popupNum == POPUP_NUMBER.NONE)
			{
				return false;
			}
		}
		
		return true;
	}
	
	/// <summary>
	/// Linear search of the popup text table for the first row whose Key equals mKey. A missing key
	/// returns string.Empty, so composed messages still build, just without that part.
	/// </summary>
	public string GetPopupContext(string mKey)
	{
		int idx;
		
		for(idx = 0;idx < popupText.Length;idx++)
		{
			if(popupText[idx].Key == mKey) 
			{
				return popupText[idx].Text_JP;
			}
		}
		
		return string.Empty;
	}
	
	/// <summary>
	/// Same search, returning the row's button type. A missing key returns 0, which matches neither
	/// button-type branch of SetPopupMenu.
	/// </summary>
	private int GetPopupBtnType(string mKey)
	{
		int idx;
		
		for(idx = 0;idx < popupText.Length;idx++)
		{
			if(popupText[idx].Key == mKey) 
			{
				return popupText[idx].Btn_Type;
			}
		}
		
		return 0;
	}
	
	/// <summary>
	/// Opens the information talk scene only when no other popup is showing. It switches talk mode
	/// to INFORMATION and marks popupNum as INFORM_MODE, so LateUpdate keeps the backdrop hidden
	/// instead of closing the window. It then either creates the scenario UI once and keeps it
	/// across scene loads, or reactivates and restarts the kept copy.
	/// </summary>
	private void ReStartTalkMode()
	{
		if (PopupWinManager.instance.popupNum == POPUP_NUMBER.NONE)
		{
			SysDataMgr.instance.talkMode = TALK_MODE.INFORMATION;
			PopupWinManager.instance.popupNum = POPUP_NUMBER.INFORM_MODE;
			PopupWinManager.instance.backBlackObj.SetActive(false);
			
			if (sceneTalkObj == null)
			{
				sceneTalkObj = CommonFunction.instance.GetResPrefab("MenuPrefab/UI_ScenarioMod");
				sceneTalkObj.name = "UI_ScenarioMod";
				
				GameObject.DontDestroyOnLoad(sceneTalkObj);
			}
			else
			{
				sceneTalkObj.SetActive(true);
				sceneTalkObj.GetComponent<UI_ScenarioMod>().Start();
			}
			
		}
	}

	/// <summary>
	/// Waits until the end of the frame before calling ReStartTalkMode. By then the INFORM_MODE
	/// branch has already reset popupNum to NONE, so the check there passes unless another popup
	/// was opened later in the same frame.
	/// </summary>
	IEnumerator ShowInfoTutoPopup()
	{
		yield return new WaitForEndOfFrame();
		ReStartTalkMode();
	}

	/// <summary>
	/// Main entry for opening popups. The arguments are written to the shared fields before any
	/// prefab is instantiated. mContext is usually a key into the popup text table; mTitle is
	/// sometimes inserted into the message. Branches are tested in order and the first match wins.
	/// A key whose button type is 1 or 6 therefore takes precedence over every popup number tested
	/// after those checks.
	/// </summary>
	public void SetPopupMenu(POPUP_NUMBER mNumber, POPUP_TYPE mType, int mCommonType, int mDepth, POPUP_REQ_LOCALE mRq, string mTitle = "", string mContext = "", bool mBack = true)
	{
		GameObject tmpPopup = null;
		popupNum = mNumber;
		type = mType;
		panelDepth = mDepth;
		rqLocation = mRq;
		titleContext = mTitle;
		popupContext = mContext;
		// LateUpdate hides the backdrop again whenever popupNum is NONE, TALK_MODE or INFORM_MODE,
		// whatever mBack was.
		backBlackObj.SetActive(mBack);	

		// Started on every call, including calls that return early or create nothing.
		StartCoroutine(DockingSoundWait());
		
		// Branches that destroy the root's children first replace the current popup. Branches that
		// skip this add the new popup on top of any popup already shown.
		if(popupNum == POPUP_NUMBER.NEW_OR_LOAD)
		{
			CommonFunction.instance.DestoryAllChild(popupWindowRoot);
			
			tmpPopup = NGUITools.AddChild(popupWindowRoot, CommonFunction.instance.GetResourcesLoad("PopupPrefab/PopupGamePlaySelect") );
			tmpPopup.transform.localPosition = Vector3.zero;
		}
		else if(popupNum == POPUP_NUMBER.SELECT_NEW_GAME)
		{
			CommonFunction.instance.DestoryAllChild(popupWindowRoot);
			
			titleContext = SysDataMgr.instance.GetLocalText(365);
			popupContext = GetPopupContext(mContext);
			tmpPopup = NGUITools.AddChild(popupWindowRoot, CommonFunction.instance.GetResourcesLoad("PopupPrefab/PopupYesNo") );
			tmpPopup.transform.localPosition = Vector3.zero;
		}
		else if(popupNum == POPUP_NUMBER.TutorialQuestion)
		{
			CommonFunction.instance.DestoryAllChild(popupWindowRoot);
			
			tmpPopup = NGUITools.AddChild(popupWindowRoot, CommonFunction.instance.GetResourcesLoad("PopupPrefab/TutorialQuestion") );
			tmpPopup.transform.localPosition = Vector3.zero;
		}
		else if(popupNum == POPUP_NUMBER.TutorialStart)
		{
			CommonFunction.instance.DestoryAllChild(popupWindowRoot);
			
			titleContext = SysDataMgr.instance.GetLocalText(377);
			popupContext = GetPopupContext(mContext);
			tmpPopup = NGUITools.AddChild(popupWindowRoot, CommonFunction.instance.GetResourcesLoad("PopupPrefab/TutorialStart") );
			tmpPopup.transform.localPosition = Vector3.zero;
		}
		else if(popupNum == POPUP_NUMBER.TutorialSkip)
		{
			CommonFunction.instance.DestoryAllChild(popupWindowRoot);
			
			titleContext = SysDataMgr.instance.GetLocalText(377);
			popupContext = GetPopupContext(mContext);
			tmpPopup = NGUITools.AddChild(popupWindowRoot, CommonFunction.instance.GetResourcesLoad("PopupPrefab/TutorialSkip") );
			tmpPopup.transform.localPosition = Vector3.zero;
		}
		else if(popupNum == POPUP_NUMBER.TutorialAttention)
		{
			CommonFunction.instance.DestoryAllChild(popupWindowRoot);
			
			tmpPopup = NGUITools.AddChild(popupWindowRoot, CommonFunction.instance.GetResourcesLoad("PopupPrefab/TutorialAttention") );
			tmpPopup.transform.localPosition = Vector3.zero;
		}
		else if(mNumber == POPUP_NUMBER.GuildGetOutMember)
		{
			tmpPopup = NGUITools.AddChild(popupWindowRoot, CommonFunction.instance.GetResourcesLoad("PopupPrefab/PopupGuildGetOut") );
			tmpPopup.transform.localPosition = Vector3.zero;
		}
		else if (popupNum == POPUP_NUMBER.REVIEW)
		{
			CommonFunction.instance.DestoryAllChild(popupWindowRoot);
			
			titleContext = SysDataMgr.instance.GetLocalText(365);
			popupContext = GetPopupContext(mContext);
			tmpPopup = NGUITools.AddChild(popupWindowRoot, CommonFunction.instance.GetResourcesLoad("PopupPrefab/PopupReview") );
			tmpPopup.transform.localPosition = Vector3.zero;
		}
		else if (popupNum == POPUP_NUMBER.GoToCS)
		{
			CommonFunction.instance.DestoryAllChild(popupWindowRoot);
			
			tmpPopup = NGUITools.AddChild(popupWindowRoot, CommonFunction.instance.GetResourcesLoad("PopupPrefab/PopupGoToCS") );
			tmpPopup.transform.localPosition = Vector3.zero;
		}
		else if (popupNum == POPUP_NUMBER.NO_REVIEW)
		{
			CommonFunction.instance.DestoryAllChild(popupWindowRoot);
			
			tmpPopup = NGUITools.AddChild(popupWindowRoot, CommonFunction.instance.GetResourcesLoad("PopupPrefab/PopupNoReview") );
			tmpPopup.transform.localPosition = Vector3.zero;
		}
		else if (popupNum == POPUP_NUMBER.GET_GAME_DATA)
		{
			CommonFunction.instance.DestoryAllChild(popupWindowRoot);

			tmpPopup = NGUITools.AddChild(popupWindowRoot, CommonFunction.instance.GetResourcesLoad("PopupPrefab/PopupGetPlayerData") );
			tmpPopup.transform.localPosition = Vector3.zero;
		}
		else if (popupNum == POPUP_NUMBER.ETC_POINT_VIEW)
		{
			// These two branches return right after positioning, so the last line of the method
			// never resets their fixed offsets to the origin.
			popupContext = mContext;
			tmpPopup = NGUITools.AddChild(popupWindowRoot, CommonFunction.instance.GetResourcesLoad("PopupPrefab/PopupEtcPoint") );
			tmpPopup.transform.localPosition = new Vector3(30f, 308f, 0f);
			return;
		}
		else if (popupNum == POPUP_NUMBER.CASH_TOTAL_VIEW)
		{
			popupContext = mContext;
			tmpPopup = NGUITools.AddChild(popupWindowRoot, CommonFunction.instance.GetResourcesLoad("PopupPrefab/PopupCashTotal") );
			tmpPopup.transform.localPosition = new Vector3(30f, 332f, 0f);
			return;
		}
		else if (popupNum == POPUP_NUMBER.SELECT_END_TIME)
		{
			popupContext = mContext;
			tmpPopup = NGUITools.AddChild(popupWindowRoot, CommonFunction.instance.GetResourcesLoad("PopupPrefab/PopupSelectEnd") );
			tmpPopup.transform.localPosition = Vector3.zero;
		}
		else if(popupNum == POPUP_NUMBER.TALK_MODE)
		{
			// The scenario UI is created without being parented to the popup root and without
			// keeping a reference. popupNum stays TALK_MODE, which LateUpdate treats as open but
			// with the backdrop hidden.
			GameObject LevelTitlePrefab = CommonFunction.instance.GetResPrefab("MenuPrefab/UI_ScenarioMod");
			LevelTitlePrefab.name = "UI_ScenarioMod";
			return;
		}
		else if(popupNum == POPUP_NUMBER.StepUpGacha)
		{
			tmpPopup = NGUITools.AddChild(popupWindowRoot, CommonFunction.instance.GetResourcesLoad("PopupPrefab/PopupStepUpGacha") );
			return;
		}
		else if(popupNum == POPUP_NUMBER.EndGachaTime)
		{
			tmpPopup = NGUITools.AddChild(popupWindowRoot, CommonFunction.instance.GetResourcesLoad("PopupPrefab/PopupEndGacha") );
			return;
		}
		else if (popupNum == POPUP_NUMBER.INFORM_MODE)
		{
			// popupNum is reset to NONE at once, so this call opens nothing itself. The tutorial
			// at mCommonType is scheduled only when its flag is not 1 and no tutorial is running.
			// The flag is set and saved straight away, so each tutorial shows at most once, even
			// across restarts. mCommonType has to be a valid index into informInfoPopupView.
			popupNum = POPUP_NUMBER.NONE;
			
			if (informInfoPopupView[mCommonType] != 1 && SysDataMgr.instance.CheckTutorial() == false)
			{
				addInfNumber = mCommonType;
				StartCoroutine(this.ShowInfoTutoPopup());
				informInfoPopupView[mCommonType] = 1;
				SaveInfoTuto();
			}
			return;
		}
		else if(popupNum == POPUP_NUMBER.GUILD_WARNING_SUPPORTER_EXIST ||
				popupNum == POPUP_NUMBER.GUILD_WARNING_WORKER_EXIST ||
				popupNum == POPUP_NUMBER.GUILD_WARNING_SUP_WORK_EXIST )
		{
			// These warnings use the OK layout with the looked-up text and, unlike most branches,
			// leave existing popups in place.
			popupContext = GetPopupContext(mContext);
			tmpPopup = NGUITools.AddChild(popupWindowRoot, CommonFunction.instance.GetResourcesLoad("PopupPrefab/PopupOK") );
			tmpPopup.transform.localPosition = Vector3.zero;
			return;
		}
		else if(GetPopupBtnType(mContext) == 1)
		{
			if(popupWindowRoot.transform.childCount > 0)
			{
				CommonFunction.instance.DestoryAllChild(popupWindowRoot);
			}
			
			if(popupNum == POPUP_NUMBER.GET_GOLD)
			{
				popupContext = NetServiceMgr.instance.userProperty.getGold.ToString() + GetPopupContext(mContext);
			}
			else if(popupNum == POPUP_NUMBER.OK_GOHOME)
			{
				popupContext = GetPopupContext(mContext) + " +" + addInfNumber;
			}
			else if(popupNum == POPUP_NUMBER.PATROL_LEVEL_LIMIT)
			{
				popupContext = GetPopupContext(mContext) + SysDataMgr.instance.GetLocalText(163) + mTitle + SysDataMgr.instance.GetLocalText(358);
			}
			else if(popupNum == POPUP_NUMBER.NET_FAILED)
			{
				popupContext = GetPopupContext(mContext) + ":" + NetServiceMgr.instance.errorCode;
			}
			else if((popupNum == POPUP_NUMBER.NET_ERROR) && NetServiceMgr.instance.netDataError)
			{
				popupContext = GetPopupContext(mContext) + "\n" + NetServiceMgr.instance.netErrorText;
			}
			else if(popupNum == POPUP_NUMBER.HOUR5_USE)
			{
				popupContext = mTitle + GetPopupContext(mContext);
			}
			else if(popupNum == POPUP_NUMBER.SERVER_UPDATE1)
			{
				// Ignores the key and shows the message text held by the network manager.
				popupContext = NetServiceMgr.instance.commTotalMsg;
			}
			else
			{
				popupContext = GetPopupContext(mContext);
			}
			
			// The prefab is chosen separately from the text. Only three numbers get their own
			// prefab, and NO_WAKE_STONE also passes evolveStoneID to its component. The branch
			// returns before the final localPosition assignment.
			if(popupNum == POPUP_NUMBER.SCENARIO_INFO)
			{
				tmpPopup = NGUITools.AddChild(popupWindowRoot, CommonFunction.instance.GetResourcesLoad("PopupPrefab/PopupScnInfo") );
			}
			else if(popupNum == POPUP_NUMBER.SELL_OK)
			{
				tmpPopup = NGUITools.AddChild(popupWindowRoot, CommonFunction.instance.GetResourcesLoad("PopupPrefab/PopupItemNotice") );
			}
			else if(popupNum == POPUP_NUMBER.NO_WAKE_STONE)
			{
				tmpPopup = NGUITools.AddChild(popupWindowRoot, CommonFunction.instance.GetResourcesLoad("PopupPrefab/PopupEvolveStoneNotice") );
				tmpPopup.GetComponent<PopupEvolveStoneNotice>().evolveStoneID = evolveStoneID;
			}
			else
			{
				tmpPopup = NGUITools.AddChild(popupWindowRoot, CommonFunction.instance.GetResourcesLoad("PopupPrefab/PopupNotice") );
			}
			return;
		}
		else if(GetPopupBtnType(mContext) == 6)
		{
			// Same notice prefab as button type 1, but with the plain looked-up text and no
			// per-number composition.
			CommonFunction.instance.DestoryAllChild(popupWindowRoot);
			popupContext = GetPopupContext(mContext);
			tmpPopup = NGUITools.AddChild(popupWindowRoot, CommonFunction.instance.GetResourcesLoad("PopupPrefab/PopupNotice") );
			tmpPopup.transform.localPosition = Vector3.zero;
		}
		else if(popupNum == POPUP_NUMBER.NO_MATERIAL_CARD ||
				popupNum == POPUP_NUMBER.NO_MATERIAL_WAKE ||
				popupNum == POPUP_NUMBER.END_DISCOVER ||
				popupNum == POPUP_NUMBER.CONFIRM_RAID_START ||
				popupNum == POPUP_NUMBER.GUILD_WARNING3 ||
				popupNum == POPUP_NUMBER.GUILD_WARNING4 ||
				popupNum == POPUP_NUMBER.GAME_EXIT ||
				popupNum == POPUP_NUMBER.GOHOME_YES ||
				popupNum == POPUP_NUMBER.NO_STAMINA ||
				popupNum == POPUP_NUMBER.REQEMPTY )
		{
			if(popupNum != POPUP_NUMBER.GUILD_JOIN_CONFIRM)
				popupContext = GetPopupContext(mContext);
			tmpPopup = NGUITools.AddChild(popupWindowRoot, CommonFunction.instance.GetResourcesLoad("PopupPrefab/PopupYesNo") );
			tmpPopup.transform.localPosition = Vector3.zero;
		}
		else if(popupNum == POPUP_NUMBER.RETURN_CHARACTER_GETCHA )
		{
			if(popupNum != POPUP_NUMBER.GUILD_JOIN_CONFIRM)
			{
				popupContext = GetPopupContext(mContext);
				// The text is cut just before its first "※", and the experience for the current
				// character's grade is added on a new line. Example: "Return?※note" with a
				// gohomeExp entry of 120 becomes "Return?\n + 120".
				int idx = popupContext.IndexOf ("※");
				popupContext = popupContext.Substring(0,idx);
				
				popupContext += "\n + " 
					+ UI_CharacterInfo.gohomeExp [NetServiceMgr.instance.getCha.grade].ToString();
			}
			tmpPopup = NGUITools.AddChild(popupWindowRoot, CommonFunction.instance.GetResourcesLoad("PopupPrefab/PopupYesNo") );
			tmpPopup.transform.localPosition = Vector3.zero;
		}
		else if(popupNum == POPUP_NUMBER.GOHOME_WARNING )
		{
			popupContext = GetPopupContext(mContext);
			tmpPopup = NGUITools.AddChild(popupWindowRoot, CommonFunction.instance.GetResourcesLoad("PopupPrefab/PopupGoHomeError") );
			tmpPopup.transform.localPosition = Vector3.zero;
		}
		else if(popupNum == POPUP_NUMBER.GUILD_JOIN_CONFIRM)
		{
			tmpPopup = NGUITools.AddChild(popupWindowRoot, CommonFunction.instance.GetResourcesLoad("PopupPrefab/PopupGuildMail") );
			tmpPopup.transform.localPosition = Vector3.zero;
		}
		else if(popupNum == POPUP_NUMBER.CONFIRM_PATROL )
		{
			CommonFunction.instance.DestoryAllChild(popupWindowRoot);
			
			popupContext = GetPopupContext(mContext);
			tmpPopup = NGUITools.AddChild(popupWindowRoot, CommonFunction.instance.GetResourcesLoad("PopupPrefab/PopupYesNo") );
			tmpPopup.transform.localPosition = Vector3.zero;
		}
		else if(popupNum == POPUP_NUMBER.ITEM_SORT)
		{
			tmpPopup = NGUITools.AddChild(popupWindowRoot, CommonFunction.instance.GetResourcesLoad("PopupPrefab/PopupItemSort") );
			return;
		}
		else if(popupNum == POPUP_NUMBER.SELECTITEM_SELL)
		{
			CommonFunction.instance.DestoryAllChild(popupWindowRoot);
			
			popupContext = GetPopupContext(mContext);
			tmpPopup = NGUITools.AddChild(popupWindowRoot, CommonFunction.instance.GetResourcesLoad("PopupPrefab/PopupYesNo") );
			tmpPopup.transform.localPosition = Vector3.zero;
		}
		else if(popupNum == POPUP_NUMBER.GAME_NOTICE)
		{
			CommonFunction.instance.DestoryAllChild(popupWindowRoot);
			
			tmpPopup = NGUITools.AddChild(popupWindowRoot, CommonFunction.instance.GetResourcesLoad("PopupPrefab/PopupGameNotice") );
		}
		else if(popupNum == POPUP_NUMBER.GAME_OPTION)
		{
			CommonFunction.instance.DestoryAllChild(popupWindowRoot);
			
			tmpPopup = NGUITools.AddChild(popupWindowRoot, CommonFunction.instance.GetResourcesLoad("PopupPrefab/PopupOption") );
		}
		else if(popupNum == POPUP_NUMBER.RETURN_MAIN_MENU)
		{
			CommonFunction.instance.DestoryAllChild(popupWindowRoot);
			
			popupContext = GetPopupContext(mContext);
			tmpPopup = NGUITools.AddChild(popupWindowRoot, CommonFunction.instance.GetResourcesLoad("PopupPrefab/PopupYesNo") );
		}
		else if(popupNum == POPUP_NUMBER.DECK_SETTING)
		{
			CommonFunction.instance.DestoryAllChild(popupWindowRoot);
			// The inventory is sorted with the fifth stored sort setting, and the list panel flag
			// is cleared, before the deck popup is built. The popup's name is recorded for
			// CARD_DETAIL.
			NetServiceMgr.instance.SortMyCharacInven(NetServiceMgr.instance.cardSortDat[4]);
			SysDataMgr.instance.initListPanelSet = false;
			tmpPopup = NGUITools.AddChild(popupWindowRoot, CommonFunction.instance.GetResourcesLoad("PopupPrefab/PopupDeckSet") );
			tmpPopup.name = "PopupDeckSet";
			tmpPopupName = tmpPopup.name;
		}
		else if(popupNum == POPUP_NUMBER.CARD_SORT1)
		{
			tmpPopup = NGUITools.AddChild(popupWindowRoot, CommonFunction.instance.GetResourcesLoad("PopupPrefab/PopupCardSort") );
		}
		else if(popupNum == POPUP_NUMBER.CARD_SORT2)
		{
			tmpPopup = NGUITools.AddChild(popupWindowRoot, CommonFunction.instance.GetResourcesLoad("PopupPrefab/PopupCardSort") );
		}
		else if(popupNum == POPUP_NUMBER.CARD_SORT3)
		{
			tmpPopup = NGUITools.AddChild(popupWindowRoot, CommonFunction.instance.GetResourcesLoad("PopupPrefab/PopupCardSort") );
		}
		else if(popupNum == POPUP_NUMBER.CARD_SORT4)
		{
			tmpPopup = NGUITools.AddChild(popupWindowRoot, CommonFunction.instance.GetResourcesLoad("PopupPrefab/PopupCardSort") );
		}
		else if(popupNum == POPUP_NUMBER.CARD_SORT5)
		{
			tmpPopup = NGUITools.AddChild(popupWindowRoot, CommonFunction.instance.GetResourcesLoad("PopupPrefab/PopupCardSort") );
		}
		else if(popupNum == POPUP_NUMBER.CARD_SORT6)
		{
			tmpPopup = NGUITools.AddChild(popupWindowRoot, CommonFunction.instance.GetResourcesLoad("PopupPrefab/PopupCardSort") );
		}
		else if(popupNum == POPUP_NUMBER.CARD_SORT7)
		{
			tmpPopup = NGUITools.AddChild(popupWindowRoot, CommonFunction.instance.GetResourcesLoad("PopupPrefab/PopupCardSort") );
		}
		else if(popupNum == POPUP_NUMBER.ALBUM_SORT)
		{
			tmpPopup = NGUITools.AddChild(popupWindowRoot, CommonFunction.instance.GetResourcesLoad("PopupPrefab/PopupAlbumSort") );
		}
		else if(popupNum == POPUP_NUMBER.CARD_DETAIL)
		{
			// When popupDirectCardFull is set, the recorded list popup is looked up by name and
			// hidden, and the card detail popup is added on top of it.
			if(popupDirectCardFull)
			{
				tmpPopupObj = GameObject.Find(tmpPopupName);
				tmpPopupObj.SetActive(false);
			}
			
			tmpPopup = NGUITools.AddChild(popupWindowRoot, CommonFunction.instance.GetResourcesLoad("PopupPrefab/CardFullInf") );
		}
		else if( popupNum == POPUP_NUMBER.CARD_DETAIL2 )
		{
			tmpPopup = NGUITools.AddChild(popupWindowRoot, CommonFunction.instance.GetResourcesLoad("PopupPrefab/PopupEvolRet") );
		}
		else if( popupNum == POPUP_NUMBER.SELECT_RECON_AREA )
		{
			tmpPopup = NGUITools.AddChild(popupWindowRoot, CommonFunction.instance.GetResourcesLoad("PopupPrefab/PopupPatrol") );
			tmpPopup.name = "PopupPatrol";
			// Records the name so a later CARD_DETAIL can hide this popup.
			tmpPopupName = tmpPopup.name;
		}
		else if( popupNum == POPUP_NUMBER.SELECT_RECON_CHARACTER )
		{
			CommonFunction.instance.DestoryAllChild(popupWindowRoot);
			// Sorts the inventory with the fourth stored sort setting before the discover list is
			// built.
			NetServiceMgr.instance.SortMyCharacInven(NetServiceMgr.instance.cardSortDat[3]);
			tmpPopup = NGUITools.AddChild(popupWindowRoot, CommonFunction.instance.GetResourcesLoad("PopupPrefab/PopupDiscoverList") );
			tmpPopup.name = "PopupDiscoverList";
			tmpPopupName = tmpPopup.name;
		}
		else if( popupNum == POPUP_NUMBER.DISCOVER_END_REWARD )
		{
			CommonFunction.instance.DestoryAllChild(popupWindowRoot);
			
			tmpPopup = NGUITools.AddChild(popupWindowRoot, CommonFunction.instance.GetResourcesLoad("PopupPrefab/PopupPatrolResult") );
		}
		else if(popupNum == POPUP_NUMBER.RAID_REWARD)
		{
			CommonFunction.instance.DestoryAllChild(popupWindowRoot);

			tmpPopup = NGUITools.AddChild(popupWindowRoot, CommonFunction.instance.GetResourcesLoad("PopupPrefab/PopupItemRecieve") );
		}
		else if(popupNum == POPUP_NUMBER.ITEM_RECP)
		{
			CommonFunction.instance.DestoryAllChild(popupWindowRoot);

			tmpPopup = NGUITools.AddChild(popupWindowRoot, CommonFunction.instance.GetResourcesLoad("PopupPrefab/PopupItemRecieve") );
		}
		else if(popupNum == POPUP_NUMBER.COMMON_ITEM_REWARD)
		{
			CommonFunction.instance.DestoryAllChild(popupWindowRoot);

			tmpPopup = NGUITools.AddChild(popupWindowRoot, CommonFunction.instance.GetResourcesLoad("PopupPrefab/PopupItemRecieve") );
		}
		else if(popupNum == POPUP_NUMBER.GET_MISSION_ALL)
		{
			CommonFunction.instance.DestoryAllChild(popupWindowRoot);

			tmpPopup = NGUITools.AddChild(popupWindowRoot, CommonFunction.instance.GetResourcesLoad("PopupPrefab/PopupItemRecieve") );
		}
		else if(popupNum == POPUP_NUMBER.INVEN_ITEM_SELL)
		{
			tmpPopup = NGUITools.AddChild(popupWindowRoot, CommonFunction.instance.GetResourcesLoad("PopupPrefab/PopupItemSell") );
		}
		else if(popupNum == POPUP_NUMBER.MAIL)
		{
			tmpPopup = NGUITools.AddChild(popupWindowRoot, CommonFunction.instance.GetResourcesLoad("PopupPrefab/PopupMail") );
		}
		else if(popupNum == POPUP_NUMBER.MAIL_SORT_1 ||
				popupNum == POPUP_NUMBER.MAIL_SORT_2 ||
				popupNum == POPUP_NUMBER.MAIL_SORT_3 ||
				popupNum == POPUP_NUMBER.MAIL_SORT_4 )
		{
			tmpPopup = NGUITools.AddChild(popupWindowRoot, CommonFunction.instance.GetResourcesLoad("PopupPrefab/PopupMailSort") );
		}
		else if(popupNum == POPUP_NUMBER.GIFT)
		{
			tmpPopup = NGUITools.AddChild(popupWindowRoot, CommonFunction.instance.GetResourcesLoad("PopupPrefab/PopupGift") );
		}
		else if(popupNum == POPUP_NUMBER.GIFT_SORT_1 ||
				popupNum == POPUP_NUMBER.GIFT_SORT_2 ||
				popupNum == POPUP_NUMBER.GIFT_SORT_3 ||
				popupNum == POPUP_NUMBER.GIFT_SORT_4 )
		{
			tmpPopup = NGUITools.AddChild(popupWindowRoot, CommonFunction.instance.GetResourcesLoad("PopupPrefab/PopupGiftSort") );
		}
		else if(popupNum == POPUP_NUMBER.INVITE_GET)
		{
			tmpPopup = NGUITools.AddChild(popupWindowRoot, CommonFunction.instance.GetResourcesLoad("PopupPrefab/PopupInvite") );
		}
		else if(popupNum == POPUP_NUMBER.GUILD_JOIN)
		{
			tmpPopup = NGUITools.AddChild(popupWindowRoot, CommonFunction.instance.GetResourcesLoad("PopupPrefab/PopupSendMail") );
		}
		else if(popupNum == POPUP_NUMBER.GUILD_MARK)
		{
			tmpPopup = NGUITools.AddChild(popupWindowRoot, CommonFunction.instance.GetResourcesLoad("PopupPrefab/PopupGuildMark") );
		}
		else if(popupNum == POPUP_NUMBER.SELECT_GUILD_BUILDING)
		{
			tmpPopup = NGUITools.AddChild(popupWindowRoot, CommonFunction.instance.GetResourcesLoad("PopupPrefab/PopupSelecBuilding") );
		}
		else if(popupNum == POPUP_NUMBER.GUILD_AUTH_EDIT)
		{
			CommonFunction.instance.DestoryAllChild(popupWindowRoot);
			tmpPopup = NGUITools.AddChild(popupWindowRoot, CommonFunction.instance.GetResourcesLoad("PopupPrefab/PopupEditAuth") );
		}
		else if(popupNum == POPUP_NUMBER.CODE_MAKE)
		{
			popupContext = GetPopupContext(mContext);
			tmpPopup = NGUITools.AddChild(popupWindowRoot, CommonFunction.instance.GetResourcesLoad("PopupPrefab/PopupCodeMake") );
		}
		else if(popupNum == POPUP_NUMBER.CODE_INPUT)
		{
			popupContext = GetPopupContext(mContext);
			tmpPopup = NGUITools.AddChild(popupWindowRoot, CommonFunction.instance.GetResourcesLoad("PopupPrefab/PopupCodeInput") );
		}
		else if(popupNum == POPUP_NUMBER.HELP_ETC ||
				popupNum == POPUP_NUMBER.HELP_STAMINA ||
				popupNum == POPUP_NUMBER.HELP_GOHOME ||
				popupNum == POPUP_NUMBER.HELP_PATROL )
		{
			popupContext = GetPopupContext(mContext);
			tmpPopup = NGUITools.AddChild(popupWindowRoot, CommonFunction.instance.GetResourcesLoad("PopupPrefab/PopupHelpInf") );
		}
		else if (popupNum >= POPUP_NUMBER.TRAINING_RULE_POPUP)
		{
			tmpPopup = NGUITools.AddChild(popupWindowRoot, CommonFunction.instance.GetResourcesLoad("PopupPrefab/PopupTrainingRule"));
		}
		else if (popupNum == POPUP_NUMBER.GUILD_MY_RANKING)
		{
			tmpPopup = NGUITools.AddChild(popupWindowRoot, CommonFunction.instance.GetResourcesLoad("PopupPrefab/PopupGuildMyRank"));
		}	
		else if (popupNum == POPUP_NUMBER.INVADE_MY_RANKING || popupNum == POPUP_NUMBER.INVADE_ALL_RANKING)
		{
			tmpPopup = NGUITools.AddChild(popupWindowRoot, CommonFunction.instance.GetResourcesLoad("PopupPrefab/PopupInvadeMyRank"));
		}
		else if(popupNum == POPUP_NUMBER.RAID_JOIN)
		{
			tmpPopup = NGUITools.AddChild(popupWindowRoot, CommonFunction.instance.GetResourcesLoad("PopupPrefab/PopupRaid") );
		}
		else if(popupNum == POPUP_NUMBER.CARD_PROFILE)
		{
			tmpPopup = NGUITools.AddChild(popupWindowRoot, CommonFunction.instance.GetResourcesLoad("PopupPrefab/PopupCardProfile") );
		}
		else if(popupNum == POPUP_NUMBER.PVP_BATTLE_LOG)
		{
			tmpPopup = NGUITools.AddChild(popupWindowRoot, CommonFunction.instance.GetResourcesLoad("PopupPrefab/PopupPvpLog") );
		}
		else if(popupNum == POPUP_NUMBER.ITEM_BUY_GO ||
				popupNum == POPUP_NUMBER.ITEM_BUYING_AT_POPUP )
		{
			CommonFunction.instance.DestoryAllChild(popupWindowRoot);
			
			// The prefab depends on the main menu's current state; the character info screen has
			// its own purchase popup.
			if(MainMenuManager.instance.currMenuState == MAIN_MENU.CHARACTER_INFO)
			{
				tmpPopup = NGUITools.AddChild(popupWindowRoot, CommonFunction.instance.GetResourcesLoad("PopupPrefab/CharaInfo_PopupItemBuying") );
			}
			else
			{
				tmpPopup = NGUITools.AddChild(popupWindowRoot, CommonFunction.instance.GetResourcesLoad("PopupPrefab/PopupItemBuying") );
			}
		}
		else if(popupNum == POPUP_NUMBER.GOLD_NO ||
				popupNum == POPUP_NUMBER.CASH_NO )
		{
			CommonFunction.instance.DestoryAllChild(popupWindowRoot);
			
			tmpPopup = NGUITools.AddChild(popupWindowRoot, CommonFunction.instance.GetResourcesLoad("PopupPrefab/PopupPurchase") );
		}
		else if(popupNum == POPUP_NUMBER.POINT_NO)
		{
			CommonFunction.instance.DestoryAllChild(popupWindowRoot);
			
			tmpPopup = NGUITools.AddChild(popupWindowRoot, CommonFunction.instance.GetResourcesLoad("PopupPrefab/PopupNoPoint") );
		}
		else if(popupNum == POPUP_NUMBER.ITEM_FULL)
		{
			CommonFunction.instance.DestoryAllChild(popupWindowRoot);
			
			tmpPopup = NGUITools.AddChild(popupWindowRoot, CommonFunction.instance.GetResourcesLoad("PopupPrefab/PopupItemInvenFull") );
		}
		else if(popupNum == POPUP_NUMBER.RAID_LOG)
		{
			CommonFunction.instance.DestoryAllChild(popupWindowRoot);
			
			tmpPopup = NGUITools.AddChild(popupWindowRoot, CommonFunction.instance.GetResourcesLoad("PopupPrefab/PopupAllBatLog") );
		}
		else if(popupNum == POPUP_NUMBER.RAID_LIST1)
		{
			CommonFunction.instance.DestoryAllChild(popupWindowRoot);
			
			tmpPopup = NGUITools.AddChild(popupWindowRoot, CommonFunction.instance.GetResourcesLoad("PopupPrefab/PopupAllBatList") );
		}
		else if(popupNum == POPUP_NUMBER.ITEM_EXC_OR_ENH)
		{
			CommonFunction.instance.DestoryAllChild(popupWindowRoot);
			
			tmpPopup = NGUITools.AddChild(popupWindowRoot, CommonFunction.instance.GetResourcesLoad("PopupPrefab/PopupExchangeOrEnhance") );
		}
		else if(popupNum == POPUP_NUMBER.ITEM_INFO)
		{
			CommonFunction.instance.DestoryAllChild(popupWindowRoot);
			
			tmpPopup = NGUITools.AddChild(popupWindowRoot, CommonFunction.instance.GetResourcesLoad("PopupPrefab/PopupItemInfomation") );
		}
		else if(popupNum == POPUP_NUMBER.USER_LEVELUP)
		{
			CommonFunction.instance.DestoryAllChild(popupWindowRoot);
			
			tmpPopup = NGUITools.AddChild(popupWindowRoot, CommonFunction.instance.GetResourcesLoad("PopupPrefab/PopupUserLevelUp") );
		}
		else if(popupNum == POPUP_NUMBER.ACHV_LIST)
		{
			CommonFunction.instance.DestoryAllChild(popupWindowRoot);
			
			tmpPopup = NGUITools.AddChild(popupWindowRoot, CommonFunction.instance.GetResourcesLoad("PopupPrefab/PopupAchieveMission") );
		}
		else if(popupNum == POPUP_NUMBER.LOGIN_BONUS)
		{
			CommonFunction.instance.DestoryAllChild(popupWindowRoot);
			
			tmpPopup = NGUITools.AddChild(popupWindowRoot, CommonFunction.instance.GetResourcesLoad("PopupPrefab/PopupLoginBonus") );
		}
		else if (popupNum == POPUP_NUMBER.NET_WAIT_ANIM)
		{
			CommonFunction.instance.DestoryAllChild(popupWindowRoot);
			
			tmpPopup = NGUITools.AddChild(popupWindowRoot, CommonFunction.instance.GetResourcesLoad("PopupPrefab/PopupWaitForSell") );
		}
		else if (popupNum == POPUP_NUMBER.NOTICE_GACHA1 || popupNum == POPUP_NUMBER.NOTICE_GACHA10)
		{
			CommonFunction.instance.DestoryAllChild(popupWindowRoot);
			
			tmpPopup = NGUITools.AddChild(popupWindowRoot, CommonFunction.instance.GetResourcesLoad("PopupPrefab/PopupNoticeUsePrice") );
		}
		else if (popupNum == POPUP_NUMBER.SORT_ITEM_EQUIP)
		{
			CommonFunction.instance.DestoryAllChild(popupWindowRoot);
			
			tmpPopup = NGUITools.AddChild(popupWindowRoot, CommonFunction.instance.GetResourcesLoad("PopupPrefab/PopupESort") );
		}
		else if (popupNum == POPUP_NUMBER.NOTICE_ITEM_BREAK)
		{
			CommonFunction.instance.DestoryAllChild(popupWindowRoot);
			
			tmpPopup = NGUITools.AddChild(popupWindowRoot, CommonFunction.instance.GetResourcesLoad("PopupPrefab/PopupNoticeItemBreak") );
		}
		else if (popupNum == POPUP_NUMBER.OPEN_CONTENTS)
		{
			CommonFunction.instance.DestoryAllChild(popupWindowRoot);
			
			tmpPopup = NGUITools.AddChild(popupWindowRoot, CommonFunction.instance.GetResourcesLoad("PopupPrefab/PopupNewContents") );
		}
		else if (popupNum == POPUP_NUMBER.ACCOUNT_NAME_CHANGE)
		{
			CommonFunction.instance.DestoryAllChild(popupWindowRoot);
			
			tmpPopup = NGUITools.AddChild(popupWindowRoot, CommonFunction.instance.GetResourcesLoad("PopupPrefab/PopupNameChange") );
		}
		else if (popupNum == POPUP_NUMBER.WARNING_UNSAVE_DECK)
		{
			CommonFunction.instance.DestoryAllChild(popupWindowRoot);
			
			tmpPopup = NGUITools.AddChild(popupWindowRoot, CommonFunction.instance.GetResourcesLoad("PopupPrefab/PopupWarningUnsave") );
		}
		else if (popupNum == POPUP_NUMBER.VOICE_DOWNLOAD)
		{
			popupContext = GetPopupContext(mContext);
	
			CommonFunction.instance.DestoryAllChild(popupWindowRoot);

			tmpPopup = NGUITools.AddChild(popupWindowRoot, CommonFunction.instance.GetResourcesLoad("PopupPrefab/PopupVoiceDownload") );
		}
		else if (popupNum == POPUP_NUMBER.DEVICE_INTERLOCK)
		{
			popupContext = GetPopupContext(mContext);
	
			CommonFunction.instance.DestoryAllChild(popupWindowRoot);

			tmpPopup = NGUITools.AddChild(popupWindowRoot, CommonFunction.instance.GetResourcesLoad("PopupPrefab/PopupDeviceConnect") );
		}
		else if (popupNum == POPUP_NUMBER.GAME_INFO_SEND)
		{
			popupContext = GetPopupContext(mContext);
			
			CommonFunction.instance.DestoryAllChild(popupWindowRoot);
			
			tmpPopup = NGUITools.AddChild(popupWindowRoot, CommonFunction.instance.GetResourcesLoad("PopupPrefab/PopupGameInfoSend") );
		}
		else if (popupNum == POPUP_NUMBER.LOGIN_BONUS_DX)
		{
			CommonFunction.instance.DestoryAllChild(popupWindowRoot);
			
			tmpPopup = NGUITools.AddChild(popupWindowRoot, CommonFunction.instance.GetResourcesLoad("PopupPrefab/PopupLoginBonusDX") );
		}
		else if (popupNum == POPUP_NUMBER.BUY_GOLD)
		{
			CommonFunction.instance.DestoryAllChild(popupWindowRoot);
			
			tmpPopup = NGUITools.AddChild(popupWindowRoot, CommonFunction.instance.GetResourcesLoad("PopupPrefab/PopupBuyGold") );
		}
		else if (popupNum == POPUP_NUMBER.BUY_CASH)
		{
			CommonFunction.instance.DestoryAllChild(popupWindowRoot);
			
			tmpPopup = NGUITools.AddChild(popupWindowRoot, CommonFunction.instance.GetResourcesLoad("PopupPrefab/PopupBuyCash") );
		}
		else if (popupNum == POPUP_NUMBER.CHECK_BUNDLE_VOICE)
		{
			CommonFunction.instance.DestoryAllChild(popupWindowRoot);
			
			tmpPopup = NGUITools.AddChild(popupWindowRoot, CommonFunction.instance.GetResourcesLoad("PopupPrefab/PopupBundleVoice") );
		}
		else if(popupNum == POPUP_NUMBER.EDIT_GUILD_USER_GRADE)
		{
			CommonFunction.instance.DestoryAllChild(popupWindowRoot);
			tmpPopup = NGUITools.AddChild(popupWindowRoot, CommonFunction.instance.GetResourcesLoad("PopupPrefab/PopupEditConfirm") );
		}

		// Runs for every branch that does not return early and places the new popup at the root's
		// origin.
		tmpPopup.transform.localPosition = Vector3.zero;
	}
	
	/// <summary>
	/// Raises DockingSound and lowers it 0.1 seconds later.
	/// </summary>
	System.Collections.IEnumerator DockingSoundWait()
	{
		DockingSound = true;

		yield return new WaitForSeconds(0.1f);
		
		DockingSound = false;
	}

	/// <summary>
	/// Runs after every script's Update each frame. Steps happen in this order: a pending network
	/// error becomes a popup and the frame ends. Next, the purchase restore state may be advanced,
	/// and that can also end the frame. Then popupNum decides between closing the window, keeping
	/// the backdrop hidden, or watching for a dismissing tap. ConnectingAnimation runs last, and
	/// only on frames that get that far.
	/// </summary>
	void LateUpdate()
	{
		bool backBtnChk = false;

	
		// While an effect scene is playing, netError stays set and is handled on a later frame.
		// The flag is cleared only after the error popup has been requested.
		if(NetServiceMgr.instance.netError == true)
		{	
			if(SysDataMgr.instance.fxAnimScenePlaying == false)
			{
				SetPopupMenu(POPUP_NUMBER.NET_ERROR, POPUP_TYPE.TOUCH, 0, 0, POPUP_REQ_LOCALE.GAME, string.Empty, "NET_ERROR_CONNECT", true);
				
				NetServiceMgr.instance.netError = false;
				return;
			}
		}
		else if( NetServiceMgr.instance.currProtocol == "C_LOBBY_AUTH_RET" )
		{
			// After the lobby authentication reply with showPopupNum 100, the purchase listener's
			// state is advanced here one step per frame.
			if( NetServiceMgr.instance.showPopupNum == 100 )
			{
				// Once the restore is complete, a negative state is mapped to a positive follow-up
				// state and the frame ends. -1, -2, -2000 and a matching -11 also clear
				// isRestoreComplete. For -11, the payload returned by the server must equal the
				// developer payload of the purchase in progress to reach state 1. Otherwise, or
				// when no purchase is in progress, the state becomes 0. Negative codes not listed
				// are left as they are.
				if( SysDataMgr.instance.GoogleIAPListenerObj.IAPState <= -1 && SysDataMgr.instance.GoogleIAPStockerObj.isRestoreComplete ) // 인앱이 복구되고 나서 관리해 준다.
				{
					switch( SysDataMgr.instance.GoogleIAPListenerObj.IAPState )
					{
					case -1:		// 복구 실패
						SysDataMgr.instance.GoogleIAPStockerObj.isRestoreComplete = false;
						SysDataMgr.instance.GoogleIAPListenerObj.IAPState = 1000;
						break;
					case -2: 		// 복구 성공 후 결제 승인 루틴으로 이동
						SysDataMgr.instance.GoogleIAPStockerObj.isRestoreComplete = false;
						SysDataMgr.instance.GoogleIAPListenerObj.IAPState = 2;
						break;		
					case -10:		// 복구 결과 중 서버와 bundle이 다른 구매 내역을 발견
						SysDataMgr.instance.GoogleIAPListenerObj.IAPState = 0;
						break;
					case -11:		// 결제 과정 중 서버와 bundle이 다른 구매 내역을 발견
						if( SysDataMgr.instance.GoogleIAPListenerObj.BuyingGood == null )
						{
							SysDataMgr.instance.GoogleIAPListenerObj.IAPState = 0;
							break;
						}

						if( NetServiceMgr.instance.szPayload.CompareTo( SysDataMgr.instance.GoogleIAPListenerObj.BuyingGood.developerPayload ) == 0)	//서버와 토큰이 일치
						{
							SysDataMgr.instance.GoogleIAPStockerObj.isRestoreComplete = false;
							SysDataMgr.instance.GoogleIAPListenerObj.IAPState = 1;
						}
						else
						{
							SysDataMgr.instance.GoogleIAPListenerObj.IAPState = 0;
							break;
						}
						break;
					case -2000:		// 복구 실패, 결제 가능한 상태가 아님 (이어하기 불가)
						SysDataMgr.instance.GoogleIAPStockerObj.isRestoreComplete = false;
						SysDataMgr.instance.GoogleIAPListenerObj.IAPState = 2000;
						break;
					}
					return;
				}
				else if( SysDataMgr.instance.GoogleIAPListenerObj.IAPState <= -2000 && SysDataMgr.instance.GoogleIAPStockerObj.isRestoreComplete == false ) // 이어하기 불가 상태일 때는,
				{
					SysDataMgr.instance.GoogleIAPListenerObj.IAPState = 2000;
				}
				else if( SysDataMgr.instance.GoogleIAPStockerObj.isRestoreComplete == false ) // 복구가 끝나지 않은 상태라면,
				{
					SysDataMgr.instance.GoogleIAPListenerObj.IAPState = 2100;
				}
				else if( SysDataMgr.instance.GoogleIAPListenerObj.IAPState == 0 )
				{
					SysDataMgr.instance.uiAllButtonLock = false;		// 화면 잠금 풀기
					
					NetServiceMgr.instance.showPopupNum = 0;

					popupNum = POPUP_NUMBER.NONE;

					if( Application.loadedLevelName == "5.GameScene" )
					{
						BattleMgr.instance.NetSendData( BattleMgr.instance.currSendPacketNum );
					}
					return;
				}
			}
		}
		// Popups actually close here. Setting popupNum to NONE anywhere leads to this branch on
		// the next LateUpdate, which hides the backdrop and destroys leftover popup objects.
		if(popupNum == POPUP_NUMBER.NONE)
		{
			if(backBlackObj.activeSelf == true)
			{
				backBlackObj.SetActive(false);
			}
			
			if(popupWindowRoot.transform.childCount > 0)
			{
				ClosePopupWindow();
			}
		}
		else if(popupNum == POPUP_NUMBER.TALK_MODE || popupNum == POPUP_NUMBER.INFORM_MODE)
		{
			if(backBlackObj.activeSelf == true)
			{
				backBlackObj.SetActive(false);
			}
		}
		else if(type == POPUP_TYPE.TOUCH)
		{
			if(Input.GetMouseButtonDown(0))
			{
				GameObject obj = CommonFunction.instance.GetClickedObject(popupCamera);
				if(null == obj)
				{
					if(type == POPUP_TYPE.TOUCH)
					{
						backBtnChk = true;
					}
				}
				if(backBtnChk)
				{
					// A few popup numbers replace the normal delayed close. The network error runs
					// NetErrorClose. The update and account popups open an external page and quit,
					// or just quit the game.
					if(popupNum == POPUP_NUMBER.RECIEVE_DX_BONUS)
					{
						saveLoginBonus = false;
					}	
					else if(popupNum == POPUP_NUMBER.NET_ERROR)
					{
						StartCoroutine(NetErrorClose());
						return;
					}
					else if(popupNum == POPUP_NUMBER.NETUPDATE_MSG)
					{
						Application.OpenURL("market://details?id=com.example.game");
						SysDataMgr.instance.QuitGame();
						return;
					}
					else if (popupNum == POPUP_NUMBER.ACCOUNT_INTERLOCK_END)
					{
						SysDataMgr.instance.QuitGame();
						return;
					}
					else if(popupNum == POPUP_NUMBER.SERVER_UPDATE1)
					{
						Application.OpenURL("http://game.example/user/");
						SysDataMgr.instance.QuitGame();
						return;
					}
					
					// Every other touch popup is closed through AutoClose after a 0.15 second
					// delay.
					StartCoroutine(AutoClose());
				}
			}
		}
		
		ConnectingAnimation();
	}

	/// <summary>
	/// Recovery after the network error popup is dismissed, run after 0.15 seconds. A failed
	/// initial connection quits the game. On the title scene the popup is closed, the UI is locked
	/// and the application resume path runs. Anywhere else the popup is closed and connectivity is
	/// checked before reconnecting.
	/// </summary>
	System.Collections.IEnumerator NetErrorClose()
	{
		yield return new WaitForSeconds(0.15f);

		if(SERVER_TARGET.DEV_TEST_SERVER != SysDataMgr.instance.Get_Server_target)
		{
			Debug.Log("NetServiceMgr.instance.initConnectFail:" + NetServiceMgr.instance.initConnectFail);
		}

		if(NetServiceMgr.instance.initConnectFail == true)
		{
			SysDataMgr.instance.QuitGame();
		}
		else
		{

			if(SysDataMgr.instance.loadedLevelName == "2.Title")
			{
				popupNum = POPUP_NUMBER.NONE;
					
				SysDataMgr.instance.uiAllButtonLock = true;
				SysDataMgr.instance.ApplicationResume();
			}
			else
			{
				popupNum = POPUP_NUMBER.NONE;
				// With no network reported, the locks are released and no new error is raised, so
				// the player stays on the current screen.
				if(DownloadManager.InternetStatus() == false)
				{
					SysDataMgr.instance.fxAnimScenePlaying = false;
					SysDataMgr.instance.nextTouchLock2 = false;
				}
				else
				{
					// A network is reported, so a plain web request tests whether it is reachable.
					// If the request fails, netError is set again and LateUpdate reopens the error
					// popup on the next frame.
					WWW www = new WWW("http://google.com");
					yield return www;
					if (www.error != null)
					{
						SysDataMgr.instance.fxAnimScenePlaying = false;
						SysDataMgr.instance.nextTouchLock2 = false;
						NetServiceMgr.instance.netError = true;
					}
					else
					{
						SysDataMgr.instance.uiAllButtonLock = false;
						SysDataMgr.instance.fxAnimScenePlaying = false;
						SysDataMgr.instance.nextTouchLock2 = false;
						// The state is set to SENDED before the socket is closed and reopened.
						// GetPopupSet and GetPopupSet2 then report busy and ConnectingAnimation
						// shows the indicator, unless the socket calls change the state
						// themselves.
						NetServiceMgr.instance.state = NET_STATE.SENDED;
						NetServiceMgr.instance.SocketEnd();
						NetServiceMgr.instance.ReConnect();
						
						if(SERVER_TARGET.DEV_TEST_SERVER != SysDataMgr.instance.Get_Server_target)
						{
							Debug.Log("PopWinManager ReConnect :" + NetServiceMgr.instance.reConnected);
						}

						// Polls once per frame until the reconnect flag is set or the connection
						// fails, with no time limit. Only a CONNECTED result sends lobby data; any
						// other state raises netError, so the error popup appears again.
						while(NetServiceMgr.instance.reConnected == false)
						{
							if(NetServiceMgr.instance.state == NET_STATE.CONNECT_FAIL)
							{
								break;
							}
							yield return null;
						}

						if(SERVER_TARGET.DEV_TEST_SERVER != SysDataMgr.instance.Get_Server_target)
						{
							Debug.Log("NetServiceMgr.instance.state:" + NetServiceMgr.instance.state);
						}

						if(NetServiceMgr.instance.state == NET_STATE.CONNECTED)
						{
							NetServiceMgr.instance.SendLobbyData(1);
						}
						else
						{
							SysDataMgr.instance.uiAllButtonLock = false;
							NetServiceMgr.instance.netError = true;
						}
					}
				}
			}
		}
	}
	
	System.Collections.IEnumerator AutoClose()
	{
		yield return new WaitForSeconds(0.15f);

		// If a tutorial is running at phase 98, the tutorial is restarted, moved to phase 99 and
		// the tutorial login bonus flag is set. Setting popupNum to NONE afterwards lets the next
		// LateUpdate destroy the popup.
		if(SysDataMgr.instance.CheckTutorial() && TutorialMgr.instance.phaseNum == T_PHASE_NUM.PHASE_98)
		{
			TutorialMgr.instance.initStartTuto = false;
			TutorialMgr.instance.StartTutorial();
			TutorialMgr.instance.phaseNum = T_PHASE_NUM.PHASE_99;
			SysDataMgr.instance.tutoLoginBonus = true;
		}
		
		popupNum = POPUP_NUMBER.NONE;

		SysDataMgr.instance.checkTouchDelay2 = true;			//팝업을 끌때 딜레이가 생김 
	}
	
	// 컨넥션 타임 아웃 체크 
	public void ConnectionTimeOut()
	{
		// Raises the network error only when no popup is open, so a timeout never replaces a popup
		// already on screen. LateUpdate then shows NET_ERROR.
		if(PopupWinManager.instance.popupNum == POPUP_NUMBER.NONE)
		{
			NetServiceMgr.instance.netError = true;
		}
	}
	
	/// <summary>
	/// Shows the connecting indicator while the main or the loading connection has a request sent
	/// or received, but only when no popup is open. Once shown, it is hidden only after no request
	/// is in flight. Requests for player matching and card reselection skip the check entirely and
	/// leave the indicator as it was.
	/// </summary>
	public void ConnectingAnimation()
	{
		if(NetServiceMgr.instance.currProtocol == "C_PVP_SEARCH" ||
		   NetServiceMgr.instance.currProtocol == "C_PVP_SEARCH_RET" ||
		   NetServiceMgr.instance.currProtocol == "C_RESEL_CARD" ||
		   NetServiceMgr.instance.currProtocol == "C_RESEL_CARD_RET")
		{
			return;
		}
		
		if(NetServiceMgr.instance.state == NET_STATE.SENDED ||
				NetServiceMgr.instance.state == NET_STATE.RECVED ||
				NetServiceMgr.instance.loadingState == NET_STATE.SENDED ||
				NetServiceMgr.instance.loadingState == NET_STATE.RECVED)
		{
			if(popupNum == POPUP_NUMBER.NONE && netConnectedObj.activeSelf == false)
			{
				netConnectedObj.SetActive(true);
			}
		}
		else
		{
			if(netConnectedObj.activeSelf)
			{
				netConnectedObj.SetActive(false);
			}
		}
	}
}
