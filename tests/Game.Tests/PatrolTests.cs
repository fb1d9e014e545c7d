using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class PatrolTests
	{
		static NetServiceMgr Net { get { return MonoSingleton<NetServiceMgr>.instance; } }
		static PopupWinManager Popups { get { return MonoSingleton<PopupWinManager>.instance; } }

		// The main menu's patrol button: UI_Sub1_3 with the server's areas (1 ended, 2 under way, the others free).
		static UI_SubMenu1_3 OpenPatrol()
		{
			TalkTests.MainMenu();
			Object.FindObjectOfType<UI_MainMenu>().OnSubMenu1_3_Click();
			TalkTests.CloseTipTalk(3);
			return Object.FindObjectOfType<UI_SubMenu1_3>();
		}

		// A touch on an area of the map: its event trigger hands the area's name on.
		static void TouchArea(UI_SubMenu1_3 patrol, int area)
		{
			UICamera.Touch(patrol.mapSetTrans[area - 1].gameObject);
			Engine.Run(2);
		}

		[Fact]
		public void APatrolIsStartedAndAnEndedOneGivesItsResult()
		{
			using (new GameServer())
			{
				UI_SubMenu1_3 patrol = OpenPatrol();
				MainMenuManager menu = MonoSingleton<MainMenuManager>.instance;
				Assert.Equal("100001(Clone)", menu.reconSelecCharacObj[0].name);
				Assert.Equal("100002(Clone)", menu.reconSelecCharacObj[1].name);

				TouchArea(patrol, 3);
				PopupPatrol area = Object.FindObjectOfType<PopupPatrol>();
				Assert.Equal("巨大要塞", area.LocationName.text);
				Assert.Equal(" 4時間", area.TimeLabel.text);
				area.ClickStartPatrol();
				Engine.Run(2);
				Assert.NotNull(Object.FindObjectOfType<PopupDiscoverList>());
				// A touch on the row of the card on patrol in area 2 (slot 2) sends nothing; on the card in slot 3, the question.
				PopupDiscoverList list = Object.FindObjectOfType<PopupDiscoverList>();
				UICamera.Touch(CardsTests.Row(list, i => Net.myCardDeck[i].slot == 2));
				Engine.Run(2);
				Assert.Equal(POPUP_NUMBER.SELECT_RECON_CHARACTER, Popups.popupNum);
				UICamera.Touch(CardsTests.Row(list, i => Net.myCardDeck[i].slot == 3));
				Engine.Run(2);
				Assert.Equal(POPUP_NUMBER.CONFIRM_PATROL, Popups.popupNum);
				Object.FindObjectOfType<PopupYesNo>().OnClickYes();
				Assert.Equal(3, Net.discoverSelecSlot);
				Assert.True(Engine.WaitUntil(() => menu.reconSelecCharacObj[2] != null, 10));
				Assert.Equal("100003(Clone)", menu.reconSelecCharacObj[2].name);

				// The ended area: its card comes back with a found card (its options asked for) and an item.
				TouchArea(patrol, 1);
				Assert.True(Engine.WaitUntil(() => Object.FindObjectOfType<PopupPatrolResult>() != null, 10));
				Engine.Run(2);
				PopupPatrolResult result = Object.FindObjectOfType<PopupPatrolResult>();
				Assert.True(result.IconSprites[1].gameObject.activeSelf);
				Assert.False(result.IconSprites[2].gameObject.activeSelf);
				Assert.True(result.SuccHSpr.gameObject.activeSelf);
				Assert.Equal(0, Net.discoverArea[0].cardSlot);
				Assert.Equal(50300, Net.userProperty.gold);
				Assert.True(Net.CheckMyCardInvenSlot(6));
				result.ClickClose();
				Assert.Equal(POPUP_NUMBER.NONE, Popups.popupNum);

				// Back in the command center no ended area is left to mark.
				Engine.Run(2);
				patrol.OnClickBackSubMenu();
				Engine.Run(2);
				Assert.Null(Object.FindObjectOfType<UI_SubMenu1_3>());
				Assert.False(Object.FindObjectOfType<UI_MainMenu>().newDiscoverMark.activeSelf);
			}
		}

		[Fact]
		public void TheEndedAreaIsMarkedAndAnAreaUnderWayOrWithNoCardStartsNothing()
		{
			using (new GameServer())
			{
				UI_SubMenu1_3 patrol = OpenPatrol();
				Assert.True(Object.FindObjectOfType<UI_MainMenu>().newDiscoverMark.activeSelf);
				Assert.True(patrol.completeObj[0].activeSelf);
				Assert.False(patrol.completeObj[1].activeSelf);
				Assert.Matches("^0[78]:[0-5][0-9]:[0-5][0-9]$", patrol.remainTimeArea[1].text);
				Assert.False(patrol.remainTimeArea[3].gameObject.activeSelf);

				// Under way: its end time and the cash that ends it now; "no" sends nothing.
				TouchArea(patrol, 2);
				PopupSelectEnd end = Object.FindObjectOfType<PopupSelectEnd>();
				Assert.StartsWith("完了時間: ", end.timeLbl.text);
				Assert.True(Net.discoverEndCash > 0);
				end.OnClickNo();
				Assert.Equal(POPUP_NUMBER.NONE, Popups.popupNum);
				Assert.Equal(2, Net.discoverArea[1].cardSlot);
				// Ending it now costs more diamonds than the commander has: the purchase question, nothing sent.
				TouchArea(patrol, 2);
				Object.FindObjectOfType<PopupSelectEnd>().OnClickYes();
				Engine.Run(2);
				Assert.Equal(POPUP_NUMBER.CASH_NO, Popups.popupNum);
				Assert.NotEqual("C_DISCOVER_END", Net.currProtocol);
				Object.FindObjectOfType<PopupPurchaseWallet>().OnClickNo();
				Assert.Equal(2, Net.discoverArea[1].cardSlot);
				patrol.OnMapTextureDrag();

				// No card chosen: the card list closes back to the map.
				TouchArea(patrol, 4);
				Object.FindObjectOfType<PopupPatrol>().ClickStartPatrol();
				Engine.Run(2);
				Object.FindObjectOfType<PopupDiscoverList>().Close();
				Engine.Run(2);
				Assert.Equal(0, MonoSingleton<MainMenuManager>.instance.subMenuPageNum[0]);
				Assert.Null(MonoSingleton<MainMenuManager>.instance.reconSelecCharacObj[3]);

				// An area above the commander's level.
				TouchArea(patrol, 7);
				Assert.Equal(POPUP_NUMBER.PATROL_LEVEL_LIMIT, Popups.popupNum);
			}
		}
	}
}
