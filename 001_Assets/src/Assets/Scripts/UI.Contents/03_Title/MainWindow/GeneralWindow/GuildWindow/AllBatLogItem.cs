/*
 * Fills one row of a guild battle-history ranking from the NetServiceMgr entry whose index is this
 * GameObject's name. Start parses the name and renders once. After that, LateUpdate re-reads the
 * name every frame. It re-renders only when MainMenuManager's flag for that index is set, then
 * clears the flag, so a pooled row refreshes after being moved to another index.
 */
using UnityEngine;
using System;
using SimpleJson;
using JsonFx.Json;

public class AllBatLogItem : MonoBehaviour
{
	private int         nIndexNum;

	public UISprite      medalSpr;            // 메달 이미지
	public UILabel       rankLbl;             // 순위
	public UISprite      cardIconSpr;         // 카드  이미지
	public UILabel       nameLbl;             // 이름
	public UILabel       pointLbl;            // 공적수치
	public GameObject    dealLblObj;
	public UILabel       lastLbl;
	public GameObject    rewardBtn;           // 보상수령 버튼
	public GameObject    rewardMark;
	
	public UILabel       dealNameLbl;
	public UILabel       noUserLbl;
	
	#region MONOBEHAVIOUR METHODS
	private void Start ()
	{
		// The object name must be a plain integer. It is both the index into allbatHistoryUser and
		// the rank minus one.
		nIndexNum = Int32.Parse( this.gameObject.name );
		InitContext();
	}
	#endregion

	private void InitContext()
	{
		String name = NetServiceMgr.instance.GetMyGuildUserName(NetServiceMgr.instance.allbatHistoryUser[nIndexNum].slot);

		if(name == null)
		{
			nameLbl.text = "脱退者";
		}
		else
		{
			nameLbl.text       = name;
		}

		pointLbl.text      = string.Format("{0}", NetServiceMgr.instance.allbatHistoryUser[nIndexNum].deal);

		rankLbl.gameObject.SetActive(false);
		// Indices 0–2 show the sprites medal1–medal3. From index 3 on, the numeric rank shows
		// instead, so index 4 shows 5.
		if(nIndexNum < 3)
		{
			medalSpr.gameObject.SetActive(true);
			medalSpr.spriteName = "medal" + (nIndexNum + 1);
		}
		else
		{
			medalSpr.gameObject.SetActive(false);
			rankLbl.gameObject.SetActive(true);
			rankLbl.text   = string.Format("{0}", nIndexNum + 1);
		}

		if(name == null)
		{
			cardIconSpr.gameObject.SetActive(false);
			noUserLbl.gameObject.SetActive(true);
			noUserLbl.text = "脱退者";
		}
		else
		{
			cardIconSpr.gameObject.SetActive(true);
			noUserLbl.gameObject.SetActive(false);
			// When the player's gid matches the looked-up name, the icon comes from the player's
			// own leader card rather than from the guild slot.
			if (NetServiceMgr.instance.userData.gid.Equals(name))
			{
				cardIconSpr.spriteName = string.Format("{0}", NetServiceMgr.instance.GetMyLeaderCardID());
			}
			else
			{
				cardIconSpr.spriteName = string.Format("{0}", NetServiceMgr.instance.GetGuildUser_Icon(NetServiceMgr.instance.allbatHistoryUser[nIndexNum].slot));
			}
		}

		// Only a lastCheck of 1 shows lastLbl.
		if(NetServiceMgr.instance.allbatHistoryUser[nIndexNum].lastCheck == 1)
		{
			lastLbl.gameObject.SetActive(true);
		}
		else
		{
			lastLbl.gameObject.SetActive(false);
		}

		dealNameLbl.gameObject.SetActive(true);
		rewardMark.SetActive(false);
		rewardBtn.SetActive(false);
	}
	
	private void LateUpdate()
	{
		// The name is read again each frame because the list pool can rename this object to a new
		// index.
		nIndexNum = Convert.ToInt32(this.transform.name);
		if(MonoSingleton<MainMenuManager>.instance.bInfiniteListPoolSet[nIndexNum])
		{
			InitContext();
			MonoSingleton<MainMenuManager>.instance.bInfiniteListPoolSet[nIndexNum] = false;
		}
	}
}
