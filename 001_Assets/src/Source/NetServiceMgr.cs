/*
 * Client-side request senders and reply handlers for a shared boss battle, login bonus, daily and
 * basic quests, the tutorial result, user reset, and notice text and messages. Each Send method
 * sets currProtocol and state, looks up the emitted event through Protocol[currProtocol], and
 * emits it on axisSocket, sometimes with an encrypted JSON payload. Each matching Get...Auth
 * handler parses the reply into shared fields and writes a result code to showPopupNum. Several
 * handlers start the next request themselves: the boss list leads to history, the lobby
 * daily-quest state leads to basic-quest state and then the premium call, and notice text leads to
 * review history and user game data. Context such as allBat_ListType, useType, resetType and
 * mRetType is stored by the sender and read by the handler, so a send must come before the reply
 * it expects.
 */
using UnityEngine;
using System;
using JsonFx.Json;
using SimpleJson;
using UnityEngine.SceneManagement;

public partial class NetServiceMgr : MonoSingleton<NetServiceMgr>
{
    // 모든 보스 체크
    public void SendAllBat_Check()
    {
        // currProtocol is also the key into Protocol, so it must be set before the Emit call
        // below.
        currProtocol = "C_ALLBAT_CHECK";
        state = NET_STATE.SENDED;

        // Request packet generate.

        axisSocket.Emit(Protocol[currProtocol].ToString());
    }

    /// <summary>
    /// A ret of 1 stores the boss ID, level and HP and sets showPopupNum to 10. Any other ret sets
    /// 11 and keeps the previous boss values.
    /// </summary>
    protected void GetAllBat_CheckAuth(SimpleJson.JsonObject data)
    {
        currProtocol = "C_ALLBAT_CHECK_RET";

        // int.Parse throws a FormatException if the ret text is not an integer, and the other
        // handlers parse ret the same way.
        int recvData = int.Parse(data["ret"].ToString());

        if (recvData == 1)
        {
            // 알림팝업초기화
            showPopupNum = 10;

            allBattleBossID = int.Parse(data["boss"].ToString());
            allBattleBossLv = int.Parse(data["bossLv"].ToString());
            allBattleBossHP = int.Parse(data["bossHP"].ToString());
        }
        else
        {
            // 알림팝업초기화
            showPopupNum = 11;
        }
    }

    // 모든 보스 목록
    public void SendAllBat_List(int mType)
    {
        // GetAllBat_ListAuth reads allBat_ListType to choose between the single-slot check (type
        // 3) and the history path, so it is stored before the request leaves.
        allBat_ListType = mType;
        currProtocol = "C_ALLBAT_LIST";
        state = NET_STATE.SENDED;

        // Request packet generate.

        axisSocket.Emit(Protocol[currProtocol].ToString());
    }

    /// <summary>
    /// This overload also stores mSlot in useType. List type 3 compares useType against each boss
    /// entry's slot.
    /// </summary>
    public void SendAllBat_List(int mType, int mSlot)
    {
        allBat_ListType = mType;
        useType = mSlot;
        currProtocol = "C_ALLBAT_LIST";
        state = NET_STATE.SENDED;

        // Request packet generate.

        axisSocket.Emit(Protocol[currProtocol].ToString());
    }

    /// <summary>
    /// Type 3 checks one slot: an empty list, a missing slot or HP at or below 0 gives 11, an
    /// expired limitTime gives 13, and otherwise 10. Other types either request history or, when
    /// their own guild's boss is dead or expired, go through SendAllBat_ClearConfirm, which also
    /// requests history.
    /// </summary>
    protected void GetAllBat_ListAuth(SimpleJson.JsonObject data)
    {
        int i;
        int useSlot = -1;
        currProtocol = "C_ALLBAT_LIST_RET";

        string batData = data["bat"].ToString();
        // The old list is dropped before parsing, so an empty reply makes every slot lookup below
        // return 0.
        allBat_BossData = null;
        allBat_BossDataCnt = 0;

        if (allBat_ListType == 3)
        {
            // Only the exact text "[]" counts as empty. Any other text is deserialized.
            if (batData.Equals("[]"))
                showPopupNum = 11;
            else
            {
                allBat_BossData = JsonReader.Deserialize<CSAllBat_BossData[]>(batData);
                allBat_BossDataCnt = allBat_BossData.Length;
                for (i = 0; i < allBat_BossDataCnt; i++)
                {
                    // The first entry whose slot equals useType wins, and its index is kept for
                    // the checks below.
                    if (allBat_BossData[i].slot == useType)
                    {
                        
                        useSlot = i;
                        break;
                    }
                }

                if (useSlot == -1)
                {
                    showPopupNum = 11;
                }
                else
                {
                    if (allBat_BossData[useSlot].bossHP <= 0)
                        showPopupNum = 11;
                    else
                    {
                        // An equal time counts as expired, because the test is less than or equal
                        // to the current UTC time.
                        if (GetChangeDateTime(allBat_BossData[useSlot].limitTime) <= GetCurrUtcNow())
                            showPopupNum = 13;
                        else
                            showPopupNum = 10;
                    }
                }
            }
        }
        else
        {
            if (batData.Equals("[]"))
            {
                SendAllBat_History();   // 기록 다 보고
            }
            else
            {
                allBat_BossData = JsonReader.Deserialize<CSAllBat_BossData[]>(batData);
                allBat_BossDataCnt = allBat_BossData.Length;

                // GetMyFind_AllBatBossID returns 0 when no entry has myGuildSlot, so 0 here means
                // the guild has no boss in the list.
                if (GetMyFind_AllBatBossID() != 0)
                {
                    // 이미 잡았거나 시간 지났으면
                    if (GetMyFind_AllBatBossHp() <= 0 || GetChangeDateTime(GetMyFind_AllBatBossTime()) <= GetCurrUtcNow())
                    {
                        SendAllBat_ClearConfirm();
                    }
                    else
                    {
                        // callCount is shared by both branches and caps the history requests. From
                        // 0, calls 1 to 20 each send SendAllBat_History. Call 21 resets the
                        // counter to 0 and sends nothing, so this handler leaves showPopupNum
                        // unchanged on that call.
                        callCount++;

                        if (callCount <= 20)
                            SendAllBat_History();   // 기록 다 보고
                        else
                            callCount = 0;

                    }
                }
                else
                {
                    callCount++;

                    if (callCount <= 20)
                        SendAllBat_History();   // 기록 다 보고
                    else
                        callCount = 0;
                }
            }
        }
    }

