/*
 * Runs the item purchase dialog in one of two modes, chosen by PopupWinManager.popupNum at Start.
 * In ITEM_BUY_GO mode it reads the clicked shop entry through UI_Shop.nowClickedItemIndex and lets
 * the player set a quantity, which card boxes also cap by bag space. It then checks the balance of
 * the currency chosen in InitContext and passes the order to UI_Shop.BuyingUtem. In
 * ITEM_BUYING_AT_POPUP mode it shows the gold pack picked by BuyPopupSelectedID at a fixed
 * quantity of one and sends the buy request directly.
 */
using UnityEngine;

public class PopupBuyingItem : MonoBehaviour
{
	public UILabel ItemName;
	public UILabel ItemDescription, PriceOfItem;
	
	public UISprite[] PaymentType;
	public UILabel WalletLabel;

	public UISprite ItemIconSprite;
	public UILabel WillBuyItemNumSprite;

	/// <summary>
	/// The current quantity. Each shown price is the shop price times this value, and
	/// UpdateNumOfBuyingItme copies it to the quantity label.
	/// </summary>
	public int BuyingNum = 1;
	public int MaximumBuying = 10;
	public int MinimumBuying = 1;

	/// <summary>
	/// 0 = gold, 1 = cash (totalCash), 2 = points. InitContext sets it; when InitContext does not
	/// assign it, it keeps its default of 0.
	/// </summary>
	int payment;

	UI_Shop ShopUI;

	public GameObject BuyController;

	public bool BtnLock = false;

	void Start()
	{
		if (MonoSingleton<PopupWinManager>.instance.popupNum == POPUP_NUMBER.ITEM_BUY_GO)
		{
			// UI_Shop is looked up only in this mode, so ShopUI stays null in the other mode. The
			// quantity handlers and InitContext read shopInfo through ShopUI.
			GameObject menu = GameObject.Find("UI_Shop");
			ShopUI = menu.GetComponent<UI_Shop> ();
			InitContext ();
			UpdateNumOfBuyingItme ();
		}
		else if (MonoSingleton<PopupWinManager>.instance.popupNum == POPUP_NUMBER.ITEM_BUYING_AT_POPUP)
		{
			BuyController.SetActive(false);
			
			int item_idx = 0, item_cnt = 0;
			// Finds the first itemPrice row whose priceIdx equals the selected ID, then takes its
			// item index, item count and buy price.
			for (int i=0 ; i < SysDataMgr.instance.itemPrice.Length ; ++i)
			{
				if (SysDataMgr.instance.itemPrice[i].priceIdx == MonoSingleton<PopupWinManager>.instance.BuyPopupSelectedID)
				{
					item_idx = SysDataMgr.instance.itemPrice[i].itemIdx;
					item_cnt = SysDataMgr.instance.itemPrice[i].itemCnt;
					PriceOfItem.text = "" + SysDataMgr.instance.itemPrice[i].buyPrice;
					break;
				}
			}
			
			// An item index still at 0 means no row matched, so the active popup number is
			// cleared; the rest of Start still runs.
			if (item_idx == 0)
			{
				MonoSingleton<PopupWinManager>.instance.popupNum = POPUP_NUMBER.NONE;
			}
			
			foreach(UISprite el in PaymentType)
			{
				el.spriteName = "icon_cash";
			}
			
			ItemIconSprite.atlas = Resources.Load("Altas/UI_Shop_Atlas", typeof(UIAtlas)) as UIAtlas;
			
			switch(MonoSingleton<PopupWinManager>.instance.BuyPopupSelectedID)
			{
			case 10005 : 	ItemIconSprite.spriteName = "icon_gold_1"; 	break;
			case 10006 : 	ItemIconSprite.spriteName = "icon_gold_2"; 	break;
			case 10007 : 	ItemIconSprite.spriteName = "icon_gold_3"; 	break;
			}
			
			ItemIconSprite.MakePixelPerfect ();
			
			ItemName.text = SysDataMgr.instance.GetItemName(item_idx);
			ItemDescription.text = SysDataMgr.instance.GetItemDescInfo(item_idx);
			
			WalletLabel.text = NetServiceMgr.instance.userProperty.totalCash.ToString();
			ItemName.text += "X" + item_cnt.ToString();

			BuyController.SetActive(false);
		}
	}

