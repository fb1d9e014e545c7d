/*
 * Fills one row of a gift list from NetServiceMgr data. The row index comes from the GameObject
 * name. MainMenuManager.subMenuPageNum[0] picks the source array: 0 cardGift, 1 itemGift, 2
 * exMaterialGift, and any other value goldGift. InitContext copies title, sName, dates and icon
 * into the widgets. LateUpdate re-reads the name every frame and reruns InitContext when
 * bInfiniteListPoolSet flags that index, so a pooled row renamed to a new index shows the new
 * gift. OnClickGiftOpen passes the index to PopupWinManager.
 */
using UnityEngine;
using JsonFx.Json;
using System;

public class GiftListItem : MonoBehaviour
{
	private int nIndexNum;

	public UISprite iconSpr;
	public GameObject newObj;
	public UILabel titleLbl;
	public UILabel contextLbl;
	public UILabel timeLbl;
	public UILabel remainLbl;
	
	void Start(){
		
		// int.Parse throws on a non-numeric name.
		nIndexNum = int.Parse(gameObject.name);
		InitContext();
	}
	
	void InitContext()
	{
		string _title = null;
		string _name = null;
		// Dates are kept as ints and turned into DateTime by GetChangeDateTime further down.
		int _regDate = 0;
		int _endDate = 0;
		int _type = 0;
		int _item = 0;

		DateTime myDate = new DateTime();
		DateTime _endTime = new DateTime();
		
		if(MonoSingleton<MainMenuManager>.instance.subMenuPageNum[0] == 0)
		{
			_name = MonoSingleton<NetServiceMgr>.instance.cardGift[nIndexNum].sName;
			
			_regDate = MonoSingleton<NetServiceMgr>.instance.cardGift[nIndexNum].rDate;
			_endDate = MonoSingleton<NetServiceMgr>.instance.cardGift[nIndexNum].eDate;
			
			_type = MonoSingleton<NetServiceMgr>.instance.cardGift[nIndexNum].mType;
			_item = MonoSingleton<NetServiceMgr>.instance.cardGift[nIndexNum].i1;
			
			// Card gifts take their title from GetCharacName using i1, not from a title field.
			_title = MonoSingleton<SysDataMgr>.instance.GetCharacName( _item.ToString() );
			
			// The icon is set only when i2 is 0; otherwise iconSpr keeps its previous sprite.
			if(MonoSingleton<NetServiceMgr>.instance.cardGift[nIndexNum].i2 == 0)
			{
				// 아이콘 표시 (펫)
				if(_item > 100000 && _item < 200000)
				{
					// Item ids strictly between 100000 and 200000 use icon type 1. For example,
					// 150000 uses type 1, while 100000 goes through GetItemType.
					MonoSingleton<SysDataMgr>.instance.SetItemIconSprite(iconSpr, 1, MonoSingleton<NetServiceMgr>.instance.cardGift[nIndexNum].i1);				
				}
				else
				{
					MonoSingleton<SysDataMgr>.instance.SetItemIconSprite(iconSpr, MonoSingleton<SysDataMgr>.instance.GetItemType(_item), MonoSingleton<NetServiceMgr>.instance.cardGift[nIndexNum].i1);				
				}
			}
		}
		else if(MonoSingleton<MainMenuManager>.instance.subMenuPageNum[0] == 1)
		{
			// Item gifts carry their own title field, unlike card gifts.
			_title = MonoSingleton<NetServiceMgr>.instance.itemGift[nIndexNum].title;
			_name = MonoSingleton<NetServiceMgr>.instance.itemGift[nIndexNum].sName;
			
			_regDate = MonoSingleton<NetServiceMgr>.instance.itemGift[nIndexNum].rDate;
			_endDate = MonoSingleton<NetServiceMgr>.instance.itemGift[nIndexNum].eDate;
			
			_type = MonoSingleton<NetServiceMgr>.instance.itemGift[nIndexNum].mType;
			_item = MonoSingleton<NetServiceMgr>.instance.itemGift[nIndexNum].i1;
			
			if(MonoSingleton<NetServiceMgr>.instance.itemGift[nIndexNum].i2 == 0)
			{
				//아이콘 표시 (펫)
				if(_item > 100000 && _item < 200000)
				{
					MonoSingleton<SysDataMgr>.instance.SetItemIconSprite(iconSpr, 1, MonoSingleton<NetServiceMgr>.instance.itemGift[nIndexNum].i1);				
				}
				else
				{
					MonoSingleton<SysDataMgr>.instance.SetItemIconSprite(iconSpr, MonoSingleton<SysDataMgr>.instance.GetItemType(_item), MonoSingleton<NetServiceMgr>.instance.itemGift[nIndexNum].i1);				
				}
			}
		}
		else if(MonoSingleton<MainMenuManager>.instance.subMenuPageNum[0] == 2)
		{
			// Same pattern as the item-gift branch, applied to exMaterialGift.
			_title = MonoSingleton<NetServiceMgr>.instance.exMaterialGift[nIndexNum].title;
			_name = MonoSingleton<NetServiceMgr>.instance.exMaterialGift[nIndexNum].sName;
			
			_regDate = MonoSingleton<NetServiceMgr>.instance.exMaterialGift[nIndexNum].rDate;
			_endDate = MonoSingleton<NetServiceMgr>.instance.exMaterialGift[nIndexNum].eDate;
			
			_type = MonoSingleton<NetServiceMgr>.instance.exMaterialGift[nIndexNum].mType;
			_item = MonoSingleton<NetServiceMgr>.instance.exMaterialGift[nIndexNum].i1;
			
			if(MonoSingleton<NetServiceMgr>.instance.exMaterialGift[nIndexNum].i2 == 0)
			{
				//아이콘 표시 (펫)
				if(_item > 100000 && _item < 200000)
				{
					MonoSingleton<SysDataMgr>.instance.SetItemIconSprite(iconSpr, 1, MonoSingleton<NetServiceMgr>.instance.exMaterialGift[nIndexNum].i1);
				}
				else
				{
					MonoSingleton<SysDataMgr>.instance.SetItemIconSprite(iconSpr, MonoSingleton<SysDataMgr>.instance.GetItemType(_item), MonoSingleton<NetServiceMgr>.instance.exMaterialGift[nIndexNum].i1);
				}
			}
		}
		else
		{
			_title = MonoSingleton<NetServiceMgr>.instance.goldGift[nIndexNum].title;
			_name = MonoSingleton<NetServiceMgr>.instance.goldGift[nIndexNum].sName;
			_regDate = MonoSingleton<NetServiceMgr>.instance.goldGift[nIndexNum].rDate;
			_endDate = MonoSingleton<NetServiceMgr>.instance.goldGift[nIndexNum].eDate;
			
			_type = MonoSingleton<NetServiceMgr>.instance.goldGift[nIndexNum].mType;

			// Gold gifts have no i1; the icon id is derived from which amounts are nonzero.
			int _mcType = 0;


			//타입 구분
			if(MonoSingleton<NetServiceMgr>.instance.goldGift[nIndexNum].gold != 0 && MonoSingleton<NetServiceMgr>.instance.goldGift[nIndexNum].point == 0 && MonoSingleton<NetServiceMgr>.instance.goldGift[nIndexNum].i3 == 0)
			{
				_mcType = 1;
			}
			else if(MonoSingleton<NetServiceMgr>.instance.goldGift[nIndexNum].point != 0 && MonoSingleton<NetServiceMgr>.instance.goldGift[nIndexNum].gold == 0 && MonoSingleton<NetServiceMgr>.instance.goldGift[nIndexNum].i3 == 0)
			{
				_mcType = 3;
			}
			else if(MonoSingleton<NetServiceMgr>.instance.goldGift[nIndexNum].i3 != 0 && MonoSingleton<NetServiceMgr>.instance.goldGift[nIndexNum].point == 0 && MonoSingleton<NetServiceMgr>.instance.goldGift[nIndexNum].gold == 0)
			{
				_mcType = 2;
			}
			else
			{
				_mcType = 4;
			}
			
			// Exactly one nonzero field among gold, point and i3 picks the id: gold only gives
			// 600001, i3 only 600002, point only 600003. Any other mix, including all zero, gives
			// 0 and no icon.
			switch(_mcType)
			{
			case 1:
				_item = 600001;
				break;
			case 2:
				_item = 600002;
				break;
			case 3:
				_item = 600003;
				break;
			case 4:
				_item = 0;
				break;
			}
			
			if(_item != 0)
			{
				// These derived ids always use icon type 6.
				MonoSingleton<SysDataMgr>.instance.SetItemIconSprite(iconSpr, 6, _item );
			}			
		}
		
		titleLbl.text = _title;
		contextLbl.text = _name;
		// Registration time is shown as year/month/day/hour:minute, separated by slashes.
		timeLbl.text = string.Format("{0:yyyy/MM/dd/HH:mm}", MonoSingleton<NetServiceMgr>.instance.GetChangeDateTime(_regDate) );
		
		_endTime = MonoSingleton<NetServiceMgr>.instance.GetChangeDateTime(_endDate);
		
		DateTime _todayTime = MonoSingleton<NetServiceMgr>.instance.GetCurrUtcNow();
		
		// newObj is hidden for every gift.
		newObj.SetActive(false);
		
		TimeSpan ts = _endTime - _todayTime;
		
		remainLbl.gameObject.SetActive(true);
		// Casts truncate toward zero. A gap of 2.7 days shows 2 with the day suffix; 5.9 hours
		// shows 5 with the hour suffix. An expired gift shows 0 or a negative number, e.g. -3
		// hours gives -3.
		if(ts.TotalDays >= 1)
		{
			// Local text 154 is prefixed to the count.
			remainLbl.text = MonoSingleton<SysDataMgr>.instance.GetLocalText(154) + (int)ts.TotalDays + "日";
		}
		else
		{
			remainLbl.text = MonoSingleton<SysDataMgr>.instance.GetLocalText(154) + (int)ts.TotalHours + "時間";
		}
	}

	/// <summary>
	/// Ignored while a popup is open. Storing the index in selectIndex before opening the GIFT
	/// popup lets the popup know which row was chosen.
	/// </summary>
	public void OnClickGiftOpen()
	{
		if( MonoSingleton<PopupWinManager>.instance.GetPopupSet() ) return;
		
		MonoSingleton<PopupWinManager>.instance.selectIndex = nIndexNum;		
		MonoSingleton<PopupWinManager>.instance.SetPopupMenu( POPUP_NUMBER.GIFT, POPUP_TYPE.CLR, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU, string.Empty, string.Empty, true );
	}
	
	void LateUpdate(){
		
		// bInfiniteListPoolSet must be at least as long as the highest row index.
		nIndexNum = Convert.ToInt32(transform.name);
		
		if(MonoSingleton<MainMenuManager>.instance.bInfiniteListPoolSet[nIndexNum])
		{
			InitContext();
			// Clearing the flag limits the refresh to once per time the flag is set.
			MonoSingleton<MainMenuManager>.instance.bInfiniteListPoolSet[nIndexNum] = false;
		}
	}
}
