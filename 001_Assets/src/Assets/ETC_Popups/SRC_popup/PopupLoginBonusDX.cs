/*
 * Shows the premium login bonus calendar with a tooltip for each day and sends the claim request.
 * Start gives each DXLoginStuff child the next consecutive LBTable row, beginning at
 * GetStartIndexOfDXLoginB. It sets each child's state from its position relative to todayBonusArr
 * and from inAppBonusGetList. Pressing a day shows its up to three rewards in a tooltip, placed
 * from the position Start saved. Claiming sends the request and closes the popup.
 */
using UnityEngine;

public class PopupLoginBonusDX : MonoBehaviour {

	public GameObject StuffTable;


	public DXLoginStuff[] stuffs;

	public GameObject TooltipObj;
	private Vector3 TooltipOriginPos;

	// Use this for initialization
	void Start () {
		TooltipObj.SetActive( false );

		// 텍스쳐 및 개수 초기화.
		stuffs = StuffTable.GetComponentsInChildren<DXLoginStuff>();

		
		int startIndexOfLB = MonoSingleton<SysDataMgr>.instance.GetStartIndexOfDXLoginB();

		int j=0;

		bool isSucc = false , isReceiptable = false , isTodayStuff = false ;



		foreach(DXLoginStuff stuff in stuffs)
		{
			isSucc = false;
			isReceiptable = false;
			isTodayStuff = false;

			// Today's slot is claimable and highlighted but not yet marked done.
			if( j == MonoSingleton<NetServiceMgr>.instance.todayBonusArr )
			{
				isSucc = false;
				isReceiptable = true;
				isTodayStuff = true;
			}
			else if( j > MonoSingleton<NetServiceMgr>.instance.todayBonusArr )
			{	// 마지막 인덱스(오늘)보다 미래라면?

				isSucc = false;
				isReceiptable = false;
			}
			else
			{
				// Past days are always done. They stay claimable only while their
				// inAppBonusGetList entry is nonzero.
				if( MonoSingleton<NetServiceMgr>.instance.inAppBonusGetList[j] == 0 )
				{
					isSucc = true;
					isReceiptable = false;
				}
				else
				{
					isSucc = true;
					isReceiptable = true;
				}
			}
			
			// Only the first reward's count (rw1c) is passed; OnPressStuff reads the other counts
			// for the tooltip.
			stuff.InitContext( startIndexOfLB , MonoSingleton<SysDataMgr>.instance.LBTable[startIndexOfLB].rw1c , isSucc , isReceiptable , isTodayStuff );

			startIndexOfLB++;

			j++;
		}

		for( j = 0 ; j < stuffs.Length ; j++ )
		{
			// Day labels are 1-based: the first slot shows 1.
			stuffs[j].SetDate( j+1 );
		}

		// Saved after the loop; each tooltip placement offsets from this position rather than from
		// its last spot.
		TooltipOriginPos = TooltipObj.transform.localPosition;
	}

	public void OnPressStuff( int m_nLBIndex, int nIndex )
	{
		// Each row holds up to three reward codes; 0 in rw2 or rw3 means that reward is absent.
		int a = MonoSingleton<SysDataMgr>.instance.LBTable[m_nLBIndex].rw1;
		int b = MonoSingleton<SysDataMgr>.instance.LBTable[m_nLBIndex].rw2;
		int c = MonoSingleton<SysDataMgr>.instance.LBTable[m_nLBIndex].rw3;

		int a_t = MonoSingleton<SysDataMgr>.instance.GetItemType( a );
		int b_t = 0;
		int c_t = 0;
		if( b != 0 )
			b_t = MonoSingleton<SysDataMgr>.instance.GetItemType( b );
		if( c != 0 )
			c_t = MonoSingleton<SysDataMgr>.instance.GetItemType( c );

		TooltipObj.SetActive( true );
		// Moves the tooltip 110 units down per row of five slots. nIndex 7 gives 7/5 = 1, so 110
		// units below the first row.
		TooltipObj.transform.localPosition = TooltipOriginPos - new Vector3( 0 , ( 110 * ( nIndex / 5 ) ) , 0f );

		UILabel label = TooltipObj.GetComponentInChildren<UILabel>();

		// 1자리
		if( a_t == 1 )
		{
			label.text = MonoSingleton<SysDataMgr>.instance.GetCharacName( a.ToString() );
		}
		else
		{
			label.text = MonoSingleton<SysDataMgr>.instance.GetItemName( a );
		}
		// Each line reads "name Xcount", and lines are joined with newlines.
		label.text += " X" + MonoSingleton<SysDataMgr>.instance.LBTable[m_nLBIndex].rw1c;

		if( b == 0 )
			return;

		// 2자리
		if( b_t == 1 )
		{
			label.text += "\n" + MonoSingleton<SysDataMgr>.instance.GetCharacName( b.ToString() );
		}
		else
		{
			label.text += "\n" + MonoSingleton<SysDataMgr>.instance.GetItemName( b );
		}
		label.text += " X" + MonoSingleton<SysDataMgr>.instance.LBTable[m_nLBIndex].rw2c;

		if( c == 0 )
			return;

		// 3자리
		if( c_t == 1 )
		{
			label.text += "\n" + MonoSingleton<SysDataMgr>.instance.GetCharacName( c.ToString() );
		}
		else
		{
			label.text += "\n" + MonoSingleton<SysDataMgr>.instance.GetItemName( c );
		}
		label.text += " X" + MonoSingleton<SysDataMgr>.instance.LBTable[m_nLBIndex].rw3c;
	}

	public void OnReleaseStuff()
	{
		TooltipObj.SetActive( false );
	}

	public void OnClickRecive()
	{
		// The claim is sent before bBonus is read, so the check sees its value at that moment.
		MonoSingleton<NetServiceMgr>.instance.SendPremium_GetToday( 2 , 0 );

		// A pending normal login bonus is flagged on the popup manager before this popup closes.
		if( MonoSingleton<NetServiceMgr>.instance.bBonus == 1 )
			MonoSingleton<PopupWinManager>.instance.saveLoginBonus = true;

		MonoSingleton<PopupWinManager>.instance.popupNum = POPUP_NUMBER.NONE;
	}

}
