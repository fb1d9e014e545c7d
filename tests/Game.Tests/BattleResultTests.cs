using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class BattleResultTests
	{
		static BattleMgr Battle { get { return Object.FindObjectOfType<BattleMgr>(); } }
		static UI_Event Events { get { return Object.FindObjectOfType<UI_Event>(); } }
		static NetServiceMgr Net { get { return MonoSingleton<NetServiceMgr>.instance; } }
		static PopupWinManager Popups { get { return MonoSingleton<PopupWinManager>.instance; } }

		// Through 4.Loading into the battle scene.
		static BattleMgr LoadBattle()
		{
			Assert.True(Engine.WaitUntil(() => Application.loadedLevelName == "5.GameScene" && Battle != null && Battle.characObj != null, 15));
			Engine.Run(2);
			return Battle;
		}

		// The battle on the game's clock, waiting in real time while a request is out.
		static bool Play(System.Func<bool> done, int seconds)
		{
			for (int t = 0; t < seconds / 10 && !done(); t++)
			{
				Engine.RunUntil(() => done() || Net.state == NET_STATE.SENDED, 10);
				Engine.WaitUntil(done, 0.5f);
			}
			return done();
		}

		// The events' PvP page, its tip talk closed, then the PvP start: the battle loaded.
		static BattleMgr StartPvp()
		{
			EventTests.OpenEvents();
			Events.OnClickSubMenu1();
			Assert.True(Engine.WaitUntil(() => Events.subPageObj1[0].activeSelf, 10));
			TalkTests.CloseTipTalk();
			MainMenuTests.Settle();
			Events.OnClickPVP_Start();
			return LoadBattle();
		}

		[Fact]
		public void PvpBattleRunsToAWinSendsItsResultShowsTheRatingAndGoesBack()
		{
			using (new GameServer())
			{
				BattleMgr battle = StartPvp();
				int rating = Net.myPVP_Rating;
				Assert.True(Engine.WaitUntil(() => battle.pvpNameLbl.text != "", 120));
				Assert.Equal("C_PVP_MY_STATE_RET", Net.currProtocol);
				Assert.True(battle.pvpResult.activeSelf);
				Assert.Equal("Rival", battle.pvpNameLbl.text);
				Assert.True(battle.ret_WinObj.activeSelf);
				Assert.Equal("+24", battle.myPvpPointLbl.text);
				Assert.Equal(rating + 24, Net.myPVP_Rating);
				Engine.WaitUntil(() => false, 2);
				battle.OnClickReturnMainMenu();
				Assert.True(Engine.WaitUntil(() => Application.loadedLevelName == "3.MainMenu", 10));
				Engine.Run(30);
				Assert.NotNull(Object.FindObjectOfType<UI_MainMenu>());
			}
		}

		// The opponent's AI trades a hurt front monster for a healthier back one (ChangeMonsBattlePos): the two places trade
		// their monsters and their data, and the battle goes on to its result.
		[Fact]
		public void PvpMonsterSwapTradesTheFrontAndBackMonsters()
		{
			using (new GameServer())
			{
				BattleMgr battle = StartPvp();
				// Each change of the four places, until a front and a back monster have traded theirs.
				string[] places = Places(battle);
				int[] moved = null;
				Assert.True(Play(() =>
				{
					string[] now = Places(battle);
					int[] changed = Enumerable.Range(0, 4).Where(i => now[i] != places[i]).ToArray();
					if (changed.Length == 2 && changed[0] < 2 && changed[1] >= 2 && now[changed[0]] == places[changed[1]] && now[changed[1]] == places[changed[0]])
						moved = changed;
					places = now;
					return moved != null;
				}, 200));
				Assert.Equal(places[moved[0]], battle.monsterStatus[moved[0]].id);
				Assert.Equal(places[moved[1]], battle.monsterStatus[moved[1]].id);
				Assert.True(Engine.WaitUntil(() => battle.pvpNameLbl.text != "", 200));
				Assert.True(battle.pvpResult.activeSelf);
			}
		}

		static string[] Places(BattleMgr battle) { return battle.monsterObj.Take(4).Select(o => o.name).ToArray(); }

		[Fact]
		public void InvasionBattleWinsItsTwentyWavesSendsTheResultAddsTheScoreAndGoesBack()
		{
			using (new GameServer(more: "answers-guild.json:answers-guildwar.json"))
			{
				EventTests.OpenEvents();
				Events.OnClickSubMenu3();
				Assert.True(Engine.WaitUntil(() => Events.subPageObj3[1].activeSelf, 10));
				TalkTests.CloseTipTalk();
				MainMenuTests.Settle();
				Events.OnClick_StartInvade();
				BattleMgr battle = LoadBattle();
				Assert.Equal(new[] { "161103", "161103", "161103", "161103" }, battle.monsterObj.Take(4).Select(o => o.name));
				int score = Net.guildWar_Score.First(g => g.slot == Net.guildWarState.warSlot).score;
				// Twenty waves of InvadeWave's row 1 on the game's clock, then the result to the server.
				Assert.True(Play(() => Net.currProtocol == "C_GUILDWAR_BATTLE_RESULT_RET", 400));
				Assert.Equal(20, battle.totalWaveCount);
				Assert.True(Engine.WaitUntil(() => battle.ret_WinObj.activeSelf, 10));
				Assert.Equal("C_GUILDWAR_BATTLE_RESULT_RET", Net.currProtocol);
				Assert.Equal(score + 100, Net.guildWar_Score.First(g => g.slot == Net.guildWarState.warSlot).score);
				Assert.False(battle.ret_LoseObj.activeSelf);
				Engine.WaitUntil(() => false, 2);
				battle.OnClickReturnMainMenu();
				Assert.True(Engine.WaitUntil(() => Application.loadedLevelName == "3.MainMenu", 10));
			}
		}

		[Fact]
		public void DefenceBattleLoadsEachWaveFromTheServerSendsTheClearAndGoesBack()
		{
			System.Text.StringBuilder cards = new System.Text.StringBuilder();
			for (int i = 1; i <= 17; i++)
				cards.Append(i == 1 ? "" : ", ").Append("{\"slot\": " + i + ", \"cardIdx\": " + (100000 + i) + ", \"grade\": 3, \"cLevel\": " + (10 + i)
					+ ", \"cLvExp\": 0, \"weapon\": 0, \"weaponSock\": 0, \"defence\": 0, \"defenceSock\": 0, \"regEpoc\": 0, \"opt1\": 0, \"opt2\": 0, \"opt3\": 0, \"Atk\": 120, \"Hp\": 540}");
			using (new GameServer("{\"C_GET_CARD_INVEN\": {\"card\": [" + cards + "]}}"))
			{
				// The stage select's supporter list first: the defence's fifth guardian reads its weapon from it.
				BattleTests.ChooseStage();
				Object.FindObjectOfType<UI_MainMenu>().GoPlan();
				TalkTests.CloseTipTalk();
				MainMenuTests.Settle();
				Events.OnClickSubMenu4();
				TalkTests.CloseTipTalk();
				Events.OnClickDefen_Start();
				// The guardians' figures carry the Root that the touch manager's HP gauges follow: the battle starts without a fault.
				System.Collections.Generic.List<string> faults = new System.Collections.Generic.List<string>();
				Application.LogCallback log = (text, stack, type) => { if (type == LogType.Exception) faults.Add(text); };
				Application.logMessageReceived += log;
				BattleMgr battle;
				try
				{
					battle = LoadBattle();
					Assert.Equal(new[] { "100017", "100014", "100011", "100008" }, battle.characObj.Take(4).Select(o => o.name));
					Assert.Equal(new[] { "100001", "100002", "100003", "100004" }, battle.monsterObj.Take(4).Select(o => o.name));
					Engine.Run(60);
					Assert.Empty(faults);
				}
				finally { Application.logMessageReceived -= log; }
				// Fifteen waves, each asked of the server (C_DEFWAR_LOAD_WAVE), then the clear.
				Assert.True(Play(() => Net.currProtocol == "C_DEFWAR_CLEAR_RET", 600));
				Assert.Equal(15, battle.totalWaveCount);
				Assert.True(Engine.WaitUntil(() => battle.ret_WinObj.activeSelf, 10));
				Assert.False(battle.ret_LoseObj.activeSelf);
				Engine.WaitUntil(() => false, 2);
				battle.OnClickReturnMainMenu();
				Assert.True(Engine.WaitUntil(() => Application.loadedLevelName == "3.MainMenu", 10));
			}
		}

		// From the start to the raid page, the given raid's boss page, its start and Yes: the raid's battle scene.
		static CardBattleMgr StartRaid(int row)
		{
			EventTests.OpenEvents();
			Events.OnClickSubMenu2();
			Assert.True(Engine.WaitUntil(() => Object.FindObjectsOfType<TeamWorkBattleLog>().Length == 2, 10));
			MainMenuTests.Settle();
			Object.FindObjectOfType<UI_TeamWork>().listPanel.GetComponentsInChildren<TeamWorkBattleLog>()[row].OnClickedJoinBattle();
			Assert.True(Engine.WaitUntil(() => Events.subPageObj2[0].activeSelf, 10));
			MainMenuTests.Settle();
			Events.OnClick_RaidStart();
			Popups.popupWindowRoot.GetComponentInChildren<PopupYesNo>().OnClickYes();
			Assert.True(Engine.WaitUntil(() => Application.loadedLevelName == "6.GameScene2" && Object.FindObjectOfType<CardBattleMgr>() != null, 15));
			return Object.FindObjectOfType<CardBattleMgr>();
		}

		// A guild member's raid on the second boss: its start loads 6.GameScene2, where CardBattleMgr reckons the deck's fight,
		// sends its damage (C_ALLBAT_EXE), replays it on the answer, asks C_GUILD_MEMBER_CHECK and goes back to the raid page.
		[Fact]
		public void RaidBattleSendsTheDecksDamageReplaysItAndGoesBackToTheRaidPage()
		{
			using (GameServer server = new GameServer(more: "answers-guild.json"))
			{
				CardBattleMgr raid = StartRaid(1);
				// The fight is reckoned at once: its damage to the boss of the check's answer goes to the server.
				Assert.True(Engine.WaitUntil(() => Net.currProtocol == "C_ALLBAT_EXE_RET", 10));
				string sent = server.Requests.Last(r => r.StartsWith("C_ALLBAT_EXE {"));
				Assert.StartsWith("C_ALLBAT_EXE {\"slot\":3,", sent);
				int damage = int.Parse(System.Text.RegularExpressions.Regex.Match(sent, "\"decHp\":(\\d+)").Groups[1].Value);
				Assert.InRange(damage, 1, 59999);
				Assert.Equal("60000/150000", raid.bossHpLbl.text);
				Assert.Equal(50000, Net.Get_AllBatBossHp(3));
				// The replay: the passives, the turns, the boss's HP falling by that damage; then the member check and the result.
				Assert.True(Play(() => raid.resultSpr.gameObject.activeSelf, 120));
				Assert.Equal("攻撃 +10%", raid.buffStateLbl[0].text);
				Assert.Equal((60000 - damage) + "/150000", raid.bossHpLbl.text);
				Assert.Equal("imagefont_war_end", raid.resultSpr.spriteName);
				Assert.Contains(server.Requests, r => r.StartsWith("C_GUILD_MEMBER_CHECK {\"slot\":3}"));
				Assert.True(Engine.WaitUntil(() => Application.loadedLevelName == "3.MainMenu" && Object.FindObjectOfType<UI_TeamWork>() != null, 15));
				Assert.True(Engine.WaitUntil(() => Popups.popupNum == POPUP_NUMBER.NONE, 5));
			}
		}

		// The boss gone when the damage arrives (C_ALLBAT_EXE answering another ret): no replay, back to the events' main page
		// with NO_BOSS_ESCAPE.
		[Fact]
		public void RaidWhoseBossEscapedGoesBackToTheEventsWithItsNotice()
		{
			using (new GameServer("{\"C_ALLBAT_EXE\": {\"ret\": -3}}", "answers-guild.json"))
			{
				CardBattleMgr raid = StartRaid(0);
				Assert.True(Engine.WaitUntil(() => Application.loadedLevelName == "3.MainMenu" && Events != null, 15));
				Assert.True(raid == null);
				Assert.True(Engine.WaitUntil(() => Popups.popupNum == POPUP_NUMBER.NO_BOSS_ESCAPE, 5));
				Assert.True(Events.mainPageObj.activeSelf);
			}
		}

		[Fact]
		public void AGuildMembersStageWinAsksForARaidBossAndItsCallLeadsToTheRaidPage()
		{
			using (new GameServer(more: "answers-guild.json"))
			{
				BattleTests.StartStage();
				BattleMgr battle = Battle;
				Assert.True(Play(() => battle.ret_WinObj.activeSelf, 300));
				Engine.WaitUntil(() => false, 3);
				battle.OnClickReturnMainMenu();
				Engine.WaitUntil(() => false, 3);
				// A member's win asks whether a raid boss came out (C_ALLBAT_CHECK): its call, PopupRaid.
				Assert.Equal("C_ALLBAT_CHECK_RET", Net.currProtocol);
				Assert.Equal(POPUP_NUMBER.RAID_JOIN, Popups.popupNum);
				Assert.Equal(100143, Net.allBattleBossID);
				Object.FindObjectOfType<PopupRaidJoin>().OnClickJoin();
				Assert.True(Engine.WaitUntil(() => Application.loadedLevelName == "3.MainMenu" && Object.FindObjectOfType<UI_TeamWork>() != null, 10));
				Assert.True(Engine.WaitUntil(() => Popups.popupNum == POPUP_NUMBER.NONE, 5));
			}
		}

		[Fact]
		public void WithNoRaidBossOutAGuildMembersWinGoesStraightBackToTheStageSelect()
		{
			using (new GameServer("{\"C_ALLBAT_CHECK\": {\"ret\": 2}}", "answers-guild.json"))
			{
				BattleTests.StartStage();
				BattleMgr battle = Battle;
				Assert.True(Play(() => battle.ret_WinObj.activeSelf, 300));
				Engine.WaitUntil(() => false, 3);
				battle.OnClickReturnMainMenu();
				Assert.True(Engine.WaitUntil(() => Application.loadedLevelName == "3.MainMenu" && Object.FindObjectOfType<UI_CombatPlace>() != null, 10));
				Assert.NotEqual(POPUP_NUMBER.RAID_JOIN, Popups.popupNum);
				Assert.Null(Object.FindObjectOfType<UI_TeamWork>());
			}
		}
	}
}
