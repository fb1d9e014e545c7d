/*
 * Runs a guild screen built from NGUI widgets as a page state machine.
 * MainMenuManager.subMenuPageNum[0] holds the current page: 0 main menu, 1 guild page (tab in
 * subPageTapNum), 2 another guild (tab in subPageTapNum2), 3 join applicants, 10 guild home, 11
 * supporter pick list, 20 board, -1 after leaving. OnClickBackSubMenu steps back from whichever
 * page that is. Most button handlers only set uiAllButtonLock and send a request through
 * NetServiceMgr. LateUpdate then polls NetServiceMgr.currProtocol and showPopupNum each frame,
 * runs the page change for the reply, and resets showPopupNum to 0 so the reply is handled once.
 * Guild data (myGuildInf, guildInf, guildUser, guildBaseCamp, guildPost) lives in NetServiceMgr
 * and is only read and patched here, while coroutines re-lay out lists and count down building
 * timers.
 */
using UnityEngine;
using System.Collections;

public class UI_Guild : MonoBehaviour
{
	/// <summary>
	/// Compared against NetServiceMgr.myGuildState. ACT_GUILD gates every page and button that
	/// needs membership. The 105 reply branch in LateUpdate also tests for state 4, which has no
	/// constant here, and turns it back into 0.
	/// </summary>
	public static int NO_GUILD = 0;
	public static int WAIT_JOIN_GUILD = 1;
	public static int ACT_GUILD = 2;

	public Camera thisCam;

	/// <summary>
	/// Page roots. menuPageObj1 index 0 is the main menu, 1 the guild page and 2 another guild's
	/// page. menuPageObj2 index 0 is guild home and 1 the supporter list. menuPageObj3 index 0 is
	/// the board. OnClickBackSubMenu and the Set*Info methods switch these on and off in pairs.
	/// </summary>
	public GameObject[] menuPageObj1;
	public GameObject[] menuPageObj2;
	public GameObject[] menuPageObj3;
	/// <summary>
	/// These two main-menu entries are greyed to 0.4 and disabled in the 105 reply branch of
	/// LateUpdate while the player has no active guild, and restored to white otherwise.
	/// </summary>
	public UIButton page1List2Obj;
	public UIButton page1List3Obj;
	public UISprite clrBtnBgSpr;
	public UILabel clrBtnLbl;

	/// <summary>
	/// Index into NetServiceMgr.guildInf for the other guild being viewed or joined. This class
	/// only reads it, in SetOthTapPage, OnOthClickTab2, OnClickGuildJoin and the join reply
	/// branches, so it must already be valid for guildInf when those run.
	/// </summary>
	public static int selectIndex;

	/// <summary>
	/// Start clears this and leaving page 11 sets it. SetGuildHomeSelecSupport therefore calls
	/// InitList on the supporter panel only on visits after the first one, when the panel's rows
	/// were destroyed on the way out.
	/// </summary>
	private bool initSupportList = false;
	/// <summary>
	/// X and y of codeCreateBtn, captured in Awake before anything can move it.
	/// SetUserListBottomBtn uses them to put the button back after centring it at x 0 for jType 3
	/// guilds.
	/// </summary>
	private float[] posOriginCreateCode;
	
	/// <summary>
	/// Text id base for the guild type label on the create form. Since typeMakeCnt is jType - 1 in
	/// edit mode, 174 + typeMakeCnt equals the 173 + jType used by the info labels. For example
	/// jType 2 gives typeMakeCnt 1 and text id 175 on both pages.
	/// </summary>
	private int DefaultGuildTypeNum = 174;
	/// <summary>
	/// These limits are compared with GetTextLength, which counts in half units, not with
	/// string.Length. A name of 8 full-width characters measures 8 and passes, while 9 measures 9
	/// and fails.
	/// </summary>
	public int GuildInfoTextMax = 30;
	public int GuildNameTextMax = 8;
	public int GuildNameTextMin = 2;
	
	// Guild_Page
	private Coroutine rebuildTimer;
	/// <summary>
	/// Countdown handles for the three reward buildings, next to rebuildTimer for the builder.
	/// TimerSetBuildingReward and SetMyBuildingInfo start a countdown only while the matching
	/// handle is null, so every restart path stops the coroutine and nulls the handle first.
	/// </summary>
	private Coroutine rewardTimer1;
	private Coroutine rewardTimer2;
	private Coroutine rewardTimer3;
	public GameObject[] page2TapMenu;
	public UISprite[] page2TapSpr;
	public GameObject listPanel;
	public UIScrollBar scrollBar;
	public UIInput infNameInput;
	public UISprite myGuildMarkSpr;
	public UILabel withDrawBtnLbl;
	
	/// <summary>
	/// When true, the next showing of the search list (initList) or member list (memberInitList)
	/// destroys the panel's children and calls InitList again. Each place that empties a panel sets
	/// its flag so the rows get rebuilt.
	/// </summary>
	bool initList = false;
	bool memberInitList = false;
	/// <summary>
	/// Set by the member-check reply 11 so that the next SetTapPage_Page2, run after the user list
	/// reloads, shows the NOEXIT_GUILD_USER popup once and clears the flag. The LOAD_MGR_INFO reply
	/// 13 clears it without a popup.
	/// </summary>
	bool guildUserRefresh = false;
	
	// Guild_Detail
	public UISprite infIconSpr;
	public UILabel infNameLbl;
	public UILabel infMemberCntLbl;
	public UILabel infLevelLbl;
	public UILabel infInfoLbl;
	public UILabel infIDLbl;
	public UILabel infTypeLbl;
	public UILabel infLimitLbl;
	
	public GameObject specialCodeBtn;
	public GameObject remakeBtn;
	public GameObject withdrawBtn;
	public GameObject codeCreateBtn;
	
	public GameObject waitJoinLstBtn;
	public GameObject waitJoinNew;
	public GameObject[] infoHideBg;
	public UIScrollBar scrollBar2;
	
	// Others
	private bool infoEditMode = false;
	
	// Guild_Other
	public UIInput makeNameInput;
	public UILabel makeTypeLbl;
	public UILabel makeLimitLbl;
	public UIInput makeInfoInput;
	public UISprite makeIconSpr;
	
	/// <summary>
	/// typeMakeCnt cycles between 1 and 2 and is sent as jType typeMakeCnt + 1, so as 2 or 3.
	/// limitMakeCnt moves in steps of 10 between 0 and USER_MAX_LEVEL, and 0 is shown with the
	/// fixed no-limit label.
	/// </summary>
	int typeMakeCnt = 0;
	int limitMakeCnt = 0;

	public GameObject createBtns;
	public GameObject remakeBtns;

	public GameObject nameInputBg2;
	
	// guild_other
	public UISprite othIconSpr;
	public UILabel othNameLbl;
	public UILabel othMemberCntLbl;
	public UILabel othLevelLbl;
	public UILabel othInfoLbl;
	public UILabel othTypeLbl;
	public UILabel othLimitLbl;
	
	public GameObject guildJoinBtnObj;
	public GameObject[] page3TapMenu;
	public UISprite[] page3TapSpr;
	public GameObject memberListPanel;
	
	
	// Page_Home
	public UILabel supportLvLbl;
	public UILabel nextLvExpLbl;
	
	public UILabel getTotalGoldLbl;
	public UISprite supportIconSpr;
	
	public UILabel buildingNameLbl;
	public UILabel buildingLvLbl;
	
	public UILabel buildingProcLbl;

	public UILabel getTotalPtLbl;
	
	public UILabel buildingMenuLbl;	
	public UISprite builderIconSpr;
	
	// Home_sub
	public UILabel[] buildInfLvLbl;
	public UILabel buildInfTipLbl;
	
	public UILabel totalPeopleCntLbl;
	public UILabel totalAtkUpLbl;
	public UILabel bossLimitLvLbl;
	
	public UISprite[] buildingBgSpr;
	
	public UILabel[] buildRewardTimeLbl;

	public GameObject supportBackBtn;
	
	public GameObject[] buildBtnObj;
	public UILabel buildRefreshLbl;
	public GameObject buildTipObj;
	
	public GameObject selectSuppPanel;
	public UILabel selectSuppCntLbl;
	
	/// <summary>
	/// Minutes the current builder still works, computed as 480 minus GetCurrProgMinTime(workTime)
	/// and clamped at 0 in SetMyBuildingInfo. OnClickBuilderMenu acts only once it is 0.
	/// </summary>
	public int remainBuildTime = 0;
	
	private bool buildRewardEnable4 = false;
	private bool buildRewardEnable5 = false;
	private bool buildRewardEnable6 = false;
	
	public UIButton[] rewardBoxBtn;
	public UISprite[] rewardBoxBgSpr;
	public UISprite[] rewardBoxIconSpr;
	
	/// <summary>
	/// Gate for OnClickGetItem1. StartRewardTimer4 sets it each second from the elapsed-time test,
	/// and TimerSetBuildingReward(4) sets it true once the gold building has reached its maximum
	/// time.
	/// </summary>
	private bool rewardGoldEnable = false;
	
	public UIScrollBar scrollBar11;
	
	public GameObject commuListPanel;
	public UIInput commuTextInput;
	/// <summary>
	/// Board list rebuild flag. SetGuildCommuBoard calls RefreshList only while it is true and then
	/// clears it. Leaving the board sets it again after destroying the rows.
	/// </summary>
	private bool initCommuList = false;
	
	public UIScrollBar scrollBar20;

	private void Awake()
	{
		// Fits the screen camera to the current resolution before any layout happens.
		CameraMgr.UpdateResolution(thisCam);

		// Must run before SetUserListBottomBtn can move the button, since the stored values are
		// what it restores to.
		posOriginCreateCode = new float[2];

		posOriginCreateCode [0] = codeCreateBtn.transform.localPosition.x;
		posOriginCreateCode [1] = codeCreateBtn.transform.localPosition.y;

	}

	// Use this for initialization
	void Start()
	{
		// Marks the supporter list as never shown, so the first visit to page 11 skips InitList.
		initSupportList = false;

		SetMainPage();
	}
	
	// Guild_Main
	private void SetMainPage()
	{
		// Every UI button stays locked until a reply handler in LateUpdate sets uiAllButtonLock
		// back to false. Request code 5 asks for the guild manager info that the main page needs.
		MonoSingleton<SysDataMgr>.instance.uiAllButtonLock = true;
		MonoSingleton<NetServiceMgr>.instance.SendGuildLoadMgrInfo(5);
	}
	
	/// <summary>
	/// Ignored while a popup is open or when the main guild menu (page 0) is not the current page.
	/// Otherwise switches straight to the guild page.
	/// </summary>
	public void OnClickMyGuild()
	{
		if(MonoSingleton<PopupWinManager>.instance.GetPopupSet()) return;
		
		if(MonoSingleton<MainMenuManager>.instance.subMenuPageNum[0] != 0) return;
		
		SetGuildPageInfo();
	}
	
	/// <summary>
	/// Needs an active guild and at least one usable card; without a card it shows NO_CHARAC and
	/// stops. Request code 1 asks for manager info, and the home page is built later when a reply
	/// handler in LateUpdate calls SetGuildHomeInfo.
	/// </summary>
	public void OnClickGuildHome()
	{
		if(MonoSingleton<PopupWinManager>.instance.GetPopupSet()) return;
		
		if(MonoSingleton<MainMenuManager>.instance.subMenuPageNum[0] != 0) return;
		
		if(MonoSingleton<NetServiceMgr>.instance.myGuildState != ACT_GUILD) return;
		
		if(MonoSingleton<NetServiceMgr>.instance.CheckEnableExistCard() == false)
		{
			MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.NO_CHARAC, 
			                                                     POPUP_TYPE.TOUCH, 0, 0,
			                                                     POPUP_REQ_LOCALE.MAIN_MENU, string.Empty,
			                                                     "NO_CHARAC");
			return;
		}

