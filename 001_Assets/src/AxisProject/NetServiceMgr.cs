/*
 * Runs the guild, guild-war, in-app billing and shop-item parts of a socket request/reply
 * protocol. Each Send method stores any context the reply will need in a shared field
 * (workerReviveType, useType, baseListType, guildHarvestType, guildwar_RetType), sets currProtocol
 * to the request name and state to NET_STATE.SENDED, then emits a JSON payload, encrypted with
 * JsonEncrypt when it has fields. Each matching Get...Auth handler sets currProtocol to the "_RET"
 * name, parses "ret", updates the cached guild, user or purchase fields, and reports its outcome
 * as a number in showPopupNum. Several handlers start the next request themselves, so one call can
 * run a chain. For example, base list type 1 goes on to support state, then worker state, then
 * experience transfer, and guild-war registration goes on to war state, score list and my-state.
 */
using UnityEngine;
using System;
using System.Net.NetworkInformation;
using SimpleJson;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using JsonFx.Json;

public partial class NetServiceMgr : MonoSingleton<NetServiceMgr> {    
    
    /// <summary>
    /// Handles the worker-registration reply. On ret 1 it takes the worker's base from
    /// guildBuildingID, which GetGuildWorkerStateAuth sets earlier, stores the server's
    /// registration time, and copies the worker's card slot into userData.workSlot so both stay in
    /// step. Any other ret only sets result code 12.
    /// </summary>
    protected void GetGuildRegWorkerAuth(SimpleJson.JsonObject data) {
        currProtocol = "C_GUILD_REG_WORKER_RET";
        int iRet = int.Parse(data["ret"].ToString());

        if (iRet == 1) {
            myGuildWorker.workBase = guildBuildingID;
            myGuildWorker.workTime = int.Parse(data["regTime"].ToString());
            userData.workSlot = myGuildWorker.cardSlot;
            
            showPopupNum = 10;
        }
        else {
            showPopupNum = 12;
        }
    }

    /// <summary>
    /// The type goes into workerReviveType before the emit because the reply does not repeat it,
    /// and GetGuildReviveWorkerAuth branches on the stored value. The payload is {"type": mType},
    /// passed through JsonEncrypt.
    /// </summary>
    public void SendGuildReviveWorker(int mType) {
        workerReviveType = mType;
        currProtocol = "C_GUILD_REVIVE_WORKER";
        state = NET_STATE.SENDED;

        JsonObject mSendData = new JsonObject();
        mSendData.Add("type", mType);        
        axisSocket.Emit(Protocol["C_GUILD_REVIVE_WORKER"].ToString(), new ss<string>(JsonEncrypt(mSendData.ToString())));
    }

    protected void GetGuildReviveWorkerAuth(SimpleJson.JsonObject data) {
        currProtocol = "C_GUILD_REVIVE_WORKER_RET";
        int iRet = int.Parse(data["ret"].ToString());

        if (iRet == 1) {
            // Type 1 refreshes the work time from "regTime" (code 11). Type 2 clears the card slot
            // on both userData and myGuildWorker (code 12). If ret is 1 and the stored type is
            // anything else, showPopupNum is left as it was.
            if (workerReviveType == 1) {
                myGuildWorker.workTime = int.Parse(data["regTime"].ToString());
                showPopupNum = 11;
            } else if (workerReviveType == 2) {
                userData.workSlot = 0;
                myGuildWorker.cardSlot = 0;
                showPopupNum = 12;
            }
        }
        else {
            showPopupNum = 13;
        }
    }

    /// <summary>
    /// useType is stored so the reply handler knows whether to stop or go on to a revive request.
    /// The request itself carries no fields.
    /// </summary>
    public void SendGuildToExpWorker(int mType) {
        useType = mType;
        currProtocol = "C_GUILD_TO_EXP_WORKER";
        state = NET_STATE.SENDED;
        axisSocket.Emit(Protocol["C_GUILD_TO_EXP_WORKER"].ToString(), new sr());
    }

    /// <summary>
    /// On ret 1 it applies the base level, base experience and services count from the reply. On
    /// ret -4 it skips those updates but still takes the same follow-up. useType 0 ends with code
    /// 10, while 1 and 2 chain into SendGuildReviveWorker with that same type. Any other ret ends
    /// with code 10 and chains nothing.
    /// </summary>
    protected void GetGuildToExpWorkerAuth(SimpleJson.JsonObject data) {
        int iTmpType = 0;

        currProtocol = "C_GUILD_TO_EXP_WORKER_RET";
        int iRet = int.Parse(data["ret"].ToString());

        if (iRet == 1) {
            iTmpType = int.Parse(data["type"].ToString());
            // "type" is 1-based, so type 1 writes guildBaseCamp[0]. guildBaseCamp must already be
            // loaded by GetGuildBaseListAuth and must hold at least that many entries.
            guildBaseCamp[(iTmpType - 1)].lv = int.Parse(data["baseLv"].ToString());
            guildBaseCamp[(iTmpType - 1)].exp = int.Parse(data["baseExp"].ToString());
            myGuildWorker.services = int.Parse(data["services"].ToString());
            if (useType == 0) {
                showPopupNum = 10;
            }
            else if (useType == 1) {
                SendGuildReviveWorker(1);
            }
            else if (useType == 2) {
                SendGuildReviveWorker(2);
            }
        }
        else if(iRet == -4){
            if (useType == 0) {
                showPopupNum = 10;
            }
            else if (useType == 1) {
                SendGuildReviveWorker(1);
            }
            else if (useType == 2) {
                SendGuildReviveWorker(2);
            }
        }
        else {
            showPopupNum = 10;
        }
    }

