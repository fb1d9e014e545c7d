/*
 * Drives the character screen of the main menu: the card view, the training (level-up) page and
 * its result page, evolution and awakening with a material card, the release ("go home") list,
 * equipment, the album with a per-character detail page, and the five-deck setup page. Each page
 * is a GameObject in pageNumObj that is switched on and off, and
 * MainMenuManager.characInfoSubPageNum records which one is active. Card, deck and material data
 * live in the NetServiceMgr singleton, which handlers read, change and send through its Send*
 * calls. Results come back as flags (checkCardLvUp, deleteTableView, deleteTableView2,
 * showPopupNum) that LateUpdate polls every frame. Most handlers do nothing while PopupWinManager
 * reports an open popup.
 */
using System.Collections;
using System.Collections.Generic;
using JsonFx.Json;
using QualaNor;
using UnityEngine;

public class UI_CharacterInfo : MonoBehaviour
{
	/// <summary>
	/// The values are indices into scrollBar; ResetList1 and the list-opening pages pick the scroll
	/// indicator for the shared list panel by kind: release list 3, album 5, evolution material
	/// list 8.
	/// </summary>
	public enum ScrollBarNumber : int
	{
		sellCharacter = 3,
		characterAlbum = 5,
		evolveCharacter = 8
	}


	/// <summary>
	/// One row of the level table in sv_cardlv.txt, filled by JsonFx, so field names must match the
	/// JSON keys. The code treats exp of row L as the total experience at which level L ends,
	/// nreqExp as the width of level L, and grade as the card grade that row belongs to.
	/// </summary>
	class CSCardExp
	{
		public int                    lv;
		public int                    nreqExp;
		public int                    exp;
		public int                    tranPt;
		public int                    perMax;
		public byte                   grade;
	}


	/// <summary>
	/// Five decks of five slots, stored flat: the entry for deck d and slot s sits at index d * 5 +
	/// s.
	/// </summary>
	private const int                 maxSDCharacterNumber = 25;

	public static int[]               gohomeExp = new int[] {0, 260, 620, 1680, 2900, 3600, 5620, 6570, 7220, 8230, 9280, 12100, 14400};


	public Camera                     thisCam;


	public GameObject                 ui_CardManager;
	public GameObject[]               listPanel;
	public GameObject                 cardMakerObj;
	public GameObject[]               pageNumObj;
	public GameObject[]               buttonRootObj;
	public Transform[]                scrollBar;
	/// <summary>
	/// False means the shared list panel has not been torn down on this screen yet, so a page only
	/// sets its scroll indicator and position. Every Clr* exit sets it true, and the next page then
	/// calls InitList and rebuilds positions one frame later through ResetList1.
	/// </summary>
	private bool                      initList = false;

	// CHARACTER TRAIN
	public UILabel                    LimitLvLbl;
	public UILabel                    levelLbl;
	public UILabel                    oldLevelLbl;
	/// <summary>
	/// Last level passed to st.LevelUpStatus; LateUpdate calls it again only when currLevel moves
	/// away from this value.
	/// </summary>
	private int                       deltaLevel = 0;

	public UILabel                    pointLbl;
	public UISprite                   pointGage;
	public UILabel[]                  buttonLbl1;
	public UILabel[]                  slot1Lbl;
	public UILabel[]                  slot2Lbl;
	public UISprite                   slotSpr1;
	public UISprite                   slotSpr2;
	public GameObject[]               buttonObj5;
	public UILabel                    buttonLbl5;
	public UISprite[]                 buttonBg5;

	// card exp data
	private CSCardExp[]               cardExp;

	// CHARACTER LOOKS
	public UILabel                    infoCountLbl;
	public UILabel[]                  characValueLbl;
	public UILabel                    characTalkLbl;
	public GameObject                 characTalkObj;

	// CHARACTER STATUS
	public GameObject[]               photoInfoFrmObj;

	// LEVELUP PAGE
	public UILabel[]                  lvUpLbl;
	public UILabel[]                  atkUpLbl;
	public UILabel[]                  defUpLbl;
	public UILabel[]                  hpUpLbl;
	public UILabel[]                  aimUpLbl;
	public UILabel[]                  avdUpLbl;
	public UILabel[]                  criUpLbl;

	// main variables...

	// Deck index
	private int                       deckNumber = 0;

	// isCansel
	public static bool                isCancel = false;

	// isResetCharacterDeck
	public static bool                isResetCharacterDeck = false;

	// isPressPanel
	public static bool                isPressPanel = false;

	//  per view or scroll
	private Vector4                   setDeckPanelRange_1 = new Vector2(   0, 0);
	/// <summary>
	/// Clip offsets for the five deck pages, each 480 units wide; the Vector2 becomes a Vector4
	/// with zero z and w. Awake pairs offset 480 * n with a panel x of -480 * n so the clip window
	/// stays on screen while deck n scrolls under it.
	/// </summary>
	private Vector4                   setDeckPanelRange_2 = new Vector2( 480, 0);
	private Vector4                   setDeckPanelRange_3 = new Vector2( 960, 0);
	private Vector4                   setDeckPanelRange_4 = new Vector2(1440, 0);
	private Vector4                   setDeckPanelRange_5 = new Vector2(1920, 0);

	/// <summary>
	/// Set by the OnClickDeckSet_* handlers just before they open the deck-setting popup for a
	/// slot.
	/// </summary>
	public  bool                      isCharacterSelect   = false;


	// UIMenuObject
	private GameObject                ui_CardManagerListPanel;

	public  GameObject                selectCharacterPage;
	public  GameObject                mainPage;
	public  GameObject                scrollDeckPanel;
	/// <summary>
	/// SD character object spawned per flat slot index; Awake replaces the array with 25 empty
	/// entries.
	/// </summary>
	public  GameObject[]              deckSetCharacterObj;
	/// <summary>
	/// Name of each spawned SD object, which SetDeckCharacObj sets to the character ID as text.
	/// Static, so Awake reallocates it for each new instance.
	/// </summary>
	public static string[]            deckSetCharacterObjName;
	/// <summary>
	/// Snapshot of the 25 IDs as text taken by setDeckInfomation on entry; OnClickBack compares it
	/// with deckSetCharacterObjName to detect unsaved deck changes.
	/// </summary>
	public  string[]                  memory_deckSetCharacterObj = new string[maxSDCharacterNumber];
	public  GameObject[]              characterDeckSetSDObj;
	public  GameObject[]              arrowObject;
	public  Transform[]               characterSetPosition;
	public  UI_PowerAnalize[]         AnalizeObj;

	public  UILabel                   deckNameLabel;

	// temp save variables...
	public int[]                      tmpDeckSlot         = new int [maxSDCharacterNumber];
	/// <summary>
	/// Copies of every deck's IDs and slots taken on entry; RepairDeck writes them back into
	/// myDeckInfo to undo edits.
	/// </summary>
	public int[]                      tmpDeckID           = new int [maxSDCharacterNumber];
	// memory deck number
	private int memorySetDeckNumber = SetDeckSystem.setDeckNumber;

	public AudioClip levelUpFx;

	// reference other objects...
	private GameObject ui_MainMenu;

	// level label prefix
	private string szLevelTxt = "レベル ";

	// get numebr component
	private UILabel labelCharacterCount;

	// current character infomation ID
	private string szCurrInfoCharacID = "000000";

	// friend mode selec chracter has weapon
	private bool isSelectedCharHaveWeapon = false;

	// check stay touch for movement sendset team
	// True : The stay area to needed time.
	// False: Less stay time or click not area.
	private bool pressStart;

	// character level and point...
	private int addTrainPoint    = 0;
	/// <summary>
	/// Training state. Each plus, minus, maximum, minimum and one-level handler moves points
	/// between remainUpPoint and addTrainPoint in equal amounts, so while adjusting, their sum
	/// stays at the trainPoint value read on entry. currCardExp is originCardExp plus the pending
	/// points, and currLevel is the level that total previews.
	/// </summary>
	private int oldTrainPoint    = 0;
	private int originCardExp    = 0;
	public  int currCardExp      = 0;
	private int originLevel      = 0;
	public  int currLevel        = 0;
	private int upLimitLevel     = 0;
	private int remainUpPoint    = 0;
	private int limitPoint       = 0;
	private bool clickPointMinus = false;
	private bool clickPointPlus  = false;
	/// <summary>
	/// Point total the next send is measured from: OnClickLvUpOk sends sendTrainPoint -
	/// remainUpPoint and then lowers this field by the amount sent, so a second send only carries
	/// points added since the first.
	/// </summary>
	private int sendTrainPoint   = 0;

	// Levelup rendering animation
	private bool characLvUpRun   = false;
	/// <summary>
	/// Shows "progress / width of level", rebuilt by CheckCharacExpGage and CheckEXPLabel.
	/// </summary>
	public UILabel ExpLabel;

	// CHARACTER EVOLUTION
	public UILabel                clrLbl2;
	public UILabel                titleLbl2;
	public UILabel                runLbl2;
	public UILabel                goldLbl2;
	public UISprite               materialSpr2;
	public GameObject             materialObj2;
	public UILabel                reqLbl2;
	public UISprite               reqLbl2Bg;
	public UILabel                materialInfLbl;
	public UILabel                stoneCountLbl;
	public int                    evoluSelecIndex = 0;
	public UILabel                selecCardLbl;
	public UILabel                materialCardCntLbl;
	/// <summary>
	/// Clone of cardMakerObj named "MaterialCard", made by MakeMaterialCard; other methods find it
	/// by that name with GameObject.Find, so the name must not change.
	/// </summary>
	private GameObject            mMaterialCardObj = null;

	// CHARACTER GO HOME
	public UILabel                showPointLbl4;				// show point
	public UILabel                getPointLbl4;					// get point
	public UILabel                infoCountLbl4;				// card count
	/// <summary>
	/// Static flag that LateUpdate consumes: when true it rewrites getPointLbl4 from getGoHomePoint
	/// and clears the flag.
	/// </summary>
	public static bool            updateGoHomePoint = false;	// state for getPoint
	public static int             getGoHomePoint    = 0;		// get point
	/// <summary>
	/// Count of selected release cards, copied at confirmation so LateUpdate deletes that many
	/// slots from the inventory once the release result flag arrives.
	/// </summary>
	private int                   selecGoHomeCnt    = 0;		// select button count

	// CHARACTER
	private bool resetPhotoPageEnable = true;					// true=Album setting,false=Wait album
	public GameObject scrBack6;

	// CHARACTER IMAGE TO INFO PAGE
	public GameObject            characterAlbumSetSDObj;
	public UISprite[]            nextInfViewSpr;
	private CSSkillIcon[]        skillIcon;
	private CSSkillDesc[]        skillDesc;
	public  UISprite[]           frontSkillSpr;
	public  UISprite[]           rearSkillSpr;

	/// <summary>
	/// Highest grade opened for the album card on display; the step buttons compare it against 3
	/// and 6. It is separate from NetServiceMgr.currCardMaxGrade, which holds the step being shown
	/// (1, 4 or 7).
	/// </summary>
	private int currCardMaxGrade  = 0;
	private int skillDescIndex    = 0;

	private GameObject           charaAlbumSDObj = null;
	private SkeletonAnimation    infoCharacAnim  = null;
	/// <summary>
	/// Handle of the running SetInfCharacObj coroutine; non-null while a character loads, and the
	/// previous and next handlers ignore input until it is null again.
	/// </summary>
	private Coroutine            SettingSpineCharac;
	/// <summary>
	/// Index into characAnimStr, advanced by OnClickCharacAnim and reset to 0 by SetCharacValue.
	/// </summary>
	private int                  characAnimRotateCnt = 0;

	// character animation string
	private string[] characAnimStr = {"idle", "run", "attack_01", "win"};

	// press message box
	public GameObject pressItemInfo;
	public UILabel 	  pressItemLbl;

	public UI_CharStatus st;
	/// <summary>
	/// Set in OnDestroy; LateUpdate still handles the deck page but skips all page and result
	/// handling once it is true.
	/// </summary>
	private bool destroyScript = false;


	// ##### level up training system #####
	void Awake ()
	{
		// These flags are static and outlive any one instance, and this screen is destroyed and
		// rebuilt when it is left, so each new instance starts them cleared.
		isResetCharacterDeck        = false;
		isCancel                    = false;

		// UIMenu Objects
		ui_CardManager              = GameObject.Find("UI_CardMgr");
		// Lookups by name; UI_CardMgr and UI_MainMenu must already exist in the scene when Awake
		// runs.
		ui_CardManagerListPanel     = ui_CardManager.transform.FindChild("ListPanel").gameObject;
		ui_MainMenu                 = GameObject.Find("UI_MainMenu");

		//  per view or scroll
		// set deck screen
		if(SetDeckSystem.setDeckNumber == 0)
		{
			// Opens the deck view on SetDeckSystem.setDeckNumber: the panel moves left 480 per
			// deck and the clip offset moves right by the same amount. For deck 2 that gives x
			// -960 and offset 960.
			scrollDeckPanel.transform.localPosition = new Vector3(   0, 0, 0);
			scrollDeckPanel.GetComponent<UIPanel>().mClipOffset = setDeckPanelRange_1;
		}
		else if(SetDeckSystem.setDeckNumber == 1)
		{
			scrollDeckPanel.transform.localPosition = new Vector3(-480, 0, 0);
			scrollDeckPanel.GetComponent<UIPanel>().mClipOffset = setDeckPanelRange_2;
		}
		else if(SetDeckSystem.setDeckNumber == 2)
		{
			scrollDeckPanel.transform.localPosition = new Vector3(-960, 0, 0);
			scrollDeckPanel.GetComponent<UIPanel>().mClipOffset = setDeckPanelRange_3;
		}
		else if(SetDeckSystem.setDeckNumber == 3)
		{
			scrollDeckPanel.transform.localPosition = new Vector3(-1440, 0, 0);
			scrollDeckPanel.GetComponent<UIPanel>().mClipOffset = setDeckPanelRange_4;
		}
		else if(SetDeckSystem.setDeckNumber == 4)
		{
			scrollDeckPanel.transform.localPosition = new Vector3(-1920, 0, 0);
			scrollDeckPanel.GetComponent<UIPanel>().mClipOffset = setDeckPanelRange_5;
		}
		else
		{
			// Any deck number outside 0..4 falls back to the first deck's position.
			scrollDeckPanel.transform.localPosition = new Vector3(0, 0, 0);
			scrollDeckPanel.GetComponent<UIPanel>().mClipOffset = setDeckPanelRange_1;
		}


		// No slot has been picked yet on a new instance.
		isCharacterSelect = false;

		// Adapts this screen's camera to the current resolution before anything is drawn.
		CameraMgr.UpdateResolution(thisCam);
		MonoSingleton<MainMenuManager>.instance.characInfoSubPageNum = 0; // default menu set 0,

		// set deck infomation size change [14.01.14]
		deckSetCharacterObj 	= new GameObject[maxSDCharacterNumber];
		deckSetCharacterObjName = new string[maxSDCharacterNumber];

		memory_deckSetCharacterObj = new string[maxSDCharacterNumber];
	}


	/// <summary>
	/// Prepares the card view when the player owns at least one card: sorts the inventory, takes
	/// the selected card's ID, shows the card scroll, and clears a leftover material slot. Last, it
	/// starts the CardMaker coroutine that loads the selected card's art. The index reset comes
	/// before the ID lookup, so after a reset the ID is read from index 0 of the newly sorted list.
	/// </summary>
	void StartSetMainCard ()
	{
		bool mFirst = false;

		pageNumObj[0].SetActive(true);
		InitTextLabelCharacterCount();

		// character repair
		if(MonoSingleton<NetServiceMgr>.instance.resetCardMgr == true)
		{
			// A pending reset of the card list puts the selection on the first card before it is
			// read below.
			MonoSingleton<MainMenuManager>.instance.currSelectIndex1 = 0;
		}
		MonoSingleton<NetServiceMgr>.instance.SortMyCharacInven(MonoSingleton<NetServiceMgr>.instance.cardSortDat[0]);
		MonoSingleton<MainMenuManager>.instance.currSelecCardID = "" + MonoSingleton<NetServiceMgr>.instance.myCardDeck[MonoSingleton<MainMenuManager>.instance.currSelectIndex1].id;
		initList = false;
		// The card scroll list opens at the selected card's position.
		MonoSingleton<MainMenuManager>.instance.listCurrPosIndex = MonoSingleton<MainMenuManager>.instance.currSelectIndex1;
		MonoSingleton<MainMenuManager>.instance.SetActiveCardScrMgr(true);

		// show card repair
		if(MonoSingleton<NetServiceMgr>.instance.resetCardMgr == true)
		{
			mFirst = true;
			// The reset flag is cleared once consumed so later entries keep the current selection
			// and scroll.
			MonoSingleton<NetServiceMgr>.instance.resetCardMgr= false;
			MonoSingleton<MainMenuManager>.instance.ResetCardScrMgr();
		}

		// material card repair
		if(MonoSingleton<NetServiceMgr>.instance.materialCardSlot > 0)
		{
			// The slot is zeroed here as well, because DeleteMaterialCard only clears the material
			// fields when a "MaterialCard" object exists in the scene.
			MonoSingleton<NetServiceMgr>.instance.materialCardSlot = 0;
			DeleteMaterialCard();
		}

		cardMakerObj.SetActive(true);
		// The coroutine runs on this component, so Unity stops it if this screen is destroyed
		// first.
		StartCoroutine(cardMakerObj.GetComponent<CardMaker>().LoadCardBundle());
	}


	// set number component
	void InitObjLblCharacterCount ()
	{
		// Takes the first active child label whose name contains "Contents";
		// GetComponentsInChildren without arguments skips inactive children, and the break keeps
		// the first match.
		UILabel[] labels = GetComponentsInChildren<UILabel>();
		for(int i = 0; i < labels.Length; i++)
		{
			if(labels[i].name.Contains("Contents"))
			{
				labelCharacterCount = labels[i];
				break;
			}
		}
	}


	// start set information number
	void InitTextLabelCharacterCount ()
	{
	}


	/// <summary>
	/// With no cards the main page is shown without the card maker, because there is no card to
	/// draw; otherwise StartSetMainCard sets up the selection and art. resetPhotoPageEnable starts
	/// true so the first album visit builds its list.
	/// </summary>
	void Start ()
	{
		MonoSingleton<MainMenuManager>.instance.characInfoSubPageNum = 0; // default menu set 0,

		isSelectedCharHaveWeapon = false;	// check having weapon

		// character has count
		if(MonoSingleton<NetServiceMgr>.instance.myCardDeckTotalCnt == 0)
		{
			// Empty inventory: page shown but no card loaded.
			pageNumObj[0].SetActive(true);
			InitTextLabelCharacterCount();
			cardMakerObj.SetActive(false);
		}
		else
		{
			StartSetMainCard();
		}

		resetPhotoPageEnable = true;
	}


	/// <summary>
	/// Hides the card view, its scroll manager and the card maker; each sub-page entry calls it
	/// before turning on its own page object.
	/// </summary>
	void OffMainPage ()
	{
		MonoSingleton<MainMenuManager>.instance.SetActiveCardScrMgr(false);
		pageNumObj[0].SetActive(false);
		cardMakerObj.SetActive(false);
	}


	/// <summary>
	/// Returns to the card view. With mUpdate true it re-sorts the inventory and asks
	/// MainMenuManager to redraw the card art. With false it only puts the card maker back at its
	/// main-page position (-48, 40) and scale (0.9, 1), undoing the layout set by the sub-pages.
	/// With zero cards the card maker stays hidden.
	/// </summary>
	public void OnMainPage (bool mUpdate)
	{
		MonoSingleton<MainMenuManager>.instance.characInfoSubPageNum = 0; // default menu set 0,
		MonoSingleton<MainMenuManager>.instance.currSelectIndex2=0;
		pageNumObj[0].SetActive(true);
		InitTextLabelCharacterCount();

		if(MonoSingleton<NetServiceMgr>.instance.myCardDeckTotalCnt == 0)
		{
			cardMakerObj.SetActive(false);
		}
		else
		{
			// Re-sorted with the main sort setting because a sub-page may have changed levels,
			// grades or the card set.
			MonoSingleton<NetServiceMgr>.instance.SortMyCharacInven(MonoSingleton<NetServiceMgr>.instance.cardSortDat[0]);
			cardMakerObj.SetActive(true);

			if(mUpdate == true)
			{
				MonoSingleton<MainMenuManager>.instance.cardMakerUpdate = true;
			}
			else
			{
				// Restores the main-page layout that the training, evolution and equipment pages
				// replace with their own.
				cardMakerObj.transform.localPosition = new Vector3(-48, 40, 0);
				cardMakerObj.transform.localScale    = new Vector3(0.9f, 1.0f, 1.0f);
			}

			MonoSingleton<MainMenuManager>.instance.SetActiveCardScrMgr(true);
		}
	}


	/// <summary>
	/// Opens the card sort popup; a second popup is not stacked over an open one.
	/// </summary>
	public void OnSortCardPanel1 ()
	{
		if(MonoSingleton<PopupWinManager>.instance.GetPopupSet() == true)
			return;

		MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.CARD_SORT1, POPUP_TYPE.CLR, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU, "", "", true);
	}


	// ##### Get character level exp #####

	void loadCardExpDataAsset ()
	{
		// Read from the NetTables bundle each time the training page opens. Every level lookup
		// below scans cardExp, so those methods only work after this has run.
		TextAsset message = ResourceManager.Get.LoadFromBundle<TextAsset>("NetTables.assetBundle", "sv_cardlv.txt", false);
		cardExp = JsonReader.Deserialize<CSCardExp[]>(message.text);
	}


	/// <summary>
	/// Linear scan for the row with lv == mLv, returning its exp, which the gauge code uses as the
	/// total at which that level ends. Level 0 returns 0, so level 1 starts from zero experience. A
	/// level missing from the table also returns 0, which SettingCharacExpGage reads as "no next
	/// level".
	/// </summary>
	public int GetCardNextReqExp (int mLv)
	{
		if(mLv == 0)
			return 0;

		for(int i = 0; i < cardExp.Length; i++)
		{
			if(cardExp[i].lv == mLv)
			{
				return cardExp[i].exp;
			}
		}
		return 0;
	}


	/// <summary>
	/// Returns nreqExp for the row with that level, which the gauge code divides by as the width of
	/// one level; 0 if the level is not in the table.
	/// </summary>
	int GetCardReqExp (int mLv)
	{
		for(int i = 0; i < cardExp.Length; i++)
		{
			if(cardExp[i].lv == mLv)
			{
				return cardExp[i].nreqExp;
			}
		}
		return 0;
	}


	/// <summary>
	/// Finds the first row whose grade is above mGrade and returns the level before it, which is
	/// the highest level this grade allows. If no row has a higher grade, the last row's level is
	/// returned. The result is only meaningful with rows ordered by level and grades not falling.
	/// Example: rows for levels 1–20 with grade 1 and level 21 with grade 2 give 20 for grade 1.
	/// </summary>
	public int GetCardLevelLimit (int mGrade)
	{
		for(int i = 0; i < cardExp.Length; i++)
		{
			if(cardExp[i].grade > mGrade)
			{
				return cardExp[i].lv - 1;
			}
		}
		return cardExp[cardExp.Length - 1].lv;
	}
	//====================================

