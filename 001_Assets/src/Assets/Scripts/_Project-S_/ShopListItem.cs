/*
 * Displays one shop entry from NetServiceMgr.shopInfo, indexed by the GameObject's name, with a
 * layout that depends on MainMenuManager's first sub-page value. Clicking the entry opens a
 * buy-confirmation popup. Start fills the content, finds the UI_Shop component by object name, and
 * at the end of the first frame turns on the grid element, slot and price background objects.
 * OnClickShopItem stops at several guards (open popup, purchase in progress, pending network
 * traffic, full inventory) before recording the choice on UI_Shop and NetServiceMgr.
 */
using UnityEngine;
using System.Collections;

public class ShopListItem : MonoBehaviour
{
    int nIndexNum;

    [SerializeField] private GameObject itemGridElement;
    [SerializeField] private GameObject itemIconSlotSprite;
    [SerializeField] private GameObject priceBGSprite;
    public UISprite iconSpr;
    public UILabel nameLbl;
    public UILabel priceLbl;
    public UISprite priceIcon;

    UI_Shop ShopUI;

    void Start ()
    {
		// TryParse leaves the index at 0 when the name is not numeric, so such an object shows the
		// first shop entry.
		int.TryParse(((Object)gameObject).name, out nIndexNum);
        InitContext();
        // ShopUI is assigned after InitContext, which does not use it; clicks do need it, and
        // GameObject.Find only sees active objects named exactly UI_Shop.
        ShopUI = GameObject.Find("UI_Shop").GetComponent<UI_Shop>();

        StartCoroutine(WaitSetActive());
    }

    void InitContext()
    {
        switch (MonoSingleton<MainMenuManager>.instance.subMenuPageNum[0])
        {
		// Page 0 sets its icon further down, so the switch leaves it alone; page 2 uses one fixed
		// sprite for every entry.
		case 0:
			break;
        case 1:
        case 3:
            iconSpr.spriteName = MonoSingleton<NetServiceMgr>.instance.shopInfo[nIndexNum].itemcode.ToString();
            break;
        case 2:
            iconSpr.spriteName = "400001";
            break;
        }
        int n;
		if(MonoSingleton<MainMenuManager>.instance.subMenuPageNum[0] == 0)
        {
			n = MonoSingleton<NetServiceMgr>.instance.shopInfo[nIndexNum].itemCnt;
            nameLbl.text = MonoSingleton<NetServiceMgr>.instance.shopInfo[nIndexNum].itemName + "\nX " + n.ToString();
            // Page 0 switches to the shop atlas loaded from Resources and picks "icon_gold_" plus
            // the 1-based row, e.g. row 0 gives "icon_gold_1". The downward 7.5 shift is relative,
            // so it relies on InitContext running only once per object.
            iconSpr.atlas = (UIAtlas)Resources.Load("Altas/UI_Shop_Atlas", typeof(UIAtlas));
            iconSpr.spriteName = "icon_gold_" + (nIndexNum + 1).ToString();
            iconSpr.MakePixelPerfect();
            iconSpr.gameObject.transform.localScale = new Vector3(0.8f, 0.8f, 1.0f);
            iconSpr.gameObject.transform.localPosition = iconSpr.gameObject.transform.localPosition + new Vector3(0f, -7.5f, 0f);
        }
        else
        {
			// On the other pages, only chest items show a quantity under the name.
			if (MonoSingleton<NetServiceMgr>.instance.shopInfo[nIndexNum].itemType == (int)ITEM_TYPE.CHEST)
            {
				nameLbl.text = MonoSingleton<NetServiceMgr>.instance.shopInfo[nIndexNum].itemName + "\nX " + MonoSingleton<NetServiceMgr>.instance.shopInfo[nIndexNum].itemCnt;
            }
            else
            {
				nameLbl.text = MonoSingleton<NetServiceMgr>.instance.shopInfo[nIndexNum].itemName;
            }
            iconSpr.MakePixelPerfect();
        }

		priceLbl.text = string.Empty + MonoSingleton<NetServiceMgr>.instance.shopInfo[nIndexNum].price;
		// Cash and any unknown sell type show the cash icon; gold-priced entries with an item code
		// of 600001 or above also show the cash icon.
		if (MonoSingleton<NetServiceMgr>.instance.shopInfo[nIndexNum].sellType == (int)ShopCurrencyType.Cash)
        {
            priceIcon.spriteName = "icon_cash";
        }
		else if(MonoSingleton<NetServiceMgr>.instance.shopInfo[nIndexNum].sellType == (int)ShopCurrencyType.Gold)
        {
			if (MonoSingleton<NetServiceMgr>.instance.shopInfo[nIndexNum].itemcode >= 600001)
            {
                priceIcon.spriteName = "icon_cash";
            }
            else
            {
                priceIcon.spriteName = "icon_gold";
            }
            
        }else
        {
            priceIcon.spriteName = "icon_cash";
        }
    }

