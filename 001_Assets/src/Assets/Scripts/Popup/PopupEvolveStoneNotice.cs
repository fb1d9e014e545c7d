using UnityEngine;

// The popup telling that the evolution stone evolveStoneID is missing: its icon, its name and where it is found.
public class PopupEvolveStoneNotice : MonoBehaviour
{
	public UISprite iconSpr;
	public UILabel nameLbl;
	public UILabel descLbl;

	public int evolveStoneID;

	private void Start()
	{
		if (iconSpr != null)
			MonoSingleton<SysDataMgr>.instance.SetItemIconSprite(iconSpr, MonoSingleton<SysDataMgr>.instance.GetItemType(evolveStoneID), evolveStoneID);
		if (nameLbl != null)
			nameLbl.text = MonoSingleton<SysDataMgr>.instance.GetItemName(evolveStoneID);
		if (descLbl != null)
			descLbl.text = MonoSingleton<SysDataMgr>.instance.GetItemDescInfo(evolveStoneID);
	}

	public void OnClickClose()
	{
		MonoSingleton<PopupWinManager>.instance.popupNum = POPUP_NUMBER.NONE;
	}
}
