/*
 * Handles the lobby login handshake for the NetServiceMgr singleton and declares the plain data
 * classes that server replies are read into. LobbyAuth decrypts the auth reply and branches on its
 * ret code. On success it either starts a bot gacha, finishes the tutorial flow, or records server
 * time and starts the system-update polling loop. A -11 code triggers SendRegisterGameID and -12
 * sets a popup. Req_SystemUpdateAuth keeps re-sending the update request while the server reports
 * conti 1, then asks for notice text. The methods share currProtocol, state, showPopupNum and the
 * socket, and Set_UserID_UserLV_From_Packet cuts the game ID and level out of raw reply text.
 */
using UnityEngine;
using System;
using SimpleJson;

public partial class NetServiceMgr : MonoSingleton<NetServiceMgr>
{
    /// <summary>
    /// Holds the uid, integer otp and gameid values of one authentication record.
    /// </summary>
    private struct pGameAuth
    {
        public string uid;
        public int otp;
        public string gameid;
    }

    /// <summary>
    /// Handler signature for an incoming reply: action and protocol numbers plus the JSON payload,
    /// passed by ref so a handler can replace the object itself.
    /// </summary>
    public delegate void ReceiveData(int nAction, int nProtocol, ref SimpleJson.JsonObject data);

    /// <summary>
    /// Members start at 1, so default(ScenarioLevel), which is 0, matches no named level.
    /// </summary>
    public enum ScenarioLevel : int
    {
        Normal = 1,
        Hard = 2,
    }

    /// <summary>
    /// Handles the lobby authentication reply; the payload arrives encrypted and every field is
    /// read only after JsonDecrypt has replaced it.
    /// </summary>
    protected void LobbyAuth(JsonObject data)
    {
        currProtocol = "C_LOBBY_AUTH_RET";

        data = JsonDecrypt(data);
        // Parse throws if ret is not an integer string; any ret other than 1, -11 or -12 falls
        // through with no action and no popup.
        Int32 authRet = Int32.Parse(data["ret"].ToString());

        if (authRet == 1)
        {
            // Bot-make mode skips every remaining login step and goes straight to a single
            // multi-gacha request.
            if (MonoSingleton<SysDataMgr>.instance.BOT_MAKE == true)
            {
                SendMultiGacha(1);
                return;
            }

            // With lobbyType 1, only the tutorial result may be sent and popup 100 is raised;
            // server time is not recorded and the system update loop is not started.
            if (lobbyType == 1)
            {
                if (MonoSingleton<TutorialMgr>.instance.phaseNum == T_PHASE_NUM.PHASE_85)
                {
                    SendTute_Result(userData.tute);
                }
                showPopupNum = 100;
                return;
            }

            string curTime = data["curTime"].ToString();
            bBonus = Int32.Parse(data["bBonus"].ToString());
            // curTime is seconds since the Unix epoch; for example "3600" gives one hour past the
            // epoch, and the nine-hour shift below makes it ten. The Kind stays Utc even after the
            // shift.
            DateTime epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            currSerNowTime = epoch.AddSeconds(double.Parse(curTime)).AddHours(9d);
            // Set only after currSerNowTime holds the converted server time, so readers gated on
            // this flag see a filled value.
            enableActSerTime = true;

            // Starts the polling loop whose replies go to Req_SystemUpdateAuth.
            SendReq_SystemUpdate();
        }
        else if (authRet == -11)	//은백으로 인식 데이터 베이스에 게임아이디가 없을 경우
        {
            SendRegisterGameID();
        }
        else if (authRet == -12)	//현재 게임에 접속중인 계정
        {
            showPopupNum = 12;
        }
    }

    /// <summary>
    /// Sends an empty-bodied system update request; state is marked SENDED before the emit, and the
    /// reply may call this method again.
    /// </summary>
    protected void SendReq_SystemUpdate()
    {
        currProtocol = "C_REQ_SYSTEM_UPDATE";
        state = NET_STATE.SENDED;
        axisSocket.Emit(Protocol["C_REQ_SYSTEM_UPDATE"].ToString(), new sr());
    }

