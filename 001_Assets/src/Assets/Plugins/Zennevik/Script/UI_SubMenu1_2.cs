/*
 * Runs an inventory screen with three working tabs (items, consumables, materials) and a bulk-sell
 * mode for the items tab. Start asks NetServiceMgr for the inventory, then builds the list. Each
 * tab button sets MainMenuManager.subMenuPageNum[0] and SysDataMgr.initListReset before calling
 * SetInvenList, which rebuilds the rows only while that flag is set. After a sale, LateUpdate
 * polls NetServiceMgr.currProtocol and showPopupNum as a small state machine: it sends queued
 * items, rebuilds the list, shows SELL_OK and fetches the inventory again. The three sell lists
 * are parallel lists of selected rows, item codes and slots, and they are always cleared together.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UI_SubMenu1_2 : MonoBehaviour
{

    /// <summary>
    /// Passed to CameraMgr.UpdateResolution in Awake.
    /// </summary>
    public Camera thisCam;
    public int SortNumber = 0;
    public int TotalItemPrice = 0;
    /// <summary>
    /// Grade threshold for OkSellItem: if any selected row has a grade above 3, the sell
    /// confirmation uses the warning text instead of the plain one.
    /// </summary>
    private const int ArartItemGrade = 3;
    /// <summary>
    /// Set to true only in OkSellItem, when the high-grade warning popup is shown.
    /// </summary>
    public bool isArartSelectHighGradeItem = false;
    public bool isSelectSell = false;
    /// <summary>
    /// Set by resetButton. Nothing in this class clears it.
    /// </summary>
    public bool isReset = false;
    /// <summary>
    /// Stays true for only about 0.1 seconds after the auto-select button is pressed (see
    /// UpdateAutoSelect).
    /// </summary>
    public bool isAutoSelect = false;
    /// <summary>
    /// Seconds getItemListLate waits before it asks for the inventory again after a sale.
    /// </summary>
    private const float WaitPopupDestroyTime = 1.5f;

    public UISprite[] tabBtnSpr;
    public UILabel itemCountLbl;
    public UILabel sellButtonLael;
    /// <summary>
    /// Clip ranges are (centre x, centre y, width, height). The normal range spans y from -455 to
    /// -25.
    /// </summary>
    private Vector4 notSellPanelRange = new Vector4(225 ,-240, 450, 430);
    /// <summary>
    /// The sell-mode range spans y from -399 to -25. The top edge stays the same and the bottom
    /// rises by 56 units, which leaves space below the list.
    /// </summary>
    private Vector4 sellPanelRange = new Vector4(225, -212, 450, 374);
    public GameObject sortButton;
    public GameObject selectSellButton;
    public GameObject sellButtonSet;
    public GameObject listPanel;
    public UIScrollBar scrollBar;

    /// <summary>
    /// Index i of these three lists describes the same selection. ReSendSellItem reads the code and
    /// slot lists by the same index.
    /// </summary>
    public List<GameObject> sellItemObjList = new List<GameObject>();
    public List<int> sellItemList = new List<int>();
    public List<int> sellItemSlotList = new List<int>();

    void Awake()
    {
        SortNumber = 0;
        TotalItemPrice = 0;
        isArartSelectHighGradeItem = false;
        isSelectSell = false;
        isReset = false;
        isAutoSelect = false;
        // Clears the sale counters so that no earlier sale carries over into this screen.
        MonoSingleton<NetServiceMgr>.instance.sellItemCount = 0;
        MonoSingleton<NetServiceMgr>.instance.sellItemCode = 0;
        MonoSingleton<NetServiceMgr>.instance.sellItemSlot = 0;
        CameraMgr.UpdateResolution(thisCam);
    }

    void Start()
    {
        //消費アイテムの初期化
        //消費アイテム数が1でかつ解放消費アイテム数が0のとき初期化
        if (MonoSingleton<NetServiceMgr>.instance.expendInvenCount == 1 && MonoSingleton<NetServiceMgr>.instance.expendInven[0].count == 0)
        {
            // Setting this count to 0 makes OnClickExpendInven show NO_ITEM, and makes
            // SetInvenList clear the panel instead of listing a single empty slot.
            MonoSingleton<NetServiceMgr>.instance.expendInvenCount = 0;
        }
        //素材アイテム数が1でかつ解放素材アイテム数が0のとき初期化
        if (MonoSingleton<NetServiceMgr>.instance.materialInvenCount == 1 && MonoSingleton<NetServiceMgr>.instance.materialInven[0].count == 0)
        {
            MonoSingleton<NetServiceMgr>.instance.materialInvenCount = 0;
        }
        // The list is built only after this coroutine's fixed delay, not before.
        StartCoroutine(getItemListEarly());
    }

    // インベントリー一覧表示再セット
    public void ReSetInvenList()
    {
        // Forces SetInvenList to rebuild the rows and drops any current sell selection.
        MonoSingleton<SysDataMgr>.instance.initListReset = true;
        StartCoroutine(totalPriceReset());
        sellItemList.Clear();
        sellItemSlotList.Clear();
        sellItemObjList.Clear();
        SetInvenList();
    }

    /// <summary>
    /// Sets initListReset itself, so the rebuild branch below always runs. The UIPanel stays
    /// disabled until SetInvenList's rebuild branch enables it again.
    /// </summary>
    void DummySetInvenList()
    {
        MonoSingleton<SysDataMgr>.instance.initListReset = true;
        listPanel.transform.localPosition = new Vector3(-216, 140, 0);
        listPanel.GetComponent<UIPanel>().enabled = false;
        if (MonoSingleton<SysDataMgr>.instance.initListReset)
        {
            MonoSingleton<CommonFunction>.instance.DestoryAllChild(listPanel);
            listPanel.GetComponent<InfiniteListPopulator>().InitList();
            StartCoroutine(ResetList(0));
            MonoSingleton<SysDataMgr>.instance.initListReset = false;
        }
    }
    // インベントリー一覧表示セット
    void SetInvenList()
    {
        // subMenuPageNum[0] picks the tab: 0 is items, 1 is consumables, 2 is materials. Any other
        // value skips the tab setup and goes straight to showing and rebuilding the panel. Only
        // the items tab keeps the sell-mode state and the clip range as they are.
        if (MonoSingleton<MainMenuManager>.instance.subMenuPageNum[0] == 0)
        {//アイテムリスト
            StartCoroutine(totalPriceReset());
            selectSellButton.SetActive(true);
            sortButton.SetActive(true);
            // Label text is local text 91, a space, then count/capacity. For example, 12 items in
            // a 50-slot bag ends in "12/50".
            itemCountLbl.text = MonoSingleton<SysDataMgr>.instance.GetLocalText(91) + " " + MonoSingleton<NetServiceMgr>.instance.itemInvenCount + "/" +
                                MonoSingleton<NetServiceMgr>.instance.userData.itemIVCnt;
            // An empty tab returns before the rebuild, so initListReset stays set for the next
            // call.
            if (MonoSingleton<NetServiceMgr>.instance.itemInvenCount == 0)
            {
                MonoSingleton<CommonFunction>.instance.DestoryAllChild(listPanel);
                return;
            }
            tabBtnSpr[0].spriteName = "tab_01_focus";
            tabBtnSpr[1].spriteName = "tab_02_normal";
            tabBtnSpr[2].spriteName = "tab_03_normal";
            tabBtnSpr[3].spriteName = "tab_04_normal";
        }
        else if (MonoSingleton<MainMenuManager>.instance.subMenuPageNum[0] == 1)
        {//消費アイテムリスト
            // Consumables and materials cannot be sold here. Leaving sell mode and restoring the
            // full clip range keeps the list from staying cropped.
            ResetSellectItemButton();
            selectSellButton.SetActive(false);
            sortButton.SetActive(false);
            listPanel.GetComponent<UIPanel>().mClipRange = notSellPanelRange;
            if (MonoSingleton<NetServiceMgr>.instance.expendInvenCount == 0)
            {
                MonoSingleton<CommonFunction>.instance.DestoryAllChild(listPanel);
                return;
            }
            tabBtnSpr[0].spriteName = "tab_01_normal";
            tabBtnSpr[1].spriteName = "tab_02_focus";
            tabBtnSpr[2].spriteName = "tab_03_normal";
            tabBtnSpr[3].spriteName = "tab_04_normal";
            itemCountLbl.text = MonoSingleton<SysDataMgr>.instance.GetLocalText(91) + " " + MonoSingleton<NetServiceMgr>.instance.expendInvenCount + "/" + MonoSingleton<NetServiceMgr>.instance.MAX_ETC_ITEM_BAG;
        }
        else if (MonoSingleton<MainMenuManager>.instance.subMenuPageNum[0] == 2)
        {//素材リスト
            ResetSellectItemButton();
            selectSellButton.SetActive(false);
            sortButton.SetActive(false);
            listPanel.GetComponent<UIPanel>().mClipRange = notSellPanelRange;
            itemCountLbl.text = MonoSingleton<SysDataMgr>.instance.GetLocalText(91) + " " + MonoSingleton<NetServiceMgr>.instance.materialInvenCount + "/" + MonoSingleton<NetServiceMgr>.instance.MAX_ETC_ITEM_BAG;
            if (MonoSingleton<NetServiceMgr>.instance.materialInvenCount == 0)
            {
                MonoSingleton<CommonFunction>.instance.DestoryAllChild(listPanel);
                return;
            }
            tabBtnSpr[0].spriteName = "tab_01_normal";
            tabBtnSpr[1].spriteName = "tab_02_normal";
            tabBtnSpr[2].spriteName = "tab_03_focus";
            tabBtnSpr[3].spriteName = "tab_04_normal";
        }
        // If the panel was hidden, showing it clears initListReset, so the rebuild below is
        // skipped on this call.
        if (!listPanel.activeSelf)
        {
            listPanel.SetActive(true);
            MonoSingleton<SysDataMgr>.instance.initListReset = false;
        }
        listPanel.transform.localPosition = new Vector3(-216, 140, 0);
        // The rebuild destroys the old rows and repopulates them through InfiniteListPopulator.
        // ResetList then lays them out one frame later.
        if (MonoSingleton<SysDataMgr>.instance.initListReset)
        {
            MonoSingleton<CommonFunction>.instance.DestoryAllChild(listPanel);
            listPanel.GetComponent<InfiniteListPopulator>().InitList();
            StartCoroutine(ResetList(0));
            listPanel.GetComponent<UIPanel>().enabled = true;
            MonoSingleton<SysDataMgr>.instance.initListReset = false;
        }
    }

    IEnumerator ResetList(byte mType)
    {
        // Waits one frame, so the table and scroll view lay out the rows after this frame's
        // changes.
        yield return null;
        listPanel.GetComponent<UITable>().Reposition();
        listPanel.GetComponent<UIScrollView>().ResetPosition();
        scrollBar.value = 0;
        listPanel.transform.localPosition = new Vector3(-216, 140, 0);
        // LateUpdate passes 1 after a sale. Every other caller passes 0 and gets no popup.
        if (mType == 1)
            // 売却メッセージ表示
            MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.SELL_OK, POPUP_TYPE.TOUCH, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU, "", "SELL_OK", true);
    }

    // 「アイテム」ボタン
    public void OnClickItemInven()
    {
        // Any open popup blocks the tab buttons, the sell buttons and the back button.
        if (MonoSingleton<PopupWinManager>.instance.GetPopupSet())
            return;

        if (MonoSingleton<MainMenuManager>.instance.subMenuPageNum[0] == 0)
            return;

        // On an empty tab the NO_ITEM popup appears and the current tab stays selected.
        if (MonoSingleton<NetServiceMgr>.instance.itemInvenCount == 0)
        {
            MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.NO_ITEM, POPUP_TYPE.TOUCH, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU, "", "NO_ITEM", true);
            return;
        }
        MonoSingleton<MainMenuManager>.instance.subMenuPageNum[0] = 0;
        MonoSingleton<SysDataMgr>.instance.initListReset = true;
        SetInvenList();
    }

    // 「食糧」ボタン
    public void OnClickExpendInven()
    {
        if (MonoSingleton<PopupWinManager>.instance.GetPopupSet())
            return;
        if (MonoSingleton<MainMenuManager>.instance.subMenuPageNum[0] == 1)
            return;

        if (MonoSingleton<NetServiceMgr>.instance.expendInvenCount == 0)
        {
            MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.NO_ITEM, POPUP_TYPE.TOUCH, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU, "", "NO_ITEM", true);
            return;
        }
        MonoSingleton<MainMenuManager>.instance.subMenuPageNum[0] = 1;
        MonoSingleton<SysDataMgr>.instance.initListReset = true;
        SetInvenList();
    }

    // 「素材」ボタン
    public void OnClickMaterialInven()
    {
        if (MonoSingleton<PopupWinManager>.instance.GetPopupSet())
            return;
        if (MonoSingleton<MainMenuManager>.instance.subMenuPageNum[0] == 2)
            return;

        if (MonoSingleton<NetServiceMgr>.instance.materialInvenCount == 0)
        {
            MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.NO_ITEM, POPUP_TYPE.TOUCH, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU, "", "NO_ITEM", true);
            return;
        }

        MonoSingleton<MainMenuManager>.instance.subMenuPageNum[0] = 2;
        MonoSingleton<SysDataMgr>.instance.initListReset = true;
        SetInvenList();
    }

    // 「その他」ボタン
    public void OnClickEtcInven()
    {
        if (MonoSingleton<PopupWinManager>.instance.GetPopupSet())
            return;

         // Only shows the DEVELOP popup and never changes the list.
         MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.DEVELOP, POPUP_TYPE.TOUCH, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU, "", "DEVELOP", true);
    }

    // 「フィルター」ボタン
    public void OnClickItemFilter()
    {
        if (MonoSingleton<PopupWinManager>.instance.GetPopupSet())
            return;
        
        MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.DEVELOP, POPUP_TYPE.TOUCH, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU, "", "DEVELOP", true);
    }

    // メイン画面に戻る
    public void OnClickBackSubMenu()
    {
        if (MonoSingleton<PopupWinManager>.instance.GetPopupSet())
            return;

        MonoSingleton<VoiceHandler>.instance.PlayFX_Effect(MonoSingleton<CommonFunction>.instance.GetResourcesAudio("EffSnd/SEA_04"));
        MonoSingleton<MainMenuManager>.instance.ChangeMenuState(MAIN_MENU.SUB_MENU_1_2, MAIN_MENU.COMMAND_CENTER, false, true);
        MonoSingleton<MainMenuManager>.instance.mainMenuRootObj.GetComponent<UI_MainMenu>().OnClickBackSubMenu();
        // -1 means no tab, so none of the tab buttons' "already selected" checks match on the next
        // visit.
        MonoSingleton<MainMenuManager>.instance.subMenuPageNum[0] = -1;
    }

    public void OkSellItem()
    {
        if (MonoSingleton<PopupWinManager>.instance.GetPopupSet())
            return;

        // Does nothing when no item is selected.
        if (sellItemList.Count == 0)
            return;

        // Stops at the first selected row whose grade is above 3 and shows the warning prompt. If
        // there is none, the last row shows the plain prompt. For example, grades [2,4,1] warn at
        // index 1, and grades [1,3] show the plain prompt at index 1.
        for (int i = 0; i < sellItemObjList.Count; i++)
        {
            if (sellItemObjList[i].GetComponent<ItemInvenListItem>().grade > ArartItemGrade)
            {
                MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.SELECTITEM_SELL, global::POPUP_TYPE.YES_NO, 0, 0, global::POPUP_REQ_LOCALE.MAIN_MENU, "", "SELECTITEM_ARART", true);
                isArartSelectHighGradeItem = true;
                break;
            }
            else if (sellItemObjList[i].GetComponent<ItemInvenListItem>().grade <= ArartItemGrade)
            {
               if(i == sellItemObjList.Count - 1)
               {
                    MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.SELECTITEM_SELL, global::POPUP_TYPE.YES_NO, 0, 0, global::POPUP_REQ_LOCALE.MAIN_MENU, "", "SELECTITEM_YES", true);
                    break;
               }
            }
        }
    }

    // 自動選択ボタン
    public void OnClickAutoSelect()
    {
        StartCoroutine(UpdateAutoSelect());      
    }

    /// <summary>
    /// Raises isAutoSelect for 0.1 seconds, then lowers it again.
    /// </summary>
    IEnumerator UpdateAutoSelect()
    {
        isAutoSelect = true;
        yield return new WaitForSeconds(0.1f);
        isAutoSelect = false;
    }

    /// <summary>
    /// Treats sellItemCount as a 1-based position. With a count of 3, it sends the code and slot at
    /// index 2 with quantity 1, and GetItemType works out the item type from the code.
    /// </summary>
    IEnumerator ReSendSellItem()
    {
        MonoSingleton<NetServiceMgr>.instance.sellItemCode = sellItemList[(MonoSingleton<NetServiceMgr>.instance.sellItemCount - 1)];
        MonoSingleton<NetServiceMgr>.instance.sellItemSlot = sellItemSlotList[(MonoSingleton<NetServiceMgr>.instance.sellItemCount - 1)];
        MonoSingleton<NetServiceMgr>.instance.SendSellItem(MonoSingleton<SysDataMgr>.instance.GetItemType(sellItemList[(MonoSingleton<NetServiceMgr>.instance.sellItemCount - 1)]),
        sellItemSlotList[(MonoSingleton<NetServiceMgr>.instance.sellItemCount - 1)], 1);
        yield return null;
    }

    public void OnSortItemPanel()
    {
        if (MonoSingleton<PopupWinManager>.instance.GetPopupSet())
            return;

        // Opens the sort popup, which has no text key. The chosen sort is applied again after a
        // sale through SortNumber.
        MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.ITEM_SORT, POPUP_TYPE.CLR, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU, "", "", true);
    }

    /// <summary>
    /// Toggles sell mode, but only if an object named ItemListPanel exists. Entering sell mode
    /// clears the selections, shows the sell buttons and applies the shorter clip range. Leaving
    /// sell mode resets the selections and restores the full range.
    /// </summary>
    public void SellectItemSell()
    {
        if (GameObject.Find("ItemListPanel") != null)
        {
            if (!isSelectSell)
            {//カスタムモードに切り替わった時
                sellItemList.Clear();
                sellItemSlotList.Clear();
                sellItemObjList.Clear();

                sellButtonLael.text = "売却をやめる";
                isSelectSell = true;
                sellButtonSet.SetActive(true);
                GameObject.Find("ItemListPanel").GetComponent<UIPanel>().mClipRange = sellPanelRange;
            }
            else
            {//標準モードに切り替わった時
                ResetSellectItemButton();
                GameObject.Find("ItemListPanel").GetComponent<UIPanel>().mClipRange = notSellPanelRange;
            }
        }
    }


    // アイテム売却セットのリセット
    public void ResetSellectItemButton()
    {
        // Zeroes the total at the end of the frame. It does not touch the clip range, so callers
        // set that range themselves.
        StartCoroutine(totalPriceReset());
        sellButtonLael.text = "まとめて売却";
        sellItemList.Clear();
        sellItemSlotList.Clear();
        sellItemObjList.Clear();
        isSelectSell = false;
        sellButtonSet.SetActive(false);
    }

    /// <summary>
    /// Clears the selections but keeps sell mode switched on.
    /// </summary>
    public void resetButton()
    {
        isReset = true;
        sellItemList.Clear();
        sellItemSlotList.Clear();
        sellItemObjList.Clear();
    }

    void OnDestroy()
    {
        Resources.UnloadUnusedAssets();
    }

    void LateUpdate()
    {
        // When a stamina item is used, showPopupNum 10 shows FULL_STAMINA and returns early, so
        // the sale handling below waits for the next frame.
        if (MonoSingleton<NetServiceMgr>.instance.currProtocol == "C_USE_STAMINA_ITEM")
        {
            if (MonoSingleton<NetServiceMgr>.instance.showPopupNum == 10)
            {
                MonoSingleton<NetServiceMgr>.instance.showPopupNum = 0;
                MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.FULL_STAMINA, global::POPUP_TYPE.TOUCH, 0, 0, global::POPUP_REQ_LOCALE.MAIN_MENU, "", "FULL_STAMINA", true);
                MonoSingleton<MainMenuManager>.instance.updateCharacInfo = true;
                return;
            }
        }

        // State 100 means the sale is finished. It rebuilds the rows (ResetList(1) shows SELL_OK
        // one frame later), drops the selections and moves to state 110.
        if (MonoSingleton<NetServiceMgr>.instance.showPopupNum == 100)
        {
            MonoSingleton<CommonFunction>.instance.DestoryAllChild(listPanel);
            listPanel.GetComponent<InfiniteListPopulator>().InitList();
            StartCoroutine(ResetList(1));
            MonoSingleton<SysDataMgr>.instance.initListReset = true;
            sellItemObjList.Clear();
            sellItemList.Clear();
            sellItemSlotList.Clear();

            MonoSingleton<NetServiceMgr>.instance.showPopupNum = 110;
            MonoSingleton<MainMenuManager>.instance.updateCharacInfo = true;
        }
        else if (MonoSingleton<NetServiceMgr>.instance.showPopupNum == 110)
        {
            MonoSingleton<MainMenuManager>.instance.RefreshCardScrMgr();
            StartCoroutine(getItemListLate());
            MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.SELL_OK, POPUP_TYPE.TOUCH, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU, "", "SELL_OK", true);
            MonoSingleton<NetServiceMgr>.instance.showPopupNum = 0;
        }

        // Under C_RESEL_ITEM, state 120 either sends the next queued item or, once sellItemCount
        // is 0, moves to 100. The sequence 120 → 100 → 110 → 0 then takes one LateUpdate per step.
        if (MonoSingleton<NetServiceMgr>.instance.currProtocol == "C_RESEL_ITEM")
        {
            if (MonoSingleton<NetServiceMgr>.instance.showPopupNum == 120)
            {
                MonoSingleton<NetServiceMgr>.instance.showPopupNum = 0;
                if (MonoSingleton<NetServiceMgr>.instance.sellItemCount > 0)
                {
                    StartCoroutine(ReSendSellItem());
                }
                else
                {
                    MonoSingleton<NetServiceMgr>.instance.showPopupNum = 100;
                }
                return;
            }
        }
    }

    /// <summary>
    /// Waits a fixed 0.5 seconds after the request and does not check whether a reply has arrived.
    /// </summary>
    IEnumerator getItemListEarly()
    {
        MonoSingleton<NetServiceMgr>.instance.SendGetInvenItem();
        yield return new WaitForSeconds(0.5f);
        SetInvenList();
    }

    /// <summary>
    /// Step order after a sale: wait 1.5 s, request the inventory, wait 0.5 s, force a rebuild with
    /// the panel disabled, wait 0.1 s, apply SortNumber, then rebuild again through ReSetInvenList,
    /// which enables the panel.
    /// </summary>
    IEnumerator getItemListLate()
    {
        yield return new WaitForSeconds(WaitPopupDestroyTime);
        MonoSingleton<NetServiceMgr>.instance.SendGetInvenItem();
        yield return new WaitForSeconds(0.5f);
        StartCoroutine(totalPriceReset());
        DummySetInvenList();
        yield return new WaitForSeconds(0.1f);
        MonoSingleton<NetServiceMgr>.instance.SortItemList(SortNumber);
        ReSetInvenList();
    }

    IEnumerator totalPriceReset()
    {
        // The total is zeroed at the end of the frame, so anything added to it earlier in that
        // same frame is discarded too.
        yield return new WaitForEndOfFrame();
        TotalItemPrice = 0;
    }
}
