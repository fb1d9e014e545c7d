/*
 * Reward result popup whose layout depends on the popup kind read in Start: raid reward,
 * login-bonus receipt, common item reward, or collected mission rewards. Start fills up to ten
 * icon slots and records each slot's item code in mItemCode. OnClickItem uses those codes for a
 * tooltip while a slot is pressed. OnClickClose clears the held reward data, may chain to another
 * popup, and sets showPopupNum from whether mission rewards remain.
 */
using UnityEngine;

public class PopupDiscoverEnd : MonoBehaviour
{
	/// <summary>
	/// These ids are compared against getRewardItemID[0]. Ids strictly between CharacterIDMin and
	/// CharacterIDMax are drawn with item type 1.
	/// </summary>
	private const int GoldID = 600001;
	private const int PointID = 600003;
	private const int CharacterIDMin = 100000;
	private const int CharacterIDMax = 200000;
	public UISprite TitleSpr;
	public UISprite[] itemIconSpr;
	public UILabel[] itemLabelSpr;
	[SerializeField]
	private UILabel getGoldLbl;
	[SerializeField]
	private UILabel getPointLbl;
	[SerializeField]
	private GameObject GoldObj;
	[SerializeField]
	private GameObject PointObj;
	private UI_MainMenu mm;
	private POPUP_NUMBER prevPopup;

	public GameObject tooltipObj;
	public UILabel tooltiptxtlbl;
	/// <summary>
	/// Item code per icon slot, where 0 means empty. It has ten entries, so at most ten slots are
	/// tracked.
	/// </summary>
	int[] mItemCode = new int[10];

	public PopupDiscoverEnd()
	{
	}
	
