using System;
using System.Collections;
using System.Collections.Generic;
using SimpleJson;
using JsonFx.Json;
using UnityEngine;

public partial class NetServiceMgr : MonoSingleton<NetServiceMgr>
{
    protected void GetPVP_MyStateAuth(JsonObject data)
    {
        currProtocol = "C_PVP_MY_STATE_RET";
        int ret = int.Parse(((object)data["ret"]).ToString());
        if (ret == 1)
        {
            if (useType == 0) SendGetExpendInven();
            else
            {
                DateTime temp = new DateTime();
                myPVP_StateCnt = int.Parse(((object)data["cnt"]).ToString());
                myPVP_BoxOpenT = int.Parse(((object)data["openTime"]).ToString());
                temp = GetChangeDateTime(myPVP_BoxOpenT);
                if (temp.Year == GetCurrUtcNow().Year)
                {
                    if (temp.Month == GetCurrUtcNow().Month)
                    {
                        if (temp.Day < GetCurrUtcNow().Day)
                        {
                            if (GetCurrUtcNow().Hour >= 4) myPVP_BoxOpenT = 0;
                        }
                    }
                    else
                    {
                        myPVP_BoxOpenT = 0;
                    }
                }
                else
                {
                    myPVP_BoxOpenT = 0;
                }
                DateTime temp2 = GetCurrUtcNow();
                temp2 = temp2.AddDays(1);
                pvpRwOpenTime = new DateTime(temp2.Year, temp2.Month, temp2.Day, 4, 0, 0);
                if (getMyRankType == 0) showPopupNum = 10;
                else
                {
                    if (pvpResult == 1)
                    {
                        showPopupNum = 10;
                    }
                    else
                    {
                        showPopupNum = 11;
                    }
                }
            }
        }
    }

    public void SendPVP_BoxOpen()
    {
        currProtocol = "C_PVP_BOX_OPEN";
        state = NET_STATE.SENDED;
        axisSocket.Emit(((object)Protocol["C_PVP_BOX_OPEN"]).ToString(), new { });
    }

    protected void GetPVP_BoxOpenAuth(JsonObject data)
    {
        currProtocol = "C_PVP_BOX_OPEN_RET";
        int ret = int.Parse(((object)data["ret"]).ToString());
        if (ret == 1)
        {
            for (int i = 0; i < getRewardItemID.Length; i++) getRewardItemID[i] = 0;
            getRewardGold = 0;
            getRewardPoint = 0;
            CSPvpBox tempBox = new CSPvpBox();
            tempBox = JsonReader.Deserialize<CSPvpBox>(((object)data["item"]).ToString());
            myPVP_StateCnt = tempBox.cnt;
            showPopupNum = 10;
        }
    }

    public void SendPVP_GetHistory()
    {
        currProtocol = "C_PVP_GET_HISTORY";
        state = NET_STATE.SENDED;
        axisSocket.Emit(((object)Protocol["C_PVP_GET_HISTORY"]).ToString(), new { });
    }

    protected void GetPVP_GetHistoryAuth(JsonObject data)
    {
        currProtocol = "C_PVP_GET_HISTORY_RET";
        string test = (((object)data["bat"]).ToString());
        if (test.Equals("[]"))
        {
            showPopupNum = 10;
        }
        else
        {
            pvpLog = JsonReader.Deserialize<CSPVP_Log[]>(((object)data["bat"]).ToString());
            CSPVP_Log temp = new CSPVP_Log();
            for (int i = 0; i < pvpLog.Length; i++)
            {
                for (int j = i + 1; j < pvpLog.Length; j++)
                {
                    if (pvpLog[i].rTime < pvpLog[j].rTime)
                    {
                        temp = pvpLog[i];
                        pvpLog[i] = pvpLog[j];
                        pvpLog[j] = temp;
                    }
                }
            }
            showPopupNum = 10;
        }
    }

    public void SendPVP_GetMyRank(int mType)
    {
        getMyRankType = mType;
        currProtocol = "C_PVP_GET_MY_RANK";
        state = NET_STATE.SENDED;
        axisSocket.Emit(((object)Protocol["C_PVP_GET_MY_RANK"]).ToString(), new { });
    }

