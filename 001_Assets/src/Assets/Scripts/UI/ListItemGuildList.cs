/*
 * Fills one guild row from the NetServiceMgr guildInf entry at indexItem. InitObject binds child
 * sprites and labels by substrings of their names, and InitContents writes the name, a shortened
 * message, the member count and the icon sprite. OnClick, unless a popup is already set, stores
 * the index in UI_Guild.selectIndex and sets showPopupNum.
 */
using UnityEngine;

public class ListItemGuildList : ListItemParent {
	
	private UISprite			sprIcon;
	private UILabel				lblGuildName;
	private UILabel				lblGuildDesc;
	private UILabel				lblCount;
	
	public override void InitObject () {
		UISprite[] tmpSpr		= GetComponentsInChildren <UISprite> ();
		for (int i=0; i < tmpSpr.Length; i+=1) {
			if (tmpSpr[i].name.Contains ("Icon")) {
				sprIcon 		= tmpSpr[i];
			}
		}
		UILabel[] tmpLbl		= GetComponentsInChildren <UILabel> ();
		for (int i=0; i < tmpLbl.Length; i+=1) {
			// Name is tested first, so a label whose name contains both Name and Desc binds as the
			// name label.
			if (tmpLbl[i].name.Contains ("Name")) {
				lblGuildName	= tmpLbl[i];
			} else if (tmpLbl[i].name.Contains ("Desc")) {
				lblGuildDesc	= tmpLbl[i];
			} else if (tmpLbl[i].name.Contains ("Count")) {
				lblCount		= tmpLbl[i];
			}
		}
	}
	
	public override void InitContents () {	
		lblGuildName.text		= "" + MonoSingleton<NetServiceMgr>.instance.guildInf[indexItem].gName;
		lblGuildDesc.text		= MonoSingleton<NetServiceMgr>.instance.guildInf[indexItem].tMsg;
		// Messages longer than 15 characters are cut to 14 plus an ellipsis, so a 20-character
		// message shows as 15 characters.
		if (lblGuildDesc.text.Length > 15) {
			lblGuildDesc.text	= lblGuildDesc.text.Substring (0, 14) + "…";
		}
		lblCount.text			= MonoSingleton<SysDataMgr>.instance.GetLocalText (170)+": "+MonoSingleton<NetServiceMgr>.instance.guildInf[indexItem].curCnt+"/"+MonoSingleton<NetServiceMgr>.instance.guildInf[indexItem].limitCnt;
		sprIcon.spriteName		= "" + MonoSingleton<NetServiceMgr>.instance.guildInf[indexItem].fFrame;
	}
	
	public override void OnClick () {
		if( MonoSingleton<PopupWinManager>.instance.GetPopupSet() == true ) {
			return;
		}
		
		UI_Guild.selectIndex = this.indexItem;
		MonoSingleton<NetServiceMgr>.instance.showPopupNum = 200;
	}

}
