using UnityEngine;

// Helpers shared by the menu screens: the scrolled deck panel, the network check before a request, buying an item,
// and the render order of the battle's characters.
public static class GameUtility
{
	// The deck panel scrolls by one deck page every 480 units (its clip offset follows, as the screens set it).
	public const float DECK_PAGE_WIDTH = 480f;

	// Takes the deck shown from where the deck panel has scrolled: sets SetDeckSystem.setDeckNumber, the deck's name
	// and the indicator of the current deck (one object per deck, only the current one shown).
	public static void DecideDeckNumber(GameObject scrollDeckPanel, UILabel deckNameLabel, GameObject[] arrowObject)
	{
		if (scrollDeckPanel == null)
			return;

		int deck = Mathf.RoundToInt(-scrollDeckPanel.transform.localPosition.x / DECK_PAGE_WIDTH);
		deck = Mathf.Clamp(deck, 0, SetDeckSystem.DECK_COUNT - 1);
		SetDeckSystem.setDeckNumber = deck;

		if (deckNameLabel != null)
			deckNameLabel.text = "DECK " + (deck + 1);

		if (arrowObject != null)
			for (int i = 0; i < arrowObject.Length; i++)
				if (arrowObject[i] != null && arrowObject[i].activeSelf != (i == deck))
					arrowObject[i].SetActive(i == deck);
	}

	// When the deck panel is let go, brings it to the page of the current deck: at once when speed is 0, else moving
	// that fraction of the way each second.
	public static void AutoDeckPosition(bool isPressPanel, GameObject scrollDeckPanel, float speed = 0f)
	{
		if (isPressPanel || scrollDeckPanel == null)
			return;

		Vector3 position = scrollDeckPanel.transform.localPosition;
		float target = -DECK_PAGE_WIDTH * SetDeckSystem.setDeckNumber;
		if (Mathf.Approximately(position.x, target))
			return;

		position.x = speed <= 0f ? target : Mathf.Lerp(position.x, target, Time.deltaTime * speed);
		if (Mathf.Abs(position.x - target) < 0.5f)
			position.x = target;
		scrollDeckPanel.transform.localPosition = position;

		UIPanel panel = scrollDeckPanel.GetComponent<UIPanel>();
		if (panel != null)
			panel.mClipOffset = new Vector2(-position.x, 0f);
	}

	// Before a request from a menu: with no network, or a connection that failed, NetServiceMgr reports a network
	// error (PopupWinManager then shows it).
	public static void CheckNetState()
	{
		if (!DownloadManager.InternetStatus() || MonoSingleton<NetServiceMgr>.instance.state == NET_STATE.CONNECT_FAIL)
			MonoSingleton<NetServiceMgr>.instance.netError = true;
	}

	// Buys num of the item: the inventory extensions (80001, 80002) through C_INVEN_EXTEND, others through the shop.
	public static void BuySelectItem(int num, int selectedID)
	{
		MonoSingleton<NetServiceMgr>.instance.BuyingNum = num;
		MonoSingleton<NetServiceMgr>.instance.BuyItemID = selectedID;
		if (selectedID == 80001 || selectedID == 80002)
			MonoSingleton<NetServiceMgr>.instance.SendInvenExtend(selectedID);
		else
			MonoSingleton<NetServiceMgr>.instance.SendShopItemBuy(selectedID);
	}

	// Gives the battle's character (type 0) or monster (type 1) at index a SetRenderQueue, when it has none.
	public static void AddSetRenderQueue(int type, int index)
	{
		GameObject obj = type == 0 ? MonoSingleton<BattleMgr>.instance.characObj[index] : MonoSingleton<BattleMgr>.instance.monsterObj[index];
		if (obj != null && obj.GetComponent<SetRenderQueue>() == null)
			obj.AddComponent<SetRenderQueue>();
	}
}