    /// <summary>
    /// Every lookup helper here scans linearly, returns the first entry with a matching slot, and
    /// returns 0 when the list is null or nothing matches, so 0 also stands for "not found". The My
    /// variants match myGuildSlot, the Find variants match allBat_currSlot, and the Get_ variants
    /// take the slot as an argument.
    /// </summary>
    public int GetMyFind_AllBatBossID()
    {
        if (allBat_BossData == null) return 0;

        for (int i = 0; i < allBat_BossData.Length; i++)
        {
            if (allBat_BossData[i].slot == myGuildSlot)
            {
                return allBat_BossData[i].bossID;
            }
        }
        return 0;
    }

    public int GetFind_AllBatBossLv()
    {
        if (allBat_BossData == null) return 0;

        for (int i = 0; i < allBat_BossData.Length; i++)
        {
            if (allBat_BossData[i].slot == allBat_currSlot)
            {
                return allBat_BossData[i].bossLv;
            }
        }
        return 0;
    }

    public int GetMyFind_AllBatBossHp()
    {
        if (allBat_BossData == null) return 0;

        for (int i = 0; i < allBat_BossData.Length; i++)
        {
            if (allBat_BossData[i].slot == myGuildSlot)
            {
                return allBat_BossData[i].bossHP;
            }
        }
        return 0;
    }

    public int GetFind_AllBatBossID()
    {
        if (allBat_BossData == null) return 0;

        for (int i = 0; i < allBat_BossData.Length; i++)
        {
            if (allBat_BossData[i].slot == allBat_currSlot)
            {
                return allBat_BossData[i].bossID;
            }
        }
        return 0;
    }

    public int GetFind_AllBatBossHp()
    {
        if (allBat_BossData == null) return 0;

        for (int i = 0; i < allBat_BossData.Length; i++)
        {
            if (allBat_BossData[i].slot == allBat_currSlot)
            {
                return allBat_BossData[i].bossHP;
            }
        }
        return 0;
    }

    public int GetFind_AllBatBossMax()
    {
        if (allBat_BossData == null) return 0;

        for (int i = 0; i < allBat_BossData.Length; i++)
        {
            if (allBat_BossData[i].slot == allBat_currSlot)
            {
                return allBat_BossData[i].bossMax;
            }
        }
        return 0;
    }

    public int GetMyFind_AllBatBossTime()
    {
        if (allBat_BossData == null) return 0;

        for (int i = 0; i < allBat_BossData.Length; i++)
        {
            if (allBat_BossData[i].slot == myGuildSlot)
            {
                return allBat_BossData[i].limitTime;
            }
        }
        return 0;
    }

    public int Get_AllBatBossLv(int mSlot)
    {
        if (allBat_BossData == null) return 0;

        for (int i = 0; i < allBat_BossData.Length; i++)
        {
            if (allBat_BossData[i].slot == mSlot)
            {
                return allBat_BossData[i].bossLv;
            }
        }
        return 0;
    }

    /// <summary>
    /// Writes HP into the first entry with slot mSlot and leaves the data untouched when no slot
    /// matches. Unlike the getters it has no null test, so allBat_BossData must already be set.
    /// </summary>
    public void Set_AllBat_CurrBossHp(int mSlot, int mCurrHp)
    {
        for (int i = 0; i < allBat_BossData.Length; i++)
        {
            if (allBat_BossData[i].slot == mSlot)
            {
                allBat_BossData[i].bossHP = mCurrHp;
                break;
            }
        }
    }

    public int Get_AllBatBossHp(int mSlot)
    {
        if (allBat_BossData == null) return 0;

        for (int i = 0; i < allBat_BossData.Length; i++)
        {
            if (allBat_BossData[i].slot == mSlot)
            {
                return allBat_BossData[i].bossHP;
            }
        }
        return 0;
    }

    public int Get_AllBatBossMax(int mSlot)
    {
        if (allBat_BossData == null) return 0;

        for (int i = 0; i < allBat_BossData.Length; i++)
        {
            if (allBat_BossData[i].slot == mSlot)
            {
                return allBat_BossData[i].bossMax;
            }
        }
        return 0;
    }

    public int Get_AllBatBossTime(int mSlot)
    {
        if (allBat_BossData == null) return 0;

        for (int i = 0; i < allBat_BossData.Length; i++)
        {
            if (allBat_BossData[i].slot == mSlot)
            {
                return allBat_BossData[i].limitTime;
            }
        }
        return 0;
    }

    // 모든 보스 전투 실행
    public void SendAllBat_EXE(int slot, int decBossHp)
    {
        // The payload carries the target slot and the HP to subtract, and JsonEncrypt encodes it
        // before the emit.
        currProtocol = "C_ALLBAT_EXE";
        state = NET_STATE.SENDED;

        // Request packet generate.
        JsonObject reqData = new JsonObject();
        reqData.Add("slot", slot);
        reqData.Add("decHp", decBossHp);

        axisSocket.Emit(Protocol[currProtocol].ToString(), JsonEncrypt(reqData.ToString()));
    }

