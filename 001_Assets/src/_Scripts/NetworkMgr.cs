/*
 * Drives the client side of a request and reply exchange with a game server over a socket. Each
 * Send method stores currProtocol, marks state as SENDED and emits under the event name taken from
 * Protocol, and the handlers parse the JSON reply into shared fields such as userData, the
 * inventories and ticket. Many handlers start the next request themselves, so a stamina check of
 * type 0 runs through items, consumables, materials, avatars and costumes, then ends by asking for
 * team info. Mode fields set by a Send method are read back by its handler, and results reach the
 * UI through showPopupNum and flags.
 */
using UnityEngine;

using JsonFx.Json;

using SimpleJson;

using System.Security.Cryptography;


public partial class NetServiceMgr : MonoSingleton<NetServiceMgr>
{

    #region UserGameDataAuth : 인증받은 유저 데이터 요청 
    /// <summary>
    /// Handles the authenticated user's game data. When ret is not 1, only currProtocol changes and
    /// userData keeps its previous value.
    /// </summary>
    protected void UserGameDataAuth(JsonObject data)
    {
        MonoSingleton<NetServiceMgr>.instance.currProtocol = "C_GET_USER_GAME_DATA_RET";

        // int.Parse throws if the reply's ret text is not an integer, and the same holds for every
        // ret and numeric field parsed in this class.
        int ret = int.Parse(data["ret"].ToString());

        if (ret == 1)
        {
            // 유저 정보 갱신 
            userData = JsonReader.Deserialize<CSUserData>(data.ToString());

            // For tute below 6 the pending newNotiText flag moves into tutoNotiText and is
            // cleared, so the test below then picks popup 10. For example, tute 3 with newNotiText
            // true gives tutoNotiText true, newNotiText false and showPopupNum 10. For tute 6 or
            // more newNotiText is left alone, so true gives popup 9 and false gives 10.
            if (userData.tute < 6)
            {
                tutoNotiText = newNotiText;
                newNotiText = false;
            }
            else
                tutoNotiText = false;

            if (newNotiText == true)
            {
                showPopupNum = 9;
            }
            else
            {
                showPopupNum = 10;
            }
        }

    }
    #endregion

    #region SendGetUserVipInfo : 유저 프로퍼티 정보 요청
    public void SendGetUserVipInfo()
    {
        // Every Send method sets currProtocol and state before emitting, so the rest of the
        // manager can see that a request is outstanding and which one it is.
        MonoSingleton<NetServiceMgr>.instance.currProtocol = "C_GET_USER_VIP_INFO";
        MonoSingleton<NetServiceMgr>.instance.state = NET_STATE.SENDED;

        // Requests without parameters emit an empty anonymous object, and the reply arrives at
        // GetUserVIPInfoAuth.
        axisSocket.Emit(Protocol["C_GET_USER_VIP_INFO"].ToString(), new { });
    }
    #endregion

    #region GetUserVIPInfoAuth : 인증받은 유저 프로퍼티 정보 요청
    /// <summary>
    /// Stores the property data and continues the login sequence. Unlike most handlers here, it
    /// does not set currProtocol.
    /// </summary>
    protected void GetUserVIPInfoAuth(JsonObject data)
    {
        int ret = int.Parse(data["ret"].ToString());

        if (ret == 1)
        {
            // 유저 정보 셋팅 
            userProperty = JsonReader.Deserialize<CSUserData2>(data.ToString());

            // totalCash is derived locally from the two balances: cash 300 and realCash 50 give
            // 350.
            userProperty.totalCash = userProperty.cash + userProperty.realCash;

            // Only tute values 1 through 5 take the tutorial branch, while 0 and 6 or more go
            // straight to the card inventory. This reads userData, so UserGameDataAuth must have
            // stored it first.
            if (userData.tute > 0 && userData.tute < 6)
            {
                LoadTuto();
                // When tutoPhase is 0 after LoadTuto, the user is reset through SendResetUser(1,
                // empty) instead of loading cards. Any other phase loads the card inventory at
                // once.
                if (tutoPhase == 0)
                { 
                    SendResetUser(1, string.Empty);
                }
                else
                {
                    // 튜토 중에는 패치 파일 갱신이 필요 없기 때문에 바로 진행
                    SendGetCardInven(0);
                }
            }
            else
            {
                SendGetCardInven(0);
            }
        }
    }
    #endregion


