using UnityEngine;

// A label showing the game's text number textNum in the player's language (SysDataMgr's local texts).
public class UI_LocalText : MonoBehaviour
{
	public int textNum;

	private void Start()
	{
		UpdateText();
	}

	public void UpdateText()
	{
		UILabel label = GetComponent<UILabel>();
		if (label != null)
			label.text = MonoSingleton<SysDataMgr>.instance.GetLocalText(textNum);
	}
}
