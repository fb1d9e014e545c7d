/*
 * Fills one guild battle log row from NetServiceMgr.instance.allbatTotalLog, using the
 * GameObject's name as the entry index. Start picks a fill method by the entry's seq. Zero goes to
 * InitContext, which shows an ongoing or finished battle, and any other value goes to
 * InitContext2, which always shows it finished.
 */
using UnityEngine;
using System;
using SimpleJson;
using JsonFx.Json;

public class AllBatListItem : MonoBehaviour
{
	private int         nIndexNum;

	public UILabel       timeLbl;
	public UILabel       bossInfLbl;
	public UILabel       finderLbl;
	public UILabel       bossLvLbl;
	public UISprite      iconSpr;
	public UISprite      stateSpr;
	public UISprite      compSpr;
	public UISprite      rewardCompSpr;
	public GameObject    buttonObj;
	public UILabel       btnTextLbl;

	
	#region MONOBEHAVIOUR METHODS
	private void Start ()
	{
		// The object's name must be a plain integer within the log's range, or Int32.Parse or the
		// list index throws.
		nIndexNum = Int32.Parse( this.gameObject.name );
		if(NetServiceMgr.instance.allbatTotalLog[nIndexNum].seq == 0)
		{
			InitContext();
		}
		else
		{
			InitContext2();
		}
	}
	#endregion

	private void InitContext()
	{
		int slot = NetServiceMgr.instance.allbatTotalLog[nIndexNum].slot;
		bossInfLbl.text = SysDataMgr.instance.GetCharacName(NetServiceMgr.instance.allbatTotalLog[nIndexNum].bossID.ToString());
		// The finder name here comes from the guild member slot, while InitContext2 uses the
		// entry's gameid directly.
		finderLbl.text  = NetServiceMgr.instance.GetMyGuildUserName(slot);
		bossLvLbl.text  = "Lv." + NetServiceMgr.instance.allbatTotalLog[nIndexNum].bossLv;
		iconSpr.spriteName = NetServiceMgr.instance.allbatTotalLog[nIndexNum].bossID.ToString();
		// A boss at zero or less HP gets the darkened icon and completed state, and its button is
		// hidden.
		if(NetServiceMgr.instance.allbatTotalLog[nIndexNum].bossHP <= 0)
		{
			iconSpr.color  = Color.black;
			iconSpr.alpha  = 0.8f;
			compSpr.gameObject.SetActive(true);
			stateSpr.spriteName = "imagefont_warcomplete";
			// MakePixelPerfect resizes the sprite to the native size of the newly set sprite.
			stateSpr.MakePixelPerfect();
			buttonObj.SetActive(false);
		}
		else
		{
			stateSpr.spriteName = "imagefont_waring";
			stateSpr.MakePixelPerfect();
			btnTextLbl.text = "参加";
		}
	}
	
	private void InitContext2()
	{
		bossInfLbl.text = SysDataMgr.instance.GetCharacName(NetServiceMgr.instance.allbatTotalLog[nIndexNum].bossID.ToString());
		finderLbl.text  = NetServiceMgr.instance.allbatTotalLog[nIndexNum].gameid;
		bossLvLbl.text  = "Lv." + NetServiceMgr.instance.allbatTotalLog[nIndexNum].bossLv;
		iconSpr.spriteName = NetServiceMgr.instance.allbatTotalLog[nIndexNum].bossID.ToString();
		iconSpr.color  = Color.black;
		iconSpr.alpha  = 0.8f;
		compSpr.gameObject.SetActive(true);
		stateSpr.spriteName = "imagefont_warcomplete";
		stateSpr.MakePixelPerfect();
		btnTextLbl.text = "詳細";
	}

	public void OnClickList()
	{
	}
}
