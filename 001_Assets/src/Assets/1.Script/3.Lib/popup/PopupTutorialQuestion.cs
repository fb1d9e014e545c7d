/*
 * Tutorial choice popup where both buttons play a sound and open a yes/no confirmation, one for
 * starting the tutorial and one for skipping it. Neither button clears popupNum itself;
 * SetPopupMenu brings up the next popup.
 */
using UnityEngine;

public class PopupTutorialQuestion : MonoBehaviour {

    #region -----INSPECTOR-----

    /// <summary>
    /// Click sound shared by both buttons.
    /// </summary>
    [SerializeField]
    private AudioClip audioClip;

    #endregion

    #region -----POP UP BUTTON-----

    public void OnClickStart()
    {
        NGUITools.PlaySound(audioClip);
        MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.TutorialStart, POPUP_TYPE.YES_NO, 0, 0, POPUP_REQ_LOCALE.NONE, string.Empty, "TutorialStart", true);
    }

    public void OnClickSkip()
    {
        NGUITools.PlaySound(audioClip);
        MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.TutorialSkip, POPUP_TYPE.YES_NO, 0, 0, POPUP_REQ_LOCALE.NONE, string.Empty, "TutorialSkip", true);
    }

    #endregion

}
