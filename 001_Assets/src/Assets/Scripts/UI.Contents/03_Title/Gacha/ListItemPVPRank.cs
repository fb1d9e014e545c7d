/*
 * Fills one row of a PvP ranking list from NetServiceMgr.instance.pvpRanking at the row's index.
 * InitObject finds the row's sprites and labels by child name, and InitContents then writes rank,
 * name, icon and rating into them. InitObject must run first, which the base Init ensures.
 */
using UnityEngine;

public class ListItemPVPRank : ListItemParent
{
    private UISprite sprIcon;
    private UILabel lblName;
    private UILabel lblRank;
    private UILabel lblPoint;
    private UISprite sprMedal;

	public override void InitObject()
	{
        // Matching is by substring, and a later child with a matching name overwrites an earlier
        // one. A sprite whose name contains sprIcon is never taken as the medal.
        UISprite[] sprites = base.GetComponentsInChildren<UISprite>();
        for (int i = 0; i < sprites.Length; i++)
        {
            if (sprites[i].name.Contains("sprIcon"))
            {
                sprIcon = sprites[i];
                continue;
            }
            if (sprites[i].name.Contains("Medal"))
            {
                sprMedal = sprites[i];
                continue;
            }
        }
        UILabel[] labels = base.GetComponentsInChildren<UILabel>();
        for (int i = 0; i < labels.Length; i++)
        {
            if (labels[i].name.Contains("Name"))
            {
                lblName = labels[i];
                continue;
            }
            if (labels[i].name.Contains("Rank"))
            {
                lblRank = labels[i];
                continue;
            }
            if (labels[i].name.Contains("Point"))
            {
                lblPoint = labels[i];
                continue;
            }
        }		
	}
	
	public override void InitContents()
	{
		// Both rank displays are hidden first so the row shows only one of them. For example, rank
		// 2 shows the sprite medal2, and rank 7 shows the label text 7.
		sprMedal.gameObject.SetActive(false);
		lblRank.gameObject.SetActive(false);
		if (NetServiceMgr.instance.pvpRanking[indexItem].rank <= 3)
		{
            sprMedal.gameObject.SetActive(true);
            sprMedal.spriteName = string.Format("medal{0}", NetServiceMgr.instance.pvpRanking[indexItem].rank);
		}
		else
		{
            lblRank.gameObject.SetActive(true);
            lblRank.text = NetServiceMgr.instance.pvpRanking[indexItem].rank.ToString();
		}
		lblName.text = NetServiceMgr.instance.pvpRanking[indexItem].gameid;
		// The local player's own entry takes its icon from GetMyLeaderCardID instead of the iconid
		// stored in the ranking entry.
		if(NetServiceMgr.instance.userData.gid.Equals(NetServiceMgr.instance.pvpRanking[indexItem].gameid))
		{
			sprIcon.spriteName = string.Format("{0}", NetServiceMgr.instance.GetMyLeaderCardID());
		}
		else
		{
			sprIcon.spriteName = NetServiceMgr.instance.pvpRanking[indexItem].iconid.ToString();
		}
        lblPoint.text = string.Format("{0}", NetServiceMgr.instance.pvpRanking[indexItem].rating);
	}
}
