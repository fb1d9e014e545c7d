/*
 * Handles the two buttons of a popup that cancels a change or calls RepairDeck on the screens that
 * are open. Awake finds the main menu manager and UI_MainMenu by object name, so both objects must
 * exist when the popup is created. Back only clears UI_Event's tab flags. Both buttons finish by
 * clearing the popup number, which closes the popup.
 */
using UnityEngine;

/// <summary>
/// Popups warning unsave.
/// </summary>
public class PopupWarningUnsave : MonoBehaviour {

    private MainMenuManager mainMenuManager;
	private UI_MainMenu ui_MainMenu;
	private UI_Event ui_Event;

	void Awake ()
    {
        mainMenuManager = GameObject.Find("_MainMenuMgr").GetComponent<MainMenuManager>();
        ui_MainMenu     = GameObject.Find("UI_MainMenu").GetComponent<UI_MainMenu>();
	}

	public void OnClickBack()
    {
		if(mainMenuManager.UiEvent != null)
		{
			UI_Event uiEvent = mainMenuManager.UiEvent.GetComponent<UI_Event>();
			uiEvent.IsClickedTab1 = false;
			uiEvent.IsClickedTab2 = false;
		}

        MonoSingleton<PopupWinManager>.instance.popupNum = POPUP_NUMBER.NONE;
	}

    public void OnClickOK()
    {
        // For the character info screen, the deck is repaired, a dammyBG background is spawned,
        // isRestartMenu3 is set, and the screen object is destroyed.
        if (mainMenuManager.UiCharaInfo != null)
        {
            mainMenuManager.UiCharaInfo.GetComponent<UI_CharacterInfo>().RepairDeck();

            ui_MainMenu.isRestartMenu3 = true;
            Instantiate(Resources.Load("dammyBG"), Vector3.zero, Quaternion.identity);
            Destroy (mainMenuManager.UiCharaInfo);
        }

		if(ui_MainMenu.CurrTabNum == 1)
		{
			mainMenuManager.UiCombatPlace.GetComponent<UI_CombatPlace>().RepairDeck();
		}
		else if(ui_MainMenu.CurrTabNum == 4)
		{
			ui_Event = mainMenuManager.UiEvent.GetComponent<UI_Event>();
			ui_Event.RepairDeck();

			// A pending tab click is finished after the repair. Tab 1 returns to PVP page 0, and
			// tab 2 requests rank list page 1. Both flags are then cleared so the click is not
			// replayed.
			if(ui_Event.IsClickedTab1)
			{
				MonoSingleton<MainMenuManager>.instance.subPageTapNum5 = 0;
				ui_Event.SetPVP_TapPage(0);
				ui_Event.IsClickedTab1 = false;
				ui_Event.IsClickedTab2 = false;
			}
			else if(ui_Event.IsClickedTab2)
			{
				MonoSingleton<MainMenuManager>.instance.subPageTapNum5 = 0;
				MonoSingleton<NetServiceMgr>.instance.SendPVP_GetTotalRankList(0, 1);
				ui_Event.IsClickedTab1 = false;
				ui_Event.IsClickedTab2 = false;
			}
			else if(MonoSingleton<MainMenuManager>.instance.subMenuPageNum[4] == 8)
			{
				ui_Event.MenuRepair();
			}
		}

        MonoSingleton<PopupWinManager>.instance.popupNum = POPUP_NUMBER.NONE;
	}
}
