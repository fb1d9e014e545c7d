using UnityEngine;
using System;

// A row of a list of cards: its name is its index in the cards that its list shows. Which list that is, the screen it
// sits in says: the deck place's PopupDeckSet, the patrol's PopupDiscoverList, the guild home's supporter or builder,
// the stage's supporter list (UI_CombatPlace), the cards menu's material, send-home and album lists (UI_CharacterInfo,
// by its page), else the card screen's list (UI_CardMgr). A touch picks its card for that list.
public class CardListItem : MonoBehaviour
{
	int nIndexNum;

	public UISprite iconSpr;
	public UILabel nameLbl;
	public UILabel levelLbl;
	// Shown while the card is picked (in the deck, to be sent home, the card shown).
	public GameObject selectObj;

	void Start()
	{
		nIndexNum = int.Parse(gameObject.name);

		InitContext();
	}

	// The rows of the list that a row under this object would show.
	public static int CountRows(Transform list)
	{
		NetServiceMgr net = MonoSingleton<NetServiceMgr>.instance;

		if (list.GetComponentInParent<UI_CombatPlace>() != null)
			return net.guildSupproter == null ? 0 : net.guildSupproter.Length;
		if (list.GetComponentInParent<UI_CharacterInfo>() != null)
		{
			int page = MonoSingleton<MainMenuManager>.instance.characInfoSubPageNum;
			if (page == 2)
				return net.masterCardSelect ? net.masterCardTotalCnt : net.materialCardTotalCnt;
			if (page == 6)
				return net.cardInfo == null ? 0 : net.cardInfo.Length;
		}
		return net.myCardDeckTotalCnt;
	}

	void InitContext()
	{
		NetServiceMgr net = MonoSingleton<NetServiceMgr>.instance;
		int tID, tLevel;
		bool tSelect = false;

		if (GetComponentInParent<UI_CombatPlace>() != null)
		{
			tID    = net.guildSupproter[nIndexNum].card;
			tLevel = net.guildSupproter[nIndexNum].lv;
			tSelect = MonoSingleton<SysDataMgr>.instance.commSelectIndex == nIndexNum
				&& net.myDeckInfo.characDeckID[SetDeckSystem.setDeckNumber, 5] == tID;
		}
		else if (InCharacterInfoPage(6))
		{
			tID    = net.cardInfo[nIndexNum].id;
			tLevel = 1;
		}
		else
		{
			CSMyCardDeck card = Card();
			tID    = card.id;
			tLevel = card.level;
			if (GetComponentInParent<PopupDeckSet>() != null)
				tSelect = net.CheckDeckSet(card.slot);
			else if (InCharacterInfoPage(4))
				tSelect = Array.IndexOf(net.cardGoHomeSlots, card.slot) >= 0;
			else if (GetComponentInParent<UI_CardMgr>() != null)
				tSelect = MonoSingleton<MainMenuManager>.instance.currSelectIndex1 == nIndexNum;
		}

		iconSpr.spriteName = tID.ToString();
		nameLbl.text  = MonoSingleton<SysDataMgr>.instance.GetCharacName(tID.ToString());
		levelLbl.text = "Lv." + tLevel;
		selectObj.SetActive(tSelect);
	}

	// The card of the row among the player's cards (the evolution's list: among the materials, or the cards that can
	// take the evolving card's place).
	CSMyCardDeck Card()
	{
		if (InCharacterInfoPage(2))
			return MonoSingleton<NetServiceMgr>.instance.masterCardSelect ? MonoSingleton<NetServiceMgr>.instance.masterCard[nIndexNum] : MonoSingleton<NetServiceMgr>.instance.materialCard[nIndexNum];
		return MonoSingleton<NetServiceMgr>.instance.myCardDeck[nIndexNum];
	}

	bool InCharacterInfoPage(int mPage)
	{
		return GetComponentInParent<UI_CharacterInfo>() != null && MonoSingleton<MainMenuManager>.instance.characInfoSubPageNum == mPage;
	}

	public void OnClickCard()
	{
		if (GetComponentInParent<PopupDeckSet>() != null)
		{
			SetDeckPlace();
			return;
		}
		if (GetComponentInParent<PopupDiscoverList>() != null)
		{
			// the patrol's card: PopupYesNo's yes sends myCardDeck[selectIndex]; a card on patrol already is not sent again
			if (MonoSingleton<NetServiceMgr>.instance.CheckCardDiscovering(MonoSingleton<NetServiceMgr>.instance.myCardDeck[nIndexNum].slot))
				return;
			MonoSingleton<PopupWinManager>.instance.selectIndex = nIndexNum;
			MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.CONFIRM_PATROL, POPUP_TYPE.YES_NO, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU, string.Empty, "CONFIRM_PATROL", true);
			return;
		}

