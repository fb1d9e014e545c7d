using UnityEngine;

/// <summary>
/// Popups voice download.
/// </summary>
public class PopupVoiceDownload : MonoBehaviour {

	public UILabel SizeInfoLabel;

	// Use this for initialization
	void Start () {
	
	}

	public void OnClickDownload()
    {
        MonoSingleton<PopupWinManager>.instance.popupNum = POPUP_NUMBER.NONE;

    }

    public void OnClickBack()
    {
        MonoSingleton<PopupWinManager>.instance.popupNum = POPUP_NUMBER.NONE;
    }
}