// select character for movement
	public void OnSelectCharacter ()
	{
		// The deck page is switched on and the main page hidden before the popup check, so with a
		// popup open the page still changes but no deck data is loaded.
		selectCharacterPage.SetActive(true);
		OffMainPage();

		int i;
		int sub = 0;
		deckNumber = 0;

		if (MonoSingleton<PopupWinManager>.instance.GetPopupSet())
			return;

		// tutorial start button set
		MonoSingleton<MainMenuManager>.instance.combatPlaceSubPageNum++;

		i = 0;
		for(; i < maxSDCharacterNumber; i++)
		{
			// Walks the flat slots and advances the deck every five entries. Example: i = 7 gives
			// deck 1, sub 2.
			if(i != 0 && i % 5 == 0)
			{
				deckNumber++;
				sub = 0;
			}

			// save character set infomation to temp variable...
			tmpDeckSlot[i] = MonoSingleton<NetServiceMgr>.instance.myDeckInfo.characDeckSlot[deckNumber, sub];
			tmpDeckID[i]   = MonoSingleton<NetServiceMgr>.instance.myDeckInfo.characDeckID[deckNumber, sub];

			sub++;
		}

		// Takes the snapshot OnClickBack compares against and fills the undo copies again.
		setDeckInfomation();

		// Spawns the SD characters of the deck on screen; the coroutine finishes over several
		// frames while bundles download.
		StartCoroutine(SetDeckCharacObj());

		i = 0;
		// One power analysis object per deck, refreshed from the current deck data.
		for(; i < 5; i++)
		{
			AnalizeObj[i].UpdateDeckPowerAnalize();
		}
	}


	/// <summary>
	/// Refreshes the card scroll list, then respawns the current deck's characters; LateUpdate
	/// calls this when the user scrolls to a deck whose container is still empty.
	/// </summary>
	public void ReloadSetDeckCharacObj ()
	{
		MonoSingleton<MainMenuManager>.instance.RefreshCardScrMgr();
		StartCoroutine(SetDeckCharacObj());
	}


	/// <summary>
	/// Fills the container of deck SetDeckSystem.setDeckNumber with one SD character per non-empty
	/// slot. All buttons stay locked and the network state reads SENDED until every bundle is
	/// downloaded and placed. For each slot it loads bundle "Z&lt;id&gt;.assetBundle", adds the
	/// prefab under the deck's container, and sets scale, position, render queue and object name.
	/// Only the current deck is filled; the others keep their existing children.
	/// </summary>
	IEnumerator SetDeckCharacObj ()
	{
		int i;
		int mCharacID = 0;
		deckNumber = 0;
		Transform mTrans = null;

		// Locks input and marks loading so no other action starts while the SD objects are built.
		MonoSingleton<SysDataMgr>.instance.uiAllButtonLock = true;
		MonoSingleton<NetServiceMgr>.instance.loadingState = NET_STATE.SENDED;

		// view all set deck panel..
		i = 0;
		// All five deck containers are switched on so every page of the scroll has its root, even
		// though only one is filled here.
		for(; i < 5; i++)
		{
			characterDeckSetSDObj[i].SetActive(true);
		}

		// check character status [14.03,26]
		if(isResetCharacterDeck == true)
		{
			// Without clearing, the new characters would be added next to the old children of the
			// same container.
			MonoSingleton<CommonFunction>.instance.DestoryAllChild(characterDeckSetSDObj[SetDeckSystem.setDeckNumber]);
			isResetCharacterDeck = false;
		}

		i = 0;
		for(; i < 5; i++)
		{
			if(MonoSingleton<NetServiceMgr>.instance.myDeckInfo.characDeckID[SetDeckSystem.setDeckNumber, i] == 0)
				continue;

			mCharacID = MonoSingleton<NetServiceMgr>.instance.myDeckInfo.characDeckID[SetDeckSystem.setDeckNumber, i];
			// An ID of 1001 gives bundle "Z1001.assetBundle"; the prefab inside is looked up by
			// the plain ID text.
			string mBundleName = "Z" + mCharacID + ".assetBundle";
			yield return StartCoroutine(DownloadManager.Instance.WaitDownload(mBundleName));

			// create object...
			deckSetCharacterObj[SetDeckSystem.setDeckNumber * 5 + i] = NGUITools.AddChild(characterDeckSetSDObj[SetDeckSystem.setDeckNumber],
				ResourceManager.Get.LoadFromBundle<GameObject>(mBundleName, mCharacID.ToString()));

			// The prefab may lack SetRenderQueue, and the lines below depend on it.
			if(deckSetCharacterObj[SetDeckSystem.setDeckNumber * 5 + i].GetComponent<SetRenderQueue>() == null)
			{
				deckSetCharacterObj[SetDeckSystem.setDeckNumber * 5 + i].AddComponent<SetRenderQueue>();
			}

			// Scaled and placed at the anchor for this deck and slot, so anchor index d * 5 + i
			// must exist for all 25 entries.
			deckSetCharacterObj[SetDeckSystem.setDeckNumber * 5 + i].transform.localScale = new Vector3(10, 10, 1);
			deckSetCharacterObj[SetDeckSystem.setDeckNumber * 5 + i].transform.position    = characterSetPosition[SetDeckSystem.setDeckNumber * 5 + i].position;

			// Odd slots get queue 3011 and even slots 3010, so neighbouring characters are one
			// queue apart.
			if(i % 2 == 1)
			{
				deckSetCharacterObj[SetDeckSystem.setDeckNumber * 5 + i].GetComponent<SetRenderQueue>().m_RenderQueue = 3011;
			}
			else
			{
				deckSetCharacterObj[SetDeckSystem.setDeckNumber * 5 + i].GetComponent<SetRenderQueue>().m_RenderQueue = 3010;
			}

			// Applies the queue set just above to the object's shader.
			deckSetCharacterObj[SetDeckSystem.setDeckNumber * 5 + i].GetComponent<SetRenderQueue>().SetChangeShader();
			// The name is the character ID as text, which is what OnClickBack compares against the
			// snapshot.
			deckSetCharacterObj[SetDeckSystem.setDeckNumber * 5 + i].name = "" + MonoSingleton<NetServiceMgr>.instance.myDeckInfo.characDeckID[SetDeckSystem.setDeckNumber, i];
			if(deckSetCharacterObj[SetDeckSystem.setDeckNumber * 5 + i] != null)
			{
				deckSetCharacterObjName[SetDeckSystem.setDeckNumber * 5 + i] = deckSetCharacterObj[SetDeckSystem.setDeckNumber * 5 + i].name;
			}
			else
			{
				deckSetCharacterObjName[SetDeckSystem.setDeckNumber * 5 + i] = null;
			}

			// For IDs above 101000 the first child found under one of the listed names has its
			// sprite renderer sorting order set to 1 and is moved to layer 5, Unity's built-in UI
			// layer.
			if(MonoSingleton<NetServiceMgr>.instance.myDeckInfo.characDeckID[SetDeckSystem.setDeckNumber, i] > 101000)
			{
				mTrans = deckSetCharacterObj[SetDeckSystem.setDeckNumber * 5 + i].transform.FindChild("Tube");

				if(mTrans == null)	mTrans = deckSetCharacterObj[SetDeckSystem.setDeckNumber * 5 + i].transform.FindChild("Hotspring");
				if(mTrans == null)	mTrans = deckSetCharacterObj[SetDeckSystem.setDeckNumber * 5 + i].transform.FindChild("Hallowin");
				if(mTrans == null)	mTrans = deckSetCharacterObj[SetDeckSystem.setDeckNumber * 5 + i].transform.FindChild("Xmas");
				if(mTrans == null)	mTrans = deckSetCharacterObj[SetDeckSystem.setDeckNumber * 5 + i].transform.FindChild("NewYear");
				if(mTrans == null)	mTrans = deckSetCharacterObj[SetDeckSystem.setDeckNumber * 5 + i].transform.FindChild("Vallen");
				if(mTrans == null)	mTrans = deckSetCharacterObj[SetDeckSystem.setDeckNumber * 5 + i].transform.FindChild("School");
				if(mTrans == null)	mTrans = deckSetCharacterObj[SetDeckSystem.setDeckNumber * 5 + i].transform.FindChild("Work");
				if(mTrans == null)	mTrans = deckSetCharacterObj[SetDeckSystem.setDeckNumber * 5 + i].transform.FindChild("ev_brde");

				// If none of the named children exists, the object is left unchanged.
				if(mTrans != null)
				{
					mTrans.GetComponent<SpriteRenderer>().sortingOrder = 1;
					mTrans.gameObject.layer = 5;
				}
			}
		}


		// set up current ui game stats
		if(MonoSingleton<SysDataMgr>.instance.CheckTutorial() == true)
		{
			// During tutorial phase 7 buttons stay locked after loading; in every other case they
			// are unlocked again.
			MonoSingleton<NetServiceMgr>.instance.loadingState = NET_STATE.RECVE_SUCCESS;

			if(MonoSingleton<TutorialMgr>.instance.phaseNum == T_PHASE_NUM.PHASE_7)
			{
				MonoSingleton<SysDataMgr>.instance.uiAllButtonLock = true;
			}
			else
			{
				MonoSingleton<SysDataMgr>.instance.uiAllButtonLock = false;
			}
		}
		else
		{
			MonoSingleton<SysDataMgr>.instance.uiAllButtonLock = false;
			MonoSingleton<NetServiceMgr>.instance.loadingState = NET_STATE.RECVE_SUCCESS;
		}
	}
	// click button event delegate


	// repair reset character setting
	public void RepairDeck ()
	{
		// Undo for the deck page: writes the saved undo copies back into myDeckInfo five entries
		// per deck, wrapping deckNumber from past 4 back to 0. deckNumber is not reset first, so
		// the walk starts from the value the field already holds. Then it restores the menus and
		// the card view.
		int i;
		int sub = 0;

		// save last character item slot, id to temp variables...
		i = 0;
		for(; i < maxSDCharacterNumber; i++)
		{
			if(i != 0 && i % 5 == 0)
			{
				deckNumber++;
				sub = 0;

				if(deckNumber > 4)
				{
					deckNumber = 0;
				}
			}

			// save character set infomation to temp variable...
			MonoSingleton<NetServiceMgr>.instance.myDeckInfo.characDeckID[deckNumber, sub]   = tmpDeckID[i];
			MonoSingleton<NetServiceMgr>.instance.myDeckInfo.characDeckSlot[deckNumber, sub] = tmpDeckSlot[i];
			sub++;
		}


		// Clears the unsaved-change state set by OnClickBack once the old decks are back.
		isCancel = false;

		MonoSingleton<MainMenuManager>.instance.EnableSetTopMenu(true);
		MonoSingleton<MainMenuManager>.instance.EnableSetBottomMenu(true);
		cardMakerObj.SetActive(true);
		pageNumObj[0].SetActive(true);
		selectCharacterPage.SetActive(false);

		MonoSingleton<MainMenuManager>.instance.cardMakerUpdate = true;

		OnMainPage(true);

		MonoSingleton<MainMenuManager>.instance.SetActiveCardScrMgr(true);
	}


	// movement mass character and movement menu
	public void OnClickBack ()
	{
		// Compares all 25 spawned names with the snapshot; any difference opens the unsaved-deck
		// yes/no popup and sets isCancel. With no difference it restores the card view and then
		// tears the screen down. It flags UI_MainMenu to restart menu 3, spawns the "dammyBG"
		// prefab from Resources, and destroys this object.
		int i = 0;
		for(; i < maxSDCharacterNumber; i++)
		{
			if(memory_deckSetCharacterObj[i] != deckSetCharacterObjName[i])
			{
				MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.WARNING_UNSAVE_DECK, POPUP_TYPE.YES_NO, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU, "", "", true);
				isCancel = true;
			}
		}

		// Only reached without the unsaved-deck popup; with it, the popup's answer decides what
		// happens next.
		if(isCancel != true)
		{
			MonoSingleton<MainMenuManager>.instance.EnableSetTopMenu(true);
			MonoSingleton<MainMenuManager>.instance.EnableSetBottomMenu(true);
			cardMakerObj.SetActive(true);
			pageNumObj[0].SetActive(true);
			selectCharacterPage.SetActive(false);

			MonoSingleton<MainMenuManager>.instance.cardMakerUpdate = true;

			OnMainPage(true);

			MonoSingleton<MainMenuManager>.instance.SetActiveCardScrMgr(true);

			// remove back ground panel
			ui_MainMenu.GetComponent<UI_MainMenu>().isRestartMenu3 = true;
			// Unity's Destroy takes effect at the end of the frame, so nothing placed after it in
			// this method would be prevented from running.
			Instantiate(Resources.Load("dammyBG"), Vector3.zero, Quaternion.identity);
			Destroy(this.gameObject);
		}
	}


	// 각 캐릭터 집합 버튼 관련 (밀리하고 일반 공용)
	// excute function
	public void OnClickDeckSet_0 ()
	{
		// Slot 0 button: blocked while a popup is open, or in the tutorial while any popup number
		// is set. Otherwise it marks a slot selection and opens the deck-setting popup for slot
		// index 0.
		if (MonoSingleton<PopupWinManager>.instance.GetPopupSet())
			return;

		if(MonoSingleton<SysDataMgr>.instance.CheckTutorial()
			&&  MonoSingleton<PopupWinManager>.instance.popupNum != POPUP_NUMBER.NONE)
			return;

		isCharacterSelect = true;
		MonoSingleton<MainMenuManager>.instance.selectIndex1 = 0;

		MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.DECK_SETTING, POPUP_TYPE.NONE, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU, "", "", true);
	}


	public void OnClickDeckSet_1 ()
	{
		// Same as the slot 0 handler with selectIndex1 = 1.
		if (MonoSingleton<PopupWinManager>.instance.GetPopupSet())
			return;

		if(MonoSingleton<SysDataMgr>.instance.CheckTutorial()
			&&  MonoSingleton<PopupWinManager>.instance.popupNum != POPUP_NUMBER.NONE)
			return;

		isCharacterSelect = true;
		MonoSingleton<MainMenuManager>.instance.selectIndex1 = 1;

		MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.DECK_SETTING, POPUP_TYPE.NONE, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU, "", "", true);
	}


	public void OnClickDeckSet_2 ()
	{
		// Same as the slot 0 handler with selectIndex1 = 2.
		if (MonoSingleton<PopupWinManager>.instance.GetPopupSet())
			return;

		if(MonoSingleton<SysDataMgr>.instance.CheckTutorial()
			&&  MonoSingleton<PopupWinManager>.instance.popupNum != POPUP_NUMBER.NONE)
			return;

		isCharacterSelect = true;
		MonoSingleton<MainMenuManager>.instance.selectIndex1 = 2;

		MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.DECK_SETTING, POPUP_TYPE.NONE, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU, "", "", true);
	}


	public void OnClickDeckSet_3 ()
	{
		// Same as the slot 0 handler with selectIndex1 = 3.
		if (MonoSingleton<PopupWinManager>.instance.GetPopupSet())
			return;

		if(MonoSingleton<SysDataMgr>.instance.CheckTutorial()
			&&  MonoSingleton<PopupWinManager>.instance.popupNum != POPUP_NUMBER.NONE)
			return;

		isCharacterSelect = true;
		MonoSingleton<MainMenuManager>.instance.selectIndex1 = 3;

		MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.DECK_SETTING, POPUP_TYPE.NONE, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU, "", "", true);
	}


	public void OnClickDeckSet_4 ()
	{
		// Same as the slot 0 handler with selectIndex1 = 4.
		if (MonoSingleton<PopupWinManager>.instance.GetPopupSet())
			return;

		if(MonoSingleton<SysDataMgr>.instance.CheckTutorial()
			&&  MonoSingleton<PopupWinManager>.instance.popupNum != POPUP_NUMBER.NONE)
			return;

		isCharacterSelect = true;
		MonoSingleton<MainMenuManager>.instance.selectIndex1 = 4;

		MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.DECK_SETTING, POPUP_TYPE.NONE, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU, "", "", true);
	}
