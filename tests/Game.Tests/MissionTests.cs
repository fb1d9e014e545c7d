using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class MissionTests
	{
		static NetServiceMgr Net { get { return MonoSingleton<NetServiceMgr>.instance; } }

		// From the start to the main menu with the login bonus taken and its "received" popup closed.
		internal static void LogOnAndTakeTheLoginBonus()
		{
			StartTests.LogOnToMainMenu();
			Object.FindObjectOfType<PopupLoginBonus>().OnClickRecieveBonus();
			Engine.Run(2);
			Object.FindObjectOfType<PopupDiscoverEnd>().OnClickClose();
			Engine.Run(2);
		}

		static UI_MainMenu OpenMissions()
		{
			LogOnAndTakeTheLoginBonus();
			UI_MainMenu menu = Object.FindObjectOfType<UI_MainMenu>();
			menu.OnSubMenu1_1_Click();
			Assert.True(Engine.WaitUntil(() => menu.listPanel[0].transform.childCount == 8, 10));
			Engine.Run(2);
			return menu;
		}

		static MissionListItem Row(UI_MainMenu menu, int row)
		{
			return menu.listPanel[0].transform.Find(row.ToString()).GetComponent<MissionListItem>();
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
	}
}