    /// <summary>
    /// Unlike LobbyAuth, this reads the payload without decrypting it, so ret and conti must be
    /// readable in plain form.
    /// </summary>
    protected void Req_SystemUpdateAuth( JsonObject data )
    {
        currProtocol = "C_REQ_SYSTEM_UPDATE_RET";

        Int32 authRet = Int32.Parse(data["ret"].ToString());

        if (authRet == 1)
        {
            // The loop continues for as long as the server keeps answering ret 1 with conti 1; any
            // other conti value ends it.
            Int32 _conti = Int32.Parse(data["conti"].ToString());

            if (_conti == 1)        // 원하는 정보 아직 완성 안됨. 재요청 
            {
                SendReq_SystemUpdate();
            }
            else                    // 원하는 정보 다 받음
            {
                SendNoti_GetTxt();  // 공지사항 요청
            }
        }
        else
        {
            SendNoti_GetTxt();  // 에러처리 임시 - 공지사항 요청
        }
    }

    /// <summary>
    /// Builds the game ID registration message after LobbyAuth reports ret -11.
    /// </summary>
    public void SendRegisterGameID()
    {
        string userID = null;

        // Only the IP_Inspection target sends the account ID as gid; every other target sends an
        // empty string.
        if (MonoSingleton<SysDataMgr>.instance.Get_Server_target == SERVER_TARGET.IP_Inspection)
        {
            userID = accountID;
        }
        else
        {
            userID = string.Empty;
        }        

        currProtocol = "C_REGISTER_GAMEID";
        state = NET_STATE.SENDED;

        JsonObject msg = new JsonObject();
        msg.Add("uid", userAuth.uid);
        msg.Add("gid", userID);   
        msg.Add("otp", userAuth.otp);
        // Time zone is fixed at 9, the same offset LobbyAuth adds to server time.
        msg.Add("tZone", 9);
        // The JSON text is encrypted as one string before sending, matching the decrypt step
        // LobbyAuth applies to replies.
        axisSocket.Emit(Protocol["C_REGISTER_GAMEID"].ToString(), new ss<string>(JsonEncrypt(msg.ToString())));
    }

    /// <summary>
    /// Returns the game ID last captured by Set_UserID_UserLV_From_Packet, or empty after
    /// Set_User_Restore_Data_Init.
    /// </summary>
    public string Get_UserID_Restore()
    {
        return userID_Restore;
    }

    /// <summary>
    /// Returns the level text last captured by Set_UserID_UserLV_From_Packet, kept as a string and
    /// not parsed.
    /// </summary>
    public string Get_UserLV_Resotre()
    {
        return userLV_Restore;
    }

    /// <summary>
    /// Resets both restore values to empty strings in one statement.
    /// </summary>
    public void Set_User_Restore_Data_Init()
    {
        userID_Restore = userLV_Restore = string.Empty;
    }

    /// <summary>
    /// Classifies a raw reply by substring search, not by parsing JSON. The checks run in order 0,
    /// -2, -5, 1, so when text matches more than one pattern the earlier check decides. A reply
    /// that matches none returns 11.
    /// </summary>
    private int Set_UserID_UserLV_From_Packet(string data)
    {
        if (data.Contains("\"ret\":0"))         // 로그인 실패(보안키 오류 등)
        {
            return 0;
        }
        else if (data.Contains("\"ret\":-2"))   // OTP키 오류 : 서버 이상
        {
            return -2;
        }
        else if (data.Contains("\"ret\":-5"))   // 강제 블럭
        {
            return -5;
        }
        else if (data.Contains("\"ret\":1"))    // 로그인 성공
        {
            // These keys assume compact JSON with no spaces and with gameid as a quoted string
            // followed by gameLv and then gameExp, each appearing once.
            string _key_UserID = "gameid\":\"";
            string _key_UserLV = ",\"gameLv\":";
            string _key_StartUserExp = ",\"gameExp\":";

            int _start, _end, _start2;

            _start = data.IndexOf(_key_UserID);
            _end = data.IndexOf(_key_UserLV);
            _start2 = data.IndexOf(_key_StartUserExp);

            // For the text gameid":"abc","gameLv":5,"gameExp":7, _start is 0, _end is 13 and
            // _start2 is 24. The ID starts at 9 (the 9-character key length) with length
            // 13-0-10=3, giving "abc". Subtracting the 10-character gameLv key leaves out the
            // closing quote.
            userID_Restore = data.Substring(_start + _key_UserID.Length, (_end - _start) - _key_UserLV.Length);
            // Continuing the example, the level starts at 13+10=23 with length 24-13-10=1, giving
            // "5".
            userLV_Restore = data.Substring(_end + _key_UserLV.Length, (_start2 - _end) - _key_UserLV.Length);

            return 1;
        }

        return 11;
    }

