//========================================================
//
// The game's own enums that its scripts use but no file of
// 001_Assets defined, written back from their callers. The members
// are the ones the code names. Explicit values come from the code
// (casts to int, comparisons with numbers, array indexes, numbers sent
// to the server, the same place in another copy of the code); each
// comment says where from, and says so when nothing fixes a value.
//
//========================================================

//----------------------------------------
// Popups (PopupWinManager.SetPopupMenu)
//----------------------------------------

// Which popup PopupWinManager.SetPopupMenu opens. Only the order matters
// (see TRAINING_RULE_POPUP); the text comes from PopupDat.txt by key.
public enum POPUP_NUMBER
{
	NONE = 0,
	// no popup open, as the deck slots' and the supporter's checks name it
	NULL = NONE,
	NET_ERROR,
	EDIT_GUILD_USER_GRADE,
	REVIEW,
	CARD_PROFILE,
	CARD_DETAIL2,
	CARD_DETAIL,
	TRAINCLEAR,
	CLOSED_CONTENTS3,
	INFORM_MODE,
	NO_PLACE,
	SCENARIO_INFO,
	ACHV_LIST,
	REQEMPTY,
	NO_STAMINA,
	DECK_SET_ERROR,
	WARNING_UNSAVE_DECK,
	DECK_SETTING,
	SERVER_NOT_BATTLE,
	SERVER_DB_ERROR,
	TrainingDayError,
	TrainingTimeOutError,
	FULL_STAMINA,
	RETURN_MAIN_MENU,
	CASH_NO,
	GOLD_NO,
	BUY_CASH,
	BUY_GOLD,
	GUILD_JOIN,
	TutorialStart,
	TutorialSkip,
	NOTICE_ITEM_BREAK,
	ITEM_RECP,
	GAME_OPTION,
	SELL_OK,
	NO_ITEM,
	DEVELOP,
	SELECTITEM_SELL,
	ITEM_SORT,
	GUILD_JOIN_CONFIRM,
	CONFIRM_RAID_START,
	GOHOME_YES,
	CONFIRM_PATROL,
	SELECT_NEW_GAME,
	TutorialQuestion,
	GAME_EXIT,
	NET_WAIT_ANIM,
	RETURN_CHARACTER_GETCHA,
	ITEM_BUY_GO,
	NO_MATERIAL_CARD,
	NO_MATERIAL_WAKE,
	NO_STEMINA_POTION,
	SELECT_END_TIME,
	END_DISCOVER,
	GUILD_WARNING3,
	GUILD_WARNING4,
	SELECT_RECON_CHARACTER,
	NEW_OR_LOAD,
	CARD_SORT1,
	NOT_LEVELUP,
	DISCOVER_CARD,
	NOT_EVOL,
	DECK_SET_CARD,
	DECK_SET_CARD_LOCK,
	CARD_SORT6,
	NOT_SORT,
	CARD_SORT2,
	NO_CARD,
	NO_WAKE_STONE,
	GOHOME_WARNING,
	CARD_SORT3,
	ALBUM_SORT,
	OK_GOHOME,
	GOLD_BUY_OK,
	ITEM_BUY_OK,
	NO_EXIT_GUILD,
	NO_BOSS_ESCAPE,
	NOW_LOADING,
	NO_WAR_INFO,
	NO_PORTION,
	FIND_PVPUSER,
	NO_BOSS_DATA,
	REQ_TEAM,
	ALLBAT_ERROR3,
	EVENT_HELP1,
	EVENT_HELP2,
	EVENT_HELP3,
	EVENT_HELP4,
	INVADE_MY_RANKING,
	INVADE_ALL_RANKING,
	LIMIT_SEMI_CNT,
	LIMIT_FINAL_CNT,
	DEFEN_NO_CNT,
	SEND_REWARD,
	NOT_ENTER_ALLBAT,
	GUILD_MY_RANKING,
	NO_USERINFO,
	NO_BATTLE_LOG,
	PVP_BATTLE_LOG,
	NO_USERINFO_PVP,
	ALLBAT_ERROR1,
	ALLBAT_WAIT,
	RAID_LOG,
	RAID_REWARD,
	REQ_5_COUNT,
	RAID_JOIN,
	INVEN_ITEM_SELL,
	ITEM_EXC_OR_ENH,
	MAIL,
	NULL_GUILD_INFO,
	SELECT_RECON_AREA,
	ITEM_BUYING_AT_POPUP,
	NO_REVIEW,
	OPEN_CONTENTS,
	TutorialAttention,
	GuildGetOutMember,
	GoToCS,
	GET_GAME_DATA,
	ETC_POINT_VIEW,
	CASH_TOTAL_VIEW,
	TALK_MODE,
	StepUpGacha,
	EndGachaTime,
	GUILD_WARNING_SUPPORTER_EXIST,
	GUILD_WARNING_WORKER_EXIST,
	GUILD_WARNING_SUP_WORK_EXIST,
	GET_GOLD,
	PATROL_LEVEL_LIMIT,
	NET_FAILED,
	HOUR5_USE,
	SERVER_UPDATE1,
	GAME_NOTICE,
	CARD_SORT4,
	CARD_SORT5,
	CARD_SORT7,
	DISCOVER_END_REWARD,
	COMMON_ITEM_REWARD,
	GET_MISSION_ALL,
	MAIL_SORT_1,
	MAIL_SORT_2,
	MAIL_SORT_3,
	MAIL_SORT_4,
	GIFT,
	GIFT_SORT_1,
	GIFT_SORT_2,
	GIFT_SORT_3,
	GIFT_SORT_4,
	INVITE_GET,
	GUILD_MARK,
	SELECT_GUILD_BUILDING,
	GUILD_AUTH_EDIT,
	CODE_MAKE,
	CODE_INPUT,
	HELP_ETC,
	HELP_STAMINA,
	HELP_GOHOME,
	HELP_PATROL,
	POINT_NO,
	ITEM_FULL,
	RAID_LIST1,
	ITEM_INFO,
	USER_LEVELUP,
	LOGIN_BONUS,
	NOTICE_GACHA1,
	NOTICE_GACHA10,
	SORT_ITEM_EQUIP,
	ACCOUNT_NAME_CHANGE,
	VOICE_DOWNLOAD,
	DEVICE_INTERLOCK,
	GAME_INFO_SEND,
	LOGIN_BONUS_DX,
	CHECK_BUNDLE_VOICE,
	RECIEVE_DX_BONUS,
	NETUPDATE_MSG,
	ACCOUNT_INTERLOCK_END,
	CHAR_INBOX,
	NO_MAIL,
	NET_MSG1,
	NET_MSG2,
	NET_MSG3,
	NET_MSG4,
	NET_MSG5,
	MAX_INVEN,
	FULL_CARD_2,
	CANNOT_DO_JOB,
	DISCOVER_ERROR,
	REQ_INFO_EXAC,
	CODE_COPY_OK,
	NAME_CHANGE_OPEN,
	FULL_CARD,
	NO_TICKET,
	CLOSED_CONTENTS2,
	CLOSED_CONTENTS1,
	G_EXIT,
	CHANGE_OK,
	NO_REWARD,
	ALLBAT_SLOT_EXIT,
	EXISTED_ID,
	INPUT_TEXT_ERROR,
	NOT_ACCOUNT,
	NO_CHARAC,
	NOEXIT_GUILD_USER,
	REQ_ALL_INFO,
	BANNED_WORD_INCLUDE,
	NONE_CONTEXT,
	EMOJI_INCLUDE,
	GUILD_JOIN_ERROR2,
	JOIN_OK,
	GUILD_JOIN_END,
	GUILD_CREATE,
	ERROR_CREATE_GUILD,
	OVERLAP_GUILD_NAME,
	ALREDEAY_ASK_GUILD_IN,
	ALREDEAY_GUILD_IN,
	REMAKE_END,
	GUILD_WARNING1,
	GUILD_WARNING5,
	NO_GUILD,
	JOIN_SEND,
	GUILD_WARNING2,
	GUILD_JOIN_ERROR1,
	NO_WAIT_JOIN,
	EDIT_ERROR,
	NO_CODE,
	REBUILD,
	GET_TICKET,
	G_AUTH_UP,
	G_AUTH_DOWN,

