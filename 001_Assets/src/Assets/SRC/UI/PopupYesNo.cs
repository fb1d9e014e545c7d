/*
 * Runs a two-button confirmation popup whose behaviour depends on the popup number held by the
 * PopupWinManager singleton. Start fills the title and body from that manager, picks button
 * captions from local text, and edits the body for a few popup kinds. OnClickYes and OnClickNo
 * switch on the same number to send network requests, open a follow-up popup, or call into other
 * scene UI. Cases that open another popup return early, so the trailing reset of the number to
 * NONE does not run after them.
 */
using System;
using UnityEngine;

public class PopupYesNo : MonoBehaviour
{
	// NGUI Text 
	public GameObject arartLabel;
	
	public UILabel		titleLbl;
	public UILabel		textLbl;
	public UILabel		noLbl;
	public UILabel		yesLbl;
	
	// Audio Clip 
	public AudioClip	sourceYes;
	public AudioClip	sourceNo;

	/// <summary>
	/// Assigned only in Start, and only in the main menu scene while the menu state is
	/// SUB_MENU_1_2. OnClickNo checks it for null before clearing its flag.
	/// </summary>
	UI_SubMenu1_2	ui_SubMenu1_2;
	
	// Use this for initialization
	void Start () {
		//메인메뉴이고 PhageItem 800/1000슬롯 메뉴와 대화중일 때
		if( Application.loadedLevelName == "3.MainMenu" &&
			MonoSingleton<MainMenuManager>.instance.currMenuState == MAIN_MENU.SUB_MENU_1_2)
		{
			// Found by object name; the sub menu holds the sell item and slot lists that
			// OnClickYes reads for SELECTITEM_SELL.
			ui_SubMenu1_2	= GameObject.Find("UI_Sub1_2").GetComponent<UI_SubMenu1_2>();
		}
		
		titleLbl.text = MonoSingleton<PopupWinManager>.instance.titleContext;
		textLbl.text  = MonoSingleton<PopupWinManager>.instance.popupContext;

		//길드 가입 승인/거부 팝업
		if(MonoSingleton<PopupWinManager>.instance.popupNum == POPUP_NUMBER.GUILD_JOIN_CONFIRM)
		{
			// Guild join gets its own caption pair and raid start keeps the labels' existing
			// captions. Every other popup gets the default pair set below.
			noLbl.text = MonoSingleton<SysDataMgr>.instance.GetLocalText( 216 );
			yesLbl.text = MonoSingleton<SysDataMgr>.instance.GetLocalText( 215 );
		}
		// 레이드 매치 시작 팝업
		else if(MonoSingleton<PopupWinManager>.instance.popupNum == POPUP_NUMBER.CONFIRM_RAID_START)
		{
			textLbl.text += "5";	// LocalText에서 숫자 타이머
		}
		else 
		{
			noLbl.text = MonoSingleton<SysDataMgr>.instance.GetLocalText( 218 );
			yesLbl.text = MonoSingleton<SysDataMgr>.instance.GetLocalText( 217 );
		}

		// 귀환 팝업
		if(MonoSingleton<PopupWinManager>.instance.popupNum == POPUP_NUMBER.GOHOME_YES)
		{
			// Scene-wide lookup that may return null; both branches below check for that.
			UI_CharacterInfo	ui_CharInfo = FindObjectOfType(typeof( UI_CharacterInfo )) as UI_CharacterInfo;
			
			//가져올 무기가 없을 때는 비고놓은 무기가 없을 때는 텍스트에 '※'이 붙지 않게 함
			if(ui_CharInfo != null && !ui_CharInfo.GetSet_SelectedCharHaveWeapon)
			{
				// Truncates the body at the "※" marker, dropping the marker and everything after
				// it, when the selected character has no weapon.
				int cut_num = textLbl.text.IndexOf("※");
				textLbl.text = textLbl.text.Substring(0, cut_num);
			}
			// 다시 셋팅
			else if(ui_CharInfo != null)
			{
				// Clears the weapon flag after use so the next go-home popup starts from false.
				ui_CharInfo.GetSet_SelectedCharHaveWeapon = false;
			}
			
			// Appends the go-home point value on a new line using NGUI bold and colour markup.
			textLbl.text += "\n[b][3cff14]+" + UI_CharacterInfo.getGoHomePoint + "[-][/b]";
		}
		
		// 필양으로 판매 ...
		if(MonoSingleton<PopupWinManager>.instance.popupNum == POPUP_NUMBER.SELECTITEM_SELL
			&& ui_SubMenu1_2.isArartSelectHighGradeItem )
		{
			// Shows the warning label only for a sell popup when the sub menu flagged a high-grade
			// item.
			arartLabel.SetActive( true );
		}
	}
	