    /// <summary>
    /// baseListType decides how GetGuildBaseListAuth continues after the list arrives, so it is set
    /// before the emit.
    /// </summary>
    public void SendGuildBaseList(byte mType) {
        baseListType = mType;
        currProtocol = "C_GUILD_BASE_LIST";
        state = NET_STATE.SENDED;
        axisSocket.Emit(Protocol["C_GUILD_BASE_LIST"].ToString(), new sr());
    }

    /// <summary>
    /// The reply replaces the whole guildBaseCamp array on every call, before the type is checked.
    /// </summary>
    protected void GetGuildBaseListAuth(SimpleJson.JsonObject data) {
        currProtocol = "C_GUILD_BASE_LIST_RET";
        guildBaseCamp = JsonReader.Deserialize<CSGuildBase[]>(data["base"].ToString());

        // Types 2 and above only refresh the list and report 1000 plus the type, so type 3 gives
        // 1003. The reward timers and the follow-up requests are skipped.
        if (baseListType >= 2) {
            showPopupNum = 1000 + baseListType;
            return;
        }

        // Each reward end time is the converted base timestamp from myGuildMgrInf plus that base's
        // maximum minutes. For example, if base4 converts to 10:00 and GetRewardMaxTime4 returns
        // 60, guildReward4_EndTime is 11:00. startGuildRewardTimer is then raised.
        DateTime timer = new DateTime();
        timer = GetChangeDateTime(myGuildMgrInf.base4);
        guildReward4_EndTime = timer.AddMinutes(GetRewardMaxTime4());
        timer = GetChangeDateTime(myGuildMgrInf.base5);
        guildReward5_EndTime = timer.AddMinutes(GetRewardMaxTime5());
        timer = GetChangeDateTime(myGuildMgrInf.base6);
        guildReward6_EndTime = timer.AddMinutes(GetRewardMaxTime6());
        startGuildRewardTimer = true;

        // Type 1 goes on to the support state, which goes on to the worker state. Type 0 goes on
        // to SendGuildLoadInInfo(0) instead.
        if (baseListType == 1) {
            SendGuildSupportState();
        } else {
            SendGuildLoadInInfo(0);
        }        
    }

    /// <summary>
    /// The harvest type is stored for the reply handler, which only acts on types 4, 5 and 6. It is
    /// also sent as {"type": mType}.
    /// </summary>
    public void SendGuildBaseHarvest(int mType) {
        guildHarvestType = mType;
        currProtocol = "C_GUILD_BASE_HARVEST";
        state = NET_STATE.SENDED;

        JsonObject mSendData = new JsonObject();
        mSendData.Add("type", mType);
        axisSocket.Emit(Protocol["C_GUILD_BASE_HARVEST"].ToString(), new ss<string>(JsonEncrypt(mSendData.ToString())));
    }

    protected void GetGuildBaseHarvestAuth(SimpleJson.JsonObject data) {
        currProtocol = "C_GUILD_BASE_HARVEST_RET";
        int iRet = int.Parse(data["ret"].ToString());

        if (iRet == 1) {
            int i;
            DateTime timer = new DateTime();

            // Type 4 updates gold. Its new end time is counted from the current UTC time given by
            // GetCurrUtcNow, while types 5 and 6 count from the returned calcTime.
            if (guildHarvestType == 4) {
                myGuildMgrInf.base4 = int.Parse(data["calcTime"].ToString());

                userProperty.getGold = int.Parse(data["gainGold"].ToString());
                userProperty.gold = int.Parse(data["curGold"].ToString());

                timer = GetCurrUtcNow();
                guildReward4_EndTime = timer.AddMinutes(GetRewardMaxTime4());

                showPopupNum = 14;
            } else if (guildHarvestType == 5) {
                // The whole reward item array and the gold and point amounts are zeroed before
                // only index 0 is filled. This keeps entries from an earlier reward from showing
                // alongside this one.
                for (i = 0; i < getRewardItemID.Length; i++) {
                    getRewardItemID[i] = 0;
                }
                getRewardGold = 0;
                getRewardPoint = 0;
                getRewardItemID[0] = int.Parse(data["item"].ToString());
                getRewardSlot = int.Parse(data["iSlot"].ToString());
                getRewardCnt = int.Parse(data["iCnt"].ToString());
                
                myGuildMgrInf.base5 = int.Parse(data["calcTime"].ToString());
                timer = GetChangeDateTime(myGuildMgrInf.base5);
                guildReward5_EndTime = timer.AddMinutes(GetRewardMaxTime5());

                showPopupNum = 15;
            } else if (guildHarvestType == 6) {
                // Type 6 stores the new calculation time and adds the returned ticket count to the
                // given slot through PushTicket. It then rebuilds the base 6 end time the same way
                // as type 5.
                myGuildMgrInf.base6 = int.Parse(data["calcTime"].ToString());
                Debug.LogWarning("[DEV] Get Time : " + myGuildMgrInf.base6);
                PushTicket(int.Parse(data["slot"].ToString()), int.Parse(data["curCnt"].ToString()));

                timer = GetChangeDateTime(myGuildMgrInf.base6);
                guildReward6_EndTime = timer.AddMinutes(GetRewardMaxTime6());

                showPopupNum = 16;
            }
        } else if (iRet == -99) {
            userProperty.getGold = 0;
            showPopupNum = 14;
        } else {
            showPopupNum = 20;
        }
    }

