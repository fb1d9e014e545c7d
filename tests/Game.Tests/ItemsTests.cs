using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class ItemsTests
	{
		static MainMenuManager Menu { get { return MonoSingleton<MainMenuManager>.instance; } }
		static NetServiceMgr Net { get { return MonoSingleton<NetServiceMgr>.instance; } }
		static PopupWinManager Popups { get { return MonoSingleton<PopupWinManager>.instance; } }
		static UI_SubMenu1_2 Items { get { return Object.FindObjectOfType<UI_SubMenu1_2>(); } }

		// The item inventory from the main menu's side menu, its list made.
		static void OpenItems()
		{
			CardsTests.MainMenuReady();
			Object.FindObjectOfType<UI_MainMenu>().OnSubMenu1_2_Click();
			CardsTests.CloseTipTalk();
			// The inventory asked again goes on through the rest of the lobby's requests.
			Assert.True(Engine.WaitUntil(() => Net.currProtocol == "C_GUILD_WORKER_STATE_RET", 10));
			Assert.True(Engine.RunUntil(() => Rows().Length == Net.itemInvenCount && Net.itemInvenCount > 0, 3));
			Engine.Run(10);
		}

		static ItemInvenListItem[] Rows()
		{
			return Items.listPanel.GetComponentsInChildren<ItemInvenListItem>().OrderBy(r => int.Parse(r.name)).ToArray();
		}

		// Sale mode, auto select (every item up to grade 3), sell: each item goes in its own request, then the list is
		// asked again and the gold of the last answer shows.
		[Fact]
		public void SellingTheSelectedItemsShowsTheGoldOfTheAnswer()
		{
			using (new GameServer())
			{
				OpenItems();
				UILabel gold = Engine.Find<UILabel>("goldLbl");
				Assert.Equal("51000", gold.text);
				Assert.Equal(new[] { 211001, 311001, 212001 }, Rows().Select(r => int.Parse(r.itemIconSpr.spriteName)));

				Items.SellectItemSell();
				Items.OnClickAutoSelect();
				Engine.Run(10);
				Assert.Equal(3, Items.sellItemList.Count);
				Assert.Equal(500, Items.TotalItemPrice);
				Items.OkSellItem();
				Engine.Run(2);
				Assert.Equal(POPUP_NUMBER.SELECTITEM_SELL, Popups.popupNum);
				Object.FindObjectOfType<PopupYesNo>().OnClickYes();
				Assert.True(Engine.WaitUntil(() => Popups.popupNum == POPUP_NUMBER.SELL_OK, 5));
				Assert.Equal(0, Net.sellItemCount);
				Engine.Run(5);
				Assert.Equal("51200", gold.text);
			}
		}

		// After a sort the rows are made again and start unselected: the two touched are the sale, and SELL_OK shows the
		// sum of their prices.
		[Fact]
		public void TheSaleTotalAfterTheListIsMadeAgain()
		{
			using (GameServer server = new GameServer())
			{
				OpenItems();
				Items.OnSortItemPanel();
				Engine.Run(2);
				Object.FindObjectOfType<PopupItemSort>().OnClickSort2();
				Engine.WaitUntil(() => false, 1);
				ItemInvenListItem[] rows = Rows();
				Assert.Equal(new[] { "211001", "212001", "311001" }, rows.Select(r => r.itemIconSpr.spriteName).OrderBy(n => n));
				Assert.DoesNotContain(rows, r => r.selectObj.activeSelf);

				Items.SellectItemSell();
				UICamera.Touch(rows.Single(r => r.itemIconSpr.spriteName == "311001").gameObject);
				UICamera.Touch(rows.Single(r => r.itemIconSpr.spriteName == "212001").gameObject);
				Engine.Run(10);
				Assert.Equal(new[] { 311001, 212001 }, Items.sellItemList);
				Assert.Equal(400, Items.TotalItemPrice);
				Items.OkSellItem();
				Engine.Run(2);
				Object.FindObjectOfType<PopupYesNo>().OnClickYes();
				Assert.True(Engine.WaitUntil(() => Popups.popupNum == POPUP_NUMBER.SELL_OK, 5));
				Engine.Run(2);
				Assert.Equal("＋ 400", Object.FindObjectOfType<PopupNotice>().priceLabel.text);
				Assert.Equal(2, server.Requests.Count(r => r.StartsWith("C_RESEL_ITEM ")));
				Assert.Equal("51200", Engine.Find<UILabel>("goldLbl").text);
			}
		}

		// A material touched: PopupItemSell with its name and price; three of it sold in one request.
		[Fact]
		public void AMaterialIsSoldThreeAtATime()
		{
			using (GameServer server = new GameServer())
			{
				OpenItems();
				Items.OnClickMaterialInven();
				Engine.Run(5);
				Rows()[0].OnClickInvenItem();
				Engine.Run(2);
				Assert.Equal(POPUP_NUMBER.INVEN_ITEM_SELL, Popups.popupNum);
				PopupItemSell sell = Object.FindObjectOfType<PopupItemSell>();
				Assert.Equal("進化素材", sell.nameLbl.text);
				Assert.Equal("50", sell.totalSellLbl.text);
				sell.OnClickPlus();
				Assert.Equal("100", sell.totalSellLbl.text);
				sell.OnClickMinus();
				sell.OnClickPlus();
				sell.OnClickPlus();
				sell.OnClickPlus();
				Assert.Equal("150", sell.totalSellLbl.text);
				sell.OnClickYes();
				Assert.True(Engine.WaitUntil(() => Popups.popupNum == POPUP_NUMBER.SELL_OK, 5));
				Engine.Run(2);
				Assert.Equal(new[] { "C_RESEL_ITEM {\"type\":5,\"slot\":1,\"cnt\":3}" }, server.Requests.Where(r => r.StartsWith("C_RESEL_ITEM ")).Select(r => r.Substring(0, r.IndexOf(" ->"))));
				Assert.Equal("＋ 150", Object.FindObjectOfType<PopupNotice>().priceLabel.text);
				Assert.Equal(new[] { 500002 }, Net.materialInven.Select(m => m.itemcode));
				Assert.Equal(new[] { "1" }, Rows().Select(r => r.countLbl.text));
				Assert.Equal("51200", Engine.Find<UILabel>("goldLbl").text);
			}
		}

		// The tabs show each inventory (equipment, consumables, materials), with the count of each; an equipment item
		// touched asks to sell or enhance it; the filter and the other tab are not made yet; selling with nothing
		// selected does nothing.
		[Fact]
		public void TabsFilterTheInventories()
		{
			using (new GameServer())
			{
				OpenItems();
				Assert.EndsWith("3/50", Items.itemCountLbl.text);
				Items.OnClickExpendInven();
				Engine.Run(5);
				Assert.Equal(new[] { "5", "2" }, Rows().Select(r => r.countLbl.text));
				Assert.Equal("tab_02_focus", Items.tabBtnSpr[1].spriteName);
				Items.OnClickMaterialInven();
				Engine.Run(5);
				Assert.Equal(new[] { "500001", "500002" }, Rows().Select(r => r.itemIconSpr.spriteName));
				Assert.EndsWith("2/" + Net.MAX_ETC_ITEM_BAG, Items.itemCountLbl.text);
				Items.OnClickItemInven();
				Engine.Run(5);
				Assert.Equal(3, Rows().Length);
				Rows()[0].OnClickInvenItem();
				Engine.Run(2);
				Assert.Equal(POPUP_NUMBER.ITEM_EXC_OR_ENH, Popups.popupNum);
				Object.FindObjectOfType<PopupYesNo>().OnClickNo();
				Engine.Run(2);
				Assert.Equal(POPUP_NUMBER.NONE, Popups.popupNum);

				Items.SellectItemSell();
				Items.OkSellItem();
				Engine.Run(2);
				Assert.Equal(POPUP_NUMBER.NONE, Popups.popupNum);

				Items.OnClickItemFilter();
				Engine.Run(2);
				Assert.Equal(POPUP_NUMBER.DEVELOP, Popups.popupNum);
				Assert.Equal(Popups.GetPopupContext("DEVELOP"), Object.FindObjectOfType<PopupNotice>().textLbl.text);
			}
		}

		// The sort popup orders the equipment by code, grade or corps, both ways.
		[Fact]
		public void SortOrdersTheEquipment()
		{
			using (new GameServer())
			{
				OpenItems();
				// Back and forth between the tabs: the rows show the inventory that the lobby's last answer gave.
				Items.OnClickExpendInven();
				Engine.Run(2);
				Items.OnClickItemInven();
				Assert.True(Engine.RunUntil(() => Rows().Length == Net.itemInvenCount, 3));
				Engine.Run(10);
				Items.OnSortItemPanel();
				Engine.Run(2);
				Object.FindObjectOfType<PopupItemSort>().OnClickSort2();
				Engine.Run(5);
				Assert.Equal(POPUP_NUMBER.NONE, Popups.popupNum);
				Assert.Equal(new[] { 311001, 212001, 211001 }, Net.itemInven.Select(i => i.itemcode));
				Assert.Equal(new[] { "311001", "212001", "211001" }, Rows().Select(r => r.itemIconSpr.spriteName));

				Items.OnSortItemPanel();
				Engine.Run(2);
				Object.FindObjectOfType<PopupItemSort>().OnClickSort4();
				Engine.Run(5);
				Assert.Equal(2, Net.itemInven[0].grade);
			}
		}
	}
}
