/*
 * Confirmation popup from PopupItemInfomation's equip button; OK equips through the character
 * screen and closes, Cancel just closes.
 */
using UnityEngine;

public class PopupNoticeItemBreak : MonoBehaviour {

	private UI_EqAndEhMain pReciver;
	// Use this for initialization
	void Start () {
		pReciver =GameObject.Find("UI_CharacInfo").GetComponentInChildren<UI_EqAndEhMain>();
		
	}

	public void OnClickCancel()
	{
		MonoSingleton<PopupWinManager>.instance.popupNum = POPUP_NUMBER.NONE;
		
	}

	public void OnClickOK()
	{
		pReciver.ChangeEquipItem();
		MonoSingleton<PopupWinManager>.instance.popupNum = POPUP_NUMBER.NONE;

	}
}
