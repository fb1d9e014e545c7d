/*
 * Routes every inbound socket event the client handles into one shared dispatcher, callFunc.
 * InitSocketOn registers a handler for each of these on axisSocket: two lifecycle events, one
 * error hook, and a long run of protocol replies. Each protocol handler takes the first element of
 * the event's argument array as a SimpleJson.JsonObject and passes it on with the status Data_Back
 * and an integer id. ProtocolJson links the two ends: an entry's text is the event name listened
 * for, and the same entry converted to int is the id forwarded. netError and regCallFunc are the
 * only other state written.
 */
using System;
using System.Net.Sockets;
using UnityEngine;
using NetCrypt;
using UnityEngine.SceneManagement;

public partial class NetServiceMgr : MonoSingleton<NetServiceMgr>
{
	#region Register and On
	/// <summary>
	/// Needs axisSocket and ProtocolJson assigned before it runs, because each registration below
	/// dereferences both at once. The ProtocolJson lookups that supply event names run now. The
	/// lookups that supply ids run later, each time an event fires. If a lookup yields null, its
	/// ToString call throws and the method stops partway: handlers registered before that point
	/// stay in place and regCallFunc is left unset. Registration order does not change dispatch,
	/// since each handler is bound to its own event name.
	/// </summary>
	public void InitSocketOn(){
		#region 接入类消息
		//服务器接入正常
		axisSocket.On ("connect", (data) => {
			// A connect event carries no payload that is read here, so callFunc gets a null
			// reference. Its Start_Connect path cannot rely on a payload.
			SimpleJson.JsonObject _Json = null;
			// Id 0 is shared by both lifecycle events, so callFunc tells connect from disconnect
			// only by the status argument. Because _Json is passed by ref, callFunc may assign it,
			// but this local is dropped as soon as the lambda returns.
			callFunc(SocketNetStatus.Start_Connect,0,ref _Json);
		});

		//服务器无法接入
		axisSocket.On ("disconnect", (data) => {
			// Same null payload as the connect path, for the same reason: nothing from the event
			// data is read.
			SimpleJson.JsonObject _Json = null;
			// A disconnect is reported as Status_Error with the same id 0 as connect, so the
			// status value is the only argument that differs.
			callFunc(SocketNetStatus.Status_Error,0,ref _Json);
		});

		// The four arguments of the error callback are all ignored and callFunc is not called.
		// Listeners that only hear from callFunc get no word of an error from this handler; it is
		// recorded only in netError.
		axisSocket.AddError((sender, e, arg3, arg4) => {
			// Nothing in this method clears netError, so once set it stays true until code
			// elsewhere resets it.
			netError = true;
		});

		//回显
		axisSocket.On(ProtocolJson["C_ECHO_RET"].ToString(), (data) => {
			SimpleJson.JsonObject _Json = new SimpleJson.JsonObject ();
			// Every protocol reply below uses this extraction. data.Json.args is cast to an object
			// array and element 0 is cast to JsonObject. Null args throws NullReferenceException
			// on indexing. An empty array throws IndexOutOfRangeException. A non-array args, or a
			// first element of another type, throws InvalidCastException. In each of these cases
			// callFunc is never reached for that event. A null first element casts cleanly to null
			// and is passed on as null.
			_Json = (SimpleJson.JsonObject)((System.Object[])(data.Json.args))[0];

			// The id comes from the same ProtocolJson entry that named the event, read again when
			// the event fires. For example, if the entry held "7", this handler would listen on
			// event "7" and forward id 7. A value that does not parse as an integer throws
			// FormatException here, and one beyond the int range throws OverflowException. Both
			// happen after the payload has already been extracted, so callFunc is skipped.
			callFunc(SocketNetStatus.Data_Back,Convert.ToInt32(ProtocolJson["C_ECHO_RET"]),ref _Json);
		});

		//认证
		axisSocket.On(ProtocolJson["C_LOGON_AUTH_RET"].ToString(), (data) => {
			SimpleJson.JsonObject _Json = new SimpleJson.JsonObject ();
			// An authentication reply is not checked for its fields here; the object handed on is
			// exactly the first argument the server sent.
			_Json = (SimpleJson.JsonObject)((System.Object[])(data.Json.args))[0];

			// Every protocol reply shares the Data_Back status, so only the converted
			// C_LOGON_AUTH_RET entry separates this reply from the echo reply above.
			callFunc(SocketNetStatus.Data_Back,Convert.ToInt32(ProtocolJson["C_LOGON_AUTH_RET"]),ref _Json);
		});

		//S->c【会话：Service->Client】 server广播消息
		axisSocket.On(ProtocolJson["C_SERVER_MESSAGE"].ToString(), (data) => {
			SimpleJson.JsonObject _Json = new SimpleJson.JsonObject ();
			// If the server sends several arguments with an event, only the first is read and the
			// rest are ignored.
			_Json = (SimpleJson.JsonObject)((System.Object[])(data.Json.args))[0];

			// The lambdas read ProtocolJson through the field at call time. Replacing the table
			// after InitSocketOn has run would change the id sent here, but not the event name
			// this handler is bound to.
			callFunc(SocketNetStatus.Data_Back,Convert.ToInt32(ProtocolJson["C_SERVER_MESSAGE"]),ref _Json);
		});
		
		#endregion
		//已登录过
		#region 回调协议
		//register
		axisSocket.On(ProtocolJson["C_RESTORE_USER_RET"].ToString(), (data) => {
			SimpleJson.JsonObject _Json = new SimpleJson.JsonObject ();
			// No copy or validation happens in this step; the reference obtained by casting the
			// event's argument is the one callFunc receives.
			_Json = (SimpleJson.JsonObject)((System.Object[])(data.Json.args))[0];
			
			// The ref argument points at this lambda's local variable. Any object callFunc assigns
			// to it is discarded on return, and the event's argument array is not changed.
			callFunc(SocketNetStatus.Data_Back,Convert.ToInt32(ProtocolJson["C_RESTORE_USER_RET"]),ref _Json);
		});
		
		//openid 检测登录
		axisSocket.On(ProtocolJson["C_RESTORE_USER_CHECK_RET"].ToString(), (data) => {
			SimpleJson.JsonObject _Json = new SimpleJson.JsonObject ();
			// Same two casts as the reply above it. A check reply and a restore reply share no
			// state in this method; they differ only in the table entry each is keyed to.
			_Json = (SimpleJson.JsonObject)((System.Object[])(data.Json.args))[0];

			// C_RESTORE_USER_CHECK_RET and C_RESTORE_USER_RET are separate entries. callFunc can
			// answer them differently only because their converted ids differ, since both handlers
			// do identical work.
			callFunc(SocketNetStatus.Data_Back,Convert.ToInt32(ProtocolJson["C_RESTORE_USER_CHECK_RET"]),ref _Json);
		});

		//新玩家检测
		axisSocket.On(ProtocolJson["C_CREATE_USER_RET"].ToString(), (data) => {
			SimpleJson.JsonObject _Json = new SimpleJson.JsonObject ();
			// No handler reads the reply's contents, including any success or failure field.
			// Interpreting the result is left wholly to callFunc's handling of this id.
			_Json = (SimpleJson.JsonObject)((System.Object[])(data.Json.args))[0];

			// If the C_CREATE_USER_RET entry converted to 0, this reply would reach callFunc with
			// the same id as the lifecycle events, told apart only by the Data_Back status.
			callFunc(SocketNetStatus.Data_Back,Convert.ToInt32(ProtocolJson["C_CREATE_USER_RET"]),ref _Json);
		});
		#endregion
		
		#region 登录各种协议
		//请求登录大厅
		axisSocket.On(ProtocolJson["C_LOBBY_AUTH_RET"].ToString(), (data) => {
			SimpleJson.JsonObject _Json = new SimpleJson.JsonObject ();
			// The lobby reply goes through the same casts; a malformed one throws inside the
			// handler, and no error status is sent to callFunc.
			_Json = (SimpleJson.JsonObject)((System.Object[])(data.Json.args))[0];
			
			// This method does no queueing or thread switching. callFunc runs on whatever thread
			// the socket library invokes handlers on, once per event as it arrives.
			callFunc(SocketNetStatus.Data_Back,Convert.ToInt32(ProtocolJson["C_LOBBY_AUTH_RET"]),ref _Json);
		});

		//系统时间，推送类型的
		axisSocket.On(ProtocolJson["C_REQ_SYSTEM_UPDATE_RET"].ToString(), (data) => {
			SimpleJson.JsonObject _Json = new SimpleJson.JsonObject ();
			// Although this entry is marked as a push, it takes the same route as replies to
			// requests. Nothing here marks unsolicited data, so callFunc has only the id to go on.
			_Json = (SimpleJson.JsonObject)((System.Object[])(data.Json.args))[0];
			
			// Every push of this kind triggers a fresh callFunc call, and nothing in this method
			// merges or drops repeated updates.
			callFunc(SocketNetStatus.Data_Back,Convert.ToInt32(ProtocolJson["C_REQ_SYSTEM_UPDATE_RET"]),ref _Json);
		});

		//每日签到
		axisSocket.On(ProtocolJson["C_REWARD_SIGNIN_RET"].ToString(), (data) => {
			SimpleJson.JsonObject _Json = new SimpleJson.JsonObject ();
			// If this cast fails, callFunc is not called at all. A caller waiting for this id gets
			// neither a result nor an error through this path.
			_Json = (SimpleJson.JsonObject)((System.Object[])(data.Json.args))[0];
			
			// The sign-in reward reply is forwarded unchanged; any reward amounts live inside
			// _Json and are not read in this method.
			callFunc(SocketNetStatus.Data_Back,Convert.ToInt32(ProtocolJson["C_REWARD_SIGNIN_RET"]),ref _Json);
		});

		//获取每日任务信息
		axisSocket.On(ProtocolJson["C_GET_DAY_QUEST_STATE_RET"].ToString(), (data) => {
			SimpleJson.JsonObject _Json = new SimpleJson.JsonObject ();
			// Quest state and quest reward replies are extracted identically; what separates them
			// is only the table entry each handler was registered with.
			_Json = (SimpleJson.JsonObject)((System.Object[])(data.Json.args))[0];
			
			// If C_GET_DAY_QUEST_STATE_RET and C_REWARD_DAY_QUEST_CLEAR_RET converted to the same
			// integer, callFunc would receive two different replies under one id.
			callFunc(SocketNetStatus.Data_Back,Convert.ToInt32(ProtocolJson["C_GET_DAY_QUEST_STATE_RET"]),ref _Json);
		});

		//每日任务领取
		axisSocket.On(ProtocolJson["C_REWARD_DAY_QUEST_CLEAR_RET"].ToString(), (data) => {
			SimpleJson.JsonObject _Json = new SimpleJson.JsonObject ();
			_Json = (SimpleJson.JsonObject)((System.Object[])(data.Json.args))[0];
			
			// Reward claims and state reads share Data_Back, so the order callFunc sees them in is
			// simply the order the events arrive.
			callFunc(SocketNetStatus.Data_Back,Convert.ToInt32(ProtocolJson["C_REWARD_DAY_QUEST_CLEAR_RET"]),ref _Json);
		});

		//注册GameId服务
		axisSocket.On(ProtocolJson["C_REGISTER_GAMEID_RET"].ToString(), (data) => {
			SimpleJson.JsonObject _Json = new SimpleJson.JsonObject ();
			// The event name comes from ToString on the entry and the id from Convert.ToInt32 on
			// it. An entry stored as an integer and one stored as a string of digits therefore
			// both produce a matching name and id.
			_Json = (SimpleJson.JsonObject)((System.Object[])(data.Json.args))[0];
			
			// The game id registration reply is handed on as-is; this method keeps no record of
			// which registrations were answered.
			callFunc(SocketNetStatus.Data_Back,Convert.ToInt32(ProtocolJson["C_REGISTER_GAMEID_RET"]),ref _Json);
		});

		//登陆请求用户游戏数据信息
		axisSocket.On(ProtocolJson["C_GET_USER_GAME_DATA_RET"].ToString(), (data) => {
			SimpleJson.JsonObject _Json = new SimpleJson.JsonObject ();
			// The user game data reply goes through the same first-argument cast. Any extra
			// arguments the server attaches to this event are ignored.
			_Json = (SimpleJson.JsonObject)((System.Object[])(data.Json.args))[0];
			
			// This method keeps none of the game data; the only copy beyond the event object is
			// the reference given to callFunc.
			callFunc(SocketNetStatus.Data_Back,Convert.ToInt32(ProtocolJson["C_GET_USER_GAME_DATA_RET"]),ref _Json);
		});

		//卡片列表
		axisSocket.On(ProtocolJson["C_GET_CARD_INVEN_RET"].ToString(), (data) => {
			SimpleJson.JsonObject _Json = new SimpleJson.JsonObject ();
			// Inventory lists for cards, items, expendables and materials each use their own event
			// and id, so callFunc receives them as independent replies even when requested
			// together.
			_Json = (SimpleJson.JsonObject)((System.Object[])(data.Json.args))[0];
			
			// No ordering between the card list and the other inventory replies is kept here; each
			// reaches callFunc when its own event fires.
			callFunc(SocketNetStatus.Data_Back,Convert.ToInt32(ProtocolJson["C_GET_CARD_INVEN_RET"]),ref _Json);
		});
		
		//道具列表
		axisSocket.On(ProtocolJson["C_GET_INVEN_ITEM_RET"].ToString(), (data) => {
			SimpleJson.JsonObject _Json = new SimpleJson.JsonObject ();
			_Json = (SimpleJson.JsonObject)((System.Object[])(data.Json.args))[0];
			
			// The item list id is read from ProtocolJson at dispatch time, not cached at
			// registration.
			callFunc(SocketNetStatus.Data_Back,Convert.ToInt32(ProtocolJson["C_GET_INVEN_ITEM_RET"]),ref _Json);
		});

		//消耗物品列表
		axisSocket.On(ProtocolJson["C_GET_INVEN_EXPEND_RET"].ToString(), (data) => {
			SimpleJson.JsonObject _Json = new SimpleJson.JsonObject ();
			_Json = (SimpleJson.JsonObject)((System.Object[])(data.Json.args))[0];
			
			// The expendables list is forwarded with Data_Back like every other reply; no status
			// here signals a partial list.
			callFunc(SocketNetStatus.Data_Back,Convert.ToInt32(ProtocolJson["C_GET_INVEN_EXPEND_RET"]),ref _Json);
		});

		//材料列表
		axisSocket.On(ProtocolJson["C_GET_INVEN_MATERIAL_RET"].ToString(), (data) => {
			SimpleJson.JsonObject _Json = new SimpleJson.JsonObject ();
			_Json = (SimpleJson.JsonObject)((System.Object[])(data.Json.args))[0];
			
			// The materials list reply is handled exactly like the other inventory replies and
			// differs only in the entry it is keyed to.
			callFunc(SocketNetStatus.Data_Back,Convert.ToInt32(ProtocolJson["C_GET_INVEN_MATERIAL_RET"]),ref _Json);
		});
		
		//玩家VIP信息
		axisSocket.On(ProtocolJson["C_GET_USER_VIP_INFO_RET"].ToString(), (data) => {
			SimpleJson.JsonObject _Json = new SimpleJson.JsonObject ();
			_Json = (SimpleJson.JsonObject)((System.Object[])(data.Json.args))[0];
			
			// The VIP info payload is not inspected here, so a reply without VIP fields reaches
			// callFunc just the same, as long as it is a JsonObject.
			callFunc(SocketNetStatus.Data_Back,Convert.ToInt32(ProtocolJson["C_GET_USER_VIP_INFO_RET"]),ref _Json);
		});

		//查看剩余体力时间
		axisSocket.On(ProtocolJson["C_CHECK_STAMINA_RET"].ToString(), (data) => {
			SimpleJson.JsonObject _Json = new SimpleJson.JsonObject ();
			_Json = (SimpleJson.JsonObject)((System.Object[])(data.Json.args))[0];
			
			// The stamina time reply is forwarded the moment it arrives; this method does no
			// timing or countdown.
			callFunc(SocketNetStatus.Data_Back,Convert.ToInt32(ProtocolJson["C_CHECK_STAMINA_RET"]),ref _Json);
		});
		#endregion

		#region 以下为业务协议
		//玩家替身列表
		axisSocket.On(ProtocolJson["C_AVATA_INVEN_LIST_RET"].ToString(), (data) => {
			SimpleJson.JsonObject _Json = new SimpleJson.JsonObject ();
			// Avatar list replies use the shared extraction; an empty list from the server still
			// arrives as a JsonObject and still reaches callFunc.
			_Json = (SimpleJson.JsonObject)((System.Object[])(data.Json.args))[0];
			
			// C_AVATA_INVEN_LIST_RET and C_AVATA_COSTUME_INVEN_LIST_RET are separate ids, so the
			// two lists never share one callFunc call.
			callFunc(SocketNetStatus.Data_Back,Convert.ToInt32(ProtocolJson["C_AVATA_INVEN_LIST_RET"]),ref _Json);
		});

		//玩家替身时装列表
		axisSocket.On(ProtocolJson["C_AVATA_COSTUME_INVEN_LIST_RET"].ToString(), (data) => {
			SimpleJson.JsonObject _Json = new SimpleJson.JsonObject ();
			_Json = (SimpleJson.JsonObject)((System.Object[])(data.Json.args))[0];
			
			// The costume list goes through the same id lookup at dispatch time as the avatar list
			// above it.
			callFunc(SocketNetStatus.Data_Back,Convert.ToInt32(ProtocolJson["C_AVATA_COSTUME_INVEN_LIST_RET"]),ref _Json);
		});
		
		//玩家替身装备
		axisSocket.On(ProtocolJson["C_AVATA_SET_RET"].ToString(), (data) => {
			SimpleJson.JsonObject _Json = new SimpleJson.JsonObject ();
			_Json = (SimpleJson.JsonObject)((System.Object[])(data.Json.args))[0];
			
			// Equipping an avatar and equipping a costume come back as different events with
			// different ids; both land in callFunc with Data_Back.
			callFunc(SocketNetStatus.Data_Back,Convert.ToInt32(ProtocolJson["C_AVATA_SET_RET"]),ref _Json);
		});

		//玩家替身时装 装备 
		axisSocket.On(ProtocolJson["C_AVATA_COSTUME_SET_RET"].ToString(), (data) => {
			SimpleJson.JsonObject _Json = new SimpleJson.JsonObject ();
			_Json = (SimpleJson.JsonObject)((System.Object[])(data.Json.args))[0];
			
			// No acknowledgement is sent back to the server from here; the handler only forwards
			// the costume set reply.
			callFunc(SocketNetStatus.Data_Back,Convert.ToInt32(ProtocolJson["C_AVATA_COSTUME_SET_RET"]),ref _Json);
		});

		//英雄卡招募 新玩家
		axisSocket.On(ProtocolJson["C_GACHA_TUTORIAL_RET"].ToString(), (data) => {
			SimpleJson.JsonObject _Json = new SimpleJson.JsonObject ();
			_Json = (SimpleJson.JsonObject)((System.Object[])(data.Json.args))[0];
			
			// The tutorial gacha reply is handled like the regular gacha replies below; only its
			// table entry distinguishes it.
			callFunc(SocketNetStatus.Data_Back,Convert.ToInt32(ProtocolJson["C_GACHA_TUTORIAL_RET"]),ref _Json);
		});

		//单抽
		axisSocket.On(ProtocolJson["C_GACHA_SINGLE_RET"].ToString(), (data) => {
			SimpleJson.JsonObject _Json = new SimpleJson.JsonObject ();
			_Json = (SimpleJson.JsonObject)((System.Object[])(data.Json.args))[0];
			
			// Single and multi pulls reach callFunc under different ids. The number of results in
			// the payload is not checked in this method.
			callFunc(SocketNetStatus.Data_Back,Convert.ToInt32(ProtocolJson["C_GACHA_SINGLE_RET"]),ref _Json);
		});
		
		//连抽
		axisSocket.On(ProtocolJson["C_GACHA_MULTI_RET"].ToString(), (data) => {
			SimpleJson.JsonObject _Json = new SimpleJson.JsonObject ();
			_Json = (SimpleJson.JsonObject)((System.Object[])(data.Json.args))[0];
			
			// A multi-pull reply carrying many results is still a single JsonObject argument, so
			// it produces exactly one callFunc call.
			callFunc(SocketNetStatus.Data_Back,Convert.ToInt32(ProtocolJson["C_GACHA_MULTI_RET"]),ref _Json);
		});

		//重置卡池
		axisSocket.On(ProtocolJson["C_GACHA_RESEARCH_RET"].ToString(), (data) => {
			SimpleJson.JsonObject _Json = new SimpleJson.JsonObject ();
			_Json = (SimpleJson.JsonObject)((System.Object[])(data.Json.args))[0];
			
			// The pool reset reply changes no state in this class; it is passed on to callFunc
			// like any other reply.
			callFunc(SocketNetStatus.Data_Back,Convert.ToInt32(ProtocolJson["C_GACHA_RESEARCH_RET"]),ref _Json);
		});

		//创建玩家卡片属性
		axisSocket.On(ProtocolJson["C_CARD_OPT_RET"].ToString(), (data) => {
			SimpleJson.JsonObject _Json = new SimpleJson.JsonObject ();
			_Json = (SimpleJson.JsonObject)((System.Object[])(data.Json.args))[0];
			
			// C_CARD_OPT_RET is dispatched through the same path; any card fields it carries are
			// read only by callFunc's handling of this id.
			callFunc(SocketNetStatus.Data_Back,Convert.ToInt32(ProtocolJson["C_CARD_OPT_RET"]),ref _Json);
		});

		//通票列表
		axisSocket.On(ProtocolJson["C_GET_TICKET_INVEN_RET"].ToString(), (data) => {
			SimpleJson.JsonObject _Json = new SimpleJson.JsonObject ();
			_Json = (SimpleJson.JsonObject)((System.Object[])(data.Json.args))[0];
			
			// The ticket list reply uses the first-argument cast; a reply whose first argument is
			// an array rather than an object throws InvalidCastException here.
			callFunc(SocketNetStatus.Data_Back,Convert.ToInt32(ProtocolJson["C_GET_TICKET_INVEN_RET"]),ref _Json);
		});
		
		//设置玩家头像
		axisSocket.On(ProtocolJson["C_SET_PORTRAIT_RET"].ToString(), (data) => {
			SimpleJson.JsonObject _Json = new SimpleJson.JsonObject ();
			_Json = (SimpleJson.JsonObject)((System.Object[])(data.Json.args))[0];
			
			// The portrait reply is forwarded unchanged and updates nothing in this method.
			callFunc(SocketNetStatus.Data_Back,Convert.ToInt32(ProtocolJson["C_SET_PORTRAIT_RET"]),ref _Json);
		});

		//英雄加训
		axisSocket.On(ProtocolJson["C_HERO_USE_TRAINING_POINT_RET"].ToString(), (data) => {
			SimpleJson.JsonObject _Json = new SimpleJson.JsonObject ();
			_Json = (SimpleJson.JsonObject)((System.Object[])(data.Json.args))[0];
			
			// The training reply is one event and produces one callFunc call, however many points
			// the request used.
			callFunc(SocketNetStatus.Data_Back,Convert.ToInt32(ProtocolJson["C_HERO_USE_TRAINING_POINT_RET"]),ref _Json);
		});

		//卡掷卡
		axisSocket.On(ProtocolJson["C_RESEL_CARD_RET"].ToString(), (data) => {
			SimpleJson.JsonObject _Json = new SimpleJson.JsonObject ();
			_Json = (SimpleJson.JsonObject)((System.Object[])(data.Json.args))[0];
			
			// C_RESEL_CARD_RET and C_RESEL_ITEM_RET are separate entries, so callFunc can treat
			// them differently despite the shared prefix.
			callFunc(SocketNetStatus.Data_Back,Convert.ToInt32(ProtocolJson["C_RESEL_CARD_RET"]),ref _Json);
		});

		//装备顶级装备卡道
		axisSocket.On(ProtocolJson["C_MOUNT_GRADE_ITEM_PUTON_RET"].ToString(), (data) => {
			SimpleJson.JsonObject _Json = new SimpleJson.JsonObject ();
			_Json = (SimpleJson.JsonObject)((System.Object[])(data.Json.args))[0];
			
			// The reply for mounting a grade item goes through the shared extraction; failure
			// codes inside the payload are not looked at here.
			callFunc(SocketNetStatus.Data_Back,Convert.ToInt32(ProtocolJson["C_MOUNT_GRADE_ITEM_PUTON_RET"]),ref _Json);
		});

		//武器插孔
		axisSocket.On(ProtocolJson["C_ITEM_SOCK_PUTON_RET"].ToString(), (data) => {
			SimpleJson.JsonObject _Json = new SimpleJson.JsonObject ();
			_Json = (SimpleJson.JsonObject)((System.Object[])(data.Json.args))[0];
			
			// The socket reply is forwarded as received, with the id looked up at dispatch time.
			callFunc(SocketNetStatus.Data_Back,Convert.ToInt32(ProtocolJson["C_ITEM_SOCK_PUTON_RET"]),ref _Json);
		});

		//英雄升级：进化
		axisSocket.On(ProtocolJson["C_HERO_GRADE_UP_RET"].ToString(), (data) => {
			SimpleJson.JsonObject _Json = new SimpleJson.JsonObject ();
			_Json = (SimpleJson.JsonObject)((System.Object[])(data.Json.args))[0];
			
			// Grade-up and rank-up are separate events and ids, so callFunc receives evolution and
			// promotion results independently.
			callFunc(SocketNetStatus.Data_Back,Convert.ToInt32(ProtocolJson["C_HERO_GRADE_UP_RET"]),ref _Json);
		});

		//英雄升级：晋升
		axisSocket.On(ProtocolJson["C_HERO_RANK_UP_RET"].ToString(), (data) => {
			SimpleJson.JsonObject _Json = new SimpleJson.JsonObject ();
			_Json = (SimpleJson.JsonObject)((System.Object[])(data.Json.args))[0];
			
			// Same path as the grade-up reply above; only the C_HERO_RANK_UP_RET entry sets it
			// apart.
			callFunc(SocketNetStatus.Data_Back,Convert.ToInt32(ProtocolJson["C_HERO_RANK_UP_RET"]),ref _Json);
		});

		//卡片图鉴列表
		axisSocket.On(ProtocolJson["C_CARDBOOK_LIST_RET"].ToString(), (data) => {
			SimpleJson.JsonObject _Json = new SimpleJson.JsonObject ();
			_Json = (SimpleJson.JsonObject)((System.Object[])(data.Json.args))[0];
			
			// The card book list reply is passed whole to callFunc; no paging is handled in this
			// method.
			callFunc(SocketNetStatus.Data_Back,Convert.ToInt32(ProtocolJson["C_CARDBOOK_LIST_RET"]),ref _Json);
		});

		//卡片加锁
		axisSocket.On(ProtocolJson["C_LOCK_CARD_RET"].ToString(), (data) => {
			SimpleJson.JsonObject _Json = new SimpleJson.JsonObject ();
			_Json = (SimpleJson.JsonObject)((System.Object[])(data.Json.args))[0];
			
			// A lock reply goes straight to callFunc; this method keeps no lock state.
			callFunc(SocketNetStatus.Data_Back,Convert.ToInt32(ProtocolJson["C_LOCK_CARD_RET"]),ref _Json);
		});

		//拓展背包
		axisSocket.On(ProtocolJson["C_INVEN_EXTEND_RET"].ToString(), (data) => {
			SimpleJson.JsonObject _Json = new SimpleJson.JsonObject ();
			_Json = (SimpleJson.JsonObject)((System.Object[])(data.Json.args))[0];
			
			// The inventory extend reply is forwarded as-is; capacity values, if present, stay
			// inside the payload.
			callFunc(SocketNetStatus.Data_Back,Convert.ToInt32(ProtocolJson["C_INVEN_EXTEND_RET"]),ref _Json);
		});

		//金屋购买
		axisSocket.On(ProtocolJson["C_SHOP_ITEM_BUY_RET"].ToString(), (data) => {
			SimpleJson.JsonObject _Json = new SimpleJson.JsonObject ();
			_Json = (SimpleJson.JsonObject)((System.Object[])(data.Json.args))[0];
			
			// A shop purchase reply is handed on without inspection. A purchase that fails on the
			// server still arrives as Data_Back if it parses as a JsonObject.
			callFunc(SocketNetStatus.Data_Back,Convert.ToInt32(ProtocolJson["C_SHOP_ITEM_BUY_RET"]),ref _Json);
		});

		//卡片卖出
		axisSocket.On(ProtocolJson["C_RESEL_ITEM_RET"].ToString(), (data) => {
			SimpleJson.JsonObject _Json = new SimpleJson.JsonObject ();
			_Json = (SimpleJson.JsonObject)((System.Object[])(data.Json.args))[0];
			
			// The resell item reply takes the same route as the card resell reply above under its
			// own id.
			callFunc(SocketNetStatus.Data_Back,Convert.ToInt32(ProtocolJson["C_RESEL_ITEM_RET"]),ref _Json);
		});

		//体力道具使用
		axisSocket.On(ProtocolJson["C_USE_STAMINA_ITEM_RET"].ToString(), (data) => {
			SimpleJson.JsonObject _Json = new SimpleJson.JsonObject ();
			_Json = (SimpleJson.JsonObject)((System.Object[])(data.Json.args))[0];
			
			// The stamina item reply is dispatched as it arrives; it does not touch the stamina
			// time reply's handling.
			callFunc(SocketNetStatus.Data_Back,Convert.ToInt32(ProtocolJson["C_USE_STAMINA_ITEM_RET"]),ref _Json);
		});

		//收取邮件，从第0页拉取
		axisSocket.On(ProtocolJson["C_MAIL_GET_LIST_RET"].ToString(), (data) => {
			SimpleJson.JsonObject _Json = new SimpleJson.JsonObject ();
			_Json = (SimpleJson.JsonObject)((System.Object[])(data.Json.args))[0];
			
			// Mail list replies are forwarded whole. Which page was fetched is known only from the
			// payload, not from anything stored here.
			callFunc(SocketNetStatus.Data_Back,Convert.ToInt32(ProtocolJson["C_MAIL_GET_LIST_RET"]),ref _Json);
		});

		//领取当前页附件
		axisSocket.On(ProtocolJson["C_MAIL_CLAIM_APPEND_RET"].ToString(), (data) => {
			SimpleJson.JsonObject _Json = new SimpleJson.JsonObject ();
			_Json = (SimpleJson.JsonObject)((System.Object[])(data.Json.args))[0];
			
			// Claiming attachments and claiming a page of mail are separate events. callFunc tells
			// them apart by the C_MAIL_CLAIM_APPEND_RET and C_MAIL_CLAIM_APPEND_PAGE_RET ids.
			callFunc(SocketNetStatus.Data_Back,Convert.ToInt32(ProtocolJson["C_MAIL_CLAIM_APPEND_RET"]),ref _Json);
		});
		
		//删除指定的邮件
		axisSocket.On(ProtocolJson["C_MAIL_DELL_RET"].ToString(), (data) => {
			SimpleJson.JsonObject _Json = new SimpleJson.JsonObject ();
			_Json = (SimpleJson.JsonObject)((System.Object[])(data.Json.args))[0];
			
			// The mail delete reply goes through the same casts; if it fails, callFunc is not
			// called and the mail state seen elsewhere stays unchanged.
			callFunc(SocketNetStatus.Data_Back,Convert.ToInt32(ProtocolJson["C_MAIL_DELL_RET"]),ref _Json);
		});

		//收取最后一封邮件
		axisSocket.On(ProtocolJson["C_MAIL_GET_LATEST_LIST_RET"].ToString(), (data) => {
			SimpleJson.JsonObject _Json = new SimpleJson.JsonObject ();
			_Json = (SimpleJson.JsonObject)((System.Object[])(data.Json.args))[0];
			
			// The latest-mail reply is independent of the full list reply, and each reaches
			// callFunc under its own id.
			callFunc(SocketNetStatus.Data_Back,Convert.ToInt32(ProtocolJson["C_MAIL_GET_LATEST_LIST_RET"]),ref _Json);
		});

		//领取页内部邮件
		axisSocket.On(ProtocolJson["C_MAIL_CLAIM_APPEND_PAGE_RET"].ToString(), (data) => {
			SimpleJson.JsonObject _Json = new SimpleJson.JsonObject ();
			_Json = (SimpleJson.JsonObject)((System.Object[])(data.Json.args))[0];
			
			// The page claim reply is forwarded unchanged, like the single attachment claim above.
			callFunc(SocketNetStatus.Data_Back,Convert.ToInt32(ProtocolJson["C_MAIL_CLAIM_APPEND_PAGE_RET"]),ref _Json);
		});

		//检查是否有新邮件
		axisSocket.On(ProtocolJson["C_MAIL_NEW_CHECK_RET"].ToString(), (data) => {
			SimpleJson.JsonObject _Json = new SimpleJson.JsonObject ();
			_Json = (SimpleJson.JsonObject)((System.Object[])(data.Json.args))[0];
			
			// The new-mail check reply is dispatched like any other reply; this method keeps no
			// unread flag.
			callFunc(SocketNetStatus.Data_Back,Convert.ToInt32(ProtocolJson["C_MAIL_NEW_CHECK_RET"]),ref _Json);
		});
		#endregion

		#region 剧情中访问类协议

		//获得剧情记录
		axisSocket.On(ProtocolJson["C_GET_RECORD_EPISODE_RET"].ToString(), (data) => {
			SimpleJson.JsonObject _Json = new SimpleJson.JsonObject ();
			// Episode record replies use the standard extraction; the payload's structure is not
			// checked here.
			_Json = (SimpleJson.JsonObject)((System.Object[])(data.Json.args))[0];
			
			// The episode record id is resolved when the event arrives, so it follows the
			// ProtocolJson table current at that time.
			callFunc(SocketNetStatus.Data_Back,Convert.ToInt32(ProtocolJson["C_GET_RECORD_EPISODE_RET"]),ref _Json);
		});

		//设置队伍状态
		axisSocket.On(ProtocolJson["C_SET_TEAM_INFO_RET"].ToString(), (data) => {
			SimpleJson.JsonObject _Json = new SimpleJson.JsonObject ();
			_Json = (SimpleJson.JsonObject)((System.Object[])(data.Json.args))[0];
			
			// Setting and getting team info come back as separate events. callFunc receives the
			// set reply under C_SET_TEAM_INFO_RET and the get reply under C_GET_TEAM_INFO_RET.
			callFunc(SocketNetStatus.Data_Back,Convert.ToInt32(ProtocolJson["C_SET_TEAM_INFO_RET"]),ref _Json);
		});

		//获取队伍状态
		axisSocket.On(ProtocolJson["C_GET_TEAM_INFO_RET"].ToString(), (data) => {
			SimpleJson.JsonObject _Json = new SimpleJson.JsonObject ();
			_Json = (SimpleJson.JsonObject)((System.Object[])(data.Json.args))[0];
			
			// The team info reply is forwarded unchanged; no team data is cached in this class by
			// this handler.
			callFunc(SocketNetStatus.Data_Back,Convert.ToInt32(ProtocolJson["C_GET_TEAM_INFO_RET"]),ref _Json);
		});

		//故事播放通知
		axisSocket.On(ProtocolJson["C_GAME_START_STAGE_RET"].ToString(), (data) => {
			SimpleJson.JsonObject _Json = new SimpleJson.JsonObject ();
			_Json = (SimpleJson.JsonObject)((System.Object[])(data.Json.args))[0];
			
			// Stage start and stage result replies are independent events; nothing here requires a
			// start reply to arrive before its result.
			callFunc(SocketNetStatus.Data_Back,Convert.ToInt32(ProtocolJson["C_GAME_START_STAGE_RET"]),ref _Json);
		});

		//故事战斗结果
		axisSocket.On(ProtocolJson["C_GAME_RESULT_STAGE_RET"].ToString(), (data) => {
			SimpleJson.JsonObject _Json = new SimpleJson.JsonObject ();
			_Json = (SimpleJson.JsonObject)((System.Object[])(data.Json.args))[0];
			
			// The stage result is handed on whole; any rewards in it are applied, if at all, only
			// through callFunc's handling of this id.
			callFunc(SocketNetStatus.Data_Back,Convert.ToInt32(ProtocolJson["C_GAME_RESULT_STAGE_RET"]),ref _Json);
		});

		#endregion

		#region 探索协议
		//行凶
		axisSocket.On(ProtocolJson["C_DISCOVER_START_RET"].ToString(), (data) => {
			SimpleJson.JsonObject _Json = new SimpleJson.JsonObject ();
			// Discover replies follow the shared pattern. Start and end are two separate events
			// with two ids.
			_Json = (SimpleJson.JsonObject)((System.Object[])(data.Json.args))[0];
			
			// The discover start reply goes to callFunc as soon as it arrives; this method does
			// not track whether a discover is in progress.
			callFunc(SocketNetStatus.Data_Back,Convert.ToInt32(ProtocolJson["C_DISCOVER_START_RET"]),ref _Json);
		});

		//收敛
		axisSocket.On(ProtocolJson["C_DISCOVER_END_RET"].ToString(), (data) => {
			SimpleJson.JsonObject _Json = new SimpleJson.JsonObject ();
			_Json = (SimpleJson.JsonObject)((System.Object[])(data.Json.args))[0];
			
			// The discover end reply is not matched against an earlier start here; each event is
			// handled on its own.
			callFunc(SocketNetStatus.Data_Back,Convert.ToInt32(ProtocolJson["C_DISCOVER_END_RET"]),ref _Json);
		});

		//领取感应记录
		axisSocket.On(ProtocolJson["C_GET_RECORD_DISCOVER_RET"].ToString(), (data) => {
			SimpleJson.JsonObject _Json = new SimpleJson.JsonObject ();
			_Json = (SimpleJson.JsonObject)((System.Object[])(data.Json.args))[0];
			
			// The discover record reply is forwarded like the others, keyed to
			// C_GET_RECORD_DISCOVER_RET.
			callFunc(SocketNetStatus.Data_Back,Convert.ToInt32(ProtocolJson["C_GET_RECORD_DISCOVER_RET"]),ref _Json);
		});

		//红和平开始
		axisSocket.On(ProtocolJson["C_DAYTRAN_START_RET"].ToString(), (data) => {
			SimpleJson.JsonObject _Json = new SimpleJson.JsonObject ();
			_Json = (SimpleJson.JsonObject)((System.Object[])(data.Json.args))[0];
			
			// C_DAYTRAN_START_RET and C_DAYTRAN_RESULT_RET are separate entries, so callFunc sees
			// start and result as distinct ids in whatever order they arrive.
			callFunc(SocketNetStatus.Data_Back,Convert.ToInt32(ProtocolJson["C_DAYTRAN_START_RET"]),ref _Json);
		});

		//红和平结束
		axisSocket.On(ProtocolJson["C_DAYTRAN_RESULT_RET"].ToString(), (data) => {
			SimpleJson.JsonObject _Json = new SimpleJson.JsonObject ();
			_Json = (SimpleJson.JsonObject)((System.Object[])(data.Json.args))[0];
			
			// The result reply is handed on whole; no link to the start reply is kept in this
			// class.
			callFunc(SocketNetStatus.Data_Back,Convert.ToInt32(ProtocolJson["C_DAYTRAN_RESULT_RET"]),ref _Json);
		});

		//状态读取
		axisSocket.On(ProtocolJson["C_DAYTRAN_STATE_GET_RET"].ToString(), (data) => {
			SimpleJson.JsonObject _Json = new SimpleJson.JsonObject ();
			_Json = (SimpleJson.JsonObject)((System.Object[])(data.Json.args))[0];
			
			// The state reply uses the same extraction; a state read can arrive at any time and is
			// forwarded each time.
			callFunc(SocketNetStatus.Data_Back,Convert.ToInt32(ProtocolJson["C_DAYTRAN_STATE_GET_RET"]),ref _Json);
		});

		//请求记录
		axisSocket.On(ProtocolJson["C_DAYTRAN_RECORD_GET_RET"].ToString(), (data) => {
			SimpleJson.JsonObject _Json = new SimpleJson.JsonObject ();
			_Json = (SimpleJson.JsonObject)((System.Object[])(data.Json.args))[0];
			
			// The record reply is the last of its group and, like the rest, goes through the
			// first-argument cast.
			callFunc(SocketNetStatus.Data_Back,Convert.ToInt32(ProtocolJson["C_DAYTRAN_RECORD_GET_RET"]),ref _Json);
		});
		#endregion

		#region C控制
		//行凶
		axisSocket.On(ProtocolJson["C_CONTROL_START_RET"].ToString(), (data) => {
			SimpleJson.JsonObject _Json = new SimpleJson.JsonObject ();
			// The C_CONTROL group mirrors the C_DAYTRAN group above: four events, each forwarded
			// under its own id with Data_Back.
			_Json = (SimpleJson.JsonObject)((System.Object[])(data.Json.args))[0];
			
			callFunc(SocketNetStatus.Data_Back,Convert.ToInt32(ProtocolJson["C_CONTROL_START_RET"]),ref _Json);
		});

		//收敛
		axisSocket.On(ProtocolJson["C_CONTROL_RESULT_RET"].ToString(), (data) => {
			SimpleJson.JsonObject _Json = new SimpleJson.JsonObject ();
			_Json = (SimpleJson.JsonObject)((System.Object[])(data.Json.args))[0];
			
			// The control result reply is not tied to a prior start reply in this method; ordering
			// between them is left to callFunc.
			callFunc(SocketNetStatus.Data_Back,Convert.ToInt32(ProtocolJson["C_CONTROL_RESULT_RET"]),ref _Json);
		});

		//状态读取
		axisSocket.On(ProtocolJson["C_CONTROL_STATE_GET_RET"].ToString(), (data) => {
			SimpleJson.JsonObject _Json = new SimpleJson.JsonObject ();
			_Json = (SimpleJson.JsonObject)((System.Object[])(data.Json.args))[0];
			
			// The control state reply is forwarded unchanged each time it arrives.
			callFunc(SocketNetStatus.Data_Back,Convert.ToInt32(ProtocolJson["C_CONTROL_STATE_GET_RET"]),ref _Json);
		});

		//请求记录
		axisSocket.On(ProtocolJson["C_CONTROL_RECORD_GET_RET"].ToString(), (data) => {
			SimpleJson.JsonObject _Json = new SimpleJson.JsonObject ();
			_Json = (SimpleJson.JsonObject)((System.Object[])(data.Json.args))[0];
			
			// The control record reply uses the same dispatch-time id lookup as every other
			// handler.
			callFunc(SocketNetStatus.Data_Back,Convert.ToInt32(ProtocolJson["C_CONTROL_RECORD_GET_RET"]),ref _Json);
		});

		#endregion

		#region 协助
		//玩家协助列表
		axisSocket.On(ProtocolJson["C_USER_SUPPORT_LIST_RET"].ToString(), (data) => {
			SimpleJson.JsonObject _Json = new SimpleJson.JsonObject ();
			_Json = (SimpleJson.JsonObject)((System.Object[])(data.Json.args))[0];
			
			// The support list reply is the only entry in its region; it is forwarded like the
			// guild support list below but under its own id.
			callFunc(SocketNetStatus.Data_Back,Convert.ToInt32(ProtocolJson["C_USER_SUPPORT_LIST_RET"]),ref _Json);
		});
		#endregion

		#region 公会
		//创建公会
		axisSocket.On(ProtocolJson["C_GUILD_CREATE_RET"].ToString(), (data) => {
			SimpleJson.JsonObject _Json = new SimpleJson.JsonObject ();
			_Json = (SimpleJson.JsonObject)((System.Object[])(data.Json.args))[0];
			
			// Guild replies use the standard extraction, except the join reply below, which can
			// also log.
			callFunc(SocketNetStatus.Data_Back,Convert.ToInt32(ProtocolJson["C_GUILD_CREATE_RET"]),ref _Json);
		});

		//加入公会
		axisSocket.On(ProtocolJson["C_GUILD_JOIN_RET"].ToString(), (data) => {
			// The extra diagnostics run only when the server target value, cast to int, is
			// non-zero. With that value at 0, this handler behaves exactly like its neighbours.
			if((int)MonoSingleton<SysDataMgr>.instance.Get_Server_target != 0)
			{
				// This log runs before the casts below, so the raw first argument is written out
				// even when it later fails to convert to JsonObject. An empty args array throws on
				// this line instead.
				Debug.Log( ((System.Object[])(data.Json.args))[0]);
				// The whole event object is logged too, through its string form.
				Debug.Log( data );
			}
			SimpleJson.JsonObject _Json = new SimpleJson.JsonObject ();
			_Json = (SimpleJson.JsonObject)((System.Object[])(data.Json.args))[0];
			
			// After the optional logging, the join reply goes through the same extraction and
			// dispatch as every other guild reply.
			callFunc(SocketNetStatus.Data_Back,Convert.ToInt32(ProtocolJson["C_GUILD_JOIN_RET"]),ref _Json);
		});

		//公会列表
		axisSocket.On(ProtocolJson["C_GUILD_SEARCH_RET"].ToString(), (data) => {
			SimpleJson.JsonObject _Json = new SimpleJson.JsonObject ();
			_Json = (SimpleJson.JsonObject)((System.Object[])(data.Json.args))[0];
			
			// The guild search reply is forwarded whole; how results are paged, if at all, is
			// decided by the payload.
			callFunc(SocketNetStatus.Data_Back,Convert.ToInt32(ProtocolJson["C_GUILD_SEARCH_RET"]),ref _Json);
		});

		//退出公会
		axisSocket.On(ProtocolJson["C_GUILD_OUT_SELF_RET"].ToString(), (data) => {
			SimpleJson.JsonObject _Json = new SimpleJson.JsonObject ();
			_Json = (SimpleJson.JsonObject)((System.Object[])(data.Json.args))[0];
			
			// The leave reply is dispatched like the others; no guild membership state is cleared
			// in this method.
			callFunc(SocketNetStatus.Data_Back,Convert.ToInt32(ProtocolJson["C_GUILD_OUT_SELF_RET"]),ref _Json);
		});

		//公会成员列表
		axisSocket.On(ProtocolJson["C_GUILD_USER_LIST_RET"].ToString(), (data) => {
			SimpleJson.JsonObject _Json = new SimpleJson.JsonObject ();
			_Json = (SimpleJson.JsonObject)((System.Object[])(data.Json.args))[0];
			
			// The member list reply and the apply list reply below are separate ids, so callFunc
			// never receives both in one call.
			callFunc(SocketNetStatus.Data_Back,Convert.ToInt32(ProtocolJson["C_GUILD_USER_LIST_RET"]),ref _Json);
		});

		//公会申请成员列表
		axisSocket.On(ProtocolJson["C_GUILD_APPLY_USER_LIST_RET"].ToString(), (data) => {
			SimpleJson.JsonObject _Json = new SimpleJson.JsonObject ();
			_Json = (SimpleJson.JsonObject)((System.Object[])(data.Json.args))[0];
			
			// The apply list is forwarded unchanged under C_GUILD_APPLY_USER_LIST_RET.
			callFunc(SocketNetStatus.Data_Back,Convert.ToInt32(ProtocolJson["C_GUILD_APPLY_USER_LIST_RET"]),ref _Json);
		});

		//同意拒绝加入公会
		axisSocket.On(ProtocolJson["C_GUILD_PROC_APPLY_RET"].ToString(), (data) => {
			SimpleJson.JsonObject _Json = new SimpleJson.JsonObject ();
			_Json = (SimpleJson.JsonObject)((System.Object[])(data.Json.args))[0];
			
			// An accept or reject reply takes the same route; which of the two it was is carried
			// only inside the payload.
			callFunc(SocketNetStatus.Data_Back,Convert.ToInt32(ProtocolJson["C_GUILD_PROC_APPLY_RET"]),ref _Json);
		});

		//进入公会编辑状态
		axisSocket.On(ProtocolJson["C_GUILD_EDIT_ENTER_RET"].ToString(), (data) => {
			SimpleJson.JsonObject _Json = new SimpleJson.JsonObject ();
			_Json = (SimpleJson.JsonObject)((System.Object[])(data.Json.args))[0];
			
			// Enter, close and auth for guild edit mode come back as three separate events.
			// Nothing here keeps track of whether edit mode is active.
			callFunc(SocketNetStatus.Data_Back,Convert.ToInt32(ProtocolJson["C_GUILD_EDIT_ENTER_RET"]),ref _Json);
		});

		//关闭公会编辑状态
		axisSocket.On(ProtocolJson["C_GUILD_EDIT_CLOSE_RET"].ToString(), (data) => {
			SimpleJson.JsonObject _Json = new SimpleJson.JsonObject ();
			_Json = (SimpleJson.JsonObject)((System.Object[])(data.Json.args))[0];
			
			// The close reply is not checked against a previous enter reply; each event is
			// forwarded on its own.
			callFunc(SocketNetStatus.Data_Back,Convert.ToInt32(ProtocolJson["C_GUILD_EDIT_CLOSE_RET"]),ref _Json);
		});

		//进入公会编辑状态认证
		axisSocket.On(ProtocolJson["C_GUILD_EDIT_AUTH_RET"].ToString(), (data) => {
			SimpleJson.JsonObject _Json = new SimpleJson.JsonObject ();
			_Json = (SimpleJson.JsonObject)((System.Object[])(data.Json.args))[0];
			
			// The edit auth reply is dispatched under its own id, independent of the enter and
			// close replies above.
			callFunc(SocketNetStatus.Data_Back,Convert.ToInt32(ProtocolJson["C_GUILD_EDIT_AUTH_RET"]),ref _Json);
		});

		//公会管理工人信息载入
		axisSocket.On(ProtocolJson["C_GUILD_LOAD_MGR_INFO_RET"].ToString(), (data) => {
			SimpleJson.JsonObject _Json = new SimpleJson.JsonObject ();
			_Json = (SimpleJson.JsonObject)((System.Object[])(data.Json.args))[0];
			
			// The manager info and inner info loads are separate events and ids, so each load
			// result reaches callFunc separately.
			callFunc(SocketNetStatus.Data_Back,Convert.ToInt32(ProtocolJson["C_GUILD_LOAD_MGR_INFO_RET"]),ref _Json);
		});

		//公会管理内部信息载入
		axisSocket.On(ProtocolJson["C_GUILD_LOAD_IN_INFO_RET"].ToString(), (data) => {
			SimpleJson.JsonObject _Json = new SimpleJson.JsonObject ();
			_Json = (SimpleJson.JsonObject)((System.Object[])(data.Json.args))[0];
			
			// Same extraction as the manager info load above; only the table entry differs.
			callFunc(SocketNetStatus.Data_Back,Convert.ToInt32(ProtocolJson["C_GUILD_LOAD_IN_INFO_RET"]),ref _Json);
		});

		//公告信息
		axisSocket.On(ProtocolJson["C_GUILD_LOAD_BOARD_RET"].ToString(), (data) => {
			SimpleJson.JsonObject _Json = new SimpleJson.JsonObject ();
			_Json = (SimpleJson.JsonObject)((System.Object[])(data.Json.args))[0];
			
			// The board load reply is forwarded as received, under C_GUILD_LOAD_BOARD_RET.
			callFunc(SocketNetStatus.Data_Back,Convert.ToInt32(ProtocolJson["C_GUILD_LOAD_BOARD_RET"]),ref _Json);
		});

		//公会宣言提交
		axisSocket.On(ProtocolJson["C_GUILD_REG_BOARD_RET"].ToString(), (data) => {
			SimpleJson.JsonObject _Json = new SimpleJson.JsonObject ();
			_Json = (SimpleJson.JsonObject)((System.Object[])(data.Json.args))[0];
			
			// Posting the board and loading it are distinct ids, so callFunc can tell a post
			// result from a fresh load.
			callFunc(SocketNetStatus.Data_Back,Convert.ToInt32(ProtocolJson["C_GUILD_REG_BOARD_RET"]),ref _Json);
		});

		//搜寻物品提交
		axisSocket.On(ProtocolJson["C_GUILD_REG_SUPPORT_RET"].ToString(), (data) => {
			SimpleJson.JsonObject _Json = new SimpleJson.JsonObject ();
			_Json = (SimpleJson.JsonObject)((System.Object[])(data.Json.args))[0];
			
			// Registering and returning support items come back as separate events, each forwarded
			// under its own id.
			callFunc(SocketNetStatus.Data_Back,Convert.ToInt32(ProtocolJson["C_GUILD_REG_SUPPORT_RET"]),ref _Json);
		});

		//返回搜寻物品
		axisSocket.On(ProtocolJson["C_GUILD_BACK_SUPPORT_RET"].ToString(), (data) => {
			SimpleJson.JsonObject _Json = new SimpleJson.JsonObject ();
			_Json = (SimpleJson.JsonObject)((System.Object[])(data.Json.args))[0];
			
			// The return reply uses the shared extraction; nothing in this method pairs it with
			// the earlier register reply.
			callFunc(SocketNetStatus.Data_Back,Convert.ToInt32(ProtocolJson["C_GUILD_BACK_SUPPORT_RET"]),ref _Json);
		});

		//工作区注册工人
		axisSocket.On(ProtocolJson["C_GUILD_REG_WORKER_RET"].ToString(), (data) => {
			SimpleJson.JsonObject _Json = new SimpleJson.JsonObject ();
			_Json = (SimpleJson.JsonObject)((System.Object[])(data.Json.args))[0];
			
			// The worker replies for register, revive, convert to exp and state each reach
			// callFunc under their own C_GUILD_ entries.
			callFunc(SocketNetStatus.Data_Back,Convert.ToInt32(ProtocolJson["C_GUILD_REG_WORKER_RET"]),ref _Json);
		});

		//工作区复活工人
		axisSocket.On(ProtocolJson["C_GUILD_REVIVE_WORKER_RET"].ToString(), (data) => {
			SimpleJson.JsonObject _Json = new SimpleJson.JsonObject ();
			_Json = (SimpleJson.JsonObject)((System.Object[])(data.Json.args))[0];
			
			// The revive reply is forwarded unchanged; worker state lives only in the payload
			// here.
			callFunc(SocketNetStatus.Data_Back,Convert.ToInt32(ProtocolJson["C_GUILD_REVIVE_WORKER_RET"]),ref _Json);
		});

		//工作区兑换经验
		axisSocket.On(ProtocolJson["C_GUILD_TO_EXP_WORKER_RET"].ToString(), (data) => {
			SimpleJson.JsonObject _Json = new SimpleJson.JsonObject ();
			_Json = (SimpleJson.JsonObject)((System.Object[])(data.Json.args))[0];
			
			// The exp conversion reply takes the same path as the other worker replies.
			callFunc(SocketNetStatus.Data_Back,Convert.ToInt32(ProtocolJson["C_GUILD_TO_EXP_WORKER_RET"]),ref _Json);
		});

		//工作区基地列表
		axisSocket.On(ProtocolJson["C_GUILD_BASE_LIST_RET"].ToString(), (data) => {
			SimpleJson.JsonObject _Json = new SimpleJson.JsonObject ();
			_Json = (SimpleJson.JsonObject)((System.Object[])(data.Json.args))[0];
			
			// The base list reply is forwarded whole; this method stores no list of bases.
			callFunc(SocketNetStatus.Data_Back,Convert.ToInt32(ProtocolJson["C_GUILD_BASE_LIST_RET"]),ref _Json);
		});

		//工作区收集资源
		axisSocket.On(ProtocolJson["C_GUILD_BASE_HARVEST_RET"].ToString(), (data) => {
			SimpleJson.JsonObject _Json = new SimpleJson.JsonObject ();
			_Json = (SimpleJson.JsonObject)((System.Object[])(data.Json.args))[0];
			
			// The harvest reply goes through the first-argument cast; resource amounts stay inside
			// the payload.
			callFunc(SocketNetStatus.Data_Back,Convert.ToInt32(ProtocolJson["C_GUILD_BASE_HARVEST_RET"]),ref _Json);
		});

		//工作区工人状态
		axisSocket.On(ProtocolJson["C_GUILD_WORKER_STATE_RET"].ToString(), (data) => {
			SimpleJson.JsonObject _Json = new SimpleJson.JsonObject ();
			_Json = (SimpleJson.JsonObject)((System.Object[])(data.Json.args))[0];
			
			// The worker state reply is dispatched each time it arrives, with no deduplication
			// here.
			callFunc(SocketNetStatus.Data_Back,Convert.ToInt32(ProtocolJson["C_GUILD_WORKER_STATE_RET"]),ref _Json);
		});

		//可协助玩家列表
		axisSocket.On(ProtocolJson["C_GUILD_SUPPORT_LIST_RET"].ToString(), (data) => {
			SimpleJson.JsonObject _Json = new SimpleJson.JsonObject ();
			_Json = (SimpleJson.JsonObject)((System.Object[])(data.Json.args))[0];
			
			// The guild support list is a separate id from C_USER_SUPPORT_LIST_RET above, so the
			// two lists never share one callFunc call.
			callFunc(SocketNetStatus.Data_Back,Convert.ToInt32(ProtocolJson["C_GUILD_SUPPORT_LIST_RET"]),ref _Json);
		});

		//使用协助者
		axisSocket.On(ProtocolJson["C_GUILD_SUPPORT_USE_RET"].ToString(), (data) => {
			SimpleJson.JsonObject _Json = new SimpleJson.JsonObject ();
			_Json = (SimpleJson.JsonObject)((System.Object[])(data.Json.args))[0];
			
			// The support use reply is forwarded as-is; choosing a helper is not recorded in this
			// method.
			callFunc(SocketNetStatus.Data_Back,Convert.ToInt32(ProtocolJson["C_GUILD_SUPPORT_USE_RET"]),ref _Json);
		});

		//协助共享
		axisSocket.On(ProtocolJson["C_GUILD_SUPPORT_STATE_RET"].ToString(), (data) => {
			SimpleJson.JsonObject _Json = new SimpleJson.JsonObject ();
			_Json = (SimpleJson.JsonObject)((System.Object[])(data.Json.args))[0];
			
			// The support state reply follows the standard dispatch under
			// C_GUILD_SUPPORT_STATE_RET.
			callFunc(SocketNetStatus.Data_Back,Convert.ToInt32(ProtocolJson["C_GUILD_SUPPORT_STATE_RET"]),ref _Json);
		});

		//产生邀请码
		axisSocket.On(ProtocolJson["C_GUILD_GEN_CODE_RET"].ToString(), (data) => {
			SimpleJson.JsonObject _Json = new SimpleJson.JsonObject ();
			_Json = (SimpleJson.JsonObject)((System.Object[])(data.Json.args))[0];
			
			// Generating and viewing a code are different events; callFunc receives the generate
			// result under C_GUILD_GEN_CODE_RET.
			callFunc(SocketNetStatus.Data_Back,Convert.ToInt32(ProtocolJson["C_GUILD_GEN_CODE_RET"]),ref _Json);
		});

		//邀请码加入公会
		axisSocket.On(ProtocolJson["C_GUILD_JOIN_WITH_CODE_RET"].ToString(), (data) => {
			SimpleJson.JsonObject _Json = new SimpleJson.JsonObject ();
			_Json = (SimpleJson.JsonObject)((System.Object[])(data.Json.args))[0];
			
			// Joining with a code is a separate event from the plain join above and does not run
			// the extra logging branch.
			callFunc(SocketNetStatus.Data_Back,Convert.ToInt32(ProtocolJson["C_GUILD_JOIN_WITH_CODE_RET"]),ref _Json);
		});

		//查看组队码
		axisSocket.On(ProtocolJson["C_GUILD_VIEW_CODE_RET"].ToString(), (data) => {
			SimpleJson.JsonObject _Json = new SimpleJson.JsonObject ();
			_Json = (SimpleJson.JsonObject)((System.Object[])(data.Json.args))[0];
			
			// The view code reply is forwarded unchanged under its own id.
			callFunc(SocketNetStatus.Data_Back,Convert.ToInt32(ProtocolJson["C_GUILD_VIEW_CODE_RET"]),ref _Json);
		});

		//基本信息更新
		axisSocket.On(ProtocolJson["C_GUILD_INFO_UPDATE_RET"].ToString(), (data) => {
			SimpleJson.JsonObject _Json = new SimpleJson.JsonObject ();
			_Json = (SimpleJson.JsonObject)((System.Object[])(data.Json.args))[0];
			
			// The info update reply uses the shared extraction and dispatch.
			callFunc(SocketNetStatus.Data_Back,Convert.ToInt32(ProtocolJson["C_GUILD_INFO_UPDATE_RET"]),ref _Json);
		});

		//成员列表
		axisSocket.On(ProtocolJson["C_GUILD_MEMBER_CHECK_RET"].ToString(), (data) => {
			SimpleJson.JsonObject _Json = new SimpleJson.JsonObject ();
			_Json = (SimpleJson.JsonObject)((System.Object[])(data.Json.args))[0];
			
			// The member check reply is the last guild handler and is forwarded like the rest.
			callFunc(SocketNetStatus.Data_Back,Convert.ToInt32(ProtocolJson["C_GUILD_MEMBER_CHECK_RET"]),ref _Json);
		});
		#endregion
		#region 教程专用
		//教程战斗返回
		axisSocket.On(ProtocolJson["C_TUTE_RESULT_RET"].ToString(), (data) => {
			SimpleJson.JsonObject _Json = new SimpleJson.JsonObject ();
			// Tutorial replies go through the same casts; a tutorial reply that fails to cast
			// stops before callFunc, just as any other reply would.
			_Json = (SimpleJson.JsonObject)((System.Object[])(data.Json.args))[0];
			
			// The tutorial battle result is keyed to C_TUTE_RESULT_RET, separate from the stage
			// result id, so callFunc can treat the two differently.
			callFunc(SocketNetStatus.Data_Back,Convert.ToInt32(ProtocolJson["C_TUTE_RESULT_RET"]),ref _Json);
		});
		
		//重置玩家数据
		axisSocket.On(ProtocolJson["C_RESET_USER_DATA_RET"].ToString(), (data) => {
			SimpleJson.JsonObject _Json = new SimpleJson.JsonObject ();
			_Json = (SimpleJson.JsonObject)((System.Object[])(data.Json.args))[0];
			
			// The user data reset reply only forwards the payload; no local data is reset in this
			// method.
			callFunc(SocketNetStatus.Data_Back,Convert.ToInt32(ProtocolJson["C_RESET_USER_DATA_RET"]),ref _Json);
		});
		
		//点评记录
		axisSocket.On(ProtocolJson["C_REVIEW_HISTORY_RET"].ToString(), (data) => {
			SimpleJson.JsonObject _Json = new SimpleJson.JsonObject ();
			_Json = (SimpleJson.JsonObject)((System.Object[])(data.Json.args))[0];
			
			// The review history reply is dispatched like the others under C_REVIEW_HISTORY_RET.
			callFunc(SocketNetStatus.Data_Back,Convert.ToInt32(ProtocolJson["C_REVIEW_HISTORY_RET"]),ref _Json);
		});
		
		//教程检查
		axisSocket.On(ProtocolJson["C_INSPECTION_CHECK_RET"].ToString(), (data) => {
			SimpleJson.JsonObject _Json = new SimpleJson.JsonObject ();
			_Json = (SimpleJson.JsonObject)((System.Object[])(data.Json.args))[0];
			
			// The inspection check reply is the last tutorial handler and uses the standard
			// extraction.
			callFunc(SocketNetStatus.Data_Back,Convert.ToInt32(ProtocolJson["C_INSPECTION_CHECK_RET"]),ref _Json);
		});
		#endregion
		#region CPVP
		//竞技场搜索
		axisSocket.On(ProtocolJson["C_PVP_SEARCH_RET"].ToString(), (data) => {
			SimpleJson.JsonObject _Json = new SimpleJson.JsonObject ();
			// PvP replies each have their own entry; the search reply reaches callFunc under
			// C_PVP_SEARCH_RET.
			_Json = (SimpleJson.JsonObject)((System.Object[])(data.Json.args))[0];
			
			// A search reply with no opponents is still a JsonObject and still reaches callFunc;
			// emptiness is judged only from the payload.
			callFunc(SocketNetStatus.Data_Back,Convert.ToInt32(ProtocolJson["C_PVP_SEARCH_RET"]),ref _Json);
		});
		
		//竞技场开始
		axisSocket.On(ProtocolJson["C_PVP_BATTLE_PART_START_RET"].ToString(), (data) => {
			SimpleJson.JsonObject _Json = new SimpleJson.JsonObject ();
			_Json = (SimpleJson.JsonObject)((System.Object[])(data.Json.args))[0];
			
			// Battle start and battle result are separate ids, and no pairing between them is
			// enforced here.
			callFunc(SocketNetStatus.Data_Back,Convert.ToInt32(ProtocolJson["C_PVP_BATTLE_PART_START_RET"]),ref _Json);
		});
		
		//竞技场战斗记录
		axisSocket.On(ProtocolJson["C_PVP_BATTLE_PART_RESULT_RET"].ToString(), (data) => {
			SimpleJson.JsonObject _Json = new SimpleJson.JsonObject ();
			_Json = (SimpleJson.JsonObject)((System.Object[])(data.Json.args))[0];
			
			// The result reply is forwarded whole, under C_PVP_BATTLE_PART_RESULT_RET.
			callFunc(SocketNetStatus.Data_Back,Convert.ToInt32(ProtocolJson["C_PVP_BATTLE_PART_RESULT_RET"]),ref _Json);
		});
		
		//竞技场状态请求
		axisSocket.On(ProtocolJson["C_PVP_MY_STATE_RET"].ToString(), (data) => {
			SimpleJson.JsonObject _Json = new SimpleJson.JsonObject ();
			_Json = (SimpleJson.JsonObject)((System.Object[])(data.Json.args))[0];
			
			// The state reply is dispatched each time it arrives, with no caching in this class.
			callFunc(SocketNetStatus.Data_Back,Convert.ToInt32(ProtocolJson["C_PVP_MY_STATE_RET"]),ref _Json);
		});
		
		//开战前宝箱打开
		axisSocket.On(ProtocolJson["C_PVP_BOX_OPEN_RET"].ToString(), (data) => {
			SimpleJson.JsonObject _Json = new SimpleJson.JsonObject ();
			_Json = (SimpleJson.JsonObject)((System.Object[])(data.Json.args))[0];
			
			// The box open reply uses the same extraction as every other PvP reply.
			callFunc(SocketNetStatus.Data_Back,Convert.ToInt32(ProtocolJson["C_PVP_BOX_OPEN_RET"]),ref _Json);
		});
		
		//获取竞技场历史
		axisSocket.On(ProtocolJson["C_PVP_GET_HISTORY_RET"].ToString(), (data) => {
			SimpleJson.JsonObject _Json = new SimpleJson.JsonObject ();
			_Json = (SimpleJson.JsonObject)((System.Object[])(data.Json.args))[0];
			
			// The history reply is handed on unchanged under C_PVP_GET_HISTORY_RET.
			callFunc(SocketNetStatus.Data_Back,Convert.ToInt32(ProtocolJson["C_PVP_GET_HISTORY_RET"]),ref _Json);
		});
		
		//获取玩家排名
		axisSocket.On(ProtocolJson["C_PVP_GET_MY_RANK_RET"].ToString(), (data) => {
			SimpleJson.JsonObject _Json = new SimpleJson.JsonObject ();
			_Json = (SimpleJson.JsonObject)((System.Object[])(data.Json.args))[0];
			
			// Personal rank and the two rank lists below are three distinct ids.
			callFunc(SocketNetStatus.Data_Back,Convert.ToInt32(ProtocolJson["C_PVP_GET_MY_RANK_RET"]),ref _Json);
		});
		
		//获取总榜竞技场排名列表
		axisSocket.On(ProtocolJson["C_PVP_GET_TOTAL_RANK_LIST_RET"].ToString(), (data) => {
			SimpleJson.JsonObject _Json = new SimpleJson.JsonObject ();
			_Json = (SimpleJson.JsonObject)((System.Object[])(data.Json.args))[0];
			
			// The total rank list is forwarded whole; any paging is left to the payload.
			callFunc(SocketNetStatus.Data_Back,Convert.ToInt32(ProtocolJson["C_PVP_GET_TOTAL_RANK_LIST_RET"]),ref _Json);
		});
		
		//获取联赛竞技场排名列表
		axisSocket.On(ProtocolJson["C_PVP_GET_LEAGUE_RANK_LIST_RET"].ToString(), (data) => {
			SimpleJson.JsonObject _Json = new SimpleJson.JsonObject ();
			_Json = (SimpleJson.JsonObject)((System.Object[])(data.Json.args))[0];
			
			// The league rank list differs from the total list above only in the entry it is keyed
			// to.
			callFunc(SocketNetStatus.Data_Back,Convert.ToInt32(ProtocolJson["C_PVP_GET_LEAGUE_RANK_LIST_RET"]),ref _Json);
		});

		//竞技场检查
		axisSocket.On(ProtocolJson["C_PVP_CHECK_RET"].ToString(), (data) => {
			SimpleJson.JsonObject _Json = new SimpleJson.JsonObject ();
			_Json = (SimpleJson.JsonObject)((System.Object[])(data.Json.args))[0];
			
			// The PvP check reply is the last of its group and follows the standard dispatch.
			callFunc(SocketNetStatus.Data_Back,Convert.ToInt32(ProtocolJson["C_PVP_CHECK_RET"]),ref _Json);
		});
		
		#endregion
		#region DEFWAR
		//防守战开始
		axisSocket.On(ProtocolJson["C_DEFWAR_START_RET"].ToString(), (data) => {
			SimpleJson.JsonObject _Json = new SimpleJson.JsonObject ();
			_Json = (SimpleJson.JsonObject)((System.Object[])(data.Json.args))[0];
			
			// Defence war replies follow the shared pattern; the start reply is forwarded under
			// C_DEFWAR_START_RET.
			callFunc(SocketNetStatus.Data_Back,Convert.ToInt32(ProtocolJson["C_DEFWAR_START_RET"]),ref _Json);
		});
		
		//防守战搜索/查看状态
		axisSocket.On(ProtocolJson["C_DEFWAR_SEARCH_RET"].ToString(), (data) => {
			SimpleJson.JsonObject _Json = new SimpleJson.JsonObject ();
			_Json = (SimpleJson.JsonObject)((System.Object[])(data.Json.args))[0];
			
			// The search reply is forwarded unchanged; nothing in this method tracks the current
			// wave.
			callFunc(SocketNetStatus.Data_Back,Convert.ToInt32(ProtocolJson["C_DEFWAR_SEARCH_RET"]),ref _Json);
		});
		
		//防守战请求指定波次信息
		axisSocket.On(ProtocolJson["C_DEFWAR_LOAD_WAVE_RET"].ToString(), (data) => {
			SimpleJson.JsonObject _Json = new SimpleJson.JsonObject ();
			_Json = (SimpleJson.JsonObject)((System.Object[])(data.Json.args))[0];
			
			// Each wave load reply is a separate event, so loading several waves produces several
			// callFunc calls.
			callFunc(SocketNetStatus.Data_Back,Convert.ToInt32(ProtocolJson["C_DEFWAR_LOAD_WAVE_RET"]),ref _Json);
		});
		
		//防守战通关确认
		axisSocket.On(ProtocolJson["C_DEFWAR_CLEAR_RET"].ToString(), (data) => {
			SimpleJson.JsonObject _Json = new SimpleJson.JsonObject ();
			_Json = (SimpleJson.JsonObject)((System.Object[])(data.Json.args))[0];
			
			// The clear reply is not checked against earlier wave loads here.
			callFunc(SocketNetStatus.Data_Back,Convert.ToInt32(ProtocolJson["C_DEFWAR_CLEAR_RET"]),ref _Json);
		});
		
		//防守战状态查询
		axisSocket.On(ProtocolJson["C_DEFWAR_STATE_RET"].ToString(), (data) => {
			SimpleJson.JsonObject _Json = new SimpleJson.JsonObject ();
			_Json = (SimpleJson.JsonObject)((System.Object[])(data.Json.args))[0];
			
			// The state query reply is dispatched like the others, under C_DEFWAR_STATE_RET.
			callFunc(SocketNetStatus.Data_Back,Convert.ToInt32(ProtocolJson["C_DEFWAR_STATE_RET"]),ref _Json);
		});
		#endregion
		#region 联合讨伐

		// The C_ALLBAT_ handlers register nine events in the same way as the rest, each keyed by
		// its own ProtocolJson entry.
		axisSocket.On(ProtocolJson["C_ALLBAT_CHECK_RET"].ToString(), (data) => {
			SimpleJson.JsonObject _Json = new SimpleJson.JsonObject ();
			_Json = (SimpleJson.JsonObject)((System.Object[])(data.Json.args))[0];
			
			callFunc(SocketNetStatus.Data_Back,Convert.ToInt32(ProtocolJson["C_ALLBAT_CHECK_RET"]),ref _Json);
		});
		// The list reply is forwarded under C_ALLBAT_LIST_RET with Data_Back, independent of the
		// check reply above.
		axisSocket.On(ProtocolJson["C_ALLBAT_LIST_RET"].ToString(), (data) => {
			SimpleJson.JsonObject _Json = new SimpleJson.JsonObject ();
			_Json = (SimpleJson.JsonObject)((System.Object[])(data.Json.args))[0];
			
			callFunc(SocketNetStatus.Data_Back,Convert.ToInt32(ProtocolJson["C_ALLBAT_LIST_RET"]),ref _Json);
		});
		// C_ALLBAT_EXE_RET and C_ALLBAT_EXE_CHECK_RET are separate entries, so the two results
		// reach callFunc under different ids.
		axisSocket.On(ProtocolJson["C_ALLBAT_EXE_RET"].ToString(), (data) => {
			SimpleJson.JsonObject _Json = new SimpleJson.JsonObject ();
			_Json = (SimpleJson.JsonObject)((System.Object[])(data.Json.args))[0];
			
			callFunc(SocketNetStatus.Data_Back,Convert.ToInt32(ProtocolJson["C_ALLBAT_EXE_RET"]),ref _Json);
		});
		// The C_ALLBAT_CLEAR_RW_RET reply uses the standard first-argument extraction.
		axisSocket.On(ProtocolJson["C_ALLBAT_CLEAR_RW_RET"].ToString(), (data) => {
			SimpleJson.JsonObject _Json = new SimpleJson.JsonObject ();
			_Json = (SimpleJson.JsonObject)((System.Object[])(data.Json.args))[0];
			
			callFunc(SocketNetStatus.Data_Back,Convert.ToInt32(ProtocolJson["C_ALLBAT_CLEAR_RW_RET"]),ref _Json);
		});
		// The helper list reply is forwarded whole; no helper data is kept by this method.
		axisSocket.On(ProtocolJson["C_ALLBAT_HELPER_LIST_RET"].ToString(), (data) => {
			SimpleJson.JsonObject _Json = new SimpleJson.JsonObject ();
			_Json = (SimpleJson.JsonObject)((System.Object[])(data.Json.args))[0];
			
			callFunc(SocketNetStatus.Data_Back,Convert.ToInt32(ProtocolJson["C_ALLBAT_HELPER_LIST_RET"]),ref _Json);
		});
		// The clear confirm reply is its own event and is not linked here to the
		// C_ALLBAT_CLEAR_RW_RET reply.
		axisSocket.On(ProtocolJson["C_ALLBAT_CLEAR_CONFIRM_RET"].ToString(), (data) => {
			SimpleJson.JsonObject _Json = new SimpleJson.JsonObject ();
			_Json = (SimpleJson.JsonObject)((System.Object[])(data.Json.args))[0];
			
			callFunc(SocketNetStatus.Data_Back,Convert.ToInt32(ProtocolJson["C_ALLBAT_CLEAR_CONFIRM_RET"]),ref _Json);
		});
		// The history and per-user history replies are separate ids and never share one callFunc
		// call.
		axisSocket.On(ProtocolJson["C_ALLBAT_HISTORY_RET"].ToString(), (data) => {
			SimpleJson.JsonObject _Json = new SimpleJson.JsonObject ();
			_Json = (SimpleJson.JsonObject)((System.Object[])(data.Json.args))[0];
			
			callFunc(SocketNetStatus.Data_Back,Convert.ToInt32(ProtocolJson["C_ALLBAT_HISTORY_RET"]),ref _Json);
		});
		// Same extraction as the history reply above; only the C_ALLBAT_HISTORY_USER_RET entry
		// differs.
		axisSocket.On(ProtocolJson["C_ALLBAT_HISTORY_USER_RET"].ToString(), (data) => {
			SimpleJson.JsonObject _Json = new SimpleJson.JsonObject ();
			_Json = (SimpleJson.JsonObject)((System.Object[])(data.Json.args))[0];
			
			callFunc(SocketNetStatus.Data_Back,Convert.ToInt32(ProtocolJson["C_ALLBAT_HISTORY_USER_RET"]),ref _Json);
		});
		// The exe check reply is the last in its group and is dispatched under its own id.
		axisSocket.On(ProtocolJson["C_ALLBAT_EXE_CHECK_RET"].ToString(), (data) => {
			SimpleJson.JsonObject _Json = new SimpleJson.JsonObject ();
			_Json = (SimpleJson.JsonObject)((System.Object[])(data.Json.args))[0];
			
			callFunc(SocketNetStatus.Data_Back,Convert.ToInt32(ProtocolJson["C_ALLBAT_EXE_CHECK_RET"]),ref _Json);
		});

		#endregion
		#region 公会战相关
		//公会战报名
		axisSocket.On(ProtocolJson["C_GUILDWAR_REG_RET"].ToString(), (data) => {
			SimpleJson.JsonObject _Json = new SimpleJson.JsonObject ();
			// Guild war replies follow the shared pattern; registration comes back under
			// C_GUILDWAR_REG_RET.
			_Json = (SimpleJson.JsonObject)((System.Object[])(data.Json.args))[0];
			
			callFunc(SocketNetStatus.Data_Back,Convert.ToInt32(ProtocolJson["C_GUILDWAR_REG_RET"]),ref _Json);
		});
		
		//公会战状态查询
		axisSocket.On(ProtocolJson["C_GUILDWAR_STATE_RET"].ToString(), (data) => {
			SimpleJson.JsonObject _Json = new SimpleJson.JsonObject ();
			_Json = (SimpleJson.JsonObject)((System.Object[])(data.Json.args))[0];
			
			// The state reply is forwarded each time it arrives; this method does not hold guild
			// war state.
			callFunc(SocketNetStatus.Data_Back,Convert.ToInt32(ProtocolJson["C_GUILDWAR_STATE_RET"]),ref _Json);
		});
		
		//战斗开始
		axisSocket.On(ProtocolJson["C_GUILDWAR_BATTLE_START_RET"].ToString(), (data) => {
			SimpleJson.JsonObject _Json = new SimpleJson.JsonObject ();
			_Json = (SimpleJson.JsonObject)((System.Object[])(data.Json.args))[0];
			
			// Battle start and result are independent events; nothing here requires them to arrive
			// in order.
			callFunc(SocketNetStatus.Data_Back,Convert.ToInt32(ProtocolJson["C_GUILDWAR_BATTLE_START_RET"]),ref _Json);
		});
		
		//战斗结果
		axisSocket.On(ProtocolJson["C_GUILDWAR_BATTLE_RESULT_RET"].ToString(), (data) => {
			SimpleJson.JsonObject _Json = new SimpleJson.JsonObject ();
			_Json = (SimpleJson.JsonObject)((System.Object[])(data.Json.args))[0];
			
			// The result reply is handed on unchanged under C_GUILDWAR_BATTLE_RESULT_RET.
			callFunc(SocketNetStatus.Data_Back,Convert.ToInt32(ProtocolJson["C_GUILDWAR_BATTLE_RESULT_RET"]),ref _Json);
		});
		
		//公会战相关
		axisSocket.On(ProtocolJson["C_GUILDWAR_SCORE_LIST_RET"].ToString(), (data) => {
			SimpleJson.JsonObject _Json = new SimpleJson.JsonObject ();
			_Json = (SimpleJson.JsonObject)((System.Object[])(data.Json.args))[0];
			
			// The score list reply uses the standard extraction and dispatch.
			callFunc(SocketNetStatus.Data_Back,Convert.ToInt32(ProtocolJson["C_GUILDWAR_SCORE_LIST_RET"]),ref _Json);
		});
		
		//公会战我的状态
		axisSocket.On(ProtocolJson["C_GUILDWAR_MY_STATE_RET"].ToString(), (data) => {
			SimpleJson.JsonObject _Json = new SimpleJson.JsonObject ();
			_Json = (SimpleJson.JsonObject)((System.Object[])(data.Json.args))[0];
			
			// The my-state reply is the last guild war handler and is keyed to
			// C_GUILDWAR_MY_STATE_RET.
			callFunc(SocketNetStatus.Data_Back,Convert.ToInt32(ProtocolJson["C_GUILDWAR_MY_STATE_RET"]),ref _Json);
		});
		#endregion
		#region 任务相关
		//基本任务状态请求
		axisSocket.On(ProtocolJson["C_BASIC_QUEST_STATE_RET"].ToString(), (data) => {
			SimpleJson.JsonObject _Json = new SimpleJson.JsonObject ();
			_Json = (SimpleJson.JsonObject)((System.Object[])(data.Json.args))[0];
			
			// Basic quest state and reward replies are separate ids, and they are also separate
			// from the daily quest ids above.
			callFunc(SocketNetStatus.Data_Back,Convert.ToInt32(ProtocolJson["C_BASIC_QUEST_STATE_RET"]),ref _Json);
		});

		//基本任务报酬
		axisSocket.On(ProtocolJson["C_REWARD_BASIC_QUEST_CLEAR_RET"].ToString(), (data) => {
			SimpleJson.JsonObject _Json = new SimpleJson.JsonObject ();
			_Json = (SimpleJson.JsonObject)((System.Object[])(data.Json.args))[0];
			
			// The reward reply is forwarded whole; reward amounts stay inside the payload.
			callFunc(SocketNetStatus.Data_Back,Convert.ToInt32(ProtocolJson["C_REWARD_BASIC_QUEST_CLEAR_RET"]),ref _Json);
		});
		#endregion
		#region 杂项
		//服务器消息
		axisSocket.On(ProtocolJson["C_NOTI_GET_TXT_RET"].ToString(), (data) => {
			SimpleJson.JsonObject _Json = new SimpleJson.JsonObject ();
			_Json = (SimpleJson.JsonObject)((System.Object[])(data.Json.args))[0];
			
			// Text and message notice replies are separate events, each dispatched under its own
			// C_NOTI_ entry.
			callFunc(SocketNetStatus.Data_Back,Convert.ToInt32(ProtocolJson["C_NOTI_GET_TXT_RET"]),ref _Json);
		});

		//新的公告
		axisSocket.On(ProtocolJson["C_NOTI_GET_MSG_RET"].ToString(), (data) => {
			SimpleJson.JsonObject _Json = new SimpleJson.JsonObject ();
			_Json = (SimpleJson.JsonObject)((System.Object[])(data.Json.args))[0];
			
			// The new notice reply uses the same first-argument extraction as the rest.
			callFunc(SocketNetStatus.Data_Back,Convert.ToInt32(ProtocolJson["C_NOTI_GET_MSG_RET"]),ref _Json);
		});

		//活动领取
		axisSocket.On(ProtocolJson["C_PREMIUM_GET_TODAY_RET"].ToString(), (data) => {
			SimpleJson.JsonObject _Json = new SimpleJson.JsonObject ();
			_Json = (SimpleJson.JsonObject)((System.Object[])(data.Json.args))[0];
			
			// The premium reply is forwarded unchanged under C_PREMIUM_GET_TODAY_RET.
			callFunc(SocketNetStatus.Data_Back,Convert.ToInt32(ProtocolJson["C_PREMIUM_GET_TODAY_RET"]),ref _Json);
		});

		//iOS 充值
		axisSocket.On(ProtocolJson["C_INAPP_BILL_APPLE_RET"].ToString(), (data) => {
			SimpleJson.JsonObject _Json = new SimpleJson.JsonObject ();
			_Json = (SimpleJson.JsonObject)((System.Object[])(data.Json.args))[0];
			
			// The purchase reply for each store platform has its own event and id. The JsonObject
			// passed on is the server's first argument as received, with no field checks in this
			// method.
			callFunc(SocketNetStatus.Data_Back,Convert.ToInt32(ProtocolJson["C_INAPP_BILL_APPLE_RET"]),ref _Json);
		});

		//Android充值
		axisSocket.On(ProtocolJson["C_INAPP_BILL_GOOGLE_RET"].ToString(), (data) => {
			SimpleJson.JsonObject _Json = new SimpleJson.JsonObject ();
			_Json = (SimpleJson.JsonObject)((System.Object[])(data.Json.args))[0];
			
			// Same handling as the Apple billing reply above; only the C_INAPP_BILL_GOOGLE_RET
			// entry differs.
			callFunc(SocketNetStatus.Data_Back,Convert.ToInt32(ProtocolJson["C_INAPP_BILL_GOOGLE_RET"]),ref _Json);
		});
		
		//生成订单请求
		axisSocket.On(ProtocolJson["C_INAPP_PAYLOAD_PUBLISH_RET"].ToString(), (data) => {
			SimpleJson.JsonObject _Json = new SimpleJson.JsonObject ();
			_Json = (SimpleJson.JsonObject)((System.Object[])(data.Json.args))[0];
			
			// Publish and verify replies are two separate ids. callFunc gets them as distinct
			// results, and no order between them is enforced here.
			callFunc(SocketNetStatus.Data_Back,Convert.ToInt32(ProtocolJson["C_INAPP_PAYLOAD_PUBLISH_RET"]),ref _Json);
		});

		//验证订单
		axisSocket.On(ProtocolJson["C_INAPP_PAYLOAD_VERIFY_RET"].ToString(), (data) => {
			SimpleJson.JsonObject _Json = new SimpleJson.JsonObject ();
			_Json = (SimpleJson.JsonObject)((System.Object[])(data.Json.args))[0];
			
			// The verify reply is the last protocol handler registered. It reaches callFunc the
			// same way as every other reply.
			callFunc(SocketNetStatus.Data_Back,Convert.ToInt32(ProtocolJson["C_INAPP_PAYLOAD_VERIFY_RET"]),ref _Json);
		});
		#endregion
		// Reached only if every registration above completed without an exception, so a true value
		// means the full handler set is in place.
		regCallFunc = true;
	}
	#endregion
}
