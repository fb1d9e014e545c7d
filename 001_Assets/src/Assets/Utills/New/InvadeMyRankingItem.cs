/*
 * Shows one guildWar_Score entry's guild name and score, indexed by the GameObject's numeric name.
 * Indices 0 to 2 get sprites medal1 to medal3. LateUpdate reruns the setup when
 * bInfiniteListPoolSet flags that index.
 */
using UnityEngine;
using System;

public class InvadeMyRankingItem : MonoBehaviour 
{
	private int nIndexNum;
	
	public UISprite medalSpr;
	public UILabel rankLbl;
	public UISprite gMarkSpr;
	public UILabel nameLbl;
	public UILabel pointLbl;
	
	void Start()
	{
		nIndexNum = int.Parse(gameObject.name);
		InitContext();
	}
	
	void InitContext()
	{
		// Hiding first clears a medal left on a row recycled to index 3 or above; this row has no
		// rank label.
		medalSpr.gameObject.SetActive(false);
		
		if(nIndexNum<3) 
		{
			medalSpr.gameObject.SetActive(true);
			medalSpr.spriteName = "medal" + (nIndexNum+1);
		}
		
		nameLbl.text = MonoSingleton<NetServiceMgr>.instance.guildWar_Score[nIndexNum].guildname;
		pointLbl.text = "" + MonoSingleton<NetServiceMgr>.instance.guildWar_Score[nIndexNum].score;		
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