    /// <summary>
    /// On ret 1 the reply refreshes stamina, restarts the stamina timer and writes curHp into the
    /// entry for allBat_currSlot. Codes -11 and -12 give 11, and any other failure gives 12.
    /// </summary>
    protected void GetAllBat_EXEAuth(SimpleJson.JsonObject data)
    {
        currProtocol = "C_ALLBAT_EXE_RET";

        int recvData = int.Parse(data["ret"].ToString());

        if (recvData == 1)
        {
            userData.curStm = int.Parse(data["stm"].ToString());
            StartStaminaTimer(data["stmTime"].ToString());

            CurrSet_AllBatBossHp(allBat_currSlot, int.Parse(data["curHp"].ToString()));
            
            // 알림팝업초기화
            showPopupNum = 10;
        }
        else if (recvData == -11 || recvData == -12)    // 보스 사망
            showPopupNum = 11;
        else
        {
            // 알림팝업초기화
            showPopupNum = 12;
        }
    }

    /// <summary>
    /// Same first-match update as Set_AllBat_CurrBossHp. It also needs allBat_BossData to be
    /// non-null.
    /// </summary>
    private void CurrSet_AllBatBossHp(int mSlot, int curHp)
    {
        for (int i = 0; i < allBat_BossData.Length; i++)
        {
            if (allBat_BossData[i].slot == mSlot)
            {
                allBat_BossData[i].bossHP = curHp;
                break;
            }
        }
    }

    public void SendAllBat_ClearRW(int seq)
    {
        // deleteSeq keeps the requested record's seq on the client while the reward request is in
        // flight.
        deleteSeq = seq;
        currProtocol = "C_ALLBAT_CLEAR_RW";
        state = NET_STATE.SENDED;

        // Request packet generate.
        JsonObject reqData = new JsonObject();
        reqData.Add("seq", seq);

        axisSocket.Emit(Protocol[currProtocol].ToString(), JsonEncrypt(reqData.ToString()));
    }

    /// <summary>
    /// Only ret 1 builds a new allbatClearRw from five integer fields and sets 10. Any other ret
    /// leaves both allbatClearRw and showPopupNum as they were.
    /// </summary>
    protected void GetAllBat_ClearRWAuth(SimpleJson.JsonObject data)
    {
        currProtocol = "C_ALLBAT_CLEAR_RW_RET";

        int recvData = int.Parse(data["ret"].ToString());

        if (recvData == 1)
        {
            allbatClearRw = new CSAllbatClearRw();

            allbatClearRw.item = int.Parse(data["item"].ToString());
            allbatClearRw.grade = int.Parse(data["grade"].ToString());
            allbatClearRw.iType = int.Parse(data["iType"].ToString());
            allbatClearRw.iSlot = int.Parse(data["iSlot"].ToString());
            allbatClearRw.iCnt = int.Parse(data["iCnt"].ToString());
            // 알림팝업초기화
            showPopupNum = 10;
        }
    }

    // 그룹원 목록
    public void SendAllBat_HelperList()
    {
        currProtocol = "C_ALLBAT_HELPER_LIST";
        state = NET_STATE.SENDED;

        // Request packet generate.

        axisSocket.Emit(Protocol[currProtocol].ToString());
    }

    protected void GetAllBat_HelperListAuth(SimpleJson.JsonObject data)
    {
        // The reply payload is not read. Only currProtocol is updated.
        currProtocol = "C_ALLBAT_HELPER_LIST_RET";
    }

    public void SendAllBat_ClearConfirm()
    {
        // No separate clear-confirm request is emitted. Confirmation just requests the history
        // again.
        SendAllBat_History();
    }

    protected void GetAllBat_ClearConfirmAuth(SimpleJson.JsonObject data)
    {
        currProtocol = "C_ALLBAT_CLEAR_CONFIRM_RET";

        SendAllBat_History();
    }

    /// <summary>
    /// The setter is private, so the tab number changes only through SetAllBatListTapNum.
    /// </summary>
    public int allbatListTapNum { get; private set; }

    public void SetAllBatListTapNum(int num)
    {
        allbatListTapNum = num;
    }

    public void SendAllBat_History()
    {
        // The request has no payload. GetAllBat_HistoryAuth merges the reply with the boss list
        // already held in allBat_BossData.
        currProtocol = "C_ALLBAT_HISTORY";
        state = NET_STATE.SENDED;

        // Request packet generate.

        axisSocket.Emit(Protocol[currProtocol].ToString());
    }