	// PopupWinManager.SetPopupMenu opens PopupTrainingRule for every number from here on
	// (popupNum >= TRAINING_RULE_POPUP), so these two stay last.
	TRAINING_RULE_POPUP,
	TrainingRule,
}

public enum POPUP_TYPE
{
	NONE = 0,
	YES_NO,
	TOUCH,
	CLR,
	OK,
	AUTO,
}

// Where the popup was asked for.
public enum POPUP_REQ_LOCALE
{
	NONE = 0,
	TITLE,
	MAIN_MENU,
	GAME,
}

//----------------------------------------
// Network
//----------------------------------------

// NetServiceMgr.state / loadingState.
public enum NET_STATE
{
	NONE = 0,
	CONNECTED,
	CONNECT_FAIL,
	SENDED,
	RECVED,
	RECVE_SUCCESS,
}

// SysDataMgr.Get_Server_target. The code logs only when
// (int)Get_Server_target != 0, so the release server is 0; the other
// branches of the game named that same target IP_Release, RELEASE and NONE.
// NetServiceMgr.InitServerTarget switches on IP_MAIN..IP_LOCAL.
public enum SERVER_TARGET
{
	IP_MAIN = 0,
	IP_Inspection = 1,
	IP_Staging = 2,
	IP_DEV = 3,
	IP_LOCAL = 4,