    public void SendGuildWorkerState() {
        currProtocol = "C_GUILD_WORKER_STATE";
        state = NET_STATE.SENDED;
        axisSocket.Emit(Protocol["C_GUILD_WORKER_STATE"].ToString(), new sr());
    }

    protected void GetGuildWorkerStateAuth(SimpleJson.JsonObject data) {
        currProtocol = "C_GUILD_WORKER_STATE_RET";
        int iRet = int.Parse(data["ret"].ToString());

        if (iRet == 1) {
            // A cardSlot of 0 means no worker is assigned. The worker data is still loaded, both
            // IDs are reset to 0, code 10 is set and getUserDataAuth is raised.
            if (int.Parse(data["cardSlot"].ToString()) == 0) {
                myGuildWorker = JsonReader.Deserialize<CSMyGuildWorker>(data.ToString());
                guildBuilderID = 0;
                guildBuildingID = 0;
                showPopupNum = 10;
                getUserDataAuth = true;
            }
            else {
                // With a card assigned, the builder ID comes from the card slot and the building
                // from workBase. The chain then continues into SendGuildToExpWorker(0), and every
                // branch of that reply ends at code 10.
                myGuildWorker = JsonReader.Deserialize<CSMyGuildWorker>(data.ToString());
                guildBuilderID = GetCardSlotCovertID(myGuildWorker.cardSlot);
                guildBuildingID = myGuildWorker.workBase;

                SendGuildToExpWorker(0);
            }
        }

        // This check runs whatever ret was, including when the worker-state request failed.
        if (MonoSingleton<SysDataMgr>.instance.IsTutorialSkip) {
            MonoSingleton<NetServiceMgr>.instance.SendTute_Result(7);
        }
    }

    /// <summary>
    /// If guildSupproter is already filled, no request is sent. State and currProtocol are set as
    /// if the reply had arrived, and the same result codes as GetGuildSupportListAuth are applied
    /// to the cached list. The cache is used until guildSupproter is null again.
    /// </summary>
    public void SendGuildSupportList() {
        currProtocol = "C_GUILD_SUPPORT_LIST";
        state = NET_STATE.SENDED;
        
        if(guildSupproter == null) {
            axisSocket.Emit(Protocol["C_GUILD_SUPPORT_LIST"].ToString(), new sr());
        } else {
            state = NET_STATE.RECVE_SUCCESS;
            currProtocol = "C_GUILD_SUPPORT_LIST_RET";
            if(myGuildState != 2) {
                showPopupNum = 11;
                return;
            }

            if(guildSupproter.Length == 0) {
                showPopupNum = 11;
            } else {
                showPopupNum = 10;
            }
        }
    }

    protected void GetGuildSupportListAuth(SimpleJson.JsonObject data) {
        currProtocol = "C_GUILD_SUPPORT_LIST_RET";
        // When myGuildState is not 2 the reply is not read at all and the result is code 11.
        if (myGuildState != 2) {
            showPopupNum = 11;
            return;
        }            

        string strtmpsup = data["sup"].ToString();
        // An empty string or "[]" counts as no supporters (code 11). guildSupproter keeps its
        // previous value, so if it was still null the next SendGuildSupportList asks the server
        // again.
        if (strtmpsup.Equals("[]") || strtmpsup.Length == 0 || strtmpsup == null) {
            showPopupNum = 11;
        } else {
            guildSupproter = JsonReader.Deserialize<CSGuildSupproter[]>(strtmpsup);
            showPopupNum = 10;
        }
    }

    public void SendGuildSupportUse(int mSlot) {
        currProtocol = "C_GUILD_SUPPORT_USE";
        state = NET_STATE.SENDED;

        JsonObject mSendData = new JsonObject();
        mSendData.Add("slot", mSlot);
        axisSocket.Emit(Protocol["C_GUILD_SUPPORT_USE"].ToString(), new ss<string>(JsonEncrypt(mSendData.ToString())));
    }

    /// <summary>
    /// Only ret 1 sets a result code. On failure showPopupNum keeps whatever value it had before.
    /// </summary>
    protected void GetGuildSupportUseAuth(SimpleJson.JsonObject data) {
        currProtocol = "C_GUILD_SUPPORT_USE_RET";
        int iRet = int.Parse(data["ret"].ToString());

        if (iRet == 1) {
            showPopupNum = 10;
        }        
    }

    public void SendGuildSupportState() {
        currProtocol = "C_GUILD_SUPPORT_STATE";
        state = NET_STATE.SENDED;
        axisSocket.Emit(Protocol["C_GUILD_SUPPORT_STATE"].ToString(), new sr());
    }

