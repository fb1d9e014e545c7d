/*
 * Sends game requests over axisSocket and handles the matching server replies for team setup,
 * stage start and result, discovery areas, daily training, control stages, support lists, review
 * history and gacha. Each Send method stores the protocol name in currProtocol, sets state to
 * SENDED, and emits one of three payloads: JSON text passed through JsonEncrypt and wrapped in
 * ss<string>, an empty sr, or an su<int,int> pair. Each reply handler reads "ret" or other fields,
 * copies values into shared fields such as userData, userProperty and the discovery, training and
 * control arrays, and sets showPopupNum to signal the UI. When started with type 0, the handlers
 * chain requests: discovery record, day-training state, day-training record, control state,
 * control record, then the mail check. Fields such as setTeamType, useType, discoverType and
 * mTrainNetType are written on the send side and read by the reply handler, so they must stay
 * unchanged until that reply is handled.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using JsonFx.Json;
using SimpleJson;

public partial class NetServiceMgr : MonoSingleton<NetServiceMgr>
{
	public void SendSetTeam(int mSlot, int mType )
	{	
		// The server numbers team slots from one, so mSlot 0 is sent as tSlot 1; tSlot is taken
		// before mSlot is advanced below.
		int tSlot = mSlot + 1 ;
		// Remembered so GetTeamSetAuth can pick the follow-up step when the reply arrives.
		setTeamType = mType;
		
		currProtocol = "C_SET_TEAM_INFO";
		state = NET_STATE.SENDED;
		
		JsonObject jobj = new JsonObject();
		jobj.Add ("tSlot", tSlot);
		
		// Types 3 and 4 ignore the deck and send a fixed team: values 1 to 5 in t1..t5 and 0 in
		// t6..t25.
		if(mType == 3 || mType == 4)
		{
            jobj.Add ("t1", 1);
			jobj.Add ("t2", 2);
			jobj.Add ("t3", 3);
			jobj.Add ("t4", 4);
			jobj.Add ("t5", 5);
			jobj.Add ("t6", 0);
			jobj.Add ("t7", 0);
			jobj.Add ("t8", 0);
			jobj.Add ("t9", 0);
			jobj.Add ("t10", 0);
			jobj.Add ("t11", 0);
			jobj.Add ("t12", 0);
			jobj.Add ("t13", 0);
			jobj.Add ("t14", 0);
			jobj.Add ("t15", 0);
			jobj.Add ("t16", 0);
			jobj.Add ("t17", 0);
			jobj.Add ("t18", 0);
			jobj.Add ("t19", 0);
			jobj.Add ("t20", 0);
			jobj.Add ("t21", 0);
			jobj.Add ("t22", 0);
			jobj.Add ("t23", 0);
			jobj.Add ("t24", 0);
			jobj.Add ("t25", 0);
		}
		else
		{
			// Otherwise the 25 fields are read from five consecutive deck rows starting at mSlot,
			// five columns each. For mSlot 2, rows 2 to 6 are read, so characDeckSlot needs at
			// least mSlot+5 rows.
			jobj.Add ("t1", myDeckInfo.characDeckSlot[mSlot, 0]);
			jobj.Add ("t2", myDeckInfo.characDeckSlot[mSlot, 1]);
			jobj.Add ("t3", myDeckInfo.characDeckSlot[mSlot, 2]);
			jobj.Add ("t4", myDeckInfo.characDeckSlot[mSlot, 3]);
			jobj.Add ("t5", myDeckInfo.characDeckSlot[mSlot, 4]);
			// Only the local copy of mSlot moves to the next row; the caller's value and tSlot are
			// unaffected.
			mSlot += 1;
			jobj.Add ("t6", myDeckInfo.characDeckSlot[mSlot, 0]);
			jobj.Add ("t7", myDeckInfo.characDeckSlot[mSlot, 1]);
			jobj.Add ("t8", myDeckInfo.characDeckSlot[mSlot, 2]);
			jobj.Add ("t9", myDeckInfo.characDeckSlot[mSlot, 3]);
			jobj.Add ("t10",myDeckInfo.characDeckSlot[mSlot, 4]);
			mSlot += 1;
			jobj.Add ("t11",myDeckInfo.characDeckSlot[mSlot, 0]);
			jobj.Add ("t12",myDeckInfo.characDeckSlot[mSlot, 1]);
			jobj.Add ("t13",myDeckInfo.characDeckSlot[mSlot, 2]);
			jobj.Add ("t14",myDeckInfo.characDeckSlot[mSlot, 3]);
			jobj.Add ("t15",myDeckInfo.characDeckSlot[mSlot, 4]);
			mSlot += 1;
			jobj.Add ("t16",myDeckInfo.characDeckSlot[mSlot, 0]);
			jobj.Add ("t17",myDeckInfo.characDeckSlot[mSlot, 1]);
			jobj.Add ("t18",myDeckInfo.characDeckSlot[mSlot, 2]);
			jobj.Add ("t19",myDeckInfo.characDeckSlot[mSlot, 3]);
			jobj.Add ("t20",myDeckInfo.characDeckSlot[mSlot, 4]);
			mSlot += 1;
			jobj.Add ("t21",myDeckInfo.characDeckSlot[mSlot, 0]);
			jobj.Add ("t22",myDeckInfo.characDeckSlot[mSlot, 1]);
			jobj.Add ("t23",myDeckInfo.characDeckSlot[mSlot, 2]);
			jobj.Add ("t24",myDeckInfo.characDeckSlot[mSlot, 3]);
			jobj.Add ("t25",myDeckInfo.characDeckSlot[mSlot, 4]);
		}
		
        axisSocket.Emit(Protocol["C_SET_TEAM_INFO"].ToString(), new ss<string>(JsonEncrypt(jobj.ToString())));
	}

	/// <summary>
	/// Only ret 1 is acted on; any other code leaves showPopupNum as it was, so failure raises no
	/// popup flag here.
	/// </summary>
	protected void GetTeamSetAuth(JsonObject data)
	{
		int ret = int.Parse (data ["ret"].ToString());		
		
		if(ret == 1) // success
		{
			if(setTeamType == 0)
			{
				showPopupNum = 10;
			}
			else if(setTeamType == 1)
			{
			    showPopupNum = 11;
			}
			else if(setTeamType == 2)
			{
				// Type 2 raises no popup; it chains straight into the rank request.
				SendPVP_GetMyRank (0);
			}
			else if(setTeamType == 3)
			{
				// Type 3 immediately sends a second set-team request for slot 4 (server tSlot 5)
				// as type 4. That reply falls into the else branch below, so one type-3 call
				// produces two set-team requests and then a PVP state request.
				SendSetTeam(4, 4);
			}
			else
			{
				// Covers type 4 and any other value not matched above.
				SendPVP_MyState(0);
			}
		}
	}
	
	public void SendGameStartStage(int mIdx)
	{
		currProtocol = "C_GAME_START_STAGE";
		state = NET_STATE.SENDED;
		
		JsonObject jobj = new JsonObject();
		jobj.Add ("sIdx", mIdx);
		
        axisSocket.Emit(Protocol["C_GAME_START_STAGE"].ToString (), new ss<string>(JsonEncrypt(jobj.ToString())));

	}
	/// <summary>
	/// On success, stamina is refreshed from curStm and the stamina timer restarts from stmTime.
	/// The listed error codes are copied into showPopupNum as they are, and any other code leaves
	/// it unchanged.
	/// </summary>
	protected void GetGameStartStageAuth(JsonObject data)
	{
		int ret = int.Parse (data ["ret"].ToString());
		
		if(ret == 1)
		{	//success
			userData.curStm = int.Parse( data["curStm"].ToString ());
			StartStaminaTimer(data["stmTime"].ToString ());
			showPopupNum = 10;
		}
		else if(ret == -1000)
		{
			showPopupNum = ret;
		}
		else if(ret == -999 || ret == -1001)
		{
			showPopupNum = ret;
		}
	}
	public void SendGameResultStage(int mIdx, int mResult, int mbitSum)
	{
		currProtocol = "C_GAME_RESULT_STAGE";
		state = NET_STATE.SENDED;
		
		JsonObject jobj = new JsonObject();
		jobj.Add ("sIdx", mIdx);
		jobj.Add ("result", mResult);
		jobj.Add ("bitSum", mbitSum);
		
		axisSocket.Emit(Protocol["C_GAME_RESULT_STAGE"].ToString (), new ss<string>(JsonEncrypt(jobj.ToString())));
	}
	
	/// <summary>
	/// Packs up to four reward entries into the leading positions of slot1..slot4, item1..item4 and
	/// amount1..amount4 of resultStage, then applies gold, exp, currency and level changes.
	/// </summary>
	protected void GetGameResultStageAuth(JsonObject data)
	{
		int[] arrSlot = new int[4] {0,0,0,0};;
		int[] arrItem = new int[4];
		int[] arrAmount = new int[4];
		int arrIdx = 0;
		
		int	ret = int.Parse (data ["ret"].ToString());
		// Stored before the success check, so the scene sees the code whether or not the result
		// succeeded.
		retSceneStage = ret;
		if(ret == 1)
		{	//ret값이 1이면 결과정보를 받아서 userProperty를 갱신
			resultStage = JsonReader.Deserialize<CSResultStage> (data.ToString ());
			userData.openStg = resultStage.openStg;
			userData.openHardStg = resultStage.openHardStg;
			
			// An entry is kept if its slot is positive. It is also kept with slot 999 if its item
			// is 600002 or 600003. Entries that match neither are dropped, and later entries move
			// up to fill the gap.
			if(resultStage.slot1 > 0)
			{	//획득 아이템 출력, 총 4개
				arrSlot[arrIdx] = resultStage.slot1;
				arrItem[arrIdx] = resultStage.item1;
				arrAmount[arrIdx] = resultStage.amount1;
				arrIdx++;
			}
			else if(resultStage.item1 == 600002 || resultStage.item1 == 600003)
			{	//재생석, 포인트는 슬롯 999
				arrSlot[arrIdx] = 999;
				arrItem[arrIdx] = resultStage.item1;
				arrAmount[arrIdx] = resultStage.amount1;
				arrIdx++;
			}
			// Example: slot1 0 with item1 0 is dropped, then slot2 7 lands in arrSlot[0]. arrIdx
			// is then 1, so slot3 would go to position 1.
			if(resultStage.slot2 > 0)
			{	//획득 아이템 출력
				arrSlot[arrIdx] = resultStage.slot2;
				arrItem[arrIdx] = resultStage.item2;
				arrAmount[arrIdx] = resultStage.amount2;
				arrIdx++;
			}
			else if(resultStage.item2 == 600002 || resultStage.item2 == 600003)
			{	//재생석, 포인트는 슬롯 999
				arrSlot[arrIdx] = 999;
				arrItem[arrIdx] = resultStage.item2;
				arrAmount[arrIdx] = resultStage.amount2;
				arrIdx++;
			}
			if(resultStage.slot3 > 0)
			{	//획득 아이템 출력
				arrSlot[arrIdx] = resultStage.slot3;
				arrItem[arrIdx] = resultStage.item3;
				arrAmount[arrIdx] = resultStage.amount3;
				arrIdx++;
			}
			else if(resultStage.item3 == 600002 || resultStage.item3 == 600003)
			{	//재생석, 포인트는 슬롯 999
				arrSlot[arrIdx] = 999;
				arrItem[arrIdx] = resultStage.item3;
				arrAmount[arrIdx] = resultStage.amount3;
				arrIdx++;
			}
			if(resultStage.slot4 > 0)
			{	//획득 아이템 출력
				arrSlot[arrIdx] = resultStage.slot4;
				arrItem[arrIdx] = resultStage.item4;
				arrAmount[arrIdx] = resultStage.amount4;
				arrIdx++;
			}
			else if(resultStage.item4 == 600002 || resultStage.item4 == 600003)
			{	//재생석, 포인트는 슬롯 999
				arrSlot[arrIdx] = 999;
				arrItem[arrIdx] = resultStage.item4;
				arrAmount[arrIdx] = resultStage.amount4;
				arrIdx++;
			}
			// Writes the packed entries back over the numbered fields. Positions past arrIdx get 0
			// because new int arrays start at zero.
			resultStage.slot1 = arrSlot[0];
			resultStage.item1 = arrItem[0];
			resultStage.amount1 = arrAmount[0];
			
			resultStage.slot2 = arrSlot[1];
			resultStage.item2 = arrItem[1];
			resultStage.amount2 = arrAmount[1];
			
			resultStage.slot3 = arrSlot[2];
			resultStage.item3 = arrItem[2];
			resultStage.amount3 = arrAmount[2];
			
			resultStage.slot4 = arrSlot[3];
			resultStage.item4 = arrItem[3];
			resultStage.amount4 = arrAmount[3];
			
			userProperty.getGold = resultStage.getGold;
			userProperty.getExp = resultStage.getExp;
			// Gold and point are set from the server totals before the loop below adds currency
			// rewards.
			userProperty.gold = resultStage.curGold;
			userProperty.point = resultStage.curPt;
			
			// Only the arrIdx kept entries are visited. Item 600002 adds its amount to both cash
			// and totalCash, and 600003 adds to point on top of the curPt value just stored.
			for(int i = 0 ; i < arrIdx ; i++)
			{
				if(arrItem[i] == 600002)
				{
					userProperty.cash += arrAmount[i];
					userProperty.totalCash += arrAmount[i];
				}
				else if(arrItem[i] == 600003)
				{
					userProperty.point += arrAmount[i];
				}
			}
			
			// Level changes only when bUp is 1; exp is updated in both branches.
			if(resultStage.bUp == 1)
			{
				userLevelUp = true;
				userData.gLv = resultStage.curLv;
				userData.gExp = resultStage.curExp;
			}
			else
			{
				userData.gExp = resultStage.curExp;
			}
		}
		
		// These logs also run on failure, when every array entry is still 0.
		Dbg.Log (arrSlot[0]+":"+arrItem[0]+":"+arrAmount[0]);
		Dbg.Log (arrSlot[1]+":"+arrItem[1]+":"+arrAmount[1]);
		Dbg.Log (arrSlot[2]+":"+arrItem[2]+":"+arrAmount[2]);
		Dbg.Log (arrSlot[3]+":"+arrItem[3]+":"+arrAmount[3]);
		// Set whatever ret was, so the popup flag is raised even when the stage result failed.
		showPopupNum = 10;
	}
	
	public void SendDiscoverStart(int mSlot, int mDIdx)
	{
		currProtocol = "C_DISCOVER_START";
		state = NET_STATE.SENDED;
		
		JsonObject jobj = new JsonObject();
		jobj.Add( "cSlot", mSlot);
		jobj.Add( "dIdx", mDIdx);
		
		axisSocket.Emit(Protocol["C_DISCOVER_START"].ToString (), new ss<string>(JsonEncrypt(jobj.ToString())));
	}
	/// <summary>
	/// On success the discovery list is reloaded with type 1. Its handler then sets showPopupNum 10
	/// instead of starting the training request chain.
	/// </summary>
	protected void GetDiscoverStartAuth(JsonObject data)
	{
		int ret = int.Parse (data ["ret"].ToString());	
		
		if(ret == 1)
		{	//success
			SendDiscoverRecord(1);
		}
	}
	
	public void SendDiscoverEnd(int mArea, int mFlag)
	{
		// useType holds the area number starting at one; GetDiscoverEndAuth indexes discoverArea
		// with useType-1.
		useType = mArea;
		// Cleared before sending so a true left over from an earlier end is not read while this
		// reply is pending.
		discoverReward = false;
		currProtocol = "C_DISCOVER_END";
		state = NET_STATE.SENDED;
		
		JsonObject jobj = new JsonObject();
		jobj.Add ("area", mArea);
		jobj.Add ("imFlag", mFlag);
		
		axisSocket.Emit(Protocol["C_DISCOVER_END"].ToString (), new ss<string>(JsonEncrypt(jobj.ToString())));
	}

	protected void GetDiscoverEndAuth(JsonObject data)
	{
		int ret = int.Parse (data ["ret"].ToString());	
		
		if(ret == 1)
		{	
			// Area 1 maps to discoverArea[0]. A cardSlot of 0 marks the area as empty, and
			// GetDiscoverRecordAuth skips end-time calculation for such areas.
			discoverArea[(useType-1)].cardSlot = 0;
			discoverReward = true;
			discoverEndGetGold = int.Parse(data["gainGold"].ToString());
			discoverEndGetPt = int.Parse(data["gainPt"].ToString());
			userProperty.gold = int.Parse (data["curGold"].ToString());
			userProperty.point = int.Parse (data["curPt"].ToString());
			userProperty.cash = int.Parse (data["curCash"].ToString());
			userProperty.realCash = int.Parse (data["realCash"].ToString());
			// totalCash is rebuilt as the sum of the two cash values just received.
			userProperty.totalCash = userProperty.cash + userProperty.realCash;
			//아이템 출력 혹은 팝업 출력에 사용함
			discoverRwIdx = int.Parse (data["rwIdx"].ToString());
			// A new five-element array is built on every success. It is filled from reply keys
			// type1..type5, slot1..slot5, item1..item5 and cnt1..cnt5.
			discoverEndRw = new CSDiscoverEnd[5];
			for(int i = 1 ; i <= 5 ; i++)
			{
				discoverEndRw[i-1] = new CSDiscoverEnd();
				discoverEndRw[i-1].type = int.Parse (data["type"+i].ToString());
				discoverEndRw[i-1].slot = int.Parse (data["slot"+i].ToString());
				discoverEndRw[i-1].item = int.Parse (data["item"+i].ToString());
				discoverEndRw[i-1].cnt = int.Parse (data["cnt"+i].ToString());
			}
			
			MainMenuManager.instance.updateCharacInfo = true;
			showPopupNum = 12;
		}
		else
		{
			// Any code other than 1 gives popup 13.
			showPopupNum = 13;
		}
	}

	
	/// <summary>
	/// The byte argument chooses what GetDiscoverRecordAuth does next: 0 chains the day-training
	/// state request, and anything else only sets showPopupNum 10.
	/// </summary>
	public void SendDiscoverRecord(byte mType)
	{
		discoverType = mType;	//  탐색 리스트를 불러오는 기능은 최초 스테이지 선택 상테에서만 유효함.그 외의 경우에는 홈에서 로딩에셔 불러옴(발견)
		
		currProtocol = "C_GET_RECORD_DISCOVER";
		state = NET_STATE.SENDED;
        // The request carries no payload, so an empty sr is sent.
        axisSocket.Emit(Protocol["C_GET_RECORD_DISCOVER"].ToString(), new sr());
	}
	protected void GetDiscoverRecordAuth(JsonObject data)
	{
		// This debug log is written only when the server target is non-zero.
		if ((int)SysDataMgr.instance.Get_Server_target != 0)
			Dbg.Log("-----GetDiscoverRecordAuth Time over." + string.Format("{0:x} {1:x}", "1", "2", "3"));
		// An empty "areas" string skips parsing, so the previous discoverArea array stays in
		// place.
		if(data["areas"].ToString().Length != 0)
		{

			discoverArea = JsonReader.Deserialize<CSDiscoverArea[]> (data["areas"].ToString());
			
			for(int i = 0 ; i < discoverArea.Length ; i++)
			{	//미발견은 0을 저장
				
				if(discoverArea[i].cardSlot > 0)
				{
					// The end time is the converted start time plus reqHour hours; with reqHour 4
					// it is four hours after sTime. Areas with cardSlot 0 keep their deserialized
					// endTime.
					DateTime changeTime = GetChangeDateTime (discoverArea[i].sTime);
					discoverArea[i].endTime = changeTime.AddHours(discoverArea[i].reqHour);
					if ((int)SysDataMgr.instance.Get_Server_target != 0)
						Dbg.Log("----- ReqHour[" + discoverArea[i].reqHour + "] CalulationEnd test[" + discoverArea[i].endTime.ToFileTimeUtc().ToString() + "]");
				}
			}
		}
		
		if(discoverType == 0 )
			SendDayTrainStageGet(0);	//처음 접속 시. 
		else
			showPopupNum = 10;
	}
	
	/// <summary>
	/// Scans linearly over the first myCardDeckTotalCnt deck entries, logs an error and returns on
	/// the first entry whose slot matches.
	/// </summary>
	public bool CheckMyCardInvenSlot(int mSlot)
	{	//중복검사,하나라도 같은 번호가 있으면 true반환, 없으면 false
		for(int i = 0 ; i < myCardDeckTotalCnt ; i++)
		{
			if(myCardDeck[i].slot == mSlot)
			{
				Dbg.LogError (mSlot + "영웅은 이미 목록에 존재합니다.");
				return true;
			}
		}
		return false;
	}


	public void SendDayTrainStart(int mIdx)
	{
		currProtocol = "C_DAYTRAN_START";
		state = NET_STATE.SENDED;
		
		JsonObject jobj = new JsonObject();
		jobj.Add ("idx", mIdx);
		
        axisSocket.Emit(Protocol["C_DAYTRAN_START"].ToString (), new ss<string>(JsonEncrypt(jobj.ToString())));
	}

	/// <summary>
	/// isTrainingStartReceive is set before ret is read, so it becomes true for every reply, failed
	/// ones included.
	/// </summary>
	protected void GetDayTrainStartAuth(JsonObject data)
	{
		isTrainingStartReceive = true;
		int ret = int.Parse (data ["ret"].ToString());
		if(ret == 1)
		{	//success
			userData.curStm = int.Parse( data["curStm"].ToString ());
			StartStaminaTimer(data["stmTime"].ToString ());
			showPopupNum = 10;
		}
		else if(ret == -2)
		{	//스태미너가 부족하여 플레이 불가
			showPopupNum = ret;
		}
		else if(ret == -5)
		{	//총 파티 숫자가 3 미만임
			showPopupNum = ret;
		}
		else if(ret == -1000)
		{
			showPopupNum = ret;
		}
		else if(ret == -999 || ret == -1001)
		{
			showPopupNum = ret;
		}
	}
	public void SendDayTrainResult(int mIdx, int mResult)
	{
		currProtocol = "C_DAYTRAN_RESULT";
		state = NET_STATE.SENDED;
		
		JsonObject jobj = new JsonObject();
		jobj.Add ("idx", mIdx);
		jobj.Add ("result", mResult);
		
		axisSocket.Emit(Protocol["C_DAYTRAN_RESULT"].ToString (), new ss<string>(JsonEncrypt(jobj.ToString())));
	}
	/// <summary>
	/// On success, rewards are copied, exp and gold gains are computed, and the training state is
	/// requested again with type 1.
	/// </summary>
	protected void GetDayTrainResultAuth(JsonObject data)
	{
		int ret = int.Parse (data ["ret"].ToString());
		retSceneStage = ret;
		if(ret == 1)
		{	//ret값이 1이면 결과정보를 받아서 userProperty를 갱신
			trainRet = JsonReader.Deserialize<CSTrainRet> (data.ToString ());
			// Copies the six reward groups into trainingReward before the totals below are
			// overwritten.
			setTrainingReward();
			if(trainRet.bUp == 1)
			{
				userData.gLv = trainRet.curLv;
				userLevelUp = true;
			}
			// Gains are computed as the server total minus the local total, so they must come
			// before the local totals are replaced. Example: local gold 100 and curGold 150 give
			// getGold 50, and gold then becomes 150.
			userProperty.getGold = trainRet.curGold - userProperty.gold;
			userProperty.getExp = trainRet.curExp - userData.gExp;
			userData.gExp = trainRet.curExp;
			userProperty.gold = trainRet.curGold;
			userProperty.point = trainRet.curPt;
			
			// Type 1 makes the state handler record the clear for currStageIdx and raise popup 10
			// instead of continuing the chain.
			SendDayTrainStageGet(1);
		}
	}

	public void SendDayTrainStageGet(int mType)
	{
		// Shared with SendControlStageGet; the state and record handlers read it to decide whether
		// to chain the next request.
		mTrainNetType = mType;
		currProtocol = "C_DAYTRAN_STATE_GET";
		state = NET_STATE.SENDED;
        axisSocket.Emit(Protocol["C_DAYTRAN_STATE_GET"].ToString(), new sr());
	}
	protected void GetDayTrainStageGetAuth(JsonObject data)
	{
		if ((int)SysDataMgr.instance.Get_Server_target != 0)
			Dbg.Log("-----GetDayTrainStageGetAuth, Time over. " + string.Format("{0:x} {1:x}", "1", "2", "3"));
		
		// Server keys c2..c7 fill indices 0..5, and c1 fills the last index, 6.
		dayTrainStageClear[0] = int.Parse(data["c2"].ToString());
		dayTrainStageClear[1] = int.Parse(data["c3"].ToString());
		dayTrainStageClear[2] = int.Parse(data["c4"].ToString());
		dayTrainStageClear[3] = int.Parse(data["c5"].ToString());
		dayTrainStageClear[4] = int.Parse(data["c6"].ToString());
		dayTrainStageClear[5] = int.Parse(data["c7"].ToString());
		dayTrainStageClear[6] = int.Parse(data["c1"].ToString());
		
		todayTrainStageClear = int.Parse(data["today"].ToString());
		
		if(mTrainNetType == 0)
		{
			SendDayTrainRecordGet();
		}
		else
		{
			// Adds a clear record locally for currStageIdx without refetching the record list.
			RecordTrainClear ( currStageIdx );
			showPopupNum = 10;
		}

	}
	
	
	public void SendDayTrainRecordGet()
	{
		currProtocol = "C_DAYTRAN_RECORD_GET";
		state = NET_STATE.SENDED;
        axisSocket.Emit(Protocol["C_DAYTRAN_RECORD_GET"].ToString(), new sr());
	}
	protected void GetDayTrainRecordGetAuth(JsonObject data)
	{
		if ((int)SysDataMgr.instance.Get_Server_target != 0)
			Dbg.Log("-----GetDayTrainRecordGetAuth, Time over." + string.Format("{0:x} {1:x}", "1", "2", "3"));
		
		// Deserialized into a temporary array that is copied into trainCleatData and then dropped.
		dayTrainRec = JsonReader.Deserialize<CSDayTrainRec[]> (data["record"].ToString());
		// openTrainAreaNum is set only when there is no record; the non-empty branch leaves it
		// unchanged.
		if(dayTrainRec.Length == 0)
		{	//기록이 없을 경우에는 1 지역만 개방함
			trainClearDatCnt = 0;
			openTrainAreaNum = 1;
		}
		else
		{
			for(int i = 0 ; i < dayTrainRec.Length ; i++)
			{
				// trainCleatData must have at least as many entries as the record array returned.
				trainCleatData[i] = dayTrainRec[i];
			}
			trainClearDatCnt = dayTrainRec.Length;
		}
		dayTrainRec = null;
		
		if(mTrainNetType == 0)
		{
			// Continues the type-0 chain with control state, passing 0 so it proceeds to the
			// control record and mail check.
			SendControlStageGet(0);
		}
		else
		{
			showPopupNum = 10;
		}

		
	}

	
	
	/// <summary>
	/// Appends one entry at position trainClearDatCnt and advances the count. Stages already
	/// recorded are not checked, so repeated calls add duplicates.
	/// </summary>
	private void RecordTrainClear(int mIdx)
	{
		int count = trainClearDatCnt;
		trainCleatData[count].idx = mIdx;
		trainCleatData[count].clear = 1;
		trainClearDatCnt ++;
	}
	
	/// <summary>
	/// Copies the six numbered reward groups from trainRet into trainingReward[0..5];
	/// trainingReward must hold at least six entries.
	/// </summary>
	private void setTrainingReward()
	{
		trainingReward[0].item = trainRet.item1;
		trainingReward[0].iType = trainRet.iType1;
		trainingReward[0].iSlot = trainRet.iSlot1;
		trainingReward[0].iCnt = trainRet.iCnt1;
		trainingReward[0].iGrade = trainRet.iGrade1;
		
		trainingReward[1].item = trainRet.item2;
		trainingReward[1].iType = trainRet.iType2;
		trainingReward[1].iSlot = trainRet.iSlot2;
		trainingReward[1].iCnt = trainRet.iCnt2;
		trainingReward[1].iGrade = trainRet.iGrade2;
		
		trainingReward[2].item = trainRet.item3;
		trainingReward[2].iType = trainRet.iType3;
		trainingReward[2].iSlot = trainRet.iSlot3;
		trainingReward[2].iCnt = trainRet.iCnt3;
		trainingReward[2].iGrade = trainRet.iGrade3;
		
		trainingReward[3].item = trainRet.item4;
		trainingReward[3].iType = trainRet.iType4;
		trainingReward[3].iSlot = trainRet.iSlot4;
		trainingReward[3].iCnt = trainRet.iCnt4;
		trainingReward[3].iGrade = trainRet.iGrade4;
		
		trainingReward[4].item = trainRet.item5;
		trainingReward[4].iType = trainRet.iType5;
		trainingReward[4].iSlot = trainRet.iSlot5;
		trainingReward[4].iCnt = trainRet.iCnt5;
		trainingReward[4].iGrade = trainRet.iGrade5;
		
		trainingReward[5].item = trainRet.item6;
		trainingReward[5].iType = trainRet.iType6;
		trainingReward[5].iSlot = trainRet.iSlot6;
		trainingReward[5].iCnt = trainRet.iCnt6;
		trainingReward[5].iGrade = trainRet.iGrade6;
	}

	
	/// <summary>
	/// Sends the control start.
	/// </summary>
	public void SendControlStart(int mIdx)
	{
		currProtocol = "C_CONTROL_START";
		state = NET_STATE.SENDED;
		
		JsonObject jobj = new JsonObject();
		jobj.Add ("idx", mIdx);
		
        axisSocket.Emit(Protocol["C_CONTROL_START"].ToString (), new ss<string>(JsonEncrypt(jobj.ToString())));
	}
	/// <summary>
	/// Same pattern as the stage start reply: stamina and timer are refreshed on success, and the
	/// listed error codes are copied into showPopupNum.
	/// </summary>
	protected void GetControlStartAuth(JsonObject data)
	{
		int ret = int.Parse (data ["ret"].ToString());
		if(ret == 1)
		{	//success
			userData.curStm = int.Parse( data["curStm"].ToString ());
			StartStaminaTimer(data["stmTime"].ToString ());
			showPopupNum = 10;
		}
		else if(ret == -1000)
		{
			showPopupNum = ret;
		}
		else if(ret == -999 || ret == -1001)
		{
			showPopupNum = ret;
		}

	}
	public void SendControlResult(int mIdx, int mResult)
	{
		currProtocol = "C_CONTROL_RESULT";
		state = NET_STATE.SENDED;
		
		JsonObject jobj = new JsonObject();
		jobj.Add ("idx", mIdx);
		jobj.Add ("result", mResult);
		
		axisSocket.Emit(Protocol["C_CONTROL_RESULT"].ToString (), new ss<string>(JsonEncrypt(jobj.ToString())));
	}
	/// <summary>
	/// Packs up to two reward entries with a positive iSlot into the first positions, then applies
	/// level, exp and gold changes and records the clear.
	/// </summary>
	protected void GetControlResultAuth(JsonObject data)
	{
		int[] arrItem = new int[2];
		int[] arrType = new int[2];
		int[] arrGrade = new int[2];
		int[] arrSlot = new int[2];
		int[] arrCount = new int[2];
		int arrIdx = 0;
		
		int	ret = int.Parse (data ["ret"].ToString());
		retSceneStage = ret;
		if(ret == 1)
		{	//ret값이 1이면 결과정보를 받아서 userProperty를 갱신
			controlRet = JsonReader.Deserialize<CSControlRet> (data.ToString ());
			//획득 아이템 출력
			if(controlRet.iSlot1 > 0)
			{
				arrItem[arrIdx] = controlRet.item1;
				arrType[arrIdx] = controlRet.iType1;
				arrGrade[arrIdx] = controlRet.iGrade1;
				arrSlot[arrIdx] = controlRet.iSlot1;
				arrCount[arrIdx] = controlRet.iCnt1;
				arrIdx++;
			}
			if(controlRet.iSlot2 > 0)
			{
				arrItem[arrIdx] = controlRet.item2;
				arrType[arrIdx] = controlRet.iType2;
				arrGrade[arrIdx] = controlRet.iGrade2;
				arrSlot[arrIdx] = controlRet.iSlot2;
				arrCount[arrIdx] = controlRet.iCnt2;
				arrIdx++;
			}
			controlRet.item1 = arrItem[0];
			controlRet.iType1 = arrType[0];
			controlRet.iGrade1 = arrGrade[0];
			controlRet.iSlot1 = arrSlot[0];
			controlRet.iCnt1 = arrCount[0];
			
			controlRet.item2 = arrItem[1];
			controlRet.iType2 = arrType[1];
			controlRet.iGrade2 = arrGrade[1];
			controlRet.iSlot2 = arrSlot[1];
			controlRet.iCnt2 = arrCount[1];
			
			if(controlRet.bUp == 1)
			{
				userData.gLv = controlRet.curLv;
				userLevelUp = true;
			}
			// As with training, gains are server totals minus local totals taken before the locals
			// are overwritten. Failure sets no popup.
			userProperty.getGold = controlRet.curGold - userProperty.gold;
			userProperty.getExp = controlRet.curExp - userData.gExp;
			userData.gExp = controlRet.curExp;
			userProperty.gold = controlRet.curGold;
			userProperty.point = controlRet.curPt;
			// Appends the clear and may open the next control stage; see RecordControlClear.
			RecordControlClear ( currStageIdx );
			showPopupNum = 10;

		}
	}
	
	public void SendControlStageGet(int mType)
	{
		mTrainNetType = mType;
		currProtocol = "C_CONTROL_STATE_GET";
		state = NET_STATE.SENDED;
        axisSocket.Emit(Protocol["C_CONTROL_STATE_GET"].ToString(), new sr());
	}
	
	protected void GetControlStageGetAuth(JsonObject data)
	{
		int clearStage = int.Parse(data["clearStage"].ToString ());
		Dbg.Log (clearStage);
		// The next stage after the highest cleared one is open: clearStage 4 gives openCtrStageNum
		// 5.
		openCtrStageNum = (clearStage + 1);
		// Always chained, whatever mTrainNetType is; the record handler checks that flag.
		SendControlRecordGet();
	}

	
	public void SendControlRecordGet()
	{
		currProtocol = "C_CONTROL_RECORD_GET";
		state = NET_STATE.SENDED;
        axisSocket.Emit(Protocol["C_CONTROL_RECORD_GET"].ToString(), new sr());
	}
	protected void GetControlRecordGetAuth(JsonObject data)
	{
		controlRec = JsonReader.Deserialize<CSDayTrainRec[]> (data["record"].ToString());
		// The count comes from the array length, and controlCleatData must hold that many entries.
		controlClearDatCnt = controlRec.Length;
		for(int i = 0 ; i < controlClearDatCnt ; i++)
		{
			controlCleatData[i] = controlRec[i];
		}
		controlRec = null;
		
		if(mTrainNetType == 0)
		{
			// Last step of the type-0 chain.
			SendMail_NewCheck(0);
		}
		else
		{
			showPopupNum = 10;
		}

	}
	
	
	
	
	/// <summary>
	/// Appends a clear record at position controlClearDatCnt and reads a difficulty digit from the
	/// stage index.
	/// </summary>
	private void RecordControlClear( int mIdx)
	{
		string idx = mIdx.ToString(); 
		
		int arrIdx = controlClearDatCnt;
		controlCleatData[arrIdx].idx = mIdx;
		controlCleatData[arrIdx].clear = 1;
		
		// Reads the seventh decimal digit of the index (position 6). For mIdx 1234565 this gives
		// 5. Indexes with fewer than seven digits make Substring throw
		// ArgumentOutOfRangeException.
		int diff = System.Convert.ToInt32(idx.Substring(6,1));
		//하드모드를 통과한 경우 다음 스테이지가 개방됨
		if(diff == 5 && stageSelect.stage == openCtrStageNum)
		{ 
			// Advances only when the selected stage equals the highest open stage, so replaying an
			// older stage opens nothing.
			openCtrStageNum++;
		}
		controlClearDatCnt++;
	}
	
	
	public void SendUserSupportList()
	{	//유저 도감 리스트를 요청함
		currProtocol = "C_USER_SUPPORT_LIST";
		state = NET_STATE.SENDED;
        axisSocket.Emit(Protocol["C_USER_SUPPORT_LIST"].ToString(), new sr());
	}
	protected void GetUserSupportListAuth(JsonObject data)
	{
		// The protocol name is switched to the _RET form and showPopupNum is reset before the
		// reply is parsed.
		currProtocol = "C_USER_SUPPORT_LIST_RET";
		showPopupNum = 0;

		string tCS;
		int ret = int.Parse (data ["ret"].ToString());
		if(ret == 1)
		{	//ret값이 1이면 도감 정보를 받음
			userSupproter = new CSUserSupproter[3];
			int idx = 0;
			for(int i = 0 ; i < 3 ; i++)
			{
				userSupproter[i] = new CSUserSupproter();
				// Each supN value arrives as array text. The first "[" and first "]" are removed
				// so the single element deserializes as one object: "[{...}]" becomes "{...}".
				tCS = data["sup"+(i+1)].ToString();
				
				idx = tCS.IndexOf("[");
				tCS = tCS.Remove(idx,1);
				idx = tCS.IndexOf("]");
				tCS = tCS.Remove(idx,1);
				
				userSupproter[i] = JsonReader.Deserialize<CSUserSupproter> (tCS);
			}
			showPopupNum = 10;
		}
		else
		{
			if(ret == -7)
			{	//UserSupportList에 정보가 없을 경우에는 재요청하지 않음
				return;
			}
			// Any failure other than -7 sends the request again at once; -7 returns with
			// showPopupNum left at 0.
			showPopupNum = 0;
			SendUserSupportList();
		}
	}

	
	public void SendReviewHistory( int type, int cash )
	{	//검토 정보를 요청함
		currProtocol = "C_REVIEW_HISTORY";
		state = NET_STATE.SENDED;
		// Remembered so ReviewHistoryAuth parses the list only for the gate-house load.
		reviewHistoryType = type;
		if(type == -1)
		{	//-1 : 게이트 하우스에서 history load
			// Type -1 goes to the server as 99, and the cash value is passed through unchanged.
			axisSocket.Emit(Protocol["C_REVIEW_HISTORY"].ToString (), new su<int, int>(99,cash));
		}
		else
		{	//이력 (1:뽑기, 2:일일비급클리어, 3:대결전 클리어) | 가격
			axisSocket.Emit(Protocol["C_REVIEW_HISTORY"].ToString (), new su<int, int>(type,cash));
		}
	}
	protected void ReviewHistoryAuth(JsonObject data)
	{
		currProtocol = "C_REVIEW_HISTORY_RET";
		int ret = int.Parse (data ["ret"].ToString());
		if(ret == 1)
		{	//ret값이 1이면 결과정보를 받아서 사용자 이력 정보 생성
			// Replies for other types are acknowledged without reading any data.
			if(reviewHistoryType == -1)
			{	//-1 : 게이트 하우스에서 history load
				string _Timetext = data["reviewHistory"].ToString();
				reviewHistory.Clear();
				// An empty list is detected by comparing the text to "[]"; reviewHistory is
				// cleared in both branches.
				if(_Timetext.Equals("[]"))
				{
					reviewHistory.Clear();
				}                            
				else                         
				{                            
					CReviewHistory[] his = JsonReader.Deserialize<CReviewHistory[]>(data["reviewHistory"].ToString());
					for(int i = 0 ; i < his.Length ; i++)
					{
						// Only the type field of each history entry is kept.
						reviewHistory.Add(his[i].type);
					}
				}
			}
		}
	}
	
	#region 영웅 소환 관련
	public void SendSingleGacha(int mType)
	{	//영웅 소환
		// useType is passed on to SendCardOpt once the reply succeeds.
		useType = mType;
		pushNewCard = false;
		getChaAniPlay = true;

		MonoSingleton<NetServiceMgr>.instance.currProtocol = "C_GACHA_SINGLE";
		MonoSingleton<NetServiceMgr>.instance.state = NET_STATE.SENDED;
		
		JsonObject jobj = new JsonObject();
		jobj.Add ("type", mType);
		
        axisSocket.Emit(Protocol["C_GACHA_SINGLE"].ToString (), new ss<string>(JsonEncrypt(jobj.ToString())));
	}
	/// <summary>
	/// Applies the payment shown by costType, updates ticket counts, then requests the card option
	/// for the new slot.
	/// </summary>
	protected void GetGachaAuth(JsonObject data)
	{
		int ret = int.Parse (data ["ret"].ToString());
		if(ret == 1)
		{	//ret값이 1이면 결과정보를 받아서 userProperty를 갱신
			getCha = new CSGetCha();
			getCha = JsonReader.Deserialize<CSGetCha> (data.ToString ());
			//cost의 타입을 보고 반영함
			
			if(getCha.costType == 1)
			{
				// cost is stored as the new balance, not subtracted, for gold here and for cash
				// below.
				userProperty.gold = getCha.cost;
			}
			else if(getCha.costType == 2)
			{
				userProperty.cash = getCha.cost;
				userProperty.realCash = getCha.realCash;
				userProperty.totalCash = userProperty.cash + userProperty.realCash;
			}
			else if(getCha.costType == 4)
			{	//티켓 수량을 갱신함
				// Manager 7 updates ticket[1]. Other managers map to ticket[currGachaMgr-2], so
				// manager 2 maps to ticket[0].
				if(currGachaMgr == 7)
				{
					ticket[1].count = getCha.cost;
					
					// The tutorial message is sent only when a TutorialMgr instance exists.
					if( MonoSingleton<TutorialMgr>.instance != null)
					{	//튜토리얼 데이터 전송 부분
						MonoSingleton<FoxMsgSender>.instance.SendMsg_General_Gacha ();
					}
				}
				else
				{
					ticket[(currGachaMgr-2)].count = getCha.cost;
				}
			}
			
			// Sends the returned slot with option 1 and the gacha type chosen on the send side.
			SendCardOpt(getCha.retSlot,1,useType);
		}
	}
	public void SendMultiGacha(int mType)
	{	//영웅 복수 소환
		useType = mType;
		// Unlike the single summon, this also resets EndGacha before sending.
		EndGacha = false;
		pushNewCard = false;
		getChaAniPlay = true;

		MonoSingleton<NetServiceMgr>.instance.currProtocol = "C_GACHA_MULTI";
		MonoSingleton<NetServiceMgr>.instance.state = NET_STATE.SENDED;
		
		JsonObject jobj = new JsonObject();
		jobj.Add ("type", mType);
		
        axisSocket.Emit(Protocol["C_GACHA_MULTI"].ToString (), new ss<string>(JsonEncrypt(jobj.ToString())));
	}
	#endregion
}