    #region 올벳 _20140825
    /// <summary>
    /// One boss entry in the all-bet data, with current and maximum HP and a time limit.
    /// </summary>
    private class CSAllBat_BossData
    {
        public int slot;
        public int bossIdx;
        public int bossID;
        public int bossLv;
        public int bossHP;
        public int bossMax;
        public int limitTime;
    }

    public class CSAllbatClearRw
    {
        public int item;
        public int grade;
        public int iType;
        public int iSlot;
        public int iCnt;
    }

    private class CSAllbatHistory
    {
        public int seq;
        public string gameid;
        public int bossIdx;
        public int bossID;
        public int bossLv;
        public int bossMax;
        public int regDate;
    }

    /// <summary>
    /// Joins the boss fields of CSAllBat_BossData with the seq, gameid and regDate fields of
    /// CSAllbatHistory, plus giveCheck.
    /// </summary>
    public class CSAllbatTotalLog
    {
        public int slot;
        public int bossIdx;
        public int bossID;
        public int bossLv;
        public int bossHP;
        public int bossMax;
        public int limitTime;
        public int seq;
        public string gameid;
        public int regDate;
        public int giveCheck;
    }

    public class CSAllbatHistoryUser
    {
        public int slot;
        public int deal;
        public int lastCheck;
        public int giveCheck;
    }
    #endregion

    public class CSLoginBonus
    {
        public int rwType;		//1 부위보상 선택(1:복주머미) type2,slot3,cnt4
                                //2 개근보상 나머지 전부
        public int item;		//상품아이디1,		1,2
        public int iType;		//미지급아이템타입2,	1,2
        public int slot;		//미지급아이템슬롯3, 	1,2
        public int cnt;		//개근보상갯수4,		2
    }

    /// <summary>
    /// One daily mission: its id, progress count and the today value.
    /// </summary>
    public class CSDayMisson
    {
        public int id;
        public int count;
        public int today;
    }

    /// <summary>
    /// Quest reward reply: level and experience after the reward, bUp as a flag, and one item
    /// described by item, type, slot and count.
    /// </summary>
    public class CSQuestReward
    {
        public int ret;
        public bool bUp;
        public int curLv;		//1
        public int curExp;		//2
        public int curPt;
        public int item;		//3
        public int iType;		//4
        public int iSlot;		//5
        public int iCnt;		//6
    }

    public class CSBasicMission
    {
        public int seq;
        public int curid;
        public int collect;
    }

    /// <summary>
    /// One notice with title, message, web value, banner number, and registration and expiry times
    /// stored as integers.
    /// </summary>
    public class CSNotiText
    {
        public int id;
        public string title;
        public string msg;
        public string web;
        public int regDate;
        public int expireDate;
        public int banner;
    }

    public class CSNotiMsg
    {
        public int id;
        public int msgType;
        public string msg;
        public int regDate;
        public int targetDate;
    }

    #region spl_jsontest_etc
    public class CSInAppBonusState
    {
        public int mode;
        public int startDate;
        public int sum1;
        public int active;
    }

    /// <summary>
    /// Reward reply holding up to two items, each as id, type, slot and count; the suffix 1 or 2
    /// marks which item.
    /// </summary>
    public class CSInAppBonusGet
    {
        public int mode;
        public int ret;
        public int i1;
        public int type1;
        public int slot1;
        public int cnt1;
        public int i2;
        public int type2;
        public int slot2;
        public int cnt2;
    }
    #endregion

    /// <summary>
    /// Generic reward entry; type selects which of the coded categories id belongs to.
    /// </summary>
    private class CSDef_RW
    {
        public int type;	//1:아이템, 2:장비, 3:서포터
        public int id;
        public int slot;
        public int cnt;
    }
    public class CSChapterStage
    {
        public int slot;		//스테이지번호
        public int idx;		//스테이지index
        public int result;	//결과처리
        public int bitSum;	//스테이지별3개 비트합
    }

    #region Training_Result
    /// <summary>
    /// A value type, so copies are independent, unlike the class-based reward records in this file.
    /// </summary>
    public struct TrainingReward
    {
        public int item; //1
        public int iType;//2
        public int iSlot;//3
        public int iCnt; //4
        public int iGrade;//5
    }

    /// <summary>
    /// Training result: level, experience, gold and points after training, then six reward slots.
    /// Each slot is an item, type, slot, count and grade group, and the suffix 1 to 6 names the
    /// slot.
    /// </summary>
    public class CSTrainRet
    {		// 훈련 결과
        public int bEnd;		// 발전소 연습의 끝
        public int bUp;
        public int curLv;		//1
        public int curExp;		//2
        public int curGold;	//3
        public int curPt;

