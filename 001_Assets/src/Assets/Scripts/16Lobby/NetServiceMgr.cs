/*
 * Handles the lobby connection on the client side. ProcData takes each socket event as an action
 * code, a protocol id and a JSON payload. It updates the shared connection state, timers and
 * flags, and for a received message passes the payload to the handler whose protocol name maps to
 * that id. Each Send method sets currProtocol and state to SENDED, builds a JsonObject of
 * arguments, runs its text through JsonEncrypt, and emits it under the id looked up in Protocol.
 * The reply handlers decrypt with JsonDecrypt, read the ret code, and then either store account
 * data or set showPopupNum for the UI. A successful logon or user creation stores uid and otp in
 * userAuth before calling SendLobbyData(0), which sends those two values, so lobby auth has to
 * follow one of those replies.
 */
using UnityEngine;

using System;

using NetCrypt;
using SimpleJson;
using JsonFx.Json;

public partial class NetServiceMgr : MonoSingleton<NetServiceMgr> {

    /// <summary>
    /// Central entry for socket events. nAction 0 marks a failed connect, 1 a new connection and 2
    /// a received message; nProtocol is the message id and data its payload. A ret of 0 in the
    /// payload overrides the action code and is treated as a connection failure.
    /// </summary>
    public void ProcData(int nAction, int nProtocol, ref JsonObject data)
    {
        // Starts at 1 so that a payload without "ret", a null payload or protocol id 0 never
        // reaches the ret == 0 failure branch below.
        int nret = 1;

        // "ret" is read only when all three checks hold, so connect and disconnect events with
        // protocol 0 skip this block.
        if ( nProtocol != 0 &&
            data != null && 
            data.ContainsKey("ret")  ) 
        {
            // int.Parse throws a FormatException if "ret" is not an integer string, and the event
            // is then not processed at all.
            nret = int.Parse(data["ret"].ToString());
            
            // Any ret of zero or below records the error text, but only exactly 0 is fatal. For
            // example, ret -1 on a logon reply still goes to nAction 2 dispatch, and LogonAuth
            // then chooses popup 11.
            if (nret <= 0)
            {
                // Keeps the previous error text, so the two most recent failures are both
                // available.
                netErrorTextSv = netErrorText;
                // Produces text such as "[id] {json}": the protocol id in brackets, then the whole
                // payload serialized.
                netErrorText = "[" + nProtocol + "] " + data.ToString();
            }
        }

        // Checked before the action code. A ret-0 reply with nAction 2 therefore runs no handler,
        // and state stays CONNECT_FAIL.
        if ( nret == 0 )
        {
            // The log line is written only when the SysDataMgr server target is something other
            // than NONE. The same guard is used for the other two log lines below.
            if (MonoSingleton<SysDataMgr>.instance.Get_Server_target != SERVER_TARGET.NONE)
            {
                Debug.Log("ret == 0 failed");
            }

            // Marks that the failure came from a server ret code, not from the socket, so other
            // code can tell the two cases apart.
            netDataError = true;

            state = NET_STATE.CONNECT_FAIL;
            // Clears the send timer and both in-flight flags so that the failed request is no
            // longer counted as pending.
            sendTimer = 0;
            sendStarted = false;
            recvStarted = false;
        }
        else if (nAction == 0)
        {
            if (MonoSingleton<SysDataMgr>.instance.Get_Server_target != SERVER_TARGET.NONE)
            {
                Debug.Log("nAction connect failed");
            }

            // Only the state changes here. Timers and the send/receive flags keep their values
            // from before the failed connect.
            state = NET_STATE.CONNECT_FAIL;
        }
        else if (nAction == 1)
        {
            if (MonoSingleton<SysDataMgr>.instance.Get_Server_target != SERVER_TARGET.NONE)
            {
                Debug.Log("nAction is 1,client connect");
            }

            // Like the ret-0 branch, a new connection resets the send timer and both flags, so
            // nothing is treated as in flight on the fresh socket.
            state = NET_STATE.CONNECTED;
            sendTimer = 0;

            // Set on every successful connect, including repeated ones. Both regCallFunc2 and
            // reConnected are raised here and are not cleared by anything in this method.
            regCallFunc2 = true;

            sendStarted = false;
            recvStarted = false;
         
            // Raised each time a connection event arrives, so a second connect sets it again even
            // if it was already true.
            reConnected = true;
        }
        else if ( nAction == 2 )
        {
            // The reply has arrived, so the send side is reset and the receive side is marked
            // started with its timer at zero before the handler runs.
            sendTimer = 0;
            sendStarted = false;

            recvStarted = true;
            recvTimer = 0;
            // RECVED holds only while the handler runs. The lines after the chain replace it with
            // RECVE_SUCCESS.
            state = NET_STATE.RECVED;

            // Each branch converts the Protocol entry for a reply name to an int and compares it
            // with nProtocol. The chain is checked top to bottom and the first match wins, so if
            // two names mapped to the same id, only the earlier handler would run.
            if (nProtocol == int.Parse(Protocol["C_INSPECTION_CHECK_RET"].ToString()))
            {
                // Each handler gets the raw payload and decides for itself whether to decrypt it.
                // LogonAuth and CreateUserAuth decrypt; GetServer_Message and RegisterGame read
                // the fields directly.
                GetCheckInspectionAuth(data);
            }
            else if ( nProtocol == int.Parse(Protocol["C_LOGON_AUTH_RET"].ToString()) )
            {
                // On success LogonAuth emits the lobby auth request before this method returns.
                LogonAuth(data);
            }
            else if ( nProtocol == int.Parse(Protocol["C_LOBBY_AUTH_RET"].ToString()) )
            {
                LobbyAuth(data);
            }
            else if (nProtocol == int.Parse(Protocol["C_RESTORE_USER_RET"].ToString()))
            {
                RestoreUserAuth(data);
            }
            else if (nProtocol == int.Parse(Protocol["C_RESTORE_USER_CHECK_RET"].ToString()))
            {
                RestoreUserAuth_Chk(data);
            }
            else if (nProtocol == int.Parse(Protocol["C_SERVER_MESSAGE"].ToString()))
            {
                // Sets the SERVER_END flag and SERVER_END_ACTIVE value that other code reads.
                GetServer_Message(data);
            }
            else if (nProtocol == int.Parse(Protocol["C_CREATE_USER_RET"].ToString()))
            {
                // A -1 reply here makes CreateUserAuth send a new create request with a changed
                // id.
                CreateUserAuth(data);
            }
            else if (nProtocol == int.Parse(Protocol["C_REQ_SYSTEM_UPDATE_RET"].ToString()))
            {
                Req_SystemUpdateAuth(data);
            }
            else if (nProtocol == int.Parse(Protocol["C_REWARD_SIGNIN_RET"].ToString()))
            {
                GetLoginBonusAuth(data);
            }
            else if (nProtocol == int.Parse(Protocol["C_GET_DAY_QUEST_STATE_RET"].ToString()))
            {
                GetDay_QuestStateAuth(data);
            }
            else if (nProtocol == int.Parse(Protocol["C_REWARD_DAY_QUEST_CLEAR_RET"].ToString()))
            {
                GetDay_QuestClearAuth(data);
            }
            else if (nProtocol == int.Parse(Protocol["C_REGISTER_GAMEID_RET"].ToString()))
            {
                // Like LogonAuth, a ret of 1 here leads straight to SendLobbyData(0).
                RegisterGame(data);
            }
            else if (nProtocol == int.Parse(Protocol["C_GET_USER_GAME_DATA_RET"].ToString()))
            {
                UserGameDataAuth(data);
            }
            else if (nProtocol == int.Parse(Protocol["C_GET_USER_VIP_INFO_RET"].ToString()))
            {
                GetUserVIPInfoAuth(data);
            }
            else if (nProtocol == int.Parse(Protocol["C_CHECK_STAMINA_RET"].ToString()))
            {
                GetCheckStaminaAuth(data);
            }
            else if (nProtocol == int.Parse(Protocol["C_GET_CARD_INVEN_RET"].ToString()))
            {
                GetCardInvenAuth(data);
            }
            else if (nProtocol == int.Parse(Protocol["C_GET_INVEN_ITEM_RET"].ToString()))
            {
                GetItemInvenAuth(data);
            }
            else if (nProtocol == int.Parse(Protocol["C_GET_INVEN_EXPEND_RET"].ToString()))
            {
                GetExpendInvenAuth(data);
            }
            else if (nProtocol == int.Parse(Protocol["C_GET_INVEN_MATERIAL_RET"].ToString()))
            {
                GetMaterialInvenAuth(data);
            }
            else if (nProtocol == int.Parse(Protocol["C_AVATA_INVEN_LIST_RET"].ToString()))
            {
                GetAvataInvenListAuth(data);
            }
            else if (nProtocol == int.Parse(Protocol["C_AVATA_COSTUME_INVEN_LIST_RET"].ToString()))
            {
                GetAvataCostumeListAuth(data);
            }
            else if (nProtocol == int.Parse(Protocol["C_AVATA_SET_RET"].ToString()))
            {
                GetAvataSetAuth(data);
            }
            else if (nProtocol == int.Parse(Protocol["C_AVATA_COSTUME_SET_RET"].ToString()))
            {
                GetAvataCostumeSetAuth(data);
            }
            else if (nProtocol == int.Parse(Protocol["C_GACHA_SINGLE_RET"].ToString()))
            {
                GetGachaAuth(data);
            }
            else if (nProtocol == int.Parse(Protocol["C_GACHA_MULTI_RET"].ToString()))
            {
                GetMultiGachaAuth(data);
            }
            else if (nProtocol == int.Parse(Protocol["C_GACHA_RESEARCH_RET"].ToString()))
            {
                GetGachaMenuResearchAuth(data);
            }
            else if (nProtocol == int.Parse(Protocol["C_GACHA_TUTORIAL_RET"].ToString()))
            {
                GetTutorialGacha(data);
            }
            else if (nProtocol == int.Parse(Protocol["C_CARD_OPT_RET"].ToString()))
            {
                GetCardOptAuth(data);
            }
            else if (nProtocol == int.Parse(Protocol["C_GET_TICKET_INVEN_RET"].ToString()))
            {
                GetTicketInvenAuth(data);
            }
            else if (nProtocol == int.Parse(Protocol["C_SET_PORTRAIT_RET"].ToString()))
            {
                GetSetPotraitAuth(data);
            }
            else if (nProtocol == int.Parse(Protocol["C_HERO_USE_TRAINING_POINT_RET"].ToString()))
            {
                GetCardTrainingPtAuth(data);
            }
            else if (nProtocol == int.Parse(Protocol["C_RESEL_CARD_RET"].ToString()))
            {
                GetReselCardAuth(data);
            }
            else if (nProtocol == int.Parse(Protocol["C_MOUNT_GRADE_ITEM_PUTON_RET"].ToString()))
            {
                GetMountGradeIteAuth(data);
            }
            else if (nProtocol == int.Parse(Protocol["C_ITEM_SOCK_PUTON_RET"].ToString()))
            {
                GetItemSock_PUTONAuth(data);
            }
            else if (nProtocol == int.Parse(Protocol["C_HERO_GRADE_UP_RET"].ToString()))
            {
                GetGradeUpCardAuth(data);
            }
            else if (nProtocol == int.Parse(Protocol["C_HERO_RANK_UP_RET"].ToString()))
            {
                GetRankUpCardAuth(data);
            }
            else if (nProtocol == int.Parse(Protocol["C_CARDBOOK_LIST_RET"].ToString()))
            {
                GetCardBookListAuth(data);
            }
            else if (nProtocol == int.Parse(Protocol["C_LOCK_CARD_RET"].ToString()))
            {
                GetLockCardAuth(data);
            }
            else if (nProtocol == int.Parse(Protocol["C_INVEN_EXTEND_RET"].ToString()))
            {
                GetInvenExtendAuth(data);
            }
            else if (nProtocol == int.Parse(Protocol["C_SHOP_ITEM_BUY_RET"].ToString()))
            {
                GetShopItemBuyAuth(data);
            }
            else if (nProtocol == int.Parse(Protocol["C_RESEL_ITEM_RET"].ToString()))
            {
                GetSellItemAuth(data);
            }
            else if (nProtocol == int.Parse(Protocol["C_USE_STAMINA_ITEM_RET"].ToString()))
            {
                GetUseStaminaItemAuth(data);
            }
            else if (nProtocol == int.Parse(Protocol["C_MAIL_GET_LIST_RET"].ToString()))
            {
                GetMailGetListAuth(data);
            }
            else if (nProtocol == int.Parse(Protocol["C_MAIL_DELL_RET"].ToString()))
            {
                GetMailDeleteAuth(data);
            }
            else if (nProtocol == int.Parse(Protocol["C_MAIL_GET_LATEST_LIST_RET"].ToString()))
            {
                GetNewMailAuth(data);
            }
            else if (nProtocol == int.Parse(Protocol["C_MAIL_CLAIM_APPEND_PAGE_RET"].ToString()))
            {
                GetMailClaimApp_AllPageAuth(data);
            }
            else if (nProtocol == int.Parse(Protocol["C_MAIL_CLAIM_APPEND_RET"].ToString()))
            {
                GetMailClaimAppAuth(data);
            }
            else if (nProtocol == int.Parse(Protocol["C_MAIL_NEW_CHECK_RET"].ToString()))
            {
                GetMail_NewCheckAuth(data);
            }
            else if (nProtocol == int.Parse(Protocol["C_GET_RECORD_EPISODE_RET"].ToString()))
            {
                GetRecordEpisodeAuth(data);
            }
            else if (nProtocol == int.Parse(Protocol["C_GET_TEAM_INFO_RET"].ToString()))
            {
                GetTeamInfoAuth(data);
            }
            else if (nProtocol == int.Parse(Protocol["C_SET_TEAM_INFO_RET"].ToString()))
            {
                GetTeamSetAuth(data);
            }
            else if (nProtocol == int.Parse(Protocol["C_GAME_START_STAGE_RET"].ToString()))
            {
                GetGameStartStageAuth(data);
            }
            else if (nProtocol == int.Parse(Protocol["C_GAME_RESULT_STAGE_RET"].ToString()))
            {
                GetGameResultStageAuth(data);
            }
            else if (nProtocol == int.Parse(Protocol["C_DISCOVER_START_RET"].ToString()))
            {
                GetDiscoverStartAuth(data);
            }
            else if (nProtocol == int.Parse(Protocol["C_DISCOVER_END_RET"].ToString()))
            {
                GetDiscoverEndAuth(data);
            }
            else if (nProtocol == int.Parse(Protocol["C_GET_RECORD_DISCOVER_RET"].ToString()))
            {
                GetDiscoverRecordAuth(data);
            }
            else if (nProtocol == int.Parse(Protocol["C_DAYTRAN_START_RET"].ToString()))
            {
                GetDayTrainStartAuth(data);
            }
            else if (nProtocol == int.Parse(Protocol["C_DAYTRAN_RESULT_RET"].ToString()))
            {
                GetDayTrainResultAuth(data);
            }
            else if (nProtocol == int.Parse(Protocol["C_DAYTRAN_STATE_GET_RET"].ToString()))
            {
                GetDayTrainStageGetAuth(data);
            }
            else if (nProtocol == int.Parse(Protocol["C_DAYTRAN_RECORD_GET_RET"].ToString()))
            {
                GetDayTrainRecordGetAuth(data);
            }
            else if (nProtocol == int.Parse(Protocol["C_CONTROL_START_RET"].ToString()))
            {
                GetControlStartAuth(data);
            }
            else if (nProtocol == int.Parse(Protocol["C_CONTROL_RESULT_RET"].ToString()))
            {
                GetControlResultAuth(data);
            }
            else if (nProtocol == int.Parse(Protocol["C_CONTROL_STATE_GET_RET"].ToString()))
            {
                GetControlStageGetAuth(data);
            }
            else if (nProtocol == int.Parse(Protocol["C_CONTROL_RECORD_GET_RET"].ToString()))
            {
                GetControlRecordGetAuth(data);
            }
            else if (nProtocol == int.Parse(Protocol["C_USER_SUPPORT_LIST_RET"].ToString()))
            {
                GetUserSupportListAuth(data);
            }
            else if (nProtocol == int.Parse(Protocol["C_GUILD_CREATE_RET"].ToString()))
            {
                GetGuildCreateAuth(data);
            }
            else if (nProtocol == int.Parse(Protocol["C_GUILD_JOIN_RET"].ToString()))
            {
                GetGuildJoinAuth(data);
            }
            else if (nProtocol == int.Parse(Protocol["C_GUILD_SEARCH_RET"].ToString()))
            {
                GetGuildSearchAuth(data);
            }
            else if (nProtocol == int.Parse(Protocol["C_GUILD_OUT_SELF_RET"].ToString()))
            {
                GetGuildOutSelfAuth(data);
            }
            else if (nProtocol == int.Parse(Protocol["C_GUILD_USER_LIST_RET"].ToString()))
            {
                GetGuildUserListAuth(data);
            }
            else if (nProtocol == int.Parse(Protocol["C_GUILD_APPLY_USER_LIST_RET"].ToString()))
            {
                GetGuildApplyUserListAuth(data);
            }
            else if (nProtocol == int.Parse(Protocol["C_GUILD_PROC_APPLY_RET"].ToString()))
            {
                GetGuildProcApplyAuth(data);
            }
            else if (nProtocol == int.Parse(Protocol["C_GUILD_EDIT_ENTER_RET"].ToString()))
            {
                GetGuildEditEnterAuth(data);
            }
            else if (nProtocol == int.Parse(Protocol["C_GUILD_EDIT_CLOSE_RET"].ToString()))
            {
                GetGuildEditCloseAuth(data);
            }
            else if (nProtocol == int.Parse(Protocol["C_GUILD_EDIT_AUTH_RET"].ToString()))
            {
                GetGuildEditAuthAuth(data);
            }
            else if (nProtocol == int.Parse(Protocol["C_GUILD_LOAD_MGR_INFO_RET"].ToString()))
            {
                GetGuildLoadMgrInfoAuth(data);
            }
            else if (nProtocol == int.Parse(Protocol["C_GUILD_LOAD_IN_INFO_RET"].ToString()))
            {
                GetGuildLoadInInfoAuth(data);
            }
            else if (nProtocol == int.Parse(Protocol["C_GUILD_LOAD_BOARD_RET"].ToString()))
            {
                GetGuildLoadBoardAuth(data);
            }
            else if (nProtocol == int.Parse(Protocol["C_GUILD_REG_BOARD_RET"].ToString()))
            {
                GetGuildRegBoardAuth(data);
            }
            else if (nProtocol == int.Parse(Protocol["C_GUILD_REG_SUPPORT_RET"].ToString()))
            {
                GetGuildRegSupportAuth(data);
            }
            else if (nProtocol == int.Parse(Protocol["C_GUILD_BACK_SUPPORT_RET"].ToString()))
            {
                GetGuildBackSupportAuth(data);
            }
            else if (nProtocol == int.Parse(Protocol["C_GUILD_REG_WORKER_RET"].ToString()))
            {
                GetGuildRegWorkerAuth(data);
            }
            else if (nProtocol == int.Parse(Protocol["C_GUILD_REVIVE_WORKER_RET"].ToString()))
            {
                GetGuildReviveWorkerAuth(data);
            }
            else if (nProtocol == int.Parse(Protocol["C_GUILD_TO_EXP_WORKER_RET"].ToString()))
            {
                GetGuildToExpWorkerAuth(data);
            }
            else if (nProtocol == int.Parse(Protocol["C_GUILD_BASE_LIST_RET"].ToString()))
            {
                GetGuildBaseListAuth(data);
            }
            else if (nProtocol == int.Parse(Protocol["C_GUILD_BASE_HARVEST_RET"].ToString()))
            {
                GetGuildBaseHarvestAuth(data);
            }
            else if (nProtocol == int.Parse(Protocol["C_GUILD_WORKER_STATE_RET"].ToString()))
            {
                GetGuildWorkerStateAuth(data);
            }
            else if (nProtocol == int.Parse(Protocol["C_GUILD_SUPPORT_LIST_RET"].ToString()))
            {
                GetGuildSupportListAuth(data);
            }
            else if (nProtocol == int.Parse(Protocol["C_GUILD_SUPPORT_USE_RET"].ToString()))
            {
                GetGuildSupportUseAuth(data);
            }
            else if (nProtocol == int.Parse(Protocol["C_GUILD_SUPPORT_STATE_RET"].ToString()))
            {
                GetGuildSupportStateAuth(data);
            }
            else if (nProtocol == int.Parse(Protocol["C_GUILD_GEN_CODE_RET"].ToString()))
            {
                GetGuildGenCodeAuth(data);
            }
            else if (nProtocol == int.Parse(Protocol["C_GUILD_JOIN_WITH_CODE_RET"].ToString()))
            {
                GetGuildJoinWithCodeAuth(data);
            }
            else if (nProtocol == int.Parse(Protocol["C_GUILD_VIEW_CODE_RET"].ToString()))
            {
                GetGuildViewCodeAuth(data);
            }
            else if (nProtocol == int.Parse(Protocol["C_GUILD_INFO_UPDATE_RET"].ToString()))
            {
                GetGuildInfo_UpdateAuth(data);
            }
            else if (nProtocol == int.Parse(Protocol["C_GUILD_MEMBER_CHECK_RET"].ToString()))
            {
                GetGuild_MemberCheckAuth(data);
            }
            else if (nProtocol == int.Parse(Protocol["C_PVP_SEARCH_RET"].ToString()))
            {
                GetPVP_SearchAuth(data);
            }
            else if (nProtocol == int.Parse(Protocol["C_PVP_BATTLE_PART_START_RET"].ToString()))
            {
                GetPVP_BattleStartAuth(data);
            }
            else if (nProtocol == int.Parse(Protocol["C_PVP_BATTLE_PART_RESULT_RET"].ToString()))
            {
                GetPVP_BattleResultAuth(data);
            }
            else if (nProtocol == int.Parse(Protocol["C_PVP_MY_STATE_RET"].ToString()))
            {
                GetPVP_MyStateAuth(data);
            }
            else if (nProtocol == int.Parse(Protocol["C_PVP_BOX_OPEN_RET"].ToString()))
            {
                GetPVP_BoxOpenAuth(data);
            }
            else if (nProtocol == int.Parse(Protocol["C_PVP_GET_HISTORY_RET"].ToString()))
            {
                GetPVP_GetHistoryAuth(data);
            }
            else if (nProtocol == int.Parse(Protocol["C_PVP_GET_MY_RANK_RET"].ToString()))
            {
                GetPVP_GetMyRankAuth(data);
            }
            else if (nProtocol == int.Parse(Protocol["C_PVP_GET_TOTAL_RANK_LIST_RET"].ToString()))
            {
                GetPVP_GetTotalRankListAuth(data);
            }
            else if (nProtocol == int.Parse(Protocol["C_PVP_GET_LEAGUE_RANK_LIST_RET"].ToString()))
            {
                GetPVP_GetLeagueRankListAuth(data);
            }
            else if (nProtocol == int.Parse(Protocol["C_PVP_CHECK_RET"].ToString()))
            {
                GetPVP_CheckAuth(data);
            }
            else if (nProtocol == int.Parse(Protocol["C_DEFWAR_START_RET"].ToString()))
            {
                GetDEF_StartAuth(data);
            }
            else if (nProtocol == int.Parse(Protocol["C_DEFWAR_SEARCH_RET"].ToString()))
            {
                GetDEF_SearchAuth(data);
            }
            else if (nProtocol == int.Parse(Protocol["C_DEFWAR_LOAD_WAVE_RET"].ToString()))
            {
                GetDEF_LoadWaveAuth(data);
            }
            else if (nProtocol == int.Parse(Protocol["C_DEFWAR_CLEAR_RET"].ToString()))
            {
                GetDEF_ClearAuth(data);
            }
            else if (nProtocol == int.Parse(Protocol["C_DEFWAR_STATE_RET"].ToString()))
            {
                GetDEF_StateAuth(data);
            }
            else if (nProtocol == int.Parse(Protocol["C_ALLBAT_CHECK_RET"].ToString()))
            {
                GetAllBat_CheckAuth(data);
            }
            else if (nProtocol == int.Parse(Protocol["C_ALLBAT_LIST_RET"].ToString()))
            {
                GetAllBat_ListAuth(data);
            }
            else if (nProtocol == int.Parse(Protocol["C_ALLBAT_EXE_RET"].ToString()))
            {
                GetAllBat_EXEAuth(data);
            }
            else if (nProtocol == int.Parse(Protocol["C_ALLBAT_CLEAR_RW_RET"].ToString()))
            {
                GetAllBat_ClearRWAuth(data);
            }
            else if (nProtocol == int.Parse(Protocol["C_ALLBAT_HELPER_LIST_RET"].ToString()))
            {
                GetAllBat_HelperListAuth(data);
            }
            else if (nProtocol == int.Parse(Protocol["C_ALLBAT_CLEAR_CONFIRM_RET"].ToString()))
            {
                GetAllBat_ClearConfirmAuth(data);
            }
            else if (nProtocol == int.Parse(Protocol["C_ALLBAT_HISTORY_RET"].ToString()))
            {
                GetAllBat_HistoryAuth(data);
            }
            else if (nProtocol == int.Parse(Protocol["C_ALLBAT_HISTORY_USER_RET"].ToString()))
            {
                GetAllBat_HistoryUserAuth(data);
            }
            else if (nProtocol == int.Parse(Protocol["C_ALLBAT_EXE_CHECK_RET"].ToString()))
            {
                GetAllBat_EXE_CheckAuth(data);
            }
            else if (nProtocol == int.Parse(Protocol["C_GUILDWAR_REG_RET"].ToString()))
            {
                GetGuildWar_RegAuth(data);
            }
            else if (nProtocol == int.Parse(Protocol["C_GUILDWAR_STATE_RET"].ToString()))
            {
                GetGuildWar_StateAuth(data);
            }
            else if (nProtocol == int.Parse(Protocol["C_GUILDWAR_BATTLE_START_RET"].ToString()))
            {
                GetGuildWar_BattleStartAuth(data);
            }
            else if (nProtocol == int.Parse(Protocol["C_GUILDWAR_BATTLE_RESULT_RET"].ToString()))
            {
                GetGuildWar_BattleResultAuth(data);
            }
            else if (nProtocol == int.Parse(Protocol["C_GUILDWAR_SCORE_LIST_RET"].ToString()))
            {
                GetGuildWar_ScoreListAuth(data);
            }
            else if (nProtocol == int.Parse(Protocol["C_GUILDWAR_MY_STATE_RET"].ToString()))
            {
                GetGuildWar_MyStateAuth(data);
            }
            else if (nProtocol == int.Parse(Protocol["C_TUTE_RESULT_RET"].ToString()))
            {
                GetTute_ResultAuth(data);
            }
            else if (nProtocol == int.Parse(Protocol["C_RESET_USER_DATA_RET"].ToString()))
            {
                GetResetUserAuth(data);
            }
            else if (nProtocol == int.Parse(Protocol["C_REVIEW_HISTORY_RET"].ToString()))
            {
                ReviewHistoryAuth(data);
            }
            else if (nProtocol == int.Parse(Protocol["C_BASIC_QUEST_STATE_RET"].ToString()))
            {
                GetBasicQuest_StateAuth(data);
            }
            else if (nProtocol == int.Parse(Protocol["C_REWARD_BASIC_QUEST_CLEAR_RET"].ToString()))
            {
                GetReward_QuestClearAuth(data);
            }
            else if (nProtocol == int.Parse(Protocol["C_ECHO_RET"].ToString()))
            {
                // Reply to the echo request. It goes through the same receive bookkeeping as any
                // other message.
                GetAliveCheck(data);
            }
            else if (nProtocol == int.Parse(Protocol["C_NOTI_GET_TXT_RET"].ToString()))
            {
                GetNoti_GetTxtAuth(data);
            }
            else if (nProtocol == int.Parse(Protocol["C_NOTI_GET_MSG_RET"].ToString()))
            {
                GetNoti_GetMSGAuth(data);
            }
            else if (nProtocol == int.Parse(Protocol["C_PREMIUM_GET_TODAY_RET"].ToString()))
            {
                GetPremium_GetTodayAuth(data);
            }
            else if (nProtocol == int.Parse(Protocol["C_INAPP_BILL_APPLE_RET"].ToString()))
            {
                // Store receipt replies are split by platform: Apple here, Google on the next
                // branch.
                GetBillingiOSAuth(data);
            }
            else if (nProtocol == int.Parse(Protocol["C_INAPP_BILL_GOOGLE_RET"].ToString()))
            {
                GetBillingAndroidAuth(data);
            }
            else if (nProtocol == int.Parse(Protocol["C_INAPP_PAYLOAD_PUBLISH_RET"].ToString()))
            {
                // Payload publish replies have their own handler. The matching verify reply id is
                // excluded from the error call below.
                GetPayload_PublishAuth(data);
            }
            else if (nProtocol != int.Parse(Protocol["C_INAPP_PAYLOAD_VERIFY_RET"].ToString()))
            {
                // Runs for any id that matched none of the names above, except the payload verify
                // reply id, which falls through with no handler and no error call.
                ErrProto();
            }
            // Runs after every dispatched message, whether a handler matched or not, and after any
            // follow-up request a handler emitted, so state ends as RECVE_SUCCESS.
            recvStarted = false;
            state = NET_STATE.RECVE_SUCCESS;

        }
    }

