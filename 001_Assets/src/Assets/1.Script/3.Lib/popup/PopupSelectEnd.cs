/*
 * Confirmation popup for ending a discovery early for a cash cost. Start fills the title and time
 * labels from PopupWinManager and shows the cost from NetServiceMgr.discoverEndCash.
 */
using UnityEngine;

public class PopupSelectEnd : MonoBehaviour
{
	
	public UILabel titleLbl;
	public UILabel timeLbl;
	public UILabel textLbl;
	public UILabel cashInfLbl;
	
	void Start ()
	{
		titleLbl.text = MonoSingleton<PopupWinManager>.instance.titleContext;
		timeLbl.text = MonoSingleton<PopupWinManager>.instance.popupContext;
		
		cashInfLbl.text = MonoSingleton<NetServiceMgr>.instance.discoverEndCash.ToString() + " 個";
	}
	
	public void OnClickYes()
	{
		// Equal amounts are allowed. With a cost of 50, a balance of 50 proceeds, while 49 opens
		// the CASH_NO yes/no popup.
		if( MonoSingleton<NetServiceMgr>.instance.discoverEndCash > MonoSingleton<NetServiceMgr>.instance.userProperty.totalCash )
		{	// 보유 자금이 캐쉬가 없으면 캐쉬 구매 창으로 이동
			MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.CASH_NO, POPUP_TYPE.YES_NO, 0,0, 
				POPUP_REQ_LOCALE.MAIN_MENU, string.Empty,string.Empty, true);
			return;
		}
		
		MonoSingleton<PopupWinManager>.instance.popupNum = POPUP_NUMBER.NONE;
		// Buttons stay locked while the end request is sent with discoverSelecArea. showPopupNum
		// is then set to 11.
		MonoSingleton<SysDataMgr>.instance.uiAllButtonLock = true;
		MonoSingleton<NetServiceMgr>.instance.SendDiscoverEnd(MonoSingleton<NetServiceMgr>.instance.discoverSelecArea, 1);
		MonoSingleton<NetServiceMgr>.instance.showPopupNum = 11;
	}
	
	public void OnClickNo()
	{
		GameObject.Find("UI_Sub1_3").GetComponent<UI_SubMenu1_3>().OnMapTextureDrag(); //return 한 후 틀어진 위치로 인해 임의 드래그 발생방지.		
		MonoSingleton<PopupWinManager>.instance.popupNum = POPUP_NUMBER.NONE;
	}
}
