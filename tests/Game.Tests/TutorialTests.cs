using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class TutorialTests
	{
		static PopupWinManager Popups { get { return MonoSingleton<PopupWinManager>.instance; } }
		static TutorialMgr Tutorial { get { return MonoSingleton<TutorialMgr>.instance; } }

		// A new player past the prologue (skipped): the main menu with the tutorial's first talk open.
		static void TutorialOnTheMainMenu()
		{
			PrologueTests.NewPlayerAtTheTitle(false);
			TalkTests.Touch();
			Assert.True(Engine.WaitUntil(() => Application.loadedLevelName == "7.Prologue", 10));
			Engine.Run(2);
			Object.FindObjectOfType<UI_ScenarioMod>().OnClickSkip();
			Assert.True(Engine.WaitUntil(() => Application.loadedLevelName == "3.MainMenu", 10));
			Assert.True(Engine.WaitUntil(() => Tutorial.sceneTalkObj != null && Tutorial.sceneTalkObj.activeSelf, 10));
		}

		// Touches until the open talk closes (each line given time to be typed).
		static void TalkToItsEnd()
		{
			while (Tutorial.sceneTalkObj.activeSelf)
			{
				Engine.Run(90);
				TalkTests.Touch();
			}
			Engine.Run(2);
		}

		// The press that the cursor asks for: the game's event trigger names the touched object, then its handler runs.
		static void Press(string name, System.Action handler)
		{
			Engine.WaitForAnswer();
			MonoSingleton<SysDataMgr>.instance.eventTrigCickObjName = name;
			handler();
			Engine.Run(2);
		}

		// From the gacha button to the deck page (PHASE_7): the five cards by touches, then their talk.
		static void ToTheDeckPage()
		{
			Press("1GachaBtn", () => Assert.False(Popups.GetPopupSet()));
			Assert.True(Engine.WaitUntil(() => Tutorial.phaseNum == T_PHASE_NUM.PHASE_4, 10));
			Assert.Equal(5, MonoSingleton<NetServiceMgr>.instance.getChaMulti.Length);
			Assert.NotNull(GameObject.Find("UI_GetCha"));
			Assert.True(Engine.RunUntil(() => { TalkTests.Touch(); return Tutorial.sceneTalkObj.activeSelf; }, 60));
			Assert.Equal(T_PHASE_NUM.PHASE_5, Tutorial.phaseNum);
			TalkToItsEnd();
			Assert.True(Engine.RunUntil(() => Tutorial.phaseNum == T_PHASE_NUM.PHASE_7, 2));
			Assert.Equal(4, MonoSingleton<MainMenuManager>.instance.combatPlaceSubPageNum);
		}

		// After the prologue (skipped) the new player's main menu starts the tutorial: its first talk (phase2) moves on
		// by touches, opens the gacha on its fourth line and at its end leaves the gacha button to press (PHASE_3); the
		// press that the cursor asks for sends tute 1 to the server.
		[Fact]
		public void TheFirstPhaseTalksOpensTheGachaAndItsButtonSendsTheFirstStep()
		{
			using (new GameServer(more: "answers-newplayer.json"))
			{
				TutorialOnTheMainMenu();
				UI_ScenarioMod talk = Tutorial.sceneTalkObj.GetComponent<UI_ScenarioMod>();
				Assert.Equal(TALK_MODE.TUTORIAL, MonoSingleton<SysDataMgr>.instance.talkMode);
				Assert.Equal(T_PHASE_NUM.PHASE_2, Tutorial.phaseNum);
				Assert.True(Popups.GetPopupSet());

				for (int page = 0; page < 3; page++)
				{
					Engine.Run(90);
					Assert.Equal(page, talk.scenarioPageNum);
					TalkTests.Touch();
				}
				Assert.True(Engine.RunUntil(() => GameObject.Find("GachaPanel") != null, 2));
				Engine.Run(90);
				Assert.Equal("ここがガチャです。", talk.talkLbl.text);
				TalkTests.Touch();
				Engine.Run(90);
				TalkTests.Touch();
				Engine.Run(2);
				Assert.False(talk.gameObject.activeSelf);
				Assert.Equal(T_PHASE_NUM.PHASE_3, Tutorial.phaseNum);

				// Another button is refused; the gacha button (its name as the game's event trigger reports it) passes.
				Assert.True(Popups.GetPopupSet());
				Assert.Equal("1GachaBtn", MonoSingleton<SysDataMgr>.instance.currEnableClickObjName);
				MonoSingleton<SysDataMgr>.instance.eventTrigCickObjName = "1GachaBtn";
				Assert.False(Popups.GetPopupSet());
				Assert.Equal(1, MonoSingleton<NetServiceMgr>.instance.userData.tute);
				Assert.Equal("C_TUTE_RESULT", MonoSingleton<NetServiceMgr>.instance.currProtocol);
			}
		}

		// The gacha button's answer shows the five cards of the first deck (UI_GetCha) and goes on by touches; the next
		// talk (phase3) leads to the stage select's deck page, whose auto set button opens the deck talk (phase4).
		[Fact]
		public void TheGachaResultLeadsToTheDeckPageWhoseAutoSetOpensTheDeckTalk()
		{
			using (new GameServer(more: "answers-newplayer.json"))
			{
				TutorialOnTheMainMenu();
				TalkToItsEnd();
				TalkToItsEnd();
				ToTheDeckPage();
				UI_CombatPlace place = Object.FindObjectOfType<UI_CombatPlace>();
				Press("SetOKButton", place.OnClickAutoSetting);
				Assert.Equal(T_PHASE_NUM.PHASE_7, Tutorial.phaseNum);
				Assert.Equal("AutoSetButton", MonoSingleton<SysDataMgr>.instance.currEnableClickObjName);
				Press("AutoSetButton", place.OnClickAutoSetting);
				Assert.Equal(T_PHASE_NUM.PHASE_8, Tutorial.phaseNum);
				Assert.True(Tutorial.sceneTalkObj.activeSelf);
				Engine.Run(90);
				Assert.Equal("部隊を編成しましょう。", Tutorial.sceneTalkObj.GetComponent<UI_ScenarioMod>().talkLbl.text);
			}
		}

		// The deck talk leads through the set button (C_SET_TEAM_INFO), the supporter slot (its list) and the
		// supporter's pick back into the talk, whose end leaves the start button: the tutorial battle (5.GameScene) opens
		// with its first talk (phase5), whose end starts the battle; its next talk (phase6) asks for a skill (PHASE_25).
		[Fact]
		public void TheDeckTalkLeadsThroughTheSupporterToTheTutorialBattle()
		{
			using (new GameServer(more: "answers-newplayer.json"))
			{
				TutorialOnTheMainMenu();
				TalkToItsEnd();
				TalkToItsEnd();
				ToTheDeckPage();
				UI_CombatPlace place = Object.FindObjectOfType<UI_CombatPlace>();
				Press("AutoSetButton", place.OnClickAutoSetting);
				Engine.Run(90);
				TalkTests.Touch();
				Assert.False(Tutorial.sceneTalkObj.activeSelf);
				Assert.True(Popups.GetPopupSet());
				Assert.Equal("SetOKButton", MonoSingleton<SysDataMgr>.instance.currEnableClickObjName);
				Press("SetOKButton", place.OnClickSettingOk);
				Assert.True(Engine.WaitUntil(() => Tutorial.sceneTalkObj.activeSelf, 10));
				Assert.Equal("C_SET_TEAM_INFO", MonoSingleton<NetServiceMgr>.instance.currProtocol);
				Engine.Run(90);
				TalkTests.Touch();
				Press("5", place.OnClickDeckSet_5);
				TalkToItsEnd();
				Assert.Equal(T_PHASE_NUM.PHASE_10, Tutorial.phaseNum);

				Assert.True(Popups.GetPopupSet());
				Assert.Equal("2.Button", MonoSingleton<SysDataMgr>.instance.currEnableClickObjName);
				Press("2.Button", place.OnClickDeckIcon6);
				Assert.True(Engine.WaitUntil(() => Tutorial.phaseNum == T_PHASE_NUM.PHASE_11, 10));
				Assert.Equal("C_GUILD_SUPPORT_LIST_RET", MonoSingleton<NetServiceMgr>.instance.currProtocol);
				// The supporter's pick, as the list's item (not among the files) would do it.
				Press("FSelButton", () => Assert.False(Popups.GetPopupSet()));
				MonoSingleton<MainMenuManager>.instance.PushDeckCharacID(5, 100002, 0);
				MonoSingleton<MainMenuManager>.instance.resetSupCharacObj = true;
				Assert.True(Engine.RunUntil(() => Tutorial.sceneTalkObj.activeSelf, 2));
				TalkToItsEnd();
				Assert.Equal(T_PHASE_NUM.PHASE_12, Tutorial.phaseNum);

				Press("StartButton", place.OnStartButton);
				Assert.Equal(T_PHASE_NUM.PHASE_20, Tutorial.phaseNum);
				Assert.True(Engine.WaitUntil(() => Application.loadedLevelName == "5.GameScene" && Tutorial.sceneTalkObj.activeSelf, 20));
				Assert.Equal(T_PHASE_NUM.PHASE_22, Tutorial.phaseNum);
				Engine.Run(90);
				Assert.Equal("敵が現れました！", Tutorial.sceneTalkObj.GetComponent<UI_ScenarioMod>().talkLbl.text);
				TalkToItsEnd();
				Assert.True(Engine.WaitUntil(() => Tutorial.sceneTalkObj.activeSelf, 20));
				Assert.Equal(T_PHASE_NUM.PHASE_24, Tutorial.phaseNum);
				TalkToItsEnd();
				Assert.Equal(T_PHASE_NUM.PHASE_25, Tutorial.phaseNum);
			}
		}

		// The skip question: "no" goes back to the tutorial question and keeps the tutorial; "yes" ends it, so the
		// title leads straight to the main menu, which says so (TutorialAttention).
		[Fact]
		public void NoToTheSkipQuestionKeepsTheTutorialAndYesEndsIt()
		{
			using (new GameServer(more: "answers-newplayer.json"))
			{
				StartTests.DownloadAndAnswerVoiceQuestion();
				Assert.True(Engine.WaitUntil(() => Object.FindObjectOfType<PopupGamePlaySelect>() != null, 20));
				Object.FindObjectOfType<PopupGamePlaySelect>().OnClickNewGame();
				Engine.Run(2);
				Object.FindObjectOfType<PopupYesNo>().OnClickYes();
				Engine.Run(2);
				Object.FindObjectOfType<PopupTutorialQuestion>().OnClickSkip();
				Engine.Run(2);
				Assert.Equal(POPUP_NUMBER.TutorialSkip, Popups.popupNum);
				Assert.Equal("チュートリアルをスキップしますか？", Popups.popupContext);
				Object.FindObjectOfType<PopupYesNo>().OnClickNo();
				Engine.Run(2);
				Assert.Equal(POPUP_NUMBER.TutorialQuestion, Popups.popupNum);
				Assert.NotNull(Object.FindObjectOfType<PopupTutorialQuestion>());
				Assert.False(MonoSingleton<SysDataMgr>.instance.IsTutorialSkip);
				Assert.False(MonoSingleton<SysDataMgr>.instance.phaseEnd);

				Object.FindObjectOfType<PopupTutorialQuestion>().OnClickSkip();
				Engine.Run(2);
				Object.FindObjectOfType<PopupYesNo>().OnClickYes();
				Assert.True(MonoSingleton<SysDataMgr>.instance.IsTutorialSkip);
				Assert.True(MonoSingleton<SysDataMgr>.instance.phaseEnd);
				Assert.True(Engine.WaitUntil(() => MonoSingleton<SysDataMgr>.instance.startTitleScene, 20));
				Assert.True(Engine.WaitUntil(() => MonoSingleton<NetServiceMgr>.instance.userData.tute == 7, 10));
				TalkTests.Touch();
				Assert.True(Engine.WaitUntil(() => Object.FindObjectOfType<Popup_OK>() != null, 10));
				Assert.Equal("3.MainMenu", Application.loadedLevelName);
				Assert.Equal(POPUP_NUMBER.TutorialAttention, Popups.popupNum);
				Assert.False(MonoSingleton<SysDataMgr>.instance.CheckTutorial());
			}
		}
	}
}
