/*
 * Drives the options screen. Start mirrors the saved music, effect and voice flags from SysDataMgr
 * into paired on/off toggle objects, locks the voice download button once that download is
 * complete, and opens on page 0. Each toggle handler redraws first and writes and saves only when
 * the stored flag actually changes, so Start can reuse the handlers just to redraw. pageNum
 * records which page is visible, and OnClickBackBtn uses it to either leave the menu or return to
 * page 0. LateUpdate polls NetServiceMgr for the reply to a user data reset and turns its result
 * code into a popup.
 */
using UnityEngine;
using JsonFx.Json;

/// <summary>
/// User interface option.
/// </summary>
public class UI_Option : MonoBehaviour
{

	public Camera thisCam = null;   	// 메인메뉴 전용 카메라
	
	/// <summary>
	/// Only one entry is active at a time; SetPage1 shows index 0, SetPage2 shows index 1, and
	/// neither shows index 2.
	/// </summary>
	public GameObject[] PageObj;		// 0~2

	/// <summary>
	/// Index 0 is shown when the setting is on and index 1 when it is off; the handlers always set
	/// both, so exactly one of the pair is visible.
	/// </summary>
	public GameObject[] bgmOnOff;		// 0~1
	public GameObject[] fxOnOff;		// 0~1 (전투 효과음)
	public GameObject[] voiceOnOff;		// 0~1

	public UIInput[] idInputs;			// 0~1 : id & pw
	/// <summary>
	/// SetPage2 fills index 0 with the public id and index 1 with the password, and
	/// OnClickCopyUserInfo reads them back for the clipboard.
	/// </summary>
	public UILabel[] infoLabel;			// 0~1 : id & pw

	/// <summary>
	/// SetPage1 and SetPage2 overwrite this caption with the title of the page they show.
	/// </summary>
	public UILabel clrLabel;

	public UIButton voiceDownBtn;
	public UIButton NameChangeBtn;
	public UIButton AccountConnectBtn;

	/// <summary>
	/// ConnectedAccount reads this to choose between enabling the account connect button and
	/// greying it out.
	/// </summary>
	private bool isConnectedAccount = false;
	/// <summary>
	/// 0 is the main settings page and 1 is the account info page. Back leaves the menu only from
	/// 0; from any other page it returns to 0.
	/// </summary>
	private int pageNum;

	void Start ()
    {
        CameraMgr.UpdateResolution(thisCam);    

		// Any value other than 1 counts as off. The Off handler then sees a flag that is not 0,
		// stops the music, and saves the flag as 0.
		if(MonoSingleton<SysDataMgr>.instance.enableMusic == 1)
			OnCheckBgm_On();
		else
			OnCheckBgm_Off();

		
		if(MonoSingleton<SysDataMgr>.instance.enableFx == 1)
			OnCheckFx_On();
		else
			OnCheckFx_Off();
		

		if(MonoSingleton<SysDataMgr>.instance.enableVoice == 1)
			OnCheckVoice_On();
		else
			OnCheckVoice_Off();


		// The lock is a disabled button tinted grey (0.5 RGB), the same state that
		// VoiceDown_BtnLock applies.
		if(MonoSingleton<SysDataMgr>.instance.completeVoice == 1)
        {
			voiceDownBtn.enabled = false;
			voiceDownBtn.defaultColor = new Color(0.5f, 0.5f, 0.5f, 1.0f);
		}


		ConnectedAccount (); 
		pageNum = 0;
	}

	/// <summary>
	/// Enables the name change button only when gid starts with the five characters "guest". A gid
	/// shorter than five characters is greyed out straight away. For example, "guest42" enables the
	/// button and "user01" greys it out.
	/// </summary>
	void ContainGuestCode()
    {
		string IsGuestStr = string.Empty;

		if (MonoSingleton<NetServiceMgr>.instance.userData.gid.Length < 5) 
        {
			NameChangeBtn.enabled = false;
			NameChangeBtn.defaultColor = new Color(0.5f, 0.5f, 0.5f, 1.0f);
			return;
		}

		// The length check above keeps gid[i] in range for i from 0 to 4.
		for (int i = 0; i < 5; i++)
        {
			IsGuestStr += MonoSingleton<NetServiceMgr>.instance.userData.gid[i];
		}
		
		if(IsGuestStr.CompareTo ("guest") == 0)
        {
			NameChangeBtn.enabled = true;
			NameChangeBtn.defaultColor = new Color(1.0f, 1.0f, 1.0f, 1.0f);
		}
        else
        {
			NameChangeBtn.enabled = false;
			NameChangeBtn.defaultColor = new Color (0.5f, 0.5f, 0.5f, 1.0f);
		}
	}


