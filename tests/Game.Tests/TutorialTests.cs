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

		// A touch of the live object whose path ends in that name (its collider's object), as the host's touch does.
		static void Press(string name)
		{
			Engine.WaitForAnswer();
			GameObject target = null;
			foreach (Collider c in Object.FindObjectsOfType<Collider>())
				if (c.name == name && c.enabled) target = c.gameObject;
			Assert.NotNull(target);
			UICamera.Touch(target);
			Engine.Run(2);
		}

		// A drag over UI_Manager's camera (portrait, 10 high, on the 1280x720 screen) from one world point to another.
		static void Drag(float x1, float y1, float x2, float y2)
		{
			Input.SetMousePosition((x1 / 5f * 720f / 1280f + 1f) * 640f, (y1 / 5f + 1f) * 360f);
			Input.SetKey(KeyCode.Mouse0, true);
			Engine.Run(2);
			Input.SetMousePosition((x2 / 5f * 720f / 1280f + 1f) * 640f, (y2 / 5f + 1f) * 360f);
			Engine.Run(2);
			Input.SetKey(KeyCode.Mouse0, false);
			Engine.Run(2);
			Input.SetMousePosition(640f, 360f);
		}

		// The game server's user with that tutorial step.
		static string UserAtStep(int tute)
		{
			string answers = System.IO.File.ReadAllText(System.IO.Path.Combine(GameServer.RepoRoot(), "stubs", "gameserver", "answers.json"));
			System.Text.Json.Nodes.JsonNode user = System.Text.Json.Nodes.JsonNode.Parse(answers)["C_GET_USER_GAME_DATA"].DeepClone();
			user["tute"] = tute;
			return new System.Text.Json.Nodes.JsonObject { ["C_GET_USER_GAME_DATA"] = user }.ToJsonString();
		}

		// From the gacha button to the deck page (PHASE_7): the five cards by touches, then their talk.
		static void ToTheDeckPage()
		{
			Press("1GachaBtn");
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
				Press("1GachaBtn");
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
				Press("StartButton");
				Assert.Equal(T_PHASE_NUM.PHASE_7, Tutorial.phaseNum);
				Assert.Equal("AutoSetButton", MonoSingleton<SysDataMgr>.instance.currEnableClickObjName);
				Press("AutoSetButton");
				Assert.Equal(T_PHASE_NUM.PHASE_8, Tutorial.phaseNum);
				Assert.True(Tutorial.sceneTalkObj.activeSelf);
				Engine.Run(90);
				Assert.Equal("部隊を編成しましょう。", Tutorial.sceneTalkObj.GetComponent<UI_ScenarioMod>().talkLbl.text);
			}
		}

		// The deck talk leads through the set button (C_SET_TEAM_INFO), the supporter slot (its list) and the
		// supporter's pick back into the talk, whose end leaves the start button: the tutorial battle (5.GameScene) opens
		// with its first talk (phase5), whose end starts the battle; its next talk (phase6) asks for a skill (PHASE_25).
		// The first character dragged onto the third starts the turns; a touch of another button than the one the
		// phase allows does nothing; the character's slot, its skill and the skill ball lead the battle to its win,
		// which sends the tutorial's second step; then the super gacha's draw sends the third.
		[Fact]
		public void TheFirstBattleGoesThroughTheDragAndTheSkillToItsWinAndTheSuperGacha()
		{
			using (new GameServer(more: "answers-newplayer.json"))
			{
				TutorialOnTheMainMenu();
				TalkToItsEnd();
				TalkToItsEnd();
				ToTheDeckPage();
				Press("AutoSetButton");
				Engine.Run(90);
				TalkTests.Touch();
				Assert.False(Tutorial.sceneTalkObj.activeSelf);
				Assert.True(Popups.GetPopupSet());
				Assert.Equal("SetOKButton", MonoSingleton<SysDataMgr>.instance.currEnableClickObjName);
				Press("SetOKButton");
				Assert.True(Engine.WaitUntil(() => Tutorial.sceneTalkObj.activeSelf, 10));
				Assert.Equal("C_SET_TEAM_INFO", MonoSingleton<NetServiceMgr>.instance.currProtocol);
				Engine.Run(90);
				TalkTests.Touch();
				Press("5");
				TalkToItsEnd();
				Assert.Equal(T_PHASE_NUM.PHASE_10, Tutorial.phaseNum);

				Assert.True(Popups.GetPopupSet());
				Assert.Equal("2.Button", MonoSingleton<SysDataMgr>.instance.currEnableClickObjName);
				Press("2.Button");
				Assert.True(Engine.WaitUntil(() => Tutorial.phaseNum == T_PHASE_NUM.PHASE_11, 10));
				Assert.Equal("C_GUILD_SUPPORT_LIST_RET", MonoSingleton<NetServiceMgr>.instance.currProtocol);
				// The supporter's pick: the select button of the list's row (the tutorial's own supporter, the HQ's card).
				Assert.True(Engine.WaitUntil(() => GameObject.Find("FSelButton") != null, 10));
				Press("FSelButton");
				Assert.Equal(100051, MonoSingleton<NetServiceMgr>.instance.myDeckInfo.characDeckID[SetDeckSystem.setDeckNumber, 5]);
				Assert.True(Engine.RunUntil(() => Tutorial.sceneTalkObj.activeSelf, 2));
				TalkToItsEnd();
				Assert.Equal(T_PHASE_NUM.PHASE_12, Tutorial.phaseNum);

				Press("StartButton");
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

				BattleMgr battle = MonoSingleton<BattleMgr>.instance;
				string first = battle.characStatus[0].id, third = battle.characStatus[2].id;
				Drag(-2.1f, -3.6f, 0.7f, -3.6f);
				Assert.Equal(T_PHASE_NUM.PHASE_26, Tutorial.phaseNum);
				Assert.True(Engine.RunUntil(() => Tutorial.sceneTalkObj.activeSelf, 30));
				Assert.Equal(T_PHASE_NUM.PHASE_27, Tutorial.phaseNum);
				Assert.Equal(third, battle.characStatus[0].id);
				Assert.Equal(first, battle.characStatus[2].id);
				TalkToItsEnd();
				Assert.Equal(T_PHASE_NUM.PHASE_28, Tutorial.phaseNum);
				Press("Sk1");
				Assert.Equal(T_PHASE_NUM.PHASE_28, Tutorial.phaseNum);
				Press("CharacSlot1");
				Assert.Equal(T_PHASE_NUM.PHASE_29, Tutorial.phaseNum);
				Assert.True(Engine.RunUntil(() => Tutorial.sceneTalkObj.activeSelf, 30));
				Assert.Equal(T_PHASE_NUM.PHASE_30, Tutorial.phaseNum);
				Assert.Equal(100, battle.characStatus[0].skillGage);
				TalkToItsEnd();
				Press("Sk1");
				Assert.Equal(T_PHASE_NUM.PHASE_32, Tutorial.phaseNum);
				Assert.True(Engine.RunUntil(() => Tutorial.sceneTalkObj.activeSelf, 30));
				Assert.Equal(T_PHASE_NUM.PHASE_32_1, Tutorial.phaseNum);
				TalkToItsEnd();
				Assert.Equal(T_PHASE_NUM.PHASE_32_2, Tutorial.phaseNum);
				Press("0_11");
				Assert.True(Engine.RunUntil(() => Tutorial.sceneTalkObj.activeSelf, 30));
				TalkToItsEnd();
				Assert.Equal(T_PHASE_NUM.PHASE_32_3, Tutorial.phaseNum);
				Assert.True(Engine.WaitUntil(() => Tutorial.phaseNum == T_PHASE_NUM.PHASE_35, 40));
				Assert.Equal(2, MonoSingleton<NetServiceMgr>.instance.userData.tute);
				Assert.True(battle.resultPanelObj.activeSelf);
				Assert.True(battle.ret_WinObj.activeSelf);

				// Back on the main menu (the scene's own manager), the super gacha's talk and its draw over the gacha page.
				Engine.Run(60);
				battle.OnClickReturnMainMenu();
				Assert.True(Engine.WaitUntil(() => Tutorial.sceneTalkObj.activeSelf, 10));
				TalkToItsEnd();
				Assert.True(Engine.WaitUntil(() => Application.loadedLevelName == "3.MainMenu" && Tutorial.phaseNum == T_PHASE_NUM.PHASE_41, 20));
				Engine.Run(60);
				GameObject payment = GameObject.Find("PaymentBtnGroup");
				Press("1GachaBtn");
				Assert.True(Engine.WaitUntil(() => Object.FindObjectOfType<UI_GetCha>() != null, 10));
				Assert.Equal(3, MonoSingleton<NetServiceMgr>.instance.userData.tute);
				Assert.False(payment.activeSelf);
			}
		}

		// The device's and the server's step (a player who left the tutorial there), started again up to the title's touch.
		static void StartAtStep(int tute)
		{
			string device = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "game-tests-" + System.Guid.NewGuid().ToString("N"));
			System.IO.Directory.CreateDirectory(device);
			System.IO.File.WriteAllBytes(System.IO.Path.Combine(device, "TAXU7TFOO.dat"), new byte[] { (byte)tute, 0, 0, 0 });
			Engine.SameData = device;
			try { StartTests.DownloadAndAnswerVoiceQuestion(); }
			finally { Engine.SameData = null; }
			Assert.True(Engine.WaitUntil(() => MonoSingleton<SysDataMgr>.instance.startTitleScene, 20));
			TalkTests.Touch();
		}

		// Back after the super gacha (step 3): the deck page with the first place to touch; its list's cards
		// fill the five places by touches and its OK goes on to the set button, the start, the supporter's select button
		// and the control battle (C_CONTROL_START), whose speed button starts it; the boss caught by taps, its talks end
		// in the fourth step and the win with card 100117.
		[Fact]
		public void TheSecondDeckAndTheControlBattleWithItsCatch()
		{
			using (new GameServer(UserAtStep(3)))
			{
				StartAtStep(3);
				Assert.True(Engine.WaitUntil(() => Application.loadedLevelName == "3.MainMenu" && Tutorial.phaseNum == T_PHASE_NUM.PHASE_45, 20));
				Engine.Run(30);
				Press("StartButton");
				Assert.Null(Object.FindObjectOfType<PopupDeckSet>());
				Press("0");
				Assert.NotNull(Object.FindObjectOfType<PopupDeckSet>());
				Press("OkButton");
				Assert.Equal(T_PHASE_NUM.PHASE_45, Tutorial.phaseNum);
				foreach (string row in new[] { "0", "2", "3", "4", "5" })
					UICamera.Touch(Object.FindObjectOfType<PopupDeckSet>().transform.Find("listPanel/" + row).gameObject);
				Press("OkButton");
				Assert.True(Engine.RunUntil(() => Tutorial.phaseNum == T_PHASE_NUM.PHASE_51, 5));
				NetServiceMgr net = MonoSingleton<NetServiceMgr>.instance;
				Assert.True(Engine.WaitUntil(() => net.state != NET_STATE.SENDED && net.state != NET_STATE.RECVED, 10));
				Engine.Run(30);
				Press("SetOKButton");
				Assert.True(Engine.WaitUntil(() => Tutorial.sceneTalkObj.activeSelf, 10));
				TalkToItsEnd();
				Assert.Equal(T_PHASE_NUM.PHASE_53, Tutorial.phaseNum);
				Press("StartButton");
				Assert.True(Engine.WaitUntil(() => Tutorial.phaseNum == T_PHASE_NUM.PHASE_54 && GameObject.Find("FSelButton") != null, 10));
				Press("FSelButton");
				Assert.True(Engine.RunUntil(() => Tutorial.phaseNum == T_PHASE_NUM.PHASE_55, 2));
				Press("StartButton");
				Assert.True(Engine.WaitUntil(() => Application.loadedLevelName == "5.GameScene" && Tutorial.sceneTalkObj.activeSelf, 30));
				Assert.Equal(BATTLE_MODE.COTROL, MonoSingleton<SysDataMgr>.instance.battleMode);
				TalkToItsEnd();
				Assert.True(Engine.RunUntil(() => Tutorial.phaseNum == T_PHASE_NUM.PHASE_63, 5));
				Press("OptButton");
				Assert.Equal(T_PHASE_NUM.PHASE_63, Tutorial.phaseNum);
				Press("SpeedButton");
				Assert.True(Engine.WaitUntil(() => Object.FindObjectOfType<UI_CatchMode>() != null && Tutorial.sceneTalkObj.activeSelf, 90));
				TalkToItsEnd();
				for (int tap = 0; tap < 10; tap++)
					Press("readyObj");
				Assert.Equal(T_PHASE_NUM.PHASE_66, Tutorial.phaseNum);
				// the caught boss's talk goes on into the last (phaseCtr2, phaseCtr3)
				TalkToItsEnd();
				Assert.Equal(T_PHASE_NUM.PHASE_67, Tutorial.phaseNum);
				BattleMgr battle = MonoSingleton<BattleMgr>.instance;
				Assert.True(Engine.WaitUntil(() => battle.ret_WinObj.activeSelf, 20));
				Assert.Equal(4, MonoSingleton<NetServiceMgr>.instance.userData.tute);
				Assert.True(System.Array.Exists(MonoSingleton<NetServiceMgr>.instance.myCardDeck, c => c != null && c.id == 100117));
			}
		}

		// Back after the control battle (step 4): the boss area's talk (phaseBig1), the deck page's auto set, the supporter
		// and the battle, whose big boss appears in the third wave; beaten, it sends the fifth step, whose three cards the
		// win shows. Its talk (phaseBig2) leads to the commander page's talk (phaseComm1); its buttons lead to the last
		// talk (phaseComm2), whose end sends the sixth step: the rewards, the name change's opening, then the tutorial is
		// over and the week's login bonus shows.
		[Fact]
		public void TheBossAreaAndTheCommanderPageLeadToTheLastTalkTheRewardsAndTheEndOfTheTutorial()
		{
			using (new GameServer(UserAtStep(4)))
			{
				StartAtStep(4);
				Assert.True(Engine.WaitUntil(() => Application.loadedLevelName == "3.MainMenu" && Tutorial.sceneTalkObj != null && Tutorial.sceneTalkObj.activeSelf, 20));
				Assert.Equal(T_PHASE_NUM.PHASE_81, Tutorial.phaseNum);
				TalkToItsEnd();
				Engine.Run(60);
				Press("AutoSetButton");
				Engine.Run(60);
				Press("SetOKButton");
				Press("2.Button");
				Assert.True(Engine.WaitUntil(() => GameObject.Find("FSelButton") != null, 10));
				Press("FSelButton");
				Press("StartButton");
				Assert.True(Engine.WaitUntil(() => Application.loadedLevelName == "5.GameScene", 30));
				BattleMgr battle = MonoSingleton<BattleMgr>.instance;
				Assert.True(Engine.WaitUntil(() => battle.ret_WinObj.activeSelf, 300));
				Assert.Equal(5, MonoSingleton<NetServiceMgr>.instance.userData.tute);
				Assert.Equal(new[] { 100006, 100007, 100008 }, MonoSingleton<NetServiceMgr>.instance.tutoRw_ID);
				Engine.Run(60);
				battle.OnClickReturnMainMenu();
				Assert.True(Engine.WaitUntil(() => Tutorial.sceneTalkObj.activeSelf, 10));
				Assert.Equal(T_PHASE_NUM.PHASE_86, Tutorial.phaseNum);
				TalkToItsEnd();
				Assert.True(Engine.WaitUntil(() => Application.loadedLevelName == "3.MainMenu" && Tutorial.sceneTalkObj.activeSelf, 20));
				Assert.Equal(T_PHASE_NUM.PHASE_90, Tutorial.phaseNum);
				TalkToItsEnd();
				Press("Button4");
				Assert.Equal(T_PHASE_NUM.PHASE_92, Tutorial.phaseNum);
				Press("Button1");
				Press("Button2");
				Press("ClrButton");
				Assert.Equal(T_PHASE_NUM.PHASE_95, Tutorial.phaseNum);
				Press("ClrButton");
				Assert.True(Engine.RunUntil(() => Tutorial.sceneTalkObj.activeSelf, 2));
				Assert.Equal(T_PHASE_NUM.PHASE_96, Tutorial.phaseNum);
				TalkToItsEnd();
				Assert.True(Engine.WaitUntil(() => Popups.popupNum == POPUP_NUMBER.COMMON_ITEM_REWARD, 10));
				Assert.Equal(6, MonoSingleton<NetServiceMgr>.instance.userData.tute);
				Assert.Equal(T_PHASE_NUM.PHASE_98, Tutorial.phaseNum);

				Object.FindObjectOfType<PopupDiscoverEnd>().OnClickClose();
				Engine.Run(2);
				Assert.Equal(POPUP_NUMBER.NAME_CHANGE_OPEN, Popups.popupNum);
				TalkTests.TouchToClose();
				Assert.True(Engine.RunUntil(() => Object.FindObjectOfType<PopupLoginBonus>() != null, 5));
				Assert.True(MonoSingleton<SysDataMgr>.instance.phaseEnd);
				Assert.False(MonoSingleton<SysDataMgr>.instance.CheckTutorial());
			}
		}

		// The gacha button's first step is saved on the device: started again there, the player resumes at the phase
		// its step says (the deck page, PHASE_7); on a device that saved no step, the server's step is reset instead.
		[Fact]
		public void AStartOfTheSamePlayerAgainResumesAtItsStep()
		{
			string device;
			using (new GameServer(more: "answers-newplayer.json"))
			{
				TutorialOnTheMainMenu();
				device = System.Environment.GetEnvironmentVariable("GAME_DATA_DIR");
				TalkToItsEnd();
				Press("1GachaBtn");
				Assert.True(Engine.WaitUntil(() => Tutorial.phaseNum == T_PHASE_NUM.PHASE_4, 10));
			}
			using (new GameServer(UserAtStep(1)))
			{
				StartTests.StartAgainOnThisDevice(device);
				Assert.True(Engine.WaitUntil(() => Tutorial.phaseNum == T_PHASE_NUM.PHASE_7, 20));
				Assert.Equal(1, MonoSingleton<NetServiceMgr>.instance.userData.tute);
				Assert.Equal(4, MonoSingleton<MainMenuManager>.instance.combatPlaceSubPageNum);
				Engine.Run(60);
				Press("AutoSetButton");
				Assert.Equal(T_PHASE_NUM.PHASE_8, Tutorial.phaseNum);
			}
			using (new GameServer(UserAtStep(1)))
			{
				StartTests.DownloadAndAnswerVoiceQuestion();
				Assert.True(Engine.WaitUntil(() => MonoSingleton<SysDataMgr>.instance.startTitleScene, 20));
				Assert.Equal(0, MonoSingleton<NetServiceMgr>.instance.userData.tute);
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
