/*
 * Runs the title screen. After loading the title image, it logs on automatically unless the
 * initial connection failed. Each LateUpdate then reads NetServiceMgr state to show popups.
 * currProtocol picks the popup, and showPopupNum, reset here once handled, picks follow-ups such
 * as the new-or-load choice, the server update notice, the game notice or a VIP info request. Once
 * user data is authorised, startTitleScene is set, which makes WaitTouch blink the prompt and lets
 * a tap leave for the prologue or main menu.
 */
using JsonFx.Json;
using System.Collections;
using UnityEngine;
using System.Net.Sockets;
using System.Collections.Generic;
using System;
using QualaNor;
using QualaNor.TemplatePattern;

public class UI_Title : MonoBehaviour
{
	public const string TitleTextureBundleName = "TitleImage.assetBundle";
	public Camera titleCam;
	public GameObject logOnObj;
	public UIInput inputAcc;
	public UILabel pressLbl;
	public AudioClip titleBgmClip;
	public UILabel verLbl;
	public UILabel userIDLabel;
	public UILabel gameIDLbl;
	private bool setTitleVoice;
	[SerializeField]
	private UITexture titleTexture;
	/// <summary>
	/// Account type sent with the logon, chosen in OnclickLogon.
	/// </summary>
	private int ACCOUNT_TYPE;
	
	private void Awake()
	{
		CameraMgr.UpdateResolution (titleCam);
	}
	
	IEnumerator Start()
	{
		verLbl.text = MonoSingleton<SysDataMgr>.instance.version;
		setTitleVoice = false;
		logOnAccess = false;

		// The title image can only be read once its bundle has finished downloading.
		yield return StartCoroutine (loadTitleTexture ());

		titleTexuteSetting ();

		yield return StartCoroutine(CheckLogOn());
	}

	IEnumerator loadTitleTexture()
	{
		yield return DownloadManager.Instance.WaitDownload (TitleTextureBundleName);
	}


	private void titleTexuteSetting()
	{
		ResourceManager rm = ResourceManager.Get;
		titleTexture.mainTexture = rm.LoadFromBundle<Texture2D>(TitleTextureBundleName, "TitleImage.png");
	}
	