		if (MonoSingleton<PopupWinManager>.instance.GetPopupSet())
			return;

		if (GetComponentInParent<UI_Guild>() != null)
			SetGuildCard();
		else if (GetComponentInParent<UI_CombatPlace>() != null)
			SetSupporter();
		else if (InCharacterInfoPage(2) && !MonoSingleton<NetServiceMgr>.instance.masterCardSelect)
			SetMaterialCard();
		else if (InCharacterInfoPage(4))
			SelectGoHome();
		else if (InCharacterInfoPage(6))
		{
			MonoSingleton<MainMenuManager>.instance.currCardSelecIndex = nIndexNum;
			GetComponentInParent<UI_CharacterInfo>().OnClickCharacPhotoInfo(nIndexNum);
		}
		else if (MonoSingleton<MainMenuManager>.instance.characInfoSubPageNum == 0)
			SetCurrentCard();
	}

	// PopupDeckSet: the card goes into the deck place touched (MainMenuManager.selectIndex1), or into the first empty
	// place while the deck has one; a card of the same character in another place is refused; touched again, a card in
	// the deck leaves its place (a place emptied by the tutorial's PopupDeckSet takes its character's card).
	void SetDeckPlace()
	{
		MainMenuManager menu = MonoSingleton<MainMenuManager>.instance;
		NetServiceMgr net = MonoSingleton<NetServiceMgr>.instance;
		CSMyCardDeck card = net.myCardDeck[nIndexNum];
		int place = menu.selectIndex1;

		for (int i = 0; i < 5; i++)
		{
			if (net.myDeckInfo.characDeckSlot[SetDeckSystem.setDeckNumber, i] == card.slot)
			{
				menu.PopDeckCharacID(i, card.id);
				RefreshRows();
				return;
			}
			// the tutorial's PopupDeckSet empties the places' cards, not their characters: a card fills its character's place
			if (net.myDeckInfo.characDeckID[SetDeckSystem.setDeckNumber, i] == card.id && net.myDeckInfo.characDeckSlot[SetDeckSystem.setDeckNumber, i] == 0)
			{
				menu.PushDeckCharacID(i, card.id, card.slot);
				RefreshRows();
				return;
			}
		}

		if (net.myDeckInfo.characDeckID[SetDeckSystem.setDeckNumber, place] > 0 && !menu.CheckSetDeckFull())
		{
			for (int i = 0; i < 5; i++)
			{
				if (net.myDeckInfo.characDeckID[SetDeckSystem.setDeckNumber, i] == 0)
				{
					place = i;
					break;
				}
			}
		}

		if (menu.CheckDeckAnotherSet(place, card.id))
			return;

		menu.PushDeckCharacID(place, card.id, card.slot);
		RefreshRows();
	}

	// The stage's supporter: the battle reads guildSupproter[commSelectIndex], the deck's sixth place its card.
	void SetSupporter()
	{
		MonoSingleton<SysDataMgr>.instance.commSelectIndex = nIndexNum;
		MonoSingleton<MainMenuManager>.instance.PushDeckCharacID(5, MonoSingleton<NetServiceMgr>.instance.guildSupproter[nIndexNum].card, 0);
		MonoSingleton<MainMenuManager>.instance.resetSupCharacObj = true;
		RefreshRows();
	}

	// The evolution's or waking's material: CardMaker's "MaterialCard" shows it once the list is closed.
	void SetMaterialCard()
	{
		NetServiceMgr net = MonoSingleton<NetServiceMgr>.instance;
		CSMyCardDeck card = net.materialCard[nIndexNum];

		net.materialCardSlot   = card.slot;
		net.materialCardGrade  = card.grade;
		net.materialCardLevel  = card.level;
		net.materialCardSubset = MonoSingleton<SysDataMgr>.instance.GetCharacSubset(card.id.ToString());
		net.materialCardOpt[0] = card.opt1;
		net.materialCardOpt[1] = card.opt2;
		net.materialCardOpt[2] = card.opt3;

		GetComponentInParent<UI_CharacterInfo>().ClrMaterialCardList();
	}

	// Send-home: the card joins the ten picked (as SelectGrade3GoHomeAll picks them) or, picked already, leaves them.
	void SelectGoHome()
	{
		NetServiceMgr net = MonoSingleton<NetServiceMgr>.instance;
		CSMyCardDeck card = net.myCardDeck[nIndexNum];
		int picked = Array.IndexOf(net.cardGoHomeSlots, card.slot);

		if (picked >= 0)
		{
			for (int i = picked; i < 9; i++)
			{
				net.cardGoHomeSlots[i]  = net.cardGoHomeSlots[i + 1];
				net.cardGoHomeIndexs[i] = net.cardGoHomeIndexs[i + 1];
			}
			net.cardGoHomeSlots[9]  = 0;
			net.cardGoHomeIndexs[9] = -1;
			net.selecGoHomeCnt--;
			UI_CharacterInfo.getGoHomePoint -= UI_CharacterInfo.gohomeExp[card.grade];
		}
		else
		{
			if (net.selecGoHomeCnt == 10)
				return;
			if (net.CheckDeckSet(card.slot))
			{
				MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.DECK_SET_CARD, POPUP_TYPE.TOUCH, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU, "", "DECK_SET_CARD", true);
				return;
			}
			if (net.CheckCardLock(card.slot))
			{
				MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.DECK_SET_CARD_LOCK, POPUP_TYPE.TOUCH, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU, "", "DECK_SET_CARD_LOCK", true);
				return;
			}
			if (!net.CheckAllEnableCard(card.slot))
				return;

			net.cardGoHomeSlots[net.selecGoHomeCnt]  = card.slot;
			net.cardGoHomeIndexs[net.selecGoHomeCnt] = nIndexNum;
			net.selecGoHomeCnt++;
			UI_CharacterInfo.getGoHomePoint += UI_CharacterInfo.gohomeExp[card.grade];
		}

		UI_CharacterInfo.updateGoHomePoint = true;
		MonoSingleton<MainMenuManager>.instance.bInfiniteListPoolSet[nIndexNum] = true;
	}

	// The card screen: CardMaker and the status show myCardDeck[currSelectIndex1]; the list's first row on screen is kept.
	void SetCurrentCard()
	{
		MainMenuManager menu = MonoSingleton<MainMenuManager>.instance;
		CSMyCardDeck card = MonoSingleton<NetServiceMgr>.instance.myCardDeck[nIndexNum];

		menu.bInfiniteListPoolSet[menu.currSelectIndex1] = true;
		menu.currSelectIndex1 = nIndexNum;
		menu.currSelecCardID  = card.id.ToString();
		menu.bInfiniteListPoolSet[nIndexNum] = true;
		menu.listCurrPosIndex = menu.GetPanelItemVisibleIndex(transform.parent);
		menu.cardMakerUpdate  = true;
		MonoSingleton<SysDataMgr>.instance.currLoadedCardAssetName = card.id + ".assetBundle";
	}

	// The guild home's supporter (guildSelecCardType 0) or the builder of the building picked (1).
	void SetGuildCard()
	{
		NetServiceMgr net = MonoSingleton<NetServiceMgr>.instance;
		CSMyCardDeck card = net.myCardDeck[nIndexNum];

		// the answers' handlers read these back (userData.supSlot, workSlot) and the home shows them
		if (net.guildSelecCardType == 0)
		{
			net.myGuildSupport = new NetServiceMgr.CSMyGuildSupport();
			net.myGuildSupport.cardSlot = card.slot;
			net.myGuildSupport.card     = card.id;
			net.myGuildSupport.grade    = card.grade;
			net.myGuildSupport.lv       = card.level;
			net.SendGuildRegSupport(card.slot);
		}
		else
		{
			net.myGuildWorker = new NetServiceMgr.CSMyGuildWorker();
			net.myGuildWorker.cardSlot = card.slot;
			net.guildBuilderID = card.id;
			net.SendGuildRegWorker(card.slot, net.guildBuildingID);
		}
	}

	void RefreshRows()
	{
		bool[] rows = MonoSingleton<MainMenuManager>.instance.bInfiniteListPoolSet;
		for (int i = 0; i < rows.Length; i++)
			rows[i] = true;
	}

	void LateUpdate()
	{
		nIndexNum = Convert.ToInt32(transform.name);

		if (MonoSingleton<MainMenuManager>.instance.bInfiniteListPoolSet[nIndexNum])
		{
			InitContext();

			MonoSingleton<MainMenuManager>.instance.bInfiniteListPoolSet[nIndexNum] = false;
		}
	}
}
