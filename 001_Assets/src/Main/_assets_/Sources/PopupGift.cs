/*
 * Shows one received gift mail in a popup and lets the player claim or delete it. Start reads the
 * selected index from PopupWinManager.selectIndex and the current gift tab from
 * MainMenuManager.subMenuPageNum[0], picks the matching NetServiceMgr gift list and shows the
 * entry's message. SetGetItem then copies up to five item IDs and counts from the same entry into
 * mItemID and mItemCount, and lays out only the non-empty slots. OnClickGet and OnClickDelete send
 * the tab plus 2 and the stored mSlot to the server, so both depend on Start having run first.
 */
using JsonFx.Json;
using UnityEngine;

public class PopupGift : MonoBehaviour
{
    public UILabel contextLbl;
    /// <summary>
    /// Five slot objects indexed in step with mItemID and mItemCount; SetGetItem indexes 0 to 4, so
    /// this array, itemSpr and CountLabels need at least five elements each.
    /// </summary>
    public GameObject[] itemObj;
    public UISprite[] itemSpr;
    public UILabel[] CountLabels;
    public GameObject getOkBtnObj;
    /// <summary>
    /// Index into the selected tab's gift list, copied once in Start; later changes to selectIndex
    /// do not affect an open popup.
    /// </summary>
    private int nIndexNum;
    /// <summary>
    /// Server slot of the gift entry, sent with both the claim and the delete request.
    /// </summary>
    private int mSlot;
    public int SubStringNum = 20;
    /// <summary>
    /// Per-slot amounts; a slot whose count is 0 is hidden. The card and item tabs store 1 for each
    /// ID above 0, so those slots show with no count label.
    /// </summary>
    private int[] mItemCount = new int[5];
    private int[] mItemID = new int[5];

    // Methods
    private void Start()
    {
        this.nIndexNum = PopupWinManager.instance.selectIndex;
        string msg = null;
        // Tab 0 reads cardGift, tab 1 itemGift and tab 2 exMaterialGift; any other value falls
        // through to goldGift.
        if (MainMenuManager.instance.subMenuPageNum[0] == 0)
        {
            msg = NetServiceMgr.instance.cardGift[this.nIndexNum].msg;
            this.mSlot = NetServiceMgr.instance.cardGift[this.nIndexNum].slot;
        }
        else if (MainMenuManager.instance.subMenuPageNum[0] == 1)
        {
            msg = NetServiceMgr.instance.itemGift[this.nIndexNum].msg;
            this.mSlot = NetServiceMgr.instance.itemGift[this.nIndexNum].slot;
        }
        else if (MainMenuManager.instance.subMenuPageNum[0] == 2)
        {
            msg = NetServiceMgr.instance.exMaterialGift[this.nIndexNum].msg;
            this.mSlot = NetServiceMgr.instance.exMaterialGift[this.nIndexNum].slot;
        }
        else
        {
            msg = NetServiceMgr.instance.goldGift[this.nIndexNum].msg;
            this.mSlot = NetServiceMgr.instance.goldGift[this.nIndexNum].slot;
        }
        this.contextLbl.text = msg;
        // Runs after nIndexNum and mSlot are set, because it reads the same gift entry.
        this.SetGetItem();
    }