        public int item1;		//4
        public int iType1;		//5
        public int iSlot1;		//6
        public int iCnt1;		//7
        public int iGrade1;	//8

        public int item2;		//9
        public int iType2;		//10
        public int iSlot2;		//11
        public int iCnt2;		//12
        public int iGrade2;	//13

        public int item3;		//14
        public int iType3;		//15
        public int iSlot3;		//16
        public int iCnt3;		//17
        public int iGrade3;	//18			

        public int item4;		//28
        public int iType4;		//29
        public int iSlot4;		//30
        public int iCnt4;		//31
        public int iGrade4;	//32

        //신설 모험의 결에대한 처리용 슬롯
        public int item5;
        public int iType5;
        public int iSlot5;
        public int iCnt5;
        public int iGrade5;

        //스포일러 6칸
        public int item6;
        public int iType6;
        public int iSlot6;
        public int iCnt6;
        public int iGrade6;
    }

    /// <summary>
    /// Stage result with four reward slots as slot, item and amount triples, plus the newly opened
    /// normal and hard stage values.
    /// </summary>
    public class CSResultStage
    {		// 발전소 결과
        public int bUp;
        public int curLv;		//1
        public int curExp;		//2
        public int curGold;	//3
        public int curPt;
        public int getExp;
        public int getGold;    //k_getgold개념이 스테이지 종료시점으로 이동했으므로 클라에 각자 계산해 넣어야 하 몬...
        public int slot1;
        public int item1;
        public int amount1;
        public int slot2;
        public int item2;
        public int amount2;
        public int slot3;
        public int item3;
        public int amount3;
        public int slot4;
        public int item4;
        public int amount4;
        public int openStg;	//5
        public int openHardStg;
    }

    public class CSDiscoverEnd
    {		// 탐색 종료
        public int type;		//1
        public int slot;		//2
        public int item;		//3
        public int cnt;		//4
    }
    #endregion

    /// <summary>
    /// Control result with the player's new stats and two reward items, each with a grade.
    /// </summary>
    public class CSControlRet
    {		// 조작 결과
        public int bUp;
        public int curLv;		//1
        public int curExp;		//2
        public int curGold;	//3
        public int curPt;

        public int item1;		//4
        public int iType1;		//5
        public int iGrade1;	//6
        public int iSlot1;		//7
        public int iCnt1;		//8

        public int item2;		//9 
        public int iType2;		//10
        public int iGrade2;	//11
        public int iSlot2;		//12
        public int iCnt2;		//13
    }

    /// <summary>
    /// A supporter card offered by another player: owner id and level, card, grade and level,
    /// equipment, and three option values.
    /// </summary>
    public class CSUserSupproter
    {	// 대전참가 서포터
        public string gameid;		// 3 아이디
        public int gameLv;

        public int icon;
        public int card;			// 4 카드
        public int grade;			// 5 그레이드
        public int lv;				// 6 레벨

        public int weapon;			// 7 무기
        public int def;			// 8 방어구

        public int opt1;			// 9 부가 능력
        public int opt2;			// 10
        public int opt3;			// 11
    }

    /// <summary>
    /// One gacha machine entry; on and ace flags are integers and the dates are integer times.
    /// </summary>
    public class CSGachaMenu
    {
        public int slot;		// 1
        public int machine;	// 2
        public int onFlag;		// 3
        public int aceFlag;	// 4
        public int startDate;	// 5
        public int endDate;	// 6
        public int evMachine;  // 이벤트 전용 머신 1~21
        public int stepGacha;  // 이벤트 카드 Step 체크

        /// <summary>
        /// Initialized to an empty string, so the url field is never null unless a caller assigns
        /// null.
        /// </summary>
        public string url = string.Empty;  // 이벤트 웹 url
    }

