using UnityEngine;

// The gacha menu (MenuPrefab/GachaPanel, under UI_MainMenu): the side tabs choose the gacha
// (MainMenuManager.currSelectIndex2: 0 diamonds, 1..3 the tickets, 4 gold, 5 the event gacha), the labels show the
// tickets held, and the ten-draw button starts UI_MainMenu's ten-draw.
public class UI_GachaMain : MonoBehaviour
{
	public const int TAB_DIAMOND = 0;
	public const int TAB_TICKET1 = 1;

	// The side tabs, by gacha.
	public UISprite[] GachaSideBtns;
	// The tickets held, by ticket kind.
	public UILabel[] ticketLbls;
	// The cards the player will hold once the draw under way is done (the result warns when that passes the room).
	public int BeforeCardStack;

	private void Start()
	{
		SelectTab(MonoSingleton<MainMenuManager>.instance.currSelectIndex2);
	}

	private UI_MainMenu MainMenu
	{
		get
		{
			UI_MainMenu menu = GetComponentInParent<UI_MainMenu>();
			return menu != null ? menu : FindObjectOfType<UI_MainMenu>();
		}
	}

	public void SelectTab(int tab)
	{
		MonoSingleton<MainMenuManager>.instance.currSelectIndex2 = tab;
		if (GachaSideBtns != null)
			for (int i = 0; i < GachaSideBtns.Length; i++)
				if (GachaSideBtns[i] != null)
					GachaSideBtns[i].color = i == tab ? Color.white : Color.gray;
		TicketUpdate();
	}

	// The tutorial's gacha: the first ticket's tab.
	public void OnSetTutoTab1()
	{
		SelectTab(TAB_TICKET1);
	}

	// The tutorial hides the other gachas' tabs, so the player draws where the tutorial points.
	public void SecretTab()
	{
		if (GachaSideBtns != null)
			foreach (UISprite tab in GachaSideBtns)
				if (tab != null)
					tab.gameObject.SetActive(false);
	}

	// The tutorial's draw button (1GachaBtn): its press is the tutorial's check, which sends the tutorial's draw.
	public void OnClickTutoGacha()
	{
		MonoSingleton<PopupWinManager>.instance.GetPopupSet();
	}

	// Back to paying with diamonds (after the event gacha).
	public void PaymentTypeDiamond()
	{
		SelectTab(TAB_DIAMOND);
	}

	public void OnClickedMultipleGacha()
	{
		BeforeCardStack = MonoSingleton<NetServiceMgr>.instance.myCardDeckTotalCnt + 10;
		UI_MainMenu menu = MainMenu;
		if (menu != null)
			menu.StartGetCharacter10();
	}

	public void TicketUpdate()
	{
		var tickets = MonoSingleton<NetServiceMgr>.instance.ticket;
		if (ticketLbls == null || tickets == null)
			return;
		for (int i = 0; i < ticketLbls.Length && i < tickets.Length; i++)
			if (ticketLbls[i] != null && tickets[i] != null)
				ticketLbls[i].text = tickets[i].count.ToString();
	}
}
