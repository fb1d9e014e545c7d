using UnityEngine;

// One day of PopupLoginBonus's week: the day's reward (icon and count), a stamp on the days already passed, the
// mark of today, and the days still to come dimmed.
public class BonusItem : MonoBehaviour
{
	public UISprite iconSpr;
	public UILabel countLbl;
	public GameObject stampObj;
	public GameObject todayObj;

	public int itemID;
	public int itemCount;
	public bool isOpened;
	public bool isToday;

	// mOpened: the day has come (today or before); mToday: it is today's reward.
	public void InitItemComponent(bool mOpened, int mItemID, int mType, int mCount, bool mToday)
	{
		itemID = mItemID;
		itemCount = mCount;
		isOpened = mOpened;
		isToday = mToday;

		if (iconSpr != null)
		{
			MonoSingleton<SysDataMgr>.instance.SetItemIconSprite(iconSpr, mType, mItemID);
			iconSpr.color = mOpened ? Color.white : Color.gray;
		}
		if (countLbl != null)
			countLbl.text = "x" + mCount;
		if (stampObj != null)
			stampObj.SetActive(mOpened && !mToday);
		if (todayObj != null)
			todayObj.SetActive(mToday);
	}
}
