using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class EventTests
	{
		static UI_Event Events { get { return Object.FindObjectOfType<UI_Event>(); } }
		static NetServiceMgr Net { get { return MonoSingleton<NetServiceMgr>.instance; } }
		static PopupWinManager Popups { get { return MonoSingleton<PopupWinManager>.instance; } }

		// From the start to the events menu (bottom button 4), its tip talk closed.
		internal static void OpenEvents()
		{
			TalkTests.MainMenu();
			Object.FindObjectOfType<UI_MainMenu>().GoPlan();
			TalkTests.CloseTipTalk();
			MainMenuTests.Settle();
			Assert.True(Events.mainPageObj.activeSelf);
			Assert.Equal(Net.myPVP_Rating.ToString(), Events.btnPVPRatingLbl.text);
		}

		// PvP: the record page, its tip talk closed.
		static void OpenPvp()
		{
			Events.OnClickSubMenu1();
			Assert.True(Engine.WaitUntil(() => Events.subPageObj1[0].activeSelf, 10));
			TalkTests.CloseTipTalk();
			MainMenuTests.Settle();
		}

		static string PopupText()
		{
			Engine.Run(2);
			PopupNotice notice = Popups.popupWindowRoot.GetComponentInChildren<PopupNotice>();
			return notice != null ? notice.textLbl.text : Popups.popupWindowRoot.GetComponentInChildren<PopupYesNo>().textLbl.text;
		}

		// The answers of a player in a guild, as its master (stubs/gameserver/answers-guild.json differs from answers.json
		// in these), with more answers given as "C_NAME": {...} pairs.
		static string InGuild(string more = null)
		{
			return "{\"C_GUILD_LOAD_MGR_INFO\": {\"ret\": 1, \"inState\": 2, \"inDate\": 0, \"outDate\": 0, \"resetTime\": 0, \"mailTime\": 0, "
				+ "\"base1\": 0, \"base2\": 0, \"base3\": 0, \"base4\": 0, \"base5\": 0, \"base6\": 0, \"base7\": 0}, "
				+ "\"C_GUILD_SUPPORT_STATE\": {\"ret\": 1, \"cardSlot\": 2, \"card\": 100002, \"grade\": 3, \"lv\": 10, \"useCnt\": 3, \"setTime\": \"$now\", \"gainGold\": 600}"
				+ (more == null ? "" : ", " + more) + "}";
		}

		// The invasion of a war under way (the semifinal), the player's guild in place 1 with one entry left.
		const string WarUnderWay = "\"C_GUILDWAR_STATE\": {\"ret\": 1, \"waitState\": 2, \"warType\": 1, \"warState\": 2, \"warID\": 7, \"warSlot\": 1, "
			+ "\"regTime\": \"$now\", \"semiTime\": \"$now\", \"finalTime\": \"$now\"}, \"C_GUILDWAR_MY_STATE\": {\"ret\": 1, \"entry\": 1, \"semiUse\": 0, \"finalUse\": 0}";

		static UI_TeamWork RaidList { get { return Object.FindObjectOfType<UI_TeamWork>(); } }

		[Fact]
		public void PvpRankingShowsTheServersRowsAndTheStartLoadsTheBattle()
		{
			using (new GameServer())
			{
				OpenEvents();
				OpenPvp();
				Events.OnClickPVP_Tap2();
				Assert.True(Engine.WaitUntil(() => Events.subPageObj1[1].activeSelf && Events.listPanel1.transform.childCount == 3, 10));
				PVPRankItem[] rows = Events.listPanel1.GetComponentsInChildren<PVPRankItem>();
				Engine.Run(2);
				Assert.Equal("Rival", rows[0].nameLbl.text);
				Assert.Equal("medal1", rows[0].medalSpr.spriteName);
				Assert.Equal("120", rows[2].rankLbl.text);
				Assert.Equal("Commander", Events.mynameLbl.text);

				Events.OnClickPVP_Tap1();
				Events.OnClickPVP_Start();
				Assert.True(Engine.WaitUntil(() => Application.loadedLevelName == "4.Loading", 10));
			}
			Assert.Equal("Rival", Net.oppUser.eName);
			Assert.Equal("5.GameScene", MonoSingleton<SysDataMgr>.instance.nextSceneName);
			Assert.Equal(BATTLE_MODE.PVP, MonoSingleton<SysDataMgr>.instance.battleMode);
		}

		[Fact]
		public void PvpTabsShowTheirPagesAndTheStartChecksTheDeckAndStamina()
		{
			using (new GameServer())
			{
				OpenEvents();
				OpenPvp();
				int deck = SetDeckSystem.setDeckNumber;

				Events.OnClickPVP_Tap3();
				Assert.True(Engine.WaitUntil(() => Events.characterDeckSetSDObj[deck].transform.childCount == 5, 10));
				Assert.True(Events.selectCharacterPage.activeSelf);
				Assert.False(Events.subPageObj1[0].activeSelf);
				Assert.Equal(Net.myDeckInfo.characDeckID[deck, 0].ToString(), Events.characterDeckSetSDObj[deck].transform.GetChild(0).name);
				Events.OnClickPVP_Tap2();
				Assert.True(Engine.WaitUntil(() => Events.subPageObj1[1].activeSelf, 10));
				MainMenuTests.Settle();
				Assert.False(Events.selectCharacterPage.activeSelf);
				Assert.Equal(Net.pvpRanking.Length, Events.listPanel1.transform.childCount);
				Events.OnClickPVP_Tap1();
				Engine.Run(1);
				Assert.True(Events.subPageObj1[0].activeSelf);
				Assert.Equal(0, Events.listPanel1.transform.childCount);

				// With too little stamina: the question whether to use a potion (the answers give some), no search.
				int stamina = Net.userData.curStm;
				Net.userData.curStm = 0;
				Assert.NotEqual(0, Net.GetStaminaPortionCnt());
				Events.OnClickPVP_Start();
				Assert.Equal(POPUP_NUMBER.NO_STAMINA, Popups.popupNum);
				Assert.Equal(Popups.GetPopupContext("NO_STAMINA"), PopupText());
				Assert.NotEqual(NET_STATE.SENDED, Net.state);
				Popups.popupWindowRoot.GetComponentInChildren<PopupYesNo>().OnClickNo();
				Engine.Run(2);
				Net.userData.curStm = stamina;

				// A deck with an empty place: the start does nothing; saving it gives DECK_SET_ERROR.
				int id = Net.myDeckInfo.characDeckID[deck, 4], slot = Net.myDeckInfo.characDeckSlot[deck, 4];
				Net.myDeckInfo.characDeckID[deck, 4] = 0;
				Net.myDeckInfo.characDeckSlot[deck, 4] = 0;
				Events.OnClickPVP_Start();
				Assert.Equal(POPUP_NUMBER.NONE, Popups.popupNum);
				Assert.NotEqual(NET_STATE.SENDED, Net.state);
				Events.OnClickSettingOk();
				Assert.Equal(POPUP_NUMBER.DECK_SET_ERROR, Popups.popupNum);
				Assert.Equal(Popups.GetPopupContext("DECK_SET_ERROR"), PopupText());
				TalkTests.TouchToClose();
				Net.myDeckInfo.characDeckID[deck, 4] = id;
				Net.myDeckInfo.characDeckSlot[deck, 4] = slot;
				Assert.False(Application.loadedLevelName == "4.Loading");

				// The bottom button again: back to the events' main page.
				Object.FindObjectOfType<UI_MainMenu>().OnInitRetrun_Menu5();
				Assert.True(Events.mainPageObj.activeSelf);
				Assert.False(Events.subPageObj1[0].activeSelf);
				Assert.Equal(0, MonoSingleton<MainMenuManager>.instance.subMenuPageNum[4]);

				// Holding a place of the deck a second shows its card in full.
				Events.OnPressDeckSet_1();
				Assert.True(Engine.RunUntil(() => Popups.popupNum == POPUP_NUMBER.CARD_DETAIL, 2));
				Engine.Run(2);
				Assert.NotNull(Object.FindObjectOfType<CardFullInfo>());
				Assert.Equal(Net.myDeckInfo.characDeckID[deck, 1].ToString(), Popups.cardFullInf.ID);
			}
		}

		[Fact]
		public void PvpRewardIsTakenOnceAfterThreeWins()
		{
			using (new GameServer())
			{
				OpenEvents();
				OpenPvp();
				Assert.Equal(3, Net.myPVP_StateCnt);
				Assert.False(Events.pvpRwLockObj.activeSelf);
				Assert.True(Events.winCntSpr[2].gameObject.activeSelf);

				Events.OnClickGetReward();
				Assert.True(Engine.WaitUntil(() => Popups.popupNum == POPUP_NUMBER.SEND_REWARD, 10));
				Assert.Equal(Popups.GetPopupContext("SEND_REWARD"), PopupText());
				Assert.True(Events.pvpRwLockObj.activeSelf);
				Assert.False(Events.winCntSpr[0].gameObject.activeSelf);
				Assert.True(Events.pvpRwTimeLbl.gameObject.activeSelf);
				TalkTests.TouchToClose();

				// Already taken: the box has no wins left, so the button sends nothing.
				Assert.Equal(0, Net.myPVP_StateCnt);
				Events.OnClickGetReward();
				Assert.NotEqual(NET_STATE.SENDED, Net.state);
				Assert.Equal(POPUP_NUMBER.NONE, Popups.popupNum);
			}
		}

		[Fact]
		public void RaidIsJoinedAndStartedAndAnEndedRaidShowsItsLog()
		{
			using (new GameServer(InGuild()))
			{
				OpenEvents();
				Events.OnClickSubMenu2();
				Assert.True(Engine.WaitUntil(() => RaidList != null && RaidList.listPanel.transform.childCount == 2, 10));
				MainMenuTests.Settle();
				UI_TeamWork list = RaidList;
				TeamWorkBattleLog[] raids = list.listPanel.GetComponentsInChildren<TeamWorkBattleLog>();
				Assert.Equal("Helper1", raids[0].LogTitleLabel.text);
				Assert.Equal("Lv.15", raids[1].BossLevelLabel.text);

				// The raids ended: the log of the first shows who fought, by damage.
				list.OnClickTab3();
				Engine.Run(2);
				raids = list.listPanel.GetComponentsInChildren<TeamWorkBattleLog>();
				Assert.Equal(2, raids.Length);
				Assert.Equal("Commander", raids[0].LogTitleLabel.text);
				raids[0].OnClickedSituation();
				Assert.True(Engine.WaitUntil(() => Popups.popupNum == POPUP_NUMBER.RAID_LOG, 10));
				Engine.Run(2);
				AllBatLogItem[] fighters = Popups.popupWindowRoot.GetComponentsInChildren<AllBatLogItem>();
				Assert.Equal(3, fighters.Length);
				Assert.Equal("Helper1", fighters[0].nameLbl.text);
				Assert.Equal("45000", fighters[0].pointLbl.text);
				Assert.Equal("脱退者", fighters[2].nameLbl.text);
				Object.FindObjectOfType<PopupAllBatLog>().OnClickClose();

				// Joining a raid under way: its boss page, then the start asks and loads the joint battle.
				list.OnClickTab1();
				Engine.Run(2);
				list.listPanel.GetComponentsInChildren<TeamWorkBattleLog>()[0].OnClickedJoinBattle();
				Assert.True(Engine.WaitUntil(() => Events.subPageObj2[0].activeSelf, 10));
				Assert.False(list.gameObject.activeSelf);
				Assert.Equal("60000/100000", Events.bossHpLbl.text);
				Assert.Equal("Lv.10", Events.bossLvLbl.text);
				MainMenuTests.Settle();
				Events.OnClick_RaidStart();
				Assert.Equal(POPUP_NUMBER.CONFIRM_RAID_START, Popups.popupNum);
				Popups.popupWindowRoot.GetComponentInChildren<PopupYesNo>().OnClickYes();
				Assert.True(Engine.WaitUntil(() => Application.loadedLevelName == "4.Loading", 10));
			}
			Assert.Equal("6.GameScene2", MonoSingleton<SysDataMgr>.instance.nextSceneName);
			Assert.Equal(BATTLE_MODE.RAID, MonoSingleton<SysDataMgr>.instance.battleMode);
		}

		[Fact]
		public void InvasionMapShowsTheGuildsAndTheStartLoadsTheBattle()
		{
			using (new GameServer(InGuild(WarUnderWay)))
			{
				OpenEvents();
				Events.OnClickSubMenu3();
				Assert.True(Engine.WaitUntil(() => Events.subPageObj3[1].activeSelf, 10));
				TalkTests.CloseTipTalk();
				MainMenuTests.Settle();
				Assert.True(Events.guildIcon1[2].gameObject.activeSelf);
				Assert.False(Events.guildIcon1[3].gameObject.activeSelf);
				Assert.True(Events.guildMyPlace1[0].activeSelf);

				// A touch on the player's own building: the ranking of the war's guilds, by score.
				UICamera.Touch(Events.guildIcon1[0].gameObject);
				Assert.Equal(POPUP_NUMBER.INVADE_MY_RANKING, Popups.popupNum);
				Engine.Run(2);
				InvadeMyRankingItem[] guilds = Popups.popupWindowRoot.GetComponentsInChildren<InvadeMyRankingItem>();
				Assert.Equal(3, guilds.Length);
				Assert.Equal("Outriders", guilds[0].nameLbl.text);
				Assert.Equal("520", guilds[2].pointLbl.text);
				Object.FindObjectOfType<PopupInvadeMyRank>().OnClickClose();

				Events.OnClick_StartInvade();
				Assert.True(Engine.WaitUntil(() => Application.loadedLevelName == "4.Loading", 10));
			}
			Assert.Equal("5.GameScene", MonoSingleton<SysDataMgr>.instance.nextSceneName);
			Assert.Equal(BATTLE_MODE.INVADE, MonoSingleton<SysDataMgr>.instance.battleMode);
		}

		[Fact]
		public void WithoutAGuildRaidsAndInvasionsRefuseAndDefenceWantsFifteenCards()
		{
			using (new GameServer())
			{
				OpenEvents();
				Events.OnClickSubMenu2();
				Assert.True(Engine.WaitUntil(() => Popups.popupNum == POPUP_NUMBER.NOT_ENTER_ALLBAT, 10));
				Assert.Equal(Popups.GetPopupContext("NOT_ENTER_ALLBAT"), PopupText());
				TalkTests.TouchToClose();
				Events.OnClickSubMenu3();
				Assert.Equal(POPUP_NUMBER.NO_WAR_INFO, Popups.popupNum);
				TalkTests.TouchToClose();
				Assert.True(Events.mainPageObj.activeSelf);

				Events.OnClickSubMenu4();
				Assert.True(Events.subPageObj4[0].activeSelf);
				TalkTests.CloseTipTalk();
				Assert.True(Events.warnBgSpr.gameObject.activeSelf);
				Assert.False(Events.defRewardBtnObj.activeSelf);
				Events.OnClick_InvadeShowInfo();
				Assert.Equal(Popups.GetPopupContext("EVENT_HELP4"), PopupText());
				Popups.popupWindowRoot.GetComponentInChildren<PopupClose>().OnClickClose();
				Engine.Run(2);
				Events.OnClickDefen_Start();
				Assert.Equal(POPUP_NUMBER.DEFEN_NO_CNT, Popups.popupNum);
				Assert.NotEqual(NET_STATE.SENDED, Net.state);
				TalkTests.TouchToClose();
				Events.OnClickDef_Reward();
				Assert.Equal(POPUP_NUMBER.SEND_REWARD, Popups.popupNum);
				Assert.False(Events.subPageObj4[0].activeSelf);
				Assert.True(Events.mainPageObj.activeSelf);
			}
		}

		[Fact]
		public void InvasionPartySizeIsChosenAndStartsCheckTheDeckStaminaAndEntries()
		{
			using (new GameServer(InGuild()))
			{
				OpenEvents();
				Events.OnClickSubMenu3();
				Assert.True(Engine.WaitUntil(() => Events.subPageObj3[0].activeSelf, 10));
				TalkTests.CloseTipTalk();
				MainMenuTests.Settle();
				Assert.Equal("tab_001_1", Events.tapBtnObj3[0].spriteName);
				Events.OnCick_30Pati();
				Assert.Equal("tab_002_1", Events.tapBtnObj3[1].spriteName);
				Assert.Equal("tab_001", Events.tapBtnObj3[0].spriteName);
				Events.OnClick_JoinPati();
				Assert.Equal("C_GUILDWAR_REG", Net.currProtocol);
				MainMenuTests.Settle();
				Assert.True(Events.subPageObj3[0].activeSelf);

				// No entry left in this war: the start refuses; a deck with an empty place: the team is asked for.
				Events.OnClick_StartInvade();
				Assert.Equal(POPUP_NUMBER.LIMIT_SEMI_CNT, Popups.popupNum);
				TalkTests.TouchToClose();
				int deck = SetDeckSystem.setDeckNumber, id = Net.myDeckInfo.characDeckID[deck, 2], slot = Net.myDeckInfo.characDeckSlot[deck, 2];
				Net.myDeckInfo.characDeckID[deck, 2] = 0;
				Net.myDeckInfo.characDeckSlot[deck, 2] = 0;
				Events.OnClick_StartInvade();
				Assert.Equal(Popups.GetPopupContext("REQ_TEAM"), PopupText());
				TalkTests.TouchToClose();
				Events.OnClick_RaidStart();
				Assert.Equal(POPUP_NUMBER.REQ_TEAM, Popups.popupNum);
				TalkTests.TouchToClose();
				Net.myDeckInfo.characDeckID[deck, 2] = id;
				Net.myDeckInfo.characDeckSlot[deck, 2] = slot;

				// A raid with too little stamina: the potion question.
				Net.userData.curStm = 0;
				Events.OnClick_RaidStart();
				Assert.Equal(POPUP_NUMBER.NO_STAMINA, Popups.popupNum);
				Assert.NotEqual(NET_STATE.SENDED, Net.state);
			}
		}

		// A battle that finds a boss (C_ALLBAT_CHECK) calls to the joint battle (RAID_JOIN): its boss's picture; joining
		// loads the main menu again, on its way to the joint battle.
		[Fact]
		public void RaidJoinCallShowsTheBossAndJoiningReloadsTheMainMenu()
		{
			using (new GameServer(InGuild()))
			{
				OpenEvents();
				Net.SendAllBat_Check();
				Assert.True(Engine.WaitUntil(() => Net.currProtocol == "C_ALLBAT_CHECK_RET", 10));
				Assert.Equal(100143, Net.allBattleBossID);
				Popups.SetPopupMenu(POPUP_NUMBER.RAID_JOIN, POPUP_TYPE.CLR, 0, 0, POPUP_REQ_LOCALE.GAME, string.Empty, "RAID_JOIN", true);
				Engine.Run(2);
				PopupRaidJoin call = Object.FindObjectOfType<PopupRaidJoin>();
				Assert.True(Engine.RunUntil(() => call.bossTex.mainTexture != null, 2));
				Assert.Equal("100143_1", call.bossTex.mainTexture.name);
				UI_MainMenu menu = Object.FindObjectOfType<UI_MainMenu>();
				call.OnClickJoin();
				Assert.True(Engine.RunUntil(() => menu == null && Object.FindObjectOfType<UI_MainMenu>() != null, 2));
				Assert.Equal("3.MainMenu", Application.loadedLevelName);
				Assert.Equal("6.GameScene2", MonoSingleton<SysDataMgr>.instance.preLoadedSceneName);
			}
		}

		// Seventeen cards of as many kinds, two of them on patrol: the fifteen others defend; the defence finds its attackers
		// and loads the battle.
		[Fact]
		public void DefenceWithFifteenFreeCardsStartsTheBattle()
		{
			System.Text.StringBuilder cards = new System.Text.StringBuilder();
			for (int i = 1; i <= 17; i++)
				cards.Append(i == 1 ? "" : ", ").Append("{\"slot\": " + i + ", \"cardIdx\": " + (100000 + i) + ", \"grade\": 3, \"cLevel\": " + (10 + i)
					+ ", \"cLvExp\": 0, \"weapon\": 0, \"weaponSock\": 0, \"defence\": 0, \"defenceSock\": 0, \"regEpoc\": 0, \"opt1\": 0, \"opt2\": 0, \"opt3\": 0, \"Atk\": 120, \"Hp\": 540}");
			using (new GameServer("{\"C_GET_CARD_INVEN\": {\"card\": [" + cards + "]}}"))
			{
				OpenEvents();
				Events.OnClickSubMenu4();
				TalkTests.CloseTipTalk();
				Events.OnClickDefen_Start();
				Assert.Equal(POPUP_NUMBER.FIND_PVPUSER, Popups.popupNum);
				Assert.True(Engine.WaitUntil(() => Application.loadedLevelName == "4.Loading", 10));
			}
			Assert.Equal("5.GameScene", MonoSingleton<SysDataMgr>.instance.nextSceneName);
			Assert.Equal(BATTLE_MODE.DEFENSE, MonoSingleton<SysDataMgr>.instance.battleMode);
			Assert.Equal(15, Net.defenseDeck.Select(c => c.id).Distinct().Count());
			Assert.DoesNotContain(Net.defenseDeck, c => c.slot <= 2);
		}
	}
}
