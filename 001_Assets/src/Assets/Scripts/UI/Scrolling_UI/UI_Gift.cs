using System;
using System.Collections.Generic;
using UnityEngine;

// The gift box menu (MenuPrefab/UI_Gift): the list of the gifts of the page shown (characters, items, materials,
// gold and points; GiftListItem and PopupGift read the page from subMenuPageNum[0]), sorted as the player chose in PopupGiftSort.
public class UI_Gift : MonoBehaviour
{
	public const int SORT_NEWEST = 0;
	public const int SORT_OLDEST = 1;
	public const int SORT_EXPIRING = 3;

	// The list of the page's gifts (an InfiniteListPopulator of GiftListItem).
	public GameObject listPanel;
	// The four pages' tabs, the page shown focused.
	public UISprite[] tabBtnSpr;

	void Start()
	{
		SetTabs();
	}

	void SetTabs()
	{
		for (int i = 0; i < tabBtnSpr.Length; i++)
			tabBtnSpr[i].spriteName = "tab0" + (i + 1) + (i == MonoSingleton<MainMenuManager>.instance.subMenuPageNum[0] ? "_focus" : "_normal");
	}

	// The pages' tabs: characters, items, materials, gold and points; a page without gifts gives NO_REWARD.
	public void OnClickCharacter() { OnClickPage(0); }
	public void OnClickItem() { OnClickPage(1); }
	public void OnClickMaterial() { OnClickPage(2); }
	public void OnClickEtc() { OnClickPage(3); }

	void OnClickPage(int page)
	{
		NetServiceMgr net = MonoSingleton<NetServiceMgr>.instance;
		if (MonoSingleton<PopupWinManager>.instance.GetPopupSet() || MonoSingleton<MainMenuManager>.instance.subMenuPageNum[0] == page)
			return;
		if ((page == 0 ? net.cardGiftCnt : page == 1 ? net.itemGiftCnt : page == 2 ? net.exMaterialGiftCnt : net.goldGiftCnt) == 0)
		{
			MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.NO_REWARD, POPUP_TYPE.TOUCH, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU, string.Empty, "NO_REWARD");
			return;
		}
		MonoSingleton<MainMenuManager>.instance.subMenuPageNum[0] = page;
		SetTabs();
		SortGiftList(net.giftSortDat);
	}

	// Sorts the gifts of the page shown: 0 newest first, 1 oldest first, 3 soonest to expire first; then lists them again.
	public void SortGiftList(int sortType)
	{
		NetServiceMgr net = MonoSingleton<NetServiceMgr>.instance;
		int page = MonoSingleton<MainMenuManager>.instance.subMenuPageNum[0];
		CSGift[] gifts = page == 0 ? net.cardGift : page == 1 ? net.itemGift : page == 2 ? net.exMaterialGift : net.goldGift;
		if (gifts != null)
		{
			List<CSGift> sorted = new List<CSGift>(gifts);
			Comparison<CSGift> order;
			if (sortType == SORT_OLDEST)
				order = (a, b) => a.rDate.CompareTo(b.rDate);
			else if (sortType == SORT_EXPIRING)
				order = (a, b) => a.eDate.CompareTo(b.eDate);
			else
				order = (a, b) => b.rDate.CompareTo(a.rDate);
			// A stable sort, the empty places last.
			List<KeyValuePair<int, CSGift>> keyed = new List<KeyValuePair<int, CSGift>>();
			for (int i = 0; i < sorted.Count; i++)
				keyed.Add(new KeyValuePair<int, CSGift>(i, sorted[i]));
			keyed.Sort((x, y) =>
			{
				if (x.Value == null || y.Value == null)
					return x.Value == y.Value ? x.Key.CompareTo(y.Key) : x.Value == null ? 1 : -1;
				int c = order(x.Value, y.Value);
				return c != 0 ? c : x.Key.CompareTo(y.Key);
			});
			for (int i = 0; i < keyed.Count; i++)
				gifts[i] = keyed[i].Value;
		}

		if (listPanel != null)
		{
			MonoSingleton<CommonFunction>.instance.DestoryAllChild(listPanel);
			InfiniteListPopulator list = listPanel.GetComponent<InfiniteListPopulator>();
			if (list != null)
				list.InitList();
		}
	}

	// A gift received or deleted (its answer sets showPopupNum 10): the page is listed again in the order chosen.
	void LateUpdate()
	{
		NetServiceMgr net = MonoSingleton<NetServiceMgr>.instance;
		if ((net.currProtocol == "C_MAIL_CLAIM_APPEND_RET" || net.currProtocol == "C_MAIL_DELL_RET") && net.showPopupNum == 10)
		{
			net.showPopupNum = 0;
			SortGiftList(net.giftSortDat);
		}
	}

	// Back to the command center.
	public void OnClickBackSubMenu()
	{
		if (MonoSingleton<PopupWinManager>.instance.GetPopupSet())
			return;

		MonoSingleton<MainMenuManager>.instance.ChangeMenuState(MAIN_MENU.GIFT, MAIN_MENU.COMMAND_CENTER, false, true);
		MonoSingleton<MainMenuManager>.instance.mainMenuRootObj.GetComponent<UI_MainMenu>().OnClickBackSubMenu();
		MonoSingleton<MainMenuManager>.instance.subMenuPageNum[0] = -1;
	}
}