    /// <summary>
    /// Fills mItemID and mItemCount from the current tab's gift entry, then shows each slot with a
    /// non-zero count, packed left to right whatever its original index, and sets its icon, scale
    /// and count label.
    /// </summary>
    private void SetGetItem()
    {
        if (MainMenuManager.instance.subMenuPageNum[0] == 0)
        {
            this.mItemID[0] = NetServiceMgr.instance.cardGift[this.nIndexNum].i1;
            this.mItemID[1] = NetServiceMgr.instance.cardGift[this.nIndexNum].i2;
            this.mItemID[2] = NetServiceMgr.instance.cardGift[this.nIndexNum].i3;
            this.mItemID[3] = NetServiceMgr.instance.cardGift[this.nIndexNum].i4;
            this.mItemID[4] = NetServiceMgr.instance.cardGift[this.nIndexNum].i5;
            // Card gifts carry no counts, so every count label starts hidden.
            UILabel[] countLabels = this.CountLabels;
            for (int num = 0; num < countLabels.Length; num++)
            {
                countLabels[num].gameObject.SetActive(false);
            }
            // Each card ID above 0 counts as one; a zero ID leaves count 0, so that slot stays
            // hidden.
            for (int j = 0; j < 5; j++)
            {
                if (this.mItemID[j] > 0)
                {
                    this.mItemCount[j] = 1;
                }
            }
        }
        else if (MainMenuManager.instance.subMenuPageNum[0] == 1)
        {
            this.mItemID[0] = NetServiceMgr.instance.itemGift[this.nIndexNum].i1;
            this.mItemID[1] = NetServiceMgr.instance.itemGift[this.nIndexNum].i2;
            this.mItemID[2] = NetServiceMgr.instance.itemGift[this.nIndexNum].i3;
            this.mItemID[3] = NetServiceMgr.instance.itemGift[this.nIndexNum].i4;
            this.mItemID[4] = NetServiceMgr.instance.itemGift[this.nIndexNum].i5;
            for (int k = 0; k < 5; k++)
            {
                if (this.mItemID[k] > 0)
                {
                    this.mItemCount[k] = 1;
                }
            }
        }
        else if (MainMenuManager.instance.subMenuPageNum[0] == 2)
        {
            this.mItemCount[0] = NetServiceMgr.instance.exMaterialGift[this.nIndexNum].i1Cnt;
            this.mItemCount[1] = NetServiceMgr.instance.exMaterialGift[this.nIndexNum].i2Cnt;
            this.mItemCount[2] = NetServiceMgr.instance.exMaterialGift[this.nIndexNum].i3Cnt;
            this.mItemCount[3] = NetServiceMgr.instance.exMaterialGift[this.nIndexNum].i4Cnt;
            this.mItemCount[4] = NetServiceMgr.instance.exMaterialGift[this.nIndexNum].i5Cnt;
            this.mItemID[0] = NetServiceMgr.instance.exMaterialGift[this.nIndexNum].i1;
            this.mItemID[1] = NetServiceMgr.instance.exMaterialGift[this.nIndexNum].i2;
            this.mItemID[2] = NetServiceMgr.instance.exMaterialGift[this.nIndexNum].i3;
            this.mItemID[3] = NetServiceMgr.instance.exMaterialGift[this.nIndexNum].i4;
            this.mItemID[4] = NetServiceMgr.instance.exMaterialGift[this.nIndexNum].i5;
            // Counts above 999999 show as "999999"; for example a count of 1234567 displays
            // 999999, while 5000 displays "5000".
            if (NetServiceMgr.instance.exMaterialGift[this.nIndexNum].i1Cnt <= 999999)
            {
                this.CountLabels[0].text = NetServiceMgr.instance.exMaterialGift[this.nIndexNum].i1Cnt.ToString();
            }
            else
            {
                this.CountLabels[0].text = "999999";
            }
            if (NetServiceMgr.instance.exMaterialGift[this.nIndexNum].i2Cnt <= 999999)
            {
                this.CountLabels[1].text = NetServiceMgr.instance.exMaterialGift[this.nIndexNum].i2Cnt.ToString();
            }
            else
            {
                this.CountLabels[1].text = "999999";
            }
            if (NetServiceMgr.instance.exMaterialGift[this.nIndexNum].i3Cnt <= 999999)
            {
                this.CountLabels[2].text = NetServiceMgr.instance.exMaterialGift[this.nIndexNum].i3Cnt.ToString();
            }
            else
            {
                this.CountLabels[2].text = "999999";
            }
            if (NetServiceMgr.instance.exMaterialGift[this.nIndexNum].i4Cnt <= 999999)
            {
                this.CountLabels[3].text = NetServiceMgr.instance.exMaterialGift[this.nIndexNum].i4Cnt.ToString();
            }
            else
            {
                this.CountLabels[3].text = "999999";
            }
            if (NetServiceMgr.instance.exMaterialGift[this.nIndexNum].i5Cnt <= 999999)
            {
                this.CountLabels[4].text = NetServiceMgr.instance.exMaterialGift[this.nIndexNum].i5Cnt.ToString();
            }
            else
            {
                this.CountLabels[4].text = "999999";
            }
        }
        else if (MainMenuManager.instance.subMenuPageNum[0] == 3)
        {
            // The gold tab maps three fixed IDs to the gold, point and i3 amounts in slots 0 to 2;
            // slots 3 and 4 keep their initial 0 and are hidden.
            this.mItemCount[0] = NetServiceMgr.instance.goldGift[this.nIndexNum].gold;
            this.mItemID[0] = 600001;
            this.mItemCount[1] = NetServiceMgr.instance.goldGift[this.nIndexNum].point;
            this.mItemID[1] = 600003;
            this.mItemCount[2] = NetServiceMgr.instance.goldGift[this.nIndexNum].i3;
            this.mItemID[2] = 600002;
        }
        // flag stays true only when no count is above 0; then every slot and the claim button are
        // hidden.
        bool flag = true;
        for (int i = 0; i < 5; i++)
        {
            if (this.mItemCount[i] > 0)
            {
                flag = false;
            }
        }
        if (flag)
        {
            for (int j = 0; j < 5; j++)
            {
                this.itemObj[j].SetActive(false);
            }
            this.getOkBtnObj.SetActive(false);
        }
        else
        {
            // num4 counts slots placed so far; each shown slot sits at x = -170 + 85 * num4. For
            // counts {0,3,0,2,0}, slot 1 goes to -170 and slot 3 to -85.
            int num4 = 0;
            for (int l = 0; l < 5; l++)
            {
                if (this.mItemCount[l] == 0)
                {
                    this.itemObj[l].SetActive(false);
                }
                else
                {
                    this.itemObj[l].SetActive(true);
                    this.itemObj[l].transform.localPosition = new Vector3((float) (-170 + (num4 * 0x55)), -92.8f, 0f);
                    num4++;
                    // IDs strictly between 100000 and 200000 get icon type 1 and a 0.73 scale;
                    // OnClickGet checks the same range against the card inventory.
                    if ((this.mItemID[l] > 0x186a0) && (this.mItemID[l] < 0x30d40))
                    {
                        SysDataMgr.instance.SetItemIconSprite(this.itemSpr[l], 1, this.mItemID[l]);
                        this.itemSpr[l].MakePixelPerfect();
                        this.itemSpr[l].gameObject.transform.localScale = new Vector3(0.73f, 0.73f, 1f);
                    }
                    else if (MainMenuManager.instance.subMenuPageNum[0] == 3)
                    {
                        SysDataMgr.instance.SetItemIconSprite(this.itemSpr[l], 6, this.mItemID[l]);
                        this.itemSpr[l].MakePixelPerfect();
                    }
                    else
                    {
                        // Other IDs take their icon type from SysDataMgr.GetItemType.
                        SysDataMgr.instance.SetItemIconSprite(this.itemSpr[l], SysDataMgr.instance.GetItemType(this.mItemID[l]), this.mItemID[l]);
                        this.itemSpr[l].MakePixelPerfect();
                        // Refreshes every count label, not just slot l, so it reruns for each
                        // shown slot. Counts 0 and 1 hide the label, and any other count is shown
                        // as is; for example a count of 5 shows "5".
                        for (int i = 0; i < this.mItemCount.Length; i++)
                        {
                            if ((this.mItemCount[i] == 0) || (this.mItemCount[i] == 1))
                            {
                                this.CountLabels[i].gameObject.SetActive(false);
                            }
                            else
                            {
                                this.CountLabels[i].gameObject.SetActive(true);
                                this.CountLabels[i].text = this.mItemCount[i].ToString();
                            }
                        }
                    }
                    // On the gold tab each fixed ID gets its own sprite scale and a count label
                    // capped at 999999; 600002 also moves its sprite up 6 units.
                    if (MainMenuManager.instance.subMenuPageNum[0] == 3)
                    {
                        int num5 = this.mItemID[l];
                        switch (num5)
                        {
                            case 600001:
                                this.itemSpr[l].gameObject.transform.localScale = new Vector3(0.7f, 0.7f, 1f);
                                if (NetServiceMgr.instance.goldGift[this.nIndexNum].gold <= 999999)
                                {
                                    this.CountLabels[l].text = NetServiceMgr.instance.goldGift[this.nIndexNum].gold.ToString();
                                    break;
                                }
                                this.CountLabels[l].text = "999999";
                                break;

                            case 600002:
                                this.itemSpr[l].gameObject.transform.localScale = new Vector3(0.7f, 0.7f, 1f);
                                this.itemSpr[l].gameObject.transform.localPosition = new Vector3(0f, 6f, 0f);
                                if (NetServiceMgr.instance.goldGift[this.nIndexNum].i3 <= 999999)
                                {
                                    this.CountLabels[l].text = NetServiceMgr.instance.goldGift[this.nIndexNum].i3.ToString();
                                    break;
                                }
                                this.CountLabels[l].text = "999999";
                                break;

                            case 600003:
                                this.itemSpr[l].gameObject.transform.localScale = new Vector3(0.6f, 0.6f, 1f);
                                if (NetServiceMgr.instance.goldGift[this.nIndexNum].point <= 999999)
                                {
                                    this.CountLabels[l].text = NetServiceMgr.instance.goldGift[this.nIndexNum].point.ToString();
                                    break;
                                }
                                this.CountLabels[l].text = "999999";
                                break;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Closes the popup and asks the server to delete this gift. The first argument is the tab plus
    /// 2 (tab 0 sends 2, tab 3 sends 5), and mSlot picks the entry.
    /// </summary>
    public void OnClickDelete()
    {
        PopupWinManager.instance.popupNum = POPUP_NUMBER.NONE;
        NetServiceMgr.instance.SendMailDelete(MainMenuManager.instance.subMenuPageNum[0] + 2, 1, this.mSlot);
    }

    /// <summary>
    /// Closes the popup, then checks each of the five IDs against the inventory it would fill. The
    /// first full inventory opens a warning popup and returns without claiming; the claim is sent
    /// only if no check fails.
    /// </summary>
    public void OnClickGet()
    {
        PopupWinManager.instance.popupNum = POPUP_NUMBER.NONE;
        for (int i = 0; i < 5; i++)
        {
            // Card-range IDs are blocked when cardIVCnt equals myCardDeckTotalCnt; otherwise they
            // skip the item-type checks below.
            if ((this.mItemID[i] > 0x186a0) && (this.mItemID[i] < 0x30d40))
            {
                if (NetServiceMgr.instance.userData.cardIVCnt == NetServiceMgr.instance.myCardDeckTotalCnt)
                {
                    PopupWinManager.instance.SetPopupMenu(POPUP_NUMBER.FULL_CARD_2, POPUP_TYPE.TOUCH, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU, string.Empty, "FULL_CARD_2", true);
                    return;
                }
                continue;
            }
            // Item types 2 and 3 compare itemIVCnt with itemInvenCount, type 4 compares
            // MAX_ETC_ITEM_BAG with expendInvenCount, and type 5 compares it with
            // materialInvenCount.
            if ((SysDataMgr.instance.GetItemType(this.mItemID[i]) == 2) || (SysDataMgr.instance.GetItemType(this.mItemID[i]) == 3))
            {
                if (NetServiceMgr.instance.userData.itemIVCnt == NetServiceMgr.instance.itemInvenCount)
                {
                    PopupWinManager.instance.SetPopupMenu(POPUP_NUMBER.ITEM_FULL, POPUP_TYPE.TOUCH, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU, string.Empty, "ITEM_FULL", true);
                    return;
                }
                continue;
            }
            if (SysDataMgr.instance.GetItemType(this.mItemID[i]) == 4)
            {
                if (NetServiceMgr.instance.MAX_ETC_ITEM_BAG == NetServiceMgr.instance.expendInvenCount)
                {
                    PopupWinManager.instance.SetPopupMenu(POPUP_NUMBER.ITEM_FULL, POPUP_TYPE.TOUCH, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU, string.Empty, "ITEM_FULL", true);
                    return;
                }
                continue;
            }
            if ((SysDataMgr.instance.GetItemType(this.mItemID[i]) == 5) && (NetServiceMgr.instance.MAX_ETC_ITEM_BAG == NetServiceMgr.instance.materialInvenCount))
            {
                PopupWinManager.instance.SetPopupMenu(POPUP_NUMBER.ITEM_FULL, POPUP_TYPE.TOUCH, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU, string.Empty, "ITEM_FULL", true);
                return;
            }
        }
        NetServiceMgr.instance.SendMailClaimApp(MainMenuManager.instance.subMenuPageNum[0] + 2, this.mSlot);
    }

    public void OnClickItem1()
    {
    }

    public void OnClickItem2()
    {
    }

    public void OnClickItem3()
    {
    }

    public void OnClickItem4()
    {
    }

    public void OnClickItem5()
    {
    }

    /// <summary>
    /// Setting popupNum to NONE is how each popup in these files closes itself.
    /// </summary>
    public void OnClickClose()
    {
        PopupWinManager.instance.popupNum = POPUP_NUMBER.NONE;
    }
}