    public class CSGuildPost
    {
		/// <summary>
		/// Field meanings follow the comments beside them; the ticket fields come as a max value, a
		/// per-gain value and an id.
		/// </summary>
		public int         id;                  //직위
		public int         lv;                  //내용
		public int         exp;                 //개인경험치
		public int         type;                  //직위 타입 :  1= 길타
		public int         expHr;               //길타경험치
		public int         cycleTime;           //획득 갱신주기
		public int         maxNum;              //노말 보급 최대말
		public int getAtk;
		public int bossMgr;
		public int getGold;
		public int maxGold;
		public int imNum;                      // 보조 아이템 획득 최대 수
		public int imrNum;                     // 보조 아이템 획득 갱신 수 ( 하루를 몇개로 나눌지 )
		public int imrChance;                  // 보조 아이템 획득 찬스 - 100%를 몇 개로 나눌지
		public int getTicket;
		public int maxTicket;
		public int ticketId;
    }
    //유저 길드 상세 정보
    public class CSGuildInf
    {
        public string gName;
        public string tMsg;
        public int jType;
        public int fFrame;
        public int fIcon;

        public int limitCnt;	//최고인원.
        public int curCnt;		//현재인원.

        /// <summary>
        /// Membership state of the viewing player: 0, 1 or 2 as noted.
        /// </summary>
        public int state;		//0미가입 1가입 2관리자
        public int guildkey;

        public int limitLv;     //가입조건.
        public int guildLv;     //길드 현재 레벨
    }

    //개인 - 길드 상세 정보
    public class CSMyGuildInf
    {
        public string gName;
        public int fFrame;
        public int fIcon;
        public string gDesc;
        public int jType;
        public int limitCnt;
        public int curCnt;
        public int limitLv;
    }
    //길드원
    public class CSGuildUser
    {
        public int slot;
        public int auth;
        public string gameid;
        public int gameLv;
        public int services;
        public int cTime;
        public int icon;
    }

    //가입신청자
    public class CSGuildApplyUser
    {
        public int slot;
        public string gameid;
        public int gameLv;
        public string joinMsg;
        public int regDate;
        public int iconid;
    }

    //길드 할당주둔지 + 보상 수령
    public class CSMyGuildMgrInf
    {
        /// <summary>
        /// Garrison reply: ret code, entry state and times, then seven base values numbered base1
        /// to base7.
        /// </summary>
        public int ret;

        public int inState;
        public int inDate;
        public int outDate;
        public int resetTime;
        public int mailTime;
        public int base1;
        public int base2;
        public int base3;
        public int base4;
        public int base5;
        public int base6;
        public int base7;
    }

    //길드 - 작전지시
    public class CSGuildBoardList
    {

        public string gameid;
        public string msg;
        public int wTime;
        public int auth;
    }

    //주둔지
    public class CSGuildBase
    {
        /// <summary>
        /// One garrison base, addressed by slot, with its experience and level.
        /// </summary>
        public int slot;
        public int exp;
        public int lv;
    }

    //길드 지원
    public class CSMyGuildWorker
    {
        /// <summary>
        /// A card sent out as guild support, with its working and calculation times and the base it
        /// works at.
        /// </summary>
        public int cardSlot;
        public int workTime;
        public int calcTime;
        public int workBase;
        public int services;
    }

    public class CSGuildSupproter
    {
        public int slot;
        public string gameid;
        public int gameLv;
        public int card;
        public int grade;
        public int lv;
        public int useTime;
        public int icon;
        public int weapon;
        public int def;

        public int opt1;
        public int opt2;
        public int opt3;
    }

    public class CSMyGuildSupport
    {
        public int cardSlot;
        public int card;
        public int grade;
        public int lv;
        public int useCnt;
        public int setTime;
        public int gainGold;
    }


    public class CSGuildWarState
    {
        /// <summary>
        /// Guild war status: wait and war state codes, war id and slot, and registration, semifinal
        /// and final times as integers.
        /// </summary>
        public int waitState;
        public int warType;
        public int warState;
        public int warID;
        public int warSlot;
        public int regTime;
        public int semiTime;
        public int finalTime;
    }

    public class CSGuildWarScoreList
    {
        public int slot;
        public int group_num;
        public int score;
        public string guildname;
    }

    //리워드
    public class CSGetGiftReward
    {
        /// <summary>
        /// Gift reward item with type, grade, count, slot and three option values.
        /// </summary>
        public int i1;
        public int iType;
        public int iGrade;
        public int iCnt;
        public int iSlot;
        public int opt1;
        public int opt2;
        public int opt3;
    }

    #region TIER_MAIL_UI_FLAT_20140805
    public class CSMailNew
    {
        /// <summary>
        /// Counts of new entries per mailbox category.
        /// </summary>
        public int mail;
        public int card;
        public int arm;
        public int stack;
        public int money;
    }
    #endregion

    //시합 상대방. 
    public class CSOPP_User
    {
        /// <summary>
        /// Basic profile of a PvP opponent: name, level, icon and rating.
        /// </summary>
        public string eName;
        public int Lv;
        public int icon;
        public int rating;
    }