// check touch timer
	public void OnPressDeckSet_0 ()
	{
		// Start of a long press on slot 0 of the current deck. A slot value of 0 means no card, so
		// an empty slot does nothing. pressStart stays true until ReleaseDeckSet_0 runs, and
		// PressCheck_CharacView opens the card detail only if it is still true after one second.
		if (MonoSingleton<PopupWinManager>.instance.GetPopupSet())
			return;

		if(MonoSingleton<NetServiceMgr>.instance.myDeckInfo.characDeckSlot[SetDeckSystem.setDeckNumber, 0] == 0)
			return;

		pressStart = true;
		StartCoroutine(PressCheck_CharacView(0));
	}


	public void OnPressDeckSet_1 ()
	{
		// Long press on slot 1; same rules as slot 0.
		if (MonoSingleton<PopupWinManager>.instance.GetPopupSet())
			return;

		if(MonoSingleton<NetServiceMgr>.instance.myDeckInfo.characDeckSlot[SetDeckSystem.setDeckNumber, 1] == 0)
			return;

		pressStart = true;
		StartCoroutine(PressCheck_CharacView(1));
	}


	public void OnPressDeckSet_2 ()
	{
		// Long press on slot 2; same rules as slot 0.
		if (MonoSingleton<PopupWinManager>.instance.GetPopupSet())
			return;

		if(MonoSingleton<NetServiceMgr>.instance.myDeckInfo.characDeckSlot[SetDeckSystem.setDeckNumber, 2] == 0)
			return;

		pressStart = true;
		StartCoroutine(PressCheck_CharacView(2));
	}


	public void OnPressDeckSet_3 ()
	{
		// Long press on slot 3; same rules as slot 0.
		if (MonoSingleton<PopupWinManager>.instance.GetPopupSet())
			return;

		if(MonoSingleton<NetServiceMgr>.instance.myDeckInfo.characDeckSlot[SetDeckSystem.setDeckNumber, 3] == 0)
			return;

		pressStart = true;
		StartCoroutine(PressCheck_CharacView(3));
	}


	public void OnPressDeckSet_4 ()
	{
		// Long press on slot 4; same rules as slot 0.
		if (MonoSingleton<PopupWinManager>.instance.GetPopupSet())
			return;

		if(MonoSingleton<NetServiceMgr>.instance.myDeckInfo.characDeckSlot[SetDeckSystem.setDeckNumber, 4] == 0)
			return;

		pressStart = true;
		StartCoroutine(PressCheck_CharacView(4));
	}


	public void ReleaseDeckSet_0 ()
	{
		// Ends the press, so a PressCheck_CharacView still waiting opens nothing.
		pressStart = false;
	}


	// deck character set-up : clr button (delete all deck character in set)
	public void ClrSetDeck ()
	{
		// Clear button for the deck page. If any of the five slots of the current deck is empty it
		// only shows DECK_SET_ERROR. Otherwise it copies all 25 slots and IDs into local arrays
		// when they differ from the zero-filled start. It then sends SendSetTeam(0, 0), tears the
		// screen down and restores the card view. The teardown calls come before the restore
		// calls, which still run because Destroy completes at the end of the frame.
		int i;
		int orgpos = 0;
		int newpos = 0;
		int sub    = 0;

		int[] savSetDeckCharSlot  = new int[maxSDCharacterNumber];
		int[] savSetDeckCharID    = new int[maxSDCharacterNumber];

		bool repairDeck = false;

		if (MonoSingleton<PopupWinManager>.instance.GetPopupSet())
			return;

		// deck select empty check...
		i = 0;
		// orgpos counts empty slots in the deck being shown.
		for(; i < 5; i++)
		{
			if(MonoSingleton<NetServiceMgr>.instance.myDeckInfo.characDeckSlot[SetDeckSystem.setDeckNumber, i] == 0)
			{
				orgpos++;
			}
		}

		if(orgpos > 0)
		{
			// Touch popup; nothing is sent while a slot is empty.
			MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.DECK_SET_ERROR, POPUP_TYPE.TOUCH, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU, "", "DECK_SET_ERROR", true);
		}
		else
		{
			// change position slot class to init infomation
			newpos = 0;
			sub    = 0;

			i = 0;
			// Here sub is the deck and newpos the slot, the reverse of the names used elsewhere;
			// the walk stops at the first difference.
			for(; i < maxSDCharacterNumber; i++)
			{
				if(i != 0 && i % 5 == 0)
				{
					sub++;
					newpos = 0;

					if(sub > 4)
					{
						sub = 0;
					}
				}

				// save character set infomation to temp variable...
				if(savSetDeckCharSlot[i] != MonoSingleton<NetServiceMgr>.instance.myDeckInfo.characDeckSlot[sub, newpos])
				{
					repairDeck = true;
					break;
				}

				newpos++;
			}
			newpos = 0;
			sub    = 0;

			if(repairDeck == true)
			{
				i = 0;
				for(; i < maxSDCharacterNumber; i++)
				{
					if(i != 0 && i % 5 == 0)
					{
						sub++;
						newpos = 0;

						if(sub > 4)
						{
							sub = 0;
						}
					}

					// save character set infomation to temp variable...
					savSetDeckCharSlot[i] = MonoSingleton<NetServiceMgr>.instance.myDeckInfo.characDeckSlot[sub, newpos];
					savSetDeckCharID[i]   = MonoSingleton<NetServiceMgr>.instance.myDeckInfo.characDeckID[sub, newpos];
					newpos++;
				}
			}


			// Sends the clear request with both arguments 0, as the trailing note says.
			MonoSingleton<NetServiceMgr>.instance.SendSetTeam(0, 0);		// post : clr character deck set


			// remove back ground panel
			ui_MainMenu.GetComponent<UI_MainMenu>().isRestartMenu3 = true;
			Instantiate(Resources.Load("dammyBG"), Vector3.zero, Quaternion.identity);
			// Destroy is deferred, so the lines below still restore the card view in this frame.
			Destroy(this.gameObject);


			MonoSingleton<MainMenuManager>.instance.EnableSetTopMenu(true);
			MonoSingleton<MainMenuManager>.instance.EnableSetBottomMenu(true);
			cardMakerObj.SetActive(true);
			pageNumObj[0].SetActive(true);
			selectCharacterPage.SetActive(false);

			MonoSingleton<MainMenuManager>.instance.cardMakerUpdate = true;

			OnMainPage(true);

			MonoSingleton<MainMenuManager>.instance.SetActiveCardScrMgr(true);
		}
	}


	// auto assets character item.
	public void OnClickAutoSetting ()
	{
		// Auto-fill for the current deck. The five IDs are saved,
		// NetServiceMgr.SetMyDeckAutoSetting rewrites the deck, and the IDs are compared again.
		// Only if at least one changed does it refresh power analysis and the card list and
		// respawn the SD characters. isResetCharacterDeck is set so SetDeckCharacObj clears the
		// old objects first.
		int i;
		int[] savMyDeck = new int[5];
		bool chkSend = false;

		if (MonoSingleton<PopupWinManager>.instance.GetPopupSet())
			return;

		// #####   save character org ID ######
		i = 0;
		for(; i < 5; i++)
		{
			savMyDeck[i] = MonoSingleton<NetServiceMgr>.instance.myDeckInfo.characDeckID[SetDeckSystem.setDeckNumber, i];
		}

		// Changes myDeckInfo in place; the comparison below relies on that.
		MonoSingleton<NetServiceMgr>.instance.SetMyDeckAutoSetting();

		// #####   check send set [14.03.26]   #####
		i = 0;
		for(; i < 5; i++)
		{
			if(savMyDeck[i] != MonoSingleton<NetServiceMgr>.instance.myDeckInfo.characDeckID[SetDeckSystem.setDeckNumber, i])
			{
				chkSend = true;
				break;
			}
		}

		// Nothing changed, so the on-screen characters are already correct.
		if(chkSend == false)
			return;

		i = 0;
		for(; i < 5; i++)
		{
			AnalizeObj[i].UpdateDeckPowerAnalize();
		}

		MonoSingleton<MainMenuManager>.instance.RefreshCardScrMgr();
		// Consumed and cleared by SetDeckCharacObj when it clears the container.
		isResetCharacterDeck = true;
		StartCoroutine(SetDeckCharacObj());
	}


	// view detail infomation by touch character...
	IEnumerator PressCheck_CharacView (int mSlot)
	{
		// stay touch click : set number
		yield return new WaitForSeconds(1.0f);

		// After one second the detail opens only if the deck scroll has not started a drag and the
		// finger is still down. Example: a press that starts dragging at 0.5 s sets dragStarted,
		// so no popup appears. pressStart is cleared so one press opens one popup.
		if(scrollDeckPanel.GetComponent<UIScrollView>().dragStarted == false)
		{
			if(pressStart == true)
			{
				ViewDeckIconCardFull(mSlot);
				pressStart = false;
			}
		}
	}


	// view character infomation
	void ViewDeckIconCardFull (int mArrNum)
	{
		// Disabled during the tutorial. Loads the full card info for the deck slot's ID and card
		// slot into NetServiceMgr, then opens the CARD_DETAIL popup that shows it.
		if (MonoSingleton<SysDataMgr>.instance.CheckTutorial())
			return;

		// set my character set...
		MonoSingleton<NetServiceMgr>.instance.SetCardFullTotalInfo(
			MonoSingleton<NetServiceMgr>.instance.myDeckInfo.characDeckID[SetDeckSystem.setDeckNumber, mArrNum],
			MonoSingleton<NetServiceMgr>.instance.myDeckInfo.characDeckSlot[SetDeckSystem.setDeckNumber, mArrNum]);

		MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.CARD_DETAIL, POPUP_TYPE.NONE, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU, "", "", true);
	}


	// ##### LEVELUP PAGE #####

	public void OnClickCharacLevelup ()
	{
		// Opens the training page for the selected card. The level table is loaded first because
		// every check below reads it. Entry is refused with a popup when the card is already at
		// its grade's level cap, or when CheckCardDiscovering reports its slot. Otherwise training
		// state is seeded from the user's points and the card's stored experience, labels and
		// gauge are drawn, and the card maker moves to the training layout.
		if (MonoSingleton<PopupWinManager>.instance.GetPopupSet())
			return;

		// Clears the level-up marker, so leaving without a result does not reset the card list.
		loadCardExpDataAsset();
		characLvUpRun = false;

		// not charcter level up
		if(GetCardLevelLimit(MonoSingleton<NetServiceMgr>.instance.myCardDeck[MonoSingleton<MainMenuManager>.instance.currSelectIndex1].grade) <= MonoSingleton<NetServiceMgr>.instance.myCardDeck[MonoSingleton<MainMenuManager>.instance.currSelectIndex1].level)
		{
			MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.NOT_LEVELUP, POPUP_TYPE.TOUCH, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU, "", "NOT_LEVELUP", true);
			return;
		}
		// 토벌카드 업그레이드 불가일 경우에는 메뉴 진입 안함.
		if(MonoSingleton<NetServiceMgr>.instance.CheckCardDiscovering(MonoSingleton<NetServiceMgr>.instance.myCardDeck[MonoSingleton<MainMenuManager>.instance.currSelectIndex1].slot))
		{
			MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.DISCOVER_CARD, POPUP_TYPE.TOUCH, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU, "", "DISCOVER_CARD", true);
			return;
		}

		string sData = null;

		OffMainPage();
		MonoSingleton<MainMenuManager>.instance.characInfoSubPageNum = 1;
		MonoSingleton<MainMenuManager>.instance.trainPoint = MonoSingleton<NetServiceMgr>.instance.userProperty.point;

		// Both start from the full point balance: nothing is spent, and the first send is measured
		// from this total.
		remainUpPoint = MonoSingleton<MainMenuManager>.instance.trainPoint;
		sendTrainPoint = remainUpPoint;

		// Points left over after levelling as far as the balance allows, simulated by
		// GetMaxEnablePoint.
		limitPoint = GetMaxEnablePoint();

		originCardExp = MonoSingleton<NetServiceMgr>.instance.myCardDeck[MonoSingleton<MainMenuManager>.instance.currSelectIndex1].cLvExp;
		currCardExp = originCardExp;
		upLimitLevel = GetCardLevelLimit(MonoSingleton<NetServiceMgr>.instance.myCardDeck[MonoSingleton<MainMenuManager>.instance.currSelectIndex1].grade);
		addTrainPoint = 0;

		pageNumObj[1].SetActive(true);
		sData = MonoSingleton<MainMenuManager>.instance.currSelecCardID;

		LimitLvLbl.text   = GetCardLevelLimit(MonoSingleton<NetServiceMgr>.instance.myCardDeck[MonoSingleton<MainMenuManager>.instance.currSelectIndex1].grade).ToString();
		levelLbl.text     = MonoSingleton<NetServiceMgr>.instance.myCardDeck[MonoSingleton<MainMenuManager>.instance.currSelectIndex1].level.ToString();
		pointLbl.text     = "" + MonoSingleton<MainMenuManager>.instance.trainPoint;

		// CheckCharacExpGage parses levelLbl, so the label must already hold the card's level as a
		// plain number.
		CheckCharacExpGage();

		currLevel  = MonoSingleton<NetServiceMgr>.instance.myCardDeck[MonoSingleton<MainMenuManager>.instance.currSelectIndex1].level;
		// Setting deltaLevel and originLevel to the starting level keeps LateUpdate from redrawing
		// status until the level actually changes.
		deltaLevel = currLevel;
		originLevel = currLevel;
		oldLevelLbl.text   = szLevelTxt + originLevel.ToString();

		// Plays the card's voice line "020" when the page opens.
		MonoSingleton<SysDataMgr>.instance.PlayVoice(sData, "020");

		MonoSingleton<MainMenuManager>.instance.chkMenuToolTipNum = 14;

		cardMakerObj.SetActive(true);
		// Training layout; Return_LevelupPage uses the same values when coming back from the
		// result page.
		cardMakerObj.transform.localPosition = new Vector3(-114, 30.5f, 0);
		cardMakerObj.transform.localScale    = new Vector3(0.72f, 0.8f, 1.0f);

		// talk guide
		if(MonoSingleton<PopupWinManager>.instance.informInfoPopupView[MonoSingleton<MainMenuManager>.instance.chkMenuToolTipNum] == 0)
		{
			// Shown while this tooltip number's entry is 0; chkMenuToolTipNum is then reset to 0.
			MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.INFORM_MODE, POPUP_TYPE.CLR, MonoSingleton<MainMenuManager>.instance.chkMenuToolTipNum, 0, POPUP_REQ_LOCALE.MAIN_MENU, "", "TALK_MODE", true);

			MonoSingleton<MainMenuManager>.instance.chkMenuToolTipNum = 0;	// Reset
		}
	}


	/// <summary>
	/// Redraws points and gauge after a one-point step from LvPointPlus (mType 1) or LvPointMinus
	/// (mType 0), and moves currLevel across a level boundary when needed. The gauge is
	/// (currCardExp - end of previous level) / width of current level. Example with exp(lv1) = 100
	/// and exp(lv2) = 250: at level 1, reaching 100 points meets exp(lv1) and stays under exp(lv2),
	/// so the level becomes 2.
	/// </summary>
	void SettingCharacExpGage (byte mType)
	{
		if(mType == 1)
		{
			// At the cap the plus path only empties the gauge and changes nothing else.
			if(currLevel == upLimitLevel)
			{
				pointGage.fillAmount = 0;
				return;
			}
		}
		else
		{
			// Minus at level 1 with no experience has nothing to take back.
			if(currLevel == 1 && currCardExp == 0)
				return;
		}

		// Recomputed from the origin each time, so currCardExp follows addTrainPoint exactly.
		currCardExp  = originCardExp + addTrainPoint;
		pointLbl.text     = "" + remainUpPoint;

		// Progress inside the current level, measured from the total at which the previous level
		// ended.
		int mGetCurrLvExp = currCardExp - GetCardNextReqExp(currLevel - 1);

		pointGage.fillAmount = (float)mGetCurrLvExp / (float)GetCardReqExp(currLevel);

		// down level
		if(mType == 0)
		{
			// Dropping to or below the start of this level steps back one level, but never below
			// the level the card had on entry or below 1.
			if(currCardExp <= GetCardNextReqExp(currLevel - 1))
			{
				currLevel--;

				if(currLevel < originLevel)
					currLevel = originLevel;

				if(currLevel <= 0)
					currLevel = 1;

				levelLbl.text = currLevel.ToString();
			}
		}
		// increase level
		else
		{
			int mPrevLvExp = GetCardNextReqExp(currLevel - 1);
			int mReqNextLvExp = GetCardNextReqExp(currLevel);
			int mNextLvExp = GetCardNextReqExp(currLevel + 1);

			// The next level has no table row (lookup returns 0), so reaching this level's end
			// counts as the last step and the gauge shows full.
			if(currCardExp >= GetCardNextReqExp(currLevel) && mNextLvExp == 0)
			{
				currLevel++;
				levelLbl.text = currLevel.ToString();
				pointGage.fillAmount = 1.0f;
			}
			else if(currCardExp >= mReqNextLvExp && currCardExp < mNextLvExp)
			{
				// Normal case: the total lies between this level's end and the next one's, so the
				// level goes up by one.
				currLevel++;
				levelLbl.text = currLevel.ToString();
			}
			else if(currLevel == upLimitLevel && currCardExp == mPrevLvExp)
			{
				// At the cap with the total exactly at the cap's starting value, the level stays
				// at the cap and the gauge shows full.
				currLevel = upLimitLevel;
				pointGage.fillAmount = 1.0f;
				levelLbl.text = currLevel.ToString();
			}
		}
	}


	// 起動時のセット処理
	void CheckCharacExpGage ()
	{
		// Skipped when the label's level is above the cap; the label must hold an integer or
		// int.Parse throws. Progress is measured inside the card's stored level, plus pending
		// points. Example: stored level 3, exp(lv2) = 250, nreq(3) = 200, currCardExp 300, no
		// pending points → label "50 / 200" and gauge 0.25.
		if(GetCardLevelLimit(MonoSingleton<NetServiceMgr>.instance.myCardDeck[MonoSingleton<MainMenuManager>.instance.currSelectIndex1].grade) < int.Parse(levelLbl.text))
			return;

		int mSetLvExp = currCardExp - GetCardNextReqExp(MonoSingleton<NetServiceMgr>.instance.myCardDeck[MonoSingleton<MainMenuManager>.instance.currSelectIndex1].level - 1);

		pointLbl.text = "" + (MonoSingleton<MainMenuManager>.instance.trainPoint - addTrainPoint);
		ExpLabel.text = (mSetLvExp + addTrainPoint) + " / " + GetCardReqExp(MonoSingleton<NetServiceMgr>.instance.myCardDeck[MonoSingleton<MainMenuManager>.instance.currSelectIndex1].level);

		int mCurrLvExp = GetCardNextReqExp(currLevel - 1);
		// Cap case: the label shows the previous level's width over itself.
		if(currLevel == upLimitLevel && currCardExp == mCurrLvExp)
		{
			ExpLabel.text = GetCardReqExp((currLevel - 1)) + "/" + GetCardReqExp((currLevel - 1));
		}
		pointGage.fillAmount = (float)(mSetLvExp + addTrainPoint) / (float)GetCardReqExp(MonoSingleton<NetServiceMgr>.instance.myCardDeck[MonoSingleton<MainMenuManager>.instance.currSelectIndex1].level);
	}


	/// <summary>
	/// Called every frame on the training page; work is done only when addTrainPoint differs from
	/// the cached oldTrainPoint. It adds the pending points to the card's stored experience, asks
	/// CalcRemainEXP which level that total reaches, and writes "remainder/width of that level".
	/// </summary>
	void CheckEXPLabel () // * 현재 경험치 계산
	{
		if(addTrainPoint == oldTrainPoint)
			return;

		oldTrainPoint = addTrainPoint;

		int currLv   = MonoSingleton<NetServiceMgr>.instance.myCardDeck[MonoSingleton<MainMenuManager>.instance.currSelectIndex1].level;
		int currExp  = MonoSingleton<NetServiceMgr>.instance.myCardDeck[MonoSingleton<MainMenuManager>.instance.currSelectIndex1].cLvExp;
		int remainEx = 0;
		int nextMaxEx= 0;

		// nextMaxEx comes back as the level the total reaches, and the width of that level becomes
		// the denominator.
		remainEx  = CalcRemainEXP(currExp + oldTrainPoint, currLv, MonoSingleton<NetServiceMgr>.instance.myCardDeck[MonoSingleton<MainMenuManager>.instance.currSelectIndex1].grade, out nextMaxEx);
		ExpLabel.text = remainEx + "/" + GetCardReqExp(nextMaxEx);

		int mCurrLvExp = GetCardNextReqExp(currLevel - 1);
		if(currLevel == upLimitLevel && currCardExp == mCurrLvExp)
		{
			ExpLabel.text = GetCardReqExp((currLevel - 1)) + "/" + GetCardReqExp((currLevel - 1));
		}
	}


	/// <summary>
	/// Finds the level a total reaches, starting from OrginLV and stopping at the grade cap; it
	/// assumes array index i holds level i + 1. CalcLv is set to that level, and the return value
	/// is the total minus the end of the previous level (the whole total at level 1). Example: exps
	/// 100, 250, 450, cap 10, level 1, total 300 → stops at index 2, CalcLv 3, returns 300 - 250 =
	/// 50.
	/// </summary>
	int CalcRemainEXP (int TotalEXP, int OrginLV, int grade, out int CalcLv)
	{
		int i;
		int upLimit = GetCardLevelLimit(grade);

		// Starts at the row of the card's current level; a level of 0 would start at index -1.
		i = OrginLV - 1;
		for(; i < upLimit - 1; i++)
		{
			if(TotalEXP < cardExp[i].exp)
			{
				break;
			}
		}

		// Loop index i lands on the row of the level reached, so the level is i + 1.
		CalcLv = i + 1;

		if(i == 0)
			return TotalEXP;
		else
			return TotalEXP - cardExp[i - 1].exp;
	}


	public void ClrCharacLevelup ()
	{
		// Leaves the training page for the card view without redraw. If a level-up result arrived
		// on this visit, the card scroll is reset and a redraw requested so the new level shows.
		// Here i is always 0, so only pool flag 0 is set.
		int i = 0;

		if (MonoSingleton<PopupWinManager>.instance.GetPopupSet())
			return;

		pageNumObj[1].SetActive(false);
		OnMainPage(false);

		// refresh card manager list
		if(characLvUpRun == true)
		{
			// characLvUpRun is set only by LevelUpCardTrain.
			MonoSingleton<MainMenuManager>.instance.ResetCardScrMgr();

			MonoSingleton<MainMenuManager>.instance.bInfiniteListPoolSet[i] = true;

			MonoSingleton<MainMenuManager>.instance.cardMakerUpdate = true;
		}
	}


	public void OnClickLvPointMaxLow ()
	{
		// Withdraws all pending points: level, experience, labels and gauge go back to the card's
		// stored values and the balance is full again.
		if (MonoSingleton<PopupWinManager>.instance.GetPopupSet())
			return;

		addTrainPoint = 0;

		levelLbl.text  = MonoSingleton<NetServiceMgr>.instance.myCardDeck[MonoSingleton<MainMenuManager>.instance.currSelectIndex1].level.ToString();
		pointLbl.text  = "" + MonoSingleton<MainMenuManager>.instance.trainPoint;

		currLevel = MonoSingleton<NetServiceMgr>.instance.myCardDeck[MonoSingleton<MainMenuManager>.instance.currSelectIndex1].level;
		currCardExp = MonoSingleton<NetServiceMgr>.instance.myCardDeck[MonoSingleton<MainMenuManager>.instance.currSelectIndex1].cLvExp;

		int mCurrLvExp = currCardExp - GetCardNextReqExp(MonoSingleton<NetServiceMgr>.instance.myCardDeck[MonoSingleton<MainMenuManager>.instance.currSelectIndex1].level - 1);
		pointGage.fillAmount = (float)mCurrLvExp / (float)GetCardReqExp(currLevel);

		// Restores the full balance, matching addTrainPoint = 0 above.
		remainUpPoint = MonoSingleton<MainMenuManager>.instance.trainPoint;
	}


	int GetMaxEnablePoint ()
	{
		// Spends the balance level by level in a dry run: the first step costs what is left to
		// finish the current level, and each later step costs the width of the following level. It
		// stops at the cap, or when the balance cannot cover the next width, then adds the last
		// deducted step back. Example: stored 80 at level 1, exp(lv1) = 100, nreq(2) = 150,
		// nreq(3) = 200, balance 300, cap 5 → pays 20 and 150, cannot pay 200, adds back 150 and
		// returns 280.
		int tCurrCardExp, tCurrLevel, tReqExp, tRemainExp;
		int tOverPoint = 0;
		tCurrCardExp = MonoSingleton<NetServiceMgr>.instance.myCardDeck[MonoSingleton<MainMenuManager>.instance.currSelectIndex1].cLvExp;
		tCurrLevel   = MonoSingleton<NetServiceMgr>.instance.myCardDeck[MonoSingleton<MainMenuManager>.instance.currSelectIndex1].level;
		tRemainExp   = MonoSingleton<MainMenuManager>.instance.trainPoint;

		tReqExp = GetCardNextReqExp(tCurrLevel) - tCurrCardExp;
		int tUpLimit = GetCardLevelLimit(MonoSingleton<NetServiceMgr>.instance.myCardDeck[MonoSingleton<MainMenuManager>.instance.currSelectIndex1].grade);
		while(true)
		{
			if(tUpLimit == tCurrLevel)
			{
				break;
			}

			// tOverPoint is summed alongside but only the remaining balance is returned.
			tRemainExp -= tReqExp;
			tOverPoint += tReqExp;

			// +1, -1 지우지마시오
			if(tRemainExp > 0 && tRemainExp >= GetCardReqExp((tCurrLevel + 1)))
			{
				tReqExp = GetCardReqExp(tCurrLevel + 1);
				tCurrLevel++;
			}
			else
			{
				tRemainExp += tReqExp;
				tOverPoint -= tReqExp;
				break;
			}
		}

		return tRemainExp;
	}


	public void OnClickLvPointMaxHigh ()
	{
		// Puts as many points in as the balance allows. It is refused at the level cap, with a
		// popup open, with nothing left, or when already at the cap's start. The first loop buys
		// whole levels. It stops when a level costs more than the balance, or would leave nothing
		// over. The second loop adds single points toward the next level's end, or the cap's start
		// when at the cap.
		int tReqExp = 0;
		int tLastExp = 0;

		// not charcter level up
		if(GetCardLevelLimit(MonoSingleton<NetServiceMgr>.instance.myCardDeck[MonoSingleton<MainMenuManager>.instance.currSelectIndex1].grade) <= MonoSingleton<NetServiceMgr>.instance.myCardDeck[MonoSingleton<MainMenuManager>.instance.currSelectIndex1].level)
		{
			MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.NOT_LEVELUP, POPUP_TYPE.TOUCH, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU, "", "NOT_LEVELUP", true);
			return;
		}
		// remainUpPoint == 0 means every point is already placed.
		if(MonoSingleton<PopupWinManager>.instance.GetPopupSet() || remainUpPoint == 0)	return;
		if(currLevel == upLimitLevel && currCardExp == GetCardNextReqExp(currLevel - 1))	return;

		// Example: stored 80 at level 1, thresholds 100 and 250, balance 100. The first level
		// costs 20, leaving 80, so level 2. The next costs 150, more than the balance, so it
		// stops. The second loop adds 80 single points, ending at 180 with nothing left.
		while(true)
		{
			tReqExp = GetCardNextReqExp(currLevel) - currCardExp;

			if(tReqExp > MonoSingleton<MainMenuManager>.instance.trainPoint)					break;
			if(remainUpPoint - tReqExp <= 0)													break;

			currCardExp    = GetCardNextReqExp(currLevel);
			remainUpPoint -= tReqExp;
			addTrainPoint += tReqExp;
			currLevel++;

			if(currLevel >= upLimitLevel)
			{
				currLevel = upLimitLevel;
				break;
			}
		}

		// Fills only up to the boundary so the level does not change in this loop.
		if(remainUpPoint > 0)
		{
			tLastExp = GetCardNextReqExp(currLevel);
			if(currLevel == upLimitLevel)
			{
				tLastExp = GetCardNextReqExp(currLevel - 1);
			}

			while(true)
			{
				if(currCardExp < tLastExp)
				{
					currCardExp++;
					addTrainPoint++;
					remainUpPoint--;

					if(remainUpPoint == 0)
						break;
				}
				else break;
			}
		}

		// setup effect...
		levelLbl.text = currLevel.ToString();
		pointLbl.text = "" + remainUpPoint;
		int mCurrLvExp = currCardExp - GetCardNextReqExp(currLevel - 1);
		pointGage.fillAmount = (float)mCurrLvExp / (float)GetCardReqExp(currLevel);

		if(currLevel == upLimitLevel && currCardExp == tLastExp)
		{
			levelLbl.text = currLevel.ToString();
			pointGage.fillAmount = 1.0f;
		}

		st.LevelUpStatus(currLevel);
	}


	// onpress
	public void OnClickLvPointMinus ()
	{
		// Press-and-hold minus. It is refused when the stored level is at the cap, a popup is
		// open, or no points are pending (balance still full). At the cap with experience exactly
		// at the cap's start, the label first drops one level. LvPointMinus then takes back one
		// point per frame until EndPointMinus clears the flag.
		if(GetCardLevelLimit(MonoSingleton<NetServiceMgr>.instance.myCardDeck[MonoSingleton<MainMenuManager>.instance.currSelectIndex1].grade) <= MonoSingleton<NetServiceMgr>.instance.myCardDeck[MonoSingleton<MainMenuManager>.instance.currSelectIndex1].level)
			return;

		if (MonoSingleton<PopupWinManager>.instance.GetPopupSet())
			return;

		// Balance still full means nothing to take back.
		if(remainUpPoint == MonoSingleton<MainMenuManager>.instance.trainPoint)
			return;

		int mPrevLvExp = GetCardNextReqExp(currLevel - 1);
		// The level is lowered here, and LvPointMinus lowers it again if it is still at the cap on
		// entry.
		if(currLevel == upLimitLevel && currCardExp == mPrevLvExp)
		{
			currLevel--;
			levelLbl.text = currLevel.ToString();
		}

		clickPointMinus = true;
		StartCoroutine(LvPointMinus());
	}


	IEnumerator LvPointMinus ()
	{
		// One point returns per frame while the button is held. Each step raises remainUpPoint,
		// lowers addTrainPoint and lets SettingCharacExpGage step the level down. It stops when
		// the balance is full again or pending points would go negative. Once updateState is set
		// it stays set, and status is redrawn each frame.
		bool updateState = false;

		// Starting at the cap steps the level and status down before any point is returned.
		if(currLevel == upLimitLevel)
		{
			currLevel--;
			levelLbl.text = currLevel.ToString();
			st.LevelUpStatus(currLevel);
		}

		while (clickPointMinus)
		{
			if(remainUpPoint < MonoSingleton<MainMenuManager>.instance.trainPoint)
			{
				// Compared with the end of the current level, not the start as the caller
				// compares.
				if(currLevel == upLimitLevel && currCardExp == GetCardNextReqExp(currLevel))
				{
					updateState = true;
					levelLbl.text = currLevel.ToString();
				}

				remainUpPoint++;
				addTrainPoint--;

				// Guard for the counter going below zero; the step is dropped and the loop ends.
				if(addTrainPoint < 0)
				{
					addTrainPoint = 0;
					break;
				}

				SettingCharacExpGage(0);

				if(updateState == true)
				{
					st.LevelUpStatus(currLevel);
				}

				yield return null;
			}
			else
			{
				pointLbl.text = "" + MonoSingleton<MainMenuManager>.instance.trainPoint;
				break;
			}
		}
	}


	public void EndPointMinus ()
	{
		// Release of the minus button; LvPointMinus sees the flag and stops.
		clickPointMinus = false;
	}


	public void OnClickLvPointPlus ()
	{
		// Press-and-hold plus, refused at the stored level cap, with a popup open, or when the
		// preview already sits at the cap's start. LvPointPlus then moves one point per frame
		// until EndPointPlus clears the flag.
		if(GetCardLevelLimit(MonoSingleton<NetServiceMgr>.instance.myCardDeck[MonoSingleton<MainMenuManager>.instance.currSelectIndex1].grade) <= MonoSingleton<NetServiceMgr>.instance.myCardDeck[MonoSingleton<MainMenuManager>.instance.currSelectIndex1].level)
			return;

		if (MonoSingleton<PopupWinManager>.instance.GetPopupSet())
			return;

		int mCurrLvExp = GetCardNextReqExp(currLevel - 1);

		// At the cap's start no further point can be placed.
		if(currLevel == upLimitLevel && currCardExp == mCurrLvExp)
			return;

		clickPointPlus = true;
		StartCoroutine(LvPointPlus());
	}


	IEnumerator LvPointPlus ()
	{
		// One point per frame while held: at the cap it stops, below the cap it moves a point and
		// redraws. The limitPoint branch only runs with currLevel above upLimitLevel, and there it
		// keeps limitPoint points in reserve. With no points left it stops.
		while(clickPointPlus == true)
		{
			if(currLevel == upLimitLevel)
			{
				pointLbl.text = "" + remainUpPoint;
				break;
			}
			else if (remainUpPoint > 0 && currLevel < upLimitLevel)
			{
				remainUpPoint -= 1;
				addTrainPoint += 1;
				SettingCharacExpGage(1);

				yield return null;
			}
			else if (remainUpPoint > 0)
			{
				// Spends only down to the reserve computed on entry.
				if(remainUpPoint > limitPoint)
				{
					remainUpPoint -= 1;
					addTrainPoint += 1;
					SettingCharacExpGage(1);

					yield return null;
				}
				else
				{
					pointLbl.text = "" + remainUpPoint;
					break;
				}
			}
			else
			{
				pointLbl.text = "" + remainUpPoint;
				break;
			}
		}
	}



	public void EndPointPlus ()
	{
		clickPointPlus = false;
	}


	public void OnClickLv1Up ()
	{
		// Buys exactly the rest of the current level if the points allow. The preview lands at the
		// start of the next level, so the gauge empties. At the cap with experience at the cap's
		// start, the gauge is shown full instead.
		int mCurrLvExp;

		if (MonoSingleton<PopupWinManager>.instance.GetPopupSet())
			return;

		// not charcter level up
		if(GetCardLevelLimit(MonoSingleton<NetServiceMgr>.instance.myCardDeck[MonoSingleton<MainMenuManager>.instance.currSelectIndex1].grade) <= MonoSingleton<NetServiceMgr>.instance.myCardDeck[MonoSingleton<MainMenuManager>.instance.currSelectIndex1].level)
		{
			MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.NOT_LEVELUP, POPUP_TYPE.TOUCH, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU, "", "NOT_LEVELUP", true);
			return;
		}

		// Points needed to reach the end of the current level.
		mCurrLvExp = GetCardNextReqExp(currLevel) - currCardExp;

		if(currLevel == upLimitLevel)
			return;

		// not enough point....!
		if(mCurrLvExp > MonoSingleton<MainMenuManager>.instance.trainPoint)
		{
			return;
		}

		// Second check against what is still unspent, since part of the balance may already be
		// placed.
		if(remainUpPoint - mCurrLvExp < 0)
		{
			return;
		}

		currCardExp     = GetCardNextReqExp(currLevel);

		remainUpPoint  -= mCurrLvExp;
		addTrainPoint  += mCurrLvExp;

		pointLbl.text   = "" + remainUpPoint;
		// A new level begins at zero progress.
		pointGage.fillAmount = 0.0f;

		currLevel++;
		levelLbl.text = currLevel.ToString();

		if(currLevel == upLimitLevel && currCardExp == GetCardNextReqExp(currLevel - 1))
		{
		    pointGage.fillAmount = 1.0f;
		    return;
		}
	}


	public void OnClickLvUpOk ()
	{
		// Sends the placed points for the selected card. Nothing is sent when no points are
		// placed, when the points label still equals the user's server point value, or while a
		// request is in flight (SENDED or RECVED). LateUpdate later calls LevelUpCardTrain when
		// NetServiceMgr.checkCardLvUp turns true.
		int i;

		if (MonoSingleton<PopupWinManager>.instance.GetPopupSet())
			return;

		// not charcter level up
		if(GetCardLevelLimit(MonoSingleton<NetServiceMgr>.instance.myCardDeck[MonoSingleton<MainMenuManager>.instance.currSelectIndex1].grade) <= MonoSingleton<NetServiceMgr>.instance.myCardDeck[MonoSingleton<MainMenuManager>.instance.currSelectIndex1].level)
		{
			MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.NOT_LEVELUP, POPUP_TYPE.TOUCH, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU, "", "NOT_LEVELUP", true);
			return;
		}

		// The label must hold an integer; Convert.ToInt32 throws otherwise.
		if(addTrainPoint == 0 || System.Convert.ToInt32(pointLbl.text) == MonoSingleton<NetServiceMgr>.instance.userProperty.point)
		{
			return;
		}

		// 전송 대기중일 경우..[13.09.25]
		if(MonoSingleton<NetServiceMgr>.instance.state == NET_STATE.SENDED
			|| MonoSingleton<NetServiceMgr>.instance.state == NET_STATE.RECVED)
		{
			return;
		}

		// Cleared again in LateUpdate when the level-up result is handled.
		MonoSingleton<SysDataMgr>.instance.fxAnimScenePlaying = true;
		// Example: balance 500 with 120 placed leaves remainUpPoint 380, so 120 is sent and
		// sendTrainPoint and trainPoint both become 380.
		i = sendTrainPoint - remainUpPoint;

		MonoSingleton<NetServiceMgr>.instance.SendCardTrainingPt(MonoSingleton<NetServiceMgr>.instance.myCardDeck[MonoSingleton<MainMenuManager>.instance.currSelectIndex1].slot, i);
		sendTrainPoint -= i;
		MonoSingleton<MainMenuManager>.instance.trainPoint -= i;
	}


	// reponse train [13.11.18]
	void LevelUpCardTrain ()
	{
		// Shows the level-up result page (sub-page 8) using the level now stored on the card. Each
		// stat shows its value at the new level and "(+ n)" against originLevel, the level held
		// when the page was entered or last refreshed. Top and bottom menus stay disabled until
		// CloseLevelUpCard or Return_LevelupPage enables them.
		int mCurrLevel = MonoSingleton<NetServiceMgr>.instance.myCardDeck[MonoSingleton<MainMenuManager>.instance.currSelectIndex1].level;
		int calcOption  = 0;

		// Lets ClrCharacLevelup know it must reset and redraw the card list on exit.
		characLvUpRun = true;

		MonoSingleton<MainMenuManager>.instance.EnableSetTopMenu(false);
		MonoSingleton<MainMenuManager>.instance.EnableSetBottomMenu(false);

		pageNumObj[1].SetActive(false);
		MonoSingleton<MainMenuManager>.instance.characInfoSubPageNum = 8;
		pageNumObj[8].SetActive(true); // setting using...
		cardMakerObj.SetActive(true);
		MonoSingleton<MainMenuManager>.instance.cardMakerUpdate = true;

		lvUpLbl[0].text =  "LEVEL " + originLevel;
		lvUpLbl[1].text =  "" + mCurrLevel;

		// The difference is computed from the same getter at both levels, so it is 0 if the stat
		// did not change.
		calcOption = MonoSingleton<SysDataMgr>.instance.GetCharacAtk(MonoSingleton<MainMenuManager>.instance.currSelecCardID, mCurrLevel) - MonoSingleton<SysDataMgr>.instance.GetCharacAtk(MonoSingleton<MainMenuManager>.instance.currSelecCardID, originLevel);
		atkUpLbl[0].text = "" + MonoSingleton<SysDataMgr>.instance.GetCharacAtk(MonoSingleton<MainMenuManager>.instance.currSelecCardID, mCurrLevel);
		atkUpLbl[1].text = "(+ " + calcOption + ")";

		calcOption = MonoSingleton<SysDataMgr>.instance.GetCharacDef(MonoSingleton<MainMenuManager>.instance.currSelecCardID, mCurrLevel)- MonoSingleton<SysDataMgr>.instance.GetCharacDef(MonoSingleton<MainMenuManager>.instance.currSelecCardID, originLevel);
		defUpLbl[0].text = "" + MonoSingleton<SysDataMgr>.instance.GetCharacDef(MonoSingleton<MainMenuManager>.instance.currSelecCardID, mCurrLevel);
		defUpLbl[1].text = "(+ " + calcOption + ")";

		calcOption = MonoSingleton<SysDataMgr>.instance.GetCharacHp(MonoSingleton<MainMenuManager>.instance.currSelecCardID, mCurrLevel) - MonoSingleton<SysDataMgr>.instance.GetCharacHp(MonoSingleton<MainMenuManager>.instance.currSelecCardID, originLevel);
		hpUpLbl[0].text =  "" + MonoSingleton<SysDataMgr>.instance.GetCharacHp(MonoSingleton<MainMenuManager>.instance.currSelecCardID, mCurrLevel);
		hpUpLbl[1].text =  "(+ " + calcOption + ")";

		// The avoid values are cast to int for the difference, while the full value is printed on
		// the first label.
		calcOption = (int)MonoSingleton<SysDataMgr>.instance.GetCharacAvoid(MonoSingleton<MainMenuManager>.instance.currSelecCardID, mCurrLevel) - (int)MonoSingleton<SysDataMgr>.instance.GetCharacAvoid(MonoSingleton<MainMenuManager>.instance.currSelecCardID, originLevel);
		avdUpLbl[0].text = "" + MonoSingleton<SysDataMgr>.instance.GetCharacAvoid(MonoSingleton<MainMenuManager>.instance.currSelecCardID, mCurrLevel);
		avdUpLbl[1].text = "(+ " + calcOption + ")";

		calcOption = MonoSingleton<SysDataMgr>.instance.GetCharacCritical(MonoSingleton<MainMenuManager>.instance.currSelecCardID, mCurrLevel) - MonoSingleton<SysDataMgr>.instance.GetCharacCritical(MonoSingleton<MainMenuManager>.instance.currSelecCardID, originLevel);
		criUpLbl[0].text =  "" + MonoSingleton<SysDataMgr>.instance.GetCharacCritical(MonoSingleton<MainMenuManager>.instance.currSelecCardID, mCurrLevel);
		criUpLbl[1].text =  "(+ " + calcOption + ")";

		// Voice "022" when the new level equals the grade's cap, "021" otherwise.
		if(GetCardLevelLimit(MonoSingleton<NetServiceMgr>.instance.myCardDeck[MonoSingleton<MainMenuManager>.instance.currSelectIndex1].grade) == mCurrLevel)
		{
			MonoSingleton<SysDataMgr>.instance.PlayVoice(MonoSingleton<MainMenuManager>.instance.currSelecCardID, "022");
		}
		else
		{
			MonoSingleton<SysDataMgr>.instance.PlayVoice(MonoSingleton<MainMenuManager>.instance.currSelecCardID, "021");
		}

		NGUITools.PlaySound(levelUpFx);
	}


	public void CloseLevelUpCard ()
	{
		// level check in card stats limit
		if(GetCardLevelLimit(MonoSingleton<NetServiceMgr>.instance.myCardDeck[MonoSingleton<MainMenuManager>.instance.currSelectIndex1].grade) <= MonoSingleton<NetServiceMgr>.instance.myCardDeck[MonoSingleton<MainMenuManager>.instance.currSelectIndex1].level)
		{
			// At the cap there is nothing more to train: the menus are enabled, the result page
			// closes, and ClrCharacLevelup returns to the card view.
			MonoSingleton<MainMenuManager>.instance.EnableSetTopMenu(true);
			MonoSingleton<MainMenuManager>.instance.EnableSetBottomMenu(true);
			pageNumObj[8].SetActive(false);
			MonoSingleton<MainMenuManager>.instance.characInfoSubPageNum = 0;

			ClrCharacLevelup();

			MonoSingleton<SysDataMgr>.instance.checkTouchDelay = true;

			return;
		}

		// Below the cap, training restarts from the new stored experience with nothing pending.
		originCardExp = MonoSingleton<NetServiceMgr>.instance.myCardDeck[MonoSingleton<MainMenuManager>.instance.currSelectIndex1].cLvExp;
		currCardExp   = originCardExp;

		addTrainPoint = 0;
		CheckCharacExpGage();
		levelLbl.text = MonoSingleton<NetServiceMgr>.instance.myCardDeck[MonoSingleton<MainMenuManager>.instance.currSelectIndex1].level.ToString();
		// originLevel takes the preview level, so later minus steps stop at this level.
		originLevel = currLevel;
		oldLevelLbl.text = szLevelTxt + originLevel.ToString();

		MonoSingleton<MainMenuManager>.instance.characInfoSubPageNum = 1;
		MonoSingleton<MainMenuManager>.instance.cardResetUpdateDelayNum = 0;
		// Locked here and unlocked at the end of Return_LevelupPage.
		MonoSingleton<SysDataMgr>.instance.uiAllButtonLock = true;

		Return_LevelupPage();
	}


	/// <summary>
	/// Closes the result page, enables the menus, reopens the training page with the card maker at
	/// the training layout, and unlocks buttons.
	/// </summary>
	public void Return_LevelupPage ()
	{
		pageNumObj[8].SetActive(false);
		MonoSingleton<MainMenuManager>.instance.EnableSetTopMenu(true);
		MonoSingleton<MainMenuManager>.instance.EnableSetBottomMenu(true);

		pageNumObj[1].SetActive(true);
		cardMakerObj.transform.localPosition = new Vector3(-114, 30.5f, 0);
		cardMakerObj.transform.localScale    = new Vector3(0.72f, 0.8f, 1);

		MonoSingleton<SysDataMgr>.instance.uiAllButtonLock = false;
	}


	// ##### CARD EVOLUTION PAGE #####

	public void ReloadEvolvePage ()
	{
		// Re-enters the evolution page after a 0.3 s delay through OnClickEvoluSub, which reuses
		// the evolu* fields already set in NetServiceMgr.
		StartCoroutine(waitOnClickEvoluSub());
	}


	private IEnumerator waitOnClickEvoluSub ()
	{
		// The wait runs on this component, so the page does not reopen if the screen is destroyed
		// first.
		yield return new WaitForSeconds(0.3f);
		OnClickEvoluSub();
	}


	void OnClickEvoluSub ()
	{
		// The gold label is parsed before SetEvolWakePage resets it to 0 and is written back at
		// the end, so the shown cost survives the reload; a non-integer label throws here.
		int tGold = int.Parse(goldLbl2.text);

		OffMainPage();
		MonoSingleton<MainMenuManager>.instance.characInfoSubPageNum = 2;

		evoluSelecIndex = MonoSingleton<MainMenuManager>.instance.currSelectIndex1;
		pageNumObj[9].SetActive(true);		// using these variables...(number)

		// Grades from 3 up to one below MAX_CARD_GRADE use the awakening layout (type 1); lower
		// grades use evolution (type 0).
		if(MonoSingleton<NetServiceMgr>.instance.evoluCardGrade >= 3 && MonoSingleton<NetServiceMgr>.instance.evoluCardGrade < MonoSingleton<NetServiceMgr>.instance.MAX_CARD_GRADE)
		{
			SetEvolWakePage(1, 0);
		}
		else
		{
			SetEvolWakePage(0, 0);
		}

		MonoSingleton<MainMenuManager>.instance.chkMenuToolTipNum = 15;
		cardMakerObj.SetActive(true);
		cardMakerObj.transform.localPosition = new Vector3(-132, 73, 0);
		cardMakerObj.transform.localScale    = new Vector3(0.53f, 0.61f, 1.0f);

		cardMakerObj.GetComponent<CardMaker>().SetCardOpt(MonoSingleton<NetServiceMgr>.instance.evoluCardOpt[0],MonoSingleton<NetServiceMgr>.instance.evoluCardOpt[1],MonoSingleton<NetServiceMgr>.instance.evoluCardOpt[2]);
		MonoSingleton<SysDataMgr>.instance.PlayVoice(MonoSingleton<MainMenuManager>.instance.currSelecCardID, "023");

		if(MonoSingleton<PopupWinManager>.instance.informInfoPopupView[MonoSingleton<MainMenuManager>.instance.chkMenuToolTipNum] == 0)
		{
			MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.INFORM_MODE, POPUP_TYPE.CLR, MonoSingleton<MainMenuManager>.instance.chkMenuToolTipNum, 0, POPUP_REQ_LOCALE.MAIN_MENU, "", "TALK_MODE", true);

			MonoSingleton<MainMenuManager>.instance.chkMenuToolTipNum = 0;	// Reset
		}

		// Restores the cost saved at the top.
		goldLbl2.text = tGold.ToString();
	}


	public void OnClickEvolu ()
	{
		// Opens the evolution page for the selected card. It is refused when CheckCardDiscovering
		// reports the card's slot or the card is at MAX_CARD_GRADE. The card's ID, slot, grade,
		// subset, level and options are copied into NetServiceMgr.evolu*, which the page's other
		// methods read. Then the layout is picked, the card maker moved, and the material card
		// display rebuilt.
		if (MonoSingleton<PopupWinManager>.instance.GetPopupSet())
			return;

		// 토벌카드 업그레이드 불가일 경우에는 메뉴 진입 안함.
		if(MonoSingleton<NetServiceMgr>.instance.CheckCardDiscovering(MonoSingleton<NetServiceMgr>.instance.myCardDeck[MonoSingleton<MainMenuManager>.instance.currSelectIndex1].slot))
		{
			MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.DISCOVER_CARD, POPUP_TYPE.TOUCH, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU, "", "DISCOVER_CARD", true);
			return;
		}

		// max grade card
		if(MonoSingleton<NetServiceMgr>.instance.myCardDeck[MonoSingleton<MainMenuManager>.instance.currSelectIndex1].grade == MonoSingleton<NetServiceMgr>.instance.MAX_CARD_GRADE)
		{
			MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.NOT_EVOL, POPUP_TYPE.TOUCH, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU, "", "NOT_EVOL", true);
			return;
		}

		// data saved...
		OffMainPage();
		MonoSingleton<MainMenuManager>.instance.characInfoSubPageNum = 2;

		// Index into myCardDeck of the card being evolved; the material lists and the
		// master-change check read it.
		evoluSelecIndex      = MonoSingleton<MainMenuManager>.instance.currSelectIndex1;

		MonoSingleton<NetServiceMgr>.instance.evoluCardOpt[0] = 0;
		MonoSingleton<NetServiceMgr>.instance.evoluCardOpt[1] = 0;
		MonoSingleton<NetServiceMgr>.instance.evoluCardOpt[2] = 0;

		// Both selection and evolu* fields now name the same card.
		MonoSingleton<MainMenuManager>.instance.currSelecCardID  = MonoSingleton<NetServiceMgr>.instance.myCardDeck[evoluSelecIndex].id.ToString();
		MonoSingleton<NetServiceMgr>.instance.evoluCardID    = MonoSingleton<NetServiceMgr>.instance.myCardDeck[evoluSelecIndex].id;
		MonoSingleton<NetServiceMgr>.instance.evoluCardSlot  = MonoSingleton<NetServiceMgr>.instance.myCardDeck[evoluSelecIndex].slot;
		MonoSingleton<NetServiceMgr>.instance.evoluCardGrade = MonoSingleton<NetServiceMgr>.instance.myCardDeck[evoluSelecIndex].grade;
		MonoSingleton<NetServiceMgr>.instance.evoluCardSubset= MonoSingleton<SysDataMgr>.instance.GetCharacSubset(MonoSingleton<NetServiceMgr>.instance.myCardDeck[evoluSelecIndex].id.ToString());
		MonoSingleton<NetServiceMgr>.instance.evoluCardLevel = MonoSingleton<NetServiceMgr>.instance.myCardDeck[evoluSelecIndex].level;

		MonoSingleton<NetServiceMgr>.instance.evoluCardOpt[0] = MonoSingleton<NetServiceMgr>.instance.myCardDeck[evoluSelecIndex].opt1;
		MonoSingleton<NetServiceMgr>.instance.evoluCardOpt[1] = MonoSingleton<NetServiceMgr>.instance.myCardDeck[evoluSelecIndex].opt2;
		MonoSingleton<NetServiceMgr>.instance.evoluCardOpt[2] = MonoSingleton<NetServiceMgr>.instance.myCardDeck[evoluSelecIndex].opt3;

		pageNumObj[9].SetActive(true);		// using these variables...(number)

		// setting...
		if(MonoSingleton<NetServiceMgr>.instance.evoluCardGrade >= 3 && MonoSingleton<NetServiceMgr>.instance.evoluCardGrade < MonoSingleton<NetServiceMgr>.instance.MAX_CARD_GRADE)
		{
			SetEvolWakePage(1, 0);
		}
		else
		{
			SetEvolWakePage(0, 0);
		}

		MonoSingleton<MainMenuManager>.instance.chkMenuToolTipNum = 15;
		cardMakerObj.SetActive(true);
		cardMakerObj.transform.localPosition = new Vector3(-132, 73, 0);
		cardMakerObj.transform.localScale    = new Vector3(0.53f, 0.61f, 1.0f);
		cardMakerObj.GetComponent<CardMaker>().SetCardOpt(MonoSingleton<NetServiceMgr>.instance.evoluCardOpt[0],MonoSingleton<NetServiceMgr>.instance.evoluCardOpt[1],MonoSingleton<NetServiceMgr>.instance.evoluCardOpt[2]);

		// A card cannot be its own material, so a material slot equal to the evolving slot is
		// cleared.
		if(MonoSingleton<NetServiceMgr>.instance.materialCardSlot > 0 && MonoSingleton<NetServiceMgr>.instance.evoluCardSlot == MonoSingleton<NetServiceMgr>.instance.materialCardSlot)
		{
			MonoSingleton<NetServiceMgr>.instance.materialCardSlot = 0;
		}
		// Creates or refreshes the material card and sets the layout and cost from it.
		MakeMaterialCard();

		MonoSingleton<SysDataMgr>.instance.PlayVoice(MonoSingleton<MainMenuManager>.instance.currSelecCardID, "023");
		if(MonoSingleton<PopupWinManager>.instance.informInfoPopupView[MonoSingleton<MainMenuManager>.instance.chkMenuToolTipNum] == 0)
		{
			MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.INFORM_MODE, POPUP_TYPE.CLR, MonoSingleton<MainMenuManager>.instance.chkMenuToolTipNum, 0, POPUP_REQ_LOCALE.MAIN_MENU, "", "TALK_MODE", true);

			MonoSingleton<MainMenuManager>.instance.chkMenuToolTipNum = 0;	// Reset
		}
	}


	/// <summary>
	/// Resulting grade is the higher of the evolving card's and the material's grade, plus one.
	/// Example: 3 and 2 give 4.
	/// </summary>
	int GetNextCardGrade ()
	{
		int currGrade;

		currGrade = MonoSingleton<NetServiceMgr>.instance.evoluCardGrade;

		if(currGrade < MonoSingleton<NetServiceMgr>.instance.materialCardGrade)
			currGrade = MonoSingleton<NetServiceMgr>.instance.materialCardGrade;

		currGrade++;

		return currGrade;
	}


	/// <summary>
	/// Gold cost by resulting grade, found with the same rule as GetNextCardGrade; grades outside
	/// 2..7 cost 0. Example: evolving grade 3 with a grade 4 material gives grade 5, so 30000.
	/// </summary>
	int GetReqEvolGold ()
	{
		int currGrade;

		currGrade = MonoSingleton<NetServiceMgr>.instance.evoluCardGrade;

		if(currGrade < MonoSingleton<NetServiceMgr>.instance.materialCardGrade)
			currGrade = MonoSingleton<NetServiceMgr>.instance.materialCardGrade;

		currGrade++;

		// Without a material, materialCardGrade is 0 after DeleteMaterialCard, so the evolving
		// grade alone decides.
		switch(currGrade)
		{
			case 2 : return 2000;
			case 3 : return 5000;
			case 4 : return 10000;
			case 5 : return 30000;
			case 6 : return 50000;
			case 7 : return 100000;
		}
		return 0;
	}


	/// <summary>
	/// Sets labels for the evolution (mType 0) or awakening (mType 1) layout and writes mGold into
	/// the gold label. The type is stored in MainMenuManager.evoluSelectType, which OnClickEvolRun
	/// and OnClickWakeMaterial branch on.
	/// </summary>
	void SetEvolWakePage (byte mType, int mGold)
	{
		MonoSingleton<MainMenuManager>.instance.evoluSelectType = mType;

		// Evolution needs no stone, so the stone sprite and count are hidden.
		if(mType == 0)
		{
			clrLbl2.text      = MonoSingleton<SysDataMgr>.instance.GetLocalText(35);
			titleLbl2.text    = MonoSingleton<SysDataMgr>.instance.GetLocalText(109);
			runLbl2.text      = MonoSingleton<SysDataMgr>.instance.GetLocalText(35);
			materialSpr2.gameObject.SetActive(false);
			reqLbl2.gameObject.SetActive(true);
			reqLbl2Bg.color   = Color.black;
			materialInfLbl.text = MonoSingleton<SysDataMgr>.instance.GetLocalText(115);
			stoneCountLbl.gameObject.SetActive(false);
		}
		else
		{
			// Stone ID follows whichever card, evolving or material, has the higher grade.
			int mStoneID = GetMaterialStoneID();

			clrLbl2.text      = MonoSingleton<SysDataMgr>.instance.GetLocalText(111);
			titleLbl2.text    = MonoSingleton<SysDataMgr>.instance.GetLocalText(114);
			runLbl2.text      = MonoSingleton<SysDataMgr>.instance.GetLocalText(111);
			reqLbl2.gameObject.SetActive(false);
			reqLbl2Bg.color   = Color.white;

			// Recomputes materialStoneCount and the icon; the count checked below depends on it.
			SetWakeMaterialStone();

			materialInfLbl.text = MonoSingleton<SysDataMgr>.instance.GetItemName(mStoneID);

			// materialStoneCount is 0 or 1, so this only tests whether the stone is owned; the
			// owned quantity comes from GetTotal_WakeMaterialStone.
			if(MonoSingleton<NetServiceMgr>.instance.materialStoneCount >= 1)
			{
				materialSpr2.gameObject.SetActive(true);
				stoneCountLbl.gameObject.SetActive(true);
				stoneCountLbl.text = GetTotal_WakeMaterialStone(mStoneID) + "/1";
			}
			else
			{
				reqLbl2.gameObject.SetActive(true);
				materialSpr2.gameObject.SetActive(true);
				stoneCountLbl.gameObject.SetActive(false);
			}
		}

		goldLbl2.text   = "" + mGold;
	}


	// set evol material
	void SetEvolMaterialCard ()
	{
		// Builds the evolution material list: other cards with the same character ID, grade 3 or
		// lower, not locked, not in a deck and accepted by CheckAllEnableCard. Matches are packed
		// from index 0 into materialCard and counted; with two or more the list is sorted by
		// cardSortDat[1].
		int i;
		int newpos = 0;

		int mCharacID   = MonoSingleton<NetServiceMgr>.instance.myCardDeck[evoluSelecIndex].id;
		int mOrgCharSlot= MonoSingleton<NetServiceMgr>.instance.evoluCardSlot;

		for(i = 0; i < MonoSingleton<NetServiceMgr>.instance.myCardDeckTotalCnt; i++)
		{
			// The slot test excludes the evolving card itself; matching ID is why
			// OnClickMasterChangeMaterial can swap roles without swapping the ID.
			if(MonoSingleton<NetServiceMgr>.instance.myCardDeck[i].slot != mOrgCharSlot
			   && MonoSingleton<NetServiceMgr>.instance.myCardDeck[i].id == mCharacID
			   && MonoSingleton<NetServiceMgr>.instance.myCardDeck[i].grade <= 3
			   && !MonoSingleton<NetServiceMgr>.instance.CheckCardLock(MonoSingleton<NetServiceMgr>.instance.myCardDeck[i].slot)
			   && !MonoSingleton<NetServiceMgr>.instance.CheckDeckSet(MonoSingleton<NetServiceMgr>.instance.myCardDeck[i].slot)
			   && MonoSingleton<NetServiceMgr>.instance.CheckAllEnableCard(MonoSingleton<NetServiceMgr>.instance.myCardDeck[i].slot)) // 현재 태그.팝업 정보가 부정확 하여 , 사용 가능한 카드로 체크 하는 조건 추가[13.07.25]
			{
				MonoSingleton<NetServiceMgr>.instance.materialCard[newpos] = MonoSingleton<NetServiceMgr>.instance.myCardDeck[i];
				newpos++;
			}
		}

		MonoSingleton<NetServiceMgr>.instance.materialCardTotalCnt = newpos;

		// A single card needs no sort.
		if(MonoSingleton<NetServiceMgr>.instance.materialCardTotalCnt > 1)
		{
			MonoSingleton<NetServiceMgr>.instance.SortMaterialCardInven(MonoSingleton<NetServiceMgr>.instance.cardSortDat[1]);
		}
	}


	// set wake material
	void SetWakeMaterialCard ()
	{
		// Builds the awakening material list with the same filters as SetEvolMaterialCard but a
		// grade window: grade 3 accepts 1–3, any other grade accepts 4–6.
		int i;
		int newpos = 0;

		int mCharacID   = MonoSingleton<NetServiceMgr>.instance.myCardDeck[evoluSelecIndex].id;
		int mOrgCharSlot= MonoSingleton<NetServiceMgr>.instance.evoluCardSlot;

		int mGrade      = MonoSingleton<NetServiceMgr>.instance.evoluCardGrade;
		int mGradeLow   = 0;
		int mGradeHigh  = 0;

		// Keeps the evolving card's second and third options in currCardOpt2 and currCardOpt3 in
		// NetServiceMgr.
		MonoSingleton<NetServiceMgr>.instance.currCardOpt2 = MonoSingleton<NetServiceMgr>.instance.evoluCardOpt[1];
		MonoSingleton<NetServiceMgr>.instance.currCardOpt3 = MonoSingleton<NetServiceMgr>.instance.evoluCardOpt[2];

		// Example: an evolving card of grade 4 accepts materials of grade 4, 5 or 6.
		if(mGrade == 3)
		{
			mGradeLow  = 1;
			mGradeHigh = 3;
		}
		else
		{
			mGradeLow  = 4;
			mGradeHigh = 6;
		}

		for(i = 0; i < MonoSingleton<NetServiceMgr>.instance.myCardDeckTotalCnt; i++)
		{
			if(MonoSingleton<NetServiceMgr>.instance.myCardDeck[i].slot != mOrgCharSlot
			   && MonoSingleton<NetServiceMgr>.instance.myCardDeck[i].id == mCharacID
			   && MonoSingleton<NetServiceMgr>.instance.myCardDeck[i].grade >= mGradeLow
			   && MonoSingleton<NetServiceMgr>.instance.myCardDeck[i].grade <= mGradeHigh
			   && !MonoSingleton<NetServiceMgr>.instance.CheckCardLock(MonoSingleton<NetServiceMgr>.instance.myCardDeck[i].slot)
			   && !MonoSingleton<NetServiceMgr>.instance.CheckDeckSet(MonoSingleton<NetServiceMgr>.instance.myCardDeck[i].slot)
			   && MonoSingleton<NetServiceMgr>.instance.CheckAllEnableCard(MonoSingleton<NetServiceMgr>.instance.myCardDeck[i].slot)) // 현재 태그.팝업 정보가 부정확 하여 , 사용 가능한 카드로 체크 하는 조건 추가[13.07.25]
			{
				MonoSingleton<NetServiceMgr>.instance.materialCard[newpos] = MonoSingleton<NetServiceMgr>.instance.myCardDeck[i];
				newpos++;
			}
		}

		MonoSingleton<NetServiceMgr>.instance.materialCardTotalCnt = newpos;

		if(MonoSingleton<NetServiceMgr>.instance.materialCardTotalCnt > 1)
		{
			MonoSingleton<NetServiceMgr>.instance.SortMaterialCardInven(MonoSingleton<NetServiceMgr>.instance.cardSortDat[1]);
		}
	}


	// set wake item icon
	void SetWakeMaterialStone ()
	{
		// Resets stone slot and count, shows the stone icon, then takes the first inventory entry
		// of that item with a count above 0. Its slot is kept and the count becomes 1; with no
		// such entry both stay 0.
		int mStoneID = GetMaterialStoneID();
		int i;

		MonoSingleton<NetServiceMgr>.instance.materialStoneSlot  = 0;
		MonoSingleton<NetServiceMgr>.instance.materialStoneCount = 0;

		// The sprite name is the numeric stone ID; OnClickEvolRun and OnClickMaterialIcon parse it
		// back with int.Parse.
		materialSpr2.spriteName = mStoneID.ToString();

		// Stops at the first match, so materialStoneCount never goes above 1.
		for(i = 0; i < MonoSingleton<NetServiceMgr>.instance.materialInven.Length; i++)
		{
			if(MonoSingleton<NetServiceMgr>.instance.materialInven[i].itemcode == mStoneID
			   && MonoSingleton<NetServiceMgr>.instance.materialInven[i].count > 0)
			{
				MonoSingleton<NetServiceMgr>.instance.materialStoneSlot = MonoSingleton<NetServiceMgr>.instance.materialInven[i].slot;
				MonoSingleton<NetServiceMgr>.instance.materialStoneCount++;
				break;
			}
		}
	}


	// total wake item icon
	int GetTotal_WakeMaterialStone (int mStoneID)
	{
		// Count of the first inventory entry with this item code and a count above 0; 0 when there
		// is none.
		int total = 0;
		int i;

		for(i = 0; i < MonoSingleton<NetServiceMgr>.instance.materialInven.Length; i++)
		{
			if(MonoSingleton<NetServiceMgr>.instance.materialInven[i].itemcode == mStoneID
			   && MonoSingleton<NetServiceMgr>.instance.materialInven[i].count > 0)
			{
				total = MonoSingleton<NetServiceMgr>.instance.materialInven[i].count;
				break;
			}
		}
		return total;
	}


	int GetMaterialStoneID ()
	{
		// Chooses the stone from the evolving card, or from the material when a material is chosen
		// and has the higher grade. The subset maps to a base ID, and subsets not listed give 0.
		// The grade adds an offset: 3 adds 0, 4 adds 17, 5 adds 34, 6 adds 51, and any other grade
		// adds nothing. Example: subset 5 at grade 4 gives 500003 + 17 = 500020.
		int mStoneID = 0;
		int mSubset  = 0;
		int mCardGrade = 0;

		// A material slot of 0 means no material is chosen.
		if(MonoSingleton<NetServiceMgr>.instance.materialCardSlot == 0)
		{
			mSubset  = MonoSingleton<NetServiceMgr>.instance.evoluCardSubset;
			mCardGrade = MonoSingleton<NetServiceMgr>.instance.evoluCardGrade;
		}
		else if(MonoSingleton<NetServiceMgr>.instance.evoluCardGrade >= MonoSingleton<NetServiceMgr>.instance.materialCardGrade)
		{
			mSubset  = MonoSingleton<NetServiceMgr>.instance.evoluCardSubset;
			mCardGrade = MonoSingleton<NetServiceMgr>.instance.evoluCardGrade;
		}
		else
		{
			mSubset  = MonoSingleton<NetServiceMgr>.instance.materialCardSubset;
			mCardGrade = MonoSingleton<NetServiceMgr>.instance.materialCardGrade;
		}

		// Subsets without a case leave mStoneID at 0.
		switch(mSubset)
		{
			case 1  : mStoneID = 500001; break;
			case 3  : mStoneID = 500002; break;
			case 5  : mStoneID = 500003; break;
			case 6  : mStoneID = 500004; break;
			case 8  : mStoneID = 500005; break;
			case 10 : mStoneID = 500006; break;
			case 11 : mStoneID = 500007; break;
			case 12 : mStoneID = 500008; break;
			case 13 : mStoneID = 500009; break;
			case 14 : mStoneID = 500010; break;
			case 16 : mStoneID = 500011; break;
			case 18 : mStoneID = 500012; break;
			case 19 : mStoneID = 500013; break;
			case 20 : mStoneID = 500014; break;
			case 21 : mStoneID = 500015; break;
			case 23 : mStoneID = 500016; break;
			case 24 : mStoneID = 500017; break;
		}

		// Grade 3 keeps the base ID.
		if(mCardGrade == 3)
		{
		}
		else if(mCardGrade == 4)
		{
			mStoneID = mStoneID + 17;
		}
		else if(mCardGrade == 5)
		{
			mStoneID = mStoneID + 34;
		}
		else if(mCardGrade == 6)
		{
			mStoneID = mStoneID + 51;
		}
		return mStoneID;
	}


	/// <summary>
	/// Only acts when an object named "MaterialCard" exists in the scene. It destroys that object
	/// and clears the material slot, grade, level and options plus the cached reference. The
	/// material subset is not cleared.
	/// </summary>
	void DeleteMaterialCard()
	{
		// GameObject.Find searches the whole scene, so any object with this name counts.
		if(GameObject.Find("MaterialCard"))
		{
			Destroy(GameObject.Find("MaterialCard"));
			MonoSingleton<NetServiceMgr>.instance.materialCardSlot = 0;
			MonoSingleton<NetServiceMgr>.instance.materialCardGrade = 0;
			MonoSingleton<NetServiceMgr>.instance.materialCardLevel = 0;
			MonoSingleton<NetServiceMgr>.instance.materialCardOpt[0] = 0;
			MonoSingleton<NetServiceMgr>.instance.materialCardOpt[1] = 0;
			MonoSingleton<NetServiceMgr>.instance.materialCardOpt[2] = 0;
			mMaterialCardObj = null;
		}
	}


	/// <summary>
	/// Reloads the main card art after the evolving card changed.
	/// </summary>
	void ResetChangeMasterCard()
	{
		StartCoroutine(cardMakerObj.GetComponent<CardMaker>().LoadCardBundle());
	}


	public void OnClickMasterChangeMaterial()
	{
		// Swaps the evolving card and the material card. It is refused with no material, or when
		// the card at evoluSelecIndex is in a deck or has regEpoc == 1, each with its own popup.
		// Slot, grade, subset, level and options are swapped through locals. Both card makers then
		// reload their art. evoluCardID stays, since material candidates always share the evolving
		// card's ID.
		bool chkState;

		if (MonoSingleton<PopupWinManager>.instance.GetPopupSet2())
			return;

		if(MonoSingleton<NetServiceMgr>.instance.materialCardSlot == 0)
			return;

		// Is there the card in set deck condition?
		chkState = MonoSingleton<NetServiceMgr>.instance.CheckDeckSet(MonoSingleton<NetServiceMgr>.instance.myCardDeck[evoluSelecIndex].slot);

		// A card in a deck cannot become the material.
		if(chkState == true)
		{
			MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.DECK_SET_CARD, POPUP_TYPE.TOUCH, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU, "", "DECK_SET_CARD", true);
			return;
		}

		// 카드 보호 설정 확인[13.07.26]
		if(MonoSingleton<NetServiceMgr>.instance.myCardDeck[evoluSelecIndex].regEpoc == 1)
		{
			// regEpoc == 1 is treated as locked here.
			MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.DECK_SET_CARD_LOCK, POPUP_TYPE.TOUCH, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU, "", "DECK_SET_CARD_LOCK", true);
			return;
		}

		// Saved before the evolving fields are overwritten below.
		int orgCharSlot     = MonoSingleton<NetServiceMgr>.instance.evoluCardSlot;
		int orgCardGrade    = MonoSingleton<NetServiceMgr>.instance.evoluCardGrade;
		int orgCharSubset   = MonoSingleton<NetServiceMgr>.instance.evoluCardSubset;
		int orgCardLevel    = MonoSingleton<NetServiceMgr>.instance.evoluCardLevel;

		int orgCardOpt1 = MonoSingleton<NetServiceMgr>.instance.evoluCardOpt[0];
		int orgCardOpt2 = MonoSingleton<NetServiceMgr>.instance.evoluCardOpt[1];
		int orgCardOpt3 = MonoSingleton<NetServiceMgr>.instance.evoluCardOpt[2];


		// The material's values move into the evolving fields.
		MonoSingleton<NetServiceMgr>.instance.evoluCardSlot  = MonoSingleton<NetServiceMgr>.instance.materialCardSlot;
		MonoSingleton<NetServiceMgr>.instance.evoluCardGrade = MonoSingleton<NetServiceMgr>.instance.materialCardGrade;
		MonoSingleton<NetServiceMgr>.instance.evoluCardSubset= MonoSingleton<NetServiceMgr>.instance.materialCardSubset;
		MonoSingleton<NetServiceMgr>.instance.evoluCardLevel = MonoSingleton<NetServiceMgr>.instance.materialCardLevel;

		MonoSingleton<NetServiceMgr>.instance.evoluCardOpt[0]    = MonoSingleton<NetServiceMgr>.instance.materialCardOpt[0];
		MonoSingleton<NetServiceMgr>.instance.evoluCardOpt[1]    = MonoSingleton<NetServiceMgr>.instance.materialCardOpt[1];
		MonoSingleton<NetServiceMgr>.instance.evoluCardOpt[2]    = MonoSingleton<NetServiceMgr>.instance.materialCardOpt[2];


		MonoSingleton<NetServiceMgr>.instance.materialCardSlot  = orgCharSlot;
		MonoSingleton<NetServiceMgr>.instance.materialCardGrade = orgCardGrade;
		MonoSingleton<NetServiceMgr>.instance.materialCardSubset= orgCharSubset;
		MonoSingleton<NetServiceMgr>.instance.materialCardLevel = orgCardLevel;

		MonoSingleton<NetServiceMgr>.instance.materialCardOpt[0]    = orgCardOpt1;
		MonoSingleton<NetServiceMgr>.instance.materialCardOpt[1]    = orgCardOpt2;
		MonoSingleton<NetServiceMgr>.instance.materialCardOpt[2]    = orgCardOpt3;

		// Main card reload; the material clone reloads below if it still exists.
		StartCoroutine(cardMakerObj.GetComponent<CardMaker>().LoadCardBundle());

		mMaterialCardObj = GameObject.Find("MaterialCard");
		if(mMaterialCardObj != null)
		{
			StartCoroutine(mMaterialCardObj.GetComponent<CardMaker>().LoadCardBundle());
		}
	}


	/// <summary>
	/// Removes the chosen material. Below grade 3 the evolution layout is redrawn with cost 0; at
	/// grade 3 and above only the gold label is zeroed. Then the stone is recomputed, since the
	/// removed material's grade no longer counts.
	/// </summary>
	public void OnClickDeleteMaterialCard()
	{
		if (MonoSingleton<PopupWinManager>.instance.GetPopupSet2())
			return;

		if(GameObject.Find("MaterialCard") == null)		return;

		DeleteMaterialCard();
		// Same layout choice as entering the page without a material.
		if(MonoSingleton<NetServiceMgr>.instance.evoluCardGrade < 3)
		{
			SetEvolWakePage(0, 0);
		}
		else
		{
			goldLbl2.text = "0";
		}
		// Stone ID and owned state may change once the material no longer counts.
		SetWakeMaterialStone();
	}


	/// <summary>
	/// The main-card list (masterCardSelect true) opens sort popup CARD_SORT6. The material list
	/// opens CARD_SORT2, or NOT_SORT when it holds one card.
	/// </summary>
	public void OnSortMaterialCard()
	{
		if (MonoSingleton<PopupWinManager>.instance.GetPopupSet())
			return;

		// masterCardSelect is set by SetMasterCardList and cleared by SetMaterialCardList and
		// ClrEvolu.
		if(MonoSingleton<NetServiceMgr>.instance.masterCardSelect == true)
		{
			MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.CARD_SORT6, POPUP_TYPE.CLR, 0 ,0, POPUP_REQ_LOCALE.MAIN_MENU, "", "", true);
		}
		else
		{
			// card count is 1
			if(MonoSingleton<NetServiceMgr>.instance.materialCardTotalCnt == 1)
			{
				MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.NOT_SORT, POPUP_TYPE.TOUCH, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU, "", "NOT_SORT", true);
				return;
			}
			MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.CARD_SORT2, POPUP_TYPE.CLR, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU, "", "", true);
		}
	}


	/// <summary>
	/// Leaves the evolution page: clears the main-card selection mode and the material card, closes
	/// the page, and returns to the card view with a redraw. Without a pending reset the selection
	/// ID is refreshed from currSelectIndex1. With resetCardMgr set (as after an evolution result)
	/// the card scroll is rebuilt instead.
	/// </summary>
	public void ClrEvolu ()
	{
		if (MonoSingleton<PopupWinManager>.instance.GetPopupSet())
			return;

		// Cleared first so a later list opening starts in material mode.
		MonoSingleton<NetServiceMgr>.instance.masterCardSelect = false;
		DeleteMaterialCard();

		pageNumObj[9].SetActive(false);

		OnMainPage(true);

		// resetCardMgr is set by LateUpdate after an evolution or release result.
		if(MonoSingleton<NetServiceMgr>.instance.resetCardMgr == false)
		{
			MonoSingleton<MainMenuManager>.instance.currSelecCardID = MonoSingleton<NetServiceMgr>.instance.myCardDeck[MonoSingleton<MainMenuManager>.instance.currSelectIndex1].id.ToString();
			MonoSingleton<MainMenuManager>.instance.SetActiveCardScrMgr(true);
		}
		else
		{
			MonoSingleton<MainMenuManager>.instance.ResetCardScrMgr();
			MonoSingleton<MainMenuManager>.instance.cardMakerUpdate = true;
		}
	}


	/// <summary>
	/// Plays the evolution result: zeroes the gold label, unlocks buttons and marks an effect as
	/// playing. It spawns the evolution effect prefab at a fixed pose and fades the material clone
	/// to alpha 0 over one second. The clone is then destroyed, and one second later CARD_DETAIL2
	/// opens with the main card maker as its object.
	/// </summary>
	IEnumerator StartCardEvoluAnim ()
	{
		goldLbl2.text = "0";

		// Unlocks what OnClickEvolRun locked before sending.
		MonoSingleton<SysDataMgr>.instance.uiAllButtonLock = false;
		MonoSingleton<SysDataMgr>.instance.fxAnimScenePlaying = true;

		GameObject mEffObj = MonoSingleton<CommonFunction>.instance.GetResPrefab("UIEff/CardEvoluEff");
		mEffObj.transform.position = new Vector3(1.7f, 0.77f, -2);
		mEffObj.transform.rotation = Quaternion.Euler(new Vector3(-84.2f, -180, -180));

		// Fades the clone kept in mMaterialCardObj.
		TweenAlpha.Begin(mMaterialCardObj, 1.0f, 0);

		yield return new WaitForSeconds(1.0f);
		// Also clears the material fields in NetServiceMgr.
		DeleteMaterialCard();

		yield return new WaitForSeconds(1.0f);
		// The detail popup reads characDetailObj, so it is set before opening.
		MonoSingleton<PopupWinManager>.instance.characDetailObj = cardMakerObj;
		MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.CARD_DETAIL2, POPUP_TYPE.NONE, 0 ,0, POPUP_REQ_LOCALE.MAIN_MENU, "", "", false);
	}


	// ##### COMMON TOUCH BUTTON EVENT #####
	// 각가 종류의 진화 동작 실행
	public void OnClickEvolRun()
	{
		// Runs the chosen evolution or awakening. It needs a material card and enough gold for
		// GetReqEvolGold, and each failure shows a popup. Buttons lock before sending and stay
		// locked until StartCardEvoluAnim. The target grade is stored in retCardGrade, which
		// LateUpdate writes into the card when deleteTableView2 is set. Evolution sends
		// SendGradeUpCard; awakening also needs the stone and sends SendRankUpCard.
		if (MonoSingleton<PopupWinManager>.instance.GetPopupSet2()
			|| MonoSingleton<SysDataMgr>.instance.uiAllButtonLock == true)
			return;

		// No material chosen.
		if(MonoSingleton<NetServiceMgr>.instance.materialCardSlot == 0)
		{
			MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.NO_CARD, POPUP_TYPE.TOUCH, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU, "", "NO_CARD", true);
			return;
		}

		// gold not enough
		if(GetReqEvolGold() > MonoSingleton<NetServiceMgr>.instance.userProperty.gold)
		{
			// Not enough gold; nothing is locked yet.
			MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.GOLD_NO, POPUP_TYPE.TOUCH, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU, "", "GOLD_NO", true);
			return;
		}

		// Locked from here until the result animation or the missing-stone path below.
		MonoSingleton<SysDataMgr>.instance.uiAllButtonLock = true;

		if(MonoSingleton<MainMenuManager>.instance.evoluSelectType == 0)
		{
			// Stored before the send so it is ready when the result arrives.
			MonoSingleton<NetServiceMgr>.instance.retCardGrade = GetNextCardGrade();
			MonoSingleton<NetServiceMgr>.instance.SendGradeUpCard();
		}
		else
		{
			// Missing stone: unlock again and pass the stone ID, parsed from the sprite name, to
			// the popup.
			if(MonoSingleton<NetServiceMgr>.instance.materialStoneCount == 0)
			{
				MonoSingleton<SysDataMgr>.instance.uiAllButtonLock = false;
				MonoSingleton<PopupWinManager>.instance.evolveStoneID = int.Parse(materialSpr2.spriteName);

				MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.NO_WAKE_STONE, POPUP_TYPE.TOUCH, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU, "", "NO_WAKE_STONE", true);
				return;
			}

			MonoSingleton<NetServiceMgr>.instance.retCardGrade = GetNextCardGrade();
			MonoSingleton<NetServiceMgr>.instance.SendRankUpCard();
		}
	}


	/// <summary>
	/// Opens the list for choosing another main card. It needs more than one card in the inventory.
	/// The material clone is moved to y 1000 instead of destroyed, so ClrMaterialCardList can bring
	/// it back to y 73. The whole inventory is copied into masterCard and sorted by cardSortDat[5]
	/// before the list opens.
	/// </summary>
	public void OnClickChangeMasterCard()
	{
		if (MonoSingleton<PopupWinManager>.instance.GetPopupSet2() || MonoSingleton<SysDataMgr>.instance.uiAllButtonLock == true)
			return;

		// With a single card there is nothing to change to.
		if(MonoSingleton<NetServiceMgr>.instance.myCardDeckTotalCnt == 1)
			return;

		MonoSingleton<SysDataMgr>.instance.uiAllButtonLock = true;

		// Only a chosen material has a clone to move.
		if(MonoSingleton<NetServiceMgr>.instance.materialCardSlot > 0)
		{
			GameObject.Find("MaterialCard").transform.SetLocalPositionY(1000);
		}

		// Copies the first myCardDeckTotalCnt entries; masterCard must hold at least that many.
		for(int i = 0; i < MonoSingleton<NetServiceMgr>.instance.myCardDeckTotalCnt; i++)
		{
			MonoSingleton<NetServiceMgr>.instance.masterCard[i] = MonoSingleton<NetServiceMgr>.instance.myCardDeck[i];
		}

		MonoSingleton<NetServiceMgr>.instance.masterCardTotalCnt = MonoSingleton<NetServiceMgr>.instance.myCardDeckTotalCnt;
		MonoSingleton<NetServiceMgr>.instance.SortMasterCardInven(MonoSingleton<NetServiceMgr>.instance.cardSortDat[5]);

		SetMasterCardList();
	}


	/// <summary>
	/// Opens the material list when no material is chosen yet. The candidate list is built
	/// according to the page type, and if it comes out empty the NO_MATERIAL_CARD yes/no popup
	/// shows instead.
	/// </summary>
	public void OnClickWakeMaterial()
	{
		if (MonoSingleton<PopupWinManager>.instance.GetPopupSet2() || MonoSingleton<NetServiceMgr>.instance.materialCardSlot > 0)
			return;

		// Type 0 is evolution, type 1 awakening, as set by SetEvolWakePage.
		if(MonoSingleton<MainMenuManager>.instance.evoluSelectType == 0)
		{
			SetEvolMaterialCard();
		}
		else
		{
			SetWakeMaterialCard();
		}

		// Both builders set materialCardTotalCnt.
		if(MonoSingleton<NetServiceMgr>.instance.materialCardTotalCnt == 0)
		{
			MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.NO_MATERIAL_CARD, POPUP_TYPE.YES_NO, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU, "", "NO_MATERIAL_CARD", true);
			return;
		}

		SetMaterialCardList();
	}


	public void OnClickWakeMaterStone()
	{
		if (MonoSingleton<PopupWinManager>.instance.GetPopupSet2() || MonoSingleton<MainMenuManager>.instance.evoluSelectType == 0)
			return;

		if(MonoSingleton<NetServiceMgr>.instance.materialStoneCount == 0)
			return;
	}


	/// <summary>
	/// Shows the shared list in main-card mode. It swaps page 9 for page 10, sets the panel
	/// rectangle and "owned/capacity" count label, and uses local text 40 as title. On a later
	/// visit (initList true) the list is rebuilt and repositioned a frame later; on the first visit
	/// only the scroll bar and position are set. Buttons locked by OnClickChangeMasterCard are
	/// unlocked at the end.
	/// </summary>
	void SetMasterCardList ()
	{
		// Tells the list and sort handlers that a tap picks a new main card.
		MonoSingleton<NetServiceMgr>.instance.masterCardSelect = true;

		pageNumObj[9].SetActive(false);
		cardMakerObj.SetActive(false);

		pageNumObj[10].SetActive(true);
		listPanel[1].SetActive(true);

		// Same rectangle as the material list and the album.
		listPanel[1].GetComponent<UIPanel>().SetRect(230, -243, 460, 486);
		materialCardCntLbl.text = "" + MonoSingleton<NetServiceMgr>.instance.myCardDeckTotalCnt + "/" + MonoSingleton<NetServiceMgr>.instance.userData.cardIVCnt;
		selecCardLbl.text = MonoSingleton<SysDataMgr>.instance.GetLocalText(40);

		// The list was torn down before, so it needs InitList and a delayed reposition.
		if(initList == true)
		{
			listPanel[1].GetComponent<InfiniteListPopulator>().InitList();
			StartCoroutine(ResetList1(2));
		}
		else
		{
			listPanel[1].GetComponent<InfiniteListPopulator>().scrollIndicator = scrollBar[(int)ScrollBarNumber.evolveCharacter];
			ResetListPanelPos(2);
		}
		MonoSingleton<SysDataMgr>.instance.uiAllButtonLock = false;
	}


	/// <summary>
	/// Shows the shared list in material mode with the "candidates/owned" count and a fixed title,
	/// then removes any material clone still shown. The rebuild rule on initList is the same as in
	/// SetMasterCardList.
	/// </summary>
	void SetMaterialCardList ()
	{
		MonoSingleton<NetServiceMgr>.instance.masterCardSelect = false;

		pageNumObj[9].SetActive(false);
		cardMakerObj.SetActive(false);

		pageNumObj[10].SetActive(true);
		listPanel[1].SetActive(true);

		listPanel[1].GetComponent<UIPanel>().SetRect(230, -243, 460, 486);
		// Numerator is the filtered candidate count, denominator the whole inventory.
		materialCardCntLbl.text = "" + MonoSingleton<NetServiceMgr>.instance.materialCardTotalCnt + "/" + MonoSingleton<NetServiceMgr>.instance.myCardDeckTotalCnt;
		selecCardLbl.text = "素材戦姫を選択";

		if(initList == true)
		{
			listPanel[1].GetComponent<InfiniteListPopulator>().InitList();
			StartCoroutine(ResetList1(2));
		}
		else
		{
			listPanel[1].GetComponent<InfiniteListPopulator>().scrollIndicator = scrollBar[(int)ScrollBarNumber.evolveCharacter];
			ResetListPanelPos(2);
		}

		// A clone left from an earlier choice is removed while picking a new one.
		DeleteMaterialCard();
	}


	/// <summary>
	/// Builds the material card display. With a material chosen, a clone of cardMakerObj is made
	/// under this object once and named "MaterialCard", then refreshed. The layout follows the
	/// resulting grade: under 4 evolution, otherwise awakening, with the gold cost shown. Without a
	/// material the same choice is made with cost 0. Example: evolving grade 3, no material →
	/// result 4 → awakening with cost 0.
	/// </summary>
	void MakeMaterialCard ()
	{
		if(MonoSingleton<NetServiceMgr>.instance.materialCardSlot > 0)
		{
			if(mMaterialCardObj == null)
			{
				// NGUITools.AddChild instantiates a copy of cardMakerObj as a child of this
				// object.
				mMaterialCardObj = NGUITools.AddChild(gameObject, cardMakerObj);

				mMaterialCardObj.name = "MaterialCard";
			}

			mMaterialCardObj.GetComponent<CardMaker>().UpdateCardMaker();

			// Resulting grade below 4 means evolution layout.
			if(GetNextCardGrade() < 4)
			{
				SetEvolWakePage(0, GetReqEvolGold());
			}
			else
			{
				SetEvolWakePage(1, GetReqEvolGold());
			}
		}
		else
		{
			// No material: materialCardGrade is 0 after clearing, so the evolving grade decides.
			if(GetNextCardGrade() < 4)
			{
				SetEvolWakePage(0, 0);
			}
			else
			{
				SetEvolWakePage(1, 0);
			}
		}
	}


	/// <summary>
	/// Closes the material or main-card list: destroys the list items, hides the panel, and returns
	/// to page 9 with the card maker and material display rebuilt. initList becomes true so the
	/// next opening rebuilds the list. After main-card selection the material clone goes back to y
	/// 73 and the main card art reloads.
	/// </summary>
	public void ClrMaterialCardList ()
	{
		if (MonoSingleton<PopupWinManager>.instance.GetPopupSet())
			return;

		if(listPanel[1].transform.childCount > 0)
			MonoSingleton<CommonFunction>.instance.DestoryAllChild(listPanel[1]);

		listPanel[1].SetActive(false);

		// Set before any return so the next list opening rebuilds.
		initList = true;
		pageNumObj[9].SetActive(true);
		pageNumObj[10].SetActive(false);

		cardMakerObj.SetActive(true);
		MakeMaterialCard();

		// Material mode ends here; the steps below only apply after picking a main card.
		if(!MonoSingleton<NetServiceMgr>.instance.masterCardSelect)	return;

		// Undoes the move to y 1000 made in OnClickChangeMasterCard.
		if(MonoSingleton<NetServiceMgr>.instance.materialCardSlot > 0)
		{
			GameObject.Find("MaterialCard").transform.SetLocalPositionY(73);
		}

		ResetChangeMasterCard();
	}
	//====================================

	// ##### other slot manager #####
	public bool GetSet_SelectedCharHaveWeapon
	{
		// Exposes the flag OkChGoHome sets when a selected release card carries a weapon; Start
		// clears it.
		set	{	isSelectedCharHaveWeapon = value;	}
		get	{	return isSelectedCharHaveWeapon;	}
	}

