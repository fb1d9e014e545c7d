using UnityEngine;

// One day of PopupLoginBonusDX's bonus table: the day's first reward (icon and count), its day number, a stamp when
// it was received, dimmed when missed, the mark of today; pressing it shows all its rewards in the popup's tooltip.
public class DXLoginStuff : MonoBehaviour
{
	public UISprite iconSpr;
	public UILabel countLbl;
	public UILabel dateLbl;
	public GameObject stampObj;
	public GameObject todayObj;

	// The row of SysDataMgr.LBTable that this day gives.
	public int lbIndex;
	public int day;
	public bool isSucc;
	public bool isReceiptable;
	public bool isToday;

	// mSucc: the day has passed; mReceiptable: its bonus was (or today can be) received; mToday: it is today.
	public void InitContext(int mLBIndex, int mCount, bool mSucc, bool mReceiptable, bool mToday)
	{
		lbIndex = mLBIndex;
		isSucc = mSucc;
		isReceiptable = mReceiptable;
		isToday = mToday;

		int item = MonoSingleton<SysDataMgr>.instance.LBTable[mLBIndex].rw1;
		if (iconSpr != null)
		{
			MonoSingleton<SysDataMgr>.instance.SetItemIconSprite(iconSpr, MonoSingleton<SysDataMgr>.instance.GetItemType(item), item);
			iconSpr.color = mSucc && !mReceiptable ? Color.gray : Color.white;
		}
		if (countLbl != null)
			countLbl.text = "x" + mCount;
		if (stampObj != null)
			stampObj.SetActive(mSucc && mReceiptable);
		if (todayObj != null)
			todayObj.SetActive(mToday);
	}

	public void SetDate(int mDay)
	{
		day = mDay;
		if (dateLbl != null)
			dateLbl.text = mDay + "日目";
	}

	private void OnPress(bool isPressed)
	{
		PopupLoginBonusDX popup = GetComponentInParent<PopupLoginBonusDX>();
		if (popup == null)
			return;
		if (isPressed)
			popup.OnPressStuff(lbIndex, day - 1);
		else
			popup.OnReleaseStuff();
	}
}