		MonoSingleton<NetServiceMgr>.instance.SendGuildLoadMgrInfo(1);
	}
	
	/// <summary>
	/// Only from page 0 with an active guild. Asks for the guild user list with mode 3, and the
	/// user-list reply handlers in LateUpdate decide which page opens.
	/// </summary>
	public void OnClickMyGuildPage()
	{
		if(MonoSingleton<PopupWinManager>.instance.GetPopupSet()) return;
		
		if(MonoSingleton<MainMenuManager>.instance.subMenuPageNum[0] != 0) return;
		
		if(MonoSingleton<NetServiceMgr>.instance.myGuildState != ACT_GUILD) return;
		
		MonoSingleton<NetServiceMgr>.instance.SendGuildUserList(3, 0);
	}
	
	/// <summary>
	/// Sets the back/clear button text for the current page. Pages 2 and 3 have no case, so the
	/// label keeps whatever text the previous page left on it.
	/// </summary>
	private void SetClrButtonLbl()
	{
		switch(MonoSingleton<MainMenuManager>.instance.subMenuPageNum[0])
		{
		case 0:
			clrBtnLbl.text = MonoSingleton<SysDataMgr>.instance.GetLocalText(27);
			break;
		case 1:
			clrBtnLbl.text = MonoSingleton<SysDataMgr>.instance.GetLocalText(27);
			break;
		case 10:
			clrBtnLbl.text = MonoSingleton<SysDataMgr>.instance.GetLocalText(193);
			break;
		case 11:
			clrBtnLbl.text = MonoSingleton<SysDataMgr>.instance.GetLocalText(194);
			break;
		case 20:
			clrBtnLbl.text = MonoSingleton<SysDataMgr>.instance.GetLocalText(28);
			break;
		}
		
		
		// Page 11 uses a narrower 300-pixel background, and every other page, including those
		// without a text case, gets 385.
		if(MonoSingleton<MainMenuManager>.instance.subMenuPageNum[0] == 11)
		{
			clrBtnBgSpr.width = 300;
		}
		else
		{
			clrBtnBgSpr.width = 385;
		}
	}
	
	/// <summary>
	/// Leaves the guild menu for the command centre the same way case 0 of OnClickBackSubMenu does,
	/// but without the popup guard or the sound.
	/// </summary>
	public void OnInitReturn()
	{
		MonoSingleton<MainMenuManager>.instance.ChangeMenuState(MAIN_MENU.GUILD, MAIN_MENU.COMMAND_CENTER, false, true);
		
		MonoSingleton<MainMenuManager>.instance.mainMenuRootObj.GetComponent<UI_MainMenu>().OnClickBackSubMenu();
		MonoSingleton<MainMenuManager>.instance.subMenuPageNum[0] = -1;
	}
	
	/// <summary>
	/// Skipped during the tutorial. Loads the full card data for the placed supporter from
	/// guildSupportID and its card slot, then opens the card detail popup. It reads myGuildSupport,
	/// which must be non-null here.
	/// </summary>
	public void ShowSupportCharacterInfoMation()
	{
		if(MonoSingleton<SysDataMgr>.instance.CheckTutorial()) return;
		
		MonoSingleton<NetServiceMgr>.instance.SetCardFullTotalInfo(MonoSingleton<NetServiceMgr>.instance.guildSupportID,
		                                 MonoSingleton<NetServiceMgr>.instance.myGuildSupport.cardSlot);
		
		MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.CARD_DETAIL,
		                                                     POPUP_TYPE.NONE,  0, 0,
		                                                     POPUP_REQ_LOCALE.MAIN_MENU, string.Empty, string.Empty);
	}
	
	/// <summary>
	/// Same flow as the supporter version, for the builder card from guildBuilderID and
	/// myGuildWorker's slot, so myGuildWorker must be non-null.
	/// </summary>
	public void ShowBuilderCharacterInfoMation()
	{
		if(MonoSingleton<SysDataMgr>.instance.CheckTutorial()) return;
		
		MonoSingleton<NetServiceMgr>.instance.SetCardFullTotalInfo(MonoSingleton<NetServiceMgr>.instance.guildBuilderID,
		                                 MonoSingleton<NetServiceMgr>.instance.myGuildWorker.cardSlot);
		
		MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.CARD_DETAIL,
		                                                     POPUP_TYPE.NONE,  0, 0,
		                                                     POPUP_REQ_LOCALE.MAIN_MENU, string.Empty, string.Empty);
	}

	/// <summary>
	/// Moves one step back from the page in subMenuPageNum[0], tearing down that page's lists and
	/// flagging them for rebuild. Reply handlers in LateUpdate also call it to close a page after a
	/// server result.
	/// </summary>
	public void OnClickBackSubMenu()
	{
		if(MonoSingleton<PopupWinManager>.instance.GetPopupSet())
			return;
		
		D.Log("MainMenuManager.instance.subMenuPageNum[0] " + MonoSingleton<MainMenuManager>.instance.subMenuPageNum[0]);
		// The new-applicants badge is hidden on any back step. SetUserListBottomBtn or the
		// apply-list reply 12 turns it on again when needed.
		if(waitJoinNew.activeSelf) waitJoinNew.SetActive(false);

		switch(MonoSingleton<MainMenuManager>.instance.subMenuPageNum[0])
		{
		// Page 0 leaves the guild menu: it switches the main menu to the command centre, lets
		// UI_MainMenu close its own submenu, and marks the guild page state as -1.
		case 0:
			MonoSingleton<VoiceHandler>.instance.PlayFX_Effect(MonoSingleton<CommonFunction>.instance.GetResourcesAudio("EffSnd/SEA_04"));
			MonoSingleton<MainMenuManager>.instance.ChangeMenuState(MAIN_MENU.GUILD, MAIN_MENU.COMMAND_CENTER, false, true);
			
			MonoSingleton<MainMenuManager>.instance.mainMenuRootObj.GetComponent<UI_MainMenu>().OnClickBackSubMenu();
			MonoSingleton<MainMenuManager>.instance.subMenuPageNum[0] = -1;

			break;
		// Guild page back to page 0. The search list is destroyed, all three text inputs are
		// cleared, the member list is closed and the tab is reset to 0. SetMainPage then asks the
		// server for the main page again.
		case 1:
			MonoSingleton<CommonFunction>.instance.DestoryAllChild(listPanel);
			
			infNameInput.value = makeInfoInput.value = makeNameInput.value = null;
			OffMemberListPanel();

			listPanel.SetActive(false);
			
			// Both lists were just emptied, so both are flagged to rebuild the next time their tab
			// opens.
			initList = memberInitList = true;
			
			menuPageObj1[1].SetActive(false);
			
			MonoSingleton<MainMenuManager>.instance.subMenuPageNum[0] = 0;
			MonoSingleton<MainMenuManager>.instance.subPageTapNum = 0;
			
			SetMainPage();
			break;
		// Other guild's page back to the guild page. SetGuildPageInfo re-runs the current tab, and
		// initList is raised afterwards so the search list gets rebuilt.
		case 2:
			OffMemberListPanel();
			
			menuPageObj1[2].SetActive(false);
			menuPageObj1[1].SetActive(true);
			
			listPanel.SetActive(true);
			
			MonoSingleton<MainMenuManager>.instance.subMenuPageNum[0] = 1;
			
			SetGuildPageInfo();
			initList = true;
			break;
		// Applicant list back to the member list on page 1. viewUserListMode 0 makes row taps act
		// on members again, and the list is refreshed to guildUserCount rows and re-laid out.
		case 3:
			MonoSingleton<MainMenuManager>.instance.subMenuPageNum[0] = 1;
			SetUserListBottomBtn();
			MonoSingleton<NetServiceMgr>.instance.viewUserListMode = 0;
			memberListPanel.GetComponent<InfiniteListPopulator>().RefreshList(MonoSingleton<NetServiceMgr>.instance.guildUserCount);
			StartCoroutine(ResetMemberList());
			break;
		// Guild home back to page 0. The home root is hidden and the main page is requested again.
		case 10://guild home
			menuPageObj2[0].SetActive(false);
			
			MonoSingleton<MainMenuManager>.instance.subMenuPageNum[0] = 0;
			SetMainPage();
			
			break;
		// Supporter list back to guild home. Destroying the rows and raising initSupportList means
		// the next visit calls InitList. SetGuildHomeInfo redraws every home section.
		case 11://supp list
			MonoSingleton<CommonFunction>.instance.DestoryAllChild(selectSuppPanel);
			selectSuppPanel.SetActive(false);
			
			initSupportList = true;
			
			MonoSingleton<MainMenuManager>.instance.subMenuPageNum[0] = 10;
			menuPageObj2[0].SetActive(true);
			
			SetGuildHomeInfo();
			
			menuPageObj2[1].SetActive(false);
			break;
		// Board back to page 0. The rows and the typed text are cleared and initCommuList is
		// raised for the next visit.
		case 20://commu
			MonoSingleton<CommonFunction>.instance.DestoryAllChild(commuListPanel);
			commuTextInput.value = null;

			initCommuList = true;
			
			menuPageObj3[0].SetActive(false);
			
			MonoSingleton<MainMenuManager>.instance.subMenuPageNum[0] = 0;
			SetMainPage();
			break;
		}
	}
	
	/// <summary>
	/// Shows the guild page over the main menu, sets page 1 and opens whichever tab subPageTapNum
	/// already holds.
	/// </summary>
	private void SetGuildPageInfo()
	{
		menuPageObj1[0].SetActive(false);
		menuPageObj1[1].SetActive(true);
		
		MonoSingleton<MainMenuManager>.instance.subMenuPageNum[0] = 1;
		
		SetClrButtonLbl();
		SetTapPage();
	}
	
	/// <summary>
	/// Fills tab 0 of the guild page. It unlocks the buttons, focuses the first tab sprite, and
	/// picks the tab2/tab3 sprite names without a guild or tab4/tab5 with one.
	/// </summary>
	private void MyGuildCurrInfo()
	{
		MonoSingleton<SysDataMgr>.instance.uiAllButtonLock = false;
        page2TapSpr[0].spriteName = "tab01_focus";
        if (MonoSingleton<NetServiceMgr>.instance.myGuildState != ACT_GUILD)
        {
            page2TapSpr[1].spriteName = "tab02_normal";
            page2TapSpr[2].spriteName = "tab03_normal";
        }
        else
        {
            page2TapSpr[1].spriteName = "tab04_normal";
            page2TapSpr[2].spriteName = "tab05_normal";

            if (MonoSingleton<NetServiceMgr>.instance.myGuildAuth == GuildAuth.MASTER)
            {
                // The withdraw button gets one fixed label for MASTER and another for every other
                // rank. OnClickWithdraw picks the matching warning popup the same way.
                withDrawBtnLbl.text = "解散";
            }
            else
            {
                withDrawBtnLbl.text = "脱退";
            }
        }
		
		// The search list is emptied only when it has rows, and initList is raised so tab 1
		// rebuilds it later.
		if(listPanel.transform.childCount > 0)
		{
			MonoSingleton<CommonFunction>.instance.DestoryAllChild(listPanel);
			initList = true;
		}
		listPanel.SetActive(false);
		
		OffMemberListPanel();
		
		page2TapMenu[0].SetActive(true);
		page2TapMenu[1].SetActive(false);
		page2TapMenu[2].SetActive(false);
		
		// The visible tab content is the guild detail block, filled from myGuildInf or with
		// placeholders.
		SetGuildTotalInfo();
	}
	
	
	/// <summary>
	/// Opens tab subPageTapNum of the guild page. Tab 0 only sends a request, and its content is
	/// drawn by MyGuildCurrInfo once the reply arrives. Tab 1 shows the search results that are
	/// already loaded. Tab 2 is handled by SetTapPage_Page2.
	/// </summary>
	private void SetTapPage()
	{
		// Page 3 (applicants) is part of page 1, so opening a tab from there counts as page 1
		// again.
		if(MonoSingleton<MainMenuManager>.instance.subMenuPageNum[0] == 3)
			MonoSingleton<MainMenuManager>.instance.subMenuPageNum[0] = 1;
		
		if( MonoSingleton<MainMenuManager>.instance.subPageTapNum == 0 )
		{
			// Locks the UI and asks for manager info with code 3. The tab's labels stay unchanged
			// until a reply handler calls MyGuildCurrInfo.
			MonoSingleton<SysDataMgr>.instance.uiAllButtonLock = true;
			MonoSingleton<NetServiceMgr>.instance.SendGuildLoadMgrInfo(3);// member count check
			
			codeCreateBtn.SetActive(false);
			waitJoinLstBtn.SetActive(false);
			
			waitJoinNew.SetActive(false);
		}
		else if(MonoSingleton<MainMenuManager>.instance.subPageTapNum == 1)
		{
			// Tab 1 (search results) gets focus, with tab2 sprite names when not in a guild and
			// tab4 names when in one.
			page2TapSpr[0].spriteName = "tab01_normal";
            if (MonoSingleton<NetServiceMgr>.instance.myGuildState != ACT_GUILD)
            {
                page2TapSpr[1].spriteName = "tab02_focus";
                page2TapSpr[2].spriteName = "tab03_normal";
            }
            else
            {
                page2TapSpr[1].spriteName = "tab04_focus";
                page2TapSpr[2].spriteName = "tab05_normal";
            }
			
			page2TapMenu[0].SetActive(false);
			page2TapMenu[1].SetActive(true);
			page2TapMenu[2].SetActive(false);
			
			listPanel.SetActive(true);
			// Only when flagged are old rows destroyed and InitList called. ResetList then lays
			// the new rows out one frame later.
			if (initList)
			{
				MonoSingleton<CommonFunction>.instance.DestoryAllChild(listPanel);
				listPanel.GetComponent<InfiniteListPopulator>().InitList();
                StartCoroutine(ResetList());
			}
			OffMemberListPanel();
			
			codeCreateBtn.SetActive(false);
			waitJoinLstBtn.SetActive(false);
			waitJoinNew.SetActive(false);
		}
	}
	
	/// <summary>
	/// Tab 2 of the guild page. Without an active guild it shows the guild creation form. With one
	/// it shows the member list and the rank-based bottom buttons.
	/// </summary>
	private void SetTapPage_Page2()
	{
		page2TapSpr[0].spriteName = "tab01_normal";

        if (MonoSingleton<NetServiceMgr>.instance.myGuildState != ACT_GUILD)
        {
            page2TapSpr[1].spriteName = "tab02_normal";
            page2TapSpr[2].spriteName = "tab03_focus";

            codeCreateBtn.SetActive(false);
            waitJoinLstBtn.SetActive(false);
            waitJoinNew.SetActive(false);
        }
        else
        {
            page2TapSpr[1].spriteName = "tab04_normal";
            page2TapSpr[2].spriteName = "tab05_focus";

            SetUserListBottomBtn();
        }
		
		// The search list is cleared and flagged for rebuild, the same way MyGuildCurrInfo does
		// it.
		if(listPanel.transform.childCount > 0)
		{
			MonoSingleton<CommonFunction>.instance.DestoryAllChild(listPanel);
			initList = true;
		}
		listPanel.SetActive(false);
		
		page2TapMenu[0].SetActive(false);
		page2TapMenu[1].SetActive(false);
		
		// The form opens in create mode, so SetGuildCreate blanks every field.
		if(MonoSingleton<NetServiceMgr>.instance.myGuildState != ACT_GUILD)
		{
			infoEditMode = false;
			page2TapMenu[2].SetActive(true);
			SetGuildCreate();
		}
		else
		{
			page2TapMenu[2].SetActive(false);
			
			memberListPanel.SetActive(true);
			
			// The member list is rebuilt only when flagged. Otherwise the existing rows stay and
			// only the scroll bar is shown again.
			if(memberInitList)
			{
				MonoSingleton<CommonFunction>.instance.DestoryAllChild(memberListPanel);
				memberListPanel.GetComponent<InfiniteListPopulator>().InitList();
                StartCoroutine(ResetMemberList());
			}
			else
			{
				scrollBar2.gameObject.SetActive(true);
			}
		}
		
		// Shows the one-time popup requested by the member-check reply 11 and consumes the flag.
		if(guildUserRefresh == true)
		{
			MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.NOEXIT_GUILD_USER, 
			                                                     POPUP_TYPE.TOUCH, 0, 0,
			                                                     POPUP_REQ_LOCALE.MAIN_MENU, string.Empty, "NOEXIT_GUILD_USER");
			guildUserRefresh = false;
		}
	}
	
	/// <summary>
	/// Sets the buttons under the member list from the local user's rank (GetMyGuildAuth on
	/// userData.gid). MASTER and SUB_MASTER can see the applicant list, and only MASTER also gets
	/// the code button. Example: a MASTER of a jType 3 guild gets the code button centred at x 0
	/// and no applicant button.
	/// </summary>
	private void SetUserListBottomBtn()
	{
		if(MonoSingleton<NetServiceMgr>.instance.GetMyGuildAuth(MonoSingleton<NetServiceMgr>.instance.userData.gid) == GuildAuth.MASTER ||
		   MonoSingleton<NetServiceMgr>.instance.GetMyGuildAuth(MonoSingleton<NetServiceMgr>.instance.userData.gid) == GuildAuth.SUB_MASTER)
		{
			if(MonoSingleton<NetServiceMgr>.instance.GetMyGuildAuth(MonoSingleton<NetServiceMgr>.instance.userData.gid) == GuildAuth.MASTER)
				codeCreateBtn.SetActive(true);
			else
				codeCreateBtn.SetActive(false);
			
			if(MonoSingleton<NetServiceMgr>.instance.myGuildInf.jType == 3)
			{
				waitJoinLstBtn.SetActive(false);
				
				// Only x changes to 0 and y is kept. The Vector2 drops z to 0 when assigned to
				// localPosition.
				Vector3 posiCode = codeCreateBtn.transform.localPosition;
				posiCode = new Vector2(0, codeCreateBtn.transform.localPosition.y);
				codeCreateBtn.transform.localPosition = posiCode;
			}
			else
			{
				// A button already left of centre is left where it is. Otherwise it goes back to
				// the position recorded in Awake, which undoes the x 0 centring from the jType 3
				// case.
				if(codeCreateBtn.transform.localPosition.x < 0f)
				{
				}
				else
				{
					codeCreateBtn.transform.localPosition = new Vector2(posOriginCreateCode[0], posOriginCreateCode[1]);
				}

				waitJoinLstBtn.SetActive(true);
				waitJoinNew.SetActive(true);
			}
		}
		else if(MonoSingleton<NetServiceMgr>.instance.GetMyGuildAuth(MonoSingleton<NetServiceMgr>.instance.userData.gid) == GuildAuth.MANAGER)
		{
			codeCreateBtn.SetActive(false);
			waitJoinLstBtn.SetActive(false);
			waitJoinNew.SetActive(false);
		}
		else
		{
			codeCreateBtn.SetActive(false);
			waitJoinLstBtn.SetActive(false);
			waitJoinNew.SetActive(false);
		}
		
		// The new-applicants badge only shows while guildApplyUserCnt is not 0, whatever the rank
		// branch did.
		if(MonoSingleton<NetServiceMgr>.instance.guildApplyUserCnt == 0)
			waitJoinNew.SetActive(false);
	}
	
	
	/// <summary>
	/// Fills the detail block of tab 0. Without an active guild it shows fixed placeholder texts
	/// and counts, the special-code button and the three hide backgrounds. With one it shows
	/// myGuildInf and lays out the withdraw and remake buttons.
	/// </summary>
	private void SetGuildTotalInfo()
	{
		if (MonoSingleton<NetServiceMgr>.instance.myGuildState != ACT_GUILD)
		{
			// No icon without a guild. The member count is forced to 1/1 and the level to 1.
			infIconSpr.gameObject.SetActive(false);
			infNameLbl.text = MonoSingleton<SysDataMgr>.instance.GetLocalText(177);
			infMemberCntLbl.text = "1/1";
			infLevelLbl.text =  "1";
			infInfoLbl.text = MonoSingleton<SysDataMgr>.instance.GetLocalText(178) + "\n" +
				MonoSingleton<SysDataMgr>.instance.GetLocalText(179);
			infIDLbl.text = MonoSingleton<SysDataMgr>.instance.GetLocalText(164);
			infTypeLbl.text =  MonoSingleton<SysDataMgr>.instance.GetLocalText(177);
			infLimitLbl.text = MonoSingleton<SysDataMgr>.instance.GetLocalText(165);
			
			specialCodeBtn.SetActive(true);
			withdrawBtn.SetActive(false);
			remakeBtn.SetActive(false);
			
			infoHideBg[0].SetActive(true);
			infoHideBg[1].SetActive(true);
			infoHideBg[2].SetActive(true);
		}
		else
		{
			infIconSpr.gameObject.SetActive(true);
			// The guild mark sprite is named by the fFrame number as text, so fFrame 12 selects
			// sprite "12".
			infIconSpr.spriteName = "" + MonoSingleton<NetServiceMgr>.instance.myGuildInf.fFrame;
			infNameLbl.text = MonoSingleton<NetServiceMgr>.instance.myGuildInf.gName;
			
			if(MonoSingleton<NetServiceMgr>.instance.myGuildInf.curCnt ==
			   MonoSingleton<NetServiceMgr>.instance.myGuildInf.limitCnt)
			{
				infMemberCntLbl.text = MonoSingleton<NetServiceMgr>.instance.myGuildInf.curCnt.ToString() + "/" +
					MonoSingleton<NetServiceMgr>.instance.myGuildInf.limitCnt.ToString();
			}
			else
			{
				infMemberCntLbl.text = MonoSingleton<NetServiceMgr>.instance.myGuildInf.curCnt.ToString() + "/" +
					MonoSingleton<NetServiceMgr>.instance.myGuildInf.limitCnt.ToString();
			}
			
			// Guild level is the level of base camp 0. If guildBaseCamp has not been loaded yet it
			// shows 1.
			if(MonoSingleton<NetServiceMgr>.instance.guildBaseCamp == null)
				infLevelLbl.text = "1";
			else
				infLevelLbl.text = MonoSingleton<NetServiceMgr>.instance.guildBaseCamp[0].lv.ToString();
			
			infInfoLbl.text = MonoSingleton<NetServiceMgr>.instance.myGuildInf.gDesc;
			// Text id 173 + jType, the same id the create form reaches through 174 + (jType - 1).
			infTypeLbl.text = MonoSingleton<SysDataMgr>.instance.GetLocalText(173 + MonoSingleton<NetServiceMgr>.instance.myGuildInf.jType); 
			// limitLv 0 means no level limit and shows text 164, the same text as the placeholder
			// ID.
			if(MonoSingleton<NetServiceMgr>.instance.myGuildInf.limitLv == 0)
				infLimitLbl.text =MonoSingleton<SysDataMgr>.instance.GetLocalText(164);
			else
				infLimitLbl.text = MonoSingleton<NetServiceMgr>.instance.myGuildInf.limitLv.ToString();
			
			specialCodeBtn.SetActive(false);
			
			// A MASTER can only withdraw while guildUserCount is at most 1. With 3 members the
			// withdraw button is hidden and only the remake button shows. Every other rank always
			// gets the withdraw button.
			if(MonoSingleton<NetServiceMgr>.instance.myGuildAuth == GuildAuth.MASTER)
			{
				if(MonoSingleton<NetServiceMgr>.instance.guildUserCount >1 )
					withdrawBtn.SetActive(false);
				else
					withdrawBtn.SetActive(true);
			}
			else
			{
				withdrawBtn.SetActive(true);
			}
			
			// The remake position set here is replaced by the layout block below, which settles
			// the final positions.
			if(MonoSingleton<NetServiceMgr>.instance.myGuildAuth == GuildAuth.MASTER)
			{
				remakeBtn.SetActive(true);
				if(withdrawBtn.activeSelf == false)
					remakeBtn.transform.localPosition = new Vector3(0f, -251f, 0f);
				else
					remakeBtn.transform.localPosition = new Vector3(100f, -251f, 0f);
			}
			else
			{
				remakeBtn.SetActive(false);
			}
			
			// Both buttons visible puts them at x -70 and 70. One visible centres it at x 0, all
			// at y -251. Example: a lone MASTER sees both buttons side by side, and a MASTER with
			// members sees remake centred.
			if(withdrawBtn.activeSelf && remakeBtn.activeSelf)
			{
				withdrawBtn.transform.localPosition = new Vector3(-70f, -251f, 0f);
				remakeBtn.transform.localPosition = new Vector3(70f, -251f, 0f);
			}
			else
			{
				if(withdrawBtn.activeSelf)
					withdrawBtn.transform.localPosition = new Vector3(0f, -251f, 0f);
				else
					remakeBtn.transform.localPosition = new Vector3(0f, -251f, 0f);
			}
			
			// The hide backgrounds come off only for members, which shows the fields the
			// placeholders covered.
			infoHideBg[0].SetActive(false);
			infoHideBg[1].SetActive(false);
			infoHideBg[2].SetActive(false);
		}
	}
	
	/// <summary>
	/// Waits one frame before laying out, so rows added in the frame that started the coroutine are
	/// in place. It then repositions the table, resets the scroll view, moves the bar to the top
	/// and pins the panel at (-235, 125).
	/// </summary>
	IEnumerator ResetList()
    {
        yield return null;
		
		listPanel.GetComponent<UITable>().Reposition();
		listPanel.GetComponent<UIScrollView>().ResetPosition();
		
		scrollBar.value = 0f;
		
		listPanel.transform.localPosition = new Vector3(-235f, 125f, 0f);
	}
	
	/// <summary>
	/// Same one-frame layout pass for the member list, pinned at (-235, 175). It also reactivates
	/// scrollBar2, which OffMemberListPanel hides.
	/// </summary>
	IEnumerator ResetMemberList()
	{
        yield return null;
		
		memberListPanel.GetComponent<UITable>().Reposition();
		memberListPanel.GetComponent<UIScrollView>().ResetPosition();
		
		scrollBar2.gameObject.SetActive(true);
		scrollBar2.value = 0f;
		
		memberListPanel.transform.localPosition = new Vector3(-235f, 175f, 0f);
	}
	
	/// <summary>
	/// Hides the member list and its scroll bar. If it had rows they are destroyed and
	/// memberInitList is raised, so any later showing rebuilds instead of reusing an empty panel.
	/// </summary>
	private void OffMemberListPanel()
	{
		if(memberListPanel.transform.childCount > 0)
		{
			MonoSingleton<CommonFunction>.instance.DestoryAllChild(memberListPanel);
			memberInitList = true;
		}
		
		memberListPanel.SetActive(false);
		scrollBar2.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Opens the code input popup for joining by code. The join-with-code reply 11 in LateUpdate
	/// shows NO_CODE on failure.
	/// </summary>
	public void OnClickQuickJoin()
	{
		if(MonoSingleton<PopupWinManager>.instance.GetPopupSet()) return;
		
		MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.CODE_INPUT, 
		                                                     POPUP_TYPE.CLR, 0, 0,
		                                                     POPUP_REQ_LOCALE.MAIN_MENU, string.Empty, "CODE_INPUT");
	}
	
	/// <summary>
	/// Asks for the guild's code. The code popup opens from the VIEW_CODE/GEN_CODE reply in
	/// LateUpdate.
	/// </summary>
	public void OnClickSpecialCode()
	{
		if(MonoSingleton<PopupWinManager>.instance.GetPopupSet()) return;
		
		MonoSingleton<NetServiceMgr>.instance.SendGuildViewCode();
	}
	
	/// <summary>
	/// Replaces the detail block with the creation form in edit mode, so SetGuildCreate fills it
	/// from myGuildInf and shows the remake buttons.
	/// </summary>
	public void OnClickRemake()
	{
		if(MonoSingleton<PopupWinManager>.instance.GetPopupSet()) return;
		
		page2TapMenu[0].SetActive(false);
		page2TapMenu[2].SetActive(true);
		
		infoEditMode = true;
		
		SetGuildCreate();
	}
	
	/// <summary>
	/// Only asks for confirmation with a YES_NO popup, using a different warning for the MASTER
	/// than for other ranks. The leave itself is reported by C_GUILD_OUT_SELF_RET.
	/// </summary>
	public void OnClickWithdraw()
	{
		if(MonoSingleton<PopupWinManager>.instance.GetPopupSet()) return;
		
		if(MonoSingleton<NetServiceMgr>.instance.myGuildAuth == GuildAuth.MASTER)
		{
			MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.GUILD_WARNING4, 
			                                                     POPUP_TYPE.YES_NO, 0, 0,
			                                                     POPUP_REQ_LOCALE.MAIN_MENU, string.Empty, "GUILD_WARNING4");
		}
		else
		{
			MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.GUILD_WARNING3, 
			                                                     POPUP_TYPE.YES_NO, 0, 0,
			                                                     POPUP_REQ_LOCALE.MAIN_MENU, string.Empty, "GUILD_WARNING3");
		}
	}
	
	/// <summary>
	/// Asks for the applicant list with mode 1. The apply-list reply 10 then opens page 3, and
	/// reply 11 shows NO_WAIT_JOIN.
	/// </summary>
	public void OnClickJoinUserList()
	{
		if(MonoSingleton<PopupWinManager>.instance.GetPopupSet()) return;
		
		MonoSingleton<NetServiceMgr>.instance.SendGuildApplyUserList(1);
	}
	
	/// <summary>
	/// Re-selecting the current tab does nothing. Otherwise tab 0 is set and SetTapPage sends the
	/// manager-info request.
	/// </summary>
	public void OnClickTab1()
	{
		if(MonoSingleton<PopupWinManager>.instance.GetPopupSet()) return;
		
		if(MonoSingleton<MainMenuManager>.instance.subPageTapNum == 0) return;
		
		MonoSingleton<MainMenuManager>.instance.subPageTapNum = 0;
		SetTapPage();
	}
	
	/// <summary>
	/// subPageTapNum is not set here. The search reply 10 sets it to 1 and opens the tab, but only
	/// if the search returned at least one guild.
	/// </summary>
	public void OnClickTab2()
	{
		if(MonoSingleton<PopupWinManager>.instance.GetPopupSet()) return;
		
		if(MonoSingleton<MainMenuManager>.instance.subPageTapNum == 1) return;
		
		MonoSingleton<NetServiceMgr>.instance.SendGuildSearch(3, string.Empty);
	}
	
	/// <summary>
	/// Empty input is ignored. initList is raised so the results replace the old rows when the
	/// reply opens tab 1.
	/// </summary>
	public void OnClickSearch()
	{
		if(MonoSingleton<PopupWinManager>.instance.GetPopupSet()) return;
		
		if(infNameInput.value.Length == 0) return;
		
		initList = true;
		MonoSingleton<NetServiceMgr>.instance.SendGuildSearch(1, infNameInput.value);
	}
	
	/// <summary>
	/// Repeats the mode 3 search with an empty term, the same request OnClickTab2 sends.
	/// </summary>
	public void OnClickRefresh()
	{
		if(MonoSingleton<PopupWinManager>.instance.GetPopupSet()) return;
		
		MonoSingleton<NetServiceMgr>.instance.SendGuildSearch(3, string.Empty);
	}
	
	/// <summary>
	/// Sets tab 2 right away and resets guildCreateIconNum to 0 so the form starts with no mark. It
	/// then locks the UI and asks for manager info with code 4, after which the 104 reply calls
	/// SetTapPage_Page2.
	/// </summary>
	public void OnClickTab3()
	{
		if(MonoSingleton<PopupWinManager>.instance.GetPopupSet()) return;
		
		if(MonoSingleton<MainMenuManager>.instance.subPageTapNum == 2) return;
		
		MonoSingleton<MainMenuManager>.instance.subPageTapNum = 2;
		MonoSingleton<NetServiceMgr>.instance.guildCreateIconNum = 0;
		
		MonoSingleton<SysDataMgr>.instance.uiAllButtonLock = true;
		
		// get Icon Num currnet
		MonoSingleton<NetServiceMgr>.instance.SendGuildLoadMgrInfo(4);
	}
	
	/// <summary>
	/// Fills the creation form. Create mode blanks everything with type 1 and no limit. Edit mode
	/// copies the guild's name, description, type, limit and mark and locks the name field. Both
	/// end by showing the chosen mark.
	/// </summary>
	private void SetGuildCreate()
	{
		if(infoEditMode == false)
		{
			makeNameInput.value = null;
			makeNameInput.enabled = true;
			makeNameInput.GetComponent<BoxCollider>().enabled = true;
			
			makeInfoInput.value = null;
			
			// Both counters are zeroed, then the type starts at 1, so a new guild defaults to
			// jType 2 when sent.
			typeMakeCnt = limitMakeCnt = 0;
			
			typeMakeCnt = 1;
			
			makeTypeLbl.text = MonoSingleton<SysDataMgr>.instance.GetLocalText(DefaultGuildTypeNum +typeMakeCnt);
			makeLimitLbl.text = "制限なし";
			
			createBtns.SetActive(true);
			remakeBtns.SetActive(false);
			nameInputBg2.SetActive(false);
		}
		else
		{
			// Copying the current mark into guildCreateIconNum makes the icon show and lets
			// OnClickCreate's icon > 0 check pass without picking a mark again.
			MonoSingleton<NetServiceMgr>.instance.guildCreateIconNum = MonoSingleton<NetServiceMgr>.instance.myGuildInf.fFrame;
			
			makeNameInput.value = MonoSingleton<NetServiceMgr>.instance.myGuildInf.gName;
			// Disabling both the input and its collider keeps the name fixed, so OnClickCreate in
			// edit mode sends only mark, type, limit and description.
			makeNameInput.enabled = false;
			makeNameInput.GetComponent<BoxCollider>().enabled = false;
			
			makeInfoInput.value = MonoSingleton<NetServiceMgr>.instance.myGuildInf.gDesc;
			
			// jType 3 becomes typeMakeCnt 2, and OnClickCreate sends typeMakeCnt + 1, which is 3
			// again.
			typeMakeCnt = MonoSingleton<NetServiceMgr>.instance.myGuildInf.jType - 1;
			
			makeTypeLbl.text = MonoSingleton<SysDataMgr>.instance.GetLocalText(DefaultGuildTypeNum +typeMakeCnt);
			
			limitMakeCnt = MonoSingleton<NetServiceMgr>.instance.myGuildInf.limitLv;
			
			if(limitMakeCnt == 0)
				makeLimitLbl.text = "制限なし";
			else
				makeLimitLbl.text = limitMakeCnt.ToString();
			
			createBtns.SetActive(false);
			remakeBtns.SetActive(true);
			nameInputBg2.SetActive(true);
		}
		
		// The mark sprite reflects guildCreateIconNum in both modes.
		SetMyGuildIcon();
	}
	
	/// <summary>
	/// guildCreateIconNum 0 means no mark chosen and hides the sprite. Any other value selects the
	/// sprite named by that number. Public so the mark popup's result can be shown.
	/// </summary>
	public void SetMyGuildIcon()
	{
		if(MonoSingleton<NetServiceMgr>.instance.guildCreateIconNum == 0)
			makeIconSpr.gameObject.SetActive(false);
		else
		{
			makeIconSpr.gameObject.SetActive(true);
			makeIconSpr.spriteName = "" + MonoSingleton<NetServiceMgr>.instance.guildCreateIconNum;
		}
	}
	
	/// <summary>
	/// Resets the form to the values for the current infoEditMode: blank in create mode, the
	/// guild's stored values in edit mode.
	/// </summary>
	private void InitGuildCreate()
	{
		SetGuildCreate();
	}
	
	/// <summary>
	/// Both text inputs are hidden while the mark popup is open. ReActive_UIInput shows them again.
	/// </summary>
	public void OnClickIconMake()
	{
		if(MonoSingleton<PopupWinManager>.instance.GetPopupSet()) return;

        makeNameInput.gameObject.SetActive(false);
        makeInfoInput.gameObject.SetActive(false);

		MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.GUILD_MARK, 
		                                                     POPUP_TYPE.CLR, 0, 0,
		                                                     POPUP_REQ_LOCALE.MAIN_MENU, string.Empty, "GUILD_MARK");
	}

    /// <summary>
    /// Counterpart to OnClickIconMake: shows the two creation inputs it hid.
    /// </summary>
    public void ReActive_UIInput()
    {
        makeNameInput.gameObject.SetActive(true);
        makeInfoInput.gameObject.SetActive(true);
    }
	
	/// <summary>
	/// Steps the type down with wrap-around between 1 and 2. From 1 it goes to 0, which is below 1,
	/// so it becomes 2.
	/// </summary>
	public void OnClickTypeMake1()
	{
		if(MonoSingleton<PopupWinManager>.instance.GetPopupSet()) return;
		
		typeMakeCnt--;
		if(typeMakeCnt <1)
			typeMakeCnt = 2;
		
		makeTypeLbl.text =	MonoSingleton<SysDataMgr>.instance.GetLocalText(DefaultGuildTypeNum + typeMakeCnt);
	}
	
	/// <summary>
	/// Steps the type up with wrap-around. From 2 it goes to 3, which is above 2, so it becomes 1.
	/// </summary>
	public void OnClickTypeMake2()
	{
		if(MonoSingleton<PopupWinManager>.instance.GetPopupSet()) return;
		
		typeMakeCnt++;
		if(typeMakeCnt >2)
			typeMakeCnt = 1;
		
		makeTypeLbl.text =	MonoSingleton<SysDataMgr>.instance.GetLocalText(DefaultGuildTypeNum + typeMakeCnt);
	}
	
	/// <summary>
	/// Lowers the level limit by 10 with a floor of 0, which shows the no-limit label. From 5 it
	/// goes to -5 and is clamped to 0.
	/// </summary>
	public void OnClickLimitMake1()
	{
		if(MonoSingleton<PopupWinManager>.instance.GetPopupSet()) return;
		
		
		limitMakeCnt-= 10;
		if(limitMakeCnt <=0)
			limitMakeCnt=0;
		if(limitMakeCnt==0)
			makeLimitLbl.text =  "制限なし";
		else
			makeLimitLbl.text = limitMakeCnt.ToString();
			
	}
	
	/// <summary>
	/// Raises the limit by 10 and caps it at USER_MAX_LEVEL. If that were 75, a value of 70 would
	/// go to 80 and be clamped to 75.
	/// </summary>
	public void OnClickLimitMake2()
	{
		if(MonoSingleton<PopupWinManager>.instance.GetPopupSet()) return;
		
		limitMakeCnt+= 10;
		
		if(limitMakeCnt >= MonoSingleton<MainMenuManager>.instance.USER_MAX_LEVEL)
			limitMakeCnt = MonoSingleton<MainMenuManager>.instance.USER_MAX_LEVEL;
		
		
		makeLimitLbl.text = limitMakeCnt.ToString();
		
	}
	
	/// <summary>
	/// The form's reset button, guarded against open popups.
	/// </summary>
	public void OnClickInit()
	{
		if(MonoSingleton<PopupWinManager>.instance.GetPopupSet()) return;
		
		InitGuildCreate();
	}
	
	// get len 
	public int GetTextLength(ref string textStr)
	{
		// Measures text in half units, so it returns the doubled count divided by two. Half-width
		// forms, space and most ASCII symbols, letters and digits count 1, and every other
		// character counts 2.
		int tLength = 0;
		char charString;
		
		foreach(char c in textStr)
		{
			charString = c;
			
			if(charString >= 0xFF5B && charString <= 0xFF9F || charString == 0x20)	// half-width forms and space count as one
				tLength += 1;
			else if(charString >= 0x2A && charString <= 0x7E)	// 특수문자, 영문, 숫자
				tLength += 1;
			else 
				tLength += 2;
		}
		// Integer division drops a trailing half. "ab" sums to 2 and gives 1, "abc" sums to 3 and
		// still gives 1, and two full-width characters sum to 4 and give 2.
		return tLength /2;
	}
	
	/// <summary>
	/// Checks the creation form step by step and sends either a create or an update. Each failure
	/// shows a popup and returns early, and some failures also clear the offending field.
	/// </summary>
	public void OnClickCreate()
	{
		if(MonoSingleton<PopupWinManager>.instance.GetPopupSet()) return;
		
		string tmpNameStr = makeNameInput.value;
		string tmpInfoStr = makeInfoInput.value;
		
		// Runs before TrimText, which reads the first character and so needs a non-empty string.
		if(tmpNameStr.Length == 0 || tmpInfoStr.Length == 0)
		{
			MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.REQ_ALL_INFO, 
			                                                     POPUP_TYPE.TOUCH, 0, 0,
			                                                     POPUP_REQ_LOCALE.MAIN_MENU, string.Empty, "REQ_ALL_INFO");
			return;
		}
		
		TrimText(ref tmpNameStr);
		TrimText(ref tmpInfoStr);
		
		// Banned words are searched in the UIInput values, which are still untrimmed. Emoji are
		// searched in the trimmed copies.
		bool SearchName = SearchBannedWords(ref makeNameInput);
		bool SearchMsg = SearchBannedWords(ref makeInfoInput);
		
		bool isEmojiName = IsIncludeEmoji(ref tmpNameStr);
		bool isEmojiMsg = IsIncludeEmoji(ref tmpInfoStr);
		
		// Whitespace-only text is rejected with INPUT_TEXT_ERROR before the length checks.
		if(OnlyBlockWords(tmpNameStr) || OnlyBlockWords(tmpInfoStr))
		{
			MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.INPUT_TEXT_ERROR, 
			                                                     POPUP_TYPE.TOUCH, 0, 0,
			                                                     POPUP_REQ_LOCALE.MAIN_MENU, string.Empty, "INPUT_TEXT_ERROR");
			return;
		}
		
		// Name must measure 2 to 8 half units and info at most 30. "abcd" measures 2 and passes,
		// while "ab" measures 1 and fails.
		if(GetTextLength(ref tmpInfoStr) > GuildInfoTextMax ||
		   GetTextLength(ref tmpNameStr) > GuildNameTextMax ||
		   GetTextLength(ref tmpNameStr) < GuildNameTextMin)
		{
			MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.INPUT_TEXT_ERROR, 
			                                                     POPUP_TYPE.TOUCH, 0, 0,
			                                                     POPUP_REQ_LOCALE.MAIN_MENU, string.Empty, "INPUT_TEXT_ERROR");
			return;
		}
		
		// When both fields are flagged, by banned words in both or emoji in both, both inputs are
		// cleared. The next two checks clear only the field that is at fault.
		if((SearchName == true && SearchMsg == true) || (isEmojiMsg == true && isEmojiName == true))
		{
			makeNameInput.value = null;
			makeInfoInput.value = null;
			MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.BANNED_WORD_INCLUDE, 
			                                                     POPUP_TYPE.TOUCH, 0, 0,
			                                                     POPUP_REQ_LOCALE.MAIN_MENU, string.Empty, "BANNED_WORD_INCLUDE");
			return;
		}
		
		if(SearchName == true || isEmojiName == true)
		{
			makeNameInput.value = null;
			MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.BANNED_WORD_INCLUDE, 
			                                                     POPUP_TYPE.TOUCH, 0, 0,
			                                                     POPUP_REQ_LOCALE.MAIN_MENU, string.Empty, "BANNED_WORD_INCLUDE");
			return;
		}
		
		if(SearchMsg == true || isEmojiMsg == true)
		{
			makeInfoInput.value = null;
			MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.BANNED_WORD_INCLUDE, 
			                                                     POPUP_TYPE.TOUCH, 0, 0,
			                                                     POPUP_REQ_LOCALE.MAIN_MENU, string.Empty, "BANNED_WORD_INCLUDE");
			return;
		}
		
		// From here on the inputs hold the trimmed text, which is what gets sent.
		makeNameInput.value = tmpNameStr;
		makeInfoInput.value = tmpInfoStr;
		
		// A second gate on raw character counts (name 1 to 16, info 1 to 30) and on a chosen mark.
		// A missing mark lands in REQ_ALL_INFO.
		if(makeNameInput.value.Length > 0 &&
		   makeNameInput.value.Length <= 16	&&
		   makeInfoInput.value.Length > 0 &&
           makeInfoInput.value.Length <= 30 &&
		   MonoSingleton<NetServiceMgr>.instance.guildCreateIconNum > 0)
		{
			// Edits skip the gold check and send mark, jType (typeMakeCnt + 1), limit and
			// description. The name cannot change in edit mode.
			if(infoEditMode == true)
			{
				MonoSingleton<NetServiceMgr>.instance.SendGuildInfo_Update(MonoSingleton<NetServiceMgr>.instance.guildCreateIconNum,
				                                                           typeMakeCnt+1,
				                                                           limitMakeCnt,
				                                                           makeInfoInput.value);
			}
			else
			{
				// Creating needs at least 50000 gold on hand. Below that GOLD_NO shows and nothing
				// is sent.
				if(MonoSingleton<NetServiceMgr>.instance.userProperty.gold < 50000)
				{
					MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.GOLD_NO, 
					                                                     POPUP_TYPE.TOUCH, 0, 0,
					                                                     POPUP_REQ_LOCALE.MAIN_MENU, string.Empty, "GOLD_NO");
					return;
				}
				
				// The info text is passed for both text arguments, and the third argument is fixed
				// at 0.
				MonoSingleton<NetServiceMgr>.instance.SendGuildCreate(makeNameInput.value,
				                                                      MonoSingleton<NetServiceMgr>.instance.guildCreateIconNum,
				                                                      0,
				                                                      typeMakeCnt+1,
				                                                      makeInfoInput.value,
				                                                      makeInfoInput.value,
				                                                      limitMakeCnt);
			}
		}
		else
		{
			// Reached when the trimmed values fail the raw-length gate or no mark is chosen.
			MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.REQ_ALL_INFO, 
			                                                     POPUP_TYPE.TOUCH, 0, 0,
			                                                     POPUP_REQ_LOCALE.MAIN_MENU, string.Empty, "REQ_ALL_INFO");
		}
	}
	
	/// <summary>
	/// Shows the other guild's page (page 2) in place of the guild page and draws the tab held in
	/// subPageTapNum2.
	/// </summary>
	private void SetOtherGuildInfo()
	{
		listPanel.SetActive(false);
		menuPageObj1[0].SetActive(false);
		menuPageObj1[1].SetActive(false);
		menuPageObj1[2].SetActive(true);
		
		MonoSingleton<MainMenuManager>.instance.subMenuPageNum[0] = 2;
		
		SetOthTapPage();	
		
		// The join button is shown only when the player is not in an active guild.
		if(MonoSingleton<NetServiceMgr>.instance.myGuildState == ACT_GUILD)
			guildJoinBtnObj.SetActive(false);
		else
			guildJoinBtnObj.SetActive(true);
	}
	
	/// <summary>
	/// Draws the other guild's tab: 0 is its info from guildInf[selectIndex], 1 is its member list.
	/// It clears uiAllButtonLock at the end in both cases.
	/// </summary>
	private void SetOthTapPage()
	{
		if(MonoSingleton<MainMenuManager>.instance.subPageTapNum2 == 0)
		{
			page3TapSpr[0].spriteName = "tab01_focus";
			page3TapSpr[1].spriteName = "tab05_normal";
			
			page3TapMenu[0].SetActive(true);
			page3TapMenu[1].SetActive(false);
			
			// Every label reads guildInf[selectIndex], so selectIndex must point at a loaded
			// entry.
			othNameLbl.text = MonoSingleton<NetServiceMgr>.instance.guildInf[selectIndex].gName;
			othMemberCntLbl.text = MonoSingleton<NetServiceMgr>.instance.guildInf[selectIndex].curCnt.ToString() + "/" +
				MonoSingleton<NetServiceMgr>.instance.guildInf[selectIndex].limitCnt.ToString();
			
			othLevelLbl.text = MonoSingleton<NetServiceMgr>.instance.guildInf[selectIndex].guildLv.ToString();
			
			othInfoLbl.text = MonoSingleton<NetServiceMgr>.instance.guildInf[selectIndex].tMsg;
			
			// Same 173 + jType text id rule as the own-guild info label.
			othTypeLbl.text = MonoSingleton<SysDataMgr>.instance.GetLocalText(173 + MonoSingleton<NetServiceMgr>.instance.guildInf[selectIndex].jType);
			
			if(MonoSingleton<NetServiceMgr>.instance.guildInf[selectIndex].limitLv == 0)
				othLimitLbl.text = MonoSingleton<SysDataMgr>.instance.GetLocalText(164);
			else
				othLimitLbl.text = MonoSingleton<NetServiceMgr>.instance.guildInf[selectIndex].limitLv.ToString();
			
			othIconSpr.gameObject.SetActive(true);
			
			othIconSpr.spriteName = "" + MonoSingleton<NetServiceMgr>.instance.guildInf[selectIndex].fFrame;
			
			// Leaving the member tab empties that list and flags it for rebuild.
			OffMemberListPanel();
		}
		else
		{
			page3TapSpr[0].spriteName = "tab01_normal";
			page3TapSpr[1].spriteName = "tab05_focus";
			
			page3TapMenu[1].SetActive(true);
			page3TapMenu[0].SetActive(false);
			
			memberListPanel.SetActive(true);
			
			// Rebuilds the member rows only when flagged, otherwise only shows the scroll bar
			// again.
			if(memberInitList)
			{
				MonoSingleton<CommonFunction>.instance.DestoryAllChild(memberListPanel);
				memberListPanel.GetComponent<InfiniteListPopulator>().InitList();
                StartCoroutine(ResetMemberList());
			}
			else
			{
				scrollBar2.gameObject.SetActive(true);
			}
		}
		
		MonoSingleton<SysDataMgr>.instance.uiAllButtonLock = false;
	}
	
	/// <summary>
	/// The lock set here is cleared again at the end of SetOthTapPage in the same call.
	/// </summary>
	public void OnOthClickTab1()
	{
		if(MonoSingleton<PopupWinManager>.instance.GetPopupSet()) return;
		
		if(MonoSingleton<MainMenuManager>.instance.subPageTapNum2 == 0) return;
		
		MonoSingleton<SysDataMgr>.instance.uiAllButtonLock = true;
		
		MonoSingleton<MainMenuManager>.instance.subPageTapNum2 = 0;
		SetOthTapPage();
	}
	
	/// <summary>
	/// The lock stays until the user-list reply 11 calls SetOthTapPage, which draws the member tab
	/// for this guild's key.
	/// </summary>
	public void OnOthClickTab2()
	{
		if(MonoSingleton<PopupWinManager>.instance.GetPopupSet()) return;
		
		if(MonoSingleton<MainMenuManager>.instance.subPageTapNum2 == 1) return;
		
		MonoSingleton<MainMenuManager>.instance.subPageTapNum2 = 1;
		MonoSingleton<SysDataMgr>.instance.uiAllButtonLock = true;
		
		MonoSingleton<NetServiceMgr>.instance.SendGuildUserList(2, 
		                                                        MonoSingleton<NetServiceMgr>.instance.guildInf[selectIndex].guildkey);
	}
	
	/// <summary>
	/// A full guild (curCnt equal to limitCnt) is ignored without a popup. Otherwise the guild key
	/// is stored and manager info is requested with code 11. The 111 reply branch reads
	/// currSelecGuildKey to join directly or opens the join form.
	/// </summary>
	public void OnClickGuildJoin()
	{
		if(MonoSingleton<PopupWinManager>.instance.GetPopupSet()) return;
		
		if(MonoSingleton<NetServiceMgr>.instance.guildInf[selectIndex].curCnt ==
		   MonoSingleton<NetServiceMgr>.instance.guildInf[selectIndex].limitCnt)
		{
			return;
		}
		
		MonoSingleton<NetServiceMgr>.instance.currSelecGuildKey = MonoSingleton<NetServiceMgr>.instance.guildInf[selectIndex].guildkey;
		MonoSingleton<SysDataMgr>.instance.uiAllButtonLock = true;
		
		MonoSingleton<NetServiceMgr>.instance.SendGuildLoadMgrInfo(11);
	}
	
	private void SetOthGuildMemberInf()
	{
	}
	
	/// <summary>
	/// Reuses the member list panel for applicants. It is refreshed to guildApplyUser.Length rows
	/// and the page becomes 3, so OnClickBackSubMenu case 3 restores the member view.
	/// </summary>
	private void SetWaitUserList()
	{
		codeCreateBtn.SetActive(false);
		waitJoinLstBtn.SetActive(false);
		waitJoinNew.SetActive(false);
		
		memberListPanel.GetComponent<InfiniteListPopulator>().RefreshList(MonoSingleton<NetServiceMgr>.instance.guildApplyUser.Length);
		
		MonoSingleton<MainMenuManager>.instance.subMenuPageNum[0] = 3;
	}
	
	/// <summary>
	/// Shows guild home (page 10) and redraws all four sections from NetServiceMgr data: supporter,
	/// builder, building levels and reward timers.
	/// </summary>
	private void SetGuildHomeInfo()
	{
		menuPageObj1[0].SetActive(false);
		menuPageObj2[0].SetActive(true);
		
		MonoSingleton<MainMenuManager>.instance.subMenuPageNum[0] = 10;
		
		SetClrButtonLbl();
		
		SetSuppoterCardInfo();
		SetMyBuildingInfo();
		SetSelecBuildInfo();
		SetBuildingRewardInfo();
	}
	
	/// <summary>
	/// Draws the supporter slot. With no myGuildSupport the level and gold are blank or zero and
	/// the return button is hidden. With one, its card id is copied into guildSupportID, which the
	/// icon check below and OnClickSelecSupport rely on.
	/// </summary>
	public void SetSuppoterCardInfo()
	{
		if(MonoSingleton<NetServiceMgr>.instance.myGuildSupport == null)
		{
			supportLvLbl.text = string.Empty;
			getTotalGoldLbl.text = "0";
			supportBackBtn.SetActive(false);
			
			supportIconSpr.gameObject.SetActive(false);
			supportIconSpr.transform.parent.gameObject.GetComponent<UISprite>().enabled = true;
		}
		else
		{
			MonoSingleton<NetServiceMgr>.instance.guildSupportID = MonoSingleton<NetServiceMgr>.instance.myGuildSupport.card;
			supportLvLbl.text = "Lv." + MonoSingleton<NetServiceMgr>.instance.GetCardLevel(MonoSingleton<NetServiceMgr>.instance.myGuildSupport.cardSlot);
			getTotalGoldLbl.text = MonoSingleton<NetServiceMgr>.instance.myGuildSupport.gainGold.ToString ();
			supportBackBtn.SetActive(true);
		}
		
		// The icon follows guildSupportID. When there is none, the parent's UISprite is enabled as
		// the empty-slot look.
		if(MonoSingleton<NetServiceMgr>.instance.guildSupportID > 0)
		{
			supportIconSpr.gameObject.SetActive(true);
			supportIconSpr.spriteName = MonoSingleton<NetServiceMgr>.instance.guildSupportID .ToString();
			
			supportIconSpr.transform.parent.gameObject.GetComponent<UISprite>().enabled = false;
		}
		else
		{
			supportIconSpr.gameObject.SetActive(false);
			supportIconSpr.transform.parent.gameObject.GetComponent<UISprite>().enabled = true;
		}
	}
	
	// base 1,2,3,4,5,6 = 0,1,2,3,4,5
	private int GetBuildingNextLv_Exp(int mBaseType)
	{
		// Gets the exp needed for base type mBaseType (0 to 5), whose rows in guildPost have ids
		// in a band of 100: type 0 uses 101 to 199 and type 2 uses 301 to 399. Level 10 returns 0,
		// which the caller takes as nothing to show.
		int i = 0;
		int mSearchFromID = 0;
		int mSearchToID = 0;
		int mNextLvExp = 0;
		
		switch(mBaseType)
		{
		case 0:
			mSearchFromID = 100;
			mSearchToID = 200;
			break;
		case 1:
			mSearchFromID = 200;
			mSearchToID = 300;
			break;
		case 2:
			mSearchFromID = 300;
			mSearchToID = 400;
			break;
		case 3:
			mSearchFromID = 400;
			mSearchToID = 500;
			break;
		case 4:
			mSearchFromID = 500;
			mSearchToID = 600;
			break;
		case 5:
			mSearchFromID = 600;
			mSearchToID = 700;
			break;
		}
		
		if(MonoSingleton<NetServiceMgr>.instance.guildBaseCamp[mBaseType].lv == 10)
			return 0;
		
		// Finds the first row in the band whose lv equals the building's current level.
		for(i = 0; i < MonoSingleton<NetServiceMgr>.instance.guildPost.Length; i++)
		{
			if(MonoSingleton<NetServiceMgr>.instance.guildPost[i].id > mSearchFromID
			   && MonoSingleton<NetServiceMgr>.instance.guildPost[i].id < mSearchToID
			   && MonoSingleton<NetServiceMgr>.instance.guildPost[i].lv == MonoSingleton<NetServiceMgr>.instance.guildBaseCamp[mBaseType].lv)
			{
				mNextLvExp = i;
				break;
			}
		}
		
		// The row after the match is read as the next level's entry, so the table must list each
		// band's levels in ascending order with no gaps.
		return MonoSingleton<NetServiceMgr>.instance.guildPost[mNextLvExp+1].exp;
	}
	
	/// <summary>
	/// Member capacity for base camp 0: maxNum of the first row with id below 200 at its level, or
	/// 0 when none matches. Shown on the home page and in the 1002 tip.
	/// </summary>
	private int GetBuildingAddPoint1()
	{
		int i;
		
		for(i = 0; i < MonoSingleton<NetServiceMgr>.instance.guildPost.Length; i++)
		{
			if(MonoSingleton<NetServiceMgr>.instance.guildPost[i].id < 200
			   && MonoSingleton<NetServiceMgr>.instance.guildPost[i].lv == MonoSingleton<NetServiceMgr>.instance.guildBaseCamp[0].lv)
			{
				return MonoSingleton<NetServiceMgr>.instance.guildPost[i].maxNum;
			}
		}
		
		return 0;
	}
	
	/// <summary>
	/// Attack bonus percent for base 1, from getAtk of the row with id 201 to 299 at its level.
	/// </summary>
	private int GetBuildingAddPoint2()
	{
		int i;
		
		for(i = 0; i < MonoSingleton<NetServiceMgr>.instance.guildPost.Length; i++)
		{
			if(MonoSingleton<NetServiceMgr>.instance.guildPost[i].id > 200
			   && MonoSingleton<NetServiceMgr>.instance.guildPost[i].id < 300
			   && MonoSingleton<NetServiceMgr>.instance.guildPost[i].lv == MonoSingleton<NetServiceMgr>.instance.guildBaseCamp[1].lv)
			{
				return MonoSingleton<NetServiceMgr>.instance.guildPost[i].getAtk;
			}
		}
		
		return 0;
	}
	
	/// <summary>
	/// Boss level for base 2, from bossMgr of the row with id 301 to 399 at its level.
	/// </summary>
	private int GetBuildingAddPoint3()
	{
		int i;
		
		for(i = 0; i < MonoSingleton<NetServiceMgr>.instance.guildPost.Length; i++)
		{
			if(MonoSingleton<NetServiceMgr>.instance.guildPost[i].id > 300
			   && MonoSingleton<NetServiceMgr>.instance.guildPost[i].id < 400
			   && MonoSingleton<NetServiceMgr>.instance.guildPost[i].lv == MonoSingleton<NetServiceMgr>.instance.guildBaseCamp[2].lv)
			{
				return MonoSingleton<NetServiceMgr>.instance.guildPost[i].bossMgr;
			}
		}
		
		return 0;
	}
	
	/// <summary>
	/// Cycle value for the gold building (base 3, ids 401 to 499). It is printed at the start of
	/// the 1005 tip.
	/// </summary>
	private int GetBuildingAddPoint4_0()
	{
		int i;
		
		for(i = 0; i < MonoSingleton<NetServiceMgr>.instance.guildPost.Length; i++)
		{
			if(MonoSingleton<NetServiceMgr>.instance.guildPost[i].id > 400
			   && MonoSingleton<NetServiceMgr>.instance.guildPost[i].id < 500
			   && MonoSingleton<NetServiceMgr>.instance.guildPost[i].lv == MonoSingleton<NetServiceMgr>.instance.guildBaseCamp[3].lv)
			{
				return MonoSingleton<NetServiceMgr>.instance.guildPost[i].cycleTime;
			}
		}
		
		return 0;
	}
	
	/// <summary>
	/// Gold produced per cycle by base 3 at its level, or 0 when no row matches.
	/// </summary>
	private int GetBuildingAddPoint4_1()
	{
		int i;
		
		for(i = 0; i < MonoSingleton<NetServiceMgr>.instance.guildPost.Length; i++)
		{
			if(MonoSingleton<NetServiceMgr>.instance.guildPost[i].id > 400
			   && MonoSingleton<NetServiceMgr>.instance.guildPost[i].id < 500
			   && MonoSingleton<NetServiceMgr>.instance.guildPost[i].lv == MonoSingleton<NetServiceMgr>.instance.guildBaseCamp[3].lv)
			{
				return MonoSingleton<NetServiceMgr>.instance.guildPost[i].getGold;
			}
		}
		
		return 0;
	}
	
	/// <summary>
	/// Gold storage cap of base 3 at its level.
	/// </summary>
	private int GetBuildingAddPoint4_2()
	{
		int i;
		
		for(i = 0; i < MonoSingleton<NetServiceMgr>.instance.guildPost.Length; i++)
		{
			if(MonoSingleton<NetServiceMgr>.instance.guildPost[i].id > 400
			   && MonoSingleton<NetServiceMgr>.instance.guildPost[i].id < 500
			   && MonoSingleton<NetServiceMgr>.instance.guildPost[i].lv == MonoSingleton<NetServiceMgr>.instance.guildBaseCamp[3].lv)
			{
				return MonoSingleton<NetServiceMgr>.instance.guildPost[i].maxGold;
			}
		}
		
		return 0;
	}

	/// <summary>
	/// Derives the gold building's enable time used by StartRewardTimer4 from the maxGold and
	/// getGold of base 3's row.
	/// </summary>
	private int GetBuildingAddPoint4_3()
	{
		int i;
		float getGold=0f;
		float maxGold=0f;
		
		for(i = 0; i < MonoSingleton<NetServiceMgr>.instance.guildPost.Length; i++)
		{
			if(MonoSingleton<NetServiceMgr>.instance.guildPost[i].id > 400
			   && MonoSingleton<NetServiceMgr>.instance.guildPost[i].id < 500
			   && MonoSingleton<NetServiceMgr>.instance.guildPost[i].lv == MonoSingleton<NetServiceMgr>.instance.guildBaseCamp[3].lv)
			{
				getGold = MonoSingleton<NetServiceMgr>.instance.guildPost[i].getGold;
				maxGold = MonoSingleton<NetServiceMgr>.instance.guildPost[i].maxGold;
				break;
			}
		}

		// Cycles needed to fill storage, doubled. maxGold 1000 with getGold 100 gives 20.
		float mCnt = maxGold/getGold*2;

		// The cast applies to mCnt before the multiply, so 20.5 becomes 20 and the result is 1200.
		return (int)mCnt*60;
	}
	
	/// <summary>
	/// Cycle minutes for base 4 (ids 501 to 599). They are formatted with Time_CycleTime in the
	/// 1006 tip.
	/// </summary>
	private int GetBuildingAddPoint5_0()
	{
		int i;
		
		for(i = 0; i < MonoSingleton<NetServiceMgr>.instance.guildPost.Length; i++)
		{
			if(MonoSingleton<NetServiceMgr>.instance.guildPost[i].id > 500
			   && MonoSingleton<NetServiceMgr>.instance.guildPost[i].id < 600
			   && MonoSingleton<NetServiceMgr>.instance.guildPost[i].lv == MonoSingleton<NetServiceMgr>.instance.guildBaseCamp[4].lv)
			{
				return MonoSingleton<NetServiceMgr>.instance.guildPost[i].cycleTime;
			}
		}
		
		return 0;
	}
	
	/// <summary>
	/// Item grade base 4 grants each cycle at its level.
	/// </summary>
	private int GetBuildingAddPoint5_1()
	{
		int i;
		
		for(i = 0; i < MonoSingleton<NetServiceMgr>.instance.guildPost.Length; i++)
		{
			if(MonoSingleton<NetServiceMgr>.instance.guildPost[i].id > 500
			   && MonoSingleton<NetServiceMgr>.instance.guildPost[i].id < 600
			   && MonoSingleton<NetServiceMgr>.instance.guildPost[i].lv == MonoSingleton<NetServiceMgr>.instance.guildBaseCamp[4].lv)
			{
				return MonoSingleton<NetServiceMgr>.instance.guildPost[i].imNum;
			}
		}
		
		return 0;
	}
	
	/// <summary>
	/// Percent chance that base 4 grants the higher grade from GetBuildingAddPoint5_3.
	/// </summary>
	private int GetBuildingAddPoint5_2()
	{
		int i;
		
		for(i = 0; i < MonoSingleton<NetServiceMgr>.instance.guildPost.Length; i++)
		{
			if(MonoSingleton<NetServiceMgr>.instance.guildPost[i].id > 500
			   && MonoSingleton<NetServiceMgr>.instance.guildPost[i].id < 600
			   && MonoSingleton<NetServiceMgr>.instance.guildPost[i].lv == MonoSingleton<NetServiceMgr>.instance.guildBaseCamp[4].lv)
			{
				return MonoSingleton<NetServiceMgr>.instance.guildPost[i].imrChance;
			}
		}
		
		return 0;
	}
	
	/// <summary>
	/// The higher item grade base 4 can grant.
	/// </summary>
	private int GetBuildingAddPoint5_3()
	{
		int i;
		
		for(i = 0; i < MonoSingleton<NetServiceMgr>.instance.guildPost.Length; i++)
		{
			if(MonoSingleton<NetServiceMgr>.instance.guildPost[i].id > 500
			   && MonoSingleton<NetServiceMgr>.instance.guildPost[i].id < 600
			   && MonoSingleton<NetServiceMgr>.instance.guildPost[i].lv == MonoSingleton<NetServiceMgr>.instance.guildBaseCamp[4].lv)
			{
				return MonoSingleton<NetServiceMgr>.instance.guildPost[i].imrNum;
			}
		}
		
		return 0;
	}
	
	/// <summary>
	/// Cycle minutes for the ticket building (base 5, ids 601 to 699).
	/// </summary>
	private int GetBuildingAddPoint6_1()
	{
		int i;
		
		for(i = 0; i < MonoSingleton<NetServiceMgr>.instance.guildPost.Length; i++)
		{
			if(MonoSingleton<NetServiceMgr>.instance.guildPost[i].id > 600
			   && MonoSingleton<NetServiceMgr>.instance.guildPost[i].id < 700
			   && MonoSingleton<NetServiceMgr>.instance.guildPost[i].lv == MonoSingleton<NetServiceMgr>.instance.guildBaseCamp[5].lv)
			{
				return MonoSingleton<NetServiceMgr>.instance.guildPost[i].cycleTime;
			}
		}
		
		return 0;
	}
	
	/// <summary>
	/// Ticket cap of base 5 at its level. The 1007 tip prints a fixed count instead of this value.
	/// </summary>
	private int GetBuildingAddPoint6_2()
	{
		int i;
		
		for(i = 0; i < MonoSingleton<NetServiceMgr>.instance.guildPost.Length; i++)
		{
			if(MonoSingleton<NetServiceMgr>.instance.guildPost[i].id > 600
			   && MonoSingleton<NetServiceMgr>.instance.guildPost[i].id < 700
			   && MonoSingleton<NetServiceMgr>.instance.guildPost[i].lv == MonoSingleton<NetServiceMgr>.instance.guildBaseCamp[5].lv)
			{
				return MonoSingleton<NetServiceMgr>.instance.guildPost[i].maxTicket;
			}
		}
		
		return 0;
	}
	
	/// <summary>
	/// Draws the builder section and the building summary. It also starts the rebuild countdown
	/// while the builder is still working and highlights the building being worked on.
	/// </summary>
	private void SetMyBuildingInfo()
	{
		int i;
		int mProgTime = 0;
		
		remainBuildTime = 0;
		
		// guildBuilderID 0 means no builder, so the name label shows text 207 and the icon is
		// hidden.
		if(MonoSingleton<NetServiceMgr>.instance.guildBuilderID == 0)
		{
			buildingNameLbl.text = MonoSingleton<SysDataMgr>.instance.GetLocalText(207);
			buildingLvLbl.text = string.Empty;
			buildingProcLbl.text = MonoSingleton<SysDataMgr>.instance.GetLocalText(199);
			builderIconSpr.gameObject.SetActive(false);
		}
		else
		{
			// guildBuildingID is 1-based. Building 3 names itself with text id 235, reads
			// guildBaseCamp[2] and updates buildInfLvLbl[2].
			buildingNameLbl.text = MonoSingleton<SysDataMgr>.instance.GetLocalText(232 + MonoSingleton<NetServiceMgr>.instance.guildBuildingID);
			buildingLvLbl.text = "Lv." + MonoSingleton<NetServiceMgr>.instance.guildBaseCamp[MonoSingleton<NetServiceMgr>.instance.guildBuildingID-1].lv;
			buildInfLvLbl[MonoSingleton<NetServiceMgr>.instance.guildBuildingID-1].text = buildingLvLbl.text;
			buildingProcLbl.text = MonoSingleton<SysDataMgr>.instance.GetLocalText(199);
		}
		
		// Reads myGuildWorker without a null check. The guild-out path in LateUpdate checks it
		// first, and the other callers assume home data is loaded.
		getTotalPtLbl.text = MonoSingleton<NetServiceMgr>.instance.myGuildWorker.services.ToString();
		
		totalPeopleCntLbl.text = GetBuildingAddPoint1().ToString() + MonoSingleton<SysDataMgr>.instance.GetLocalText(206);
		totalAtkUpLbl.text = GetBuildingAddPoint2().ToString() + "% UP";
		bossLimitLvLbl.text = "Lv." + GetBuildingAddPoint3().ToString();
		
		if(MonoSingleton<NetServiceMgr>.instance.guildBuilderID > 0)
		{
			builderIconSpr.gameObject.SetActive(true);
			
			builderIconSpr.spriteName =  MonoSingleton<NetServiceMgr>.instance.guildBuilderID.ToString();
		}
		else
		{
			builderIconSpr.gameObject.SetActive(false);
		}
		
		// All six backgrounds are reset to white before the worked building is marked yellow, so a
		// changed building does not stay highlighted.
		for(i = 0; i < 6; i++)
			buildingBgSpr[i].color = Color.white;
		
		if( MonoSingleton<NetServiceMgr>.instance.guildBuilderID > 0 &&
		   MonoSingleton<NetServiceMgr>.instance.guildBuildingID > 0)
		{
			buildingBgSpr[ MonoSingleton<NetServiceMgr>.instance.guildBuildingID -1].color = Color.yellow;
			buildBtnObj[1].SetActive(true);
			
			mProgTime = MonoSingleton<NetServiceMgr>.instance.GetCurrProgMinTime(MonoSingleton<NetServiceMgr>.instance.myGuildWorker.workTime);
			
			// Work lasts 480 minutes. With 300 minutes elapsed, 180 remain and the countdown
			// starts at 03:00. With 500 elapsed it clamps to 0, hides buildBtnObj[0] and shows
			// text 198.
			remainBuildTime = 480 - mProgTime;
			
			if(remainBuildTime < 0)
				remainBuildTime = 0;
			
			if(remainBuildTime > 0)
			{
				buildBtnObj[0].SetActive(true);
				
				// A countdown that is already running is kept. Reply handlers that need a fresh
				// one stop it and null rebuildTimer before calling here.
				if(rebuildTimer == null)
					rebuildTimer = StartCoroutine(RebuildTimer());
			}
			else
			{
				buildBtnObj[0].SetActive(false);
				buildRefreshLbl.text = MonoSingleton<SysDataMgr>.instance.GetLocalText(198);
			}
		}
		else
		{
			buildBtnObj[0].SetActive(false);
			buildBtnObj[1].SetActive(false);
		}
	}
	
	/// <summary>
	/// Counts remainBuildTime down as HH:MM, one minute per 60 seconds of real time. It starts from
	/// the value at the moment it is created, so a change to remainBuildTime afterwards needs a
	/// restart.
	/// </summary>
	IEnumerator RebuildTimer()
	{
		int mHour=remainBuildTime/60;
		int mMin=remainBuildTime%60;
		
		string szHour = null;
		
		while(true)
		{
			// Hours and minutes are zero-padded to two digits. 125 minutes shows 02:05.
			if(mHour<10)
				szHour = "0" + mHour;
			else
				szHour = mHour.ToString();
			
			if(mMin<10)
			{
				buildRefreshLbl.text = szHour  + ":0" +  mMin;
			}
			else
			{
				buildRefreshLbl.text = szHour + ":" + mMin;
			}
			
			yield return new WaitForSeconds(60f);
			mMin--;
			
			// Minutes roll from below 0 to 59 while hours remain. 01:00 becomes 00:59 after one
			// minute.
			if(mMin < 0 && mHour > 0)
			{
				mMin = 59;
				mHour--;
			}
			
			// Ends once both reach zero, without writing 00:00 to the label.
			if(mHour == 0 && mMin <= 0)
				break;
		}
	}
	
	// building bg Color change
	IEnumerator StartBuildingBg()
	{
		// Loops forever setting the background of building guildBuildingID - 1, so guildBuildingID
		// must stay at least 1 while this runs.
		while(true)
		{
			buildingBgSpr[MonoSingleton<NetServiceMgr>.instance.guildBuildingID -1].color = Color.yellow;
			yield return new WaitForSeconds(1f);
			buildingBgSpr[MonoSingleton<NetServiceMgr>.instance.guildBuildingID -1].color = Color.white;
		}
	}
	
	/// <summary>
	/// Copies all six base camp levels into the small level labels, so guildBaseCamp must hold at
	/// least six entries.
	/// </summary>
	private void SetSelecBuildInfo()
	{
		for(int i = 0 ; i < 6 ; i++)
		{
			buildInfLvLbl[i].text = "Lv." + MonoSingleton<NetServiceMgr>.instance.guildBaseCamp[i].lv;
		}
	}
	
	/// <summary>
	/// Public restart of every building countdown. All four coroutines are stopped and their
	/// handles nulled, which lets TimerSetBuildingReward and this method start new ones from the
	/// current times.
	/// </summary>
	public void AllReset_BuildingReward()
	{
		// all stop
		if(rebuildTimer != null) StopCoroutine(rebuildTimer);
		if(rewardTimer1 != null) StopCoroutine(rewardTimer1);
		if(rewardTimer2 != null) StopCoroutine(rewardTimer2);
		if(rewardTimer3 != null) StopCoroutine(rewardTimer3);
		
		// set null
		rebuildTimer = null;
		rewardTimer1 = null;
		rewardTimer2 = null;
		rewardTimer3 = null;
		
		int mProg = MonoSingleton<NetServiceMgr>.instance.GetCurrProgMinTime(MonoSingleton<NetServiceMgr>.instance.myGuildWorker.workTime);
		// Unlike SetMyBuildingInfo, the value is not clamped here. If more than 480 minutes have
		// passed, RebuildTimer starts from a negative count.
		remainBuildTime = 480 - mProg;
		rebuildTimer = StartCoroutine(RebuildTimer());
		
		TimerSetBuildingReward(4);
		TimerSetBuildingReward(5);
		TimerSetBuildingReward(6);
	}
	
	/// <summary>
	/// Re-evaluates reward building 4, 5 or 6. If the minutes since its base time have reached the
	/// maximum, the reward is marked ready with 00:00:00 and full colour. Otherwise a second-based
	/// countdown to its end time starts, unless its handle is already set.
	/// </summary>
	private void TimerSetBuildingReward(int mType)// 4 5 6
	{
		if(mType == 4)
		{
			// Gold building: readiness sets rewardGoldEnable directly. While waiting,
			// StartRewardTimer4 drives both the label and rewardGoldEnable.
			if(MonoSingleton<NetServiceMgr>.instance.GetCurrProgMinTime(MonoSingleton<NetServiceMgr>.instance.myGuildMgrInf.base4) >= MonoSingleton<NetServiceMgr>.instance.GetRewardMaxTime4())
			{
				rewardTimer1 = null;
				rewardGoldEnable = true;
				buildRewardTimeLbl[0].text = "00:00:00";
			}
			else
			{
				// GetCurrProgSecTime on the end time gives the seconds the countdown starts from.
				if(rewardTimer1 == null)
					rewardTimer1 = StartCoroutine(StartRewardTimer4(MonoSingleton<NetServiceMgr>.instance.GetCurrProgSecTime(
						MonoSingleton<NetServiceMgr>.instance.guildReward4_EndTime)));
			}
		}
		else if(mType == 5)
		{
			// Item building: its box is rewardBoxBtn[0]. White means claimable and grey means
			// waiting, and OnClickGetItem2 checks buildRewardEnable5.
			if(MonoSingleton<NetServiceMgr>.instance.GetCurrProgMinTime(MonoSingleton<NetServiceMgr>.instance.myGuildMgrInf.base5) >= MonoSingleton<NetServiceMgr>.instance.GetRewardMaxTime5())
			{
				rewardTimer2 = null;
				buildRewardEnable5 = true;
				buildRewardTimeLbl[1].text = "00:00:00";
				
				rewardBoxBtn[0].defaultColor = Color.white;
				rewardBoxIconSpr[0].color = Color.white;
			}
			else
			{
				buildRewardEnable5 = false;
				if(rewardTimer2 == null)
					rewardTimer2 = StartCoroutine(StartRewardTimer5(MonoSingleton<NetServiceMgr>.instance.GetCurrProgSecTime(
						MonoSingleton<NetServiceMgr>.instance.guildReward5_EndTime)));
				
				rewardBoxBtn[0].defaultColor = Color.gray;
				rewardBoxIconSpr[0].color = Color.gray;
			}
		}
		else if(mType == 6)
		{
			// Ticket building: same rule with box index 1 and buildRewardEnable6.
			if(MonoSingleton<NetServiceMgr>.instance.GetCurrProgMinTime(MonoSingleton<NetServiceMgr>.instance.myGuildMgrInf.base6) >= MonoSingleton<NetServiceMgr>.instance.GetRewardMaxTime6())
			{
				rewardTimer3 = null;
				buildRewardEnable6 = true;
				buildRewardTimeLbl[2].text = "00:00:00";
				
				rewardBoxBtn[1].defaultColor = Color.white;
				rewardBoxIconSpr[1].color = Color.white;
			}
			else
			{
				buildRewardEnable6 = false;
				if(rewardTimer3 == null)
					rewardTimer3 = StartCoroutine(StartRewardTimer6(MonoSingleton<NetServiceMgr>.instance.GetCurrProgSecTime(
						MonoSingleton<NetServiceMgr>.instance.guildReward6_EndTime)));
				
				rewardBoxBtn[1].defaultColor = Color.gray;
				rewardBoxIconSpr[1].color = Color.gray;
			}
		}
	}
	
	/// <summary>
	/// Counts mTotalSec down once per second as HH:MM:SS in label 0. Each second it also switches
	/// the gold box (index 2) and rewardGoldEnable from how far the count is from
	/// GetBuildingAddPoint4_3. At zero it hands back to TimerSetBuildingReward(4).
	/// </summary>
	IEnumerator StartRewardTimer4(int mTotalSec)
	{
		float remain = 0f;
		int fSec = 0;
		int fMin = 0;
		float Hour = 0;
		int Min = 0;
		int Sec = 0;
		float mOneSec=0f;
		
		D.Log("StartRewardTimer4 " + mTotalSec);
		int mEnableTime = GetBuildingAddPoint4_3();
		
		while(true)
		{
			// remain is the starting seconds minus the seconds already counted by this coroutine.
			remain = mTotalSec-mOneSec;
			
			fSec = (int)remain;
			if(fSec == 0)
				break;
			
			fMin = fSec/60;
			// fMin / 60 is integer division before being stored in the float, so Hour prints
			// without decimals. 3725 seconds gives 62 minutes, hour 1, minute 2, second 5, shown
			// as 01:02:05.
			Hour = fMin/60;
			Min = fMin%60;
			Sec = fSec%60;
			
			string mHour = null;
			if(Hour < 10)
				mHour = "0"+Hour;
			else
				mHour = "" + Hour;
			
			string mMin = null;
			if(Min < 10)
				mMin = "0"+Min;
			else
				mMin = "" + Min;
			
			string mSec = null;
			if(Sec < 10)
				mSec = "0"+Sec;
			else
				mSec = "" + Sec;
			
			buildRewardTimeLbl[0].text = mHour + ":" + mMin + ":" + mSec;

			// The box becomes claimable once the enable time minus the seconds left is above 120.
			// With an enable time of 1200, that happens once fewer than 1080 seconds remain.
			if(mEnableTime - (int)remain > 120)
			{
				rewardBoxBtn[2].defaultColor = Color.white;
				rewardBoxIconSpr[2].color = Color.white;
				rewardGoldEnable = true;
				
			}
			else
			{
				rewardBoxBtn[2].defaultColor = Color.gray;
				rewardBoxIconSpr[2].color = Color.gray;
				rewardGoldEnable = false;
			}

			yield return new WaitForSeconds(1f);
			mOneSec++;
		}
		
		// At zero the building is re-checked, which marks it ready when its maximum time has
		// passed.
		TimerSetBuildingReward(4);
	}
	
	/// <summary>
	/// Same countdown as StartRewardTimer4 for the item building in label 1, without the gold gate.
	/// It re-checks type 5 at zero.
	/// </summary>
	IEnumerator StartRewardTimer5(int mTotalSec)
	{
		float remain = 0f;
		int fSec = 0;
		int fMin = 0;
		float Hour = 0;
		int Min = 0;
		int Sec = 0;
		float mOneSec=0f;
		while(true)
		{
			remain = mTotalSec-mOneSec;
			
			fSec = (int)remain;
			if(fSec == 0)
				break;
			
			fMin = fSec/60;
			Hour = fMin/60;
			Min = fMin%60;
			Sec = fSec%60;
			
			string mHour = null;
			if(Hour < 10)
				mHour = "0"+Hour;
			else
				mHour = "" + Hour;
			
			string mMin = null;
			if(Min < 10)
				mMin = "0"+Min;
			else
				mMin = "" + Min;
			
			string mSec = null;
			if(Sec < 10)
				mSec = "0"+Sec;
			else
				mSec = "" + Sec;
			
			buildRewardTimeLbl[1].text = mHour + ":" + mMin + ":" + mSec;
			
			yield return new WaitForSeconds(1f);
			mOneSec++;
		}
		TimerSetBuildingReward(5);
	}
	
	/// <summary>
	/// Same countdown for the ticket building in label 2. It re-checks type 6 at zero.
	/// </summary>
	IEnumerator StartRewardTimer6(int mTotalSec)
	{
		float remain = 0f;
		int fSec = 0;
		int fMin = 0;
		
		float Hour = 0;
		int Min = 0;
		int Sec = 0;
		float mOneSec=0f;
		
		while(true)
		{
			remain = mTotalSec-mOneSec;
			
			fSec = (int)remain;
			if(fSec == 0)
				break;
			
			fMin = fSec/60;
			Hour = fMin/60;
			Min = fMin%60;
			Sec = fSec%60;
			
			string mHour = null;
			if(Hour < 10)
				mHour = "0"+Hour;
			else
				mHour = "" + Hour;
			
			string mMin = null;
			if(Min < 10)
				mMin = "0"+Min;
			else
				mMin = "" + Min;
			
			string mSec = null;
			if(Sec < 10)
				mSec = "0"+Sec;
			else
				mSec = "" + Sec;
			
			buildRewardTimeLbl[2].text = mHour + ":" + mMin + ":" + mSec;
			
			yield return new WaitForSeconds(1f);
			mOneSec++;
		}
		TimerSetBuildingReward(6);
	}
	
	
	/// <summary>
	/// Evaluates all three reward buildings when home is drawn. Running countdowns are left alone
	/// because of the null-handle check.
	/// </summary>
	private void SetBuildingRewardInfo()
	{
		TimerSetBuildingReward(4);
		TimerSetBuildingReward(5);
		TimerSetBuildingReward(6);
	}
	
	/// <summary>
	/// Opens the sort popup for the supporter card list.
	/// </summary>
	public void OnSortSupportCard()
	{
		if(MonoSingleton<PopupWinManager>.instance.GetPopupSet()) return;
		
		MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.CARD_SORT7, 
		                                                     POPUP_TYPE.CLR, 0, 0,
		                                                     POPUP_REQ_LOCALE.MAIN_MENU, string.Empty, "CARD_SORT7");
	}

	/// <summary>
	/// Only acts when no supporter is placed. guildSelecCardType 0 marks the choice as supporter,
	/// so the registration reply calls SetSuppoterCardInfo through SelectSupportOrBuilder.
	/// </summary>
	public void OnClickSelecSupport()
	{
		if(MonoSingleton<PopupWinManager>.instance.GetPopupSet()) return;
		
		if(MonoSingleton<NetServiceMgr>.instance.guildSupportID == 0)
		{
			MonoSingleton<NetServiceMgr>.instance.guildSelecCardType = 0;
			
			// Shows CANNOT_DO_JOB and stops when no character can take a job.
			if(!MonoSingleton<SysDataMgr>.instance.CheckCanDoJobCharacter())
			{
				MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.CANNOT_DO_JOB, 
				                                                     POPUP_TYPE.TOUCH, 0, 0,
				                                                     POPUP_REQ_LOCALE.MAIN_MENU, string.Empty, "CANNOT_DO_JOB");
				return;
			}
			
			// The inventory is sorted by sort setting 6 before the list is shown, so the rows come
			// up in that order.
			MonoSingleton<NetServiceMgr>.instance.SortMyCharacInven(MonoSingleton<NetServiceMgr>.instance.cardSortDat[6]);
			
			SetGuildHomeSelecSupport();
		}
	}
	
	/// <summary>
	/// Asks the server to withdraw the supporter. Reply 10 clears it locally and shows the gold
	/// gained.
	/// </summary>
	public void OnClickBackSupport()
	{
		if(MonoSingleton<PopupWinManager>.instance.GetPopupSet()) return;
		
		MonoSingleton<NetServiceMgr>.instance.SendGuildBackSupport();
	}
	
	/// <summary>
	/// Called after a registration succeeds. It steps back from page 11 to home, which redraws
	/// everything, then refreshes the supporter (mType 0) or builder (any other value) section once
	/// more.
	/// </summary>
	public void SelectSupportOrBuilder(byte mType)
	{
		OnClickBackSubMenu();
		
		if(mType == 0)
			SetSuppoterCardInfo();
		else
			SetMyBuildingInfo();
	}
	
	/// <summary>
	/// Only when no builder is placed, and only if some character can take a job. The building
	/// selection popup follows.
	/// </summary>
	public void OnClickSelecBuilder()
	{
		if(MonoSingleton<PopupWinManager>.instance.GetPopupSet()) return;
		
		if(MonoSingleton<NetServiceMgr>.instance.guildBuilderID == 0)
		{
			if(!MonoSingleton<SysDataMgr>.instance.CheckCanDoJobCharacter())
			{
				MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.CANNOT_DO_JOB, 
				                                                     POPUP_TYPE.TOUCH, 0, 0,
				                                                     POPUP_REQ_LOCALE.MAIN_MENU, string.Empty, "CANNOT_DO_JOB");
				return;
			}
			
			MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.SELECT_GUILD_BUILDING, 
			                                                     POPUP_TYPE.CLR, 0, 0,
			                                                     POPUP_REQ_LOCALE.MAIN_MENU, string.Empty, "SELECT_GUILD_BUILDING");
		}
	}
	
	/// <summary>
	/// Locks the UI and sends the builder-related request with code 2. The TO_EXP_WORKER reply 10
	/// redraws home.
	/// </summary>
	public void OnClickClrBuilder()
	{
		if(MonoSingleton<PopupWinManager>.instance.GetPopupSet()) return;
		
		MonoSingleton<SysDataMgr>.instance.uiAllButtonLock = true;
		MonoSingleton<NetServiceMgr>.instance.SendGuildToExpWorker(2);
	}
	
	/// <summary>
	/// Refuses while the builder still has minutes left. The REVIVE_WORKER reply 11 or 12 redraws
	/// the builder section and clears the lock.
	/// </summary>
	public void OnClickBuilderMenu()
	{
		if(MonoSingleton<PopupWinManager>.instance.GetPopupSet()) return;
		
		if(remainBuildTime > 0) return;// no working
		
		MonoSingleton<SysDataMgr>.instance.uiAllButtonLock = true;
		MonoSingleton<NetServiceMgr>.instance.SendGuildReviveWorker(1);
	}
	
	/// <summary>
	/// Asks for the info tip of building 1. Each OnPressBuild sends one more than its building
	/// number (2 to 7). Presses are ignored while a tip is open, and the 1002 to 1007 base-list
	/// reply fills and shows the tip.
	/// </summary>
	public void OnPressBuild1()
	{
		if(MonoSingleton<PopupWinManager>.instance.GetPopupSet() || buildTipObj.activeSelf) return;
		
		MonoSingleton<SysDataMgr>.instance.uiAllButtonLock = true;
		MonoSingleton<NetServiceMgr>.instance.SendGuildBaseList(2);		
	}
	
	public void OnPressBuild2()
	{
		if(MonoSingleton<PopupWinManager>.instance.GetPopupSet()  || buildTipObj.activeSelf) return;
		
		MonoSingleton<SysDataMgr>.instance.uiAllButtonLock = true;
		MonoSingleton<NetServiceMgr>.instance.SendGuildBaseList(3);
	}
	
	public void OnPressBuild3()
	{
		if(MonoSingleton<PopupWinManager>.instance.GetPopupSet()  || buildTipObj.activeSelf) return;
		
		MonoSingleton<SysDataMgr>.instance.uiAllButtonLock = true;
		MonoSingleton<NetServiceMgr>.instance.SendGuildBaseList(4);
	}
	
	public void OnPressBuild4()
	{
		if(MonoSingleton<PopupWinManager>.instance.GetPopupSet()  || buildTipObj.activeSelf) return;
		
		MonoSingleton<SysDataMgr>.instance.uiAllButtonLock = true;
		MonoSingleton<NetServiceMgr>.instance.SendGuildBaseList(5);
	}
	
	public void OnPressBuild5()
	{
		if(MonoSingleton<PopupWinManager>.instance.GetPopupSet() || buildTipObj.activeSelf ) return;
		
		MonoSingleton<SysDataMgr>.instance.uiAllButtonLock = true;
		MonoSingleton<NetServiceMgr>.instance.SendGuildBaseList(6);
	}
	
	public void OnPressBuild6()
	{
		if(MonoSingleton<PopupWinManager>.instance.GetPopupSet()  || buildTipObj.activeSelf) return;
		
		MonoSingleton<SysDataMgr>.instance.uiAllButtonLock = true;
		MonoSingleton<NetServiceMgr>.instance.SendGuildBaseList(7);
	}
	
	/// <summary>
	/// The tip closes 0.2 seconds later, so a press arriving in that window is still blocked by
	/// buildTipObj.activeSelf.
	/// </summary>
	public void CloseBuildInfo()
	{
		StartCoroutine(CloseBuildText());
	}
	
	IEnumerator CloseBuildText()
	{
		yield return new WaitForSeconds(0.2f);
		buildTipObj.SetActive(false);
	}
	
	/// <summary>
	/// Claims gold only when StartRewardTimer4 or TimerSetBuildingReward has enabled it. Otherwise
	/// the tap does nothing and shows no popup.
	/// </summary>
	public void OnClickGetItem1()
	{
		if(MonoSingleton<PopupWinManager>.instance.GetPopupSet()) return;
		
		if(rewardGoldEnable == false) return;
		MonoSingleton<NetServiceMgr>.instance.SendGuildBaseHarvest(4);
	}
	
	/// <summary>
	/// Formats minutes as hours plus minutes using fixed unit texts. 90 becomes 1 hour and 30
	/// minutes, and 60 becomes 1 hour. Below 60 minutes neither branch runs and it returns null.
	/// </summary>
	private string Time_CycleTime(int mTotalMin)
	{
		int mHour = 0;
		int mMin = 0;
		string mTime = null;
		
		mHour = (int)(mTotalMin / 60);
		mMin = (int)(mTotalMin % 60);
		
		if(mHour > 0 && mMin > 0)
		{
			mTime = mHour + "時間" + mMin + "分";
		}
		else
			if(mHour > 0 && mMin == 0)
		{
			mTime = mHour + "時間";
		}
		
		return mTime;
	}
	
	/// <summary>
	/// Before the item building is ready, the HOUR5_USE popup shows its maximum time formatted by
	/// Time_CycleTime. After that the harvest request goes out.
	/// </summary>
	public void OnClickGetItem2()
	{
		if(MonoSingleton<PopupWinManager>.instance.GetPopupSet()) return;

		if(buildRewardEnable5 == false)
		{
			MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.HOUR5_USE, 
			                                                     POPUP_TYPE.TOUCH, 0, 0,
			                                                     POPUP_REQ_LOCALE.MAIN_MENU, Time_CycleTime(MonoSingleton<NetServiceMgr>.instance.GetRewardMaxTime5()), "HOUR5_USE");
			return;
		}
		MonoSingleton<NetServiceMgr>.instance.SendGuildBaseHarvest(5);
	}
	
	/// <summary>
	/// Same flow for the ticket building, using its own maximum time and the same popup id.
	/// </summary>
	public void OnClickGetItem3()
	{
		if(MonoSingleton<PopupWinManager>.instance.GetPopupSet()) return;
		
		if(buildRewardEnable6 == false)
		{
			MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.HOUR5_USE, 
			                                                     POPUP_TYPE.TOUCH, 0, 0,
			                                                     POPUP_REQ_LOCALE.MAIN_MENU, Time_CycleTime(MonoSingleton<NetServiceMgr>.instance.GetRewardMaxTime6())
			                                                     , "HOUR5_USE");
			return;
		}
		MonoSingleton<NetServiceMgr>.instance.SendGuildBaseHarvest(6);
	}
	
	/// <summary>
	/// Shows the supporter pick list (page 11) in place of home, with cards in deck over inventory
	/// capacity. The list is rebuilt only after an earlier visit emptied it.
	/// </summary>
	public void SetGuildHomeSelecSupport()
	{
		menuPageObj2[0].SetActive(false);
		menuPageObj2[1].SetActive(true);
		
		MonoSingleton<MainMenuManager>.instance.subMenuPageNum[0] = 11;
		
		SetClrButtonLbl();
		
		selectSuppPanel.SetActive(true);
		selectSuppCntLbl.text = MonoSingleton<NetServiceMgr>.instance.myCardDeckTotalCnt + "/" +
			MonoSingleton<NetServiceMgr>.instance.userData.cardIVCnt;
		
		if(initSupportList)
		{
			selectSuppPanel.GetComponent<InfiniteListPopulator>().InitList();
            StartCoroutine(ResetListSupport());
		}
	}
	
	/// <summary>
	/// One-frame layout pass for the supporter list, pinned at (-236, 195).
	/// </summary>
	IEnumerator ResetListSupport()
	{
        yield return null;
		selectSuppPanel.GetComponent<UITable>().Reposition();
		selectSuppPanel.GetComponent<UIScrollView>().ResetPosition();
		
		scrollBar11.value = 0f;
		selectSuppPanel.transform.localPosition = new Vector3(-236f, 195f, 0f);
	}
	
	/// <summary>
	/// Shows the board (page 20). The list is touched only when guildBoardCount is above 0, and
	/// RefreshList runs only when initCommuList is set, after which it is cleared.
	/// </summary>
	private void SetGuildCommuBoard()
	{
		menuPageObj1[0].SetActive(false);
		menuPageObj3[0].SetActive(true);
		
		MonoSingleton<MainMenuManager>.instance.subMenuPageNum[0] = 20;
		
		SetClrButtonLbl();
		
		if(MonoSingleton<NetServiceMgr>.instance.guildBoardCount > 0)
		{
			// If the panel was hidden, the flag is cleared, so the first showing after that does
			// not call RefreshList in this call.
			if(commuListPanel.activeSelf == false)
				initCommuList = false;
			
			commuListPanel.SetActive(true);
			if(initCommuList)
			{
				commuListPanel.GetComponent<InfiniteListPopulator>().RefreshList(MonoSingleton<NetServiceMgr>.instance.guildBoardCount);
                StartCoroutine(ResetCommuList());
				
				initCommuList = false;
			}
			
		}
	}
	
	/// <summary>
	/// One-frame layout pass for the board list, pinned at (-236, 225).
	/// </summary>
	IEnumerator ResetCommuList()
	{
        yield return null;
		commuListPanel.GetComponent<UITable>().Reposition();
		commuListPanel.GetComponent<UIScrollView>().ResetPosition();
		
		scrollBar20.value = 0f;
		
		commuListPanel.transform.localPosition = new Vector3(-236f, 225f, 0f);
	}
	
	/// <summary>
	/// Validates and posts a board message. Empty input returns silently. Text that is empty after
	/// trimming, only spaces, banned or containing emoji gets a popup and a cleared input. The
	/// REG_BOARD reply redraws the board.
	/// </summary>
	public void OnClickInputTextSend()
	{
		if(MonoSingleton<PopupWinManager>.instance.GetPopupSet()) return;
		
		string tmpStr = commuTextInput.value;
		
		if(tmpStr.Length == 0)
		   return;
		
		// TrimText needs a non-empty string, which the length check above ensures.
		TrimText(ref tmpStr);

        commuTextInput.value = tmpStr;

		if(tmpStr.Length == 0)
		{
			MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.NONE_CONTEXT, 
			                                                     POPUP_TYPE.TOUCH, 0, 0,
			                                                     POPUP_REQ_LOCALE.MAIN_MENU, string.Empty, "NONE_CONTEXT");
			
			commuTextInput.value = string.Empty;
			return;
		}
		
		if(OnlyBlockWords(tmpStr))
		{
			MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.NONE_CONTEXT, 
			                                                     POPUP_TYPE.TOUCH, 0, 0,
			                                                     POPUP_REQ_LOCALE.MAIN_MENU, string.Empty, "NONE_CONTEXT");
			
			commuTextInput.value = string.Empty;
			return;
		}
		
		// This runs on the UIInput, which already holds the trimmed text written back above.
		if(SearchBannedWords(ref commuTextInput))
		{
			MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.BANNED_WORD_INCLUDE, 
			                                                     POPUP_TYPE.TOUCH, 0, 0,
			                                                     POPUP_REQ_LOCALE.MAIN_MENU, string.Empty, "BANNED_WORD_INCLUDE");
			commuTextInput.value = string.Empty;
			return;
		}
		
		if(IsIncludeEmoji(ref tmpStr))
		{
			MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.EMOJI_INCLUDE, 
			                                                     POPUP_TYPE.TOUCH, 0, 0,
			                                                     POPUP_REQ_LOCALE.MAIN_MENU, string.Empty, "EMOJI_INCLUDE");
			commuTextInput.value = string.Empty;
			return;
		}
		
		MonoSingleton<NetServiceMgr>.instance.SendGuildRegBoard(tmpStr);
	}
	
	/// <summary>
	/// Removes at most one leading and one trailing space, either the ASCII space or the
	/// ideographic space (12288). "  ab " becomes " ab", and "  " becomes empty after both steps.
	/// The first character is read, so the string must not be empty.
	/// </summary>
	private void TrimText(ref string textStr)
	{
		if(textStr[0] == 12288 || textStr[0] == ' ')
		{
			if(textStr.Length == 1)
			{
				textStr = string.Empty;
				return;
			}
			else
				textStr = textStr.Substring(1);
		}
		
		if(textStr[(textStr.Length-1)] == 12288 || textStr[(textStr.Length-1)] == ' ')
		{
			if(textStr.Length == 1)
			{
				textStr = string.Empty;
				return;
			}
			else
				textStr = textStr.Substring(0, textStr.Length-1);
		}
	}
	
	/// <summary>
	/// Returns true on the first UTF-16 surrogate, which covers any character outside the Basic
	/// Multilingual Plane. It also returns true on 0xFFFF or any code unit from 0x2400 to 0x2FFF.
	/// </summary>
	public bool IsIncludeEmoji(ref string textStr)
	{
		char charString;
		
		foreach(char n in textStr)
		{
			charString = n;
			if(charString >= 0xFFFF || char.IsSurrogate(charString))
				return true;
			
			if(charString >= 0x2400 && charString <= 0x2FFF)
				return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Substring match of each BanWords entry against the input text, using String.Contains, which
	/// is ordinal and case-sensitive. Stops at the first hit.
	/// </summary>
	private bool SearchBannedWords(ref UIInput input_ui)
	{
		foreach(CSBanWord n in MonoSingleton<SysDataMgr>.instance.BanWords)
		{
			if(input_ui.value.Contains(n.item))
				return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Checks characters against the ideographic space (12288) and the ASCII space. An empty string
	/// returns false.
	/// </summary>
	private bool OnlyBlockWords(string ChatStr)
	{
		bool result = false;
		
		for(int i = 0; i < ChatStr.Length; i++)
		{
			if(ChatStr[i] == 12288)	// full-width space
				result = true;
			else if(ChatStr[i] == ' ')
				result = true;
			else
				result = false;
		}
		
		return result;
	}

	/// <summary>
	/// Locks the UI and reloads the board with code 1. The LOAD_BOARD reply redraws it and clears
	/// the lock.
	/// </summary>
	public void OnClickRefreshComm()
	{
		if(MonoSingleton<PopupWinManager>.instance.GetPopupSet()) return;
		
		MonoSingleton<SysDataMgr>.instance.uiAllButtonLock = true;
		MonoSingleton<NetServiceMgr>.instance.SendGuildLoadBoard(1);
	}



	// Update is called once per frame
	private void LateUpdate()
	{
		// set Guild Info
		if(MonoSingleton<NetServiceMgr>.instance.showPopupNum == 200)
		{
			// LateUpdate dispatches server replies. The 200 and 106 checks come before the
			// protocol chain, so they run whatever currProtocol holds. 200 opens another guild's
			// page on its info tab. Inside the chain, a branch runs only while currProtocol still
			// names that reply, and it resets showPopupNum so it fires once.
			MonoSingleton<NetServiceMgr>.instance.showPopupNum = 0;
			MonoSingleton<MainMenuManager>.instance.subPageTapNum2 = 0;
			SetOtherGuildInfo();
			return;
		}
		else if(MonoSingleton<NetServiceMgr>.instance.showPopupNum == 106)
		{
			// 106 rebuilds the supporter list in place, for example after a sort, and lays it out
			// a frame later.
			MonoSingleton<CommonFunction>.instance.DestoryAllChild(selectSuppPanel);
			selectSuppPanel.GetComponent<InfiniteListPopulator>().InitList();
            StartCoroutine(ResetListSupport());
			
			MonoSingleton<NetServiceMgr>.instance.showPopupNum = 0;
			return;
		}
		else if(MonoSingleton<NetServiceMgr>.instance.currProtocol == "C_GUILD_MEMBER_CHECK_RET")
		{
			// Member check reply. Code 10 opens rank editing: non-STAFF users first enter an edit
			// session, and STAFF users get the edit popup straight away for guildUser at the
			// popup's selectIndex.
			if(MonoSingleton<NetServiceMgr>.instance.showPopupNum == 10)
			{
				MonoSingleton<NetServiceMgr>.instance.showPopupNum = 0;
				
				if(MonoSingleton<NetServiceMgr>.instance.myGuildAuth != GuildAuth.STAFF)
				{
					MonoSingleton<NetServiceMgr>.instance.SendGuildEditEnter();
				}
				else
				{
					MonoSingleton<SysDataMgr>.instance.uiAllButtonLock = false;

					MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.GUILD_AUTH_EDIT, 
					                                                     POPUP_TYPE.CLR, 0, 0,
					                                                     POPUP_REQ_LOCALE.MAIN_MENU,
					                                                     MonoSingleton<NetServiceMgr>.instance.guildUser[MonoSingleton<PopupWinManager>.instance.selectIndex].gameid,
                                                                         "GUILD_AUTH_EDIT");
				}
				return;
			}
			else if(MonoSingleton<NetServiceMgr>.instance.showPopupNum == 11)
			{
				// Code 11 reloads the member list with mode 1. The flags make it rebuild and show
				// NOEXIT_GUILD_USER once it is drawn.
				MonoSingleton<SysDataMgr>.instance.uiAllButtonLock = false;
				MonoSingleton<NetServiceMgr>.instance.showPopupNum = 0;
				
				memberInitList = true;
				guildUserRefresh = true;
				
				MonoSingleton<NetServiceMgr>.instance.SendGuildUserList(1, 0);
				return;
			}
		}
		
		else if(MonoSingleton<NetServiceMgr>.instance.currProtocol == "C_GUILD_LOAD_MGR_INFO_RET")
		{
			// 400: the player is no longer in a guild. After the G_EXIT popup the state drops to 0
			// and the open tab is redrawn in its no-guild form.
			if(MonoSingleton<NetServiceMgr>.instance.showPopupNum == 400)
			{
				MonoSingleton<NetServiceMgr>.instance.showPopupNum = 0;
				MonoSingleton<SysDataMgr>.instance.uiAllButtonLock = false;
				
				MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.G_EXIT, 
				                                                     POPUP_TYPE.TOUCH, 0, 0,
				                                                     POPUP_REQ_LOCALE.MAIN_MENU, string.Empty, "G_EXIT");
				
				MonoSingleton<NetServiceMgr>.instance.myGuildState = 0;
				
				if(MonoSingleton<MainMenuManager>.instance.subPageTapNum == 0)
				{
					MyGuildCurrInfo();
				}
				else if(MonoSingleton<MainMenuManager>.instance.subPageTapNum == 2)
				{
					SetTapPage_Page2();
				}
				return;
			}
			else if(MonoSingleton<NetServiceMgr>.instance.showPopupNum == 105)
			{
				// 105: main page data arrived. The main menu is shown and entries 2 and 3 are
				// enabled only for an active guild.
				MonoSingleton<NetServiceMgr>.instance.showPopupNum = 0;
				MonoSingleton<SysDataMgr>.instance.uiAllButtonLock = false;
				
				menuPageObj1[0].SetActive(true);
				
				if(MonoSingleton<NetServiceMgr>.instance.myGuildState != ACT_GUILD)
				{
					page1List2Obj.defaultColor = new Color(0.4f, 0.4f, 0.4f, 1f);
					page1List2Obj.pressed = new Color(0.4f, 0.4f, 0.4f, 1f);
					page1List2Obj.enabled = false;
					
					
					page1List3Obj.defaultColor = new Color(0.4f, 0.4f, 0.4f, 1f);
					page1List3Obj.pressed = new Color(0.4f, 0.4f, 0.4f, 1f);
					page1List3Obj.enabled = false;
				}
				else
				{
					page1List2Obj.defaultColor = Color.white;
					page1List2Obj.pressed = Color.white;
					page1List2Obj.enabled = true;
					
					page1List3Obj.defaultColor = Color.white;
					page1List3Obj.pressed = Color.white;
					page1List3Obj.enabled = true;
				}
				
				SetClrButtonLbl();
				
				// State 4 is shown as the exit popup once and then reset to 0.
				if(MonoSingleton<NetServiceMgr>.instance.myGuildState == 4)
				{
					MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.G_EXIT, 
					                                                     POPUP_TYPE.TOUCH, 0, 0,
					                                                     POPUP_REQ_LOCALE.MAIN_MENU, string.Empty, "G_EXIT");
					MonoSingleton<NetServiceMgr>.instance.myGuildState = 0;
				}
				return;
			}
			else if(MonoSingleton<NetServiceMgr>.instance.showPopupNum == 109)
			{
				// 109 handles a tap on a list row. Without an active guild it backs out with the
				// exit popup. Otherwise the action follows viewUserListMode: 0 for members, 1 for
				// applicants.
				MonoSingleton<NetServiceMgr>.instance.showPopupNum = 0;
				MonoSingleton<SysDataMgr>.instance.uiAllButtonLock = false;
				
				if(MonoSingleton<NetServiceMgr>.instance.myGuildState != ACT_GUILD)
				{ // go back & exit guild
					OnClickBackSubMenu();
					
					MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.G_EXIT, 
					                                                     POPUP_TYPE.TOUCH, 0, 0,
					                                                     POPUP_REQ_LOCALE.MAIN_MENU, string.Empty, "G_EXIT");
				}
				else
				{
					if(MonoSingleton<NetServiceMgr>.instance.viewUserListMode == 0)
					{
						// Tapping your own member row does nothing. Any other row sends a member
						// check for that member's slot.
						if(MonoSingleton<NetServiceMgr>.instance.userData.gid != MonoSingleton<NetServiceMgr>.instance.guildUser[MonoSingleton<PopupWinManager>.instance.selectIndex].gameid)
						{
							D.Log(MonoSingleton<NetServiceMgr>.instance.guildUser[MonoSingleton<PopupWinManager>.instance.selectIndex].slot);
							MonoSingleton<NetServiceMgr>.instance.SendGuild_MemberCheck(MonoSingleton<NetServiceMgr>.instance.
								guildUser[MonoSingleton<PopupWinManager>.instance.selectIndex].slot);
						}
					}
					else if(MonoSingleton<NetServiceMgr>.instance.viewUserListMode == 1)
					{ // 가입 신청중인 사람
						// The applicant's id and join message are shown in a YES_NO confirmation.
						MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.GUILD_JOIN_CONFIRM, 
						                                                     POPUP_TYPE.YES_NO, 0, 0,
						                                                     POPUP_REQ_LOCALE.MAIN_MENU,
						                                                     MonoSingleton<NetServiceMgr>.instance.guildApplyUser[MonoSingleton<PopupWinManager>.instance.selectIndex].gameid,
						                                                     MonoSingleton<NetServiceMgr>.instance.
						                                                     guildApplyUser[MonoSingleton<PopupWinManager>.instance.selectIndex].joinMsg);
					}
				}
				return;
			}
			else if(MonoSingleton<NetServiceMgr>.instance.showPopupNum == 111)
			{
				// 111: reply to OnClickGuildJoin's request. A player already in a guild gets an
				// error. For others, a jType 2 guild is joined directly with the stored key, and
				// other types open the join form.
				MonoSingleton<NetServiceMgr>.instance.showPopupNum = 0;
				
				if(MonoSingleton<NetServiceMgr>.instance.myGuildState == ACT_GUILD)
				{
					MonoSingleton<SysDataMgr>.instance.uiAllButtonLock = false;
					
					MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.GUILD_JOIN_ERROR2, 
					                                                     POPUP_TYPE.TOUCH, 0, 0,
					                                                     POPUP_REQ_LOCALE.MAIN_MENU, string.Empty, "GUILD_JOIN_ERROR2");
				}
				else
				{
					if(MonoSingleton<NetServiceMgr>.instance.guildInf[selectIndex].jType == 2)
					{
						MonoSingleton<NetServiceMgr>.instance.SendGuildJoin(MonoSingleton<NetServiceMgr>.instance.currSelecGuildKey, string.Empty);
					}
					else
					{
						MonoSingleton<SysDataMgr>.instance.uiAllButtonLock = false;
						
						MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.GUILD_JOIN, 
						                                                     POPUP_TYPE.CLR, 0, 0,
						                                                     POPUP_REQ_LOCALE.MAIN_MENU, string.Empty, "GUILD_JOIN");
					}
				}
				return;
			}
			else if(MonoSingleton<NetServiceMgr>.instance.showPopupNum == 12)
			{
				// 12 and 13 both reload the user list, with modes 10 and 1. 13 also drops any
				// pending NOEXIT popup.
				MonoSingleton<NetServiceMgr>.instance.showPopupNum = 0;
				MonoSingleton<NetServiceMgr>.instance.SendGuildUserList(10, 0);
			}
			else if(MonoSingleton<NetServiceMgr>.instance.showPopupNum == 13)
			{
				MonoSingleton<NetServiceMgr>.instance.showPopupNum = 0;
				
				guildUserRefresh = false;
				
				MonoSingleton<NetServiceMgr>.instance.SendGuildUserList(1, 0);
			}
			else if(MonoSingleton<NetServiceMgr>.instance.showPopupNum == 104)
			{
				// 104 follows OnClickTab3's request and draws tab 2.
				MonoSingleton<NetServiceMgr>.instance.showPopupNum = 0;
				MonoSingleton<SysDataMgr>.instance.uiAllButtonLock = false;
				
				SetTapPage_Page2();
			}
			else if(MonoSingleton<NetServiceMgr>.instance.showPopupNum == 103)
			{
				// 103 draws tab 0 with MyGuildCurrInfo, which also clears the lock.
				MonoSingleton<NetServiceMgr>.instance.showPopupNum = 0;
				MyGuildCurrInfo();
			}
		}
		else if(MonoSingleton<NetServiceMgr>.instance.currProtocol == "C_GUILD_LOAD_IN_INFO")
		{
			// Load-in reply. Type 2 with code 11 redraws tab 0. Type 3 with code 10 marks the
			// player as an active member, opens the guild page and shows JOIN_OK. Type 1 needs no
			// page change.
			if(MonoSingleton<NetServiceMgr>.instance.getGuildLoadInType == 1)
			{
			}
			else if(MonoSingleton<NetServiceMgr>.instance.getGuildLoadInType == 2)
			{
				if(MonoSingleton<NetServiceMgr>.instance.showPopupNum == 11)
				{
					MonoSingleton<NetServiceMgr>.instance.showPopupNum = 0;
					MyGuildCurrInfo();
				}
			}
			else if(MonoSingleton<NetServiceMgr>.instance.getGuildLoadInType == 3)
			{
				if(MonoSingleton<NetServiceMgr>.instance.showPopupNum == 10)
				{
					MonoSingleton<NetServiceMgr>.instance.showPopupNum = 0;
					MonoSingleton<NetServiceMgr>.instance.myGuildState = ACT_GUILD;
					SetGuildPageInfo();
					
					MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.JOIN_OK, 
					                                                     POPUP_TYPE.TOUCH, 0, 0,
					                                                     POPUP_REQ_LOCALE.MAIN_MENU, string.Empty, "JOIN_OK");
				}
			}
			
			// Set on every frame this protocol stays current, so the character info is refreshed
			// after any load-in reply.
			MonoSingleton<MainMenuManager>.instance.updateCharacInfo = true;
		}
		
		else if(MonoSingleton<NetServiceMgr>.instance.currProtocol == "C_GUILD_USER_LIST_RET")
		{
			// User list reply 10. For a jType 1 guild, a non-STAFF user first loads the applicant
			// list, and the apply-list reply 12 or 13 draws tab 2. Otherwise tab 2 is drawn now.
			if(MonoSingleton<NetServiceMgr>.instance.showPopupNum == 10)
			{
				MonoSingleton<NetServiceMgr>.instance.showPopupNum = 0;
				
				if(MonoSingleton<NetServiceMgr>.instance.myGuildInf.jType == 1)
				{
					if(MonoSingleton<NetServiceMgr>.instance.GetMyGuildAuth(MonoSingleton<NetServiceMgr>.instance.userData.gid) == GuildAuth.STAFF)
					{
						MonoSingleton<SysDataMgr>.instance.uiAllButtonLock = false;
						MonoSingleton<MainMenuManager>.instance.updateCharacInfo = true;
						SetTapPage_Page2();
					}
					else
					{
						MonoSingleton<NetServiceMgr>.instance.SendGuildApplyUserList (0);
					}
				}
				else
				{
					MonoSingleton<SysDataMgr>.instance.uiAllButtonLock = false;
					MonoSingleton<MainMenuManager>.instance.updateCharacInfo = true;
					SetTapPage_Page2();
				}
			}
			else if(MonoSingleton<NetServiceMgr>.instance.showPopupNum == 11)
			{
				// 11 draws the other guild's member tab requested by OnOthClickTab2.
				MonoSingleton<NetServiceMgr>.instance.showPopupNum = 0;
				
				SetOthTapPage();
			}
			else if(MonoSingleton<NetServiceMgr>.instance.showPopupNum == 12)
			{
				// 12: the join completed. The player becomes an active member and lands on tab 0
				// of the guild page, with the member list and the other guild's page closed.
				MonoSingleton<NetServiceMgr>.instance.showPopupNum = 0;
				MonoSingleton<NetServiceMgr>.instance.myGuildState = ACT_GUILD;
				
				MonoSingleton<MainMenuManager>.instance.subPageTapNum = 0;
				
				OffMemberListPanel();
				menuPageObj1[2].SetActive(false);
				
				SetGuildPageInfo();
				
				MonoSingleton<SysDataMgr>.instance.uiAllButtonLock = false;
				
				MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.GUILD_JOIN_END, 
				                                                     POPUP_TYPE.TOUCH, 0, 0,
				                                                     POPUP_REQ_LOCALE.MAIN_MENU, string.Empty, "GUILD_JOIN_END");
				
			}
			else if(MonoSingleton<NetServiceMgr>.instance.showPopupNum == 13)
			{
				// 13 unlocks and steps back one page.
				MonoSingleton<NetServiceMgr>.instance.showPopupNum = 0;
				
				MonoSingleton<SysDataMgr>.instance.uiAllButtonLock = false;
				OnClickBackSubMenu();
			}
			else if(MonoSingleton<NetServiceMgr>.instance.showPopupNum == 100)
			{
				// 100: the guild was created. The player becomes an active member and tab 0 opens
				// with the GUILD_CREATE popup.
				MonoSingleton<NetServiceMgr>.instance.showPopupNum = 0;
				MonoSingleton<NetServiceMgr>.instance.myGuildState = ACT_GUILD;
				
				MonoSingleton<MainMenuManager>.instance.subPageTapNum = 0;
				
				SetGuildPageInfo();
				
				MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.GUILD_CREATE, 
				                                                     POPUP_TYPE.TOUCH, 0, 0,
				                                                     POPUP_REQ_LOCALE.MAIN_MENU, string.Empty, "GUILD_CREATE");
			}
		}
		else if(MonoSingleton<NetServiceMgr>.instance.currProtocol == "C_GUILD_CREATE_RET")
		{
			// Create reply failures, each mapped to its own popup: 11 general error, 12 banned
			// word, -10 duplicate name, -11 a join request already pending, -12 already in a
			// guild. These branches do not clear uiAllButtonLock.
			if(MonoSingleton<NetServiceMgr>.instance.showPopupNum == 11)
			{
				MonoSingleton<NetServiceMgr>.instance.showPopupNum = 0;
				
				MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.ERROR_CREATE_GUILD, 
				                                                     POPUP_TYPE.TOUCH, 0, 0,
				                                                     POPUP_REQ_LOCALE.MAIN_MENU, string.Empty, "ERROR_CREATE_GUILD");
			}
			else if(MonoSingleton<NetServiceMgr>.instance.showPopupNum == 12)
			{
				MonoSingleton<NetServiceMgr>.instance.showPopupNum = 0;
				
				MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.BANNED_WORD_INCLUDE, 
				                                                     POPUP_TYPE.TOUCH, 0, 0,
				                                                     POPUP_REQ_LOCALE.MAIN_MENU, string.Empty, "BANNED_WORD_INCLUDE");
			}
			else if(MonoSingleton<NetServiceMgr>.instance.showPopupNum == -10)
			{
				MonoSingleton<NetServiceMgr>.instance.showPopupNum = 0;
				
				MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.OVERLAP_GUILD_NAME, 
				                                                     POPUP_TYPE.TOUCH, 0, 0,
				                                                     POPUP_REQ_LOCALE.MAIN_MENU, string.Empty, "OVERLAP_GUILD_NAME");
			}
			else if(MonoSingleton<NetServiceMgr>.instance.showPopupNum == -11)
			{
				MonoSingleton<NetServiceMgr>.instance.showPopupNum = 0;
				
				MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.ALREDEAY_ASK_GUILD_IN, 
				                                                     POPUP_TYPE.TOUCH, 0, 0,
				                                                     POPUP_REQ_LOCALE.MAIN_MENU, string.Empty, "ALREDEAY_ASK_GUILD_IN");
			}
			else if(MonoSingleton<NetServiceMgr>.instance.showPopupNum == -12)
			{
				MonoSingleton<NetServiceMgr>.instance.showPopupNum = 0;
				
				MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.ALREDEAY_GUILD_IN, 
				                                                     POPUP_TYPE.TOUCH, 0, 0,
				                                                     POPUP_REQ_LOCALE.MAIN_MENU, string.Empty, "ALREDEAY_GUILD_IN");
			}
		}
		else if(MonoSingleton<NetServiceMgr>.instance.currProtocol == "C_GUILD_INFO_UPDATE_RET")
		{
			// Update reply 10 closes the edit form, returns to tab 0, which requests fresh manager
			// info, and shows REMAKE_END. 11 shows NET_FAILED.
			if(MonoSingleton<NetServiceMgr>.instance.showPopupNum == 10)
			{
				MonoSingleton<NetServiceMgr>.instance.showPopupNum = 0;
				page2TapMenu[2].SetActive(false);
				page2TapMenu[0].SetActive(true);
				
				MonoSingleton<MainMenuManager>.instance.subPageTapNum = 0;
				SetTapPage();
				
				MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.REMAKE_END, 
				                                                     POPUP_TYPE.TOUCH, 0, 0,
				                                                     POPUP_REQ_LOCALE.MAIN_MENU, string.Empty, "REMAKE_END");
			}
			else if(MonoSingleton<NetServiceMgr>.instance.showPopupNum == 11)
			{
				MonoSingleton<NetServiceMgr>.instance.showPopupNum = 0;
				MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.NET_FAILED, 
				                                                     POPUP_TYPE.TOUCH, 0, 0,
				                                                     POPUP_REQ_LOCALE.MAIN_MENU, string.Empty, "NET_FAILED");
			}
		}
		else if(MonoSingleton<NetServiceMgr>.instance.currProtocol == "C_GUILD_OUT_SELF_RET")
		{
			// Leave reply. Codes 10 and 11 both save the board text, reset the guild state and
			// mark, and redraw the detail block in its no-guild form. They differ only in the
			// popup shown.
			if(MonoSingleton<NetServiceMgr>.instance.showPopupNum == 10
			   || MonoSingleton<NetServiceMgr>.instance.showPopupNum == 11)
			{
				MonoSingleton<NetServiceMgr>.instance.SaveCommuText();
				
				MonoSingleton<NetServiceMgr>.instance.myGuildState = NO_GUILD;
				MonoSingleton<NetServiceMgr>.instance.guildCreateIconNum = 0;
				SetGuildTotalInfo();
				
				if(MonoSingleton<NetServiceMgr>.instance.showPopupNum == 10)
				{
					MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.GUILD_WARNING1, 
					                                                     POPUP_TYPE.TOUCH, 0, 0,
					                                                     POPUP_REQ_LOCALE.MAIN_MENU, string.Empty, "GUILD_WARNING1");
				}
				else
				{
					MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.GUILD_WARNING5, 
					                                                     POPUP_TYPE.TOUCH, 0, 0,
					                                                     POPUP_REQ_LOCALE.MAIN_MENU, string.Empty, "GUILD_WARNING5");
				}
				
				MonoSingleton<NetServiceMgr>.instance.showPopupNum = 0;
			}
		}
		else if(MonoSingleton<NetServiceMgr>.instance.currProtocol == "C_GUILD_SEARCH_RET")
		{
			// Search reply 10 opens tab 1. With zero results it returns and leaves the current tab
			// as it is.
			if(MonoSingleton<NetServiceMgr>.instance.showPopupNum == 10)
			{
				MonoSingleton<NetServiceMgr>.instance.showPopupNum = 0;
				
				if(MonoSingleton<NetServiceMgr>.instance.guildInfCount == 0)
					return;
				
				MonoSingleton<MainMenuManager>.instance.subPageTapNum = 1;
				SetTapPage();
			}
			else if(MonoSingleton<NetServiceMgr>.instance.showPopupNum == 11)
			{
				MonoSingleton<NetServiceMgr>.instance.showPopupNum = 0;
				
				// 11 means no guild was found, so the search field is cleared.
				infNameInput.value = null;
				
				MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.NO_GUILD, 
				                                                     POPUP_TYPE.TOUCH, 0, 0,
				                                                     POPUP_REQ_LOCALE.MAIN_MENU, string.Empty, "NO_GUILD");
			}
		}
		else if(MonoSingleton<NetServiceMgr>.instance.currProtocol == "C_GUILD_JOIN_RET")
		{
			// Join reply 10. For a jType 2 guild it asks for manager info with code 2 to finish
			// joining. For other types the player waits for approval, so the state becomes
			// WAIT_JOIN_GUILD.
			if(MonoSingleton<NetServiceMgr>.instance.showPopupNum == 10)
			{
				MonoSingleton<SysDataMgr>.instance.uiAllButtonLock = false;
				MonoSingleton<NetServiceMgr>.instance.showPopupNum = 0;
				
				if(MonoSingleton<NetServiceMgr>.instance.guildInf[selectIndex].jType == 2)
				{
					MonoSingleton<NetServiceMgr>.instance.SendGuildLoadMgrInfo(2);
				}
				else
				{
					MonoSingleton<NetServiceMgr>.instance.myGuildState = WAIT_JOIN_GUILD;
					
					MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.JOIN_SEND, 
					                                                     POPUP_TYPE.TOUCH, 0, 0,
					                                                     POPUP_REQ_LOCALE.MAIN_MENU, string.Empty, "JOIN_SEND");
				}
			}
			else if(MonoSingleton<NetServiceMgr>.instance.showPopupNum == 11)
			{
				MonoSingleton<SysDataMgr>.instance.uiAllButtonLock = false;
				MonoSingleton<NetServiceMgr>.instance.showPopupNum = 0;
				MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.GUILD_WARNING2, 
				                                                     POPUP_TYPE.TOUCH, 0, 0,
				                                                     POPUP_REQ_LOCALE.MAIN_MENU, string.Empty, "GUILD_WARNING2");
			}
			else if(MonoSingleton<NetServiceMgr>.instance.showPopupNum == 12)
			{
				MonoSingleton<SysDataMgr>.instance.uiAllButtonLock = false;
				MonoSingleton<NetServiceMgr>.instance.showPopupNum = 0;
				
				MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.GUILD_JOIN_ERROR1, 
				                                                     POPUP_TYPE.TOUCH, 0, 0,
				                                                     POPUP_REQ_LOCALE.MAIN_MENU, string.Empty, "GUILD_JOIN_ERROR1");
			}
		}
		else if(MonoSingleton<NetServiceMgr>.instance.currProtocol == "C_GUILD_APPLY_USER_LIST_RET")
		{
			// Applicant list reply. 10 opens page 3 and 11 reports no applicants. 12 and 13 draw
			// tab 2, and only 12 lights the new-applicants badge.
			if(MonoSingleton<NetServiceMgr>.instance.showPopupNum == 10)
			{
				MonoSingleton<NetServiceMgr>.instance.showPopupNum = 0;
				SetWaitUserList();
			}
			else if(MonoSingleton<NetServiceMgr>.instance.showPopupNum == 11)
			{
				MonoSingleton<NetServiceMgr>.instance.showPopupNum = 0;
				
				MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.NO_WAIT_JOIN, 
				                                                     POPUP_TYPE.TOUCH, 0, 0,
				                                                     POPUP_REQ_LOCALE.MAIN_MENU, string.Empty, "NO_WAIT_JOIN");
			}
			else if(MonoSingleton<NetServiceMgr>.instance.showPopupNum == 12
			        || MonoSingleton<NetServiceMgr>.instance.showPopupNum == 13)
			{
				MonoSingleton<SysDataMgr>.instance.uiAllButtonLock = false;
				MonoSingleton<MainMenuManager>.instance.updateCharacInfo = true;
				
				SetTapPage_Page2();
				
				if(MonoSingleton<NetServiceMgr>.instance.showPopupNum == 12)
					waitJoinNew.SetActive(true);
				
				MonoSingleton<NetServiceMgr>.instance.showPopupNum = 0;
			}
		}
		else if(MonoSingleton<NetServiceMgr>.instance.currProtocol == "C_GUILD_PROC_APPLY_RET")
		{
			// Applicant processing reply 10 lowers guildApplyUserCnt. comSelecType 0 unlocks and
			// steps back. Other values reload the member list with mode 11 and return while the UI
			// stays locked.
			if(MonoSingleton<NetServiceMgr>.instance.showPopupNum == 10)
			{
				MonoSingleton<NetServiceMgr>.instance.showPopupNum = 0;
				if(MonoSingleton<NetServiceMgr>.instance.comSelecType == 0)
				{
					MonoSingleton<SysDataMgr>.instance.uiAllButtonLock = false;
					MonoSingleton<NetServiceMgr>.instance.guildApplyUserCnt--;
				}
				else
				{
					MonoSingleton<NetServiceMgr>.instance.guildApplyUserCnt--;
					MonoSingleton<NetServiceMgr>.instance.SendGuildUserList(11, 0);
					return;
				}
				
				OnClickBackSubMenu();
			}
			else if(MonoSingleton<NetServiceMgr>.instance.showPopupNum == 11)
			{
				// 11 only unlocks and steps back. 12 also lowers the applicant count and shows
				// GUILD_JOIN_ERROR2.
				MonoSingleton<SysDataMgr>.instance.uiAllButtonLock = false;
				MonoSingleton<NetServiceMgr>.instance.showPopupNum = 0;
				
				OnClickBackSubMenu();
			}
			else if(MonoSingleton<NetServiceMgr>.instance.showPopupNum == 12)
			{
				MonoSingleton<SysDataMgr>.instance.uiAllButtonLock = false;
				MonoSingleton<NetServiceMgr>.instance.showPopupNum = 0;
				
				MonoSingleton<NetServiceMgr>.instance.guildApplyUserCnt--;
				
				OnClickBackSubMenu();
				
				MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.GUILD_JOIN_ERROR2, 
				                                                     POPUP_TYPE.TOUCH, 0, 0,
				                                                     POPUP_REQ_LOCALE.MAIN_MENU, string.Empty, "GUILD_JOIN_ERROR2");
			}
		}
		else if(MonoSingleton<NetServiceMgr>.instance.currProtocol == "C_GUILD_EDIT_ENTER_RET")
		{
			// The edit session opened, so the rank edit popup shows for the selected member. 11
			// shows EDIT_ERROR.
			if(MonoSingleton<NetServiceMgr>.instance.showPopupNum == 10)
			{
				MonoSingleton<NetServiceMgr>.instance.showPopupNum = 0;
				
				MonoSingleton<SysDataMgr>.instance.uiAllButtonLock = false;
				MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.GUILD_AUTH_EDIT, 
				                                                     POPUP_TYPE.CLR, 0, 0,
				                                                     POPUP_REQ_LOCALE.MAIN_MENU,
                                                                     MonoSingleton<NetServiceMgr>.instance.guildUser[MonoSingleton<PopupWinManager>.instance.selectIndex].gameid,
                                                                     "GUILD_AUTH_EDIT");
			}
			else if(MonoSingleton<NetServiceMgr>.instance.showPopupNum == 11)
			{
				MonoSingleton<NetServiceMgr>.instance.showPopupNum = 0;
				MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.EDIT_ERROR, 
				                                                     POPUP_TYPE.TOUCH, 0, 0,
				                                                     POPUP_REQ_LOCALE.MAIN_MENU, string.Empty, "EDIT_ERROR");
			}
		}
		
		// base prog popup
		else if(MonoSingleton<NetServiceMgr>.instance.currProtocol == "C_GUILD_BASE_LIST_RET")
		{
			// Base list reply for the building tips: showPopupNum 1002 to 1007 covers bases 0 to
			// 5. Example: 1005 is the gold building, base camp index 3.
			if(MonoSingleton<NetServiceMgr>.instance.showPopupNum >= 1002)// setInfo
			{
				int mNextExp=0;
				
				buildTipObj.SetActive(true);
				
				switch(MonoSingleton<NetServiceMgr>.instance.showPopupNum)
				{
				case 1002:
					buildInfTipLbl.text = MonoSingleton<SysDataMgr>.instance.GetLocalText(233) + " Lv." +
						MonoSingleton<NetServiceMgr>.instance.guildBaseCamp[0].lv + "\n" +
						"現在、\n戦闘団の最大団員数は\n" +
						GetBuildingAddPoint1() + "人です。";
					break;
				case 1003:
					buildInfTipLbl.text = MonoSingleton<SysDataMgr>.instance.GetLocalText(234) + " Lv." +
						MonoSingleton<NetServiceMgr>.instance.guildBaseCamp[1].lv + "\n" +
						"戦場での戦闘プレイ時、戦姫の攻撃力が"+
						GetBuildingAddPoint2() + "％増加されます。";
					break;
				case 1004:
					buildInfTipLbl.text = MonoSingleton<SysDataMgr>.instance.GetLocalText(235) + " Lv." +
						MonoSingleton<NetServiceMgr>.instance.guildBaseCamp[2].lv + "\n" +
						"共同作戦で、\n" +
						GetBuildingAddPoint3() + "レベルのボスが登場します。";
					break;
				case 1005:
					buildInfTipLbl.text = MonoSingleton<SysDataMgr>.instance.GetLocalText(236) + " Lv." +
						MonoSingleton<NetServiceMgr>.instance.guildBaseCamp[3].lv + "\n" +
						GetBuildingAddPoint4_0() +
						"2分ごとに" + GetBuildingAddPoint4_1() + "ゴールドを\n生産します。\n生産されたゴールドは、最大 " +
						GetBuildingAddPoint4_2() +
						"まで保管されます。";
					break;
				case 1006:
					buildInfTipLbl.text = MonoSingleton<SysDataMgr>.instance.GetLocalText(237) + " Lv." +
						MonoSingleton<NetServiceMgr>.instance.guildBaseCamp[4].lv + "\n" +
						Time_CycleTime(GetBuildingAddPoint5_0()) + "ごとに "+
						GetBuildingAddPoint5_1() + 
						"等級アイテムを\n受け取ることができます。\n" +
						GetBuildingAddPoint5_2() +"％の確率で " +
						GetBuildingAddPoint5_3() + "等級のアイテムを獲得します。";
					break;
				case 1007:
					buildInfTipLbl.text = MonoSingleton<SysDataMgr>.instance.GetLocalText(238) + " Lv." +
						MonoSingleton<NetServiceMgr>.instance.guildBaseCamp[5].lv + "\n" +
						Time_CycleTime(GetBuildingAddPoint6_1()) +"で戦闘団チケットを\n獲得できます。\n生成されたチケットは、最大2個まで保管されます。";
					break;
				}
				
				// The same offset picks the base for the exp lookup. A return of 0 (level 10) adds
				// no exp lines to the tip.
				mNextExp = GetBuildingNextLv_Exp(MonoSingleton<NetServiceMgr>.instance.showPopupNum - 1002);
				if(mNextExp > 0)
					buildInfTipLbl.text += "\nExp: " + MonoSingleton<NetServiceMgr>.instance.guildBaseCamp[MonoSingleton<NetServiceMgr>.instance.showPopupNum - 1002].exp + "\nNext Exp: " + mNextExp;
				else
					buildInfTipLbl.text += string.Empty;
				
				MonoSingleton<NetServiceMgr>.instance.showPopupNum = 0;
				MonoSingleton<SysDataMgr>.instance.uiAllButtonLock = false;
			}
		}
		
		// supp load
		else if(MonoSingleton<NetServiceMgr>.instance.currProtocol == "C_GUILD_WORKER_STATE_RET")
		{
			// The worker state reply redraws all of guild home.
			if(MonoSingleton<NetServiceMgr>.instance.showPopupNum == 10)
			{
				MonoSingleton<NetServiceMgr>.instance.showPopupNum = 0;
				SetGuildHomeInfo();
			}
		}
		else if(MonoSingleton<NetServiceMgr>.instance.currProtocol == "C_GUILD_TO_EXP_WORKER_RET")
		{
			if(MonoSingleton<NetServiceMgr>.instance.showPopupNum == 10)
			{
				MonoSingleton<NetServiceMgr>.instance.showPopupNum = 0;
				SetGuildHomeInfo();
			}
		}
		else if(MonoSingleton<NetServiceMgr>.instance.currProtocol == "C_GUILD_VIEW_CODE_RET"
		        || MonoSingleton<NetServiceMgr>.instance.currProtocol == "C_GUILD_GEN_CODE_RET")
		{
			// Both the view-code and the generate-code replies open the code popup.
			if(MonoSingleton<NetServiceMgr>.instance.showPopupNum == 10)
			{
				MonoSingleton<NetServiceMgr>.instance.showPopupNum = 0;
				MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.CODE_MAKE, 
				                                                     POPUP_TYPE.CLR, 0, 0,
				                                                     POPUP_REQ_LOCALE.MAIN_MENU, string.Empty, "CODE_MAKE");
			}
		}
		else if(MonoSingleton<NetServiceMgr>.instance.currProtocol == "C_GUILD_JOIN_WITH_CODE_RET")
		{
			// Joining with a code failed, shown as NO_CODE.
			if(MonoSingleton<NetServiceMgr>.instance.showPopupNum == 11)
			{
				MonoSingleton<NetServiceMgr>.instance.showPopupNum = 0;
				
				MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.NO_CODE, 
				                                                     POPUP_TYPE.TOUCH, 0, 0,
				                                                     POPUP_REQ_LOCALE.MAIN_MENU, string.Empty, "NO_CODE");
			}
		}
		
		else if(MonoSingleton<NetServiceMgr>.instance.currProtocol == "C_GUILD_REG_SUPPORT_RET"
		        || MonoSingleton<NetServiceMgr>.instance.currProtocol == "C_GUILD_REG_WORKER_RET")
		{
			// Supporter or builder registration. 10 returns to home and redraws the part chosen by
			// guildSelecCardType.
			if(MonoSingleton<NetServiceMgr>.instance.showPopupNum == 10)
			{
				MonoSingleton<NetServiceMgr>.instance.showPopupNum = 0;
				SelectSupportOrBuilder(MonoSingleton<NetServiceMgr>.instance.guildSelecCardType);
			}
			else if(MonoSingleton<NetServiceMgr>.instance.showPopupNum == 12)
			{
				// 12 steps back twice, from page 11 through 10 to page 0.
				MonoSingleton<NetServiceMgr>.instance.showPopupNum = 0;
				OnClickBackSubMenu();
				OnClickBackSubMenu();
			}
		}
		else if(MonoSingleton<NetServiceMgr>.instance.currProtocol == "C_GUILD_BACK_SUPPORT_RET")
		{
			// Supporter withdrawal. The local supporter is cleared only if one was set, then the
			// slot is redrawn and GET_GOLD shown. 12 steps back.
			if(MonoSingleton<NetServiceMgr>.instance.showPopupNum == 10)
			{
				MonoSingleton<NetServiceMgr>.instance.showPopupNum = 0;
				
				if(MonoSingleton<NetServiceMgr>.instance.guildSupportID > 0)
				{
					MonoSingleton<NetServiceMgr>.instance.myGuildSupport = null;
					MonoSingleton<NetServiceMgr>.instance.guildSupportID = 0;
					
					SetSuppoterCardInfo();
					MonoSingleton<MainMenuManager>.instance.updateCharacInfo = true;
					
					MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.GET_GOLD, 
					                                                     POPUP_TYPE.TOUCH, 0, 0,
					                                                     POPUP_REQ_LOCALE.MAIN_MENU, string.Empty, "GET_GOLD");
				}
			}
			else if(MonoSingleton<NetServiceMgr>.instance.showPopupNum == 12)
			{
				MonoSingleton<NetServiceMgr>.instance.showPopupNum = 0;
				OnClickBackSubMenu();
			}
		}
		
		else if(MonoSingleton<NetServiceMgr>.instance.currProtocol == "C_GUILD_REVIVE_WORKER_RET")
		{
			// Builder reply 11: the countdown is stopped and its handle nulled so
			// SetMyBuildingInfo can start a fresh one from the new work time, then REBUILD shows.
			if(MonoSingleton<NetServiceMgr>.instance.showPopupNum == 11)
			{
				if(rebuildTimer != null) StopCoroutine(rebuildTimer);
				rebuildTimer = null;
				
				MonoSingleton<SysDataMgr>.instance.uiAllButtonLock = false;
				MonoSingleton<NetServiceMgr>.instance.showPopupNum = 0;
				SetMyBuildingInfo();
				
				MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.REBUILD, 
				                                                     POPUP_TYPE.TOUCH, 0, 0,
				                                                     POPUP_REQ_LOCALE.MAIN_MENU, string.Empty, "REBUILD");
			}
			else if(MonoSingleton<NetServiceMgr>.instance.showPopupNum == 12)
			{
				if(rebuildTimer != null) StopCoroutine(rebuildTimer);
				rebuildTimer = null;
				
				MonoSingleton<SysDataMgr>.instance.uiAllButtonLock = false;
				MonoSingleton<NetServiceMgr>.instance.showPopupNum = 0;
				
				// 12 clears builder and building ids, so SetMyBuildingInfo takes the no-builder
				// path and hides both builder buttons.
				if(MonoSingleton<NetServiceMgr>.instance.guildBuilderID > 0)
				{
					MonoSingleton<NetServiceMgr>.instance.guildBuilderID = 0;
				}
				
				MonoSingleton<NetServiceMgr>.instance.guildBuildingID = 0;
				SetMyBuildingInfo();
			}
			else if(MonoSingleton<NetServiceMgr>.instance.showPopupNum == 13)
			{
				MonoSingleton<NetServiceMgr>.instance.showPopupNum = 0;
				OnClickBackSubMenu();
			}
		}
		else if(MonoSingleton<NetServiceMgr>.instance.currProtocol == "C_GUILD_BASE_HARVEST_RET")
		{
			// Harvest reply. 20 steps back. 14, 15 and 16 are the gold, item and ticket buildings,
			// and showPopupNum - 10 gives the building type 4, 5 or 6.
			if(MonoSingleton<NetServiceMgr>.instance.showPopupNum == 20)
			{
				MonoSingleton<NetServiceMgr>.instance.showPopupNum = 0;
				OnClickBackSubMenu();
			}
			
			if(MonoSingleton<NetServiceMgr>.instance.showPopupNum >= 14 && MonoSingleton<NetServiceMgr>.instance.showPopupNum <= 16)
			{
				if(MonoSingleton<NetServiceMgr>.instance.showPopupNum == 14)
				{
				}
				else if(MonoSingleton<NetServiceMgr>.instance.showPopupNum == 15)
				{
					// The item and ticket countdowns are stopped and nulled first, so
					// TimerSetBuildingReward can start a new one.
					if(rewardTimer2 != null)
					{
						StopCoroutine(rewardTimer2);
						rewardTimer2 = null;
					}
				}
				else
				{
					if(rewardTimer3 != null)
					{
						StopCoroutine(rewardTimer3);
						rewardTimer3 = null;
					}
				}
				
				MonoSingleton<MainMenuManager>.instance.updateCharacInfo = true;
				
				if(MonoSingleton<NetServiceMgr>.instance.showPopupNum == 14)
				{
					// Gold harvest with nothing collected shows NO_REWARD and keeps the running
					// countdown. Otherwise the countdown is restarted and GET_GOLD shown.
					if(MonoSingleton<NetServiceMgr>.instance.userProperty.getGold == 0)
					{
						MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.NO_REWARD, 
						                                                     POPUP_TYPE.TOUCH, 0, 0,
						                                                     POPUP_REQ_LOCALE.MAIN_MENU, string.Empty, "NO_REWARD");
					}
					else
					{
						if(rewardTimer1 != null)
						{
							StopCoroutine(rewardTimer1);
							rewardTimer1 = null;
						}
						
						TimerSetBuildingReward(MonoSingleton<NetServiceMgr>.instance.showPopupNum - 10);
						
						MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.GET_GOLD, 
						                                                     POPUP_TYPE.TOUCH, 0, 0,
						                                                     POPUP_REQ_LOCALE.MAIN_MENU, string.Empty, "GET_GOLD");
					}
				}
				else if(MonoSingleton<NetServiceMgr>.instance.showPopupNum == 15)
				{
					TimerSetBuildingReward(MonoSingleton<NetServiceMgr>.instance.showPopupNum - 10);
					
					// The granted item goes into the inventory locally before the reward popup
					// shows.
					MonoSingleton<NetServiceMgr>.instance.PushItemInven (MonoSingleton<NetServiceMgr>.instance.getRewardSlot, 
					                                                     MonoSingleton<NetServiceMgr>.instance.getRewardItemID[0], 
					                                                     MonoSingleton<NetServiceMgr>.instance.getRewardCnt);
					
					MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.COMMON_ITEM_REWARD, 
					                                                     POPUP_TYPE.CLR, 0, 0,
					                                                     POPUP_REQ_LOCALE.MAIN_MENU, string.Empty, "COMMON_ITEM_REWARD");
				}
				else
				{
					TimerSetBuildingReward(MonoSingleton<NetServiceMgr>.instance.showPopupNum - 10);
					
					MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.GET_TICKET, 
					                                                     POPUP_TYPE.TOUCH, 0, 0,
					                                                     POPUP_REQ_LOCALE.MAIN_MENU, string.Empty, "GET_TICKET");
				}
			}
			// Reset after every harvest reply, including codes this branch does not handle.
			MonoSingleton<NetServiceMgr>.instance.showPopupNum = 0;
		}
		
		// Guild Commu
		else if(MonoSingleton<NetServiceMgr>.instance.currProtocol == "C_GUILD_LOAD_BOARD_RET")
		{
			// Board load reply 10 or 11 redraws the board with initCommuList raised and clears the
			// lock.
			if(MonoSingleton<NetServiceMgr>.instance.showPopupNum == 10 || MonoSingleton<NetServiceMgr>.instance.showPopupNum == 11)
			{
				MonoSingleton<NetServiceMgr>.instance.showPopupNum = 0;
				
				if(MonoSingleton<NetServiceMgr>.instance.showPopupNum == 11
				   && MonoSingleton<NetServiceMgr>.instance.guildBoardReCount < MonoSingleton<NetServiceMgr>.instance.guildBoardCount)
				{
					if(MonoSingleton<NetServiceMgr>.instance.guildBoardReCount == 0)
						initCommuList = false;
					else
						initCommuList = true;
					
					MonoSingleton<NetServiceMgr>.instance.guildBoardReCount = MonoSingleton<NetServiceMgr>.instance.guildBoardCount;
				}
				
				initCommuList = true;
				
				SetGuildCommuBoard();
				
				MonoSingleton<SysDataMgr>.instance.uiAllButtonLock = false;
			}
		}
		else if(MonoSingleton<NetServiceMgr>.instance.currProtocol == "C_GUILD_REG_BOARD_RET")
		{
			// Board post reply 10 clears the input and redraws. The list is refreshed only when
			// more than one post exists. 12 steps back.
			if(MonoSingleton<NetServiceMgr>.instance.showPopupNum == 10)
			{
				commuTextInput.value = null;
				
				MonoSingleton<NetServiceMgr>.instance.showPopupNum = 0;
				
				if(MonoSingleton<NetServiceMgr>.instance.guildBoardCount > 1)
				{
					initCommuList = true;
				}
				
				SetGuildCommuBoard();
			}
			else if(MonoSingleton<NetServiceMgr>.instance.showPopupNum == 12)
			{
				MonoSingleton<NetServiceMgr>.instance.showPopupNum = 0;
				OnClickBackSubMenu();
			}
		}
		
		else if(MonoSingleton<NetServiceMgr>.instance.currProtocol == "C_GUILD_EDIT_CLOSE_RET")
		{
			// Rank edit reply 10. authEditType 1 lowers the selected member's auth value, and 2
			// raises it. The changed rows are flagged in bInfiniteListPoolSet so the member list
			// redraws them.
			int i = 0;
			int mIndex = 0;
			
			if(MonoSingleton<NetServiceMgr>.instance.showPopupNum == 10)
			{
				MonoSingleton<NetServiceMgr>.instance.showPopupNum = 0;
				
				if(MonoSingleton<NetServiceMgr>.instance.authEditType == 1)
				{
					MonoSingleton<NetServiceMgr>.instance.guildUser[MonoSingleton<PopupWinManager>.instance.selectIndex].auth -= 1;
					
					// When the lowered value reaches 1 and the local user is MASTER, the local
					// user's own entry becomes 2, myGuildAuth becomes SUB_MASTER and the code
					// button is hidden.
					if(MonoSingleton<NetServiceMgr>.instance.guildUser[MonoSingleton<PopupWinManager>.instance.selectIndex].auth == 1)
					{
						if(MonoSingleton<NetServiceMgr>.instance.myGuildAuth == GuildAuth.MASTER)
						{ // local : up
							
							for(i = 0 ; i < MonoSingleton<NetServiceMgr>.instance.guildUserCount ; i++)
							{
								if(MonoSingleton<NetServiceMgr>.instance.guildUser[i].gameid == MonoSingleton<NetServiceMgr>.instance.userData.gid)
								{
									mIndex = i;
									
									MonoSingleton<NetServiceMgr>.instance.guildUser[i].auth = 2;
									break;
								}
							}
							
							MonoSingleton<NetServiceMgr>.instance.myGuildAuth = GuildAuth.SUB_MASTER;
							codeCreateBtn.SetActive(false);
						}
					}
					
					// mIndex stays 0 unless the local user's row was found above, so row 0 is
					// flagged in the other cases.
					MonoSingleton<MainMenuManager>.instance.bInfiniteListPoolSet[mIndex] = true;
					MonoSingleton<MainMenuManager>.instance.bInfiniteListPoolSet[MonoSingleton<PopupWinManager>.instance.selectIndex] = true;
					
					MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.G_AUTH_UP, 
					                                                     POPUP_TYPE.TOUCH, 0, 0,
					                                                     POPUP_REQ_LOCALE.MAIN_MENU, string.Empty, "G_AUTH_UP");
				}
				else if(MonoSingleton<NetServiceMgr>.instance.authEditType == 2)
				{
					MonoSingleton<NetServiceMgr>.instance.guildUser[MonoSingleton<PopupWinManager>.instance.selectIndex].auth += 1;
					
					// A raised value of 5 removes the member from guildUser and refreshes the list
					// to the new guildUserCount.
					if(MonoSingleton<NetServiceMgr>.instance.guildUser[MonoSingleton<PopupWinManager>.instance.selectIndex].auth == 5)
					{
						MonoSingleton<NetServiceMgr>.instance.DeleteGuildUser(MonoSingleton<NetServiceMgr>.instance.guildUser[MonoSingleton<PopupWinManager>.instance.selectIndex].slot);
						
						MonoSingleton<NetServiceMgr>.instance.viewUserListMode =0;
						memberListPanel.GetComponent<InfiniteListPopulator>().RefreshList(MonoSingleton<NetServiceMgr>.instance.guildUserCount);
					}
					
					
					MonoSingleton<MainMenuManager>.instance.bInfiniteListPoolSet[MonoSingleton<PopupWinManager>.instance.selectIndex] = true;
					MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.G_AUTH_DOWN, 
					                                                     POPUP_TYPE.TOUCH, 0, 0,
					                                                     POPUP_REQ_LOCALE.MAIN_MENU, string.Empty, "G_AUTH_DOWN");
				}
				else MonoSingleton<PopupWinManager>.instance.popupNum = POPUP_NUMBER.NONE;
			}
		}
		
		
		// when guild out
		if(MonoSingleton<NetServiceMgr>.instance.Get_isGuildOutProc())
		{
			// Runs every frame after the reply chain, whatever currProtocol holds. After leaving a
			// guild it redraws the supporter slot and, when worker and base data exist, the
			// builder section. Then it clears the flag so this runs once.
			SetSuppoterCardInfo();
			
			if(MonoSingleton<NetServiceMgr>.instance.myGuildWorker != null &&
			   MonoSingleton<NetServiceMgr>.instance.guildBaseCamp != null)
			{
				SetMyBuildingInfo();
			}
			
			MonoSingleton<NetServiceMgr>.instance.Set_isGuildOutProc(false);
		}
	}
}
