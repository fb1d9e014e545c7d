/*
 * Shows one PVP ranking row from NetServiceMgr.pvpRanking, picking the row by the GameObject's
 * numeric name. The row is rebuilt in LateUpdate whenever MainMenuManager's flag for that index is
 * set, and the flag is then cleared.
 */
using UnityEngine;

public class PVPRankItem : MonoBehaviour
{

    int nIndexNum;

    public UISprite medalSpr;
    public UILabel rankLbl;
    public UISprite cardIconSpr;
    public UILabel nameLbl;
    public UILabel pointLbl;

    void Start()
    {
        nIndexNum = int.Parse(((Object)gameObject).name);
        InitContext();
    }

    void LateUpdate()
    {
        nIndexNum = System.Convert.ToInt32(transform.name);

        if (MonoSingleton<MainMenuManager>.instance.bInfiniteListPoolSet[nIndexNum])
        {
            InitContext();
            MonoSingleton<MainMenuManager>.instance.bInfiniteListPoolSet[nIndexNum] = false;
        }
    }

    void InitContext()
    {
        // Both rank widgets are hidden first, so a refreshed row never shows a medal and a number
        // together.
        medalSpr.gameObject.SetActive(false);
        rankLbl.gameObject.SetActive(false);

        // Ranks 1 to 3 show a medal sprite named by rank, e.g. rank 2 uses "medal2"; higher ranks
        // show the number as text.
        if (MonoSingleton<NetServiceMgr>.instance.pvpRanking[nIndexNum].rank <= 3)
        {
            medalSpr.gameObject.SetActive(true);
            medalSpr.spriteName = "medal" + MonoSingleton<NetServiceMgr>.instance.pvpRanking[nIndexNum].rank;
        }
        else
        {
            rankLbl.gameObject.SetActive(true);
            rankLbl.text = MonoSingleton<NetServiceMgr>.instance.pvpRanking[nIndexNum].rank.ToString();
        }

        nameLbl.text = MonoSingleton<NetServiceMgr>.instance.pvpRanking[nIndexNum].gameid;

        // The player's own row uses the current leader card from NetServiceMgr instead of the icon
        // id stored in the ranking.
        if (MonoSingleton<NetServiceMgr>.instance.userData.gid.Equals(MonoSingleton<NetServiceMgr>.instance.pvpRanking[nIndexNum].gameid))
        {
            cardIconSpr.spriteName = string.Empty + MonoSingleton<NetServiceMgr>.instance.GetMyLeaderCardID();
        }
        else
        {
            cardIconSpr.spriteName = MonoSingleton<NetServiceMgr>.instance.pvpRanking[nIndexNum].iconid.ToString();
        }

        pointLbl.text = string.Empty + MonoSingleton<NetServiceMgr>.instance.pvpRanking[nIndexNum].rating;
    }
}