    /// <summary>
    /// Starts logon. newID is stored as accID, and SendCreateUser reuses it together with accType
    /// if the account has to be created.
    /// </summary>
    public void SendLogonData(int mAcctType, string newID, string mID, string mPass)
    {
        // Kept in fields because SendCreateUser takes no arguments and sends these values as
        // "accT" and "newid".
        accType = mAcctType;
        accID = newID;

        // currProtocol names the request now in flight; LogonAuth changes it to the reply name
        // when the answer arrives.
        currProtocol = "C_LOGON_AUTH";

        state = NET_STATE.SENDED;
        // Cleared before sending and set again only by a ret-1 logon reply, so a failed or pending
        // logon reads false.
        isLogonAuth = false;

        // Payload keys: "accT" account type, "newid", "id" and "pass". The JSON text is encrypted
        // before it is wrapped and emitted.
        JsonObject argObject = new JsonObject();
        argObject.Add("accT", mAcctType);
        argObject.Add("newid", newID);
        argObject.Add("id", mID);
        argObject.Add("pass", mPass);

        // The event name is the Protocol entry for C_LOGON_AUTH as a string, and the encrypted
        // text is the single argument.
        axisSocket.Emit(Protocol["C_LOGON_AUTH"].ToString(),
            new ss<string>(JsonEncrypt(argObject.ToString())));
    }

