/*
 * Runs the client side of gacha draws and guild features over a socket. Each Send method that
 * emits a request records its name in currProtocol, marks state as SENDED and emits under the
 * event name looked up in Protocol; payloads with fields go through JsonEncrypt. The matching
 * Get...Auth handlers parse the reply and move currProtocol to the _RET name where they set it.
 * They update shared user, ticket, gacha and guild fields, then either set showPopupNum for the UI
 * or chain the next Send call. Several replies read mode fields stored at send time (useType,
 * guildSearchType, guildUserSearchType, guildMgrGetType, getGuildLoadInType, isExile), so a second
 * send of the same kind before the reply changes how the earlier reply is handled.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using NetCrypt;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using JsonFx.Json;
using AsmodeusConstants;

public partial class NetServiceMgr : MonoSingleton<NetServiceMgr>
{
	/// <summary>
	/// Handles a ten-item draw reply. A ret of -15 only raises EndGacha and returns. Only ret 1
	/// changes the wallet, inventory or popup; any other value leaves them untouched.
	/// </summary>
	protected void GetMultiGachaAuth(SimpleJson.JsonObject data)
	{
		MonoSingleton<NetServiceMgr>.instance.currProtocol = "C_GACHA_MULTI_RET";
		if(int.Parse(data["ret"].ToString()) == -15)
		{
			EndGacha = true;
			return;
		}
		// stepGacha is read only for the festival menu when the event machine is IPON_30, so other
		// replies need not carry that key.
		if(MonoSingleton<MainMenuManager>.instance.currSelectIndex2 == (int)MenuOptionMachine.OM_FESTIVAL)
		{
			if(MonoSingleton<NetServiceMgr>.instance.GetGachaMachineNum((int)MenuMachine.GachaMachine_Event) == (int)MenuOptionMachineNum.OMT_IPON_30)
			{
				stepUpNumber = int.Parse(data["stepGacha"].ToString());
			}
		}
		int ret = int.Parse(data["ret"].ToString());
		int cType = 0;
		int money = 0;
		int realCash = 0;

		string returnItem = null;

		if(ret == 1)
		{
			cType = int.Parse(data["cType"].ToString());
			money = int.Parse(data["money"].ToString());
			realCash = int.Parse(data["realCash"].ToString());
			// In BOT_MAKE mode the wallet is left as it is. Otherwise the field chosen by cType is
			// overwritten with the server's money, not added to.
			if(!MonoSingleton<SysDataMgr>.instance.BOT_MAKE)
			{
				if(cType == (int)CurrencyKind.GAME_MONEY)
				{
					userProperty.gold = money;
				}
				else if(cType == (int)CurrencyKind.MONEY)
				{
					userProperty.cash = money;
					userProperty.realCash = realCash;
					// totalCash is rebuilt from both parts, e.g. cash 300 and realCash 50 give
					// 350.
					userProperty.totalCash = userProperty.cash + userProperty.realCash;
				}
				else if(cType == (int)CurrencyKind.TICKET)
				{
					// currGachaMgr 7 maps to ticket[1]; other values map to
					// ticket[currGachaMgr-2], e.g. 3 gives ticket[1] and 4 gives ticket[2], so
					// they must be 2 or more.
					if(currGachaMgr == 7)
					{
						ticket[1].count = money;
					}else {
						ticket[currGachaMgr-2].count = money;
					}
				}
			}
			// The reply must carry exactly the keys i1 to i10, one per slot of this fixed
			// ten-entry array.
			getChaMulti = new CSGetChaMulti[10];
			int spcPos = 0;
			for(int i=0; i<10; i++)
			{
				getChaMulti[i] = new CSGetChaMulti();
				returnItem = data["i" + (i+1)].ToString();
				// Each item arrives wrapped as a one-element array. Removing the first '[' and
				// then the first ']' turns "[{...}]" into "{...}" so JsonReader can read a single
				// object; a string with no bracket makes IndexOf return -1 and Remove throw.
				spcPos = returnItem.IndexOf("[");
				returnItem = returnItem.Remove(spcPos, 1);
				spcPos = returnItem.IndexOf("]");
				returnItem = returnItem.Remove(spcPos, 1);
				getChaMulti[i] = JsonReader.Deserialize<CSGetChaMulti>(returnItem);
				// Every drawn item goes into the character inventory with a count of 1.
				PushMyCharacInven(getChaMulti [i].item, getChaMulti [i].slot, getChaMulti [i].grade,
					1, getChaMulti [i].epoc, getChaMulti[i].opt1, getChaMulti[i].opt2, getChaMulti[i].opt3);
			}

			// In BOT_MAKE mode the first five draws fill the LAST_DECK row of the deck tables, and
			// that deck is sent as a BOT team instead of showing a popup.
			if(MonoSingleton<SysDataMgr>.instance.BOT_MAKE)
			{
				for(int i=0; i<5; i++)
				{
					myDeckInfo.characDeckID[(int)PartyMake.LAST_DECK, i] = getChaMulti[i].item;
					myDeckInfo.characDeckSlot[(int)PartyMake.LAST_DECK, i] = getChaMulti[i].slot;
				}
				SendSetTeam((int)PartyMake.LAST_DECK, (int)NetConnector.SetTeamType.BOT);
			}
			else 
			{
				// Popup 102 is chosen while an effect scene is playing, 101 otherwise.
				if(MonoSingleton<SysDataMgr>.instance.fxAnimScenePlaying)
				{
					MonoSingleton<NetServiceMgr>.instance.showPopupNum = 102;
				}else
				{
					MonoSingleton<NetServiceMgr>.instance.showPopupNum = 101;
				}
			}
		}
	}

	/// <summary>
	/// The phase is written to userData.tute and tutoPhase and saved through SaveTuto before the
	/// emit, so the local copy moves forward even if no reply comes.
	/// </summary>
	public void SendTutorialGacha(int tutorialPhase)
	{
		userData.tute = tutorialPhase;
		tutoPhase = tutorialPhase;
		currProtocol = "C_GACHA_TUTORIAL";
		state = NET_STATE.SENDED;
		SaveTuto();
		SimpleJson.JsonObject sendData = new SimpleJson.JsonObject();
		sendData.Add("tute", tutorialPhase);
		axisSocket.Emit(Protocol[currProtocol].ToString(), new ss<string>(JsonEncrypt(sendData.ToString())));
	}

	protected void GetTutorialGacha(SimpleJson.JsonObject data)
	{
		// This reply is decrypted first with JsonDecrypt before any field is read.
		data = JsonDecrypt(data);
		int ret = int.Parse(data["ret"].ToString());
		if(ret == 1)
		{
			MonoSingleton<FoxMsgSender> .instance.SendMsg_General_Gacha();

			getCha = new CSGetCha();
			getCha = JsonReader.Deserialize<CSGetCha>(data.ToString());
			// The scout ticket count is overwritten with the reply's cost field.
			ticket[(int)Ticket.SCOUT_TICKET].count = getCha.cost;
			// opt1 to opt3 are read from the raw reply after deserializing, replacing whatever the
			// deserializer set.
			getCha.opt1 = int.Parse(data["opt1"].ToString());
			getCha.opt2 = int.Parse(data["opt2"].ToString());
			getCha.opt3 = int.Parse(data["opt3"].ToString());
			PushMyCharacInven (getCha.item, getCha.retSlot, getCha.grade,
			                  1, getCha.epoc, getCha.opt1, getCha.opt2, getCha.opt3);
			showPopupNum = 10;
			// currProtocol moves to the tutorial result name only on ret 1. On failure it stays at
			// C_GACHA_TUTORIAL and no popup is set.
			MonoSingleton<NetServiceMgr>.instance.currProtocol = "C_TUTE_RESULT_RET";
		}
	}

	public void SendGachaMenuResearch(){
		// The guard skips the send while a request is pending, and also after its reply, because
		// the _RET name stays in currProtocol until another request replaces it.
		if(MonoSingleton<NetServiceMgr>.instance.currProtocol == "C_GACHA_RESEARCH" ||
		   MonoSingleton<NetServiceMgr>.instance.currProtocol == "C_GACHA_RESEARCH_RET")
		{
			return;
		}
		MonoSingleton<NetServiceMgr>.instance.currProtocol = "C_GACHA_RESEARCH";
		MonoSingleton<NetServiceMgr>.instance.state = NET_STATE.SENDED;
		axisSocket.Emit(Protocol[currProtocol].ToString(), new sr());
	}

	protected void GetGachaMenuResearchAuth(SimpleJson.JsonObject data)
	{
		MonoSingleton<NetServiceMgr>.instance.currProtocol = "C_GACHA_RESEARCH_RET";
		// gachaMenu is replaced wholesale. CheckEnableGacha and GetGachaMachineNum read it, so
		// they need this reply to have arrived first.
		gachaMenu = JsonReader.Deserialize<CSGachaMenu[]>(data["gacha"].ToString());
		for(int i=0; i<gachaMenu.Length; i++)
		{
			// The first entry on the event slot supplies the event end time and stepUpNumber;
			// later entries on that slot are ignored.
			if(gachaMenu[i].slot == (int)MenuMachine.GachaMachine_Event)
			{
				EndEventGachaTime = gachaMenu[i].endDate;
				stepUpNumber = gachaMenu[i].stepGacha;
				break;
			}
		}

		// Every reply is followed by a notification request for GACHA_SALE.
		SendNoti_GetMSG((int)eNOTI_INF.GACHA_SALE, 0);
	}

	/// <summary>
	/// Uses the onFlag of the first menu entry whose slot matches. A nonzero flag gives true; a
	/// zero flag or no matching entry gives false.
	/// </summary>
	public bool CheckEnableGacha(int mMenuNum)
	{
		int onFlag = 0;
		for(int i=0; i<gachaMenu.Length; i++)
		{
			if(gachaMenu[i].slot == mMenuNum)
			{
				onFlag = gachaMenu[i].onFlag;
				break;
			}
		}
		if(onFlag == 0)
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// Returns the machine of the first entry whose slot matches, whatever its start and end dates,
	/// or 0 when no entry matches.
	/// </summary>
	public int GetGachaMachineNum(int mMenuNum)
	{
		int gachaMachine = 0;
		for(int i=0; i<gachaMenu.Length; i++)
		{
			if(gachaMenu[i].slot == mMenuNum)
			{
				if(gachaMenu[i].startDate == 0 && gachaMenu[i].endDate == 0)
				{
					gachaMachine = gachaMenu[i].machine;
					break;
				}
				
				if(GetChangeDateTime(gachaMenu[i].endDate) > GetCurrUtcNow())
				{
					gachaMachine = gachaMenu[i].machine;
					break;
				}
				
				gachaMachine = gachaMenu[i].machine;
				break;
			}
		}
		return gachaMachine;
	}

	public void SendGuildCreate(string mGName, int mFrame, int mIcon, int mType, string mTMsg, string mIMsg, int mLimit)
	{ //NetServiceMgr.
		currProtocol = "C_GUILD_CREATE";
		state = NET_STATE.SENDED;
		SimpleJson.JsonObject sendData = new SimpleJson.JsonObject();
		sendData.Add("gName", mGName);
		sendData.Add("fFrame", mFrame);
		sendData.Add("fIcon", mIcon);
		sendData.Add("jType", mType);
		sendData.Add("tMsg", mTMsg);
		// The mIMsg argument is sent under the key "lMsg".
		sendData.Add("lMsg", mIMsg);
		sendData.Add("limitLv", mLimit);
		axisSocket.Emit(Protocol[currProtocol].ToString(), new ss<string>(JsonEncrypt(sendData.ToString())));
	}

	protected void GetGuildCreateAuth(SimpleJson.JsonObject data)
	{ //NetServiceMgr.
		currProtocol = "C_GUILD_CREATE_RET";
		int ret = int.Parse(data["ret"].ToString());
		// On success gold is set from curGold. SendGuildLoadInInfo(1) then runs, and its reply
		// chains to SendGuildUserList(8, 0).
		if(ret == 1)
		{
			userProperty.gold = int.Parse(data["curGold"].ToString());
			SendGuildLoadInInfo(1);
		}else if(ret == -5)
		{
			// -5 maps to popup 12; account-stop codes map to negative popups; any other failure
			// code gives 11.
			showPopupNum = 12;
		}else if(ret == -100) // 전체 계정 정지
		{
			showPopupNum = -10;
		} else if(ret == -2) { // 구글 계정 정지
			showPopupNum = -11;
		}else if(ret == -3) // 핸드폰 계정 정지
		{
			showPopupNum = -12;
		}else
		{        
			showPopupNum = 11;
		}
	}

	public void SendGuildJoin(int mGKey, string mJoinMsg)
	{ //NetServiceMgr.
		currProtocol = "C_GUILD_JOIN";
		state = NET_STATE.SENDED;
		SimpleJson.JsonObject sendData = new SimpleJson.JsonObject();
		sendData.Add("gKey", mGKey);
		sendData.Add("jMsg", mJoinMsg);

		axisSocket.Emit(Protocol[currProtocol].ToString(), new ss<string>(JsonEncrypt(sendData.ToString())));
	}

	protected void GetGuildJoinAuth(SimpleJson.JsonObject data)
	{ //NetServiceMgr.
		currProtocol = "C_GUILD_JOIN_RET";
		int ret = int.Parse(data["ret"].ToString());
		if(ret == 1)
		{
			showPopupNum = 10;
		}else if(ret == -2)
		{
			// -2 gives popup 12, any other failure 11.
			showPopupNum = 12;
		}else
		{
			showPopupNum = 11;
		}
	}

	public void SendGuildSearch(int mType, string mName)
	{ //NetServiceMgr.
		currProtocol = "C_GUILD_SEARCH";
		state = NET_STATE.SENDED;
		// guildSearchType is kept so the reply can treat type 1 and type 3 searches differently.
		guildSearchType = mType;
		SimpleJson.JsonObject sendData = new SimpleJson.JsonObject();
		sendData.Add("sType", mType);
		sendData.Add("gName", mName);

		axisSocket.Emit(Protocol[currProtocol].ToString(), new ss<string>(JsonEncrypt(sendData.ToString())));
	}

	protected void GetGuildSearchAuth(SimpleJson.JsonObject data)
	{ //NetServiceMgr.
		int i;
		int tempCnt = 0;
		string sProto = data["guild"].ToString();
		bool huntCheck = false;
		currProtocol = "C_GUILD_SEARCH_RET";
		// An empty list shows popup 11 without touching guildInf. For type 3 it falls through
		// instead, deserializes to zero entries and opens the NULL_GUILD_INFO popup.
		if(sProto == "[]" && guildSearchType != 3)
		{
			showPopupNum = 11;
		}else
		{
			guildInf = JsonReader.Deserialize<CSGuildInf[]>(sProto);
			guildInfCount = guildInf.Length;
			if(guildInfCount == 0)
			{
				MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.NULL_GUILD_INFO, 
				                                         POPUP_TYPE.TOUCH, 
				                                         0, 
				                                         0, 
				                                         POPUP_REQ_LOCALE.MAIN_MENU, 
				                                         string.Empty, "NULL_GUILD_INFO",
				                                     	true);
				return;
			}else
			{
				// HUNT_NPC guilds are dropped and the rest are packed to the front of guildInf in
				// order. For example, 5 entries with 2 hunt guilds leave the other 3 in slots 0 to
				// 2 and a count of 3; slots past the count keep old entries.
				CSGuildInf[] tempData = new CSGuildInf[guildInfCount];
				for(i=0; i<guildInfCount; i++)
				{
					if(guildInf[i].jType == (int)GUILD_REG_TYPE.HUNT_NPC)
					{
						huntCheck = true;
					}else
					{
						tempData[tempCnt] = new CSGuildInf();
						tempData[tempCnt] = guildInf[i];
						tempCnt++;
					}
				}
				// A type 1 search that meets any hunt guild clears the count and shows popup 11
				// without packing the list.
				if(guildSearchType == 1)
				{
					if(huntCheck)
					{
						guildInfCount = 0;
						showPopupNum = 11;
						return;
					}
				}
				for(i=0; i<tempCnt; i++)
				{
					guildInf[i] = tempData[i];
				}
				guildInfCount = tempCnt;
			}
			// Popup 10 is also reached when every entry was a hunt guild, leaving a count of 0.
			showPopupNum = 10;
		}
	}

	public void SendGuildOutSelf(int mType)
	{ //NetServiceMgr.
		// Leaving by oneself sends exile 0 and slot 0. useType is kept so a successful reply shows
		// popup 10 + useType.
		isExile = false;
		useType = mType;
		currProtocol = "C_GUILD_OUT_SELF";
		SimpleJson.JsonObject sendData = new SimpleJson.JsonObject();
		sendData.Add("exile", 0);
		sendData.Add("slot", 0);
		state = NET_STATE.SENDED;
		axisSocket.Emit(Protocol[currProtocol].ToString(), new ss<string>(JsonEncrypt(sendData.ToString())));
	}

	public void SendGuildOutSelf(string valTarget)
	{ //NetServiceMgr.
		// Expelling sends the target string as "slot" with exile 1. isExile makes the reply reload
		// manager info with DES_EXILE instead of clearing local guild state.
		isExile = true;
		currProtocol = "C_GUILD_OUT_SELF";
		state = NET_STATE.SENDED;
		SimpleJson.JsonObject sendData = new SimpleJson.JsonObject();
		sendData.Add("exile", 1);
		sendData.Add("slot", valTarget);
		axisSocket.Emit(Protocol[currProtocol].ToString(), new ss<string>(JsonEncrypt(sendData.ToString())));
	}

	protected void GetGuildOutSelfAuth(SimpleJson.JsonObject data)
	{ // NetServiceMgr.
		int eventpage = (int)NetConnector.GuildInfGetType.DES_EXILE; //4;
		currProtocol = "C_GUILD_OUT_SELF_RET";
		int ret = int.Parse(data["ret"].ToString());
		if(ret == 1)
		{
			// On a self leave the support and worker slots are cleared. myGuildSupport is dropped,
			// while myGuildWorker is kept with its cardSlot zeroed. Any ret other than 1 changes
			// nothing else here.
			if(!isExile)
			{
				guildBoardCount = 0;
				userData.supSlot = 0;
				userData.workSlot = 0;

				if(myGuildSupport != null)
				{
					myGuildSupport.cardSlot = 0;
					guildSupportID = 0;
					myGuildSupport = null;
				}
				if( myGuildWorker != null )
				{
					myGuildWorker.cardSlot = 0;
				}
				
				isOutGuildProc = true;
				showPopupNum = 10+useType;				
			}else
			{
				SendGuildLoadMgrInfo(eventpage);
			}
		}
	}

	public void SendGuildUserList (int mType, int mGuildKey)
	{ // NetServiceMgr.
		// The full type is kept in guildUserSearchType and GetSetGuildSelectState for the reply.
		// Types 3 and up are sent to the server as 1, e.g. type 8 goes out as "type":1 but is
		// dispatched as 8.
		viewUserListMode = 0;
		guildUserSearchType = mType;
		GetSetGuildSelectState = mType;
		if(mType >= 3)
		{
			mType = 1;
		}
		currProtocol = "C_GUILD_USER_LIST";
		state = NET_STATE.SENDED;
		SimpleJson.JsonObject sendData = new SimpleJson.JsonObject();
		sendData.Add("type", mType);
		sendData.Add("gKey", mGuildKey);
		axisSocket.Emit(Protocol[currProtocol].ToString(), new ss<string>(JsonEncrypt(sendData.ToString())));
	}

	protected void GetGuildUserListAuth(SimpleJson.JsonObject data)
	{ // NetServiceMgr.
		currProtocol = "C_GUILD_USER_LIST_RET";
		guildUser = null;
		guildUser = JsonReader.Deserialize<CSGuildUser[]>(data["user"].ToString());
		guildUserCount = guildUser.Length;

		CSGuildUser temp = new CSGuildUser();
		// Exchange sort ascending by auth, not stable. For auths [3,1,2]: i=0 swaps to [1,3,2],
		// then i=1 swaps to [1,2,3].
		for (int i = 0; i < guildUserCount-1; ++i)
		{
			for (int j = i + 1; j < guildUserCount; ++j)
			{
				if (guildUser[i].auth > guildUser[j].auth)
				{
					temp = guildUser[i];
					guildUser[i] = guildUser[j];
					guildUser[j] = temp;
				}
			}
		}

		// The player's own slot and authority are recomputed from the sorted list for type 1 and
		// for types 3 and up.
		if(guildUserSearchType == 1 || guildUserSearchType >= 3)
		{
			myGuildSlot = GetMyGuildSlot();
			myGuildAuth = GetMyGuildAuth(userData.gid);
		}
		// Types 1 and 2 only set popups. The named types chain their next request or set a fixed
		// popup, and an unlisted type sets nothing.
		if(guildUserSearchType == 1)
		{
			showPopupNum = 10;
		}else if(guildUserSearchType == 2)
		{
			showPopupNum = 11;
		}else if(guildUserSearchType == (int)NetConnector.GuildMemGetType.VIEW_SCAFFOLD)
		{
			SendGuildLoadBoard(0);
		}else if(guildUserSearchType == (int)NetConnector.GuildMemGetType.VIEW_TRIAL)
		{
			SendAllBat_List(0);
		}else if(guildUserSearchType == (int)NetConnector.GuildMemGetType.ENTER_PVP_GUILD)
		{
			SendPVP_GetLeagueRankList();
		}else if(guildUserSearchType == (int)NetConnector.GuildMemGetType.COM_GUILD)
		{
			SendGuildWar_State();
		}else if(guildUserSearchType == (int)NetConnector.GuildMemGetType.GUILD_ARENA)
		{ // 선요청, 후응답
			// 입장권 정보.
			SendGetTicketInven( 0 );
		}else if( guildUserSearchType == (int)NetConnector.GuildMemGetType.GUILD_ARENA_RANK )
		{ // 선응답, 후응답 없음
			showPopupNum = 100/*ARENA_RANK_GUILD*/;
		}else if (guildUserSearchType == (int)NetConnector.GuildMemGetType.VIEW_MONSTER)
		{
			SendAllBat_List(2);
		}
		else if(guildUserSearchType == (int)NetConnector.GuildMemGetType.LIMIT_OVER)
		{
			showPopupNum = 12;
		}else if( guildUserSearchType == (int)NetConnector.GuildMemGetType.FIRE_TICKET )
		{
			showPopupNum = 13;
		}
	}

	/// <summary>
	/// Returns the icon of the first member with the slot, or the fixed value 100003 when none
	/// matches.
	/// </summary>
	public int GetGuildUser_Icon(int mSlot)
	{ // NetServiceMgr.
		for(int i=0; i<guildUserCount; i++)
		{
			if(guildUser[i].slot == mSlot)
			{
				return guildUser[i].icon;
			}
		}
		return 100003;
	}

	/// <summary>
	/// Removes every member with the slot by packing the rest to the front; the array keeps its
	/// length and only guildUserCount shrinks. Slots [5,7,5,9] with 5 removed give [7,9] and a
	/// count of 2.
	/// </summary>
	public void DeleteGuildUser(int mSlot)
	{ // NetServiceMgr.
		int i;
		int tempCnt = 0;
		CSGuildUser[] tempData = new CSGuildUser[guildUserCount];
		for(i=0; i<guildUserCount; i++)
		{
			if(guildUser[i].slot != mSlot)
			{
				tempData[tempCnt] = new CSGuildUser();
				tempData[tempCnt] = guildUser[i];
				tempCnt++;
			}
		}
		guildUserCount = tempCnt;
		for(i=0; i<guildUserCount; i++)
		{
			guildUser[i] = tempData[i];
		}
		tempData = null;
	}

	/// <summary>
	/// There is no break, so the last matching member decides. Without a match authNum stays 0 and
	/// goes through the same checks, and any value other than the three listed maps to STAFF.
	/// </summary>
	public GuildAuth GetMyGuildAuth(string mGameID)
	{ // NetServiceMgr.
		int i;
		int authNum = 0;
		for(i=0; i<guildUserCount; i++)
		{
			if(guildUser[i].gameid.Equals(mGameID))
			{
				authNum = guildUser[i].auth;
			}
		}
		if(authNum == (int)GuildAuth.MASTER)
		{
			return GuildAuth.MASTER;
		}else if(authNum == (int)GuildAuth.SUB_MASTER)
		{
			return GuildAuth.SUB_MASTER;
		}else if(authNum == (int)GuildAuth.MANAGER)
		{
			return GuildAuth.MANAGER;
		}else
		{
			return GuildAuth.STAFF;
		}
	}

	public void SendGuildApplyUserList(int mType)
	{ // NetServiceMgr.
		useType = mType;
		// viewUserListMode is set to 1 here; the reply resets it to 0 except when a non-empty list
		// is parsed in mode 1.
		viewUserListMode = 1;
		currProtocol = "C_GUILD_APPLY_USER_LIST";
		state = NET_STATE.SENDED;
		axisSocket.Emit(Protocol[currProtocol].ToString(), new sr());
	}

	protected void GetGuildApplyUserListAuth(SimpleJson.JsonObject data)
	{ // NetServiceMgr.
		currProtocol = "C_GUILD_APPLY_USER_LIST_RET";
		// Mode 0 only tests for an empty list (13 if empty, 12 otherwise) and never parses it. The
		// other mode shows 11 when empty, or stores the list and shows 10.
		if(useType == 0)
		{ // 입단 요청 대기 목록 조회
			viewUserListMode = 0;
			if(data["user"].ToString().Equals("[]"))
			{
				showPopupNum = 13;
			}else
			{
				showPopupNum = 12;
			}
		}else
		{ // 입단 요청 대기 목록 조회
			if(data["user"].ToString().Equals("[]"))
			{
				viewUserListMode = 0;
				showPopupNum = 11;
				return;
			}
			guildApplyUser = JsonReader.Deserialize<CSGuildApplyUser[]>(data["user"].ToString());
			guildApplyUserCnt = guildApplyUser.Length;
			showPopupNum = 10;
		}
	}

	public void SendGuildProcApply(int mSlot, int mRet)
	{ // NetServiceMgr.
		// The accept or reject value is kept in comSelecType for later screens.
		comSelecType = mRet;
		currProtocol = "C_GUILD_PROC_APPLY";
		state = NET_STATE.SENDED;
		SimpleJson.JsonObject sendData = new SimpleJson.JsonObject();
		sendData.Add("slot", mSlot);
		sendData.Add("result", mRet);
		axisSocket.Emit(Protocol[currProtocol].ToString(), new ss<string>(JsonEncrypt(sendData.ToString())));
	}

	protected void GetGuildProcApplyAuth(SimpleJson.JsonObject data)
	{ // NetServiceMgr.
		currProtocol = "C_GUILD_PROC_APPLY_RET";
		int ret = int.Parse(data["ret"].ToString());
		if(ret == 1)
		{
			showPopupNum = 10;
		}else if(ret == -7)
		{
			// -7 gives popup 12, any other failure 11.
			showPopupNum = 12;
		}else
		{
			showPopupNum = 11;
		}
	}

	public void SendGuildEditEnter()
	{ // NetServiceMgr.
		currProtocol = "C_GUILD_EDIT_ENTER";
		state = NET_STATE.SENDED;
		axisSocket.Emit(Protocol[currProtocol].ToString(), new sr());
	}

	protected void GetGuildEditEnterAuth(SimpleJson.JsonObject data)
	{ // NetServiceMgr.
		currProtocol = "C_GUILD_EDIT_ENTER_RET";
		int ret = int.Parse(data["ret"].ToString());
		if(ret == 1)
		{
			showPopupNum = 10;
		}else
		{
			showPopupNum = 11;
		}
	}

	public void SendGuildEditClose()
	{ // NetServiceMgr.
		currProtocol = "C_GUILD_EDIT_CLOSE";
		state = NET_STATE.SENDED;
		axisSocket.Emit(Protocol[currProtocol].ToString(), new sr());
	}

	protected void GetGuildEditCloseAuth(SimpleJson.JsonObject data)
	{ // NetServiceMgr.
		currProtocol = "C_GUILD_EDIT_CLOSE_RET";
		showPopupNum = 10;
	}

	public void SendGuildEditAuth(int mSlot, int mRet)
	{ // NetServiceMgr.
		authEditType = mRet;
		currProtocol = "C_GUILD_EDIT_AUTH";
		state = NET_STATE.SENDED;
		SimpleJson.JsonObject sendData = new SimpleJson.JsonObject();
		sendData.Add("slot", mSlot);
		sendData.Add("result", mRet);
		axisSocket.Emit(Protocol[currProtocol].ToString(), new ss<string>(JsonEncrypt(sendData.ToString())));
	}

	protected void GetGuildEditAuthAuth(SimpleJson.JsonObject data)
	{ // NetServiceMgr.
		currProtocol = "C_GUILD_EDIT_AUTH_RET";
		int ret = int.Parse(data["ret"].ToString());
		if(ret == 1)
		{
			// Success chains SendGuildEditClose, whose reply shows popup 10; failure sets no
			// popup.
			SendGuildEditClose();
		}
	}

	public void SendGuildLoadMgrInfo(int mType)
	{ // NetServiceMgr.
		// guildMgrGetType is kept because the reply dispatches entirely on it.
		guildMgrGetType = mType;
		currProtocol = "C_GUILD_LOAD_MGR_INFO";
		state = NET_STATE.SENDED;
		axisSocket.Emit(Protocol[currProtocol].ToString(), new sr());
	}

	/// <summary>
	/// Picks the guildPost entry with id 401 to 499 whose lv equals base camp 3, falling back to
	/// index 0. The result is (maxGold / getGold) * cycleTime in integer maths: 1000, 30 and 60
	/// give 33 * 60 = 1980. A getGold of 0 throws.
	/// </summary>
	public int GetRewardMaxTime4()
	{ // NetServiceMgr.
		int i;
		int guildRewardID = 0;

		for(i=0; i<guildPost.Length; i++)
		{
			if(guildPost[i].id > 400 && guildPost[i].id < 500)
			{
				if(guildPost[i].lv == guildBaseCamp[3].lv)
				{
					guildRewardID = i;
					break;
				}
			}
		}
		return (guildPost[guildRewardID].maxGold/guildPost[guildRewardID].getGold)*guildPost[guildRewardID].cycleTime;
	}

	/// <summary>
	/// Same search over ids 501 to 599 against base camp 4, returning only cycleTime.
	/// </summary>
	public int GetRewardMaxTime5()
	{ // NetServiceMgr.
		int i;
		int guildRewardID = 0;
		
		for(i=0; i<guildPost.Length; i++)
		{
			if(guildPost[i].id > 500 && guildPost[i].id < 600)
			{
				if(guildPost[i].lv == guildBaseCamp[4].lv)
				{
					guildRewardID = i;
					break;
				}
			}
		}
		return guildPost[guildRewardID].cycleTime;
	}

	/// <summary>
	/// Same search over ids 601 to 699 against base camp 5, returning only cycleTime.
	/// </summary>
	public int GetRewardMaxTime6()
	{ // NetServiceMgr.
		int i;
		int guildRewardID = 0;
		
		for(i=0; i<guildPost.Length; i++)
		{
			if(guildPost[i].id > 600 && guildPost[i].id < 700)
			{
				if(guildPost[i].lv == guildBaseCamp[5].lv)
				{
					guildRewardID = i;
					break;
				}
			}
		}
		return guildPost[guildRewardID].cycleTime;
	}

	protected void GetGuildLoadMgrInfoAuth(SimpleJson.JsonObject data)
	{ // NetServiceMgr.
		currProtocol = "C_GUILD_LOAD_MGR_INFO_RET";
		int ret = int.Parse(data["ret"].ToString());
		if(ret == 1)
		{
			myGuildMgrInf = JsonReader.Deserialize<CSMyGuildMgrInf>(data.ToString());

			myGuildState = int.Parse(data["inState"].ToString());
			// A withdrawn state clears the support and worker slots locally.
			if(myGuildState == (int)GUILD_STATE.WITHDRAW)
			{
				userData.supSlot = 0;
				userData.workSlot = 0;

				if(myGuildSupport != null)
				{
					myGuildSupport.cardSlot = 0;
				}
				if( myGuildWorker != null )
				{
					myGuildWorker.cardSlot = 0;
				}
			}
			
			// For refresh types a withdrawn state counts once through myStateGuildWithdraw; on
			// later refreshes myGuildState is reset to 0. The popup is 100 + type.
			if(guildMgrGetType >= (int)NetConnector.GuildMgrType.REFRESH_MAIN && guildMgrGetType <= (int)NetConnector.GuildMgrType.REFRESH_ARENA)
			{
			
				if(myGuildState == (int)GUILD_STATE.WITHDRAW)
				{
					if(myStateGuildWithdraw == 0)
					{
						myStateGuildWithdraw++;
					}else
					{
						myGuildState = 0;
					}
				}
				showPopupNum = 100+guildMgrGetType;
			}else if(guildMgrGetType == (int)NetConnector.GuildMgrType.REFRESH_CARD_BOOK)
			{ // 카드북 조회
				showPopupNum = 111;
			}else
			{
				if(myGuildState != (int)GUILD_STATE.JOIN)
				{
					if(myGuildState == (int)GUILD_STATE.WITHDRAW)
					{
						// The first withdrawn reply either starts the card book load (GET_ALL) or
						// shows 400, bumps the counter and stops. Later ones reset the state to 0
						// and continue.
						if(myStateGuildWithdraw == 0)
						{
							if(guildMgrGetType == (int)NetConnector.GuildMgrType.GET_ALL)
							{
								SendCardBookList();
							}else
							{
								showPopupNum = 400;
							}
							myStateGuildWithdraw++;
							return;
						}
						myGuildState = 0;
					}

					// Types 3 and 4 without a joined guild end at popups 103 and 104.
					if(guildMgrGetType == 3)
					{
						showPopupNum = 103;
						return;
					}else if(guildMgrGetType == 4)
					{
						showPopupNum = 104;
						return;
					}
				}

				// GET_ALL loads the base list when joined, otherwise goes straight to the card
				// book.
				if(guildMgrGetType == (int)NetConnector.GuildMgrType.GET_ALL)
				{
					if(myGuildState == (int)GUILD_STATE.JOIN) {
						SendGuildBaseList(0);
					}else {
						SendCardBookList();
					}
				} else if(guildMgrGetType == 1)
				{
					SendGuildBaseList(1);
				} else if(guildMgrGetType == (int)NetConnector.GuildMgrType.SET_IN)
				{ // 입단 거절 당함
					myStateGuildWithdraw = 0;
					showPopupNum = 12;
				} else if(guildMgrGetType == 3)
				{
					SendGuildLoadInInfo(2);
				}
				else
				{
					showPopupNum = 13;
				}
			}
		}else
		{
			// A failed reply still continues to the card book load.
			SendCardBookList();
		}
	}

	public void SendGuildLoadInInfo (int mType)
	{ // NetServiceMgr.
		getGuildLoadInType = mType;
		currProtocol = "C_GUILD_LOAD_IN_INFO";
		state = NET_STATE.SENDED;
		axisSocket.Emit(Protocol[currProtocol].ToString(), new sr());
	}

	protected void GetGuildLoadInInfoAuth(SimpleJson.JsonObject data)
	{ // NetServiceMgr.
		int ret = int.Parse(data["ret"].ToString());
		if(ret == 1)
		{
			myGuildInf = JsonReader.Deserialize<CSMyGuildInf>(data.ToString());
			// Dispatches on the type stored at send; currProtocol is not changed by this handler.
			// Type 1 requests the member list as type 8.
			if(getGuildLoadInType == 0)
			{ // (일반 응답)로그인 후 길드 정보 가져옴.
				SendCardBookList();
			}else if(getGuildLoadInType == 1)
			{
				SendGuildUserList(8, 0);
			}else if(getGuildLoadInType == 2)
			{
				showPopupNum = 11;
			}else if(getGuildLoadInType == 3)
			{
				showPopupNum = 10;
			}
		}
	}

	public void SendGuildLoadBoard(int mType)
	{ // NetServiceMgr.
		useType = mType;
		currProtocol = "C_GUILD_LOAD_BOARD";
		state = NET_STATE.SENDED;
		axisSocket.Emit(Protocol[currProtocol].ToString(), new sr());
	}

	protected void GetGuildLoadBoardAuth(SimpleJson.JsonObject data)
	{ // NetServiceMgr.
		currProtocol = "C_GUILD_LOAD_BOARD_RET";
		// An empty board sets the count to 0 but keeps the old array. Otherwise posts are sorted
		// newest first by wTime with an exchange sort.
		if(data["board"].ToString().Equals("[]"))
		{
			guildBoardCount = 0;
		}else
		{
			guildBoardList = JsonReader.Deserialize<CSGuildBoardList[]>(data["board"].ToString());
			guildBoardCount = guildBoardList.Length;
			for(int i=0; i<guildBoardCount; i++)
			{
				for(int j=i+1; j<guildBoardCount; j++)
				{
					if(guildBoardList[i].wTime < guildBoardList[j].wTime)
					{
						CSGuildBoardList tempData = new CSGuildBoardList();
						tempData = guildBoardList[i];
						guildBoardList[i] = guildBoardList[j];
						guildBoardList[j] = tempData;
						tempData = null;
					}
				}
			}
		}
		// Type 0 also records guildBoardReCount from the loaded count.
		if(useType == 0)
		{
			guildBoardReCount = guildBoardCount;
			showPopupNum = 10;
		}else
		{
			showPopupNum = 11;
		}
	}

	public void SendGuildRegBoard(string mContext)
	{ // NetServiceMgr.
		// The text is kept so a successful reply can add the post locally without reloading.
		mCurrBoardMsg = mContext;
		currProtocol = "C_GUILD_REG_BOARD";
		state = NET_STATE.SENDED;
		SimpleJson.JsonObject sendData = new SimpleJson.JsonObject();
		sendData.Add("msg", mContext);
		axisSocket.Emit(Protocol[currProtocol].ToString(), new ss<string>(JsonEncrypt(sendData.ToString())));
	}

	protected void GetGuildRegBoardAuth(SimpleJson.JsonObject data)
	{ // NetServiceMgr.
		currProtocol = "C_GUILD_REG_BOARD_RET";
		int ret = int.Parse(data["ret"].ToString());
		if(ret == 1)
		{
			// regTime must be stored before PushNewCommuText, which stamps the new post with it.
			guildBoardRegTime = int.Parse(data["regTime"].ToString());
			PushNewCommuText();
			showPopupNum = 10;
		}else
		{
			showPopupNum = 12;
		}
	}

	public void SaveCommuText()
	{
		int i;
		// The buffer is 2048 bytes plus 24 per post plus the UTF-8 maximum size of both strings,
		// with null counted as empty. For a 5-char gameid and 10-char msg: 18 + 33 + 24 = 75, so
		// 2123 bytes.
		const int BUFFER_SIZE_FOR_COMMUNITY = 2048;
		int bufferSize = BUFFER_SIZE_FOR_COMMUNITY;
		for(i=0; i<guildBoardCount; i++)
		{
			bufferSize += 24 + System.Text.Encoding.UTF8.GetMaxByteCount((guildBoardList[i].gameid ?? "").Length)
				+ System.Text.Encoding.UTF8.GetMaxByteCount((guildBoardList[i].msg ?? "").Length);
		}
		byte[] saveData = new byte[bufferSize];
		int saveIndex = 0;
		// Layout: post count, then per post gameid, msg, wTime and auth, in that order.
		Utils.SetInt(saveData, ref saveIndex, guildBoardCount);
		for(i=0; i<guildBoardCount; i++)
		{
			Utils.SetString(saveData, ref saveIndex, guildBoardList[i].gameid);
			Utils.SetString(saveData, ref saveIndex, guildBoardList[i].msg);
			Utils.SetInt(saveData, ref saveIndex, guildBoardList[i].wTime);
			Utils.SetInt(saveData, ref saveIndex, guildBoardList[i].auth);
		}
		NGUITools.Save("cx05701.dat", saveData);
	}

	/// <summary>
	/// Puts the player's post at index 0 and shifts older ones down by one, keeping the
	/// newest-first order. [A,B] becomes [new,A,B] with a count of 3; the author's auth comes from
	/// the current member list.
	/// </summary>
	public void PushNewCommuText()
	{ // NetServiceMgr.
		if(guildBoardCount == 0)
		{
			guildBoardList = new CSGuildBoardList[1];
			guildBoardList[0] = new CSGuildBoardList();
			guildBoardList[0].gameid = userData.gid;
			guildBoardList[0].msg = mCurrBoardMsg;
			guildBoardList[0].wTime = guildBoardRegTime;
			guildBoardList[0].auth = (int)GetMyGuildAuth(userData.gid);
			guildBoardCount = 1;
		}else
		{
			int i;
			CSGuildBoardList[] tempData = new CSGuildBoardList[guildBoardCount];
			for(i=0; i<guildBoardCount; i++)
			{
				tempData[i] = new CSGuildBoardList();
				tempData[i] = guildBoardList[i];
			}
			guildBoardList = null;
			guildBoardList = new CSGuildBoardList[guildBoardCount+1];
			guildBoardList[0] = new CSGuildBoardList();
			guildBoardList[0].gameid = userData.gid;
			guildBoardList[0].msg = mCurrBoardMsg;
			guildBoardList[0].wTime = guildBoardRegTime;
			guildBoardList[0].auth = (int)GetMyGuildAuth(userData.gid);
			guildBoardCount++;
			for(i=1; i<guildBoardCount; i++)
			{
				guildBoardList[i] = new CSGuildBoardList();
				guildBoardList[i] = tempData[i-1];
			}
		}
	}

	public void SendGuildRegSupport(int mSlot)
	{ // NetServiceMgr.
		currProtocol = "C_GUILD_REG_SUPPORT";
		state = NET_STATE.SENDED;
		SimpleJson.JsonObject sendData = new SimpleJson.JsonObject();
		sendData.Add("slot", mSlot);
		axisSocket.Emit(Protocol[currProtocol].ToString(), new ss<string>(JsonEncrypt(sendData.ToString())));
	}

	protected void GetGuildRegSupportAuth(SimpleJson.JsonObject data)
	{ // NetServiceMgr.
		currProtocol = "C_GUILD_REG_SUPPORT_RET";

		int ret = int.Parse(data["ret"].ToString());
		if(ret == 1)
		{
			// A literal "null" regTime keeps the previous guildSuppRegTime.
			if(!data["regTime"].ToString().Equals("null"))
			{
				guildSuppRegTime = int.Parse(data["regTime"].ToString());
			}
			// myGuildSupport must already be set and hold the card slot, since supSlot is copied
			// from it and its counters are reset.
			myGuildSupport.setTime = guildSuppRegTime;
			myGuildSupport.useCnt = 0;
			myGuildSupport.gainGold = 0;
			userData.supSlot = myGuildSupport.cardSlot;
			showPopupNum = 10;
		}else
		{
			showPopupNum = 12;
		}
	}

	public void SendGuildBackSupport()
	{ // NetServiceMgr.
		currProtocol = "C_GUILD_BACK_SUPPORT";
		state = NET_STATE.SENDED;
		axisSocket.Emit(Protocol[currProtocol].ToString(), new sr());
	}

	protected void GetGuildBackSupportAuth(SimpleJson.JsonObject data)
	{ // NetServiceMgr.
		currProtocol = "C_GUILD_BACK_SUPPORT_RET";

		int ret = int.Parse(data["ret"].ToString());
		if(ret == 1)
		{
			// On success the support slot is cleared, and both earned and total gold come from the
			// server.
			userData.supSlot = 0;
			myGuildSupport.cardSlot = 0;
			userProperty.getGold = int.Parse(data["gainGold"].ToString());
			userProperty.gold = int.Parse(data["totalGold"].ToString());
			showPopupNum = 10;
		}else
		{
			showPopupNum = 12;
		}
	}

	/// <summary>
	/// Sends the card slot and base type; no reply handler for this request is in this part of the
	/// class.
	/// </summary>
	public void SendGuildRegWorker(int mSlot, int mBaseType)
	{ // NetServiceMgr.
		currProtocol = "C_GUILD_REG_WORKER";
		state = NET_STATE.SENDED;
		SimpleJson.JsonObject sendData = new SimpleJson.JsonObject();
		sendData.Add("slot", mSlot);
		sendData.Add("baseType", mBaseType);
		axisSocket.Emit(Protocol[currProtocol].ToString(), new ss<string>(JsonEncrypt(sendData.ToString())));
	}
}
