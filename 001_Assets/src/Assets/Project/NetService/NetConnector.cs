// The request kinds that NetServiceMgr sends to the guild and team protocols, with the numbers the server knows.
public class NetConnector
{
	// C_SET_TEAM_INFO's type (setTeamType): BOT sends the fixed slots 1..5, then the PVP team.
	public enum SetTeamType
	{
		BOT = 3,
	}

	// SendGuildLoadMgrInfo's type: GET_ALL after logon, SET_IN when a join was refused; REFRESH_MAIN..REFRESH_ARENA
	// refresh a guild page (showPopupNum 105..110); REFRESH_CARD_BOOK shows a guild's card book (111).
	public enum GuildMgrType
	{
		GET_ALL = 0,
		SET_IN = 2,
		REFRESH_MAIN = 5,
		REFRESH_ARENA = 10,
		REFRESH_CARD_BOOK = 11,
	}

	// SendGuildUserList's type: what the member list is fetched for (1 and 2 are the plain list and the applicants).
	public enum GuildMemGetType
	{
		VIEW_SCAFFOLD = 3,
		VIEW_TRIAL = 4,
		ENTER_PVP_GUILD = 5,
		COM_GUILD = 6,
		GUILD_ARENA = 7,
		GUILD_ARENA_RANK = 8,
		VIEW_MONSTER = 9,
		LIMIT_OVER = 10,
		FIRE_TICKET = 11,
	}

	// SendGuildLoadMgrInfo's type after leaving a guild: reload the guild info after an exile.
	public enum GuildInfGetType
	{
		DES_EXILE = 4,
	}
}
