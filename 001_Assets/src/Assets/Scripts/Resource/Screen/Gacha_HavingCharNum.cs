using UnityEngine;

// The gacha screen's count of cards held, out of the inventory's room.
public class Gacha_HavingCharNum : MonoBehaviour
{
	public UILabel countLbl;

	public void UpdateText()
	{
		UILabel label = countLbl != null ? countLbl : GetComponent<UILabel>();
		if (label != null)
			label.text = MonoSingleton<NetServiceMgr>.instance.myCardDeckTotalCnt + "/" + MonoSingleton<NetServiceMgr>.instance.userData.cardIVCnt;
	}
}
