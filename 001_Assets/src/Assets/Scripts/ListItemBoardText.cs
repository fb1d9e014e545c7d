/*
 * Fills one guild board row from NetServiceMgr.guildBoardList at indexItem: InitObject finds the
 * labels once by child name, then InitContents writes author, message, time and authority text.
 */
using UnityEngine;

public class ListItemBoardText : ListItemParent
{
	private UILabel lblName;
	private UILabel lblContents;
	private UILabel lblTime;
	private UILabel lblAuth;

	public override void InitObject() 
	{
		// Substring matching runs in the order Name, Contents, Time, Auth; a name matching several
		// goes to the first, and a later matching child replaces an earlier one.
		UILabel[] childs = GetComponentsInChildren<UILabel>();
		for (int i = 0 ; i < childs.Length ; i++)
		{
			if(childs[i].name.Contains("Name"))
				lblName = childs[i];
			else if(childs[i].name.Contains("Contents"))
				lblContents = childs[i];
			else if(childs[i].name.Contains("Time"))
				lblTime = childs[i];
			else if(childs[i].name.Contains("Auth"))
				lblAuth = childs[i];
		}
	}

	public override void InitContents()
	{
		lblName.text = MonoSingleton<NetServiceMgr>.instance.guildBoardList[indexItem].gameid;
		lblContents.text = MonoSingleton<NetServiceMgr>.instance.guildBoardList[indexItem].msg;
		
		lblTime.text = string.Format("{0:yyyy/MM/dd/HH:mm}", 
		                             MonoSingleton<NetServiceMgr>.instance.GetChangeDateTime(MonoSingleton<NetServiceMgr>.instance.guildBoardList[indexItem].wTime));
		
		// Authority values 0 to 4 map to local text ids; any other value leaves lblAuth unchanged.
		switch(MonoSingleton<NetServiceMgr>.instance.guildBoardList[indexItem].auth)
		{
			case 0:
				lblAuth.text = MonoSingleton<SysDataMgr>.instance.GetLocalText(177);
				break;
			case 1:
				lblAuth.text = MonoSingleton<SysDataMgr>.instance.GetLocalText(180);
				break;
			case 2:
				lblAuth.text = MonoSingleton<SysDataMgr>.instance.GetLocalText(208);
				break;
			case 3:
				lblAuth.text = MonoSingleton<SysDataMgr>.instance.GetLocalText(181);
				break;
			case 4:
				lblAuth.text = MonoSingleton<SysDataMgr>.instance.GetLocalText(182);
				break;
			
			default:				
				break;
		}
	}	
}