//-------------------------------------------------------------------------------------------------

	// ##### character evolution and other switch button ####
	public void OnClickChGoHome ()
	{
		// Opens the release page. The inventory is sorted by cardSortDat[2], the shared list is
		// shown with the release scroll bar, and count and point labels are filled. Selection
		// buffers for up to 10 cards are created empty: a slot value of 0 and an index of -1 mean
		// unused. Tooltip 17 appears while its entry is 0.
		if (MonoSingleton<PopupWinManager>.instance.GetPopupSet())
			return;

		MonoSingleton<NetServiceMgr>.instance.CheckCardDiscovering(MonoSingleton<NetServiceMgr>.instance.myCardDeck[MonoSingleton<MainMenuManager>.instance.currSelectIndex1].slot);

		MonoSingleton<MainMenuManager>.instance.characInfoSubPageNum = 4;	// using this variables for init character icon position..[14.03.20]

		// The release list uses its own sort setting; OnMainPage re-sorts with the main setting on
		// exit.
		MonoSingleton<NetServiceMgr>.instance.SortMyCharacInven(MonoSingleton<NetServiceMgr>.instance.cardSortDat[2]);

		OffMainPage();

		pageNumObj[4].SetActive(true);
		listPanel[1].SetActive(true);

		if(initList == true)
		{
			listPanel[1].GetComponent<InfiniteListPopulator>().InitList();
			StartCoroutine(ResetList1(0));
		}
		else
		{
			listPanel[1].GetComponent<InfiniteListPopulator>().scrollIndicator = scrollBar[(int)ScrollBarNumber.sellCharacter];
			ResetListPanelPos(0);
		}

		infoCountLbl4.text = "" + MonoSingleton<NetServiceMgr>.instance.myCardDeckTotalCnt + "/" + MonoSingleton<NetServiceMgr>.instance.userData.cardIVCnt;

		listPanel[1].GetComponent<UIPanel>().SetRect(230, -190, 460, 380);

		// charac point
		updateGoHomePoint = false;
		// Points from the current selection start at 0 and are shown through SetChGoHomePoint.
		getGoHomePoint = 0;
		showPointLbl4.text = MonoSingleton<SysDataMgr>.instance.GetLocalText(44) + " " + MonoSingleton<NetServiceMgr>.instance.userProperty.point;
		getPointLbl4.text  = "0";			// value...

		// init list
		MonoSingleton<NetServiceMgr>.instance.selecGoHomeCnt   = 0;
		// Ten entries cap the selection; OkGrade3SelecGoHome refuses once ten are chosen.
		MonoSingleton<NetServiceMgr>.instance.cardGoHomeSlots  = new int[10];
		MonoSingleton<NetServiceMgr>.instance.cardGoHomeIndexs = new int[10];

		// set index -1 values
		for(int i = 0; i < 10; i++)
		{
			// -1 marks an index entry as unused; 0 is a valid list index.
			MonoSingleton<NetServiceMgr>.instance.cardGoHomeIndexs[i] = -1;
		}

		// Tooltip number 17 for this page, shown while its entry is 0.
		if(MonoSingleton<PopupWinManager>.instance.informInfoPopupView[17] == 0)
		{
			MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.INFORM_MODE, POPUP_TYPE.CLR, 17, 0, POPUP_REQ_LOCALE.MAIN_MENU, "", "TALK_MODE", true);
		}
	}


	/// <summary>
	/// Shows "0" with no points, otherwise " +N", for example " +260".
	/// </summary>
	void SetChGoHomePoint ()
	{
		if(getGoHomePoint == 0)
			getPointLbl4.text  = "0";
		else
			getPointLbl4.text  = " +" + getGoHomePoint;
	}


	/// <summary>
	/// Leaves the release page: destroys list items, hides the page, drops the selection buffers
	/// and returns to the card view without redraw. After a release (resetCardMgr set) the
	/// selection goes back to the first card and the card scroll resets. The selection ID, pool
	/// flag and redraw request are then refreshed. The card's bundle name "&lt;id&gt;.assetBundle"
	/// is recorded, and SetInfCharacObj later unloads that name and its "Z" variant.
	/// </summary>
	public void ClrChGoHome ()
	{
		if (MonoSingleton<PopupWinManager>.instance.GetPopupSet())
			return;

		initList = true;

		MonoSingleton<CommonFunction>.instance.DestoryAllChild(listPanel[1]);
		pageNumObj[4].SetActive(false);
		listPanel[1].SetActive(false);

		// Buffers are recreated by the next OnClickChGoHome.
		MonoSingleton<NetServiceMgr>.instance.cardGoHomeSlots  = null;
		MonoSingleton<NetServiceMgr>.instance.cardGoHomeIndexs = null;

		OnMainPage(false);

		// Released cards may include the one that was selected, so the selection restarts at index
		// 0.
		if(MonoSingleton<NetServiceMgr>.instance.resetCardMgr == true)
		{
			MonoSingleton<MainMenuManager>.instance.currSelectIndex1 = 0;
			MonoSingleton<MainMenuManager>.instance.ResetCardScrMgr();
		}
		MonoSingleton<MainMenuManager>.instance.currSelecCardID = "" + MonoSingleton<NetServiceMgr>.instance.myCardDeck[MonoSingleton<MainMenuManager>.instance.currSelectIndex1].id;
		MonoSingleton<MainMenuManager>.instance.bInfiniteListPoolSet[MonoSingleton<MainMenuManager>.instance.currSelectIndex1] = true;
		MonoSingleton<MainMenuManager>.instance.cardMakerUpdate = true;

		// card profile info & effect [14.08.13]
		MonoSingleton<SysDataMgr>.instance.currLoadedCardAssetName = MonoSingleton<NetServiceMgr>.instance.myCardDeck[MonoSingleton<MainMenuManager>.instance.currSelectIndex1].id + ".assetBundle";
	}


	/// <summary>
	/// Confirms the release. With nothing selected it returns. Otherwise the selection count is
	/// kept for LateUpdate and the 10 buffer slots are scanned. A selected card with a weapon or
	/// weapon socket above 0 sets the weapon flag. The first selected card above grade 3 stops the
	/// scan and brings up the warning popup instead of the plain yes/no.
	/// </summary>
	public void OkChGoHome ()
	{
		bool chkEnableGrade3 = false;

		if (MonoSingleton<PopupWinManager>.instance.GetPopupSet())
			return;

		if(MonoSingleton<NetServiceMgr>.instance.selecGoHomeCnt == 0)
			return;

		// LateUpdate deletes this many slots after the release result arrives.
		selecGoHomeCnt = MonoSingleton<NetServiceMgr>.instance.selecGoHomeCnt;

		// A slot value of 0 marks an unused buffer entry.
		for(int i = 0; i < 10; i++)
		{
			if(MonoSingleton<NetServiceMgr>.instance.cardGoHomeSlots[i] > 0)
			{
				for(int j = 0; j < MonoSingleton<NetServiceMgr>.instance.myCardDeck.Length; j++)
				{
					if(MonoSingleton<NetServiceMgr>.instance.myCardDeck[j].slot == MonoSingleton<NetServiceMgr>.instance.cardGoHomeSlots[i])
					{
						// The break only leaves the inner search; the grade check below still runs
						// for this slot.
						if(MonoSingleton<NetServiceMgr>.instance.myCardDeck[j].weapon > 0 || MonoSingleton<NetServiceMgr>.instance.myCardDeck[j].weaponSock > 0)
						{
							isSelectedCharHaveWeapon = true;
							break;
						}
					}
				}

				// Grade comes from NetServiceMgr by slot.
				if(MonoSingleton<NetServiceMgr>.instance.GetCaraGradeFromMyDeck(MonoSingleton<NetServiceMgr>.instance.cardGoHomeSlots[i]) > 3)
				{
					chkEnableGrade3 = true;
					break;
				}
			}
		}

		// Warning popup when a card above grade 3 is selected, plain yes/no otherwise.
		if(chkEnableGrade3)
		{
			MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.GOHOME_WARNING, POPUP_TYPE.YES_NO, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU, "", "GOHOME_WARNING", true);
		}
		else
		{
			MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.GOHOME_YES, POPUP_TYPE.YES_NO, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU, "", "GOHOME_YES", true);
		}
	}


	/// <summary>
	/// Clears the release selection; ignored with a popup open or nothing selected.
	/// </summary>
	public void OkClrGoHome ()
	{
		if (MonoSingleton<PopupWinManager>.instance.GetPopupSet() || MonoSingleton<NetServiceMgr>.instance.selecGoHomeCnt == 0)
			return;

		InitGrade3_Select();
	}


	/// <summary>
	/// Resets selection points, count and both buffers to their unused values. updateGoHomePoint
	/// makes LateUpdate redraw the point label, and the list is refreshed.
	/// </summary>
	void InitGrade3_Select ()
	{
		getGoHomePoint = 0;		// init values
		MonoSingleton<NetServiceMgr>.instance.selecGoHomeCnt   = 0;	// character has count
		for(int i = 0; i < 10; i++)
		{
			MonoSingleton<NetServiceMgr>.instance.cardGoHomeSlots[i]  = 0;
			MonoSingleton<NetServiceMgr>.instance.cardGoHomeIndexs[i] = -1;
		}

		// Consumed in LateUpdate, which rewrites the label to "0".
		updateGoHomePoint = true;
		MonoSingleton<MainMenuManager>.instance.RefreshCardScrMgr();	// refresh current list
	}


	/// <summary>
	/// Selects cards in one pass through SelectGrade3GoHomeAll. When something is already selected
	/// (points above 0) the selection is cleared and one frame passes first, then the list
	/// refreshes.
	/// </summary>
	IEnumerator StartSelecGrade3 ()
	{
		// Points above 0 are used as the sign that a selection exists.
		if(getGoHomePoint > 0)
		{
			InitGrade3_Select();
			yield return new WaitForEndOfFrame();
		}

		MonoSingleton<NetServiceMgr>.instance.SelectGrade3GoHomeAll();

		MonoSingleton<MainMenuManager>.instance.RefreshCardScrMgr();	// refresh current list
	}


	public void OkGrade3SelecGoHome ()
	{
		// Ignored with a popup open or ten cards already selected.
		if (MonoSingleton<PopupWinManager>.instance.GetPopupSet() || MonoSingleton<NetServiceMgr>.instance.selecGoHomeCnt == 10)
			return;

		StartCoroutine(StartSelecGrade3());
	}


	/// <summary>
	/// Opens sort popup CARD_SORT3 for the release list.
	/// </summary>
	public void OnClickGoHomeFiler1()
	{
		if (MonoSingleton<PopupWinManager>.instance.GetPopupSet())
			return;

		MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.CARD_SORT3, POPUP_TYPE.CLR, 0 ,0, POPUP_REQ_LOCALE.MAIN_MENU, "", "", true);
	}