    #region SendCheckStamina
    public void SendCheckStamina(byte mType)
    {
        // checkStmType tells the reply handler what to do next: 0 continues into the item
        // inventory chain, 1 raises popup 100, and any other value only updates stamina.
        checkStmType = mType;

        MonoSingleton<NetServiceMgr>.instance.currProtocol = "C_CHECK_STAMINA";
        MonoSingleton<NetServiceMgr>.instance.state = NET_STATE.SENDED;

        axisSocket.Emit(Protocol["C_CHECK_STAMINA"].ToString(), new { });
    }
    #endregion

    #region GetCheckStaminaAuth
    protected void GetCheckStaminaAuth(JsonObject data)
    {
        MonoSingleton<NetServiceMgr>.instance.currProtocol = "C_CHECK_STAMINA_RET";

        int ret = int.Parse(data["ret"].ToString());

        if (ret == 1)
        {
            // The stamina fields are overwritten from the reply, then the timer restarts from the
            // stmTime text.
            userData.curStm = int.Parse(data["curStm"].ToString());
            userData.maxLimit = int.Parse(data["maxLimit"].ToString());
            StartStaminaTimer(data["stmTime"].ToString());

            if (checkStmType == 0)
                SendGetInvenItem();
            else if (checkStmType == 1)
                showPopupNum = 100;
        }
    }
    #endregion





    //
    // 인벤토리 관련 API
    //
    #region SendGetCardInven : 불러온 카드 정보 인벤토리 요청
    public void SendGetCardInven(int mType)
    {
        // invenGetType keeps the caller's mode for this request. GetUserVIPInfoAuth passes 0.
        invenGetType = mType;

        MonoSingleton<NetServiceMgr>.instance.currProtocol = "C_GET_CARD_INVEN";
        MonoSingleton<NetServiceMgr>.instance.state = NET_STATE.SENDED;

        axisSocket.Emit(Protocol["C_GET_CARD_INVEN"].ToString(), new { });
    }
    #endregion

    #region GetCardInvenAuth : 인증받은 카드 정보 인벤토리 수신
    protected void GetCardInvenAuth(JsonObject data)
    {
        // Replaces cardInven with the reply's card array and sets initCardInven. This handler
        // tests neither ret nor an empty string, and it starts no follow-up request.
        cardInven = JsonReader.Deserialize<CSMyCardInven[]>(data["card"].ToString());

        initCardInven = true;
    }
    #endregion




    #region SendGetInvenItem : 불러온 아이템 정보 인벤토리 요청
    public void SendGetInvenItem()
    {
        MonoSingleton<NetServiceMgr>.instance.currProtocol = "C_GET_INVEN_ITEM";
        MonoSingleton<NetServiceMgr>.instance.state = NET_STATE.SENDED;

        axisSocket.Emit(Protocol["C_GET_INVEN_ITEM"].ToString(), new { });
        
    }
    #endregion

    #region GetItemInvenAuth : 인증받은 아이템 정보 인벤토리 수신
    protected void GetItemInvenAuth(JsonObject data)
    {
        // An empty item string means no items: itemInvenCount drops to 0, but itemInven keeps
        // whatever array it held, so readers should go by the count. Both branches then continue
        // the same way: tute 0 sends SendSetTeam(0, 3), and any other value requests the
        // consumable inventory.
        if (data["item"].ToString().Length == 0)
        {
            itemInvenCount = 0;

            if (userData.tute == 0)
            {
                SendSetTeam(0, 3);
            }
            else
                SendGetExpendInven();
        }
        else
        {
            itemInven = JsonReader.Deserialize<CSItemInven[]>(data["item"].ToString());

            itemInvenCount = itemInven.Length;

            for (int i = 0; i < itemInven.Length; i++)
            {
                // Each item's type is looked up by item code through SysDataMgr, overwriting
                // whatever deserialization set.
                itemInven[i].type = MonoSingleton<SysDataMgr>.instance.GetItemType(itemInven[i].itemcode);
            }

            if (userData.tute == 0)
            {
                SendSetTeam(0, 3);
            }
            else
                SendGetExpendInven();
        }
    }
    #endregion