	IP_Release = IP_MAIN,
	RELEASE = IP_MAIN,
	NONE = IP_MAIN,
	DEV_TEST_SERVER = IP_DEV,
}

//----------------------------------------
// Main menu
//----------------------------------------

// MainMenuManager.currMenuState / prevMenuState. UI_Option tests
// prevMenuState != NONE and UI_Shop prevMenuState != IDLE for the same
// "no menu before", so both are the default 0.
public enum MAIN_MENU
{
	NONE = 0,
	IDLE = NONE,
	COMMAND_CENTER,
	COMBAT_PLACE,
	CHARACTER_INFO,
	CHARACTER_GET,
	SUB_MENU_1_2,
	SUB_MENU_1_3,
	SUB_MENU_1_4,
	SUB_MENU_1_5,
	SUB_MENU_1_6,
	SHOP,
	MAIL,
	GIFT,
	GUILD,
	EVENT,
	OPTION,
}

// Index into PopupWinManager.informInfoPopupView (byte[26]) and the
// informTuto row shown: UI_MainMenu's first-visit tips. The other callers
// use the fixed numbers 10, 11, 14, 15, 17, 18, 19, 22, 24 and 25, which
// leaves 0..9 for these ten.
public enum FIRST_IN_TIPS
{
	BATTLESTART = 0,
	GETCHA = 1,
	PLANSTART = 2,
	SHOP = 3,
	MAIL = 4,
	MISSION = 5,
	TIP1_2 = 6,
	TIP1_3 = 7,
	TIP1_5 = 8,
	OPTION = 9,
}

// UI_MainMenu: the aide shown on the command center. Avatar ids are
// 70xxxx with 701xxx Friederike, 702xxx Sakura, 703xxx Seraphina; the value
// names the asset bundle "Commander{n}_{costume}.assetBundle".
public enum Commander
{
	Friederike = 1,
	Sakura = 2,
	Seraphina = 3,
}

// SendGetDay_QuestState / SendBasicQuest_State (byte)mType: 0 is the call
// from the lobby (NetServiceMgr answers it differently), these are the menu's.
public enum DAY_MISSION_BASIC_TYPE
{
	DAY_TYPE = 1,
	BASIC_TYPE = 2,
}

