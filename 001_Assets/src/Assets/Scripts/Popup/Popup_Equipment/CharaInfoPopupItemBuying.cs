/*
 * Drives an item purchase popup with a quantity picker. Start searches the shared price table for
 * the row whose priceIdx equals NetServiceMgr.commonSelectId, then fills the name, description,
 * icon, unit price and wallet labels from it. The +, -, max and min buttons keep BuyingNum between
 * 1 and 10 and redraw the total as unit price times quantity. OnClickBuyingItem acts by the
 * current PopupWinManager.popupNum mode, then clears that mode and reloads the character evolve
 * page.
 */
using UnityEngine;

public class CharaInfoPopupItemBuying : MonoBehaviour 
{
	/// <summary>
	/// Upper and lower bounds of the quantity the buttons can select.
	/// </summary>
	private const int MaximumBuying = 10;
	private const int MinimumBuying = 1;

	[SerializeField] private UILabel	ItemName;			//구입 아이템의 이름
	[SerializeField] private UILabel	ItemDescription;	//구입 아이템의 설명
	[SerializeField] private UILabel	PriceOfItem;		//구입될 아이템의 전체 가격
	
	[SerializeField] private UISprite[] PaymentType;		//결제 화폐의 종류
	
	[SerializeField] private UILabel	WalletLabel;
	[SerializeField] private UISprite	ItemIconSprite;

	[SerializeField] private UILabel	willBuyItemNumLabel;

	/// <summary>
	/// Chosen quantity, kept in the range 1 to 10 by the buttons and multiplied by the unit price
	/// for every total shown or charged.
	/// </summary>
	int BuyingNum;

	/// <summary>
	/// Index of the matched row in itemPrice, used to reread the unit price; it stays 0 when no row
	/// matches.
	/// </summary>
	private int itemNumber;

	void Start() 
	{
		BuyingNum = MinimumBuying;

		int itemIDNumber = 0;
		int itemIDCount = 0;

		// Linear search where the first matching priceIdx wins because of the break.
		for ( int i = 0; i < MonoSingleton<SysDataMgr>.instance.itemPrice.Length; i++ ) {
			if ( MonoSingleton<SysDataMgr>.instance.itemPrice[i].priceIdx == MonoSingleton<NetServiceMgr>.instance.commonSelectId ) {
				itemIDNumber = MonoSingleton<SysDataMgr>.instance.itemPrice[i].itemIdx;
				itemIDCount = MonoSingleton<SysDataMgr>.instance.itemPrice[i].itemCnt;

				itemNumber = i;
				
				// Shows the unit price, which is also the total because BuyingNum is 1 here.
				PriceOfItem.text = "" + MonoSingleton<SysDataMgr>.instance.itemPrice[i].buyPrice;
				break;
			}
		}

		// An item id of 0 means no row matched, or the row holds id 0, so popupNum is reset; the
		// rest of Start still runs with id 0.
		if ( itemIDNumber == 0 ) {
			MonoSingleton<PopupWinManager>.instance.popupNum = POPUP_NUMBER.NONE;
		}

		foreach(UISprite DisignatedGoldIcon in PaymentType)
		{
			DisignatedGoldIcon.spriteName = "icon_cash";
		}
			
		// The icon sprite is named by the item id as text, for example id 1203 gives sprite
		// "1203".
		ItemIconSprite.atlas = Resources.Load("Altas/WeaponAtlas",typeof(UIAtlas)) as UIAtlas;
		ItemIconSprite.spriteName = itemIDNumber.ToString();
		ItemIconSprite.MakePixelPerfect();

		ItemName.text = MonoSingleton<SysDataMgr>.instance.GetItemName(itemIDNumber);
		ItemDescription.text = MonoSingleton<SysDataMgr>.instance.GetItemDescInfo(itemIDNumber);
		WalletLabel.text = "" + MonoSingleton<NetServiceMgr>.instance.userProperty.totalCash;

		UpdateNumOfBuyingItme();
	}

	#region PRESS_EVENT

