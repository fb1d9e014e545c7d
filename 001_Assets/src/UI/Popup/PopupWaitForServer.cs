/*
 * Holds the sprites of a popup shown while waiting for the server. Closing it only clears
 * PopupWinManager's popup number.
 */
using UnityEngine;

/// <summary>
/// Popups wait for server.
/// </summary>
public class PopupWaitForServer : MonoBehaviour {

    public UISprite BackGroundSprite;
    public UISprite AdjutantSprite;
    public UISprite HighlightSprite;
    public UISprite Start1Sprite;
    public UISprite Start2Sprite;
    public UISprite Start3Sprite;
    public UISprite TextSprite;

    // Use this for initialization
    void Start () {
	}
	
	void LateUpdate () {
	}

	public void CloseThisPopup()
	{
		// Skips the reset when no manager instance exists.
		if(MonoSingleton<PopupWinManager>.instance != null)
        {
			MonoSingleton<PopupWinManager>.instance.popupNum = POPUP_NUMBER.NONE;
		}
		
	}
}
