/*
 * Shows the text stored in PopupWinManager.popupContext and closes by resetting popupNum to NONE.
 */
using UnityEngine;

public class PopupHelpInf : MonoBehaviour
{
    public UILabel textLbl;

    // Methods
    private void Start()
    {
        this.textLbl.text = PopupWinManager.instance.popupContext;
    }

    public void OnClickClose()
    {
        PopupWinManager.instance.popupNum = POPUP_NUMBER.NONE;
    }
}