    /// <summary>
    /// Both branches go on to SendGuildWorkerState, so a failed support-state reply does not stop
    /// the chain. A "card" of 0 clears myGuildSupport; otherwise the whole reply is deserialized
    /// into it.
    /// </summary>
    protected void GetGuildSupportStateAuth(SimpleJson.JsonObject data) {
        currProtocol = "C_GUILD_SUPPORT_STATE_RET";
        int iRet = int.Parse(data["ret"].ToString());

        if (iRet == 1) {
            if (int.Parse(data["card"].ToString()) == 0) {
                myGuildSupport = null;
            } else {
                myGuildSupport = JsonReader.Deserialize<CSMyGuildSupport>(data.ToString());
            }

            SendGuildWorkerState();
        }
        else {
            SendGuildWorkerState();
        }
    }

    public void SendGuildGenCode() {
        currProtocol = "C_GUILD_GEN_CODE";
        state = NET_STATE.SENDED;
        axisSocket.Emit(Protocol["C_GUILD_GEN_CODE"].ToString(), new sr());
    }

    /// <summary>
    /// On success the join code and its end time are cached. A failed reply leaves showPopupNum
    /// unchanged.
    /// </summary>
    protected void GetGuildGenCodeAuth(SimpleJson.JsonObject data) {
        currProtocol = "C_GUILD_GEN_CODE_RET";
        int iRet = int.Parse(data["ret"].ToString());

        if (iRet == 1) {
            guildJoinCode = data["code"].ToString();
            guildCodeEndTime = int.Parse(data["endTime"].ToString());
            showPopupNum = 10;
        }       
    }

    public void SendGuildJoinWithCode(string mCode) {
        currProtocol = "C_GUILD_JOIN_WITH_CODE";
        state = NET_STATE.SENDED;

        JsonObject mSendData = new JsonObject();
        mSendData.Add("code", mCode);
        axisSocket.Emit(Protocol["C_GUILD_JOIN_WITH_CODE"].ToString(), new ss<string>(JsonEncrypt(mSendData.ToString())));
    }

    protected void GetGuildJoinWithCodeAuth(SimpleJson.JsonObject data) {
        currProtocol = "C_GUILD_JOIN_WITH_CODE_RET";
        int iRet = int.Parse(data["ret"].ToString());

        if (iRet == 1) {
            // A successful join goes straight on to SendGuildLoadInInfo(3) instead of setting a
            // result code here. A failure gives code 11.
            SendGuildLoadInInfo(3);
        } else {
            showPopupNum = 11;
        }
    }

    public void SendGuildViewCode() {
        currProtocol = "C_GUILD_VIEW_CODE";
        state = NET_STATE.SENDED;
        axisSocket.Emit(Protocol["C_GUILD_VIEW_CODE"].ToString(), new sr());
    }

    protected void GetGuildViewCodeAuth(SimpleJson.JsonObject data) {
        currProtocol = "C_GUILD_VIEW_CODE_RET";
        int iRet = int.Parse(data["ret"].ToString());

        // An empty code in a successful reply means none exists yet, so a new one is requested.
        // Code 10 is then set by GetGuildGenCodeAuth instead of here, and "endTime" is read only
        // when a code is present.
        if (iRet == 1) {
            guildJoinCode = data["code"].ToString();
            if(guildJoinCode.Length == 0) {
                SendGuildGenCode();
            }
            else {
                guildCodeEndTime = int.Parse(data["endTime"].ToString());
                showPopupNum = 10;
            }                
        }        
    }
    
    /// <summary>
    /// Sends all four guild settings together in one encrypted object, with the fields frame,
    /// jType, limitLv and tMsg.
    /// </summary>
    public void SendGuildInfo_Update(int frame, int jType, int limitLv, string tMsg) {
        currProtocol = "C_GUILD_INFO_UPDATE";
        state = NET_STATE.SENDED;

        JsonObject mSendData = new JsonObject();
        mSendData.Add("frame", frame);
        mSendData.Add("jType", jType);
        mSendData.Add("limitLv", limitLv);
        mSendData.Add("tMsg", tMsg);

        axisSocket.Emit(Protocol["C_GUILD_INFO_UPDATE"].ToString(), new ss<string>(JsonEncrypt(mSendData.ToString())));
    }

    protected void GetGuildInfo_UpdateAuth(SimpleJson.JsonObject data) {
        currProtocol = "C_GUILD_INFO_UPDATE_RET";
        int iRet = int.Parse(data["ret"].ToString());

        // The raw ret is kept in errorCode so a failure (code 11) can still be told apart by its
        // value.
        errorCode = iRet;
        if (iRet == 1) {
            showPopupNum = 10;
        } else {
            showPopupNum = 11;
        }
    }
    
    public void SendGuild_MemberCheck(int mSlot) {
        currProtocol = "C_GUILD_MEMBER_CHECK";
        state = NET_STATE.SENDED;

        JsonObject mSendData = new JsonObject();
        mSendData.Add("slot", mSlot);
        axisSocket.Emit(Protocol["C_GUILD_MEMBER_CHECK"].ToString(), new ss<string>(JsonEncrypt(mSendData.ToString())));
    }

    protected void GetGuild_MemberCheckAuth(SimpleJson.JsonObject data) {
        currProtocol = "C_GUILD_MEMBER_CHECK_RET";
        Debug.LogWarning("GetGuild_MemberCheckAuth : " + data);
        int iRet = int.Parse(data["ret"].ToString());

        if (iRet == 1) {
            // Code 10 needs both a successful reply and a member "state" of 1. Every other
            // combination gives code 11.
            int iState = int.Parse(data["state"].ToString());
            if(iState == 1) {
                showPopupNum = 10;
            } else {
                showPopupNum = 11;
            }
        }
        else {
            showPopupNum = 11;
        }
    }

