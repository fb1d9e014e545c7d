/*
 * Fills one row of a gift list from gift data held by NetServiceMgr and opens the gift popup when
 * the row is clicked. InitObject finds the child sprites and labels by name. InitContents then
 * reads subMenuPageNum[0] to pick one of four gift arrays and runs the matching SetGift method.
 * That method copies the entry at indexItem into the m-fields and sets the icon.
 * SetGiftContentsFin then writes those fields into the labels. InitObject has to run first,
 * because SetGiftContentsFin writes straight into the widgets it found.
 */
using UnityEngine;
using System;

public class ListItemGift : ListItemParent {

	private UISprite sprIcon;
	private UISprite sprNewMark;
	private UILabel lblContents;
	private UILabel lblTitle;
	private UILabel lblGetTime;
	private UILabel lblDateCount;
	
	/// <summary>
	/// Filled by whichever SetGift method succeeds and read by SetGiftContentsFin. mRecvTime and
	/// mDestroyTime are raw integer times that GetChangeDateTime turns into DateTime values.
	/// </summary>
	private string mTitle;
	private string mContext;
	private int mRecvTime;
	private int mDestroyTime;
	private int mIType = 0;
	private int mItemID = 0;
	private System.DateTime mRtime;
	private System.DateTime mDtime;

	/// <summary>
	/// Within each loop the first matching branch wins, so a label whose name contains both
	/// "Contents" and "Title" becomes lblContents. Widgets that match no branch are ignored. A
	/// later child matching the same branch replaces the earlier one.
	/// </summary>
	public override void InitObject () {
		UISprite[] sprTmp	= GetComponentsInChildren<UISprite>();
		for (int i=0;i<sprTmp.Length;i+=1) {
			if (sprTmp[i].name.Contains("sprIcon")) {
				sprIcon				= sprTmp[i];
			} 
			else if (sprTmp[i].name.Contains("NewMark")) {
				sprNewMark			= sprTmp[i];
			}
		}
		
		UILabel[] lblTmp	= GetComponentsInChildren<UILabel>();
		for (int i=0;i<lblTmp.Length;i+=1) {
			if (lblTmp[i].name.Contains("Contents")) {
				lblContents			= lblTmp[i];
			}
			else if (lblTmp[i].name.Contains("Title")) {
				lblTitle			= lblTmp[i];
			}
			else if (lblTmp[i].name.Contains("GetTime")) {
				lblGetTime			= lblTmp[i];
			}
			else if (lblTmp[i].name.Contains("DateCount")) {
				lblDateCount		= lblTmp[i];
			}
		}
	}
	
	/// <summary>
	/// subMenuPageNum[0] selects the tab: 0 card, 1 item, 2 material, 3 gold. Any other value, or a
	/// SetGift method returning false, leaves ret false, so the row's active state and label text
	/// stay as they were.
	/// </summary>
	public override void InitContents () {
		bool ret		= false;
		if (MonoSingleton<MainMenuManager>.instance.subMenuPageNum [0] == 0) {
			ret			= SetGiftCard ();
		} 
		else if (MonoSingleton<MainMenuManager>.instance.subMenuPageNum [0] == 1) {
			ret			= SetGiftItem ();
		}	
		else if (MonoSingleton<MainMenuManager>.instance.subMenuPageNum [0] == 2) {
			ret		= SetGiftMaterial ();
		}
		else if (MonoSingleton<MainMenuManager>.instance.subMenuPageNum [0] == 3) {
			ret		= SetGiftGoldItem ();
		}
		
		if (ret) {
			if (!this.gameObject.activeSelf)
				this.gameObject.SetActive (true);
			SetGiftContentsFin ();
		} else {
			return;
		}
	}

	/// <summary>
	/// When a popup is already set, the click does nothing. Otherwise selectIndex is stored before
	/// the gift popup opens, so the popup can find the entry this row shows.
	/// </summary>
	public override void OnClick () {

		if( MonoSingleton<PopupWinManager>.instance.GetPopupSet() == true ) {
			return;
		}
		
		MonoSingleton<PopupWinManager>.instance.selectIndex = this.indexItem;

		MonoSingleton<PopupWinManager>.instance.SetPopupMenu( POPUP_NUMBER.GIFT, POPUP_TYPE.CLR, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU, string.Empty, string.Empty, true );
		
	}	