    /// <summary>
    /// Builds allbatTotalLog from current bosses followed by history records. It then sorts entries
    /// into allbatEnableLog (live bosses) and allbatEndLog (finished records), sorts the finished
    /// ones newest first, and picks showPopupNum from allBat_ListType: 0 gives 10, 1 gives 12, and
    /// anything else gives 13.
    /// </summary>
    protected void GetAllBat_HistoryAuth(SimpleJson.JsonObject data)
    {
        int i, j;
        int sCount = 0;
        int dCount = 0;

        currProtocol = "C_ALLBAT_HISTORY_RET";

        string recData = data["rec"].ToString();

        // The early exit needs both an empty history and no bosses. An empty history with bosses
        // present still builds the logs from the bosses alone.
        if (recData.Equals("[]") && allBat_BossDataCnt == 0)
        {
            showPopupNum = 11;
            return;
        }

        allbatHistory = JsonReader.Deserialize<CSAllbatHistory[]>(recData);
        //  allBat_BossData 와 합쳐서 토탈 로그 만들기
        allbatTotalLog = new CSAllbatTotalLog[allBat_BossDataCnt + allbatHistory.Length];

        // Example: with 2 bosses and 3 history records the log has 5 entries. Indices 0 and 1 copy
        // bosses with seq 0, a null gameid and regDate 0. Indices 2 to 4 copy history records with
        // slot, bossHP and limitTime set to 0.
        for (i = 0; i < allbatTotalLog.Length; i++)
        {
            allbatTotalLog[i] = new CSAllbatTotalLog();
            if (i < allBat_BossDataCnt)
            {
                allbatTotalLog[i].slot = allBat_BossData[sCount].slot;
                allbatTotalLog[i].bossIdx = allBat_BossData[sCount].bossIdx;
                allbatTotalLog[i].bossID = allBat_BossData[sCount].bossID;
                allbatTotalLog[i].bossLv = allBat_BossData[sCount].bossLv;
                allbatTotalLog[i].bossHP = allBat_BossData[sCount].bossHP;
                allbatTotalLog[i].bossMax = allBat_BossData[sCount].bossMax;
                allbatTotalLog[i].limitTime = allBat_BossData[sCount].limitTime;
                allbatTotalLog[i].seq = 0;
                allbatTotalLog[i].gameid = null;
                allbatTotalLog[i].regDate = 0;
                sCount++;
            }
            else
            {
                allbatTotalLog[i].seq = allbatHistory[dCount].seq;
                allbatTotalLog[i].gameid = allbatHistory[dCount].gameid;
                allbatTotalLog[i].bossIdx = allbatHistory[dCount].bossIdx;
                allbatTotalLog[i].bossID = allbatHistory[dCount].bossID;
                allbatTotalLog[i].bossLv = allbatHistory[dCount].bossLv;
                allbatTotalLog[i].bossMax = allbatHistory[dCount].bossMax;
                allbatTotalLog[i].regDate = allbatHistory[dCount].regDate;
                allbatTotalLog[i].slot = 0;
                allbatTotalLog[i].bossHP = 0;
                allbatTotalLog[i].limitTime = 0;
                dCount++;
            }
        }

        int enableCnt = 0;
        int endCnt = 0;

        // Both arrays are sized to the full log, but only the first allbatEnableCnt and
        // allbatEndCnt entries are filled. The rest stay null.
        allbatEnableLog = new CSAllbatTotalLog[allbatTotalLog.Length];
        allbatEndLog = new CSAllbatTotalLog[allbatTotalLog.Length];
        for (i = 0; i < allbatTotalLog.Length; i++)
        {
            // Entries with the player's own guild slot are left out of both lists. History entries
            // all carry slot 0, so they are dropped as well whenever myGuildSlot is 0.
            if (allbatTotalLog[i].slot == myGuildSlot)
            {
                continue;
            }

            // A live boss needs both a limitTime in the future and HP above 0. Expired or dead
            // entries go to the end log only if seq is positive, so boss-list entries, which have
            // seq 0, never appear there.
            if (GetChangeDateTime(allbatTotalLog[i].limitTime) > GetCurrUtcNow())
            {
                if (allbatTotalLog[i].bossHP > 0)
                {
                    allbatEnableLog[enableCnt] = new CSAllbatTotalLog();
                    allbatEnableLog[enableCnt] = allbatTotalLog[i];
                    enableCnt++;
                }
                else
                {
                    if (allbatTotalLog[i].seq > 0)
                    {
                        allbatEndLog[endCnt] = new CSAllbatTotalLog();
                        allbatEndLog[endCnt] = allbatTotalLog[i];
                        endCnt++;
                    }
                }
            }
            else
            {
                if (allbatTotalLog[i].seq > 0)
                {
                    allbatEndLog[endCnt] = new CSAllbatTotalLog();
                    allbatEndLog[endCnt] = allbatTotalLog[i];
                    endCnt++;
                }
            }
        }

        allbatEnableCnt = enableCnt;
        allbatEndCnt = endCnt;

        // 정렬 - sql에서 이미 정렬되어 있지만
        CSAllbatTotalLog swapTmp = new CSAllbatTotalLog();
        // This exchange sort runs in place over the filled part of the end log, in O(n squared)
        // time. A strictly later regDate moves forward, and equal dates are never swapped.
        for (i = 0; i < allbatEndCnt - 1; i++)
        {
            for (j = i + 1; j < allbatEndCnt; j++)
            {
                if (allbatEndLog[i].regDate < allbatEndLog[j].regDate)
                {
                    swapTmp = allbatEndLog[i];
                    allbatEndLog[i] = allbatEndLog[j];
                    allbatEndLog[j] = swapTmp;
                }
            }
        }

        if (allBat_ListType == 0)
            showPopupNum = 10;
        else if (allBat_ListType == 1)
            showPopupNum = 12;
        else
            showPopupNum = 13;
    }

    /// <summary>
    /// Returns the bossID of the first log entry whose positive seq equals mSeq, or 100003 when
    /// none matches. allbatTotalLog must already be built by GetAllBat_HistoryAuth.
    /// </summary>
    public int GetBattleLog_BossID(int mSeq)
    {
        int i;
        int bossID = 100003;

        for (i = 0; i < allbatTotalLog.Length; i++)
        {
            if (allbatTotalLog[i].seq > 0)
            {
                if (allbatTotalLog[i].seq == mSeq)
                {
                    bossID = allbatTotalLog[i].bossID;
                    break;
                }
            }
        }
        return bossID;
    }

