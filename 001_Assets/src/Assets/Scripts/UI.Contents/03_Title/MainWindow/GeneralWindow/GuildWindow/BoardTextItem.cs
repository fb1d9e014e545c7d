/*
 * Fills one guild board post row from NetServiceMgr.instance.guildBoardList, indexed by the
 * GameObject's name. It fills the row again whenever MainMenuManager flags that index.
 */
using UnityEngine;
using System;

public class BoardTextItem : MonoBehaviour
{
	private int         nIndexNum;

	public UILabel      nameLbl;           // 이름
	public UILabel      textLbl;           // 공지사항

	public UILabel      timeLbl;           // 공지시간
	public UILabel      authLbl;           // 권한

	#region MONOBEHAVIOUR METHODS
	private void Start ()
	{
		nIndexNum = Int32.Parse( this.gameObject.name );
		InitContext();
	}
	#endregion

	private void InitContext()
	{
		nameLbl.text  = NetServiceMgr.instance.guildBoardList[nIndexNum].gameid;
		textLbl.text  = NetServiceMgr.instance.guildBoardList[nIndexNum].msg;
		timeLbl.text  = string.Format("{0:yyyy/MM/dd/HH:mm}", NetServiceMgr.instance.GetChangeDateTime(NetServiceMgr.instance.guildBoardList[nIndexNum].wTime));

		// Authority values 0 to 4 each map to a localized text ID; any other value leaves authLbl
		// unchanged.
		switch(NetServiceMgr.instance.guildBoardList[nIndexNum].auth)
		{
		case 0: authLbl.text = SysDataMgr.instance.GetLocalText(177); break;
		case 1: authLbl.text = SysDataMgr.instance.GetLocalText(180); break;
		case 2: authLbl.text = SysDataMgr.instance.GetLocalText(208); break;
		case 3: authLbl.text = SysDataMgr.instance.GetLocalText(181); break;
		case 4: authLbl.text = SysDataMgr.instance.GetLocalText(182); break;
		}
	}
	
	private void LateUpdate()
	{
		// The index is re-read from the name every frame, so the row follows a new name. Clearing
		// the flag afterwards limits the refresh to once each time the flag is set.
		nIndexNum = Convert.ToInt32(this.transform.name);
		if(MonoSingleton<MainMenuManager>.instance.bInfiniteListPoolSet[nIndexNum])
		{
			InitContext();
			MonoSingleton<MainMenuManager>.instance.bInfiniteListPoolSet[nIndexNum] = false;
		}
	}
}