	// 확 인
	public void OnClickYes() {
		// Each case acts on the popup that is open now. Cases that break fall through to the reset
		// at the end; cases that return skip it.
		switch(MonoSingleton<PopupWinManager>.instance.popupNum)
		{
			//필요없는(구)카드 폐기
			case POPUP_NUMBER.SELECTITEM_SELL:
				// Resets the number here because this case returns before the common reset.
				MonoSingleton<PopupWinManager>.instance.popupNum =	POPUP_NUMBER.NONE;
				ui_SubMenu1_2.isArartSelectHighGradeItem	= false;
				// Uses the last entries of the sell lists: with sellItemCount 3, index 2 supplies
				// both the item code and its slot. The request then takes that code's item type,
				// the slot and 1.
				MonoSingleton<NetServiceMgr>.instance.sellItemCode = ui_SubMenu1_2.sellItemList[MonoSingleton<NetServiceMgr>.instance.sellItemCount - 1];
				MonoSingleton<NetServiceMgr>.instance.sellItemSlot = ui_SubMenu1_2.sellItemSlotList[MonoSingleton<NetServiceMgr>.instance.sellItemCount - 1];
				MonoSingleton<NetServiceMgr>.instance.SendSellItem( 
					MonoSingleton<SysDataMgr>.instance.GetItemType(ui_SubMenu1_2.sellItemList[MonoSingleton<NetServiceMgr>.instance.sellItemCount - 1])
					, ui_SubMenu1_2.sellItemSlotList[MonoSingleton<NetServiceMgr>.instance.sellItemCount - 1]
					, 1 );
				return;

			// 진영 정탐
			case POPUP_NUMBER.CONFIRM_PATROL:
				MonoSingleton<PopupWinManager>.instance.popupNum = POPUP_NUMBER.NONE;
				// Maps the selected popup index to a deck slot before UI_Sub1_3 moves to its
				// second page.
				MonoSingleton<NetServiceMgr>.instance.discoverSelecSlot =
					MonoSingleton<NetServiceMgr>.instance.myCardDeck[MonoSingleton<PopupWinManager>.instance.selectIndex].slot;
				GameObject.Find("UI_Sub1_3").GetComponent<UI_SubMenu1_3>().OnClickPage2();
				break;
				
			// 게임 시작
			case POPUP_NUMBER.SELECT_NEW_GAME:
				NGUITools.PlaySound(sourceYes);
				// Yes on the new-game question chains to the tutorial question popup.
				MonoSingleton<PopupWinManager>.instance.SetPopupMenu( POPUP_NUMBER.TutorialQuestion, POPUP_TYPE.CLR,
					0, 0, POPUP_REQ_LOCALE.NONE, string.Empty, "TutorialStart", true );
				return;
				
			// 튜토리얼 시작
			case POPUP_NUMBER.TutorialStart:
				NGUITools.PlaySound(sourceYes);
				MonoSingleton<NetServiceMgr>.instance.SendCreateUser();
				break;
				
			// 튜토리얼 넘기기
			case POPUP_NUMBER.TutorialSkip:
				NGUITools.PlaySound(sourceYes);
				// Skipping marks the phase ended and the tutorial skipped, then creates the user
				// the same way TutorialStart does.
				MonoSingleton<SysDataMgr>.instance.phaseEnd = true;
				MonoSingleton<SysDataMgr>.instance.IsTutorialSkip = true;
				MonoSingleton<NetServiceMgr>.instance.SendCreateUser();
				break;
				
			// 게임 종료
			case POPUP_NUMBER.GAME_EXIT:
				MonoSingleton<VoiceHandler>.instance.StopMusic();
				MonoSingleton<SysDataMgr>.instance.QuitGame();
				return;
				
			// 강제 종료 귀환 Yes
			case POPUP_NUMBER.GOHOME_YES:
				// Shows the network wait popup, then sends a reselect for the first go-home slot
				// with mode 0.
				MonoSingleton<PopupWinManager>.instance.SetPopupMenu( POPUP_NUMBER.NET_WAIT_ANIM, POPUP_TYPE.CLR,
					0, 0, POPUP_REQ_LOCALE.MAIN_MENU, string.Empty, "NET_WAIT_ANIM", true );
				MonoSingleton<NetServiceMgr>.instance.SendReselCard(
					MonoSingleton<NetServiceMgr>.instance.cardGoHomeSlots[0], 0 );
				return;
			// 귀환 했을 때 몬스터 카드 가져오기
			case POPUP_NUMBER.RETURN_CHARACTER_GETCHA:
				// Sets the go-home count to 1 and sends a reselect for the gacha card slot with
				// mode 2.
				MonoSingleton<NetServiceMgr>.instance.selecGoHomeCnt = 1;
				MonoSingleton<NetServiceMgr>.instance.SendReselCard(
					MonoSingleton<NetServiceMgr>.instance.getChaCardSlot, 2 );
				break;
			// 아이템 구매 확인
			case POPUP_NUMBER.ITEM_BUY_GO:
				// These two ids go to the inventory extension request; every other id is a normal
				// shop purchase.
				if(MonoSingleton<NetServiceMgr>.instance.commonSelectId == 80001 || MonoSingleton<NetServiceMgr>.instance.commonSelectId == 80002 )
					MonoSingleton<NetServiceMgr>.instance.SendInvenExtend( 
					MonoSingleton<NetServiceMgr>.instance.commonSelectId );
				else
					MonoSingleton<NetServiceMgr>.instance.SendShopItemBuy( 
					MonoSingleton<NetServiceMgr>.instance.commonSelectId );
				break;
				
			// 가챠 사용 확인 (PopupNoticeUsePrice)
			case POPUP_NUMBER.NOTICE_GACHA1:
				MonoSingleton<NetServiceMgr>.instance.SendSingleGacha(MonoSingleton<NetServiceMgr>.instance.currGachaMgr);
				break;
			case POPUP_NUMBER.NOTICE_GACHA10:
				MonoSingleton<NetServiceMgr>.instance.SendMultiGacha(MonoSingleton<NetServiceMgr>.instance.currGachaMgr);
				break;

			// 합성 카드 부족
			case POPUP_NUMBER.NO_MATERIAL_CARD:
				MonoSingleton<NetServiceMgr>.instance.menuMoveNum = 1;
				break;
			// 합성 각성제 부족
			case POPUP_NUMBER.NO_MATERIAL_WAKE:
				break;
				
			// 스태미나 부족
			case POPUP_NUMBER.NO_STAMINA:
				// GetStaminaPortionSlot returns -1 when there is no potion, and the player is then
				// sent to the no-potion popup instead.
				int	potionSlot = MonoSingleton<NetServiceMgr>.instance.GetStaminaPortionSlot();
				// 스태미나 포션이 없음
				if(potionSlot == -1)
				{
					MonoSingleton<PopupWinManager>.instance
					.SetPopupMenu(POPUP_NUMBER.NO_STEMINA_POTION, POPUP_TYPE.TOUCH,
						0, 0, POPUP_REQ_LOCALE.MAIN_MENU, string.Empty, "NO_STEMINA_POTION", true);
					return;
				}
				// 스태미나 포션으로 사용한다
				else {
					MonoSingleton<NetServiceMgr>.instance.SendUseStaminaItem(potionSlot);
				}
				break;
				
			// 탐색중 종료
			case POPUP_NUMBER.SELECT_END_TIME:
				// Locks all UI buttons, then ends the discovery in the selected area with end type
				// 1 and sets showPopupNum to 11.
				MonoSingleton<SysDataMgr>.instance.uiAllButtonLock = true;
				MonoSingleton<NetServiceMgr>.instance.SendDiscoverEnd( 
					MonoSingleton<NetServiceMgr>.instance.discoverSelecArea, 1 );
				MonoSingleton<NetServiceMgr>.instance.showPopupNum = 11;
				break;
				
			// 강제 종료 탐색 Yes
			case POPUP_NUMBER.END_DISCOVER:
				MonoSingleton<SysDataMgr>.instance.uiAllButtonLock = true;
				// Same as SELECT_END_TIME, except the end type comes from discoverEndType.
				MonoSingleton<NetServiceMgr>.instance.SendDiscoverEnd( 
					MonoSingleton<NetServiceMgr>.instance.discoverSelecArea, 
					MonoSingleton<NetServiceMgr>.instance.discoverEndType );
				MonoSingleton<NetServiceMgr>.instance.showPopupNum = 11;
				break;

			// 인게임 종료 
			case POPUP_NUMBER.RETURN_MAIN_MENU:
				// In PVP the loss is reported to the server with result 2. Otherwise
				// restoreMenuIndex is set to 1 and the battle manager returns to the main menu.
				if(MonoSingleton<SysDataMgr>.instance.battleMode == BATTLE_MODE.PVP)
				{
					MonoSingleton<BattleMgr>.instance.battleLoseSkip = true;
					MonoSingleton<NetServiceMgr>.instance.SendPVP_BattleResult(2);
				}
				else 
				{
					MonoSingleton<SysDataMgr>.instance.restoreMenuIndex = 1;
					MonoSingleton<BattleMgr>.instance.ReturnMainMenu();
				}		
				break;
				
			// 길드 가입 승인
			case POPUP_NUMBER.GUILD_JOIN_CONFIRM:
				// Approves the applicant at the selected index with 1; OnClickNo sends 0 for the
				// same applicant to refuse.
				MonoSingleton<NetServiceMgr>.instance.SendGuildProcApply(
					MonoSingleton<NetServiceMgr>.instance.guildApplyUser[MonoSingleton<PopupWinManager>.instance.selectIndex].slot, 1);
				break;
				
			// 길드 탈퇴
			case POPUP_NUMBER.GUILD_WARNING3:
				MonoSingleton<NetServiceMgr>.instance.SendGuildOutSelf(0);
				break;
				
			// 길드 해산
			case POPUP_NUMBER.GUILD_WARNING4:
				MonoSingleton<NetServiceMgr>.instance.SendGuildOutSelf(1);
				break;
				
			// 길드 권한 변경 (PopupEditAuth: 승격 1, 강등 2)
			case POPUP_NUMBER.EDIT_GUILD_USER_GRADE:
				MonoSingleton<NetServiceMgr>.instance.SendGuildEditAuth(
					MonoSingleton<NetServiceMgr>.instance.guildUser[MonoSingleton<PopupWinManager>.instance.selectIndex].slot,
					MonoSingleton<PopupWinManager>.instance.GradeUp ? 1 : 2);
				break;
				
			// 레이드 나가기 체크
			case POPUP_NUMBER.REQEMPTY:
				GameObject.Find("UI_CombatPlace").GetComponent<UI_CombatPlace>().StartGo();
				break;
				
			// 레이드 시작
			case POPUP_NUMBER.CONFIRM_RAID_START:
				MonoSingleton<NetServiceMgr>.instance.SendAllBat_EXE_Check(0, 
															MonoSingleton<NetServiceMgr>.instance.allBat_currSlot);
				break;
		}
		
		// RETURN_MAIN_MENU keeps its number; every other case that reaches this point resets it to
		// NONE.
		if(MonoSingleton<PopupWinManager>.instance.popupNum != POPUP_NUMBER.RETURN_MAIN_MENU)
			MonoSingleton<PopupWinManager>.instance.popupNum =	POPUP_NUMBER.NONE;
	}
	// 취 소
	public void OnClickNo() {
		// Cases that go back to an earlier popup return early. The rest reach the end, where the
		// high-grade flag and the popup number are cleared.
		switch(MonoSingleton<PopupWinManager>.instance.popupNum)
		{
			// 진영 정탐
			case POPUP_NUMBER.CONFIRM_PATROL:
				// No on a patrol goes back to choosing a recon character.
				MonoSingleton<PopupWinManager>.instance.SetPopupMenu( POPUP_NUMBER.SELECT_RECON_CHARACTER, POPUP_TYPE.OK,
					0, 1, POPUP_REQ_LOCALE.MAIN_MENU, string.Empty, string.Empty, true );
				return;
				
			// 게임 시작 선택 "아니오"
			case POPUP_NUMBER.SELECT_NEW_GAME:
				NGUITools.PlaySound(sourceNo);
				// No at each step steps back one popup: new game goes to new-or-load, and the
				// tutorial question goes back to new game. Tutorial start and skip both go back to
				// the tutorial question.
				MonoSingleton<PopupWinManager>.instance.SetPopupMenu( POPUP_NUMBER.NEW_OR_LOAD, POPUP_TYPE.YES_NO,
					0, 0, POPUP_REQ_LOCALE.NONE, string.Empty, "SELECT_NEW_GAME", true );
				return;
			// 튜토리얼 시작 선택(차후에 필요없을수도)
			case POPUP_NUMBER.TutorialQuestion:
				NGUITools.PlaySound(sourceNo);
				MonoSingleton<PopupWinManager>.instance.SetPopupMenu( POPUP_NUMBER.SELECT_NEW_GAME, POPUP_TYPE.YES_NO,
					0, 0, POPUP_REQ_LOCALE.NONE, string.Empty, "SELECT_NEW_GAME", true );
				return;
				
			// 튜토리얼 시작
			case POPUP_NUMBER.TutorialStart:
			case POPUP_NUMBER.TutorialSkip:
				NGUITools.PlaySound(sourceNo);
				MonoSingleton<PopupWinManager>.instance.SetPopupMenu( POPUP_NUMBER.TutorialQuestion, POPUP_TYPE.CLR,
					0, 0, POPUP_REQ_LOCALE.NONE, string.Empty, string.Empty, true );
				return;
				
			// 탐색중 종료 No
			case POPUP_NUMBER.SELECT_END_TIME:
				// Both discovery-end refusals hand control back to the map on UI_Sub1_3.
				GameObject.Find("UI_Sub1_3").GetComponent<UI_SubMenu1_3>().OnMapTextureDrag();
				break;
			// 강제종료 탐색 No
			case POPUP_NUMBER.END_DISCOVER:
				GameObject.Find("UI_Sub1_3").GetComponent<UI_SubMenu1_3>().OnMapTextureDrag();
				break;
			// 인게임 종료 
			case POPUP_NUMBER.RETURN_MAIN_MENU:
				// A resumeRoot of 0 resets the game options. Any other value clears the number,
				// resumes the battle if it is not stopped, and unlocks the buttons. The return
				// skips the common reset.
				if(MonoSingleton<BattleMgr>.instance.resumeRoot == 0)
				{
					MonoSingleton<BattleMgr>.instance.ResetGameOption();
				}else {
					// PauseMenu로 이동
					MonoSingleton<PopupWinManager>.instance.popupNum = POPUP_NUMBER.NONE;
					if(!MonoSingleton<BattleMgr>.instance.isStoped)
						MonoSingleton<BattleMgr>.instance.PauseResume_Game();
					MonoSingleton<SysDataMgr>.instance.uiAllButtonLock = false;
				}
				return;
				
			// 길드 신청 거부
			case POPUP_NUMBER.GUILD_JOIN_CONFIRM:
				MonoSingleton<NetServiceMgr>.instance.SendGuildProcApply(
					MonoSingleton<NetServiceMgr>.instance.guildApplyUser[MonoSingleton<PopupWinManager>.instance.selectIndex].slot, 0);
				break;
		}
		// 원래대로 복귀 
		if(ui_SubMenu1_2 != null)
			ui_SubMenu1_2.isArartSelectHighGradeItem	= false;
		// Reached by the cases that break and by any popup number not listed above.
		MonoSingleton<PopupWinManager>.instance.popupNum = POPUP_NUMBER.NONE;
	}
}
