/*
 * Closes itself by resetting PopupWinManager.popupNum to NONE when OnClickClose is called.
 */
using UnityEngine;

public class PopupInvite : MonoBehaviour
{
    public UILabel contextLbl;

    // Methods
    private void Start()
    {
    }

    public void OnClickNo()
    {
    }

    public void OnClickOk()
    {
    }

    public void OnClickClose()
    {
        PopupWinManager.instance.popupNum = POPUP_NUMBER.NONE;
    }
}
