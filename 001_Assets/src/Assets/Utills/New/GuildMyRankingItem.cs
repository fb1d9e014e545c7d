/*
 * Shows one pvpRanking entry, using the GameObject's numeric name as its index. Indices 0 to 2
 * show sprites medal1 to medal3, and other indices show rank number index+1. The local user's row
 * uses the leader card id as its icon, while other rows look the icon up by name. LateUpdate
 * reruns the setup when bInfiniteListPoolSet flags that index.
 */
using UnityEngine;
using System;

public class GuildMyRankingItem : MonoBehaviour 
{
	private int nIndexNum;
	
	public UISprite medalSpr;
	public UILabel rankLbl;
	public UISprite cardIconSpr;
	public UILabel nameLbl;
	public UILabel pointLbl;
	
	void Start()
	{
		nIndexNum = int.Parse(gameObject.name);
		InitContext();
	}
	
	void InitContext()
	{
		string _name = MonoSingleton<NetServiceMgr>.instance.pvpRanking[nIndexNum].gameid;
		
		// Both are hidden first so a recycled row does not keep the previous row's medal or rank.
		medalSpr.gameObject.SetActive(false);
		rankLbl.gameObject.SetActive(false);
		
		if(nIndexNum<3) 
		{
			medalSpr.gameObject.SetActive(true);
			medalSpr.spriteName = "medal" + (nIndexNum+1);
		}
		else
		{
			rankLbl.gameObject.SetActive(true);
			rankLbl.text = "" + (nIndexNum+1);
		}

		nameLbl.text = _name;
		
		// The row counts as the local user when userData.gid equals the entry's gameid.
		if(MonoSingleton<NetServiceMgr>.instance.userData.gid.Equals(_name))
		{
			cardIconSpr.spriteName = "" + MonoSingleton<NetServiceMgr>.instance.GetMyLeaderCardID();
		}
		else
		{
			cardIconSpr.spriteName = MonoSingleton<NetServiceMgr>.instance.GetMyGuildUserIcon(_name);
		}
		
		pointLbl.text = "" + MonoSingleton<NetServiceMgr>.instance.pvpRanking[nIndexNum].rating;
	}
	
	void LateUpdate(){
		
		nIndexNum = Convert.ToInt32(transform.name);		
		
		if(MonoSingleton<MainMenuManager>.instance.bInfiniteListPoolSet[nIndexNum])
		{
			InitContext();
			// Clearing the flag limits the refresh to once per request.
			MonoSingleton<MainMenuManager>.instance.bInfiniteListPoolSet[nIndexNum] = false;
		}
	}	
}