    /// <summary>
    /// Handles the logon reply. The payload is decrypted before any field is read. ret 1 stores the
    /// session and moves straight on to lobby auth, -1 selects popup 11, -1000 selects popup 1000,
    /// and any other code leaves showPopupNum unchanged.
    /// </summary>
    protected void LogonAuth(JsonObject data)
    {
        currProtocol = "C_LOGON_AUTH_RET";

        // The decrypted object replaces the parameter, so every field read below comes from plain
        // text.
        data = JsonDecrypt(data);

        int nret = int.Parse(data["ret"].ToString());

        if ( nret == 1 )
        {
            isLogonAuth = true;
            
            // uid and otp must be stored before SendLobbyData runs, because that call reads
            // userAuth.uid and userAuth.otp into its request.
            userAuth.uid = data["uid"].ToString();

            userAuth.otp = int.Parse(data["otp"].ToString());

            // pubid and pubpass are stored as account data. The restore requests take the same two
            // values as arguments.
            pubid = int.Parse(data["pubid"].ToString());

            pubpass = data["pubpass"].ToString();

            logOnSuccess = true;

            // State returns to SENDED because a new request follows at once. ProcData sets
            // RECVE_SUCCESS after this handler returns.
            state = NET_STATE.SENDED;

            // Type 0 is stored in lobbyType by SendLobbyData.
            SendLobbyData(0);
        }
        else if ( nret == -1 )
        {
            // The popup number is only recorded here; whatever shows the popup reads showPopupNum.
            showPopupNum = 11;
        }
        else if(nret == -1000)
        {
			showPopupNum = 1000;
        }
    }

