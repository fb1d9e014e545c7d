/*
 * Shows the text stored in PopupWinManager.popupContext. The item-notice variant also shows the
 * total item price from the UI_Sub1_2 screen.
 */
using UnityEngine;

public class PopupNotice : MonoBehaviour
{
	public UILabel textLbl;
	public UILabel priceLabel;
	
	void Start ()
	{
		textLbl.text = MonoSingleton<PopupWinManager>.instance.popupContext;
		
		// Unity adds "(Clone)" to instantiated copies, so this matches the instantiated
		// item-notice prefab. For that variant, the price is prefixed with "＋ ".
		if(gameObject.name == "PopupItemNotice(Clone)")
			priceLabel.text = "＋ " + GameObject.Find("UI_Sub1_2").GetComponent<UI_SubMenu1_2>().TotalItemPrice;
	}

}