	public void ConnectedAccount()
    {
		//Guest라면 가능
		if(!isConnectedAccount)
		{
			AccountConnectBtn.enabled = true;
		}
        else
        {
			AccountConnectBtn.enabled = false;
			AccountConnectBtn.defaultColor = new Color(0.5f, 0.5f, 0.5f, 1.0f);
		}
	}
	

	/// <summary>
	/// Ons the check bgm_ on.
	/// </summary>
	public void OnCheckBgm_On()
    {
		// The visuals are set before the early return, so this also works as a pure redraw. Music
		// starts only when the flag changes from off to on.
		int currAvataID = MonoSingleton<NetServiceMgr>.instance.currAvataID;
		string bgmName = null;
		bgmOnOff[0].SetActive(true);
		bgmOnOff[1].SetActive(false);

        if (MonoSingleton<SysDataMgr>.instance.enableMusic == 1)
            return;
		
		MonoSingleton<SysDataMgr>.instance.enableMusic = 1;
        MonoSingleton<SysDataMgr>.instance.SaveAudioOpt();

		// The track depends on the avatar id minus 700000. For example, 701500 gives 1500 and
		// plays front1, 702500 plays front2, and 703500 or higher plays front3. An id below 700000
		// gives a negative offset and also plays front1.
		if (currAvataID - 700000 < 2000)
        {
			bgmName = "front1";
		}
        else if (currAvataID - 700000 < 3000)
        {
			bgmName = "front2";
		}
        else
        {
			bgmName = "front3";
		}

        // The coroutine runs on this component, so Unity stops it if this object is destroyed or
        // deactivated.
        AudioClip aClip = null;
		StartCoroutine(MonoSingleton<VoiceHandler>.instance.playMusic(bgmName, aClip));
	}

	public void OnCheckBgm_Off()
    {
		bgmOnOff[0].SetActive(false);
		bgmOnOff[1].SetActive(true);

        // Music is stopped and the flag saved only on a real change from on to off.
        if (MonoSingleton<SysDataMgr>.instance.enableMusic == 0)
            return;

        MonoSingleton<VoiceHandler>.instance.StopMusic();
        MonoSingleton<SysDataMgr>.instance.enableMusic = 0;
        MonoSingleton<SysDataMgr>.instance.SaveAudioOpt();
	}

	public void OnCheckFx_On()
    {
		fxOnOff[0].SetActive(true);
		fxOnOff[1].SetActive(false);

        // Unlike the music toggles, the effect and voice toggles only flip and save their flag. No
        // sound starts or stops here.
        if (MonoSingleton<SysDataMgr>.instance.enableFx == 1)
            return;

        MonoSingleton<SysDataMgr>.instance.enableFx = 1;
        MonoSingleton<SysDataMgr>.instance.SaveAudioOpt();
	}
	public void OnCheckFx_Off()
    {
		fxOnOff[0].SetActive(false);
		fxOnOff[1].SetActive(true);
		if(MonoSingleton<SysDataMgr>.instance.enableFx == 0)
            return;
        
		MonoSingleton<SysDataMgr>.instance.enableFx = 0;
		MonoSingleton<SysDataMgr>.instance.SaveAudioOpt();
	}

	public void OnCheckVoice_On()
    {
		voiceOnOff[0].SetActive(true);
		voiceOnOff[1].SetActive(false);

        if (MonoSingleton<SysDataMgr>.instance.enableVoice == 1)
            return;

        MonoSingleton<SysDataMgr>.instance.enableVoice = 1;
        MonoSingleton<SysDataMgr>.instance.SaveAudioOpt();
    }
	public void OnCheckVoice_Off()
    {
		voiceOnOff[0].SetActive(false);
		voiceOnOff[1].SetActive(true);

        if (MonoSingleton<SysDataMgr>.instance.enableVoice == 0)
            return;

        MonoSingleton<SysDataMgr>.instance.enableVoice = 0;
        MonoSingleton<SysDataMgr>.instance.SaveAudioOpt();
    }

