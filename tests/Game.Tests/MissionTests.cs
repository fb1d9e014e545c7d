using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class MissionTests
	{
		static NetServiceMgr Net { get { return MonoSingleton<NetServiceMgr>.instance; } }

		static UI_MainMenu OpenMissions()
		{
			TalkTests.MainMenu();
			UI_MainMenu menu = Object.FindObjectOfType<UI_MainMenu>();
			menu.OnSubMenu1_1_Click();
			Assert.True(Engine.WaitUntil(() => menu.menuPageObj[0].activeSelf, 10));
			TalkTests.CloseTipTalk(3);
			Assert.Equal(8, menu.listPanel[0].transform.childCount);
			Engine.Run(2);
			return menu;
		}

		static MissionListItem Row(UI_MainMenu menu, int row)
		{
			return menu.listPanel[0].transform.Find(row.ToString()).GetComponent<MissionListItem>();
		}

		// The commander at the given level, whom the first day mission's reward lifts to the new level and experience.
		static string LevelUpAnswers(int level, int newLevel, int newExp)
		{
			return "{\"C_GET_USER_GAME_DATA\": {\"ret\": 1, \"gid\": \"Commander\", \"gLv\": " + level + ", \"gExp\": 100, \"tute\": 7, \"avataid\": 701001, \"iconid\": 100001, \"maxLimit\": 40, \"curStm\": 30}, " +
				"\"C_REWARD_DAY_QUEST_CLEAR\": {\"ret\": 1, \"bUp\": 1, \"curLv\": " + newLevel + ", \"curExp\": " + newExp + ", \"curGold\": 52000, \"curPt\": 3100, \"item\": 400001, \"iSlot\": 1, \"iCnt\": 1}}";
		}

		[Fact]
		public void TheMissionListShowsTheServersMissionsAndOneIsReceived()
		{
			using (new GameServer())
			{
				UI_MainMenu menu = OpenMissions();
				Assert.True(menu.menuPageObj[0].activeSelf);
				Assert.Equal("戦闘を1回行う", Row(menu, 0).infoLbl.text);
				Assert.True(Row(menu, 0).CompleteBtn.activeSelf);
				Assert.Equal("戦闘を3回行う (1/3)", Row(menu, 1).infoLbl.text);
				Assert.False(Row(menu, 1).CompleteBtn.activeSelf);
				Assert.True(Row(menu, 2).lockObj.activeSelf);

				Row(menu, 0).OnClickComplete();
				Assert.True(Engine.WaitUntil(() => Object.FindObjectOfType<PopupDiscoverEnd>() != null, 10));
				Engine.Run(2);
				Assert.Equal(POPUP_NUMBER.COMMON_ITEM_REWARD, MonoSingleton<PopupWinManager>.instance.popupNum);
				Assert.Equal("1000", Engine.Find<UILabel>("getGoldLbl").text);
				Assert.Equal(52000, Net.userProperty.gold);
				Assert.Equal(1, Net.dayMisson[0].today);
				Assert.True(Row(menu, 0).lockObj.activeSelf);
			}
		}

		[Fact]
		public void AllReceivesOnlyTheClearedMissionsAndTheMarkFollowsWhatIsLeft()
		{
			using (new GameServer())
			{
				UI_MainMenu menu = OpenMissions();
				Assert.True(menu.ExMark[0].activeSelf);

				// Day missions: ids 1 and 5 are cleared; 2 is not (1/3), 3 was received already.
				menu.OnClickAllRecv();
				Assert.True(Engine.WaitUntil(() => MonoSingleton<PopupWinManager>.instance.popupNum == POPUP_NUMBER.GET_MISSION_ALL, 10));
				Engine.Run(2);
				Assert.Equal("2000", Engine.Find<UILabel>("getGoldLbl").text);
				Assert.Equal(1, Net.dayMisson[0].today);
				Assert.Equal(0, Net.dayMisson[1].today);
				Assert.Equal(1, Net.dayMisson[3].today);
				Object.FindObjectOfType<PopupDiscoverEnd>().OnClickClose();
				Engine.Run(2);

				// Basic missions: the commander's level mission is cleared, the battles one (0/10) is not.
				menu.OnClickMissionTab2();
				Engine.Run(3);
				Assert.Equal(2, menu.listPanel[0].transform.childCount);
				Assert.EndsWith("(0/10)", Row(menu, 0).infoLbl.text);
				Assert.True(Row(menu, 1).CompleteBtn.activeSelf);

				// Back to the command center: the mark stays while a cleared mission waits.
				menu.ClrMissionPage();
				Assert.True(Engine.WaitUntil(() => !MonoSingleton<MainMenuManager>.instance.IsChecking, 10));
				Engine.Run(5);
				Assert.True(menu.ExMark[0].activeSelf);
			}
		}

		[Fact]
		public void TheTitleShowsTheServersNoticesAndOneIsRead()
		{
			using (new GameServer(more: "notices.json"))
			{
				StartTests.DownloadAndAnswerVoiceQuestion();
				Assert.True(Engine.WaitUntil(() => Object.FindObjectOfType<PopupGameNotice>() != null, 20));
				Engine.Run(2);
				PopupGameNotice notice = Object.FindObjectOfType<PopupGameNotice>();
				NoticeListItem[] rows = notice.NoticeTable.GetComponentsInChildren<NoticeListItem>();
				Assert.Equal(2, rows.Length);
				Assert.Equal("メンテナンスのお知らせ", rows[0].titleLbl.text);
				Assert.Equal("冬のイベント開催", rows[1].titleLbl.text);

				rows[1].OnClick();
				Assert.True(notice.Page2.activeSelf);
				Assert.StartsWith("冬のイベント開催\n", notice.NoticeContextLabel.text);
				Assert.True(notice.WebBrowserBtn.activeSelf);
				notice.OnClickClosed();
				Assert.True(notice.Page1.activeSelf);
				notice.OnClickClosed();
				Assert.True(Engine.WaitUntil(() => MonoSingleton<SysDataMgr>.instance.startTitleScene, 20));
			}
		}
			[Fact]
		public void ThePremiumLoginBonusShowsTodayAndItIsReceived()
		{
			using (new GameServer(more: "dxbonus.json"))
			{
				// It comes before the week's login bonus.
				StartTests.DownloadAndAnswerVoiceQuestion();
				Assert.True(Engine.WaitUntil(() => MonoSingleton<SysDataMgr>.instance.startTitleScene, 20));
				Input.SetKey(KeyCode.Mouse0, true);
				Engine.Run(2);
				Input.SetKey(KeyCode.Mouse0, false);
				Assert.True(Engine.WaitUntil(() => Object.FindObjectOfType<PopupLoginBonusDX>() != null, 20));
				Engine.Run(2);
				// Started three days ago, the first two days received: today is the third.
				PopupLoginBonusDX dx = Object.FindObjectOfType<PopupLoginBonusDX>();
				Assert.Equal(30, dx.stuffs.Length);
				Assert.True(dx.stuffs[1].stampObj.activeSelf);
				Assert.True(dx.stuffs[2].todayObj.activeSelf);
				Assert.False(dx.stuffs[3].isReceiptable);
				Assert.Equal("3日目", dx.stuffs[2].dateLbl.text);

				dx.OnClickRecive();
				Assert.True(Engine.WaitUntil(() => Net.getRewardItemID[1] == 400001, 10));
				Assert.False(Net.inAppBonusActive);
				Assert.Equal(POPUP_NUMBER.NONE, MonoSingleton<PopupWinManager>.instance.popupNum);
			}
		}

		[Fact]
		public void TheReviewContactAndAchievementPopupsOpenWhereTheCodeOpensThemAndClose()
		{
			using (new GameServer())
			{
				TalkTests.MainMenu();
				PopupWinManager popups = MonoSingleton<PopupWinManager>.instance;

				// A review asked after a battle (BattleMgr) or a card's evolution (PopupEvolRet): "no" thanks all the same.
				Net.reviewHistoryType = 21;
				popups.SetPopupMenu(POPUP_NUMBER.REVIEW, POPUP_TYPE.YES_NO, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU, string.Empty, string.Empty, true);
				Engine.Run(2);
				Object.FindObjectOfType<PopupReview>().OnClickNo();
				Engine.WaitForAnswer();
				Assert.Contains(21, Net.reviewHistory);
				Assert.Equal(POPUP_NUMBER.NO_REVIEW, popups.popupNum);
				Object.FindObjectOfType<PopupNoReview>().OnClickYes();
				Assert.Equal(POPUP_NUMBER.NONE, popups.popupNum);

				// A purchase the store could not give: the contact popup.
				popups.SetPopupMenu(POPUP_NUMBER.GoToCS, POPUP_TYPE.OK, 0, 1, POPUP_REQ_LOCALE.MAIN_MENU, string.Empty, string.Empty, true);
				Engine.Run(2);
				Assert.StartsWith("ダイヤの付与に失敗しました。", Engine.Find<UILabel>("Message").text);
				Object.FindObjectOfType<PopupGoToCS>().OnClickGoToCS();
				Assert.Equal(POPUP_NUMBER.NONE, popups.popupNum);

				// The achievements, as UI_CombatPlace.OnClickAcieveButton opens them.
				popups.SetPopupMenu(POPUP_NUMBER.ACHV_LIST, POPUP_TYPE.OK, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU);
				Engine.Run(2);
				Assert.Equal("PopupAchieveMission(Clone)", popups.popupWindowRoot.transform.GetChild(0).name);
				Object.FindObjectOfType<Popup_OK>().OnClickYes();
				Assert.Equal(POPUP_NUMBER.NONE, popups.popupNum);

				// Community is not made yet: DEVELOP, closed by a touch.
				Object.FindObjectOfType<UI_MainMenu>().OnClickCommunity();
				Engine.Run(1);
				Assert.Equal(POPUP_NUMBER.DEVELOP, popups.popupNum);
				Assert.Equal("準備中です。", popups.popupContext);
				TalkTests.TouchToClose();
				Assert.Equal(POPUP_NUMBER.NONE, popups.popupNum);
			}
		}


		[Fact]
		public void ClosedContentsSayTheirLevelAndAMissionsLevelUpOpensThem()
		{
			using (new GameServer(LevelUpAnswers(2, 5, 600)))
			{
				TalkTests.MainMenu();
				UI_MainMenu menu = Object.FindObjectOfType<UI_MainMenu>();
				PopupWinManager popups = MonoSingleton<PopupWinManager>.instance;
				menu.OnSubMenu1_5_Click();
				Assert.Equal(POPUP_NUMBER.CLOSED_CONTENTS1, popups.popupNum);
				Assert.Equal(popups.GetPopupContext("CONTENTS_GUILD"), popups.popupContext);
				TalkTests.TouchToClose();
				Assert.Equal(POPUP_NUMBER.NONE, popups.popupNum);
				menu.OnSubMenu1_3_Click();
				Assert.Equal(POPUP_NUMBER.CLOSED_CONTENTS2, popups.popupNum);
				Assert.Equal(popups.GetPopupContext("CONTENTS_PATROL"), popups.popupContext);
				TalkTests.TouchToClose();
				Assert.Null(Object.FindObjectOfType<UI_SubMenu1_3>());

				// A mission received lifts the commander from level 2 to 5: the level-up, then the patrol and the guild open.
				menu.OnSubMenu1_1_Click();
				Assert.True(Engine.WaitUntil(() => menu.menuPageObj[0].activeSelf, 10));
				TalkTests.CloseTipTalk(3);
				Row(menu, 0).OnClickComplete();
				Assert.True(Engine.WaitUntil(() => Object.FindObjectOfType<PopupUserLevelUp>() != null, 10));
				Engine.Run(2);
				Assert.Equal("5", Object.FindObjectOfType<PopupUserLevelUp>().NewLevelLabel.text);
				Object.FindObjectOfType<PopupUserLevelUp>().OnClickClosed();
				Assert.True(Engine.WaitUntil(() => popups.popupNum == POPUP_NUMBER.COMMON_ITEM_REWARD, 10));
				Engine.Run(2);
				Object.FindObjectOfType<PopupDiscoverEnd>().OnClickClose();
				Assert.True(Engine.WaitUntil(() => Object.FindObjectOfType<PopupNewContents>() != null, 10));
				Engine.Run(2);
				PopupNewContents contents = Object.FindObjectOfType<PopupNewContents>();
				Assert.True(contents.IconObjs[1].activeSelf);
				Assert.False(contents.IconObjs[0].activeSelf);
				Assert.True(MonoSingleton<MainMenuManager>.instance.isPatrolOpen());
				Assert.True(MonoSingleton<MainMenuManager>.instance.isGuildOpen());
				contents.ClickCloseBtn();
				Assert.Equal(POPUP_NUMBER.NONE, popups.popupNum);
			}
		}

		// At level 4 the guild is open and the patrol is not: a mission that lifts the commander to 7 opens the patrol.
		[Fact]
		public void AMissionsLevelUpToSevenOpensThePatrolBesideTheOpenGuild()
		{
			using (new GameServer(LevelUpAnswers(4, 7, 900)))
			{
				UI_MainMenu menu = OpenMissions();
				Assert.False(MonoSingleton<MainMenuManager>.instance.isPatrolOpen());
				Row(menu, 0).OnClickComplete();
				Assert.True(Engine.WaitUntil(() => Object.FindObjectOfType<PopupUserLevelUp>() != null, 10));
				Engine.Run(2);
				Object.FindObjectOfType<PopupUserLevelUp>().OnClickClosed();
				Assert.True(Engine.WaitUntil(() => MonoSingleton<PopupWinManager>.instance.popupNum == POPUP_NUMBER.COMMON_ITEM_REWARD, 10));
				Engine.Run(2);
				Object.FindObjectOfType<PopupDiscoverEnd>().OnClickClose();
				Assert.True(Engine.WaitUntil(() => Object.FindObjectOfType<PopupNewContents>() != null, 10));
				Assert.True(MonoSingleton<MainMenuManager>.instance.isPatrolOpen());
				Assert.True(MonoSingleton<MainMenuManager>.instance.isGuildOpen());
			}
		}
	}
}