// basicMission[seq - 1].seq: LEVEL_UP_COUNT reads basicMission[1], and
// BUILD_COUNT..COST_USE_COUNT is one range whose count is kept.
public enum BASIC_MISSION_SEQ
{
	LEVEL_UP_COUNT = 2,
	BUILD_COUNT = 3,
	COST_USE_COUNT = 4,
}

// NetServiceMgr.SendTute_Result(tute): the server's tutorial step
// (userData.tute; TutorialMgr: 1 = from the character gacha result).
public enum TutoCheckType
{
	TUTO_GACHA = 1,
}

// UI_CutIn, the tutorial's boss beaten (the boss area, PHASE_85): step 5, whose answer
// holds the three cards that GetBattleReward shows (NetServiceMgr: tutoPhase == 5).
public enum TutorialStep
{
	BattleStart = 5,
}

// SendCardOpt cType ("1: make, 2: invest, 3: reset, 4..6: extract 1..3");
// the in-app bonus card is made with the third extract.
public enum MONEY_STACK_ARM_TYPE
{
	STACK_TYPE = 6,
}

// NetServiceMgr.myGuildState as UI_MainMenu reads it: 4 is the state in
// which the player was put out of the guild (CardBattleMgr sets 4, UI_Guild
// shows G_EXIT for it).
public enum G_STATE
{
	BEEXPELLED = 4,
}

// SendGuildUserList(type) in the lobby chain: the member list, then the
// tickets (7, GUILD_ARENA in NetConnector.GuildMemGetType), as the chain
// goes on without a guild.
public enum GUILD_TYPE
{
	WARVOTELIST = 7,
}

// ListTypeStatus / ListItemCtrl.
public enum ListType
{
	GuildList,
	GuildMemberList,
	GuildChatList,
	GiftListCharacter,
	GiftListItem,
	GiftListMaterial,
	GiftListEtcItem,
	MailList,
	RankPVPList,
}

// guildUser[i].auth from the server: 1 master, 2 sub master, 3 manager,
// anything else staff (GuildMemberItem, PopupEditAuth, UI_Guild: auth 5 is
// put out).
public enum GuildAuth
{
	MASTER = 1,
	SUB_MASTER = 2,
	MANAGER = 3,
	STAFF = 4,
}

//----------------------------------------
// Shop and items
//----------------------------------------

// NetServiceMgr.CheckItemType: item id / 100000 is 1 character, 2 weapon,
// 3 armor, 4 normal. The shop's itemType uses the same numbers (2, 3 arms,
// 4 consumables); CHEST is the next one.
public enum ITEM_TYPE
{
	NONE = 0,
	CHARACTER = 1,
	WEAPON = 2,
	ARMOR = 3,
	NORMAL = 4,
	CHEST = 5,
}

// CSShopInfo.sellType (PopupBuyingItem: 1 gold, 2 cash).
public enum ShopCurrencyType
{
	Gold = 1,
	Cash = 2,
}

// MainMenuManager.subMenuPageNum[0] on the shop: UI_Shop's tabs
// 0 課金 (gold for cash), 1 武器 (card boxes), 2 消費アイテム, 3 素材 (boost).
public enum SubMenuPage
{
	ShopPageID_GOLD = 0,
	ShopPageID_CARD = 1,
	ShopPageID_ITEM = 2,
	ShopPageID_BOOST = 3,
}

// ShopListItem: the bag-extension page, after UI_Shop's four tabs.
public enum ShopMenuPage
{
	IVC = 4,
}

// ShopListItem: on the bag-extension page, row 0 extends the card bag.
public enum RewardType
{
	Card = 0,
}

// CSShopInfo.itemcode of gold (PopupLoginBonus.ItemNumber.gold,
// PopupDiscoverEnd.GoldID).
public enum ItemID
{
	GOLD = 600001,
}

// CSShopInfo.itemcode of the card boxes (S: adds 5 cards, J: adds 5 items).
// No caller fixes them; they sit in the 5xxxxx range of ITEM_TYPE.CHEST.
public enum ShopID
{
	SHOP_S_BOX = 500001,
	SHOP_J_BOX = 500002,
}