	IEnumerator CheckLogOn() {
		// Waits one frame; initConnectFail comes from InitConnectUI when its sixty-second wait
		// ends without regCallFunc2.
		yield return null;
		if (MonoSingleton<SysDataMgr>.instance.Get_Server_target != SERVER_TARGET.IP_Release)
			Debug.Log ("CheckLogOn initConnectFail:" + MonoSingleton<NetServiceMgr>.instance.initConnectFail);

		if(!MonoSingleton<NetServiceMgr>.instance.initConnectFail)
			OnclickLogon();
		else {
			MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.NET_ERROR,POPUP_TYPE.TOUCH,0,0,POPUP_REQ_LOCALE.TITLE,
				string.Empty,"NET_ERROR_LOGON", true);
		}
	}

	/// <summary>
	/// Makes OnclickLogon send the logon and start WaitTouch once; Start clears it.
	/// </summary>
	bool logOnAccess;

	public void OnclickLogon()
	{
		if (logOnAccess)
			return;
		// The inspection server, the Windows editor and other platforms use 21; Android uses 22
		// and iPhone 23.
		if(  MonoSingleton<SysDataMgr>.instance.Get_Server_target == SERVER_TARGET.IP_Inspection )
			ACCOUNT_TYPE = 21;
		else if(Application.platform == RuntimePlatform.WindowsEditor)
			ACCOUNT_TYPE = 21;
		else if(Application.platform == RuntimePlatform.Android)
			ACCOUNT_TYPE = 22;
		else if(Application.platform == RuntimePlatform.IPhonePlayer)
			ACCOUNT_TYPE = 23;
		else
			ACCOUNT_TYPE = 21;

		MonoSingleton<VoiceHandler>.instance.PlayMusic(titleBgmClip, true);
		MonoSingleton<NetServiceMgr>.instance.SendLogonData(ACCOUNT_TYPE, MonoSingleton<NetServiceMgr>.instance.newUserID,
		                                                     MonoSingleton<NetServiceMgr>.instance.oldUnityID, "1234");
		
		StartCoroutine(WaitTouch());
		if (MonoSingleton<SysDataMgr>.instance.Get_Server_target != SERVER_TARGET.IP_Release)
			Debug.Log ("+++++ StartInitLogon +++++");
		logOnAccess = true;
	}

	IEnumerator WaitTouch()
	{
		// Polls each frame until startTitleScene is set, then hides logOnObj and toggles pressLbl
		// every half second so it blinks.
		while (true)
		{
			 if (MonoSingleton<SysDataMgr>.instance.startTitleScene)
			 {
				logOnObj.SetActive(false);
				yield return new WaitForSeconds(0.5f);
				pressLbl.enabled = !pressLbl.enabled;
			 }
			 else
				yield return null;
		}
	}

	public void SetUserIDLabel(int pubid)
	{
		// Non-positive ids leave the label as it was.
		if (pubid > 0)
		{
			userIDLabel.text = "ID:" + pubid;
			userIDLabel.enabled = true;
		}
	}

	void LateUpdate()
	{
		// Only the first frame with getUserDataAuth plays the title voice and sets
		// startTitleScene; gameIDLbl is cleared on every such frame.
		if (MonoSingleton<NetServiceMgr>.instance.getUserDataAuth) {
			gameIDLbl.text =  null;
			if(!setTitleVoice)
			{
				setTitleVoice = true;
				MonoSingleton<SysDataMgr>.instance.CommVoice("079_a", false);
				MonoSingleton<SysDataMgr>.instance.startTitleScene = true;
			}
		}
		
		if (MonoSingleton<NetServiceMgr>.instance.isLogonAuth)
		{
			// Consumed here so the id label is set once per logon result.
			MonoSingleton<NetServiceMgr>.instance.isLogonAuth = false;
			SetUserIDLabel(MonoSingleton<NetServiceMgr>.instance.pubid);
		}
		
		// Request protocols show AUTO progress popups; the matching _RET protocols act on
		// showPopupNum.
		if (MonoSingleton<NetServiceMgr>.instance.currProtocol == "C_LOGON_AUTH") 
		{
			MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.NET_MSG1,POPUP_TYPE.AUTO,0,0,POPUP_REQ_LOCALE.TITLE,
				string.Empty,"NET_MSG1", false);
		}
		else if (MonoSingleton<NetServiceMgr>.instance.currProtocol == "C_LOGON_AUTH_RET") 
		{
			// 11 offers new or load; 1000 first copies the server update text into commTotalMsg.
			// Both reset the code and return, skipping tap handling this frame.
			if(MonoSingleton<NetServiceMgr>.instance.showPopupNum == 11)
			{
				MonoSingleton<NetServiceMgr>.instance.showPopupNum = 0;
				MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.NEW_OR_LOAD,POPUP_TYPE.CLR,0,0,POPUP_REQ_LOCALE.TITLE,
					string.Empty,"NEW_OR_LOAD", true);
				return;
			}
			else if(MonoSingleton<NetServiceMgr>.instance.showPopupNum == 1000)
			{
				MonoSingleton<NetServiceMgr>.instance.showPopupNum = 0;
				MonoSingleton<NetServiceMgr>.instance.commTotalMsg = MonoSingleton<PopupWinManager>.instance.GetPopupContext("SERVER_UPDATE1");
				MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.SERVER_UPDATE1,POPUP_TYPE.TOUCH,0,0,POPUP_REQ_LOCALE.TITLE,
					string.Empty,"SERVER_UPDATE1", true);
				return;
			}
		}
		else if (MonoSingleton<NetServiceMgr>.instance.currProtocol == "C_LOBBY_AUTH_RET") 
		{
			if(MonoSingleton<NetServiceMgr>.instance.showPopupNum == 12)
			{
				MonoSingleton<NetServiceMgr>.instance.showPopupNum = 0;
				MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.NETUPDATE_MSG,POPUP_TYPE.TOUCH,0,0,POPUP_REQ_LOCALE.TITLE,
				                                                     string.Empty,"NETUPDATE_MSG", true);
				return;
			}
		}
		else if (MonoSingleton<NetServiceMgr>.instance.currProtocol == "C_GET_USER_GAME_DATA") 
		{
			MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.NET_MSG2,POPUP_TYPE.AUTO,0,0,POPUP_REQ_LOCALE.TITLE,
				string.Empty,"NET_MSG2", false);
		}
		else if (MonoSingleton<NetServiceMgr>.instance.currProtocol == "C_GET_CARD_INVEN") 
		{
			MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.NET_MSG3,POPUP_TYPE.AUTO,0,0,POPUP_REQ_LOCALE.TITLE,
				string.Empty,"NET_MSG3", false);
		}
		else if (MonoSingleton<NetServiceMgr>.instance.currProtocol == "C_GET_INVEN_ITEM") 
		{
			MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.NET_MSG4,POPUP_TYPE.AUTO,0,0,POPUP_REQ_LOCALE.TITLE,
				string.Empty,"NET_MSG4", false);
		}
		else if (MonoSingleton<NetServiceMgr>.instance.currProtocol == "C_GET_RECORD_EPISODE") 
		{
			MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.NET_MSG5,POPUP_TYPE.AUTO,0,0,POPUP_REQ_LOCALE.TITLE,
				string.Empty,"NET_MSG5", false);
		}
		else if (MonoSingleton<NetServiceMgr>.instance.currProtocol == "C_GET_USER_GAME_DATA_RET") 
		{
			// Code 9 decides on the game notice. On first run isShowNoti is 0 and CheckTime holds
			// today's weekday. If isShowNoti is 1 and the weekday still matches, say both 3, the
			// notice is skipped and VIP info is requested. On another weekday isShowNoti is reset
			// to 0. Otherwise the code becomes 11, and the next test shows the notice in the same
			// frame.
			if(MonoSingleton<NetServiceMgr>.instance.showPopupNum == 9)
			{
				if(!PlayerPrefs.HasKey("isShowNoti"))
				{
					PlayerPrefs.SetInt("isShowNoti", 0);
					PlayerPrefs.SetInt("CheckTime", (int)DateTime.Today.DayOfWeek);
				}
				
				if(PlayerPrefs.GetInt("isShowNoti") == 1)
				{
					if((int) DateTime.Today.DayOfWeek == PlayerPrefs.GetInt("CheckTime"))
					{
						MonoSingleton<NetServiceMgr>.instance.showPopupNum = 0;
						MonoSingleton<NetServiceMgr>.instance.SendGetUserVipInfo();
						return;
					}
					else
					{
						PlayerPrefs.SetInt("isShowNoti", 0);
					}
				}
				
				MonoSingleton<NetServiceMgr>.instance.showPopupNum = 11;
			}
			
			if(MonoSingleton<NetServiceMgr>.instance.showPopupNum == 11)
			{
				MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.GAME_NOTICE,POPUP_TYPE.CLR,0,0,POPUP_REQ_LOCALE.TITLE,
					string.Empty,"GAME_NOTICE", false);
				MonoSingleton<NetServiceMgr>.instance.showPopupNum = 0;
				return;
			}
			else if(MonoSingleton<NetServiceMgr>.instance.showPopupNum == 10)
			{
				// Code 10 requests VIP info without showing the notice.
				MonoSingleton<NetServiceMgr>.instance.SendGetUserVipInfo();
				MonoSingleton<NetServiceMgr>.instance.showPopupNum = 0;
			}
		}
		
		// The IAP listener object is re-enabled whenever no popup is set; taps and keys count only
		// when popupNum is also NONE.
		if(!MonoSingleton<PopupWinManager>.instance.GetPopupSet())
		{
			if(!MonoSingleton<SysDataMgr>.instance.GoogleIAPListenerObj.gameObject.activeSelf)
				MonoSingleton<SysDataMgr>.instance.GoogleIAPListenerObj.gameObject.SetActive(true);
			if (MonoSingleton<PopupWinManager>.instance.popupNum == POPUP_NUMBER.NONE)
			{
				if (Input.GetMouseButtonDown(0))
				{
					if (MonoSingleton<SysDataMgr>.instance.startTitleScene)
					{
                        MonoSingleton<VoiceHandler>.instance.StopMusic();
                        MonoSingleton<VoiceHandler>.instance.StopVoice();

                        // Music, voice and unused assets are released first, and
                        // preLoadedSceneName records this scene.
                        Resources.UnloadUnusedAssets();
                        MonoSingleton<SysDataMgr>.instance.preLoadedSceneName = "2.Title";

						// With CheckTutorial true and tute 0, the prologue loads only after its
						// image bundle is downloaded. Otherwise the main menu loads with
						// showPopupNum cleared and combackMenuTime set to the current UTC time.
						if (MonoSingleton<SysDataMgr>.instance.CheckTutorial() && MonoSingleton<NetServiceMgr>.instance.userData.tute == 0) {
							DownloadManager.Instance.WaitDownload("PrologueImages.assetBundle", _ => {
								MonoSingleton<SysDataMgr>.instance.LoadLevel ("7.Prologue");
							});
                            
                        }
						else
						{
							MonoSingleton<NetServiceMgr>.instance.showPopupNum = 0;
							MonoSingleton<SysDataMgr>.instance.combackMenuTime = MonoSingleton<NetServiceMgr>.instance.GetCurrUtcNow();
							MonoSingleton<SysDataMgr>.instance.LoadLevel ("3.MainMenu");
						}
					}
				}
				else if (Input.GetKeyDown(KeyCode.Clear) || Input.GetKeyDown(KeyCode.Escape))
				{
					// The exit prompt is offered only when CheckTutorial returns false.
					if(!MonoSingleton<SysDataMgr>.instance.CheckTutorial())
					{
						MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.GAME_EXIT, POPUP_TYPE.YES_NO, 0,1,POPUP_REQ_LOCALE.TITLE,
						                                                     string.Empty,"GAME_EXIT", true);
					}
				}
			}
		}
	}
}
