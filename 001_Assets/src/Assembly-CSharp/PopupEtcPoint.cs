/*
 * Fills the point label and the first three ticket-count labels from NetServiceMgr once at Start;
 * ticket must hold at least three entries.
 */
using UnityEngine;

public class PopupEtcPoint : MonoBehaviour
{
	public UILabel[] etcInfLbl;

	public UILabel[] tickCntLbl;

	private void Start()
	{
		this.etcInfLbl[0].text = MonoSingleton<NetServiceMgr>.instance.userProperty.point.ToString();
		this.tickCntLbl[0].text = MonoSingleton<NetServiceMgr>.instance.ticket[0].count.ToString();
		this.tickCntLbl[1].text = MonoSingleton<NetServiceMgr>.instance.ticket[1].count.ToString();
		this.tickCntLbl[2].text = MonoSingleton<NetServiceMgr>.instance.ticket[2].count.ToString();
	}
}
