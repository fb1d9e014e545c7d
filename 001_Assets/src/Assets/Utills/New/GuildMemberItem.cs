/*
 * Fills one row of a guild member list from guildUser, or of an applicant list from guildApplyUser
 * when viewUserListMode is nonzero. The index comes from the GameObject name, and the row
 * refreshes in Start and whenever LateUpdate sees bInfiniteListPoolSet set for it. OnClickList
 * sends a server request for the chosen member. OnClickGetOutMyGuild opens the GuildGetOutMember
 * yes/no popup, but only for the guild master.
 */
using UnityEngine;
using JsonFx.Json;
using System;

public class GuildMemberItem : MonoBehaviour 
{
	private int nIndexNum;
	
	public UISprite iconSpr;
	public UILabel nameLbl;
	public UILabel authLbl;
	public UILabel pointLbl;
	public UILabel pointInfoLbl;
	public GameObject pointObj;
	
	void Start()
	{
		nIndexNum = int.Parse(gameObject.name);
		InitContext();
	}
	
	void InitContext()
	{
		if(MonoSingleton<NetServiceMgr>.instance.viewUserListMode == 0)
		{	
			iconSpr.spriteName = MonoSingleton<NetServiceMgr>.instance.guildUser[nIndexNum].icon.ToString();
			nameLbl.text = "Lv." + MonoSingleton<NetServiceMgr>.instance.guildUser[nIndexNum].gameLv + " " + MonoSingleton<NetServiceMgr>.instance.guildUser[nIndexNum].gameid;
			
			// auth values 1, 2 and 3 map to local texts 180, 208 and 181; any other value,
			// including 0, uses 182.
			if(MonoSingleton<NetServiceMgr>.instance.guildUser[nIndexNum].auth == 1)
			{
				authLbl.text = MonoSingleton<SysDataMgr>.instance.GetLocalText(180);
			}
			else if(MonoSingleton<NetServiceMgr>.instance.guildUser[nIndexNum].auth == 2)
			{
				authLbl.text = MonoSingleton<SysDataMgr>.instance.GetLocalText(208);
			}
			else if(MonoSingleton<NetServiceMgr>.instance.guildUser[nIndexNum].auth == 3)
			{
				authLbl.text = MonoSingleton<SysDataMgr>.instance.GetLocalText(181);
			}
			else
			{
				authLbl.text = MonoSingleton<SysDataMgr>.instance.GetLocalText(182);
			}
			
			pointLbl.text = MonoSingleton<NetServiceMgr>.instance.guildUser[nIndexNum].services.ToString();
		}
		else
		{
			//유저 신청
			
			pointInfoLbl.gameObject.SetActive(false);
			// The member branch never reactivates these objects, so they stay hidden on a pooled
			// row that switches back to member mode.
			pointObj.SetActive(false);
			iconSpr.spriteName = MonoSingleton<NetServiceMgr>.instance.guildApplyUser[nIndexNum].iconid.ToString();
			nameLbl.text = "Lv." + MonoSingleton<NetServiceMgr>.instance.guildApplyUser[nIndexNum].gameLv + " " + MonoSingleton<NetServiceMgr>.instance.guildApplyUser[nIndexNum].gameid;
			
			authLbl.text = MonoSingleton<SysDataMgr>.instance.GetLocalText(212); //신청
			
			// Applicants always show a point value of "0".
			pointLbl.text = "0";
		}

	}
	
	public void OnClickList()
	{
		// Skipped while a popup is open or when subMenuPageNum[0] is 2. In member mode it is also
		// skipped when the row is the local user, matched by comparing userData.gid with gameid.
		if( MonoSingleton<PopupWinManager>.instance.GetPopupSet() ) return;
		if(MonoSingleton<MainMenuManager>.instance.subMenuPageNum[0] == 2) return;
		if(MonoSingleton<NetServiceMgr>.instance.viewUserListMode == 0 && MonoSingleton<NetServiceMgr>.instance.userData.gid == MonoSingleton<NetServiceMgr>.instance.guildUser[nIndexNum].gameid) return;
		
		MonoSingleton<PopupWinManager>.instance.selectIndex = nIndexNum;	
		// All UI buttons are locked before request 9 is sent; selectIndex records which row was
		// picked.
		MonoSingleton<SysDataMgr>.instance.uiAllButtonLock = true;	
		MonoSingleton<NetServiceMgr>.instance.SendGuildLoadMgrInfo(9);
	}
	
	public void OnClickGetOutMyGuild()
	{
		if( MonoSingleton<PopupWinManager>.instance.GetPopupSet() ) return;
		
		// Row 0 is never handled here.
		if(nIndexNum == 0) return;
		
		// Acts only in the GUILD menu with GetSetGuildSelectState equal to 1. selectIndex is set
		// even when the master check fails.
		if(MonoSingleton<MainMenuManager>.instance.currMenuState == MAIN_MENU.GUILD && MonoSingleton<NetServiceMgr>.instance.GetSetGuildSelectState == 1)
		{
			MonoSingleton<PopupWinManager>.instance.selectIndex = nIndexNum;	
			//단장만 해당 메뉴를 실행시킬 수 있음
			if(MonoSingleton<NetServiceMgr>.instance.myGuildAuth == GuildAuth.MASTER)
			{
				MonoSingleton<PopupWinManager>.instance.SetPopupMenu( POPUP_NUMBER.GuildGetOutMember, POPUP_TYPE.YES_NO, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU, string.Empty, "GuildGetOut", true );
			}
		}
	}
	
	void LateUpdate(){
		
		nIndexNum = Convert.ToInt32(transform.name);		
		
		// Refresh happens once per flag and requires the pooled row's name to be a valid index.
		if(MonoSingleton<MainMenuManager>.instance.bInfiniteListPoolSet[nIndexNum])
		{
			InitContext();
			MonoSingleton<MainMenuManager>.instance.bInfiniteListPoolSet[nIndexNum] = false;
		}
	}
}
