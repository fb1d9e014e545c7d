/*
 * Fills three labels when the popup starts: real cash, cash, and a debug text built from
 * NetServiceMgr's network error fields.
 */
using UnityEngine;

public class PopupCashTotal : MonoBehaviour
{
	public UILabel[] cashCountLbl;
	public UISprite debugWindow;
	public PopupCashTotal()
	{
	}
    
	private void Start()
	{
		cashCountLbl[0].text = MonoSingleton<NetServiceMgr>.instance.userProperty.realCash.ToString();
		cashCountLbl[1].text = MonoSingleton<NetServiceMgr>.instance.userProperty.cash.ToString();
        // Shows the newest error first, then the older one from netErrorTextSv.
        cashCountLbl[2].text = "[Debug Message](new)\n" + MonoSingleton<NetServiceMgr>.instance.netErrorText + "\n\n[Debug Message](old)\n"+MonoSingleton<NetServiceMgr>.instance.netErrorTextSv;
	}
}
