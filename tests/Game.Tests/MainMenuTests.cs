using System.Linq;
using SimpleJson;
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

		static T[] Items<T>(string screen) where T : Component
		{
			return GameObject.Find(screen).GetComponentsInChildren<T>().OrderBy(i => int.Parse(i.name)).ToArray();
		}

		static string[] Titles<T>(string screen) where T : Component
		{
			return Items<T>(screen).Select(i => i.transform.Find("titleLbl").GetComponent<UILabel>().text).ToArray();
		}

		[Fact]
		public void TheMailListShowsTheServersMailsAndOneIsRead()
		{
			using (new GameServer())
			{
				ToCommandCenter();
				Menu.OnClickMail();
				Assert.True(Engine.WaitUntil(() => Open("UI_Mail"), 10));
				Settle();
				Assert.Equal(new[] { "着任祝い", "こんにちは", "メンテナンス補填" }, Titles<MailListItem>("UI_Mail"));

				Items<MailListItem>("UI_Mail")[1].OnClickMailOpen();
				Settle();
				Assert.Equal(POPUP_NUMBER.MAIL, Popups.popupNum);
				Assert.Equal("今日もよろしくお願いします!", Object.FindObjectOfType<PopupMail>().contextLbl.text);
				Object.FindObjectOfType<PopupMail>().OnClickClose();
				Settle();
				Assert.Null(Object.FindObjectOfType<PopupMail>());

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

				mail.OnClickGuild();
				Engine.Run(2);
				Assert.Equal(POPUP_NUMBER.NO_MAIL, Popups.popupNum);
				Assert.Equal("メールはありません。", Object.FindObjectOfType<PopupNotice>().textLbl.text);
				Assert.Equal(3, Manager.subMenuPageNum[0]);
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
				Settle();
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
			}
		}

		// The sort popup orders the page oldest first; an empty gift box answers NO_REWARD instead of opening.
		[Fact]
		public void GiftsSortOldestFirstAndAnEmptyGiftBoxShowsNoReward()
		{
			using (new GameServer())
			{
				ToCommandCenter();
				NetServiceMgr net = MonoSingleton<NetServiceMgr>.instance;
				Menu.OnClickPresent();
				JsonObject empty = new JsonObject();
				empty.Add("ret", 1);
				empty.Add("list", new JsonArray());
				net.ProcData(SocketNetStatus.Data_Back, int.Parse(net.Protocol["C_MAIL_GET_LIST_RET"].ToString()), ref empty);
				Engine.Run(1);
				Assert.Equal(POPUP_NUMBER.NO_REWARD, Popups.popupNum);
				Assert.False(Open("UI_Gift"));

				Assert.True(Engine.WaitUntil(() => Open("UI_Gift"), 10));
				Input.SetKey(KeyCode.Mouse0, true);
				Engine.Run(30);
				Input.SetKey(KeyCode.Mouse0, false);
				Settle();
				Assert.Equal(new[] { "戦姫05", "戦姫06" }, Titles<GiftListItem>("UI_Gift"));

				Popups.SetPopupMenu(POPUP_NUMBER.GIFT_SORT_1, POPUP_TYPE.CLR, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU);
				Engine.Run(2);
				Object.FindObjectOfType<PopupGiftSort>().OnClickSort2();
				Settle();
				Assert.Equal(1, net.giftSortDat);
				Assert.Equal(new[] { "戦姫06", "戦姫05" }, Titles<GiftListItem>("UI_Gift"));
			}
		}
	}
}