    public class CSOPP_Deck
    {
		/// <summary>
		/// One card in the opponent's deck, with equipment and three option values.
		/// </summary>
		public int id;
		public int grade;
		public int lv;
        public int weapon;
        public int def;

        public int opt1;
        public int opt2;
        public int opt3;
    }

    public class CSPVP_Ranking
    {
        public int rank;       // 순위
        public string gameid;       // 
        public int rating;
        public int iconid;
    }

    public class CSPVP_Log
    {
        public int slot;
        public string gameid;       // 상대 ID
        /// <summary>
        /// Rating of the opponent at the time of the match; batType holds the win or loss result.
        /// </summary>
        public int rating;      // 랭팅 = 수아이콘
        public int rTime;       // 싸운시간.
        public int batType;     // 승패
        public int c1;          // 부대 레벨
    }

    public class CSPvpBox
    {
        /// <summary>
        /// Reward box entry; type picks one of the four categories listed, and slot refers to the
        /// undelivered item slot.
        /// </summary>
        public int type;       // 1:아이템, 2:장비, 3:서포터, 4:특화폐
        public int id;        // 아이템 아이디
        public int slot;       // 미지급 아이템 슬롯
        public int cnt;        // 갯수
    }

    public class CSAvata
    {
        public int slot;
        public int idx;
    }



    public class CSTicket
    {
        /// <summary>
        /// Ticket held in a slot, with its item code and count.
        /// </summary>
        public int slot;
        public int itemcode;
        public int count;
    }
}

#region 작전구역
/// <summary>
/// An area where a card is out exploring; endTime is a DateTime, unlike the integer times used in
/// the other classes here.
/// </summary>
public class CSDiscoverArea
{
    public int	area;		// 구역므나호  //1
    public int	cardSlot;	// 카드슬롯    //2
    public int	sTime;		// 시간
    public int reqHour;		// 요청시간
    public int	rwIdx;		// 보상칸데? //5
    public DateTime	endTime;	// 종료보상 타임
};

//발전소, 스토리 탐색 결과
public class CSGetReward
{
	/// <summary>
	/// Four parallel arrays: index i across all four describes one reward, so at most four rewards
	/// fit.
	/// </summary>
	public int[]	itemType;		//1:아이템,2:장비,3:서포터,4:디지털
	public int[]	slot;	
	public int[]	itemcode;
	public int[]	itemcount;

	/// <summary>
	/// Allocates each array with four zeroed entries, so a reward with itemType 0 marks an unused
	/// position.
	/// </summary>
	public CSGetReward()
	{
		itemType	= new int[4];
		slot		= new int[4];
		itemcode	= new int[4];
		itemcount	= new int[4];
	}
};

#endregion
/// <summary>
/// A team in slot tSlot with five member values, t1 to t5.
/// </summary>
internal class CSTeamInf
{
	public int tSlot;
	public int t1;
	public int t2;
	public int t3;
	public int t4;
	public int t5;
    public CSTeamInf()
	{}
};

#region 퀘스트 현황 요청 33091
public class CSDayTrainRec
{		// 요청 29번 전용
    /// <summary>
    /// Stage index and the number of times it was cleared.
    /// </summary>
    public int idx;		// 15	토벌(스테이지)
    public int clear;		// 3	반복횟수
}
#endregion	

#region 장비제작품
public class CSGetCha
{		// 획득 체험작 (return)
	/// <summary>
	/// Single gacha result: ret code, item and grade, the slot it was stored in, the cost type and
	/// amount paid, and three option values.
	/// </summary>
	public int ret;			// 1
	public int item;		// 2
	public int grade;		// 3
	public int retSlot;		// 4
	public int costType;   // 가챠 타입 1 금 2 캐시 //6.16유료 체험작 젬으로
	public int cost;       // 가챠로 이전지불비용 //6.16유료 체험작 젬으로
	public int epoc;
	public int opt1;
	public int opt2;
	public int opt3;
    public int realCash;
}

public class CSGetChaMulti
{		// 획득 체험작 (return)
	/// <summary>
	/// One item from a multi-pull; unlike CSGetCha it has no per-item cost or ret.
	/// </summary>
	public int item;		// 2
	public int grade;		// 3
	public int slot;		// 4
	public int epoc;
	public int opt1;
	public int opt2;
	public int opt3;
}
#endregion