    #region SendGetExpendInven : 불러온 소모 아이템 정보 인벤토리 요청
    public void SendGetExpendInven()
    {
        MonoSingleton<NetServiceMgr>.instance.currProtocol = "C_GET_INVEN_EXPEND";
        MonoSingleton<NetServiceMgr>.instance.state = NET_STATE.SENDED;

        axisSocket.Emit(Protocol["C_GET_INVEN_EXPEND"].ToString(), new { });
    }
    #endregion

    #region GetExpendInvenAuth : 인증받은 소모 아이템 정보 인벤토리 수신
    protected void GetExpendInvenAuth(JsonObject data)
    {
        // Follows the same empty-string convention as items: the count is set to 0 and the array
        // is left as is. Either way the chain moves on to the material inventory.
        if (data["item"].ToString().Length == 0)
        {
            expendInvenCount = 0;

            SendGetMaterialInven();
        }
        else
        {
            expendInven = JsonReader.Deserialize<CSExpendInven[]>(data["item"].ToString());

            expendInvenCount = expendInven.Length;

            SendGetMaterialInven();
        }
    }
    #endregion





    #region SendGetMaterialInven : 불러온 강화재료 정보 인벤토리 요청
    public void SendGetMaterialInven()
    {
        MonoSingleton<NetServiceMgr>.instance.currProtocol = "C_GET_INVEN_MATERIAL";
        MonoSingleton<NetServiceMgr>.instance.state = NET_STATE.SENDED;

        axisSocket.Emit(Protocol["C_GET_INVEN_MATERIAL"].ToString(), new { });
    }
    #endregion

    #region GetMaterialInvenAuth : 인증받은 강화재료 정보 인벤토리 수신
    protected void GetMaterialInvenAuth(JsonObject data)
    {
        // Materials follow the same convention, and both paths then request the avatar list.
        if (data["item"].ToString().Length == 0)
        {
            materialInvenCount = 0;
        }
        else
        {
            materialInven = JsonReader.Deserialize<CSMaterialInven[]>(data["item"].ToString());

            materialInvenCount = materialInven.Length;
        }

        SendAvataInvenList();
    }
    #endregion






    #region SendAvataInvenList : 불러온 아바타 정보 인벤토리 요청
    public void SendAvataInvenList()
    {
        MonoSingleton<NetServiceMgr>.instance.currProtocol = "C_AVATA_INVEN_LIST";
        MonoSingleton<NetServiceMgr>.instance.state = NET_STATE.SENDED;

        axisSocket.Emit(Protocol["C_AVATA_INVEN_LIST"].ToString(), new { });
    }
    #endregion

    #region GetAvataInvenListAuth : 인증받은 아바타 정보 인벤토리 수신
    protected void GetAvataInvenListAuth(JsonObject data)
    {
        // An empty avatar string leaves avataInven and avantInvenCount unchanged rather than
        // resetting them. The costume list request follows in both cases.
        if (data["avata"].ToString().Length == 0)
        {
        }
        else
        {
            avataInven = JsonReader.Deserialize<CSAvata[]>(data["avata"].ToString());

            avantInvenCount = avataInven.Length;
        }

        SendAvataCostumeList();
    }
    #endregion






    #region SendAvataCostumeList : 불러온 아바타 정보 인벤토리 요청
    public void SendAvataCostumeList()
    {
        MonoSingleton<NetServiceMgr>.instance.currProtocol = "C_AVATA_COSTUME_INVEN_LIST";
        MonoSingleton<NetServiceMgr>.instance.state = NET_STATE.SENDED;

        axisSocket.Emit(Protocol["C_AVATA_COSTUME_INVEN_LIST"].ToString(), new { });
    }
    #endregion