//----------------------------------------
// Gacha
//----------------------------------------

// UI_GetCha.getModeType (an int, 0 by default).
public enum GETCHA_TYPE
{
	NORMAL = 0,
	MULTI_GETCHA = 1,
}

// CSGetCha.ret: the server's 1 is success.
public enum GACHA_RET
{
	GACHA_SUCCESS = 1,
}

//----------------------------------------
// Battle
//----------------------------------------

// SysDataMgr.battleMode. BattleMgr reads (int)battleMode == 0 as the
// chapter battle (NORMAL) and battleMode <= INVADE as the modes that load a
// stage table (NORMAL, TARINNING, COTROL). Gameplay_BattleMgr calls the
// chapter battle NONE, so NONE is the same 0.
public enum BATTLE_MODE
{
	NORMAL = 0,
	TARINNING = 1,
	COTROL = 2,
	INVADE = 3,
	PVP = 4,
	DEFENSE = 5,
	RAID = 6,
	SCENARIO = NORMAL,
	TRUST_GET = 8,
	STORY = 9,
	GENERAL = 10,

	NONE = NORMAL,
}

// BattleMgr.eBattlePhase is an int: -1 waits, 2 builds the characters'
// attack queue, 13 ends the wave, 100 / 200 start the next character /
// monster attack. CardBattleMgr keeps its own phase in this enum.
public enum BATTLE_PHASE
{
	STANDBY = -1,
	WAIT_PROCESS = 0,
	READY = 1,
	CONDITION_CALCULATE = 2,
	END_WAVE = 13,
	MY_ATTACK_PROC = 100,
	MONSTER_ATTACK_PROC = 200,
}

// characStatus[i].actPattern / monsterStatus[i].actPattern.
public enum ACT_TYPE
{
	STAND = 0,
	NORMAL_ATTACK,
	SKILL_ATTACK,
	CRI_ATTACK,
	RUSH,
	NORMAL_DAMAGE,
	SKILL_DAMAGE,
	CRI_DAMAGE,
	AVOID,
	DEAD,
	ADD_SUPPORT,
	ACT_END,
}

// CSBattleStage.bossType: 0 no boss, 1 catch boss, 3 final boss (最終ボス);
// FUNGROUP takes the remaining 2.
public enum BOSS_TYPE
{
	FUNGROUP = 2,
	FINAL = 3,
}

// monsterStatus[i].monsType: 0 a plain monster, 1 the boss of a group
// (the last of the set), 2 a boss alone (script/Battle/BattleMgr).
public enum MONS_TYPE
{
	CHARAC_BOSS = 1,
	SOLO_BOSS = 2,
}

// BattleMgr.gameProgMessage, shown by UI_InGame: 1 game start,
// 2 敵兵が現れた (first wave), 3 敵の増援だ (later waves),
// 4 敵部隊撃破！進撃せよ (next wave begins).
public enum GAME_PROG_MESSAGE
{
	BATTLE_START = 1,
	TUTORIAL_IN = 2,
	BATTLE_IN = 3,
	BATTLE_WAVE_COUNT = 4,
}

// Index into BattleMgr.myCoroutine (SafeCoroutine[25]): 0 StartBattleWave,
// 1 the characters' turn, 22 SetMonsterMeet.
public enum COROUTINE_BATTLE
{
	START = 0,
	READY_BATTLE = 1,
	MONSTER_MEET = 22,
}

// The animation a BattleMgr skeleton action plays.
public enum SkeletonActionType
{
	DEFAULT = 0,
	WAIT,
	RUN,
}

//----------------------------------------
// Tutorial and talk
//----------------------------------------

