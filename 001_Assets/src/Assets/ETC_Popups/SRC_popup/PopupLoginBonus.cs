/*
 * Builds a seven-day login bonus table and credits the day's reward when it is claimed. Start
 * picks a block of LBTable rows from the bonus's rwType and marks each slot as past, today or
 * locked by comparing its row index modulo 7 with today's weekday. It also stores today's row in
 * the static NetServiceMgr.loginBonusIndex. OnClickRecieveBonus reads that index for potion and
 * ticket counts, so it relies on Start having run first.
 */
using UnityEngine;

public class PopupLoginBonus : MonoBehaviour {
	
	/// <summary>
	/// Item codes compared against loginBonus.item when the reward is credited.
	/// </summary>
	public enum ItemNumber
	{
		potion = 400001,
		ticket = 800001,
		gold = 600001,
		cash = 600002,
		point = 600003,
	}
	
	private BonusItem[] TableItems;
	
	public GameObject TableObject;
	
	
	public UI_LocalText BonusTypeText;
	
	
	void Start () {
		
		// Base row is 1, 8 or 15 for rwType 1/other, 2 or 3. Each block holds rows base..base+5
		// plus the row just before base.
		int index = 1;
		
		if( MonoSingleton<NetServiceMgr>.instance.loginBonus.rwType == 2 )
		{
			BonusTypeText.textNum = 289;
			index += 7;
		}
		else if( MonoSingleton<NetServiceMgr>.instance.loginBonus.rwType == 3 )
		{
			BonusTypeText.textNum = 290;
			index += 14;
		}
		else
		{
			BonusTypeText.textNum = 288;
		}
		BonusTypeText.UpdateText();
		
		
		TableItems = TableObject.GetComponentsInChildren<BonusItem>();

		int todayIndex = (int)System.DateTime.Now.DayOfWeek;	// 오늘의 인덱스를 받아온다.
		
		int itemID = -1 , itemNum = 0;
		
		int type = MonoSingleton<NetServiceMgr>.instance.loginBonus.iType;
		
		foreach( BonusItem items in TableItems )
		{
			// Wraps the seventh slot back one block. With base 8, the slots read rows 8 to 13 and
			// then 7 instead of 14, so row%7 == 0 always marks the Sunday slot.
			if( index % 7 == 0 )
				index -= 7;

			type = MonoSingleton<SysDataMgr>.instance.LBTable[index].inType1;
			
			itemID = MonoSingleton<SysDataMgr>.instance.LBTable[index].rw1;
			itemNum = MonoSingleton<SysDataMgr>.instance.LBTable[index].rw1c;
		

			// DayOfWeek counts Sunday as 0, so the Sunday slot comes last in the week. On Sunday
			// every earlier slot is claimable.
			if( todayIndex == 0 )
			{	// 오늘이 일요일이라면?
				if( index % 7 == 0 )
				{	// 현재 인덱스가 일요일이라면?
					items.InitItemComponent( true , itemID , type , itemNum , true );
					NetServiceMgr.loginBonusIndex = index;
				}
				else
				{	// 아니라면 성공 처리한다.
					items.InitItemComponent( true , itemID , type , itemNum , false );
				}
			}
			else
			{	// 일요일이 아니라면?
				// Example: on Wednesday (3) with base 1, rows 1 and 2 are past and claimable, row
				// 3 is today, and rows 4, 5, 6 and 0 are locked.
				if( index % 7 == todayIndex )
				{	// 만약 100% 인덱스가 오늘 인덱스와 일치한다면?
					items.InitItemComponent( true , itemID , type , itemNum , true );
					NetServiceMgr.loginBonusIndex = index;
				}
				else if( index%7 > 0 && index%7 < todayIndex )
				{	// 오늘보다 이전 or 일요일이 아니라면 보상을 받아도 된다.
					items.InitItemComponent( true , itemID , type , itemNum , false );
				}
				else
				{	// 이외엔 건들지 못한다.
					items.InitItemComponent( false , itemID , type , itemNum , false );
				}
			}
			
			// If no slot matched today, loginBonusIndex keeps whatever value it held before.
			index++;
		}

		// 보상받기 버튼이 켜졌을때 팝업창을 끊임없이 찍어내지 않기위해 바로 처리시킨다.
		MonoSingleton<NetServiceMgr>.instance.bBonus = 0;

	}
	
	void Update () {
		
	}
	
	
	
	
	
	
	
	public void OnClickRecieveBonus()
	{
		// Potion and ticket add the table count for today's row. Gold, cash and point add the
		// server's cnt. An unmatched code adds nothing but still shows the receipt popup.
		switch( MonoSingleton<NetServiceMgr>.instance.loginBonus.item )
		{
		case (int)ItemNumber.potion :
			MonoSingleton<NetServiceMgr>.instance.expendInven[0].count += MonoSingleton<SysDataMgr>.instance.LBTable[NetServiceMgr.loginBonusIndex].rw1c;
			break;
		case (int)ItemNumber.gold :
			MonoSingleton<NetServiceMgr>.instance.userProperty.gold += MonoSingleton<NetServiceMgr>.instance.loginBonus.cnt;
			break;
		case (int)ItemNumber.cash :
			MonoSingleton<NetServiceMgr>.instance.userProperty.cash += MonoSingleton<NetServiceMgr>.instance.loginBonus.cnt;
			// Cash is added to both the balance and the running total.
			MonoSingleton<NetServiceMgr>.instance.userProperty.totalCash += MonoSingleton<NetServiceMgr>.instance.loginBonus.cnt;
			break;
		case (int)ItemNumber.point :
			MonoSingleton<NetServiceMgr>.instance.userProperty.point += MonoSingleton<NetServiceMgr>.instance.loginBonus.cnt;
			break;
		case (int)ItemNumber.ticket :
			MonoSingleton<NetServiceMgr>.instance.ticket[0].count += MonoSingleton<SysDataMgr>.instance.LBTable[NetServiceMgr.loginBonusIndex].rw1c;
			break;
		}
		
		MonoSingleton<MainMenuManager>.instance.updateCharacInfo = true;

		MonoSingleton<PopupWinManager>.instance.SetPopupMenu( POPUP_NUMBER.ITEM_RECP, POPUP_TYPE.OK , 0 , 0 , POPUP_REQ_LOCALE.MAIN_MENU , string.Empty , string.Empty , true );
	}
	
	
	
}