    protected void GetPVP_GetMyRankAuth(JsonObject data)
    {
        currProtocol = "C_PVP_GET_MY_RANK_RET";
        int ret = int.Parse(((object)data["ret"]).ToString());
        if (ret == 1)
        {
            myPVP_Rank = int.Parse(((object)data["rank"]).ToString());
            myPVP_Rating = int.Parse(((object)data["rating"]).ToString());
        }
        if (getMyRankType == 2) SendPVP_GetTotalRankList(0, 1); //リーグ表示
        else SendPVP_GetTotalRankList(1, 1); //総合表示
    }

    public void SendPVP_GetTotalRankList(byte mType, int mPage)
    {
        getTotalRankType = mType;
        JsonObject mParam = new JsonObject();
        mParam.Add("page", mPage);
        currProtocol = "C_PVP_GET_TOTAL_RANK_LIST";
        state = NET_STATE.SENDED;
        axisSocket.Emit(((object)Protocol["C_PVP_GET_TOTAL_RANK_LIST"]).ToString(), new { body = JsonEncrypt(mParam.ToString()) });
    }

    protected void GetPVP_GetTotalRankListAuth(JsonObject data)
    {
        currProtocol = "C_PVP_GET_TOTAL_RANK_LIST_RET";
        if (getTotalRankType == 100)
        {
            if (data.ContainsKey("ret"))
            {
                showPopupNum = 101;
            }
            else
            {
                pvpPageRank = null;
                pvpPageRank = JsonReader.Deserialize<CSPVP_Ranking[]>(((object)data["rank"]).ToString());
                CheckingPVP_TotalRankList(1);
                pageRankAddCount = pvpPageRank.Length;
                ArrangePVP_TotalRankList();
                showPopupNum = 100;
            }
        }
        else
        {
            sendTotalCount = 1;
            pvpRanking = JsonReader.Deserialize<CSPVP_Ranking[]>(((object)data["rank"]).ToString());
            CheckingPVP_TotalRankList(0);
            if (getTotalRankType == 0) showPopupNum = 10;
            else
            {
                showPopupNum = 0;
                if (getMyRankType >= 100)
                {
                    SendPVP_Check(true);
                }
                else
                {
                    SendPVP_Check(false);
                    SendPVP_MyState(1);
                }
            }
        }
    }

    void CheckingPVP_TotalRankList(byte mType)
    {
        int temp = 0;
        int len = 0;
        CSPVP_Ranking[] tempR = null;
        if (mType == 0)
        {
            len = pvpRanking.Length;
            tempR = new CSPVP_Ranking[len];
            for (int j = 0; j < len; j++) tempR[j] = new CSPVP_Ranking();
            for (int i = 0; i < pvpRanking.Length; i++)
            {
                if (pvpRanking[i].gameid == null && pvpRanking[i].rating == 0 && pvpRanking[i].iconid == 0) continue;
                else
                {
                    tempR[temp] = pvpRanking[i];
                    temp++;
                }
            }
            pvpRanking = null;
            pvpRanking = new CSPVP_Ranking[temp];
            for (int i = 0; i < temp; i++)
            {
                pvpRanking[i] = new CSPVP_Ranking();
                pvpRanking[i] = tempR[i];
            }
        }
        else
        {
            len = pvpPageRank.Length;
            tempR = new CSPVP_Ranking[len];
            for (int j = 0; j < len; j++) tempR[j] = new CSPVP_Ranking();
            for (int i = 0; i < pvpPageRank.Length; i++)
            {
                if (pvpPageRank[i].gameid == null && pvpPageRank[i].rating == 0 && pvpPageRank[i].iconid == 0) continue;
                else
                {
                    tempR[temp] = pvpPageRank[i];
                    temp++;
                }
            }
            pvpPageRank = null;
            pvpPageRank = new CSPVP_Ranking[temp];
            for (int i = 0; i < temp; i++)
            {
                pvpPageRank[i] = new CSPVP_Ranking();
                pvpPageRank[i] = tempR[i];
            }
        }
    }