	/// <summary>
	/// Does nothing while a popup is set. The click sound plays before the page branch.
	/// </summary>
	public void OnClickBackBtn()
	{
		if(MonoSingleton<PopupWinManager>.instance.GetPopupSet()) return;

        MonoSingleton<VoiceHandler>.instance.PlayFX_Effect(MonoSingleton<CommonFunction>.instance.GetResourcesAudio("EffSnd/SEA_04"));
		
		if(pageNum == 0)
        {
            // If no previous menu was recorded, the code falls back to COMMAND_CENTER and also
            // closes the main menu's sub menu.
            if(MonoSingleton<MainMenuManager>.instance.prevMenuState != MAIN_MENU.NONE)
				MonoSingleton<MainMenuManager>.instance.ChangeMenuState(MAIN_MENU.OPTION, MonoSingleton<MainMenuManager>.instance.prevMenuState, false, true);
			else
            {
				MonoSingleton<MainMenuManager>.instance.ChangeMenuState(MAIN_MENU.OPTION, MAIN_MENU.COMMAND_CENTER, false, true);
                MonoSingleton<MainMenuManager>.instance.mainMenuRootObj.GetComponent<UI_MainMenu>().OnClickBackSubMenu();
            }
        }
        else
        {
			SetPage1();
		}
	}
    
