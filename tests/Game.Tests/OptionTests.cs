using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class OptionTests
	{
		static PopupWinManager Popups { get { return MonoSingleton<PopupWinManager>.instance; } }

		// The main menu's side button 1_6 opens the options; the first visit's tip talk is closed by touches.
		static UI_Option OpenOptions()
		{
			Object.FindObjectOfType<UI_MainMenu>().OnSubMenu1_6_Click();
			Assert.True(Engine.RunUntil(() => { TalkTests.Touch(); return Popups.popupNum == POPUP_NUMBER.NONE && !GameObject.Find("UI_ScenarioMod"); }, 30));
			Engine.Run(60);
			return Object.FindObjectOfType<UI_Option>();
		}

		static T Popup<T>() where T : Component { return Popups.popupWindowRoot.GetComponentInChildren<T>(); }

		[Fact]
		public void MusicTurnedOffStaysOffAfterARestart()
		{
			using (new GameServer())
			{
				TalkTests.MainMenu();
				AudioSource music = MonoSingleton<VoiceHandler>.instance.musicSource;
				Assert.True(Engine.RunUntil(() => music.isPlaying, 2));

				UI_Option option = OpenOptions();
				option.OnCheckBgm_Off();
				Assert.False(music.isPlaying);
				Assert.True(option.bgmOnOff[1].activeSelf);

				StartTests.StartAgainOnThisDevice(System.Environment.GetEnvironmentVariable("GAME_DATA_DIR"));
				Assert.True(Engine.WaitUntil(() => Object.FindObjectOfType<PopupLoginBonus>() != null, 20));
				Engine.Run(60);
				Assert.Equal(0, MonoSingleton<SysDataMgr>.instance.enableMusic);
				Assert.False(MonoSingleton<VoiceHandler>.instance.musicSource.isPlaying);
			}
		}

		[Fact]
		public void VoicesDownloadOnceAndTheButtonLocks()
		{
			using (new GameServer())
			{
				TalkTests.MainMenu();
				UI_Option option = OpenOptions();
				option.OnClickVoiceDownload();
				Engine.Run(1);
				Assert.NotNull(Popup<PopupBundleVoice>());
				Assert.True(Engine.RunUntil(() => Popup<PopupBundleVoice>() == null, 5));
				Assert.Equal(1, MonoSingleton<SysDataMgr>.instance.completeVoice);
				Assert.False(option.voiceDownBtn.enabled);

				option.OnClickVoiceDownload();
				Assert.Equal(POPUP_NUMBER.NONE, Popups.popupNum);
			}
		}

		// The account page shows the ID and code to copy; another account is loaded by its typed ID and the shown code,
		// and the game starts anew as on a new start, logged on as the loaded account.
		[Fact]
		public void TheAccountIsCopiedAndAnotherLoadedByItsIdAndCode()
		{
			using (new GameServer())
			{
				TalkTests.MainMenu();
				UI_Option option = OpenOptions();
				option.OnClickDeviceInterlock();
				Assert.Equal("10000001", option.infoLabel[0].text);
				option.OnClickCopyUserInfo();
				Assert.Equal("ID: 10000001\nPW: k7Qz2mPa9x", UniClipboard.GetText());
				Engine.Run(1);
				Assert.Equal(Popups.GetPopupContext("CODE_COPY_OK"), Popup<PopupNotice>().textLbl.text);
				TalkTests.TouchToClose();
				option.OnClickBackBtn();

				option.OnClickAccountConnect();
				Engine.Run(1);
				PopupGetPlayerData load = Popup<PopupGetPlayerData>();
				load.UserIDInput.value = "1234567890";
				load.UIDInput.value = option.infoLabel[1].text;
				load.OnClickLoad();
				Assert.True(Engine.WaitUntil(() => load.Page2.activeSelf, 10));
				Assert.Equal("Commander", load.lbl_ChkID.text);
				Assert.Equal("Lv : 10", load.lbl_ChkLV.text);
				load.OnClickYes();
				Assert.True(Engine.WaitUntil(() => Application.loadedLevelName == "1.InitScene", 10));
				Engine.Run(30);
				Object.FindObjectOfType<InitDownLoad>().StartDownLoad();
				Assert.True(Engine.WaitUntil(() => MonoSingleton<SysDataMgr>.instance.startTitleScene, 20));
				Engine.Run(2);
				Assert.Equal("ID:1234567890", Object.FindObjectOfType<UI_Title>().userIDLabel.text);
				Assert.Single(Object.FindObjectsOfType<AxisSocket>());
				TalkTests.Touch();
				Assert.True(Engine.WaitUntil(() => Object.FindObjectOfType<PopupLoginBonus>() != null, 20));
				Assert.Equal("3.MainMenu", Application.loadedLevelName);
			}
		}

		// The ID and code are checked before sending; an account that the server doesn't know is said so.
		[Fact]
		public void AWrongOrUnknownAccountIsRefused()
		{
			using (new GameServer("{\"C_RESTORE_USER_CHECK\": {\"body\": {\"ret\": -2}}}"))
			{
				TalkTests.MainMenu();
				OpenOptions().OnClickAccountConnect();
				Engine.Run(1);
				PopupGetPlayerData load = Popup<PopupGetPlayerData>();
				UILabel error = load.obj_errorLbl.GetComponentInChildren<UILabel>(true);
				load.OnClickLoad();
				Assert.Equal("アカウントIDを入力してください。", error.text);
				load.UserIDInput.value = "12345";
				load.OnClickLoad();
				Assert.Equal("アカウントIDを正しく入力してください。", error.text);
				load.UserIDInput.value = "1234567890";
				load.UIDInput.value = "short";
				load.OnClickLoad();
				Assert.Equal("認証コードを正しく入力してください。", error.text);

				load.UIDInput.value = "k7Qz2mPa9x";
				load.OnClickLoad();
				Assert.True(Engine.WaitUntil(() => error.text == "該当するアカウントが存在しません。", 10));
				Assert.False(load.Page2.activeSelf);
			}
		}

		// A device the server doesn't know: the title asks new game or load, and loading opens the same transfer popup.
		[Fact]
		public void AnUnknownDeviceChoosesAtTheTitleToLoadAGame()
		{
			using (new GameServer("{\"C_LOGON_AUTH\": {\"body\": {\"ret\": -1}}}"))
			{
				StartTests.DownloadAndAnswerVoiceQuestion();
				Assert.True(Engine.WaitUntil(() => Popup<PopupGamePlaySelect>() != null, 20));
				Popup<PopupGamePlaySelect>().OnClickLoadGame();
				Engine.Run(1);
				PopupGetPlayerData load = Popup<PopupGetPlayerData>();
				Assert.Equal(POPUP_NUMBER.GET_GAME_DATA, Popups.popupNum);
				load.OnClickBack();
				Engine.Run(1);
				Assert.NotNull(Popup<PopupGamePlaySelect>());
			}
		}
	}
}
