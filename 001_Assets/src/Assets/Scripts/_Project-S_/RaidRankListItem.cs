/*
 * Fills one raid rank-reward row once, in Start. The rank range and up to five reward icons come
 * from the UI_Event component on the scene root, queried with the 1-based row number taken from
 * the GameObject's name. Nothing refreshes the row afterwards.
 */
using UnityEngine;

public class RaidRankListItem : MonoBehaviour
{
    public UILabel rankInfLbl;
    public UILabel getGoldInfLbl;
    public UILabel getPointInfLbl;
    public UISprite[] getItemSpr;
    int nIndexNum;

	int topRank;
	int botRank;
	int item1;
	int item2;
	int item3;
	int item4;
	int item5;

    void Start()
    {
        nIndexNum = int.Parse(((Object)gameObject).name);

		// Every getter is passed nIndexNum + 1, so the object named "0" reads reward row 1; the
		// root object must carry a UI_Event component.
		topRank = gameObject.transform.root.GetComponent<UI_Event>().Get_RaidRankReward_TopRank(nIndexNum + 1);	//1...
		botRank = gameObject.transform.root.GetComponent<UI_Event>().Get_RaidRankReward_BotRank(nIndexNum + 1);
		item1 = gameObject.transform.root.GetComponent<UI_Event>().Get_RaidRankReward_Item1(nIndexNum + 1);
		item2 = gameObject.transform.root.GetComponent<UI_Event>().Get_RaidRankReward_Item2(nIndexNum + 1);
		item3 = gameObject.transform.root.GetComponent<UI_Event>().Get_RaidRankReward_Item3(nIndexNum + 1);
		item4 = gameObject.transform.root.GetComponent<UI_Event>().Get_RaidRankReward_Item4(nIndexNum + 1);
		item5 = gameObject.transform.root.GetComponent<UI_Event>().Get_RaidRankReward_Item5(nIndexNum + 1);

		// A single rank shows as one value, e.g. "3位"; a range such as 4 to 10 shows "4位~" and
		// "10位" on two lines.
		if(topRank == botRank)
		{
			rankInfLbl.text = topRank + "位";
		}
		else
		{
			rankInfLbl.text = topRank + "位~\n" + botRank + "位";
		}

		// An item id of 0 means an empty slot and hides its sprite; getItemSpr needs at least five
		// entries.
		if(item1 == 0)
		{
			getItemSpr[0].gameObject.SetActive(false);
		}else
		{
			MonoSingleton<SysDataMgr>.instance.SetItemIconSprite(getItemSpr[0], MonoSingleton<SysDataMgr>.instance.GetItemType(item1), item1);
		}

		if(item2 == 0)
		{
			getItemSpr[1].gameObject.SetActive(false);
		}else
		{
			MonoSingleton<SysDataMgr>.instance.SetItemIconSprite(getItemSpr[1], MonoSingleton<SysDataMgr>.instance.GetItemType(item2), item2);
		}

		if(item3 == 0)
		{
			getItemSpr[2].gameObject.SetActive(false);
		}else
		{
			MonoSingleton<SysDataMgr>.instance.SetItemIconSprite(getItemSpr[2], MonoSingleton<SysDataMgr>.instance.GetItemType(item3), item3);
		}

		if(item4 == 0)
		{
			getItemSpr[3].gameObject.SetActive(false);
		}else
		{
			MonoSingleton<SysDataMgr>.instance.SetItemIconSprite(getItemSpr[3], MonoSingleton<SysDataMgr>.instance.GetItemType(item4), item4);
		}

		if(item5 == 0)
		{
			getItemSpr[4].gameObject.SetActive(false);
		}else
		{
			MonoSingleton<SysDataMgr>.instance.SetItemIconSprite(getItemSpr[4], MonoSingleton<SysDataMgr>.instance.GetItemType(item5), item5);
		}
    }

    void LateUpdate()
    {
    }
}