    void ArrangePVP_TotalRankList()
    {
        int value = 0;
        int len = pvpRanking.Length + pvpPageRank.Length;
        CSPVP_Ranking[] tempA = new CSPVP_Ranking[len];
        for (int j = 0; j < len; j++) tempA[j] = new CSPVP_Ranking();
        for (int i = 0; i < pvpRanking.Length; i++)
        {
            tempA[i] = pvpRanking[i];
            value++;
        }
        for (int i = value; i < value + pvpPageRank.Length; i++)
        {
            tempA[i] = pvpPageRank[i - value];
        }
        pvpRanking = null;
        pvpRanking = new CSPVP_Ranking[len];
        for (int i = 0; i < len; i++)
        {
            pvpRanking[i] = new CSPVP_Ranking();
            pvpRanking[i] = tempA[i];
        }
    }

    void SetMyPVP_Ranking()
    {
        if (MonoSingleton<SysDataMgr>.instance.Get_Server_target != SERVER_TARGET.IP_MAIN)
        {
            UnityEngine.Debug.Log("SetMyPVP_Ranking call 模擬演習のランキングをセット");
        }
        if (pvpRanking != null)
        {
            for (int i = 0; i < pvpRanking.Length; i++)
            {
                if (pvpRanking[i].gameid.Equals(userData.gid))
                {
                    myPVP_Rank = pvpRanking[i].rank;
                    myPVP_Rating = pvpRanking[i].rating;
                }
            }
        }
    }

    public void SendPVP_GetLeagueRankList()
    {
        currProtocol = "C_PVP_GET_LEAGUE_RANK_LIST";
        state = NET_STATE.SENDED;
        axisSocket.Emit(((object)Protocol["C_PVP_GET_LEAGUE_RANK_LIST"]).ToString(), new { });
    }

    protected void GetPVP_GetLeagueRankListAuth(JsonObject data)
    {
        currProtocol = "C_PVP_GET_LEAGUE_RANK_LIST_RET";
        pvpRanking = JsonReader.Deserialize<CSPVP_Ranking[]>(((object)data["rank"]).ToString());
        if (pvpRanking.Length == 0 || ((object)data["rank"]).ToString().Equals("[]"))
        {
            showPopupNum = 11;
        }
        else
        {
            if (pvpRanking.Length > 1)
            {
                NetServiceMgr.CSPVP_Ranking temp = new NetServiceMgr.CSPVP_Ranking();
                for (int i = 0; i < pvpRanking.Length; i++)
                {
                    for (int j = i + 1; j < pvpRanking.Length; j++)
                    {
                        if (pvpRanking[i].rating < pvpRanking[j].rating)
                        {
                            temp = pvpRanking[i];
                            pvpRanking[i] = pvpRanking[j];
                            pvpRanking[j] = temp;
                        }
                    }
                }
            }
            for (int i = 0; i < pvpRanking.Length; i++)
            {
                pvpRanking[i].rank = (i + 1);
            }
            showPopupNum = 10;
        }
    }

    public string GetPVP_RatingGrade(int mPoint)
    {
        Func<int> getNum = () =>
        {
            if (mPoint < 1200) { return 1; }
            else if ((1200 <= mPoint) && (mPoint < 1500)) { return 2; }
            else if ((1500 <= mPoint) && (mPoint < 1800)) { return 3; }
            else if ((1800 <= mPoint) && (mPoint < 2100)) { return 4; }
            else if ((2100 <= mPoint)) { return 5; }
            else { return 0; }
        };
        return ("icon_grade0" + getNum());
    }

    public int GetMyRank_TotalRankList()
    {
        for (int i = 0; i < pvpRanking.Length; i++)
        {
            if (pvpRanking[i].gameid == userData.gid)
            {
                return pvpRanking[i].rank;
            }
        }
        return 0;
    }

    public int GetMyRating_TotalRankList()
    {
        for (int i = 0; i < pvpRanking.Length; i++)
        {
            if (pvpRanking[i].gameid == userData.gid)
            {
                return pvpRanking[i].rating;
            }
        }
        return 0;
    }

    public void SendPVP_Check(bool isLogin)
    {
        if (getMyRankType == 200)
        {
            getMyRankType = 0;
            SendPVP_MyState(1);
        }
        else
        {
            isLoginCheckType = isLogin;
            currProtocol = "C_PVP_CHECK";
            state = NET_STATE.SENDED;
            axisSocket.Emit(((object)Protocol["C_PVP_CHECK"]).ToString(), new { });
        }
    }

