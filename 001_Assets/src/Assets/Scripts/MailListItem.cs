/*
 * Fills one row of a mail list from the mail collection picked by the current sub-menu page. The
 * row's index is the number in its GameObject name. Start parses that name and fills the labels.
 * LateUpdate re-reads the name each frame and fills the row again when MainMenuManager's flag for
 * that index is set, then clears the flag. A click passes the index to PopupWinManager to open the
 * mail popup, with no server request.
 */
using UnityEngine;
using System;

public class MailListItem : MonoBehaviour
{
    /// <summary>
    /// Row index, used directly as an index into the selected mail list and into
    /// bInfiniteListPoolSet, so it must be in range for both.
    /// </summary>
    int nIndexNum;

    public UISprite iconSpr;

    public GameObject newObj;

    public UILabel titleLbl;

    public UILabel contextLbl;

    public UILabel timeLbl;

    public UILabel remainLbl;

    void Start()
    {
        // int.Parse throws if the object name is not an integer.
        nIndexNum = int.Parse( gameObject.name );

        InitContext();
    }

    void InitContext()
    {

        string tempTitle    = null;
        string tempContext  = null;
        int    tempDate     = 0;
        int    tempEndDate  = 0;
        DateTime readDate = new DateTime();
        DateTime endDate  = new DateTime();

        // Page 0 reads mailList, 1 systemMail, 2 guildMail, and any other value personMail.
        if ( MonoSingleton<MainMenuManager>.instance.subMenuPageNum[0] == 0 )
        {
            tempTitle   = MonoSingleton<NetServiceMgr>.instance.mailList[nIndexNum].title;
            tempContext = MonoSingleton<NetServiceMgr>.instance.mailList[nIndexNum].sName;
            tempDate    = MonoSingleton<NetServiceMgr>.instance.mailList[nIndexNum].rDate;
            tempEndDate = MonoSingleton<NetServiceMgr>.instance.mailList[nIndexNum].eDate;
            
        }

        else if ( MonoSingleton<MainMenuManager>.instance.subMenuPageNum[0] == 1 )
        {
            tempTitle   = MonoSingleton<NetServiceMgr>.instance.systemMail[nIndexNum].title;
            tempContext = MonoSingleton<NetServiceMgr>.instance.systemMail[nIndexNum].sName;
            tempDate    = MonoSingleton<NetServiceMgr>.instance.systemMail[nIndexNum].rDate;
            tempEndDate = MonoSingleton<NetServiceMgr>.instance.systemMail[nIndexNum].eDate;
        }

        else if ( MonoSingleton<MainMenuManager>.instance.subMenuPageNum[0] == 2 )
        {
            tempTitle   = MonoSingleton<NetServiceMgr>.instance.guildMail[nIndexNum].title;
            tempContext = MonoSingleton<NetServiceMgr>.instance.guildMail[nIndexNum].sName;
            tempDate    = MonoSingleton<NetServiceMgr>.instance.guildMail[nIndexNum].rDate;
            tempEndDate = MonoSingleton<NetServiceMgr>.instance.guildMail[nIndexNum].eDate;
        }   
        
        else 
        {
            tempTitle   = MonoSingleton<NetServiceMgr>.instance.personMail[nIndexNum].title;
            tempContext = MonoSingleton<NetServiceMgr>.instance.personMail[nIndexNum].sName;
            tempDate    = MonoSingleton<NetServiceMgr>.instance.personMail[nIndexNum].rDate;
            tempEndDate = MonoSingleton<NetServiceMgr>.instance.personMail[nIndexNum].eDate;
        }

        titleLbl.text   = tempTitle;
        contextLbl.text = tempContext;
        
        readDate = MonoSingleton<NetServiceMgr>.instance.GetChangeDateTime( tempDate );
        timeLbl.text =  readDate.ToString();

        //만료 날짜를 구한다.
        endDate = MonoSingleton<NetServiceMgr>.instance.GetChangeDateTime( tempEndDate );



        // NEW는 표시하지 않는 것으로 결정
        newObj.SetActive( false );


        DateTime currTime = MonoSingleton<NetServiceMgr>.instance.GetCurrUtcNow();
        // The time left until expiry, measured against the time returned by GetCurrUtcNow.
        TimeSpan resultTime = endDate - currTime;

        remainLbl.gameObject.SetActive( true );
        // A span of 2.7 days shows "2日" and 0.5 days shows "12時間". Once expired, TotalHours is
        // negative and the cast truncates toward zero, so -1.5 hours shows -1.
        if( resultTime.TotalDays >= 1 )
        {
            remainLbl.text = MonoSingleton<SysDataMgr>.instance.GetLocalText(154) + (int)resultTime.TotalDays + "日";
        }
        else
        {
            remainLbl.text = MonoSingleton<SysDataMgr>.instance.GetLocalText(154) + (int)resultTime.TotalHours + "時間";
        }
    }

    public void OnClickMailOpen()
    {
        // When GetPopupSet returns true, the click does nothing.
        if ( MonoSingleton<PopupWinManager>.instance.GetPopupSet() )
        {
            return;
        }

        //서버에 요청하지 않고 아이템 정보를 전부 가지고 있음으로 서버 통신없이 userData넘어감.
        MonoSingleton<PopupWinManager>.instance.selectIndex = nIndexNum;

        // selectIndex is assigned first so it already holds this row's index when SetPopupMenu
        // runs.
        MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.MAIL, POPUP_TYPE.CLR, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU);
    }

    void LateUpdate()
    {
        // The name is read again every frame, so renaming the object moves this row to another
        // index.
        nIndexNum = Convert.ToInt32( transform.name );

        if ( MonoSingleton<MainMenuManager>.instance.bInfiniteListPoolSet[nIndexNum] )
        {
            InitContext();

            // Clearing the flag limits the refresh to once each time the flag is set.
            MonoSingleton<MainMenuManager>.instance.bInfiniteListPoolSet[nIndexNum] = false;
        }
    }
}
