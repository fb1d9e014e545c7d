/*
 * Fills one row of a mail list from mail arrays on NetServiceMgr and opens the mail popup when the
 * row is clicked. InitObject finds the child widgets by name substring. InitContents uses
 * subMenuPageNum[0] to choose a SetMail method, which copies the title, body and times of the
 * entry at indexItem. When that method succeeds, SetMailContentsFin activates nothing itself but
 * writes the labels once the row has been made active.
 */
using UnityEngine;
using System;

public class ListItemMail : ListItemParent {
	private UISprite sprIcon;
	private UISprite sprNewMark;
	private UILabel lblContents;
	private UILabel lblTitle;
	private UILabel lblGetTime;
	private UILabel lblDateCount;

	private string mTitle;
	private string mContext;
	private int mRecvTime;
	private int mDestroyTime;
	private DateTime mRtime;
	private DateTime mDtime;
	
	public override void InitObject () {
		// The base setup runs before the child lookup. The lookup then follows the same
		// first-match-wins rule as the gift row: a name holding both "Contents" and "Title" lands
		// in lblContents.
		base.InitObject();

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

	public override void InitContents () {	
		bool ret		= false;
		// The base contents setup runs first. Tab 0 reads mailList, 1 systemMail, 2 guildMail, and
		// every other value falls through to personMail. On failure the row is left untouched.
		base.InitContents ();

		if (MonoSingleton<MainMenuManager>.instance.subMenuPageNum [0] == 0) {
			ret			= SetMailAll ();
		} else if (MonoSingleton<MainMenuManager>.instance.subMenuPageNum [0] == 1) {
			ret			= SetMailSystem ();
		} else if (MonoSingleton<MainMenuManager>.instance.subMenuPageNum [0] == 2) {
			ret			= SetMailGuild ();
		} else {
			ret			= SetMailPersonal ();
		}

		if (ret) {
			if( !this.gameObject.activeSelf )
				this.gameObject.SetActive( true );
			SetMailContentsFin ();
		}
	}
	
	/// <summary>
	/// Works like the gift row: the click is ignored while a popup is set, and selectIndex is
	/// stored before the MAIL popup opens.
	/// </summary>
	public override void OnClick () {
		if (MonoSingleton<PopupWinManager>.instance.GetPopupSet () == true) {
			return;
		}

		MonoSingleton<PopupWinManager>.instance.selectIndex = this.indexItem;

		MonoSingleton<PopupWinManager>.instance.SetPopupMenu (POPUP_NUMBER.MAIL, POPUP_TYPE.CLR, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU, string.Empty, string.Empty, true);
		
	}

	/// <summary>
	/// Returns false only for a null or empty array. indexItem is then used directly as the index,
	/// so it must lie inside mailList. The three other SetMail methods follow the same steps over
	/// their own arrays.
	/// </summary>
	private bool SetMailAll () 
	{
		if (MonoSingleton<NetServiceMgr>.instance.mailList == null) {
			return false;
		}
		if (MonoSingleton<NetServiceMgr>.instance.mailList.Length == 0) {
			return false;
		}

		mTitle				= MonoSingleton<NetServiceMgr>.instance.mailList [indexItem].title;
		mContext			= MonoSingleton<NetServiceMgr>.instance.mailList [indexItem].sName;
		mRecvTime			= MonoSingleton<NetServiceMgr>.instance.mailList [indexItem].rDate;
		mDestroyTime		= MonoSingleton<NetServiceMgr>.instance.mailList [indexItem].eDate;
		
		return true;
	}
	

	
	private bool SetMailSystem ()
	{
		if (MonoSingleton<NetServiceMgr>.instance.systemMail == null) {
			return false;
		}
		if (MonoSingleton<NetServiceMgr>.instance.systemMail.Length == 0) {
			return false;
		}

		mTitle						= MonoSingleton<NetServiceMgr>.instance.systemMail [indexItem].title;
		mContext					= MonoSingleton<NetServiceMgr>.instance.systemMail [indexItem].sName;
		mRecvTime					= MonoSingleton<NetServiceMgr>.instance.systemMail [indexItem].rDate;
		mDestroyTime				= MonoSingleton<NetServiceMgr>.instance.systemMail [indexItem].eDate;

		return true;
	}
	
	private bool SetMailGuild ()
	{
		if (MonoSingleton<NetServiceMgr>.instance.guildMail == null) {
			return false;
		}
		if (MonoSingleton<NetServiceMgr>.instance.guildMail.Length == 0) {
			return false;
		}

		mTitle						= MonoSingleton<NetServiceMgr>.instance.guildMail [indexItem].title;
		mContext					= MonoSingleton<NetServiceMgr>.instance.guildMail [indexItem].sName;
		mRecvTime					= MonoSingleton<NetServiceMgr>.instance.guildMail [indexItem].rDate;
		mDestroyTime				= MonoSingleton<NetServiceMgr>.instance.guildMail [indexItem].eDate;
		
		return true;			
	}
	
	private bool SetMailPersonal () 
	{		
		if (MonoSingleton<NetServiceMgr>.instance.personMail == null) {
			return false;
		}
		if (MonoSingleton<NetServiceMgr>.instance.personMail.Length == 0) {
			return false;
		}

		mTitle						= MonoSingleton<NetServiceMgr>.instance.personMail [indexItem].title;
		mContext					= MonoSingleton<NetServiceMgr>.instance.personMail [indexItem].sName;
		mRecvTime					= MonoSingleton<NetServiceMgr>.instance.personMail [indexItem].rDate;
		mDestroyTime				= MonoSingleton<NetServiceMgr>.instance.personMail [indexItem].eDate;
		
		return true;
	}

	/// <summary>
	/// Needs every label and sprNewMark found by InitObject. The new mark is always hidden here.
	/// </summary>
	private void SetMailContentsFin ()
	{
		lblTitle.text 						= mTitle;
		lblContents.text 					= mContext;
		mRtime								= MonoSingleton<NetServiceMgr>.instance.GetChangeDateTime (mRecvTime);
		// Unlike the gift row, the receive time uses DateTime.ToString() with no format, so its
		// layout follows the current culture.
		lblGetTime.text						= mRtime.ToString ();
		mDtime								= MonoSingleton<NetServiceMgr>.instance.GetChangeDateTime (mDestroyTime);

		sprNewMark.gameObject.SetActive (false);

		System.DateTime			utcNow		= MonoSingleton<NetServiceMgr>.instance.GetCurrUtcNow ();
		TimeSpan ts		= mDtime - utcNow;
		lblDateCount.gameObject.SetActive (true);
		// Shows whole days when at least one day remains, otherwise hours, both truncated toward
		// zero. For example, 1.5 days shows 1 with the day suffix, and 0.25 days shows 6 with the
		// hour suffix.
		if (ts.TotalDays >= 1) {
			lblDateCount.text				= MonoSingleton<SysDataMgr>.instance.GetLocalText (154) + (int)ts.TotalDays + "日";
		} else {
			lblDateCount.text				= MonoSingleton<SysDataMgr>.instance.GetLocalText (154) + (int)ts.TotalHours + "時間";
		}
	}
	
}