// TutorialMgr.phaseNum. The phases are numbered: PHASE_N is N (UI_Manager
// tests (int)phaseNum < 25, == PHASE_25, > 25; phaseNum++ steps 10 -> 11,
// 20 -> 21, 52 -> 53, 82 -> 83, 43 -> 44). PHASE_32_1..3 come between
// PHASE_32 and PHASE_33 and BattleMgr tests phaseNum > PHASE_32_3; they take
// the unused 46..48, so they count as past the early battle phases and as
// before the 50s.
public enum T_PHASE_NUM
{
	PHASE_2 = 2,
	PHASE_3 = 3,
	PHASE_4 = 4,
	PHASE_5 = 5,
	PHASE_6 = 6,
	PHASE_7 = 7,
	PHASE_8 = 8,
	PHASE_9 = 9,
	PHASE_10 = 10,
	PHASE_11 = 11,
	PHASE_12 = 12,
	PHASE_20 = 20,
	PHASE_21 = 21,
	PHASE_22 = 22,
	PHASE_23 = 23,
	PHASE_24 = 24,
	PHASE_25 = 25,
	PHASE_26 = 26,
	PHASE_27 = 27,
	PHASE_28 = 28,
	PHASE_29 = 29,
	PHASE_30 = 30,
	PHASE_31 = 31,
	PHASE_32 = 32,
	PHASE_33 = 33,
	PHASE_34 = 34,
	PHASE_35 = 35,
	PHASE_36 = 36,
	PHASE_37 = 37,
	PHASE_39 = 39,
	PHASE_40 = 40,
	PHASE_41 = 41,
	PHASE_42 = 42,
	PHASE_43 = 43,
	PHASE_44 = 44,
	PHASE_45 = 45,
	PHASE_32_1 = 46,
	PHASE_32_2 = 47,
	PHASE_32_3 = 48,
	PHASE_50 = 50,
	PHASE_51 = 51,
	PHASE_52 = 52,
	PHASE_53 = 53,
	PHASE_54 = 54,
	PHASE_55 = 55,
	PHASE_60 = 60,
	PHASE_61 = 61,
	PHASE_62 = 62,
	PHASE_63 = 63,
	PHASE_64 = 64,
	PHASE_65 = 65,
	PHASE_66 = 66,
	PHASE_67 = 67,
	PHASE_80 = 80,
	PHASE_81 = 81,
	PHASE_82 = 82,
	PHASE_83 = 83,
	PHASE_84 = 84,
	PHASE_85 = 85,
	PHASE_86 = 86,
	PHASE_87 = 87,
	PHASE_90 = 90,
	PHASE_91 = 91,
	PHASE_92 = 92,
	PHASE_93 = 93,
	PHASE_94 = 94,
	PHASE_95 = 95,
	PHASE_96 = 96,
	PHASE_97 = 97,
	PHASE_98 = 98,
	PHASE_99 = 99,
}

// SysDataMgr.talkMode: what UI_ScenarioMod plays.
public enum TALK_MODE
{
	PROLOGUE,
	SCENARIO,
	TUTORIAL,
	INFORMATION,
	MISSION,
}

// UI_ScenarioMod.SetEmotion: the value indexes the sprite names
// { "ag", "an", "ex", "ha", "lo", "qu", "se0", "si", "sw", "dum", "ex0", "lov", "sww", "wi" }.
public enum SM_EMOTICON
{
	AGHAST = 0,
	ANGRY = 1,
	EXCLAMATION1 = 2,
	HAPPY = 3,
	LOL = 4,
	QUESTION = 5,
	SED = 6,
	SIGH = 7,
	SWEAT1 = 8,
	DUMBFOUND = 9,
	EXCLAMATION2 = 10,
	LOVELY = 11,
	SWEAT2 = 12,
	WICKED = 13,
}

//----------------------------------------
// Numbers used as plain ints
//----------------------------------------
// These members are handed on as ints with no cast, so they are int
// constants rather than enum members.

// BattleMgr.NetSendData(int): case 13 sends the first battle-reward card
// (SendCardOpt(mGetCardSlot[0], 4, 0)).
public static class SOCKET_SEND_DATA
{
	public const int GET_BATTLEREWARD = 13;
}

