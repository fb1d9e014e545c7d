/*
 * Handles the sort-order popup that several card lists share. It does not store which list it acts
 * on; every call reads that from PopupWinManager's popupNum. Start highlights the button for the
 * list's current sort type. Each of the ten button handlers passes a sort code from 0 to 9 to
 * CheckSortEnable, which records and saves the choice in NetServiceMgr.cardSortDat. Only a changed
 * choice goes on to the list-specific sort call and EndCardSort. Both paths close through
 * ClrClose, whose coroutine waits a frame before choosing which popup, if any, comes next.
 */
using UnityEngine;
using System.Collections;

public class PopupCardSort : MonoBehaviour
{
	/// <summary>
	/// Buttons at indices 6 to 9 are the sorts that the material-card popup does not offer. These
	/// indices start at notBlackOutButtonCount and there are blackOutButtonCount of them, so
	/// currMark needs at least 10 entries.
	/// </summary>
	private const int blackOutButtonCount = 4;
    private const int notBlackOutButtonCount = 6;
    
	/// <summary>
	/// Sort buttons indexed by sort code: currMark[k] is the button whose handler passes k. Start
	/// uses the stored sort type directly as the index.
	/// </summary>
	public GameObject[] currMark;
	public PopupCardSort()
	{
	}

	private void Start()
	{		
		// Three popup kinds keep separate current sort types. The highlighted button is the one at
		// that type's index, and there is no range check before indexing currMark.
		if(MonoSingleton<PopupWinManager>.instance.popupNum == POPUP_NUMBER.CARD_SORT2) //재료카드 정렬 팝업일때
		{
			currMark[MonoSingleton<NetServiceMgr>.instance.currMaterialSortType].GetComponent<UIButton>().defaultColor = new Color(0.92f, 0.53f, 0.50f);

            // For material cards, indices 6 through 9 are tinted translucent black in the hover,
            // pressed and default states. This matches OnClickSort7 to OnClickSort10, which return
            // at once for this popup.
            for (int i = 0; i < blackOutButtonCount; i++)
            {
                currMark[i + notBlackOutButtonCount].GetComponent<UIButton>().hover = new Color(0f, 0f, 0f, 0.75f);
                currMark[i + notBlackOutButtonCount].GetComponent<UIButton>().pressed = new Color(0f, 0f, 0f, 0.75f);
                currMark[i + notBlackOutButtonCount].GetComponent<UIButton>().defaultColor = new Color(0f, 0f, 0f, 0.75f);
            }
		}
		else if (MonoSingleton<PopupWinManager>.instance.popupNum == POPUP_NUMBER.CARD_SORT6) //마스터 카드 정렬
		{
			currMark[MonoSingleton<NetServiceMgr>.instance.currMasterSortType].GetComponent<UIButton>().defaultColor = new Color(0.92f, 0.53f, 0.50f);
		}
		else
		{
            // Every popup kind other than CARD_SORT2 and CARD_SORT6 reads currSortType, including
            // CARD_SORT3, 4, 5 and 7.
            currMark[MonoSingleton<NetServiceMgr>.instance.currSortType].GetComponent<UIButton>().defaultColor = new Color(0.92f, 0.53f, 0.50f);
        }

	}

