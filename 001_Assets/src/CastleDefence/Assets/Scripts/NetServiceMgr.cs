/*
 * Holds, as fields of one Unity component, the client's networking and game state: bag and grade
 * limits, login and server address settings, and the latest data for raids and boss battles,
 * missions, notices, guilds and guild war, mail and gifts, PvP, card decks, inventories, training
 * stages, stamina and server time. The class derives from MonoSingleton with itself as the type
 * argument and declares no methods here, so all behavior lies in how these fields are set and
 * read. Most fields are public and reachable from any class that holds the instance. The Debug
 * alias is needed because System.Diagnostics also declares a Debug type, and a bare Debug would
 * otherwise be ambiguous.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using JsonFx.Json;
using System.Runtime.Serialization.Formatters.Binary;
using System.Diagnostics;
using Debug = UnityEngine.Debug;

public partial class NetServiceMgr : MonoSingleton<NetServiceMgr> 
{

	/// <summary>
	/// As a const, 500 is compiled into every expression that uses it and never appears in the
	/// inspector, unlike the instance fields declared just below.
	/// </summary>
	public const int CARD_BOOK_TOTAL = 500;

	/// <summary>
	/// These limits are public instance fields, so Unity serializes them and a value saved with the
	/// scene or prefab replaces the 500 and 100 written here; the initializers apply only to a
	/// freshly created component.
	/// </summary>
	public  int MAX_CARD_BAG = 500;
	public  int MAX_ETC_ITEM_BAG = 100;

	/// <summary>
	/// HideInInspector hides DEFENCE_SUPP_COUNT from the inspector, but Unity still serializes the
	/// public field, so a value already stored in the scene overrides the 11 without being visible
	/// there.
	/// </summary>
	[HideInInspector]
	public int DEFENCE_SUPP_COUNT = 11;
	public int MAX_CARD_GRADE = 7;

	/// <summary>
	/// Fifty slots give valid indices 0 to 49; index 50 throws IndexOutOfRangeException. Because
	/// the array is public and serialized, scene data can also give it another length.
	/// </summary>
	public int[] raidClearSeq = new int[ 50];		//보상 기수령 관리for log in._클라전역 변수

	/// <summary>
	/// Seven entries, so valid indices run from 0 to 6.
	/// </summary>
	public  int[] dayTrainStageClear = new int[ 7];		//민심조작 단계별 날짜로 발동 개수 

	/// <summary>
	/// With 11 bytes the valid indices are 0 to 10, so area numbers 1 to 10 index the array
	/// directly and index 0 falls outside that range. Each entry holds 0 to 255.
	/// </summary>
	public byte[] areaAchv_Success = new byte[ 11];	//토벌지역 1~10까지 ; 보상용 달성 처리 

	/// <summary>
	/// The literal 6 matches MaxTrainingReward, but the two are not linked, so changing one leaves
	/// the other as it was.
	/// </summary>
	public TrainingReward[] trainingReward = new TrainingReward[ 6];


	
	/// <summary>
	/// Private fields without SerializeField are not serialized, so their initializers take effect
	/// on every creation; the scenario level starts at Normal.
	/// </summary>
	private ScenarioLevel curScenarioLevel = ScenarioLevel.Normal;

	private string TARGET_IP = string.Empty;
	/// <summary>
	/// LOCAL_IP is public and serialized, so the address held in the scene replaces this literal,
	/// while TARGET_IP is private and keeps its initializer.
	/// </summary>
	public string LOCAL_IP = "https://172.16.10.210:8880";
	/// <summary>
	/// default(pGameAuth) gives the type's default value, which is the same value the field would
	/// have with no initializer.
	/// </summary>
	private pGameAuth userAuth = default(pGameAuth);

	private const int MaxTrainingReward = 6;
	public int allBattleBossID;
	public int allBattleBossLv;
	public int allBattleBossHP;
	public bool allBatBoss_Escape;

	int callCount;
	/// <summary>
	/// The boss data array and allBat_BossDataCnt are separate fields; nothing here ties the count
	/// to the array's Length, so the two can differ.
	/// </summary>
	private CSAllBat_BossData[] allBat_BossData;
	public int allBat_BossDataCnt;
	public int allBat_currSlot;
	public int allBat_currLimitTime;
	int allBat_ListType;
	public string raidBossID;
	int deleteSeq;
	public CSAllbatClearRw allbatClearRw;
	private CSAllbatHistory[] allbatHistory;
	public CSAllbatTotalLog[] allbatTotalLog;
	public int myRaidBossID;
	public CSAllbatTotalLog[] allbatEnableLog;
	public CSAllbatTotalLog[] allbatEndLog;
	public CSAllbatTotalLog[] allbatRewardLog;
	/// <summary>
	/// The three counts are separate from the three log arrays above; a loop bounded by a count
	/// rather than by Length must keep it no larger than the matching array.
	/// </summary>
	public int allbatEnableCnt;
	public int allbatEndCnt;
	public int allbatRewardCnt;
	public CSAllbatHistoryUser[] allbatHistoryUser;
	public int allbatClearSeq;
    public int raidClearSeqCnt;
	private byte mRetType;

	// 로그인 보상
	public CSLoginBonus loginBonus;

	public int pageNumber;

	public CSDayMisson[] dayMisson;
	public CSDayMisson[] d_mission_check;
	public CSQuestReward QuestReward;
	public bool bAcceptReward = false;

	//튜토리얼
	public int[] tutoRw_ID;		//ID 받아서 인벤에 put 카드id= 나/제너/데이지/에반
	public int[] tutoRw_Slot;  //나/제너/데이지/에반 
	
	
	/// <summary>
	/// Writing =0 here is the same as the default for an int field; fields without access
	/// modifiers, like this one, are private.
	/// </summary>
	int resetType=0;
	string changeGameID;


	/// <summary>
	/// 기본미션 data
	/// </summary>
	public CSBasicMission[] basicMission;
	
	/// <summary>
	/// 공지함 data....
	/// </summary>
	[HideInInspector]
	public CSNotiText[] notiText;
	/// <summary>
	/// NotiCount and newNotiText are hidden in the inspector but still serialized, so saved values
	/// can replace 0 and false.
	/// </summary>
	[HideInInspector]
	public bool newNotiText;
	[HideInInspector]
	public int NotiCount = 0;
	
	[HideInInspector]
	public CSNotiMsg[] notiMsg=null;
	
	
	[HideInInspector]	
	public string noticeAllMsg;
	[HideInInspector]	
	public bool updateNewAllMsg = false;
	

	private byte authType = 0;
	public int inAppBonusMode = 0;
	public CSInAppBonusState inAppBonusState;
	public CSInAppBonusGet inAppBonusGet;
	public byte[] inAppBonusGetList;
	public bool inAppBonusActive = false;

	public int todayBonusArr;
	
	public int mRwCardOpt_MakeCnt;		// 카드 강화시 획득 카드 카운트용

	//카드 성장
	public bool trainCard = false;
	public int trainslot;
	public int trainlv;
	public int trainexp;
	public bool checkCardLvUp = false;
	
	//임무귀환
	public int selecGoHomeCnt;
	public int[] cardGoHomeSlots;
	public int[] cardGoHomeIndexs;			//등급
	private int iSlot;

	int reselCardType;			// 카드인벤 재분류 타입
	
	// 도그마 카드
	public bool selectGrade3All = false;
	
	
	//카드생성
	public bool newCreateOpt = false;
	public int cardBookTotalCount;
	public int currCardMaxGrade;
	

	//락
	int lockSlot;
	int lockFlag;
	
	[HideInInspector]
	public int defSearchRange;
	int defRet;

	//스테이지
	private CSChapterStage[] chapterStageInf;
	private int chapterClearDatCnt;


	//토벌...
	public CSDiscoverArea[] discoverArea;
	private CSDayTrainRec[] dayTrainRec;
	private CSDayTrainRec[] controlRec;

	/// <summary>
	/// Byte is System.Byte, the same type as byte, so discoverEndType holds 0 to 255.
	/// </summary>
	public Byte discoverEndType=0;
	public int discoverEndCash=0;

	private byte discoverType;		//토벌 or 조작

	public int todayTrainStageClear;
	public CSTrainRet trainRet;

	int mTrainNetType;

	bool isTrainingStartReceive = false;

	int setTeamType;
	public CSResultStage resultStage;

	public int retSceneStage;		//0:none/1:lobby  2: 전투씬
	public CSDiscoverEnd[] discoverEndRw;
	public int discoverEndGetGold=0;
	public int discoverEndGetPt=0;
	public int discoverRwIdx=0;

	public int trainClearDatCnt;
	public CSControlRet controlRet;
	public int controlClearDatCnt;

	public CSUserSupproter[] userSupproter;
	public CSGetCha getCha;
	public CSGetChaMulti[] getChaMulti;
	
	public bool EndGacha = false;
	public bool pushNewCard = false;
	public bool getChaAniPlay = false;

	public int useType = 0;

	public CSGachaMenu[] gachaMenu;

	[HideInInspector]
	public bool CanShowDetail = false;

	[HideInInspector]
	public int EndEventGachaTime = 0;



	// Guild Mgr
	public CSGuildInf[] guildInf;
	
	public CSMyGuildInf myGuildInf;
	public CSGuildUser[] guildUser;

	public CSGuildApplyUser[] guildApplyUser;


	public int guildInfCount;
	public int myGuildState = 0;
	int guildSearchType;

	public byte guildSelecCardType;
	public int guildBuildingID;			//decline : 0 /fail:-1/ok : id
	public int guildSupportID;
	public int guildBuilderID;

	public GuildAuth myGuildAuth;

	//길드 생성패키지
	public int guildCreateIconNum = 0;


	bool isOutGuildProc = false;
	bool isExile = false;

	public int currSelecGuildKey=0; 


	public int guildUserCount;

	
	int guildUserSearchType;
	public int myGuildSlot;
	public byte viewUserListMode = 0;
	public int guildApplyUserCnt;
	public int authEditType;

	public int guildMgrGetType=0;
	public CSMyGuildMgrInf myGuildMgrInf;
	public bool startGuildRewardTimer = false;
	/// <summary>
	/// Unity does not serialize DateTime, so these three end times start at DateTime.MinValue in
	/// every session until assigned in code.
	/// </summary>
	public DateTime guildReward4_EndTime;
	public DateTime guildReward5_EndTime;
	public DateTime guildReward6_EndTime;

	public int myStateGuildWithdraw;
	
	public int getGuildLoadInType;

	public CSGuildBoardList[] guildBoardList;
	public int guildBoardCount;
	public int guildBoardRegTime;
	public int guildBoardReCount = 0;
	public string mCurrBoardMsg;

	public int guildSuppRegTime = 0;

	int workerReviveType;

	//길드 전진캠프
	public CSGuildBase[] guildBaseCamp;
	byte baseListType=0;

	int guildHarvestType;
	public CSMyGuildWorker myGuildWorker;

	public CSGuildSupproter[] guildSupproter;
	public int currSuppSlots;
	public int guildSupp_Slot=0;
	public CSMyGuildSupport myGuildSupport;

	public string guildJoinCode;
	public int guildCodeEndTime;

	//길드전
	public CSGuildWarState guildWarState;
	/// <summary>
	/// The guild war times are likewise not serialized and start at DateTime.MinValue until
	/// assigned.
	/// </summary>
	public DateTime guildWarOpenTime;
	public DateTime guildWarSemiTime;
	public DateTime guildWarFinalTime;
	public int guildwarMobSet;
	int guildwar_RetType;

	public CSGuildWarScoreList[] guildWar_Score;

	public int guildwarMyEntry;

	public int guildwarMySemiUse;
	public int guildwarMyFinalUse;


	public int inAppPriceIdx = 0; 

	public string szPayload;
	private string strPayloadInfo;
	private string strOrderID1;
	
	public string currProtocol;
	
	private int sellType;

	UI_SubMenu1_2 ui_SubMenu1_2;


	int useItemSlot;

	//메일
	int mailType;					//  send/send/ send(line sk)   delete /accept receive/ get line info
	
	/// <summary>
	/// mailList pairs with mailListCount, and each of the three mail arrays below pairs with its
	/// own count starting at 0; arrays and counts are set independently.
	/// </summary>
	public CSMail[] mailList;
	public int mailListCount;
	
	public CSMail[] systemMail;
	public CSMail[] guildMail;
	public CSMail[] personMail;
	
	
	public int systemMailCnt =0;
	public int guildMailCnt =0;
	public int personMailCnt =0;
	
	public CSGift[] giftList;
	public int giftListCount;
	public int cardGiftCnt;
	public int itemGiftCnt;
	public int exMaterialGiftCnt = 0;
	public int goldGiftCnt;


	bool reGetAct = false;

	public CSGift[] cardGift;
	public CSGift[] itemGift;
	public CSGift[] exMaterialGift;

	public CSGift[] goldGift;


	/// <summary>
	/// These private gift arrays are not serialized and start as null, while their counts start at
	/// 0, so code reading an array before it is assigned must check for null.
	/// </summary>
	CSGift[] giftCardList;       
	CSGift[] giftWeaponList;     
	CSGift[] giftItemList;       
	CSGift[] giftGoldList;       
	
	int giftCardListCnt = 0;
	int giftWeaponListCnt = 0;
	int giftItemListCnt = 0;
	int giftGoldListCnt = 0;


	public bool findNewMail = false;
	public bool findNewGift = false;


	public CSGetGiftReward[] getGiftReward;
	public int dellMailSlot;
	int mailRewardType;

	public int getTotalPage;
	public CSMailNew mailNewInf;
	
	//PVP

	public CSOPP_User oppUser = null;
	
	/// <summary>
	/// Five separate deck fields rather than an array means no index can reach them; each must be
	/// named directly, and all start as null.
	/// </summary>
	public CSOPP_Deck oppUserDeck1 = null;
	public CSOPP_Deck oppUserDeck2 = null;
	public CSOPP_Deck oppUserDeck3 = null;
	public CSOPP_Deck oppUserDeck4 = null;
	public CSOPP_Deck oppUserDeck5 = null;
	
	
	
	public   CSPVP_Ranking[] pvpRanking = null;
	public   CSPVP_Ranking[] pvpPageRank = null;

	public CSPVP_Log[] pvpLog = null;
	
	public int pvpSearchRange = 0;
	
	public int pvpResult;
	public int pvpGainRating;
	
	/// <summary>
	/// Not serialized by Unity, so the reward open time stays at DateTime.MinValue until set.
	/// </summary>
	public DateTime pvpRwOpenTime;
	public CSPvpBox pvpBox;
	
	public int GetPvpBoxItemCnt = 0;

	
	int getMyRankType;
	
	public int myPVP_Rank;
	public int myPVP_Rating;
	public int myPVP_StateCnt;
	public int myPVP_BoxOpenT;
	
	public byte getTotalRankType =0;		// 0:누적  1:주간
	
	public int pageRankAddCount=0;

	protected int gainRating;

	bool isLoginCheckType;

	public int errorCode;
	public string newUserID;
	public string oldUnityID;
	public string accountID;
	// 준비 메카닉 

	public CSMyDeckInfo myDeckInfo;

	
	// 초기 기본 메시지를 수정하지 않고 보관함..
	[HideInInspector]
	public CSMyCardDeck[] originDeck;		//마이카드

	// for view update
	[HideInInspector]
	public CSMyCardDeck[] myCardDeck;		//마이카드
	/// <summary>
	/// originDeck, myCardDeck and this list are separate fields holding references, so assigning
	/// one array to another field shares the same array, and keeping originDeck unchanged needs its
	/// own copy.
	/// </summary>
	public List<CSMyCardDeck> myCardDeckList;		//마이카드

	/// <summary>
	/// 준비 - 주인공...1장
	/// </summary>
	/// 
	[HideInInspector]
	public CSMyCardDeck[] masterCard;
	
	/// <summary>
	/// 준비 - 서포터...6장
	/// </summary>
	[HideInInspector]
	public CSMyCardDeck[] materialCard;

	
	[HideInInspector]
	public CSMyCardDeck[] defenseDeck;			//방어덱

	[HideInInspector]
	public int currDefenseOrder;		// 현재 방어덱 

	[HideInInspector]
	public CSItemInven[] myItem;		//아이템


	/// <summary>
	/// The initializer gives an empty list, so Add and Count work before any item data has been
	/// stored.
	/// </summary>
	[HideInInspector]
	public List <CSItemInven> myItemList = new List<CSItemInven>();

	[HideInInspector]
	public	byte[]		cardNewSet;		// 롯드 카드 감별 ㄱㄱ

  	[HideInInspector]
	public	int myItemTotalCnt;				// 아이템 토탈 개수
	[HideInInspector]
	public	int originDeckTotalCnt;			// 기본 덱 토탈 개수
	[HideInInspector]
	public	int myCardDeckTotalCnt;			// 소지 카드 토탈 개수
	
	[HideInInspector]
	public int	myCardDeckUseCnt;				// 소지 카드 토탈 개수...... 사용중인것까지
	
	[HideInInspector]
	public	int masterCardTotalCnt;			// 소지 주인공 카드 토탈 개수
	[HideInInspector]
	public	int materialCardTotalCnt;		// 소지 서포터 카드 토탈 개수

	[HideInInspector]
	public bool	masterCardSelect = false;

	
	public CSStageSelect	stageSelect;
	
	/// <summary>
	/// The ProtocolJson region that begins after this field only groups declarations for editor
	/// folding and has no effect at run time.
	/// </summary>
	public  SimpleJson.JsonObject		Protocol;
	#region ProtocolJson
	
	public SimpleJson.JsonObject		ProtocolJson;

	public AxisSocket		axisSocket;
	
	
	/// <summary>
	/// state and loadingState are two independent NET_STATE values; setting one does not change the
	/// other.
	/// </summary>
	[HideInInspector]
	public NET_STATE		state;

	[HideInInspector]
	public NET_STATE		loadingState;

	
	public int				ACCOUNT_TYPE = 0;			//GOOGLE, FACEBOOK, TWITTER, UNITY....V6 :KAKAO, QQ

	public	int				sendTotalCount;
	
	
	
	
	
	[HideInInspector]
	public int				makeDataCount;
	[HideInInspector]
	public int startGetPageNum;

	
	
	
	public bool				reConnected = false;

	/// <summary>
	/// A public TextAsset reference set to null here is replaced by whatever asset is assigned to
	/// the field in the inspector.
	/// </summary>
	public TextAsset 		protocolAsset = null;

	public bool regCallFunc;
	public bool regCallFunc2;
	public bool regDownloadMgr;
	
	[HideInInspector]
	public bool deleteTableView = false;
	
	[HideInInspector]
	public bool deleteTableView2 = false;
	
	[HideInInspector]
	public   CSUserData 	userData;
	[HideInInspector]
	public   CSUserData2 	userProperty;
	
	
	[HideInInspector]
	public   CSMyCardInven[] cardInven;
	
	[HideInInspector]
	public   CSItemInven[]	itemInven;
	
	[HideInInspector]
	public	byte[]		ItemNewSet;		// 롯드 카드 감별 ㄱㄱ
	
	[HideInInspector]
	public   CSExpendInven[] expendInven;
	[HideInInspector]
	public   CSMaterialInven[] materialInven;
	[HideInInspector]
	public   CSShopInfo[] shopInfo;
	
	
	[HideInInspector]
	public   CSCharacterInf[] cardInfo;

	public List<CSCharacterInf> cardInfoList;
	
	[HideInInspector]
	public  CSCardBook[] cardBook;
	
	
	[HideInInspector]
	public 	CSAvata[]		avataInven;

	[HideInInspector]
	public 	CSAvata[]		avataCostume;
	public	int				avantInvenCount;
	public  int				avataCostumeCount;
	

	
	public	int				cardInfoTotalCnt;
	
	
	/// <summary>
	/// The three inventory counts start at 0 and are not derived from the inventory arrays above
	/// them.
	/// </summary>
	public  int 			itemInvenCount = 0;
	public  int 			expendInvenCount = 0;			// 소모품 인벤토리 전체의 카운트
	public  int 			materialInvenCount = 0;


	//카드 획득시
	public int getChaCardID = 0;
	public int getChaCardGrade = 0;
	public int getChaCardSlot = 0;
	

	//아이템 판매시
	public int sellItemCode = 0;
	public int sellItemSlot = 0;
	public int sellItemCount = 0;
	


	public bool		initCardInven = false;
	
	public bool getUserDataAuth = false;
	
	public bool userLevelUp = false;
	
	
	
	
	//템플릿 관련
	[HideInInspector]
	public int menuMoveNum = 0;
	[HideInInspector]
	public int commonSelectId = 0;
	[HideInInspector]
	public int showPopupNum = 0;
	[HideInInspector]
	public int currGachaMgr = 0;
	[HideInInspector]
	public bool openTeamSetPage = false;
	
	
	//방어전 관련
	
	[HideInInspector]
	public bool		openTrainStage = false;

	[HideInInspector]	
	public int currTrainChapter = 0;
	[HideInInspector]	
	public int currTrainStage = 0;
	[HideInInspector]
	public int currTrainArea = 0;
	[HideInInspector]	
	public  int openTrainStageNum;
	[HideInInspector]
	public  int openTrainAreaNum;
	[HideInInspector]
	public int TrainEventDayOf = 0;
	[HideInInspector]
	public bool IsTrainEvent = false;


	[HideInInspector]
	public  int openCtrStageNum;
	[HideInInspector]
	public  int openCtrAreaNum;
	[HideInInspector]
	public int currCtrStage = 0;
	[HideInInspector]
	public int currCtrArea = 0;
	
	
	
	//카드 진화관련
	[HideInInspector]
	public int evoluCardID = 0;
	[HideInInspector]
	public int evoluCardSlot = 0;
	[HideInInspector]
	public int evoluCardGrade = 0;
	/// <summary>
	/// evoluCardOpt and materialCardOpt have no initializer in code.
	/// </summary>
	[HideInInspector]
	public int[] evoluCardOpt;
	
	[HideInInspector]
	public int evoluCardLevel;
	[HideInInspector]
	public int evoluCardSubset;
	
	//강화 재료카드
	[HideInInspector]
	public int materialCardSlot = 0;
	[HideInInspector]
	public int materialCardGrade = 0;
	[HideInInspector]
	public int[] materialCardOpt;
	[HideInInspector]
	public int materialCardLevel;
	[HideInInspector]
	public int materialCardSubset;
	[HideInInspector]
	public int materialStoneCount = 0;
	
	[HideInInspector]
	public int materialStoneSlot;
	
	
	//진화 결과 카드정보
	[HideInInspector]
	public int retCardGrade;
	[HideInInspector]
	public int retCardOpt1;
	[HideInInspector]
	public int retCardOpt2;
	[HideInInspector]
	public int retCardOpt3;
	[HideInInspector]
	public int currCardOpt2;
	[HideInInspector]
	public int currCardOpt3;
	
	
	// 분류 함수셋
	[HideInInspector]
	public int[] cardSortDat;
	[HideInInspector]
	public int giftSortDat;
	
	
	
	
	//토벌 선택보상 idx
	public int discoverSelecSlot;
	public int discoverSelecArea;
	public int discoverSelecTime;
	public int discoverSelecIdx;
	
	public int[] discoverRewarItemID;
	public int[] discoverRewardCnt;
	
	[HideInInspector]
	public bool discoverReward;
	
	
	[HideInInspector]
	public int currStageIdx;
	
	
	public List<int>			reviewHistory;
	public int					reviewHistoryType;
	
	
	
	
	[HideInInspector]
	public  int comSelecType;

	public CSGuildPost[] guildPost;

	[HideInInspector]
	public int[] getRewardItemID;
	[HideInInspector]
	public int[] getRewardGrades;
	[HideInInspector]
	public int[] getRewardCnts;
	[HideInInspector]
	public int[] getRewardSlots;
	[HideInInspector]
	public int getRewardCardOp1;
	[HideInInspector]
	public int getRewardCardOp2;
	[HideInInspector]
	public int getRewardCardOp3;
	[HideInInspector]
	public int getRewardSlot;
	[HideInInspector]
	public int getRewardCnt;
	[HideInInspector]
	public int getRewardGold;
	[HideInInspector]
	public int getRewardPoint;
	[HideInInspector]
	public bool myRaidFindNo;
	[HideInInspector]
	public CSChapterStage[] chapterClearData;
	[HideInInspector]
	public CSDayTrainRec[] trainCleatData;
	[HideInInspector]
	public CSDayTrainRec[] controlCleatData;
	
	[HideInInspector]
	public	bool checkInitConnected = false;
	
	[HideInInspector]
	public int gachaCardGradeMax;
	
	public  CSItemInven[] getItemInven;
	bool isFirstItemSort;
	
	public  CSItemInven[] getEquipInven;
	
	[HideInInspector]
	public int listItemSelecIdx;
	
	public int itemSortType = 0;
	
	public int currSortType = 0;
	

	[HideInInspector]
	public bool startRaidEventMode = false;

	#endregion ProtocolJson

	MainMenuManager mainMenuManager;
	
	[HideInInspector]
	public bool initConnectFail = false;
	[HideInInspector]
	public bool SERVER_END = false;
	[HideInInspector]
	public int SERVER_END_ACTIVE = 0;
	
	[HideInInspector]
	public int BuyingNum = 0;
	[HideInInspector]
	public int BuyItemID = 0;


	public int currAvataID;

	string strTransID;
	
	
	/// <summary>
	/// A static field is not serialized, exists once for the whole process, and keeps its value
	/// across scene loads and new instances of this component.
	/// </summary>
	public static int loginBonusIndex = 0;

	private int guildSelectState;
	
	
	/// <summary>
	/// netErrorText and netErrorTextSv are strings with no initializer, so they are null until
	/// first assigned.
	/// </summary>
	public bool netError = false;
	public bool netDataError = false;
	public string netErrorText;
	public string netErrorTextSv;
	
	public bool sendStarted = false;
	/// <summary>
	/// Both timers are floats that start at 0 together with their false started flags.
	/// </summary>
	public float sendTimer;
	
	public bool recvStarted= false;
	public float recvTimer;
	// 분류정렬 리소스셋
	
	public bool	resetCardMgr = false;
	
	public  int currMasterSortType = 0;
	public  int currMaterialSortType = 0;
	
	public int viewScenario;
	public int tutoPhase = 0;


	public int albumSortDat = 0;
	
	
	public bool tutoNotiText = false;
	
	private int cardOptCreateType;


	/// <summary>
	/// Neither stamina time is serialized, so both are DateTime.MinValue until code assigns them.
	/// </summary>
	public DateTime stamina_ProcTime; // 처리한 시간

	public DateTime stamina_FillTime;	// 충전되는 시간
	
	
	public byte checkStmType;
	public int invenGetType = 0;
	
	byte getTicketViewType = 0;
	public CSTicket[] ticket;
	
	private ReceiveData callFunc;
	  
	/// <summary>
	/// The server time fields start at DateTime.MinValue, so any difference taken before they are
	/// set spans the whole calendar range.
	/// </summary>
	public DateTime currSerNowTime;		//현재 서버 시간
	public DateTime lastSerNowTime;		//최근 서버 시간 osn
	public DateTime suspendTime;		//종료 시각
	
	public bool enableActSerTime=false;		// 실제 서버 체크 시작함..
	
	public bool logOnSuccess = false;
	
	public int stepUpNumber = 0;		// 업데이트 번호를 지정..

	/// <summary>
	/// pubid and pubpass are hidden in the inspector but still serialized, so values saved with the
	/// scene persist into builds.
	/// </summary>
	[HideInInspector]
	public int pubid;
	[HideInInspector]
	public string pubpass;
	[HideInInspector]
	public string commTotalMsg;

	byte lobbyType = 0;

	// 대전 커넥트 보상.
	public int bBonus = 0;
	
	[HideInInspector]
	public bool isLogonAuth = false;

	/// <summary>
	/// These private strings and userID_Restore and userLV_Restore are null until assigned;
	/// userLV_Restore holds text, not an int.
	/// </summary>
	private int accType;
	private string accID;

	private string userID_Restore;
	private string userLV_Restore;
}