	public void OnClickIncreaseItemNum()
	{
		#region CANNOT INCREASE PORTION
		// On the card page, bag space limits box purchases, and each unit counts as 5 slots: S_BOX
		// is checked against cardIVCnt and J_BOX against itemIVCnt. Example: MAX_CARD_BAG 100,
		// cardIVCnt 85 and BuyingNum 3 give 85 + 15 = 100, which is not below the limit, so the
		// tap returns and the quantity and price stay the same.
		if (MonoSingleton<MainMenuManager>.instance.subMenuPageNum[0] == (int)SubMenuPage.ShopPageID_CARD)
		{
			if (NetServiceMgr.instance.shopInfo[ShopUI.nowClickedItemIndex].itemcode == (int)ShopID.SHOP_S_BOX)
			{
				if (NetServiceMgr.instance.MAX_CARD_BAG <= NetServiceMgr.instance.userData.cardIVCnt + (this.BuyingNum * 5))
				{
					return;
				}
			}
			
			if (NetServiceMgr.instance.shopInfo[ShopUI.nowClickedItemIndex].itemcode == (int)ShopID.SHOP_J_BOX)
			{
				if (NetServiceMgr.instance.MAX_CARD_BAG <= NetServiceMgr.instance.userData.itemIVCnt + (this.BuyingNum * 5))
				{
					return;
				}
			}
		}
		#endregion
		
		// Otherwise the quantity stops at MaximumBuying (10 by default), and the price is
		// rewritten even when the quantity did not change.
		if (BuyingNum < MaximumBuying)
		{
			BuyingNum++;
		}
		
		PriceOfItem.text = (NetServiceMgr.instance.shopInfo[ShopUI.nowClickedItemIndex].price * BuyingNum).ToString();
		UpdateNumOfBuyingItme ();
	}
	
	public void OnClickDecreaseItemNum()
	{
		if (BuyingNum > MinimumBuying)
		{
			BuyingNum--;
		}

		PriceOfItem.text = (NetServiceMgr.instance.shopInfo[ShopUI.nowClickedItemIndex].price * BuyingNum).ToString();
		UpdateNumOfBuyingItme ();
	}
	
	public void OnClickMaximum()
	{
		BuyingNum = MaximumBuying;
		
		if (MonoSingleton<MainMenuManager>.instance.subMenuPageNum[0] == (int)SubMenuPage.ShopPageID_CARD)
		{
			if (NetServiceMgr.instance.shopInfo[ShopUI.nowClickedItemIndex].itemcode == (int)ShopID.SHOP_S_BOX)
			{
				// Takes the largest whole number of 5-slot units that fits the free space, capped
				// at 10. Example: MAX_CARD_BAG 100 and cardIVCnt 63 give 37 / 5 = 7.
				BuyingNum = (MonoSingleton<NetServiceMgr>.instance.MAX_CARD_BAG - MonoSingleton<NetServiceMgr>.instance.userData.cardIVCnt) / 5;
				if (BuyingNum > 10)
					BuyingNum = 10;
			}
			else if (NetServiceMgr.instance.shopInfo[ShopUI.nowClickedItemIndex].itemcode == (int)ShopID.SHOP_J_BOX)
			{
				BuyingNum = (MonoSingleton<NetServiceMgr>.instance.MAX_CARD_BAG - MonoSingleton<NetServiceMgr>.instance.userData.itemIVCnt) / 5;
				if (BuyingNum > 10)
					BuyingNum = 10;
			}
		}
		
		PriceOfItem.text = (NetServiceMgr.instance.shopInfo[ShopUI.nowClickedItemIndex].price * BuyingNum).ToString();
		UpdateNumOfBuyingItme ();
	}
	
	public void OnClickMinumum()
	{
		BuyingNum = MinimumBuying;
		
		PriceOfItem.text = (NetServiceMgr.instance.shopInfo[ShopUI.nowClickedItemIndex].price * BuyingNum).ToString();
		UpdateNumOfBuyingItme ();
	}