	/// <summary>
	/// Sort code 0. Like every handler, it closes without sorting when CheckSortEnable reports the
	/// code is already the stored choice. Otherwise the choice is saved before the sort call runs,
	/// and EndCardSort then sets showPopupNum and closes.
	/// </summary>
	public void OnClickSort1()		//획득일순
	{
		if(!CheckSortEnable(0))
		{
			ClrClose();
			return;
		}
			
		if(MonoSingleton<PopupWinManager>.instance.popupNum == POPUP_NUMBER.CARD_SORT2) //재료카드 정렬
			MonoSingleton<NetServiceMgr>.instance.SortMaterialCardInven(0);
		else if (MonoSingleton<PopupWinManager>.instance.popupNum == POPUP_NUMBER.CARD_SORT6) //마스터 카드 정렬
			MonoSingleton<NetServiceMgr>.instance.SortMasterCardInven(0);
		else
			MonoSingleton<NetServiceMgr>.instance.SortMyCharacInven(0);

		EndCardSort();
	}
	public void OnClickSort2()		//LV내림
	{
		if(!CheckSortEnable(1))
		{
			ClrClose();
			return;
		}
			
		if(MonoSingleton<PopupWinManager>.instance.popupNum == POPUP_NUMBER.CARD_SORT2) //재료카드 정렬
			MonoSingleton<NetServiceMgr>.instance.SortMaterialCardInven(1);
		else if (MonoSingleton<PopupWinManager>.instance.popupNum == POPUP_NUMBER.CARD_SORT6) //마스터 카드 정렬
			MonoSingleton<NetServiceMgr>.instance.SortMasterCardInven(1);
		else
			MonoSingleton<NetServiceMgr>.instance.SortMyCharacInven(1);

		EndCardSort();
	}
	public void OnClickSort3()		//레어도내림
	{
		if(!CheckSortEnable(2))
		{
			ClrClose();
			return;
		}
			
		if(MonoSingleton<PopupWinManager>.instance.popupNum == POPUP_NUMBER.CARD_SORT2) //재료카드 정렬
			MonoSingleton<NetServiceMgr>.instance.SortMaterialCardInven(2);
		else if (MonoSingleton<PopupWinManager>.instance.popupNum == POPUP_NUMBER.CARD_SORT6) //마스터 카드 정렬
			MonoSingleton<NetServiceMgr>.instance.SortMasterCardInven(2);
		else
			MonoSingleton<NetServiceMgr>.instance.SortMyCharacInven(2);

		EndCardSort();
	}
	public void OnClickSort4()		//이름
	{
		if(!CheckSortEnable(3))
		{
			ClrClose();
			return;
		}

		if(MonoSingleton<PopupWinManager>.instance.popupNum == POPUP_NUMBER.CARD_SORT2) //재료카드 정렬
			MonoSingleton<NetServiceMgr>.instance.SortMaterialCardInven(3);
		else if (MonoSingleton<PopupWinManager>.instance.popupNum == POPUP_NUMBER.CARD_SORT6) //마스터 카드 정렬
			MonoSingleton<NetServiceMgr>.instance.SortMasterCardInven(3);
		else
			MonoSingleton<NetServiceMgr>.instance.SortMyCharacInven(3);

		EndCardSort();
	}
	public void OnClickSort5()		//파워내림
	{
		if(!CheckSortEnable(4))
		{
			ClrClose();
			return;
		}
			
		if(MonoSingleton<PopupWinManager>.instance.popupNum == POPUP_NUMBER.CARD_SORT2) //재료카드 정렬
			MonoSingleton<NetServiceMgr>.instance.SortMaterialCardInven(4);
		else if (MonoSingleton<PopupWinManager>.instance.popupNum == POPUP_NUMBER.CARD_SORT6) //마스터 카드 정렬
			MonoSingleton<NetServiceMgr>.instance.SortMasterCardInven(4);
		else
			MonoSingleton<NetServiceMgr>.instance.SortMyCharacInven(4);

		EndCardSort();
	}
	public void OnClickSort6()		//생명력내림
	{
		if(!CheckSortEnable(5))
		{
			ClrClose();
			return;
		}
			
		if(MonoSingleton<PopupWinManager>.instance.popupNum == POPUP_NUMBER.CARD_SORT2) //재료카드 정렬
			MonoSingleton<NetServiceMgr>.instance.SortMaterialCardInven(5);
		else if (MonoSingleton<PopupWinManager>.instance.popupNum == POPUP_NUMBER.CARD_SORT6) //마스터 카드 정렬
			MonoSingleton<NetServiceMgr>.instance.SortMasterCardInven(5);
		else
			MonoSingleton<NetServiceMgr>.instance.SortMyCharacInven(5);

		EndCardSort();
	}
	/// <summary>
	/// For CARD_SORT2, codes 6 to 9 are refused before CheckSortEnable. Nothing is stored and the
	/// popup stays open instead of closing.
	/// </summary>
	public void OnClickSort7()		//공격력내림
	{
		if(MonoSingleton<PopupWinManager>.instance.popupNum == POPUP_NUMBER.CARD_SORT2) //재료카드 정렬
		{
			return;	//기획서에 없음 공격력으로 정렬하기
		}

		if(!CheckSortEnable(6))
		{
			ClrClose();
			return;
		}

		if (MonoSingleton<PopupWinManager>.instance.popupNum == POPUP_NUMBER.CARD_SORT6) //마스터 카드 정렬
			MonoSingleton<NetServiceMgr>.instance.SortMasterCardInven(6);
		else
			MonoSingleton<NetServiceMgr>.instance.SortMyCharacInven(6);
		EndCardSort();
	}
	public void OnClickSort8()		//방어력내림
	{
		if(MonoSingleton<PopupWinManager>.instance.popupNum == POPUP_NUMBER.CARD_SORT2) //재료카드 정렬
		{
			return;	//기획서에 없음 방어력으로 정렬하기
		}
		
		if(!CheckSortEnable(7))
		{
			ClrClose();
			return;
		}

		if (MonoSingleton<PopupWinManager>.instance.popupNum == POPUP_NUMBER.CARD_SORT6) //마스터 카드 정렬
			MonoSingleton<NetServiceMgr>.instance.SortMasterCardInven(7);
		else
			MonoSingleton<NetServiceMgr>.instance.SortMyCharacInven(7);
		EndCardSort();
	}
	public void OnClickSort9()		//스킬코스트내림
	{
		if(MonoSingleton<PopupWinManager>.instance.popupNum == POPUP_NUMBER.CARD_SORT2) //재료카드 정렬
		{
			return;	//기획서에 없음 스킬코스트로 정렬하기
		}

		if(!CheckSortEnable(8))
		{
			ClrClose();
			return;
		}
		
		if (MonoSingleton<PopupWinManager>.instance.popupNum == POPUP_NUMBER.CARD_SORT6) //마스터 카드 정렬
			MonoSingleton<NetServiceMgr>.instance.SortMasterCardInven(8);
		else
			MonoSingleton<NetServiceMgr>.instance.SortMyCharacInven(8);
		EndCardSort();
	}
	public void OnClickSort10()		//서포트코스트내림
	{
		if(MonoSingleton<PopupWinManager>.instance.popupNum == POPUP_NUMBER.CARD_SORT2) //재료카드 정렬
		{
			return;	//기획서에 없음 서포트코스트로 정렬하기
		}
		
		if(!CheckSortEnable(9))
		{
			ClrClose();
			return;
		}

		if (MonoSingleton<PopupWinManager>.instance.popupNum == POPUP_NUMBER.CARD_SORT6) //마스터 카드 정렬
			MonoSingleton<NetServiceMgr>.instance.SortMasterCardInven(9);
		else
			MonoSingleton<NetServiceMgr>.instance.SortMyCharacInven(9);
		EndCardSort();
	}

