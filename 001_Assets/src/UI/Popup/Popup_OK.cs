/*
 * Shows a one-button popup. Start finds the child labels whose names contain "Title" or "Text" and
 * fills them from PopupWinManager. OK clears the popup number.
 */
using UnityEngine;

/// <summary>
/// Popups OK.
/// </summary>
public class Popup_OK : MonoBehaviour {

	public UILabel titleLbl = null;
	public UILabel textLbl = null;

	// Use this for initialization
	void Start ()
    {
		UILabel[] lbls = GetComponentsInChildren<UILabel>();
		for(int i=0; i<lbls.Length; i++)
        {
			// Title is checked first, so a name containing both words fills titleLbl. If several
			// labels match, the last one wins.
			if(lbls[i].name.Contains("Title"))
				titleLbl = lbls[i];
			else if(lbls[i].name.Contains("Text"))
				textLbl = lbls[i];
		}

		titleLbl.text = MonoSingleton<PopupWinManager>.instance.titleContext;
		textLbl.text = MonoSingleton<PopupWinManager>.instance.popupContext;
	}

	public void OnClickYes()
    {
        MonoSingleton<PopupWinManager>.instance.popupNum = POPUP_NUMBER.NONE;
	}
}
