/*
 * Shows a guild application with title and text from PopupWinManager. OK and Reject call
 * SendGuildProcApply for guildApplyUser[selectIndex] with 1 or 0, and every button closes the
 * popup.
 */
using UnityEngine;

public class PopupGuildMail : MonoBehaviour
{
    public UILabel titleLbl;
    public UILabel textLbl;

    private void Start()
    {
        titleLbl.text = MonoSingleton<PopupWinManager>.instance.titleContext;
        textLbl.text = MonoSingleton<PopupWinManager>.instance.popupContext;
    }

    public void OnClickOK()
    {
        // selectIndex must still be a valid guildApplyUser index when the button is pressed.
        MonoSingleton<NetServiceMgr>.instance.SendGuildProcApply(MonoSingleton<NetServiceMgr>.instance.guildApplyUser[MonoSingleton<PopupWinManager>.instance.selectIndex].slot, 1);
        MonoSingleton<PopupWinManager>.instance.popupNum = POPUP_NUMBER.NONE;
    }

    public void OnClickReject()
    {
        MonoSingleton<NetServiceMgr>.instance.SendGuildProcApply(MonoSingleton<NetServiceMgr>.instance.guildApplyUser[MonoSingleton<PopupWinManager>.instance.selectIndex].slot, 0);
        MonoSingleton<PopupWinManager>.instance.popupNum = POPUP_NUMBER.NONE;
    }

    public void OnClickClose()
    {
        MonoSingleton<PopupWinManager>.instance.popupNum = POPUP_NUMBER.NONE;
    }
}