    public void SendAllBat_HistoryUser(int seq, byte retType)
    {
        // allbatClearSeq and mRetType drive GetAllBat_HistoryUserAuth: the seq is matched against
        // the end log, and retType chooses between the list view and reward collection.
        allbatClearSeq = seq;
        mRetType = retType;
        currProtocol = "C_ALLBAT_HISTORY_USER";
        state = NET_STATE.SENDED;

        // Request packet generate.
        JsonObject reqData = new JsonObject();
        reqData.Add("seq", seq);

        axisSocket.Emit(Protocol[currProtocol].ToString(), JsonEncrypt(reqData.ToString()));
    }

    /// <summary>
    /// With mRetType 0, an empty user list gives 11. Otherwise the list is sorted by deal and 10 is
    /// set. Any other mRetType collects rewards across raidClearSeq, one reply at a time, into
    /// allbatRewardLog.
    /// </summary>
    protected void GetAllBat_HistoryUserAuth(SimpleJson.JsonObject data)
    {
        int i;
        int findAuth = 0;
        bool findCheck = false;

        currProtocol = "C_ALLBAT_HISTORY_USER_RET";

        if (mRetType == 0)
        {
            if (data["user"].ToString().Equals("[]"))
            {
                showPopupNum = 11;
                return;
            }

            allbatHistoryUser = JsonReader.Deserialize<CSAllbatHistoryUser[]>(data["user"].ToString());
            SortAllBat_HistoryUser();

            // 알림팝업초기화
            showPopupNum = 10;
        }
        else
        {
            // sendTotalCount 0 marks the first reply of a batch, which allocates a fresh 50-entry
            // reward log.
            if (sendTotalCount == 0)
                allbatRewardLog = new CSAllbatTotalLog[50];

            allbatHistoryUser = JsonReader.Deserialize<CSAllbatHistoryUser[]>(data["user"].ToString());
            SortAllBat_HistoryUser();
            // 포상 리스트가 참여했는지 체크
            for (i = 0; i < allbatHistoryUser.Length; i++)
            {
                // Only the first participant record whose slot equals myGuildSlot counts, and its
                // giveCheck is copied onto each matching end-log entry below.
                if (allbatHistoryUser[i].slot == myGuildSlot)
                {
                    findAuth = i;
                    findCheck = true;
                    break;
                }
            }

            if (findCheck)
            {
                // Every end-log entry whose seq equals allbatClearSeq is appended, and
                // makeDataCount advances once per append.
                for (i = 0; i < allbatEndCnt; i++)
                {
                    if (allbatEndLog[i].seq == allbatClearSeq)
                    {
                        allbatRewardLog[makeDataCount] = new CSAllbatTotalLog();
                        allbatRewardLog[makeDataCount] = allbatEndLog[i];
                        allbatRewardLog[makeDataCount].giveCheck = 1;
                        allbatRewardLog[makeDataCount].giveCheck = allbatHistoryUser[findAuth].giveCheck;
                        makeDataCount++;
                    }
                }
            }

            // Each reply triggers the next request until raidClearSeqCnt is reached. Example: with
            // a count of 3, the second and third requests use raidClearSeq[1] and raidClearSeq[2].
            // After the third reply sendTotalCount is 3, so the totals are published with code
            // 100.
            sendTotalCount++;
            if (sendTotalCount < raidClearSeqCnt)
                SendAllBat_HistoryUser(raidClearSeq[sendTotalCount], 1);
            else
            {
                allbatRewardCnt = makeDataCount;
                // ** PopMessage에게 알림.
                showPopupNum = 100;
            }
        }
    }

    // 모든 보스 전투 체크
    public void SendAllBat_EXE_Check(int mType, int mSlot)
    {
        // useType holds mType for the reply handler. mSlot travels only in the payload.
        useType = mType;
        currProtocol = "C_ALLBAT_EXE_CHECK";
        state = NET_STATE.SENDED;

        // Request packet generate.
        JsonObject reqData = new JsonObject();
        reqData.Add("slot", mSlot);

        axisSocket.Emit(Protocol[currProtocol].ToString(), JsonEncrypt(reqData.ToString()));
    }

    /// <summary>
    /// Only useType 0 is handled. On ret 1 the returned HP goes into allBat_currSlot's entry and 10
    /// is set. Codes -11 and -12 give 12, and -2 gives 13. Codes -1000, -999 and -1001 are copied
    /// into showPopupNum unchanged, and anything else gives 11. For other useType values only
    /// currProtocol changes.
    /// </summary>
    protected void GetAllBat_EXE_CheckAuth(SimpleJson.JsonObject data)
    {
        currProtocol = "C_ALLBAT_EXE_CHECK_RET";

        int recvData = int.Parse(data["ret"].ToString());

        if (useType == 0)   // 보스 맵 클릭 Check!!! - 생존여부 렙확인, 시간 체크
        {
            if (recvData == 1)
            {
                Set_AllBat_CurrBossHp(allBat_currSlot, int.Parse(data["bossHP"].ToString()));

                // 알림팝업초기화
                showPopupNum = 10;
            }
            else if (recvData == -11 || recvData == -12)    // 보스 사망
                showPopupNum = 12;
            else if (recvData == -2)    // 보스 시간 지남
                showPopupNum = 13;
            else if (recvData == -1000 || recvData == -999 || recvData == -1001)
                showPopupNum = recvData;
            else
            {
                // 알림팝업초기화
                showPopupNum = 11;
            }
        }
    }

