using System.Linq;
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
			TalkTests.MainMenu();
			Assert.True(Engine.WaitUntil(() => !Popups.GetPopupSet(), 10));
		}

		// A menu's first visit opens its tip talk: touches show its line whole, then close it.
		static void CloseTipTalk()
		{
			for (int i = 0; i < 4 && Popups.popupNum == POPUP_NUMBER.INFORM_MODE; i++)
			{
				Engine.Run(40);
				TalkTests.Touch();
			}
		}

		static bool Open(string screen) { return GameObject.Find(screen) != null; }

		// Runs until the answers are in and the buttons take touches again.
		internal static void Settle()
		{
			Engine.Run(2);
			CloseTipTalk();
			Assert.True(Engine.WaitUntil(() => !Popups.GetPopupSet(), 10));
		}

		[Fact]
		public void BottomAndSideButtonsOpenTheirScreensAndBackReturnsToTheCommandCenter()
		{
			using (new GameServer())
			{
				ToCommandCenter();
				Assert.Equal(MAIN_MENU.COMMAND_CENTER, Manager.currMenuState);

				System.Action[] buttons = { Menu.GoGameScene, Menu.Goforeplay, Menu.GoGetcha, Menu.GoPlan };
				string[] screens = { "UI_CombatPlace", "UI_CharacInfo", "GachaPanel", "UI_Event" };
				MAIN_MENU[] states = { MAIN_MENU.COMBAT_PLACE, MAIN_MENU.CHARACTER_INFO, MAIN_MENU.CHARACTER_GET, MAIN_MENU.EVENT };
				for (int i = 0; i < buttons.Length; i++)
				{
					buttons[i]();
					Settle();
					Assert.True(Open(screens[i]));
					Assert.Equal(states[i], Manager.currMenuState);
					Assert.False(Menu.commCharacObj.activeSelf);
					Assert.False(Menu.topMenuRoot.activeSelf);

					Menu.GoCommander();
					Settle();
					Assert.False(Open(screens[i]));
					Assert.Equal(MAIN_MENU.COMMAND_CENTER, Manager.currMenuState);
					Assert.True(Menu.commCharacObj.activeSelf);
					Assert.True(Menu.topMenuRoot.activeSelf);
				}

				// The banner opens the gacha; the community button is not ready yet.
				Menu.OnClickBanner();
				Settle();
				Assert.True(Open("GachaPanel"));
				Assert.True(Menu.ClickedBanner);
				Menu.GoCommander();
				Settle();
				Menu.OnClickCommunity();
				Engine.Run(2);
				Assert.Equal(POPUP_NUMBER.DEVELOP, Popups.popupNum);
				Assert.Equal("準備中です。", Object.FindObjectOfType<PopupNotice>().textLbl.text);
				TalkTests.Touch();
				Settle();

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

		static T[] Items<T>(string screen) where T : Component
		{
			return GameObject.Find(screen).GetComponentsInChildren<T>().OrderBy(i => int.Parse(i.name)).ToArray();
		}

		static string[] Titles<T>(string screen) where T : Component
		{
			return Items<T>(screen).Select(i => i.transform.Find("titleLbl").GetComponent<UILabel>().text).ToArray();
		}

		[Fact]
		public void TheMailListShowsTheServersMailsAndOneIsReadAndDeleted()
		{
			using (new GameServer())
			{
				ToCommandCenter();
				Menu.OnClickMail();
				Settle();
				Menu.OnClickMail();
				Assert.True(Engine.WaitUntil(() => Open("UI_Mail"), 10));
				Settle();
				Assert.Equal(new[] { "着任祝い", "こんにちは", "メンテナンス補填" }, Titles<MailListItem>("UI_Mail"));
				Assert.Equal(ListType.MailList, GameObject.Find("_SystemDataMgr").GetComponent<ListTypeStatus>().GetListStatus());

				// The second row, touched: its button opens that mail.
				UICamera.Touch(Items<MailListItem>("UI_Mail")[1].gameObject);
				Engine.Run(2);
				Assert.Equal(POPUP_NUMBER.MAIL, Popups.popupNum);
				Assert.Equal("今日もよろしくお願いします!", Object.FindObjectOfType<PopupMail>().contextLbl.text);
				Assert.False(Object.FindObjectOfType<PopupMail>().writeBtnObj.activeSelf);
				Object.FindObjectOfType<PopupMail>().OnClickDelete();
				Settle();
				Engine.Run(2);
				Assert.Null(Object.FindObjectOfType<PopupMail>());
				Assert.Equal(new[] { "着任祝い", "メンテナンス補填" }, Titles<MailListItem>("UI_Mail"));

				Object.FindObjectOfType<UI_Mail>().OnClickBackSubMenu();
				Settle();
				Assert.False(Open("UI_Mail"));
				Assert.Equal(MAIN_MENU.COMMAND_CENTER, Manager.currMenuState);
			}
		}

		// The tabs list only their kind of mail; a tab with none shows NO_MAIL and keeps the page shown.
		[Fact]
		public void MailTabsFilterByKindAndAnEmptyTabShowsNoMail()
		{
			using (new GameServer())
			{
				ToCommandCenter();
				Menu.OnClickMail();
				Settle();
				Menu.OnClickMail();
				Assert.True(Engine.WaitUntil(() => Open("UI_Mail"), 10));
				Settle();
				UI_Mail mail = Object.FindObjectOfType<UI_Mail>();

				mail.OnClickSystem();
				Settle();
				Assert.Equal(1, Manager.subMenuPageNum[0]);
				Assert.Equal(new[] { "着任祝い", "メンテナンス補填" }, Titles<MailListItem>("UI_Mail"));
				Assert.Equal("tab02_focus", mail.tabBtnSpr[1].spriteName);

				mail.OnClickMy();
				Settle();
				Assert.Equal(new[] { "こんにちは" }, Titles<MailListItem>("UI_Mail"));
				Items<MailListItem>("UI_Mail")[0].OnClickMailOpen();
				Engine.Run(2);
				Assert.Equal("今日もよろしくお願いします!", Object.FindObjectOfType<PopupMail>().contextLbl.text);
				Assert.True(Object.FindObjectOfType<PopupMail>().writeBtnObj.activeSelf);
				Object.FindObjectOfType<PopupMail>().OnClickClose();
				Settle();

				mail.OnClickGuild();
				Engine.Run(2);
				Assert.Equal(POPUP_NUMBER.NO_MAIL, Popups.popupNum);
				Assert.Equal("メールはありません。", Object.FindObjectOfType<PopupNotice>().textLbl.text);
				Assert.Equal(3, Manager.subMenuPageNum[0]);
				TalkTests.TouchToClose();

				// The shown tab's last mail deleted, another tab lists its mails again.
				Items<MailListItem>("UI_Mail")[0].OnClickMailOpen();
				Engine.Run(2);
				Object.FindObjectOfType<PopupMail>().OnClickDelete();
				Assert.True(Engine.WaitUntil(() => Popups.popupNum == POPUP_NUMBER.NO_MAIL, 10));
				TalkTests.TouchToClose();
				Assert.Empty(Items<MailListItem>("UI_Mail"));
				mail.OnClickSystem();
				Settle();
				Assert.Equal(new[] { "着任祝い", "メンテナンス補填" }, Titles<MailListItem>("UI_Mail"));
			}
		}

		[Fact]
		public void AGiftReceivedRaisesTheTopBarsGoldAndLeavesTheList()
		{
			using (new GameServer())
			{
				ToCommandCenter();
				Menu.OnClickPresent();
				Assert.True(Engine.WaitUntil(() => Open("UI_Gift"), 10));
				Settle();
				Assert.Equal(new[] { "戦姫05", "戦姫06" }, Titles<GiftListItem>("UI_Gift"));

				Items<GiftListItem>("UI_Gift")[0].OnClickGiftOpen();
				Engine.Run(2);
				PopupGift gift = Object.FindObjectOfType<PopupGift>();
				Assert.Equal("司令官、着任おめでとうございます。", gift.contextLbl.text);
				Assert.True(gift.itemObj[0].activeSelf);
				Assert.False(gift.itemObj[1].activeSelf);

				gift.OnClickGet();
				Settle();
				Engine.Run(2);
				Assert.Equal("52000", Engine.Find<UILabel>("goldLbl").text);
				Assert.Equal("3100", Engine.Find<UILabel>("pointLbl").text);
				Assert.Equal(new[] { "戦姫06" }, Titles<GiftListItem>("UI_Gift"));

				// The pages' tabs: no item gifts (NO_REWARD); the gold and points page lists the gold gift.
				UI_Gift box = Object.FindObjectOfType<UI_Gift>();
				box.OnClickItem();
				Assert.Equal(POPUP_NUMBER.NO_REWARD, Popups.popupNum);
				Touch();
				box.OnClickEtc();
				Engine.Run(2);
				Assert.Equal(new[] { "こんにちは" }, Titles<GiftListItem>("UI_Gift"));
			}
		}

		// A card gift into a full card room (as many cards as cardIVCnt, 50): FULL_CARD_2, and the gift stays.
		[Fact]
		public void ACardGiftIntoAFullCardRoomShowsFullCard2AndStays()
		{
			System.Text.StringBuilder cards = new System.Text.StringBuilder();
			for (int i = 1; i <= 50; i++)
				cards.Append(i == 1 ? "" : ", ").Append("{\"slot\": " + i + ", \"cardIdx\": " + (100001 + i % 20) + ", \"grade\": 1, \"cLevel\": 1"
					+ ", \"cLvExp\": 0, \"weapon\": 0, \"weaponSock\": 0, \"defence\": 0, \"defenceSock\": 0, \"regEpoc\": 0, \"opt1\": 0, \"opt2\": 0, \"opt3\": 0, \"Atk\": 100, \"Hp\": 500}");
			using (new GameServer("{\"C_GET_CARD_INVEN\": {\"card\": [" + cards + "]}}"))
			{
				ToCommandCenter();
				Menu.OnClickPresent();
				Assert.True(Engine.WaitUntil(() => Open("UI_Gift"), 10));
				Settle();
				Items<GiftListItem>("UI_Gift")[0].OnClickGiftOpen();
				Engine.Run(2);
				Object.FindObjectOfType<PopupGift>().OnClickGet();
				Engine.Run(2);
				Assert.Equal(POPUP_NUMBER.FULL_CARD_2, Popups.popupNum);
				Assert.Equal(Popups.GetPopupContext("FULL_CARD_2"), Object.FindObjectOfType<PopupNotice>().textLbl.text);
				Assert.NotEqual("", Popups.GetPopupContext("FULL_CARD_2"));
				Assert.Equal(new[] { "戦姫05", "戦姫06" }, Titles<GiftListItem>("UI_Gift"));
			}
		}

		// With nothing in the boxes, the mail button shows NO_MAIL and the gift button NO_REWARD; neither screen opens.
		[Fact]
		public void EmptyMailAndGiftBoxesShowNoMailAndNoReward()
		{
			using (new GameServer("{\"C_MAIL_GET_LIST\": {\"ret\": 1, \"list\": []}}"))
			{
				ToCommandCenter();
				Menu.OnClickMail();
				Settle();
				Menu.OnClickMail();
				Assert.True(Engine.WaitUntil(() => Popups.popupNum == POPUP_NUMBER.NO_MAIL, 10));
				Engine.Run(2);
				Assert.False(Open("UI_Mail"));
				Input.SetKey(KeyCode.Mouse0, true);
				Engine.Run(30);
				Input.SetKey(KeyCode.Mouse0, false);
				Settle();

				Menu.OnClickPresent();
				Assert.True(Engine.WaitUntil(() => Popups.popupNum == POPUP_NUMBER.NO_REWARD, 10));
				Engine.Run(2);
				Assert.False(Open("UI_Gift"));
				Assert.Equal("受け取れるプレゼントはありません。", Object.FindObjectOfType<PopupNotice>().textLbl.text);
			}
		}

		// The sort popup lists the page again, oldest first, and keeps the choice.
		[Fact]
		public void TheGiftSortPutsTheOldestFirst()
		{
			using (new GameServer())
			{
				ToCommandCenter();
				Menu.OnClickPresent();
				Assert.True(Engine.WaitUntil(() => Open("UI_Gift"), 10));
				Settle();
				Assert.Equal(new[] { "戦姫05", "戦姫06" }, Titles<GiftListItem>("UI_Gift"));

				Popups.SetPopupMenu(POPUP_NUMBER.GIFT_SORT_1, POPUP_TYPE.CLR, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU);
				Engine.Run(2);
				Object.FindObjectOfType<PopupGiftSort>().OnClickSort2();
				Settle();
				Assert.Equal(1, MonoSingleton<NetServiceMgr>.instance.giftSortDat);
				Assert.Equal(new[] { "戦姫06", "戦姫05" }, Titles<GiftListItem>("UI_Gift"));
			}
		}

		static void Touch()
		{
			Input.SetKey(KeyCode.Mouse0, true);
			Engine.Run(30);
			Input.SetKey(KeyCode.Mouse0, false);
			Settle();
		}

		static string CommanderAnimation()
		{
			return Menu.commCharacObj.GetComponent<SkeletonAnimation>().state.GetCurrent(0).animation.name;
		}

		// Below level 5 the costume page opens with its button grey, and no costume is set: the level's notice instead.
		[Fact]
		public void BelowLevelFiveTheCostumeIsNotSet()
		{
			using (GameServer server = new GameServer("{\"C_GET_USER_GAME_DATA\": {\"ret\": 1, \"gid\": \"Commander\", \"gLv\": 4, \"gExp\": 100, \"tute\": 7, \"avataid\": 701001, \"iconid\": 100001, \"maxLimit\": 40, \"curStm\": 30}}"))
			{
				ToCommandCenter();
				Menu.OnSubMenu1_4_Click();
				Settle();
				Menu.OnChangeCostume();
				Settle();
				Assert.True(Menu.menuPageObj[5].activeSelf);
				Assert.Equal(Color.gray, Menu.changeCostumeBtn.defaultColor);
				Menu.OnChangeCostume_R();
				Settle();
				Menu.OnChangeCostumeOk();
				Assert.Equal(POPUP_NUMBER.CLOSED_CONTENTS2, Popups.popupNum);
				Touch();
				Assert.DoesNotContain(server.Requests, r => r.StartsWith("C_AVATA_COSTUME_SET"));
			}
		}

		// The reorganisation page: a costume and then an aide chosen with the arrows and set at the server's word.
		[Fact]
		public void TheCostumeAndTheAideChangeOnceTheServerSetsThem()
		{
			using (new GameServer())
			{
				ToCommandCenter();
				NetServiceMgr net = MonoSingleton<NetServiceMgr>.instance;
				Assert.Equal(701001, net.currAvataID);
				Menu.OnSubMenu1_4_Click();
				Settle();
				Assert.True(Menu.menuPageObj[3].activeSelf);
				Assert.False(Menu.topMenuRoot.activeSelf);

				Menu.OnChangeCostume();
				Settle();
				Assert.True(Menu.menuPageObj[5].activeSelf);
				Menu.OnChangeCostume_R();
				Settle();
				Assert.Equal(new Vector3(20f, -266f, 0f), Menu.aideCostumeSlotObj.transform.localPosition);
				Menu.OnChangeCostume_L();
				Settle();
				Menu.OnChangeCostumeOk();
				Assert.True(Engine.WaitUntil(() => Popups.popupNum == POPUP_NUMBER.CHANGE_OK, 10));
				Assert.Equal(701000, net.currAvataID);
				Assert.False(Menu.menuPageObj[5].activeSelf);
				Assert.True(Menu.menuPageObj[3].activeSelf);
				Touch();

				Menu.OnChangeAide();
				Settle();
				Assert.True(Menu.menuPageObj[4].activeSelf);
				Menu.OnClickedArrowR();
				Settle();
				Assert.Equal(1, Menu.selectAideCharacNum);
				Assert.Equal("login", CommanderAnimation());
				Menu.OnChangeAideOk();
				Assert.True(Engine.WaitUntil(() => Popups.popupNum == POPUP_NUMBER.CHANGE_OK, 10));
				Assert.Equal(702000, net.currAvataID);
				Engine.Run(60);
				Assert.Equal("front2", MonoSingleton<VoiceHandler>.instance.prevMusicName);
				Touch();

				Menu.OnAideOk();
				Settle();
				Assert.False(Menu.menuPageObj[3].activeSelf);
				Assert.True(Menu.topMenuRoot.activeSelf);
				Assert.True(Menu.rightSubMenuRoot[0].activeSelf);
			}
		}

		// A press shows the touch cursor; the commander answers a touch; the zoom hides the menus and a second one returns.
		[Fact]
		public void TouchesShowTheCursorAndTheCommanderAnswersThem()
		{
			using (new GameServer())
			{
				ToCommandCenter();
				Touch();
				Assert.True(GameObject.Find("TouchManagerPool").transform.childCount > 0);

				UICamera.Touch(Menu.characTouchBox[0]);
				Assert.Equal("touch", CommanderAnimation());

				Menu.ChangeZoomMainMenu();
				Assert.True(Menu.lobbyObj.activeSelf);
				Assert.False(Menu.bottomMenuRoot.activeSelf);
				Assert.True(Menu.characTouchBox[1].activeSelf);
				Menu.ChangeZoomMainMenu();
				Assert.False(Menu.lobbyObj.activeSelf);
				Assert.True(Menu.bottomMenuRoot.activeSelf);
				Assert.True(Menu.characTouchBox[0].activeSelf);
			}
		}

		// The ticker's label shows the server's messages (a notice and another's draw) in the command centre only; the
		// marks follow the server's new check.
		[Fact]
		public void TheTickerShowsInTheCommandCentreAndTheMarksFollowTheNewCheck()
		{
			using (new GameServer("{\"C_MAIL_NEW_CHECK\": {\"ret\": 1, \"mail\": 0, \"card\": 0, \"arm\": 0, \"stack\": 0, \"money\": 1}, " +
				"\"C_NOTI_GET_MSG\": {\"ret\": null, \"noti\": [{\"id\": 1, \"msgType\": 1, \"msg\": \"Welcome, Commander!\"}, " +
				"{\"id\": 2, \"msgType\": 2, \"msg\": \"{user:Sakura,card:100007,grd:6}\"}]}}"))
			{
				ToCommandCenter();
				Settle();
				UI_CharacInfo topBar = Menu.topMenuRoot.GetComponent<UI_CharacInfo>();
				Assert.True(topBar.messageObj.activeSelf);
				Assert.Equal("Welcome, Commander!    [FFFF00]Sakura[-] ★6 " + MonoSingleton<SysDataMgr>.instance.GetCharacName("100007") + " 獲得    ",
					topBar.messageObj.GetComponent<UILabel>().text);
				Assert.False(Menu.newMailMark.activeSelf);
				Assert.True(Menu.newGiftMark.activeSelf);
				// The server's patrol areas: one has ended.
				Assert.True(Menu.newDiscoverMark.activeSelf);

				Menu.OnSubMenu1_2_Click();
				Settle();
				Assert.True(Menu.topMenuRoot.activeSelf);
				Assert.False(topBar.messageParent.activeSelf);
				Assert.False(topBar.messageObj.activeSelf);
				Object.FindObjectOfType<UI_SubMenu1_2>().OnClickBackSubMenu();
				Settle();
				Assert.True(topBar.messageParent.activeSelf);
				// (on again once a new answer, if the menu asked again, has come)
				Assert.True(Engine.RunUntil(() => topBar.messageObj.activeSelf, 1));
			}
		}

		// The server goes away: its "disconnect" passes the socket's watch without a fault, and the next request
		// shows NET_ERROR, whose touch is to reconnect.
		[Fact]
		public void ALostConnectionShowsNetErrorAtTheNextRequest()
		{
			System.Collections.Generic.List<string> faults = new System.Collections.Generic.List<string>();
			Application.LogCallback log = (text, stack, type) => { if (type == LogType.Exception) faults.Add(text); };
			GameServer server = new GameServer();
			try
			{
				ToCommandCenter();
				Application.logMessageReceived += log;
				server.Dispose();
				Engine.WaitUntil(() => false, 2);
				Assert.Empty(faults);

				Menu.OnClickPresent();
				Assert.True(Engine.WaitUntil(() => Popups.popupNum == POPUP_NUMBER.NET_ERROR, 10));
				Engine.Run(2);
				Assert.Equal(Popups.GetPopupContext("NET_ERROR_CONNECT"), Object.FindObjectOfType<PopupNotice>().textLbl.text);
				Assert.Empty(faults);
			}
			finally
			{
				Application.logMessageReceived -= log;
				server.Dispose();
			}
		}
	}
}
