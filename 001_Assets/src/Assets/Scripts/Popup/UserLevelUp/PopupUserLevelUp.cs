/*
 * Shows the player level-up popup. Start fills the old and new level and stamina labels, sends a
 * level-3 or level-5 message when those levels are reached, spawns the level-up effect and refills
 * current stamina to the new maximum. OnClickClosed clears the level-up and popup flags and
 * destroys that effect. Outside the command center it also marks newly reached content slots in
 * IsContentsOpen, saves them and queues an open-contents popup. NowEffect is created in Start and
 * destroyed on close, so Start must run before closing.
 */
using UnityEngine;

public class PopupUserLevelUp : MonoBehaviour
{
	public UILabel OldLevelLabel;
	public UILabel NewLevelLabel;
	public UILabel OldStaminaLabel;
	public UILabel NewStaminaLabel;
	
	// Effect
	public GameObject LevelUpEffect;
	private GameObject NowEffect;
	
	//audio
	public AudioClip audioClip;
	
	// Use this for initialization
	void Start ()
	{
		// The recorded beforeLevel is used only when it is nonzero and the menu is the command
		// center; otherwise a gain of exactly one level is assumed.
		if(GameObject.Find("UI_MainMenu").GetComponent<UI_MainMenu>().beforeLevel != 0 && MonoSingleton<MainMenuManager>.instance.currMenuState == MAIN_MENU.COMMAND_CENTER)
		{	
			OldLevelLabel.text = GameObject.Find("UI_MainMenu").GetComponent<UI_MainMenu>().beforeLevel.ToString();
			
			NewLevelLabel.text = MonoSingleton<NetServiceMgr>.instance.userData.gLv.ToString();
			
			// The gap is parsed back from the labels. For example, beforeLevel 2, gLv 4 and
			// maxLimit 30 give a gap of 2 and an old stamina of 28, which assumes one stamina
			// point per level.
			int gap = int.Parse(NewLevelLabel.text) - int.Parse(OldLevelLabel.text);
			
			OldStaminaLabel.text = (MonoSingleton<NetServiceMgr>.instance.userData.maxLimit - gap).ToString();  
			NewStaminaLabel.text = MonoSingleton<NetServiceMgr>.instance.userData.maxLimit.ToString();
			
			// The level-3 message fires only when the new level lands in 3–4. A jump from 2 to 5
			// fails this test and takes the next branch, so only the level-5 message is sent.
			if(int.Parse(OldLevelLabel.text) < 3 && int.Parse(NewLevelLabel.text) >= 3 && int.Parse(NewLevelLabel.text) < 5)
				MonoSingleton<FoxMsgSender>.instance.SendMsg_User_Lv3();
			else if(int.Parse(OldLevelLabel.text) < 5 && int.Parse(NewLevelLabel.text) >= 5)
				MonoSingleton<FoxMsgSender>.instance.SendMsg_User_Lv5();
			  
			
		}
		else
		{
			OldLevelLabel.text = (MonoSingleton<NetServiceMgr>.instance.userData.gLv-1).ToString();
			NewLevelLabel.text = MonoSingleton<NetServiceMgr>.instance.userData.gLv.ToString();
			OldStaminaLabel.text = (MonoSingleton<NetServiceMgr>.instance.userData.maxLimit - 1).ToString();
			NewStaminaLabel.text = MonoSingleton<NetServiceMgr>.instance.userData.maxLimit.ToString();
			if( MonoSingleton<NetServiceMgr>.instance.userData.gLv == 3 )
				MonoSingleton<FoxMsgSender>.instance.SendMsg_User_Lv3();
			else if( MonoSingleton<NetServiceMgr>.instance.userData.gLv == 5 )
				MonoSingleton<FoxMsgSender>.instance.SendMsg_User_Lv5();
		}
		NowEffect = Instantiate(LevelUpEffect) as GameObject;
		NowEffect.transform.position = new Vector3(0.0f,0.48f,0.0f);

		// Current stamina is set to the new maximum, refilling it locally.
		MonoSingleton<NetServiceMgr>.instance.userData.curStm = MonoSingleton<NetServiceMgr>.instance.userData.maxLimit;
		
		NGUITools.PlaySound(audioClip , 1);
	}
	