	private void Start()
	{
		prevPopup = MonoSingleton<PopupWinManager>.instance.popupNum;
		this.mm = GameObject.Find("UI_MainMenu").GetComponent<UI_MainMenu>();
		// Every icon is blanked first, so slots that are not refilled below show no leftover
		// sprite.
		for (int i = 0; i < this.itemIconSpr.Length; i++)
		{
			UISprite iconSprite = this.itemIconSpr[i];
			iconSprite.spriteName = string.Empty;
		}
		// Raid reward: slot 0 shows allbatClearRw's item with no count. Every other slot is
		// hidden, and so are the gold and point rows.
		if (MonoSingleton<PopupWinManager>.instance.popupNum == POPUP_NUMBER.RAID_REWARD)
		{
			for (int j = 0; j < this.itemIconSpr.Length; j++)
			{
				if (j == 0)
				{
					this.itemIconSpr[j].gameObject.SetActive(true);
					this.itemLabelSpr[j].gameObject.SetActive(true);
					mItemCode[j] = MonoSingleton<NetServiceMgr>.instance.allbatClearRw.item;
				}
				else
				{
					this.itemIconSpr[j].gameObject.SetActive(false);
					this.itemLabelSpr[j].gameObject.SetActive(false);
				}
			}
			this.itemIconSpr[0].gameObject.SetActive(true);
            MonoSingleton<SysDataMgr>.instance.SetItemIconSprite(this.itemIconSpr[0], MonoSingleton<NetServiceMgr>.instance.allbatClearRw.iType, MonoSingleton<NetServiceMgr>.instance.allbatClearRw.item);
			this.itemLabelSpr[0].text = string.Empty;
			this.GoldObj.SetActive(false);
			this.PointObj.SetActive(false);
		}
		else if (MonoSingleton<PopupWinManager>.instance.popupNum == POPUP_NUMBER.ITEM_RECP)
		{
			// The icon uses table entry rw1, while the tooltip code uses loginBonus.item. The rw1c
			// count appears only when loginBonus.cnt is above 1.
			MonoSingleton<SysDataMgr>.instance.SetItemIconSprite(this.itemIconSpr[0], MonoSingleton<NetServiceMgr>.instance.loginBonus.iType, MonoSingleton<SysDataMgr>.instance.LBTable[NetServiceMgr.loginBonusIndex].rw1);
			mItemCode[0] = MonoSingleton<NetServiceMgr>.instance.loginBonus.item;
			if (MonoSingleton<NetServiceMgr>.instance.loginBonus.cnt > 1)
			{
				this.itemLabelSpr[0].text = MonoSingleton<SysDataMgr>.instance.LBTable[NetServiceMgr.loginBonusIndex].rw1c.ToString();
			}
			else
			{
				this.itemLabelSpr[0].text = string.Empty;
			}
			for (int k = 1; k < this.itemIconSpr.Length; k++)
			{
				this.itemIconSpr[k].gameObject.SetActive(false);
				this.itemLabelSpr[k].gameObject.SetActive(false);
			}
			this.GoldObj.SetActive(false);
			this.PointObj.SetActive(false);
		}
		else if (MonoSingleton<PopupWinManager>.instance.popupNum == POPUP_NUMBER.COMMON_ITEM_REWARD)
		{
            // Nonzero ids are packed into consecutive slots. Example: ids [0, 600001, 0, 150000]
            // put 600001 in slot 0 and 150000 in slot 1 as type 1. Count ends at 2, and slots 2 to
            // 9 are cleared and hidden.
            int count = 0;
			for (int l = 0; l < MonoSingleton<NetServiceMgr>.instance.getRewardItemID.Length; l++)
			{
                // Labels are hidden by source index, not by packed slot. Only slot 0 is turned
                // back on below.
                this.itemLabelSpr[l].gameObject.SetActive(false);

				if (MonoSingleton<NetServiceMgr>.instance.getRewardItemID [l] != 0) {
            
					if( MonoSingleton<NetServiceMgr>.instance.getRewardItemID[l] > CharacterIDMin && MonoSingleton<NetServiceMgr>.instance.getRewardItemID[l] < CharacterIDMax )
						MonoSingleton<SysDataMgr>.instance.SetItemIconSprite(this.itemIconSpr[count], 1, MonoSingleton<NetServiceMgr>.instance.getRewardItemID[l]);
                    else
						MonoSingleton<SysDataMgr>.instance.SetItemIconSprite(this.itemIconSpr[count], MonoSingleton<SysDataMgr>.instance.GetItemType(MonoSingleton<NetServiceMgr>.instance.getRewardItemID[l]), MonoSingleton<NetServiceMgr>.instance.getRewardItemID[l]);

					mItemCode[count] = MonoSingleton<NetServiceMgr>.instance.getRewardItemID[l];

					count++;
				}

            }
			for (int i = count; i < 10; ++i) {
				mItemCode [i] = 0;
                this.itemIconSpr[i].gameObject.SetActive(false);
            }

			this.getGoldLbl.text = MonoSingleton<NetServiceMgr>.instance.getRewardGold.ToString();
			this.getPointLbl.text = MonoSingleton<NetServiceMgr>.instance.getRewardPoint.ToString();
			// This tests the unpacked first id, so a point or gold id in a later position takes
			// neither branch. For points, the count replaces the point total and the point row
			// moves to the hidden gold row's position.
			if (MonoSingleton<NetServiceMgr>.instance.getRewardItemID [0] == PointID)
			{
				if (!this.itemLabelSpr[0].gameObject.activeSelf)
				{
					this.itemLabelSpr[0].gameObject.SetActive(true);
				}
				this.itemLabelSpr[0].text = (MonoSingleton<NetServiceMgr>.instance.getRewardCnt).ToString();
				this.getPointLbl.text = (MonoSingleton<NetServiceMgr>.instance.getRewardCnt).ToString();
				this.PointObj.transform.position = this.GoldObj.transform.position;
				this.GoldObj.SetActive(false);
			}
			else if (MonoSingleton<NetServiceMgr>.instance.getRewardItemID [0] == GoldID)
			{
				if (!this.itemLabelSpr[0].gameObject.activeSelf)
				{
					this.itemLabelSpr[0].gameObject.SetActive(true);
				}
				this.itemLabelSpr[0].text = (MonoSingleton<NetServiceMgr>.instance.getRewardCnt).ToString();
				this.getGoldLbl.text = (MonoSingleton<NetServiceMgr>.instance.getRewardCnt).ToString();
				this.PointObj.SetActive(false);
			}
			else if (MonoSingleton<NetServiceMgr>.instance.getRewardGold <= 0 && MonoSingleton<NetServiceMgr>.instance.getRewardPoint <= 0)
			{
				this.GoldObj.SetActive(false);
				this.PointObj.SetActive(false);
			}
		}
		else if (MonoSingleton<PopupWinManager>.instance.popupNum == POPUP_NUMBER.GET_MISSION_ALL)
		{
			// Takes up to ten rewards from the front of mm.DMissionItems and MissionCnt, removing
			// each one. Anything past ten stays in the lists. A count of 1 shows no number.
			for (int m = 0; m < 10; m++)
			{
				if (this.mm.DMissionItems.Count == 0)
				{
					this.itemIconSpr[m].gameObject.SetActive(false);
					this.itemLabelSpr[m].gameObject.SetActive(false);
				}
				else
				{
					MonoSingleton<SysDataMgr>.instance.SetItemIconSprite(this.itemIconSpr[m], MonoSingleton<SysDataMgr>.instance.GetItemType(this.mm.DMissionItems[0]), this.mm.DMissionItems[0]);
					mItemCode[m] = this.mm.DMissionItems[0];
					if (this.mm.MissionCnt[0] != 1)
					{
						this.itemLabelSpr[m].text = this.mm.MissionCnt[0].ToString();
					}
					else
					{
						this.itemLabelSpr[m].text = string.Empty;
					}
					this.mm.DMissionItems.RemoveAt(0);
					this.mm.MissionCnt.RemoveAt(0);
				}
			}
			this.getGoldLbl.text = this.mm.AllGold.ToString();
			this.getPointLbl.text = this.mm.AllPoint.ToString();
			// The totals are shown once, then zeroed.
			this.mm.AllGold = 0;
			this.mm.AllPoint = 0;
			MonoSingleton<NetServiceMgr>.instance.showPopupNum = 1000;
		}
	}
	