    /// <summary>
    /// Sorts allbatHistoryUser in place by deal, highest first, using the same exchange sort as the
    /// end log.
    /// </summary>
    private void SortAllBat_HistoryUser()
    {
        int i, j;
        CSAllbatHistoryUser swapTmp = new CSAllbatHistoryUser();
        for (i = 0; i < allbatHistoryUser.Length - 1; i++)
        {
            for (j = i + 1; j < allbatHistoryUser.Length; j++)
            {
                if (allbatHistoryUser[i].deal < allbatHistoryUser[j].deal)
                {
                    swapTmp = allbatHistoryUser[i];
                    allbatHistoryUser[i] = allbatHistoryUser[j];
                    allbatHistoryUser[j] = swapTmp;
                }
            }
        }
    }

    public void SendLoginBonus()
    {
        // State.
        currProtocol = "C_REWARD_SIGNIN";
        state = NET_STATE.SENDED;

        // Request packet generate.

        axisSocket.Emit(Protocol[currProtocol].ToString());
    }

    protected void GetLoginBonusAuth(SimpleJson.JsonObject data)
    {
        currProtocol = "C_REWARD_SIGNIN_RET";

        int recvData = int.Parse(data["ret"].ToString());

        if (recvData == 1)
        {
            // The whole reply object, not a sub-field, is deserialized into loginBonus.
            loginBonus = JsonReader.Deserialize<CSLoginBonus>(data.ToString());
        }
        else
        {
            // Failure clears bBonus and leaves loginBonus as it was.
            bBonus = 0;
        }
    }

    public void SendGetDay_QuestState(int mType)
    {
        useType = mType;
        currProtocol = "C_GET_DAY_QUEST_STATE";
        state = NET_STATE.SENDED;

        axisSocket.Emit(Protocol[currProtocol].ToString());
    }

    /// <summary>
    /// Copies the daily mission list without indices 3 and 9 into dayMisson. In the lobby (useType
    /// 0) it then chains to the basic-quest state request. Otherwise it sets 501 while a check is
    /// running, after marking CheckingSequence[0], or 10.
    /// </summary>
    protected void GetDay_QuestStateAuth(SimpleJson.JsonObject data)
    {
        currProtocol = "C_GET_DAY_QUEST_STATE_RET";
        d_mission_check = JsonReader.Deserialize<CSDayMisson[]>(data["rec"].ToString());

        // An empty list during a check ends with 601 before any copying.
        if (d_mission_check.Length == 0 && MonoSingleton<MainMenuManager>.instance.IsChecking)
        {
            showPopupNum = 601;
            return;
        }

        int dayMissionCount = 0;

        // The size Length - 2 assumes both index 3 and index 9 are present. Example: 12 entries
        // give a 10-slot array filled from indices 0 to 2, 4 to 8, 10 and 11.
        dayMisson = new CSDayMisson[Math.Max(d_mission_check.Length - 2, 0)];

        // 스탬프, 누적훈련은 빼서 보여준다~
        for (int i = 0; i < d_mission_check.Length; i++)
        {
            if (i == 3 || i == 9)
                continue;

            dayMisson[dayMissionCount] = d_mission_check[i];
            dayMissionCount++;
        }

        if (useType == 0)   // 로비에서 호출
        {
            SendBasicQuest_State(0);
        }
        else
        {
            if (MonoSingleton<MainMenuManager>.instance.IsChecking)
            {
                MonoSingleton<MainMenuManager>.instance.CheckingSequence[0] = 1;

                showPopupNum = 501;
                return;
            }

            showPopupNum = 10;
        }
    }

    public void SendGetDay_QuestClear(int mID)
    {
        currProtocol = "C_REWARD_DAY_QUEST_CLEAR";
        state = NET_STATE.SENDED;

        JsonObject reqData = new JsonObject();
        reqData.Add("id", mID);     // 임무 ID

        axisSocket.Emit(Protocol[currProtocol].ToString(), JsonEncrypt(reqData.ToString()));
    }

    /// <summary>
    /// Clears the reward item IDs, then deserializes the whole reply into QuestReward. On ret 1 it
    /// applies level, gold, point, experience and the item, and chooses 1002 or 10 depending on
    /// whether showPopupNum was 1001 beforehand. A failure nulls QuestReward and sets 2000.
    /// </summary>
    protected void GetDay_QuestClearAuth(SimpleJson.JsonObject data)
    {
        int curLevel = 0;
        int curPoint = 0;
        int curGold = 0;

        currProtocol = "C_REWARD_DAY_QUEST_CLEAR_RET";

        for (int i = 0; i < getRewardItemID.Length; i++)
        {
            getRewardItemID[i] = 0;
        }
        QuestReward = JsonReader.Deserialize<CSQuestReward>(data.ToString());
        
        // QuestReward = null은 최초입니다.
        // 현재의 QuestReward는 (임무 받으시겠습니까? - 받으시왔다면) QuestReward = null
        // 받기를 성공했으면 받은 보상관련 내용으로 갱신합니다.
        // 밖에가서 보여주면서 현재의 QuestReward를 undefine으로 해야됨.

        if (QuestReward.ret == 1)
        {
            curLevel = int.Parse(data["curLv"].ToString());
            curGold = int.Parse(data["curGold"].ToString());       // 사냥 리워드
            curPoint = int.Parse(data["curPt"].ToString());   // 훈련 리워드
            getRewardItemID[0] = int.Parse(data["item"].ToString());

            // Rewards are derived as deltas before the new totals are stored. Example: gold 500
            // and curGold 650 give getRewardGold 150.
            getRewardGold = curGold - userProperty.gold;
            getRewardPoint = curPoint - userProperty.point;
            userProperty.gold = curGold;
            userProperty.point = curPoint;

            // 웹서버에서 아이템에 Inven리스트 넣어 보상인벤을 서버에서 바로 보내 줍니다.
            PushItemInven(int.Parse(data["iSlot"].ToString()), int.Parse(data["item"].ToString()), int.Parse(data["iCnt"].ToString()));

            // A prior value of 1001 selects the second path, which updates level and experience
            // but never raises userLevelUp.
            if (showPopupNum != 1001)
            {
                if (int.Parse(data["bUp"].ToString()) == 1)
                {
                    userData.gLv = curLevel;
                    userLevelUp = true;
                }

                showPopupNum = 10;

                userData.gExp = int.Parse(data["curExp"].ToString());
            }
            else
            {
                if (int.Parse(data["bUp"].ToString()) == 1)
                {
                    userData.gLv = curLevel;
                }

                userData.gExp = int.Parse(data["curExp"].ToString());

                showPopupNum = 1002;
            }
        }
        else
        {
            QuestReward = null;

            showPopupNum = 2000;
        }
    }