	public void OnClickClosed()
	{	
		// This clears the flag that led to showing this popup.
		MonoSingleton<NetServiceMgr>.instance.userLevelUp = false;
		MonoSingleton<PopupWinManager>.instance.popupNum = POPUP_NUMBER.NONE;
		
		MonoSingleton<MainMenuManager>.instance.updateCharacInfo = true;
		
		Destroy(NowEffect);
		
		if(MonoSingleton<MainMenuManager>.instance.currMenuState == MAIN_MENU.COMMAND_CENTER)
		{
			MonoSingleton<MainMenuManager>.instance.isUpdateContents = true;
		}
		else
		{	
			// Higher levels are tested first, so at most one branch runs. In each popup the first
			// string equals the number of slots set in that call, and the second is the level
			// being tested. For example, at level 7 with the raid, patrol and guild checks all
			// false, slots 2, 1 and 0 are set and "3","7" is shown.
			if(MonoSingleton<NetServiceMgr>.instance.userData.gLv >= 7 && !MonoSingleton<MainMenuManager>.instance.isRaidOpen())
			{
				MonoSingleton<MainMenuManager>.instance.IsContentsOpen[2] = 1;
			
				if(!MonoSingleton<MainMenuManager>.instance.isPatrolOpen())
				{
					if(!MonoSingleton<MainMenuManager>.instance.isGuildOpen())
					{
						MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.OPEN_CONTENTS , POPUP_TYPE.CLR, 0, 0, POPUP_REQ_LOCALE.NONE, "3","7");
						MonoSingleton<MainMenuManager>.instance.IsContentsOpen[1] = 1;
						MonoSingleton<MainMenuManager>.instance.IsContentsOpen[0] = 1;
					}
					else
					{
						MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.OPEN_CONTENTS , POPUP_TYPE.CLR, 0, 0, POPUP_REQ_LOCALE.NONE, "2","7");
						MonoSingleton<MainMenuManager>.instance.IsContentsOpen[0] = 1;
					}
				}
				else
				{ 
					MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.OPEN_CONTENTS , POPUP_TYPE.CLR, 0, 0, POPUP_REQ_LOCALE.NONE , "1","7");
				}
					
				MonoSingleton<MainMenuManager>.instance.SaveContentsState();
			}	
			else if(MonoSingleton<NetServiceMgr>.instance.userData.gLv >= 5 && !MonoSingleton<MainMenuManager>.instance.isPatrolOpen())
			{	
				MonoSingleton<MainMenuManager>.instance.IsContentsOpen[0] = 1;
				MonoSingleton<MainMenuManager>.instance.SaveContentsState();
			
				if(!MonoSingleton<MainMenuManager>.instance.isGuildOpen())
				{
					MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.OPEN_CONTENTS , POPUP_TYPE.CLR, 0, 0, POPUP_REQ_LOCALE.NONE, "2", "5");
					MonoSingleton<MainMenuManager>.instance.IsContentsOpen[1] = 1;
				}
				else
					MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.OPEN_CONTENTS , POPUP_TYPE.CLR, 0, 0, POPUP_REQ_LOCALE.NONE, "1", "5");
			
				// This second save also covers slot 1 when it was set after the first save.
				MonoSingleton<MainMenuManager>.instance.SaveContentsState();
			}
			else if(MonoSingleton<NetServiceMgr>.instance.userData.gLv >= 3 && !MonoSingleton<MainMenuManager>.instance.isGuildOpen())
			{	
				MonoSingleton<MainMenuManager>.instance.IsContentsOpen[1] = 1;
				MonoSingleton<MainMenuManager>.instance.SaveContentsState();
				
				
				MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.OPEN_CONTENTS , POPUP_TYPE.CLR, 0, 0, POPUP_REQ_LOCALE.NONE, "1", "3");
			}
		}
	}
}
