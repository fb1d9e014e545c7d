using UnityEngine;

// One place of the ten-draw gacha's result panel: the icon of the character drawn there; a click shows its details.
public class GachaCharacterList : MonoBehaviour
{
	// Which result (0..9) this place shows; -1: its place among its siblings.
	public int resultIndex = -1;
	public UISprite iconSpr;

	public int ResultIndex
	{
		get { return resultIndex >= 0 ? resultIndex : transform.GetSiblingIndex(); }
	}

	// Shows the character drawn at this place (nothing when there is none).
	public void OnIcon()
	{
		CSGetChaMulti[] results = MonoSingleton<NetServiceMgr>.instance.getChaMulti;
		int index = ResultIndex;
		if (results == null || index >= results.Length || results[index] == null || results[index].slot == -1)
		{
			ResetIcon();
			return;
		}
		if (iconSpr != null)
		{
			iconSpr.gameObject.SetActive(true);
			MonoSingleton<SysDataMgr>.instance.SetItemIconSprite(iconSpr, 1, results[index].item);
		}
	}

	public void ResetIcon()
	{
		if (iconSpr != null)
			iconSpr.gameObject.SetActive(false);
	}

	public void OnClick()
	{
		UI_GetCha getCha = FindObjectOfType<UI_GetCha>();
		if (getCha != null && iconSpr != null && iconSpr.gameObject.activeSelf)
			getCha.ClickDetailIn10GachaResult(ResultIndex);
	}
}
