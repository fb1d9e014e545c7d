/*
 * Drives a popup that claims queued mission rewards one mission at a time and shows their running
 * totals. Start chooses a daily or basic loop from the main menu's sub-page index, and the loop
 * polls the shared NetServiceMgr.showPopupNum value each frame. A value of 1000 sends a claim
 * request for the head of mm.DMissionList and sets 1001. A value of 1002 adds that mission's
 * rewards and item icons, then pops it from the list, and 2000 ends with an error. Update mirrors
 * progress until EndSeq hides the bar and shows the totals and the receive button.
 */
using UnityEngine;
using System;
using System.Collections;

public class PopupMissionItemRecv : MonoBehaviour {


	public UILabel MissionName;

	public UILabel AllGoldLabel;

	public UILabel AllPointLabel;

	public UILabel AllExpLabel;

	public UIGrid ItemGrid;

	public UIProgressBar Progress;

	public UILabel ProgressLabel;
	
	public GameObject ReceiveBtnObj;


	public GameObject ItemElement;

	public GameObject TooltipObj;

	public UILabel TooltipLabel;




	
	/// <summary>
	/// Found by GameObject name in Start; its DMissionList (and BMissionIDs for basic rewards) is
	/// the shared queue this popup consumes from the front.
	/// </summary>
	private UI_MainMenu mm;




	/// <summary>
	/// Captured once in Start before any removals, so it stays the fixed denominator of the
	/// progress label while the list shrinks.
	/// </summary>
	int TotalMissionNum;




	/// <summary>
	/// Running sums over every mission claimed so far; they are only written to the labels by
	/// EndSeq.
	/// </summary>
	int AllPoint;

	int AllGold;

	int AllExp;


	float ProgValue;

	Coroutine SendServerSeq;

	/// <summary>
	/// 1-based position shown in the progress label; with 3 queued missions it reads "1 / 3", then
	/// "2 / 3" after the first success.
	/// </summary>
	int indexing=1;

	// Use this for initialization
	void Start () {

		mm=GameObject.Find("UI_MainMenu").GetComponent<UI_MainMenu>();



		TotalMissionNum = mm.DMissionList.Count;

		// Only page values 0 and 1 start a loop; any other value leaves the popup idle with its
		// progress bar still showing.
		if( MonoSingleton<MainMenuManager>.instance.subMenuPageNum[ 0 ] == 0 )
		{	// 일일 보상.
			SendServerSeq = StartCoroutine( GetDailySeq() );
		}
		else if( MonoSingleton<MainMenuManager>.instance.subMenuPageNum[ 0 ] == 1 )
		{	// 기본 보상.
			SendServerSeq = StartCoroutine( GetBasicSeq() );
		}
	}

	IEnumerator GetDailySeq()
	{
		// Does nothing until something else sets showPopupNum to 1000; while it stays at 1001, 0
		// or any other value, the loop just waits a frame.
		while( true )
		{
			if( MonoSingleton<NetServiceMgr>.instance.showPopupNum == 1000 )
			{	// 보상을 즉시 달라고 서버에 요청.
							
				// Requires DMissionList to hold at least one entry whenever 1000 is seen, since
				// element 0 is read as the key into dayMisson.
				MonoSingleton<NetServiceMgr>.instance.SendGetDay_QuestClear( MonoSingleton<NetServiceMgr>.instance.dayMisson[ mm.DMissionList[ 0 ] ].id );
				MonoSingleton<NetServiceMgr>.instance.showPopupNum = 1001;	// 서버에 요청함. (응답은 2000으로)
				
			}
			else if( MonoSingleton<NetServiceMgr>.instance.showPopupNum == 1002 )
			{	// 서버에서 정상처리 됨.
				// Must run before RemoveAt, because MakeItemIconDaily reads the reward data
				// through DMissionList[0].
				MakeItemIconDaily();
				
				mm.DMissionList.RemoveAt( 0 );
				
				indexing++;
				
				if( mm.DMissionList.Count == 0 )
				{	// 미션 완료.
					yield return new WaitForSeconds( 0.5f );
					
					EndSeq( 0 );
					break;
				}
				else
				{
					// 쌓인 보상 미션 가져가기.
					MonoSingleton<NetServiceMgr>.instance.showPopupNum = 1000;
					
					// After re-arming 1000, the next request goes out on the following pass once
					// the half-second wait ends.
					yield return new WaitForSeconds( 0.5f );
				}
			}
			else if( MonoSingleton<NetServiceMgr>.instance.showPopupNum == 2000 )
			{	// 서버 연결 실패.
				EndSeq( 1 );
				break;
			}
			else
			{
				yield return new WaitForEndOfFrame();
			}
		}
		yield return null;
	}