	public void OnClickClose()
	{
		// In the tutorial this handler never closes the popup; only phase 98 moves on, by opening
		// NAME_CHANGE_OPEN.
		if(MonoSingleton<SysDataMgr>.instance.CheckTutorial()) //튜토리얼이면
		{
			if(MonoSingleton<TutorialMgr>.instance.phaseNum == T_PHASE_NUM.PHASE_98)
			{
				MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.NAME_CHANGE_OPEN, POPUP_TYPE.TOUCH, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU, string.Empty, "NAME_CHANGE_OPEN", true);
			}
			return;
		}

		MonoSingleton<NetServiceMgr>.instance.allbatClearRw = null;
		MonoSingleton<NetServiceMgr>.instance.discoverEndRw = null;
		if (MonoSingleton<PopupWinManager>.instance.popupNum == POPUP_NUMBER.ITEM_RECP)
		{
			// For login-bonus receipts, a pending tutorial notice comes before the in-app bonus
			// popup. Each flag is cleared as its popup opens, and the rest of the close is
			// skipped.
			if (MonoSingleton<NetServiceMgr>.instance.tutoNotiText)
			{
				MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.GAME_NOTICE, POPUP_TYPE.CLR, 0, 0, POPUP_REQ_LOCALE.TITLE, string.Empty, "GAME_NOTICE", false);
				MonoSingleton<NetServiceMgr>.instance.tutoNotiText = false;
				return;
			}
			else if (MonoSingleton<NetServiceMgr>.instance.inAppBonusActive)
			{
				MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.LOGIN_BONUS_DX, POPUP_TYPE.CLR, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU);
				MonoSingleton<NetServiceMgr>.instance.inAppBonusActive = false;
				return;
			}
		}
		// Mission rewards left over after the ten-slot limit set showPopupNum to 1004; otherwise
		// it is 0.
		if (this.mm.DMissionItems.Count > 0)
		{
			MonoSingleton<NetServiceMgr>.instance.showPopupNum = 1004;
		}
		else
		{
			MonoSingleton<NetServiceMgr>.instance.showPopupNum = 0;
		}
		this.mm.beforeLevel = 0;
		MonoSingleton<PopupWinManager>.instance.popupNum = POPUP_NUMBER.NONE;
        MonoSingleton<MainMenuManager>.instance.updateCharacInfo = true;
	}

	void ShowTooltip(int itemID)
	{
		// Ids below 200000 are looked up as character names. Other ids show the item name and
		// description on two lines. Both forms are prefixed with local text 122.
		if (itemID < 200000) {
			this.tooltiptxtlbl.text = MonoSingleton<SysDataMgr>.instance.GetLocalText (122);
			this.tooltiptxtlbl.text += ": ";
			this.tooltiptxtlbl.text += MonoSingleton<SysDataMgr>.instance.GetCharacName (itemID.ToString ());
		} else {
				this.tooltiptxtlbl.text = MonoSingleton<SysDataMgr>.instance.GetLocalText (122);
				this.tooltiptxtlbl.text += ": ";
				this.tooltiptxtlbl.text += MonoSingleton<SysDataMgr>.instance.GetItemName (itemID);
				this.tooltiptxtlbl.text += "\n";
				this.tooltiptxtlbl.text += MonoSingleton<SysDataMgr>.instance.GetItemDescInfo (itemID);
		}
	}

	public void OnClickItem(GameObject go)
	{
		// The slot index is parsed from the clicked object's name, so slot objects must be named
		// with integers; int.Parse throws otherwise.
		int index = int.Parse(go.name);
		if (mItemCode [index] == 0) {
			//아이템이 없는 경우는 툴팁을 출력하지 않음.
			return;
		}
		this.tooltipObj.SetActive(true);
		ShowTooltip(mItemCode[index]);
	}

	public void OnReleaseItem()
	{
		this.tooltipObj.SetActive(false);
	}
}
