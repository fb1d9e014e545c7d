/*
 * Picks the item list order. The sort buttons pass an order number to NetServiceMgr.SortItemList,
 * record it in UI_SubMenu1_2.SortNumber, rebuild the inventory list and close. Closing waits until
 * the end of the frame, then, depending on the current main menu, opens the deck setting popup or
 * the recon character popup, or clears popupNum.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PopupItemSort : MonoBehaviour
{
    public GameObject[] currMark;
    private UI_SubMenu1_2 ui_SubMenu1_2;
    private NetServiceMgr netServiceMgr;

    // Methods
    private void Start()
    {
        this.netServiceMgr = GameObject.Find("_SystemDataMgr").GetComponent<NetServiceMgr>();
        // Both lookups use scene object names, so Start needs _SystemDataMgr and UI_Sub1_2
        // present.
        this.ui_SubMenu1_2 = GameObject.Find("UI_Sub1_2").GetComponent<UI_SubMenu1_2>();
        // Highlights the first button whatever order is active.
        this.currMark[0].GetComponent<UIButton>().defaultColor = new Color(0.92f, 0.53f, 0.5f);
    }

    public void OnClickSort1()
    {
        NetServiceMgr.instance.SortItemList(0);
        this.ui_SubMenu1_2.SortNumber = 0;
        this.EndCardSort();
    }

    public void OnClickSort2()
    {
        NetServiceMgr.instance.SortItemList(1);
        this.ui_SubMenu1_2.SortNumber = 1;
        this.EndCardSort();
    }

    public void OnClickSort3()
    {
        NetServiceMgr.instance.SortItemList(2);
        this.ui_SubMenu1_2.SortNumber = 2;
        this.EndCardSort();
    }

    public void OnClickSort4()
    {
        NetServiceMgr.instance.SortItemList(3);
        this.ui_SubMenu1_2.SortNumber = 3;
        this.EndCardSort();
    }

    public void OnClickSort5()
    {
        NetServiceMgr.instance.SortItemList(4);
        this.ui_SubMenu1_2.SortNumber = 4;
        this.EndCardSort();
    }
    
    public void OnClickSort6()
    {
        NetServiceMgr.instance.SortItemList(5);
        this.ui_SubMenu1_2.SortNumber = 5;
        this.EndCardSort();
    }

    /// <summary>
    /// Maps the open card-sort popup to an index into cardSortDat, using 0 for any other popup.
    /// Returns false when mNum is already stored there; otherwise stores mNum and returns true. For
    /// example, CARD_SORT3 with mNum 2 writes cardSortDat[2].
    /// </summary>
    private bool CheckSortEnable(int mNum)
    {
        int index = 0;
        switch (PopupWinManager.instance.popupNum)
        {
            case POPUP_NUMBER.CARD_SORT2:
                index = 1;
                break;

            case POPUP_NUMBER.CARD_SORT3:
                index = 2;
                break;

            case POPUP_NUMBER.CARD_SORT4:
                index = 3;
                break;

            case POPUP_NUMBER.CARD_SORT5:
                index = 4;
                break;

            case POPUP_NUMBER.CARD_SORT6:
                index = 5;
                break;

            case POPUP_NUMBER.CARD_SORT7:
                index = 6;
                break;
        }
        if (NetServiceMgr.instance.cardSortDat[index] == mNum)
        {
            return false;
        }
        NetServiceMgr.instance.cardSortDat[index] = mNum;
        return true;
    }

    /// <summary>
    /// Rebuilds the list before closing so that it reflects the new order.
    /// </summary>
    private void EndCardSort()
    {
        this.ui_SubMenu1_2.ReSetInvenList();
        this.ClrClose();
    }

    public void ClrClose()
    {
        base.StartCoroutine(this.DelayCloseMenu());
    }

    /// <summary>
    /// Resumes after the current frame has rendered. From COMBAT_PLACE or EVENT the deck setting
    /// popup reopens, from SUB_MENU_1_3 the recon character selection opens, and otherwise the
    /// popup just closes.
    /// </summary>
    private IEnumerator DelayCloseMenu()
    {
        yield return new WaitForEndOfFrame();
        if ((MainMenuManager.instance.currMenuState == MAIN_MENU.COMBAT_PLACE) || (MainMenuManager.instance.currMenuState == MAIN_MENU.EVENT))
        {
            PopupWinManager.instance.SetPopupMenu(POPUP_NUMBER.DECK_SETTING, POPUP_TYPE.CLR, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU, string.Empty, "DECK_SETTING", true);
        }
        else if (MainMenuManager.instance.currMenuState == MAIN_MENU.SUB_MENU_1_3)
        {
            PopupWinManager.instance.SetPopupMenu(POPUP_NUMBER.SELECT_RECON_CHARACTER, POPUP_TYPE.OK, 0, 1, POPUP_REQ_LOCALE.MAIN_MENU, string.Empty, string.Empty, true);
        }
        else
        {
            PopupWinManager.instance.popupNum = POPUP_NUMBER.NONE;
        }
    }
}
