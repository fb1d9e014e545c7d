using UnityEngine;

//========================================================
//
// 文言ラベル: puts the local text number textNum (SysDataMgr.GetLocalText)
// into the UILabel of its object. PopupLoginBonus and PopupGetPlayerData
// set textNum and call UpdateText().
//
//========================================================
public class UI_LocalText : MonoBehaviour
{
	public int textNum = 0;		// 0: no text set in the inspector

	void Start()
	{
		if (textNum > 0)
			UpdateText();
	}

	public void UpdateText()
	{
		UILabel label = GetComponent<UILabel>();
		if (label == null)
			return;

		label.text = MonoSingleton<SysDataMgr>.instance.GetLocalText(textNum);
	}
}
