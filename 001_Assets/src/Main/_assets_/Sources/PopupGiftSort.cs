/*
 * Lets the player choose the gift list order. Start highlights the button for the saved
 * NetServiceMgr.giftSortDat. The sort buttons re-sort the UI_Gift list, store the choice in
 * giftSortDat and save it before closing.
 */
using UnityEngine;

public class PopupGiftSort : MonoBehaviour
{
    public UIButton[] sortBtn;

    // Methods
    private void Start()
    {
        // Values 0 and 1 highlight their own button, and any value of 2 or more highlights button
        // 2, so sortBtn needs at least three entries.
        if (NetServiceMgr.instance.giftSortDat < 2)
        {
            this.sortBtn[NetServiceMgr.instance.giftSortDat].defaultColor = new Color(0.92f, 0.53f, 0.5f);
        }
        else
        {
            this.sortBtn[2].defaultColor = new Color(0.92f, 0.53f, 0.5f);
        }
    }

    public void OnClickSort1()
    {
        GameObject.Find("UI_Gift").GetComponent<UI_Gift>().SortGiftList(0);
        NetServiceMgr.instance.giftSortDat = 0;
        this.ClrClose();
    }

    public void OnClickSort2()
    {
        GameObject.Find("UI_Gift").GetComponent<UI_Gift>().SortGiftList(1);
        NetServiceMgr.instance.giftSortDat = 1;
        this.ClrClose();
    }

    public void OnClickSort3()
    {
        this.ClrClose();
    }
    public void OnClickSort4()
    {
        GameObject.Find("UI_Gift").GetComponent<UI_Gift>().SortGiftList(3);
        NetServiceMgr.instance.giftSortDat = 3;
        this.ClrClose();
    }
    public void OnClickSort5()
    {
    }

    /// <summary>
    /// Saves whatever giftSortDat holds, so a handler must set it before calling this.
    /// </summary>
    public void ClrClose()
    {
        NetServiceMgr.instance.SaveGiftSort();
        PopupWinManager.instance.popupNum = POPUP_NUMBER.NONE;
    }
}