//-------------------------------------------------------------------------------------------------


	public void OnClickCharacEquip ()
	{
		// Opens the equipment page (sub-page 5) for the selected card. It is refused when
		// CheckCardDiscovering reports the card's slot. The card maker moves to the equipment
		// layout and tooltip 18 shows while its entry is 0. OnInitReturn hands the way back to
		// UI_EqAndEhMain.ReturnMainPage.
		if (MonoSingleton<PopupWinManager>.instance.GetPopupSet())
			return;

		// 토벌카드 업그레이드 불가일 경우에는 메뉴 진입 안함.
		if(MonoSingleton<NetServiceMgr>.instance.CheckCardDiscovering(MonoSingleton<NetServiceMgr>.instance.myCardDeck[MonoSingleton<MainMenuManager>.instance.currSelectIndex1].slot))
		{
			MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.DISCOVER_CARD, POPUP_TYPE.TOUCH, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU, "", "DISCOVER_CARD", true);
			return;
		}

		// mCardLevel is read but not used further in this method.
		int mCardLevel = MonoSingleton<NetServiceMgr>.instance.myCardDeck[MonoSingleton<MainMenuManager>.instance.currSelectIndex1].level;

		OffMainPage();
		MonoSingleton<MainMenuManager>.instance.characInfoSubPageNum = 5;

		// Page 5 holds the UI_EqAndEhMain component.
		pageNumObj[5].SetActive(true);

		MonoSingleton<MainMenuManager>.instance.chkMenuToolTipNum = 18;
		cardMakerObj.SetActive(true);

		cardMakerObj.transform.localPosition = new Vector3(-109, -35, 0);
		cardMakerObj.transform.localScale    = new Vector3(0.765f, 0.85f, 0.85f);

		// talk guide
		if(MonoSingleton<PopupWinManager>.instance.informInfoPopupView[MonoSingleton<MainMenuManager>.instance.chkMenuToolTipNum] == 0)
		{
			MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.INFORM_MODE, POPUP_TYPE.CLR, MonoSingleton<MainMenuManager>.instance.chkMenuToolTipNum, 0, POPUP_REQ_LOCALE.MAIN_MENU, "", "TALK_MODE", true);

			MonoSingleton<MainMenuManager>.instance.chkMenuToolTipNum = 0;	// Reset
		}
	}
