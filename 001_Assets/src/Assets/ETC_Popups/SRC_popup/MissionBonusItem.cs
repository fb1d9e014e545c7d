using UnityEngine;

// One reward of a mission in PopupMissionItemRecv's grid: its icon and count; pressing it shows the reward's name in
// the popup's tooltip.
public class MissionBonusItem : MonoBehaviour
{
	public UISprite iconSpr;
	public UILabel countLbl;

	private int itemID;
	private PopupMissionItemRecv owner;

	public void InitContext(int mItemID, int mCount, PopupMissionItemRecv mOwner)
	{
		itemID = mItemID;
		owner = mOwner;
		if (iconSpr != null)
			MonoSingleton<SysDataMgr>.instance.SetItemIconSprite(iconSpr, IsCharacter() ? 1 : MonoSingleton<SysDataMgr>.instance.GetItemType(itemID), itemID);
		if (countLbl != null)
			countLbl.text = "x" + mCount;
	}

	// A character card reward (ids 100000..199999) rather than an item.
	private bool IsCharacter()
	{
		return itemID > 100000 && itemID < 200000;
	}

	private void OnPress(bool isPressed)
	{
		if (owner == null)
			return;
		if (isPressed)
			owner.ShowToolTip(itemID, IsCharacter() ? 1 : 0);
		else
			owner.HideTooltip();
	}
}