#region message
public class CSMail
{		// 우편물
	/// <summary>
	/// The numbers after sName, title and msg record the maximum lengths of those texts.
	/// </summary>
	public int slot;		// 1
	public int mType;		// 1
	public string sName; // 24
	public string title; // 50
	public string msg;   // 500
	public int rDate;		// 5
	public int eDate;		// 6
    public int readFlag;    // 읽었는지 여부 0 : 안읽음 1 : 읽음
}

public class CSGift
{		// 선물함
	/// <summary>
	/// A gift holds up to five items, each with id, count and grade, plus gold and points.
	/// </summary>
	public int type;		// 1 L U D
	public int slot;		// 2
	public int mType;		// 1	관리자(0) 일반(1)
	public string sName;// 24	보냈음 사람
	public string title;// 50
	public string msg;	// 500
	public int i1;			// 3
	public int i1Cnt;		// 4
	public int gr1;		// 5
	public int i2;			// 6
	public int i2Cnt;		// 7
	public int gr2;		// 8
	public int i3;			// 9
	public int i3Cnt;		// 10
	public int gr3;		// 11
	public int i4;			// 12
	public int i4Cnt;		// 13
	public int gr4;		// 14
	public int i5;
	public int i5Cnt;
	public int gr5;
	public int rDate;		// 15
	public int eDate;		// 16
    public int readFlag;    // 16 읽었는지 여부 0 : 안읽음 1 : 읽음
    //보강 0619
    public int gold;
    public int point;
}
#endregion
#region 데이터보강	//SendGetMm
//실제 동시공격 데이터 구성.
public class CSMyDeckInfo
{
	/// <summary>
	/// First index is the deck (0 to 9), second the slot inside it (0 to 5); characDeckSlot holds
	/// the slot value for the same cell.
	/// </summary>
	public int[,]	characDeckID;		//10개의 덱을 각각 6개의 슬롯에 설정
	public int[,]	characDeckSlot;		//낱개의 셀에 해당하는 슬롯 정보

	public CSMyDeckInfo()
	{
		// Both grids start filled with zeros, so a zero marks an empty deck cell.
		characDeckID		= new int[10, 6];
		characDeckSlot		= new int[10, 6];
	}
}

/// <summary>
/// Card inventory entry; the boolean flags record where the card is in use (deck, exploration,
/// support, building) and whether it is selected in the owned-card window.
/// </summary>
public class CSMyCardDeck
{		// 카드 인벤토리 
	public int id;				// 3
	public int grade;			// 4
	public int level;			// 5
	public int slot;			// 6
	public int cLvExp;			// 7
	public int weapon;			// 8
	public int weaponSock;	// 9
	public int defence;		// 10
	public int defenceSock;	// 11
	public int regEpoc;		// 12
	public int subset;			// 13
	public int Atk;		    // 14
	public int Hp;				// 15
	public int opt1;			// 16
	public int opt2;			// 17
	public int opt3;			// 18
	public bool deckSet;		// 덱에 설정된 카드냐
	public bool discover;		// 탐색에 나가있는 카드냐 = 예 (재배치는 있으나 일단 보류)
	public bool support;		// 지원에 나가있는 카드냐 = 예
	public bool buidler;		// 건설에 나가있는 카드냐 = 예
    public bool selected;       // 소유카드창에서 절단사용으로 선택된 상태 표현
}
#endregion
#region 정리

/// <summary>
/// Item inventory summary entry with a total count, an ID and a unique ID.
/// </summary>
public class CSItemIvenInfo
{		// 아이템 인벤토리 현황
	public int totalCount;		// 1		// 280
	public int ID;				// 3
	public int uniqID;			// 10
}
#endregion

// 스테이지 선택시 오픈이 되는 지 체크용으로 사용 됨 체크가 혐들하다면 바로 사용 X
public class CSStageSelect
{
    public int chapter;
    public int stage;
    public int area;
}

/// <summary>
/// Review history record: type is one of the codes listed and cash is the amount tied to it.
/// </summary>
public class CReviewHistory
{
    public int type;//1.일 미션(1회), 2.일미션(2회),3.일미션(3회),4.길드탑지원,5.신규유저추가캐시 //=>(6.전투리뷰,7.업데이트리뷰)
    public int cash;
}