//-------------------------------------------------------------------------------------------------


	// ##### image taken page #####
	public void OnClickCharacPhoto ()
	{
		// Opens the album page: sorts album entries, shows the list and its background. When
		// resetPhotoPageEnable is false (coming back from album detail) the existing list is kept.
		// In that case the rebuild, count label and tooltip are skipped. Otherwise the list is
		// rebuilt or positioned per initList, the "opened/total" count is shown and tooltip 19
		// appears while its entry is 0.
		if (MonoSingleton<PopupWinManager>.instance.GetPopupSet())
			return;

		OffMainPage();
		MonoSingleton<MainMenuManager>.instance.characInfoSubPageNum = 6;
		pageNumObj[6].SetActive(true);

		// Album order is set before the list reads it.
		MonoSingleton<NetServiceMgr>.instance.SortCharaAlbum();

		listPanel[1].SetActive(true);

		listPanel[1].GetComponent<UIPanel>().SetRect(230, -243, 460, 486);

		// create back ground panel
		scrBack6.SetActive(true);

		// Only ClrCharacPhotoInfo sets this false.
		if(resetPhotoPageEnable == false)
			return;

		if(initList == true)
		{
			listPanel[1].GetComponent<InfiniteListPopulator>().InitList();
			StartCoroutine(ResetList1(1));
		}
		else
		{
			listPanel[1].GetComponent<InfiniteListPopulator>().scrollIndicator =  scrollBar[(int)ScrollBarNumber.characterAlbum];
			ResetListPanelPos(1);
		}

		// Opened entries over all album entries.
		infoCountLbl.text = "" + MonoSingleton<NetServiceMgr>.instance.GetMyCardOpenCnt() + "/" + MonoSingleton<NetServiceMgr>.instance.cardInfoTotalCnt;

		if(MonoSingleton<PopupWinManager>.instance.informInfoPopupView[19] == 0)
		{
			MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.INFORM_MODE, POPUP_TYPE.CLR, 19, 0, POPUP_REQ_LOCALE.MAIN_MENU, "", "TALK_MODE", true);
		}
	}

	/// <summary>
	/// Leaves the album: marks the list for rebuild, re-enables album rebuilds and drops
	/// NetServiceMgr.cardInfo and the loaded bundle name. It then destroys the list items, hides
	/// page and background and returns to the card view with a redraw.
	/// </summary>
	public void ClrCharacPhoto ()
	{
		if (MonoSingleton<PopupWinManager>.instance.GetPopupSet())
			return;

		// Both flags back to their default so the next album visit builds a fresh list.
		initList = true;
		resetPhotoPageEnable = true;

		// Album data is released; OnClickCharacPhoto's sort runs first on the next visit.
		MonoSingleton<NetServiceMgr>.instance.cardInfo = null;

		// Character texture check....
		MonoSingleton<SysDataMgr>.instance.currLoadedCardAssetName = null;

		// destory child...
		MonoSingleton<CommonFunction>.instance.DestoryAllChild(listPanel[1]);

		pageNumObj[6].SetActive(false);
		listPanel[1].SetActive(false);

		// delete back...
		scrBack6.SetActive(false);

		OnMainPage(true);
	}


	/// <summary>
	/// Opens sort popup ALBUM_SORT for the album.
	/// </summary>
	public void OnSortCharacPhoto ()
	{
		if (MonoSingleton<PopupWinManager>.instance.GetPopupSet())
			return;

		MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.ALBUM_SORT, POPUP_TYPE.CLR, 0 ,0, POPUP_REQ_LOCALE.MAIN_MENU, "", "", true);
	}


	// select a photo & show image...
	public void OnClickCharacPhotoInfo (int mDataNum)
	{
		// Opens album detail (sub-page 7) for entry mDataNum, an index into
		// NetServiceMgr.cardInfo.
		if (MonoSingleton<PopupWinManager>.instance.GetPopupSet())
			return;

		MonoSingleton<MainMenuManager>.instance.characInfoSubPageNum = 7;
		pageNumObj[6].SetActive(false);
		listPanel[1].SetActive(false);

		// show next page...
		pageNumObj[7].SetActive(true);
		cardMakerObj.SetActive(true);

		// Fills the detail page and starts loading the character.
		setCurrentCardInfo(mDataNum);
	}


	/// <summary>
	/// Fills album detail for cardInfo[mDataNum]. Skill tables come from MasterManager, the shown
	/// step goes back to grade 1, and profile labels are set. The opened grade picks which step
	/// buttons show: under 4 both next sprites, 4–6 only the second, 7 and up none. The character
	/// loads in a coroutine whose handle blocks previous and next until it finishes.
	/// </summary>
	void setCurrentCardInfo (int mDataNum)
	{
		skillIcon = MonoSingleton<MasterManager>.instance.SkillIcon;
		skillDesc = MonoSingleton<MasterManager>.instance.SkillDescription;

		// Every entry starts on step 1; OnClickCardStep2 and 3 move it up.
		MonoSingleton<NetServiceMgr>.instance.currCardMaxGrade = 1;
		MonoSingleton<MainMenuManager>.instance.cardMakerUpdate = true;
		SetCharacInfoPage(0, mDataNum);

		// Opened grade for this character's ID, read by the step buttons.
		currCardMaxGrade = MonoSingleton<NetServiceMgr>.instance.GetMyCardOpenLevel(MonoSingleton<NetServiceMgr>.instance.cardInfo[mDataNum].id.ToString());
		// Example: opened grade 5 hides the first sprite and shows the second.
		if(currCardMaxGrade < 4)
		{
			nextInfViewSpr[0].gameObject.SetActive(true);
			nextInfViewSpr[1].gameObject.SetActive(true);
		}
		else if(currCardMaxGrade < 7)
		{
			nextInfViewSpr[0].gameObject.SetActive(false);
			nextInfViewSpr[1].gameObject.SetActive(true);
		}
		else
		{
			nextInfViewSpr[0].gameObject.SetActive(false);
			nextInfViewSpr[1].gameObject.SetActive(false);
		}

		// Cleared at the end of SetInfCharacObj.
		SettingSpineCharac = StartCoroutine(SetInfCharacObj(mDataNum));
	}


	/// <summary>
	/// Loads the album character for cardInfo[mDataNum]. The same ID as last time reuses the
	/// existing object. A new ID clears the old object and unloads the character and card bundles,
	/// then downloads "Z&lt;id&gt;.assetBundle". The prefab is placed with queue 3010 and scale 11,
	/// and animation and ID are cached. Skill icons then use the entry index found by
	/// SetSkillDesc_Index.
	/// </summary>
	IEnumerator SetInfCharacObj (int mDataNum)
	{
		string mCharacID = MonoSingleton<NetServiceMgr>.instance.cardInfo[mDataNum].id.ToString();

		// szCurrInfoCharacID starts as "000000" and after each load holds the ID shown.
		if(szCurrInfoCharacID.Equals(mCharacID) == true)
		{
			characterAlbumSetSDObj.SetActive(true);
			infoCharacAnim = charaAlbumSDObj.GetComponent<SkeletonAnimation>();
		}
		else
		{
			// Old character objects go before their bundles are unloaded.
			MonoSingleton<CommonFunction>.instance.DestoryAllChild(characterAlbumSetSDObj);

			ResourceManager.Get.UnloadCharacAssetBundles();
			if(MonoSingleton<SysDataMgr>.instance.currLoadedCardAssetName != null)
			{
				ResourceManager.Get.UnloadAssetBundle(MonoSingleton<SysDataMgr>.instance.currLoadedCardAssetName);
				// currLoadedCardAssetName holds "<id>.assetBundle", so adding "Z" gives the
				// character bundle name built the same way below.
				ResourceManager.Get.UnloadAssetBundle("Z" + MonoSingleton<SysDataMgr>.instance.currLoadedCardAssetName);
			}

			// Waits for the download before loading from the bundle.
			string mBundleName = "Z" + mCharacID + ".assetBundle";
			yield return StartCoroutine(DownloadManager.Instance.WaitDownload(mBundleName));

			// Recorded so the next change of character unloads these bundles.
			MonoSingleton<SysDataMgr>.instance.currLoadedCardAssetName = mCharacID + ".assetBundle";

			characterAlbumSetSDObj.SetActive(true);
			charaAlbumSDObj = NGUITools.AddChild(characterAlbumSetSDObj,
				ResourceManager.Get.LoadFromBundle<GameObject>(mBundleName, mCharacID));

			if(charaAlbumSDObj.GetComponent<SetRenderQueue>() == null)
			{
				charaAlbumSDObj.AddComponent<SetRenderQueue>();
			}

			charaAlbumSDObj.transform.localScale = new Vector3(11, 11, 1);

			// One queue for the single album character.
			charaAlbumSDObj.GetComponent<SetRenderQueue>().m_RenderQueue = 3010;
			charaAlbumSDObj.GetComponent<SetRenderQueue>().SetChangeShader();

			// Same named-child handling as on the deck page, with an extra shader switch to
			// "Sprites/Default".
			if(MonoSingleton<NetServiceMgr>.instance.cardInfo[mDataNum].id > 101000)
			{
				Transform mTrans = null;

				if(mTrans == null)	mTrans = charaAlbumSDObj.transform.FindChild("Tube");
				if(mTrans == null)	mTrans = charaAlbumSDObj.transform.FindChild("Hotspring");
				if(mTrans == null)	mTrans = charaAlbumSDObj.transform.FindChild("Hallowin");
				if(mTrans == null)	mTrans = charaAlbumSDObj.transform.FindChild("Xmas");
				if(mTrans == null)	mTrans = charaAlbumSDObj.transform.FindChild("NewYear");
				if(mTrans == null)	mTrans = charaAlbumSDObj.transform.FindChild("Vallen");
				if(mTrans == null)	mTrans = charaAlbumSDObj.transform.FindChild("School");
				if(mTrans == null)	mTrans = charaAlbumSDObj.transform.FindChild("Work");
				if(mTrans == null)	mTrans = charaAlbumSDObj.transform.FindChild("ev_brde");

				if(mTrans != null)
				{
					mTrans.GetComponent<SpriteRenderer>().sortingOrder = 1;

					// change material shader
					mTrans.GetComponent<SpriteRenderer>().sharedMaterial.shader = Shader.Find("Sprites/Default");

					// Layer 5 is Unity's built-in UI layer.
					mTrans.gameObject.layer = 5;
				}
			}
			infoCharacAnim = null;
			infoCharacAnim = charaAlbumSDObj.GetComponent<SkeletonAnimation>();

			charaAlbumSDObj.name = "" + mCharacID;
			szCurrInfoCharacID = mCharacID;
		}
		// The index found in skillDesc is also used for skillIcon, so both tables must list
		// characters in the same order.
		SetSkillDesc_Index(MonoSingleton<NetServiceMgr>.instance.cardInfo[mDataNum].id);

		// limit to the skill mark
		if(skillDescIndex < skillIcon.Length)
		{
			// Front sprites show skill1 and skill3, rear sprites skill2 and skill4; names are "sk"
			// plus the skill value.
			frontSkillSpr[0].spriteName = "sk" + skillIcon[skillDescIndex].skill1;
			frontSkillSpr[1].spriteName = "sk" + skillIcon[skillDescIndex].skill3;

			rearSkillSpr[0].spriteName = "sk" + skillIcon[skillDescIndex].skill2;
			rearSkillSpr[1].spriteName = "sk" + skillIcon[skillDescIndex].skill4;
		}

		pageNumObj[7].SetActive(true);
		cardMakerObj.SetActive(true);

		// Clearing the handle lets previous and next run again.
		SettingSpineCharac = null;
	}


	public void GetPrevInfCharac ()
	{
		if(MonoSingleton<PopupWinManager>.instance.GetPopupSet() == true)
			return;

		// touch delay : set popup close
		if(SettingSpineCharac != null)
			return;

		// A non-null isUpdating means the card maker is still redrawing.
		if(cardMakerObj.GetComponent<CardMaker>().isUpdating != null)
			return;

		// Locked during the search and reload, unlocked at the end.
		MonoSingleton<SysDataMgr>.instance.uiAllButtonLock = true;

		int i;
		bool mChkState = false;

		// check card openning cardinfo library [14.03.31]
		int currPage = MonoSingleton<MainMenuManager>.instance.currCardSelecIndex - 1;
		// Searches backwards for an opened entry. Example with opened entries {2, 7}: from 2 it
		// checks 1 and 0, finds none, then wraps from the last entry down to 7.
		for(i = currPage; i >= 0; i--)
		{
			if(MonoSingleton<NetServiceMgr>.instance.CheckMyCardOpening(MonoSingleton<NetServiceMgr>.instance.cardInfo[i].id.ToString()) == true)
			{
				MonoSingleton<MainMenuManager>.instance.currCardSelecIndex = i;
				mChkState = true;
				break;
			}
		}

		// go last page
		if(mChkState != true)
		{
			// Wrap search runs from the last entry down to currPage.
			for(i = MonoSingleton<NetServiceMgr>.instance.cardInfoTotalCnt - 1; i >= currPage; i--)
			{
				if(MonoSingleton<NetServiceMgr>.instance.CheckMyCardOpening(MonoSingleton<NetServiceMgr>.instance.cardInfo[i].id.ToString()) == true)
				{
					MonoSingleton<MainMenuManager>.instance.currCardSelecIndex = i;
					break;
				}
			}
		}

		setCurrentCardInfo(MonoSingleton<MainMenuManager>.instance.currCardSelecIndex);
		MonoSingleton<SysDataMgr>.instance.uiAllButtonLock = false;
	}


	/// <summary>
	/// Forward version of GetPrevInfCharac with the same guards and lock. With no opened entry
	/// found, the index stays where it was.
	/// </summary>
	public void GetNextInfCharac ()
	{
		if(MonoSingleton<PopupWinManager>.instance.GetPopupSet() == true)
			return;

		// touch delay : set popup close
		if(SettingSpineCharac != null)
			return;

		// Blocked while the card maker redraws.
		if(cardMakerObj.GetComponent<CardMaker>().isUpdating != null)
			return;

		MonoSingleton<SysDataMgr>.instance.uiAllButtonLock = true;

		int i;
		bool mChkState = false;

		// check card openning cardinfo library [14.03.31]
		int currPage = MonoSingleton<MainMenuManager>.instance.currCardSelecIndex + 1;
		// Example with opened entries {2, 7}: from 7 it checks 8 and 9, finds none, then wraps
		// from 0 and stops at 2.
		for(i = currPage; i < MonoSingleton<NetServiceMgr>.instance.cardInfoTotalCnt; i++)
		{
			if(MonoSingleton<NetServiceMgr>.instance.CheckMyCardOpening(MonoSingleton<NetServiceMgr>.instance.cardInfo[i].id.ToString()) == true)
			{
				MonoSingleton<MainMenuManager>.instance.currCardSelecIndex = i;
				mChkState = true;
				break;
			}
		}

		// page shifting..
		if(mChkState != true)
		{
			// Wrap search covers entries before the current one.
			for(i = 0; i < MonoSingleton<MainMenuManager>.instance.currCardSelecIndex; i++)
			{
				if(MonoSingleton<NetServiceMgr>.instance.CheckMyCardOpening(MonoSingleton<NetServiceMgr>.instance.cardInfo[i].id.ToString()) == true)
				{
					MonoSingleton<MainMenuManager>.instance.currCardSelecIndex = i;
					break;
				}
			}
		}

		setCurrentCardInfo(MonoSingleton<MainMenuManager>.instance.currCardSelecIndex);
		MonoSingleton<SysDataMgr>.instance.uiAllButtonLock = false;
	}


	/// <summary>
	/// Sets the profile index by the entry's ID, shows both frames and fills the profile labels;
	/// mPage is not used.
	/// </summary>
	void SetCharacInfoPage (int mPage, int mDataNum)
	{
		MonoSingleton<MainMenuManager>.instance.SetCardProfileIndex(MonoSingleton<NetServiceMgr>.instance.cardInfo[mDataNum].id.ToString());
		photoInfoFrmObj[0].SetActive(true);
		photoInfoFrmObj[1].SetActive(true);
		SetCharacValue(mDataNum);
	}


	/// <summary>
	/// Profile getters read the index set by SetCardProfileIndex, so that call must come first.
	/// </summary>
	void SetCharacValue (int mDataNum)
	{
		characValueLbl[0].text = MonoSingleton<MainMenuManager>.instance.GetCardProfileSName();
		characValueLbl[1].text = MonoSingleton<MainMenuManager>.instance.GetCardProfileCountry();
		characValueLbl[2].text = MonoSingleton<MainMenuManager>.instance.GetCardProfileCorp();
		characValueLbl[3].text = MonoSingleton<MainMenuManager>.instance.GetCardProfileSubset();
		characTalkObj.SetActive(true);

		// The next animation tap starts from "idle".
		characAnimRotateCnt = 0;
	}


	/// <summary>
	/// Cycles idle → run → attack_01 → win → idle on each tap, looping the chosen clip. The first
	/// tap after loading plays "run".
	/// </summary>
	public void OnClickCharacAnim ()
	{
		if(MonoSingleton<PopupWinManager>.instance.GetPopupSet() == true)
			return;

		// Wraps to 0 after the last name.
		characAnimRotateCnt++;
		if(characAnimRotateCnt > characAnimStr.Length - 1)
			characAnimRotateCnt = 0;

		// Play Animation By character object...
		infoCharacAnim.skeleton.SetToSetupPose();
		// Track 0, looping; the previous pose is cleared first so it does not carry over.
		infoCharacAnim.state.SetAnimation(0, characAnimStr[characAnimRotateCnt], true);
	}


	/// <summary>
	/// Shows step 1 of the album card; nothing happens if it is already shown.
	/// </summary>
	public void OnClickCardStep1 ()
	{
		if(MonoSingleton<PopupWinManager>.instance.GetPopupSet() == true)
			return;

		if(MonoSingleton<NetServiceMgr>.instance.currCardMaxGrade == 1)
			return;

		MonoSingleton<NetServiceMgr>.instance.currCardMaxGrade = 1;
		MonoSingleton<MainMenuManager>.instance.cardMakerUpdate = true;
	}


	/// <summary>
	/// Shows step 2 (grade 4) only when the opened grade is above 3.
	/// </summary>
	public void OnClickCardStep2 ()
	{
		if(MonoSingleton<PopupWinManager>.instance.GetPopupSet() == true)
			return;

		if(MonoSingleton<NetServiceMgr>.instance.currCardMaxGrade == 4)
			return;

		// currCardMaxGrade is the opened grade from setCurrentCardInfo.
		if(currCardMaxGrade > 3)
		{
			MonoSingleton<NetServiceMgr>.instance.currCardMaxGrade = 4;
			MonoSingleton<MainMenuManager>.instance.cardMakerUpdate = true;
		}
	}


	/// <summary>
	/// Shows step 3 (grade 7) only when the opened grade is above 6.
	/// </summary>
	public void OnClickCardStep3 ()
	{
		if(MonoSingleton<PopupWinManager>.instance.GetPopupSet() == true)
			return;

		if(MonoSingleton<NetServiceMgr>.instance.currCardMaxGrade == 7)
			return;

		if(currCardMaxGrade > 6)
		{
			MonoSingleton<NetServiceMgr>.instance.currCardMaxGrade = 7;
			MonoSingleton<MainMenuManager>.instance.cardMakerUpdate = true;
		}
	}


	/// <summary>
	/// Opens the profile popup for the album card.
	/// </summary>
	public void OnClickDetailInfCharac ()
	{
		if(MonoSingleton<PopupWinManager>.instance.GetPopupSet() == true)
			return;

		MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.CARD_PROFILE, POPUP_TYPE.CLR, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU, "", "CARD_PROFILE", true);
	}


	/// <summary>
	/// Linear search for mID; with no match the index stays 0, so the first entry's skills show.
	/// </summary>
	void SetSkillDesc_Index (int mID)
	{
		skillDescIndex = 0;

		// First match wins.
		for(int i = 0; i < skillDesc.Length; i++)
		{
			if(skillDesc[i].id == mID)
			{
				skillDescIndex = i;
				break;
			}
		}
	}


	/// <summary>
	/// Front slot 1 shows active skill 1; NGUI color tags give name and description their own
	/// colors.
	/// </summary>
	public void OnPressFrontSkill1()
	{
		if(MonoSingleton<PopupWinManager>.instance.GetPopupSet() == true)
			return;

		pressItemInfo.SetActive(true);
		// skillDesc must be set, so this depends on setCurrentCardInfo having run.
		pressItemLbl.text = "[00a100]" + skillDesc[skillDescIndex].ASkillName1 + "[-]\n[000000]" + skillDesc[skillDescIndex].ASkillDesc1 + "[-]";
	}


	/// <summary>
	/// Front slot 2 shows passive skill 1.
	/// </summary>
	public void OnPressFrontSkill2()
	{
		if(MonoSingleton<PopupWinManager>.instance.GetPopupSet() == true)
			return;

		pressItemInfo.SetActive(true);
		pressItemLbl.text = "[00a100]" + skillDesc[skillDescIndex].PSkillName1 + "[-]\n[000000]" + skillDesc[skillDescIndex].PSkillDesc1 + "[-]";
	}


	/// <summary>
	/// Rear slot 1 shows active skill 2.
	/// </summary>
	public void OnPressRearSkill1()
	{
		if(MonoSingleton<PopupWinManager>.instance.GetPopupSet() == true)
			return;

		pressItemInfo.SetActive(true);
		pressItemLbl.text = "[00a100]" + skillDesc[skillDescIndex].ASkillName2 + "[-]\n[000000]" + skillDesc[skillDescIndex].ASkillDesc2 + "[-]";
	}


	/// <summary>
	/// Rear slot 2 shows passive skill 2.
	/// </summary>
	public void OnPressRearSkill2()
	{
		if(MonoSingleton<PopupWinManager>.instance.GetPopupSet() == true)
			return;

		pressItemInfo.SetActive(true);
		pressItemLbl.text = "[00a100]" + skillDesc[skillDescIndex].PSkillName2 + "[-]\n[000000]" + skillDesc[skillDescIndex].PSkillDesc2 + "[-]";
	}


	/// <summary>
	/// Hides the skill text box when the press ends.
	/// </summary>
	public void OnReleaseTouchInfo()
	{
		pressItemInfo.SetActive(false);
	}


	/// <summary>
	/// Goes back from album detail to the album list. initList and resetPhotoPageEnable go false so
	/// OnClickCharacPhoto shows the existing list without rebuilding it. The skill table and
	/// animation reference are dropped. The character container is hidden but kept, so reopening
	/// the same ID reuses it.
	/// </summary>
	public void ClrCharacPhotoInfo ()
	{
		if (MonoSingleton<PopupWinManager>.instance.GetPopupSet())
			return;

		// Read by OnClickCharacPhoto.
		initList = false;
		resetPhotoPageEnable = false;
		// Loaded again by setCurrentCardInfo.
		skillDesc = null;

		infoCharacAnim = null;

		MonoSingleton<MainMenuManager>.instance.characPhotoPage = 0;
		pageNumObj[7].SetActive(false);
		// Hidden rather than destroyed; SetInfCharacObj reactivates it for the same ID.
		characterAlbumSetSDObj.SetActive(false);
		characTalkObj.SetActive(false);

		OnClickCharacPhoto();
	}
	//====================================


	// ##### get touch event #####
	IEnumerator ResetList1 (byte mType)
	{
		// One frame passes between the caller's InitList and the repositioning.
		yield return null;
		listPanel[1].GetComponent<UITable>().Reposition();
		listPanel[1].GetComponent<UIScrollView>().ResetPosition();

		// mtype card sell = 0, album = 1, charac evolution = 2
		if(mType == 0)
		{
			// Same type codes as ResetListPanelPos.
			listPanel[1].GetComponent<InfiniteListPopulator>().scrollIndicator = scrollBar[(int)ScrollBarNumber.sellCharacter];
		}
		else if(mType == 1)
		{
			listPanel[1].GetComponent<InfiniteListPopulator>().scrollIndicator = scrollBar[(int)ScrollBarNumber.characterAlbum];
		}
		else
		{
			listPanel[1].GetComponent<InfiniteListPopulator>().scrollIndicator = scrollBar[(int)ScrollBarNumber.evolveCharacter];
		}
		ResetListPanelPos(mType);
	}

	/// <summary>
	/// Sets the list's start y by type: album 195, release 186, others 176; x is -236 in every
	/// case.
	/// </summary>
	void ResetListPanelPos (int mType)
	{
		if(mType == 1) listPanel[1].transform.localPosition = new Vector3(-236, 195, 0);
		else if(mType == 0) listPanel[1].transform.localPosition = new Vector3(-236, 186, 0);
		else listPanel[1].transform.localPosition = new Vector3(-236, 176, 0);
	}

	/// <summary>
	/// Resends the release request for the slot at index sendTotalCount after 0.3 s; LateUpdate
	/// starts it when the return protocol arrives with showPopupNum 10.
	/// </summary>
	IEnumerator ReSendReselCard ()
	{
		yield return new WaitForSeconds(0.3f);
		// sendTotalCount must point inside cardGoHomeSlots.
		MonoSingleton<NetServiceMgr>.instance.SendReselCard(MonoSingleton<NetServiceMgr>.instance.cardGoHomeSlots[MonoSingleton<NetServiceMgr>.instance.sendTotalCount], 1);
	}
	//====================================


	// ##### init return button event #####
	public void OnInitReturn()
	{

		// Back button dispatch by sub-page number; pages 0, 3 and 8 have no case, so nothing
		// happens there.
		switch(MonoSingleton<MainMenuManager>.instance.characInfoSubPageNum)
		{
			case 1:		// Character level training
				ClrCharacLevelup();
				break;

			case 2:		// Character evolution page
				// The material list is torn down first because ClrEvolu does not handle page 10.
				if(listPanel[1].transform.childCount > 0)
					MonoSingleton<CommonFunction>.instance.DestoryAllChild(listPanel[1]);
				listPanel[1].SetActive(false);
				initList = true;

				pageNumObj[10].SetActive(false);
				ClrEvolu();
				break;

			case 4:		// Character evolution and other button event
				ClrChGoHome();
				break;

			case 5:		// Character equip setting page
				// The equipment page handles its own way back.
				pageNumObj[5].GetComponent<UI_EqAndEhMain>().ReturnMainPage();
				break;

			case 6:		// character album page
				ClrCharacPhoto();
				break;

			case 7:		// character album - character info page
				// Leaves album detail and the album together, ending on the card view.
				initList = true;
				MonoSingleton<MainMenuManager>.instance.characPhotoPage = 0;
				pageNumObj[7].SetActive(false);
				characterAlbumSetSDObj.SetActive(false);
				characTalkObj.SetActive(false);

				ClrCharacPhoto();
				break;
		}
	}
	//====================================

	void LateUpdate()
	{

		// DECK NAME 처리
		GameUtility.DecideDeckNumber(scrollDeckPanel, deckNameLabel, arrowObject);

		// PANEL 처리
		GameUtility.AutoDeckPosition(isPressPanel, scrollDeckPanel);

		// 덱의 오프젝트 숫자가 5개(최소개수)인지와 덱화면 이동후 이전덱과 비교해서 다르면 실행
		if(!isPressPanel &&
			characterDeckSetSDObj[SetDeckSystem.setDeckNumber].transform.childCount == 0 &&
				memorySetDeckNumber != SetDeckSystem.setDeckNumber)
		{
			// memorySetDeckNumber starts at the deck number read when the object was built, so a
			// reload runs only after moving to another deck. It is updated before the reload so
			// the same deck is not loaded twice.
			memorySetDeckNumber = SetDeckSystem.setDeckNumber;
			ReloadSetDeckCharacObj();
		}

		// 덱화면 액션 처리
		if(MonoSingleton<MainMenuManager>.instance.resetDeckCharacObj)
		{
			// resetDeckCharacObj is a request from MainMenuManager to rebuild the deck page.
			for(int i = 0; i < maxSDCharacterNumber; i++)
			{
				MonoSingleton<NetServiceMgr>.instance.resetCardMgr = true;
			}

			// Refreshes each deck's power analysis before the characters respawn.
			for(int i = 0; i < 5; i++)
			{
				AnalizeObj[i].UpdateDeckPowerAnalize();
			}

			StartCoroutine(SetDeckCharacObj());
			// Cleared here so the rebuild runs once per request.
			MonoSingleton<MainMenuManager>.instance.resetDeckCharacObj = false;
		}

		// Page handling and result flags below are skipped once OnDestroy has run.
		if(destroyScript == true)
			return;

	    // level up
		if(MonoSingleton<MainMenuManager>.instance.characInfoSubPageNum == 0)
		{
			// train menu...
		}
		else if(MonoSingleton<MainMenuManager>.instance.characInfoSubPageNum == 1)
		{
			// trining
			CheckEXPLabel();
			// currLevel 현재 레벨
			if (currLevel != deltaLevel)
			{
				// Status preview follows the previewed level, only when it changes.
				st.LevelUpStatus(currLevel);

				deltaLevel = currLevel;
			}
		}
		else if(MonoSingleton<MainMenuManager>.instance.characInfoSubPageNum == 2)
		{
			// READ : evolution trigger
			if(MonoSingleton<NetServiceMgr>.instance.menuMoveNum == 1)	// evolution to character menu
			{
				// menuMoveNum 1 sends the player from evolution to the gacha screen.
				MonoSingleton<MainMenuManager>.instance.characInfoSubPageNum = 0;

				// Returns for this frame after switching screens.
				GameObject.Find("/UI_MainMenu").GetComponent<UI_MainMenu>().GoGetcha();

				MonoSingleton<NetServiceMgr>.instance.menuMoveNum = 0;
				return;
			}
		}
		else if(MonoSingleton<MainMenuManager>.instance.characInfoSubPageNum == 4)
		{
			// READ : card reset process
			if(MonoSingleton<NetServiceMgr>.instance.currProtocol == "C_RESEL_CARD")
			{
			}
			else if(MonoSingleton<NetServiceMgr>.instance.currProtocol == "C_RESEL_CARD_RET" && MonoSingleton<NetServiceMgr>.instance.showPopupNum == 10) // RESUPDATE
			{
				// Cleared before the retry so it runs once.
				MonoSingleton<NetServiceMgr>.instance.showPopupNum = 0;
				StartCoroutine(ReSendReselCard());

				return;
			}
		}

	    // check update..
		if(updateGoHomePoint == true)
		{
			// Label rewrite requested by InitGrade3_Select or other code.
			SetChGoHomePoint();
			updateGoHomePoint = false;
		}


		// Results are handled one per frame in this order: level-up, release, evolution, then
		// showPopupNum codes.
		if(MonoSingleton<NetServiceMgr>.instance.checkCardLvUp == true)
		{
			LevelUpCardTrain();
			MonoSingleton<NetServiceMgr>.instance.checkCardLvUp = false;
			MonoSingleton<SysDataMgr>.instance.fxAnimScenePlaying = false;
		}
		else if(MonoSingleton<NetServiceMgr>.instance.deleteTableView == true)
		{
			// update user data
			for(int i = 0; i < selecGoHomeCnt; i++)
			{
				// action list delete [13.09.06]
				MonoSingleton<NetServiceMgr>.instance.DeleteMyCharacInven(MonoSingleton<NetServiceMgr>.instance.cardGoHomeSlots[i]);
			}

			// Points are handed to the popup before InitGrade3_Select zeroes them.
			MonoSingleton<PopupWinManager>.instance.addInfNumber = getGoHomePoint;
			// Clears selection buffers after the deletions above have used them.
			InitGrade3_Select();
			getGoHomePoint = 0;
			getPointLbl4.text = "0";
			MonoSingleton<NetServiceMgr>.instance.selecGoHomeCnt = 0;

			// refresh list
			MonoSingleton<CommonFunction>.instance.DestoryAllChild(listPanel[1]);
			// List rebuilt from the reduced inventory, repositioned next frame.
			listPanel[1].GetComponent<InfiniteListPopulator>().InitList();
			StartCoroutine(ResetList1(0));
			MonoSingleton<NetServiceMgr>.instance.deleteTableView = false;
			// Makes the card view restart at the first card when this page closes.
			MonoSingleton<NetServiceMgr>.instance.resetCardMgr = true;
			infoCountLbl4.text = "" + MonoSingleton<NetServiceMgr>.instance.myCardDeckTotalCnt + "/" + MonoSingleton<NetServiceMgr>.instance.userData.cardIVCnt;
			showPointLbl4.text = MonoSingleton<SysDataMgr>.instance.GetLocalText(44) + " " + MonoSingleton<NetServiceMgr>.instance.userProperty.point;

			MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.OK_GOHOME, POPUP_TYPE.TOUCH, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU, "", "OK_GOHOME", true);
		}
		else if(MonoSingleton<NetServiceMgr>.instance.deleteTableView2 == true)
		{
			// update user data
			MonoSingleton<NetServiceMgr>.instance.DeleteMyCharacInven(MonoSingleton<NetServiceMgr>.instance.materialCardSlot);
			// The evolving card's index is looked up again by slot, since deleting the material
			// shifts positions in myCardDeck.
			MonoSingleton<MainMenuManager>.instance.currSelectIndex1 = MonoSingleton<NetServiceMgr>.instance.GetMyCharacInvenIndex(MonoSingleton<NetServiceMgr>.instance.evoluCardSlot);

			// Writes the grade stored by OnClickEvolRun before sending.
			MonoSingleton<NetServiceMgr>.instance.myCardDeck[MonoSingleton<MainMenuManager>.instance.currSelectIndex1].grade = MonoSingleton<NetServiceMgr>.instance.retCardGrade;

			// opt create value set
			if(MonoSingleton<NetServiceMgr>.instance.newCreateOpt == true)
			{
				// With new options, returned values above 0 are stored and anything else becomes
				// 0; otherwise the card's own options are copied.
				if(MonoSingleton<NetServiceMgr>.instance.retCardOpt1 > 0)
				{
					MonoSingleton<NetServiceMgr>.instance.myCardDeck[MonoSingleton<MainMenuManager>.instance.currSelectIndex1].opt1 = MonoSingleton<NetServiceMgr>.instance.retCardOpt1;
					MonoSingleton<NetServiceMgr>.instance.evoluCardOpt[0] = MonoSingleton<NetServiceMgr>.instance.retCardOpt1;
				}
				else
				{
					MonoSingleton<NetServiceMgr>.instance.myCardDeck[MonoSingleton<MainMenuManager>.instance.currSelectIndex1].opt1 = 0;
					MonoSingleton<NetServiceMgr>.instance.evoluCardOpt[0] = 0;
				}

				if(MonoSingleton<NetServiceMgr>.instance.retCardOpt2 > 0)
				{
					MonoSingleton<NetServiceMgr>.instance.myCardDeck[MonoSingleton<MainMenuManager>.instance.currSelectIndex1].opt2 = MonoSingleton<NetServiceMgr>.instance.retCardOpt2;
					MonoSingleton<NetServiceMgr>.instance.evoluCardOpt[1] = MonoSingleton<NetServiceMgr>.instance.retCardOpt2;
				}
				else
				{
					MonoSingleton<NetServiceMgr>.instance.myCardDeck[MonoSingleton<MainMenuManager>.instance.currSelectIndex1].opt2 = 0;
					MonoSingleton<NetServiceMgr>.instance.evoluCardOpt[1] = 0;
				}

				if(MonoSingleton<NetServiceMgr>.instance.retCardOpt3 > 0)
				{
					MonoSingleton<NetServiceMgr>.instance.myCardDeck[MonoSingleton<MainMenuManager>.instance.currSelectIndex1].opt3 = MonoSingleton<NetServiceMgr>.instance.retCardOpt3;
					MonoSingleton<NetServiceMgr>.instance.evoluCardOpt[2] = MonoSingleton<NetServiceMgr>.instance.retCardOpt3;
				}
				else
				{
					MonoSingleton<NetServiceMgr>.instance.myCardDeck[MonoSingleton<MainMenuManager>.instance.currSelectIndex1].opt3 = 0;
					MonoSingleton<NetServiceMgr>.instance.evoluCardOpt[2] = 0;
				}
			}
			else
			{
				// No new options: the page's option copy follows the card.
				MonoSingleton<NetServiceMgr>.instance.evoluCardOpt[0] = MonoSingleton<NetServiceMgr>.instance.myCardDeck[MonoSingleton<MainMenuManager>.instance.currSelectIndex1].opt1;
				MonoSingleton<NetServiceMgr>.instance.evoluCardOpt[1] = MonoSingleton<NetServiceMgr>.instance.myCardDeck[MonoSingleton<MainMenuManager>.instance.currSelectIndex1].opt2;
				MonoSingleton<NetServiceMgr>.instance.evoluCardOpt[2] = MonoSingleton<NetServiceMgr>.instance.myCardDeck[MonoSingleton<MainMenuManager>.instance.currSelectIndex1].opt3;
			}

			// save current object infomation
			MonoSingleton<NetServiceMgr>.instance.evoluCardID    = MonoSingleton<NetServiceMgr>.instance.myCardDeck[MonoSingleton<MainMenuManager>.instance.currSelectIndex1].id;
			MonoSingleton<NetServiceMgr>.instance.evoluCardSlot  = MonoSingleton<NetServiceMgr>.instance.myCardDeck[MonoSingleton<MainMenuManager>.instance.currSelectIndex1].slot;
			MonoSingleton<NetServiceMgr>.instance.evoluCardGrade = MonoSingleton<NetServiceMgr>.instance.myCardDeck[MonoSingleton<MainMenuManager>.instance.currSelectIndex1].grade;
			MonoSingleton<NetServiceMgr>.instance.evoluCardSubset= MonoSingleton<SysDataMgr>.instance.GetCharacSubset(MonoSingleton<NetServiceMgr>.instance.myCardDeck[MonoSingleton<MainMenuManager>.instance.currSelectIndex1].id.ToString());
			MonoSingleton<NetServiceMgr>.instance.evoluCardLevel = MonoSingleton<NetServiceMgr>.instance.myCardDeck[MonoSingleton<MainMenuManager>.instance.currSelectIndex1].level;

			// Records the new grade of this character in the card book.
			MonoSingleton<NetServiceMgr>.instance.SetAddMyCardBook(MonoSingleton<NetServiceMgr>.instance.evoluCardID, MonoSingleton<NetServiceMgr>.instance.evoluCardGrade);

			// Material and stone are consumed.
			MonoSingleton<NetServiceMgr>.instance.materialCardSlot   = 0;
			MonoSingleton<NetServiceMgr>.instance.materialStoneSlot  = 0;

			MonoSingleton<NetServiceMgr>.instance.deleteTableView2 = false;
			// Card list resets when the evolution page closes.
			MonoSingleton<NetServiceMgr>.instance.resetCardMgr = true;

			// The animation unlocks buttons and opens the detail popup.
			StartCoroutine(StartCardEvoluAnim());
		}
		else if(MonoSingleton<NetServiceMgr>.instance.showPopupNum == 100)
		{
			// showPopupNum 100 returns the selection to the first card and rebuilds the card
			// scroll.
			MonoSingleton<MainMenuManager>.instance.currSelectIndex1 = 0;
			MonoSingleton<MainMenuManager>.instance.currSelecCardID  = "" + MonoSingleton<NetServiceMgr>.instance.myCardDeck[MonoSingleton<MainMenuManager>.instance.currSelectIndex1].id;
			MonoSingleton<MainMenuManager>.instance.cardMakerUpdate  = true;
			MonoSingleton<MainMenuManager>.instance.ResetCardScrMgr();
			MonoSingleton<NetServiceMgr>.instance.showPopupNum = 0;
		}
		// FOR -> resel card
		else if(MonoSingleton<NetServiceMgr>.instance.showPopupNum == 101 || MonoSingleton<NetServiceMgr>.instance.showPopupNum == 105)
		{
			// refresh list
			MonoSingleton<CommonFunction>.instance.DestoryAllChild(listPanel[1]);
			// Codes 101 and 105 rebuild the shared list as the evolution type.
			listPanel[1].GetComponent<InfiniteListPopulator>().InitList();
			StartCoroutine(ResetList1(2));
			MonoSingleton<NetServiceMgr>.instance.showPopupNum = 0;
		}
		// character -> go home
		else if(MonoSingleton<NetServiceMgr>.instance.showPopupNum == 102)
		{
			// refresh list
			MonoSingleton<CommonFunction>.instance.DestoryAllChild(listPanel[1]);
			// Code 102 rebuilds the release list.
			listPanel[1].GetComponent<InfiniteListPopulator>().InitList();
			StartCoroutine(ResetList1(0));
			MonoSingleton<NetServiceMgr>.instance.showPopupNum = 0;
		}
		// character -> album
		else if(MonoSingleton<NetServiceMgr>.instance.showPopupNum == 110)
		{
			// refresh list
			MonoSingleton<CommonFunction>.instance.DestoryAllChild(listPanel[1]);
			// Code 110 rebuilds the album list.
			listPanel[1].GetComponent<InfiniteListPopulator>().InitList();
			StartCoroutine(ResetList1(1));
			MonoSingleton<NetServiceMgr>.instance.showPopupNum = 0;
		}
	}


	/// <summary>
	/// Stone icon tap: when the stone is not owned, shows NO_WAKE_STONE with the icon's numeric ID.
	/// </summary>
	public	void OnClickMaterialIcon ()
	{
		// Checks popupNum directly instead of GetPopupSet.
		if(MonoSingleton<PopupWinManager>.instance.popupNum != POPUP_NUMBER.NONE)
			return;

		// An owned stone needs no popup.
		if(MonoSingleton<NetServiceMgr>.instance.materialStoneCount > 0)
			return;

		MonoSingleton<SysDataMgr>.instance.uiAllButtonLock = false;
		// Parses the sprite name, which SetWakeMaterialStone set to the stone ID.
		MonoSingleton<PopupWinManager>.instance.evolveStoneID = int.Parse(materialSpr2.spriteName);

		MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.NO_WAKE_STONE, POPUP_TYPE.TOUCH, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU, "", "NO_WAKE_STONE", true);
	}


	/// <summary>
	/// Hides the card scroll manager when this screen goes away, and stops further page handling in
	/// LateUpdate.
	/// </summary>
	void OnDestroy()
	{
		// The manager is only touched if the singleton still exists.
		if(MonoSingleton<MainMenuManager>.instance != null)
		{
			MonoSingleton<MainMenuManager>.instance.SetActiveCardScrMgr(false);
		}

		// Read by LateUpdate.
		destroyScript = true;
	}


	/// <summary>
	/// Takes the entry snapshot for all 25 slots. The snapshot and current name arrays both get the
	/// ID as text, so OnClickBack sees no difference until SetDeckCharacObj renames an object. The
	/// undo arrays get the slots and IDs. An empty slot's ID 0 becomes "0".
	/// </summary>
	private void setDeckInfomation()
	{
		int sub = 0;

		// save...
		deckNumber = 0;
		// Same five-per-deck walk as elsewhere, with deckNumber reset to 0 first.
		for(int i = 0; i < maxSDCharacterNumber; i++)
		{
			if(i != 0 && i % 5 == 0)
			{
				deckNumber++;
				sub = 0;
				if(deckNumber > 4)
				{
					deckNumber = 0;
				}
			}

			// Snapshot and current names start equal.
			memory_deckSetCharacterObj[i] = "" + MonoSingleton<NetServiceMgr>.instance.myDeckInfo.characDeckID[deckNumber, sub];
			deckSetCharacterObjName[i]    = "" + MonoSingleton<NetServiceMgr>.instance.myDeckInfo.characDeckID[deckNumber, sub];

			tmpDeckSlot[i] = MonoSingleton<NetServiceMgr>.instance.myDeckInfo.characDeckSlot[deckNumber, sub];
			tmpDeckID[i]   = MonoSingleton<NetServiceMgr>.instance.myDeckInfo.characDeckID[deckNumber, sub];

			sub++;
		}
	}
}