    /// <summary>
    /// Handles a server-pushed notice. The payload is read without decryption and its "active"
    /// field must be an integer string, or int.Parse throws.
    /// </summary>
    protected void GetServer_Message(JsonObject data)
    {
        currProtocol = "C_SERVER_MESSAGE";

        Debug.Log("GetServer_Message call " + data.ToString() );

        // The message text comes from the popup context entry "SERVER_UPDATE1", not from the
        // payload; the payload is only logged.
        commTotalMsg = PopupWinManager.instance.GetPopupContext("SERVER_UPDATE1");

        SERVER_END_ACTIVE = int.Parse(data["active"].ToString());

        // Set last, after the text and active value are in place, so code watching SERVER_END sees
        // all three together.
        SERVER_END = true;
    }

    /// <summary>
    /// Asks the server to check a restore before it is done. The payload matches SendRestoreUser;
    /// only the event id and currProtocol differ. The pubid argument hides the field of the same
    /// name, so the value passed in is sent.
    /// </summary>
    public void SendRestoreUser_Chk(string newid, string oldid, int pubid, string pubpass)
    {
        currProtocol = "C_RESTORE_USER_CHECK";

        state = NET_STATE.SENDED;

        JsonObject argObject = new JsonObject();

        // "id" carries the old account id and "newid" the current one, in the opposite order to
        // the method's parameters.
        argObject.Add("id", oldid);
        argObject.Add("newid", newid);
        argObject.Add("pubid", pubid);
        argObject.Add("pubpass", pubpass);

        axisSocket.Emit(Protocol["C_RESTORE_USER_CHECK"].ToString(),
            new ss<string>(JsonEncrypt(argObject.ToString())));
    }

