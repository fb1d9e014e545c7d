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
			TalkTests.MainMenu();
			Assert.Equal(POPUP_NUMBER.NONE, Popups.popupNum);
		}

		// A page's first visit opens its tip talk: touches close it.
		internal static void CloseTipTalk()
		{
			Engine.RunUntil(() => Popups.popupNum == POPUP_NUMBER.INFORM_MODE, 1);
			for (int i = 0; i < 6 && Popups.popupNum == POPUP_NUMBER.INFORM_MODE; i++)
			{
				Engine.Run(40);
				TalkTests.Touch();
			}
			Assert.Equal(POPUP_NUMBER.NONE, Popups.popupNum);
		}

		// The cards menu from the main menu's bottom button 2.
		static void OpenCards()
		{
			MainMenuReady();
			Object.FindObjectOfType<UI_MainMenu>().Goforeplay();
			Assert.True(Engine.RunUntil(() => Cards != null, 3));
			Engine.Run(10);
		}

		// The sort popup of the cards menu, one order chosen.
		static void SortCards(System.Action<PopupCardSort> order)
		{
			Cards.OnSortCardPanel1();
			Engine.Run(2);
			order(Object.FindObjectOfType<PopupCardSort>());
			Engine.Run(10);
			Assert.Equal(POPUP_NUMBER.NONE, Popups.popupNum);
		}

		// The stars that the card drawn by CardMaker shows.
		static int Stars(CardMaker card) { return card.grade.Count(g => g.activeSelf); }

		static int[] Deck(int deck) { return Enumerable.Range(0, 5).Select(i => Net.myDeckInfo.characDeckID[deck, i]).ToArray(); }

		[Fact]
		public void CardListHoldsTheServersCardsAndTheDetailShowsTheSelectedOne()
		{
			using (new GameServer())
			{
				OpenCards();
				Assert.Equal(8, Net.myCardDeckTotalCnt);
				Assert.Equal(new[] { 100001, 100002, 100003, 100003, 100004, 100005, 100006, 100007 }, Net.myCardDeck.Take(8).Select(c => c.id).OrderBy(i => i));
				CardMaker card = Cards.cardMakerObj.GetComponent<CardMaker>();
				// the second row of the card screen's list touched: CardMaker draws that card
				UICamera.Touch(Row(GameObject.Find("UI_CardMgr").transform, i => i == 1));
				Engine.Run(10);
				Assert.Equal(1, Menu.currSelectIndex1);
				CSMyCardDeck selected = Net.myCardDeck[1];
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
				SortCards(sort => sort.OnClickSort2());
				Assert.Equal(new[] { 6, 5, 4, 3, 2, 2, 1, 1 }, Net.myCardDeck.Take(8).Select(c => c.grade));
				Assert.Equal("100006", Menu.currSelecCardID);
				Assert.Equal(6, Stars(card));

				SortCards(sort => sort.OnClickSort1());
				Assert.Equal(new[] { 1, 1, 2, 2, 3, 4, 5, 6 }, Net.myCardDeck.Take(8).Select(c => c.grade));
				Assert.Equal("100003", Menu.currSelecCardID);
				Assert.Equal(1, Stars(card));
			}
		}

		// The deck screen's auto setting puts the strongest five free cards in the deck (those on patrol are not free);
		// its OK sends the deck to the server.
		[Fact]
		public void AChangedDeckIsSaved()
		{
			using (new GameServer())
			{
				OpenCards();
				Assert.Equal(new[] { 100001, 100002, 100003, 100004, 100005 }, Deck(0));
				Cards.OnSelectCharacter();
				Engine.Run(30);
				Cards.OnClickAutoSetting();
				Engine.Run(30);
				Assert.Equal(new[] { 100003, 100004, 100005, 100006, 100007 }, Deck(0).OrderBy(i => i));

				Cards.ClrSetDeck();
				Assert.Equal("C_SET_TEAM_INFO", Net.currProtocol);
				Assert.True(Engine.WaitUntil(() => Net.showPopupNum == 10, 5));
				Assert.Contains(100006, Deck(0));
			}
		}

		// The row of a card list (CardListItem) under that list that shows the card of that slot.
		internal static GameObject Row(Component list, System.Func<int, bool> shows)
		{
			foreach (CardListItem row in list.GetComponentsInChildren<CardListItem>())
				if (shows(int.Parse(row.name)))
					return row.gameObject;
			throw new System.Exception("no such row");
		}

		// The deck place's PopupDeckSet: a touched card takes the place touched, a second card takes it in turn, a card
		// whose character is in another place is refused; OK and the deck screen's OK save the deck.
		[Fact]
		public void ADeckPlaceIsFilledByTouchingCardsInPopupDeckSet()
		{
			using (new GameServer())
			{
				OpenCards();
				Cards.OnSelectCharacter();
				Engine.Run(30);
				Cards.OnClickDeckSet_0();
				Engine.Run(3);
				Assert.Equal(POPUP_NUMBER.DECK_SETTING, Popups.popupNum);
				PopupDeckSet popup = Object.FindObjectOfType<PopupDeckSet>();
				Assert.Equal(8, popup.GetComponentsInChildren<CardListItem>().Length);

				UICamera.Touch(Row(popup, i => Net.myCardDeck[i].id == 100007));
				Engine.Run(2);
				Assert.Equal(new[] { 100007, 100002, 100003, 100004, 100005 }, Deck(0));
				UICamera.Touch(Row(popup, i => Net.myCardDeck[i].id == 100006));
				Engine.Run(2);
				Assert.Equal(new[] { 100006, 100002, 100003, 100004, 100005 }, Deck(0));
				UICamera.Touch(Row(popup, i => Net.myCardDeck[i].id == 100003 && !Net.CheckDeckSet(Net.myCardDeck[i].slot)));
				Engine.Run(2);
				Assert.Equal(new[] { 100006, 100002, 100003, 100004, 100005 }, Deck(0));
				Assert.True(Row(popup, i => Net.myCardDeck[i].id == 100006).GetComponent<CardListItem>().selectObj.activeSelf);

				popup.OnClickOk();
				Engine.Run(30);
				Assert.Equal(POPUP_NUMBER.NONE, Popups.popupNum);
				Cards.ClrSetDeck();
				Assert.Equal("C_SET_TEAM_INFO", Net.currProtocol);
				Assert.True(Engine.WaitUntil(() => Net.showPopupNum == 10, 5));
				Assert.Equal(6, Net.myDeckInfo.characDeckSlot[0, 0]);
			}
		}

		// Leaving the deck screen unchanged goes back to the card; leaving it changed warns, and leaving anyway puts the
		// old deck back.
		[Fact]
		public void LeavingAChangedDeckWarnsThenPutsTheOldDeckBack()
		{
			using (new GameServer())
			{
				OpenCards();
				int[] saved = Deck(0);
				Cards.OnSelectCharacter();
				Engine.Run(30);
				Cards.OnClickBack();
				Engine.Run(2);
				Assert.Equal(POPUP_NUMBER.NONE, Popups.popupNum);
				Assert.Null(Cards);
				Assert.True(Engine.RunUntil(() => Cards != null, 3));
				Engine.Run(10);

				Cards.OnSelectCharacter();
				Engine.Run(30);
				Cards.OnClickAutoSetting();
				Engine.Run(30);
				Assert.NotEqual(saved, Deck(0));
				Cards.OnClickBack();
				Engine.Run(2);
				Assert.Equal(POPUP_NUMBER.WARNING_UNSAVE_DECK, Popups.popupNum);
				Object.FindObjectOfType<PopupWarningUnsave>().OnClickOK();
				Engine.Run(2);
				Assert.Equal(saved, Deck(0));
				Assert.Equal(POPUP_NUMBER.NONE, Popups.popupNum);
			}
		}

		// Evolution and waking: a card on patrol cannot enter; waking (grade 3 and up) needs the stone of the card's kind
		// and grade, and a touch on a missing stone shows where it is found.
		[Fact]
		public void WakingWithoutTheStoneShowsTheStoneNotice()
		{
			using (new GameServer())
			{
				OpenCards();
				Menu.currSelectIndex1 = System.Array.FindIndex(Net.myCardDeck, c => c != null && c.id == 100001);
				Cards.OnClickEvolu();
				Engine.Run(2);
				Assert.Equal(POPUP_NUMBER.DISCOVER_CARD, Popups.popupNum);
				TalkTests.Touch();
				Engine.Run(30);
				Assert.Equal(POPUP_NUMBER.NONE, Popups.popupNum);

				SortCards(sort => sort.OnClickSort2());
				Cards.OnClickEvolu();
				CloseTipTalk();
				Assert.Equal(1, Menu.evoluSelectType);
				Assert.Equal("500052", Cards.materialSpr2.spriteName);
				Assert.Equal("覚醒石(★6)", Cards.materialInfLbl.text);
				Assert.Equal(0, Net.materialStoneCount);
				Cards.OnClickMaterialIcon();
				Engine.Run(2);
				Assert.Equal(POPUP_NUMBER.NO_WAKE_STONE, Popups.popupNum);
				PopupEvolveStoneNotice notice = Object.FindObjectOfType<PopupEvolveStoneNotice>();
				Assert.Equal(500052, notice.evolveStoneID);
				Assert.Equal("覚醒石(★6)", notice.nameLbl.text);
			}
		}

		// Evolution of a grade 1 card: its material list holds the other card of the same kind outside the deck (one: no
		// sort); back on the page, running with no material chosen asks for one; a material touched in the list is sent.
		[Fact]
		public void EvolutionListsTheSameKindAsMaterialAndAsksForOne()
		{
			using (GameServer server = new GameServer())
			{
				OpenCards();
				Menu.currSelectIndex1 = System.Array.FindIndex(Net.myCardDeck, c => c != null && c.slot == 3);
				Cards.OnClickEvolu();
				CloseTipTalk();
				Assert.Equal(0, Menu.evoluSelectType);
				Assert.True(Cards.pageNumObj[9].activeSelf);

				Cards.OnClickWakeMaterial();
				Engine.Run(2);
				Assert.True(Cards.pageNumObj[10].activeSelf);
				Assert.Equal(1, Net.materialCardTotalCnt);
				Assert.Equal(7, Net.materialCard[0].slot);
				Assert.Equal("1/8", Cards.materialCardCntLbl.text);
				Cards.OnSortMaterialCard();
				Engine.Run(2);
				Assert.Equal(POPUP_NUMBER.NOT_SORT, Popups.popupNum);
				TalkTests.Touch();
				Engine.Run(30);
				Cards.ClrMaterialCardList();
				Engine.Run(2);
				Assert.True(Cards.pageNumObj[9].activeSelf);

				Cards.OnClickEvolRun();
				Engine.Run(2);
				Assert.Equal(POPUP_NUMBER.NO_CARD, Popups.popupNum);
				TalkTests.Touch();
				Engine.Run(30);

				// the material picked by a touch on its row: CardMaker's MaterialCard shows it, the run sends both slots
				Cards.OnClickWakeMaterial();
				Engine.Run(2);
				UICamera.Touch(Row(Cards.listPanel[1].transform, i => i == 0));
				Engine.Run(2);
				Assert.Equal(7, Net.materialCardSlot);
				Assert.False(Cards.listPanel[1].activeSelf);
				Assert.NotNull(GameObject.Find("MaterialCard"));
				Cards.OnClickEvolRun();
				Assert.Equal("C_HERO_GRADE_UP", Net.currProtocol);
				Assert.True(System.Threading.SpinWait.SpinUntil(() => server.Requests.Any(r => r.StartsWith("C_HERO_GRADE_UP {\"mSlot\":3,\"sSlot\":7}")), 5000));
				// its answer taken (the gold it gives); its result's effect, Resources/UIEff/CardEvoluEff, is not in the data yet
				Assert.True(Engine.WaitUntil(() => Net.userProperty.gold == 45000, 5));
				Engine.Run(10);
			}
		}

		// The equipment page: its title widens on the main panel and narrows on the item list; back returns to the card.
		[Fact]
		public void EquipmentPageOpensAndReturnsToTheCard()
		{
			using (new GameServer())
			{
				OpenCards();
				Cards.OnClickCharacEquip();
				CloseTipTalk();
				UI_EqAndEhMain equip = Cards.pageNumObj[5].GetComponent<UI_EqAndEhMain>();
				Assert.True(equip.gameObject.activeSelf);
				Assert.Equal(385, equip.tst.GetComponent<UISprite>().width);
				equip.ChangePanel(1);
				Assert.Equal(300, equip.tst.GetComponent<UISprite>().width);
				Assert.False(equip.CardMakerObj.activeSelf);
				equip.OnClickedClrBtn();
				Assert.True(equip.MainPanel.activeSelf);
				equip.OnClickedClrBtn();
				Engine.Run(2);
				Assert.False(equip.gameObject.activeSelf);
				Assert.True(Cards.pageNumObj[0].activeSelf);
				Assert.True(Cards.cardMakerObj.activeSelf);
			}
		}

		// The album lists every card (those met counted), sorts both ways; a card's info page names it, a press on a skill
		// shows the skill's text until released, and its profile opens.
		[Fact]
		public void AlbumShowsACardsInfoSkillsAndProfile()
		{
			using (new GameServer())
			{
				OpenCards();
				Cards.OnClickCharacPhoto();
				CloseTipTalk();
				Assert.Equal("5/21", Cards.infoCountLbl.text);
				Assert.Equal(100002, Net.cardInfo[1].id);
				// the second card of the list touched: its info page
				UICamera.Touch(Row(Cards.listPanel[1].transform, i => i == 1));
				Engine.Run(10);
				Assert.Equal(1, Menu.currCardSelecIndex);
				Assert.Equal("戦姫02", Cards.characValueLbl[0].text);
				Assert.Equal("sk102", Cards.frontSkillSpr[0].spriteName);
				Cards.OnPressFrontSkill1();
				Assert.True(Cards.pressItemInfo.activeSelf);
				Assert.Equal("[00a100]突撃2[-]\n[000000]敵一体に大ダメージ。[-]", Cards.pressItemLbl.text);
				Cards.OnReleaseTouchInfo();
				Assert.False(Cards.pressItemInfo.activeSelf);

				Cards.OnClickDetailInfCharac();
				Engine.Run(3);
				Assert.Equal(POPUP_NUMBER.CARD_PROFILE, Popups.popupNum);
				Assert.Equal("戦姫02号", Object.FindObjectOfType<PopupCardProfile>().characterNameLabel.text);
				Object.FindObjectOfType<PopupCardProfile>().OnClickClose();

				Cards.OnSortCharacPhoto();
				Engine.Run(2);
				Object.FindObjectOfType<PopupAlbumSort>().OnClickSort2();
				Engine.Run(5);
				Assert.Equal(POPUP_NUMBER.NONE, Popups.popupNum);
				Assert.Equal(100117, Net.cardInfo[0].id);
			}
		}

		// Going home: the grade-3-and-below cards outside the deck are picked, each is sent home in turn, the card leaves
		// the list and the points of the answer show.
		[Fact]
		public void SendingCardsHomeRaisesThePoints()
		{
			using (new GameServer())
			{
				OpenCards();
				Cards.OnClickChGoHome();
				CloseTipTalk();
				Assert.Equal("8/50", Cards.infoCountLbl4.text);
				Cards.OkGrade3SelecGoHome();
				Engine.Run(3);
				Assert.Equal(new[] { 7, 8 }, Net.cardGoHomeSlots.Where(s => s > 0).OrderBy(s => s));
				Assert.Equal(" +880", Cards.getPointLbl4.text);
				Cards.OkChGoHome();
				Engine.Run(3);
				Assert.Equal(POPUP_NUMBER.GOHOME_YES, Popups.popupNum);
				Object.FindObjectOfType<PopupYesNo>().OnClickYes();
				Assert.True(Engine.WaitUntil(() => Popups.popupNum == POPUP_NUMBER.OK_GOHOME, 5));
				Assert.EndsWith(" +880", Popups.popupContext);
				Assert.Equal(6, Net.myCardDeckTotalCnt);
				Assert.Equal("6/50", Cards.infoCountLbl4.text);
				Assert.EndsWith("3100", Cards.showPointLbl4.text);
			}
		}

		// A card of grade 4 or more picked to go home (100006, grade 6): the warning with the points, and its Yes sends it home.
		[Fact]
		public void AHighGradeCardGoesHomeOnTheWarningsYes()
		{
			using (GameServer server = new GameServer())
			{
				OpenCards();
				Cards.OnClickChGoHome();
				CloseTipTalk();
				UICamera.Touch(Row(Cards.listPanel[1].transform, i => Net.myCardDeck[i].slot == 6));
				Engine.Run(2);
				Cards.OkChGoHome();
				Engine.Run(3);
				Assert.Equal(POPUP_NUMBER.GOHOME_WARNING, Popups.popupNum);
				PopupGoHomeError warning = Object.FindObjectOfType<PopupGoHomeError>();
				Assert.EndsWith("+5620[-][/b]", warning.textLbl.text);
				Assert.Equal("100006", warning.iconSpr[0].spriteName);
				warning.OnClickYes();
				Assert.True(Engine.WaitUntil(() => Popups.popupNum == POPUP_NUMBER.OK_GOHOME, 5));
				Assert.Contains(server.Requests, r => r.StartsWith("C_RESEL_CARD {\"slot\":6}"));
				Assert.Equal(7, Net.myCardDeckTotalCnt);
				Assert.EndsWith("3100", Cards.showPointLbl4.text);
			}
		}

		// Send-home by touches: each touched card joins the picked ones with its points, touched again it leaves them; a
		// card of the deck is refused; the two picked are sent home.
		[Fact]
		public void CardsTouchedInTheSendHomeListAreSentHome()
		{
			using (GameServer server = new GameServer())
			{
				OpenCards();
				Cards.OnClickChGoHome();
				CloseTipTalk();
				Transform list = Cards.listPanel[1].transform;
				UICamera.Touch(Row(list, i => Net.myCardDeck[i].slot == 7));
				UICamera.Touch(Row(list, i => Net.myCardDeck[i].slot == 8));
				UICamera.Touch(Row(list, i => Net.myCardDeck[i].slot == 2));
				Engine.Run(2);
				Assert.Equal(POPUP_NUMBER.DECK_SET_CARD, Popups.popupNum);
				Assert.Equal(2, Net.selecGoHomeCnt);
				Assert.Equal(" +880", Cards.getPointLbl4.text);
				Assert.True(Row(list, i => Net.myCardDeck[i].slot == 7).GetComponent<CardListItem>().selectObj.activeSelf);
				TalkTests.Touch();
				Engine.Run(30);
				UICamera.Touch(Row(list, i => Net.myCardDeck[i].slot == 8));
				Engine.Run(2);
				Assert.Equal(new[] { 7 }, Net.cardGoHomeSlots.Where(s => s > 0));
				UICamera.Touch(Row(list, i => Net.myCardDeck[i].slot == 8));
				Engine.Run(2);

				Cards.OkChGoHome();
				Engine.Run(3);
				Object.FindObjectOfType<PopupYesNo>().OnClickYes();
				Assert.True(Engine.WaitUntil(() => Popups.popupNum == POPUP_NUMBER.OK_GOHOME, 5));
				Assert.Equal(2, server.Requests.Count(r => r.StartsWith("C_RESEL_CARD ")));
				Assert.Equal(6, Net.myCardDeckTotalCnt);
			}
		}
	}
}