    protected void GetPVP_CheckAuth(JsonObject data)
    {
        currProtocol = "C_PVP_CHECK_RET";
        int ret = int.Parse(((object)data["ret"]).ToString());
        if (ret == 1)
        {
            gainRating = int.Parse(((object)data["gainRating"]).ToString());
            myPVP_Rating += gainRating;
            gainRating = 0;
        }
        if (isLoginCheckType)
        {
            SendGachaMenuResearch();
        }
    }

    public ScenarioLevel CurScenarioLevel
    {
        get { return curScenarioLevel; }
        set { curScenarioLevel = value; }
    }

    public override void Init()
    {

    }

    public void InitServerTarget()
    {
        if (string.IsNullOrEmpty(LOCAL_IP))
            LOCAL_IP = string.Empty;
        switch (MonoSingleton<SysDataMgr>.instance.Get_Server_target)
        {
            case SERVER_TARGET.IP_MAIN:
                TARGET_IP = "https://app.gameserver.example:8880";
                break;
            case SERVER_TARGET.IP_Inspection:
                TARGET_IP = "http://inspection.gameserver.example:8880";
                break;
            case SERVER_TARGET.IP_Staging:
                TARGET_IP = "http://203.0.113.10:8880/";
                break;
            case SERVER_TARGET.IP_DEV:
                TARGET_IP = "http://203.0.113.11:8880";
                break;
            case SERVER_TARGET.IP_LOCAL:
                TARGET_IP = LOCAL_IP;
                break;
		}
    }

    #region インスペクションチェック
    public void SendCheckInspection()
    {
        currProtocol = "C_INSPECTION_CHECK";
        state = NET_STATE.SENDED;
        JsonObject mParam = new JsonObject();
        mParam.Add("ver", ((object)Protocol["version"]).ToString());
        axisSocket.Emit(((object)Protocol["C_INSPECTION_CHECK"]).ToString(), new { body = JsonEncrypt(mParam.ToString()) });
    }
    public void GetCheckInspectionAuth(JsonObject data)
    {
        currProtocol = "C_INSPECTION_CHECK_RET";
        data = JsonDecrypt(data);
        int ret = int.Parse(((object)data["ret"]).ToString());
        string url = ((object)data["url"]).ToString();
        if (ret == 1)//インスペクションリリースDONE
        {
            netError = false;
            reConnected = false;
            axisSocket.SwitchServerAddress(url);
        }
        else if (ret == 2)//インスペクションリリース中
        {
            MonoSingleton<SysDataMgr>.instance.SetIsInspectionCheckDone(true);
        }
    }
    #endregion
    