    /// <summary>
    /// A linear search of guildUser for the entry whose gameid equals userData.gid. It returns 0
    /// when there is no match.
    /// </summary>
    public int GetMyGuildSlot() {
        for (int i = 0; i < guildUser.Length; i++) {
            if (guildUser[i].gameid == userData.gid) {
                return guildUser[i].slot;
            }
        }

        return 0;
    }

    /// <summary>
    /// Looks up a member by slot and returns that member's gameid, or null when no member holds the
    /// slot.
    /// </summary>
    public string GetMyGuildUserName(int mSlot) {
        for (int i = 0; i < guildUser.Length; i++) {
            if (guildUser[i].slot == mSlot) {
                return guildUser[i].gameid;
            }
        }

        return null;
    }

    /// <summary>
    /// Returns the member's icon number as a string, falling back to the fixed "100003" when the
    /// slot is not found.
    /// </summary>
    public string GetMyGuildUserIcon(int mSlot) {
        for (int i = 0; i < guildUser.Length; i++) {
            if (guildUser[i].slot == mSlot) {
                return guildUser[i].icon.ToString();
            }
        }

        return "100003";
    }

    /// <summary>
    /// Same lookup as the slot overload but matched on gameid, with the same "100003" fallback.
    /// </summary>
    public string GetMyGuildUserIcon(string mName) {
        for (int i = 0; i < guildUser.Length; i++) {
            if (guildUser[i].gameid == mName) {
                return guildUser[i].icon.ToString();
            }
        }

        return "100003";
    }

    public bool Get_isGuildOutProc() {
        return isOutGuildProc;
    }

    public void Set_isGuildOutProc(bool _val) {
        isOutGuildProc = _val;
    }

    /// <summary>
    /// Registers for guild war with the chosen numType. A successful reply goes on to a state
    /// request instead of reporting a result directly.
    /// </summary>
    public void SendGuildWar_Reg(int numType) {
        MonoSingleton<NetServiceMgr>.instance.currProtocol = "C_GUILDWAR_REG";
        MonoSingleton<NetServiceMgr>.instance.state = NET_STATE.SENDED;

        JsonObject mSendData = new JsonObject();
        mSendData.Add("numType", numType);
        axisSocket.Emit(Protocol["C_GUILDWAR_REG"].ToString(), new ss<string>(JsonEncrypt(mSendData.ToString())));
    }

    protected void GetGuildWar_RegAuth(SimpleJson.JsonObject data) {
        MonoSingleton<NetServiceMgr>.instance.currProtocol = "C_GUILDWAR_REG_RET";
        int tmpRet = int.Parse(data["ret"].ToString());

        if (tmpRet == 1) {
            SendGuildWar_State();
        }
        else {
            showPopupNum = 11;
        }
    }

    public void SendGuildWar_State() {
        MonoSingleton<NetServiceMgr>.instance.currProtocol = "C_GUILDWAR_STATE";
        MonoSingleton<NetServiceMgr>.instance.state = NET_STATE.SENDED;
        axisSocket.Emit(Protocol["C_GUILDWAR_STATE"].ToString(), new sr());
    }

    /// <summary>
    /// On success the open time is regTime plus 180 minutes and the semi time is semiTime plus 24
    /// hours. For example, a regTime that converts to 12:00 gives an open time of 15:00.
    /// </summary>
    protected void GetGuildWar_StateAuth(SimpleJson.JsonObject data) {
        MonoSingleton<NetServiceMgr>.instance.currProtocol = "C_GUILDWAR_STATE_RET";
        int tmpRet = int.Parse(data["ret"].ToString());

        if (tmpRet == 1) {
            DateTime timer = new DateTime();
            guildWarState = JsonReader.Deserialize<CSGuildWarState>(data.ToString());

            timer = GetChangeDateTime(guildWarState.regTime);
            guildWarOpenTime = timer.AddMinutes(180);

            timer = GetChangeDateTime(guildWarState.semiTime);
            guildWarSemiTime = timer.AddHours(24);

            // Only a warState of 2 or more fetches scores, and that chain then ends in
            // SendGuildWar_MyState. Lower states report code 11, and a failed reply reports 12.
            if (guildWarState.warState >= 2) {
                SendGuildWar_ScoreList();
            }
            else {
                showPopupNum = 11;
            }
        }
        else {
            showPopupNum = 12;
        }
    }

    public void SendGuildWar_BattleStart() {
        MonoSingleton<NetServiceMgr>.instance.currProtocol = "C_GUILDWAR_BATTLE_START";
        MonoSingleton<NetServiceMgr>.instance.state = NET_STATE.SENDED;
        axisSocket.Emit(Protocol["C_GUILDWAR_BATTLE_START"].ToString(), new sr());
    }

