/*
 * Back closes the popup by setting PopupWinManager.popupNum to NONE.
 */
using UnityEngine;

public class PopupIOSGameLoad : MonoBehaviour
{

    private void Start()
	{

	}

	public void OnClickBack()
	{
		MonoSingleton<PopupWinManager>.instance.popupNum = POPUP_NUMBER.NONE;
	}

	public void OnClickConfirm()
	{

	}
}