	public void OnClickClosed ()
	{
		// In the gold-pack mode, closing reopens the BUY_GOLD popup instead of only clearing the
		// popup number.
		if (MonoSingleton<PopupWinManager>.instance.popupNum == POPUP_NUMBER.ITEM_BUYING_AT_POPUP)
		{
			MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.BUY_GOLD, POPUP_TYPE.CLR, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU, string.Empty, "BUY_GOLD", true);
		}
		else
		{
			MonoSingleton<PopupWinManager>.instance.popupNum = POPUP_NUMBER.NONE;
		}
	}

	public void OnClickBuyingItem ()
	{
		if (MonoSingleton<PopupWinManager>.instance.popupNum == POPUP_NUMBER.ITEM_BUY_GO)
		{
			// A set BtnLock or a nonzero NetServiceMgr.BuyingNum blocks a second order.
			if (BtnLock || NetServiceMgr.instance.BuyingNum != 0)
				return;

			int totalPrice = NetServiceMgr.instance.shopInfo[ShopUI.nowClickedItemIndex].price;
			
			totalPrice *= BuyingNum;  

			if (MonoSingleton<MainMenuManager>.instance.subMenuPageNum[0] == (int)SubMenuPage.ShopPageID_BOOST)
			{				
				// On the boost page, InitContext stores the item code as the icon sprite name, so
				// parsing the name here gives that code back.
				int nItemCode = int.Parse(ItemIconSprite.spriteName);
				
				if (NetServiceMgr.instance.shopInfo[ShopUI.nowClickedItemIndex].itemType == 2 || 
				    NetServiceMgr.instance.shopInfo[ShopUI.nowClickedItemIndex].itemType == 3)
				{
					// Item types 2 and 3 are refused once itemInvenCount has reached itemIVCnt;
					// other boost items are checked against the material bag instead.
					if (NetServiceMgr.instance.itemInvenCount == NetServiceMgr.instance.userData.itemIVCnt)
					{
						MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.ITEM_FULL, POPUP_TYPE.TOUCH, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU, string.Empty, "ITEM_FULL", true);
						return;
					}
				}
				else
				{
					// When the material bag is full, the purchase still goes ahead if
					// materialInven already holds an entry with the same item code; only a new
					// code opens ITEM_FULL.
					if (NetServiceMgr.instance.materialInvenCount == NetServiceMgr.instance.MAX_ETC_ITEM_BAG)
					{
						bool isInvenStkCntZero = false;
						foreach (CSMaterialInven iv in NetServiceMgr.instance.materialInven)
						{
							if (iv.itemcode == nItemCode)
							{
								isInvenStkCntZero = true;
								break;
							}
						}
						
						if (!isInvenStkCntZero)
						{
							MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.ITEM_FULL, POPUP_TYPE.TOUCH, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU, string.Empty, "ITEM_FULL", true);
							return;
						}
					}
				}
			}
			
			// The balance chosen by payment is compared with price times quantity. When it is
			// short, UI_Shop.LackOfMoney records which currency ran out, and the matching warning
			// popup opens.
			if (payment == 0)
			{
				if (NetServiceMgr.instance.userProperty.gold < totalPrice)
				{
					ShopUI.LackOfMoney = payment;
					MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.GOLD_NO, POPUP_TYPE.TOUCH, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU, string.Empty, "GOLD_NO", true);
					return;
				}
			}
			else if (payment == 1)
			{
				if (NetServiceMgr.instance.userProperty.totalCash < totalPrice)
				{
					ShopUI.LackOfMoney = payment;
					MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.CASH_NO, POPUP_TYPE.TOUCH, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU, string.Empty, "CASH_NO", true);
					return;
				}
			}
			else if (payment == 2)
			{
				if (NetServiceMgr.instance.userProperty.point < totalPrice)
				{
					ShopUI.LackOfMoney = payment;
					MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.POINT_NO, POPUP_TYPE.OK, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU, string.Empty, string.Empty, true);
					return;
				}
			}
			
			// BtnLock is set only after the order has been passed on, so a failed check leaves the
			// button usable.
			ShopUI.BuyingUtem (BuyingNum, MonoSingleton<NetServiceMgr>.instance.commonSelectId);
			BtnLock = true;
		}
		else if (MonoSingleton<PopupWinManager>.instance.popupNum == POPUP_NUMBER.ITEM_BUYING_AT_POPUP)
		{
			// The gold-pack mode always buys a single unit by price ID, and OnClickClosed then
			// reopens the gold popup.
			MonoSingleton<NetServiceMgr>.instance.BuyingNum = 1;
			MonoSingleton<NetServiceMgr>.instance.SendShopItemBuy(MonoSingleton<PopupWinManager>.instance.BuyPopupSelectedID);
			OnClickClosed();
		}
		
		
		// Both modes reach this point unless a check returned early; ShopUI is null in the
		// gold-pack mode, which is why it is checked first.
		if (ShopUI != null)
			ShopUI.nowPurchasing = true;
		
		MonoSingleton<PopupWinManager>.instance.popupNum = POPUP_NUMBER.NONE;
	}
	void UpdateNumOfBuyingItme()
	{
		WillBuyItemNumSprite.text = BuyingNum.ToString();
	}
	void InitContext()
	{
		ItemName.text = NetServiceMgr.instance.shopInfo [ShopUI.nowClickedItemIndex].itemName;
		ItemDescription.text = NetServiceMgr.instance.shopInfo [ShopUI.nowClickedItemIndex].itemDesc;
		PriceOfItem.text = NetServiceMgr.instance.shopInfo [ShopUI.nowClickedItemIndex].price.ToString();

		// sellType 1 means gold, 2 means cash, and any other value means points. Each case sets
		// the payment icons, the wallet label and payment to match.
		if (NetServiceMgr.instance.shopInfo[ShopUI.nowClickedItemIndex].sellType == 1)
		{
			//. Except for 6cash.
			if (NetServiceMgr.instance.shopInfo[ShopUI.nowClickedItemIndex].itemcode == (int)ItemID.GOLD)
			{
				//. DO NOT CHANGE
			}
			else
			{
				foreach(UISprite el in PaymentType)
				{
					el.spriteName = "icon_gold";
				}
				
				WalletLabel.text = NetServiceMgr.instance.userProperty.gold.ToString();
				
				payment = 0;
			}
		}
		else if (NetServiceMgr.instance.shopInfo[ShopUI.nowClickedItemIndex].sellType == 2)
		{
			foreach(UISprite el in PaymentType)
			{
				el.spriteName = "icon_cash";
			}

			// A GOLD item sold for cash is a fixed pack: its count is appended to the name and the
			// quantity controls are hidden.
			if (NetServiceMgr.instance.shopInfo[ShopUI.nowClickedItemIndex].itemcode == (int)ItemID.GOLD)
			{
				foreach(UISprite el in PaymentType)
				{
					el.spriteName = "icon_cash";
				}

				payment = 1;		//. Since 6cash

				WalletLabel.text = NetServiceMgr.instance.userProperty.totalCash.ToString();
				
				int item_cnt = NetServiceMgr.instance.shopInfo[ShopUI.nowClickedItemIndex].itemCnt;
				ItemName.text += "X" + item_cnt.ToString();
				PriceOfItem.text = "" + NetServiceMgr.instance.shopInfo[ShopUI.nowClickedItemIndex].price;
				
				BuyController.SetActive(false);

			}
			else
			{
			WalletLabel.text = NetServiceMgr.instance.userProperty.totalCash.ToString();
			payment = 1;
			}
		}
		else
		{
			foreach(UISprite el in PaymentType)
			{
				el.spriteName = "icon_point";
			}

			WalletLabel.text = NetServiceMgr.instance.userProperty.point.ToString();
			payment = 2;
		}
		
		switch(MonoSingleton<MainMenuManager>.instance.subMenuPageNum[0])
		{
		case (int)SubMenuPage.ShopPageID_GOLD:
			ItemIconSprite.atlas = (UIAtlas)Resources.Load("Altas/UI_Shop_Atlas", typeof(UIAtlas));
			
			string iconID = string.Empty;
			if (NetServiceMgr.instance.shopInfo[ShopUI.nowClickedItemIndex].itemcode == (int)ItemID.GOLD)
			{
				iconID = "icon_gold_";
				// Clicked indexes 0–2 become icon suffixes 1–3, and any other index leaves the
				// bare prefix; a non-GOLD item gets an empty sprite name.
				switch(ShopUI.nowClickedItemIndex)
				{
				case 0 : iconID += "1";
					break;
				case 1 : iconID += "2";
					break;
				case 2 : iconID += "3";
					break;
				}
			}
			
			ItemIconSprite.spriteName = iconID;
			break;
		case (int)SubMenuPage.ShopPageID_BOOST:
			ItemIconSprite.spriteName = NetServiceMgr.instance.shopInfo[ShopUI.nowClickedItemIndex].itemcode.ToString();
			
			// Appends the held count after the GetLocalText(370) label; a -1 from
			// GetMaterialInvenCount is shown as 0.
			int invenIndex = NetServiceMgr.instance.GetMaterialInvenCount(NetServiceMgr.instance.shopInfo[ShopUI.nowClickedItemIndex].itemcode);
			if (invenIndex != -1)
			{
				ItemDescription.text = ItemDescription.text + "\n" + SysDataMgr.instance.GetLocalText (370) + ": " + invenIndex.ToString ();
			}
			else
			{
				ItemDescription.text = ItemDescription.text + "\n" + SysDataMgr.instance.GetLocalText (370) + ": " + "0";
			}
			
			break;
		case (int)SubMenuPage.ShopPageID_CARD:
			ItemIconSprite.spriteName = NetServiceMgr.instance.shopInfo [ShopUI.nowClickedItemIndex].itemcode.ToString ();
			break;
		case (int)SubMenuPage.ShopPageID_ITEM:
			ItemIconSprite.spriteName = "400001";
			
			// The held count comes from the first expendInven entry and is shown as 0 when the
			// array is null or empty.
			if (NetServiceMgr.instance.expendInven == null || NetServiceMgr.instance.expendInven.Length == 0)
			{
				ItemDescription.text = ItemDescription.text + "\n" + SysDataMgr.instance.GetLocalText (370) + ": " + "0";
			}
			else
			{
				ItemDescription.text = ItemDescription.text + "\n" + SysDataMgr.instance.GetLocalText (370) + ": " + NetServiceMgr.instance.expendInven [0].count.ToString ();
			}
			
			if (ShopUI.nowClickedItemIndex == 0)
			{
				ItemName.text += " X 10";
			}
			
			break;
		}
		ItemIconSprite.MakePixelPerfect ();
	}
}
