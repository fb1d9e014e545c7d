/*
 * Shows the player's own entry from the total rank list: rank, leader card icon, gid and rating.
 */
using UnityEngine;

public class PopupGuildMyRank : MonoBehaviour
{
    public UISprite medalSpr;
    public UILabel rankLbl;
    public UISprite cardIconSpr;
    public UILabel nameLbl;
    public UILabel pointLbl;

    // Methods
    private void Start()
    {
        int myRank_TotalRankList = NetServiceMgr.instance.GetMyRank_TotalRankList();
        // Ranks 3 and below show a sprite named "medal" plus the rank, so rank 2 uses "medal2",
        // and hide the number. Higher ranks show the number instead.
        if (myRank_TotalRankList <= 3)
        {
            this.medalSpr.gameObject.SetActive(true);
            this.medalSpr.spriteName = "medal" + myRank_TotalRankList;
            this.rankLbl.gameObject.SetActive(false);
        }
        else
        {
            this.medalSpr.gameObject.SetActive(false);
            this.rankLbl.gameObject.SetActive(true);
            this.rankLbl.text = string.Empty + myRank_TotalRankList;
        }
        this.cardIconSpr.spriteName = NetServiceMgr.instance.GetMyLeaderCardID();
        this.nameLbl.text = NetServiceMgr.instance.userData.gid;
        this.pointLbl.text = string.Empty + NetServiceMgr.instance.GetMyRating_TotalRankList();
    }

    public void OnClickClose()
    {
        PopupWinManager.instance.popupNum = POPUP_NUMBER.NONE;
    }
}
