/*
 * Popup telling the user that gold or cash is short and offering to go to a purchase screen. Awake
 * finds UI_Shop only while the main menu is in the SHOP state. Start then picks the subject from
 * UI_Shop.LackOfMoney there, or from PopupWinManager.popupNum (CASH_NO or GOLD_NO) elsewhere.
 * OnClickYes uses whether ShopUI was found to choose between switching the shop list and opening
 * the BUY_CASH or BUY_GOLD popup.
 */
using UnityEngine;

public class PopupPurchaseWallet : MonoBehaviour {

    public UISprite PaymentTypeSprite;

    public UILabel TitleLabel;
    public UILabel BodyLabel;
    /// <summary>
    /// Subject words shown in front of TitleText and BodyText. Index 0 goes with the gold icon and
    /// index 1 with the cash icon.
    /// </summary>
    public string [] Subjects;

    /// <summary>
    /// Set only in the shop state, so elsewhere it stays null and OnClickYes falls through to the
    /// popupNum checks.
    /// </summary>
    private UI_Shop ShopUI;

    private string BodyText = "が不足しています。\n購入画面へ移りますか？";
	public string TitleText = "不足";

    void Awake()
    {
        if (MonoSingleton<MainMenuManager>.instance.currMenuState == MAIN_MENU.SHOP)
        {
            ShopUI = GameObject.Find("UI_Shop").GetComponent<UI_Shop>();
        }
    }

	void Start () 
    {
        if (MonoSingleton<MainMenuManager>.instance.currMenuState == MAIN_MENU.SHOP)
        {
            // For example, LackOfMoney 1 gives Subjects[1] + TitleText and the "icon_cash" sprite.
            // Other values fill the labels but leave the sprite unchanged.
            TitleLabel.text = Subjects[ShopUI.LackOfMoney] + TitleText;
            BodyLabel.text = Subjects[ShopUI.LackOfMoney] + BodyText;
            if (ShopUI.LackOfMoney == 0)
            {
                PaymentTypeSprite.spriteName = "icon_gold";
            }
            else if (ShopUI.LackOfMoney == 1)
            {
                PaymentTypeSprite.spriteName = "icon_cash";
            }
        }
        else if (MonoSingleton<PopupWinManager>.instance.popupNum == POPUP_NUMBER.CASH_NO)
        {
            TitleLabel.text = Subjects[1] + TitleText;
            BodyLabel.text = Subjects[1] + BodyText;
            PaymentTypeSprite.spriteName = "icon_cash";
        }
        else if (MonoSingleton<PopupWinManager>.instance.popupNum == POPUP_NUMBER.GOLD_NO)
        {
            TitleLabel.text = Subjects[0] + TitleText;
            BodyLabel.text = Subjects[0] + BodyText;
            PaymentTypeSprite.spriteName = "icon_gold";
        }
	}

	void Update () {
	
	}

    public void OnClickYes()
    {
        // In the shop, the user switches to list 0 and the popup closes. Outside the shop, a
        // follow-up purchase popup opens, replacing this one through SetPopupMenu.
        if (ShopUI != null)
        {
            ShopUI.SetShopList(0);
            MonoSingleton<PopupWinManager>.instance.popupNum = POPUP_NUMBER.NONE;
        }
        else if (MonoSingleton<PopupWinManager>.instance.popupNum == POPUP_NUMBER.CASH_NO)
        {
            MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.BUY_CASH, POPUP_TYPE.CLR, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU, string.Empty, "BUY_CASH", true);
        }
        else if (MonoSingleton<PopupWinManager>.instance.popupNum == POPUP_NUMBER.GOLD_NO)
        {
            MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.BUY_GOLD, POPUP_TYPE.CLR, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU, string.Empty, "BUY_GOLD", true);
        }
    }

    /// <summary>
    /// Closes without any purchase step.
    /// </summary>
    public void OnClickNo()
    {
        MonoSingleton<PopupWinManager>.instance.popupNum = POPUP_NUMBER.NONE;
    }
}