	/// <summary>
	/// Maps the popup kind to a slot of cardSortDat: CARD_SORT2 to 1 up through CARD_SORT7 to 6,
	/// and any other kind uses slot 0. Returns false when mNum already equals that slot. Example:
	/// in CARD_SORT6 with cardSortDat[5] == 2, OnClickSort3 returns false and only closes, while
	/// OnClickSort5 stores 4, calls SaveCardSort and returns true.
	/// </summary>
	bool CheckSortEnable(int mNum)
	{
		int mSortNum = 0;
		if(MonoSingleton<PopupWinManager>.instance.popupNum == POPUP_NUMBER.CARD_SORT2) //재료카드 정렬
			mSortNum = 1;
		else if(MonoSingleton<PopupWinManager>.instance.popupNum == POPUP_NUMBER.CARD_SORT3) //캐릭터 정렬
			mSortNum = 2;
		else if(MonoSingleton<PopupWinManager>.instance.popupNum == POPUP_NUMBER.CARD_SORT4) //보유Deck
			mSortNum = 3;
		else if(MonoSingleton<PopupWinManager>.instance.popupNum == POPUP_NUMBER.CARD_SORT5) //덱 설정
			mSortNum = 4;
		else if(MonoSingleton<PopupWinManager>.instance.popupNum == POPUP_NUMBER.CARD_SORT6) //마스터 카드 정렬
			mSortNum = 5;
		else if(MonoSingleton<PopupWinManager>.instance.popupNum == POPUP_NUMBER.CARD_SORT7) //동료카드 정렬
			mSortNum = 6;

		if(MonoSingleton<NetServiceMgr>.instance.cardSortDat[mSortNum] == mNum)
			return false;

		MonoSingleton<NetServiceMgr>.instance.cardSortDat[mSortNum] = mNum;

		MonoSingleton<NetServiceMgr>.instance.SaveCardSort();
		return true;
	}

