/*
 * Runs the combat-place menu. This is a chain of sub-pages: the scenario chapter map (normal and
 * hard), then stage and area lists, then team, deck and supporter setup. Side flows cover daily
 * training, control stages and trust cards. MainMenuManager.combatPlaceSubPageNum tracks the
 * current step, and the matching menuPageObj entries are switched on and off to show it. Choices
 * go into NetServiceMgr.stageSelect, and the mode goes into SysDataMgr.battleMode and preMode.
 * Button handlers send requests through NetServiceMgr, and LateUpdate polls currProtocol and
 * showPopupNum every frame to act on the replies: it moves between pages, loads the game scene or
 * shows error popups. Deck edits are copied into tmpDeckSlot and tmpDeckID so they can be compared
 * with the live deck or restored.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Most public On* methods are UI callbacks. Nearly all of them return at once while
/// PopupWinManager.GetPopupSet reports an open popup, so taps behind a popup are ignored.
/// </summary>
public class UI_CombatPlace : MonoBehaviour
{
	/// <summary>
	/// Values 0 to 3 are also indexes into mapDragRootObj in switchScenarioMap. None (-1) matches
	/// no index, so choosing it hides every map root and leaves curScenarioMapType unchanged.
	/// </summary>
	enum ScenarioMapType
	{
		ChapterNormal = 0,
		StageNormal = 1,
		ChapterHard = 2,
		StageHard = 3,
		None = -1,
	}

	/// <summary>
	/// Vertical gap, in local units, between a stage button and the NEW marker that setStage and
	/// setHardStage place under it.
	/// </summary>
	private const float  StageButtonNewMarkPosYMargin = 26.0f;
	/// <summary>
	/// Five decks of six slots each. This sizes the flat SD character arrays, which are indexed as
	/// deck * 6 + slot.
	/// </summary>
	private const int    maxSDCharacterNumber = 30;
	/// <summary>
	/// Used in two places: as the number of control-stage list items built in SetControlPage1, and
	/// as the length of the 5 x 5 deck walk in the deck-change checks.
	/// </summary>
	private const int    MaxCtrlStageCount	= 25;
	
	#region EDITOR
	/// <summary>
	/// Passed to CameraMgr.UpdateResolution in Awake.
	/// </summary>
	public Camera               thisCam;
	/// <summary>
	/// Sub-page roots, switched on one at a time. For pages 0 to 2 and 5 to 11 the index matches
	/// combatPlaceSubPageNum: 6 training list, 7 difficulty, 8 training areas, 9 control list, 10
	/// control areas, 11 trust cards. The team screen under index 3 is numbered 3 in the scenario
	/// flow and 4 when entered from training, control or trust.
	/// </summary>
	public GameObject[] menuPageObj;
	/// <summary>
	/// Awake chooses its page from the selected chapter.
	/// </summary>
	public MapFliping		    MapPanel;
	public UILabel areaSelectLbl;
	public UILabel[] areaInfoLbl;
	/// <summary>
	/// The six deck slot icons on the team page. SetMyDeckIcon names each sprite after the card ID
	/// and hides empty slots.
	/// </summary>
	public UISprite[] setCharacIcon;
	public UnityEngine.GameObject[] monsterInfObj;
	public UnityEngine.GameObject[] dropItemInfObj;
	/// <summary>
	/// Filled from the front by SetEnemyIcon. SetEnemyInfo ignores any entry whose object is
	/// inactive.
	/// </summary>
	public UISprite[] enemyIconSpr;
	public UILabel staminaLbl;
	/// <summary>
	/// Reward icons. SetRewardIcon shows the first getRwIconCnt of them and hides the rest.
	/// </summary>
	public UISprite[] rewardIconSpr;
	/// <summary>
	/// Index 0 is the enemy text window and index 1 the reward text window. The press handlers open
	/// them and the release handlers close them.
	/// </summary>
	public UnityEngine.GameObject[] infoWinObj;
	public UILabel[] infoWinLbl;
	/// <summary>
	/// Shown once a chapter is chosen and hidden when the training or control tab opens.
	/// </summary>
	public UnityEngine.GameObject achvBtn;
	public UnityEngine.GameObject listRootObj;
	/// <summary>
	/// Turned off whenever the deck editor closes.
	/// </summary>
	public UnityEngine.GameObject characPanelObj;
	/// <summary>
	/// The supporter list panel. While it is active, OnStartButton ignores the full-inventory
	/// check.
	/// </summary>
	public UnityEngine.GameObject friendPanelObj;
	public UnityEngine.Transform[] characSetTrans;

	/// <summary>
	/// Scratch deck-row counter shared by the snapshot loops (OnTeamSettingButton,
	/// setDeckInfomation, RepairDeck). SetDeckCharacObj resets it to 0 when it starts.
	/// </summary>
	private int deckNumber;
	/// <summary>
	/// OnClickBack sets this when it finds an unsaved deck change, and RepairDeck clears it. While
	/// it is true, OnClickBack leaves the editor open.
	/// </summary>
	public static bool isCancel;
	/// <summary>
	/// When true, SetDeckCharacObj destroys the existing SD character children before spawning new
	/// ones. Several handlers set it just before restarting that coroutine.
	/// </summary>
	public static bool isResetCharacterDeck;
	/// <summary>
	/// LateUpdate reads this to hold off deck auto-positioning and SD reloads while the deck panel
	/// is pressed. Nothing in this class writes it.
	/// </summary>
	public static bool isPressPanel;

	/// <summary>
	/// Set to true by the OnClickDeckSet_0 to _4 handlers before they open the deck-setting popup.
	/// </summary>
	public bool isCharacterSelect;

	public UnityEngine.GameObject selectCharacterPage;
	public UnityEngine.GameObject mainPage;
	public UnityEngine.GameObject scrollDeckPanel;
	public UnityEngine.GameObject[] deckSetCharacterObj;
	/// <summary>
	/// Static list of spawned SD character names (card IDs as strings), indexed deck * 6 + slot.
	/// OnClickBack compares it with memory_deckSetCharacterObj to find unsaved edits.
	/// </summary>
	public static string[] deckSetCharacterObjName;
	/// <summary>
	/// Card IDs as strings, copied by setDeckInfomation when team editing starts. This is the
	/// baseline for OnClickBack.
	/// </summary>
	public string[] memory_deckSetCharacterObj;
	/// <summary>
	/// One container per deck. SD characters are spawned as children of the container at index
	/// SetDeckSystem.setDeckNumber, and their child count drives the reload check in LateUpdate.
	/// </summary>
	public UnityEngine.GameObject[] characterDeckSetSDObj;
	public UnityEngine.GameObject[] arrowObject;
	/// <summary>
	/// Indexed deck * 6 + slot to place each spawned SD character.
	/// </summary>
	public UnityEngine.Transform[] characterSetPosition;
	/// <summary>
	/// Power readouts, refreshed after any deck change. The loops touch five of them.
	/// </summary>
	public UI_PowerAnalize[] AnalizeObj;
	public UILabel deckNameLabel;
	public UnityEngine.GameObject[] deckSetCharacObj;
	public UnityEngine.GameObject combatMenuBtnObj;

	/// <summary>
	/// Start replaces this with the scene's "Trainer" object and initialises it. It supplies the
	/// current time slot, the difficulty texts and the training countdown.
	/// </summary>
	public Trainer                  trainer;
	public UnityEngine.GameObject   TrainingRelease;
	public UILabel                  TrainingTimerLabel;
	public UnityEngine.GameObject   TrainingButton;
	public UnityEngine.GameObject   TrainingLock;

	/// <summary>
	/// Found by name in Start. It gives the open normal and hard chapter IDs and the adjusted
	/// chapter used for labels.
	/// </summary>
	private ScenarioManager         scenarioManager;
	/// <summary>
	/// Chapter title shown on the stage map.
	/// </summary>
	public UILabel                  clrBtnLbl2;
	
	/// <summary>
	/// Indexed by ScenarioMapType: 0 normal chapters, 1 normal stages, 2 hard chapters, 3 hard
	/// stages.
	/// </summary>
	public GameObject[]	mapDragRootObj;
	public UIPanel[]	mapDragPanel;
	public GameObject[]	mapPageMark;
	
	/// <summary>
	/// The last map type turned on by switchScenarioMap. OnClickSwitchMapButton reads it to decide
	/// which way to toggle.
	/// </summary>
	ScenarioMapType	curScenarioMapType;

	/// <summary>
	/// The normal/hard switch. Its sprite shows the level currently selected.
	/// </summary>
	[SerializeField]
	private UIButton scenarioLevelButton;

	/// <summary>
	/// Ten normal chapter buttons. Their sprite names mark them as open or locked.
	/// </summary>
	public UIButton[] chapterBtn;
	public UnityEngine.GameObject[] chapterNew;
	public UIButton[] stageBtn;
	public UILabel[] stageNameLbl;
	public UnityEngine.GameObject stageNew;
	public UITexture stageMapTex;
	/// <summary>
	/// The chapter last chosen in OnClickScenarioCh. setLoadSceneData reloads chapter data when it
	/// differs from currEnterChapter.
	/// </summary>
	public int NowClickedIndex;

	/// <summary>
	/// Hard-mode counterparts of the chapter and stage widgets. setHardStage and
	/// SetHardStageChapter fill them.
	/// </summary>
	public UIButton[] HardChapterButton;
	public UnityEngine.GameObject[] HardChapterNew;
	public UIButton[] HardStageBotton;
	public UILabel[] HardStageNameLabel;
	public UnityEngine.GameObject HardStageNew;
	public UITexture HardStageMapTex;
	
	/// <summary>
	/// The chapter on the stage map, kept as 1 to 10 even in hard mode (hard chapter ID minus 90).
	/// </summary>
	int currEnterChapter;
	
	/// <summary>
	/// Title on the area list: chapter-stage followed by the region name.
	/// </summary>
	public UILabel               clrStageLbl;
	/// <summary>
	/// One overlay per area. An active overlay means the area is locked, and OnClickAreaList2 to 5
	/// then ignore the tap.
	/// </summary>
	public UnityEngine.GameObject[] scenarioStageObj;
	public UISprite[] areaListSpr;
	public UISprite[] areaListWeather;
	public UILabel[] areaStaminaLbl;
	/// <summary>
	/// Rank badges per area. SetRewardIcon also reads whether the badge is active to decide if the
	/// area has been won.
	/// </summary>
	public UISprite[] areaRankSpr;
	public UISprite bossIcon;
	public UILabel preBattleStageNumLbl;
	public UILabel[] areaNameLbl;
	public UILabel               selecStageAreaLbl;
	/// <summary>
	/// Set to 0 when the supporter list is opened from the team pages and to 1 when the
	/// start-battle path asks for it. It is always set just before SendGuildSupportList.
	/// </summary>
	public static byte           supporterPaging;
	public UILabel               selecBattleMemberLbl;
	public UILabel               selecBattleMemberLbl2;
	
	/// <summary>
	/// True from a press on a deck slot until release. PressCheck_CharacView opens the detail only
	/// if it is still true after one second.
	/// </summary>
	private bool pressStart;
	
	/// <summary>
	/// Training widgets: the list parent and item prefab, then per-row overlays, markers, labels
	/// and backgrounds for the difficulty and area pages.
	/// </summary>
	public UnityEngine.GameObject trainListPanel;
	public UnityEngine.GameObject trainListItem;
	public UnityEngine.GameObject[] disableTrainStage;
	public UISprite[] trainStageInfoSpr;
	public UILabel[] trainStageLbl;
	public UnityEngine.GameObject[] disableTrainArea;
	public UISprite[] trainAreaInfoSpr;
	public UILabel[] trainStaminaLbl;
	public UILabel[] trainAreaLbl;
	public UISprite[] trainListSpr;
	public UISprite[] trainListWeather;
	public UISprite trainBossIcon;
	
	/// <summary>
	/// Control-stage widgets, laid out like the training set, for the list page (9) and the area
	/// page (10).
	/// </summary>
	public UnityEngine.GameObject ctrListPanel;
	public UnityEngine.GameObject ctrListItem;
	public UnityEngine.GameObject[] disableCtrArea;
	public UISprite[] ctrAreaInfoSpr;
	public UILabel[] ctrAreaLbl;
	public UISprite[] ctrListSpr;
	public UISprite[] ctrListWeather;
	public UILabel[] ctrStaminaLbl;
	public UISprite ctrBossIcon;
	
	/// <summary>
	/// Trust card list. SetTrustCardPage1 shows it and ClrTrustCardPage1 and
	/// OpenTrustModeTeamSetting destroy its children.
	/// </summary>
	public UnityEngine.GameObject listPanel;
	public UILabel               cardCntLbl;

	/// <summary>
	/// When true, SetTrustCardPage1 rebuilds the trust card list. ClrTrustCardPage1 and the trust
	/// branch of OnClickBackPage4 set it, and nothing here clears it.
	/// </summary>
	private bool                 initList;

	/// <summary>
	/// ResetList sets this back to 0.
	/// </summary>
	public UIScrollBar scrollBar11;
	#endregion
	#region PRIVATE METHODS


	/// <summary>
	/// On sub-page 0, LateUpdate copies the chapter map panel's position into this every frame.
	/// </summary>
	private Vector3 mPanelPos;
	/// <summary>
	/// Set once in Start.
	/// </summary>
	private Vector3 mv3MapPos;
	
	/// <summary>
	/// Clip offsets for deck pages 0 to 4, spaced 480 units apart. Start pairs each one with a
	/// panel x position of the same size and opposite sign, so deck 2 gets position -960 and offset
	/// 960. The Vector2 values widen to Vector4 with z and w set to 0.
	/// </summary>
	private Vector4 setDeckPanelRange_1		= new Vector2(0, 0);
	private Vector4 setDeckPanelRange_2		= new Vector2(480, 0);
	private Vector4 setDeckPanelRange_3		= new Vector2(960, 0);
	private Vector4 setDeckPanelRange_4		= new Vector2(1440, 0);
	private Vector4 setDeckPanelRange_5		= new Vector2(1920, 0);
	
	private float BeforeScPanel = 0;
	
	/// <summary>
	/// Chapter titles, indexed by chapter minus one; hard chapters use chapter minus 91. They
	/// appear in clrBtnLbl2, selecStageAreaLbl and curStageFullName.
	/// </summary>
	private string[] mChapterLbl = new string[]{"フランス電撃戦", "ブリテン島奪還作戦", "北アフリカ防衛戦", "レニングラード解放戦", "真珠湾奇襲作戦", "ジャワ島防衛戦", "クリミアを死守せよ", "トブルク攻防戦", "史上最大の戦車戦", "ノルマンディー防衛戦" };
	/// <summary>
	/// Region names for the same ten chapters, used at the same index. They are appended to
	/// clrStageLbl and the area titles.
	/// </summary>
	private string[] mCountryLbl = new string[]{ "フランス国境", "ドーバー海峡", "リビア", "レニングラード", "ハワイ諸島", "ジャワ", "クリミア半島","リビア","クルスク","ノルマンディ" };
	/// <summary>
	/// Local (x, y) position of each chapter's stage map texture, applied by setStage and
	/// setHardStage. Chapter 4 gets (0, -100).
	/// </summary>
	private int[,] mChapterMap  = new int[,]{{0, -30}, {0, 10}, {0, -20}, {0, -100}, {0, -40}, {0, -10},  {0, 0}, {0, -30},  {0, 0},   {0, -30}};

	/// <summary>
	/// Positions of chapter 1's ten stage buttons, where row i belongs to stage i + 1. Awake adds
	/// this table and mStageMap2 to 10 to stageMapButtonPosList in chapter order.
	/// </summary>
	private float[,] mStageMap1 = new float[,]{
			    {183.0f  ,   -1.1f},
		        {174.6f  ,   91.2f},
		        {102.5f  ,   66.7f},
		        { 64.9f  ,  156.2f},
		        {-20.7f  ,   92.6f},
				{-94.6f  ,   74.7f},
				{ 24.6f  ,   20.7f},
				{ -6.0f  ,  -33.7f},
				{-73.2f  ,  -45.7f},
				{-174.6f ,   -63.6f}
	};

		/// <summary>
		/// Stage button positions for chapter 2.
		/// </summary>
		private float[,]  mStageMap2 = new float[,] {
                {181.2f  ,  -35.3f},
                {126.5f  , -108.5f},
                {141.3f  , -207.9f},
                { 48.3f  , -279.2f},
                { -5.9f  , -198.6f},
                { 46.8f  ,  -83.4f},
                { 39.7f  ,   40.1f},
                {-54.2f  ,   26.6f},
                {-113.4f ,   84.6f},
                {-189.4f ,   66.1f}
        };

        /// <summary>
        /// Stage button positions for chapter 3.
        /// </summary>
        private float[,]  mStageMap3 = new float[,]{
                {176.6f  ,   34.0f},
                {145.0f  ,  -20.7f},
                {101.2f  ,   56.9f},
                { 38.2f  ,   68.2f},
                {-41.0f  ,  117.7f},
                {-72.2f  ,   69.6f},
                {-152.8f ,   80.9f},
                {-119.3f ,   29.7f},
                {-163.6f ,  -14.7f},
                {-194.1f ,  -65.4f}
        };

        /// <summary>
        /// Stage button positions for chapter 4.
        /// </summary>
        private float[,]  mStageMap4 = new float[,]{
                {-141.7f , -115.4f},
                {-191.7f ,   37.8f},
                { -66.7f ,  -96.7f},
                { -99.1f ,   43.5f},
                { -30.8f ,  -44.6f},
                {  82.7f ,  -52.8f},
                {  11.6f ,   40.6f},
                { 113.4f ,   77.1f},
                { -71.7f ,   93.7f},
                {   1.5f ,  107.0f}
        };

        /// <summary>
        /// Stage button positions for chapter 5.
        /// </summary>
        private float[,]  mStageMap5 = new float[,]{
                {-165.2f ,  184.5f},
                { -66.8f ,  152.8f},
                {-109.1f ,   64.3f},
                {   1.7f ,   72.9f},
                { -20.9f ,  -39.9f},
                {  87.3f ,  -22.3f},
                {  -8.4f , -104.5f},
                { 139.6f ,  -95.8f},
                {  84.8f , -172.0f},
                { 185.3f , -158.9f},
        };

        /// <summary>
        /// Stage button positions for chapter 6.
        /// </summary>
        private float[,]  mStageMap6 = new float[,]{
                {-189.4f ,  -27.2f},
                {-128.9f ,   43.2f},
                {-113.3f ,  -41.7f},
                {-143.6f , -122.2f},
                { -60.7f ,  -98.4f},
                { -33.4f ,   -7.5f},
                {  54.6f ,  -50.6f},
                {  16.0f , -109.5f},
                { 101.0f , -160.6f},
                { 127.3f , -103.6f} 
        };

        /// <summary>
        /// Stage button positions for chapter 7.
        /// </summary>
        private float[,]  mStageMap7 = new float[,]{
                { -16.9f ,  -81.6f},
                { -53.1f ,  -18.6f},
                {  22.3f ,  -43.9f},
                {   1.1f ,   -0.6f},
                { 187.3f ,  -59.7f},
                { 197.3f ,   -6.6f},
                { 180.1f ,  128.5f},
                { 105.3f ,  166.0f},
                {   2.0f ,  164.5f} ,
                { -71.5f ,  104.1f}
        };

        /// <summary>
        /// Stage button positions for chapter 8.
        /// </summary>
        private float[,]  mStageMap8 = new float[,]{
                { 217.0f , -152.0f},
                { 189.0f , -203.0f},
                { 150.0f , -148.0f},
                { 103.0f , -180.0f},
                {  65.0f , -121.0f},
                {  11.0f , -158.0f},
                { -57.0f , -164.0f},
                {-112.0f , -146.0f},
                {-164.0f , -161.0f},
                {-200.0f , -125.0f}
        };

        /// <summary>
        /// Stage button positions for chapter 9.
        /// </summary>
        private float[,]  mStageMap9 = new float[,]{
                {  52.7f , -142.1f},
                {  -4.3f , -105.5f},
                {  45.8f ,  -53.1f},
                {   9.1f ,   17.3f},
                { -56.1f ,    2.8f},
                { -10.3f ,  -32.8f},
                {   0.9f , -172.2f},
                { -16.9f ,   63.4f},
                { -72.2f ,   67.8f},
                { -59.2f , -210.8f}
        };

        /// <summary>
        /// Stage button positions for chapter 10.
        /// </summary>
        private float[,]  mStageMap10 = new float[,]{
                { 167.2f , -246.7f},
                {  85.3f , -172.8f},
                {  -7.9f , -125.3f},
                { -84.0f ,  -56.1f},
                { 124.7f ,  -49.3f},
                {  43.6f ,   13.2f},
                { -11.1f ,   72.4f},
                {   0.8f ,  124.1f},
                {-114.5f ,  116.3f},
                {-185.0f ,  115.5f}
        };
	
	/// <summary>
	/// Chapter-indexed list of the stage button tables, filled in Awake. Its Count (10) also bounds
	/// the chapter and stage button loops, so each chapter needs a table here and a matching button
	/// in every chapter and stage button array.
	/// </summary>
	private System.Collections.Generic.List<float[,]> stageMapButtonPosList = new System.Collections.Generic.List<float[,]>();

	#endregion
	
	#region UNITY EVENTS

	/// <summary>
	/// Copy of all 30 deck slots and card IDs, stored deck by deck (index = deck * 6 + slot), taken
	/// when team editing opens. The back handlers compare against it, and RepairDeck writes it
	/// back.
	/// </summary>
	private int[] tmpDeckSlot = new int[30];
	private int[] tmpDeckID = new int[30];
	/// <summary>
	/// The deck number whose SD characters were last loaded, starting from the static value when
	/// the component is created. LateUpdate reloads when the deck scrolled to differs from it.
	/// </summary>
	private int memorySetDeckNumber = SetDeckSystem.setDeckNumber;

	/// <summary>
	/// Runs before Start. It clears the deck reset flag, registers the ten stage button tables and
	/// picks the world map page from the chapter last selected.
	/// </summary>
	void Awake()
	{
		UI_CombatPlace.isResetCharacterDeck = false;
		
		//INIT
		this.stageMapButtonPosList.Add(this.mStageMap1);
		this.stageMapButtonPosList.Add(this.mStageMap2);
		this.stageMapButtonPosList.Add(this.mStageMap3);
		this.stageMapButtonPosList.Add(this.mStageMap4);
		this.stageMapButtonPosList.Add(this.mStageMap5);
		this.stageMapButtonPosList.Add(this.mStageMap6);
		this.stageMapButtonPosList.Add(this.mStageMap7);
		this.stageMapButtonPosList.Add(this.mStageMap8);
		this.stageMapButtonPosList.Add(this.mStageMap9);
		this.stageMapButtonPosList.Add(this.mStageMap10);
		
		CameraMgr.UpdateResolution(thisCam);
		
		int setChaper = MonoSingleton<NetServiceMgr>.instance.stageSelect.chapter;
		// Chapters 1, 2, 3 and 10 share map page 0; 4, 7, 8 and 9 use page 1; 6 uses page 2; 5
		// uses page 3. Any other value, including hard chapter IDs above 90, falls back to page 0.
		switch (setChaper) 
		{
			case 1:
			case 2:
			case 3:
			case 10:
				this.MapPanel.SettingPage(0);
				break;
			case 4:
			case 7:
			case 8:
			case 9:
				this.MapPanel.SettingPage(1);
				break;
			case 6:
				this.MapPanel.SettingPage(2);
				break;
			case 5:
				this.MapPanel.SettingPage(3);
				break;
			default:
				this.MapPanel.SettingPage(0);
				break;
		}
		UpdateContentsDat();
	}

    /// <summary>
    /// Hides the combat menu button once MainMenuManager reports raid content as open. Nothing here
    /// shows it again.
    /// </summary>
    public void UpdateContentsDat()
    {
        if (MonoSingleton<MainMenuManager>.instance.isRaidOpen())
        {
            combatMenuBtnObj.SetActive(false);
        }
    }
	
	/// <summary>
	/// Finds the scenario manager and trainer, scrolls the deck panel to the selected deck and
	/// allocates the SD arrays. It then rebuilds the sub-page that fits how the menu was entered:
	/// from the event menu, back from the game scene in scenario, training or control mode, through
	/// the tutorial, or fresh. Each restore branch returns early; anything else falls through to
	/// the normal chapter map.
	/// </summary>
	void Start()
	{
		int      i                   = 0;
		
		// Both lookups are by object name. If an object is absent, Find returns null and the
		// GetComponent call throws.
		this.scenarioManager = GameObject.Find("ScenarioManager").GetComponent<ScenarioManager>();
		this.trainer = GameObject.Find("Trainer").GetComponent<Trainer>();
		this.trainer.InitTrainer();
		this.SetTrainingButton();

		// Moves the deck scroll panel so the selected deck's page is in view. A deck number
		// outside 0 to 4 shows deck 0.
		if (SetDeckSystem.setDeckNumber == 0)
		{
			scrollDeckPanel.transform.localPosition = new Vector3(0, 0, 0);
			scrollDeckPanel.GetComponent<UIPanel>().mClipOffset = setDeckPanelRange_1;
		}
		else if (SetDeckSystem.setDeckNumber == 1)
		{
			scrollDeckPanel.transform.localPosition = new Vector3(-480, 0, 0);
			scrollDeckPanel.GetComponent<UIPanel>().mClipOffset = setDeckPanelRange_2;
		}
		else if (SetDeckSystem.setDeckNumber == 2)
		{
			scrollDeckPanel.transform.localPosition = new Vector3(-960, 0, 0);
			scrollDeckPanel.GetComponent<UIPanel>().mClipOffset = setDeckPanelRange_3;
		}
		else if (SetDeckSystem.setDeckNumber == 3)
		{
			scrollDeckPanel.transform.localPosition = new Vector3(-1440, 0, 0);
			scrollDeckPanel.GetComponent<UIPanel>().mClipOffset = setDeckPanelRange_4;
		}
		else if (SetDeckSystem.setDeckNumber == 4)
		{
			scrollDeckPanel.transform.localPosition = new Vector3(-1920, 0, 0);
			scrollDeckPanel.GetComponent<UIPanel>().mClipOffset = setDeckPanelRange_5;
		}
		else
		{
			scrollDeckPanel.transform.localPosition = new Vector3(-0, 0, 0);
			scrollDeckPanel.GetComponent<UIPanel>().mClipOffset = setDeckPanelRange_1;
		}
		
		// Sized to 30, one entry for every slot across the five decks. OnClickBack reads all of
		// them.
		deckSetCharacterObj           = new GameObject[UI_CombatPlace.maxSDCharacterNumber];
		deckSetCharacterObjName       = new string[UI_CombatPlace.maxSDCharacterNumber];
		memory_deckSetCharacterObj    = new string[UI_CombatPlace.maxSDCharacterNumber];

		deckSetCharacObj = new GameObject[6];

		// Fixed starting map position.
		this.mv3MapPos = new Vector3(-60f, -278f, 0);
		
		//////////////////////////////////////////////////
		if (!MonoSingleton<SysDataMgr>.instance.CheckTutorial())
		{
			// 선택된 배틀 모드를 셋팅을 한다.
			MonoSingleton<SysDataMgr>.instance.battleMode = MonoSingleton<SysDataMgr>.instance.preMode;

			// Coming back from the event menu: start at the chapter map. An unset chapter (0)
			// defaults to 1 so chapter data can load.
			if (MonoSingleton<MainMenuManager>.instance.prevMenuState == MAIN_MENU.EVENT)
			{
				MonoSingleton<MainMenuManager>.instance.combatPlaceSubPageNum = 0;
				if (MonoSingleton<NetServiceMgr>.instance.stageSelect.chapter == 0)
					MonoSingleton<NetServiceMgr>.instance.stageSelect.chapter = 1;

				setLoadSceneData(MonoSingleton<NetServiceMgr>.instance.stageSelect.chapter);
			}
			else
			{
				// A deeper page is restored only on return from the game scene in a mode other
				// than PvP, invade or defense. The rest fall through to the chapter map.
				if (MonoSingleton<SysDataMgr>.instance.preMode != BATTLE_MODE.PVP &&
				    MonoSingleton<SysDataMgr>.instance.preMode != BATTLE_MODE.INVADE &&
				    MonoSingleton<SysDataMgr>.instance.preMode != BATTLE_MODE.DEFENSE && MonoSingleton<SysDataMgr>.instance.preLoadedSceneName == "5.GameScene")
				{
					// Raised only on this return path, before the mode-specific branches.
					MonoSingleton<SysDataMgr>.instance.checkTouchDelay2 = true;

					if (MonoSingleton<SysDataMgr>.instance.battleMode == BATTLE_MODE.SCENARIO)
					{
						setLoadSceneData(MonoSingleton<NetServiceMgr>.instance.stageSelect.chapter);
						
						// A newly opened stage returns the player to the stage map (sub-page 1)
						// and clears the flag. Otherwise they land on the area list of the stage
						// just played (sub-page 2).
						if (MonoSingleton<SysDataMgr>.instance.newStageOpen)
						{
							MonoSingleton<MainMenuManager>.instance.combatPlaceSubPageNum = 1;
							MonoSingleton<SysDataMgr>.instance.newStageOpen = false;
						}
						else
							MonoSingleton<MainMenuManager>.instance.combatPlaceSubPageNum = 2;

						// Hard chapter IDs are offset by 90, so hard chapter 93 becomes 3 and
						// reads title index 2.
						int _Chapter = MonoSingleton<NetServiceMgr>.instance.stageSelect.chapter;
						if (MonoSingleton<NetServiceMgr>.instance.CurScenarioLevel == NetServiceMgr.ScenarioLevel.Hard)
							_Chapter = MonoSingleton<NetServiceMgr>.instance.stageSelect.chapter - 90;

						clrBtnLbl2.text = mChapterLbl[_Chapter - 1];

						for (i = 0; i < menuPageObj.Length; i++)
						{
							if (i == MonoSingleton<MainMenuManager>.instance.combatPlaceSubPageNum)
								menuPageObj[i].SetActive(true);
							else
								menuPageObj[i].SetActive(false);
						}

						MonoSingleton<MainMenuManager>.instance.updateCharacInfo = true;
						// Cleared so this restore path runs only once per return from the game
						// scene.
						MonoSingleton<SysDataMgr>.instance.preLoadedSceneName = null;
					
						if (MonoSingleton<NetServiceMgr>.instance.CurScenarioLevel == NetServiceMgr.ScenarioLevel.Hard)
						{
							switchScenarioMap(ScenarioMapType.StageHard);
							setHardStage();
						}
						else
						{
							switchScenarioMap(ScenarioMapType.StageNormal);
							this.setStage();
						}
						
						// Only the area-list page needs its rows rebuilt here. The stage map was
						// already drawn above.
						if (MonoSingleton<MainMenuManager>.instance.combatPlaceSubPageNum == 2)
							SetStageArea();

						return;
					}

					// Training restores the difficulty page (7) only while today's training is not
					// cleared. Otherwise control falls through to the chapter map.
					if (MonoSingleton<SysDataMgr>.instance.battleMode == BATTLE_MODE.TARINNING)
					{
						if (MonoSingleton<NetServiceMgr>.instance.todayTrainStageClear != 1)
						{
							// The master training data is cached on first use.
							if (MonoSingleton<MainMenuManager>.instance.trainStageInf == null)
								MonoSingleton<MainMenuManager>.instance.trainStageInf    = MonoSingleton<MasterManager>.instance.TrainingStageData;
				
							MonoSingleton<MainMenuManager>.instance.combatPlaceSubPageNum = 7;
				
							for (i = 0; i < menuPageObj.Length; i++)
							{
								if(i == MonoSingleton<MainMenuManager>.instance.combatPlaceSubPageNum)
									menuPageObj[i].SetActive(true);
								else
									menuPageObj[i].SetActive(false);
							}
				
							MonoSingleton<MainMenuManager>.instance.updateCharacInfo = true;
							MonoSingleton<SysDataMgr>.instance.preLoadedSceneName = null;

							switchScenarioMap(ScenarioMapType.None);
							SetTrainPage2();
							return;
						}
					}
					else if (MonoSingleton<SysDataMgr>.instance.battleMode == BATTLE_MODE.COTROL)
					{
						int ctrIdx      = 0;
						int clearNumber = 0;

						if (MonoSingleton<MainMenuManager>.instance.controlStageInf == null)
							MonoSingleton<MainMenuManager>.instance.controlStageInf = MonoSingleton<MasterManager>.instance.ControlStageData;
						
						// Reads the five area records after the current control stage's first row.
						// All five cleared returns to the control stage list (9); otherwise the
						// player lands on that stage's area page (10).
						ctrIdx = GetCtrStageArea_Index();
						for (i = 0; i < 5; i++)
						{
							if (GetFind_ControlRec(MonoSingleton<MainMenuManager>.instance.controlStageInf[ctrIdx + i].idx) == 1)
								clearNumber++;
						}
						
						if (clearNumber == 5)
							MonoSingleton<MainMenuManager>.instance.combatPlaceSubPageNum = 9;
						else
							MonoSingleton<MainMenuManager>.instance.combatPlaceSubPageNum = 10;

				
						for (i = 0; i < menuPageObj.Length; i++)
						{
							if (i == MonoSingleton<MainMenuManager>.instance.combatPlaceSubPageNum)
								menuPageObj[i].SetActive(true);
							else
								menuPageObj[i].SetActive(false);
						}

						MonoSingleton<MainMenuManager>.instance.updateCharacInfo = true;
						MonoSingleton<SysDataMgr>.instance.preLoadedSceneName = null;

						switchScenarioMap(ScenarioMapType.None);
				
						if (MonoSingleton<MainMenuManager>.instance.combatPlaceSubPageNum == 9)
							SetControlPage1();
						else if (MonoSingleton<MainMenuManager>.instance.combatPlaceSubPageNum == 10)
							SetControlPage2();
						return;
					}

					// For other PvE modes, flag the character info update and consume the scene
					// marker before falling back to the chapter map.
					MonoSingleton<MainMenuManager>.instance.updateCharacInfo = true;
					MonoSingleton<SysDataMgr>.instance.preLoadedSceneName = null;
				}
			}

			// Default path: the normal-level chapter map, with the switch button showing normal.
			MonoSingleton<MainMenuManager>.instance.combatPlaceSubPageNum = 0;
			
			for (i = 0; i < menuPageObj.Length; i++)
			{
				if (i == MonoSingleton<MainMenuManager>.instance.combatPlaceSubPageNum)
					menuPageObj[i].SetActive(true);
				else
					menuPageObj[i].SetActive(false);
			}

			curScenarioMapType = ScenarioMapType.ChapterNormal;
			MonoSingleton<NetServiceMgr>.instance.CurScenarioLevel = NetServiceMgr.ScenarioLevel.Normal;
			switchScenarioMap(ScenarioMapType.ChapterNormal);
			switchLevelButtonTexture("ScenarioNormalSwitch");

			MonoSingleton<SysDataMgr>.instance.SwitchScenarioOpenIdx();
			switchChapterMap();
		}
		else
		{
			// Tutorial path: shows whichever page combatPlaceSubPageNum already holds.
			for (i = 0; i < menuPageObj.Length; i++)
			{
				if (i == MonoSingleton<MainMenuManager>.instance.combatPlaceSubPageNum)
					menuPageObj[i].SetActive(true);
				else
					menuPageObj[i].SetActive(false);
			}
			
			// Page 4 in the tutorial forces scenario mode on chapter 1, stage 1, area 1 and loads
			// its chapter data.
			if (MonoSingleton<MainMenuManager>.instance.combatPlaceSubPageNum == 4)
			{
				if (MonoSingleton<SysDataMgr>.instance.CheckTutorial())
				{
					switchScenarioMap(ScenarioMapType.None);

					MonoSingleton<SysDataMgr>.instance.battleMode            = BATTLE_MODE.SCENARIO;
					
					MonoSingleton<NetServiceMgr>.instance.stageSelect.chapter=1;
					MonoSingleton<NetServiceMgr>.instance.stageSelect.stage=1;
					MonoSingleton<NetServiceMgr>.instance.stageSelect.area	=1;

					setLoadSceneData(1);
				}

				if (MonoSingleton<SysDataMgr>.instance.battleMode == BATTLE_MODE.SCENARIO)
				{
                    // Clears the card IDs in deck 0, slots 0 to 4; slot 5 is left as it is. The
                    // power readout for deck 0 is then refreshed.
                    for (int j = 0; j < 5; j++)
				    {
				        MonoSingleton<NetServiceMgr>.instance.myDeckInfo.characDeckID[0, j] = 0;
				    }
					AnalizeObj[0].UpdateDeckPowerAnalize();

					// In phase 7 the SD characters are not spawned here.
					if (MonoSingleton<TutorialMgr>.instance.phaseNum != T_PHASE_NUM.PHASE_7)
						StartCoroutine(SetDeckCharacObj());
				}
				else
				{
					// Tutorial pages in a mode other than scenario go to the team page, numbered
					// 3, with page 4 hidden.
					MonoSingleton<MainMenuManager>.instance.combatPlaceSubPageNum            = 3;

					menuPageObj[4].SetActive(false);
					SetCardSelectPage();
				}
			}
			else
			{
				// Any other tutorial page starts on the normal chapter map, as on the fresh path.
				MonoSingleton<MainMenuManager>.instance.combatPlaceSubPageNum            = 0;
			
				for (i = 0; i < menuPageObj.Length; i++)
				{
					if(i == MonoSingleton<MainMenuManager>.instance.combatPlaceSubPageNum)
						menuPageObj[i].SetActive(true);
					else
						menuPageObj[i].SetActive(false);
				}

				curScenarioMapType = ScenarioMapType.ChapterNormal;
				MonoSingleton<NetServiceMgr>.instance.CurScenarioLevel = NetServiceMgr.ScenarioLevel.Normal;
				switchScenarioMap(ScenarioMapType.ChapterNormal);
				switchLevelButtonTexture("ScenarioNormalSwitch");

				MonoSingleton<SysDataMgr>.instance.SwitchScenarioOpenIdx();
				switchChapterMap();
			}
		}
	}


	//Stage Episode
    void SetStageChapter()
    {
        // Chapters below openSceneChapter get the open marker and the rest the locked one. With
        // openSceneChapter 4, buttons 0 to 3 (chapters 1 to 4) are open. Every NEW badge is hidden
        // first.
        for (int i = 0; i < this.stageMapButtonPosList.Count; i++)
		{
			if (i < MonoSingleton<SysDataMgr>.instance.openSceneChapter)
			{
				this.chapterBtn[i].normalSprite = "stage_mark_01";
				this.chapterBtn[i].hoverSprite = "stage_mark_01";
				this.chapterBtn[i].pressedSprite = "stage_mark_01";
				this.chapterBtn[i].disabledSprite = "stage_mark_01";
			}
			else
			{
				this.chapterBtn[i].normalSprite = "stage_mark_02";
				this.chapterBtn[i].hoverSprite = "stage_mark_02";
				this.chapterBtn[i].pressedSprite = "stage_mark_02";
				this.chapterBtn[i].disabledSprite = "stage_mark_02";
			}
			this.chapterNew[i].SetActive(false);
		}
		
		if (MonoSingleton<SysDataMgr>.instance.newChapterOpen)
		{
			for (int i = 0; i < this.stageMapButtonPosList.Count; i++)
			{
                // newChapterNum is 1-based, so chapter 3 lights chapterNew[2].
                if (i + 1 == MonoSingleton<SysDataMgr>.instance.newChapterNum)
				    this.chapterNew[i].SetActive(true);
			}
		}
	}
	
	/// <summary>
	/// Hard-mode version of SetStageChapter. The open limit comes from
	/// ScenarioManager.GetOpenHardChapter, and open chapters use the hard marker.
	/// </summary>
	void SetHardStageChapter()
	{
		int _openidx = this.scenarioManager.GetOpenHardChapter();
		
		for (int i = 0; i < this.stageMapButtonPosList.Count; i++)
		{
			if (i < _openidx)
			{
				this.HardChapterButton[i].normalSprite = "stage_mark_hard_01";
				this.HardChapterButton[i].hoverSprite = "stage_mark_hard_01";
				this.HardChapterButton[i].pressedSprite = "stage_mark_hard_01";
				this.HardChapterButton[i].disabledSprite = "stage_mark_hard_01";
			}
			else
			{
				this.HardChapterButton[i].normalSprite = "stage_mark_02";
				this.HardChapterButton[i].hoverSprite = "stage_mark_02";
				this.HardChapterButton[i].pressedSprite = "stage_mark_02";
				this.HardChapterButton[i].disabledSprite = "stage_mark_02";
			}
			this.HardChapterNew[i].SetActive(false);
		}
		
		if (MonoSingleton<SysDataMgr>.instance.newChapterOpen)
		{
			for (int i = 0; i < this.stageMapButtonPosList.Count; i++)
			{
                if (i + 1 == MonoSingleton<SysDataMgr>.instance.newChapterNum)
				    this.HardChapterNew[i].SetActive(true);
			}
		}
	}

	/// <summary>
	/// If GetNowTrainingTime returns -1, the training button is disabled and the lock is shown. Any
	/// other value shows the release object and starts the trainer's timer coroutine, which writes
	/// each countdown string into TrainingTimerLabel through the callback.
	/// </summary>
	public void SetTrainingButton()
	{
		int leftTime = this.trainer.GetNowTrainingTime();
		if (leftTime == -1)
		{
			this.TrainingButton.GetComponent<UIButton>().isEnabled = false;
			this.TrainingLock.SetActive(true);
		}
		else
		{
			this.TrainingRelease.SetActive(true);
			StartCoroutine(trainer.SetTimer(delegate(string str) { this.TrainingTimerLabel.text = str;}));
		}			
	}
	
	/// <summary>
	/// Toggles the level. Hard chapter map goes to normal; every other map state goes to hard. In
	/// both cases the level is saved, the map and switch sprite change, and the chapter buttons are
	/// redrawn.
	/// </summary>
	public void OnClickSwitchMapButton()
	{
		if (MonoSingleton<PopupWinManager>.instance.GetPopupSet())
			return;

		if (curScenarioMapType == ScenarioMapType.ChapterHard)
		{
			MonoSingleton<NetServiceMgr>.instance.CurScenarioLevel = NetServiceMgr.ScenarioLevel.Normal;
			switchScenarioMap(ScenarioMapType.ChapterNormal);
			switchLevelButtonTexture("ScenarioNormalSwitch");
		}
		else
		{
			MonoSingleton<NetServiceMgr>.instance.CurScenarioLevel = NetServiceMgr.ScenarioLevel.Hard;
			switchScenarioMap(ScenarioMapType.ChapterHard);
			switchLevelButtonTexture("ScenarioHardSwitch");
		}
		
		MonoSingleton<SysDataMgr>.instance.SwitchScenarioOpenIdx();
		switchChapterMap();
	}
	
	/// <summary>
	/// Puts one sprite on all four button states, so the button looks the same in every state.
	/// </summary>
	private void switchLevelButtonTexture(string str)
	{
		this.scenarioLevelButton.normalSprite = str.ToString();
		this.scenarioLevelButton.hoverSprite = str.ToString();
		this.scenarioLevelButton.pressedSprite = str.ToString();
		this.scenarioLevelButton.disabledSprite = str.ToString();
	}
	
	/// <summary>
	/// Opens the training list. If today's training is already cleared (todayTrainStageClear == 1),
	/// it drops the cached training data and shows a popup instead.
	/// </summary>
	public void OnClickTabMenu_1()
	{
		if (MonoSingleton<PopupWinManager>.instance.GetPopupSet())
			return;

		if (MonoSingleton<NetServiceMgr>.instance.todayTrainStageClear == 1)
		{
			MonoSingleton<MainMenuManager>.instance.trainStageInf = null;
			MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.TRAINCLEAR, POPUP_TYPE.TOUCH, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU, string.Empty, "TRAINCLEAR");
			return;
		}

		if (MonoSingleton<MainMenuManager>.instance.trainStageInf == null)
			MonoSingleton<MainMenuManager>.instance.trainStageInf    = MonoSingleton<MasterManager>.instance.TrainingStageData;

		MonoSingleton<NetServiceMgr>.instance.openTrainStage = false;

		this.achvBtn.SetActive(false);

		this.SetTrainPage1();

		// While entry 10 of informInfoPopupView is 0, the training info popup is shown at the end
		// of the frame.
		if (MonoSingleton<PopupWinManager>.instance.informInfoPopupView[10] == 0)
			StartCoroutine(StartTutoInform(10));
	}
	
	/// <summary>
	/// Opens the control stage list. If raid content is closed, a popup appears instead. Entry 11
	/// of informInfoPopupView controls its info popup.
	/// </summary>
	public void OnClickTabMenu_2()
	{
		if (MonoSingleton<PopupWinManager>.instance.GetPopupSet())
			return;

		if (!MonoSingleton<MainMenuManager>.instance.isRaidOpen())
		{
			MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.CLOSED_CONTENTS3, POPUP_TYPE.TOUCH, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU, string.Empty, "CONTENTS_RAID");
			return;
		}

		if (MonoSingleton<MainMenuManager>.instance.controlStageInf == null)
			MonoSingleton<MainMenuManager>.instance.controlStageInf = MonoSingleton<MasterManager>.instance.ControlStageData;

		MonoSingleton<NetServiceMgr>.instance.openTrainStage = false;

		this.achvBtn.SetActive(false);
		this.SetControlPage1();

		if (MonoSingleton<PopupWinManager>.instance.informInfoPopupView[11] == 0)
			StartCoroutine(StartTutoInform(11));
	}
	
	/// <summary>
	/// Opens the trust card page.
	/// </summary>
	public void OnClickTabMenu_3()
	{
		if (MonoSingleton<PopupWinManager>.instance.GetPopupSet())
			return;

		this.SetTrustCardPage1();
	}

	/// <summary>
	/// Waits for the end of the current frame before opening the info popup, so it appears after
	/// the page switch made in the same click.
	/// </summary>
	IEnumerator StartTutoInform(int mType)
	{
		yield return new WaitForEndOfFrame();
		MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.INFORM_MODE, POPUP_TYPE.CLR, mType, 0, POPUP_REQ_LOCALE.MAIN_MENU, string.Empty, "TALK_MODE");
	}
	
	/// <summary>
	/// The clicked object's name with "Button" removed gives the chapter, so "Button3" selects
	/// chapter 3; int.Parse throws if what remains is not a number. A chapter above
	/// GetOpenChapterID shows NO_PLACE. The page does not change here: LateUpdate picks up the
	/// SendGetRecordEpisode reply and calls showNextStageMapPage.
	/// </summary>
	public void OnClickScenarioCh()
	{
		if (MonoSingleton<PopupWinManager>.instance.GetPopupSet())
			return;
		
		string s = MonoSingleton<SysDataMgr>.instance.eventTrigCickObjName.Replace("Button", "");
		int i = int.Parse(s);
		int chapterIdx = this.scenarioManager.GetOpenChapterID();
		
		if (chapterIdx < i)
		{
			MonoSingleton<PopupWinManager>.instance.SetPopupMenu (POPUP_NUMBER.NO_PLACE, POPUP_TYPE.TOUCH, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU, string.Empty, "NO_PLACE");
			return;
		}
		
		this.NowClickedIndex = i;
		MonoSingleton<NetServiceMgr>.instance.stageSelect.chapter=i;

		setLoadSceneData(i);

		MonoSingleton<NetServiceMgr>.instance.SendGetRecordEpisode(i);
		achvBtn.SetActive(true);
	}

	/// <summary>
	/// Chapter 0 means nothing is selected and loads nothing. Cached stage and monster-wave data is
	/// reused unless none is loaded or the clicked chapter differs from the one on the stage map.
	/// The current level chooses between the normal and hard tables.
	/// </summary>
	private void setLoadSceneData(int chapter)
	{
		if (chapter == 0)
			return;
		
		if (MonoSingleton<MainMenuManager>.instance.battleStageInf == null || this.NowClickedIndex != this.currEnterChapter)
		{
			if (MonoSingleton<NetServiceMgr>.instance.CurScenarioLevel == NetServiceMgr.ScenarioLevel.Normal)
			{
				MonoSingleton<MainMenuManager>.instance.battleStageInf	 = MonoSingleton<MasterManager>.instance.GetChapterDataList(chapter);
				MonoSingleton<MainMenuManager>.instance.monsterWaveSet	 = MonoSingleton<MasterManager>.instance.GetMonsterSetDataList(chapter);
			}
			else
			{
				MonoSingleton<MainMenuManager>.instance.battleStageInf	 = MonoSingleton<MasterManager>.instance.GetChapterHardDataList(chapter);
				MonoSingleton<MainMenuManager>.instance.monsterWaveSet	 = MonoSingleton<MasterManager>.instance.GetMonsterSetHardDataList(chapter);
			}
		}
	}

	/// <summary>
	/// Called from LateUpdate after the episode record arrives. It moves the sub-page from 0 to 1.
	/// </summary>
	private void showNextStageMapPage()
	{
		this.menuPageObj[0].SetActive(false);
		this.menuPageObj[1].SetActive(true);

		if (MonoSingleton<NetServiceMgr>.instance.CurScenarioLevel == NetServiceMgr.ScenarioLevel.Normal)
		{
			switchScenarioMap(ScenarioMapType.StageNormal);
			this.setStage();
			clrBtnLbl2.text = mChapterLbl[MonoSingleton<NetServiceMgr>.instance.stageSelect.chapter - 1];
		}
		else
		{
			switchScenarioMap(ScenarioMapType.StageHard);
			setHardStage();
			// Hard chapter 93 gives title index 93 - 90 - 1 = 2.
			int _Chapter = MonoSingleton<NetServiceMgr>.instance.stageSelect.chapter - 90 - 1;
			clrBtnLbl2.text = mChapterLbl[_Chapter];
		}

		MonoSingleton<MainMenuManager>.instance.combatPlaceSubPageNum++;
	}
	
	/// <summary>
	/// Loads the texture "Texture/Map/ch" + chapter, places it with mChapterMap, then positions and
	/// labels the ten stage buttons from that chapter's table. Every chapter NEW badge is cleared,
	/// because entering a chapter counts as having seen it.
	/// </summary>
	private void setStage()
	{
		//clear all NEW UI
		for (int i = 0; i < 10; i++)
		{
			this.chapterNew[i].SetActive(false);
		}
		MonoSingleton<SysDataMgr>.instance.newChapterOpen = false;
		
		this.currEnterChapter = MonoSingleton<NetServiceMgr>.instance.stageSelect.chapter;
		this.stageMapTex.mainTexture = MonoSingleton<CommonFunction>.instance.GetResourcesTexture("Texture/Map/ch" + this.currEnterChapter);
		this.stageMapTex.transform.localScale = new Vector3(1f, 1f, 1f);
		
		int currIdx = this.currEnterChapter - 1;
		this.stageMapTex.transform.localPosition = new Vector3((float) this.mChapterMap[currIdx, 0], (float) this.mChapterMap[currIdx, 1], 0f);
		
		string normalSpr = "stage_mark_03";

		// A chapter below openSceneChapter is fully open: every stage shows the cleared marker.
		bool bsend = MonoSingleton<NetServiceMgr>.instance.stageSelect.chapter < MonoSingleton<SysDataMgr>.instance.openSceneChapter; 
		if (bsend)
		{
			float[,] mStageMap = this.stageMapButtonPosList[currIdx];
			for (int i = 0; i < this.stageMapButtonPosList.Count; i++)
			{
				this.stageBtn[i].normalSprite = normalSpr;
				this.stageBtn[i].hoverSprite = normalSpr;
				this.stageBtn[i].pressedSprite = normalSpr;
				this.stageBtn[i].disabledSprite = normalSpr;
				this.stageBtn[i].transform.localPosition = new Vector3(mStageMap[i, 0], mStageMap[i, 1], 0f);
				this.stageNameLbl[i].text = this.currEnterChapter + "-" + (i + 1);
			}
		}
		else
		{
			float[,] mStageMap = this.stageMapButtonPosList[currIdx];
			for (int i = 0; i < mStageMap.GetLength(0); i++)
			{
				// On the frontier chapter, openSceneStage is 1-based. With 4, stages 1 to 3 (i 0
				// to 2) get the cleared marker, stage 4 gets the focus marker and stages 5 to 10
				// get the locked marker that OnClickStageTab rejects.
				bool isOpen = i < (MonoSingleton<SysDataMgr>.instance.openSceneStage - 1) ? true : false;
				bool isFocused = i == (MonoSingleton<SysDataMgr>.instance.openSceneStage - 1) ? true : false;
				string spriteName = isOpen ? normalSpr : isFocused ? "stage_mark_01" : "stage_mark_02";
				this.stageBtn[i].normalSprite = spriteName;
				this.stageBtn[i].hoverSprite = spriteName;
				this.stageBtn[i].pressedSprite = spriteName;
				this.stageBtn[i].disabledSprite = spriteName;
				this.stageBtn[i].transform.localPosition = new Vector3(mStageMap[i, 0], mStageMap[i, 1], 0f);
				this.stageNameLbl[i].text = this.currEnterChapter + "-" + (i + 1);
			}
		}
		
		// Display New mark in stage map when having new stage
		if (MonoSingleton<SysDataMgr>.instance.newStageNum > 0)
		{
			// newStageNum is 1-based. Stage 3 puts the marker at table row 2, 26 units below that
			// button.
			this.stageNew.SetActive(true);
			float[,] mStageMap = this.stageMapButtonPosList[this.currEnterChapter - 1];
			float buttonPosX = mStageMap[MonoSingleton<SysDataMgr>.instance.newStageNum - 1, 0];
			float buttonPosY = mStageMap[MonoSingleton<SysDataMgr>.instance.newStageNum - 1, 1] - StageButtonNewMarkPosYMargin;
			this.stageNew.transform.localPosition = new Vector3(buttonPosX, buttonPosY, 0.0f);
		}

		// Replaces the title showNextStageMapPage set with the same chapter's entry.
		this.clrBtnLbl2.text = mChapterLbl[currIdx];
	}
	
	/// <summary>
	/// Hard-mode version of setStage. currEnterChapter is the chapter minus 90, and the hard
	/// buttons and markers are used. The open/frontier split still compares against
	/// SysDataMgr.openSceneChapter and openSceneStage, as setStage does.
	/// </summary>
	private void setHardStage()
	{
		//clear all NEW UI
		for (int i = 0; i < this.HardChapterNew.Length; i++)
		{
			this.HardChapterNew[i].SetActive(false);
		}
		MonoSingleton<SysDataMgr>.instance.newChapterOpen = false;
		
		this.currEnterChapter = MonoSingleton<NetServiceMgr>.instance.stageSelect.chapter - 90;
		this.HardStageMapTex.mainTexture = MonoSingleton<CommonFunction>.instance.GetResourcesTexture("Texture/Map/ch" + this.currEnterChapter);
		this.HardStageMapTex.transform.localScale = new Vector3(1f, 1f, 1f);
		
		int currIdx = this.currEnterChapter - 1;
		this.HardStageMapTex.transform.localPosition = new Vector3((float) this.mChapterMap[currIdx, 0], (float) this.mChapterMap[currIdx, 1], 0f);
		
		string normalSpr = "stage_mark_03";
		
		if (this.currEnterChapter < MonoSingleton<SysDataMgr>.instance.openSceneChapter)
		{
			float[,] mStageMap = this.stageMapButtonPosList[currIdx];
			for (int i = 0; i < this.stageMapButtonPosList.Count; i++)
			{
				this.HardStageBotton[i].normalSprite = normalSpr;
				this.HardStageBotton[i].hoverSprite = normalSpr;
				this.HardStageBotton[i].pressedSprite = normalSpr;
				this.HardStageBotton[i].disabledSprite = normalSpr;
				this.HardStageBotton[i].transform.localPosition = new Vector3(mStageMap[i, 0], mStageMap[i, 1], 0f);
				this.HardStageNameLabel[i].text = this.currEnterChapter + "-" + (i + 1);
			}
		}
		else
		{
			float[,] mStageMap = this.stageMapButtonPosList[currIdx];
			for (int i = 0; i < mStageMap.GetLength(0); i++)
			{
				bool isOpen = i < (MonoSingleton<SysDataMgr>.instance.openSceneStage - 1) ? true : false;
				bool isFocused = i == (MonoSingleton<SysDataMgr>.instance.openSceneStage - 1) ? true : false;
				string spriteName = isOpen ? normalSpr : isFocused ? "stage_mark_hard_01" : "stage_mark_02";
				this.HardStageBotton[i].normalSprite = spriteName;
				this.HardStageBotton[i].hoverSprite = spriteName;
				this.HardStageBotton[i].pressedSprite = spriteName;
				this.HardStageBotton[i].disabledSprite = spriteName;
				this.HardStageBotton[i].transform.localPosition = new Vector3(mStageMap[i, 0], mStageMap[i, 1], 0f);
				this.HardStageNameLabel[i].text = this.currEnterChapter + "-" + (i + 1);
			}
		}
		
		// Display New mark in stage map when having new stage
		if (MonoSingleton<SysDataMgr>.instance.newStageNum > 0)
		{
			this.HardStageNew.SetActive(true);
			float[,] mStageMap = this.stageMapButtonPosList[this.currEnterChapter - 1];
			float buttonPosX = mStageMap[MonoSingleton<SysDataMgr>.instance.newStageNum - 1, 0];
			float buttonPosY = mStageMap[MonoSingleton<SysDataMgr>.instance.newStageNum - 1, 1] - StageButtonNewMarkPosYMargin;
			this.HardStageNew.transform.localPosition = new Vector3(buttonPosX, buttonPosY, 0.0f);
		}
		
		this.clrBtnLbl2.text = mChapterLbl[currIdx];
	}

	/// <summary>
	/// Unlike most handlers, this one also works while the scenario info popup is open. It returns
	/// to the current level's chapter map, redraws the chapter buttons and moves the sub-page back
	/// by one.
	/// </summary>
	public void OnClickBackPage2()
	{
		if (MonoSingleton<PopupWinManager>.instance.GetPopupSet() && MonoSingleton<PopupWinManager>.instance.popupNum != POPUP_NUMBER.SCENARIO_INFO)
			return;

		this.menuPageObj[1].SetActive(false);
		this.menuPageObj[0].SetActive(true);

		if (MonoSingleton<NetServiceMgr>.instance.CurScenarioLevel == NetServiceMgr.ScenarioLevel.Hard)
			switchScenarioMap(ScenarioMapType.ChapterHard);
		else
			switchScenarioMap(ScenarioMapType.ChapterNormal);
		
		switchChapterMap();

		MonoSingleton<MainMenuManager>.instance.combatPlaceSubPageNum--;
	}

	/// <summary>
	/// Only the root whose index equals the enum value stays active, and the current type is
	/// updated only when a root matches.
	/// </summary>
	private void switchScenarioMap(ScenarioMapType nextMapType)
	{
		for (int i = 0; i < this.mapDragRootObj.Length; i++)
		{
			bool targetMarkActive = (i == (int)nextMapType) ? true : false;
			this.mapDragRootObj[i].SetActive(targetMarkActive);
			
			if (targetMarkActive)
				curScenarioMapType = nextMapType;
		}
	}
	
	/// <summary>
	/// Redraws the chapter buttons for the current level. A level other than Normal or Hard leaves
	/// them as they are.
	/// </summary>
	private void switchChapterMap()
	{
		if (MonoSingleton<NetServiceMgr>.instance.CurScenarioLevel == NetServiceMgr.ScenarioLevel.Hard)
		{
			this.SetHardStageChapter();
		}
		else if (MonoSingleton<NetServiceMgr>.instance.CurScenarioLevel == NetServiceMgr.ScenarioLevel.Normal)
		{
			this.SetStageChapter();
		}
	}
	
	/// <summary>
	/// Works only on the stage map (sub-page 1). The stage number is parsed from the clicked
	/// button's name, as in OnClickScenarioCh. A button still showing "stage_mark_02" counts as
	/// locked, so the sprite that setStage or setHardStage picked is what decides access.
	/// </summary>
	public void OnClickStageTab()
	{
		if (MonoSingleton<MainMenuManager>.instance.combatPlaceSubPageNum != 1)
			return;
		
		string s = MonoSingleton<SysDataMgr>.instance.eventTrigCickObjName.Replace("Button", "");
		
		MonoSingleton<NetServiceMgr>.instance.stageSelect.stage=int.Parse(s);
		int _Idx = MonoSingleton<NetServiceMgr>.instance.stageSelect.stage - 1;
		
		if (MonoSingleton<NetServiceMgr>.instance.CurScenarioLevel == NetServiceMgr.ScenarioLevel.Hard)
		{
			if (this.HardStageBotton[_Idx].normalSprite == "stage_mark_02")
			{
				MonoSingleton<PopupWinManager>.instance.SetPopupMenu (POPUP_NUMBER.NO_PLACE, POPUP_TYPE.TOUCH, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU, string.Empty, "NO_PLACE");
				return;
			}
		}
		else if (MonoSingleton<NetServiceMgr>.instance.CurScenarioLevel == NetServiceMgr.ScenarioLevel.Normal)
		{
			if (this.stageBtn[_Idx].normalSprite == "stage_mark_02")
			{
				MonoSingleton<PopupWinManager>.instance.SetPopupMenu (POPUP_NUMBER.NO_PLACE, POPUP_TYPE.TOUCH, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU, string.Empty, "NO_PLACE");
				return;
			}
		}

		menuPageObj[1].SetActive(false);
		menuPageObj[2].SetActive(true);
		
		// setStageArea
		SetStageArea();
		// The adjusted chapter is used 1-based here: the label reads chapter-stage followed by
		// mCountryLbl[chapter - 1].
		int _chapterIdx = this.scenarioManager.GetAdjustSelectChapterID();
		this.clrStageLbl.text = _chapterIdx + "-" + MonoSingleton<NetServiceMgr>.instance.stageSelect.stage + " " + mCountryLbl[_chapterIdx - 1];
		
		MonoSingleton<MainMenuManager>.instance.combatPlaceSubPageNum++;
	}
	
	/// <summary>
	/// Returns the first battleStageInf row whose stageNum matches the selected stage. Callers read
	/// that row and the next four as areas 1 to 5, so rows must be grouped by stage in area order.
	/// If nothing matches, it returns 0, the table's first row.
	/// </summary>
	int GetScenarioStageArea_Index()
	{
		int index = 0;
		for (int i = 0; i < MonoSingleton<MainMenuManager>.instance.battleStageInf.Length; i++)
		{
			if (MonoSingleton<MainMenuManager>.instance.battleStageInf[i].stageNum == MonoSingleton<NetServiceMgr>.instance.stageSelect.stage)
			{
				index = i;
				break;
			}
		}
		
		return index;
	}
	
	/// <summary>
	/// Finds the wave set with the given ID and returns its mop1 as an icon name, or null if none
	/// matches. IDs from 160000 to 169999 are rewritten from their fifth and sixth digits: "160207"
	/// gives 7 and becomes "160007", and "160215" gives 15 and becomes "160015". Convert.ToInt32
	/// throws if mop1 is not numeric.
	/// </summary>
	string GetScenarioStageArea_BossID(string mSetID)
	{
		int i;
		int monisterIndex = 0;
		string bossID = null;
		for (i = 0; i < MonoSingleton<MainMenuManager>.instance.monsterWaveSet.Length; i++)
		{
			if (MonoSingleton<MainMenuManager>.instance.monsterWaveSet[i].mopSet == mSetID)
			{
				bossID = MonoSingleton<MainMenuManager>.instance.monsterWaveSet[i].mop1;
				monisterIndex = System.Convert.ToInt32(bossID);
				monisterIndex -= 100000;
				
				if (monisterIndex >= 60000 && monisterIndex < 70000)
				{					
					int bossidx = System.Convert.ToInt32(bossID.Substring(4, 2));
					string spName;
					if (bossidx < 10)
						spName  = "16000" + bossidx;
					else
						spName  = "1600" + bossidx;

					bossID = spName;
				}
				break;
			}
		}
		
		return bossID;
	}
	
	/// <summary>
	/// Rank 0 hides the badge. Ranks 1 to 6 show F, C, B, A, S and SS, each at its own size. Area
	/// index 1010101 shows SS whenever it has any rank. The rank is fetched again for each
	/// comparison.
	/// </summary>
	private void SetStageAreaRank(UISprite rankSpr, int mIdx)
	{
		if (MonoSingleton<NetServiceMgr>.instance.CurrGetStageAreaRank(mIdx) == 0)
		{
			rankSpr.gameObject.SetActive(false);
		}
		else
		{
			rankSpr.gameObject.SetActive(true);
			
			if (mIdx == 1010101)
			{
				rankSpr.width = 85;
				rankSpr.height = 68;
				rankSpr.spriteName = "imagefont_SS";
			}
			else
			{
				if (MonoSingleton<NetServiceMgr>.instance.CurrGetStageAreaRank(mIdx) == 1)
				{
					rankSpr.width = 39;
					rankSpr.height = 61;
					rankSpr.spriteName = "imagefont_F";
				}
				else if (MonoSingleton<NetServiceMgr>.instance.CurrGetStageAreaRank(mIdx) == 2)
				{
					rankSpr.width = 42;
					rankSpr.height = 58;
					rankSpr.spriteName = "imagefont_C";
				}
				else if (MonoSingleton<NetServiceMgr>.instance.CurrGetStageAreaRank(mIdx) == 3)
				{
					rankSpr.width = 41;
					rankSpr.height = 58;
					rankSpr.spriteName = "imagefont_B";
				}
				else if (MonoSingleton<NetServiceMgr>.instance.CurrGetStageAreaRank(mIdx) == 4)
				{
					rankSpr.width = 59;
					rankSpr.height = 58;
					rankSpr.spriteName = "imagefont_A";
				}
				else if (MonoSingleton<NetServiceMgr>.instance.CurrGetStageAreaRank(mIdx) == 5)
				{
					rankSpr.width = 42;
					rankSpr.height = 62;
					rankSpr.spriteName = "imagefont_S";
				}
				else if (MonoSingleton<NetServiceMgr>.instance.CurrGetStageAreaRank(mIdx) == 6)
				{
					rankSpr.width = 85;
					rankSpr.height = 68;
					rankSpr.spriteName = "imagefont_SS";
				}
			}
		}
	}
	
	/// <summary>
	/// Fills the five area rows of the selected stage from battleStageInf rows startIdx to startIdx
	/// + 4: background by time, stamina label, weather icon, the boss icon on area 5, and the rank
	/// badge. It then unlocks areas and updates labels. startIdx + 4 must stay inside the table.
	/// </summary>
	void SetStageArea()
	{
		int       startIdx  = GetScenarioStageArea_Index();
		int       setOpenArea = 1;
		int[]     areaTime    = new int[5];
		int[]     areaWeather = new int[5];
		int[]	  idxAry = new int[5];

		string    areaSpName;

		// Entering the stage flagged as new hides its NEW marker, resets newStageNum and saves
		// that it was seen.
		if (MonoSingleton<SysDataMgr>.instance.newStageNum > 0)
		{
			if (MonoSingleton<NetServiceMgr>.instance.stageSelect.stage == MonoSingleton<SysDataMgr>.instance.newStageNum)
			{
				this.stageNew.SetActive(false);
				MonoSingleton<SysDataMgr>.instance.newStageNum = 0;
				MonoSingleton<SysDataMgr>.instance.SaveNewStage();
			}
		}

		for (int i = 0; i < 5; i++)
		{
			areaTime[i] = MonoSingleton<MainMenuManager>.instance.battleStageInf[(startIdx + i)].time;
			areaWeather[i] = MonoSingleton<MainMenuManager>.instance.battleStageInf[(startIdx + i)].weather;
			idxAry[i] = MonoSingleton<MainMenuManager>.instance.battleStageInf[(startIdx + i)].idx;
		}
		
		int _ChapeterIdx = this.scenarioManager.GetAdjustSelectChapterID();
		// The background family comes from SetMap_BackGrNumber for scenario (type 0). Each row
		// adds "_" and its time value to the name.
		areaSpName = "btn_stage_" + MonoSingleton<MainMenuManager>.instance.SetMap_BackGrNumber(0, _ChapeterIdx);
		
		for (int i = 0; i < 5; i++)
		{
			this.areaListSpr[i].spriteName = areaSpName + "_" + areaTime[i];
			this.areaStaminaLbl[i].text = MonoSingleton<SysDataMgr>.instance.GetLocalText(330) + " " + MonoSingleton<MainMenuManager>.instance.battleStageInf[(startIdx + i)].stamina;
			
			// Weather 0 or 1 shows no icon. Values 2 and above show the sprite "w" + weather, for
			// example "w3".
			if (areaWeather[i] > 1)
			{
				this.areaListWeather[i].gameObject.SetActive(true);
				this.areaListWeather[i].spriteName = "w" + areaWeather[i];
			}
			else
			{
				this.areaListWeather[i].gameObject.SetActive(false);
			}
			
			if (i == 4)
				bossIcon.spriteName = this.GetScenarioStageArea_BossID(MonoSingleton<MainMenuManager>.instance.battleStageInf[(startIdx + i)].mopSet3);

			SetStageAreaRank(this.areaRankSpr[i], idxAry[i]);
		}
		
		//ch open area, stage comp area 
		if (MonoSingleton<SysDataMgr>.instance.openSceneStage > MonoSingleton<NetServiceMgr>.instance.stageSelect.stage)
			setOpenArea = 5;
		else
			setOpenArea = MonoSingleton<SysDataMgr>.instance.openSceneArea;
		
		// Hard chapter IDs are reduced by 90 before comparing with openSceneChapter, and an
		// earlier chapter opens all five areas. A stage before openSceneStage does the same.
		// Otherwise openSceneArea areas are open: with 3, overlays 0 to 2 are hidden and 3 to 4
		// stay as locks.
		int _Chapter = MonoSingleton<NetServiceMgr>.instance.stageSelect.chapter;
		if (MonoSingleton<NetServiceMgr>.instance.CurScenarioLevel == NetServiceMgr.ScenarioLevel.Hard)
			_Chapter = MonoSingleton<NetServiceMgr>.instance.stageSelect.chapter - 90;

		if (_Chapter < MonoSingleton<SysDataMgr>.instance.openSceneChapter)
			setOpenArea = 5;
		
		for (int i = 0; i < this.scenarioStageObj.Length; i++)
		{
			if (i < setOpenArea)
				this.scenarioStageObj[i].SetActive(false);
			else
				this.scenarioStageObj[i].SetActive(true);

			// The first scenarioStageObj.Length stage name labels get chapter-index labels here.
			this.stageNameLbl[i].text = _ChapeterIdx + "-" + (i + 1);
		}
		
		this.clrStageLbl.text = _ChapeterIdx + "-" + MonoSingleton<NetServiceMgr>.instance.stageSelect.stage + " " + mCountryLbl[_ChapeterIdx - 1];
		
		// Plays the common voice "037" each time the area list is built.
		MonoSingleton<SysDataMgr>.instance.CommVoice("037", false);
	}
	
	/// <summary>
	/// Back from the area list to the stage map. Buttons and markers are redrawn for the current
	/// level.
	/// </summary>
	public void OnClickBackPage3()
	{
		if (MonoSingleton<PopupWinManager>.instance.GetPopupSet())
			return;
		
		menuPageObj[2].SetActive(false);
		menuPageObj[1].SetActive(true);

		if (MonoSingleton<NetServiceMgr>.instance.CurScenarioLevel == NetServiceMgr.ScenarioLevel.Hard)
			this.setHardStage();
		else
			this.setStage();


		MonoSingleton<MainMenuManager>.instance.combatPlaceSubPageNum--;
	}
	
	/// <summary>
	/// Area 1 has no overlay check and can always be entered. Areas 2 to 5 below return while their
	/// overlay is active.
	/// </summary>
	public void OnClickAreaList1()
	{
		if (MonoSingleton<PopupWinManager>.instance.GetPopupSet())
			return;
		
		MonoSingleton<NetServiceMgr>.instance.stageSelect.area				= 1;

		SetTeamSettingPage();
	}
	
	public void OnClickAreaList2()
	{
		if (MonoSingleton<PopupWinManager>.instance.GetPopupSet())
			return;
		
		if (scenarioStageObj[1].activeSelf)
			return;
		
		MonoSingleton<NetServiceMgr>.instance.stageSelect.area				= 2;
		
		SetTeamSettingPage();
	}
	
	public void OnClickAreaList3()
	{
		if (MonoSingleton<PopupWinManager>.instance.GetPopupSet())
			return;
		
		if (scenarioStageObj[2].activeSelf)
			return;
		
		MonoSingleton<NetServiceMgr>.instance.stageSelect.area				= 3;
		
		SetTeamSettingPage();
	}
	
	public void OnClickAreaList4()
	{
		if (MonoSingleton<PopupWinManager>.instance.GetPopupSet())
			return;
		
		if (scenarioStageObj[3].activeSelf)
			return;
		
		MonoSingleton<NetServiceMgr>.instance.stageSelect.area				= 4;
		
		SetTeamSettingPage();
	}
	
	public void OnClickAreaList5()
	{
		if (MonoSingleton<PopupWinManager>.instance.GetPopupSet())
			return;
		
		if (scenarioStageObj[4].activeSelf)
			return;
		
		MonoSingleton<NetServiceMgr>.instance.stageSelect.area =5;
		
		SetTeamSettingPage();
	}
	
	/// <summary>
	/// Leaves the area list for the team page. It hides the maps, moves the sub-page from 2 to 3,
	/// sets both preMode and battleMode to scenario, fills the team page and then decodes the
	/// area's achievement bits.
	/// </summary>
	private void SetTeamSettingPage()
	{
		menuPageObj[2].SetActive(false);
		switchScenarioMap(ScenarioMapType.None);
		MonoSingleton<MainMenuManager>.instance.combatPlaceSubPageNum++;
		
		MonoSingleton<SysDataMgr>.instance.preMode				= BATTLE_MODE.SCENARIO;
		MonoSingleton<SysDataMgr>.instance.battleMode				= BATTLE_MODE.SCENARIO;
		
		SetCardSelectPage();
		SetAreaAcieve();
	}
	
	/// <summary>
	/// Shows the team page and fills deck icons, enemies and rewards, then builds the area title
	/// from preMode. Scenario builds chapter title, region, stage and area. Training uses local
	/// text 97 offset by GetIntConvertToday plus the difficulty text. Control uses the stage name
	/// from controlStageInf. Other modes leave the title unchanged.
	/// </summary>
	private void SetCardSelectPage()
	{
		int       startIdx    = 0;
		string    bladeName   = null;
		
		menuPageObj[3].SetActive(true);
		SetMyDeckIcon();
		SetEnemyIcon();
		
		// Set Area Name

		if (MonoSingleton<SysDataMgr>.instance.preMode == BATTLE_MODE.SCENARIO)
		{
			int _Chapter = MonoSingleton<NetServiceMgr>.instance.stageSelect.chapter;
			if (MonoSingleton<NetServiceMgr>.instance.CurScenarioLevel == NetServiceMgr.ScenarioLevel.Hard)
				_Chapter = MonoSingleton<NetServiceMgr>.instance.stageSelect.chapter - 90;

			// Uses the last row of the whole battleStageInf table, not the selected stage's row,
			// for lastBossID.
			MonoSingleton<SysDataMgr>.instance.lastBossID = GetScenarioStageArea_BossID(MonoSingleton<MainMenuManager>.instance.battleStageInf[MonoSingleton<MainMenuManager>.instance.battleStageInf.Length - 1].mopSet3);
			
			selecStageAreaLbl.text = mChapterLbl[_Chapter - 1] + " " + mCountryLbl[_Chapter - 1] + "-" + MonoSingleton<NetServiceMgr>.instance.stageSelect.stage + " エリア"
			                         + MonoSingleton<NetServiceMgr>.instance.stageSelect.area;
			
			MonoSingleton<SysDataMgr>.instance.curStageFullName =  mChapterLbl[_Chapter - 1] + " " + mCountryLbl[_Chapter - 1] + "-" + MonoSingleton<NetServiceMgr>.instance.stageSelect.stage + "\n" + "エリア" 
			                                                                                                                               + MonoSingleton<NetServiceMgr>.instance.stageSelect.area;
		}
		else if (MonoSingleton<SysDataMgr>.instance.preMode == BATTLE_MODE.TARINNING)
		{
			// currTrainStage is 1-based, while DifficultyStr is indexed from 0.
			int idx							                 = MonoSingleton<NetServiceMgr>.instance.currTrainStage - 1;
			startIdx = this.GetTrainStageArea_Index();
			selecStageAreaLbl.text = MonoSingleton<SysDataMgr>.instance.GetLocalText(97 + MonoSingleton<NetServiceMgr>.instance.GetIntConvertToday()) //"이벤트 던전 : "
			                         + MonoSingleton<SysDataMgr>.instance.GetLocalText(104) + trainer.DifficultyStr[idx]; //"난이도
			
			MonoSingleton<SysDataMgr>.instance.curStageFullName = MonoSingleton<SysDataMgr>.instance.GetLocalText(97 + MonoSingleton<NetServiceMgr>.instance.GetIntConvertToday()) //"이벤트 던전 : "
			                                                      + MonoSingleton<SysDataMgr>.instance.GetLocalText(104) + trainer.DifficultyStr[idx].ToString(); //"난이도
		}
		else if (MonoSingleton<SysDataMgr>.instance.preMode == BATTLE_MODE.COTROL)
		{
			startIdx = GetCtrStageArea_Index();
			// In control mode the boss comes from the fifth area row of the current control stage.
			MonoSingleton<SysDataMgr>.instance.lastBossID = GetCtrStageArea_BossID(MonoSingleton<MainMenuManager>.instance.controlStageInf[startIdx + 4].mopSet3);
			
			// The first row whose stageNum matches supplies the stage name. Without a match,
			// bladeName stays null and the title starts with the area text.
			for (int i = 0; i < MonoSingleton<MainMenuManager>.instance.controlStageInf.Length; i++)
			{
				if (MonoSingleton<MainMenuManager>.instance.controlStageInf[i].stageNum == MonoSingleton<NetServiceMgr>.instance.stageSelect.stage)
				{
					bladeName = MonoSingleton<MainMenuManager>.instance.controlStageInf[i].stageName;
					break;
				}
			}
			
			selecStageAreaLbl.text = bladeName + " " + "エリア" + MonoSingleton<NetServiceMgr>.instance.stageSelect.area;
			MonoSingleton<SysDataMgr>.instance.curStageFullName = bladeName + "\n" + "エリア" + MonoSingleton<NetServiceMgr>.instance.stageSelect.area;
		}
	}
	
	// Deck Characa info full page
	private void ViewDeckIconCardFull(int mArrNum)
	{
		if(MonoSingleton<SysDataMgr>.instance.CheckTutorial())
			return;
		
		MonoSingleton<NetServiceMgr>.instance.SetCardFullTotalInfo(MonoSingleton<NetServiceMgr>.instance.myDeckInfo.characDeckID[SetDeckSystem.setDeckNumber, mArrNum],
		                                                           MonoSingleton<NetServiceMgr>.instance.myDeckInfo.characDeckSlot[SetDeckSystem.setDeckNumber, mArrNum]);
		
		MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.CARD_DETAIL, POPUP_TYPE.NONE, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU);
	}
	
	// Deck Characa infomation button
	public void OnClickDeckIcon1()
	{
		if (MonoSingleton<PopupWinManager>.instance.GetPopupSet())
			return;
		
		if (MonoSingleton<NetServiceMgr>.instance.myDeckInfo.characDeckID[SetDeckSystem.setDeckNumber, 0] == 0)
			return;
		
		ViewDeckIconCardFull(0);
	}
	
	public void OnClickDeckIcon2()
	{
		if (MonoSingleton<PopupWinManager>.instance.GetPopupSet())
			return;
		
		if (MonoSingleton<NetServiceMgr>.instance.myDeckInfo.characDeckID[SetDeckSystem.setDeckNumber, 1] == 0)
			return;
		
		ViewDeckIconCardFull(1);
	}
	
	public void OnClickDeckIcon3()
	{
		if (MonoSingleton<PopupWinManager>.instance.GetPopupSet())
			return;
		
		if (MonoSingleton<NetServiceMgr>.instance.myDeckInfo.characDeckID[SetDeckSystem.setDeckNumber, 2] == 0)
			return;
		
		ViewDeckIconCardFull(2);
	}
	
	public void OnClickDeckIcon4()
	{
		if (MonoSingleton<PopupWinManager>.instance.GetPopupSet())
			return;
		
		if (MonoSingleton<NetServiceMgr>.instance.myDeckInfo.characDeckID[SetDeckSystem.setDeckNumber, 3] == 0)
			return;
		
		ViewDeckIconCardFull(3);
	}
	
	public void OnClickDeckIcon5()
	{
		if (MonoSingleton<PopupWinManager>.instance.GetPopupSet())
			return;
		
		if (MonoSingleton<NetServiceMgr>.instance.myDeckInfo.characDeckID[SetDeckSystem.setDeckNumber, 4] == 0)
			return;
		
		ViewDeckIconCardFull(4);
	}
	
	/// <summary>
	/// Slot 5 is the supporter slot. If it is empty, the supporter list is requested from page 0.
	/// If it is filled, the detail shows the selected guild supporter's card, grade and level from
	/// guildSupproter[commSelectIndex].
	/// </summary>
	public void OnClickDeckIcon6()
	{
		if (MonoSingleton<PopupWinManager>.instance.GetPopupSet())
			return;
		
		if (MonoSingleton<NetServiceMgr>.instance.myDeckInfo.characDeckID[SetDeckSystem.setDeckNumber, 5] == 0)
		{
			supporterPaging = 0;
			MonoSingleton<NetServiceMgr>.instance.SendGuildSupportList();
		}
		else
		{
			if(MonoSingleton<SysDataMgr>.instance.CheckTutorial())
				return;
			
			MonoSingleton<NetServiceMgr>.instance.SetCardFullTotalInfo(MonoSingleton<NetServiceMgr>.instance.guildSupproter[MonoSingleton<SysDataMgr>.instance.commSelectIndex].card,
			                                                           MonoSingleton<NetServiceMgr>.instance.guildSupproter[MonoSingleton<SysDataMgr>.instance.commSelectIndex].grade,
			                                                           MonoSingleton<NetServiceMgr>.instance.guildSupproter[MonoSingleton<SysDataMgr>.instance.commSelectIndex].lv);
			
			MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.CARD_DETAIL, POPUP_TYPE.NONE, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU);
		}
	}
	
	/// <summary>
	/// Leaves the team page according to battleMode. Scenario goes back to the area list and moves
	/// the sub-page back. Training and control rebuild their difficulty or area page. Trust
	/// rebuilds its list. Blocked in tutorial phase 10.
	/// </summary>
	public void OnClickBackPage4()
	{
		if (MonoSingleton<PopupWinManager>.instance.GetPopupSet())
			return;
		
		if (MonoSingleton<SysDataMgr>.instance.CheckTutorial() &&
		    MonoSingleton<TutorialMgr>.instance.phaseNum == T_PHASE_NUM.PHASE_10)
			return;
		
		menuPageObj[3].SetActive(false);
		
		if (MonoSingleton<SysDataMgr>.instance.battleMode == BATTLE_MODE.SCENARIO)
		{
			menuPageObj[2].SetActive(true);

			if (MonoSingleton<NetServiceMgr>.instance.CurScenarioLevel == NetServiceMgr.ScenarioLevel.Hard)
				switchScenarioMap(ScenarioMapType.StageHard);
			else
				switchScenarioMap(ScenarioMapType.StageNormal);

			SetStageArea();
			
			MonoSingleton<MainMenuManager>.instance.combatPlaceSubPageNum--;
		}
		else if(MonoSingleton<SysDataMgr>.instance.battleMode == BATTLE_MODE.TARINNING)
		{
			this.SetTrainPage2();
		}
		else if(MonoSingleton<SysDataMgr>.instance.battleMode == BATTLE_MODE.COTROL)
		{
			this.SetControlPage2();
		}
		else if(MonoSingleton<SysDataMgr>.instance.battleMode == BATTLE_MODE.TRUST_GET)
		{
			initList = true;
			this.SetTrustCardPage1();
		}
	}
	
	/// <summary>
	/// Shows the stamina cost, or a fixed text when curStm is lower, and the six slot icons of the
	/// current deck, each named by card ID. It also resets onClickCheck, which releases the repeat
	/// guard that OnStartButton and OnSupportSetButton check.
	/// </summary>
	void SetMyDeckIcon()
	{
		int tmpStaNeedAmount = MonoSingleton<MainMenuManager>.instance.GetReqStamina();
		MonoSingleton<SysDataMgr>.instance.onClickCheck = false;
		if (tmpStaNeedAmount <= MonoSingleton<NetServiceMgr>.instance.userData.curStm)
			staminaLbl.text = tmpStaNeedAmount + "";
		else
			staminaLbl.text = "不足";
		
		for (int i = 0; i < 6; i++)
		{
			if (MonoSingleton<NetServiceMgr>.instance.myDeckInfo.characDeckID[SetDeckSystem.setDeckNumber, i] == 0)
			{
				this.setCharacIcon[i].gameObject.SetActive(false);
			}
			else
			{
				this.setCharacIcon[i].gameObject.SetActive(true);
				setCharacIcon[i].spriteName = "" + MonoSingleton<NetServiceMgr>.instance.myDeckInfo.characDeckID[SetDeckSystem.setDeckNumber, i];
			}
		}

        selecBattleMemberLbl.text = "支援戦姫";
	}
	
	/// <summary>
	/// Finds the battleStageInf row for the selected stage and area (row 0 if none) and splits its
	/// achievement value into ten flags, highest bit first. For example, 517 = 512 + 4 + 1 sets
	/// flags 0, 7 and 9 and clears the rest. A value of 1023 (all ten bits) also sets the extra
	/// flag at index 10.
	/// </summary>
	void SetAreaAcieve()
	{
		int idx             = 0;
		int startIdx        = 0;
		int checkAchieveCnt = 0;
		
		for (idx = 0; idx < MonoSingleton<MainMenuManager>.instance.battleStageInf.Length; idx++)
		{
			if (MonoSingleton<MainMenuManager>.instance.battleStageInf[idx].stageNum == MonoSingleton<NetServiceMgr>.instance.stageSelect.stage &&
			    MonoSingleton<MainMenuManager>.instance.battleStageInf[idx].areaNum == MonoSingleton<NetServiceMgr>.instance.stageSelect.area)
			{
				startIdx = idx;
				break;
			}
		}
		
		checkAchieveCnt = MonoSingleton<NetServiceMgr>.instance.CurrGetStageAreaAchv(MonoSingleton<MainMenuManager>.instance.battleStageInf[startIdx].idx);
		int totalAchieveCnt = checkAchieveCnt;
		
		int[] achieveChk = {512, 256, 128, 64, 32, 16, 8, 4, 2, 1};
		for (idx = 0; idx < achieveChk.Length; idx++)
		{
			if (checkAchieveCnt >= achieveChk[idx])
			{
				checkAchieveCnt -= achieveChk[idx];
				MonoSingleton<NetServiceMgr>.instance.areaAchv_Success[idx] = 1;
			}
			else
			{
				MonoSingleton<NetServiceMgr>.instance.areaAchv_Success[idx] = 0;
			}
		}

		if(totalAchieveCnt == 1023)
		{
			MonoSingleton<NetServiceMgr>.instance.areaAchv_Success[achieveChk.Length] = 1;
		}
	} 
	
	public void OnClickAcieveButton()
	{
		if (MonoSingleton<PopupWinManager>.instance.GetPopupSet())
			return;
		
		if (MonoSingleton<SysDataMgr>.instance.CheckTutorial() &&
		    MonoSingleton<TutorialMgr>.instance.phaseNum == T_PHASE_NUM.PHASE_10)
			return;
		
		MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.ACHV_LIST, POPUP_TYPE.OK, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU);
	}
	
	/// <summary>
	/// isResetCharacterDeck is set before the popup and tutorial checks, so it stays set even when
	/// the handler returns early. The handler opens the deck editor and copies all five decks into
	/// tmpDeckSlot and tmpDeckID; i = 13 reads deck 2, slot 1. It then refreshes the name lists,
	/// the SD characters and five power readouts.
	/// </summary>
	public void OnTeamSettingButton()
	{
		int    i          = 0;
		int    slotNumber = 0;

		isResetCharacterDeck = true;
		
		if (MonoSingleton<PopupWinManager>.instance.GetPopupSet())
			return;
		
		if (MonoSingleton<SysDataMgr>.instance.CheckTutorial() &&
		    MonoSingleton<TutorialMgr>.instance.phaseNum == T_PHASE_NUM.PHASE_10)
			return;

		menuPageObj[3].SetActive(false);
		selectCharacterPage.SetActive(true);
		
		MonoSingleton<MainMenuManager>.instance.combatPlaceSubPageNum ++;
		deckNumber = 0;
		
		for (i = 0; i < UI_CombatPlace.maxSDCharacterNumber; i++)
		{
			if (i != 0 && i % 6 == 0)
			{
				deckNumber++;
				slotNumber = 0;
			}
			
			tmpDeckSlot[i] = MonoSingleton<NetServiceMgr>.instance.myDeckInfo.characDeckSlot[deckNumber, slotNumber];
			tmpDeckID[i] = MonoSingleton<NetServiceMgr>.instance.myDeckInfo.characDeckID[deckNumber, slotNumber];
			slotNumber++;
		}
		
		setDeckInfomation();
		StartCoroutine(SetDeckCharacObj());
		
		for (i = 0; i < 5; i++)
		{
			AnalizeObj[i].UpdateDeckPowerAnalize();
		}
	}
	
	/// <summary>
	/// onClickCheck blocks repeat taps until LateUpdate's supporter-list handling clears it.
	/// </summary>
	public void OnSupportSetButton()
	{
		if (MonoSingleton<PopupWinManager>.instance.GetPopupSet() || MonoSingleton<SysDataMgr>.instance.onClickCheck)
			return;
		
		MonoSingleton<SysDataMgr>.instance.onClickCheck = true;
		supporterPaging = 0;
		MonoSingleton<NetServiceMgr>.instance.SendGuildSupportList();
	}

	/// <summary>
	/// Press handlers 1 to 7 map to enemy slots 0 to 6.
	/// </summary>
	public void OnPressEnemyInf1()
	{
		if (MonoSingleton<PopupWinManager>.instance.GetPopupSet())
			return;

		this.SetEnemyInfo(0);
	}

	public void OnPressEnemyInf2()
	{
		if (MonoSingleton<PopupWinManager>.instance.GetPopupSet())
			return;

		this.SetEnemyInfo(1);
	}

	public void OnPressEnemyInf3()
	{
		if (MonoSingleton<PopupWinManager>.instance.GetPopupSet())
			return;

		this.SetEnemyInfo(2);
	}

	public void OnPressEnemyInf4()
	{
		if (MonoSingleton<PopupWinManager>.instance.GetPopupSet())
			return;

		this.SetEnemyInfo(3);
	}

	public void OnPressEnemyInf5()
	{
		if (MonoSingleton<PopupWinManager>.instance.GetPopupSet())
			return;

		this.SetEnemyInfo(4);
	}

	public void OnPressEnemyInf6()
	{
		if (MonoSingleton<PopupWinManager>.instance.GetPopupSet())
			return;

		this.SetEnemyInfo(5);
	}

	public void OnPressEnemyInf7()
	{
		if (MonoSingleton<PopupWinManager>.instance.GetPopupSet())
			return;

		this.SetEnemyInfo(6);
	}

	/// <summary>
	/// Ignores null or hidden entries and indexes past monsterIconCnt. IDs from 160000 to 169999
	/// show name, affiliation and attribute in the enemy text window; any other ID opens the card
	/// detail at grade 1.
	/// </summary>
	private void SetEnemyInfo(int mIndex)
	{
		if (MonoSingleton<MainMenuManager>.instance.monsterIcons[mIndex] == null || !this.enemyIconSpr[mIndex].gameObject.activeSelf)
			return;

		if (MonoSingleton<MainMenuManager>.instance.monsterIconCnt < mIndex + 1)
			return;
		
		int monisterIdx   = System.Convert.ToInt32(MonoSingleton<MainMenuManager>.instance.monsterIcons[mIndex]);
		int monisterIndex = monisterIdx - 100000;
		
		if (monisterIndex >= 60000 && monisterIndex < 70000)
		{
			this.infoWinLbl[0].text = MonoSingleton<SysDataMgr>.instance.GetLocalText(122) + ":" + MonoSingleton<MainMenuManager>.instance.GetMonsterName(monisterIdx) //"이름": "
			                          + "\n" + "所属:" + MonoSingleton<MainMenuManager>.instance.GetMonsterCorp(monisterIdx) //"소속": "
			                          + "\n" + MonoSingleton<SysDataMgr>.instance.GetLocalText(59) + ":" + MonoSingleton<MainMenuManager>.instance.GetMonsterSubset(monisterIdx); //"속성": "
			this.infoWinObj[0].SetActive(true);
		}
		else
		{
			this.infoWinObj[0].SetActive(false);
			ViewEnemyIconCardFull(monisterIdx.ToString(), 1);
		}
	}

	/// <summary>
	/// Builds a new CSCardFull for the detail popup with slot 0, level "1" and zero options.
	/// Corporation and name come from the card ID, and grade 0 is raised to 1.
	/// </summary>
	private void ViewEnemyIconCardFull(string mCardID, int mGrade)
	{
		if (mGrade == 0)
			mGrade = 1;
		
		MonoSingleton<PopupWinManager>.instance.cardFullInf           = new CSCardFull();
		MonoSingleton<PopupWinManager>.instance.cardFullInf.ID        = mCardID;
		MonoSingleton<PopupWinManager>.instance.cardFullInf.slot      = 0;
		MonoSingleton<PopupWinManager>.instance.cardFullInf.corp      = MonoSingleton<SysDataMgr>.instance.GetCharacCorp(mCardID);
		MonoSingleton<PopupWinManager>.instance.cardFullInf.grade     = mGrade;
		MonoSingleton<PopupWinManager>.instance.cardFullInf.level     = "1";
		MonoSingleton<PopupWinManager>.instance.cardFullInf.name      = MonoSingleton<SysDataMgr>.instance.GetCharacName(mCardID);
		MonoSingleton<PopupWinManager>.instance.cardFullInf.opt1      = 0;
		MonoSingleton<PopupWinManager>.instance.cardFullInf.opt2      = 0;
		MonoSingleton<PopupWinManager>.instance.cardFullInf.opt3      = 0;
		
		MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.CARD_DETAIL, POPUP_TYPE.NONE, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU);
	}

	public void OnReleaseEnemyInf()
	{
		if (MonoSingleton<PopupWinManager>.instance.GetPopupSet())
			return;

		this.infoWinObj[0].SetActive(false);
	}

	/// <summary>
	/// Press handlers 1 to 7 map to reward slots 0 to 6.
	/// </summary>
	public void OnPressRewardInf1()
	{
		if (MonoSingleton<PopupWinManager>.instance.GetPopupSet())
			return;

		this.SetGetItemInfo(0);
	}

	public void OnPressRewardInf2()
	{
		if (MonoSingleton<PopupWinManager>.instance.GetPopupSet())
			return;

		this.SetGetItemInfo(1);
	}

	public void OnPressRewardInf3()
	{
		if (MonoSingleton<PopupWinManager>.instance.GetPopupSet())
			return;

		this.SetGetItemInfo(2);
	}

	public void OnPressRewardInf4()
	{
		if (MonoSingleton<PopupWinManager>.instance.GetPopupSet())
			return;

		this.SetGetItemInfo(3);
	}

	public void OnPressRewardInf5()
	{
		if (MonoSingleton<PopupWinManager>.instance.GetPopupSet())
			return;

		this.SetGetItemInfo(4);
	}

	public void OnPressRewardInf6()
	{
		if (MonoSingleton<PopupWinManager>.instance.GetPopupSet())
			return;

		this.SetGetItemInfo(5);
	}

	public void OnPressRewardInf7()
	{
		if (MonoSingleton<PopupWinManager>.instance.GetPopupSet())
			return;

		this.SetGetItemInfo(6);
	}

	/// <summary>
	/// Indexes past getRwIconCnt are ignored. IDs from 100001 to 199999 are cards and open the
	/// detail at their reward grade. Other positive IDs show name and description in the reward
	/// text window, and 0 or less hides it.
	/// </summary>
	private void SetGetItemInfo(int mIndex)
	{
		if (MonoSingleton<MainMenuManager>.instance.getRwIconCnt < mIndex + 1)
			return;
		
		int itemIndex = MonoSingleton<MainMenuManager>.instance.getRwIcons[mIndex];
		
		if (itemIndex > 0)
		{
			if (itemIndex > 100000 && itemIndex < 200000)
			{
				this.infoWinObj[1].SetActive(false);
				ViewEnemyIconCardFull(itemIndex.ToString(), MonoSingleton<MainMenuManager>.instance.getRwGrade[mIndex]);
			}
			else
			{
				this.infoWinLbl[1].text = MonoSingleton<SysDataMgr>.instance.GetLocalText(122) + ":" + MonoSingleton<SysDataMgr>.instance.GetItemName(itemIndex) //"이름": "
				                          + "\n" + MonoSingleton<SysDataMgr>.instance.GetLocalText(60) + ":"
				                          + MonoSingleton<SysDataMgr>.instance.GetItemDescInfo(itemIndex); //"설명": "
				
				this.infoWinObj[1].SetActive(true);
			}
		}
		else
		{
			this.infoWinObj[1].SetActive(false);
		}
	}
	
	/// <summary>
	/// Unlike the press handlers, the release closes the window even while a popup is open.
	/// </summary>
	public void OnReleaseRewardInf()
	{
		this.infoWinObj[1].SetActive(false);
	}
	
	/// <summary>
	/// Swaps the team page for the supporter selection page and sets sub-page 5.
	/// </summary>
	private void SelectBattleMember()
	{
		menuPageObj[3].SetActive(false);
		menuPageObj[5].SetActive(true);
		MonoSingleton<MainMenuManager>.instance.combatPlaceSubPageNum = 5;

        selecBattleMemberLbl2.text = "支援戦姫選択";
	}

	/// <summary>
	/// If the deck is not full, it only asks for the supporter list (paging 1) when exactly five
	/// members are set and the supporter slot is empty; otherwise it does nothing. With a full deck
	/// it saves the team and sends the mode's start request, and LateUpdate loads the game scene
	/// when the reply comes. Scenario with STAGE_OPEN, and any mode without a start request, go
	/// straight to the loading scene.
	/// </summary>
	public void StartGo()
	{
		if (!MonoSingleton<MainMenuManager>.instance.CheckMyDeckFull())
		{
			if (MonoSingleton<NetServiceMgr>.instance.myDeckInfo.characDeckSlot[SetDeckSystem.setDeckNumber, 5] == 0 &&
			    MonoSingleton<NetServiceMgr>.instance.CheckDeckSet_Count() == 5)
			{
				supporterPaging = 1;
				MonoSingleton<NetServiceMgr>.instance.SendGuildSupportList();
			}
			
			return;
		}
			
		MonoSingleton<NetServiceMgr>.instance.SendSetTeam(0, 0);
		
		if (MonoSingleton<SysDataMgr>.instance.battleMode == BATTLE_MODE.SCENARIO)
		{
			if(MonoSingleton<SysDataMgr>.instance.STAGE_OPEN)
			{
				MonoSingleton<SysDataMgr>.instance.preLoadedSceneName = "3.MainMenu";
				MonoSingleton<SysDataMgr>.instance.nextSceneName = "5.GameScene";
				MonoSingleton<SysDataMgr>.instance.LoadLevel("4.Loading");
				return;
			}

			MonoSingleton<NetServiceMgr>.instance.currStageIdx = MonoSingleton<MainMenuManager>.instance.GetScenarioStageIdx();
			MonoSingleton<NetServiceMgr>.instance.SendGameStartStage(MonoSingleton<NetServiceMgr>.instance.currStageIdx);
		}
		else if(MonoSingleton<SysDataMgr>.instance.battleMode == BATTLE_MODE.TARINNING)
		{
			MonoSingleton<NetServiceMgr>.instance.currStageIdx = MonoSingleton<MainMenuManager>.instance.GetTrainStageIdx();
			MonoSingleton<NetServiceMgr>.instance.SendDayTrainStart(MonoSingleton<NetServiceMgr>.instance.currStageIdx);
		}
		else if(MonoSingleton<SysDataMgr>.instance.battleMode == BATTLE_MODE.COTROL)
		{
			MonoSingleton<NetServiceMgr>.instance.currStageIdx = MonoSingleton<MainMenuManager>.instance.GetControlStageIdx();
			MonoSingleton<NetServiceMgr>.instance.SendControlStart(MonoSingleton<NetServiceMgr>.instance.currStageIdx);
		}
		else
		{
			MonoSingleton<SysDataMgr>.instance.preLoadedSceneName = "3.MainMenu";
			MonoSingleton<SysDataMgr>.instance.nextSceneName = "5.GameScene";
			MonoSingleton<SysDataMgr>.instance.LoadLevel("4.Loading");
		}
	}
	
	/// <summary>
	/// Checks run in this order: popup and repeat-tap guard, tutorial phase 10, inventory, deck
	/// completeness, stamina, inventory again, and finally StartGo.
	/// </summary>
	public void OnStartButton()
	{
		bool isFullInven = false;

		if (MonoSingleton<PopupWinManager>.instance.GetPopupSet() || MonoSingleton<SysDataMgr>.instance.onClickCheck)
			return;
		
		if(MonoSingleton<SysDataMgr>.instance.CheckTutorial() && 
		   MonoSingleton<TutorialMgr>.instance.phaseNum == T_PHASE_NUM.PHASE_10)
			return;
		
		// Inventory counts as full when the item bag, the expendable bag or the material bag has
		// reached its limit. While the supporter panel is open this check is dropped.
		if (MonoSingleton<NetServiceMgr>.instance.userData.itemIVCnt <= MonoSingleton<NetServiceMgr>.instance.itemInvenCount || 
		    MonoSingleton<NetServiceMgr>.instance.MAX_ETC_ITEM_BAG <= MonoSingleton<NetServiceMgr>.instance.expendInvenCount ||
		    MonoSingleton<NetServiceMgr>.instance.MAX_ETC_ITEM_BAG <= MonoSingleton<NetServiceMgr>.instance.materialInvenCount)
		{
			isFullInven = true;
		}
		
		if(friendPanelObj.activeSelf)
		{
			isFullInven = false;
		}
		
		if (!MonoSingleton<MainMenuManager>.instance.CheckMyDeckFull())
		{
			// A deck with five members and no supporter asks for a supporter, unless the inventory
			// is full. Any other incomplete deck opens team editing instead.
			if (MonoSingleton<NetServiceMgr>.instance.myDeckInfo.characDeckSlot[SetDeckSystem.setDeckNumber, 5] == 0 && 
			    MonoSingleton<NetServiceMgr>.instance.CheckDeckSet_Count() == 5)
			{
				if(isFullInven)
				{
					MonoSingleton<PopupWinManager>.instance.SetPopupMenu (POPUP_NUMBER.REQEMPTY, POPUP_TYPE.YES_NO, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU, string.Empty, "REQEMPTY");
				}
				else
				{
					MonoSingleton<SysDataMgr>.instance.onClickCheck = true;
					supporterPaging = 1;
					MonoSingleton<NetServiceMgr>.instance.SendGuildSupportList();
				}
			}
			else
			{
				OnTeamSettingButton();
			}
			
			return;
		}
		
		// If there is not enough stamina, the stamina popup is shown before the inventory popup.
		if (MonoSingleton<MainMenuManager>.instance.GetReqStamina() > MonoSingleton<NetServiceMgr>.instance.userData.curStm)
		{
			MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.NO_STAMINA, POPUP_TYPE.YES_NO, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU, string.Empty, "NO_STAMINA");
			
			return;
		}
		
		if(isFullInven)
		{
			MonoSingleton<PopupWinManager>.instance.SetPopupMenu (POPUP_NUMBER.REQEMPTY, POPUP_TYPE.YES_NO, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU, string.Empty, "REQEMPTY");
			return;
		}

		StartGo();
	}
	
	/// <summary>
	/// Leaves the deck editor. It rejects a deck whose first five slots include an empty one, saves
	/// when the 5 x 5 walk finds a difference, and then either warns that the current deck differs
	/// from the saved copy or closes back to the team page.
	/// </summary>
	public void OnClickBackPage5()
	{
		if (MonoSingleton<PopupWinManager>.instance.GetPopupSet())
			return;
		
		int[] arrBeforeSlot = new int[MaxCtrlStageCount];
		int[] arrBeforeID = new int[MaxCtrlStageCount];

		int     i           = 0;
		int     slotNumber  = 0;
		int     count_0     = 0;
		int     memvCount   = 0;
		bool    deckChk     = false;
		
		if (MonoSingleton<PopupWinManager>.instance.GetPopupSet())
			return;
		
		for (i = 0; i < 5; i++)
		{
			if (MonoSingleton<NetServiceMgr>.instance.myDeckInfo.characDeckSlot[SetDeckSystem.setDeckNumber, i] == 0)
				count_0++;
		}

		if (count_0 > 0)
		{
			MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.DECK_SET_ERROR, POPUP_TYPE.TOUCH, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU, string.Empty, "DECK_SET_ERROR");
			
			return;
		}
		
		memvCount  = 0;
		slotNumber = 0;

		// arrBeforeSlot is newly allocated and all zero, so the walk stops at the first non-zero
		// slot across decks 0 to 4, slots 0 to 4. The deck row moves on every five entries, so i =
		// 7 reads deck 1, slot 2.
		for (i = 0; i < UI_CombatPlace.MaxCtrlStageCount; i++)
		{
			if (i != 0 && i % 5 == 0)
			{
				slotNumber++;
				memvCount = 0;
				
				if (slotNumber > 4)
					slotNumber = 0;
			}
			
			if (arrBeforeSlot[i] != MonoSingleton<NetServiceMgr>.instance.myDeckInfo.characDeckSlot[slotNumber, memvCount])
			{
				deckChk = true;
				
				break;
			}
			
			memvCount++;
		}
		
		memvCount = 0;
		slotNumber = 0;

		if (deckChk)
		{
			for (i = 0; i < UI_CombatPlace.MaxCtrlStageCount; i++)
			{
				if (i != 0 && i % 5 == 0)
				{
					slotNumber++;
					memvCount = 0;
					
					if (slotNumber > 4)
						slotNumber = 0;
				}
				
				arrBeforeSlot[i] = MonoSingleton<NetServiceMgr>.instance.myDeckInfo.characDeckSlot[slotNumber, memvCount];
				arrBeforeID[i] = MonoSingleton<NetServiceMgr>.instance.myDeckInfo.characDeckID[slotNumber, memvCount];
				memvCount++;
			}
			
			MonoSingleton<NetServiceMgr>.instance.SendSetTeam(0, 0);
		}

		bool ischk_overlap = false;
		// If the first five saved slots are all empty, the comparison is skipped. Otherwise any
		// slot or ID difference between the current deck and those five entries brings up the
		// unsaved-deck warning.
		if (tmpDeckSlot[0] == 0 &&
			tmpDeckSlot[1] == 0 &&
			tmpDeckSlot[2] == 0 &&
			tmpDeckSlot[3] == 0 &&
			tmpDeckSlot[4] == 0)
		{
			ischk_overlap = false;
		}
		else
		{
			for (i = 0; i < 5; i++)
			{
				if (MonoSingleton<NetServiceMgr>.instance.myDeckInfo.characDeckSlot[SetDeckSystem.setDeckNumber, i] != tmpDeckSlot[i] || 
					MonoSingleton<NetServiceMgr>.instance.myDeckInfo.characDeckID[SetDeckSystem.setDeckNumber, i] != tmpDeckID[i])
				{
					ischk_overlap = true;
					break;
				}
			}
		}

		if (ischk_overlap)
		{
			MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.WARNING_UNSAVE_DECK, POPUP_TYPE.YES_NO, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU);
		}
		else
		{
			menuPageObj[4].SetActive(false);
			MonoSingleton<MainMenuManager>.instance.combatPlaceSubPageNum -= 1;
			characPanelObj.SetActive(false);
			
			SetCardSelectPage();
		}
	}
	
	/// <summary>
	/// Writes the 30-entry copy back into myDeckInfo, six entries per deck, wrapping the deck row
	/// back to 0 after 4. It then closes the editor, clears isCancel and rebuilds the team page.
	/// </summary>
	public void RepairDeck()
	{
		int memvCount   = 0;

		for (int i = 0; i < UI_CombatPlace.maxSDCharacterNumber; i++)
		{
			if (i != 0 && i % 6 == 0)
			{
				deckNumber++;
				memvCount  = 0;
				
				if (deckNumber > 4)
					deckNumber = 0;
			}
			
			MonoSingleton<NetServiceMgr>.instance.myDeckInfo.characDeckID[deckNumber, memvCount] = tmpDeckID[i];
			MonoSingleton<NetServiceMgr>.instance.myDeckInfo.characDeckSlot[deckNumber, memvCount] = tmpDeckSlot[i];
			memvCount++;
		}
		
		menuPageObj[4].SetActive(false);
		MonoSingleton<MainMenuManager>.instance.combatPlaceSubPageNum -= 1;
		UI_CombatPlace.isCancel = false;
		characPanelObj.SetActive(false);
		
		SetCardSelectPage();
	}
	
	/// <summary>
	/// Hides every enemy sprite, then fills them from the front with the non-null monster icons and
	/// stops when the sprites run out. The write index moves only on filled entries, so null icons
	/// leave no gaps. It ends by refreshing the rewards.
	/// </summary>
	void SetEnemyIcon()
	{
		int index = 0;
		
		MonoSingleton<MainMenuManager>.instance.SetMonsterIcon();
		
		for (int i = 0; i < this.enemyIconSpr.Length; i++)
		{
			this.enemyIconSpr[i].gameObject.SetActive(false);
		}
		
		for (int i = 0; i < MonoSingleton<MainMenuManager>.instance.monsterIconCnt; i++)
		{
			if (MonoSingleton<MainMenuManager>.instance.monsterIcons[i] == null)
				continue;
			
			if (index == this.enemyIconSpr.Length)
				break;
			
			int monisterIdx   = System.Convert.ToInt32(MonoSingleton<MainMenuManager>.instance.monsterIcons[i]);
			int monisterIndex = monisterIdx - 100000;
			
			//헬퍼
			if (monisterIndex >= 60000 && monisterIndex < 70000)
			{
				// Same fifth-and-sixth-digit rewrite as GetScenarioStageArea_BossID, so "160215"
				// shows sprite "160015".
				int bossidx = System.Convert.ToInt32(MonoSingleton<MainMenuManager>.instance.monsterIcons[i].Substring(4, 2));
				string spName;
				if (bossidx < 10)
					spName  = "16000" + bossidx;
				else
					spName  = "1600" + bossidx;

				enemyIconSpr[index].gameObject.SetActive(true);
				this.enemyIconSpr[index].spriteName = spName;
				index++;
			}
			else
			{
				this.enemyIconSpr[index].gameObject.SetActive(true);
				this.enemyIconSpr[index].spriteName = MonoSingleton<MainMenuManager>.instance.monsterIcons[i];
				index++;
			}
		}
		
		SetRewardIcon();
	}
	
	/// <summary>
	/// Whether the selected area has been won is read from whether its rank badge is active, which
	/// depends on the badge state SetStageArea left; the area number is 1-based. IDs in the card
	/// range use icon type 1, and all others use their item type.
	/// </summary>
	void SetRewardIcon()
	{
		int       i       = 0;
		int       rwCnt   = 1;
		bool      fisrtWin = false;

		fisrtWin = this.areaRankSpr[MonoSingleton<NetServiceMgr>.instance.stageSelect.area - 1].gameObject.activeSelf;
		MonoSingleton<MainMenuManager>.instance.SetGetRewardIcon(fisrtWin);
		rwCnt = MonoSingleton<MainMenuManager>.instance.getRwIconCnt;

		for (i = 0; i < this.rewardIconSpr.Length; i++)
		{
			if (i < rwCnt)
			{
				this.rewardIconSpr[i].gameObject.SetActive(true);
				int itemIndex = MonoSingleton<MainMenuManager>.instance.getRwIcons[i];
				if (itemIndex > 100000 && itemIndex < 200000)
				{
					MonoSingleton<SysDataMgr>.instance.SetItemIconSprite(this.rewardIconSpr[i], 1, itemIndex);
				}
				else
				{
					MonoSingleton<SysDataMgr>.instance.SetItemIconSprite(this.rewardIconSpr[i], MonoSingleton<SysDataMgr>.instance.GetItemType(itemIndex),
					                                                     itemIndex);
				}
				
			}
			else
			{
				this.rewardIconSpr[i].gameObject.SetActive(false);
			}
		}
	}

    /// <summary>
    /// Refreshes the card scroll manager before the SD characters are spawned again.
    /// </summary>
    public void ReloadSetDeckCharacObj()
    {
		MonoSingleton<MainMenuManager>.instance.RefreshCardScrMgr();
        StartCoroutine(SetDeckCharacObj());
    }
	
	/// <summary>
	/// Coroutine that spawns the current deck's SD characters. All buttons stay locked and the
	/// loading state stays SENDED for the whole run, because each slot waits for its asset bundle
	/// download. The last block unlocks again, except that tutorial phase 7 keeps the lock.
	/// </summary>
	IEnumerator SetDeckCharacObj()
	{
		int       i           = 0;
		int       mCharacID = 0;

		deckNumber = 0;

		Transform sdTrans;
		MonoSingleton<SysDataMgr>.instance.uiAllButtonLock = true;
		MonoSingleton<NetServiceMgr>.instance.loadingState = NET_STATE.SENDED;
		
		for (i = 0; i < 5; i++)
		{
			characterDeckSetSDObj[i].SetActive(true);
		}
		
		// Unity removes the destroyed children at the end of the frame, so until then they still
		// count in childCount.
		if (isResetCharacterDeck)
		{
			for (i = 0; i < 5; i++)
			{
				foreach (Transform childTr in characterDeckSetSDObj[i].transform)
				{
					Destroy(childTr.gameObject);
				}
				
				isResetCharacterDeck = false;
			}
		}

		for (i = 0; i < 6; i++)
		{
			if (MonoSingleton<NetServiceMgr>.instance.myDeckInfo.characDeckID[SetDeckSystem.setDeckNumber, i] == 0)
				continue;
			
			mCharacID = MonoSingleton<NetServiceMgr>.instance.myDeckInfo.characDeckID[SetDeckSystem.setDeckNumber, i];
			// The bundle name is "Z" + card ID, for example "Z100051.assetBundle", and the prefab
			// inside it is named after the card ID.
			string mBundleName = "Z" + mCharacID + ".assetBundle";

            yield return StartCoroutine(DownloadManager.Instance.WaitDownload(mBundleName));
		    
            // The array index is deck * 6 + slot: deck 1, slot 2 uses index 8, and so does
            // characterSetPosition.
            deckSetCharacterObj[SetDeckSystem.setDeckNumber * 6 + i] = NGUITools.AddChild(characterDeckSetSDObj[SetDeckSystem.setDeckNumber],
        			                                                           QualaNor.TemplatePattern.MonoBehaviourSingleton<QualaNor.ResourceManager>.
        			                                                           Get.LoadFromBundle<GameObject>(mBundleName,mCharacID.ToString()));
			
			if(deckSetCharacterObj[SetDeckSystem.setDeckNumber * 6 + i].GetComponent<SetRenderQueue> () == null){
				deckSetCharacterObj[SetDeckSystem.setDeckNumber * 6 + i].AddComponent<SetRenderQueue> ();
			}
			
			deckSetCharacterObj[SetDeckSystem.setDeckNumber * 6 + i].transform.localScale			= new Vector3(10f, 10f, 1);
			deckSetCharacterObj[SetDeckSystem.setDeckNumber * 6 + i].transform.position				= this.characterSetPosition[SetDeckSystem.setDeckNumber * 6 + i].position;
			
			// Odd slots render at queue 3011 and even slots at 3010, so odd slots draw over their
			// even neighbours.
			if(i%2==1){
				deckSetCharacterObj[SetDeckSystem.setDeckNumber * 6 + i].GetComponent<SetRenderQueue>().m_RenderQueue	= 3011;
			}
			else{
				deckSetCharacterObj[SetDeckSystem.setDeckNumber * 6 + i].GetComponent<SetRenderQueue>().m_RenderQueue	= 3010;
			}

			deckSetCharacterObj[SetDeckSystem.setDeckNumber * 6 + i].GetComponent<SetRenderQueue>().SetChangeShader();

			
			// The object is renamed to its card ID, and that name is copied into the static name
			// list that OnClickBack compares.
			deckSetCharacterObj[SetDeckSystem.setDeckNumber * 6 + i].name							= "" + MonoSingleton<NetServiceMgr>.instance.myDeckInfo.characDeckID[SetDeckSystem.setDeckNumber, i];
			if (deckSetCharacterObj[SetDeckSystem.setDeckNumber * 6 + i] != null)
			{
				deckSetCharacterObjName[SetDeckSystem.setDeckNumber * 6 + i]	= deckSetCharacterObj[SetDeckSystem.setDeckNumber * 6 + i].name;
			}
			else
			{
				deckSetCharacterObjName[SetDeckSystem.setDeckNumber * 6 + i]	= null;
			}
			
			// For card IDs above 101000, the listed child names are tried in order until one is
			// found. Its sprite then gets sorting order 1 and layer 5, Unity's built-in UI layer.
			if (MonoSingleton<NetServiceMgr>.instance.myDeckInfo.characDeckID[SetDeckSystem.setDeckNumber, i] > 101000)
			{
                sdTrans = deckSetCharacterObj[SetDeckSystem.setDeckNumber * 6 + i].transform.FindChild("Tube");
                if (sdTrans == null)
                {
                    sdTrans = deckSetCharacterObj[SetDeckSystem.setDeckNumber * 6 + i].transform.FindChild("Hotspring");
                }
                if (sdTrans == null)
                {
				sdTrans = deckSetCharacterObj[SetDeckSystem.setDeckNumber * 6 + i].transform.FindChild("Hallowin");
                }
                if (sdTrans == null)
                {
                    sdTrans = deckSetCharacterObj[SetDeckSystem.setDeckNumber * 6 + i].transform.FindChild("Xmas");
                }
                if (sdTrans == null)
                {
				sdTrans = deckSetCharacterObj[SetDeckSystem.setDeckNumber * 6 + i].transform.FindChild("NewYear");
                }
                if (sdTrans == null)
                {
				sdTrans = deckSetCharacterObj[SetDeckSystem.setDeckNumber * 6 + i].transform.FindChild("Vallen");
                }
                if (sdTrans == null)
                {
				sdTrans = deckSetCharacterObj[SetDeckSystem.setDeckNumber * 6 + i].transform.FindChild("School");
                }
                if (sdTrans == null)
                {
				sdTrans = deckSetCharacterObj[SetDeckSystem.setDeckNumber * 6 + i].transform.FindChild("Work");
                }
                if (sdTrans == null)
                {
                    sdTrans = deckSetCharacterObj[SetDeckSystem.setDeckNumber * 6 + i].transform.FindChild("ev_brde");
                }
                if (sdTrans != null)
                {
                    sdTrans.GetComponent<SpriteRenderer>().sortingOrder = 1;
                    sdTrans.gameObject.layer = 5;
                }
			}
		}
		
		// Releases the lock and marks loading done. In tutorial phase 7 the buttons stay locked.
		if(MonoSingleton<SysDataMgr>.instance.CheckTutorial())
		{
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
	
	/// <summary>
	/// Acts only while the deck editor is open. It runs the same empty-slot check and 5 x 5 walk as
	/// OnClickBackPage5 and saves with SendSetTeam when a difference is found, but it does not
	/// close the page.
	/// </summary>
	public void OnClickBackSubMenu()
	{
		if (MonoSingleton<PopupWinManager>.instance.GetPopupSet())
			return;
		
		if (selectCharacterPage.activeSelf)
		{
			int[] arrBeforeSlot = new int[UI_CombatPlace.MaxCtrlStageCount];
			int[] arrBeforeID = new int[UI_CombatPlace.MaxCtrlStageCount];
			
			int     i           = 0;
			int     slotNumber  = 0;
			int     count_0     = 0;
			int     memvCount   = 0;
			bool    deckChk     = false;
			
			if (MonoSingleton<PopupWinManager>.instance.GetPopupSet())
				return;
			
			for (i = 0; i < 5; i++)
			{
				if (MonoSingleton<NetServiceMgr>.instance.myDeckInfo.characDeckSlot[SetDeckSystem.setDeckNumber, i] == 0)
					count_0++;
			}
			
			if (count_0 > 0)
			{
				MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.DECK_SET_ERROR, POPUP_TYPE.TOUCH, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU, string.Empty, "DECK_SET_ERROR");
				
				return;
			}

			memvCount  = 0;
			slotNumber = 0;

			for (i = 0; i < UI_CombatPlace.MaxCtrlStageCount; i++)
			{
				if (i != 0 && i % 5 == 0)
				{
					slotNumber++;
					memvCount = 0;
					
					if (slotNumber > 4)
						slotNumber = 0;
				}
				
				if (arrBeforeSlot[i] != MonoSingleton<NetServiceMgr>.instance.myDeckInfo.characDeckSlot[slotNumber, memvCount])
				{
					deckChk = true;
					
					break;
				}
				
				memvCount++;
			}
			
			memvCount  = 0;
			slotNumber = 0;

			if (deckChk)
			{
				for (i = 0; i < UI_CombatPlace.MaxCtrlStageCount; i++)
				{
					if (i != 0 && i % 5 == 0)
					{
						slotNumber++;
						memvCount = 0;
						
						if (slotNumber > 4)
							slotNumber = 0;
					}
					
					arrBeforeSlot[i] = MonoSingleton<NetServiceMgr>.instance.myDeckInfo.characDeckSlot[slotNumber, memvCount];
					arrBeforeID[i] = MonoSingleton<NetServiceMgr>.instance.myDeckInfo.characDeckID[slotNumber, memvCount];
					memvCount++;
				}
				
				MonoSingleton<NetServiceMgr>.instance.SendSetTeam(0, 0);
			}
		}
	}

	/// <summary>
	/// After one second, it unlocks the UI, marks loading done and moves the tutorial to phase 8
	/// with its talk restarted.
	/// </summary>
	IEnumerator ActiveTutorial()
	{
		yield return new WaitForSeconds(1.0f);
		MonoSingleton<SysDataMgr>.instance.uiAllButtonLock = false;
		MonoSingleton<NetServiceMgr>.instance.loadingState = NET_STATE.RECVE_SUCCESS;
		
		MonoSingleton<TutorialMgr>.instance.OffCursor();
		MonoSingleton<TutorialMgr>.instance.phaseNum = T_PHASE_NUM.PHASE_8;
		MonoSingleton<TutorialMgr>.instance.ReStartTalkMode();
	}
	
	/// <summary>
	/// Blocked in tutorial phases 45 and 51. NetServiceMgr auto-fills the deck, and the first five
	/// card IDs are compared with a copy taken beforehand. If nothing changed, and the tutorial is
	/// not in phase 7, only the loading state is released. A change refreshes the power readouts
	/// and spawns the SD characters again, and phase 7 moves on to 8.
	/// </summary>
	public void OnClickAutoSetting()
	{
		int     i           = 0;
		int[]   	bfDeckID = new int[5];
		bool	ischg		= false;
		
		if (MonoSingleton<PopupWinManager>.instance.GetPopupSet())
			return;
		
		if (MonoSingleton<SysDataMgr>.instance.CheckTutorial() &&
		    MonoSingleton<TutorialMgr>.instance.phaseNum == T_PHASE_NUM.PHASE_45)
		    return;
		
		if (MonoSingleton<SysDataMgr>.instance.CheckTutorial() &&
		    MonoSingleton<TutorialMgr>.instance.phaseNum == T_PHASE_NUM.PHASE_51)
		    return;
		
		MonoSingleton<NetServiceMgr>.instance.loadingState = NET_STATE.SENDED;
		
		for (i = 0; i < 5; i++)
		{
			bfDeckID[i] = MonoSingleton<NetServiceMgr>.instance.myDeckInfo.characDeckID[SetDeckSystem.setDeckNumber, i];
		}
		
		MonoSingleton<NetServiceMgr>.instance.SetMyDeckAutoSetting();

		for (i = 0; i < 5; i++)
		{
			if (bfDeckID[i] != MonoSingleton<NetServiceMgr>.instance.myDeckInfo.characDeckID[SetDeckSystem.setDeckNumber, i])
			{
				ischg = true;
				break;
			}
		}
		
		if (MonoSingleton<SysDataMgr>.instance.CheckTutorial() &&
		    MonoSingleton<TutorialMgr>.instance.phaseNum == T_PHASE_NUM.PHASE_7)
		    ischg = true;
		
		if (!ischg)
		{
			MonoSingleton<NetServiceMgr>.instance.loadingState = NET_STATE.RECVE_SUCCESS;
			return;
		}
		
		for (i = 0; i < 5; i++)
		{
			AnalizeObj[i].UpdateDeckPowerAnalize();
		}
		
		UI_CombatPlace.isResetCharacterDeck = true;
		MonoSingleton<MainMenuManager>.instance.RefreshCardScrMgr();
		StartCoroutine(SetDeckCharacObj());
		
		if (MonoSingleton<SysDataMgr>.instance.CheckTutorial() &&
		    MonoSingleton<TutorialMgr>.instance.phaseNum == T_PHASE_NUM.PHASE_7)
		{
			MonoSingleton<TutorialMgr>.instance.phaseNum = T_PHASE_NUM.PHASE_8;
		}
	}

	/// <summary>
	/// Confirms the deck editor. After the empty-slot check and the 5 x 5 walk, a difference saves
	/// the team. In scenario mode, if the deck leader (slot 0) differs from the user's icon, the
	/// portrait is sent first and LateUpdate sends the team on C_SET_PORTRAIT_RET. With no
	/// difference it just returns to the team page. Tutorial phase 51 closes the editor and moves
	/// to 52.
	/// </summary>
	public void OnClickSettingOk()
	{
		int[] arrBeforeSlot = new int[UI_CombatPlace.MaxCtrlStageCount];
		int[] arrBeforeID = new int[UI_CombatPlace.MaxCtrlStageCount];
		
		int     i           = 0;
		int     slotNumber  = 0;
		int     count_0     = 0;
		int     memvCount   = 0;
		bool    deckChk     = false;
		
		if (MonoSingleton<PopupWinManager>.instance.GetPopupSet())
			return;
		
		for (i = 0; i < 5; i++)
		{
			if (MonoSingleton<NetServiceMgr>.instance.myDeckInfo.characDeckSlot[SetDeckSystem.setDeckNumber, i] == 0)
				count_0++;
		}
		
		if (count_0 > 0)
		{
			MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.DECK_SET_ERROR, POPUP_TYPE.TOUCH, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU, string.Empty, "DECK_SET_ERROR");
			
			return;
		}

		memvCount  = 0;
		slotNumber = 0;
		
		for (i = 0; i < UI_CombatPlace.MaxCtrlStageCount; i++)
		{
			if (i != 0 && i % 5 == 0)
			{
				slotNumber++;
				memvCount = 0;
				
				if (slotNumber > 4)
					slotNumber = 0;
			}
			
			if (arrBeforeSlot[i] != MonoSingleton<NetServiceMgr>.instance.myDeckInfo.characDeckSlot[slotNumber, memvCount])
			{
				deckChk = true;
				
				break;
			}
			
			memvCount++;
		}
		
		memvCount  = 0;
		slotNumber = 0;

		if (deckChk)
		{
			for (i = 0; i < UI_CombatPlace.MaxCtrlStageCount; i++)
			{
				if (i != 0 && i % 5 == 0)
				{
					slotNumber++;
					memvCount = 0;
					
					if (slotNumber > 4)
						slotNumber = 0;
				}
				
				arrBeforeSlot[i] = MonoSingleton<NetServiceMgr>.instance.myDeckInfo.characDeckSlot[slotNumber, memvCount];
				arrBeforeID[i] = MonoSingleton<NetServiceMgr>.instance.myDeckInfo.characDeckID[slotNumber, memvCount];
				memvCount++;
			}
			
			if (count_0 > 0)
			{
				ReturnTeamSetPage();
			}
			else
			{
				if (MonoSingleton<SysDataMgr>.instance.battleMode == BATTLE_MODE.SCENARIO)
				{
					if (MonoSingleton<NetServiceMgr>.instance.userData.iconid != MonoSingleton<NetServiceMgr>.instance.myDeckInfo.characDeckID[SetDeckSystem.setDeckNumber, 0])
					{
						MonoSingleton<NetServiceMgr>.instance.SendSetPotrait(MonoSingleton<NetServiceMgr>.instance.myDeckInfo.characDeckID[SetDeckSystem.setDeckNumber, 0]);
					}
					else
					{
						MonoSingleton<NetServiceMgr>.instance.SendSetTeam(0, 0);
					}
				}
				else
				{
					MonoSingleton<NetServiceMgr>.instance.SendSetTeam(0, 0);
				}
			}
		}
		else
		{
			ReturnTeamSetPage();
		}
		
		if (MonoSingleton<SysDataMgr>.instance.CheckTutorial() &&
		    MonoSingleton<TutorialMgr>.instance.phaseNum == T_PHASE_NUM.PHASE_51)
		{
			selectCharacterPage.SetActive(false);
			MonoSingleton<TutorialMgr>.instance.phaseNum = T_PHASE_NUM.PHASE_52;
			MonoSingleton<TutorialMgr>.instance.CheckButtonLock();
		}
	}
	
	/// <summary>
	/// Same save logic as OnClickSettingOk, but without the popup check or the tutorial step.
	/// LateUpdate calls it to recover tutorial phases 51 to 53 when the editor's open state does
	/// not match the phase.
	/// </summary>
	void RepairBugSettingOk()
	{
		int[] arrBeforeSlot = new int[UI_CombatPlace.MaxCtrlStageCount];
		int[] arrBeforeID = new int[UI_CombatPlace.MaxCtrlStageCount];
		
		int     i           = 0;
		int     slotNumber  = 0;
		int     count_0     = 0;
		int     memvCount   = 0;
		bool    deckChk     = false;
		
		for (i = 0; i < 5; i++)
		{
			if (MonoSingleton<NetServiceMgr>.instance.myDeckInfo.characDeckSlot[SetDeckSystem.setDeckNumber, i] == 0)
				count_0++;
		}
		
		if (count_0 > 0)
		{
			MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.DECK_SET_ERROR, POPUP_TYPE.TOUCH, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU, string.Empty, "DECK_SET_ERROR");
			
			return;
		}

		memvCount  = 0;
		slotNumber = 0;
		
		for (i = 0; i < UI_CombatPlace.MaxCtrlStageCount; i++)
		{
			if (i != 0 && i % 5 == 0)
			{
				slotNumber++;
				memvCount = 0;
				
				if (slotNumber > 4)
					slotNumber = 0;
			}
			
			if (arrBeforeSlot[i] != MonoSingleton<NetServiceMgr>.instance.myDeckInfo.characDeckSlot[slotNumber, memvCount])
			{
				deckChk = true;
				
				break;
			}
			
			memvCount++;
		}
		
		memvCount  = 0;
		slotNumber = 0;

		if (deckChk)
		{
			for (i = 0; i < UI_CombatPlace.MaxCtrlStageCount; i++)
			{
				if (i != 0 && i % 5 == 0)
				{
					slotNumber++;
					memvCount = 0;
					
					if (slotNumber > 4)
						slotNumber = 0;
				}
				
				arrBeforeSlot[i] = MonoSingleton<NetServiceMgr>.instance.myDeckInfo.characDeckSlot[slotNumber, memvCount];
				arrBeforeID[i] = MonoSingleton<NetServiceMgr>.instance.myDeckInfo.characDeckID[slotNumber, memvCount];
				memvCount++;
			}

			if (count_0 > 0)
			{
				ReturnTeamSetPage();
			}
			else
			{
				if (MonoSingleton<SysDataMgr>.instance.battleMode == BATTLE_MODE.SCENARIO)
				{
					if (MonoSingleton<NetServiceMgr>.instance.userData.iconid != MonoSingleton<NetServiceMgr>.instance.myDeckInfo.characDeckID[SetDeckSystem.setDeckNumber, 0])
					{
						MonoSingleton<NetServiceMgr>.instance.SendSetPotrait(MonoSingleton<NetServiceMgr>.instance.myDeckInfo.characDeckID[SetDeckSystem.setDeckNumber, 0]);
					}
					else
					{
						MonoSingleton<NetServiceMgr>.instance.SendSetTeam(0, 0);
					}
				}
				else
				{
					MonoSingleton<NetServiceMgr>.instance.SendSetTeam(0, 0);
				}
			}
		}
		else
		{
			ReturnTeamSetPage();
		}
	}
	
	/// <summary>
	/// Closes the deck editor, moves the sub-page back one, rebuilds the team page and releases the
	/// UI lock. LateUpdate calls it after the team save reply.
	/// </summary>
	public void ReturnTeamSetPage()
	{
		menuPageObj[4].SetActive(false);
		MonoSingleton<MainMenuManager>.instance.combatPlaceSubPageNum -= 1;
		characPanelObj.SetActive(false);
		
		SetCardSelectPage();
		MonoSingleton<SysDataMgr>.instance.uiAllButtonLock = false;
	}
	
	/// <summary>
	/// Handler for the supporter column. In the tutorial it never saves: phases 51 and 7 do
	/// nothing, and otherwise it reopens the talk only when the talk object exists, is hidden and
	/// the cursor sits at y -1.5. Outside the tutorial it compares each deck's supporter slot
	/// (column 5) with the saved copy. When something changed and every deck has a supporter, each
	/// deck is saved with SendSetTeam(i, 1); otherwise it returns to the team page and requests the
	/// supporter list.
	/// </summary>
	public void OnClickDeckSet_5()
	{
		int i              = 0;
		bool deckChk       = false;
		bool chk_overlap   = false;

		if (MonoSingleton<SysDataMgr>.instance.CheckTutorial() && 
		    MonoSingleton<TutorialMgr>.instance.phaseNum == T_PHASE_NUM.PHASE_51)
			return;
		
		if (MonoSingleton<SysDataMgr>.instance.CheckTutorial())
		{
			if (MonoSingleton<TutorialMgr>.instance.phaseNum == T_PHASE_NUM.PHASE_7)
				return;
			
			if (MonoSingleton<TutorialMgr>.instance.sceneTalkObj != null && !MonoSingleton<TutorialMgr>.instance.sceneTalkObj.activeSelf)
			{
				if (MonoSingleton<TutorialMgr>.instance.GetCursorPosY() != -1.5f)
					return;
				
				MonoSingleton<TutorialMgr>.instance.SetActiveTalkMode();
			}
			
			return;
		}
		
		if (MonoSingleton<PopupWinManager>.instance.GetPopupSet())
			return;
		
		for (i = 0; i < 5; i++)
		{
			if (tmpDeckSlot[i] != MonoSingleton<NetServiceMgr>.instance.myDeckInfo.characDeckSlot[i, 5])
			{
				deckChk = true;
				break;
			}
		}
		
		for (i = 0; i < 5; i++)
		{
			if (MonoSingleton<NetServiceMgr>.instance.myDeckInfo.characDeckSlot[i, 5] == 0)
			{
				chk_overlap = true;
			}
		}

		if (deckChk && !chk_overlap)
		{
			for (i = 0; i < 5; i++)
			{
				MonoSingleton<NetServiceMgr>.instance.SendSetTeam(i, 1);
			}
		}
		else
		{
			menuPageObj[4].SetActive(false);
			menuPageObj[3].SetActive(true);
			MonoSingleton<MainMenuManager>.instance.combatPlaceSubPageNum --;
			characPanelObj.SetActive(false);
			
			supporterPaging = 0;
			MonoSingleton<NetServiceMgr>.instance.SendGuildSupportList();
		}
	}

	/// <summary>
	/// Does nothing in the tutorial. It compares the card names captured when editing began with
	/// the current ones across all 30 slots. Any mismatch raises the unsaved warning and sets
	/// isCancel, which keeps the page open until RepairDeck clears it.
	/// </summary>
	public void OnClickBack()
	{
		if (MonoSingleton<SysDataMgr>.instance.CheckTutorial())
			return;

		for (int i = 0; i < maxSDCharacterNumber; i++)
		{
			if (memory_deckSetCharacterObj[i] != deckSetCharacterObjName[i])
			{
				MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.WARNING_UNSAVE_DECK, POPUP_TYPE.YES_NO, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU);
				
				isCancel = true;
			}
		}
		
		if (!isCancel)
		{
			menuPageObj[4].SetActive(false);
			MonoSingleton<MainMenuManager>.instance.combatPlaceSubPageNum -= 1;
			
			isResetCharacterDeck = true;
			characPanelObj.SetActive(false);
			
			SetCardSelectPage();
		}
	}
	
	/// <summary>
	/// Opens the deck-setting popup for slot 0 through selectIndex1; OnClickDeckSet_1 to _4 differ
	/// only in the slot. During the tutorial it also requires that no popup is recorded and that
	/// the phase is not 51.
	/// </summary>
	public void OnClickDeckSet_0()
	{
		if (MonoSingleton<PopupWinManager>.instance.GetPopupSet())
			return;
		
		if (MonoSingleton<SysDataMgr>.instance.CheckTutorial() && MonoSingleton<PopupWinManager>.instance.popupNum != POPUP_NUMBER.NULL)
			return;
		
		if (MonoSingleton<SysDataMgr>.instance.CheckTutorial() &&
		    MonoSingleton<TutorialMgr>.instance.phaseNum == T_PHASE_NUM.PHASE_51)
			return;
		
		isCharacterSelect = true;
		MonoSingleton<MainMenuManager>.instance.selectIndex1 = 0;
		MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.DECK_SETTING, POPUP_TYPE.NONE, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU);
	}
	public void OnClickDeckSet_1()
	{
		if (MonoSingleton<PopupWinManager>.instance.GetPopupSet())
			return;
		
		if (MonoSingleton<SysDataMgr>.instance.CheckTutorial() && MonoSingleton<PopupWinManager>.instance.popupNum != POPUP_NUMBER.NULL)
			return;
		
		if (MonoSingleton<SysDataMgr>.instance.CheckTutorial() &&
		    MonoSingleton<TutorialMgr>.instance.phaseNum == T_PHASE_NUM.PHASE_51)
			return;
		
		isCharacterSelect = true;
		MonoSingleton<MainMenuManager>.instance.selectIndex1 = 1;
		MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.DECK_SETTING, POPUP_TYPE.NONE, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU);
	}
	public void OnClickDeckSet_2()
	{
		if (MonoSingleton<PopupWinManager>.instance.GetPopupSet())
			return;
		
		if (MonoSingleton<SysDataMgr>.instance.CheckTutorial() && MonoSingleton<PopupWinManager>.instance.popupNum != POPUP_NUMBER.NULL)
			return;
		
		if (MonoSingleton<SysDataMgr>.instance.CheckTutorial() &&
		    MonoSingleton<TutorialMgr>.instance.phaseNum == T_PHASE_NUM.PHASE_51)
			return;
		
		isCharacterSelect = true;
		MonoSingleton<MainMenuManager>.instance.selectIndex1 = 2;
		MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.DECK_SETTING, POPUP_TYPE.NONE, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU);
	}
	public void OnClickDeckSet_3()
	{
		if (MonoSingleton<PopupWinManager>.instance.GetPopupSet())
			return;
		
		if (MonoSingleton<SysDataMgr>.instance.CheckTutorial() && MonoSingleton<PopupWinManager>.instance.popupNum != POPUP_NUMBER.NULL)
			return;
		
		if (MonoSingleton<SysDataMgr>.instance.CheckTutorial() &&
		    MonoSingleton<TutorialMgr>.instance.phaseNum == T_PHASE_NUM.PHASE_51)
			return;
		
		isCharacterSelect = true;
		MonoSingleton<MainMenuManager>.instance.selectIndex1 = 3;
		MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.DECK_SETTING, POPUP_TYPE.NONE, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU);
	}
	public void OnClickDeckSet_4()
	{
		if (MonoSingleton<PopupWinManager>.instance.GetPopupSet())
			return;
		
		if (MonoSingleton<SysDataMgr>.instance.CheckTutorial() && MonoSingleton<PopupWinManager>.instance.popupNum != POPUP_NUMBER.NULL)
			return;
		
		if (MonoSingleton<SysDataMgr>.instance.CheckTutorial() &&
		    MonoSingleton<TutorialMgr>.instance.phaseNum == T_PHASE_NUM.PHASE_51)
			return;
		
		isCharacterSelect = true;
		MonoSingleton<MainMenuManager>.instance.selectIndex1 = 4;
		MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.DECK_SETTING, POPUP_TYPE.NONE, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU);
	}

	/// <summary>
	/// Starts a one-second long-press timer on a filled slot. ReleaseDeckSet_0 cancels it by
	/// clearing pressStart; OnPressDeckSet_1 to _4 do the same for slots 1 to 4.
	/// </summary>
	public void OnPressDeckSet_0()
	{
		if (MonoSingleton<PopupWinManager>.instance.GetPopupSet())
			return;

		if (MonoSingleton<NetServiceMgr>.instance.myDeckInfo.characDeckSlot[SetDeckSystem.setDeckNumber, 0] == 0)
			return;

		pressStart = true;
		StartCoroutine(PressCheck_CharacView(0));
	}

	public void OnPressDeckSet_1()
	{
		if (MonoSingleton<PopupWinManager>.instance.GetPopupSet())
			return;

		if (MonoSingleton<NetServiceMgr>.instance.myDeckInfo.characDeckSlot[SetDeckSystem.setDeckNumber, 1] == 0)
			return;

		pressStart = true;
		StartCoroutine(PressCheck_CharacView(1));
	}

	public void OnPressDeckSet_2()
	{
		if (MonoSingleton<PopupWinManager>.instance.GetPopupSet())
			return;

		if (MonoSingleton<NetServiceMgr>.instance.myDeckInfo.characDeckSlot[SetDeckSystem.setDeckNumber, 2] == 0)
			return;

		pressStart = true;
		StartCoroutine(PressCheck_CharacView(2));
	}

	public void OnPressDeckSet_3()
	{
		if (MonoSingleton<PopupWinManager>.instance.GetPopupSet())
			return;

		if (MonoSingleton<NetServiceMgr>.instance.myDeckInfo.characDeckSlot[SetDeckSystem.setDeckNumber, 3] == 0)
			return;

		pressStart = true;
		StartCoroutine(PressCheck_CharacView(3));
	}

	public void OnPressDeckSet_4()
	{
		if (MonoSingleton<PopupWinManager>.instance.GetPopupSet())
			return;

		if (MonoSingleton<NetServiceMgr>.instance.myDeckInfo.characDeckSlot[SetDeckSystem.setDeckNumber, 4] == 0)
			return;

		pressStart = true;
		StartCoroutine(PressCheck_CharacView(4));
	}

	public void ReleaseDeckSet_0()
	{
		pressStart = false;
	}

	/// <summary>
	/// Closes the deck editor, turns the top and bottom menus back on and raises the touch delay.
	/// </summary>
	public void ClrSetDeck()
	{
		MonoSingleton<MainMenuManager>.instance.EnableSetTopMenu(true);
		MonoSingleton<MainMenuManager>.instance.EnableSetBottomMenu(true);

		selectCharacterPage.SetActive(false);
		MonoSingleton<MainMenuManager>.instance.characInfoSubPageNum = 0;
		MonoSingleton<SysDataMgr>.instance.checkTouchDelay = true;
	}

	/// <summary>
	/// After one second, opens the card detail only if the press is still held and the deck panel
	/// has not started a drag, then ends the press.
	/// </summary>
	private IEnumerator PressCheck_CharacView(int mSlot)
	{
		yield return new WaitForSeconds(1);

		if (!scrollDeckPanel.GetComponent<UIScrollView>().dragStarted && pressStart)
		{
			ViewDeckIconCardFull(mSlot);
			pressStart = false;
		}
	}
	
	/// <summary>
	/// Leaves supporter selection for the team page. Scenario mode uses sub-page 3 and other modes
	/// use 4, matching how the team page was entered.
	/// </summary>
	public void OnClickBackPage6()
	{
		if (MonoSingleton<PopupWinManager>.instance.GetPopupSet())
			return;
		
		menuPageObj[5].SetActive(false);
		
		SetCardSelectPage();
		
		if(MonoSingleton<SysDataMgr>.instance.battleMode == BATTLE_MODE.SCENARIO)
		{
			MonoSingleton<MainMenuManager>.instance.combatPlaceSubPageNum = 3;
		}
		else
		{
			MonoSingleton<MainMenuManager>.instance.combatPlaceSubPageNum = 4;
		}
		
		friendPanelObj.SetActive(false);
	}

	/// <summary>
	/// Builds seven training list items named "0" to "6", 89 units apart, and has UITable lay them
	/// out. ClrTrainPage1 and SetTrainPage2 destroy them again.
	/// </summary>
	private void SetTrainPage1()
	{
		GameObject obj = null;
		MonoSingleton<MainMenuManager>.instance.combatPlaceSubPageNum = 6;

		this.switchScenarioMap(ScenarioMapType.None);

		menuPageObj[0].SetActive(false);
		menuPageObj[6].SetActive(true);
		
		for (int i = 0; i < 7; ++i)
		{
			obj = NGUITools.AddChild(trainListPanel, trainListItem);
			obj.name = "" + i;
			obj.transform.localPosition = new Vector3(0, i * 89, 0);
		}
		
		this.trainListPanel.GetComponent<UITable>().Reposition();
	}
	
	/// <summary>
	/// Returns from the training list to the current level's chapter map at sub-page 0.
	/// </summary>
	public void ClrTrainPage1()
	{
		if (MonoSingleton<PopupWinManager>.instance.GetPopupSet())
			return;
		
		MonoSingleton<CommonFunction>.instance.DestoryAllChild(this.trainListPanel);
		
		menuPageObj[6].SetActive(false);
		menuPageObj[0].SetActive(true);

		if (MonoSingleton<NetServiceMgr>.instance.CurScenarioLevel == NetServiceMgr.ScenarioLevel.Hard)
			switchScenarioMap(ScenarioMapType.ChapterHard);
		else
			switchScenarioMap(ScenarioMapType.ChapterNormal);


		MonoSingleton<MainMenuManager>.instance.combatPlaceSubPageNum = 0;
	}
	
	/// <summary>
	/// Difficulty page (7). It clears the list items and labels each of trainer.DifficultyCount
	/// rows with the difficulty text, showing every row without its overlay or marker.
	/// </summary>
	private void SetTrainPage2()
	{
		MonoSingleton<CommonFunction>.instance.DestoryAllChild(this.trainListPanel);

		MonoSingleton<MainMenuManager>.instance.combatPlaceSubPageNum = 7;
		
		menuPageObj[6].SetActive(false);
		menuPageObj[7].SetActive(true);
		
		for (int i = 0; i < this.trainer.DifficultyCount; i++)
		{
			this.disableTrainStage[i].SetActive(false);
			this.trainStageInfoSpr[i].gameObject.SetActive(false);
			this.trainStageLbl[i].text = MonoSingleton<SysDataMgr>.instance.GetLocalText(104) + this.trainer.DifficultyStr[i];
		}
	}
	
	/// <summary>
	/// Sets currTrainStage to 1 and calls CheckEnterTrainArea(0), which selects area 1 and opens
	/// the team page. Stages 2 to 4 pass 1 to 3 and so select areas 2 to 4.
	/// </summary>
	public void OnClickTrainStage1()
	{
		if (MonoSingleton<PopupWinManager>.instance.GetPopupSet())
			return;
		
		MonoSingleton<NetServiceMgr>.instance.currTrainStage = 1;
		CheckEnterTrainArea(0);
	}
	
	public void OnClickTrainStage2()
	{
		if (MonoSingleton<PopupWinManager>.instance.GetPopupSet())
			return;
		
		MonoSingleton<NetServiceMgr>.instance.currTrainStage = 2;
		CheckEnterTrainArea(1);
	}
	
	public void OnClickTrainStage3()
	{
		if (MonoSingleton<PopupWinManager>.instance.GetPopupSet())
			return;
		
		MonoSingleton<NetServiceMgr>.instance.currTrainStage = 3;
		CheckEnterTrainArea(2);
	}
	
	public void OnClickTrainStage4()
	{
		if (MonoSingleton<PopupWinManager>.instance.GetPopupSet())
			return;
		
		MonoSingleton<NetServiceMgr>.instance.currTrainStage = 4;
		CheckEnterTrainArea(3);
	}
	
	/// <summary>
	/// Stage 5 goes through CheckEnterTrainStage, which checks that it is open and shows the
	/// difficulty page.
	/// </summary>
	public void OnClickTrainStage5()
	{
		if (MonoSingleton<PopupWinManager>.instance.GetPopupSet())
			return;
		
		CheckEnterTrainStage(4);
	}
	
	/// <summary>
	/// Ignores stages past openTrainStageNum; index 4 needs at least five open. For today's rows of
	/// this stage that appear in the clear records, openTrainAreaNum becomes the cleared area + 1,
	/// capped at 5. The inner break leaves the outer scan running, so a later match overwrites an
	/// earlier one.
	/// </summary>
	private void CheckEnterTrainStage(int mDataIndex)
	{
		if (mDataIndex > MonoSingleton<NetServiceMgr>.instance.openTrainStageNum -1)
			return;
		
		MonoSingleton<NetServiceMgr>.instance.currTrainStage = mDataIndex + 1;

		if (MonoSingleton<NetServiceMgr>.instance.trainClearDatCnt > 0)
		{
			for (int i = 0; i < MonoSingleton<MainMenuManager>.instance.trainStageInf.Length; i++)
			{
				if (MonoSingleton<MainMenuManager>.instance.trainStageInf[i].dayOf == MonoSingleton<NetServiceMgr>.instance.GetToday())
				{
					for (int j = 0; j < MonoSingleton<NetServiceMgr>.instance.trainClearDatCnt; j++)
					{
						if (MonoSingleton<MainMenuManager>.instance.trainStageInf[i].idx == MonoSingleton<NetServiceMgr>.instance.trainCleatData[j].idx &&
						    MonoSingleton<MainMenuManager>.instance.trainStageInf[i].stageNum == (mDataIndex + 1))
						{
							MonoSingleton<NetServiceMgr>.instance.openTrainAreaNum = MonoSingleton<MainMenuManager>.instance.trainStageInf[i].areaNum + 1;
							if (MonoSingleton<NetServiceMgr>.instance.openTrainAreaNum > 5)
								MonoSingleton<NetServiceMgr>.instance.openTrainAreaNum = 5;

							break;
						}
					}
				}
			}
		}
		
		SetTrainPage2();
	}
	
	/// <summary>
	/// Back from the difficulty page to a rebuilt training list.
	/// </summary>
	public void ClrTrainPage2()
	{
		if (MonoSingleton<PopupWinManager>.instance.GetPopupSet())
			return;
		
		this.menuPageObj[7].SetActive(false);
		SetTrainPage1();
	}
	
	/// <summary>
	/// Matches today's day, the current stage and the trainer's current time slot. If nothing
	/// matches it returns 0.
	/// </summary>
	int GetTrainStageArea_Index()
	{
		int index = 0;
		for (int i = 0; i < MonoSingleton<MainMenuManager>.instance.trainStageInf.Length; i++)
		{
			if (MonoSingleton<MainMenuManager>.instance.trainStageInf[i].dayOf == MonoSingleton<NetServiceMgr>.instance.GetToday()
			    && MonoSingleton<MainMenuManager>.instance.trainStageInf[i].stageNum == MonoSingleton<NetServiceMgr>.instance.currTrainStage
			    && MonoSingleton<MainMenuManager>.instance.trainStageInf[i].time == this.trainer.GetNowTrainingTime())
			{
				index = i;
				break;
			}
		}
		
		return index;
	}
	
	/// <summary>
	/// Looks up the training wave set and returns its mop1 unchanged, with none of the ID rewrite
	/// the scenario lookup does. Returns null when nothing is found.
	/// </summary>
	string GetTrainStageArea_BossID(string mSetID)
	{
		string bossID = null;
		for (int i = 0; i < MonoSingleton<MasterManager>.instance.MonsterTrainingWaveSet.Length; i++)
		{
			if (MonoSingleton<MasterManager>.instance.MonsterTrainingWaveSet[i].mopSet == mSetID)
			{
				bossID = MonoSingleton<MasterManager>.instance.MonsterTrainingWaveSet[i].mop1;
				break;
			}
		}
		
		return bossID;
	}
	
	/// <summary>
	/// Training area page (8). It recomputes openTrainAreaNum the same way CheckEnterTrainStage
	/// does, then fills five area rows starting at startIdx.
	/// </summary>
	private void SetTrainPage3()
	{
		int       startIdx    = this.GetTrainStageArea_Index();
		int       i = 0, j = 0;
		int[]     actTime     = new int[5];
		int[]     actWeather  = new int[5];
		string    spName      = null;
		
		MonoSingleton<MainMenuManager>.instance.combatPlaceSubPageNum = 8;
		//초기설정
		if (MonoSingleton<NetServiceMgr>.instance.trainClearDatCnt > 0)
		{
			for (i = 0; i < MonoSingleton<MainMenuManager>.instance.trainStageInf.Length; i++)
			{
				if (MonoSingleton<MainMenuManager>.instance.trainStageInf[i].dayOf == MonoSingleton<NetServiceMgr>.instance.GetToday())
				{
					for (j = 0; j < MonoSingleton<NetServiceMgr>.instance.trainClearDatCnt; j++)
					{
						if (MonoSingleton<MainMenuManager>.instance.trainStageInf[i].idx == MonoSingleton<NetServiceMgr>.instance.trainCleatData[j].idx
						    && MonoSingleton<MainMenuManager>.instance.trainStageInf[i].stageNum == MonoSingleton<NetServiceMgr>.instance.currTrainStage)
						{
							MonoSingleton<NetServiceMgr>.instance.openTrainAreaNum = MonoSingleton<MainMenuManager>.instance.trainStageInf[i].areaNum + 1;
							if (MonoSingleton<NetServiceMgr>.instance.openTrainAreaNum > 5)
								MonoSingleton<NetServiceMgr>.instance.openTrainAreaNum = 5;
							
							break;
						}
					}
				}
			}
		}
		
		menuPageObj[7].SetActive(false);
		menuPageObj[8].SetActive(true);
		
		for (i = 0; i < 5; i++)
		{
			actTime[i] = MonoSingleton<MainMenuManager>.instance.trainStageInf[startIdx + i].time;
			actWeather[i] = MonoSingleton<MainMenuManager>.instance.trainStageInf[startIdx + i].weather;
		}
		
		spName = "btn_stage_" + MonoSingleton<MainMenuManager>.instance.SetMap_BackGrNumber(1, MonoSingleton<NetServiceMgr>.instance.currTrainChapter);
		
		for (i = 0; i < 5; i++)
		{
			trainListSpr[i].spriteName = spName + "_" + actTime[i];
			this.trainStaminaLbl[i].text = MonoSingleton<SysDataMgr>.instance.GetLocalText(330) + " " + MonoSingleton<MainMenuManager>.instance.trainStageInf[startIdx + i].stamina;
			
			if (actWeather[i] > 1)
			{
				this.trainListWeather[i].gameObject.SetActive(true);
				this.trainListWeather[i].spriteName = "w" + actWeather[i];
			}
			else
			{
				this.trainListWeather[i].gameObject.SetActive(false);
			}
			
			if (i == 4)
				this.trainBossIcon.spriteName = this.GetTrainStageArea_BossID(MonoSingleton<MainMenuManager>.instance.trainStageInf[startIdx + i].mopSet3);
		}
		
		// A stage below openTrainStageNum marks each recorded clear. On the frontier stage with
		// openTrainAreaNum 3, areas 1 and 2 show cleared, area 3 is open and areas 4 and 5 show
		// the lock.
		if (MonoSingleton<NetServiceMgr>.instance.openTrainStageNum > MonoSingleton<NetServiceMgr>.instance.currTrainStage)
		{
			for (i = 0; i < 5; i++)
			{
				if (GetFind_dayTrainRec(MonoSingleton<MainMenuManager>.instance.trainStageInf[startIdx + i].idx) == 1)
				{
					this.disableTrainArea[i].SetActive(true);
					this.trainAreaInfoSpr[i].gameObject.SetActive(true);
					this.trainAreaInfoSpr[i].spriteName = "clear_marker";
					this.trainAreaInfoSpr[i].MakePixelPerfect();
				}
				else
				{
					this.disableTrainArea[i].SetActive(false);
					this.trainAreaInfoSpr[i].gameObject.SetActive(false);
				}
			}
		}
		else
		{
			for (i = 0; i < 5; i++)
			{
				if(i < MonoSingleton<NetServiceMgr>.instance.openTrainAreaNum -1)
				{
					this.disableTrainArea[i].SetActive(true);
					this.trainAreaInfoSpr[i].gameObject.SetActive(true);
					this.trainAreaInfoSpr[i].spriteName = "clear_marker";
					this.trainAreaInfoSpr[i].MakePixelPerfect();
				}
				else if(i == MonoSingleton<NetServiceMgr>.instance.openTrainAreaNum- 1)
				{
					this.disableTrainArea[i].SetActive(false);
					this.trainAreaInfoSpr[i].gameObject.SetActive(false);
				}
				else
				{
					this.disableTrainArea[i].SetActive(true);
					this.trainAreaInfoSpr[i].gameObject.SetActive(true);
					this.trainAreaInfoSpr[i].spriteName = "lock_icon";
					this.trainAreaInfoSpr[i].MakePixelPerfect();
				}
			}
		}
	}

	/// <summary>
	/// Returns the clear value of the record with this idx, or -1 when there are no records or no
	/// match. The record scan runs only if some trainStageInf row is for today, and is repeated
	/// once for each such row.
	/// </summary>
	private int GetFind_dayTrainRec(int mIdx)
	{
		if (MonoSingleton<NetServiceMgr>.instance.trainClearDatCnt == 0)
			return -1;
		
		for (int i = 0; i < MonoSingleton<MainMenuManager>.instance.trainStageInf.Length; i++)
		{
			if (MonoSingleton<MainMenuManager>.instance.trainStageInf[i].dayOf == MonoSingleton<NetServiceMgr>.instance.GetToday())
			{
				for (int j = 0; j < MonoSingleton<NetServiceMgr>.instance.trainClearDatCnt; j++)
				{
					if (MonoSingleton<NetServiceMgr>.instance.trainCleatData[j].idx == mIdx)
						return MonoSingleton<NetServiceMgr>.instance.trainCleatData[j].clear;
				}
			}
		}
		
		return -1;
	}
	
	/// <summary>
	/// Back from the training area page to the difficulty page.
	/// </summary>
	public void ClrTrainPage3()
	{
		Debug.LogWarning("ClrTrainPage3");
		
		if (MonoSingleton<PopupWinManager>.instance.GetPopupSet())
			return;
		
		menuPageObj[8].SetActive(false);
		this.SetTrainPage2();
	}
	
	/// <summary>
	/// Area handlers 1 to 5 pass indexes 0 to 4.
	/// </summary>
	public void OnClickTrainArea1()
	{
		if (MonoSingleton<PopupWinManager>.instance.GetPopupSet())
			return;
		
		CheckEnterTrainArea(0);
	}
	
	public void OnClickTrainArea2()
	{
		if (MonoSingleton<PopupWinManager>.instance.GetPopupSet())
			return;
		
		CheckEnterTrainArea(1);
	}
	
	public void OnClickTrainArea3()
	{
		if (MonoSingleton<PopupWinManager>.instance.GetPopupSet())
			return;
		
		CheckEnterTrainArea(2);
	}
	
	public void OnClickTrainArea4()
	{
		if (MonoSingleton<PopupWinManager>.instance.GetPopupSet())
			return;
		
		CheckEnterTrainArea(3);
	}
	
	public void OnClickTrainArea5()
	{
		if (MonoSingleton<PopupWinManager>.instance.GetPopupSet())
			return;
		
		CheckEnterTrainArea(4);
	}
	
	/// <summary>
	/// Records area and stage for training, switches both modes to TARINNING and opens the team
	/// page as sub-page 4.
	/// </summary>
	private void CheckEnterTrainArea(int mDataIndex)
	{
		int mTrainIndex = this.GetTrainStageArea_Index();
		MonoSingleton<NetServiceMgr>.instance.currTrainArea					= mDataIndex + 1;
		MonoSingleton<NetServiceMgr>.instance.stageSelect.stage				= MonoSingleton<NetServiceMgr>.instance.currTrainStage;
		MonoSingleton<NetServiceMgr>.instance.stageSelect.area				= MonoSingleton<NetServiceMgr>.instance.currTrainArea;
		
		menuPageObj[7].SetActive(false);
		MonoSingleton<MainMenuManager>.instance.combatPlaceSubPageNum = 4;

		MonoSingleton<SysDataMgr>.instance.preMode                            = BATTLE_MODE.TARINNING;
		MonoSingleton<SysDataMgr>.instance.battleMode                         = BATTLE_MODE.TARINNING;
		
		SetCardSelectPage();
	}

	////////
	private void SetControlPage1()
	{
		GameObject obj = null;
		MonoSingleton<MainMenuManager>.instance.combatPlaceSubPageNum = 9;

		this.switchScenarioMap(ScenarioMapType.None);
		
		menuPageObj[0].SetActive(false);
		menuPageObj[9].SetActive(true);
		
		for (int i = 0; i < UI_CombatPlace.MaxCtrlStageCount; ++i)
		{
			obj = NGUITools.AddChild(ctrListPanel, ctrListItem);
			obj.name = "" + i;
		}
		
		this.ctrListPanel.GetComponent<UITable>().Reposition();
		this.ctrListPanel.GetComponent<UIScrollView>().ResetPosition();
	}
	
	/// <summary>
	/// Returns from the control list to the current level's chapter map at sub-page 0.
	/// </summary>
	public void ClrControlPage1()
	{
		if (MonoSingleton<PopupWinManager>.instance.GetPopupSet())
			return;
		
		MonoSingleton<CommonFunction>.instance.DestoryAllChild(this.ctrListPanel);
		
		menuPageObj[9].SetActive(false);
		menuPageObj[0].SetActive(true);

		if (MonoSingleton<NetServiceMgr>.instance.CurScenarioLevel == NetServiceMgr.ScenarioLevel.Hard)
			switchScenarioMap(ScenarioMapType.ChapterHard);
		else
			switchScenarioMap(ScenarioMapType.ChapterNormal);

		
		MonoSingleton<MainMenuManager>.instance.combatPlaceSubPageNum = 0;
	}
	
	/// <summary>
	/// Returns the first controlStageInf row for currCtrStage; callers read it and the next four
	/// rows as areas 1 to 5. If nothing matches it returns 0.
	/// </summary>
	int GetCtrStageArea_Index()
	{
		int i;
		int index = 0;
		for (i = 0; i < MonoSingleton<MainMenuManager>.instance.controlStageInf.Length; i++)
		{
			if (MonoSingleton<MainMenuManager>.instance.controlStageInf[i].stageNum == MonoSingleton<NetServiceMgr>.instance.currCtrStage)
			{
				index = i;
				break;
			}
		}
		
		return index;
	}
	
	/// <summary>
	/// Looks up the control wave set's mop1 with no ID rewrite, or null.
	/// </summary>
	string GetCtrStageArea_BossID(string mSetID)
	{
		int i;
		string bossID = null;
		for (i = 0; i < MonoSingleton<MasterManager>.instance.MonsterControlWaveSet.Length; i++)
		{
			if (MonoSingleton<MasterManager>.instance.MonsterControlWaveSet[i].mopSet == mSetID)
			{
				bossID = MonoSingleton<MasterManager>.instance.MonsterControlWaveSet[i].mop1;
				break;
			}
		}
		
		return bossID;
	}
	
	/// <summary>
	/// Control area page (10). A stage below openCtrStageNum has all five areas open. On the
	/// frontier stage, the last cleared record found for the stage decides the next area: cleared
	/// area 2 gives currCtrArea 3, and no record gives 1. openCtrAreaNum follows currCtrArea and is
	/// not capped here.
	/// </summary>
	private void SetControlPage2()
	{
		int       startIdx    = this.GetCtrStageArea_Index();
		int       i = 0, j = 0, e = 0;
		int[]     actTime     = new int[5];
		int[]     actWeather  = new int[5];
		string    spName      = null;
		int tmp = 0;
		bool check = false;

		MonoSingleton<NetServiceMgr>.instance.stageSelect.stage = MonoSingleton<NetServiceMgr>.instance.currCtrStage;
		//초기설정
		if (MonoSingleton<NetServiceMgr>.instance.stageSelect.stage < MonoSingleton<NetServiceMgr>.instance.openCtrStageNum)
		{
			MonoSingleton<NetServiceMgr>.instance.openCtrAreaNum = 5;
			MonoSingleton<NetServiceMgr>.instance.currCtrArea = MonoSingleton<NetServiceMgr>.instance.openCtrAreaNum;
		}
		else
		{
			if (MonoSingleton<NetServiceMgr>.instance.controlClearDatCnt > 0)
			{
				for (e = 0; e < MonoSingleton<MainMenuManager>.instance.controlStageInf.Length; e++)
				{
					for (j = 0; j < MonoSingleton<NetServiceMgr>.instance.controlClearDatCnt; j++)
					{
						if (MonoSingleton<MainMenuManager>.instance.controlStageInf[e].idx == MonoSingleton<NetServiceMgr>.instance.controlCleatData[j].idx
						    && MonoSingleton<MainMenuManager>.instance.controlStageInf[e].stageNum == MonoSingleton<NetServiceMgr>.instance.stageSelect.stage)
						{
							check = true;
							tmp = MonoSingleton<MainMenuManager>.instance.controlStageInf[e].areaNum - 1;
							break;
						}
					}
				}
				
				if (check)
					MonoSingleton<NetServiceMgr>.instance.currCtrArea = tmp + 1 + 1;
				else
					MonoSingleton<NetServiceMgr>.instance.currCtrArea = 1;

				MonoSingleton<NetServiceMgr>.instance.openCtrAreaNum = MonoSingleton<NetServiceMgr>.instance.currCtrArea;
			}
			else
			{
				MonoSingleton<NetServiceMgr>.instance.currCtrArea = 1;
				MonoSingleton<NetServiceMgr>.instance.openCtrAreaNum = MonoSingleton<NetServiceMgr>.instance.currCtrArea;
			}
		}
		
		MonoSingleton<CommonFunction>.instance.DestoryAllChild(this.ctrListPanel);
		
		MonoSingleton<MainMenuManager>.instance.combatPlaceSubPageNum = 10;
		
		this.menuPageObj[9].SetActive(false);
		this.menuPageObj[10].SetActive(true);
		
		for (i = 0; i < 5; i++)
		{
			actTime[i] = MonoSingleton<MainMenuManager>.instance.controlStageInf[startIdx + i].time;
			actWeather[i] = MonoSingleton<MainMenuManager>.instance.controlStageInf[startIdx + i].weather;
		}
		
		// Background family for control (type 2), chosen by the current control stage.
		spName = "btn_stage_" + MonoSingleton<MainMenuManager>.instance.SetMap_BackGrNumber(2, MonoSingleton<NetServiceMgr>.instance.currCtrStage);
		
		for (i = 0; i < 5; i++)
		{
			ctrListSpr[i].spriteName = spName + "_" + actTime[i];
			if (actWeather[i] > 1)
			{
				this.ctrListWeather[i].gameObject.SetActive(true);
				this.ctrListWeather[i].spriteName = "w" + actWeather[i];
			}
			else
			{
				this.ctrListWeather[i].gameObject.SetActive(false);
			}
			this.ctrStaminaLbl[i].text = MonoSingleton<SysDataMgr>.instance.GetLocalText(330) + " " + MonoSingleton<MainMenuManager>.instance.controlStageInf[startIdx + i].stamina;
			
			if (i == 4)
				this.ctrBossIcon.spriteName = this.GetCtrStageArea_BossID(MonoSingleton<MainMenuManager>.instance.controlStageInf[startIdx + i].mopSet3);
		}
		
		// A finished stage marks each area whose record shows a clear and leaves the others open.
		if (MonoSingleton<NetServiceMgr>.instance.stageSelect.stage < MonoSingleton<NetServiceMgr>.instance.openCtrStageNum)
		{
			for (i = 0; i < 5; i++)
			{
				if (GetFind_ControlRec(MonoSingleton<MainMenuManager>.instance.controlStageInf[startIdx + i].idx) == 1)
				{
					this.disableCtrArea[i].SetActive(true);
					this.ctrAreaInfoSpr[i].gameObject.SetActive(true);
					this.ctrAreaInfoSpr[i].spriteName = "clear_marker";
					this.ctrAreaInfoSpr[i].MakePixelPerfect();
				}
				else
				{
					this.disableCtrArea[i].SetActive(false);
					this.ctrAreaInfoSpr[i].gameObject.SetActive(false);
				}
			}
		}
		else
		{
			// Frontier stage: earlier areas show the clear marker when recorded as cleared, the
			// current one is open, and later ones show the lock.
			for (i = 0; i < 5; i++)
			{
				if (i < MonoSingleton<NetServiceMgr>.instance.currCtrArea - 1)
				{
					if (GetFind_ControlRec(MonoSingleton<MainMenuManager>.instance.controlStageInf[startIdx + i].idx) == 1)
					{
						this.disableCtrArea[i].SetActive(true);
						this.ctrAreaInfoSpr[i].gameObject.SetActive(true);
						this.ctrAreaInfoSpr[i].spriteName = "clear_marker";
						this.ctrAreaInfoSpr[i].MakePixelPerfect();
					}
					else
					{
						this.disableCtrArea[i].SetActive(false);
						this.ctrAreaInfoSpr[i].gameObject.SetActive(false);
					}
				}
				else if (i == MonoSingleton<NetServiceMgr>.instance.currCtrArea - 1)
				{
					this.disableCtrArea[i].SetActive(false);
					this.ctrAreaInfoSpr[i].gameObject.SetActive(false);
				}
				else
				{
					this.disableCtrArea[i].SetActive(true);
					this.ctrAreaInfoSpr[i].gameObject.SetActive(true);
					this.ctrAreaInfoSpr[i].spriteName = "lock_icon";
					this.ctrAreaInfoSpr[i].MakePixelPerfect();
				}
			}
		}
	}

	/// <summary>
	/// Returns the clear flag of the control record with this idx, or -1 when there is none.
	/// </summary>
	private int GetFind_ControlRec(int mIdx)
	{
		if (MonoSingleton<NetServiceMgr>.instance.controlClearDatCnt == 0)
			return -1;
		
		for (int i = 0; i < MonoSingleton<NetServiceMgr>.instance.controlClearDatCnt; i++)
		{
			if (MonoSingleton<NetServiceMgr>.instance.controlCleatData[i].idx == mIdx)
			{
				return MonoSingleton<NetServiceMgr>.instance.controlCleatData[i].clear;
			}
		}
		
		return -1;
	}
	
	/// <summary>
	/// Back from the control area page to a rebuilt control list.
	/// </summary>
	public void ClrControlPage2()
	{
		if (MonoSingleton<PopupWinManager>.instance.GetPopupSet())
			return;

		menuPageObj[10].SetActive(false);
		SetControlPage1();
	}
	
	/// <summary>
	/// Area handlers 1 to 5 pass indexes 0 to 4.
	/// </summary>
	public void OnClickControlArea1()
	{
		if (MonoSingleton<PopupWinManager>.instance.GetPopupSet())
			return;

		CheckEnterCtrArea(0);
	}
	
	public void OnClickControlArea2()
	{
		if (MonoSingleton<PopupWinManager>.instance.GetPopupSet())
			return;
		
		CheckEnterCtrArea(1);
	}
	
	public void OnClickControlArea3()
	{
		if (MonoSingleton<PopupWinManager>.instance.GetPopupSet())
			return;

		CheckEnterCtrArea(2);
	}
	
	public void OnClickControlArea4()
	{
		if (MonoSingleton<PopupWinManager>.instance.GetPopupSet())
			return;

		CheckEnterCtrArea(3);
	}
	
	public void OnClickControlArea5()
	{
		if (MonoSingleton<PopupWinManager>.instance.GetPopupSet())
			return;
		
		CheckEnterCtrArea(4);
	}
	
	/// <summary>
	/// Refuses areas past openCtrAreaNum and areas whose record shows clear == 1, so a cleared
	/// control area cannot be entered again. Otherwise it records stage and area, sets both modes
	/// to control and opens the team page as sub-page 4.
	/// </summary>
	private void CheckEnterCtrArea(int mDataIndex)
	{
		int i;
		int find_idx = 0;
		int openIdx = -1;

		if (mDataIndex + 1 > MonoSingleton<NetServiceMgr>.instance.openCtrAreaNum)
			return;
		
		for (i = 0; i < MonoSingleton<MainMenuManager>.instance.controlStageInf.Length; i++)
		{
			if (MonoSingleton<MainMenuManager>.instance.controlStageInf[i].stageNum == MonoSingleton<NetServiceMgr>.instance.currCtrStage
			    && MonoSingleton<MainMenuManager>.instance.controlStageInf[i].areaNum == (mDataIndex + 1))
			{
				find_idx = MonoSingleton<MainMenuManager>.instance.controlStageInf[i].idx;
				break;
			}
		}
		
		for (i = 0; i < MonoSingleton<NetServiceMgr>.instance.controlClearDatCnt; i++)
		{
			if (find_idx == MonoSingleton<NetServiceMgr>.instance.controlCleatData[i].idx)
			{
				openIdx = i;
				break;
			}
		}
		
		if (openIdx > -1)
		{
			if (MonoSingleton<NetServiceMgr>.instance.controlCleatData[openIdx].clear == 1)
				return;
		}
		
		MonoSingleton<NetServiceMgr>.instance.stageSelect.stage				= MonoSingleton<NetServiceMgr>.instance.currCtrStage;
		MonoSingleton<NetServiceMgr>.instance.stageSelect.area				= mDataIndex + 1;
		
		menuPageObj[10].SetActive(false);
		MonoSingleton<MainMenuManager>.instance.combatPlaceSubPageNum = 4;
		
		MonoSingleton<SysDataMgr>.instance.preMode                            = BATTLE_MODE.COTROL;
		MonoSingleton<SysDataMgr>.instance.battleMode                         = BATTLE_MODE.COTROL;
		
		SetCardSelectPage();
	}

	/// <summary>
	/// Trust card page (11), showing the owned/total card count. When initList is set, the list is
	/// repopulated and its layout reset one frame later.
	/// </summary>
	private void SetTrustCardPage1()
	{
		MonoSingleton<MainMenuManager>.instance.combatPlaceSubPageNum = 11;
		
		switchScenarioMap(ScenarioMapType.None);

		menuPageObj[0].SetActive(false);
		menuPageObj[11].SetActive(true);
		listPanel.SetActive(true);
		cardCntLbl.text = MonoSingleton<NetServiceMgr>.instance.myCardDeckTotalCnt + "/" + MonoSingleton<MainMenuManager>.instance.GetCardTotalCount();
		if(initList)
		{
			listPanel.GetComponent<InfiniteListPopulator>().InitList();
			StartCoroutine(ResetList());
		}
	}

	/// <summary>
	/// Waits one frame, then lays the list out again, scrolls to the top and fixes its position at
	/// (-236, 195).
	/// </summary>
	private IEnumerator ResetList()
	{
		yield return null;
		listPanel.GetComponent<UITable>().Reposition();
		listPanel.GetComponent<UIScrollView>().ResetPosition();
		scrollBar11.value = 0f;
		listPanel.transform.localPosition = new Vector3(-236f, 195f, 0f);
	}

	/// <summary>
	/// Leaves the trust card page. It destroys the list, marks it for rebuilding and returns to the
	/// normal chapter map at sub-page 0.
	/// </summary>
	public void ClrTrustCardPage1()
	{
		if (MonoSingleton<PopupWinManager>.instance.GetPopupSet())
			return;

		MonoSingleton<CommonFunction>.instance.DestoryAllChild(listPanel);
		listPanel.SetActive(false);
		initList = true;

		menuPageObj[11].SetActive(false);
		menuPageObj[0].SetActive(true);

		switchScenarioMap(ScenarioMapType.ChapterNormal);

		MonoSingleton<MainMenuManager>.instance.combatPlaceSubPageNum = 0;
	}

	/// <summary>
	/// Called from LateUpdate when openTeamSetPage is raised on page 11. It sets only battleMode to
	/// TRUST_GET and leaves preMode alone, so the title branch in SetCardSelectPage follows the
	/// earlier preMode.
	/// </summary>
	private void OpenTrustModeTeamSetting()
	{
		MonoSingleton<CommonFunction>.instance.DestoryAllChild(listPanel);
		listPanel.SetActive(false);
		menuPageObj[11].SetActive(false);
		MonoSingleton<MainMenuManager>.instance.combatPlaceSubPageNum = 4;

		MonoSingleton<SysDataMgr>.instance.battleMode = BATTLE_MODE.TRUST_GET;
		SetCardSelectPage();
	}
	
	/// <summary>
	/// Unwinds from any sub-page to the chapter map by hiding the deeper pages and calling the
	/// matching back or clear method, then forces the sub-page to 0. Page 11 and any other value
	/// get only that reset.
	/// </summary>
	public void OnInitReturn()
	{
		switch (MonoSingleton<MainMenuManager>.instance.combatPlaceSubPageNum)
		{
			case 1: //page 2
				OnClickBackPage2();
				break;
			case 2: //page 3
			case 3: //page 4
				if (MonoSingleton<MainMenuManager>.instance.combatPlaceSubPageNum == 3)
					menuPageObj[3].SetActive(false);

				menuPageObj[2].SetActive(false);
				MonoSingleton<MainMenuManager>.instance.combatPlaceSubPageNum -= 1;
				OnClickBackPage2();
				break;
			case 4: //page 5
			case 5: //page 6
				if (MonoSingleton<MainMenuManager>.instance.combatPlaceSubPageNum == 5)
				{
					menuPageObj[5].SetActive(false);
					friendPanelObj.SetActive(false);
				}
				menuPageObj[4].SetActive(false);
				characPanelObj.SetActive(false);
				
				menuPageObj[3].SetActive(false);
				menuPageObj[2].SetActive(false);
				OnClickBackPage2();
				break;
			case 6: //이벤트 던전-일일 스테이지
				ClrTrainPage1();
				break;
			case 7: //이벤트 던전-일일 스테이지-난이도 선택
				menuPageObj[7].SetActive(false);
				ClrTrainPage1();
				break;
			case 8: //이벤트 던전-일일 스테이지-난이도 선택-에리어 선택
				menuPageObj[8].SetActive(false);
				menuPageObj[7].SetActive(false);
				ClrTrainPage1();
				break;
			case 9: //조사 작전
				this.ClrControlPage1();
				break;
			case 10: //조사 작전
				menuPageObj[10].SetActive(false);
				this.ClrControlPage1();
				break;
		}
		
		MonoSingleton<MainMenuManager>.instance.combatPlaceSubPageNum = 0;
	}

	/// <summary>
	/// Runs after each frame's Update. It keeps the deck scroller snapped and respawns SD
	/// characters when the visible deck changes. It then acts on the latest network reply:
	/// currProtocol names the reply and showPopupNum carries the outcome. 10 is the value on which
	/// flows continue, and handlers set it back to 0 so each reply is acted on once. After that it
	/// handles sub-page flags, deck reset requests and tutorial recovery.
	/// </summary>
	private void LateUpdate()
	{
		int     i                 = 0;

		GameUtility.DecideDeckNumber(this.scrollDeckPanel, this.deckNameLabel, this.arrowObject);
		GameUtility.AutoDeckPosition(UI_CombatPlace.isPressPanel, this.scrollDeckPanel, 0.0f);

		// Reloads only when the panel is released, the selected deck's container is empty and the
		// deck has changed since the last load.
		if (!UI_CombatPlace.isPressPanel && this.characterDeckSetSDObj[SetDeckSystem.setDeckNumber].transform.childCount == 0 && this.memorySetDeckNumber != SetDeckSystem.setDeckNumber)
		{
			this.memorySetDeckNumber = SetDeckSystem.setDeckNumber;
			this.ReloadSetDeckCharacObj();
		}
		
		// Episode record reply: shows the stage map that OnClickScenarioCh asked for.
		if (MonoSingleton<NetServiceMgr>.instance.currProtocol == "C_GET_RECORD_EPISODE_RET")
		{
			if (MonoSingleton<NetServiceMgr>.instance.showPopupNum == 10)
			{
				MonoSingleton<NetServiceMgr>.instance.showPopupNum = 0;
				showNextStageMapPage();
			}
		}
		else if(MonoSingleton<NetServiceMgr>.instance.currProtocol == "C_SET_PORTRAIT_RET")
		{
			// Portrait saved: continues by saving the team, the second step of OnClickSettingOk.
			if (MonoSingleton<NetServiceMgr>.instance.showPopupNum == 10)
			{
				MonoSingleton<NetServiceMgr>.instance.showPopupNum = 0;
				MonoSingleton<NetServiceMgr>.instance.SendSetTeam(0, 0);
			}
		}
		else if (MonoSingleton<NetServiceMgr>.instance.currProtocol == "C_SET_TEAM_INFO")
		{
			// Team saved (10): unlocks and returns to the team page. Tutorial phase 8 opens the
			// talk and stops before that; phase 51 becomes 52 and restarts the talk; phase 82
			// clears the supporter column of all five decks and moves on.
			if (MonoSingleton<NetServiceMgr>.instance.showPopupNum == 10)
			{
				MonoSingleton<NetServiceMgr>.instance.showPopupNum = 0;
				MonoSingleton<SysDataMgr>.instance.uiAllButtonLock = false;
				
				if (MonoSingleton<SysDataMgr>.instance.CheckTutorial())
				{
					if (MonoSingleton<TutorialMgr>.instance.phaseNum == T_PHASE_NUM.PHASE_8)
					{
						MonoSingleton<TutorialMgr>.instance.SetActiveTalkMode();
						return;
					}
					else if (MonoSingleton<TutorialMgr>.instance.phaseNum == T_PHASE_NUM.PHASE_51)
					{
						MonoSingleton<TutorialMgr>.instance.phaseNum = T_PHASE_NUM.PHASE_52;
					}
					
				}
				
				this.ReturnTeamSetPage();
				MonoSingleton<MainMenuManager>.instance.updateCharacInfo = true;
				
				if (MonoSingleton<SysDataMgr>.instance.CheckTutorial())
				{
					if (MonoSingleton<TutorialMgr>.instance.phaseNum == T_PHASE_NUM.PHASE_52)
					{
						MonoSingleton<TutorialMgr>.instance.OffCursor();
						MonoSingleton<TutorialMgr>.instance.ReStartTalkMode();
					}
					else if (MonoSingleton<TutorialMgr>.instance.phaseNum == T_PHASE_NUM.PHASE_82)
					{
						for (int j = 0; j < 5; j++)
						{
						    MonoSingleton<NetServiceMgr>.instance.myDeckInfo.characDeckID[j, 5] = 0;
						    MonoSingleton<NetServiceMgr>.instance.myDeckInfo.characDeckSlot[j, 5] = 0;
						}
						MonoSingleton<TutorialMgr>.instance.SetCursor();
						MonoSingleton<TutorialMgr>.instance.phaseNum++;
					}
				}
				return;
			}
			else if (MonoSingleton<NetServiceMgr>.instance.showPopupNum == 11)
			{
				MonoSingleton<NetServiceMgr>.instance.showPopupNum = 0;
				
				this.menuPageObj[4].SetActive(false);
				this.menuPageObj[3].SetActive(true);
				
				MonoSingleton<MainMenuManager>.instance.combatPlaceSubPageNum -= 1;
				characPanelObj.SetActive(false);
				
				supporterPaging = 0;
				MonoSingleton<NetServiceMgr>.instance.SendGuildSupportList();
				
				MonoSingleton<MainMenuManager>.instance.updateCharacInfo = true;
				return;
			}
		}
		else if (MonoSingleton<NetServiceMgr>.instance.currProtocol == "C_GAME_START_STAGE" ||
		         MonoSingleton<NetServiceMgr>.instance.currProtocol == "C_CONTROL_START")
		{
			// Stage or control start accepted. With no guild supporter slot the game scene loads
			// now. Otherwise the supporter is used first, and C_GUILD_SUPPORT_USE_RET loads the
			// scene.
			if (MonoSingleton<NetServiceMgr>.instance.showPopupNum == 10)
			{
				MonoSingleton<NetServiceMgr>.instance.showPopupNum = 0;
				
				if (MonoSingleton<NetServiceMgr>.instance.guildSupp_Slot == 0)
				{
					MonoSingleton<SysDataMgr>.instance.preLoadedSceneName = "3.MainMenu";
					MonoSingleton<SysDataMgr>.instance.nextSceneName = "5.GameScene";
					MonoSingleton<SysDataMgr>.instance.LoadLevel("4.Loading");
				}
				else
				{
					MonoSingleton<NetServiceMgr>.instance.SendGuildSupportUse(MonoSingleton<NetServiceMgr>.instance.guildSupp_Slot);
				}
				return;
			}
			else if(MonoSingleton<NetServiceMgr>.instance.showPopupNum == -1000)
			{
				MonoSingleton<NetServiceMgr>.instance.showPopupNum = 0;
				MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.SERVER_NOT_BATTLE, POPUP_TYPE.TOUCH, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU, string.Empty, "SERVER_NOT_BATTLE");
				return;
			}
			else if(MonoSingleton<NetServiceMgr>.instance.showPopupNum == -999 || 
					MonoSingleton<NetServiceMgr>.instance.showPopupNum == -1001)
			{
				MonoSingleton<NetServiceMgr>.instance.showPopupNum = 0;
				MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.SERVER_DB_ERROR, POPUP_TYPE.TOUCH, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU, string.Empty, "SERVER_DB_ERROR");
				return;
			}
		}
		else if (MonoSingleton<NetServiceMgr>.instance.currProtocol == "C_DAYTRAN_START")
		{
			// Training start is gated on IsTrainingStartReceive rather than on clearing
			// showPopupNum first. It adds -2 and -5 for training day and timeout errors. This
			// branch always returns, so the sub-page checks below are skipped.
			if(MonoSingleton<NetServiceMgr>.instance.IsTrainingStartReceive)
			{
				MonoSingleton<NetServiceMgr>.instance.IsTrainingStartReceive = false;
				
				if (MonoSingleton<NetServiceMgr>.instance.showPopupNum == 10)
				{
					if (MonoSingleton<NetServiceMgr>.instance.guildSupp_Slot == 0)
					{
						MonoSingleton<SysDataMgr>.instance.preLoadedSceneName = "3.MainMenu";
						MonoSingleton<SysDataMgr>.instance.nextSceneName = "5.GameScene";
						MonoSingleton<SysDataMgr>.instance.LoadLevel("4.Loading");
					}
					else
					{
						MonoSingleton<NetServiceMgr>.instance.SendGuildSupportUse(MonoSingleton<NetServiceMgr>.instance.guildSupp_Slot);
					}
				}
				else if (MonoSingleton<NetServiceMgr>.instance.showPopupNum == -2)
				{
					MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.TrainingDayError, POPUP_TYPE.TOUCH, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU, string.Empty, "TrainingDayError");
				}
				else if (MonoSingleton<NetServiceMgr>.instance.showPopupNum == -5)
				{
					MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.TrainingTimeOutError, POPUP_TYPE.TOUCH, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU, string.Empty, "TrainingTimeOutError");
				}
				else if(MonoSingleton<NetServiceMgr>.instance.showPopupNum == -1000)
				{
					MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.SERVER_NOT_BATTLE, POPUP_TYPE.TOUCH, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU, string.Empty, "SERVER_NOT_BATTLE");
				}
				else if(MonoSingleton<NetServiceMgr>.instance.showPopupNum == -999 || 
				        MonoSingleton<NetServiceMgr>.instance.showPopupNum == -1001)
				{
					MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.SERVER_DB_ERROR, POPUP_TYPE.TOUCH, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU, string.Empty, "SERVER_DB_ERROR");
				}
				MonoSingleton<NetServiceMgr>.instance.showPopupNum = 0;
			}
			return;
		}
		else if(MonoSingleton<NetServiceMgr>.instance.currProtocol == "C_GUILD_SUPPORT_USE_RET")
		{
			if (MonoSingleton<NetServiceMgr>.instance.showPopupNum == 10)
			{
				MonoSingleton<NetServiceMgr>.instance.showPopupNum = 0;
				MonoSingleton<SysDataMgr>.instance.preLoadedSceneName = "3.MainMenu";
				MonoSingleton<SysDataMgr>.instance.nextSceneName = "5.GameScene";
				MonoSingleton<SysDataMgr>.instance.LoadLevel("4.Loading");
				return;
			}
		}
		else if (MonoSingleton<NetServiceMgr>.instance.currProtocol == "C_USE_STAMINA_ITEM")
		{
			if (MonoSingleton<NetServiceMgr>.instance.showPopupNum == 10)
			{
				MonoSingleton<NetServiceMgr>.instance.showPopupNum              = 0;
				MonoSingleton<SysDataMgr>.instance.onClickCheck = false;
				MonoSingleton<PopupWinManager>.instance.SetPopupMenu (POPUP_NUMBER.FULL_STAMINA, POPUP_TYPE.TOUCH, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU, string.Empty, "FULL_STAMINA");
				MonoSingleton<MainMenuManager>.instance.updateCharacInfo = true;
				return;
			}
		}
		else if (MonoSingleton<NetServiceMgr>.instance.currProtocol == "C_GUILD_SUPPORT_LIST_RET")
		{
			if (MonoSingleton<NetServiceMgr>.instance.showPopupNum == 10 || MonoSingleton<NetServiceMgr>.instance.showPopupNum == 11)
			{
				MonoSingleton<SysDataMgr>.instance.onClickCheck = false;
				MonoSingleton<SysDataMgr>.instance.initListPanelSet = false;
				
				if (MonoSingleton<NetServiceMgr>.instance.showPopupNum == 11)
				{
					if (MonoSingleton<SysDataMgr>.instance.CheckTutorial())
					{
						int maxNumber = 1;
						if (MonoSingleton<NetServiceMgr>.instance.guildSupproter == null)
						{
							MonoSingleton<NetServiceMgr>.instance.guildSupproter = new NetServiceMgr.CSGuildSupproter[maxNumber];

							// Supporter List
							for (int ii = 0; ii < maxNumber; ++ii)
							{
								MonoSingleton<NetServiceMgr>.instance.guildSupproter[ii]            = new NetServiceMgr.CSGuildSupproter();
								MonoSingleton<NetServiceMgr>.instance.guildSupproter[ii].slot       = 0;
								MonoSingleton<NetServiceMgr>.instance.guildSupproter[ii].gameid     = "Guest100" + NGUITools.RandomRange(1, 100);
								MonoSingleton<NetServiceMgr>.instance.guildSupproter[ii].gameLv     = MonoSingleton<NetServiceMgr>.instance.userData.gLv;
								MonoSingleton<NetServiceMgr>.instance.guildSupproter[ii].card       = NGUITools.RandomRange(100001, 100109);
								MonoSingleton<NetServiceMgr>.instance.guildSupproter[ii].grade      = 3;
								MonoSingleton<NetServiceMgr>.instance.guildSupproter[ii].lv         = 10;
								MonoSingleton<NetServiceMgr>.instance.guildSupproter[ii].useTime    = 0;
							}
							if (MonoSingleton<SysDataMgr>.instance.CheckTutorial())
							{
								// In the tutorial the random card is always replaced by 100051.
								MonoSingleton<NetServiceMgr>.instance.guildSupproter[0].card = 100051;//HQ ID
							}
						}
					}
					else
					{
						if (MonoSingleton<NetServiceMgr>.instance.guildSupproter == null)
						{
							MonoSingleton<NetServiceMgr>.instance.showPopupNum = 0;
							MonoSingleton<NetServiceMgr>.instance.SendUserSupportList();
						
							return;
						}
					}
				}
				else
				{
					i = MonoSingleton<NetServiceMgr>.instance.guildSupproter.Length;
					
					if (i < 3)
					{
						MonoSingleton<NetServiceMgr>.instance.showPopupNum = 0;
						MonoSingleton<NetServiceMgr>.instance.SendUserSupportList();
						
						return;
					}
				}
				
				MonoSingleton<NetServiceMgr>.instance.showPopupNum = 0;

				SelectBattleMember();

				if (MonoSingleton<NetServiceMgr>.instance.showPopupNum == 10 )
				{
					for (i = 0; i < 15; i++)
					{
						MonoSingleton<MainMenuManager>.instance.bInfiniteListPoolSet[i] = true;
					}
				}
				
				MonoSingleton<SysDataMgr>.instance.onClickCheck = false;
				this.friendPanelObj.SetActive(true);
				
				if (MonoSingleton<SysDataMgr>.instance.CheckTutorial())
				{
					if (MonoSingleton<TutorialMgr>.instance.phaseNum == T_PHASE_NUM.PHASE_10 ||
					    MonoSingleton<TutorialMgr>.instance.phaseNum == T_PHASE_NUM.PHASE_52 ||
					    MonoSingleton<TutorialMgr>.instance.phaseNum == T_PHASE_NUM.PHASE_83)
					{
						MonoSingleton<TutorialMgr>.instance.SetCursor();
						MonoSingleton<TutorialMgr>.instance.phaseNum++;
					}
					else if(MonoSingleton<TutorialMgr>.instance.phaseNum == T_PHASE_NUM.PHASE_53)
					{
						MonoSingleton<TutorialMgr>.instance.phaseNum = T_PHASE_NUM.PHASE_54;
						MonoSingleton<TutorialMgr>.instance.SetCursor();
					}
					else
					{
						MonoSingleton<TutorialMgr>.instance.SetCursor();
					}
				}
				
				return;
			}
		}
		else if (MonoSingleton<NetServiceMgr>.instance.currProtocol == "C_USER_SUPPORT_LIST_RET")
		{
			if (MonoSingleton<NetServiceMgr>.instance.showPopupNum == 10)
			{
				// User supporter list reply. It merges into a fixed list of three, keeping
				// existing guild supporters first and filling the rest from userSupproter in
				// order; with one guild supporter, entries 1 and 2 come from userSupproter[0] and
				// [1]. A null user entry leaves that slot, and every slot after it, null.
				int useridx = 0;
				int j;
				MonoSingleton<NetServiceMgr>.instance.showPopupNum = 0;
				
				if (MonoSingleton<NetServiceMgr>.instance.guildSupproter == null)
				{
					i = 0;
				}
				else
				{
					i = MonoSingleton<NetServiceMgr>.instance.guildSupproter.Length;
				}
				
				NetServiceMgr.CSGuildSupproter[] tmpArr = new NetServiceMgr.CSGuildSupproter[3];
				
				for (j = 0; j < i; j++)
				{
					tmpArr[j] = new NetServiceMgr.CSGuildSupproter();
					tmpArr[j] = MonoSingleton<NetServiceMgr>.instance.guildSupproter[j];
				}

				for (j = i; j < 3; j++)
				{
					if (MonoSingleton<NetServiceMgr>.instance.userSupproter[useridx] == null)
						continue;
					
					tmpArr[j]            = new NetServiceMgr.CSGuildSupproter();
					tmpArr[j].slot       = 0;
					tmpArr[j].gameid     = MonoSingleton<NetServiceMgr>.instance.userSupproter[useridx].gameid;
					tmpArr[j].gameLv     = MonoSingleton<NetServiceMgr>.instance.userSupproter[useridx].gameLv;
					tmpArr[j].card       = MonoSingleton<NetServiceMgr>.instance.userSupproter[useridx].card;
					tmpArr[j].grade      = MonoSingleton<NetServiceMgr>.instance.userSupproter[useridx].grade;
					tmpArr[j].lv         = MonoSingleton<NetServiceMgr>.instance.userSupproter[useridx].lv;
					tmpArr[j].useTime    = 0;
					tmpArr[j].icon       = MonoSingleton<NetServiceMgr>.instance.userSupproter[useridx].icon;
					tmpArr[j].weapon     = MonoSingleton<NetServiceMgr>.instance.userSupproter[useridx].weapon;
					tmpArr[j].def        = MonoSingleton<NetServiceMgr>.instance.userSupproter[useridx].def;
					tmpArr[j].opt1       = MonoSingleton<NetServiceMgr>.instance.userSupproter[useridx].opt1;
					tmpArr[j].opt2       = MonoSingleton<NetServiceMgr>.instance.userSupproter[useridx].opt2;
					tmpArr[j].opt3       = MonoSingleton<NetServiceMgr>.instance.userSupproter[useridx].opt3;
					useridx++;
				}
				
				MonoSingleton<NetServiceMgr>.instance.guildSupproter = new NetServiceMgr.CSGuildSupproter[3];
				
				for (j = 0; j < 3; j++)
				{
					MonoSingleton<NetServiceMgr>.instance.guildSupproter[j] = new NetServiceMgr.CSGuildSupproter();
					MonoSingleton<NetServiceMgr>.instance.guildSupproter[j] = tmpArr[j];
				}
				
				tmpArr = null;
				
				SelectBattleMember();

				if (MonoSingleton<NetServiceMgr>.instance.showPopupNum == 10)
				{
					for (i = 0; i < 15; i++)
					{
						MonoSingleton<MainMenuManager>.instance.bInfiniteListPoolSet[i] = true;
					}
				}

				MonoSingleton<SysDataMgr>.instance.onClickCheck = false;
				this.friendPanelObj.SetActive(true);
				
				return;
			}
		}
		else if (MonoSingleton<NetServiceMgr>.instance.currProtocol == "C_CARD_OPT")
		{
			// A card option reply in tutorial phase 51 moves the tutorial to phase 52.
			if (MonoSingleton<SysDataMgr>.instance.CheckTutorial() && MonoSingleton<TutorialMgr>.instance.phaseNum == T_PHASE_NUM.PHASE_51)
			{
				MonoSingleton<TutorialMgr>.instance.phaseNum = T_PHASE_NUM.PHASE_52;
			}
		}
		// Follow-ups per sub-page: page 0 tracks the chapter map panel position; team pages 3 and
		// 4 jump to the shop when menuMoveNum is 2; pages 6 and 9 open their area pages when
		// openTrainStage is raised; page 11 opens trust team setting.
		if (MonoSingleton<MainMenuManager>.instance.combatPlaceSubPageNum == 0)
		{
			this.mPanelPos = this.mapDragPanel[0].transform.localPosition;
		}
		else if (MonoSingleton<MainMenuManager>.instance.combatPlaceSubPageNum == 1)
		{
		}
		else if (MonoSingleton<MainMenuManager>.instance.combatPlaceSubPageNum == 3 || MonoSingleton<MainMenuManager>.instance.combatPlaceSubPageNum == 4)
		{
			if (MonoSingleton<NetServiceMgr>.instance.menuMoveNum == 2)
			{
				MonoSingleton<MainMenuManager>.instance.subMenuPageNum[0] = 2;
				MonoSingleton<MainMenuManager>.instance.ChangeMenuState(MAIN_MENU.COMBAT_PLACE, MAIN_MENU.SHOP);
				MonoSingleton<NetServiceMgr>.instance.menuMoveNum = 0;
				return;
			}
		}
		else if(MonoSingleton<MainMenuManager>.instance.combatPlaceSubPageNum == 6)
		{
			if (MonoSingleton<NetServiceMgr>.instance.openTrainStage)
			{
				SetTrainPage2();
				MonoSingleton<NetServiceMgr>.instance.openTrainStage = false;
			}
		}
		else if(MonoSingleton<MainMenuManager>.instance.combatPlaceSubPageNum == 9)
		{
			if (MonoSingleton<NetServiceMgr>.instance.openTrainStage)
			{
				SetControlPage2();
				MonoSingleton<NetServiceMgr>.instance.openTrainStage = false;
			}
		}
		else if(MonoSingleton<MainMenuManager>.instance.combatPlaceSubPageNum == 11)
		{
			if (MonoSingleton<NetServiceMgr>.instance.openTeamSetPage)
			{
				OpenTrustModeTeamSetting();
				MonoSingleton<NetServiceMgr>.instance.openTeamSetPage = false;
			}
		}
		// A deck reset request compares the current deck with the saved copy to flag the card
		// manager, refreshes the power readouts and respawns the SD characters. A supporter reset
		// instead rebuilds the team page from supporter selection and advances some tutorial
		// phases.
		if (MonoSingleton<MainMenuManager>.instance.resetDeckCharacObj)
		{
			for (i = 0; i < 5; i++)
			{
				if (tmpDeckSlot[i] != MonoSingleton<NetServiceMgr>.instance.myDeckInfo.characDeckSlot[SetDeckSystem.setDeckNumber, i])
				{
					MonoSingleton<NetServiceMgr>.instance.resetCardMgr = true;
					break;
				}
			}
			
			for (i = 0; i < 5; i++)
			{
				AnalizeObj[i].UpdateDeckPowerAnalize();
			}
			
			UI_CombatPlace.isResetCharacterDeck = true;
			StartCoroutine(SetDeckCharacObj());
			
			MonoSingleton<MainMenuManager>.instance.resetDeckCharacObj = false;
		}
		else if (MonoSingleton<MainMenuManager>.instance.resetSupCharacObj)
		{
			OnClickBackPage6();
			this.SetMyDeckIcon();
			this.SetEnemyIcon();
			
			MonoSingleton<MainMenuManager>.instance.resetSupCharacObj = false;
			
			if (MonoSingleton<SysDataMgr>.instance.CheckTutorial() &&
			    MonoSingleton<TutorialMgr>.instance.phaseNum == T_PHASE_NUM.PHASE_11)
			{
				MonoSingleton<TutorialMgr>.instance.SetActiveTalkMode();
			}
			// the control battle's and the boss area's supporter picked: the next button starts their battle
			else if (MonoSingleton<SysDataMgr>.instance.CheckTutorial() &&
			    (MonoSingleton<TutorialMgr>.instance.phaseNum == T_PHASE_NUM.PHASE_54 || MonoSingleton<TutorialMgr>.instance.phaseNum == T_PHASE_NUM.PHASE_84))
			{
				MonoSingleton<TutorialMgr>.instance.phaseNum++;
			}
		}
		
		// Tutorial recovery: if phase 51, 52 or 53 does not match whether the editor page is open,
		// the save is run again and the phase is set to 52.
		if (MonoSingleton<SysDataMgr>.instance.CheckTutorial())
		{
			if (MonoSingleton<TutorialMgr>.instance.phaseNum == T_PHASE_NUM.PHASE_53 && this.selectCharacterPage.activeSelf ||
			    MonoSingleton<TutorialMgr>.instance.phaseNum == T_PHASE_NUM.PHASE_52 && this.selectCharacterPage.activeSelf ||
			    MonoSingleton<TutorialMgr>.instance.phaseNum == T_PHASE_NUM.PHASE_51 && !this.selectCharacterPage.activeSelf)
			{
				RepairBugSettingOk();
				MonoSingleton<TutorialMgr>.instance.phaseNum = T_PHASE_NUM.PHASE_52;
				MonoSingleton<TutorialMgr>.instance.CheckButtonLock();
			}
		}
	}

	/// <summary>
	/// Opens the scenario info popup only when no popup is recorded. OnClickBackPage2 still works
	/// while it is open.
	/// </summary>
	public void ShowScnInfo()
	{
		if (MonoSingleton<PopupWinManager>.instance.popupNum != POPUP_NUMBER.NULL)
			return;

		MonoSingleton<PopupWinManager>.instance.SetPopupMenu (POPUP_NUMBER.SCENARIO_INFO, POPUP_TYPE.TOUCH, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU, "SCNARIO_INFO", "SCNARIO_INFO", false);
	}
	
	/// <summary>
	/// Stores every deck slot's card ID as a string in both memory_deckSetCharacterObj and
	/// deckSetCharacterObjName, so OnClickBack sees no difference until the name list changes. It
	/// also refreshes the tmpDeck copy; index i maps to deck i / 6, slot i % 6, so i = 20 is deck
	/// 3, slot 2.
	/// </summary>
	private void setDeckInfomation()
	{
		int slotNumber = 0;

		deckNumber = 0;

		for (int i = 0; i < maxSDCharacterNumber; i++)
		{
			if (i != 0 && i % 6 == 0)
			{
				deckNumber++;
				slotNumber = 0;
				
				if (deckNumber > 4)
					deckNumber = 0;
			}
			
			memory_deckSetCharacterObj[i]   = MonoSingleton<NetServiceMgr>.instance.myDeckInfo.characDeckID[deckNumber, slotNumber].ToString();
			deckSetCharacterObjName[i]      = MonoSingleton<NetServiceMgr>.instance.myDeckInfo.characDeckID[deckNumber, slotNumber].ToString();

			tmpDeckSlot[i] = MonoSingleton<NetServiceMgr>.instance.myDeckInfo.characDeckSlot[deckNumber, slotNumber];
			tmpDeckID[i] = MonoSingleton<NetServiceMgr>.instance.myDeckInfo.characDeckID[deckNumber, slotNumber];
			slotNumber++;
		}
	}

	#endregion
}
