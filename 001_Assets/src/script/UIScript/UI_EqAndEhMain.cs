/*
 * Drives a three-panel screen (main, item list, enhance) under a UI_CharacterInfo parent.
 * ChangePanel toggles the panels and CardMakerObj and records the active index in currPanel.
 * Enabling resets the selection fields. ChangeEquipItem sends a mount request for the deck entry
 * at currSelectIndex1, and LateUpdate waits for the matching reply to copy SelectedID into that
 * entry and return to the main panel.
 */
using UnityEngine;
using System;

public class UI_EqAndEhMain : MonoBehaviour {

	#region GLOBAL_SET

	public int nItemID;
	public int nType = -1;		// 1-변경 2-무기강화 3-방어구강화(해당 값은 new협약 프로토콜에도 사용된다 따라서 order와 index일치 시킴)
	public int nSlot = -1;
	public int nCorpsType;
	[HideInInspector]
	public int nEra;

	public int SelectedID, SelectedSlot = -1;
	public int currPanel;

	#endregion

	#region GAMEOBJECT

	public GameObject MainPanel, ItemListPanel, EnhancePanel;
	public UI_CharacterInfo pParent;
	public GameObject CardMakerObj;

	public TitleSizeTrans tst;
	public UILabel TitleLbl;

	#endregion

	#region STATE_FUNC

	void OnDisable() {
		CardMakerObj.SetActive(true);
	}
	
	/// <summary>
	/// Every enable resets the selection, so a reopened screen starts with type -1, which
	/// ChangeEquipItem and LateUpdate both ignore.
	/// </summary>
	void OnEnable() {
		currPanel = 0;
		nItemID = 0;
		nType = -1;
		nEra = 0;

		pParent = transform.parent.GetComponent<UI_CharacterInfo>();
		MonoSingleton<MainMenuManager>.instance.currSelectIndex2 = 0;
	}
	
	void Start() {
		ChangePanel(currPanel);
	}

	void LateUpdate() {


		// Acts only on the mount reply with showPopupNum 3. Setting showPopupNum back to 0 below
		// stops the deck update from repeating on later frames.
		if ((MonoSingleton<NetServiceMgr>.instance.currProtocol == "C_MOUNT_GRADE_ITEM_PUTON_RET") && MonoSingleton<NetServiceMgr>.instance.showPopupNum == 3) {
			if (nType == 2) {
				MonoSingleton<NetServiceMgr>.instance.myCardDeck[MonoSingleton<MainMenuManager>.instance.currSelectIndex1].weapon = SelectedID;
			} else if (nType == 3) {
				MonoSingleton<NetServiceMgr>.instance.myCardDeck[MonoSingleton<MainMenuManager>.instance.currSelectIndex1].defence = SelectedID;
			}
			//보이스 재생
			MonoSingleton<SysDataMgr>.instance.PlayVoice(MonoSingleton<MainMenuManager>.instance.currSelecCardID, "026");
			MonoSingleton<NetServiceMgr>.instance.showPopupNum = 0;
			ChangePanel(0);
		}
	}

	#endregion

	//부대장 메인화면 복귀.
	public void ReturnMainPage() {
		ChangePanel(0);
		MonoSingleton<MainMenuManager>.instance.currSelectIndex2 = 0;
		pParent.OnMainPage(false);
		this.gameObject.SetActive(false);
	}

	#region EVENTS

	public void OnClickedClrBtn() {

		// On a sub-panel this returns to panel 0. On the main panel it closes the screen only when
		// currSelectIndex2 is 0. An open popup blocks all cases.
		switch (currPanel) {
		case 0:
			if (MonoSingleton<PopupWinManager>.instance.GetPopupSet()) return;
			
			if (MonoSingleton<MainMenuManager>.instance.currSelectIndex2 == 0) {
				pParent.OnMainPage(false);
				this.gameObject.SetActive(false);
			}
			break;
		case 1:
			if (MonoSingleton<PopupWinManager>.instance.GetPopupSet()) return;

			ChangePanel(0);
			break;
		case 2:
			if (MonoSingleton<PopupWinManager>.instance.GetPopupSet()) return;

			ChangePanel(0);
			break;
		}

	}

	/// <summary>
	/// 패널 체인지 함수. Order 누적 방식이나, 소수점 단위 order조율은 어려움이 있을거라는 판단하에 개별적으로 작업.
	/// </summary>
	/// <param name="Index">0:MainPanel,1:ItemListPanel,2:EnhancePanel</param>
	public void ChangePanel(int Index) {

		currPanel = Index;

		// Only panels 0 and 1 resize the title, so panel 2 keeps the last width set.
		if (currPanel == 0) {
			tst.SizeGrowUP();

			MainPanel.SetActive(true);
			ItemListPanel.SetActive(false);
			EnhancePanel.SetActive(false);
			CardMakerObj.SetActive(true);
		} else if (currPanel == 1) {
			tst.SizeShrink();

			MainPanel.SetActive(false);
			ItemListPanel.SetActive(true);
			EnhancePanel.SetActive(false);
			CardMakerObj.SetActive(false);
		} else if (currPanel == 2) {
			MainPanel.SetActive(false);
			ItemListPanel.SetActive(false);
			EnhancePanel.SetActive(true);
			CardMakerObj.SetActive(false);
		}
	}

	/********************** 등급변경 Protocol**********************/
	public void ChangeEquipItem() {
		if (nType == 2) {
			// Sends nType - 1 as the kind, so type 2 sends 1 and type 3 sends 2, along with
			// SelectedSlot.
			MonoSingleton<NetServiceMgr>.instance.SendMountGradeItem(MonoSingleton<NetServiceMgr>.instance.myCardDeck[MonoSingleton<MainMenuManager>.instance.currSelectIndex1].slot, nType - 1, SelectedSlot);
		} else if(nType == 3) {
			MonoSingleton<NetServiceMgr>.instance.SendMountGradeItem(MonoSingleton<NetServiceMgr>.instance.myCardDeck[MonoSingleton<MainMenuManager>.instance.currSelectIndex1].slot, nType - 1, SelectedSlot);
		}
	
	}
	#endregion
}