// 유저 데이터
public class CSUserData
{
    /// <summary>
    /// Account profile: id, level, experience, opened episode and stages, guild key, sign-in month
    /// and day, tutorial progress, stamina and login counters.
    /// </summary>
    public string gid;		// 6
    public int gLv;        // 7
    public int gExp;		// 8
    public int openEp;		// 
    public int openStg;	// 
    public int openHardStg;	//
    public int guildKey;	// 
    public int unlockCt;	// 
    public int signMon;	// 
    public int signDay;	// 
    /// <summary>
    /// Stored as a byte, unlike the other integer fields.
    /// </summary>
    public byte signCheck;	//
    public int sysVer;		// 
    public int avataid;	// 
    public int avCosid;	// 
    public int iconid;     // 
    public int cardIVCnt;	// 
    public int itemIVCnt;	//
    public int tZone;      // 
    public int tute;       //
    public int workSlot;   // 
    public int supSlot;    //

    public int curStm;     // 
    public int maxLimit;	// 
    public int continueLoginFirst; //초회 누적로그인
    public int continueLogin;      //누적로그인
    public int battleCnt;          //배틀횟수
    public int totalLogin;
}
//유저 데이터
public class CSUserData2
{
	/// <summary>
	/// Currency state: VIP rank and points, gold, cash kinds, points, tickets, and monthly pass
	/// fields.
	/// </summary>
	public int      vipRank;
	public int      vipPt;
	public int      gold;       // 18
	public int      cash;
	public int      realCash;       // 19
	public int      totalCash;  // 20 
	public int      point;      // 21
	public int      ticket;     // 22
	public int      month;		// 월정액
	public int      mToday;		// 일일 정액 상품 수령
	public int      mExpire;	// 정액 종료일
    public int getGold; //1055돌파전채집.
	public int getPoint;
    public int getExp;
}

// 카드 인벤토리 요청 28
public class CSMyCardInven
{
    /// <summary>
    /// The number pairs in these comments map each field to two numbers.
    /// </summary>
    public int slot;          // 21,6
    public int cardIdx;       // 카드 인덱스
    public int grade;         // 22,4
    public int cLevel;        // 23,5
    public int cLvExp;        // 24,7
    public int weapon;        // 25,8
    public int weaponSock;    // 26,9
    public int defence;       // 27,10
    public int defenceSock;   // 28,11
    public int regEpoc;       // 29.12
    public int opt1;          // 30,16
    public int opt2;          // 31,17
    public int opt3;          // 32,18
    public int Atk;           // 33,14
    public int Hp;            // 34,15
}

//아이템 인벤토리 요청 30 - 그 아이템하나하나의 정보
public class CSItemInven
{
    /// <summary>
    /// select is set only on the client, as a common selection flag.
    /// </summary>
    public int id;					// 13,3
    public int slot;				// 14,6
    public int itemcode;			// 15,3
    public int corpsType;			// 16,3
    public int count;				// 17
    public int sockItem;			// 18,9
    public int regEpoc;			// 19,12
    public int grade;
    public int type;

    public bool select;              // 공통 - 선택
}

// 소모품 - 그 아이템하나하나의 정보
public class CSExpendInven
{
    /// <summary>
    /// Consumable stack: slot, item code and count.
    /// </summary>
    public int slot;
    public int itemcode;
    public int count;
}

//재료 정보
public class CSMaterialInven
{
    /// <summary>
    /// Material stack with the same layout as CSExpendInven.
    /// </summary>
    public int slot;
    public int itemcode;
    public int count;
}

// 카드북 정보
public class CSCardBook
{
    /// <summary>
    /// Card book entry: card index, open state and two values, rLv and rPt.
    /// </summary>
    public int idx;		// 21	
    public int open;		// 22	
    public int rLv;		// 23
    public int rPt;		// 24
}

/// <summary>
/// Card catalog entry; ID, name and level are strings, while grade, trust and the options are
/// integers.
/// </summary>
public class CSCardFull
{		// 카드풀
    public string ID;		// 카드아이디
    public string name;	// 카드명
    public string level;   // 카드 레벨

    public int slot;		// 분류(슬롯)
    public int grade;		// 등급
    public int trust;		// 신뢰도
    public int corp;		// 분류(영역)
    
    public int opt1;
    public int opt2;
    public int opt3;

    public int subset;
}

// 스킬 아이콘 64			64. 스킬 아이콘 리스트
public class CSSkillIcon
{
    /// <summary>
    /// Maps a card id to up to four skill indexes.
    /// </summary>
    public int id;     // 카드 아이디
    public int skill1; // 스킬 인덱스
    public int skill2;
    public int skill3;
    public int skill4;
}
