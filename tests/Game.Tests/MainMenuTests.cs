using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class MainMenuTests
	{
		static UI_MainMenu Menu { get { return Object.FindObjectOfType<UI_MainMenu>(); } }
		static MainMenuManager Manager { get { return MonoSingleton<MainMenuManager>.instance; } }
		static PopupWinManager Popups { get { return MonoSingleton<PopupWinManager>.instance; } }

		// From the start to the command centre: the log-on, the login bonus received, no popup left.
		internal static void ToCommandCenter()
		{
			StartTests.LogOnToMainMenu();
			Object.FindObjectOfType<PopupLoginBonus>().OnClickRecieveBonus();
			Assert.True(Engine.WaitUntil(() => !Popups.GetPopupSet(), 10));
			for (int i = 0; i < Popups.informInfoPopupView.Length; i++) Popups.informInfoPopupView[i] = 1;
		}

		static bool Open(string screen) { return GameObject.Find(screen) != null; }

		// Runs until the answers are in and the buttons take touches again.
		internal static void Settle()
		{
			Engine.Run(2);
			Assert.True(Engine.WaitUntil(() => !Popups.GetPopupSet(), 10));
		}

		[Fact]
		public void BottomAndSideButtonsOpenTheirScreensAndBackReturnsToTheCommandCenter()
		{
			using (new GameServer())
			{
				ToCommandCenter();
				Assert.Equal(MAIN_MENU.COMMAND_CENTER, Manager.currMenuState);

				Menu.GoPlan();
				Settle();
				Assert.True(Open("UI_Event"));
				Assert.Equal(MAIN_MENU.EVENT, Manager.currMenuState);
				Assert.False(Menu.commCharacObj.activeSelf);
				Assert.False(Menu.topMenuRoot.activeSelf);

				Menu.GoCommander();
				Settle();
				Assert.False(Open("UI_Event"));
				Assert.Equal(MAIN_MENU.COMMAND_CENTER, Manager.currMenuState);
				Assert.True(Menu.commCharacObj.activeSelf);
				Assert.True(Menu.topMenuRoot.activeSelf);

				Menu.OnSubMenu1_2_Click();
				Settle();
				Assert.True(Open("UI_Sub1_2"));
				Assert.Equal(MAIN_MENU.SUB_MENU_1_2, Manager.currMenuState);
				Object.FindObjectOfType<UI_SubMenu1_2>().OnClickBackSubMenu();
				Settle();
				Assert.False(Open("UI_Sub1_2"));
				Assert.Equal(MAIN_MENU.COMMAND_CENTER, Manager.currMenuState);
				Assert.True(Menu.rightSubMenuRoot[0].activeSelf);
			}
		}
	}
}
