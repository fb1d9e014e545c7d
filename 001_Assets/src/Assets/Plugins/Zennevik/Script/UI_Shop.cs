/*
 * Builds and switches the pages of a shop screen. The page number in
 * MainMenuManager.subMenuPageNum[0] picks which SysDataMgr price rows are listed. GetShopItemList
 * copies the matching rows into a new NetServiceMgr.shopInfo array and sets listTotalCount, then
 * SetShopList rebuilds one child row per entry under listPanel. Start runs that pair once, the tab
 * handlers rerun it through SetShopList(int), and the back handler leaves the screen and sets the
 * page to -1. Purchases go to NetServiceMgr through BuyingUtem, which picks one of two send calls
 * by item ID.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class UI_Shop : MonoBehaviour
{
    public Camera thisCam;
    public GameObject listPanel;
    public GameObject listItemPrefab;
    public UIScrollBar scrollBar;
    public UISprite[] shopButtons;
    public int nowClickedItemIndex = -1;
    public int[] IAPGoodsPrice;
    public string[] IAPGoodsID;
    public int LackOfMoney;
    public string Dia = "ダイヤ";
    /// <summary>
    /// Number of non-IAP rows for the current page, set by GetShopItemList and read by SetShopList
    /// to size and create the rows; 0 on page 0 and on any unknown page.
    /// </summary>
    private int listTotalCount = 0;
    [HideInInspector]
    public bool nowPurchasing = false;

    void Awake()
    {
        CameraMgr.UpdateResolution(thisCam);
    }

    void Start()
    {
        // Order matters: SetShopList creates rows from the listTotalCount that GetShopItemList has
        // just computed.
        GetShopItemList();
        SetShopList();
    }

    public GameObject ListIAP_Prefab;

    //購入開始
    public void BuyingUtem(int num, int SelectedID)
    {
        // Count and ID are stored on the singleton before either send call runs, so both are
        // already set when the request is made.
        MonoSingleton<NetServiceMgr>.instance.BuyingNum = num; //購入数
        MonoSingleton<NetServiceMgr>.instance.BuyItemID = SelectedID;
        // IDs 80001 and 80002 go to SendInvenExtend; every other ID goes to SendShopItemBuy.
        if ((SelectedID == 80001) || (SelectedID == 80002))
        {
            MonoSingleton<NetServiceMgr>.instance.SendInvenExtend(SelectedID);
        }
        else
        {
            MonoSingleton<NetServiceMgr>.instance.SendShopItemBuy(SelectedID);
        }
    }

    // リストに出す商品の情報をセット
    private void SetListItems(int mIndex1, int i, int j)
    {
        // Name and description come from catalog row j, and every other field comes from price row
        // i. Callers pass a j whose itemcode equals itemPrice[i].itemIdx, and an mIndex1 inside
        // the NetServiceMgr.shopInfo array.
        MonoSingleton<NetServiceMgr>.instance.shopInfo[mIndex1].itemcode = MonoSingleton<SysDataMgr>.instance.itemPrice[i].itemIdx;
        MonoSingleton<NetServiceMgr>.instance.shopInfo[mIndex1].itemName = MonoSingleton<SysDataMgr>.instance.shopInfo[j].itemName;
        MonoSingleton<NetServiceMgr>.instance.shopInfo[mIndex1].itemDesc = MonoSingleton<SysDataMgr>.instance.shopInfo[j].itemDesc;
        MonoSingleton<NetServiceMgr>.instance.shopInfo[mIndex1].itemType = MonoSingleton<SysDataMgr>.instance.itemPrice[i].itemType;
        MonoSingleton<NetServiceMgr>.instance.shopInfo[mIndex1].itemCnt = MonoSingleton<SysDataMgr>.instance.itemPrice[i].itemCnt;
        MonoSingleton<NetServiceMgr>.instance.shopInfo[mIndex1].price = MonoSingleton<SysDataMgr>.instance.itemPrice[i].buyPrice;
        MonoSingleton<NetServiceMgr>.instance.shopInfo[mIndex1].priceIdx = MonoSingleton<SysDataMgr>.instance.itemPrice[i].priceIdx;
        MonoSingleton<NetServiceMgr>.instance.shopInfo[mIndex1].sellType = MonoSingleton<SysDataMgr>.instance.itemPrice[i].buyType;
    }

    // 商品の情報を取得
    void GetShopItemList()
    {
        int k, j;
        int mIndex1 = 0;
        // Cleared before the switch, so page 0 and any page number outside 0..3 leave shopInfo
        // null and the count at 0. Page 0 rows come from IAPGoodsPrice instead.
        MonoSingleton<NetServiceMgr>.instance.shopInfo = null;
        listTotalCount = 0;
        switch (MonoSingleton<MainMenuManager>.instance.subMenuPageNum[0])
        {
            case 0://課金
                // The active tab's button gets sprite 005–008 in place of its usual 001–004; each
                // case sets all four buttons.
                shopButtons[0].spriteName = "005";
                shopButtons[1].spriteName = "002";
                shopButtons[2].spriteName = "003";
                shopButtons[3].spriteName = "004";
                break;
            case 1://武器
                // The first pass counts every pair of a type 2, 3 or 5 price row and a catalog row
                // with an equal item code. The second pass uses the same test, so mIndex1 ends
                // exactly at listTotalCount. A price row matching two catalog rows takes two
                // slots.
                for (k = 0; k < MonoSingleton<SysDataMgr>.instance.itemPrice.Length; k++)
                {
                    if (MonoSingleton<SysDataMgr>.instance.itemPrice[k].itemType == 2 ||
                        MonoSingleton<SysDataMgr>.instance.itemPrice[k].itemType == 3 ||
                        MonoSingleton<SysDataMgr>.instance.itemPrice[k].itemType == 5)
                    {
                        for (j = 0; j < MonoSingleton<SysDataMgr>.instance.shopInfo.Length; j++)
                        {
                            if (MonoSingleton<SysDataMgr>.instance.shopInfo[j].itemcode == MonoSingleton<SysDataMgr>.instance.itemPrice[k].itemIdx)
                                listTotalCount++;
                        }
                    }
                }

                // Each slot gets a new object before SetListItems writes into it.
                MonoSingleton<NetServiceMgr>.instance.shopInfo = new CSShopInfo[listTotalCount];

                for (k = 0; k < listTotalCount; k++)
                    MonoSingleton<NetServiceMgr>.instance.shopInfo[k] = new CSShopInfo();

                for (k = 0; k < MonoSingleton<SysDataMgr>.instance.itemPrice.Length; k++)
                {
                    if (MonoSingleton<SysDataMgr>.instance.itemPrice[k].itemType == 2 ||
                        MonoSingleton<SysDataMgr>.instance.itemPrice[k].itemType == 3 ||
                        MonoSingleton<SysDataMgr>.instance.itemPrice[k].itemType == 5)
                    {
                        for (j = 0; j < MonoSingleton<SysDataMgr>.instance.shopInfo.Length; j++)
                        {
                            if (MonoSingleton<SysDataMgr>.instance.shopInfo[j].itemcode == MonoSingleton<SysDataMgr>.instance.itemPrice[k].itemIdx)
                            {
                                SetListItems(mIndex1, k, j);
                                mIndex1++;
                            }
                        }
                    }
                }
                shopButtons[0].spriteName = "001";
                shopButtons[1].spriteName = "006";
                shopButtons[2].spriteName = "003";
                shopButtons[3].spriteName = "004";
                break;

            case 2: //消費アイテム
                // Counts type-4 price rows, not catalog matches.
                for (k = 0; k < MonoSingleton<SysDataMgr>.instance.itemPrice.Length; k++)
                {
                    if (MonoSingleton<SysDataMgr>.instance.itemPrice[k].itemType == 4)
                        listTotalCount++;
                }

                MonoSingleton<NetServiceMgr>.instance.shopInfo = new CSShopInfo[listTotalCount];

                for (k = 0; k < listTotalCount; k++)
                    MonoSingleton<NetServiceMgr>.instance.shopInfo[k] = new CSShopInfo();

                int exPos = 0;
                for (k = 0; k < MonoSingleton<SysDataMgr>.instance.itemPrice.Length; k++)
                {
                    if (MonoSingleton<SysDataMgr>.instance.itemPrice[k].itemType == 4)
                    {
                        exPos = k;
                        break;
                    }
                }
                // Walks listTotalCount consecutive price rows starting at the first type-4 row.
                // For example, types [2,4,4,10] give a count of 2 and exPos 1, so rows 1 and 2 are
                // visited. The break copies only the first catalog match. A row with no match does
                // not advance mIndex1, so later rows move up and the last slot stays a blank
                // CSShopInfo.
                for (k = exPos; k < exPos + listTotalCount; k++)
                {
                    for (j = 0; j < MonoSingleton<SysDataMgr>.instance.shopInfo.Length; j++)
                    {
                        if (MonoSingleton<SysDataMgr>.instance.shopInfo[j].itemcode == MonoSingleton<SysDataMgr>.instance.itemPrice[k].itemIdx)
                        {
                            SetListItems(mIndex1, k, j);
                            mIndex1++;
                            break;
                        }
                    }
                }

                shopButtons[0].spriteName = "001";
                shopButtons[1].spriteName = "002";
                shopButtons[2].spriteName = "007";
                shopButtons[3].spriteName = "004";
                break;

            case 3://素材
                for (k = 0; k < MonoSingleton<SysDataMgr>.instance.itemPrice.Length; k++)
                {
                    // Types 10 and above are counted once per price row, while the fill loop below
                    // copies every catalog match for each row.
                    if (MonoSingleton<SysDataMgr>.instance.itemPrice[k].itemType >= 10)
                        listTotalCount++;
                }

                MonoSingleton<NetServiceMgr>.instance.shopInfo = new CSShopInfo[listTotalCount];

                for (k = 0; k < listTotalCount; k++)
                    MonoSingleton<NetServiceMgr>.instance.shopInfo[k] = new CSShopInfo();

                for (k = 0; k < MonoSingleton<SysDataMgr>.instance.itemPrice.Length; k++)
                {                    
                    if (MonoSingleton<SysDataMgr>.instance.itemPrice[k].itemType >= 10)
                    {
                        for (j = 0; j < MonoSingleton<SysDataMgr>.instance.shopInfo.Length; j++)
                        {
                            if (MonoSingleton<SysDataMgr>.instance.shopInfo[j].itemcode == MonoSingleton<SysDataMgr>.instance.itemPrice[k].itemIdx)
                            {
                                SetListItems(mIndex1, k, j);
                                mIndex1++;
                            }
                        }
                    }
                }
                shopButtons[0].spriteName = "001";
                shopButtons[1].spriteName = "002";
                shopButtons[2].spriteName = "003";
                shopButtons[3].spriteName = "008";
                break;
        }
    }

    void SetShopList()
    {
        int i;

        GameObject[] obj = new GameObject[listTotalCount];

        // Old rows are removed before new ones are added, so switching tabs does not stack lists.
        NGUITools.DestroyChildren(listPanel.transform);

        // Page 0 adds one IAP row per IAPGoodsPrice entry. listTotalCount is 0 there, so the item
        // loop below adds nothing.
        if (MonoSingleton<MainMenuManager>.instance.subMenuPageNum[0] == 0)
        {
            for (i = 0; i < IAPGoodsPrice.Length; i++)
            {
                GameObject go1 = NGUITools.AddChild(listPanel, ListIAP_Prefab);
                // Rows are named by their index as a string, starting at "0".
                go1.name = "" + i.ToString();
            }
        }

        for (i = 0; i < listTotalCount; i++)
        {
            obj[i] = NGUITools.AddChild(listPanel, listItemPrefab);
            obj[i].name = "" + i.ToString();
        }

        // Layout runs in a coroutine because ResetList has to wait a frame.
        StartCoroutine(ResetList());
    }

    IEnumerator ResetList()
    {
        // Waiting one frame lets this frame's child removals and additions settle before the grid
        // repositions them.
        yield return null;
        listPanel.GetComponent<UIGrid>().Reposition();
        listPanel.GetComponent<UIScrollView>().ResetPosition();
        // Moves the scroll bar back to the top of the rebuilt list.
        scrollBar.value = 0;
    }

    public void SetShopList(int mPageNum)
    {
        // The page must be stored first, because GetShopItemList and SetShopList both read it.
        MonoSingleton<MainMenuManager>.instance.subMenuPageNum[0] = mPageNum;
        GetShopItemList();
        SetShopList();
    }

    // 課金商品一覧ボタン
    public void OnClickShop1()
    {
        // Each tab button does nothing when its page is already shown or a popup is open.
        if (MonoSingleton<MainMenuManager>.instance.subMenuPageNum[0] == 0)
            return;

        if (MonoSingleton<PopupWinManager>.instance.GetPopupSet())
            return;

        SetShopList(0);
    }

    // 武器商品一覧ボタン
    public void OnClickShop2()
    {
        if (MonoSingleton<MainMenuManager>.instance.subMenuPageNum[0] == 1)
            return;

        if (MonoSingleton<PopupWinManager>.instance.GetPopupSet())
            return;

        SetShopList(1);
    }

    // 消費アイテム一覧ボタン
    public void OnClickShop3()
    {
        if (MonoSingleton<MainMenuManager>.instance.subMenuPageNum[0] == 2)
            return;

        if (MonoSingleton<PopupWinManager>.instance.GetPopupSet())
            return;

        SetShopList(2);
    }

    // 素材商品一覧ボタン
    public void OnClickShop4()
    {
        if (MonoSingleton<MainMenuManager>.instance.subMenuPageNum[0] == 3) return;

        if (MonoSingleton<PopupWinManager>.instance.GetPopupSet()) return;

        SetShopList(3);
    }

    // 前の画面に戻るボタン
    public void OnClickBackSubMenu()
    {
        if (MonoSingleton<PopupWinManager>.instance.GetPopupSet())
            return;

        // Returns to the menu the shop was opened from. When there was none, it goes to the
        // command center and also runs the main menu's own back handling.
        if (MonoSingleton<MainMenuManager>.instance.prevMenuState != MAIN_MENU.IDLE)
        {
            MonoSingleton<MainMenuManager>.instance.ChangeMenuState(MAIN_MENU.SHOP, MonoSingleton<MainMenuManager>.instance.prevMenuState, false, true);
        }
        else
        {
            MonoSingleton<MainMenuManager>.instance.ChangeMenuState(MAIN_MENU.SHOP, MAIN_MENU.COMMAND_CENTER, false, true);
            MonoSingleton<MainMenuManager>.instance.mainMenuRootObj.GetComponent<UI_MainMenu>().OnClickBackSubMenu();
        }
        // -1 matches no page case, so a later GetShopItemList with this value lists nothing.
        MonoSingleton<MainMenuManager>.instance.subMenuPageNum[0] = -1;
    }

    void OnDestroy()
    {
        // Frees assets no longer referenced once the shop screen is destroyed.
        Resources.UnloadUnusedAssets();
    }
}