    public void SendTute_Result(int tute)
    {
        // State.
        currProtocol = "C_TUTE_RESULT";
        state = NET_STATE.SENDED;
        // userData.tute and tutoPhase change before the reply arrives, so they keep the new value
        // even if the server returns a failure.
        userData.tute = tute;
        tutoPhase = tute;

        // Request packet generate.
        JsonObject reqData = new JsonObject();
        reqData.Add("tute", tute);

        axisSocket.Emit(Protocol[currProtocol].ToString(), JsonEncrypt(reqData.ToString()));
    }

    /// <summary>
    /// Only ret 1 sets 10. Phase 5 reads three card IDs and slots, and phases 6 and 7 read gold and
    /// point deltas, four item rewards and three options. A failed ret leaves showPopupNum
    /// untouched.
    /// </summary>
    protected void GetTute_ResultAuth(SimpleJson.JsonObject data)
    {
        currProtocol = "C_TUTE_RESULT_RET";

        int recvData = int.Parse(data["ret"].ToString());

        if (recvData == 1)
        {
            showPopupNum = 10;

            if (tutoPhase == 5)
            {
                // 튜토리얼 카드 획득
                tutoRw_ID = new int[3];
                tutoRw_Slot = new int[3];

                tutoRw_ID[0] = int.Parse(data["i1"].ToString());
                tutoRw_Slot[0] = int.Parse(data["slot1"].ToString());

                tutoRw_ID[1] = int.Parse(data["i2"].ToString());
                tutoRw_Slot[1] = int.Parse(data["slot2"].ToString());

                tutoRw_ID[2] = int.Parse(data["i3"].ToString());
                tutoRw_Slot[2] = int.Parse(data["slot3"].ToString());
            }
            else if (tutoPhase == 6 || tutoPhase == 7)
            {
                int curGold = int.Parse(data["gold"].ToString());
                getRewardGold = curGold - userProperty.gold;
                userProperty.gold = curGold;

                // 최초 인벤토리 보상지급
                int curPoint = int.Parse(data["tranPt"].ToString());
                getRewardPoint = curPoint - userProperty.point;
                userProperty.point = curPoint;

                // The keys are built from the loop index. For i = 0 they are "i1", "i1Grade",
                // "i1Cnt" and "i1Slot", and i = 3 gives the "i4" set.
                for (int i = 0; i < 4; i++)
                {
                    getRewardItemID[i] = int.Parse(data["i" + (i + 1)].ToString());
                    getRewardGrades[i] = int.Parse(data["i" + (i + 1) + "Grade"].ToString());
                    getRewardCnts[i] = int.Parse(data["i" + (i + 1) + "Cnt"].ToString());
                    getRewardSlots[i] = int.Parse(data["i" + (i + 1) + "Slot"].ToString());
                }

                getRewardCardOp1 = int.Parse(data["opt1"].ToString());
                getRewardCardOp2 = int.Parse(data["opt2"].ToString());
                getRewardCardOp3 = int.Parse(data["opt3"].ToString());
            }
        }
    }

    public void SendResetUser(int type, string gameid)
    {
        // resetType and changeGameID are kept for the handler, which applies the new game ID only
        // after the server confirms it.
        resetType = type;
        changeGameID = gameid;

        currProtocol = "C_RESET_USER_DATA";
        state = NET_STATE.SENDED;

        JsonObject reqData = new JsonObject();
        reqData.Add("type", type);
        reqData.Add("gameid", gameid);

        axisSocket.Emit(Protocol[currProtocol].ToString(), JsonEncrypt(reqData.ToString()));
    }

    /// <summary>
    /// On success, type 1 resets tute and reloads the card inventory without setting a popup code,
    /// and any other type stores the new game ID and sets 10. Failure codes -100, -104 and the rest
    /// map to -10, -11 and -100, but only when resetType is not 1.
    /// </summary>
    protected void GetResetUserAuth(SimpleJson.JsonObject data)
    {
        
        currProtocol = "C_RESET_USER_DATA_RET";

        int result = int.Parse(data["ret"].ToString());

        if (result == 1)
        {
            // 데이터 초기화인 경우 - Reload
            if (resetType == 1)
            {
                // 무의미하나 서버에서 초기화하는 튜토리얼 값으로 갱신하자.
                userData.tute = 0;

                SendGetCardInven(0);
            }
            else
            {
                // 게임 아이디 변경인 경우
                userData.gid = changeGameID;

                // 알림팝업초기화
                showPopupNum = 10;
            }
        }
        else if(result == -100 )
        {
            if (resetType != 1)
            {
                showPopupNum = -10;
            }
        }
        else if (result == -104)
        {
            if (resetType != 1)
            {
                showPopupNum = -11;
            }
        }
        else
        {
            if (resetType != 1)
            {
                showPopupNum = -100;
            }
        }
    }

