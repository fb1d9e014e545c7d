/*
 * Shows the stats, name, description and icon of the inventory item in the character screen's
 * selected slot, and handles equipping it. Start maps that slot to an inventory entry and fills
 * the labels from system data keyed by its item code. Equipping goes straight through when the
 * current card's weapon field is 0. Otherwise it opens the NOTICE_ITEM_BREAK yes/no popup, whose
 * OK handler in PopupNoticeItemBreak makes the same ChangeEquipItem call.
 */
using UnityEngine;

public class PopupItemInfomation : MonoBehaviour {

	public GameObject ItemStatusLabelsObj;

	public UISprite ItemIconSprite;

	public UILabel DescriptionLabel;

	public UILabel ItemNameLabel;

	private UILabel[] ItemStatusLabels;

	/// <summary>
	/// Set in Start before the inventory check, so the equip button still reaches the screen when
	/// no item was found.
	/// </summary>
	private UI_EqAndEhMain pReciver;
	// Use this for initialization
	void Start () {
		//겟 컴포넌트가 느릴 수가 있으므로.

		 pReciver =GameObject.Find("UI_CharacInfo").GetComponentInChildren<UI_EqAndEhMain>();

		int iindex =MonoSingleton<NetServiceMgr>.instance.GetItemInvenIndex(pReciver.SelectedSlot);

		// -1 means the slot has no inventory entry; the labels then keep their prefab text and
		// ItemStatusLabels stays null.
		if(iindex ==-1)
		{

			return;
		}
		CSItemInven temp =MonoSingleton<NetServiceMgr>.instance.itemInven[iindex];

		int atk =MonoSingleton<SysDataMgr>.instance.GetItemAtk(temp.itemcode);
		int def =MonoSingleton<SysDataMgr>.instance.GetItemDef(temp.itemcode);
		int mhp =MonoSingleton<SysDataMgr>.instance.GetItemHp(temp.itemcode);
		int acc =MonoSingleton<SysDataMgr>.instance.GetItemAcc(temp.itemcode);
		int avd =MonoSingleton<SysDataMgr>.instance.GetItemAvd(temp.itemcode);
		int cri =MonoSingleton<SysDataMgr>.instance.GetItemCri(temp.itemcode);

		// Labels come in hierarchy order, so the first six children must be ordered atk, def, mhp,
		// acc, avd, cri; fewer than six throws.
		ItemStatusLabels =ItemStatusLabelsObj.GetComponentsInChildren<UILabel>();

		ItemStatusLabels[0].text =atk.ToString();
		ItemStatusLabels[1].text =def.ToString();
		ItemStatusLabels[2].text =mhp.ToString();
		ItemStatusLabels[3].text =acc.ToString();
		ItemStatusLabels[4].text =avd.ToString();
		ItemStatusLabels[5].text =cri.ToString();


		ItemNameLabel.text =MonoSingleton<SysDataMgr>.instance.GetItemName(temp.itemcode);
		DescriptionLabel.text =MonoSingleton<SysDataMgr>.instance.GetItemDescInfo(temp.itemcode);


		MonoSingleton<SysDataMgr>.instance.SetItemIconSprite(ItemIconSprite,temp.type,temp.itemcode);
		ItemIconSprite.MakePixelPerfect();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void OnClickEquipItem()
	{


		if(MonoSingleton<NetServiceMgr>.instance.myCardDeck[MonoSingleton<MainMenuManager>.instance.currSelectIndex1].weapon == 0)
		{
			pReciver.ChangeEquipItem();
			MonoSingleton<PopupWinManager>.instance.popupNum = POPUP_NUMBER.NONE;
		}
		else
		{
			MonoSingleton<PopupWinManager>.instance.SetPopupMenu( POPUP_NUMBER.NOTICE_ITEM_BREAK , POPUP_TYPE.YES_NO , 0 , 0 , POPUP_REQ_LOCALE.MAIN_MENU , string.Empty , string.Empty , true );
		}
	}

	public void OnClickClose()
	{
		MonoSingleton<PopupWinManager>.instance.popupNum = POPUP_NUMBER.NONE;
	}

}