    IEnumerator Start()
    {

        callCount = 0;

        MAX_CARD_BAG = CARD_BOOK_TOTAL; //MAXは500を想定
        MAX_ETC_ITEM_BAG = 100;

        regCallFunc = false;
        regCallFunc2 = false;
        regDownloadMgr = false;

        startGuildRewardTimer = false;


        initConnectFail = false;


        strTransID = string.Empty;

        InitUserID();
        InitServerTarget();

        if (MonoSingleton<SysDataMgr>.instance.BOT_MAKE || MonoSingleton<SysDataMgr>.instance.ACCOUNT_MAKE)
        {
            oldUnityID += MonoSingleton<SysDataMgr>.instance.BOT_NAME;
        }
        SetRegisterRecv(new ReceiveData(ProcData));

        yield return new WaitForEndOfFrame();

        checkInitConnected = true;

        InitService();

        yield return new WaitForEndOfFrame();

        currProtocol = null;
        Protocol = ProtocolJson;

        logOnSuccess = false;
        menuMoveNum = 0;
        materialCardSlot = 0;
        state = NET_STATE.NONE;
        getUserDataAuth = false;
        initCardInven = false;
        deleteTableView = false;
        //カードデックのソート配列初期化（世代＞コーポレーション＞新着順を初期値とする）
        cardSortDat = new int[7];
        cardSortDat[0] = 0;
        cardSortDat[1] = 1;
        cardSortDat[2] = 1;
        cardSortDat[3] = 1;
        cardSortDat[4] = 2;
        cardSortDat[5] = 1;
        cardSortDat[6] = 1;
        cardNewSet = new byte[CARD_BOOK_TOTAL];
        ItemNewSet = new byte[CARD_BOOK_TOTAL];
        currTrainStage = currTrainArea = 1;
        currCtrArea = 1;
        stageSelect = new CSStageSelect();
        stageSelect.chapter = 1;
        myDeckInfo = new CSMyDeckInfo();
        originDeck = new CSMyCardDeck[MAX_CARD_BAG];
        myCardDeck = new CSMyCardDeck[MAX_CARD_BAG];
        materialCard = new CSMyCardDeck[MAX_CARD_BAG];
        masterCard = new CSMyCardDeck[MAX_CARD_BAG];
        myItem = new CSItemInven[itemInvenCount];
        for (int i = 0; i < MAX_CARD_BAG; i++)
        {
            originDeck[i] = new CSMyCardDeck();
            myCardDeck[i] = new CSMyCardDeck();
            materialCard[i] = new CSMyCardDeck();
            masterCard[i] = new CSMyCardDeck();
        }
        for (int i = 0; i < itemInvenCount; i++)
        {
            myItem[i] = new CSItemInven();
        }
        evoluCardOpt = new int[3];
        materialCardOpt = new int[3];
        getRewardItemID = new int[10];
        getRewardGrades = new int[10];
        getRewardCnts = new int[10];
        getRewardSlots = new int[10];
        userLevelUp = false;
        chapterClearData = new CSChapterStage[50];
        for (int i = 0; i < 50; i++)
        {
            chapterClearData[i] = new CSChapterStage();
            trainCleatData = new CSDayTrainRec[25];
        }
        for (int i = 0; i < 25; i++)
        {
            trainCleatData[i] = new CSDayTrainRec();
            controlCleatData = new CSDayTrainRec[125];
        }
        for (int i = 0; i < 125; i++)
        {
            controlCleatData[i] = new CSDayTrainRec();
        }
        myStateGuildWithdraw = 0;
        enableActSerTime = false;

        SERVER_END = false;

        reviewHistory = new List<int>();
    }


    public void LoadCardInfoList()
    {
        cardInfoList = new List<CSCharacterInf>();

        for (int i = 0; i < MonoSingleton<SysDataMgr>.instance.characterInf.Length; i++)
        {
            if(MonoSingleton<SysDataMgr>.instance.characterInf[i].id>100142 && MonoSingleton<SysDataMgr>.instance.characterInf[i].id<100147)
                continue;
            cardInfoList.Add(MonoSingleton<SysDataMgr>.instance.characterInf[i]);
        }
        loadGuildData();
    }

    void loadGuildData()
    {
        TextAsset guildPostNames = QualaNor.TemplatePattern.MonoBehaviourSingleton<QualaNor.ResourceManager>.Get.LoadFromBundle<TextAsset>("NetTables.assetBundle", "sv_guild_post.txt", false);
        guildPost = JsonReader.Deserialize<NetServiceMgr.CSGuildPost[]>(guildPostNames.text);
    }

    protected string JsonEncrypt(string mSzData)
    {
        var encripted = NetCrypt.AxisCrypt.Encrypt(mSzData);
        return encripted;
    }
    protected JsonObject JsonDecrypt(JsonObject data)
    {
        var decriptedStr = NetCrypt.AxisCrypt.Decrypt(((object)data["body"]).ToString());
        var returned = SimpleJson.SimpleJson.DeserializeObject(decriptedStr) as JsonObject;
        return returned;
    }


    public void InitUserID()
    {
        oldUnityID = UnityEngine.SystemInfo.deviceUniqueIdentifier;
#if UNITY_IOS
        newUserID = Binding.BindGetKeyChainUser();
        if (String.IsNullOrEmpty(newUserID))
            newUserID = UnityEngine.SystemInfo.deviceUniqueIdentifier;
#elif UNITY_ANDROID

#endif
    }

    void InitService()
    {
        string protocolText = protocolAsset.text;

        ProtocolJson = new JsonObject();
        ProtocolJson = SimpleJson.SimpleJson.DeserializeObject(protocolText) as JsonObject;
        netError = false;
        reConnected = false;
        
        axisSocket = AxisSocket.Build(TARGET_IP);

        InitSocketOn();
    }



