/*
 * Shows one PVP match log row from NetServiceMgr.pvpLog: an icon from c1, the opponent name, a
 * formatted time and a win or loss label. The row index is read from the object's name and the row
 * is rebuilt in LateUpdate when its per-index flag is set.
 */
using UnityEngine;

public class PvpLogItem : MonoBehaviour {

    int nIndexNum;

    public UISprite iconSpr;
    public UILabel nameLbl;
	public UILabel timeLbl;
    public UILabel resultLbl;

    void Start ()
    {
        nIndexNum = int.Parse(((Object)gameObject).name);
        InitContext();
    }

    void InitContext()
    {
		iconSpr.spriteName = MonoSingleton<NetServiceMgr>.instance.pvpLog[nIndexNum].c1.ToString();
        nameLbl.text = MonoSingleton<NetServiceMgr>.instance.pvpLog[nIndexNum].gameid;
		// In a custom format string, "/" is replaced by the current culture's date separator, so
		// the output can differ by locale.
		timeLbl.text = string.Format("{0:yyyy/MM/dd/HH:mm}", MonoSingleton<NetServiceMgr>.instance.GetChangeDateTime(MonoSingleton<NetServiceMgr>.instance.pvpLog[nIndexNum].rTime) );

		// A positive rating change shows as a win in yellow with a plus sign; zero or a negative
		// change shows as a loss in red, with the minus sign coming from the number itself.
		if (MonoSingleton<NetServiceMgr>.instance.pvpLog[nIndexNum].rating > 0)
		{
			resultLbl.text = "勝 +" + MonoSingleton<NetServiceMgr>.instance.pvpLog[nIndexNum].rating;
            resultLbl.color = Color.yellow;
		}
		else
		{
			resultLbl.text = "敗 " + MonoSingleton<NetServiceMgr>.instance.pvpLog[nIndexNum].rating;
            resultLbl.color = Color.red;
		}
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
}
