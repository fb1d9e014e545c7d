//========================================================
//
// The constants that NetService.cs (a piece of NetServiceMgr) takes from
// its "using AsmodeusConstants;". Only that file names them. Values come
// from the numbers the rest of the game uses at the same places.
//
//========================================================

namespace AsmodeusConstants
{
	// cType of C_GACHA_MULTI_RET: the same numbers as CSGetCha.costType
	// (1 gold, 2 cash, 4 ticket).
	public enum CurrencyKind
	{
		GAME_MONEY = 1,
		MONEY = 2,
		TICKET = 4,
	}

	// Index into NetServiceMgr.ticket: the scout ticket (item 800001)
	// that the tutorial gacha spends.
	public enum Ticket
	{
		SCOUT_TICKET = 0,
	}

	// CSGachaMenu.slot of the event gacha (UI_MainMenu: GetGachaMachineNum(6)).
	public enum MenuMachine
	{
		GachaMachine_Event = 6,
	}

	// MainMenuManager.currSelectIndex2 of the event gacha button
	// (UI_MainMenu / UI_GetCha: currSelectIndex2 == 5).
	public enum MenuOptionMachine
	{
		OM_FESTIVAL = 5,
	}

	// CSGachaMenu.machine of the step-up gacha (UI_MainMenu.stepUpGachaNumber).
	public enum MenuOptionMachineNum
	{
		OMT_IPON_30 = 16,
	}

	// flag of C_NOTI_GET_MSG ("0~1"; the main menu's periodic ask sends 2).
	public enum eNOTI_INF
	{
		GACHA_SALE = 1,
	}

	// CSGuildInf.jType: 1..3 are the player guilds' join types (local
	// texts 174..176; 2 joins at once); the NPC hunting guild is left out
	// of the list.
	public enum GUILD_REG_TYPE
	{
		HUNT_NPC = 4,
	}

	// NetServiceMgr.myGuildState ("inState"): 2 in a guild
	// (UI_Guild.ACT_GUILD), 4 put out / left (CardBattleMgr sets it with
	// myStateGuildWithdraw).
	public enum GUILD_STATE
	{
		JOIN = 2,
		WITHDRAW = 4,
	}

	// First index of myDeckInfo.characDeckID: the last of the five decks that
	// C_SET_TEAM_INFO sends (t1..t25).
	public enum PartyMake
	{
		LAST_DECK = 4,
	}
}
