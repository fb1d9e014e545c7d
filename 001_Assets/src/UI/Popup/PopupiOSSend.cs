/*
 * Shows a message from PopupWinManager with a placeholder code and a countdown from TimeCount
 * seconds. The coroutine ticks once per second and sets breakCode when the count reaches 0.
 * LateUpdate then clears the popup number on every frame.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Popups iOSS end.
/// </summary>
public class PopupiOSSend : MonoBehaviour {

    public UILabel MainInfoLabel;
    public UILabel TimeLabel;
    public UILabel CodeLabel;

    public int TimeCount = 120;

	private bool breakCode = false;
	
	// Use this for initialization
	void Start () {
        MainInfoLabel.text = MonoSingleton<PopupWinManager>.instance.popupContext;
        CodeLabel.text = "XXXX-XXXX-XXXX";
        StartCoroutine(TickingCodeTime());
	}

    IEnumerator TickingCodeTime()
    {
        while (true)
        {
            if (TimeCount == 0)
                break;
            else
            {
                yield return new WaitForSeconds(1.0f);
                TimeCount--;
                // The time shows as minutes and seconds. For example, 75 becomes "0" + "1" + ":" +
                // "15", which is "01:15".
                TimeLabel.text = "0"+(TimeCount / 60).ToString() + ":" + (TimeCount % 60).ToString("00");
            }
        }

		breakCode = true;
		
		yield return null;
	}

    public void OnClickBack()
    {
        MonoSingleton<PopupWinManager>.instance.popupNum = POPUP_NUMBER.NONE;
	}

	void LateUpdate()
    {
		if(breakCode)
        {
			OnClickBack();
		}
	}
}