	/// <summary>
	/// Writes showPopupNum: 100 by default, or 101 to 106 for CARD_SORT2 through CARD_SORT7 in
	/// order. Then it closes through ClrClose.
	/// </summary>
	void EndCardSort()
	{
		MonoSingleton<NetServiceMgr>.instance.showPopupNum = 100;

		if(MonoSingleton<PopupWinManager>.instance.popupNum == POPUP_NUMBER.CARD_SORT2) //재료카드 정렬
			MonoSingleton<NetServiceMgr>.instance.showPopupNum = 101;
		else if(MonoSingleton<PopupWinManager>.instance.popupNum == POPUP_NUMBER.CARD_SORT3) //캐릭터 정렬
			MonoSingleton<NetServiceMgr>.instance.showPopupNum = 102;
		else if(MonoSingleton<PopupWinManager>.instance.popupNum == POPUP_NUMBER.CARD_SORT4) //보유Deck
			MonoSingleton<NetServiceMgr>.instance.showPopupNum = 103;
		else if(MonoSingleton<PopupWinManager>.instance.popupNum == POPUP_NUMBER.CARD_SORT5) //덱 설정
			MonoSingleton<NetServiceMgr>.instance.showPopupNum = 104;
		else if(MonoSingleton<PopupWinManager>.instance.popupNum == POPUP_NUMBER.CARD_SORT6) //마스터 카드 정렬
			MonoSingleton<NetServiceMgr>.instance.showPopupNum = 105;
		else if(MonoSingleton<PopupWinManager>.instance.popupNum == POPUP_NUMBER.CARD_SORT7) //동료카드 정렬
			MonoSingleton<NetServiceMgr>.instance.showPopupNum = 106;
		ClrClose();
	}
	
	public void ClrClose()
	{
		// Closing is handed to a coroutine on this component, so the choice below runs after the
		// current frame ends.
		StartCoroutine(DelayCloseMenu());
	}
	
	IEnumerator DelayCloseMenu()
	{
		yield return new WaitForEndOfFrame();
		// Goes back to DECK_SETTING when the main menu is in COMBAT_PLACE or EVENT, or when any
		// object named ScrollDeckPanel exists. SUB_MENU_1_3 opens SELECT_RECON_CHARACTER instead.
		// Every other state just clears popupNum.
		if(MonoSingleton<MainMenuManager>.instance.currMenuState == MAIN_MENU.COMBAT_PLACE || MonoSingleton<MainMenuManager>.instance.currMenuState == MAIN_MENU.EVENT || GameObject.Find("ScrollDeckPanel"))
			MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.DECK_SETTING, POPUP_TYPE.NONE, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU);

		else if (MonoSingleton<MainMenuManager>.instance.currMenuState == MAIN_MENU.SUB_MENU_1_3)
			MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.SELECT_RECON_CHARACTER, POPUP_TYPE.OK, 0, 1, POPUP_REQ_LOCALE.MAIN_MENU);
		
		else
			MonoSingleton<PopupWinManager>.instance.popupNum = POPUP_NUMBER.NONE;
	}
}