	/// <summary>
	/// Returns false when cardGift is null or empty, when indexItem is past its end, or when the
	/// slot holds null. Unlike the other tabs, the title comes from GetCharacName for the id in i1
	/// rather than from the entry's own title.
	/// </summary>
	private bool SetGiftCard () {
		
		if (MonoSingleton<NetServiceMgr>.instance.cardGift == null) {
			return false;
		}
		if (MonoSingleton<NetServiceMgr>.instance.cardGift.Length == 0) {
			return false;
		}

		if (indexItem < MonoSingleton<NetServiceMgr>.instance.cardGift.Length 
		    && MonoSingleton<NetServiceMgr>.instance.cardGift [indexItem] != null) {
			
			mContext			= MonoSingleton<NetServiceMgr>.instance.cardGift [indexItem].sName;
			mRecvTime			= MonoSingleton<NetServiceMgr>.instance.cardGift [indexItem].rDate;
			mDestroyTime		= MonoSingleton<NetServiceMgr>.instance.cardGift [indexItem].eDate;
			mIType				= MonoSingleton<NetServiceMgr>.instance.cardGift [indexItem].mType;
			mItemID				= MonoSingleton<NetServiceMgr>.instance.cardGift [indexItem].i1;
			mTitle				= MonoSingleton<SysDataMgr>.instance.GetCharacName (mItemID.ToString ());

			// The icon is set only when i2 is 0; otherwise sprIcon keeps its current sprite. Ids
			// strictly between 100000 and 200000 use icon type 1 (e.g. 150000). The id 100000
			// itself, and any id outside that range, take their type from GetItemType.
			if (MonoSingleton<NetServiceMgr>.instance.cardGift [indexItem].i2 == 0) {
				if( mItemID > 100000 && mItemID < 200000 ) {
					MonoSingleton<SysDataMgr>.instance.SetItemIconSprite( sprIcon, 1, MonoSingleton<NetServiceMgr>.instance.cardGift [indexItem].i1);
				} else {
					MonoSingleton<SysDataMgr>.instance.SetItemIconSprite( sprIcon, MonoSingleton<SysDataMgr>.instance.GetItemType(mItemID), MonoSingleton<NetServiceMgr>.instance.cardGift [indexItem].i1);
				}
			}

			return true;
		} else {
			return false; 
		}
	}

	/// <summary>
	/// Uses the same checks and the same icon rule as SetGiftCard, but reads itemGift and takes the
	/// title from the entry.
	/// </summary>
	private bool SetGiftItem () {
		if (MonoSingleton<NetServiceMgr>.instance.itemGift == null) {
			return false;
		}
		if (MonoSingleton<NetServiceMgr>.instance.itemGift.Length == 0) {
			return false;
		}

		if (indexItem < MonoSingleton<NetServiceMgr>.instance.itemGift.Length
		    && MonoSingleton<NetServiceMgr>.instance.itemGift [indexItem] != null) {

			mTitle				= MonoSingleton<NetServiceMgr>.instance.itemGift [indexItem].title;
			mContext			= MonoSingleton<NetServiceMgr>.instance.itemGift [indexItem].sName;
			mRecvTime			= MonoSingleton<NetServiceMgr>.instance.itemGift [indexItem].rDate;
			mDestroyTime		= MonoSingleton<NetServiceMgr>.instance.itemGift [indexItem].eDate;
			mIType				= MonoSingleton<NetServiceMgr>.instance.itemGift [indexItem].mType;
			mItemID				= MonoSingleton<NetServiceMgr>.instance.itemGift [indexItem].i1;
			
			if(MonoSingleton<NetServiceMgr>.instance.itemGift [indexItem].i2 == 0){
				if( mItemID > 100000 && mItemID < 200000 ) {
					MonoSingleton<SysDataMgr>.instance.SetItemIconSprite( sprIcon, 1, MonoSingleton<NetServiceMgr>.instance.itemGift [indexItem].i1);
				} else {
					MonoSingleton<SysDataMgr>.instance.SetItemIconSprite( sprIcon, MonoSingleton<SysDataMgr>.instance.GetItemType(mItemID), MonoSingleton<NetServiceMgr>.instance.itemGift [indexItem].i1);
				}
			}
			return true;
		} else {
			return false; 
		}
	}
	
	/// <summary>
	/// Follows the same pattern as SetGiftItem over exMaterialGift, including the i2 and id-range
	/// icon rule.
	/// </summary>
	private bool SetGiftMaterial () {
		if (MonoSingleton<NetServiceMgr>.instance.exMaterialGift == null) {
			return false;
		}

		if (MonoSingleton<NetServiceMgr>.instance.exMaterialGift.Length == 0) {
			return false;
		}

		if (indexItem < MonoSingleton<NetServiceMgr>.instance.exMaterialGift.Length
		    && MonoSingleton<NetServiceMgr>.instance.exMaterialGift [indexItem] != null) {
			
			mTitle				= MonoSingleton<NetServiceMgr>.instance.exMaterialGift [indexItem].title;
			mContext			= MonoSingleton<NetServiceMgr>.instance.exMaterialGift [indexItem].sName;
			mRecvTime			= MonoSingleton<NetServiceMgr>.instance.exMaterialGift [indexItem].rDate;
			mDestroyTime		= MonoSingleton<NetServiceMgr>.instance.exMaterialGift [indexItem].eDate;
			mIType				= MonoSingleton<NetServiceMgr>.instance.exMaterialGift [indexItem].mType;
			mItemID				= MonoSingleton<NetServiceMgr>.instance.exMaterialGift [indexItem].i1;

			if(MonoSingleton<NetServiceMgr>.instance.exMaterialGift [indexItem].i2 == 0){
				if( mItemID > 100000 && mItemID < 200000 ) {
					MonoSingleton<SysDataMgr>.instance.SetItemIconSprite( sprIcon, 1, MonoSingleton<NetServiceMgr>.instance.exMaterialGift [indexItem].i1);
				} else {
					MonoSingleton<SysDataMgr>.instance.SetItemIconSprite( sprIcon, MonoSingleton<SysDataMgr>.instance.GetItemType(mItemID), MonoSingleton<NetServiceMgr>.instance.exMaterialGift [indexItem].i1);
				}
			}
			
			return true;
		} else {
			return false; 
		}
	}

