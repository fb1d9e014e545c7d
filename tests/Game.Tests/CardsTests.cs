using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class CardsTests
	{
		static MainMenuManager Menu { get { return MonoSingleton<MainMenuManager>.instance; } }
		static NetServiceMgr Net { get { return MonoSingleton<NetServiceMgr>.instance; } }
		static PopupWinManager Popups { get { return MonoSingleton<PopupWinManager>.instance; } }

		// Logs on, takes the login bonus and closes its notice: the main menu waits for a touch.
		internal static void MainMenuReady()
		{
			StartTests.LogOnToMainMenu();
			Object.FindObjectOfType<PopupLoginBonus>().OnClickRecieveBonus();
			Engine.Run(2);
			Object.FindObjectOfType<Popup_OK>().OnClickYes();
			Engine.Run(2);
			Assert.Equal(POPUP_NUMBER.NONE, Popups.popupNum);
		}

		[Fact]
		public void Scratch()
		{
			using (new GameServer())
			{
				MainMenuReady();
				Menu.ChangeMenuState(Menu.currMenuState, MAIN_MENU.CHARACTER_INFO, false, true);
				Engine.WaitUntil(() => false, 2);
				Object.FindObjectOfType<CardMaker>().OnClickCharacDetail();
				Engine.WaitUntil(() => false, 2);
				foreach (GameObject g in Object.FindObjectsOfType<GameObject>()) if (g.transform.root.name == "UI_CharacInfo" || g.transform.root.name == "PopupWinManager") System.Console.WriteLine(g.name + " " + string.Join(",", g.GetComponents<Component>().Select(c => c.GetType().Name + (c is UILabel ? "=" + ((UILabel)c).text : ""))));
			}
		}
	}
}
