using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class TalkTests
	{
		static PopupWinManager Popups { get { return MonoSingleton<PopupWinManager>.instance; } }

		// A touch of the screen: pressed for two frames, then released.
		internal static void Touch()
		{
			Engine.WaitForAnswer();
			Input.SetKey(KeyCode.Mouse0, true);
			Engine.Run(2);
			Input.SetKey(KeyCode.Mouse0, false);
			Engine.Run(2);
		}

		// A touch held a moment, which closes a TOUCH popup.
		internal static void TouchToClose()
		{
			Input.SetKey(KeyCode.Mouse0, true);
			Engine.Run(30);
			Input.SetKey(KeyCode.Mouse0, false);
			Engine.Run(2);
		}

		// A menu's first-visit tip talk: it opens within the given seconds, and touches close it.
		internal static void CloseTipTalk(float seconds = 2)
		{
			Assert.True(Engine.RunUntil(() => Object.FindObjectOfType<UI_ScenarioMod>() != null, seconds));
			for (int i = 0; i < 10 && Popups.popupNum == POPUP_NUMBER.INFORM_MODE; i++)
			{
				Engine.Run(40);
				Touch();
			}
			Assert.Equal(POPUP_NUMBER.NONE, Popups.popupNum);
		}

		// The main menu after the log-on, its login bonus received and closed.
		internal static void MainMenu()
		{
			StartTests.LogOnToMainMenu();
			Object.FindObjectOfType<PopupLoginBonus>().OnClickRecieveBonus();
			Engine.Run(2);
			Object.FindObjectOfType<PopupDiscoverEnd>().OnClickClose();
			Engine.Run(2);
		}

		// The first visit of the mail opens its tip talk: a touch while the line is typed shows it whole, the next
		// closes the talk; the tip is seen, so the next visit opens no talk.
		[Fact]
		public void FirstVisitOfMailOpensItsTipTalkWhichTouchesCloseOnlyOnce()
		{
			using (new GameServer())
			{
				MainMenu();
				Object.FindObjectOfType<UI_MainMenu>().OnClickMail();
				Assert.True(Engine.RunUntil(() => Object.FindObjectOfType<UI_ScenarioMod>() != null, 2));
				UI_ScenarioMod talk = Object.FindObjectOfType<UI_ScenarioMod>();
				Assert.Equal(POPUP_NUMBER.INFORM_MODE, Popups.popupNum);
				Assert.Equal(1, Popups.informInfoPopupView[(int)FIRST_IN_TIPS.MAIL]);
				string line = MonoSingleton<SysDataMgr>.instance.informTuto[(int)FIRST_IN_TIPS.MAIL].text;

				Engine.Run(40);
				Assert.NotEqual(line, talk.talkLbl.text);
				Touch();
				Assert.Equal(line, talk.talkLbl.text);
				Assert.Equal("司令官", talk.nameLbl.text);
				Assert.True(talk.gameObject.activeSelf);

				Engine.Run(40);
				Touch();
				Assert.False(talk.gameObject.activeSelf);
				Assert.Equal(POPUP_NUMBER.NONE, Popups.popupNum);

				Object.FindObjectOfType<UI_MainMenu>().OnClickMail();
				Engine.Run(5);
				Assert.False(talk.gameObject.activeSelf);
				Assert.Equal(POPUP_NUMBER.NONE, Popups.popupNum);
			}
		}
	}
}
