/*
 * Offers three gold packs paid for with cash. Each handler checks totalCash against the pack's
 * cost (300, 550 or 1000) and opens the CASH_NO popup when the player is short. Otherwise it
 * stores the pack's price ID (10005, 10006 or 10007) in PopupWinManager.BuyPopupSelectedID and
 * opens ITEM_BUYING_AT_POPUP, and that popup's PopupBuyingItem reads the ID to show and buy the
 * pack.
 */
using UnityEngine;
using QualaNor.TemplatePattern;

public class PopupBuyGold : MonoBehaviour
{
	public UILabel[] itemLbl;
	public UILabel[] bonusLbl;
	public UILabel[] priceLbl;

	public void BuyGold1()
	{
		// Example: a totalCash of 299 opens CASH_NO, while 300 passes, because the comparison is
		// strictly less than.
		if (NetServiceMgr.instance.userProperty.totalCash < 300) {
			MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.CASH_NO, POPUP_TYPE.YES_NO, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU, string.Empty, string.Empty, true);
			return;
		}
		
		// PopupBuyingItem.Start looks this ID up in itemPrice, so it is stored here before the
		// confirmation popup is opened.
		MonoSingleton<PopupWinManager>.instance.BuyPopupSelectedID = 10005;
		MonoSingleton<PopupWinManager>.instance.SetPopupMenu (POPUP_NUMBER.ITEM_BUYING_AT_POPUP, POPUP_TYPE.YES_NO, 0, 0, POPUP_REQ_LOCALE.NONE, "", "", true);
	}
	
	public void BuyGold2()
	{
		if (NetServiceMgr.instance.userProperty.totalCash < 550) {
			MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.CASH_NO, POPUP_TYPE.YES_NO, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU, string.Empty, string.Empty, true);
			return;
		}
		
		MonoSingleton<PopupWinManager>.instance.BuyPopupSelectedID = 10006;
		MonoSingleton<PopupWinManager>.instance.SetPopupMenu (POPUP_NUMBER.ITEM_BUYING_AT_POPUP, POPUP_TYPE.YES_NO, 0, 0, POPUP_REQ_LOCALE.NONE, "", "", true);
	}
	
	public void BuyGold3()
	{
		if (NetServiceMgr.instance.userProperty.totalCash < 1000) {
			MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.CASH_NO, POPUP_TYPE.YES_NO, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU, string.Empty, string.Empty, true);
			return;
		}
		
		MonoSingleton<PopupWinManager>.instance.BuyPopupSelectedID = 10007;
		MonoSingleton<PopupWinManager>.instance.SetPopupMenu (POPUP_NUMBER.ITEM_BUYING_AT_POPUP, POPUP_TYPE.YES_NO, 0, 0, POPUP_REQ_LOCALE.NONE, "", "", true);
	}

	public void OnClickClosed()
	{
		MonoSingleton<PopupWinManager>.instance.popupNum = POPUP_NUMBER.NONE;
	}
}
