/*
 * Inventory row for a three-tab item list, where the first entry of MainMenuManager.subMenuPageNum
 * picks the tab: 0 reads itemInven, 1 reads expendInven and 2 reads materialInven from
 * NetServiceMgr. The row index comes from the GameObject's name. InitContext fills the icon and
 * count from that index. LateUpdate refills the row whenever MainMenuManager flags its index in
 * bInfiniteListPoolSet. Clicks either toggle the row in the sell lists and running total kept on
 * the root UI_SubMenu1_2, or copy the entry's code, slot and count into NetServiceMgr and open a
 * popup. Update clears selections on reset and applies auto-selection.
 */
using UnityEngine;

public class ItemInvenListItem : MonoBehaviour
{
    /// <summary>
    /// Index into the current tab's inventory array; LateUpdate re-reads it from the object name
    /// every frame, so it always follows the current name.
    /// </summary>
    int nIndexNum;
    GameObject ui_Sub1_2;
    UI_SubMenu1_2 ui_SubMenu1_2;

    public UISprite itemIconSpr;

    public UILabel countLbl;
 
    public GameObject selectObj;

    public GameObject NewSpriteObj;

    public int SellPrice = 0; //판매 금액

    /// <summary>
    /// Item code as text. getItemInfomation or LateUpdate sets it, and the sell lists parse it back
    /// to an int.
    /// </summary>
    string spriteNumber;
    int spriteNumberToInt;

    public int grade = 0; //아이템 등급

    int mItemID;

    void Start()
    {
        mItemID = 0;

        // The UI_SubMenu1_2 component is expected on the root of this row's hierarchy.
        ui_Sub1_2 = gameObject.transform.root.gameObject;

        // The lookup is delayed 0.1 seconds, so it runs after Start has finished, including
        // InitContext. It only runs on the SUB_MENU_1_2 screen's first tab.
        if ( MonoSingleton<MainMenuManager>.instance.currMenuState == MAIN_MENU.SUB_MENU_1_2 && MonoSingleton<MainMenuManager>.instance.subMenuPageNum[0] == 0 )            
        {
            Invoke("getItemInfomation", 0.1f);
        }

        ui_SubMenu1_2 = ui_Sub1_2.GetComponent<UI_SubMenu1_2>();
        // The object name must be a decimal integer, or int.Parse throws a FormatException.
        nIndexNum = int.Parse(gameObject.name);

        NewSpriteObj.SetActive(false);

        InitContext();
    }

    private void getItemInfomation()
    {
        // The item code is read back from the sprite name of the child named "Icon". On tab 0,
        // InitContext names sprites after item codes.
        spriteNumber = gameObject.transform.FindChild("Icon").GetComponent<UISprite>().spriteName;

        // 아이템 리스트 보여줄때, 등급이랑 판매금액도 갱신해준다.
        grade = MonoSingleton<SysDataMgr>.instance.GetItemGrade( int.Parse( spriteNumber ) );
        SellPrice = MonoSingleton<SysDataMgr>.instance.GetItemSellPrice( int.Parse( spriteNumber ));

        // Sends the item code and this row's index to the network manager.
        MonoSingleton<NetServiceMgr>.instance.GetItemListInfomation( int.Parse( spriteNumber ), int.Parse( gameObject.name ));
    }

    void InitContext()
    {
        // Tab 0 shows the item code as the sprite and hides the count. It turns on the NEW marker
        // only if NetServiceMgr reports the entry's slot as new. Any tab value other than 0, 1 or
        // 2 leaves mItemID and the visuals as they were.
        if ( MonoSingleton<MainMenuManager>.instance.subMenuPageNum[0] == 0 )
        {
            mItemID = MonoSingleton<NetServiceMgr>.instance.itemInven[ nIndexNum ].itemcode;
            itemIconSpr.spriteName = mItemID.ToString();
            countLbl.gameObject.SetActive( false );

            if( MonoSingleton<NetServiceMgr>.instance.isNewItem( MonoSingleton<NetServiceMgr>.instance.itemInven[nIndexNum].slot ))
            {
                NewSpriteObj.SetActive(true);
            }            
        }

        else if ( MonoSingleton<MainMenuManager>.instance.subMenuPageNum[0] == 1 )
        {
            mItemID = MonoSingleton<NetServiceMgr>.instance.expendInven[ nIndexNum ].itemcode;
            // Every consumable shows this same fixed sprite, whatever its item code, and shows its
            // count beside it.
            itemIconSpr.spriteName = "400001";
            countLbl.gameObject.SetActive( true );
            countLbl.text = string.Empty+MonoSingleton<NetServiceMgr>.instance.expendInven[nIndexNum].count;
        }

        else if ( MonoSingleton<MainMenuManager>.instance.subMenuPageNum[0] == 2 )
        {
            mItemID = MonoSingleton<NetServiceMgr>.instance.materialInven[ nIndexNum ].itemcode;
            itemIconSpr.spriteName = mItemID.ToString();
            countLbl.gameObject.SetActive( true );
            countLbl.text = string.Empty+MonoSingleton<NetServiceMgr>.instance.materialInven[nIndexNum].count;
        }
    }

