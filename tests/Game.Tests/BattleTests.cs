using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class BattleTests
	{
		static BattleMgr Battle { get { return Object.FindObjectOfType<BattleMgr>(); } }
		static UI_CombatPlace Place { get { return Object.FindObjectOfType<UI_CombatPlace>(); } }

		// A touch on the stage select's button at that path: its name reaches the handler that its button calls; then the
		// answer to what it sent, which the next button waits for.
		static void Touch(string button)
		{
			UICamera.Touch(Place.transform.Find(button).gameObject);
			Engine.WaitForAnswer();
			Engine.WaitUntil(() => false, 0.5f);
		}

		// From the main menu to the supporter list: bottom menu 1, chapter 1, the stage, area 1, start.
		internal static void ChooseStage(int stage = 2, int area = 1)
		{
			OpenStageSelect();
			Touch("chapterBtn/Button1");
			Touch("stageBtn/Button" + stage);
			typeof(UI_CombatPlace).GetMethod("OnClickAreaList" + area).Invoke(Place, null);
			Engine.WaitUntil(() => false, 0.5f);
			Place.OnStartButton();
			Assert.True(Engine.WaitUntil(() => Place.selecBattleMemberLbl2.text == "支援戦姫選択", 5));
		}

		// Bottom menu 1 after the log-on; its first visit's tip talk closed by touches.
		static void OpenStageSelect()
		{
			TalkTests.MainMenu();
			Object.FindObjectOfType<UI_MainMenu>().GoGameScene();
			Engine.WaitUntil(() => false, 1);
			CloseTipTalk();
		}

		// A first visit's tip talk: touches until it closes.
		static void CloseTipTalk()
		{
			PopupWinManager popups = MonoSingleton<PopupWinManager>.instance;
			Assert.Equal(POPUP_NUMBER.INFORM_MODE, popups.popupNum);
			for (int i = 0; i < 5 && popups.popupNum == POPUP_NUMBER.INFORM_MODE; i++)
			{
				Engine.Run(40);
				TalkTests.Touch();
			}
			Assert.Equal(POPUP_NUMBER.NONE, popups.popupNum);
		}

		// The stage chosen, the supporter picked, the battle loaded.
		internal static void StartStage(int stage = 2, int area = 1)
		{
			ChooseStage(stage, area);
			PickSupporterAndStart();
		}

		[Fact]
		public void AStageIsChosenAndTheBattleLoadsTheDeckAndTheStagesMonsters()
		{
			using (new GameServer())
			{
				ChooseStage();
				Assert.Equal("フランス電撃戦 フランス国境-2 エリア1", Place.selecStageAreaLbl.text);
				Place.OnPressEnemyInf1();
				Assert.True(Place.infoWinObj[0].activeSelf);
				Assert.Contains("魔物兵", Place.infoWinLbl[0].text);
				Place.OnReleaseEnemyInf();
				Assert.False(Place.infoWinObj[0].activeSelf);
				Place.OnPressRewardInf1();
				Assert.True(Place.infoWinObj[1].activeSelf);
				Assert.StartsWith("名前:", Place.infoWinLbl[1].text);
				Place.OnReleaseRewardInf();
				Assert.False(Place.infoWinObj[1].activeSelf);
				PickSupporterAndStart();
				BattleMgr battle = Battle;
				Assert.Equal(new[] { "100001", "100002", "100003", "100004" }, battle.characObj.Take(4).Select(o => o.name));
				Assert.Equal(new[] { "161103", "161103", "162204", "161103" }, battle.monsterObj.Take(4).Select(o => o.name));
				Assert.Equal(25, MonoSingleton<NetServiceMgr>.instance.userData.curStm);
			}
		}

		// A touch on the supporter list's row of that index.
		static void PickSupporter(int row)
		{
			Engine.Run(2);
			UICamera.Touch(CardsTests.Row(Place.friendPanelObj.transform, i => i == row));
			Engine.Run(2);
		}

		// The supporter touched in the list, the start again, through 4.Loading.
		static void PickSupporterAndStart(int row = 0)
		{
			PickSupporter(row);
			Place.OnStartButton();
			Assert.True(Engine.WaitUntil(() => Application.loadedLevelName == "5.GameScene" && Battle != null && Battle.characObj != null, 10));
			Engine.Run(2);
		}

		// The second supporter touched in the list: its card info, and the battle's supporter (its figure, grade and level)
		// are that one's (SysDataMgr.commSelectIndex), not the first's.
		[Fact]
		public void TheSupporterTouchedInTheListIsTheBattlesSupporter()
		{
			using (new GameServer())
			{
				ChooseStage();
				NetServiceMgr net = MonoSingleton<NetServiceMgr>.instance;
				Engine.Run(2);
				Assert.Equal(3, Place.friendPanelObj.GetComponentsInChildren<CardListItem>().Length);
				PickSupporter(1);
				Assert.Equal(1, MonoSingleton<SysDataMgr>.instance.commSelectIndex);
				Assert.Equal(100002, net.myDeckInfo.characDeckID[0, 5]);
				Assert.False(Place.friendPanelObj.activeSelf);
				Place.OnClickDeckIcon6();
				Engine.Run(10);
				Assert.Equal(POPUP_NUMBER.CARD_DETAIL, MonoSingleton<PopupWinManager>.instance.popupNum);
				Assert.Equal("100002", MonoSingleton<PopupWinManager>.instance.cardFullInf.ID);
				Object.FindObjectOfType<CardFullInfo>().ClrReturn();
				Engine.Run(10);

				Place.OnStartButton();
				Assert.True(Engine.WaitUntil(() => Application.loadedLevelName == "5.GameScene" && Battle != null && Battle.characObj != null, 10));
				Engine.Run(2);
				Assert.Equal("100002", Battle.characObj[4].name);
				Assert.Equal("100002", Battle.supportIcon[0].spriteName);
				Assert.Equal(net.guildSupproter[1].lv, Battle.characStatus[4].level);
			}
		}

		[Fact]
		public void AStageBattleRunsOnSpineEventsToAWinAndItsResultShowsThenTheWayBack()
		{
			using (new GameServer())
			{
				StartStage();
				BattleMgr battle = Battle;
				Assert.True(Engine.RunUntil(() => battle.totalWaveCount == 1, 30));
				// The second wave's monsters (set 102) each take their own place's level.
				Assert.True(Engine.RunUntil(() => battle.monsterObj[0] != null && battle.monsterObj[0].name == "162204", 10));
				Assert.Equal(new[] { 2, 1, 1, 2 }, battle.monsterStatus.Take(4).Select(s => s.level));
				Assert.True(Engine.RunUntil(() => battle.totalWaveCount == 3, 120));
				Assert.True(Engine.WaitUntil(() => battle.stageGetExpLbl.text == "経験値 +100", 20));
				Assert.True(battle.ret_WinObj.activeSelf);
				Assert.False(battle.ret_LoseObj.activeSelf);
				Assert.Equal("500", battle.getGoldLbl.text);
				Assert.Equal("50", battle.getItemCnt[0].text);
				Engine.WaitUntil(() => false, 2);
				battle.OnPressGetItemInfo1();
				Assert.True(battle.getRw_InfoObj.activeSelf);
				Assert.StartsWith("名前:", battle.getRw_InfoLbl.text);
				battle.OnReleaseGetItemInfo();
				Assert.False(battle.getRw_InfoObj.activeSelf);
				Assert.False(MonoSingleton<PopupWinManager>.instance.GetPopupSet(), MonoSingleton<PopupWinManager>.instance.popupNum.ToString());

				battle.OnClickReturnMainMenu();
				Assert.True(Engine.WaitUntil(() => Application.loadedLevelName == "3.MainMenu", 10));
				Engine.Run(30);
				Assert.NotNull(Object.FindObjectOfType<UI_MainMenu>());
				Assert.Equal(2, MonoSingleton<MainMenuManager>.instance.combatPlaceSubPageNum);
				Assert.Empty(Object.FindObjectsOfType<BattleMgr>());

				// The stage's areas again: a second battle runs anew, with the new scene's manager.
				Place.OnClickAreaList1();
				Place.OnStartButton();
				Assert.True(Engine.WaitUntil(() => Place.selecBattleMemberLbl2.text == "支援戦姫選択", 5));
				PickSupporterAndStart();
				Assert.Single(Object.FindObjectsOfType<BattleMgr>());
				Assert.Same(Battle, MonoSingleton<BattleMgr>.instance);
				Assert.True(Engine.RunUntil(() => Battle.totalWaveCount == 1, 60));
			}
		}

		// A confused monster (debuff 112) strikes the first other monster alive: that one loses the blow, at least 1 HP.
		[Fact]
		public void AConfusedMonstersBlowTakesTheHpOfAnotherMonster()
		{
			using (new GameServer())
			{
				StartStage(1, 3);
				BattleMgr battle = Battle;
				Assert.True(Engine.RunUntil(() => battle.eBattleCondition == 6, 20));
				battle.monsterStatus[1].sameChAtk = true;
				BattleMgr.STMonsterStatus[] before = null;
				Assert.True(Engine.RunUntil(() =>
				{
					if (!battle.monsterStatus[1].sameChAtk) return true;
					before = (BattleMgr.STMonsterStatus[])battle.monsterStatus.Clone();
					return false;
				}, 60));
				int target = Enumerable.Range(0, before.Length).First(i => i != 1 && before[i].alive);
				int blow = System.Math.Max(1, before[1].atk - before[target].def);
				Assert.Equal(System.Math.Max(0, before[target].hp - blow), battle.monsterStatus[target].hp);
			}
		}

		[Fact]
		public void AStartWithTooLittleStaminaAsksToRecoverItAndALockedChapterIsNoPlace()
		{
			using (new GameServer())
			{
				ChooseStage();
				NetServiceMgr net = MonoSingleton<NetServiceMgr>.instance;
				PopupWinManager popups = MonoSingleton<PopupWinManager>.instance;
				PickSupporter(0);
				net.userData.curStm = 4;
				Place.OnStartButton();
				Engine.Run(2);
				Assert.Equal(POPUP_NUMBER.NO_STAMINA, popups.popupNum);
				Assert.Equal(popups.GetPopupContext("NO_STAMINA"), popups.popupWindowRoot.GetComponentInChildren<PopupYesNo>().textLbl.text);
				popups.popupWindowRoot.GetComponentInChildren<PopupYesNo>().OnClickNo();
				Engine.WaitUntil(() => false, 1);
				Assert.Equal("3.MainMenu", Application.loadedLevelName);

				// Yes uses a potion: the answer's stamina, one potion less, FULL_STAMINA.
				Place.OnStartButton();
				Engine.Run(2);
				CSExpendInven potion = System.Array.Find(net.expendInven, i => i != null && i.slot == net.GetStaminaPortionSlot());
				int potions = potion.count;
				popups.popupWindowRoot.GetComponentInChildren<PopupYesNo>().OnClickYes();
				Assert.True(Engine.WaitUntil(() => popups.popupNum == POPUP_NUMBER.FULL_STAMINA, 10));
				Assert.Equal(popups.GetPopupContext("FULL_STAMINA"), popups.popupContext);
				Assert.Equal(40, net.userData.curStm);
				Assert.Equal(potions - 1, potion.count);
			}
			using (new GameServer())
			{
				OpenStageSelect();
				Touch("chapterBtn/Button3");
				Assert.Equal(POPUP_NUMBER.NO_PLACE, MonoSingleton<PopupWinManager>.instance.popupNum);
				Assert.Equal(0, MonoSingleton<MainMenuManager>.instance.combatPlaceSubPageNum);
			}
		}

		[Fact]
		public void ASkillTouchedWithAFullGaugeShowsItsCutInThenStrikes()
		{
			using (new GameServer())
			{
				StartStage();
				BattleMgr battle = Battle;
				Assert.True(Engine.RunUntil(() => battle.eBattleCondition == 6, 20));
				battle.characStatus[0].skillGage = 100;
				battle.InputSkillCutIn();
				Assert.True(Engine.RunUntil(() => GameObject.Find("UI_CutIn") != null, 10));
				Assert.True(Engine.RunUntil(() => battle.characAnim[0].AnimationName == "skill_01", 20));
				Assert.True(Engine.RunUntil(() => GameObject.Find("UI_CutIn") == null && battle.characStatus[0].skillGage < 100, 5));
			}
		}

		// A new player's first battle of stage 1-1 area 2: the chapter's story talks first (the talk mode MISSION, the lines of
		// Masters' Scene1_1.txt), touches move it on, and its end starts the battle; the talk is counted as seen.
		[Fact]
		public void TheChaptersStoryTalksBeforeTheFirstBattleOfStage1Area2ThenTheBattleStarts()
		{
			using (new GameServer())
			{
				StartStage(1, 2);
				UI_ScenarioMod talk = null;
				Assert.True(Engine.RunUntil(() => (talk = Object.FindObjectOfType<UI_ScenarioMod>()) != null && talk.startScenario, 5));
				Assert.Equal(TALK_MODE.MISSION, MonoSingleton<SysDataMgr>.instance.talkMode);
				Assert.Equal("副官", talk.nameLbl.text);
				Assert.Equal("司令官、フランス国境に敵の部隊が現れました。", talk.talkLbl.text);
				BattleMgr battle = Battle;
				int[] hp = battle.characStatus.Take(4).Select(c => c.hp).ToArray();
				for (int i = 0; i < 10 && talk; i++)
				{
					Engine.Run(40);
					TalkTests.Touch();
				}
				Assert.False(talk);
				Assert.Equal(hp, battle.characStatus.Take(4).Select(c => c.hp));
				Assert.Equal(1, MonoSingleton<NetServiceMgr>.instance.viewScenario);
				Assert.True(Engine.RunUntil(() => battle.characStatus.Take(4).Select(c => c.hp).Sum() < hp.Sum(), 30));
			}
		}

		[Fact]
		public void AgainstStrongerMonstersTheDeckAndSupporterFallAndTheBattleIsLostWithoutRewards()
		{
			using (new GameServer())
			{
				StartStage(1, 3);
				BattleMgr battle = Battle;
				Assert.Equal("163305", battle.monsterObj[0].name);
				Assert.True(Engine.WaitUntil(() => battle.ret_LoseObj.activeSelf, 60));
				Assert.True(battle.characStatus.Take(4).All(c => c.hp <= 0));
				Assert.False(battle.ret_WinObj.activeSelf);
				Assert.Equal(0, battle.totalWaveCount);
				Assert.Equal("", battle.stageGetExpLbl.text);
				Assert.Equal(0, MonoSingleton<NetServiceMgr>.instance.myDeckInfo.characDeckID[0, 5]);

				battle.OnClickReturnMainMenu();
				Assert.True(Engine.WaitUntil(() => Application.loadedLevelName == "3.MainMenu", 10));
			}
		}

		[Fact]
		public void TodaysDayTrainingIsChosenFromTheWeekAndItsBattleSendsTheTrainingResult()
		{
			using (new GameServer())
			{
				OpenStageSelect();
				Place.OnClickTabMenu_1();
				Engine.WaitUntil(() => false, 1);
				CloseTipTalk();
				Assert.Equal(7, Place.trainListPanel.transform.childCount);
				NetServiceMgr net = MonoSingleton<NetServiceMgr>.instance;
				string today = net.GetIntConvertToday().ToString();
				UICamera.Touch(Object.FindObjectsOfType<TrainListItem>().Single(item => item.name == today).gameObject);
				Engine.Run(2);
				Assert.Equal(7, MonoSingleton<MainMenuManager>.instance.combatPlaceSubPageNum);
				Place.OnClickTrainStage1();
				Assert.Equal(BATTLE_MODE.TARINNING, MonoSingleton<SysDataMgr>.instance.battleMode);
				Assert.EndsWith("難易度 低", Place.selecStageAreaLbl.text);
				Place.OnStartButton();
				Assert.True(Engine.WaitUntil(() => Place.selecBattleMemberLbl2.text == "支援戦姫選択", 5));
				PickSupporterAndStart();

				BattleMgr battle = Battle;
				Assert.Equal(new[] { "161103", "162204", "161103", "162204" }, battle.monsterObj.Take(4).Select(o => o.name));
				Assert.True(Engine.RunUntil(() => battle.totalWaveCount == 3, 120));
				Assert.True(Engine.WaitUntil(() => battle.getGoldLbl.text == "300", 20));
			}
		}

		[Fact]
		public void AControlStageIsChosenFromTheListAndItsBattleSendsTheControlResult()
		{
			using (new GameServer())
			{
				OpenStageSelect();
				Place.OnClickTabMenu_2();
				Engine.WaitUntil(() => false, 1);
				CloseTipTalk();
				Assert.Equal(25, Place.ctrListPanel.transform.childCount);
				Object.FindObjectsOfType<ControlListItem>().Single(item => item.name == "0").OnClickDungeonSelect();
				Engine.Run(2);
				Assert.Equal(10, MonoSingleton<MainMenuManager>.instance.combatPlaceSubPageNum);
				Place.OnClickControlArea2();
				Assert.Equal(10, MonoSingleton<MainMenuManager>.instance.combatPlaceSubPageNum);
				Place.OnClickControlArea1();
				Assert.Equal(BATTLE_MODE.COTROL, MonoSingleton<SysDataMgr>.instance.battleMode);
				Assert.Equal("制圧戦 1 エリア1", Place.selecStageAreaLbl.text);
				Place.OnStartButton();
				Assert.True(Engine.WaitUntil(() => Place.selecBattleMemberLbl2.text == "支援戦姫選択", 5));
				PickSupporterAndStart();

				BattleMgr battle = Battle;
				Assert.Equal(new[] { "162204", "161103", "162204", "161103" }, battle.monsterObj.Take(4).Select(o => o.name));
				Assert.True(Engine.RunUntil(() => battle.totalWaveCount == 3, 120));
				Assert.True(Engine.WaitUntil(() => battle.getGoldLbl.text == "400", 20));
				Assert.Equal(1, MonoSingleton<NetServiceMgr>.instance.controlClearDatCnt);
			}
		}

		[Fact]
		public void AWinThatRaisesTheLevelShowsTheLevelUpBackInTheMainMenu()
		{
			string result = "{\"C_GAME_RESULT_STAGE\": {\"ret\": 1, \"bUp\": 1, \"curLv\": 11, \"curExp\": 100, \"curGold\": 51500, \"curPt\": 3050, "
				+ "\"getExp\": 100, \"getGold\": 500, \"slot1\": 0, \"item1\": 0, \"amount1\": 0, \"slot2\": 0, \"item2\": 0, \"amount2\": 0, "
				+ "\"slot3\": 0, \"item3\": 0, \"amount3\": 0, \"slot4\": 0, \"item4\": 0, \"amount4\": 0, \"openStg\": 1010204, \"openHardStg\": 0}}";
			using (new GameServer(result))
			{
				StartStage();
				BattleMgr battle = Battle;
				Assert.True(Engine.RunUntil(() => battle.totalWaveCount == 3, 120));
				Assert.True(Engine.WaitUntil(() => battle.getGoldLbl.text == "500", 20));
				Assert.Equal(11, MonoSingleton<NetServiceMgr>.instance.userData.gLv);
				Engine.WaitUntil(() => false, 2);

				battle.OnClickReturnMainMenu();
				Assert.True(Engine.WaitUntil(() => Application.loadedLevelName == "3.MainMenu", 10));
				Assert.True(Engine.WaitUntil(() => MonoSingleton<PopupWinManager>.instance.popupNum == POPUP_NUMBER.USER_LEVELUP, 10));
				Assert.NotNull(Object.FindObjectOfType<PopupUserLevelUp>());
			}
		}

		[Fact]
		public void AStage3BossAppearsWithItsCutInAndIsCaughtByTapsBeforeTheWin()
		{
			using (new GameServer())
			{
				StartStage(3);
				BattleMgr battle = Battle;
				Assert.True(Engine.RunUntil(() => GameObject.Find("UI_CutIn") != null, 120));
				Assert.Equal(0, battle.cutInTypeNum);
				Assert.Equal("100005", battle.monsterStatus[2].id);
				Assert.True(Engine.RunUntil(() => GameObject.Find("UI_CatchMode") != null, 120));
				Assert.False(battle.skillUI_Obj.enabled);
				Engine.Run(2);
				UI_CatchMode catchMode = Object.FindObjectOfType<UI_CatchMode>();
				for (int i = 0; i < catchMode.catchTapCount; i++)
					catchMode.OnClickCatch();
				Assert.Equal(UI_CatchMode.MODE_CAUGHT, catchMode.readyMode);
				Assert.True(Engine.WaitUntil(() => battle.ret_WinObj.activeSelf, 20));
				Assert.False(battle.catchModeFail);
				Assert.True(battle.skillUI_Obj.enabled);
			}
		}
	
		[Fact]
		public void HardModeSwitchesTheMapToTheHardChaptersAndItsStageBattlesWithTheHardMonsters()
		{
			using (new GameServer())
			{
				OpenStageSelect();
				Place.OnClickSwitchMapButton();
				Assert.Equal(NetServiceMgr.ScenarioLevel.Hard, MonoSingleton<NetServiceMgr>.instance.CurScenarioLevel);
				Assert.Equal("stage_mark_hard_01", Place.HardChapterButton[0].normalSprite);
				Assert.Equal("stage_mark_02", Place.HardChapterButton[1].normalSprite);
				Touch("HardChapterButton/Button92");
				Assert.Equal(POPUP_NUMBER.NO_PLACE, MonoSingleton<PopupWinManager>.instance.popupNum);
				MonoSingleton<PopupWinManager>.instance.popupNum = POPUP_NUMBER.NONE;
				Touch("HardChapterButton/Button91");
				Assert.Equal("stage_mark_hard_01", Place.HardStageBotton[1].normalSprite);
				Touch("HardStageBotton/Button2");
				Place.OnClickAreaList1();
				Engine.WaitUntil(() => false, 0.5f);
				Assert.Equal(3, MonoSingleton<MainMenuManager>.instance.combatPlaceSubPageNum);
				Place.OnStartButton();
				Assert.True(Engine.WaitUntil(() => Place.selecBattleMemberLbl2.text == "支援戦姫選択", 5));
				PickSupporterAndStart();
				Assert.Equal(91, MonoSingleton<NetServiceMgr>.instance.stageSelect.chapter);
				Assert.Equal(new[] { "162204", "161103", "161103", "162204" }, Battle.monsterObj.Take(4).Select(o => o.name));
			}
		}

		[Fact]
		public void TheDayTrainingsRuleButtonOpensItsRuleNoticeAndItsCloseButtonClosesIt()
		{
			using (new GameServer())
			{
				OpenStageSelect();
				Place.OnClickTabMenu_1();
				Engine.WaitUntil(() => false, 1);
				CloseTipTalk();
				PopupWinManager popups = MonoSingleton<PopupWinManager>.instance;
				Place.trainer.OnClickRuleButton();
				Engine.Run(2);
				Assert.Equal(POPUP_NUMBER.TrainingRule, popups.popupNum);
				// Its text key's Btn_Type (1) opens the common notice before the code's PopupTrainingRule branch.
				Assert.Equal(popups.GetPopupContext("EVENT_HELP1"), popups.popupWindowRoot.GetComponentInChildren<PopupNotice>().textLbl.text);
				PopupClose close = popups.popupWindowRoot.GetComponentInChildren<PopupClose>();
				close.OnClickClose();
				Assert.True(Engine.WaitUntil(() => popups.popupWindowRoot.GetComponentInChildren<PopupClose>() == null, 2));
				Assert.False(popups.GetPopupSet());
			}
		}
	
		[Fact]
		public void TheStagesDeckIconsShowTheCardsAndTheSupporterListAndTheTeamSettingSavesTheDeck()
		{
			using (new GameServer())
			{
				OpenStageSelect();
				Touch("chapterBtn/Button1");
				Touch("stageBtn/Button2");
				Place.OnClickAreaList1();
				Engine.WaitUntil(() => false, 0.5f);
				PopupWinManager popups = MonoSingleton<PopupWinManager>.instance;
				NetServiceMgr net = MonoSingleton<NetServiceMgr>.instance;
				Place.OnClickDeckIcon2();
				Engine.Run(5);
				Assert.Equal(POPUP_NUMBER.CARD_DETAIL, popups.popupNum);
				Assert.Equal(net.myDeckInfo.characDeckID[SetDeckSystem.setDeckNumber, 1].ToString(), popups.cardFullInf.ID);
				Object.FindObjectOfType<CardFullInfo>().ClrReturn();
				Engine.Run(3);
				Assert.False(popups.GetPopupSet());

				// No supporter yet: its icon asks for the supporter list, as the supporter button does.
				Assert.Equal(0, net.myDeckInfo.characDeckID[SetDeckSystem.setDeckNumber, 5]);
				Place.OnClickDeckIcon6();
				Assert.True(Engine.WaitUntil(() => Place.selecBattleMemberLbl2.text == "支援戦姫選択", 5));
				// The supporter button again: the list kept from the first answer, shown at once.
				Place.OnSupportSetButton();
				Assert.Equal("C_GUILD_SUPPORT_LIST_RET", net.currProtocol);
				Engine.Run(5);
				Assert.Equal("支援戦姫選択", Place.selecBattleMemberLbl2.text);

				Place.OnTeamSettingButton();
				Engine.Run(5);
				Assert.True(Place.selectCharacterPage.activeSelf);
				Place.OnClickSettingOk();
				Assert.True(Engine.WaitUntil(() => net.currProtocol == "C_SET_TEAM_INFO", 5));
			}
		}
	}
}
