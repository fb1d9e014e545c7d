using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class StartTests
	{
		static InitDownLoad Down { get { return Object.FindObjectOfType<InitDownLoad>(); } }

		// 1.InitScene: the touch starts the bundle download; the voice question is answered "later"; the game connects.
		internal static void DownloadAndAnswerVoiceQuestion()
		{
			Engine.Load("1.InitScene");
			Engine.Run(30);
			Down.StartDownLoad();
			Assert.True(Down.backDownRoot.activeSelf);
			Assert.Contains(Down.tipLbl.text, MonoSingleton<MasterManager>.instance.GameTips);
			Assert.True(Engine.RunUntil(() => Down.voicePopupObj.activeSelf, 10));
			Down.OnClickBack();
		}

		// From the start to 3.MainMenu, with the game server already up: the download, the log-on and the touch on the
		// title, until the login bonus shows.
		internal static void LogOnToMainMenu()
		{
			DownloadAndAnswerVoiceQuestion();
			Assert.True(Engine.WaitUntil(() => MonoSingleton<SysDataMgr>.instance.startTitleScene, 60));
			Input.SetKey(KeyCode.Mouse0, true);
			Engine.Run(2);
			Input.SetKey(KeyCode.Mouse0, false);
			Assert.True(Engine.WaitUntil(() => Object.FindObjectOfType<PopupLoginBonus>() != null, 60));
		}

		// The game started anew on that device: its bundles are in, so the touch goes on to the title, and the title's touch.
		internal static void StartAgainOnThisDevice(string device)
		{
			Engine.SameData = device;
			try { Engine.Load("1.InitScene"); }
			finally { Engine.SameData = null; }
			Engine.Run(30);
			Object.FindObjectOfType<InitDownLoad>().StartDownLoad();
			Assert.True(Engine.WaitUntil(() => MonoSingleton<SysDataMgr>.instance.startTitleScene, 20));
			TalkTests.Touch();
		}

		[Fact]
		public void BundlesComeInThenTheTitleShowsItsVersionTextureAndUser()
		{
			using (new GameServer())
			{
				DownloadAndAnswerVoiceQuestion();
				Assert.True(Engine.WaitUntil(() => MonoSingleton<SysDataMgr>.instance.startTitleScene, 60));
				Engine.Run(2);
			}
			UI_Title title = Object.FindObjectOfType<UI_Title>();
			Assert.Equal("2.Title", Application.loadedLevelName);
			Assert.Equal("1.0", title.verLbl.text);
			Assert.Equal("ID:10000001", title.userIDLabel.text);
			Assert.False(title.logOnObj.activeSelf);
		}

		[Fact]
		public void WithNoServerTheTitleShowsNetError()
		{
			System.Environment.SetEnvironmentVariable("GAME_SERVER_URL", "http://127.0.0.1:9");
			try
			{
				DownloadAndAnswerVoiceQuestion();
				PopupWinManager popups = MonoSingleton<PopupWinManager>.instance;
				Assert.True(Engine.WaitUntil(() => popups.popupNum == POPUP_NUMBER.NET_ERROR, 10));
				Engine.Run(1);
				Assert.Equal(popups.GetPopupContext("NET_ERROR_CONNECT"), popups.popupWindowRoot.GetComponentInChildren<PopupNotice>().textLbl.text);
				Assert.StartsWith("通信エラー", popups.popupContext);
			}
			finally { System.Environment.SetEnvironmentVariable("GAME_SERVER_URL", null); }
		}

		[Fact]
		public void NoticeHasOneTouchToCloseWhileQuestionWaitsForItsAnswer()
		{
			Engine.Load("1.InitScene");
			Engine.Run(3);
			PopupWinManager popups = MonoSingleton<PopupWinManager>.instance;

			popups.SetPopupMenu(POPUP_NUMBER.SERVER_NOT_BATTLE, POPUP_TYPE.TOUCH, 0, 0, POPUP_REQ_LOCALE.TITLE, string.Empty, "SERVER_NOT_BATTLE", true);
			Engine.Run(1);
			Assert.NotNull(popups.popupWindowRoot.GetComponentInChildren<PopupNotice>());
			Input.SetKey(KeyCode.Mouse0, true);
			Engine.Run(30);
			Input.SetKey(KeyCode.Mouse0, false);
			Assert.Equal(POPUP_NUMBER.NONE, popups.popupNum);
			Assert.Equal(0, popups.popupWindowRoot.transform.childCount);

			popups.SetPopupMenu(POPUP_NUMBER.GAME_EXIT, POPUP_TYPE.YES_NO, 0, 1, POPUP_REQ_LOCALE.TITLE, string.Empty, "GAME_EXIT", true);
			Engine.Run(1);
			PopupYesNo question = popups.popupWindowRoot.GetComponentInChildren<PopupYesNo>();
			Assert.Equal(popups.GetPopupContext("GAME_EXIT"), question.textLbl.text);
			Input.SetKey(KeyCode.Mouse0, true);
			Engine.Run(30);
			Input.SetKey(KeyCode.Mouse0, false);
			Assert.Equal(POPUP_NUMBER.GAME_EXIT, popups.popupNum);
			question.OnClickNo();
			Engine.Run(2);
			Assert.Equal(0, popups.popupWindowRoot.transform.childCount);
		}
	}
}
