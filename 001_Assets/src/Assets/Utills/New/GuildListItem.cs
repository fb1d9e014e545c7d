/*
 * Shows one guild from NetServiceMgr.guildInf, indexed by the GameObject's numeric name. It
 * refreshes in Start and in LateUpdate whenever bInfiniteListPoolSet flags that index. A click
 * stores the index in UI_Guild.selectIndex and sets showPopupNum to 200.
 */
using UnityEngine;
using JsonFx.Json;
using System;

public class GuildListItem : MonoBehaviour 
{
	private int nIndexNum;
	
	public UILabel nameLbl;
	public UILabel infoLbl;
	public UILabel countLbl;
	public UISprite markSpr;
	
	void Start()
	{
		nIndexNum = int.Parse(gameObject.name);
		InitContext();
	}
	
	void InitContext()
	{
		nameLbl.text = "" + MonoSingleton<NetServiceMgr>.instance.guildInf[nIndexNum].gName;
		
		infoLbl.text = MonoSingleton<NetServiceMgr>.instance.guildInf[nIndexNum].tMsg;
		
		// 15자 이상으로 제한
		if(infoLbl.text.Length > 15)
		{
			// A 20-character message becomes its first 14 characters plus an ellipsis; exactly 15
			// characters are left as is.
			infoLbl.text = infoLbl.text.Substring(0, 14) + "…";
		}
		
		// Produces local text 170, then ": cur/limit", e.g. "…: 12/30".
		countLbl.text = MonoSingleton<SysDataMgr>.instance.GetLocalText(170) + ": " + MonoSingleton<NetServiceMgr>.instance.guildInf[nIndexNum].curCnt + "/" + MonoSingleton<NetServiceMgr>.instance.guildInf[nIndexNum].limitCnt;
		// The sprite name is simply fFrame converted to text.
		markSpr.spriteName = "" + MonoSingleton<NetServiceMgr>.instance.guildInf[nIndexNum].fFrame;
	}
	
	public void OnClickList()
	{
		if( MonoSingleton<PopupWinManager>.instance.GetPopupSet() ) return;			
		
		// 정보가기
		UI_Guild.selectIndex = nIndexNum;
		MonoSingleton<NetServiceMgr>.instance.showPopupNum = 200;
	}   
	
	void LateUpdate(){
		
		nIndexNum = Convert.ToInt32(transform.name);		
		
		if(MonoSingleton<MainMenuManager>.instance.bInfiniteListPoolSet[nIndexNum])
		{
			InitContext();
			// Clearing the flag makes the refresh happen once per request.
			MonoSingleton<MainMenuManager>.instance.bInfiniteListPoolSet[nIndexNum] = false;
		}
	}
}