	IEnumerator GetBasicSeq()
	{
		while( true )
		{
			if( MonoSingleton<NetServiceMgr>.instance.showPopupNum == 1000 )
			{	// 보상을 즉시 달라고 서버에 요청.
				// The request id still comes from dayMisson keyed by DMissionList, while the
				// reward data comes from BMissionIDs.
				MonoSingleton<NetServiceMgr>.instance.SendReward_QuestClear( MonoSingleton<NetServiceMgr>.instance.dayMisson[mm.DMissionList[0]].id );
				MonoSingleton<NetServiceMgr>.instance.showPopupNum = 1001;	// 서버에 요청함. (응답은 2000으로)
			}
			else if( MonoSingleton<NetServiceMgr>.instance.showPopupNum == 1002 )
			{	// 서버에서 정상처리 됨.
				MakeItemIconBasic();
				
				mm.DMissionList.RemoveAt( 0 );
				// Both lists are popped together, so the two must stay the same length and in
				// matching order for index 0 to refer to the same mission.
				mm.BMissionIDs.RemoveAt( 0 );
				
				indexing++;
				if( mm.DMissionList.Count == 0 )
				{	// 미션 완료.
					yield return new WaitForSeconds( 0.5f );

					EndSeq( 0 );
					break;
				}
				else
				{
					// 쌓인 보상 미션 가져가기.
					MonoSingleton<NetServiceMgr>.instance.showPopupNum = 1000;
					
					yield return new WaitForSeconds( 0.5f );
				}
			}
			else if( MonoSingleton<NetServiceMgr>.instance.showPopupNum == 2000 )
			{	// 서버 연결 실패.
				EndSeq( 1 );
				break;
			}
			else
			{
				yield return new WaitForEndOfFrame();
			}
		}

		yield return null;
	}

	/// <summary>
	/// Adds the head daily mission's point, gold and exp to the totals and adds one grid icon for
	/// each nonzero reward id among rwd1 to rwd3, paired with cnt1 to cnt3.
	/// </summary>
	void MakeItemIconDaily()
	{

		int rwd1=MonoSingleton<SysDataMgr>.instance.DailyMission[mm.DMissionList[0]].rwd1;

		int rwd2=MonoSingleton<SysDataMgr>.instance.DailyMission[mm.DMissionList[0]].rwd2;

		int rwd3=MonoSingleton<SysDataMgr>.instance.DailyMission[mm.DMissionList[0]].rwd3;


		AllPoint +=MonoSingleton<SysDataMgr>.instance.DailyMission[mm.DMissionList[0]].pt;

		AllGold +=MonoSingleton<SysDataMgr>.instance.DailyMission[mm.DMissionList[0]].gold;
		AllExp +=MonoSingleton<SysDataMgr>.instance.DailyMission[mm.DMissionList[0]].exp;

		if( rwd1 != 0 )
		{

			GameObject temp1 =NGUITools.AddChild(ItemGrid.gameObject,ItemElement);
			MissionBonusItem tempC1=temp1.GetComponent<MissionBonusItem>();

			// Each icon receives this popup as its third argument.
			tempC1.InitContext( 
			                   rwd1,
			                   MonoSingleton<SysDataMgr>.instance.DailyMission[mm.DMissionList[0]].cnt1, 
			                   this );
		}
		
		if( rwd2 != 0 )
		{

			GameObject temp2 =NGUITools.AddChild(ItemGrid.gameObject,ItemElement);
			MissionBonusItem tempC2=temp2.GetComponent<MissionBonusItem>();

			tempC2.InitContext( 
			                   rwd2,
			                   MonoSingleton<SysDataMgr>.instance.DailyMission[mm.DMissionList[0]].cnt2, 
			                   this );
		}
		
		if( rwd3 != 0 )
		{

			GameObject temp3 =NGUITools.AddChild(ItemGrid.gameObject,ItemElement);
			MissionBonusItem tempC3=temp3.GetComponent<MissionBonusItem>();

			tempC3.InitContext(
			                   rwd3,
			                   MonoSingleton<SysDataMgr>.instance.DailyMission[mm.DMissionList[0]].cnt3,
			                   this );
		}
		
		// Re-lays out the grid after every batch so the newly added icons are placed alongside the
		// earlier ones.
		ItemGrid.Reposition();

	}