    protected void GetGuildWar_BattleStartAuth(SimpleJson.JsonObject data) {
        MonoSingleton<NetServiceMgr>.instance.currProtocol = "C_GUILDWAR_BATTLE_START_RET";
        int tmpRet = int.Parse(data["ret"].ToString());

        // Stores the mob set and the semi and final use counts, replaces the current stamina, and
        // restarts the stamina timer from the returned "stmTime" string.
        if (tmpRet == 1) {            
            guildwarMobSet = int.Parse(data["mobSet"].ToString());
            guildwarMySemiUse = int.Parse(data["semiUse"].ToString());
            guildwarMyFinalUse = int.Parse(data["finalUse"].ToString());
            userData.curStm = int.Parse(data["stm"].ToString());

            StartStaminaTimer(data["stmTime"].ToString());
            showPopupNum = 10;
        }
    }
    
    /// <summary>
    /// Only the wave is sent. mType is kept locally in guildwar_RetType, because the reply handler
    /// uses it to choose between the success and failure codes.
    /// </summary>
    public void SendGuildWar_BattleResult(int wave, int mType) {        
        guildwar_RetType = mType;
        MonoSingleton<NetServiceMgr>.instance.currProtocol = "C_GUILDWAR_BATTLE_RESULT";
        MonoSingleton<NetServiceMgr>.instance.state = NET_STATE.SENDED;

        JsonObject mSendData = new JsonObject();
        mSendData.Add("wave", wave);
        axisSocket.Emit(Protocol["C_GUILDWAR_BATTLE_RESULT"].ToString(), new ss<string>(JsonEncrypt(mSendData.ToString())));
    }

    protected void GetGuildWar_BattleResultAuth(SimpleJson.JsonObject data) {
        MonoSingleton<NetServiceMgr>.instance.currProtocol = "C_GUILDWAR_BATTLE_RESULT_RET";
        int tmpRet = int.Parse(data["ret"].ToString());

        if (tmpRet == 1) {
            if (guildwar_RetType == 0) {    //Succ
                showPopupNum = 10;
            } else {                        //Fail
                showPopupNum = 11;
            }

            // The earned score is added to this guild's own entry in the cached score list, so the
            // list reflects the battle without another fetch.
            AddMyGuildWard_Score(int.Parse(data["score"].ToString()));
        }        
    }

    public void SendGuildWar_ScoreList() {
        MonoSingleton<NetServiceMgr>.instance.currProtocol = "C_GUILDWAR_SCORE_LIST";
        MonoSingleton<NetServiceMgr>.instance.state = NET_STATE.SENDED;
        axisSocket.Emit(Protocol["C_GUILDWAR_SCORE_LIST"].ToString(), new sr());
    }

    protected void GetGuildWar_ScoreListAuth(SimpleJson.JsonObject data) {
        MonoSingleton<NetServiceMgr>.instance.currProtocol = "C_GUILDWAR_SCORE_LIST_RET";
        string strtmpguild = data["guild"].ToString();
        // When the reply is "[]", guildWar_Score keeps its earlier contents. The handler still
        // goes on to SendGuildWar_MyState either way.
        if (strtmpguild.Equals("[]")) {
        } else {
            guildWar_Score = JsonReader.Deserialize<CSGuildWarScoreList[]>(strtmpguild);
            int i, j;

            // The loop compares every pair and swaps when entry i scores less than entry j, which
            // leaves the list in ascending score order. For example, [5,3]: at i=1, j=0 the check
            // 3<5 swaps the pair, giving [3,5].
            if (guildWar_Score.Length > 1) {
                CSGuildWarScoreList tmpScore = new CSGuildWarScoreList();

                for (i = 0; i < guildWar_Score.Length; i++) {
                    for (j = 0; j < guildWar_Score.Length; j++) {
                        if (guildWar_Score[i].score < guildWar_Score[j].score) {
                            tmpScore = guildWar_Score[i];
                            guildWar_Score[i] = guildWar_Score[j];
                            guildWar_Score[j] = tmpScore;
                        }
                    }
                }
            }
        }
        
        SendGuildWar_MyState();
    }

    /// <summary>
    /// Finds this guild's score by matching guildWarState.warSlot against each entry's slot. It
    /// returns 0 if the slot is not in the list.
    /// </summary>
    public int GetMyGuildWard_Score() {
        for (int i = 0; i < guildWar_Score.Length; i++) {
            if (guildWarState.warSlot == guildWar_Score[i].slot) {
                return guildWar_Score[i].score;
            }
        }

        return 0;
    }

    /// <summary>
    /// Stops at the first entry with a matching slot, so only one entry is ever increased.
    /// </summary>
    private void AddMyGuildWard_Score(int mScore) {
        for (int i = 0; i < guildWar_Score.Length; i++) {
            if (guildWarState.warSlot == guildWar_Score[i].slot) {
                guildWar_Score[i].score += mScore;
                break;
            }
        }
    }

    public void SendGuildWar_MyState() {
        MonoSingleton<NetServiceMgr>.instance.currProtocol = "C_GUILDWAR_MY_STATE";
        MonoSingleton<NetServiceMgr>.instance.state = NET_STATE.SENDED;
        axisSocket.Emit(Protocol["C_GUILDWAR_MY_STATE"].ToString(), new sr());
    }

    protected void GetGuildWar_MyStateAuth(SimpleJson.JsonObject data) {
        MonoSingleton<NetServiceMgr>.instance.currProtocol = "C_GUILDWAR_MY_STATE_RET";
        int tmpRet = int.Parse(data["ret"].ToString());

        // On success the entry value and the semi and final use counts are refreshed, and code 10
        // is set. A failure leaves showPopupNum unchanged.
        if (tmpRet == 1) {
            guildwarMyEntry = int.Parse(data["entry"].ToString());
            guildwarMySemiUse = int.Parse(data["semiUse"].ToString());
            guildwarMyFinalUse = int.Parse(data["finalUse"].ToString());
            showPopupNum = 10;
        }        
    }