    /// <summary>
    /// Handles the restore check reply. Unlike RestoreUserAuth, the result code comes from
    /// Set_UserID_UserLV_From_Packet on the decrypted payload text, not from reading "ret"
    /// directly.
    /// </summary>
    protected void RestoreUserAuth_Chk(JsonObject data)
    {
        // Decryption happens before currProtocol is set here, the reverse of the other handlers;
        // nothing between the two steps depends on the order.
        data = JsonDecrypt(data);

        currProtocol = "C_RESTORE_USER_CHECK_RET";

        // The return value of Set_UserID_UserLV_From_Packet alone selects the popup below.
        int nret = Set_UserID_UserLV_From_Packet(data.ToString());

        // 1 maps to popup 10, -2 and -5 keep their own numbers, and every other code, including 0,
        // falls back to popup 11.
        if ( nret == 1)
        {
            showPopupNum = 10;
        }
        else if ( nret == -2)
        {
            showPopupNum = -2;
        }
        else if (nret == -5)
        {
            showPopupNum = -5;
        }
        else
        {
            showPopupNum = 11;
        }
    }

    /// <summary>
    /// Performs the restore itself, with the same four fields as the check request but under the
    /// C_RESTORE_USER event.
    /// </summary>
    public void SendRestoreUser(string newid, string oldid, int pubid, string pubpass)
    {
        currProtocol = "C_RESTORE_USER";

        state = NET_STATE.SENDED;

        JsonObject argObject = new JsonObject();

        argObject.Add("id", oldid);
        argObject.Add("newid", newid);
        argObject.Add("pubid", pubid);
        argObject.Add("pubpass", pubpass);

        axisSocket.Emit(Protocol["C_RESTORE_USER"].ToString(),
            new ss<string>(JsonEncrypt(argObject.ToString())));
    }