	/// <summary>
	/// Same as MakeItemIconDaily, but reads the values through SysDataMgr getters keyed by
	/// BMissionIDs[0].
	/// </summary>
	void MakeItemIconBasic()
	{
		int pt = MonoSingleton<SysDataMgr>.instance.GetBasicMission_Point( mm.BMissionIDs[0] );
		int rwd1 = MonoSingleton<SysDataMgr>.instance.GetBasicMission_rwd1( mm.BMissionIDs[0] );
		int rwd2 = MonoSingleton<SysDataMgr>.instance.GetBasicMission_rwd2( mm.BMissionIDs[0] );
		int rwd3 = MonoSingleton<SysDataMgr>.instance.GetBasicMission_rwd3( mm.BMissionIDs[0] );

		AllPoint += pt;
		AllGold += MonoSingleton<SysDataMgr>.instance.GetBasicMission_Gold( mm.BMissionIDs[0] );
		AllExp += MonoSingleton<SysDataMgr>.instance.GetBasicMission_Exp( mm.BMissionIDs[0] );
		
		if( rwd1 != 0 )
		{
			GameObject temp1 =NGUITools.AddChild(ItemGrid.gameObject,ItemElement);
			MissionBonusItem tempC1=temp1.GetComponent<MissionBonusItem>();
			
			tempC1.InitContext( 
			                   rwd1,
			                  MonoSingleton<SysDataMgr>.instance.GetBasicMission_cnt1( mm.BMissionIDs[0] ), 
			                   this );
		}
		
		if( rwd2 != 0 )
		{
			GameObject temp2 =NGUITools.AddChild(ItemGrid.gameObject,ItemElement);
			MissionBonusItem tempC2=temp2.GetComponent<MissionBonusItem>();
			
			tempC2.InitContext( 
			                   rwd2,
			                   MonoSingleton<SysDataMgr>.instance.GetBasicMission_cnt2( mm.BMissionIDs[0] ), 
			                   this );
		}
		
		if( rwd3 != 0 )
		{
			GameObject temp3 =NGUITools.AddChild(ItemGrid.gameObject,ItemElement);
			MissionBonusItem tempC3=temp3.GetComponent<MissionBonusItem>();
			
			tempC3.InitContext(
			                   rwd3,
			                   MonoSingleton<SysDataMgr>.instance.GetBasicMission_cnt3( mm.BMissionIDs[0] ),
			                   this );
		}
		
		ItemGrid.Reposition();
	}

	/// <summary>
	/// type 0 is a normal finish; type 1 also overwrites the mission name with a fixed message,
	/// while the totals still show what was gathered before the failure.
	/// </summary>
	void EndSeq( int type = 0 )
	{
		// Hiding the bar also stops Update from rewriting the progress label, so the label keeps
		// its last text.
		Progress.gameObject.SetActive( false );
		ProgressLabel.gameObject.SetActive( false );
		ReceiveBtnObj.SetActive( true );

		AllGoldLabel.text = AllGold.ToString();
		AllPointLabel.text = AllPoint.ToString();
		AllExpLabel.text = AllExp.ToString();

		if( type == 1 )
		{
			MissionName.text = "サーバーエラー";
		} 

	}
	
	public void OnClickClose()
	{
		// Resetting to 0 makes a loop that is still running fall into its wait-a-frame branch.
		MonoSingleton<NetServiceMgr>.instance.showPopupNum = 0;

		MonoSingleton<PopupWinManager>.instance.popupNum = POPUP_NUMBER.NONE;
	}
	
	
	/// <summary>
	/// type 1 looks up a character name by the id as a string; any other type shows the item name
	/// and description on two lines.
	/// </summary>
	public void ShowToolTip( int itemid , int type = 0 )
	{
		TooltipObj.SetActive(true);


		

		if( type == 1 )
		{
			TooltipLabel.text = MonoSingleton<SysDataMgr>.instance.GetCharacName(itemid.ToString());
		}
		else
		{
			TooltipLabel.text = MonoSingleton<SysDataMgr>.instance.GetItemName(itemid) + "\n" + MonoSingleton<SysDataMgr>.instance.GetItemDescInfo(itemid);
		}
	}

	public void HideTooltip()
	{
		
		TooltipObj.SetActive(false);
	
	}
	// Update is called once per frame
	void Update () {

		if(Progress.gameObject.activeSelf)
		{
			Progress.value = ProgValue;
			ProgressLabel.text= indexing.ToString()+" / "+TotalMissionNum.ToString();
		}
	
	}

	void LateUpdate()
	{

	}
}
