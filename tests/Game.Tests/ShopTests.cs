using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class ShopTests
	{
		static UI_MainMenu Menu { get { return Object.FindObjectOfType<UI_MainMenu>(); } }
		static UI_Shop Shop { get { return Object.FindObjectOfType<UI_Shop>(); } }
		static NetServiceMgr Net { get { return MonoSingleton<NetServiceMgr>.instance; } }
		static PopupWinManager Popups { get { return MonoSingleton<PopupWinManager>.instance; } }

		static T Popup<T>() where T : Component { return Popups.popupWindowRoot.GetComponentInChildren<T>(); }

		static ShopListItem[] Rows()
		{
			return Shop.listPanel.GetComponentsInChildren<ShopListItem>().OrderBy(r => int.Parse(r.name)).ToArray();
		}

		// From the start to the command centre: the login bonus received and its notice closed.
		internal static void ToCommandCenter()
		{
			StartTests.LogOnToMainMenu();
			Object.FindObjectOfType<PopupLoginBonus>().OnClickRecieveBonus();
			Assert.True(Engine.WaitUntil(() => Popups.popupNum == POPUP_NUMBER.ITEM_RECP, 10));
			Engine.Run(1);
			Object.FindObjectOfType<PopupDiscoverEnd>().OnClickClose();
			MainMenuTests.Settle();
		}

		// A menu's first visit: touches until its tip talk has closed, then the menu's answers.
		internal static void CloseTipTalk()
		{
			Assert.True(Engine.RunUntil(() => Popups.popupNum == POPUP_NUMBER.INFORM_MODE, 2));
			for (int i = 0; i < 60 && Popups.popupNum == POPUP_NUMBER.INFORM_MODE; i++) Touch();
			MainMenuTests.Settle();
		}

		// A touch on the screen, as a notice popup closes.
		internal static void Touch()
		{
			Engine.WaitForAnswer();
			Input.SetKey(KeyCode.Mouse0, true);
			Engine.Run(2);
			Input.SetKey(KeyCode.Mouse0, false);
			Engine.Run(30);
		}

		static void OpenShopPage(int page)
		{
			ToCommandCenter();
			Menu.OnShopMenu_Click();
			CloseTipTalk();
			Assert.Equal(MAIN_MENU.SHOP, MonoSingleton<MainMenuManager>.instance.currMenuState);
			Assert.Equal(6, Shop.listPanel.transform.childCount);
			if (page == 3) Shop.OnClickShop4();
			else if (page == 2) Shop.OnClickShop3();
			Engine.Run(3);
		}

		[Fact]
		public void AnItemBoughtForDiamondsIsNoticedAndTheTopBarShowsTheDiamondsLeft()
		{
			using (new GameServer())
			{
				OpenShopPage(2);
				ShopListItem[] rows = Rows();
				Assert.Equal(new[] { "90", "10" }, rows.Select(r => r.priceLbl.text));
				Assert.Equal("行動力回復薬", rows[0].nameLbl.text);
				Assert.Equal("icon_cash", rows[0].priceIcon.spriteName);

				rows[0].OnClickShopItem();
				Engine.Run(2);
				PopupBuyingItem buying = Popup<PopupBuyingItem>();
				Assert.Equal("行動力回復薬 X 10", buying.ItemName.text);
				Assert.Equal("100", buying.WalletLabel.text);
				buying.OnClickBuyingItem();
				Assert.True(Engine.WaitUntil(() => Popups.popupNum == POPUP_NUMBER.ITEM_BUY_OK, 10));
				Engine.Run(2);
				Assert.Equal("アイテムを購入しました。", Popup<PopupNotice>().textLbl.text);
				Assert.Equal("10", Engine.Find<UILabel>("cashLbl").text);
				Assert.False(Shop.nowPurchasing);

				Touch();
				Shop.OnClickBackSubMenu();
				Engine.Run(2);
				Assert.Null(Shop);
				Assert.Equal(MAIN_MENU.COMMAND_CENTER, MonoSingleton<MainMenuManager>.instance.currMenuState);
			}
		}

		// Too few diamonds or points, and a full bag: each stops the purchase with its popup and sends nothing.
		[Fact]
		public void TooFewDiamondsOrPointsOrAFullBagStopThePurchaseWithTheirPopups()
		{
			using (new GameServer())
			{
				OpenShopPage(2);
				Rows()[0].OnClickShopItem();
				Engine.Run(2);
				Popup<PopupBuyingItem>().OnClickMaximum();
				Assert.Equal("900", Popup<PopupBuyingItem>().PriceOfItem.text);
				Popup<PopupBuyingItem>().OnClickBuyingItem();
				Engine.Run(2);
				Assert.Equal(POPUP_NUMBER.CASH_NO, Popups.popupNum);
				Assert.Equal("ダイヤ不足", Popup<PopupPurchaseWallet>().TitleLabel.text);
				Assert.Equal(NET_STATE.RECVE_SUCCESS, Net.state);
				Popup<PopupPurchaseWallet>().OnClickYes();
				Engine.Run(3);
				Assert.Equal(POPUP_NUMBER.NONE, Popups.popupNum);
				Assert.Equal(6, Shop.listPanel.transform.childCount);

				Shop.OnClickShop4();
				Engine.Run(3);
				ShopListItem[] rows = Rows();
				Assert.Equal(new[] { "進化素材", "覚醒素材" }, rows.Select(r => r.nameLbl.text));
				UICamera.Touch(rows[1].gameObject);
				Engine.Run(2);
				Popup<PopupBuyingItem>().OnClickBuyingItem();
				Engine.Run(2);
				Assert.Equal(POPUP_NUMBER.POINT_NO, Popups.popupNum);
				Assert.NotNull(Popup<Popup_OK>());
				Popup<Popup_OK>().OnClickYes();
				Engine.Run(3);

				Net.materialInvenCount = Net.MAX_ETC_ITEM_BAG;
				Net.materialInven = Net.materialInven.Where(m => m.itemcode != 500002).ToArray();
				rows[1].OnClickShopItem();
				Engine.Run(2);
				Popup<PopupBuyingItem>().OnClickBuyingItem();
				Engine.Run(2);
				Assert.Equal(POPUP_NUMBER.ITEM_FULL, Popups.popupNum);
				Assert.Equal("所持品がいっぱいです。\n整理してから購入してください。", Popup<PopupNotice>().textLbl.text);
				Assert.Equal(3000, Net.userProperty.point);
			}
		}

		// The top bar's gold: too few diamonds for the gold packs leads to the diamond packs; a pack bought for money
		// ends unpaid, as the store stand-in answers, and nothing is bought.
		[Fact]
		public void GoldWantsDiamondsAndADiamondPackBoughtForMoneyEndsUnpaid()
		{
			using (new GameServer())
			{
				ToCommandCenter();
				UI_CharacInfo topBar = Menu.topMenuRoot.GetComponent<UI_CharacInfo>();
				topBar.OnClickGoldPlus();
				Engine.Run(2);
				Popup<PopupBuyGold>().BuyGold1();
				Engine.Run(2);
				Assert.Equal(POPUP_NUMBER.CASH_NO, Popups.popupNum);
				Popup<PopupPurchaseWallet>().OnClickYes();
				Engine.Run(2);
				PopupBuyCash packs = Popup<PopupBuyCash>();
				Assert.Equal("ダイヤ500個", packs.itemLbl[1].text);
				Assert.Equal("￥ 600", packs.priceLbl[1].text);

				packs.BuyCash2();
				Assert.Equal(2, FoxMsgSender.instance.IAP_Product_Num);
				Assert.True(Engine.WaitUntil(() => Net.currProtocol == "C_INAPP_PAYLOAD_PUBLISH_RET", 10));
				Engine.Run(2);
				SysDataMgr.GoogleIAPListener store = MonoSingleton<SysDataMgr>.instance.GoogleIAPListenerObj;
				Assert.Equal(0, store.IAPState);
				Assert.Equal(string.Empty, store.selectedProductID);
				Assert.Equal(100, Net.userProperty.totalCash);
				Assert.Equal("100", topBar.cashLbl.text);
				Assert.Equal(POPUP_NUMBER.BUY_CASH, Popups.popupNum);
			}
		}

		// Only a test's own call makes the store answer paid: the purchase then goes to the server's billing, and the
		// diamonds are those its answer gives.
		[Fact]
		public void APaidPurchaseGoesToTheServersBillingWhichGivesTheDiamonds()
		{
			SysDataMgr.GoogleIAPListener.storePaid = true;
			try
			{
				using (new GameServer(@"{""C_INAPP_BILL_GOOGLE"": {""ret"": 1, ""realCash"": 500, ""cash"": 110}}"))
				{
					ToCommandCenter();
					Menu.topMenuRoot.GetComponent<UI_CharacInfo>().OnClickCashPlus();
					Engine.Run(2);
					Popup<PopupBuyCash>().BuyCash2();
					Assert.True(Engine.WaitUntil(() => Net.currProtocol == "C_INAPP_BILL_GOOGLE_RET", 10));
					Engine.Run(3);
					SysDataMgr.GoogleIAPListener store = MonoSingleton<SysDataMgr>.instance.GoogleIAPListenerObj;
					Assert.Equal("dia_0500", store.BuyingGood.productId);
					Assert.Equal(0, store.IAPState);
					Assert.Equal(2, Net.inAppPriceIdx);
					Assert.Equal(610, Net.userProperty.totalCash);
					Assert.Equal("610", Engine.Find<UILabel>("cashLbl").text);
				}
			}
			finally { SysDataMgr.GoogleIAPListener.storePaid = false; }
		}
	}
}
