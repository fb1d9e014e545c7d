using System;
using System.Collections.Generic;
using UnityEngine;

// Fills a scrolled list (the panel that carries this, with its UITable and UIScrollView) with one item per row of the
// data that the list shows: copies of itemPrefab, children of this object, each named after its row. The item reads
// its row from that name (GuildMemberItem, MailListItem, ...) and shows it again when
// MainMenuManager.bInfiniteListPoolSet[row] is set.
public class InfiniteListPopulator : MonoBehaviour
{
	public GameObject itemPrefab;
	// The list's scroll bar: shown while the list has rows.
	public Transform scrollIndicator;
	// Set when the shown data is about to change (a member left the guild): the list is made again once its row
	// count has changed.
	public bool isResetMember;
	// The rows that the list shows.
	public int rowCount;

	private readonly List<GameObject> items = new List<GameObject>();

	private void Awake()
	{
		// A template item kept under the list is taken out of it (hidden), so that only the rows are its children.
		if (itemPrefab != null && itemPrefab.transform.parent == transform)
		{
			itemPrefab.transform.parent = null;
			itemPrefab.SetActive(false);
		}
	}

	// The list fills itself when it is first shown.
	private void Start()
	{
		InitList();
	}

	// Makes the list again for the data its items show now.
	public void InitList()
	{
		RefreshList(CountRows());
	}

	// Makes the list again with count rows.
	public void RefreshList(int count)
	{
		ClearItems();
		rowCount = 0;
		AddTableView(0, count);
	}

	// Adds addCount rows after the first startIndex rows (the next page of a ranking).
	public void AddTableView(int startIndex, int addCount)
	{
		for (int i = startIndex; i < startIndex + addCount; i++)
			if (FindItem(i) == null)
				MakeItem(i);
		rowCount = Math.Max(rowCount, startIndex + addCount);

		if (scrollIndicator != null)
			scrollIndicator.gameObject.SetActive(rowCount > 0);
		UITable table = GetComponent<UITable>();
		if (table != null)
			table.Reposition();
	}

	private void LateUpdate()
	{
		if (isResetMember)
		{
			int count = CountRows();
			if (count != rowCount)
			{
				isResetMember = false;
				RefreshList(count);
			}
		}
	}

	private GameObject FindItem(int row)
	{
		items.RemoveAll(g => g == null);
		foreach (GameObject g in items)
			if (g.GetComponent<InfiniteItemBehavior>().itemDataIndex == row)
				return g;
		return null;
	}

	private void MakeItem(int row)
	{
		if (itemPrefab == null)
		{
			Debug.LogWarning("InfiniteListPopulator " + name + ": no itemPrefab");
			return;
		}
		GameObject item = (GameObject)Instantiate(itemPrefab, transform);
		item.name = row.ToString();
		item.transform.localScale = Vector3.one;
		item.SetActive(true);
		InfiniteItemBehavior behavior = item.GetComponent<InfiniteItemBehavior>() ?? item.AddComponent<InfiniteItemBehavior>();
		behavior.itemDataIndex = row;
		items.Add(item);
	}

	private void ClearItems()
	{
		foreach (GameObject g in items)
		{
			if (g == null)
				continue;
			g.transform.parent = null;
			Destroy(g);
		}
		items.Clear();
	}

	// The rows of the data that the list's items show (as each item reads it), or rowCount for other items.
	private int CountRows()
	{
		if (itemPrefab == null)
			return rowCount;

		NetServiceMgr net = MonoSingleton<NetServiceMgr>.instance;
		int page = PageOfMenu();

		if (itemPrefab.GetComponent<GuildMemberItem>() != null)
			return net.viewUserListMode == 0 ? net.guildUserCount : Length(net.guildApplyUser);
		if (itemPrefab.GetComponent<GuildListItem>() != null)
			return Length(net.guildInf);
		if (itemPrefab.GetComponent<BoardTextItem>() != null)
			return net.guildBoardCount;
		if (itemPrefab.GetComponent<MailListItem>() != null)
			return page == 0 ? net.mailListCount : page == 1 ? net.systemMailCnt : page == 2 ? net.guildMailCnt : net.personMailCnt;
		if (itemPrefab.GetComponent<GiftListItem>() != null)
			return page == 0 ? net.cardGiftCnt : page == 1 ? net.itemGiftCnt : page == 2 ? net.exMaterialGiftCnt : net.goldGiftCnt;
		if (itemPrefab.GetComponent<ItemInvenListItem>() != null)
			return page == 0 ? Length(net.itemInven) : page == 1 ? Length(net.expendInven) : Length(net.materialInven);
		if (itemPrefab.GetComponent<MissionListItem>() != null)
			return page == 0 ? Length(net.dayMisson) : Length(net.basicMission);
		if (itemPrefab.GetComponent<PVPRankItem>() != null || itemPrefab.GetComponent<GuildMyRankingItem>() != null)
			return Length(net.pvpRanking);
		if (itemPrefab.GetComponent<InvadeMyRankingItem>() != null)
			return Length(net.guildWar_Score);
		if (itemPrefab.GetComponent<PvpLogItem>() != null)
			return Length(net.pvpLog);
		if (itemPrefab.GetComponent<AllBatLogItem>() != null)
			return Length(net.allbatHistoryUser);
		if (itemPrefab.GetComponent<CardListItem>() != null)
			return CardListItem.CountRows(transform);
		return rowCount;
	}

	private static int PageOfMenu()
	{
		int[] pages = MonoSingleton<MainMenuManager>.instance.subMenuPageNum;
		return pages != null && pages.Length > 0 ? pages[0] : 0;
	}

	private static int Length(Array rows)
	{
		return rows == null ? 0 : rows.Length;
	}
}