    public void ReInitService()
    {
        netError = false;
        reConnected = false;
#if UNITY_IOS
        axisSocket.Connect();
        InitSocketOn();
#elif UNITY_ANDROID

#endif
    }
    //NetConnectを呼び出す
    public void NetConnect()
    {
        try
        {
            axisSocket.Connect();
        }
        catch (Exception ex)
        {

        }
    }

    public void ReConnect()
    {
#if UNITY_IOS
        netError = false;
        reConnected = false;

        axisSocket.ReConnect();
#endif
    }




    #region 生存確認
    public void SendAliveCheck()
    {
        currProtocol = "C_ECHO";
        state = NET_STATE.SENDED;
        axisSocket.Emit(((object)Protocol["C_ECHO"]).ToString(), new { });
    }
    protected void GetAliveCheck(JsonObject data)
    {
        currProtocol = "C_ECHO_RET";
    }
    #endregion

    public void SocketEnd()
    {
        axisSocket.Close();
    }

    void ErrProto()
    {
    }


    public void SortItemList(int sortItemNumber)
    {

        myItemList = new List<CSItemInven>();

        itemSortType = sortItemNumber;
        for (int i = 0; i < itemInvenCount; i++)
        {
            myItemList.Add(itemInven[i]);
        }

        switch (sortItemNumber)
        {
            case 0:
                myItemList.Sort((CSItemInven a, CSItemInven b) => { return a.id - b.id; });
                break;
            case 1:
                myItemList.Sort((CSItemInven a, CSItemInven b) => { return b.id - a.id; });
                break;
            case 2:
                myItemList.Sort((CSItemInven a, CSItemInven b) => { return (a.grade * 1000000 + a.id) - (b.grade * 1000000 + b.id); });
                break;
            case 3:
                myItemList.Sort((CSItemInven a, CSItemInven b) => { return (b.grade * 1000000 + b.id) - (a.grade * 1000000 + a.id); });
                break;
            case 4:
                myItemList.Sort((CSItemInven a, CSItemInven b) => { return (a.corpsType * 1000000 + a.id) - (b.corpsType * 1000000 + b.id); });
                break;
            case 5:
                myItemList.Sort((CSItemInven a, CSItemInven b) => { return (b.corpsType * 1000000 + b.id) - (a.corpsType * 1000000 + a.id); });
                break;
            default:
                break;
        }
        myItemTotalCnt = myItemList.Count;

        myItem = new CSItemInven[myItemTotalCnt];
        for (int i = 0; i < myItemTotalCnt; i++)
        {
            itemInven[i] = myItemList[i];
        }

    }

    public void SortCharaAlbum()
    {
        switch (albumSortDat)
        {
            case 0:
                cardInfoList.Sort((CSCharacterInf a, CSCharacterInf b) => { return a.id - b.id; });
                break;
            case 1:
                cardInfoList.Sort((CSCharacterInf a, CSCharacterInf b) => { return b.id - a.id; });
                break;
            case 2:
                cardInfoList.Sort((CSCharacterInf a, CSCharacterInf b) => { return (a.corp * 1000000 + a.id) - (b.corp * 1000000 + b.id); });
                break;
            case 3:
                cardInfoList.Sort((CSCharacterInf a, CSCharacterInf b) => { return (b.corp * 1000000 + b.id) - (a.corp * 1000000 + a.id); });
                break;
            case 4:
                cardInfoList.Sort((CSCharacterInf a, CSCharacterInf b) => { return (a.country * 1000000 + a.id) - (b.country * 1000000 + b.id); });
                break;
            case 5:
                cardInfoList.Sort((CSCharacterInf a, CSCharacterInf b) => { return (b.country * 1000000 + b.id) - (a.country * 1000000 + a.id); });
                break;
            case 6:
                cardInfoList.Sort((CSCharacterInf a, CSCharacterInf b) => { return (a.era * 1000000 + a.id) - (b.era * 1000000 + b.id); });
                break;
            case 7:
                cardInfoList.Sort((CSCharacterInf a, CSCharacterInf b) => { return (b.era * 1000000 + b.id) - (a.era * 1000000 + a.id); });
                break;
            case 8:
                cardInfoList.Sort((CSCharacterInf a, CSCharacterInf b) => { return (a.subset * 1000000 + a.id) - (b.subset * 1000000 + b.id); });
                break;
            case 9:
                cardInfoList.Sort((CSCharacterInf a, CSCharacterInf b) => { return (b.subset * 1000000 + b.id) - (a.subset * 1000000 + a.id); });
                break;
            default:
                break;
        }

        cardInfoTotalCnt = cardInfoList.Count;
        cardInfo = new CSCharacterInf[cardInfoTotalCnt];
        for (int i = 0; i < cardInfoTotalCnt; i++)
        {
            cardInfo[i] = cardInfoList[i];
        }
    }