    public void OnClickInvenItem()
    {
        int tempSellItemCode = MonoSingleton<NetServiceMgr>.instance.sellItemCode;
    
        // Clicks do nothing while a popup is open.
        if ( MonoSingleton<PopupWinManager>.instance.GetPopupSet() )
        {
            return;
        }


        //판매선택이면
        if ( ui_SubMenu1_2.isSelectSell )
        {
            //선택하지않았다면
            if ( selectObj.activeSelf == false )
            {
                //총 판매금액 합산
                ui_SubMenu1_2.TotalItemPrice += SellPrice;
     
                selectObj.SetActive(true);
                ui_SubMenu1_2.sellItemList.Add( int.Parse(spriteNumber) );

                // 아이템 슬롯 번호 임시 보관
                ui_SubMenu1_2.sellItemSlotList.Add( MonoSingleton<NetServiceMgr>.instance.itemInven[ int.Parse( gameObject.name )].slot );

                // 아이템 오브젝트 보관 ( 자동선택 시작했었던 인덱스 넘버). 
                ui_SubMenu1_2.sellItemObjList.Add( gameObject );

                MonoSingleton<NetServiceMgr>.instance.sellItemCount = ui_SubMenu1_2.sellItemList.Count;
            }
            //선택해제
            else
            {
                //총 판매금액 차감
                ui_SubMenu1_2.TotalItemPrice -= SellPrice;

                selectObj.SetActive(false);
                // List.Remove drops only the first equal entry. With two selected rows of the same
                // item code, the code removed may be the other row's, though the counts stay
                // matched.
                ui_SubMenu1_2.sellItemList.Remove( int.Parse(spriteNumber) );
                ui_SubMenu1_2.sellItemSlotList.Remove( MonoSingleton<NetServiceMgr>.instance.itemInven[ int.Parse( gameObject.name ) ].slot );
                ui_SubMenu1_2.sellItemObjList.Remove( gameObject );

                MonoSingleton<NetServiceMgr>.instance.sellItemCount = ui_SubMenu1_2.sellItemList.Count;
            }
        }        
        else //판매선택 상태가 아니면
        {
            if ( MonoSingleton<MainMenuManager>.instance.subMenuPageNum[0] == 0 )
            {
                // Copies the tapped entry into NetServiceMgr for the popup opened below.
                MonoSingleton<NetServiceMgr>.instance.sellItemCode = MonoSingleton<NetServiceMgr>.instance.itemInven[nIndexNum].itemcode;
                MonoSingleton<NetServiceMgr>.instance.sellItemSlot = MonoSingleton<NetServiceMgr>.instance.itemInven[nIndexNum].slot;
                MonoSingleton<NetServiceMgr>.instance.sellItemCount = MonoSingleton<NetServiceMgr>.instance.itemInven[nIndexNum].count;

                // Tapping a NEW item clears its marker, marks the slot as seen and saves the
                // new-item state.
                if ( NewSpriteObj.activeSelf )
                {
                    NewSpriteObj.SetActive(false);
                    MonoSingleton<NetServiceMgr>.instance.ClickedNewItem( MonoSingleton<NetServiceMgr>.instance.itemInven[nIndexNum].slot );
                    MonoSingleton<NetServiceMgr>.instance.SaveItemNew();
                }
            }
                
            else if ( MonoSingleton<MainMenuManager>.instance.subMenuPageNum[0] == 1 )
            {
                MonoSingleton<NetServiceMgr>.instance.sellItemCode = MonoSingleton<NetServiceMgr>.instance.expendInven[nIndexNum].itemcode;
                MonoSingleton<NetServiceMgr>.instance.sellItemSlot = MonoSingleton<NetServiceMgr>.instance.expendInven[nIndexNum].slot;
                MonoSingleton<NetServiceMgr>.instance.sellItemCount = MonoSingleton<NetServiceMgr>.instance.expendInven[nIndexNum].count;
            }

            else if ( MonoSingleton<MainMenuManager>.instance.subMenuPageNum[0] == 2 )
            {
                MonoSingleton<NetServiceMgr>.instance.sellItemCode = MonoSingleton<NetServiceMgr>.instance.materialInven[nIndexNum].itemcode;
                MonoSingleton<NetServiceMgr>.instance.sellItemSlot = MonoSingleton<NetServiceMgr>.instance.materialInven[nIndexNum].slot;
                MonoSingleton<NetServiceMgr>.instance.sellItemCount = MonoSingleton<NetServiceMgr>.instance.materialInven[nIndexNum].count;
            }


            // When EnableSellItem rejects the code, the INVEN_ITEM_SELL yes/no popup opens.
            if( MonoSingleton<SysDataMgr>.instance.EnableSellItem( MonoSingleton<NetServiceMgr>.instance.sellItemCode ) == false )
            {
                if( MonoSingleton<MainMenuManager>.instance.subMenuPageNum[0] == 1 )
                {
                    MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.INVEN_ITEM_SELL, POPUP_TYPE.YES_NO, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU);     
                }
                else
                {
                    MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.INVEN_ITEM_SELL, POPUP_TYPE.YES_NO, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU);     
                }                
            }
            else
            {
                //아이템 획득의 경우 판매후 경고 메시지 띄우기
                if( MonoSingleton<MainMenuManager>.instance.subMenuPageNum[0] == 0 )
                {
                    ui_SubMenu1_2.TotalItemPrice += SellPrice;

                    MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.ITEM_EXC_OR_ENH, POPUP_TYPE.YES_NO, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU);
                }
                else
                {
                    MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.INVEN_ITEM_SELL, POPUP_TYPE.YES_NO, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU);     
                }                
            }
        }        
    }

    /// <summary>
    /// Each row runs this every frame and shares the lists on UI_SubMenu1_2.
    /// </summary>
    void Update()
    {
        //판매 선택 상태가 아니거나 판매체크 해제가 true면, 선택체크를 해제한다.
        if ( (ui_SubMenu1_2.isSelectSell == false) || (ui_SubMenu1_2.isReset) )
        {
            // Each checked row unchecks itself and clears all three shared lists, so repeated
            // clears are harmless. The price refund is deferred to Reset. isReset stays true until
            // the first Reset runs, so every checked row unchecks in the same frame. For example,
            // rows priced 100 and 250 each schedule a Reset, and the total drops by 350 after 0.1
            // seconds.
            if ( selectObj.activeSelf == true )
            {
                selectObj.SetActive(false);
                Invoke("Reset", 0.1f);
                ui_SubMenu1_2.sellItemList.Clear();
                ui_SubMenu1_2.sellItemSlotList.Clear();
                ui_SubMenu1_2.sellItemObjList.Clear();
            }
        }

        //만약 자동선택이고, 체크표시 아직 안한 상태이면
        if ( ui_SubMenu1_2.isAutoSelect &&
             selectObj.activeSelf == false &&
             grade <= 3 ) //3레벨 이하의 아이템이면(SSR 이상 안되도록..예외처리)
        {
                ui_SubMenu1_2.TotalItemPrice += SellPrice;
                selectObj.SetActive(true);
                ui_SubMenu1_2.sellItemList.Add( int.Parse(spriteNumber) );

                // 아이템 슬롯 번호 임시 보관
                ui_SubMenu1_2.sellItemSlotList.Add( MonoSingleton<NetServiceMgr>.instance.itemInven[ int.Parse( gameObject.name )].slot );

                // 아이템 오브젝트 보관 ( 자동선택 시작했었던 인덱스 넘버). 
                ui_SubMenu1_2.sellItemObjList.Add( gameObject );

                MonoSingleton<NetServiceMgr>.instance.sellItemCount = ui_SubMenu1_2.sellItemList.Count;
        }
    }

    /// <summary>
    /// Refunds this row's price and clears the shared reset request.
    /// </summary>
    void Reset()
    {
        ui_SubMenu1_2.TotalItemPrice -= SellPrice;
        ui_SubMenu1_2.isReset = false;
    }

    void LateUpdate()
    {
        nIndexNum = System.Convert.ToInt32( transform.name );

        // A set flag means this pooled row now shows a different entry. The row refills its
        // visuals, and on tab 0 it recomputes code, grade and price from mItemID.
        if ( MonoSingleton<MainMenuManager>.instance.bInfiniteListPoolSet[nIndexNum] )
        {
            InitContext();

            if ( MonoSingleton<MainMenuManager>.instance.subMenuPageNum[0] == 0 )
            {
                spriteNumber = mItemID.ToString();
                grade = MonoSingleton<SysDataMgr>.instance.GetItemGrade( mItemID );
                SellPrice = MonoSingleton<SysDataMgr>.instance.GetItemSellPrice( mItemID );
            }

            // Clearing the flag makes the refill happen once per request.
            MonoSingleton<MainMenuManager>.instance.bInfiniteListPoolSet[nIndexNum] = false;
        }
    }
}
