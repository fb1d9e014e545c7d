/*
 * Discover list popup. The filter clears popupWindowRoot at once and opens the CARD_SORT4 sort
 * popup. Close clears popupNum and calls OnClickPage3 on UI_Sub1_3.
 */
using UnityEngine;

public class PopupDiscoverList : MonoBehaviour
{
	public PopupDiscoverList()
	{
	}

	private void Start()
	{
	}

	public void OnClickFilter1()
	{
        MonoSingleton<CommonFunction>.instance.DestoryAllChild(MonoSingleton<PopupWinManager>.instance.popupWindowRoot);
		MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.CARD_SORT4, POPUP_TYPE.CLR, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU);
	}

	public void Close()
	{
		MonoSingleton<PopupWinManager>.instance.popupNum = POPUP_NUMBER.NONE;

	    GameObject.Find("UI_Sub1_3").GetComponent<UI_SubMenu1_3>().OnClickPage3();

	}
}