    /// <summary>
    /// Handles the restore reply with the same code-to-popup mapping as RestoreUserAuth_Chk, but
    /// the code is read straight from the decrypted "ret" field.
    /// </summary>
    protected void RestoreUserAuth(JsonObject data)
    {
        currProtocol = "C_RESTORE_USER_RET";

        data = JsonDecrypt(data);

        int nret = int.Parse(data["ret"].ToString());

        // For example, ret -5 sets showPopupNum to -5, while ret 3 would fall to the final branch
        // and set 11.
        if (nret == 1)
        {
            showPopupNum = 10;
        }
        else if (nret == -2)
        {
            showPopupNum = -2;
        }
        else if (nret == -5)
        {
            showPopupNum = -5;
        }
        else
        {
            showPopupNum = 11;
        }
    }

    /// <summary>
    /// Creates an account from the accType and accID stored by SendLogonData, or from the id
    /// replaced after a -1 create reply.
    /// </summary>
    public void SendCreateUser()
    {
        currProtocol = "C_CREATE_USER";

        state = NET_STATE.SENDED;

        JsonObject argObject = new JsonObject();
        argObject.Add("accT", accType );
        argObject.Add("newid", accID);

        axisSocket.Emit(Protocol["C_CREATE_USER"].ToString(),
            new ss<string>(JsonEncrypt(argObject.ToString())));
    }

