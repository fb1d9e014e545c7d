/*
 * Plays the assigned clip and closes the popup when Yes is clicked.
 */
using UnityEngine;

public class PopupNoReview : MonoBehaviour {

	public AudioClip source;

	// Use this for initialization
	void Start () {
	}

	public void OnClickYes()
	{
		NGUITools.PlaySound( source );
		MonoSingleton<PopupWinManager>.instance.popupNum = POPUP_NUMBER.NONE;
	}
}