    public void SendBasicQuest_State(int mType)
    {
        useType = mType;

        currProtocol = "C_BASIC_QUEST_STATE";
        state = NET_STATE.SENDED;

        axisSocket.Emit(Protocol[currProtocol].ToString());
    }

    /// <summary>
    /// Mirrors the daily-quest handler. An empty list during a check gives 602, and the lobby
    /// (useType 0) chains to SendPremium_GetToday. Otherwise it sets 502 during a check or 10, with
    /// no CheckingSequence update here.
    /// </summary>
    protected void GetBasicQuest_StateAuth(SimpleJson.JsonObject data)
    {
        currProtocol = "C_BASIC_QUEST_STATE_RET";

        basicMission = JsonReader.Deserialize<CSBasicMission[]>(data["rec"].ToString());

        if (basicMission.Length == 0 && MonoSingleton<MainMenuManager>.instance.IsChecking)
        {
            showPopupNum = 602;
            return;
        }

        if (useType == 0)   // 로비에서 호출
            SendPremium_GetToday(1, 0);
        else
        {
            if (MonoSingleton<MainMenuManager>.instance.IsChecking)
            {
                showPopupNum = 502;
                return;
            }
            showPopupNum = 10;
        }
    }

    public void SendReward_QuestClear(int seq)
    {
        currProtocol = "C_REWARD_BASIC_QUEST_CLEAR";
        state = NET_STATE.SENDED;

        JsonObject reqData = new JsonObject();
        reqData.Add("seq", seq);        // 임무 seq

        axisSocket.Emit(Protocol[currProtocol].ToString(), JsonEncrypt(reqData.ToString()));
    }

    /// <summary>
    /// On success, level and experience are overwritten whether or not bUp is 1. Only the point
    /// delta is reported, and gold is forced to 0.
    /// </summary>
    protected void GetReward_QuestClearAuth(SimpleJson.JsonObject data)
    {
        int curLevel = 0;
        int curPoint = 0;

        currProtocol = "C_REWARD_BASIC_QUEST_CLEAR_RET";

        int result = int.Parse(data["ret"].ToString());

        if (result == 1)
        {
            curLevel = int.Parse(data["curLv"].ToString());
            curPoint = int.Parse(data["curPt"].ToString());

            for (int i = 0; i < getRewardItemID.Length; i++)
            {
                getRewardItemID[i] = 0;
            }

            getRewardItemID[0] = int.Parse(data["item"].ToString());
            getRewardGold = 0;      //훈련은 골드 없음.
            
            getRewardPoint = curPoint - userProperty.point;
            userData.gExp = int.Parse(data["curExp"].ToString());
            userProperty.point = curPoint;
            userData.gLv = curLevel;

            // 웹서버에서 아이템에 Inven리스트 넣어 보상인벤을 서버에서 바로 보내 줍니다.
            PushItemInven(int.Parse(data["iSlot"].ToString()), int.Parse(data["item"].ToString()), int.Parse(data["iCnt"].ToString()));

            // A prior 1001 turns into 1002 and skips the level-up flag. Otherwise the code is 10
            // and bUp decides userLevelUp.
            if (showPopupNum == 1001)
                showPopupNum = 1002;
            else
            {
                showPopupNum = 10;
                if (int.Parse(data["bUp"].ToString()) == 1)
                {
                    userLevelUp = true;
                }
            }
        }
        else if(result == -10)
        {
            // Without a prior 1001 a -10 result returns early and leaves showPopupNum unchanged.
            if (showPopupNum != 1001)
                return;
            showPopupNum = 2010;
        }
        else
        {
            // Other failures give -9999 normally, or 2000 when showPopupNum was 1001.
            if (showPopupNum != 1001)
            {
                showPopupNum = -9999;
                return;
            }
            showPopupNum = 2000;
        }
    }

    // 팝업 관련 텍스트
    public void SendNoti_GetTxt()
    {
        currProtocol = "C_NOTI_GET_TXT";
        state = NET_STATE.SENDED;

        // Request packet generate.
        axisSocket.Emit(Protocol[currProtocol].ToString());
    }

    protected void GetNoti_GetTxtAuth(SimpleJson.JsonObject data)
    {
        string recvData = null;
        currProtocol = "C_NOTI_GET_TXT_RET";

        recvData = data["noti"].ToString();

        // An empty notice list only clears newNotiText, so notiText keeps its earlier contents.
        if (recvData.Equals("[]"))
        {
            newNotiText = false;
        }
        else
        {
            notiText = JsonReader.Deserialize<CSNotiText[]>(recvData);
            newNotiText = true;
        }

        // Both follow-up requests are sent whether or not any notice text arrived.
        SendReviewHistory(-1, -1);

        SendGetUserGameData();
    }

    // 팝업 관련 메세지
    public void SendNoti_GetMSG(int flag, byte mType)
    {
        authType = mType;
        // updateNewAllMsg is cleared at send time, before any reply, and authType carries mType
        // for the handler.
        updateNewAllMsg = false;
        currProtocol = "C_NOTI_GET_MSG";

        // --- CheckState
        state = NET_STATE.SENDED;

        // Request packet generate.
        JsonObject reqData = new JsonObject();
        reqData.Add("flag", flag);                  // 0~1
        // The request carries the user's otp alongside the flag, and the whole payload is
        // encrypted with JsonEncrypt.
        reqData.Add("otp", userAuth.otp);

        axisSocket.Emit(Protocol[currProtocol].ToString(), JsonEncrypt(reqData.ToString()));
    }
}
