/*
 * Deck-setting popup. In the tutorial, Start empties the five slots of deck row 0, and OK refuses
 * to close until all five are filled again. Outside the tutorial, OK sets the reset flag of
 * whichever character-info, event or combat-place UI is present. The filter button replaces this
 * popup with the CARD_SORT5 sort popup one frame later.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public class PopupDeckSet : MonoBehaviour
{
	MainMenuManager mainMenuManager;

	public PopupDeckSet()
	{
	}
	
	private void Start()
	{
		mainMenuManager = GameObject.Find("_MainMenuMgr").GetComponent<MainMenuManager>();
	
		if(MonoSingleton<SysDataMgr>.instance.CheckTutorial()) ////튜토리얼 체크
		{
			for(int i = 0; i < 5; i++)
				MonoSingleton<NetServiceMgr>.instance.myDeckInfo.characDeckSlot[0, i] = 0;

			MonoSingleton<TutorialMgr>.instance.OffCursor();
		}
	}

	public void OnClickFilter1()
	{
		if(MonoSingleton<SysDataMgr>.instance.CheckTutorial()){return;}

		StartCoroutine(DelayFilterMenu());
	}
	
	/// <summary>
	/// Waits for the end of the frame, then removes every child of popupWindowRoot, so this popup
	/// is gone before CARD_SORT5 opens.
	/// </summary>
	IEnumerator DelayFilterMenu()
	{
		 yield return new WaitForEndOfFrame();
        MonoSingleton<CommonFunction>.instance.DestoryAllChild(MonoSingleton<PopupWinManager>.instance.popupWindowRoot);
        MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.CARD_SORT5, POPUP_TYPE.CLR, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU);
	}

	public void OnClickInitSet()
	{
		if(MonoSingleton<SysDataMgr>.instance.CheckTutorial()) //튜토리얼이면
        {
			// During tutorial phase 45 the reset button does nothing.
			if(MonoSingleton<TutorialMgr>.instance.phaseNum == T_PHASE_NUM.PHASE_45) //덱센터 이동
				return;
        }

        MonoSingleton<NetServiceMgr>.instance.InitMyDeckSet();

        // After the deck is reset, every bInfiniteListPoolSet flag is set to true.
        for (int i = 0; i < MonoSingleton<MainMenuManager>.instance.bInfiniteListPoolSet.Length; i++)
        {
            MonoSingleton<MainMenuManager>.instance.bInfiniteListPoolSet[i] = true;
        }
	}

	public void OnClickOk()
	{
		if(MonoSingleton<SysDataMgr>.instance.CheckTutorial()) //튜토리얼이면
		{
			bool bRtn = false;
			for(int i = 0; i < 5; i++)
			{
				if(MonoSingleton<NetServiceMgr>.instance.myDeckInfo.characDeckSlot[0, i] == 0)
				{
					bRtn = true;
					break;
				}
			}
			if(bRtn){return;}

			MonoSingleton<PopupWinManager>.instance.popupNum = POPUP_NUMBER.NONE;
			MonoSingleton<MainMenuManager>.instance.resetDeckCharacObj = true;

            // Phase 82 is left as it is; any other tutorial phase moves to PHASE_50.
            if(MonoSingleton<TutorialMgr>.instance.phaseNum == T_PHASE_NUM.PHASE_82) //동료카드 이동
			{
			}
			else
				MonoSingleton<TutorialMgr>.instance.phaseNum = T_PHASE_NUM.PHASE_50;

		}
		else
		{
			MonoSingleton<PopupWinManager>.instance.popupNum = POPUP_NUMBER.NONE;

			// Only the first UI present, in this order, receives the reset flag.
			if(mainMenuManager.UiCharaInfo)
			{
				UI_CharacterInfo.isResetCharacterDeck = true;
			}
			else if (mainMenuManager.UiEvent)
			{
				UI_Event.isResetCharacterDeck = true;
			}
            else if(mainMenuManager.UiCombatPlace)
            {
                UI_CombatPlace.isResetCharacterDeck = true;
            }
			MonoSingleton<MainMenuManager>.instance.resetDeckCharacObj = true;
		}
	}
}
