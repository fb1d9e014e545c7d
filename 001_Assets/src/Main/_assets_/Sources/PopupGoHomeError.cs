/*
 * Confirms sending cards home. Start shows the popup text plus the points to be gained, and fills
 * an icon for each selected card whose grade is above 3. OnClickYes sends only the first entry of
 * NetServiceMgr.cardGoHomeSlots, with a mode that depends on whether character info is the current
 * menu.
 */
using UnityEngine;

public class PopupGoHomeError : MonoBehaviour
{
    public UILabel textLbl;
    public UISprite[] iconSpr;

    // Methods
    private void Start()
    {
        // num is the next free icon; only matching cards use one, so icons fill in order with no
        // gaps.
        int num = 0;
        this.textLbl.text = PopupWinManager.instance.popupContext;
        UILabel label = this.textLbl;
        // Appends the point gain on a new line using NGUI bold and colour markup.
        label.text = label.text + "\n[b][3cff14]+" + UI_CharacterInfo.getGoHomePoint + "[-][/b]";
        for (int i = 0; i < NetServiceMgr.instance.cardGoHomeSlots.Length; i++)
        {
            if ((NetServiceMgr.instance.cardGoHomeSlots[i] > 0) && (NetServiceMgr.instance.GetCaraGradeFromMyDeck(NetServiceMgr.instance.cardGoHomeSlots[i]) > 3))
            {
                this.iconSpr[num].gameObject.SetActive(true);
                this.iconSpr[num].spriteName = NetServiceMgr.instance.GetCardSlotCovertID(NetServiceMgr.instance.cardGoHomeSlots[i]).ToString();
                num++;
            }
        }
    }

    public void OnClickYes()
    {
        if (MainMenuManager.instance.currMenuState == MAIN_MENU.CHARACTER_INFO)
        {
            // From character info, a wait animation popup opens and the request is sent with mode
            // 0. Elsewhere mode 2 is sent and the popup is closed.
            PopupWinManager.instance.SetPopupMenu(POPUP_NUMBER.NET_WAIT_ANIM, POPUP_TYPE.CLR, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU, string.Empty, "NET_WAIT_ANIM", true);
            NetServiceMgr.instance.SendReselCard(NetServiceMgr.instance.cardGoHomeSlots[0], 0);
        }
        else
        {
            NetServiceMgr.instance.SendReselCard(NetServiceMgr.instance.cardGoHomeSlots[0], 2);
            PopupWinManager.instance.popupNum = POPUP_NUMBER.NONE;
        }
    }

    public void OnClickNo()
    {
        PopupWinManager.instance.popupNum = POPUP_NUMBER.NONE;
    }
}
