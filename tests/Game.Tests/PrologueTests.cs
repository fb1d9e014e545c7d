using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class PrologueTests
	{
		static PopupWinManager Popups { get { return MonoSingleton<PopupWinManager>.instance; } }

		// A new player (the server knows no account, its user data has tute 0) picks a new game and answers the
		// tutorial question (start, or skip) until the account is made and the title waits for its touch.
		internal static void NewPlayerAtTheTitle(bool skip)
		{
			StartTests.DownloadAndAnswerVoiceQuestion();
			Assert.True(Engine.WaitUntil(() => Object.FindObjectOfType<PopupGamePlaySelect>() != null, 20));
			Object.FindObjectOfType<PopupGamePlaySelect>().OnClickNewGame();
			Engine.Run(2);
			Object.FindObjectOfType<PopupYesNo>().OnClickYes();
			Engine.Run(2);
			if (skip) Object.FindObjectOfType<PopupTutorialQuestion>().OnClickSkip();
			else Object.FindObjectOfType<PopupTutorialQuestion>().OnClickStart();
			Engine.Run(2);
			Assert.Equal(skip ? POPUP_NUMBER.TutorialSkip : POPUP_NUMBER.TutorialStart, Popups.popupNum);
			Object.FindObjectOfType<PopupYesNo>().OnClickYes();
			Assert.True(Engine.WaitUntil(() => MonoSingleton<SysDataMgr>.instance.startTitleScene, 20));
			Assert.Equal(0, MonoSingleton<NetServiceMgr>.instance.userData.tute);
		}

		// The touch on the title takes a new player to the prologue, whose lines touches move on; its last goes to the
		// main menu.
		[Fact]
		public void NewPlayerSeesThePrologueLineByLineThenTheMainMenu()
		{
			using (new GameServer(more: "answers-newplayer.json"))
			{
				NewPlayerAtTheTitle(false);
				TalkTests.Touch();
				Assert.True(Engine.WaitUntil(() => Application.loadedLevelName == "7.Prologue", 10));
				UI_ScenarioMod talk = Object.FindObjectOfType<UI_ScenarioMod>();
				Assert.True(talk.skipBtnObj.activeSelf);
				string[] names = { "司令官", "副官", "戦姫", "司令官" };
				for (int i = 0; i < names.Length; i++)
				{
					Engine.Run(80);
					Assert.Equal(i, talk.scenarioPageNum);
					Assert.Equal(names[i], talk.nameLbl.text);
					TalkTests.Touch();
				}
				Assert.True(Engine.RunUntil(() => Application.loadedLevelName == "3.MainMenu", 2));
				Assert.Equal("2.Title", MonoSingleton<SysDataMgr>.instance.preLoadedSceneName);
			}
		}
	}
}