	/// <summary>
	/// mItemID is not read from the entry here. It is derived from which reward amount is nonzero,
	/// and that value then drives the icon.
	/// </summary>
	private bool SetGiftGoldItem () {
		if (MonoSingleton<NetServiceMgr>.instance.goldGift == null) {
			return false;
		}
		if (MonoSingleton<NetServiceMgr>.instance.goldGift.Length == 0) {
			return false;
		}

		if (indexItem < MonoSingleton<NetServiceMgr>.instance.goldGift.Length 
		    && MonoSingleton<NetServiceMgr>.instance.goldGift [indexItem] != null) {
			
			mTitle				= MonoSingleton<NetServiceMgr>.instance.goldGift [indexItem].title;
			mContext			= MonoSingleton<NetServiceMgr>.instance.goldGift [indexItem].sName;
			mRecvTime			= MonoSingleton<NetServiceMgr>.instance.goldGift [indexItem].rDate;
			mDestroyTime		= MonoSingleton<NetServiceMgr>.instance.goldGift [indexItem].eDate;
			mIType				= MonoSingleton<NetServiceMgr>.instance.goldGift [indexItem].mType;

			int tmpGoldType = 0;

			// Exactly one nonzero field among gold, point and i3 picks kind 1, 3 or 2. For
			// example, gold 500 with point 0 and i3 0 gives kind 1. All zero, or two or more
			// nonzero (e.g. gold 500 and point 10), falls to kind 4.
			if( MonoSingleton<NetServiceMgr>.instance.goldGift[indexItem].gold != 0
			   && MonoSingleton<NetServiceMgr>.instance.goldGift[indexItem].point == 0
			   && MonoSingleton<NetServiceMgr>.instance.goldGift[indexItem].i3 == 0 ) {
				tmpGoldType = 1;
			} else if( MonoSingleton<NetServiceMgr>.instance.goldGift[indexItem].point != 0
			          && MonoSingleton<NetServiceMgr>.instance.goldGift[indexItem].gold == 0
			          && MonoSingleton<NetServiceMgr>.instance.goldGift[indexItem].i3 == 0 ) {
				tmpGoldType = 3;
			} else if( MonoSingleton<NetServiceMgr>.instance.goldGift[indexItem].i3 != 0
			          && MonoSingleton<NetServiceMgr>.instance.goldGift[indexItem].point == 0
			          && MonoSingleton<NetServiceMgr>.instance.goldGift[indexItem].gold == 0 ) {
				tmpGoldType = 2;
			} else {
				tmpGoldType = 4;
			}
			
			switch (tmpGoldType) {
			case 1:
				mItemID	= 600001;
				break;
			case 2:
				mItemID	= 600002;
				break;
			case 3:
				mItemID	= 600003;
				break;
			case 4:
				mItemID	= 0;
				break;
			}

			// Ids 600001 to 600003 use icon type 6. Kind 4 leaves mItemID at 0 and uses icon type
			// 99.
			if (mItemID != 0) {
				MonoSingleton<SysDataMgr>.instance.SetItemIconSprite (sprIcon, 6, mItemID);
			} else {
				MonoSingleton<SysDataMgr>.instance.SetItemIconSprite (sprIcon, 99, mItemID);
			}

			return true;
		} else {
			return false; 
		}
	}

	/// <summary>
	/// Needs every label and sprNewMark found by InitObject. The receive time is shown as
	/// year/month/day/hour:minute, and the new mark is hidden on every call.
	/// </summary>
	private void SetGiftContentsFin () {
		lblTitle.text 						= mTitle;
		lblContents.text 					= mContext;
		lblGetTime.text						= String.Format ("{0:yyyy/MM/dd/HH:mm}", MonoSingleton<NetServiceMgr>.instance.GetChangeDateTime (mRecvTime));
		mDtime								= MonoSingleton<NetServiceMgr>.instance.GetChangeDateTime (mDestroyTime);

		System.DateTime			utcNow		= MonoSingleton<NetServiceMgr>.instance.GetCurrUtcNow ();
		
		sprNewMark.gameObject.SetActive (false);
		
		// The remaining time runs from the converted destroy time to GetCurrUtcNow. The casts
		// truncate toward zero: 2.7 days shows 2 with the day suffix, and 0.5 days shows 12 with
		// the hour suffix.
		TimeSpan ts		= mDtime - utcNow;
		lblDateCount.gameObject.SetActive (true);
		if (ts.TotalDays >= 1) {
			lblDateCount.text				= MonoSingleton<SysDataMgr>.instance.GetLocalText (154) + (int)ts.TotalDays + "日";
		} else {
			lblDateCount.text				= MonoSingleton<SysDataMgr>.instance.GetLocalText (154) + (int)ts.TotalHours + "時間";
		}
	}
}