	public void OnClickBuyingItem()
	{
		int eachTotalPrice = MonoSingleton<SysDataMgr>.instance.itemPrice[itemNumber].buyPrice;

		bool isBuyNow = false;

		if(MonoSingleton<PopupWinManager>.instance.popupNum == POPUP_NUMBER.ITEM_BUY_GO)
		{
			// Returns early with no change while the shared NetServiceMgr.BuyingNum is nonzero.
			if(isBuyNow || MonoSingleton<NetServiceMgr>.instance.BuyingNum != 0)
			{
				return;
			}

			// For example, a unit price of 300 and a quantity of 3 give 900.
			eachTotalPrice *= BuyingNum;
			
			// Short on cash opens the CASH_NO popup and returns before popupNum is cleared, so
			// this popup's mode is kept.
			if(MonoSingleton<NetServiceMgr>.instance.userProperty.totalCash < eachTotalPrice)
			{
				MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.CASH_NO,POPUP_TYPE.TOUCH, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU, "", "CASH_NO", true);
				return;
			}

			GameUtility.BuySelectItem(BuyingNum, MonoSingleton<NetServiceMgr>.instance.commonSelectId);

			isBuyNow = true;

		} else if (MonoSingleton<PopupWinManager>.instance.popupNum == POPUP_NUMBER.ITEM_BUYING_AT_POPUP ) {
			// This mode ignores the chosen quantity, buys one of BuyPopupSelectedID, and
			// OnClickClosed then opens BUY_GOLD because the mode is still set.
			MonoSingleton<NetServiceMgr>.instance.BuyingNum = 1;
			MonoSingleton<NetServiceMgr>.instance.SendShopItemBuy(MonoSingleton<PopupWinManager>.instance.BuyPopupSelectedID);

			OnClickClosed ();
		}

		// Runs after either branch, and also when popupNum matches neither mode.
		MonoSingleton<PopupWinManager>.instance.popupNum = POPUP_NUMBER.NONE;

		MonoSingleton<MainMenuManager>.instance.UiCharaInfo.GetComponent<UI_CharacterInfo> ().ReloadEvolvePage ();
	}
	
	public void OnClickIncreaseItemNum()
	{
		// The cap stops increments at 10, and the total is recalculated even when capped, for
		// example 150 times 4 gives 600.
		if(BuyingNum < MaximumBuying)
		{
			BuyingNum += 1;
		}

		PriceOfItem.text = (MonoSingleton<SysDataMgr>.instance.itemPrice[itemNumber].buyPrice * BuyingNum).ToString();
		UpdateNumOfBuyingItme();
	}
	
	public void OnClickDecreaseItemNum()
	{
		if(BuyingNum > MinimumBuying)
		{
			BuyingNum -= 1;
		}
		
		PriceOfItem.text = (MonoSingleton<SysDataMgr>.instance.itemPrice[itemNumber].buyPrice * BuyingNum).ToString();
		UpdateNumOfBuyingItme();
	}

	public void OnClickMaximum()
	{
		BuyingNum = MaximumBuying;
		
		PriceOfItem.text = (MonoSingleton<SysDataMgr>.instance.itemPrice[itemNumber].buyPrice * BuyingNum).ToString();
		UpdateNumOfBuyingItme();
	}

	public void OnClickMinumum()
	{
		BuyingNum = MinimumBuying;
		
		PriceOfItem.text = (MonoSingleton<SysDataMgr>.instance.itemPrice[itemNumber].buyPrice * BuyingNum).ToString();
		UpdateNumOfBuyingItme();
	}

	private void UpdateNumOfBuyingItme()
	{
		willBuyItemNumLabel.text = BuyingNum.ToString();
	}

	public void OnClickClosed()
	{
		// Closing from the in-popup purchase mode returns to the BUY_GOLD popup instead of
		// clearing the state.
		if(MonoSingleton<PopupWinManager>.instance.popupNum == POPUP_NUMBER.ITEM_BUYING_AT_POPUP )
		{
			MonoSingleton<PopupWinManager>.instance.SetPopupMenu (POPUP_NUMBER.BUY_GOLD, POPUP_TYPE.CLR, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU, "", "BUY_GOLD", true);
		}
		else
		MonoSingleton<PopupWinManager>.instance.popupNum = POPUP_NUMBER.NONE;
	}

	/// <summary>
	/// 상품 정보 초기화
	/// </summary>
	private void InitContext()
	{
		// Unlike Start, this indexes shopInfo directly with commonSelectId instead of searching
		// the price table.
		ItemName.text = MonoSingleton<NetServiceMgr>.instance.shopInfo[MonoSingleton<NetServiceMgr>.instance.commonSelectId].itemName;
		ItemDescription.text = MonoSingleton<NetServiceMgr>.instance.shopInfo[MonoSingleton<NetServiceMgr>.instance.commonSelectId].itemDesc;
		PriceOfItem.text = MonoSingleton<NetServiceMgr>.instance.shopInfo[MonoSingleton<NetServiceMgr>.instance.commonSelectId].price.ToString();
		ItemIconSprite.MakePixelPerfect();
	}

	#endregion
}
