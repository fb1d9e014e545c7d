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
		static UI_CharacterInfo Cards { get { return Object.FindObjectOfType<UI_CharacterInfo>(); } }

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

		// The cards menu from the main menu's bottom button 2.
		static void OpenCards()
		{
			MainMenuReady();
			Menu.ChangeMenuState(Menu.currMenuState, MAIN_MENU.CHARACTER_INFO, false, true);
			Engine.Run(30);
		}

		// The stars that the card drawn by CardMaker shows.
		static int Stars(CardMaker card) { return card.grade.Count(g => g.activeSelf); }

		[Fact]
		public void CardListHoldsTheServersCardsAndTheDetailShowsTheSelectedOne()
		{
			using (new GameServer())
			{
				OpenCards();
				Assert.Equal(5, Net.myCardDeckTotalCnt);
				Assert.Equal(new[] { 100001, 100002, 100003, 100004, 100005 }, Net.myCardDeck.Take(5).Select(c => c.id).OrderBy(i => i));
				CardMaker card = Cards.cardMakerObj.GetComponent<CardMaker>();
				CSMyCardDeck selected = Net.myCardDeck[Menu.currSelectIndex1];
				Assert.Equal(selected.id.ToString(), Menu.currSelecCardID);
				Assert.Equal(selected.grade, Stars(card));

				card.OnClickCharacDetail();
				Engine.Run(30);
				CardFullInfo detail = Object.FindObjectOfType<CardFullInfo>();
				Assert.Equal(POPUP_NUMBER.CARD_DETAIL, Popups.popupNum);
				Assert.Equal(selected.id.ToString(), Popups.cardFullInf.ID);
				SysDataMgr data = MonoSingleton<SysDataMgr>.instance;
				Assert.Equal(data.GetCharacHp(Menu.currSelecCardID, selected.level).ToString(), detail.statusLbl[0].text);
				Assert.Equal(data.GetCharacAtk(Menu.currSelecCardID, selected.level).ToString(), detail.statusLbl[1].text);
				Assert.Equal(selected.grade, detail.gradeObj.Count(g => g.activeSelf));
			}
		}

		[Fact]
		public void CardSortsByRarityBothWays()
		{
			using (new GameServer())
			{
				OpenCards();
				CardMaker card = Cards.cardMakerObj.GetComponent<CardMaker>();
				Cards.OnSortCardPanel1();
				Engine.Run(2);
				Object.FindObjectOfType<PopupCardSort>().OnClickSort2();
				Engine.Run(10);
				Assert.Equal(POPUP_NUMBER.NONE, Popups.popupNum);
				Assert.Equal(new[] { 5, 4, 3, 2, 1 }, Net.myCardDeck.Take(5).Select(c => c.grade));
				Assert.Equal("100002", Menu.currSelecCardID);
				Assert.Equal(5, Stars(card));

				Cards.OnSortCardPanel1();
				Engine.Run(2);
				Object.FindObjectOfType<PopupCardSort>().OnClickSort1();
				Engine.Run(10);
				Assert.Equal(new[] { 1, 2, 3, 4, 5 }, Net.myCardDeck.Take(5).Select(c => c.grade));
				Assert.Equal("100003", Menu.currSelecCardID);
				Assert.Equal(1, Stars(card));
			}
		}

		[Fact]
		public void Scratch()
		{
			using (new GameServer())
			{
				OpenCards();
				System.Console.WriteLine("DECK0 " + string.Join(",", Enumerable.Range(0, 5).Select(i => Net.myDeckInfo.characDeckID[0, i] + "/" + Net.myDeckInfo.characDeckSlot[0, i])));
				Cards.OnSelectCharacter();
				Engine.Run(30);
				Cards.OnClickAutoSetting();
				Engine.Run(30);
				System.Console.WriteLine("DECK1 " + string.Join(",", Enumerable.Range(0, 5).Select(i => Net.myDeckInfo.characDeckID[0, i] + "/" + Net.myDeckInfo.characDeckSlot[0, i])));
				System.Console.WriteLine("NAMES " + string.Join(",", UI_CharacterInfo.deckSetCharacterObjName.Take(5)) + " MEM " + string.Join(",", Cards.memory_deckSetCharacterObj.Take(5)));
				Cards.OnClickBack();
				Engine.Run(5);
				System.Console.WriteLine("POPUP " + Popups.popupNum + " " + string.Join(",", Popups.popupWindowRoot.GetComponentsInChildren<MonoBehaviour>().Select(m => m.GetType().Name)));
			}
		}

		[Fact]
		public void Scratch2()
		{
			using (new GameServer())
			{
				OpenCards();
				Cards.OnSortCardPanel1();
				Engine.Run(2);
				Object.FindObjectOfType<PopupCardSort>().OnClickSort2();
				Engine.Run(10);
				Cards.OnClickEvolu();
				Engine.Run(10);
				System.Console.WriteLine("EVOL " + Menu.evoluSelectType + " stone:" + Cards.materialSpr2.spriteName + " cnt:" + Net.materialStoneCount + " " + Cards.stoneCountLbl.text + " inf:" + Cards.materialInfLbl.text);
				Cards.OnClickMaterialIcon();
				Engine.Run(5);
				System.Console.WriteLine("POPUP " + Popups.popupNum + " " + string.Join(",", Popups.popupWindowRoot.GetComponentsInChildren<MonoBehaviour>().Select(m => m.GetType().Name)) + " " + string.Join(",", Popups.popupWindowRoot.GetComponentsInChildren<UILabel>().Select(l => l.text)));
			}
		}
	}
}
