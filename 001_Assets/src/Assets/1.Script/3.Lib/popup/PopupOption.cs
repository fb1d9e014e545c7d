/*
 * Sound settings popup with on and off toggles for music, effects and voice, plus battle-exit and
 * close buttons. Start reads the saved flags in SysDataMgr and calls the matching On or Off
 * handler so the toggle visuals match. Each handler first sets its pair of GameObjects, with index
 * 0 shown for on and index 1 shown for off. It returns early when the flag already has the wanted
 * value, so syncing in Start never saves or restarts music.
 */
using UnityEngine;

public class PopupOption : MonoBehaviour
{
	public UILabel titleLbl;
	public UILabel closeLbl;
	public GameObject[] bgmOnOff;
	public GameObject[] fxOnOff;
	public GameObject[] voiceOnOff;
	
	// Use this for initialization
	void Start()
	{
		// A flag equal to 1 counts as on, and any other value goes to the Off handler. That
		// handler saves 0 unless the value is already 0.
		if( MonoSingleton<SysDataMgr>.instance.enableMusic == 1 )
			OnCheckBgm_On();
		else
			OnCheckBgm_Off();
			
		if( MonoSingleton<SysDataMgr>.instance.enableFx == 1 )
			OnCheckFx_On();
		else
			OnCheckFx_Off();
			
		if( MonoSingleton<SysDataMgr>.instance.enableVoice == 1 )
			OnCheckVoice_On();
		else
			OnCheckVoice_Off();
	}
	
	/// <summary>
	/// Only an actual change from off to on is stored: the handler sets the flag, saves with
	/// SaveAudioOpt, then restarts VoiceHandler.prevMusicName as a coroutine on this popup.
	/// </summary>
	public void OnCheckBgm_On()
	{
		bgmOnOff[0].SetActive(true);
		bgmOnOff[1].SetActive(false);
		
		if( MonoSingleton<SysDataMgr>.instance.enableMusic == 1 )
			return;
		
		MonoSingleton<SysDataMgr>.instance.enableMusic = 1;
		MonoSingleton<SysDataMgr>.instance.SaveAudioOpt();
		
		AudioClip sClip = null;
		StartCoroutine( MonoSingleton<VoiceHandler>.instance.playMusic(MonoSingleton<VoiceHandler>.instance.prevMusicName, sClip) );
	}
	
	/// <summary>
	/// Stops the music before the flag is set to 0 and saved.
	/// </summary>
	public void OnCheckBgm_Off()
	{
		bgmOnOff[0].SetActive(false);
		bgmOnOff[1].SetActive(true);
		
		if( MonoSingleton<SysDataMgr>.instance.enableMusic == 0 )
			return;
		
		MonoSingleton<VoiceHandler>.instance.StopMusic();
		
		MonoSingleton<SysDataMgr>.instance.enableMusic = 0;
		MonoSingleton<SysDataMgr>.instance.SaveAudioOpt();
	}
	
	public void OnCheckFx_On()
	{
		fxOnOff[0].SetActive(true);
		fxOnOff[1].SetActive(false);
		
		if( MonoSingleton<SysDataMgr>.instance.enableFx == 1 )
			return;
		
		MonoSingleton<SysDataMgr>.instance.enableFx = 1;
		MonoSingleton<SysDataMgr>.instance.SaveAudioOpt();
	}
	
	public void OnCheckFx_Off()
	{
		fxOnOff[0].SetActive(false);
		fxOnOff[1].SetActive(true);
		
		if( MonoSingleton<SysDataMgr>.instance.enableFx == 0 )
			return;
		
		MonoSingleton<SysDataMgr>.instance.enableFx = 0;
		MonoSingleton<SysDataMgr>.instance.SaveAudioOpt();
	}
	
	public void OnCheckVoice_On()
	{
		voiceOnOff[0].SetActive(true);
		voiceOnOff[1].SetActive(false);
		
		if( MonoSingleton<SysDataMgr>.instance.enableVoice == 1 )
			return;
		
		MonoSingleton<SysDataMgr>.instance.enableVoice = 1;
		MonoSingleton<SysDataMgr>.instance.SaveAudioOpt();
	}
	
	public void OnCheckVoice_Off()
	{
		voiceOnOff[0].SetActive(false);
		voiceOnOff[1].SetActive(true);
		
		if( MonoSingleton<SysDataMgr>.instance.enableVoice == 0 )
			return;
		
		MonoSingleton<SysDataMgr>.instance.enableVoice = 0;
		MonoSingleton<SysDataMgr>.instance.SaveAudioOpt();
	}
	
	/// <summary>
	/// Asks for confirmation through a yes/no popup instead of leaving the battle here.
	/// </summary>
	public void OnClickBattleExit()
	{
		MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.RETURN_MAIN_MENU, POPUP_TYPE.YES_NO, 0,0, POPUP_REQ_LOCALE.GAME, string.Empty,"RETURN_MAIN_MENU", true);
	}
	
	/// <summary>
	/// Clears the popup and the global button lock. It then calls PauseResume_Game unless
	/// BattleMgr.isStoped is set.
	/// </summary>
	public void OnClickClose()
	{
		MonoSingleton<PopupWinManager>.instance.popupNum = POPUP_NUMBER.NONE;
		MonoSingleton<SysDataMgr>.instance.uiAllButtonLock = false;
		if( !MonoSingleton<BattleMgr>.instance.isStoped )	
			MonoSingleton<BattleMgr>.instance.PauseResume_Game();
	}
}