    //itemの型から、装備アイテムを探して格納する
    public void GetWeaponItemFromInven(int mCardID)
    {
        int cnt = 0;
        int selectWeapCnt = 0;
        int cardCorpsType = MonoSingleton<SysDataMgr>.instance.GetCharacCorp("" + mCardID);
        int corpType;
        string tempCode;
        for (int i = 0; i < itemInvenCount; i++)
        {
            if (itemInven[i].type == 2)
            {
                tempCode = itemInven[i].itemcode.ToString();
                corpType = Convert.ToInt32(tempCode.Substring(1, 1));
                if (cardCorpsType == corpType)
                {
                    selectWeapCnt += 1;
                }
            }
        }

        getEquipInven = new CSItemInven[selectWeapCnt];
        for (int i = 0; i < selectWeapCnt; i++) getEquipInven[i] = new CSItemInven();
        for (int i = 0; i < itemInvenCount; i++)
        {
            if (itemInven[i].type == 2)
            {
                tempCode = itemInven[i].itemcode.ToString();
                corpType = Convert.ToInt32(tempCode.Substring(1, 1));
                if (cardCorpsType == corpType)
                {
                    getEquipInven[cnt] = itemInven[i];
                    getEquipInven[cnt].select = false;
                    cnt++;
                }
            }
        }
    }

    public void GetArmorItemFromInven(int mCardID)
    {
        int cnt = 0;
        int selectArmorCnt = 0;
        int cardCorpsType = MonoSingleton<SysDataMgr>.instance.GetCharacCorp("" + mCardID);
        int corpType;
        string tempCode;
        for (int i = 0; i < itemInvenCount; i++)
        {
            if (itemInven[i].type == 3)
            {
                tempCode = itemInven[i].itemcode.ToString();
                corpType = Convert.ToInt32(tempCode.Substring(1, 1));
                if (cardCorpsType == corpType)
                {
                    selectArmorCnt += 1;
                }
            }
        }

        getEquipInven = new CSItemInven[selectArmorCnt];
        for (int i = 0; i < selectArmorCnt; i++) getEquipInven[i] = new CSItemInven();
        for (int i = 0; i < itemInvenCount; i++)
        {
            if (itemInven[i].type == 3)
            {
                tempCode = itemInven[i].itemcode.ToString();
                corpType = Convert.ToInt32(tempCode.Substring(1, 1));
                if (cardCorpsType == corpType)
                {
                    getEquipInven[cnt] = itemInven[i];
                    getEquipInven[cnt].select = false;
                    cnt++;
                }
            }
        }
    }

    public int GetItemInvenIndex(int mSlot)
    {
        for (int i = 0; i < itemInvenCount; i++)
        {
            if (itemInven[i].slot == mSlot)
            {
                return i;
            }
        }

        return -1;
    }

    public int GetExpendInvenIndex(int mSlot)
    {
        for (int i = 0; i < expendInvenCount; i++)
        {
            if (expendInven[i].slot == mSlot)
            {
                return i;
            }
        }

        return -1;
    }

    public int GetMaterialInvenIndex(int mSlot)
    {
        for (int i = 0; i < materialInvenCount; i++)
        {
            if (materialInven[i].slot == mSlot)
            {
                return i;
            }
        }
        return -1;
    }

    //アイテムIDから所持している数量を返却
    public int GetMaterialInvenCount(int itemcode)
    {
        int index = 0;
        for (index = 0; index < materialInvenCount; index++)
        {
            if (materialInven[index].itemcode == itemcode)
            {
                return materialInven[index].count;
            }
        }
        return -1;
    }


}//class NetServiceMgr