    public void OnClickShopItem()
	{
        if (MonoSingleton<PopupWinManager>.instance.GetPopupSet())
            return;

        if (ShopUI.nowPurchasing)
            return;

		// Clicks are dropped while either the normal or the loading network state is SENDED or
		// RECVED.
		if( MonoSingleton<NetServiceMgr>.instance.state == NET_STATE.SENDED || MonoSingleton<NetServiceMgr>.instance.state == NET_STATE.RECVED || MonoSingleton<NetServiceMgr>.instance.loadingState == NET_STATE.SENDED || MonoSingleton<NetServiceMgr>.instance.loadingState == NET_STATE.RECVED)
            return;

		if(MonoSingleton<MainMenuManager>.instance.subMenuPageNum[0] == (int)ShopMenuPage.IVC)
        {
			// On the IVC page, the entry whose index equals RewardType.Card checks the card bag
			// count and every other entry checks the item count. Both compare against MAX_CARD_BAG
			// and show the MAX_INVEN popup when full.
			if(nIndexNum == (int)RewardType.Card)
            {
                if (MonoSingleton<NetServiceMgr>.instance.userData.cardIVCnt >= MonoSingleton<NetServiceMgr>.instance.MAX_CARD_BAG)
                {
					MonoSingleton<PopupWinManager>.instance.SetPopupMenu( POPUP_NUMBER.MAX_INVEN, POPUP_TYPE.TOUCH, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU, string.Empty, "MAX_INVEN", true );
					return;
				}
            }else
            {
                if (MonoSingleton<NetServiceMgr>.instance.userData.itemIVCnt >= MonoSingleton<NetServiceMgr>.instance.MAX_CARD_BAG)
                {
                    MonoSingleton<PopupWinManager>.instance.SetPopupMenu( POPUP_NUMBER.MAX_INVEN, POPUP_TYPE.TOUCH, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU, string.Empty, "MAX_INVEN", true );
                    return;
                }
            }
        }

        ShopUI.nowClickedItemIndex = nIndexNum;

		// The entry's priceIdx goes to commonSelectId, and the clicked index has already been
		// stored on ShopUI, before the YES_NO popup opens.
		MonoSingleton<NetServiceMgr>.instance.commonSelectId = MonoSingleton<NetServiceMgr>.instance.shopInfo[nIndexNum].priceIdx;
		MonoSingleton<PopupWinManager>.instance.SetPopupMenu( POPUP_NUMBER.ITEM_BUY_GO, POPUP_TYPE.YES_NO, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU, string.Empty, "ITEM_BUY_GO", true );
	}

    IEnumerator WaitSetActive()
    { 
        // Waiting for the end of the frame keeps these three objects hidden until the first frame
        // has rendered.
        yield return new WaitForEndOfFrame();
        itemGridElement.SetActive(true);
        itemIconSlotSprite.SetActive(true);
        priceBGSprite.SetActive(true);
    }
}