	public void OnClickChangeName()
    {
		// This guard, repeated in every handler below, stops a second popup or page change from
		// starting while any popup number is set.
		if (MonoSingleton<PopupWinManager>.instance.popupNum != POPUP_NUMBER.NONE)
			return;

        // This only opens a yes/no popup. The name is not changed here.
        MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.ACCOUNT_NAME_CHANGE, POPUP_TYPE.YES_NO, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU, string.Empty, string.Empty, true);
	}
    
	public void OnClickDeviceInterlock()
    {
		if (MonoSingleton<PopupWinManager>.instance.popupNum != POPUP_NUMBER.NONE)
			return;
		
		SetPage2();
    }

	public void OnClickVoiceDownload()
    {
		if (MonoSingleton<PopupWinManager>.instance.popupNum != POPUP_NUMBER.NONE)
			return;
        
		// Once the voice data is complete the click does nothing, even if the button is still
		// enabled.
		if (MonoSingleton<SysDataMgr>.instance.completeVoice == 1)
			return;

		MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.CHECK_BUNDLE_VOICE, POPUP_TYPE.CLR, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU, string.Empty, "CHECK_BUNDLE_VOICE", true);
	}
    
	public void OnClickAccountConnect()
    {
		if (MonoSingleton<PopupWinManager>.instance.popupNum != POPUP_NUMBER.NONE)
			return;

		// SetPage3 opens a popup rather than a page, so pageNum stays unchanged.
		SetPage3();
	}

	public void OnClickNotice()
    {
		if (MonoSingleton<PopupWinManager>.instance.popupNum != POPUP_NUMBER.NONE)
			return;

        // Opens the page in the system browser through Unity. The popup guard above still applies
        // to each of these link buttons.
        Application.OpenURL("http://game.example/user/");
    }

	public void OnClickUsingRulls()
    {
		if (MonoSingleton<PopupWinManager>.instance.popupNum != POPUP_NUMBER.NONE)
			return;

        Application.OpenURL("http://game.example/user/user_policy.php");
	}

	public void OnClickQnAChannel()
    {
		if (MonoSingleton<PopupWinManager>.instance.popupNum != POPUP_NUMBER.NONE)
			return;
        
        Application.OpenURL("https://form.game.example");
    }

	public void OnClickPrivacyPolicy()
    {
		if (MonoSingleton<PopupWinManager>.instance.popupNum != POPUP_NUMBER.NONE)
			return;
        
		Application.OpenURL("http://www.publisher.example/privacy/");
	}

	public void OnClickBussinessPage()
    {
		if (MonoSingleton<PopupWinManager>.instance.popupNum != POPUP_NUMBER.NONE)
			return;

        Application.OpenURL("http://game.example/user/tokusho.php");
	}

	public void OnClickHelp()
    {
		if (MonoSingleton<PopupWinManager>.instance.popupNum != POPUP_NUMBER.NONE)
			return;

        Application.OpenURL("http://game.example/user/howto.php");
	}

	void LateUpdate()
    {
		// Runs every frame while the last protocol is the reset reply. Each handled code resets
		// showPopupNum to 0, so one reply produces only one action. Success sets updateCharacInfo.
		// The three error codes each open their matching touch popup. Any other code is left as it
		// is and checked again on the next frame.
		if (MonoSingleton<NetServiceMgr>.instance.currProtocol == "C_RESET_USER_DATA_RET")
        {
            if (MonoSingleton<NetServiceMgr>.instance.showPopupNum == 10) //성공
            {
				MonoSingleton<NetServiceMgr>.instance.showPopupNum = 0;
				MonoSingleton<MainMenuManager>.instance.updateCharacInfo = true;
			}
			else if(MonoSingleton<NetServiceMgr>.instance.showPopupNum == -10) //아이디 중복
            {
				MonoSingleton<NetServiceMgr>.instance.showPopupNum = 0;
				MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.EXISTED_ID, POPUP_TYPE.TOUCH, 0, 0, POPUP_REQ_LOCALE.NONE, string.Empty, "EXISTED_ID", true);
			}
			else if(MonoSingleton<NetServiceMgr>.instance.showPopupNum == -11) //비속어 필터링
            {
				MonoSingleton<NetServiceMgr>.instance.showPopupNum = 0;
				MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.INPUT_TEXT_ERROR, POPUP_TYPE.TOUCH, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU, string.Empty, "INPUT_TEXT_ERROR", true);
			}
			else if(MonoSingleton<NetServiceMgr>.instance.showPopupNum == -100) //계정정보가 없다는 뜻
            {
				MonoSingleton<NetServiceMgr>.instance.showPopupNum = 0;
				MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.NOT_ACCOUNT, POPUP_TYPE.TOUCH, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU, string.Empty, "NOT_ACCOUNT", true);
			}
		}
	}

	/// <summary>
	/// Shows the first page and sets pageNum back to 0, so the next Back leaves the menu.
	/// </summary>
	void SetPage1()
    {
		PageObj[0].SetActive(true);
		PageObj[1].SetActive(false);
        PageObj[2].SetActive(false);
		clrLabel.text = "設定";
		pageNum = 0;
	}
    
	void SetPage2()
    {
		PageObj[0].SetActive(false);
		PageObj[1].SetActive(true);
        PageObj[2].SetActive(false);

		clrLabel.text = "アカウント情報";
		pageNum = 1;

		// The labels are refilled from NetServiceMgr every time this page opens.
		infoLabel[0].text = MonoSingleton<NetServiceMgr>.instance.pubid.ToString();
		infoLabel[1].text = MonoSingleton<NetServiceMgr>.instance.pubpass;
	}
    
	void SetPage3()
    {
		if(MonoSingleton<PopupWinManager>.instance.GetPopupSet())
			return;
		//계정정보 불러오기 유무
		MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.GET_GAME_DATA, POPUP_TYPE.YES_NO, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU, string.Empty, string.Empty, true);
	}

	public void OnClickCopyUserInfo()
    {
		if(MonoSingleton<PopupWinManager>.instance.GetPopupSet())
			return;

        // The clipboard gets two lines, for example "ID: 12345" followed by "PW: abcd". A touch
        // popup then confirms the copy.
        UniClipboard.SetText("ID: "+infoLabel[0].text + "\nPW: " +
		                     infoLabel[1].text);

		MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.CODE_COPY_OK, POPUP_TYPE.TOUCH, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU, string.Empty, "CODE_COPY_OK", true);
	}
    
	public void OnClickRestoreUser()
    {
		if(MonoSingleton<PopupWinManager>.instance.GetPopupSet()) return;
    }

	/// <summary>
	/// Applies the same disabled, grey state that Start uses when completeVoice is 1.
	/// </summary>
	public void VoiceDown_BtnLock()
    {
		voiceDownBtn.enabled = false;
		voiceDownBtn.defaultColor = new Color(0.5f, 0.5f, 0.5f, 1.0f);
	}
}
