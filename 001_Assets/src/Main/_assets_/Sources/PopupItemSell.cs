/*
 * Shows a sell or use confirmation for the item chosen in NetServiceMgr (sellItemCode,
 * sellItemCount, sellItemSlot), with behaviour set by MainMenuManager.subMenuPageNum[0]. Page 0
 * sells exactly one item, page 1 offers a stamina potion, and page 2 sells a count the player
 * adjusts with the plus, minus, max and min buttons. SetSellTotalGold keeps the count label, the
 * total price label and UI_SubMenu1_2.TotalItemPrice in step after each count change. OnClickYes
 * sends either a sell request or a stamina-use request.
 */
using UnityEngine;

public class PopupItemSell : MonoBehaviour
{
    public UILabel nameLbl;
    public UILabel totalSellLbl;
    public UILabel infoLbl;
    public UILabel countLbl;
    public UISprite itemIconSpr;
    public GameObject sellCntObj;
    public GameObject YNBtnObj;
    public GameObject OkBtnObj;
    public GameObject SpriteCoin;
    public GameObject SellLabel;
    /// <summary>
    /// Page index copied once in Start and read again in OnClickYes.
    /// </summary>
    private int pageNum;
    /// <summary>
    /// Count to sell; plus and minus keep it between 1 and maxCount.
    /// </summary>
    private int currCount;
    /// <summary>
    /// Upper bound, taken from sellItemCount when the popup opens.
    /// </summary>
    private int maxCount;

    // Methods
    private void Start()
    {
        int sid = 0;
        this.pageNum = MainMenuManager.instance.subMenuPageNum[0];
        sid = NetServiceMgr.instance.sellItemCode;
        // Read before any button writes sellItemCount, so it keeps its opening value even after
        // plus or minus change that field.
        this.maxCount = NetServiceMgr.instance.sellItemCount;
        if (this.pageNum == 0)
        {
            this.sellCntObj.SetActive(false);
        }
        else
        {
            this.sellCntObj.SetActive(true);
        }
        this.nameLbl.text = SysDataMgr.instance.GetItemName(sid);
        if (this.pageNum != 1)
        {
            this.infoLbl.text = SysDataMgr.instance.GetItemDescInfo(sid);
        }
        // Items that SysDataMgr reports as not sellable get only an OK button, with no count or
        // price display.
        if (!SysDataMgr.instance.EnableSellItem(NetServiceMgr.instance.sellItemCode))
        {
            this.YNBtnObj.SetActive(false);
            this.OkBtnObj.SetActive(true);
            this.sellCntObj.SetActive(false);
            this.totalSellLbl.gameObject.SetActive(false);
            this.SpriteCoin.SetActive(false);
            this.SellLabel.SetActive(false);
        }
        else
        {
            this.YNBtnObj.SetActive(true);
            this.OkBtnObj.SetActive(false);
        }
        // Page 0 returns early with a fixed count of 1 and no count label.
        if (this.pageNum == 0)
        {
            this.itemIconSpr.spriteName = sid.ToString();
            this.countLbl.gameObject.SetActive(false);
            this.currCount = 1;
            this.SetSellTotalGold();
            return;
        }
        if (this.pageNum == 1)
        {
            this.itemIconSpr.spriteName = "400001";
            // At full stamina (curStm at or above maxLimit) the item description is shown.
            // Otherwise the text shows curStm → maxLimit, and Yes/No is turned back on even if the
            // item was marked not sellable.
            if (NetServiceMgr.instance.userData.curStm >= NetServiceMgr.instance.userData.maxLimit)
            {
                this.infoLbl.text = SysDataMgr.instance.GetItemDescInfo(sid);
            }
            else
            {
                this.infoLbl.text = "行動力を完全回復します。\n回復物資を使用しますか？\n行動力: " + NetServiceMgr.instance.userData.curStm + " → " + NetServiceMgr.instance.userData.maxLimit;
                this.YNBtnObj.SetActive(true);
                this.OkBtnObj.SetActive(false);
            }
            this.countLbl.gameObject.SetActive(true);
        }
        else if (this.pageNum == 2)
        {
            this.itemIconSpr.spriteName = sid.ToString();
            this.countLbl.gameObject.SetActive(true);
        }
        this.currCount = 1;
        this.SetSellTotalGold();
    }

    /// <summary>
    /// The total is unit price times currCount; for example a price of 50 and a count of 3 gives
    /// 150. The same total is pushed to UI_SubMenu1_2, found by the object name UI_Sub1_2.
    /// </summary>
    private void SetSellTotalGold()
    {
        this.countLbl.text = string.Empty + this.currCount;
        this.totalSellLbl.text = string.Empty + (SysDataMgr.instance.GetItemSellPrice(NetServiceMgr.instance.sellItemCode) * this.currCount);
        GameObject.Find("UI_Sub1_2").GetComponent<UI_SubMenu1_2>().TotalItemPrice = SysDataMgr.instance.GetItemSellPrice(NetServiceMgr.instance.sellItemCode) * this.currCount;
    }

    /// <summary>
    /// Stops at maxCount; each step also writes the new count back to sellItemCount.
    /// </summary>
    public void OnClickPlus()
    {
        if (this.currCount >= this.maxCount)
        {
            return;
        }
        this.currCount++;
        NetServiceMgr.instance.sellItemCount = this.currCount;
        this.SetSellTotalGold();
    }

    public void OnClickMinus()
    {
        // Counts below 2 are not lowered, so the minimum is 1.
        if (this.currCount < 2)
        {
            return;
        }
        this.currCount--;
        NetServiceMgr.instance.sellItemCount = this.currCount;
        this.SetSellTotalGold();
    }

    /// <summary>
    /// Jumps straight to maxCount without touching sellItemCount; OnClickYes copies currCount there
    /// before sending.
    /// </summary>
    public void OnClickMax()
    {
        this.currCount = this.maxCount;
        this.SetSellTotalGold();
    }

    public void OnClickMin()
    {
        this.currCount = 1;
        this.SetSellTotalGold();
    }

    /// <summary>
    /// Page 1 uses the stamina potion slot instead of selling, then returns. Page 0 takes the sell
    /// type from the item, and page 2 always uses type 5. After the sell request the card list is
    /// refreshed and character info is flagged for update.
    /// </summary>
    public void OnClickYes()
    {
        int type = 0;
        PopupWinManager.instance.popupNum = POPUP_NUMBER.NONE;
        if (this.pageNum == 0)
        {
            type = SysDataMgr.instance.GetItemType(NetServiceMgr.instance.sellItemCode);
        }
        else if (this.pageNum == 1)
        {
            NetServiceMgr.instance.SendUseStaminaItem(NetServiceMgr.instance.GetStaminaPortionSlot());
            return;
        }
        else if (this.pageNum == 2)
        {
            type = 5;
        }
        NetServiceMgr.instance.sellItemCount = this.currCount;
        NetServiceMgr.instance.SendSellItem(type, NetServiceMgr.instance.sellItemSlot, this.currCount);
        MainMenuManager.instance.RefreshCardScrMgr();
        MainMenuManager.instance.updateCharacInfo = true;
    }

    public void OnClickNo()
    {
        PopupWinManager.instance.popupNum = POPUP_NUMBER.NONE;
    }
}
