/*
 * Shows PopupWinManager's popupContext in a label, and on cancel closes the popup by setting
 * popupNum to NONE.
 */
using UnityEngine;

public class PopupGameInfoSend : MonoBehaviour
{
	public UILabel ContextLabel;

	private void Start()
	{
		ContextLabel.text = MonoSingleton<PopupWinManager>.instance.popupContext;
	}

	public void OnClickCancel()
	{
		MonoSingleton<PopupWinManager>.instance.popupNum = POPUP_NUMBER.NONE;
	}

	public void OnClickAndroidSend()
	{

	}

	public void OnClickiOSSned()
	{
       
	}
}