    /// <summary>
    /// Forwards the payload and first order id stored earlier by SetPayload_Verify, so that method
    /// has to run before this one for those fields to hold this purchase's values.
    /// </summary>
    public void SendBillingReq(int priceid, string receipt, string signature, string orderid) {
        inAppPriceIdx = priceid;
        SendBillingAndroid(priceid, receipt, signature, orderid, strPayloadInfo, strOrderID1);
    }

    protected void SendBillingAndroid(int priceid, string receipt, string signature, string orderid, string payload, string orderid1) {
        // An empty or null order id is replaced with "inapp_test" before sending. The caller's
        // order id goes out as "orderid2" and the stored one as "orderid1".
        if (string.IsNullOrEmpty(orderid)) {
            orderid = "inapp_test";
        }
        currProtocol = "C_INAPP_BILL_GOOGLE";
        state = NET_STATE.SENDED;

        JsonObject mSendData = new JsonObject();
        mSendData.Add("priceid", priceid);
        mSendData.Add("orderid2", orderid);
        mSendData.Add("receipt", receipt);
        mSendData.Add("signature", signature);
        mSendData.Add("payload", payload);
        mSendData.Add("orderid1", orderid1);

        axisSocket.Emit(Protocol["C_INAPP_BILL_GOOGLE"].ToString(), new ss<string>(JsonEncrypt(mSendData.ToString())));
    }

    protected void GetBillingAndroidAuth(SimpleJson.JsonObject data) {
        int iRet = int.Parse(data["ret"].ToString());
        currProtocol = "C_INAPP_BILL_GOOGLE_RET";
        // The raw reply, the current purchase state and any item being bought are appended to the
        // listener's DebugStr before the result is handled.
        MonoSingleton<SysDataMgr>.instance.GoogleIAPListenerObj.DebugStr += "\nGetBillingAndroidAuth call"+data.ToString();
        MonoSingleton<SysDataMgr>.instance.GoogleIAPListenerObj.DebugStr += "\n IAPState: " + MonoSingleton<SysDataMgr>.instance.GoogleIAPListenerObj.IAPState.ToString();
        if (MonoSingleton<SysDataMgr>.instance.GoogleIAPListenerObj.BuyingGood != null)
            MonoSingleton<SysDataMgr>.instance.GoogleIAPListenerObj.DebugStr += MonoSingleton<SysDataMgr>.instance.GoogleIAPListenerObj.BuyingGood.ToString();

        if (iRet == 1) {
            // A successful reply without "realCash" sets IAPState to 1000 and leaves every balance
            // untouched.
            if(data.ContainsKey("realCash")==false) {
                MonoSingleton<SysDataMgr>.instance.GoogleIAPListenerObj.IAPState = 1000;
                return;
            }

            userProperty.realCash = int.Parse(data["realCash"].ToString());
            userProperty.cash = int.Parse(data["cash"].ToString());
            // totalCash is always rebuilt as the sum of the two balances, never read from the
            // reply.
            userProperty.totalCash = userProperty.cash + userProperty.realCash; 

            if ((int)MonoSingleton<SysDataMgr>.instance.Get_Server_target != 0) {
                Debug.LogWarning("##################### FOX Purchase Success ##############################");
            }

            // If IAPState was 300 when the reply arrived it becomes 202. Otherwise it becomes 2
            // and the main menu is told to refresh character info.
            if (MonoSingleton<SysDataMgr>.instance.GoogleIAPListenerObj.IAPState != 300) {
                MonoSingleton<SysDataMgr>.instance.GoogleIAPListenerObj.IAPState = 2;
                MonoSingleton<MainMenuManager>.instance.updateCharacInfo = true;

            } else
                    MonoSingleton<SysDataMgr>.instance.GoogleIAPListenerObj.IAPState = 202;
            
            
        }
        else {
            // ret -7 also opens the GoToCS popup. Every ret other than 1 ends with IAPState -1.
            if(iRet == -7) {
                ShowPopupCallCS();
            }

            MonoSingleton<SysDataMgr>.instance.GoogleIAPListenerObj.IAPState = -1;
        }
    }

    protected void SendBillingiOS(int priceid, string receipt, string payload, string orderid1) {
    }

    protected void GetBillingiOSAuth(SimpleJson.JsonObject data) {
        if ((int)MonoSingleton<SysDataMgr>.instance.Get_Server_target != 0) {
        }

        currProtocol = "C_INAPP_BILL_APPLE_RET";
        int iRet = int.Parse(data["ret"].ToString());
    }

    public void SendPayload_Publish() {
        // The market value sent is always 1, since storetype is a fixed local.
        int storetype = 1;
        currProtocol = "C_INAPP_PAYLOAD_PUBLISH";
        state = NET_STATE.SENDED;

        var MoneyObj = new JsonObject();
        MoneyObj.Add("market", storetype);

        axisSocket.Emit(Protocol["C_INAPP_PAYLOAD_PUBLISH"].ToString(), new ss<string>(JsonEncrypt(MoneyObj.ToString())));
    }

