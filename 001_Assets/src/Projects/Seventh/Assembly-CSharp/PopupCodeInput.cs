/*
 * Popup for joining a guild by code. It shows the popupContext text. On quick join it sends the
 * typed code, or opens an error popup if the code has the wrong length.
 */
using UnityEngine;

public class PopupCodeInput : MonoBehaviour
{
	public UILabel textLbl;
	public UIInput codeInput;

	public PopupCodeInput()
	{
	}
	
	private void Start()
	{
		textLbl.text = MonoSingleton<PopupWinManager>.instance.popupContext;
	}

	public void OnClickQuickJoin()
	{
		// Only a value of exactly 15 characters is sent. Any other length opens REQ_INFO_EXAC and
		// sends nothing.
		if (codeInput.value.Length != 15) {
			MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.REQ_INFO_EXAC, POPUP_TYPE.TOUCH, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU, string.Empty, "REQ_INFO_EXAC", true);
		} else {
			MonoSingleton<NetServiceMgr>.instance.SendGuildJoinWithCode(codeInput.value);
			MonoSingleton<PopupWinManager>.instance.popupNum = POPUP_NUMBER.NONE; //popup drop
		}
	}

	public void OnClickClose()
	{
		MonoSingleton<PopupWinManager>.instance.popupNum = POPUP_NUMBER.NONE; //popup drop
	}		
}
