/*
 * Runs the event menu: a hub with four entries leading to a mock-battle (PVP) page with record,
 * ranking and deck tabs, a co-op boss raid page, a guild-war invade page and a defense page.
 * Handlers mostly check state and send a NetServiceMgr request. LateUpdate then polls currProtocol
 * and showPopupNum each frame, acts on a known pair and resets showPopupNum to 0 so the reply runs
 * once. The open page lives in MainMenuManager.instance.subMenuPageNum[4], which
 * OnClickBackSubMenu reads to choose where back leads. Decks come from myDeckInfo, a 5-by-5
 * deck/slot table flattened into 25-entry arrays for snapshots and loaded models.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using JsonFx.Json;
using QualaNor;
using System;

/// <summary>
/// Page codes this class writes to subMenuPageNum[4] are 0 hub, 1 PVP, 2 raid boss or ranking, 3
/// invade sign-up, 4 defense, 5 invade map, 7 invade deck editing and 8 raid deck editing.
/// OnClickBackSubMenu, SetClrButtonLbl, OnClick_InvadeShowInfo and MenuRepair all switch on these
/// values.
/// </summary>
public class UI_Event : MonoBehaviour {

    /// <summary>
    /// Five decks of five slots. Every flattening loop maps entry i to deck i/5 and slot i%5, so
    /// entry 13 is deck 2, slot 3.
    /// </summary>
    const int maxSDCharacterNumber = 25;

    public Camera thisCam;

    public GameObject backPageObj;
    public GameObject mainPageObj;
    public GameObject[] subPageObj1;
    public GameObject[] subPageObj2;
    public GameObject[] subPageObj3;
    public GameObject[] subPageObj4;

    public GameObject tapsBtnObj;
    public GameObject clrBtnObj;
    public UILabel   clrBtnLbl;
    public UISprite clrBtnBgSpr;
    public GameObject TitleObj;

    /// <summary>
    /// Chooses between the warning animation and the reward button in SetDefense_Page. It is reset
    /// to false in Start and OnClickDef_Reward, and while it is true OnClickDefen_Start does
    /// nothing.
    /// </summary>
    bool defenseReward = false;
    /// <summary>
    /// Shared row cursor reused by the flattening loops in SetPVP_TapPage, setDeckInfomation,
    /// RepairDeck and SetDeckCharacObj. Each of these loops leaves it at the last row it touched.
    /// </summary>
    int deckNumber = 0;
    /// <summary>
    /// Snapshot of slot numbers (and, below, card IDs) taken when a deck editor opens. The PVP deck
    /// tab fills all 25 entries, while the raid and invade editors fill only the selected deck's
    /// five. RepairDeck writes it back, and the tab and back handlers read an all-zero first five
    /// entries as "nothing captured".
    /// </summary>
    int[] tmpDeckSlot = new int[maxSDCharacterNumber];
    int[] tmpDeckID   = new int[maxSDCharacterNumber];
    /// <summary>
    /// Set by OnClickBack just before it calls OnClickBackSubMenu, so that call skips the
    /// empty-slot check once and then clears the flag.
    /// </summary>
    bool isPushSetOkButton = false;
    /// <summary>
    /// Static and public. When true, OnClickBackSubMenu proceeds even while a popup is open and
    /// then clears it. OnClickBack sets it when unsaved deck changes raise the warning popup.
    /// </summary>
    public static bool isCancel = false;

    /// <summary>
    /// When true, the next SetDeckCharacObj run destroys the models under all five deck containers
    /// before loading, then clears the flag.
    /// </summary>
    public static bool isResetCharacterDeck = false;
    /// <summary>
    /// Initialized from the static deck number when the component is created. LateUpdate compares
    /// it with SetDeckSystem.setDeckNumber so models reload once after the selected deck changes.
    /// </summary>
    int memorySetDeckNumber = SetDeckSystem.setDeckNumber;

    /// <summary>
    /// Read in LateUpdate to hold automatic deck snapping and model reloading while true. Nothing
    /// in this class assigns it.
    /// </summary>
    public static bool isPressPanel = false;


						// 덱설정 UI
	public bool isCharacterSelect = false;		// 캐릭터 설정의 UI 활성화 상태
	public GameObject selectCharacterPage;		// 모든 캐릭터 설정 UI
	public GameObject mainPage;					// '이벤트' 패널

	public GameObject scrollDeckPanel;			// 스크롤 되면서 캐릭터 설정덱을 넘기는 패널
	public GameObject[] deckSetCharacterObj;	// 설정덱 캐릭터 오브젝트들. SetDeckCharacObj()에서 생성한다.
	public static string[] deckSetCharacterObjName;
	public string[] memory_deckSetCharacterObj;

	public GameObject[] characterDeckSetSDObj;	// 캐릭터설정덱 오브젝트. 이 오브젝트 밑에 캐릭터 모델링 오브젝트가 표현된다.
	public GameObject[] arrowObject;			// 현재 캐릭터설정덱 숫자를 표시해주는 오브젝트
	public Transform[] characterSetPosition;	// 설정덱 캐릭터 위치
    public UI_PowerAnalize[] AnalizeObj;            // 공, 속, 세 분석기
    public UILabel   deckNameLabel;


    /// <summary>
    /// Counts SetRaid_Page calls. Calls 1 to 20 each send an all-battle list request; call 21
    /// resets it to 0 without sending, and the cycle repeats.
    /// </summary>
    int callCount = 0;


	// PVP
    public UILabel   btnPVPRankLbl;      // <UILbl_PvpRank>
    public UILabel   btnPVPRatingLbl;    // <UILbl_PvpRating>

    public GameObject raidEventMark;

	//모의전
    public UISprite[] tapBtnObj;
    public UILabel[] myRankLbl;
    public UISprite[] myCardIconSpr;
    public UISprite[] myCardStarSpr;
    public UILabel[] myCardLvLbl;
    public UILabel[] myCardGradeLbl;
    public UISprite[] winCntSpr;
    public GameObject pvpRwLockObj;
    public UILabel pvpRwTimeLbl;

    public GameObject listPanel1;
	public UIScrollBar scrollBar1;
	/// <summary>
	/// Fetched lazily the first time the ranking tab opens. onDragFinished disables it and the
	/// rank-list replies in LateUpdate enable it again.
	/// </summary>
	private UIScrollView pvpRankScrPanel;
    /// <summary>
    /// Latch that lets one drag past the list end request exactly one more page. It is cleared when
    /// that page arrives or when the ranking tab is reopened.
    /// </summary>
    bool checkPanelBounds = false;

	// PVP tab
    public bool IsClickedTab1 = false;
    public bool IsClickedTab2 = false;

	// PVP tab 2
    public UISprite mymedalSpr;
    public UILabel myrankLbl;
    public UISprite mycardIconSpr;
    public UILabel mynameLbl;
    public UILabel mypointLbl;
    public UISprite myPvp_GradeSpr;

	// PVP tab 3
	public UIButton guildRankBtn;					// 회색지지 유저 이미지

    /// <summary>
    /// Stamina needed before OnClickPVP_Start sends a search; the raid start check uses its own
    /// literal 5.
    /// </summary>
    public int REQ_PVP_STAMINA = 5;

	// 보상시간
    Coroutine pvpRwTimerCorou;					// 보상시간 코루틴
    Coroutine guildwarWaitCorou;				// 길드전 참가신청 시간 코루틴

	// 다같이 (보스)
	public UITexture bossTex;
	public UITexture bossNameTex;
	public UILabel bossLvLbl;
	public UILabel bossHpLbl;
	public UILabel bossTimeLbl;
	public UISprite bossHpGageSpr;
	public GameObject[] bossFindMark;
	/// <summary>
	/// Boss ID string from the last SetRaid_BossPage. It names the boss asset bundle and selects
	/// the boss textures.
	/// </summary>
	string szCurrBossID;
	/// <summary>
	/// Runtime instance of the MenuPrefab/UI_TeamWork prefab added by SetRaidListPage. It is hidden
	/// rather than destroyed while the boss page is up, so back can show it again.
	/// </summary>
	GameObject raidListObj;

	// 다같이 랭킹
	public UISprite[] raidRankTabs;
	public UILabel raidRankMyScore;
	public UILabel raidRankMyRank;
	public UILabel raidRankMyNext;
	public GameObject raidRankListPanel;
	public GameObject[] raidRankListItem;
	/// <summary>
	/// Set by the C_ALLBAT_HISTORY_RET code 11 reply and cleared by its code 12 reply. While set,
	/// OnClickRaidStartBanner shows the no-data popup instead of opening the raid list.
	/// </summary>
	bool bossNoData = false;
	/// <summary>
	/// 0 shows the first ranking tab with 17 rows and 1 shows the second with 10; see SetTabButton.
	/// </summary>
	int raidRankTabPage = 0;
	/// <summary>
	/// Loaded once from the NetTables bundle in setRaidRankPage. The Get_RaidRankReward getters
	/// index it, so it must be loaded before any of them is called.
	/// </summary>
	CSRaidRankReward[] raidRankReward;
	/// <summary>
	/// Sub-state of the raid page that tells OnClickBackSubMenu where back leads. In event mode, 2
	/// is the boss page over the list, 1 the list over the ranking page and 0 the ranking page.
	/// Otherwise, 1 is the boss page over the list and 0 the list.
	/// </summary>
	int raidSubPage = 0;
	/// <summary>
	/// Countdown on the boss page. It is stopped before a new one starts, so only one coroutine
	/// writes bossTimeLbl.
	/// </summary>
	Coroutine raidTimerCorou;

	public GameObject characPanelObj;
	public Transform[] characSetTrans;
	GameObject[] deckSetCharacObj;

	// Panel의 mClipOffset 값. 설정덱 번호별로 480씩 이동한다.
    Vector4 setDeckPanelRange_1 = new Vector2( 0, 0);
    /// <summary>
    /// The Vector2 values convert implicitly to Vector4 with z and w at zero. Start pairs each one
    /// with a panel x position of the same size and opposite sign.
    /// </summary>
    Vector4 setDeckPanelRange_2 = new Vector2( 480, 0);
    Vector4 setDeckPanelRange_3 = new Vector2( 960, 0);
    Vector4 setDeckPanelRange_4 = new Vector2( 1440, 0);
    Vector4 setDeckPanelRange_5 = new Vector2( 1920, 0);

    	/*  "길드워 신청" 관련 오브젝트  */
	public GameObject showInfoBtnObj3;		// "신청절차보기" 버튼 오브젝트
	public UISprite[] tapBtnObj3;			// 판 수 선택 버튼
	public GameObject joinBtnObj3;			// "참가하기" 버튼
	public GameObject registWaitObj3;		// "상대팀 신청대기중"이라는 아이콘 뜨는 오브젝트
	public GameObject timerObj3;			// 카운트다운하는 UI 타이머 오브젝트
	public UILabel timerLbl3;				// 시간이 표시될 오브젝트
	public UILabel semiTimeLbl;				// 시간이 표시될 오브젝트

	// 길드 랭킹
	public UISprite[] guildIcon1;
	public UISprite[] guildIcon2;
	public GameObject[] guildMyPlace1;		// 내 길드 위치 표시

	/// <summary>
	/// Taken from UI_MainMenu in SetDefense_Page. Back from the defense page hides it, so
	/// SetDefense_Page must have run first.
	/// </summary>
	GameObject commCharacObj;

	/*   기습방어 워닝 관련 코드  */
	public UISprite warnBgSpr;
	public GameObject[] warnFxObj;
	public GameObject defRewardBtnObj;
	public TweenPosition[] warnTweenPos;
	public UILabel commNameLbl;
	/// <summary>
	/// Looping alpha blink on the warning background. It is stopped by the defense back handler and
	/// before each restart.
	/// </summary>
	Coroutine warningFxCorou;
	/*********************************************************        */

	void Start()
	{
		// Resets per-visit counters and flags. isCancel and isPressPanel are static and are not
		// reset here.
		callCount = 0;
		isPushSetOkButton = false;
		isResetCharacterDeck = false;				// 캐릭터가 바뀐 잔상이 남지 않도록 한다.

		// 설정덱 관련 코드
		if(SetDeckSystem.setDeckNumber == 0)		
		{	scrollDeckPanel.transform.localPosition = new Vector3(0, 15f, 0);
			// The panel moves left by 480 per deck while the clip offset moves right by the same
			// amount, which keeps the clip window over deck N's strip; deck 3 gives x -1440 and
			// offset 1440. Deck numbers outside 0 to 4 fall back to deck 0.
			scrollDeckPanel.GetComponent<UIPanel>().mClipOffset = setDeckPanelRange_1;
		}	
		else if(SetDeckSystem.setDeckNumber == 1)	
		{
			scrollDeckPanel.transform.localPosition = new Vector3(-480, 15f, 0);
			scrollDeckPanel.GetComponent<UIPanel>().mClipOffset = setDeckPanelRange_2;
		}	
		else if(SetDeckSystem.setDeckNumber == 2)	
		{
			scrollDeckPanel.transform.localPosition = new Vector3(-960, 15f, 0);
			scrollDeckPanel.GetComponent<UIPanel>().mClipOffset = setDeckPanelRange_3;
		}	
		else if(SetDeckSystem.setDeckNumber == 3)	
		{
			scrollDeckPanel.transform.localPosition = new Vector3(-1440, 15f, 0);
			scrollDeckPanel.GetComponent<UIPanel>().mClipOffset = setDeckPanelRange_4;
		}	
		else if(SetDeckSystem.setDeckNumber == 4)	
		{
			scrollDeckPanel.transform.localPosition = new Vector3(-1920, 15f, 0);
			scrollDeckPanel.GetComponent<UIPanel>().mClipOffset = setDeckPanelRange_5;
		}
			
		else
		{
			scrollDeckPanel.transform.localPosition = new Vector3(  0, 15f, 0);
			scrollDeckPanel.GetComponent<UIPanel>().mClipOffset = setDeckPanelRange_1;
		}
		
		// The three flattened arrays are reallocated on each Start, so model references and names
		// from an earlier visit are dropped. deckSetCharacterObjName is public static and visible
		// to other classes.
		deckSetCharacterObj				= new GameObject[maxSDCharacterNumber];
		deckSetCharacterObjName		= new string[maxSDCharacterNumber];
		memory_deckSetCharacterObj	= new string[maxSDCharacterNumber];

		// 해상도, 각 카드 크기 조정.
		CameraMgr.UpdateResolution(thisCam);


		defenseReward = false;
		bossNoData = false;
		

		// The ranking list starts hidden, so the first ranking-tab visit takes the activate path
		// in SetPVP_TapPage rather than the refresh path.
		listPanel1.SetActive(false);

		// 전투 신에서 돌아왔을 때
		if(SysDataMgr.instance.preLoadedSceneName == "5.GameScene")
		{
			// Returning from the battle scene reopens the page of the mode just played: PVP on its
			// record tab, defense, or the invade map. Any other mode lands on no page and still
			// skips the hub setup below.
			if(SysDataMgr.instance.battleMode == BATTLE_MODE.PVP)
			{
				MainMenuManager.instance.subMenuPageNum[4] = 1;
				MainMenuManager.instance.subPageTapNum5 = 0;	// 모의전 Tab 강제 고정
				
				SysDataMgr.instance.checkTouchDelay2 = true;
				SetPVP_Page();
			}
			else if(SysDataMgr.instance.battleMode == BATTLE_MODE.DEFENSE)
			{
				MainMenuManager.instance.subMenuPageNum[4] = 4;
				
				SysDataMgr.instance.checkTouchDelay2 = true;
				SetDefense_Page();														// 기습방어
			}
			else if(SysDataMgr.instance.battleMode == BATTLE_MODE.INVADE)
			{
				MainMenuManager.instance.subMenuPageNum[4] = 5;
				MainMenuManager.instance.subPageTapNum5 = 0;	// 기습공격 Tab 강제 고정
			
				SysDataMgr.instance.checkTouchDelay2 = true;
				
				SetInvade_Map1();														// 기습공격
			}

			// Cleared so this return branch runs only once per scene load.
			SysDataMgr.instance.preLoadedSceneName = null;
			return;
		}

		if(SysDataMgr.instance.preLoadedSceneName == "6.GameScene2")
		{
			// 6.GameScene2 is loaded after a C_ALLBAT_EXE_CHECK_RET success in LateUpdate. On
			// return, no active guild or an escaped boss shows a popup over the hub. Otherwise the
			// hub is hidden, a loading popup is shown and a guild user list is requested, and the
			// next step depends on that reply.
			if(NetServiceMgr.instance.myGuildState != UI_Guild.ACT_GUILD)
			{
				MainMenuManager.instance.subMenuPageNum[4] = 0;
				SetMainPage();
				NetServiceMgr.instance.myGuildState = 0;
				PopupWinManager.instance.SetPopupMenu(POPUP_NUMBER.NO_EXIT_GUILD, POPUP_TYPE.TOUCH, 0, 0, POPUP_REQ_LOCALE.GAME, "", "NO_EXIT_GUILD", true);
			}
			else if(NetServiceMgr.instance.allBatBoss_Escape)
			{
				MainMenuManager.instance.subMenuPageNum[4] = 0;
				SetMainPage();
				PopupWinManager.instance.SetPopupMenu(POPUP_NUMBER.NO_BOSS_ESCAPE, POPUP_TYPE.TOUCH, 0, 0, POPUP_REQ_LOCALE.GAME, "", "NO_BOSS_ESCAPE", true);
			}
			else
			{
				OffMainPage();
				PopupWinManager.instance.SetPopupMenu(POPUP_NUMBER.NOW_LOADING, POPUP_TYPE.CLR, 0, 0, POPUP_REQ_LOCALE.GAME, "", "NOW_LOADING", true);
				NetServiceMgr.instance.SendGuildUserList(4, 0);
				SysDataMgr.instance.checkTouchDelay2 = true;
			}

			SysDataMgr.instance.preLoadedSceneName = null;
			return;
		}

		// Plain visit: show the hub.
		MainMenuManager.instance.subMenuPageNum[4] = 0;
		SetMainPage();
	}


	/* 메인 페이지 표시 */
	void SetMainPage()
	{
		// Marks are refreshed first so stale notice marks are hidden before the hub appears.
		Set_EventMark();
		mainPageObj.SetActive(true);
		clrBtnObj.SetActive(false);
		tapsBtnObj.SetActive(false);
		showInfoBtnObj3.SetActive(false);
		TitleObj.SetActive(false);
        // Rank and rating are read from the cached PVP values each time the hub is shown.
        btnPVPRankLbl.text   = NetServiceMgr.instance.myPVP_Rank.ToString();
        btnPVPRatingLbl.text = NetServiceMgr.instance.myPVP_Rating.ToString();
	}


	/* 공지에 따른 버튼 마크 표시 */
	void Set_EventMark()
	{
		// Collects the Mark child of each active Transform under MainPage whose name contains
		// Button, in hierarchy order, and hides all of them. It then shows mark k for each notice
		// with banner 1 and id 1000 + 10*k, for k from 0 to 3; id 1020, for example, shows mark 2.
		// The array holds four entries, so the hierarchy is expected to have four such buttons.
		Transform mainPageTrans = gameObject.transform.FindChild("MainPage");
		Transform[] childTrans = mainPageTrans.GetComponentsInChildren<Transform>();
		Transform[] markTrans = new Transform[4];
		int markCnt = 0;

		for(int i=0; i<childTrans.Length; ++i)
		{
			if(!childTrans[i].name.Contains("MainPage") && childTrans[i].name.Contains("Button"))
			{
				markTrans[markCnt] = childTrans[i].FindChild("Mark");
				markTrans[markCnt].gameObject.SetActive(false);
				markCnt++;
			}
		}

		// With no notice list, every mark simply stays hidden.
		if(NetServiceMgr.instance.notiText == null)
			return;

		for(int i=0; i<NetServiceMgr.instance.notiText.Length; ++i)
		{
			if(NetServiceMgr.instance.notiText[i].banner != 1)
				continue;

			switch(NetServiceMgr.instance.notiText[i].id)
			{
			case 1000:
				if(!markTrans[0].gameObject.activeSelf)
					markTrans[0].gameObject.SetActive(true);
				break;
			case 1010:
				if(!markTrans[1].gameObject.activeSelf)
					markTrans[1].gameObject.SetActive(true);
				break;
			case 1020:
				if(!markTrans[2].gameObject.activeSelf)
					markTrans[2].gameObject.SetActive(true);
				break;
			case 1030:
				if(!markTrans[3].gameObject.activeSelf)
					markTrans[3].gameObject.SetActive(true);
				break;
			default:
				break;
			}
		}
	}


	/// <summary>
	/// Shared by every sub page: it hides the hub, shows the back button and title, and shows the
	/// tab bar only on the PVP page. subMenuPageNum[4] must therefore be set before calling it.
	/// </summary>
	void OffMainPage()
	{
		mainPageObj.SetActive(false);
		clrBtnObj.SetActive(true);
		TitleObj.SetActive(true);

		if(MainMenuManager.instance.subMenuPageNum[4] == 1)
			tapsBtnObj.SetActive(true);
		else
			tapsBtnObj.SetActive(false);

		showInfoBtnObj3.SetActive(true);
	}


	/// <summary>
	/// Picks the back-button caption by page code; pages 3 and 5 share one caption. Codes without a
	/// case (0, 7, 8) leave the previous text in place. Call it after the page code is set.
	/// </summary>
	void SetClrButtonLbl()
	{
		switch(MainMenuManager.instance.subMenuPageNum[4])
		{
		case 1:
			clrBtnLbl.text = SysDataMgr.instance.GetLocalText(245);
			break;
		case 2:
			clrBtnLbl.text = SysDataMgr.instance.GetLocalText(266);
			break;
		case 3:
		case 5:
			clrBtnLbl.text = SysDataMgr.instance.GetLocalText(258);
			break;
		case 4:
			clrBtnLbl.text = SysDataMgr.instance.GetLocalText(256);
			break;
		}
	}


	/// <summary>
	/// Public reset to the hub. It clears the ranking list and character panel, hides the PVP sub
	/// pages, the raid boss page and the invade sign-up page, and destroys the raid list instance.
	/// </summary>
	public void OnInitReturn()
	{
		CommonFunction.instance.DestoryAllChild(listPanel1);
		if(characPanelObj.transform.childCount > 0)
			CommonFunction.instance.DestoryAllChild(characPanelObj);

		characPanelObj.SetActive(false);
		subPageObj1[0].SetActive(false);
		subPageObj1[1].SetActive(false);
		subPageObj1[2].SetActive(false);
		subPageObj2[0].SetActive(false);
		subPageObj3[0].SetActive(false);

		if(raidListObj != null)
			Destroy(raidListObj);

		MainMenuManager.instance.subMenuPageNum[4] = 0;
		SetMainPage();
	}


	/* 뒤로가기 */
	public void OnClickBackSubMenu()
	{
		// Each page code unwinds one level. PVP deck editing may first block on empty slots; the
		// raid levels step through raidSubPage; and the invade (7) and raid (8) deck editors
		// return to their map or boss page. Cases that break fall through to page 0 at the end.
		int emptyCnt = 0;
		bool isDiffer = false;
		int[] savedDeckSlot = new int[maxSDCharacterNumber];
		int[] savedDeckId   = new int[maxSDCharacterNumber];
		int slotIdx = 0;
		int deckIdx = 0;

		// A popup blocks back unless isCancel was set, and isCancel is consumed either way.
		if(!isCancel && PopupWinManager.instance.GetPopupSet())
			return;

		isCancel = false;

		switch(MainMenuManager.instance.subMenuPageNum[4])
		{
		// PVP page. With the deck editor open, leaving requires all five slots of the selected
		// deck to hold a card, unless the finish button already requested this back.
		case 1:
			if(selectCharacterPage.activeSelf)
			{
				if(!isPushSetOkButton)
				{
					for(int i=0; i<5; ++i)
					{
						if(NetServiceMgr.instance.myDeckInfo.characDeckSlot[SetDeckSystem.setDeckNumber, i] == 0)
							emptyCnt++;
					}
					if(emptyCnt > 0)
					{
						PopupWinManager.instance.SetPopupMenu(POPUP_NUMBER.DECK_SET_ERROR, POPUP_TYPE.TOUCH, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU, "", "DECK_SET_ERROR", true);
						return;
					}
				}
				else
				{
					isPushSetOkButton = false;
				}

				// savedDeckSlot is a freshly allocated zero array, so isDiffer becomes true at the
				// first non-empty slot among the 25 entries, and stays false only when every deck
				// is empty.
				slotIdx = 0;
				deckIdx = 0;
				for(int i=0; i < maxSDCharacterNumber; ++i)
				{
					if(i != 0 && i % 5 == 0)
					{
						deckIdx++;
						slotIdx = 0;
						if(deckIdx > 4)
							deckIdx = 0;
					}

					if(savedDeckSlot[i] != NetServiceMgr.instance.myDeckInfo.characDeckSlot[deckIdx, slotIdx])
					{
						isDiffer = true;
						break;
					}
					slotIdx++;
				}

				slotIdx = 0;
				deckIdx = 0;
				// When the tables differ, they are copied into the local arrays. When they match,
				// invade and raid go straight back to their map or boss page and return, while PVP
				// reopens the record tab. Both PVP paths then reach SendSetTeam below.
				if(isDiffer)
				{
					for(int i=0; i < maxSDCharacterNumber; ++i)
					{
						if(i != 0 && i % 5 == 0)
						{
							deckIdx++;
							slotIdx = 0;
							if(deckIdx > 4)
								deckIdx = 0;
						}
						savedDeckSlot[i] = NetServiceMgr.instance.myDeckInfo.characDeckSlot[deckIdx, slotIdx];
						savedDeckId[i]   = NetServiceMgr.instance.myDeckInfo.characDeckID[deckIdx, slotIdx];
						slotIdx++;
					}
				}
				else
				{
					if(SysDataMgr.instance.battleMode == BATTLE_MODE.INVADE || SysDataMgr.instance.battleMode == BATTLE_MODE.RAID)
					{
						CommonFunction.instance.DestoryAllChild(characPanelObj);
						characPanelObj.SetActive(false);
						subPageObj1[2].SetActive(false);

						if(SysDataMgr.instance.battleMode == BATTLE_MODE.INVADE)
						{
							SetInvade_Map1();
						}
						else
						{
							// On the raid return, raidSubPage is set for a boss page over the
							// list: 2 in event mode, 1 otherwise.
							MainMenuManager.instance.subMenuPageNum[4] = 2;
							if(SysDataMgr.instance.battleMode == BATTLE_MODE.RAID)
							{
								if(NetServiceMgr.instance.startRaidEventMode)
									raidSubPage = 2;
								else
									raidSubPage = 1;
							}
							else
							{
								raidSubPage = 1;
							}
						}
						return;
					}

					MainMenuManager.instance.subPageTapNum5 = 0;
					SetPVP_TapPage(0);
				}

				// The C_SET_TEAM_INFO handler in LateUpdate reopens the record tab if the hub is
				// not showing.
				NetServiceMgr.instance.SendSetTeam(0, 0);				// "C_SET_TEAM_INFO"
			}
			else if(subPageObj1[0].activeSelf || subPageObj1[1].activeSelf)
			{
				// From the record or ranking tab, back goes straight to the hub.
				CommonFunction.instance.DestoryAllChild(listPanel1);
				if(characPanelObj.transform.childCount > 0)
					CommonFunction.instance.DestoryAllChild(characPanelObj);

				characPanelObj.SetActive(false);
				subPageObj1[0].SetActive(false);
				subPageObj1[1].SetActive(false);
				subPageObj1[2].SetActive(false);
				MainMenuManager.instance.subMenuPageNum[4] = 0;
				SetMainPage();
			}
			return;

		case 2:
			// Raid page. The character panel is cleared, then the step taken depends on
			// startRaidEventMode and raidSubPage as described at that field.
			if(characPanelObj.transform.childCount > 0)
				CommonFunction.instance.DestoryAllChild(characPanelObj);

			if(NetServiceMgr.instance.startRaidEventMode)
			{
				if(raidSubPage == 0)
				{
					CommonFunction.instance.DestoryAllChild(raidRankListPanel);
					if(raidListObj != null)
						Destroy(raidListObj);
					subPageObj2[1].SetActive(false);
				}
				else if(raidSubPage == 1)
				{
					subPageObj2[0].SetActive(false);
					if(raidListObj != null)
						Destroy(raidListObj);
					setRaidRankPage();
					return;
				}
				else if(raidSubPage == 2)
				{
					subPageObj2[0].SetActive(false);
					// raidListObj must exist here; SetRaidListPage creates it before the boss page
					// can be reached.
					raidListObj.SetActive(true);
					raidSubPage = 1;
					return;
				}
			}
			else if(raidSubPage == 0)
			{
				subPageObj2[0].SetActive(false);
				if(raidListObj != null)
					Destroy(raidListObj);
			}
			else if(raidSubPage == 1)
			{
				subPageObj2[0].SetActive(false);
				raidListObj.SetActive(true);
				raidSubPage = 0;
				return;
			}
			break;

		case 3:
			// The invade sign-up and map pages (3 and 5) only hide themselves and fall through to
			// the hub.
			subPageObj3[0].SetActive(false);
			break;

		case 4:
			// Defense: stop the warning blink, hide the shared character object and restore
			// backPageObj, which SetDefense_Page hid.
			if(warningFxCorou != null)
			{
				StopCoroutine(warningFxCorou);
				warningFxCorou = null;
			}
			commCharacObj.SetActive(false);
			subPageObj4[0].SetActive(false);
			backPageObj.SetActive(true);
			break;

		case 5:
			subPageObj3[1].SetActive(false);
			break;

		case 7:
			// The invade deck editor returns to the map without any save or empty-slot check.
			CommonFunction.instance.DestoryAllChild(characPanelObj);
			characPanelObj.SetActive(false);
			subPageObj1[2].SetActive(false);
			SetInvade_Map1();
			return;

		case 8:
			// Raid deck editor. All-zero first five snapshot entries mean OnClick_RaidTeamSetting
			// captured an empty deck, and back returns to the boss page at once. Otherwise all
			// five slots must be filled, the team is sent when the comparison below finds a
			// non-empty slot, and the boss page is shown.
			if(tmpDeckSlot[0] == 0 && tmpDeckSlot[1] == 0 &&
			   tmpDeckSlot[2] == 0 && tmpDeckSlot[3] == 0 && tmpDeckSlot[4] == 0)
			{
				CommonFunction.instance.DestoryAllChild(characPanelObj);
				characPanelObj.SetActive(false);
				subPageObj1[2].SetActive(false);
				subPageObj2[0].SetActive(true);
				MainMenuManager.instance.subMenuPageNum[4] = 2;
				if(NetServiceMgr.instance.startRaidEventMode)
					raidSubPage = 2;
				else
					raidSubPage = 1;
				return;
			}

			for(int i=0; i<5; ++i)
			{
				if(NetServiceMgr.instance.myDeckInfo.characDeckSlot[SetDeckSystem.setDeckNumber, i] == 0)
					emptyCnt++;
			}
			if(emptyCnt > 0)
			{
				PopupWinManager.instance.SetPopupMenu(POPUP_NUMBER.DECK_SET_ERROR, POPUP_TYPE.TOUCH, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU, "", "DECK_SET_ERROR", true);
				return;
			}

			slotIdx = 0;
			deckIdx = 0;
			for(int i=0; i < maxSDCharacterNumber; ++i)
			{
				if(i != 0 && i % 5 == 0)
				{
					deckIdx++;
					slotIdx = 0;
					if(deckIdx > 4)
						deckIdx = 0;
				}

				if(savedDeckSlot[i] != NetServiceMgr.instance.myDeckInfo.characDeckSlot[deckIdx, slotIdx])
				{
					isDiffer = true;
					break;
				}
				slotIdx++;
			}

			slotIdx = 0;
			deckIdx = 0;
			if(isDiffer)
			{
				for(int i=0; i < maxSDCharacterNumber; ++i)
				{
					if(i != 0 && i % 5 == 0)
					{
						deckIdx++;
						slotIdx = 0;
						if(deckIdx > 4)
							deckIdx = 0;
					}
					savedDeckSlot[i] = NetServiceMgr.instance.myDeckInfo.characDeckSlot[deckIdx, slotIdx];
					savedDeckId[i]   = NetServiceMgr.instance.myDeckInfo.characDeckID[deckIdx, slotIdx];
					slotIdx++;
				}
				NetServiceMgr.instance.SendSetTeam(0, 0);
			}

			CommonFunction.instance.DestoryAllChild(characPanelObj);
			characPanelObj.SetActive(false);
			subPageObj1[2].SetActive(false);
			subPageObj2[0].SetActive(true);
			MainMenuManager.instance.subMenuPageNum[4] = 2;
			if(NetServiceMgr.instance.startRaidEventMode)
				raidSubPage = 2;
			else
				raidSubPage = 1;
			return;
		}

		// Pages that break end here. The hub is not reopened while the raid boss page is still
		// active.
		MainMenuManager.instance.subMenuPageNum[4] = 0;
		if(!subPageObj2[0].activeSelf)
			SetMainPage();
	}


	/* 설정덱 원래대로 되돌리기 */
	public void RepairDeck()
	{
		// Restores all 25 deck entries from the tmpDeck snapshot, wrapping the row index from 4
		// back to 0. It then reopens the PVP record tab on the PVP page, or clears isCancel in the
		// raid deck editor.
		int slotNumber = 0;

		for(int i=0; i < maxSDCharacterNumber; ++i)
		{
			if(i != 0 && i % 5 == 0)
			{
				deckNumber++;
				slotNumber = 0;
				if(deckNumber > 4)
					deckNumber = 0;
			}

			NetServiceMgr.instance.myDeckInfo.characDeckID[deckNumber, slotNumber]   = tmpDeckID[i];
			NetServiceMgr.instance.myDeckInfo.characDeckSlot[deckNumber, slotNumber] = tmpDeckSlot[i];
			slotNumber++;
		}

		MainMenuManager.instance.subPageTapNum5 = 0;
		if(MainMenuManager.instance.subMenuPageNum[4] == 1)
		{
			SetPVP_TapPage(0);
		}
		else if(MainMenuManager.instance.subMenuPageNum[4] == 8)
		{
			isCancel = false;
		}
	}


	public void MenuRepair()
	{
		// Leaves a deck editor without restoring it. The raid editor (8) goes to the boss page
		// with raidSubPage set as in the back handler, the PVP page (1) goes to the hub, and other
		// pages are left alone.
		if(MainMenuManager.instance.subMenuPageNum[4] == 8)
		{
			CommonFunction.instance.DestoryAllChild(characPanelObj);
			characPanelObj.SetActive(false);
			subPageObj1[2].SetActive(false);
			subPageObj2[0].SetActive(true);
			MainMenuManager.instance.subMenuPageNum[4] = 2;
			if(NetServiceMgr.instance.startRaidEventMode)
				raidSubPage = 2;
			else
				raidSubPage = 1;
		}
		else if(MainMenuManager.instance.subMenuPageNum[4] == 1)
		{
			CommonFunction.instance.DestoryAllChild(listPanel1);
			if(characPanelObj.transform.childCount > 0)
				CommonFunction.instance.DestoryAllChild(characPanelObj);

			characPanelObj.SetActive(false);
			subPageObj1[0].SetActive(false);
			subPageObj1[1].SetActive(false);
			subPageObj1[2].SetActive(false);
			MainMenuManager.instance.subMenuPageNum[4] = 0;
			SetMainPage();
		}
	}


	/* 모의전 */
	public void OnClickSubMenu1()
	{
		// Hub entry for PVP. It resets the tab to 0, plays a voice cue and sends the rank request.
		// The page itself is opened by SetPVP_Page, which LateUpdate calls on C_PVP_MY_STATE_RET
		// code 10.
		if(PopupWinManager.instance.GetPopupSet())
			return;

		GameUtility.CheckNetState();

		MainMenuManager.instance.subPageTapNum5 = 0;
		SysDataMgr.instance.CommVoice("080", false);
		NetServiceMgr.instance.SendPVP_GetMyRank(0);
	}

	/* 다같이 */
	public void OnClickSubMenu2()
	{
		if(PopupWinManager.instance.GetPopupSet())
			return;

		GameUtility.CheckNetState();
		// The raid page is not opened here; later replies handled in LateUpdate move the page on.
		NetServiceMgr.instance.SendGuildLoadMgrInfo(5);
	}

	/* 기습공격 */
	public void OnClickSubMenu3()
	{
		if(PopupWinManager.instance.GetPopupSet())
			return;

		GameUtility.CheckNetState();

		// Invade requires an active guild. Without a loaded guild user list it requests one first,
		// otherwise it asks for the war state directly, and the C_GUILDWAR_STATE_RET handler opens
		// the page. The info popup is queued either way while informInfoPopupView[24] is 0.
		if(NetServiceMgr.instance.myGuildState != UI_Guild.ACT_GUILD)
		{
			PopupWinManager.instance.SetPopupMenu(POPUP_NUMBER.NO_WAR_INFO, POPUP_TYPE.TOUCH, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU, "", "NO_WAR_INFO", true);
			return;
		}

		if(NetServiceMgr.instance.guildUser == null)
			NetServiceMgr.instance.SendGuildUserList(6, 0);
		else
			NetServiceMgr.instance.SendGuildWar_State();

		if(PopupWinManager.instance.informInfoPopupView[24] == 0)
		{
			PopupWinManager.instance.SetPopupMenu(POPUP_NUMBER.INFORM_MODE, POPUP_TYPE.CLR, 24, 0, POPUP_REQ_LOCALE.MAIN_MENU, "", "TALK_MODE", true);
		}
		SysDataMgr.instance.CommVoice("082", false);
	}

	/* 기습방어 */
	public void OnClickSubMenu4()
	{
		if(PopupWinManager.instance.GetPopupSet())
			return;

		GameUtility.CheckNetState();

		// Defense opens immediately without a request, after the tab index is reset.
		MainMenuManager.instance.subPageTapNum5 = 0;
		SetDefense_Page();

		if(PopupWinManager.instance.informInfoPopupView[25] == 0)
		{
			PopupWinManager.instance.SetPopupMenu(POPUP_NUMBER.INFORM_MODE, POPUP_TYPE.CLR, 25, 0, POPUP_REQ_LOCALE.MAIN_MENU, "", "TALK_MODE", true);
		}
		SysDataMgr.instance.CommVoice("083", false);
	}


    /* PVP UI 설정 */
	void SetPVP_Page()
	{
		// Builds the PVP page on the tab stored in subPageTapNum5, which Start forces to 0 after a
		// battle and OnClickSubMenu1 resets to 0. checkPanelBounds is cleared so the ranking list
		// can page again, and the global button lock is released.
		checkPanelBounds = false;
		
		MainMenuManager.instance.subMenuPageNum[4] = 1; 
		OffMainPage();
		
		SetPVP_TapPage(MainMenuManager.instance.subPageTapNum5);
		SetClrButtonLbl();
	
		SysDataMgr.instance.uiAllButtonLock = false;
		
		if(PopupWinManager.instance.informInfoPopupView[22] == 0)
		{
			PopupWinManager.instance.SetPopupMenu(POPUP_NUMBER.INFORM_MODE, POPUP_TYPE.CLR, 22, 0, POPUP_REQ_LOCALE.MAIN_MENU, "", "TALK_MODE", true);
		}
	}
	
	

	/* '모의전' 버튼을 눌렀을 때 */
	public void OnClickPVP_Tap1()
	{
		if(PopupWinManager.instance.GetPopupSet() || MainMenuManager.instance.subPageTapNum5 == 0)
			return;
		
		// check_nochanged is true when something changed, meaning one of the 25 recorded names
		// differs from the loaded model names. Only with the deck editor open does this raise the
		// unsaved-deck popup and set IsClickedTab1 for it; otherwise the record tab opens
		// directly. All-zero first five snapshot entries skip the comparison.
		bool check_nochanged = false;
		if(tmpDeckSlot[0] == 0 &&tmpDeckSlot[1] == 0 &&
		   tmpDeckSlot[2] == 0 &&tmpDeckSlot[3] == 0 &&tmpDeckSlot[4] == 0)
		{
			MainMenuManager.instance.subPageTapNum5 = 0;	
			SetPVP_TapPage(0);			
			return;
		}
		
		for(int i=0; i<((int)maxSDCharacterNumber); ++i)
		{
			if(memory_deckSetCharacterObj[i] != deckSetCharacterObjName[i])
			{
				check_nochanged = true;
				break;
			}	
		}
		
		if(check_nochanged == true && selectCharacterPage.activeSelf == true)
		{
			IsClickedTab1 = true;   	//   '설정덱 변경 확인 팝업'에서 사용
			PopupWinManager.instance.SetPopupMenu(POPUP_NUMBER.WARNING_UNSAVE_DECK, POPUP_TYPE.YES_NO, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU, "", "", true);
			return;
		}
		
		MainMenuManager.instance.subPageTapNum5 = 0;
		SetPVP_TapPage(0);
	}
	
	
	/* '랭킹' 버튼을 눌렀을 때 */
	public void OnClickPVP_Tap2()
	{
		if(PopupWinManager.instance.GetPopupSet() || MainMenuManager.instance.subPageTapNum5 == 1)
			return;
		
		// Same unsaved-deck check as the record tab. The ranking tab is not opened here;
		// SetPVP_TapPage(1) runs from the C_PVP_GET_TOTAL_RANK_LIST_RET code 10 handler.
		bool check_nochanged = false;
		if(tmpDeckSlot[0] == 0 &&tmpDeckSlot[1] == 0 &&
		   tmpDeckSlot[2] == 0 &&tmpDeckSlot[3] == 0 &&tmpDeckSlot[4] == 0)
		{
			checkPanelBounds = false;
			NetServiceMgr.instance.SendPVP_GetMyRank(2);
			return;				
		}
		
		
		for(int i=0; i<((int)maxSDCharacterNumber); ++i)
		{
			if(memory_deckSetCharacterObj[i] != deckSetCharacterObjName[i])
			{
				check_nochanged = true;
				break;
			}	
		}
		if(check_nochanged == true && selectCharacterPage.activeSelf == true)
		{
			IsClickedTab2 = true;
			PopupWinManager.instance.SetPopupMenu(POPUP_NUMBER.WARNING_UNSAVE_DECK, POPUP_TYPE.YES_NO, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU, "", "", true);
			return;
		}
		
		
		checkPanelBounds = false;
		NetServiceMgr.instance.SendPVP_GetMyRank(2);
	}                                                          
	
	
	/* '설정' 버튼을 눌렀을 때 */
	public void OnClickPVP_Tap3()
	{
		if(PopupWinManager.instance.GetPopupSet() || MainMenuManager.instance.subPageTapNum5 == 2)
			return;
		
		isResetCharacterDeck = true;					// 캐릭터가 바뀐 잔상이 남지 않도록 한다.
		// The deck tab needs no request and no unsaved check. The reset flag makes the model load
		// start from empty containers.
		MainMenuManager.instance.subPageTapNum5 = 2;
		SetPVP_TapPage(2);
	}
	
	
	/* PVP Tap 설정 */
	public void SetPVP_TapPage(int mTapNum)
	{
		// Shows one PVP tab: 0 record, 1 ranking, any other value deck editing. battleMode is set
		// to PVP for every tab, and the save and back handlers read it to decide where to return.
		int slotNumber = 0;
		int mIdx;
		
		SysDataMgr.instance.battleMode = BATTLE_MODE.PVP;
		
		if(mTapNum == 0)				// PVP 전적/보상
		{
			isCancel = false;
			
			CommonFunction.instance.DestoryAllChild(listPanel1);
			CommonFunction.instance.DestoryAllChild(characPanelObj);
			
			characPanelObj.SetActive(false);
            
            // 화면 표시
            subPageObj1[1].SetActive(false);
            subPageObj1[2].SetActive(false);
			subPageObj1[0].SetActive(true);                 
			
			// The first, second and third tab buttons use 004, 005 and 006 when selected and 001,
			// 002 and 003 otherwise.
			tapBtnObj[0].spriteName = "004";
			tapBtnObj[1].spriteName = "002";
			tapBtnObj[2].spriteName = "003";
			
			myPvp_GradeSpr.spriteName = NetServiceMgr.instance.GetPVP_RatingGrade(NetServiceMgr.instance.myPVP_Rating);   
			myPvp_GradeSpr.MakePixelPerfect();    	// 원래의 픽셀 크기로 변경
			
			// One card per slot of the selected deck. An empty ID hides the icon; otherwise the
			// icon, level and grade come from the slot number. The grade picks the star: below 4
			// gives star_1, 4 to 6 gives star_2, 7 and up gives star_3, so grade 5 shows star_2.
			for(int i=0; i<5; ++i)
			{
				if(NetServiceMgr.instance.myDeckInfo.characDeckID[SetDeckSystem.setDeckNumber, i] == 0)
				{
					myCardIconSpr[i].gameObject.SetActive(false);                    
				}
				else
				{
					myCardIconSpr[i].gameObject.SetActive(true);
					myCardIconSpr[i].spriteName = NetServiceMgr.instance.myDeckInfo.characDeckID[SetDeckSystem.setDeckNumber, i].ToString();
					myCardLvLbl[i].text  = "Lv." + NetServiceMgr.instance.GetCaraLevelFromMyDeck(NetServiceMgr.instance.myDeckInfo.characDeckSlot[SetDeckSystem.setDeckNumber, i]);
					mIdx = NetServiceMgr.instance.GetCaraGradeFromMyDeck(NetServiceMgr.instance.myDeckInfo.characDeckSlot[SetDeckSystem.setDeckNumber, i]);
					myCardGradeLbl[i].text = NetServiceMgr.instance.GetCaraGradeFromMyDeck(NetServiceMgr.instance.myDeckInfo.characDeckSlot[SetDeckSystem.setDeckNumber, i]).ToString();																					
					
					if(mIdx < 4)
						myCardStarSpr[i].spriteName = "star_1";											
					else if(mIdx <7)			
						myCardStarSpr[i].spriteName = "star_2";																				
					else 			
						myCardStarSpr[i].spriteName = "star_3";																			
				}
			}
			
			// Shows as many of the three win marks as myPVP_StateCnt; a count of 2 shows the first
			// two.
			for(int i=0; i<3; ++i)
			{				
				if(i < NetServiceMgr.instance.myPVP_StateCnt)
				{
					winCntSpr[i].gameObject.SetActive(true);                   
				}
				else
				{
					winCntSpr[i].gameObject.SetActive(false);                  
				}
			}
			
			
			
			myRankLbl[0].text = NetServiceMgr.instance.myPVP_Rating.ToString();
			myRankLbl[1].text = NetServiceMgr.instance.myPVP_Rank.ToString();
			
			// The reward box stays locked below three. Its countdown appears only when an open
			// time is recorded and minutes remain, and a countdown that is already running is not
			// restarted.
			if(NetServiceMgr.instance.myPVP_StateCnt < 3)
			{
				pvpRwLockObj.SetActive(true);
				if(NetServiceMgr.instance.myPVP_BoxOpenT == 0)
				{
					pvpRwTimeLbl.gameObject.SetActive(false);
				}
				else
				{
					if(NetServiceMgr.instance.GetCurrProgMinTime(NetServiceMgr.instance.pvpRwOpenTime) > 0)
					{
						pvpRwTimeLbl.gameObject.SetActive(true);
						if(pvpRwTimerCorou == null)
						{
							// GetCurrProgMinTime returns minutes, converted here to seconds for
							// StartRewardTimer1.
							pvpRwTimerCorou = StartCoroutine(StartRewardTimer1(pvpRwTimeLbl, NetServiceMgr.instance.GetCurrProgMinTime(NetServiceMgr.instance.pvpRwOpenTime) * 60));
						}
					}
					else
					{
						pvpRwTimeLbl.gameObject.SetActive(false);
					}
				}
			}
			else
			{
				pvpRwLockObj.SetActive(false);
				pvpRwTimeLbl.gameObject.SetActive(false);
			}
			
			// Without an active guild the guild-rank button is grayed, and OnClickGuild_MyRanking
			// returns early in the same state.
			if(NetServiceMgr.instance.myGuildState != UI_Guild.ACT_GUILD)
			{
				guildRankBtn.defaultColor = Color.gray;		// 비활성화된 모습으로(회색지지)
			}
		}
		else if(mTapNum == 1)
		{
			// Ranking tab. The list populator fills when the panel is first activated. On later
			// visits it is refreshed with the current pvpRanking length, and the table is
			// repositioned a frame later.
			isCancel = false;

            int tmpMyRank   = NetServiceMgr.instance.myPVP_Rank;
            int tmpMyRating = NetServiceMgr.instance.myPVP_Rating;
	
			CommonFunction.instance.DestoryAllChild(characPanelObj);
			characPanelObj.SetActive(false);
			
			subPageObj1[0].SetActive(false);             
			subPageObj1[2].SetActive(false);
			subPageObj1[1].SetActive(true);              
			
			tapBtnObj[0].spriteName = "001";
			tapBtnObj[1].spriteName = "005";
			tapBtnObj[2].spriteName = "003";
			
			if(!listPanel1.activeSelf)
				listPanel1.SetActive(true);
			else
			{
				listPanel1.GetComponent<InfiniteListPopulator>().RefreshList(NetServiceMgr.instance.pvpRanking.Length);
	            StartCoroutine(ResetList1() );    
			}

            // The scroll view and its drag-finished hook are set up once. The null check keeps the
            // handler from being assigned twice, and the scroll bar is reset to the top only at
            // that time.
            if(pvpRankScrPanel == null)
            {
                pvpRankScrPanel = listPanel1.GetComponent<UIScrollView>();
                MainMenuManager.instance.RefreshCardScrMgr();
            }

            if(pvpRankScrPanel.onDragFinished == null)
			{
                pvpRankScrPanel.onDragFinished = new UIScrollView.OnDragNotification(this.onDragFinished);
				scrollBar1.value   = 0f;
			}
			
			mymedalSpr.gameObject.SetActive(false);
			myrankLbl.gameObject.SetActive(false);
			
			// Ranks 1 to 3 show sprites medal1 to medal3. Rank 0 or above 9999 shows dashes, and
			// any other rank is printed as a number.
			if(tmpMyRank > 0 && tmpMyRank <= 3)
			{
				mymedalSpr.gameObject.SetActive(true);					// 랭킹 표시가 메달로 바뀜
				mymedalSpr.spriteName = "medal" + tmpMyRank;
			}
			else
			{
				myrankLbl.gameObject.SetActive(true);	
				if(tmpMyRank > 9999 || tmpMyRank == 0)
				{	
					myrankLbl.text = "----";   // 실제 내 랭킹이 9999를 넘거나, 0일 경우
                }
                else
                {
					myrankLbl.text = "" + tmpMyRank;
				}
			}

            mycardIconSpr.spriteName = NetServiceMgr.instance.GetMyLeaderCardID();
            mynameLbl.text = NetServiceMgr.instance.userData.gid;

			mypointLbl.text = "" + tmpMyRating;

		}
		else											// PVP (설정)덱
		{
			// Deck tab. It snapshots all five decks row by row into tmpDeckSlot and tmpDeckID,
			// refreshes the five power analyzers, records IDs through setDeckInfomation and starts
			// loading the models.
			isCancel = false;
			
			CommonFunction.instance.DestoryAllChild(listPanel1);
			subPageObj1[0].SetActive(false);             
			subPageObj1[1].SetActive(false);             
			subPageObj1[2].SetActive(true);              
			
			tapBtnObj[0].spriteName = "001";
			tapBtnObj[1].spriteName = "002";
			tapBtnObj[2].spriteName = "006";
			
			deckNumber = 0;
			for(int i=0; i<maxSDCharacterNumber; ++i)
			{
				if(i != 0 && i % 5 == 0)
				{
					deckNumber = ++deckNumber;
					slotNumber = 0;
				}
				
				tmpDeckSlot[i] = NetServiceMgr.instance.myDeckInfo.characDeckSlot[deckNumber, slotNumber];
				tmpDeckID[i]   = NetServiceMgr.instance.myDeckInfo.characDeckID[deckNumber, slotNumber];
				
				slotNumber++;
			}
			
			for(int i=0; i<5; ++i)
			{
				AnalizeObj[i].UpdateDeckPowerAnalize();
			}
			
			setDeckInfomation();
			StartCoroutine(SetDeckCharacObj());    
		}
	}

    private IEnumerator ResetList1()
    {
        // Waits one frame so the refreshed rows exist before the table lays them out. It then
        // resets the scroll view and puts the list back at its fixed anchor.
        yield return null;

        listPanel1.GetComponent<UITable>().Reposition();
        pvpRankScrPanel.ResetPosition();
        listPanel1.transform.localPosition = new Vector3(-225f, 179f , 0);
    }

    private void onDragFinished()
    {
        // Paging for the ranking list. A drag that ends with negative vertical bounds momentum
        // requests the next 100 rows with an incremented page counter. The replies for codes 100
        // and 101 in LateUpdate re-enable scrolling.
        if(pvpRankScrPanel.boundsMomentumY < 0 && checkPanelBounds == false)
        {
            NetServiceMgr.instance.sendTotalCount++;
            NetServiceMgr.instance.SendPVP_GetTotalRankList(100, NetServiceMgr.instance.sendTotalCount);
            checkPanelBounds = true;    // 두 번 같은 동작을 하지 않게 
            pvpRankScrPanel.enabled = false;// 서버 응답 전에 같은 동작이 중복되는 것을 방지
        }
    }

	/* 미 수령 보상 시간 타이머 */
	private IEnumerator StartRewardTimer1(UILabel mLabel, int mTotalSec)
	{
		// Counts down one minute per pass. Each pass subtracts 60 seconds per elapsed minute from
		// mTotalSec and shows whole hours and leftover minutes, both zero-padded. For 3900 seconds
		// the first pass shows 01 and 05 and the next shows 01 and 04. After the pass that reaches
		// zero, it waits one more minute and ends.
		float remain 	= 0;
		int fSec  		= 0;
		int fMin  		= 0;
		
		float Hour 		= 0;
		int Min   		= 0;
		
		float mOneSec 	= 0;
		string mHour 	= null;
		string mMin  	= null;
		
		while(true)													// 남은 시간이 0이 될때까지 while문 동작
		{
			remain = mTotalSec - mOneSec* 60;
			fSec   = (int)remain;						// 나머지 초
			
			fMin = fSec/60;
			
			// fMin/60 is integer division done before the conversion to float, so Hour holds whole
			// hours and prints without decimals.
			Hour = fMin/60;
			Min  = fMin%60;
			
			if(Hour < 10)
			{mHour = "0"+Hour;}
			else{mHour = Hour.ToString();}
			if(Min <10)
			{mMin = "0"+Min;}
			else{mMin = Min.ToString();}
			
			mLabel.text = mHour + "時間" + mMin + "分";
			
			
			yield return new WaitForSeconds(60);
			mOneSec +=1;
			
			if(remain <= 0)
				break;
		}
	}

	
	/* 전투 기록 확인 버튼 */
	public void OnClickBattleLogInf()
	{
		if(PopupWinManager.instance.GetPopupSet())
			return;
		
		NetServiceMgr.instance.SendPVP_GetHistory();
	}

	/* 길드 내 순위 버튼 */
	public void OnClickGuild_MyRanking()
	{
		if(PopupWinManager.instance.GetPopupSet())
			return;

		// Without an active guild this button does nothing.
		if(NetServiceMgr.instance.myGuildState != UI_Guild.ACT_GUILD)
			return;

		// Buttons stay locked until a LateUpdate reply handler releases uiAllButtonLock.
		SysDataMgr.instance.uiAllButtonLock = true;
		NetServiceMgr.instance.SendGuildLoadMgrInfo(10);
	}
	
	/* 보상 버튼 */
	public void OnClickGetReward()
	{		
		if(PopupWinManager.instance.GetPopupSet())
			return;
		
		// The box opens only when myPVP_StateCnt is 3 or more; below that the button does nothing.
		if(NetServiceMgr.instance.myPVP_StateCnt < 3)
			return;
		
		NetServiceMgr.instance.SendPVP_BoxOpen();
	}

	
	/* PVP SET-START 버튼 */
	public void OnClickPVP_Start()
	{
		// Checks run in order. An empty card ID in the selected deck returns silently; low stamina
		// offers a potion prompt, or a no-potion notice when none are owned; only then is a search
		// with range 1 sent. In LateUpdate, C_PVP_SEARCH_RET code 10 sends the battle start and
		// C_PVP_BATTLE_PART_START_RET code 10 runs StartPVP.
		bool isZero = false;

		if(PopupWinManager.instance.GetPopupSet())
			return;
		
		for(int i=0; i<5; ++i)
		{
			// 대전 덱이 설정이 되지 않았으면 리턴하자.
			if(NetServiceMgr.instance.myDeckInfo.characDeckID[SetDeckSystem.setDeckNumber, i] == 0)
			{
				isZero = true;
				break;
			}
		}
		
		if(isZero)
			return;
		
		if(NetServiceMgr.instance.userData.curStm < REQ_PVP_STAMINA) 
		{
			if(NetServiceMgr.instance.GetStaminaPortionCnt() == 0)
			{
				PopupWinManager.instance.SetPopupMenu(POPUP_NUMBER.NO_PORTION, POPUP_TYPE.TOUCH, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU, "", "NO_PORTION", true);
				return;
			}

			PopupWinManager.instance.SetPopupMenu(POPUP_NUMBER.NO_STAMINA, POPUP_TYPE.YES_NO, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU, "", "NO_STAMINA", true);		// "스테미너가 부족합니다."
			return;
		}		
		
		PopupWinManager.instance.SetPopupMenu(POPUP_NUMBER.FIND_PVPUSER, POPUP_TYPE.CLR, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU, "", "FIND_PVPUSER", true);
		NetServiceMgr.instance.pvpSearchRange = 1;
		NetServiceMgr.instance.SendPVP_Search(NetServiceMgr.instance.pvpSearchRange);								
	}
	
	
	IEnumerator StartPVP()
	{
		// Waits for the end of the frame, marks the main menu as the scene to come back to,
		// unloads unused assets and loads 4.Loading with 5.GameScene as the target.
		yield return new WaitForEndOfFrame();
		
		SysDataMgr.instance.preLoadedSceneName = "3.MainMenu";
		Resources.UnloadUnusedAssets();	
		
		SysDataMgr.instance.nextSceneName = "5.GameScene";
		SysDataMgr.instance.LoadLevel("4.Loading");
	}


	/* 다같이 랭킹 페이지 */
	void setRaidRankPage()
	{
		// The reward table is read and parsed once per component, and later visits reuse it. The
		// page is then set to raid (2) and shown at the ranking level (raidSubPage 0) on the first
		// tab.
		if(raidRankReward == null)
		{
			TextAsset rewardText = ResourceManager.Get.LoadFromBundle<TextAsset>("NetTables.assetBundle", "sv_allbat_rank_rwd.txt", false);
			raidRankReward = JsonReader.Deserialize<CSRaidRankReward[]>(rewardText.text);
		}

		SetRaidInit();
		subPageObj2[1].SetActive(true);
		raidSubPage = 0;
		raidRankTabPage = 0;
		SetTabButton();
	}

	void SetTabButton()
	{
		// Rebuilds the ranking list from a template: 17 rows for tab 0 and 10 for tab 1, named by
		// their index as strings. Layout runs a frame later in ResetList.
		if(raidRankListPanel.transform.childCount > 0)
			CommonFunction.instance.DestoryAllChild(raidRankListPanel);

		if(raidRankTabPage == 0)
		{
			raidRankTabs[0].spriteName = "tab_01_1";
			raidRankTabs[1].spriteName = "tab_02";
			for(int i=0; i<17; ++i)
			{
				NGUITools.AddChild(raidRankListPanel, raidRankListItem[0]).name = i.ToString();
			}
		}
		else
		{
			raidRankTabs[0].spriteName = "tab_01";
			raidRankTabs[1].spriteName = "tab_02_1";
			for(int i=0; i<10; ++i)
			{
				NGUITools.AddChild(raidRankListPanel, raidRankListItem[1]).name = i.ToString();
			}
		}

		StartCoroutine(ResetList());
	}

	private IEnumerator ResetList()
	{
		// Waits a frame so the new rows exist before the table repositions them, then resets
		// scrolling and the list's anchor position.
		yield return null;

		raidRankListPanel.GetComponent<UITable>().Reposition();
		raidRankListPanel.GetComponent<UIScrollView>().ResetPosition();
		raidRankListPanel.transform.localPosition = new Vector3(-230f, -45f, 0);
	}

	public void OnClickRaidStartBanner()
	{
		if(PopupWinManager.instance.GetPopupSet())
			return;

		// While bossNoData is set, the banner only shows a popup. Otherwise the ranking rows are
		// cleared and the raid list prefab is opened.
		if(bossNoData)
		{
			PopupWinManager.instance.SetPopupMenu(POPUP_NUMBER.NO_BOSS_DATA, POPUP_TYPE.TOUCH, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU, "", "NO_BOSS_DATA", true);
			return;
		}

		CommonFunction.instance.DestoryAllChild(raidRankListPanel);
		subPageObj2[1].SetActive(false);
		SetRaidListPage();
	}

	public void OnClickRaidRankTab1()
	{
		if(PopupWinManager.instance.GetPopupSet() || raidRankTabPage == 0)
			return;

		raidRankTabPage = 0;
		SetTabButton();
	}

	public void OnClickRaidRankTab2()
	{
		if(PopupWinManager.instance.GetPopupSet() || raidRankTabPage == 1)
			return;

		raidRankTabPage = 1;
		SetTabButton();
	}
	
	
	/* 랭킹 보상 정보 */
	public int Get_RaidRankReward_TopRank(int mID)
	{
		// Reward IDs are 1-based, so mID 1 reads element 0. The table must already be loaded by
		// setRaidRankPage.
		return raidRankReward[mID-1].topRank;
	}
	public int Get_RaidRankReward_BotRank(int mID)
	{
		return raidRankReward[mID-1].botRank;
	}
	public int Get_RaidRankReward_Item1(int mID)
	{
		return raidRankReward[mID-1].item1;
	}
	public int Get_RaidRankReward_Item2(int mID)
	{
		return raidRankReward[mID-1].item2;
	}
	public int Get_RaidRankReward_Item3(int mID)
	{
		return raidRankReward[mID-1].item3;
	}
	public int Get_RaidRankReward_Item4(int mID)
	{
		return raidRankReward[mID-1].item4;
	}
	public int Get_RaidRankReward_Item5(int mID)
	{
		return raidRankReward[mID-1].item5;
	}
	
	
	/* 다같이 UI 설정 */
	void SetRaidInit() 
	{
		// Marks raid mode and page 2 before OffMainPage, which reads the page code, and then sets
		// the back caption.
		SysDataMgr.instance.battleMode = BATTLE_MODE.RAID;
		MainMenuManager.instance.subMenuPageNum[4] = 2; 
		OffMainPage();
		
		SetClrButtonLbl();
	}
	
	void SetRaid_Page()
	{
		// myRaidFindNo becomes true when there is no found boss ID, the found boss has no HP left,
		// or its time is at or before the current UTC time. It is false only for a live boss still
		// within time. A list request follows, subject to the callCount limit.
		if(NetServiceMgr.instance.GetMyFind_AllBatBossID() == 0)						// BossID가 없는 경우
		{
			NetServiceMgr.instance.myRaidFindNo = true;
		}
		else
		{
			if(NetServiceMgr.instance.GetMyFind_AllBatBossHp() <= 0 || NetServiceMgr.instance.GetChangeDateTime(NetServiceMgr.instance.GetMyFind_AllBatBossTime()) <= NetServiceMgr.instance.GetCurrUtcNow())
			{
				NetServiceMgr.instance.myRaidFindNo = true;
			}
			else
			{
				NetServiceMgr.instance.myRaidFindNo = false;
			}
		}
		
		callCount++;		// 호출횟수
		if(callCount <= 20)
		{
        	NetServiceMgr.instance.SendAllBat_List(1);
		}
		else
		{
			callCount = 0;
		}
	}
	
	void SetRaidListPage()
	{
		SetRaidInit();
		
		// The raid list is a runtime instance of the UI_TeamWork prefab under this object. Back
		// and OnInitReturn destroy it, and reward replies in LateUpdate call its SetRewardList.
		raidListObj = NGUITools.AddChild(gameObject, CommonFunction.instance.GetResourcesLoad("MenuPrefab/UI_TeamWork"));
        raidListObj.name = "UI_TeamWork";

		if(NetServiceMgr.instance.startRaidEventMode == true)
		{
			raidSubPage = 1;
		}
		else
		{
			raidSubPage = 0;
		}
	}

	public void SetRaidPage1()
	{
		// Hides the list while the boss page is built asynchronously.
		raidListObj.SetActive(false);
		
		StartCoroutine(SetRaid_BossPage());
	}	
	private void SetRaidPage2()
	{
		if(NetServiceMgr.instance.allBat_BossDataCnt > 0)
		{
			bossFindMark[1].SetActive(true);
		}
	}
	IEnumerator SetRaid_BossPage() 										// 보스 공략
	{
		int mSlot;
		string mBundleName;
		
		// Uses the found boss ID as both raidBossID and bundle name, and waits until that bundle
		// is downloaded before showing the boss page. The picture is placed by
		// SetCardTextureFromBundle and then moved 100 units down. HP fill is hp/max as floats, so
		// 250 of 1000 fills a quarter.
		mSlot = NetServiceMgr.instance.GetFind_AllBatBossID();
		NetServiceMgr.instance.raidBossID = mSlot.ToString();
		
		szCurrBossID = NetServiceMgr.instance.raidBossID;
		
		mBundleName = (szCurrBossID) + ".assetBundle";
		yield return StartCoroutine(DownloadManager.Instance.WaitDownload(mBundleName));
		subPageObj2[0].SetActive(true);                            			// 보스 정보 화면
		
		SetCardTextureFromBundle(bossTex, szCurrBossID);

		bossTex.transform.localPosition = new Vector3(bossTex.transform.localPosition.x, bossTex.transform.localPosition.y - 100, 0);
		
		bossNameTex.gameObject.SetActive(false);
		
		// The name texture arrives through a callback, so the name stays hidden until it is
		// delivered.
		SysDataMgr.instance.GetNameTex(szCurrBossID, delegate(Texture2D t )
		{
			bossNameTex.mainTexture = t;
			bossNameTex.gameObject.SetActive(true);
		});
		
		bossLvLbl.text = "Lv." + NetServiceMgr.instance.GetFind_AllBatBossLv();
		
		DateTime mLimitDate = NetServiceMgr.instance.GetChangeDateTime(NetServiceMgr.instance.allBat_currLimitTime); 
		if(raidTimerCorou != null) {StopCoroutine(raidTimerCorou);}					// 이전 카운트다운은 정지시킨다.
		raidTimerCorou = StartCoroutine(startLimitTimer(bossTimeLbl, mLimitDate));
		
		bossHpLbl.text = "" + NetServiceMgr.instance.GetFind_AllBatBossHp() + "/" + NetServiceMgr.instance.GetFind_AllBatBossMax();
		bossHpGageSpr.fillAmount = (float)NetServiceMgr.instance.GetFind_AllBatBossHp() / (float)NetServiceMgr.instance.GetFind_AllBatBossMax();
		
		if(NetServiceMgr.instance.startRaidEventMode == true)
		{
			raidSubPage = 2;
		}
		else
		{
			raidSubPage = 1;
		}
	}
											
	 	/* 제한시간 타이머 */
	private IEnumerator startLimitTimer(UILabel mLabel, DateTime dateTime)
	{
		// Shows whole hours left while at least one hour remains, otherwise whole minutes clamped
		// at 0, refreshed every 60 seconds against the server time. 2h30m shows 2 hours, 45m shows
		// 45 minutes and a passed deadline shows 0. It never ends on its own; SetRaid_BossPage
		// stops the previous one.
		while(true)
		{
			TimeSpan ts = dateTime - NetServiceMgr.instance.currSerNowTime;
			if((int)ts.TotalHours > 0)
			{
				mLabel.text = "残り" + ((int)ts.TotalHours) + "時間";
			}
			else
			{
				mLabel.text = "残り" + Mathf.Max(0, (int)ts.TotalMinutes) + "分";
			}
			
			yield return new WaitForSeconds(60.0f);
		}
	}
	
	
	
	void SetCardTextureFromBundle(UITexture mTexture, string mCardID)
	{		
		// ID "0" means no card and leaves the texture untouched. Otherwise the ID is remapped by
		// TmpChangeID, and its cardPosData row sets the size and local position. The picture is
		// <id>_1.png inside <id>.assetBundle, both named with the remapped ID.
		if(mCardID == "0")
			return;
		
		int mIndex;
		int posX, posY;
		float width_resize, height_resize;
		
		string mPNGdirectoryPath 	= null;
		string bundleName			= null;
		
		mCardID		 = SysDataMgr.instance.TmpChangeID(Convert.ToInt32(mCardID)).ToString();
		
		mIndex		 = SysDataMgr.instance.GetCardMakeDataIndex(mCardID);
		mPNGdirectoryPath    = mCardID+"_1.png";
		
		width_resize  = SysDataMgr.instance.cardPosData[mIndex].W;
		height_resize = SysDataMgr.instance.cardPosData[mIndex].H;
		posX          = SysDataMgr.instance.cardPosData[mIndex].X;
		posY          = SysDataMgr.instance.cardPosData[mIndex].Y;
		
		bundleName = mCardID + ".assetBundle";
		mTexture.mainTexture = ResourceManager.Get.LoadFromBundle<Texture2D>("" + bundleName, "" + mPNGdirectoryPath, false);
		
		mTexture.width  = (int)width_resize;
		mTexture.height = (int)height_resize;
		mTexture.transform.localPosition = new Vector3(posX, posY, 0);								// 포지션 초기화
	}


	/* 전황판 설정 버튼 */
	public void OnClick_RaidTeamSetting()
	{
		if(PopupWinManager.instance.GetPopupSet())
			return;
						
		// Opens the deck editor from the raid boss page as page 8. Only the selected deck's five
		// slots are snapshotted, which the back handler's all-zero test and RepairDeck then read.
		MainMenuManager.instance.subMenuPageNum[4] = 8; 
		
		subPageObj2[0].SetActive(false);
		OffMainPage();
		subPageObj1[2].SetActive(true);             

		for(int i=0; i<5; ++i)
		{
			tmpDeckSlot[i] = NetServiceMgr.instance.myDeckInfo.characDeckSlot[SetDeckSystem.setDeckNumber, i];
			tmpDeckID[i] = NetServiceMgr.instance.myDeckInfo.characDeckID[SetDeckSystem.setDeckNumber, i];
		}
		
		for(int i=0; i<5; ++i)
		{
			AnalizeObj[i].UpdateDeckPowerAnalize();
		}
		setDeckInfomation();
		StartCoroutine(SetDeckCharacObj());    
	}
	
	
	/* 참가하기 버튼 */
	public void OnClick_RaidStart()
	{
		bool isZero = false;

		if(PopupWinManager.instance.GetPopupSet())
			return;
		
		// Checks in order: at least 5 stamina, all five card IDs set, and the current boss slot's
		// time still after UTC now. Only then is the yes/no confirmation shown.
		if(NetServiceMgr.instance.userData.curStm < 5) 
		{
			PopupWinManager.instance.SetPopupMenu(POPUP_NUMBER.NO_STAMINA, POPUP_TYPE.YES_NO, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU, "", "NO_STAMINA", true);		// "스테미너가 부족합니다."
			return;
		}		

		for(int i=0; i<5; ++i)
		{
			// 대전 덱이 설정이 되지 않았으면 리턴하자.
			if(NetServiceMgr.instance.myDeckInfo.characDeckID[SetDeckSystem.setDeckNumber, i] == 0)
			{
				isZero = true;
				break;
			}
		}
		
		if(isZero)
		{
			PopupWinManager.instance.SetPopupMenu(POPUP_NUMBER.REQ_TEAM, POPUP_TYPE.TOUCH, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU, "", "REQ_TEAM", true);
			return;
		}
		
		if(NetServiceMgr.instance.GetChangeDateTime(NetServiceMgr.instance.Get_AllBatBossTime(NetServiceMgr.instance.allBat_currSlot)) <= NetServiceMgr.instance.GetCurrUtcNow())
		{
			PopupWinManager.instance.SetPopupMenu(POPUP_NUMBER.ALLBAT_ERROR3, POPUP_TYPE.TOUCH, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU, "", "ALLBAT_ERROR3", true);	// "작전시간이 지났습니다."
			return;
		}
		
		PopupWinManager.instance.SetPopupMenu(POPUP_NUMBER.CONFIRM_RAID_START, POPUP_TYPE.YES_NO, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU, "", "CONFIRM_RAID_START", true);
	}



  	
		/* 설정 덱 카드모델 재표시 */	
	public void ReloadSetDeckCharacObj()
	{
		// Refreshes the card list and reloads the selected deck's models. LateUpdate calls this
		// when the deck number changes.
		MainMenuManager.instance.RefreshCardScrMgr();
		StartCoroutine(SetDeckCharacObj());
	}
    
    /* 설정 덱 카드들 불러오기 */
    IEnumerator SetDeckCharacObj()
    {
		// Places the models of the selected deck. It locks UI buttons and marks the network state
		// as sent while loading, waits on each non-empty slot's bundle download in order, and
		// releases the lock at the end. Models go into the flattened arrays at setDeckNumber*5+i,
		// so deck 2 slot 3 is entry 13, and all are parented to that deck's container.
		int mCharacID = 0;

		deckNumber = 0;
		Transform mTrans = null;
   	  	
		SysDataMgr.instance.uiAllButtonLock = true;
        NetServiceMgr.instance.loadingState = NET_STATE.SENDED;
		
		for(int i=0; i < 5; ++i)
		{
			characterDeckSetSDObj[i].SetActive(true);
		}
		
		if(isResetCharacterDeck == true)
		{
			for(int i=0; i < 5; ++i)
			{
				// A reset clears all five containers, not only the selected one.
				foreach(Transform ts in characterDeckSetSDObj[i].transform) 
				{
					Destroy(ts.gameObject);
				}
				isResetCharacterDeck = false;				
			}
		}
		
        for(int i = 0; i < 5; ++i) 
        {
            if(NetServiceMgr.instance.myDeckInfo.characDeckID[SetDeckSystem.setDeckNumber, i] == 0)	
			{
				continue;
			}
			
			mCharacID = NetServiceMgr.instance.myDeckInfo.characDeckID[SetDeckSystem.setDeckNumber, i];
			// Character models come from bundles named Z<id>.assetBundle, with the prefab named by
			// the ID.
			string mBundleName	= "Z"+mCharacID+ ".assetBundle";
			yield return StartCoroutine(DownloadManager.Instance.WaitDownload(mBundleName));
			deckSetCharacterObj[SetDeckSystem.setDeckNumber*5+i] = NGUITools.AddChild(  // 설정덱 번호
							characterDeckSetSDObj[SetDeckSystem.setDeckNumber], // 캐릭터 비주얼 표시
								ResourceManager.Get.LoadFromBundle<GameObject>(mBundleName, ""+mCharacID, false));  // i번 째(현 설정덱에서의 위치) 캐릭터
            if(deckSetCharacterObj[SetDeckSystem.setDeckNumber*5+i].GetComponent<SetRenderQueue>() == null)
            {
				deckSetCharacterObj[SetDeckSystem.setDeckNumber*5+i].AddComponent<SetRenderQueue>();
            }
            
			deckSetCharacterObj[SetDeckSystem.setDeckNumber*5+i].transform.localScale = new Vector3(10,10,1);
			deckSetCharacterObj[SetDeckSystem.setDeckNumber*5+i].transform.position   = characterSetPosition[SetDeckSystem.setDeckNumber*5+i].position;   				

			// Odd slots use render queue 3011 and even slots 3010, so neighbouring models draw in
			// alternating order; SetChangeShader applies the queue.
			if(i %2 == 1)
			{
				deckSetCharacterObj[SetDeckSystem.setDeckNumber*5+i].GetComponent<SetRenderQueue>().m_RenderQueue = 3011;
			}
			else
			{
				deckSetCharacterObj[SetDeckSystem.setDeckNumber*5+i].GetComponent<SetRenderQueue>().m_RenderQueue = 3010;
			}
				
            deckSetCharacterObj[SetDeckSystem.setDeckNumber*5+i].GetComponent<SetRenderQueue>().SetChangeShader();
			
			deckSetCharacterObj[SetDeckSystem.setDeckNumber*5+i].name           = "" + NetServiceMgr.instance.myDeckInfo.characDeckID[SetDeckSystem.setDeckNumber, i];
			
			if(deckSetCharacterObj[SetDeckSystem.setDeckNumber*5+i] != null)
			{
				deckSetCharacterObjName[SetDeckSystem.setDeckNumber*5+i] = deckSetCharacterObj[SetDeckSystem.setDeckNumber*5+i].name;
			}																					   
            else
			{
				deckSetCharacterObjName[SetDeckSystem.setDeckNumber*5+i] = null;	
			}
			
			// IDs above 101000 may carry an overlay child. The first child found among the listed
			// names is drawn with sorting order 1 on layer 5, Unity's built-in UI layer.
			if(NetServiceMgr.instance.myDeckInfo.characDeckID[SetDeckSystem.setDeckNumber, i] > 101000)			// 캐릭터가 확장카드인 경우 오브젝트가 추가된다(존재할 때만).
			{
				// Tube
				mTrans = deckSetCharacterObj[SetDeckSystem.setDeckNumber*5+i].transform.FindChild("Tube");
				// Hotspring
				if(mTrans == null)																		
				{
					mTrans = deckSetCharacterObj[SetDeckSystem.setDeckNumber*5+i].transform.FindChild("Hotspring");
				}
				// Hallowin
				if(mTrans == null)																		
				{
					mTrans = deckSetCharacterObj[SetDeckSystem.setDeckNumber*5+i].transform.FindChild("Hallowin");
				}
				// Xmas
				if(mTrans == null)																		
				{
					mTrans = deckSetCharacterObj[SetDeckSystem.setDeckNumber*5+i].transform.FindChild("Xmas");
				}
				// NewYear
				if(mTrans == null)																		
				{
					mTrans = deckSetCharacterObj[SetDeckSystem.setDeckNumber*5+i].transform.FindChild("NewYear");
				}
				// Vallen
				if(mTrans == null)																		
				{
					mTrans = deckSetCharacterObj[SetDeckSystem.setDeckNumber*5+i].transform.FindChild("Vallen");
				}
				// School
				if(mTrans == null)																		
				{
					mTrans = deckSetCharacterObj[SetDeckSystem.setDeckNumber*5+i].transform.FindChild("School");
				}
				// Work
				if(mTrans == null)																		
				{
					mTrans = deckSetCharacterObj[SetDeckSystem.setDeckNumber*5+i].transform.FindChild("Work");
				}
                // ev_brde
                if(mTrans == null)																		
                {
                    mTrans = deckSetCharacterObj[SetDeckSystem.setDeckNumber*5+i].transform.FindChild("ev_brde");
                }

				if(mTrans != null)
				{
					mTrans.GetComponent<SpriteRenderer>().sortingOrder = 1;

					mTrans.gameObject.layer = 5;		// UI 레이어로 표시
				}
			}
        }
		
		// Both the tutorial and the normal path mark the load as received.
		if(SysDataMgr.instance.CheckTutorial())
		{
			NetServiceMgr.instance.loadingState = NET_STATE.RECVE_SUCCESS;
			
			if(TutorialMgr.instance.phaseNum == T_PHASE_NUM.PHASE_7)
			{
				SysDataMgr.instance.uiAllButtonLock = true;								// TAG : TUTORIAL_TAG
			}
			else
			{
				SysDataMgr.instance.uiAllButtonLock = false;			
			}
		}
		else
		{
			SysDataMgr.instance.uiAllButtonLock = false;			
			NetServiceMgr.instance.loadingState = NET_STATE.RECVE_SUCCESS;
		}
		
		SysDataMgr.instance.uiAllButtonLock = false;
		
		// raidSubPage ends at 2 after every load, whichever page started it.
		raidSubPage = 2;
	}
	
	/* 자동 설정 버튼 */
	public void OnClickAutoSetting()
	{
		// Snapshots the selected deck's five card IDs and lets SetMyDeckAutoSetting rewrite the
		// deck. Only if an ID changed does it refresh the analyzers and reload all models from
		// empty containers.
		int[] isEquel = new int[5];
		bool isChanged = false;
		
		if(PopupWinManager.instance.GetPopupSet())
			return;
		
		for(int i=0; i<5; ++i )
		{
			isEquel[i] = NetServiceMgr.instance.myDeckInfo.characDeckID[SetDeckSystem.setDeckNumber, i];
		}
		
		NetServiceMgr.instance.SetMyDeckAutoSetting();
		
		for(int i=0; i<5; ++i )
		{
			if(isEquel[i] != NetServiceMgr.instance.myDeckInfo.characDeckID[SetDeckSystem.setDeckNumber, i])
			{
				isChanged = true;
				break;
			}
		}
		
		if(!isChanged)
			return;
		
		for(int i=0; i<5; ++i)
		{
			AnalizeObj[i].UpdateDeckPowerAnalize();
		}
		
        isResetCharacterDeck = true;
		
		MainMenuManager.instance.RefreshCardScrMgr();
		
        StartCoroutine(SetDeckCharacObj());
	}
	
	/* 설정 덱 설정 버튼 */
	public void OnClickSettingOk()
	{
		// Save button of the deck editor. An empty slot in the selected deck shows an error.
		// isChanged is first the empty-slot count and is then reused as the deck row index. When
		// the table differs from the zero-filled local array, the team is sent and the
		// C_SET_TEAM_INFO handler moves the page. Otherwise it returns directly: invade to the
		// map, raid to the boss page, PVP to the record tab.
		int slotNumber = 0;
		int isChanged = 0;
		bool isDifferent = false;
		
		int[] savedDeckSlot = new int[maxSDCharacterNumber];
		int[] savedDeckId   = new int[maxSDCharacterNumber];
		
		if(PopupWinManager.instance.GetPopupSet())
			return;
		
		for(int i=0; i<5; ++i)
		{
			
			if(NetServiceMgr.instance.myDeckInfo.characDeckSlot[SetDeckSystem.setDeckNumber, i] == 0)
			{
				isChanged++;
			}
		}
		if(isChanged > 0)
		{
			PopupWinManager.instance.SetPopupMenu(POPUP_NUMBER.DECK_SET_ERROR, POPUP_TYPE.TOUCH, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU, "", "DECK_SET_ERROR", true);
			return;
		}

		slotNumber = 0;
		isChanged = 0;
		for(int i=0; i < maxSDCharacterNumber; ++i)
		{			
			if(i != 0 && i % 5 == 0)
			{
				isChanged = ++isChanged;
				slotNumber = 0;
				if(isChanged > 4)
				{
					isChanged = 0;
				}
			}
			
			if(savedDeckSlot[i] != NetServiceMgr.instance.myDeckInfo.characDeckSlot[isChanged, slotNumber])
			{
				isDifferent = true;
				break;
			}				
			
			slotNumber++;
		}
		
		
		slotNumber = 0;
		isChanged = 0;
		if(isDifferent)
		{
			for(int i=0; i < maxSDCharacterNumber; ++i)
			{			
				if(i != 0 && i % 5 == 0)
				{
					isChanged = ++isChanged;
					slotNumber = 0;
					if(isChanged > 4)
					{
						isChanged = 0;
					}
				}
				
				savedDeckSlot[i] = NetServiceMgr.instance.myDeckInfo.characDeckSlot[isChanged, slotNumber];
				savedDeckId[i]   = NetServiceMgr.instance.myDeckInfo.characDeckID[isChanged, slotNumber];
				slotNumber++;
			}
			
			NetServiceMgr.instance.SendSetTeam(0, 0);				// "C_SET_TEAM_INFO" _ 서버에 설정한 덱 정보 전송
		}
		else
		{
			if(SysDataMgr.instance.battleMode == BATTLE_MODE.INVADE || SysDataMgr.instance.battleMode == BATTLE_MODE.RAID)
			{
				CommonFunction.instance.DestoryAllChild(characPanelObj);
				characPanelObj.SetActive(false);
				subPageObj1[2].SetActive(false);
				
				if(SysDataMgr.instance.battleMode == BATTLE_MODE.INVADE)
				{
					SetInvade_Map1();
				}
				else
				{
					subPageObj2[0].SetActive(true);
					MainMenuManager.instance.subMenuPageNum[4] = 2;
					if(SysDataMgr.instance.battleMode == BATTLE_MODE.RAID)
					{
						if(NetServiceMgr.instance.startRaidEventMode == true)
						{
							raidSubPage = 2;
						}
						else
						{
							raidSubPage = 1;
						}
					}
					else
					{
						raidSubPage = 1;
					}
				}
			}
			else
			{
		        MainMenuManager.instance.subPageTapNum5 = 0;
				SetPVP_TapPage(0);
			}
		}
	}
	
	/* 설정 덱 버튼들 */
	public void OnClickPVPSet_0()
	{
		// Slot buttons 0 to 4 store their index in selectIndex1 and then open the deck-setting
		// popup.
		if(PopupWinManager.instance.GetPopupSet())
			return;
		MainMenuManager.instance.selectIndex1 = 0;
		PopupWinManager.instance.SetPopupMenu(POPUP_NUMBER.DECK_SETTING, POPUP_TYPE.NONE, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU, "", "", true);        			// 설정덱 버튼 클릭 
	}

	public void OnClickPVPSet_1()
	{
		if(PopupWinManager.instance.GetPopupSet())
			return;
		MainMenuManager.instance.selectIndex1 = 1;
		PopupWinManager.instance.SetPopupMenu(POPUP_NUMBER.DECK_SETTING, POPUP_TYPE.NONE, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU, "", "", true);        			// 설정덱 버튼 클릭 
	}
	
	public void OnClickPVPSet_2()
	{
		if(PopupWinManager.instance.GetPopupSet())
			return;
	    MainMenuManager.instance.selectIndex1 = 2;
		PopupWinManager.instance.SetPopupMenu(POPUP_NUMBER.DECK_SETTING, POPUP_TYPE.NONE, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU, "", "", true);        			// 설정덱 버튼 클릭 
	}
	
	public void OnClickPVPSet_3()
	{
		if(PopupWinManager.instance.GetPopupSet())
			return;
		MainMenuManager.instance.selectIndex1 = 3;
		PopupWinManager.instance.SetPopupMenu(POPUP_NUMBER.DECK_SETTING, POPUP_TYPE.NONE, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU, "", "", true);        			// 설정덱 버튼 클릭 
	}
	
	public void OnClickPVPSet_4()
	{
		if(PopupWinManager.instance.GetPopupSet())
			return;
		MainMenuManager.instance.selectIndex1 = 4;
		PopupWinManager.instance.SetPopupMenu(POPUP_NUMBER.DECK_SETTING, POPUP_TYPE.NONE, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU, "", "", true);        			// 설정덱 버튼 클릭 
	}
	
	
	/* '설정완료' 버튼 */
	public void OnClickBack()
	{
		// Finish button. With the editor open, any difference between recorded and loaded model
		// names shows the unsaved-deck warning and sets isCancel; the popup call repeats for each
		// differing entry. Without a difference, isPushSetOkButton is set so the following
		// OnClickBackSubMenu skips its empty-slot check.
		if(selectCharacterPage.activeSelf == true)
		{
			for(int i=0; i<((int)maxSDCharacterNumber); ++i)
			{
				if(memory_deckSetCharacterObj[i] != deckSetCharacterObjName[i])
				{
					PopupWinManager.instance.SetPopupMenu(POPUP_NUMBER.WARNING_UNSAVE_DECK, POPUP_TYPE.YES_NO, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU, "", "", true);
					isCancel = true;
				}	
			}
        }
        
		if(!isCancel)
		{
			isPushSetOkButton = true;
			OnClickBackSubMenu();
		}
	}
	
	/* 슬롯에 배정된 캐릭터 설정 */
    public void OnClickDeckSet_0()
	{
		if(PopupWinManager.instance.GetPopupSet())
			return;
		
		// During the tutorial, a slot opens only when no popup number is set at all.
		// isCharacterSelect records that the picker was opened from a slot.
		if(SysDataMgr.instance.CheckTutorial())							// TAG : TUTORIAL_TAG
		{
			if(PopupWinManager.instance.popupNum != POPUP_NUMBER.NONE)
				return;
		}
		
		isCharacterSelect = true;
		MainMenuManager.instance.selectIndex1 = 0;
		PopupWinManager.instance.SetPopupMenu(POPUP_NUMBER.DECK_SETTING, POPUP_TYPE.NONE, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU, "", "", true);        			// 설정덱 버튼 클릭 
	}
	
	public void OnClickDeckSet_1()
	{
		if(PopupWinManager.instance.GetPopupSet())
			return;
		
		if(SysDataMgr.instance.CheckTutorial())							// TAG : TUTORIAL_TAG
		{
			if(PopupWinManager.instance.popupNum != POPUP_NUMBER.NONE)
				return;
		}
		
		isCharacterSelect = true;
		MainMenuManager.instance.selectIndex1 = 1;
		PopupWinManager.instance.SetPopupMenu(POPUP_NUMBER.DECK_SETTING, POPUP_TYPE.NONE, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU, "", "", true);        			// 설정덱 버튼 클릭 
	}
	
	public void OnClickDeckSet_2()
	{
		if(PopupWinManager.instance.GetPopupSet())
			return;
		
		if(SysDataMgr.instance.CheckTutorial())							// TAG : TUTORIAL_TAG
		{
			if(PopupWinManager.instance.popupNum != POPUP_NUMBER.NONE)
				return;
		}
		
		isCharacterSelect = true;
		MainMenuManager.instance.selectIndex1 = 2;
		PopupWinManager.instance.SetPopupMenu(POPUP_NUMBER.DECK_SETTING, POPUP_TYPE.NONE, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU, "", "", true);        			// 설정덱 버튼 클릭 
	}
	
          
	public void OnClickDeckSet_3()
	{ 
		if(PopupWinManager.instance.GetPopupSet())
			return;
		
		if(SysDataMgr.instance.CheckTutorial())							// TAG : TUTORIAL_TAG
		{
			if(PopupWinManager.instance.popupNum != POPUP_NUMBER.NONE)
				return;
		}
		
		isCharacterSelect = true;
		MainMenuManager.instance.selectIndex1 = 3;
		PopupWinManager.instance.SetPopupMenu(POPUP_NUMBER.DECK_SETTING, POPUP_TYPE.NONE, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU, "", "", true);        			// 설정덱 버튼 클릭 
	}
	
	public void OnClickDeckSet_4()
	{
		if(PopupWinManager.instance.GetPopupSet())
			return;
		
		if(SysDataMgr.instance.CheckTutorial())							// TAG : TUTORIAL_TAG
		{
			if(PopupWinManager.instance.popupNum != POPUP_NUMBER.NONE)
				return;
		}
		
		isCharacterSelect = true;
		MainMenuManager.instance.selectIndex1 = 4;
		PopupWinManager.instance.SetPopupMenu(POPUP_NUMBER.DECK_SETTING, POPUP_TYPE.NONE, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU, "", "", true);        			// 설정덱 버튼 클릭 
	}
	
	public void OnPressDeckSet_0()
	{
		if(PopupWinManager.instance.GetPopupSet())
			return;
		
		// A press on a filled slot starts a one-second hold check; empty slots are ignored.
		if(NetServiceMgr.instance.myDeckInfo.characDeckSlot[SetDeckSystem.setDeckNumber, 0] == 0)
			return;
		
		pressStart = true;
		StartCoroutine(PressCheck_CharacView(0));
	}
	
	public void OnPressDeckSet_1()
	{
		if(PopupWinManager.instance.GetPopupSet())
			return;
		
		if(NetServiceMgr.instance.myDeckInfo.characDeckSlot[SetDeckSystem.setDeckNumber, 1] == 0)
			return;
		
		pressStart = true;
		StartCoroutine(PressCheck_CharacView(1));
	}
	public void OnPressDeckSet_2()
	{
		if(PopupWinManager.instance.GetPopupSet())
			return;
		
		if(NetServiceMgr.instance.myDeckInfo.characDeckSlot[SetDeckSystem.setDeckNumber, 2] == 0)
	        return;                                       
		pressStart = true;
		StartCoroutine(PressCheck_CharacView(2));
	}
	public void OnPressDeckSet_3()
	{
		if(PopupWinManager.instance.GetPopupSet())
			return;
		
		if(NetServiceMgr.instance.myDeckInfo.characDeckSlot[SetDeckSystem.setDeckNumber, 3] == 0)
			return;
		
		pressStart = true;
		StartCoroutine(PressCheck_CharacView(3));
	}
	public void OnPressDeckSet_4()
	{
		if(PopupWinManager.instance.GetPopupSet())
			return;
		
		if(NetServiceMgr.instance.myDeckInfo.characDeckSlot[SetDeckSystem.setDeckNumber, 4] == 0)
		 	return;
	
		pressStart = true;
		StartCoroutine(PressCheck_CharacView(4));
	}
	
	public void ReleaseDeckSet_0()
	{
		// The single pressStart flag serves all five slots, so releasing one slot cancels any
		// pending hold.
		pressStart = false;
	}


	
	/// <summary>
	/// True between a press and either its release or the opening of the detail popup.
	/// </summary>
	bool pressStart = false;
	
	Coroutine pressCheckCorou;
	IEnumerator PressCheck_CharacView(int mSlot)
	{
		// After one second, the detail opens only if the press is still held and the deck panel
		// has not started a drag, so swiping between decks does not open it.
		yield return new WaitForSeconds(1f);

		if(scrollDeckPanel.GetComponent<UIScrollView>().dragStarted == false && pressStart == true)
		{
			ViewDeckIconCardFull(mSlot);
			pressStart = false;
			
		}
	}
	
	
			/* 카드 상세 보기 */
	private void ViewDeckIconCardFull(int mArrNum)											// 팝업 UI를 불러온다.
	{
		// Does nothing in the tutorial. Otherwise it loads the slot's card ID and slot number into
		// the detail data before opening the card detail popup.
		if(SysDataMgr.instance.CheckTutorial())												// TAG : TUTORIAL_TAG
		{
			return;
		}
		
		NetServiceMgr.instance.SetCardFullTotalInfo(NetServiceMgr.instance.myDeckInfo.characDeckID[SetDeckSystem.setDeckNumber, mArrNum], NetServiceMgr.instance.myDeckInfo.characDeckSlot[SetDeckSystem.setDeckNumber, mArrNum]);
		
		PopupWinManager.instance.SetPopupMenu(POPUP_NUMBER.CARD_DETAIL, POPUP_TYPE.NONE, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU, "", "", true);
	}
	
	
	
	
	
	
	
	/* 기습공격 */
	void SetInvade_Page() 
	{
		// War states 2 and 3 skip sign-up and go to the map. Otherwise page 3 shows the count tabs
		// and the join state.
		SysDataMgr.instance.battleMode = BATTLE_MODE.INVADE;
		OffMainPage();
		SetClrButtonLbl();
		
		if(NetServiceMgr.instance.guildWarState.warState == 2 || NetServiceMgr.instance.guildWarState.warState == 3)   // 맵1으로 바로 접속
		{
			SetInvade_Map1();
		}
		else
		{
			MainMenuManager.instance.subMenuPageNum[4] = 3;
			subPageObj3[0].SetActive(true);
			
			SetSelectTap_PatiCount();

			showInfoBtnObj3.SetActive(true);
			
			SetInvade_JoinButton();
		}
	}


	
	
	void SetInvade_JoinButton()
	{
		// waitState 0 hides the waiting icon and the timer. 1 shows the waiting icon while
		// warState is 0 or 1. 2 swaps it for a countdown to guildWarOpenTime while warState is 0
		// or 1, and hides both later. The countdown shares guildwarWaitCorou with the map timer,
		// so neither starts while that field is set.
		if(NetServiceMgr.instance.guildWarState.waitState == 0)				// 아직 신청이 없는 0
		{
			registWaitObj3.SetActive(false);
			timerObj3.SetActive(false);
		}
		else if(NetServiceMgr.instance.guildWarState.waitState == 1)		// 대전 신청 중인 상태
		{
			if(NetServiceMgr.instance.guildWarState.warState <= 1)
			{
				registWaitObj3.SetActive(true);
			}
		}			
		else if(NetServiceMgr.instance.guildWarState.waitState == 2)		// 대전 신청이 완료 된 상태
		{
			if(NetServiceMgr.instance.guildWarState.warState <= 1)
			{
				registWaitObj3.SetActive(false);
				timerObj3.SetActive(true);
				if(guildwarWaitCorou == null)
				{
					guildwarWaitCorou = StartCoroutine(StartRewardTimer1(timerLbl3, NetServiceMgr.instance.GetCurrProgMinTime(NetServiceMgr.instance.guildWarOpenTime)*60));
				}
			}
			else
			{
				registWaitObj3.SetActive(false);
				timerObj3.SetActive(false);
			}
		}			
	}
							
	
	void SetSelectTap_PatiCount()
	{
		// The selected tab uses the _1 variant of its sprite. Values outside 0 to 3 leave the
		// sprites unchanged.
		switch(MainMenuManager.instance.subPageTapNum5)
		{
		case 0:
			tapBtnObj3[0].spriteName = "tab_001_1";
			tapBtnObj3[1].spriteName = "tab_002";
			tapBtnObj3[2].spriteName = "tab_003";
			tapBtnObj3[3].spriteName = "tab_004";
			break;
		case 1:
			tapBtnObj3[0].spriteName = "tab_001";
			tapBtnObj3[1].spriteName = "tab_002_1";
			tapBtnObj3[2].spriteName = "tab_003";
			tapBtnObj3[3].spriteName = "tab_004";
			break;
		case 2:
			tapBtnObj3[0].spriteName = "tab_001";
			tapBtnObj3[1].spriteName = "tab_002";
			tapBtnObj3[2].spriteName = "tab_003_1";
			tapBtnObj3[3].spriteName = "tab_004";
			break;
		case 3:
			tapBtnObj3[0].spriteName = "tab_001";
			tapBtnObj3[1].spriteName = "tab_002";
			tapBtnObj3[2].spriteName = "tab_003";
			tapBtnObj3[3].spriteName = "tab_004_1";
			break;
		}
	}
	
	
	public void OnCick_20Pati()
	{
		// The four count tabs set subPageTapNum5 to 0 through 3 and redraw. OnClick_JoinPati sends
		// that index plus one.
		if(PopupWinManager.instance.GetPopupSet())
			return;
		
		if(MainMenuManager.instance.subPageTapNum5 == 0)
			return;
		
		MainMenuManager.instance.subPageTapNum5 = 0;
		SetSelectTap_PatiCount();
	}
	
	public void OnCick_30Pati()
	{
		if(PopupWinManager.instance.GetPopupSet())
			return;
		
		if(MainMenuManager.instance.subPageTapNum5 == 1)
			return;
		
		MainMenuManager.instance.subPageTapNum5 = 1;
		SetSelectTap_PatiCount();
	}
	
	public void OnCick_40Pati()
	{
		if(PopupWinManager.instance.GetPopupSet())
			return;
		
		if(MainMenuManager.instance.subPageTapNum5 == 2)
			return;
		
		MainMenuManager.instance.subPageTapNum5 = 2;
		SetSelectTap_PatiCount();
	}
	
	public void OnCick_50Pati()
	{
		if(PopupWinManager.instance.GetPopupSet())
			return;
		
		if(MainMenuManager.instance.subPageTapNum5 == 3)
			return;
		
		MainMenuManager.instance.subPageTapNum5 = 3;
		SetSelectTap_PatiCount();
	}
	
	
	
	public void OnClick_InvadeShowInfo()
	{
		if(PopupWinManager.instance.GetPopupSet())
			return;
		
		// Help popup by page code: PVP (1); raid (2 and 8) share one; invade (3 and 5) share one;
		// defense (4). Other codes show nothing.
		switch(MainMenuManager.instance.subMenuPageNum[4])
		{
		case 1: PopupWinManager.instance.SetPopupMenu(POPUP_NUMBER.EVENT_HELP1, POPUP_TYPE.CLR, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU, "", "EVENT_HELP1", true);        	break;   
		case 2: PopupWinManager.instance.SetPopupMenu(POPUP_NUMBER.EVENT_HELP2, POPUP_TYPE.CLR, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU, "", "EVENT_HELP2", true);        	break;
		case 8: PopupWinManager.instance.SetPopupMenu(POPUP_NUMBER.EVENT_HELP2, POPUP_TYPE.CLR, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU, "", "EVENT_HELP2", true);        	break;
		case 3: PopupWinManager.instance.SetPopupMenu(POPUP_NUMBER.EVENT_HELP3, POPUP_TYPE.CLR, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU, "", "EVENT_HELP3", true);        	break;
		case 5: PopupWinManager.instance.SetPopupMenu(POPUP_NUMBER.EVENT_HELP3, POPUP_TYPE.CLR, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU, "", "EVENT_HELP3", true);        	break;
		case 4: PopupWinManager.instance.SetPopupMenu(POPUP_NUMBER.EVENT_HELP4, POPUP_TYPE.CLR, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU, "", "EVENT_HELP4", true);        	break;
		default: break;
		}
	}
	
	
	/* 길드 신청 또는 참가 버튼 */
	public void OnClick_JoinPati()
	{
		if(PopupWinManager.instance.GetPopupSet())
			return;
		
		// Only the guild master can register, and only while nothing is pending. The value sent is
		// the tab index plus one, so the second tab sends 2.
		if(NetServiceMgr.instance.myGuildAuth == GuildAuth.MASTER && NetServiceMgr.instance.guildWarState.waitState == 0)
		{
			NetServiceMgr.instance.SendGuildWar_Reg(MainMenuManager.instance.subPageTapNum5 + 1);
		}
	}
	
	
	
	/* 기습공격 [전황판] */
	void SetInvade_Map1()
	{
		// Map page (5), with a semi-final countdown started only if guildwarWaitCorou is free. Of
		// the eight map slots, an icon shows for each index below the score count, and the
		// own-team marker shows at the index matching the 1-based warSlot; warSlot 3 marks index
		// 2.
		MainMenuManager.instance.subMenuPageNum[4] = 5;
		subPageObj3[0].SetActive(false);
		subPageObj3[1].SetActive(true);

		clrBtnObj.SetActive(true);
		TitleObj.SetActive(true);
		SetClrButtonLbl();
		showInfoBtnObj3.SetActive(true);
		
		if(guildwarWaitCorou == null)
		{
			guildwarWaitCorou = StartCoroutine(StartRewardTimer1(semiTimeLbl, NetServiceMgr.instance.GetCurrProgMinTime(NetServiceMgr.instance.guildWarSemiTime)*60));
		}
		
		for(int i=0; i<8; ++i)
		{
			if(i < NetServiceMgr.instance.guildWar_Score.Length)
			{
				guildIcon1[i].gameObject.SetActive(true);
			}
			else
			{
				guildIcon1[i].gameObject.SetActive(false);
			}
			
			if((i+1) == NetServiceMgr.instance.guildWarState.warSlot)
			{
				guildMyPlace1[i].SetActive(true);
			}
			else
			{
				guildMyPlace1[i].SetActive(false);
			}
		}
	}
	
	/* 길드 팀 */
	public void OnClick_InvadeBuilding()
	{
		int mIsMine;
		
		if(PopupWinManager.instance.GetPopupSet())
			return;
		
		// Reads the map number from the fourth character of the clicked object's name, so Map5
		// gives 5; numbers above the team count are ignored. The own map opens own-team ranking,
		// and any other map opens the overall ranking.
		string mMyMap = "Map"+NetServiceMgr.instance.guildWarState.warSlot;
		
		mIsMine = Convert.ToInt32(SysDataMgr.instance.eventTrigCickObjName.Substring(3, 1));
		if(mIsMine > NetServiceMgr.instance.guildWar_Score.Length)
			return;
		
		if(SysDataMgr.instance.eventTrigCickObjName == mMyMap)
		{
			PopupWinManager.instance.SetPopupMenu(POPUP_NUMBER.INVADE_MY_RANKING, POPUP_TYPE.CLR, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU, "", "INVADE_MY_RANKING", true);        	// 기습 내팀 순위
		}
		else
		{
			PopupWinManager.instance.SetPopupMenu(POPUP_NUMBER.INVADE_ALL_RANKING, POPUP_TYPE.CLR, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU, "", "INVADE_ALL_RANKING", true);   		// 기습 전체 순위
		}
	}
	
	
	/* 기습공격 설정 (팀워크->) 버튼 */
	public void OnClick_InvadeTeamSetting()
	{
		if(PopupWinManager.instance.GetPopupSet())
			return;
						
		// Opens the deck editor as page 7 from the map, snapshotting only the selected deck's five
		// slots. Unlike the raid editor, it neither refreshes analyzers nor calls
		// setDeckInfomation first.
		MainMenuManager.instance.subMenuPageNum[4] = 7; 
		
		subPageObj3[1].SetActive(false);
		OffMainPage();
		subPageObj1[2].SetActive(true);             

		for(int i=0; i<5; ++i)
		{
			tmpDeckSlot[i] = NetServiceMgr.instance.myDeckInfo.characDeckSlot[SetDeckSystem.setDeckNumber, i];
			tmpDeckID[i] = NetServiceMgr.instance.myDeckInfo.characDeckID[SetDeckSystem.setDeckNumber, i];
		}
		
		StartCoroutine(SetDeckCharacObj());    
	}
	
	/* 난입 */
	public void OnClick_StartInvade()
	{
		bool isZero = false;

		if(PopupWinManager.instance.GetPopupSet())
			return;
		
		// Checks in order: all five slots filled, an entry remaining, and fewer than two semi uses
		// in war state 2 or fewer than two final uses in war state 4. The start request is then
		// sent, and the C_GUILDWAR_BATTLE_START_RET handler loads the battle scene.
		for(int i=0; i<5; ++i)
		{
			// 대전 덱이 설정이 되지 않았으면 리턴하자.
			if(NetServiceMgr.instance.myDeckInfo.characDeckSlot[SetDeckSystem.setDeckNumber, i] == 0)
			{
				isZero = true;
				break;
			}
		}
		
		if(isZero)
		{
			PopupWinManager.instance.SetPopupMenu(POPUP_NUMBER.REQ_TEAM, POPUP_TYPE.TOUCH, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU, "", "REQ_TEAM", true);				// "팀워크를 편성해주세요. "
			return;
		}

		
		if(NetServiceMgr.instance.guildwarMyEntry == 0)
		{
			PopupWinManager.instance.SetPopupMenu(POPUP_NUMBER.LIMIT_SEMI_CNT, POPUP_TYPE.TOUCH, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU, "", "LIMIT_SEMI_CNT", true);
			return;			
		}
		
		if(NetServiceMgr.instance.guildWarState.warState == 2)
		{
			if(NetServiceMgr.instance.guildwarMySemiUse == 2)
			{
				PopupWinManager.instance.SetPopupMenu(POPUP_NUMBER.LIMIT_SEMI_CNT, POPUP_TYPE.TOUCH, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU, "", "LIMIT_SEMI_CNT", true);
				return;
			}
		}
		else if(NetServiceMgr.instance.guildWarState.warState == 4)
		{
			if(NetServiceMgr.instance.guildwarMyFinalUse == 2)
			{
				PopupWinManager.instance.SetPopupMenu(POPUP_NUMBER.LIMIT_FINAL_CNT, POPUP_TYPE.TOUCH, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU, "", "LIMIT_FINAL_CNT", true);
				return;
			}
		}
		
		NetServiceMgr.instance.SendGuildWar_BattleStart();    											// "C_GUILDWAR_BATTLE_START"
	}
	
	
	
	
	
	/* 기습방어 */
	void SetDefense_Page() 
	{
		// backPageObj is hidden for this page and restored by back, and the character object is
		// looked up by name on each visit. Without a pending reward, the warning background and
		// effects are shown, their tweens rewound and the blink restarted. With a pending reward,
		// the reward button replaces them.
		backPageObj.SetActive(false);
		
        MainMenuManager.instance.subMenuPageNum[4] = 4;
        OffMainPage();
		SetClrButtonLbl();
        
        commCharacObj = GameObject.Find("UI_MainMenu").GetComponent<UI_MainMenu>().commCharacObj;
        commCharacObj.SetActive(true);
		
		subPageObj4[0].SetActive(true);         
		
		if(!defenseReward)
		{
			warnBgSpr.gameObject.SetActive(true);
			warnFxObj[0].SetActive(true);
			warnFxObj[1].SetActive(true);
			for(int i=0; i<warnTweenPos.Length; ++i)
			{
				warnTweenPos[i].ResetToBeginning();
			}
			
			defRewardBtnObj.SetActive(false);
			if(warningFxCorou != null)
				StopCoroutine(warningFxCorou);
			warningFxCorou = StartCoroutine(StartWarningFx());
		}
		else
		{
			defRewardBtnObj.SetActive(true);
			SetDefense_Reward();
		}
	}
	
	
	void SetDefense_Reward()
	{
		warnBgSpr.gameObject.SetActive(false);			
		warnFxObj[0].SetActive(false);					
		warnFxObj[1].SetActive(false);
	}
	
	
	
	private IEnumerator StartWarningFx()
	{
		while(true)
		{
			// Blinks the warning background between 0.75 and 0.5 alpha, 0.3 seconds each way,
			// until stopped.
			TweenAlpha.Begin(warnBgSpr.gameObject, 0.3f, 0.75f);
			yield return new WaitForSeconds(0.3f);
			TweenAlpha.Begin(warnBgSpr.gameObject, 0.3f, 0.5f);
			yield return new WaitForSeconds(0.3f);
		}
	}
	
	
    public void OnClickDefen_Start()
    {
        // Requires at least 15 battle-enabled cards and 15 unique cards, matching the 15-card deck
        // SetDefense_BattleCard builds.
        if(defenseReward)
            return;
		
		if(PopupWinManager.instance.GetPopupSet())
			return;
		
		if(NetServiceMgr.instance.GetEnableBattleCard_TotalCnt() < 15 ||
		   NetServiceMgr.instance.GetUniqueCard_TotalCnt() < 15)
		{
            PopupWinManager.instance.SetPopupMenu(POPUP_NUMBER.DEFEN_NO_CNT, POPUP_TYPE.TOUCH, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU, "", "DEFEN_NO_CNT", true);			// 대전 카드 15명 이상만 가능
			return;
		}
		
		PopupWinManager.instance.SetPopupMenu(POPUP_NUMBER.FIND_PVPUSER, POPUP_TYPE.CLR, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU, "", "FIND_PVPUSER", true);
        NetServiceMgr.instance.SendDEF_Search(1);								
    }
    
	
	IEnumerator StartDefense()
	{
		// Builds the defense deck before setting the mode and loading the battle scene through
		// 4.Loading.
		yield return new WaitForEndOfFrame();

		SetDefense_BattleCard();
		
		SysDataMgr.instance.battleMode = BATTLE_MODE.DEFENSE; 
		SysDataMgr.instance.preLoadedSceneName = "3.MainMenu";
		
		Resources.UnloadUnusedAssets();	
		
		SysDataMgr.instance.nextSceneName = "5.GameScene";
		SysDataMgr.instance.LoadLevel("4.Loading");
	}
	
	
	void SetDefense_BattleCard()
	{
		int i, j;
		int sameCount = 0;
		int mAtk1, mAtk2;
		// Builds NetServiceMgr.defenseDeck. Enabled cards are copied with their attack, sorted
		// high to low by an exchange sort, and the first card of each distinct ID is taken until
		// 15 are chosen. Attacks 3, 7, 5 sort to 7, 5, 3. With fewer than 15 distinct IDs, the
		// remaining entries stay as new empty objects.
		int totalCardCnt   = NetServiceMgr.instance.myCardDeckTotalCnt;
		int totalCardAllCnt = 0;
		int[] tmpDeck1Atk = new int[totalCardCnt];
		CSMyCardDeck[] tmpDeckInfo = new CSMyCardDeck[totalCardCnt];
		
		for(i=0; i < totalCardCnt; ++i)
		{
			if(NetServiceMgr.instance.CheckAllEnableCard(NetServiceMgr.instance.myCardDeck[i].slot) == true)
			{
				tmpDeckInfo[sameCount] = new CSMyCardDeck();
				tmpDeckInfo[sameCount]  = NetServiceMgr.instance.myCardDeck[i];
				tmpDeck1Atk[sameCount] = SysDataMgr.instance.GetCharacAtk(tmpDeckInfo[sameCount].id.ToString(), tmpDeckInfo[sameCount].level);
				sameCount++;
			}
		}
		
		CSMyCardDeck mDeck = new CSMyCardDeck();
		totalCardAllCnt = sameCount;
		for(i=0; i < totalCardAllCnt; ++i)
		{
			mAtk1 = tmpDeck1Atk[i];
			for(j=i+1; j<totalCardAllCnt; ++j)
			{
				mAtk2 = tmpDeck1Atk[j];             
				if(mAtk1 < mAtk2)
				{  
					mDeck = tmpDeckInfo[i];
					tmpDeckInfo[i] = tmpDeckInfo[j];
					tmpDeckInfo[j] = mDeck;
					tmpDeck1Atk[j] = mAtk1;
					tmpDeck1Atk[i] = mAtk2;
					mAtk1 = mAtk2;
				}
			}
		}
		
		bool checkEquel = false;
		int cardCnt = 0;
		
		NetServiceMgr.instance.defenseDeck = new CSMyCardDeck[15];
		for(int k=0;k<15;k++)
		{
			NetServiceMgr.instance.defenseDeck[k] = new CSMyCardDeck();
		}
		
		for(i=0; i < totalCardAllCnt; ++i)
		{
			checkEquel = false;
			
			if(cardCnt == 15)
				break;
			
			// Because the list is already sorted, each duplicate ID keeps only its highest-attack
			// copy.
			for(j = 0; j < cardCnt; ++j)
			{
				if(NetServiceMgr.instance.defenseDeck[j].id == tmpDeckInfo[i].id)
				{
					checkEquel = true;
					break;
				}
			}
			
			if(checkEquel == true)
				continue;
			
			NetServiceMgr.instance.defenseDeck[cardCnt] = tmpDeckInfo[i];
			cardCnt = cardCnt + 1;
		}
		
		// Defense order restarts at the first card.
		NetServiceMgr.instance.currDefenseOrder = 0;
		
	}
	
	
	public void OnClickDef_Reward()
	{
		if(PopupWinManager.instance.GetPopupSet())
			return;
		
		// Clears the return scene and the reward flag, goes back one page, then shows the
		// reward-sent popup.
		SysDataMgr.instance.preLoadedSceneName = null;
		defenseReward = false;
		
		OnClickBackSubMenu();
		PopupWinManager.instance.SetPopupMenu(POPUP_NUMBER.SEND_REWARD, POPUP_TYPE.TOUCH, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU, "", "SEND_REWARD", true);
	}


	void LateUpdate()
	{
		// While the deck editor is open, the scroll position picks the deck number and the panel
		// snaps. Otherwise the deck label shows a fixed title for the PVP or raid pages.
		if(selectCharacterPage.activeSelf == true)
		{
			// 스크롤에 따른 덱 변경 설정 코드. 상단 덱(1~5)의 번호를 변경함.
			GameUtility.DecideDeckNumber(scrollDeckPanel, deckNameLabel, arrowObject);
			GameUtility.AutoDeckPosition(isPressPanel, scrollDeckPanel, 15f);			// 회전 동작
		}
		else if(subPageObj1[0].activeSelf || subPageObj1[1].activeSelf)
		{
			deckNameLabel.text = "模擬演習";
		}
		else if(subPageObj2[0].activeSelf || subPageObj2[1].activeSelf) 
		{
			deckNameLabel.text = "共同作戦";
		}
		
		// Models reload once when the selected deck's container is empty and the deck number
		// changed since the last load. An empty container with an unchanged number does not
		// reload.
		if(isPressPanel == false && characterDeckSetSDObj[SetDeckSystem.setDeckNumber].transform.childCount == 0)
		{
			if(memorySetDeckNumber != SetDeckSystem.setDeckNumber)
			{
				memorySetDeckNumber = SetDeckSystem.setDeckNumber;
				ReloadSetDeckCharacObj();
			}
		}
                    
                // Reply dispatch. Each branch matches the last protocol name and a result code,
                // clears showPopupNum so the reply is handled once, and returns, which also skips
                // the deck check at the end.
                if(NetServiceMgr.instance.currProtocol == "C_GUILD_LOAD_MGR_INFO_RET")
                {
                    // Code 105 is raid entry. Without an active guild, the lock is released and a
                    // notice shown. Otherwise event mode is switched off and a guild user list is
                    // requested.
                    if(NetServiceMgr.instance.showPopupNum == 105)
                    {
                        NetServiceMgr.instance.showPopupNum = 0;

						if(NetServiceMgr.instance.myGuildState != UI_Guild.ACT_GUILD)
						{
                            SysDataMgr.instance.uiAllButtonLock = false;
							PopupWinManager.instance.SetPopupMenu(POPUP_NUMBER.NOT_ENTER_ALLBAT, POPUP_TYPE.TOUCH, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU, "", "NOT_ENTER_ALLBAT", true);		// "길드에 가입하지 않으면 작전에 참가할 수 없습니다."
							return;
						}

						NetServiceMgr.instance.startRaidEventMode = false;

						NetServiceMgr.instance.SendGuildUserList(4, 0);													// "C_GUILD_USER_LIST"
						
						SysDataMgr.instance.CommVoice("081",false);
						return;
					}
					else if(NetServiceMgr.instance.showPopupNum == 110)					// 길드랭킹
                    {
                        NetServiceMgr.instance.showPopupNum = 0;
                        
						if(NetServiceMgr.instance.myGuildState != UI_Guild.ACT_GUILD)
						{
							guildRankBtn.defaultColor = Color.gray;							// 비활성화된 모습으로(회색지지)
                            SysDataMgr.instance.uiAllButtonLock = false;
							return;
						}

						NetServiceMgr.instance.SendGuildUserList(5, 0);			// "C_GUILD_USER_LIST"
						return;
					}
                }

                if(NetServiceMgr.instance.currProtocol == "C_PVP_BOX_OPEN_RET")
                {
                    if(NetServiceMgr.instance.showPopupNum == 10)						// 수령을 완료했습니다.
                    {
                        NetServiceMgr.instance.showPopupNum = 0;	
                        
                        pvpRwLockObj.SetActive(true);
						
						for(int i=0;i<3;i++)
						{
							winCntSpr[i].gameObject.SetActive(false);
						}
						
                        System.DateTime date1 = NetServiceMgr.instance.GetCurrUtcNow();    
                        date1 = date1.AddDays(1);
                        // The next reward time is 04:00 on the day after the current UTC date, and
                        // a new countdown starts for it.
                        NetServiceMgr.instance.pvpRwOpenTime = new System.DateTime(date1.Year, date1.Month, date1.Day, 4,0,0);       	// 다음 날 4시에 수령 가능
						pvpRwTimeLbl.gameObject.SetActive(true);
						pvpRwTimerCorou = StartCoroutine(StartRewardTimer1(pvpRwTimeLbl, NetServiceMgr.instance.GetCurrProgMinTime(NetServiceMgr.instance.pvpRwOpenTime)*60));
						
						PopupWinManager.instance.SetPopupMenu(POPUP_NUMBER.SEND_REWARD, POPUP_TYPE.TOUCH, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU, "", "SEND_REWARD", true);
						return;
                    }
                }                
                else if(NetServiceMgr.instance.currProtocol == "C_USE_STAMINA_ITEM")
                {
                    if(NetServiceMgr.instance.showPopupNum == 10)						// 스테미너 체력이 가득 찼습니다!
                    {
                        NetServiceMgr.instance.showPopupNum = 0;
                        SysDataMgr.instance.onClickCheck = false;

                        PopupWinManager.instance.SetPopupMenu(POPUP_NUMBER.FULL_STAMINA, POPUP_TYPE.TOUCH, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU, "", "FULL_STAMINA", true);   
                        MainMenuManager.instance.updateCharacInfo = true;
                        return;
                    }
                }                
          		else if(NetServiceMgr.instance.currProtocol == "C_PVP_MY_STATE_RET")
                {
                    if(NetServiceMgr.instance.showPopupNum == 10)						// PVP 전적 표시
                    {
                        NetServiceMgr.instance.showPopupNum = 0;
                        
						SetPVP_Page();
						return;
					}
				}	
                else if (NetServiceMgr.instance.currProtocol == "C_PVP_GET_TOTAL_RANK_LIST_RET")
                {
                    if (NetServiceMgr.instance.showPopupNum == 10)						// Tab 2- 플레이어 순위(최초 100개) -> 목록 표시
                    {
                        NetServiceMgr.instance.showPopupNum = 0;
                        MainMenuManager.instance.subPageTapNum5 = 1;
                        SetPVP_TapPage(1);
                        return;
                    }
                    else if (NetServiceMgr.instance.showPopupNum == 100)				// Tab 2- 플레이어 순위(추가 100개)
                    {
                        NetServiceMgr.instance.showPopupNum = 0;
                        // tmpCount is the rows already shown and tmpAddCount the new rows, trimmed
                        // once the total passes 100. With 150 ranked and 100 added, shown rows are
                        // 50 and added rows are 100 - 50 = 50. The latch and scrolling are then
                        // released for the next page.
                        int tmpCount = NetServiceMgr.instance.pvpRanking.Length - NetServiceMgr.instance.pageRankAddCount;
                        int tmpAddCount = NetServiceMgr.instance.pageRankAddCount;
                        if (NetServiceMgr.instance.pvpRanking.Length >= 100)
                        {
                            tmpAddCount = NetServiceMgr.instance.pageRankAddCount - (NetServiceMgr.instance.pvpRanking.Length - 100);
                        }
                        listPanel1.GetComponent<InfiniteListPopulator>().AddTableView(tmpCount, tmpAddCount);
                        checkPanelBounds = false;
                        pvpRankScrPanel.enabled = true;
                        return;
                    }
                    else if (NetServiceMgr.instance.showPopupNum == 101)				// Tab 2- 추가 목록 없음
                    {
                        NetServiceMgr.instance.showPopupNum = 0;
                        pvpRankScrPanel.enabled = true;
                        return;
                    }
                }                
          		else if(NetServiceMgr.instance.currProtocol == "C_PVP_GET_LEAGUE_RANK_LIST_RET")	// 길드 내 순위 보기
                {

                    if(NetServiceMgr.instance.showPopupNum == 10)
                    {
                        SysDataMgr.instance.uiAllButtonLock = false;

                        NetServiceMgr.instance.showPopupNum = 0;
                        PopupWinManager.instance.SetPopupMenu(POPUP_NUMBER.GUILD_MY_RANKING, POPUP_TYPE.CLR, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU, "", "GUILD_MY_RANKING", true);
                        return;
                    }
                    else if(NetServiceMgr.instance.showPopupNum == 11)					// 유저 정보가 없습니다.
                    {
                        SysDataMgr.instance.uiAllButtonLock = false;

                        NetServiceMgr.instance.showPopupNum = 0;
                        PopupWinManager.instance.SetPopupMenu(POPUP_NUMBER.NO_USERINFO, POPUP_TYPE.TOUCH, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU, "", "NO_USERINFO", true);
                        return;
					}
				}
          		else if(NetServiceMgr.instance.currProtocol == "C_PVP_GET_HISTORY_RET")
                {
                    if(NetServiceMgr.instance.showPopupNum == 10)						// 전투 기록 확인
                    {
                        NetServiceMgr.instance.showPopupNum = 0;
                          
						// A null log shows the no-record popup instead of the log.
						if(NetServiceMgr.instance.pvpLog == null)
						{
							PopupWinManager.instance.SetPopupMenu(POPUP_NUMBER.NO_BATTLE_LOG, POPUP_TYPE.TOUCH, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU, "", "NO_BATTLE_LOG", true);    // "대전 기록이 없습니다."
						}
						else
						{
							PopupWinManager.instance.SetPopupMenu(POPUP_NUMBER.PVP_BATTLE_LOG, POPUP_TYPE.CLR, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU, "", "PVP_BATTLE_LOG", true);    // "대전 기록"
						}
						return;
                    }
                }
          		else if(NetServiceMgr.instance.currProtocol == "C_SET_TEAM_INFO")
                {
                    if(NetServiceMgr.instance.showPopupNum == 10)						// 설정덱 저장 후 돌아오기
                    {
                        NetServiceMgr.instance.showPopupNum = 0;
						
                        // Routes the same way as the unchanged path of OnClickSettingOk. PVP
                        // returns to the record tab only when the hub is not active.
                        if(SysDataMgr.instance.battleMode == BATTLE_MODE.INVADE || SysDataMgr.instance.battleMode == BATTLE_MODE.RAID)
                        {            
							CommonFunction.instance.DestoryAllChild(characPanelObj);
							characPanelObj.SetActive(false);
							subPageObj1[2].SetActive(false);
							
							if(SysDataMgr.instance.battleMode == BATTLE_MODE.INVADE)
							{
								SetInvade_Map1();
							}
							else
							{
								subPageObj2[0].SetActive(true);
								MainMenuManager.instance.subMenuPageNum[4] = 2;
								
								if(SysDataMgr.instance.battleMode == BATTLE_MODE.RAID)
								{
									if(NetServiceMgr.instance.startRaidEventMode == true)
									{
										raidSubPage = 2;
									}
									else
									{
										raidSubPage = 1;
									}
								}
								else
								{
									raidSubPage = 1;
								}
							}
							return;
						}

                        MainMenuManager.instance.subPageTapNum5 = 0;
                        if(mainPageObj.activeSelf == false)
						{
							SetPVP_TapPage(0);
						}
						return;
                    }
                }						
          		else if(NetServiceMgr.instance.currProtocol == "C_PVP_SEARCH_RET")
                {
                    if(NetServiceMgr.instance.showPopupNum == 10)                       // 유저조회 요청 후 유저있으면 바로 대전 시작
                    {      
                        NetServiceMgr.instance.showPopupNum = 0;
                        NetServiceMgr.instance.SendPVP_BattleStart();
                        return;
                    }                    
                    else if(NetServiceMgr.instance.showPopupNum == 11)                  // 유저 정보가 없습니다.
                    {                        
                        NetServiceMgr.instance.showPopupNum = 0;
                        PopupWinManager.instance.SetPopupMenu(POPUP_NUMBER.NO_USERINFO_PVP, POPUP_TYPE.TOUCH, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU, "", "NO_USERINFO_PVP", true);
                        return;
                    }
                }						                    
          		else if(NetServiceMgr.instance.currProtocol == "C_PVP_BATTLE_PART_START_RET")
                {     
                    if(NetServiceMgr.instance.showPopupNum == 10)	                   // 대전 시작
                    {                        
                        NetServiceMgr.instance.showPopupNum = 0;
                        StartCoroutine(StartPVP());
                        return;
                    }
                    else if(NetServiceMgr.instance.showPopupNum == 11)                  // 전투 불가
                    {
                        NetServiceMgr.instance.showPopupNum = 0;
                        PopupWinManager.instance.SetPopupMenu(POPUP_NUMBER.ALLBAT_ERROR1, POPUP_TYPE.TOUCH, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU, "", "ALLBAT_ERROR1", true);
                        return;
                    }
                    else if(NetServiceMgr.instance.showPopupNum == -1000)				// 비 작전시간
                    {
                        NetServiceMgr.instance.showPopupNum = 0;
                        PopupWinManager.instance.SetPopupMenu(POPUP_NUMBER.SERVER_NOT_BATTLE, POPUP_TYPE.TOUCH, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU, "", "SERVER_NOT_BATTLE", true);        // "서버가 작전시간이 아닙니다."
                        return;
                    }
                    else if(NetServiceMgr.instance.showPopupNum == -999 || NetServiceMgr.instance.showPopupNum == -1001)                   // 디비오류
                    {
                        NetServiceMgr.instance.showPopupNum = 0;
                        PopupWinManager.instance.SetPopupMenu(POPUP_NUMBER.SERVER_DB_ERROR, POPUP_TYPE.TOUCH, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU, "", "SERVER_DB_ERROR", true);       // "서버 DB 오류입니다."
                        return;
                    }
                }

				// 기습방어
          		else if(NetServiceMgr.instance.currProtocol == "C_DEFWAR_SEARCH_RET")
                {
                    if(NetServiceMgr.instance.showPopupNum == 11)                  // 유저 정보가 없습니다.
                    {                        
                        NetServiceMgr.instance.showPopupNum = 0;
                        PopupWinManager.instance.SetPopupMenu(POPUP_NUMBER.NO_USERINFO, POPUP_TYPE.TOUCH, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU, "", "NO_USERINFO", true);
                        return;
                    }
                }						                    
          		else if(NetServiceMgr.instance.currProtocol == "C_DEFWAR_LOAD_WAVE_RET")
                {     
                    if(NetServiceMgr.instance.showPopupNum == 10)
                    {                        
                        NetServiceMgr.instance.showPopupNum = 0;
						
						StartCoroutine(StartDefense());
						return;
                    }
                }

				// 다같이
          		else if(NetServiceMgr.instance.currProtocol == "C_ALLBAT_LIST_RET")
                {     
                    if(NetServiceMgr.instance.showPopupNum == 10)	                    	// 다같이 전황
                    {                        
                        NetServiceMgr.instance.showPopupNum = 0;
						SetRaidPage1();
						return;
                    }
                    else if(NetServiceMgr.instance.showPopupNum == 11)                  	// 작전 실패(조회 시간)
                    {                        
                        NetServiceMgr.instance.showPopupNum = 0;
						SysDataMgr.instance.uiAllButtonLock = false;
						PopupWinManager.instance.SetPopupMenu(POPUP_NUMBER.ALLBAT_ERROR3, POPUP_TYPE.TOUCH, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU, "", "ALLBAT_ERROR3", true);	// "작전시간이 지났습니다."
						return;
                    }
                    else if(NetServiceMgr.instance.showPopupNum == 13)              		// 작전 실패(작전 정보가 없거나 조회 기간이 아님)
                    {                        
                        NetServiceMgr.instance.showPopupNum = 0;
						SysDataMgr.instance.uiAllButtonLock = false;
						PopupWinManager.instance.SetPopupMenu(POPUP_NUMBER.ALLBAT_ERROR3, POPUP_TYPE.TOUCH, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU, "", "ALLBAT_ERROR3", true);	// "작전시간이 지났습니다."
						return;
                    }
                }						                    

          		else if(NetServiceMgr.instance.currProtocol == "C_ALLBAT_EXE_CHECK_RET")
                {     
                    if(NetServiceMgr.instance.showPopupNum == 10)
                    {                        
                        // Loads 6.GameScene2 through 4.Loading; Start handles the return from it.
                        NetServiceMgr.instance.showPopupNum = 0;
						
						SysDataMgr.instance.preLoadedSceneName = "3.MainMenu";
						Resources.UnloadUnusedAssets();	
						
						SysDataMgr.instance.nextSceneName = "6.GameScene2";
						SysDataMgr.instance.LoadLevel("4.Loading");
						return;
                    }
                    else if(NetServiceMgr.instance.showPopupNum == 11)                  // 작전 시작 전
                    {
                        NetServiceMgr.instance.showPopupNum = 0;
						
						SysDataMgr.instance.uiAllButtonLock = false;
						PopupWinManager.instance.SetPopupMenu(POPUP_NUMBER.ALLBAT_WAIT, POPUP_TYPE.TOUCH, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU, "", "ALLBAT_WAIT", true);    	//  "작전은 1시간 이내에 시작됩니다."
						return;
                    }
                    else if(NetServiceMgr.instance.showPopupNum == 12)                  // 탈퇴 한 경우
                    {
						// In non-event mode, two back steps go from the boss page to the list and
						// then to the hub before the withdrawal notice.
						OnClickBackSubMenu();
						OnClickBackSubMenu();
						
                        NetServiceMgr.instance.showPopupNum = 0;
						
						NetServiceMgr.instance.myStateGuildWithdraw++;
						
						PopupWinManager.instance.SetPopupMenu(POPUP_NUMBER.NO_EXIT_GUILD, POPUP_TYPE.TOUCH, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU, "", "NO_EXIT_GUILD", true);
						return;
                    }
                    else if(NetServiceMgr.instance.showPopupNum == 13)              // 작전 실패(작전 정보가 없거나 조회 기간이 아님)
                    {                        
                        NetServiceMgr.instance.showPopupNum = 0;
						SysDataMgr.instance.uiAllButtonLock = false;
						PopupWinManager.instance.SetPopupMenu(POPUP_NUMBER.ALLBAT_ERROR3, POPUP_TYPE.TOUCH, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU, "", "ALLBAT_ERROR3", true);	// "작전시간이 지났습니다."
						return;
                    }
                    else if(NetServiceMgr.instance.showPopupNum == -1000)				// 비 작전시간
                    {
						NetServiceMgr.instance.showPopupNum = 0;
						PopupWinManager.instance.SetPopupMenu(POPUP_NUMBER.SERVER_NOT_BATTLE, POPUP_TYPE.TOUCH, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU, "", "SERVER_NOT_BATTLE", true);        // "서버가 작전시간이 아닙니다."
						return;
                    }
                    else if(NetServiceMgr.instance.showPopupNum == -999 || NetServiceMgr.instance.showPopupNum == -1001)           // 디비오류
                    {
						NetServiceMgr.instance.showPopupNum = 0;
						PopupWinManager.instance.SetPopupMenu(POPUP_NUMBER.SERVER_DB_ERROR, POPUP_TYPE.TOUCH, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU, "", "SERVER_DB_ERROR", true);       // "서버 DB 오류입니다."
						return;
                    }
                }

          		else if(NetServiceMgr.instance.currProtocol == "C_ALLBAT_HISTORY_RET")
                {     
                    if(NetServiceMgr.instance.showPopupNum == 10)	                   // 보상 내역 조회
                    {                        
                        NetServiceMgr.instance.showPopupNum = 0;
						SetRaid_Page();
						PopupWinManager.instance.popupNum = POPUP_NUMBER.NONE;
						return;
                    }
                    else if(NetServiceMgr.instance.showPopupNum == 11)                  // 보스 정보가 없습니다
                    {
						// While bossNoData is set, the raid banner only shows a popup; event mode
						// still opens the ranking page.
						bossNoData = true;
						
						SysDataMgr.instance.uiAllButtonLock = false;
						NetServiceMgr.instance.showPopupNum = 0;
						
						if(NetServiceMgr.instance.startRaidEventMode == true)
						{
							setRaidRankPage();
						}
						else
						{
							PopupWinManager.instance.SetPopupMenu(POPUP_NUMBER.NO_BOSS_DATA, POPUP_TYPE.TOUCH, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU, "", "NO_BOSS_DATA", true);        // "보스 정보가 없습니다. "
						}
						return;
                    }
                    else if(NetServiceMgr.instance.showPopupNum == 12)              // bossNoData 갱신
                    {
						NetServiceMgr.instance.showPopupNum = 0;

						bossNoData = false;
						
						if(NetServiceMgr.instance.startRaidEventMode == true)
						{
							setRaidRankPage();
						}
						else
						{
							SetRaidListPage();			// UI_TeamWork
						}
						return;
                    }
                }

          		else if(NetServiceMgr.instance.currProtocol == "C_ALLBAT_HISTORY_USER_RET")
                {     
                    if(NetServiceMgr.instance.showPopupNum == 10)	                   // 나의 전투기록
                    {                        
                        NetServiceMgr.instance.showPopupNum = 0;
						
						PopupWinManager.instance.SetPopupMenu(POPUP_NUMBER.RAID_LOG, POPUP_TYPE.CLR, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU, "", "RAID_LOG", true);
						return;
                    }
                    else if(NetServiceMgr.instance.showPopupNum == 11)                  // 대전 기록 없음.
                    {                        
                        NetServiceMgr.instance.showPopupNum = 0;
						
						PopupWinManager.instance.SetPopupMenu(POPUP_NUMBER.NO_BATTLE_LOG, POPUP_TYPE.TOUCH, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU, "", "NO_BATTLE_LOG", true);    // "대전 기록이 없습니다."
						return;
                    }
                    else if(NetServiceMgr.instance.showPopupNum == 100)                 // 보상 목록 갱신
                    {                        
                        NetServiceMgr.instance.showPopupNum = 0;
						SysDataMgr.instance.uiAllButtonLock = false;
						
						raidListObj.GetComponent<UI_TeamWork>().SetRewardList();
						return;
                    }
                }

          		else if(NetServiceMgr.instance.currProtocol == "C_ALLBAT_CLEAR_RW_RET")
                {     
                    if(NetServiceMgr.instance.showPopupNum == 10)	                   // 수령 완료
                    {                        
                        NetServiceMgr.instance.showPopupNum = 0;
						
						// iType 1 means the reward is a card. It is finished only after C_CARD_OPT
						// returns code 12, which adds it with its options to the character
						// inventory. Other types go to the item inventory at once.
						bool isCardSlot = (NetServiceMgr.instance.allbatClearRw.iType == 1) ? true : false;
						if(isCardSlot == true)										// 영입 카드
						{
							NetServiceMgr.instance.SendCardOpt(NetServiceMgr.instance.allbatClearRw.iSlot, 5, 0);					// "C_CARD_OPT"
							
						}
						else														// item, portion, gold, cash, stamina
						{
							NetServiceMgr.instance.PushItemInven(NetServiceMgr.instance.allbatClearRw.iSlot, NetServiceMgr.instance.allbatClearRw.item, NetServiceMgr.instance.allbatClearRw.iCnt);
							PopupWinManager.instance.SetPopupMenu(POPUP_NUMBER.RAID_REWARD, POPUP_TYPE.CLR, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU, "", "RAID_REWARD", true);        				// "작전 완료 보상"
							raidListObj.GetComponent<UI_TeamWork>().SetRewardList();																// reward_button reloading
						}
						return;
                    }
                }	
                else if(NetServiceMgr.instance.currProtocol == "C_CARD_OPT")
                {
                    if(NetServiceMgr.instance.showPopupNum == 12)						// 카드 수령 완료
                    {
                        NetServiceMgr.instance.showPopupNum = 0;
						
                        NetServiceMgr.instance.PushMyCharacInven(NetServiceMgr.instance.allbatClearRw.item, NetServiceMgr.instance.allbatClearRw.iSlot, NetServiceMgr.instance.allbatClearRw.grade, 1, 0, NetServiceMgr.instance.retCardOpt1, NetServiceMgr.instance.retCardOpt2, NetServiceMgr.instance.retCardOpt3);
						PopupWinManager.instance.SetPopupMenu(POPUP_NUMBER.RAID_REWARD, POPUP_TYPE.CLR, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU, "", "RAID_REWARD", true);        				// "작전 완료 보상"
						raidListObj.GetComponent<UI_TeamWork>().SetRewardList();																// reward_button reloading
                    }
                }

          		else if(NetServiceMgr.instance.currProtocol == "C_GUILDWAR_STATE_RET")
                {     
                    if(NetServiceMgr.instance.showPopupNum == 10)
                    {                        
                        NetServiceMgr.instance.showPopupNum = 0;
						return;
                    }
                    else if(NetServiceMgr.instance.showPopupNum == 11)                 
                    {                        
                        NetServiceMgr.instance.showPopupNum = 0;

						// Masters always get the invade page; members get it only once a
						// registration exists (waitState not 0).
						if(NetServiceMgr.instance.myGuildAuth == GuildAuth.MASTER)
						{
							SetInvade_Page();
						}
						else
						{
							if(NetServiceMgr.instance.guildWarState.waitState == 0)
							{
								PopupWinManager.instance.SetPopupMenu(POPUP_NUMBER.NO_WAR_INFO, POPUP_TYPE.TOUCH, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU, "", "NO_WAR_INFO", true);
							}
							else
							{
								SetInvade_Page();
							}
						}
						return;
                    }
                }	

          		else if(NetServiceMgr.instance.currProtocol == "C_GUILDWAR_REG_RET")
                {     
                    if(NetServiceMgr.instance.showPopupNum == 11)	                   
                    {                        
						NetServiceMgr.instance.showPopupNum = 0;
                        PopupWinManager.instance.SetPopupMenu(POPUP_NUMBER.REQ_5_COUNT, POPUP_TYPE.TOUCH, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU, "", "REQ_5_COUNT", true);
                        return;
                    }
                }	

          		else if(NetServiceMgr.instance.currProtocol == "C_GUILDWAR_MY_STATE_RET")
                {     
                    if(NetServiceMgr.instance.showPopupNum == 10)	                   
                    {                        
                        NetServiceMgr.instance.showPopupNum = 0;
						
						SetInvade_Page();
						return;
                    }
                }	

          		else if(NetServiceMgr.instance.currProtocol == "C_GUILDWAR_BATTLE_START_RET")
                {     
                    if(NetServiceMgr.instance.showPopupNum == 10)	                   
                    {                        
                        NetServiceMgr.instance.showPopupNum = 0;
						
						SysDataMgr.instance.preLoadedSceneName = "3.MainMenu";
						Resources.UnloadUnusedAssets();	
						
						SysDataMgr.instance.nextSceneName = "5.GameScene";
						SysDataMgr.instance.LoadLevel("4.Loading");	
						return;
                    }
                }	
		
		
		// Reached only when no reply branch returned. When resetDeckCharacObj is set, a slot of
		// the selected deck that differs from the snapshot sets resetCardMgr. Analyzers then
		// refresh, models reload and the flag is cleared.
		if(MainMenuManager.instance.resetDeckCharacObj == true)
		{
			for(int i=0; i< 5; ++i)
			{
				if(tmpDeckSlot[i] != NetServiceMgr.instance.myDeckInfo.characDeckSlot[SetDeckSystem.setDeckNumber, i])
				{
					NetServiceMgr.instance.resetCardMgr = true;
					break;
				}
			}
			for(int i=0; i< 5; ++i)
				AnalizeObj[i].UpdateDeckPowerAnalize();
			
			StartCoroutine(SetDeckCharacObj());
			MainMenuManager.instance.resetDeckCharacObj = false;
		}
		
	}
	
	void setDeckInfomation()
	{
		// Walks all 25 entries (deck i/5, slot i%5) and records each card ID as text in both name
		// arrays, plus the slot number and ID in the tmp snapshot. Because both name arrays start
		// equal, they differ only after a later SetDeckCharacObj loads a slot whose ID has
		// changed.
		int slotNumber = 0;
		
		deckNumber = 0;
		for(int i=0; i < maxSDCharacterNumber; ++i)
		{			
			if(i != 0 && i % 5 == 0)
			{
				deckNumber = ++deckNumber;
				slotNumber = 0;
				if(deckNumber > 4)
				{
					deckNumber = 0;
				}
			}
			
			memory_deckSetCharacterObj[i]  = NetServiceMgr.instance.myDeckInfo.characDeckID[deckNumber, slotNumber].ToString();
			deckSetCharacterObjName[i]     = NetServiceMgr.instance.myDeckInfo.characDeckID[deckNumber, slotNumber].ToString();
			tmpDeckSlot[i] = NetServiceMgr.instance.myDeckInfo.characDeckSlot[deckNumber, slotNumber];
			tmpDeckID[i] = NetServiceMgr.instance.myDeckInfo.characDeckID[deckNumber, slotNumber];
			
			slotNumber++;
		}
	}


	/* 다같이 랭킹 보상 테이블 */
	private class CSRaidRankReward
	{
		/// <summary>
		/// Fields are filled by name from the sv_allbat_rank_rwd.txt JSON array. Only the rank
		/// bounds and the five item fields are read, through the Get_RaidRankReward getters.
		/// </summary>
		public int id;
		public int topRank;
		public int botRank;
		public int item1;
		public int item2;
		public int item3;
		public int item4;
		public int item5;
		public int const1;
		public int const2;
		public int const3;
		public int const4;
		public int const5;
		public int grade1;
		public int grade2;
		public int grade3;
		public int grade4;
		public int grade5;
	}
	
}
