/*
 * Sets up one entry in a control-stage list. Start takes a zero-based index from the GameObject's
 * name, so name "0" is stage 1. It reads the stage name and icon number from MainMenuManager and
 * counts how many of the stage's five records NetServiceMgr marks as cleared. It then shows a lock
 * sprite, a completion sprite or no overlay. OnClickDungeonSelect relies on that count and on
 * openCtrStageNum, so it depends on Start having run.
 */
using UnityEngine;
using System;

public class ControlListItem : MonoBehaviour 
{
	private int nIndexNum;
	
	public GameObject disableObj;
	public UISprite infoSpr;
	public UILabel nameLbl;
	public UIButton listButton;
	
	private int mClearCnt;
	
	void Start()
	{
		// Convert.ToInt32 throws if the object name is not numeric.
		nIndexNum = Convert.ToInt32(gameObject.name);

		int _i = 0;
				
		int _icon_num = MonoSingleton<MainMenuManager>.instance.SetMap_BackGrNumber( 2, nIndexNum+1 );

		string _str = null;
		// If no entry matches, _str stays null and the label receives null.
		for( int s=0; s<MonoSingleton<MainMenuManager>.instance.controlStageInf.Length; s++ )
		{
			if( MonoSingleton<MainMenuManager>.instance.controlStageInf[s].stageNum == (nIndexNum+1) ){
				_str = MonoSingleton<MainMenuManager>.instance.controlStageInf[s].stageName;
				break;
			}
		}
		
		nameLbl.text = _str;
		// The icon number is appended after a literal "0", so icon 3 gives "stage_normal_03".
		listButton.normalSprite ="stage_normal_0" + _icon_num;
		listButton.hoverSprite = "stage_normal_0" + _icon_num;
		listButton.pressedSprite = "stage_focus_0" + _icon_num;
		listButton.disabledSprite = "stage_focus_0" + _icon_num;
		
		// Reads five consecutive entries from the stage's first matching index. If that index is
		// 10, entries 10 to 14 are checked, and fewer than five remaining entries would run past
		// the array.
		for( _i=GetCtrStageArea_Index(); _i<GetCtrStageArea_Index()+5; _i++ )
		{
			// Only a clear value of exactly 1 counts; a missing record returns -1.
			if( GetFind_ControlRec( MonoSingleton<MainMenuManager>.instance.controlStageInf[_i].idx ) == 1 )
			{
				mClearCnt ++;
			}
		}
		
		// A stage is unlocked when its number is at most openCtrStageNum. Even then, all five
		// cleared keeps the overlay visible with the completion sprite.
		if( (nIndexNum+1) <= MonoSingleton<NetServiceMgr>.instance.openCtrStageNum )
		{
			if( mClearCnt == 5 )
			{
				disableObj.SetActive( true );
				infoSpr.gameObject.SetActive( true );
				infoSpr.spriteName = "Suppression-complete";
				infoSpr.MakePixelPerfect();
			}else{
				disableObj.SetActive( false );
				infoSpr.gameObject.SetActive( false );
			}
		}else{
			disableObj.SetActive( true );
			infoSpr.gameObject.SetActive( true );
			infoSpr.spriteName = "lock_icon";
			infoSpr.MakePixelPerfect();
		}
	}
	
	/// <summary>
	/// Returns the first matching index, or 0 when nothing matches, which looks the same as a match
	/// at 0.
	/// </summary>
	int GetCtrStageArea_Index()
	{
		int _i = 0;
		int _index = 0;
		for( _i=0; _i<MonoSingleton<MainMenuManager>.instance.controlStageInf.Length; _i++ )
		{
			if( MonoSingleton<MainMenuManager>.instance.controlStageInf[_i].stageNum == (nIndexNum+1) ){
				_index = _i;
				break;
			}
		}
		return _index;
	}

	/// <summary>
	/// Searches only the first controlClearDatCnt entries and returns the clear value of the first
	/// idx match. It returns -1 when the count is zero or nothing matches.
	/// </summary>
	int GetFind_ControlRec( int mIdx )
	{
		int _i=0;
		int _count = MonoSingleton<NetServiceMgr>.instance.controlClearDatCnt;
		
		if( _count == 0 ) return -1;

		for(_i=0; _i<_count; _i++ ){
			if( MonoSingleton<NetServiceMgr>.instance.controlCleatData[_i].idx == mIdx ){
				return MonoSingleton<NetServiceMgr>.instance.controlCleatData[_i].clear;
			}
		}
		return -1;
	}

	/// <summary>
	/// Ignored while a popup is open, when all five records are cleared, or when the stage is
	/// locked. Otherwise it only sets currCtrStage and the openTrainStage flag for other code to
	/// act on.
	/// </summary>
	public void OnClickDungeonSelect()
	{
		if( MonoSingleton<PopupWinManager>.instance.GetPopupSet() ) return;
		if( mClearCnt == 5 ) return;
		
		if( (nIndexNum+1) > MonoSingleton<NetServiceMgr>.instance.openCtrStageNum )
		{
			return;
		}
		
		MonoSingleton<NetServiceMgr>.instance.currCtrStage = nIndexNum+1;
		MonoSingleton<NetServiceMgr>.instance.openTrainStage = true;
	}
}