    #region GetAvataCostumeListAuth : 인증받은 아바타 정보 인벤토리 수신
    protected void GetAvataCostumeListAuth(JsonObject data)
    {
        // An empty costume string likewise keeps the previous avataCostume and avataCostumeCount.
        if (data["cos"].ToString().Length == 0)
        {
        }
        else
        {
            avataCostume = JsonReader.Deserialize<CSAvata[]>(data["cos"].ToString());

            avataCostumeCount = avataCostume.Length;
        }

        // currAvataID stays the base avatar unless a costume is set (avCosid non-zero) and
        // CheckSameAvata places both ids in the same band; only then is the costume id used. Team
        // info is requested afterwards in every case.
        if (userData.avCosid == 0)
        {
            currAvataID = userData.avataid;
        }
        else
        {
            if (CheckSameAvata() == true)
                currAvataID = userData.avCosid;
            else
                currAvataID = userData.avataid;
        }

        SendGetTeamInfo();
    }
    #endregion

    #region avata duplication check : 아바타와 코스튬 사이의 일치여부 검사
    /// <summary>
    /// Returns true when avataid and avCosid, each minus 700000, fall in the same band: below 2000,
    /// 2000 to 2999, or 3000 to 3999. For example, 702500 and 702999 give 2500 and 2999, both in
    /// the middle band, so the result is true. 701000 and 702000 give 1000 and 2000, which are in
    /// different bands, so it is false. Offsets of 4000 or more never match, even when equal.
    /// </summary>
    bool CheckSameAvata()
    {
        if (userData.avataid - 700000 < 2000 && userData.avCosid - 700000 < 2000)
            return true;

        if (userData.avataid - 700000 >= 2000 && userData.avCosid - 700000 >= 2000 && userData.avataid - 700000 < 3000 && userData.avCosid - 700000 < 3000)
            return true;

        if (userData.avataid - 700000 >= 3000 && userData.avCosid - 700000 >= 3000 && userData.avataid - 700000 < 4000 && userData.avCosid - 700000 < 4000)
            return true;

        return false;
    }
    #endregion

    #region GetAvataCostumeSlot
    /// <summary>
    /// Scans the first avataCostumeCount costumes for a matching idx and returns that entry's slot,
    /// or 0 when none matches.
    /// </summary>
    public int GetAvataCostumeSlot(int mIdx)
    {
        for (int i = 0; i < avataCostumeCount; i++)
        {
            if (avataCostume[i].idx == mIdx)
                return avataCostume[i].slot;
        }

        return 0;
    }
    #endregion


    #region SendAvataSet : 아바타 변경 
    public void SendAvataSet(int mSlot)
    {
        MonoSingleton<NetServiceMgr>.instance.currProtocol = "C_AVATA_SET";
        MonoSingleton<NetServiceMgr>.instance.state = NET_STATE.SENDED;

        // The slot is wrapped in a JSON object and passed through JsonEncrypt. Requests with
        // parameters send that encrypted string as the data field.
        JsonObject data = new JsonObject();
        data.Add("slot", mSlot);

        axisSocket.Emit(Protocol["C_AVATA_SET"].ToString(), new
        {
            @data = JsonEncrypt(data.ToString())
        });
    }
    #endregion

    #region GetAvataSetAuth
    protected void GetAvataSetAuth(JsonObject data)
    {
        int ret = int.Parse(data["ret"].ToString());

        if (ret == 1)
        {
            // On success popup 10 is raised; any other ret leaves showPopupNum untouched.
            showPopupNum = 10;
        }
    }
    #endregion

    #region SendAvataCostumeSet : 아바타 코스튬 장착
    public void SendAvataCostumeSet(int mSlot)
    {
        MonoSingleton<NetServiceMgr>.instance.currProtocol = "C_AVATA_COSTUME_SET";
        MonoSingleton<NetServiceMgr>.instance.state = NET_STATE.SENDED;

        JsonObject data = new JsonObject();
        data.Add("slot", mSlot);

        axisSocket.Emit(Protocol["C_AVATA_COSTUME_SET"].ToString(), new
        {
            @data = JsonEncrypt(data.ToString())
        });
    }
    #endregion