    protected void GetPayload_PublishAuth(SimpleJson.JsonObject data) {
        currProtocol = "C_INAPP_PAYLOAD_PUBLISH_RET";
        int iRet = int.Parse(data["ret"].ToString());
        Debug.Log("GetPayload_PublishAuth iRet:" + iRet);
        // Only ret 1 stores the returned payload in szPayload and moves IAPState to 10. Any other
        // ret changes nothing but currProtocol.
        if (iRet == 1) {    //Normal
            szPayload = data["payload"].ToString();
            MonoSingleton<SysDataMgr>.instance.GoogleIAPListenerObj.IAPState = 10;
        }

    }

    /// <summary>
    /// Stores both values for SendBillingReq, then moves IAPState on: any value other than 300 or
    /// -2002 becomes 1, 300 becomes 2002, and -2002 becomes 201.
    /// </summary>
    public void SetPayload_Verify(string orderid,string payload) {
        strOrderID1 = orderid;
        strPayloadInfo = payload;
        if (MonoSingleton<SysDataMgr>.instance.GoogleIAPListenerObj.IAPState != 300 && MonoSingleton<SysDataMgr>.instance.GoogleIAPListenerObj.IAPState != -2002)
            MonoSingleton<SysDataMgr>.instance.GoogleIAPListenerObj.IAPState = 1;
        else
            if (MonoSingleton<SysDataMgr>.instance.GoogleIAPListenerObj.IAPState != -2002)
                MonoSingleton<SysDataMgr>.instance.GoogleIAPListenerObj.IAPState = 2002;
                else
                MonoSingleton<SysDataMgr>.instance.GoogleIAPListenerObj.IAPState = 201;
    }
    /// <summary>
    /// Reads and writes the same payload field that SetPayload_Verify fills and SendBillingReq
    /// sends.
    /// </summary>
    public string GetSetPayloadInfo {
        get { return strPayloadInfo; }
        set { strPayloadInfo=value; }
    }
    /// <summary>
    /// Reads and writes the same stored order id that SendBillingReq sends as "orderid1".
    /// </summary>
    public string GetSetOrdierID1 {
        get { return strOrderID1; }
        set { strOrderID1 = value; }
    }



    /// <summary>
    /// Opens the GoToCS popup as a single OK-type window requested from the main menu.
    /// </summary>
    private void ShowPopupCallCS() {
        MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.GoToCS, POPUP_TYPE.OK, 0, 1, POPUP_REQ_LOCALE.MAIN_MENU, string.Empty, string.Empty, true);
    }

    public void SendShopItemBuy(int mPriceID) {
        // showPopupNum is reset to 0 before sending, so a code left from an earlier result cannot
        // be mistaken for this reply. The count sent is BuyingNum, which must be set before this
        // call.
        showPopupNum = 0;
        currProtocol = "C_SHOP_ITEM_BUY";
        state = NET_STATE.SENDED;

        JsonObject mSendData = new JsonObject();
        mSendData.Add("priceid", mPriceID);
        mSendData.Add("cnt", BuyingNum);

        axisSocket.Emit(Protocol["C_SHOP_ITEM_BUY"].ToString(), new ss<string>(JsonEncrypt(mSendData.ToString())));
    }

    protected void GetShopItemBuyAuth(SimpleJson.JsonObject data) {
        if ((int)MonoSingleton<SysDataMgr>.instance.Get_Server_target != 0) {
            Debug.Log("GetShopItemBuyAuth call " + data.ToString());
        }
        int iRet = int.Parse(data["ret"].ToString());
        if (iRet == 1) {
            Debug.Log("BuyPopupSelectedID: " + MonoSingleton<PopupWinManager>.instance.BuyPopupSelectedID.ToString());
            // Item 600001 adds "iCnt" to gold and replaces the cash balances, with no inventory
            // change. For other items, "money" is the new balance of gold (mType 1) or cash (any
            // other mType), and the item then goes into the returned inventory slot. BuyingNum is
            // cleared in both paths.
            if (int.Parse(data["item"].ToString()) == 600001) {
                userProperty.gold += int.Parse(data["iCnt"].ToString());
                userProperty.cash = int.Parse(data["money"].ToString());
                userProperty.realCash = int.Parse(data["realCash"].ToString());
                userProperty.totalCash = userProperty.cash + userProperty.realCash;
                BuyingNum = 0;
            } else {
                if (int.Parse(data["mType"].ToString()) == 1) {            ///////////////////////////////* Gold Case
                    userProperty.gold = int.Parse(data["money"].ToString());
                }else {                                         //////////////////////////////* Cash Case
                    userProperty.cash = int.Parse(data["money"].ToString());
                    userProperty.realCash = int.Parse(data["realCash"].ToString());
                    userProperty.totalCash = userProperty.cash + userProperty.realCash;
                }

                PushItemInven(int.Parse(data["iSlot"].ToString()), int.Parse(data["item"].ToString()), int.Parse(data["iCnt"].ToString()));
                BuyingNum = 0;
            }

            MonoSingleton<MainMenuManager>.instance.updateCharacInfo = true;
            // Success gives code 1 and any failure code 2. On failure the balances and BuyingNum
            // keep their earlier values.
            showPopupNum = 1;
        }else {            
            showPopupNum = 2;
        }
    }
}
