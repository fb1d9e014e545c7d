/*
 * Shows the guild join code and how many days it stays valid. It can copy the code to the
 * clipboard, or ask the server for a new code and close.
 */
using UnityEngine;

public class PopupCodeMake : MonoBehaviour
{
	public UILabel textLbl;
	public UILabel remainDayLbl;
	public UILabel codeLbl;

	public PopupCodeMake()
	{
	}
	
	private void Start()
	{
		int remainDay = MonoSingleton<NetServiceMgr>.instance.GetRemainDayTime(MonoSingleton<NetServiceMgr>.instance.guildCodeEndTime);
        // A remaining count of 7 is displayed as 6. Every other value is shown unchanged.
        if( remainDay == 7 ) { remainDay = 6; }
		textLbl.text = MonoSingleton<PopupWinManager>.instance.popupContext;
		// The label is local text 228, then local text 230, a colon, the day count and the 日
		// suffix.
		remainDayLbl.text = MonoSingleton<SysDataMgr>.instance.GetLocalText(228) + MonoSingleton<SysDataMgr>.instance.GetLocalText(230) +": " + remainDay + "日";
		codeLbl.text = MonoSingleton<NetServiceMgr>.instance.guildJoinCode;
	}

	public void OnClickCodeCopy()
	{
		UniClipboard.SetText(codeLbl.text);
		MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.CODE_COPY_OK, POPUP_TYPE.TOUCH, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU, string.Empty, "CODE_COPY_OK", true);
	}

	public void OnClickReMake()
	{
		MonoSingleton<NetServiceMgr>.instance.SendGuildGenCode();
		MonoSingleton<PopupWinManager>.instance.popupNum = POPUP_NUMBER.NONE; //popup drop
	}

	public void OnClickCopy()
	{
		MonoSingleton<PopupWinManager>.instance.popupNum = POPUP_NUMBER.NONE; //popup drop
	}		
}