    #region GetAvataCostumeSetAuth
    protected void GetAvataCostumeSetAuth(JsonObject data)
    {
        int ret = int.Parse(data["ret"].ToString());

        if (ret == 1)
        {
            showPopupNum = 10;
        }
    }
    #endregion

    #region SendCardOpt : 카드 옵션 추출
    public void SendCardOpt(int mSlot, int mType, int mGnum)
    {
        // GetCardOptAuth uses cardOptCreateType to decide where the returned options go, so it
        // must still hold this request's cType when the reply arrives.
        cardOptCreateType = mType;

        MonoSingleton<NetServiceMgr>.instance.currProtocol = "C_CARD_OPT";
        MonoSingleton<NetServiceMgr>.instance.state = NET_STATE.SENDED;

        JsonObject data = new JsonObject();
        // The type field is fixed at 1 for every card option request sent here.
        data.Add("type", 1);
        data.Add("cSlot", mSlot);
        data.Add("cType", mType);     // 1: 생성,    2: 투자,   3: 초기화,    4: 추출1,   5: 추출2,   6: 추출3
        data.Add("gNum", mGnum);

        axisSocket.Emit(Protocol["C_CARD_OPT"].ToString(), new { @data = JsonEncrypt(data.ToString()) });
    }
    #endregion

    #region GetCardOptAuth
    protected void GetCardOptAuth(JsonObject data)
    {
        // The raw reply is logged only when the server target is not RELEASE.
        if (MonoSingleton<SysDataMgr>.instance.Get_Server_target != SERVER_TARGET.RELEASE)
        {
            UnityEngine.Debug.Log("GetCardOptAuth call " + data.ToString());
        }

        int ret = int.Parse(data["ret"].ToString());

        // 옵션 인게임 전송을 위해 저장 
        if (ret == 1)
        {
            // Type 1 writes the three options onto getCha and sets pushNewCard. Types 2 to 6 write
            // retCardOpt1 to 3 instead: 2 and 3 flag the main menu info and table view for
            // refresh, and 4, 5 and 6 raise popups 11, 12 and 13. Other types, and any ret besides
            // 1, change nothing.
            if (cardOptCreateType == 1)
            {
                getCha.opt1 = int.Parse(data["opt1"].ToString());
                getCha.opt2 = int.Parse(data["opt2"].ToString());
                getCha.opt3 = int.Parse(data["opt3"].ToString());

                pushNewCard = true;
            }
            else if (cardOptCreateType == 2 || cardOptCreateType == 3)
            {
                retCardOpt1 = int.Parse(data["opt1"].ToString());
                retCardOpt2 = int.Parse(data["opt2"].ToString());
                retCardOpt3 = int.Parse(data["opt3"].ToString());

                // 종합정보 우측 스테이터스 갱신을 위한 플래그 처리 
                MonoSingleton<MainMenuManager>.instance.updateCharacInfo = true;
                deleteTableView2 = true;
            }
            else if (cardOptCreateType == 4)
            {
                retCardOpt1 = int.Parse(data["opt1"].ToString());
                retCardOpt2 = int.Parse(data["opt2"].ToString());
                retCardOpt3 = int.Parse(data["opt3"].ToString());

                showPopupNum = 11;
            }
            
            else if (cardOptCreateType == 5)
            {
                retCardOpt1 = int.Parse(data["opt1"].ToString());
                retCardOpt2 = int.Parse(data["opt2"].ToString());
                retCardOpt3 = int.Parse(data["opt3"].ToString());

                showPopupNum = 12;
            }
            
            else if (cardOptCreateType == 6)
            {
                retCardOpt1 = int.Parse(data["opt1"].ToString());
                retCardOpt2 = int.Parse(data["opt2"].ToString());
                retCardOpt3 = int.Parse(data["opt3"].ToString());

                showPopupNum = 13;
            }
        }
    }
    #endregion



