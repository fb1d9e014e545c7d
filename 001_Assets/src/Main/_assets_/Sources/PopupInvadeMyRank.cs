/*
 * Shows the player's guild name and score, and sizes the ranking list panel according to which
 * popup mode opened it.
 */
using UnityEngine;

public class PopupInvadeMyRank : MonoBehaviour
{
    public UISprite medalSpr;
    public UILabel rankLbl;
    public UISprite gMarkSpr;
    public UILabel nameLbl;
    public UILabel pointLbl;
    public GameObject myRankObj;
    public UIPanel listPanel;

    // Methods
    private void Start()
    {
        this.nameLbl.text = NetServiceMgr.instance.myGuildInf.gName;
        this.pointLbl.text = string.Empty + NetServiceMgr.instance.GetMyGuildWard_Score();
        // In the all-ranking mode the own-rank row is hidden and the list panel grows from 400 to
        // 470 high, reaching down to -235 instead of -200.
        if (PopupWinManager.instance.popupNum == POPUP_NUMBER.INVADE_ALL_RANKING)
        {
            this.myRankObj.SetActive(false);
            this.listPanel.SetRect(222f, -235f, 444f, 470f);
        }
        else
        {
            this.myRankObj.SetActive(true);
            this.listPanel.SetRect(222f, -200f, 444f, 400f);
        }
    }

    public void OnClickClose()
    {
        PopupWinManager.instance.popupNum = POPUP_NUMBER.NONE;
    }
}
