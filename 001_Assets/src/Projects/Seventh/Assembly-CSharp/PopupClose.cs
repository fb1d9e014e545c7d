/*
 * Closes the current popup by setting PopupWinManager's popupNum to NONE.
 */
using UnityEngine;

public class PopupClose : MonoBehaviour
{
	public PopupClose()
	{
	}

	public void OnClickClose()
	{
		MonoSingleton<PopupWinManager>.instance.popupNum = POPUP_NUMBER.NONE; //popup drop
	}		
}