    #region SendGetTicketInven : 티겟 목록 요청
    public void SendGetTicketInven(byte mType)
    {
        // getTicketViewType picks the follow-up: 0 goes on to SendPVP_GetMyRank(100), and anything
        // else raises popup 10.
        getTicketViewType = mType;

        MonoSingleton<NetServiceMgr>.instance.currProtocol = "C_GET_TICKET_INVEN";
        MonoSingleton<NetServiceMgr>.instance.state = NET_STATE.SENDED;

        axisSocket.Emit(Protocol["C_GET_TICKET_INVEN"].ToString(), new { });
    }
    #endregion

    #region GetTicketInvenAuth : 인증받은 티겟 목록 수신
    protected void GetTicketInvenAuth(JsonObject data)
    {
        if (MonoSingleton<SysDataMgr>.instance.Get_Server_target != SERVER_TARGET.RELEASE)
        {
            UnityEngine.Debug.Log("GetTicketInvenAuth call" + data.ToString());

            UnityEngine.Debug.Log("GetTicketInvenAuth call (getTicketViewType):" + getTicketViewType);
        }

        MonoSingleton<NetServiceMgr>.instance.currProtocol = "C_GET_TICKET_INVEN_RET";

        // ticket is replaced without a ret or empty check. The Push helpers below index into this
        // array, so this reply must arrive before they are called.
        ticket = JsonReader.Deserialize<CSTicket[]>(data["ticket"].ToString());

        if (getTicketViewType == 0)
        {
            SendPVP_GetMyRank(100);
        }
        else
        {
            showPopupNum = 10;
        }
    }
    #endregion


    /// <summary>
    /// Sets the count of the first ticket whose slot matches; with no match nothing changes. ticket
    /// must be non-null, or reading its Length throws.
    /// </summary>
    public void PushTicket(int mSlot, int mNewCnt)
    {
        for (int i = 0; i < ticket.Length; i++)
        {
            if (ticket[i].slot == mSlot)
            {
                ticket[i].count = mNewCnt;
                break;
            }
        }
    }

    /// <summary>
    /// Works like PushTicket but matches by item code, stopping at the first hit.
    /// </summary>
    public void PushTicketToCode(int mItemCode, int mNewCnt)
    {
        for (int i = 0; i < ticket.Length; i++)
        {
            if (ticket[i].itemcode == mItemCode)
            {
                ticket[i].count = mNewCnt;
                break;
            }
        }
    }

    /// <summary>
    /// Adds to the count instead of replacing it: a count of 4 with mNewCnt 2 becomes 6, and a
    /// negative mNewCnt subtracts.
    /// </summary>
    public void PushTicketToCodeAdd(int mItemCode, int mNewCnt)
    {
        for (int i = 0; i < ticket.Length; i++)
        {
            if (ticket[i].itemcode == mItemCode)
            {
                ticket[i].count += mNewCnt;
                break;
            }
        }
    }



    #region SendSetPotrait : 포트레이트 정보 설정 요청
    public void SendSetPotrait(int icon)
    {
        MonoSingleton<NetServiceMgr>.instance.currProtocol = "C_SET_PORTRAIT";
        MonoSingleton<NetServiceMgr>.instance.state = NET_STATE.SENDED;

        // userData.iconid changes before the server answers, and GetSetPotraitAuth does not set it
        // back when ret is not 1.
        userData.iconid = icon;

        JsonObject data = new JsonObject();
        data.Add("icon", icon);

        axisSocket.Emit(Protocol["C_SET_PORTRAIT"].ToString(), new
        {
            @data = JsonEncrypt(data.ToString())
        });
    }
    #endregion


    #region GetSetPotraitAuth : 인증받은 포트레이트 정보 설정 수신

    protected void GetSetPotraitAuth(JsonObject data)
    {
        MonoSingleton<NetServiceMgr>.instance.currProtocol = "C_SET_PORTRAIT_RET";

        // Success raises popup 10; other ret values leave the popup state as it was.
        int ret = int.Parse(data["ret"].ToString());

        if (ret == 1)
        {
            showPopupNum = 10;
        }
        
    }
    #endregion

    /// <summary>
    /// Stores the receive callback in callFunc, and a later call replaces the earlier one.
    /// </summary>
    public void SetRegisterRecv(ReceiveData dataFunc)
    {
        callFunc = dataFunc;
    }
	
}//end class