    /// <summary>
    /// Handles the create reply. ret 1 follows the same path as a successful logon but does not set
    /// isLogonAuth. ret -1 retries with a new id, and other codes do nothing.
    /// </summary>
    protected void CreateUserAuth(JsonObject data)
    {
        currProtocol = "C_CREATE_USER_RET";

        data = JsonDecrypt(data);

        int nret = int.Parse(data["ret"].ToString());

        if ( nret == 1 )
        {
            // As in LogonAuth, uid and otp are stored before SendLobbyData reads them.
            userAuth.uid = data["uid"].ToString();

            userAuth.otp = int.Parse(data["otp"].ToString());

            pubid = int.Parse(data["pubid"].ToString());

            pubpass = data["pubpass"].ToString();

            logOnSuccess = true;

            state = NET_STATE.SENDED;

            SendLobbyData(0);
        }
        else if ( nret == -1 )
        {
            // The new id replaces accID, so the resend below and any later create request use it.
            // accType is left as it was.
            accID = Binding.BindChangeKeyChainUser();

            // Each further -1 reply repeats this step with another id from the binding.
            SendCreateUser();
        }
    }

    /// <summary>
    /// Handles the game id registration reply. "ret" is read straight from the payload without
    /// decryption, and only 1 leads on to lobby auth.
    /// </summary>
    protected void RegisterGame(JsonObject data)
    {
        int nret = int.Parse(data["ret"].ToString());

        if (nret == 1)
        {
            state = NET_STATE.SENDED;

            SendLobbyData(0);
        }
    }

    /// <summary>
    /// Sends lobby authentication using the session that a logon or create reply stored in
    /// userAuth. It has to come after one of those replies, or uid and otp hold whatever they had
    /// before.
    /// </summary>
    public void SendLobbyData(byte type)
    {
        // The type is kept in lobbyType; all calls in this file pass 0.
        lobbyType = type;

        currProtocol = "C_LOBBY_AUTH";

        state = NET_STATE.SENDED;

        JsonObject argObject = new JsonObject();

        // "protocol" is the integer from the Protocol entry "version". Like every other lookup
        // here it goes through ToString and int.Parse, so a non-numeric entry throws.
        argObject.Add("protocol", int.Parse(Protocol["version"].ToString()));
        argObject.Add("otp", userAuth.otp);
        argObject.Add("uid", userAuth.uid);

        axisSocket.Emit(Protocol["C_LOBBY_AUTH"].ToString(),
            new ss<string>(JsonEncrypt(argObject.ToString())));
    }
}
