using SimpleJson;
using JsonFx.Json;

// The requests and answer handlers that the other NetServiceMgr pieces (their protocol dispatch) and the UI call and
// none of the pieces writes: inventory extension, item sale, stamina potion, mail and gift box, PVP search and battle.
// Each Send keeps the request's state in a field, as the pieces beside it do, and its handler reads it back.
public partial class NetServiceMgr : MonoSingleton<NetServiceMgr>
{
	int mailNewCheckType;	// 0: 로비 진입 시 확인, 1: 메인메뉴에서 확인
	int sellCount;

	#region Inventory
	// 인벤토리 확장 구매 (80001: 카드 인벤, 80002: 아이템 인벤). currProtocol 은 "C_INVEN_EXTEND" 그대로 둔다: 연속 구매가 그것을 본다.
	public void SendInvenExtend(int mItemCode)
	{
		commonSelectId = mItemCode;
		currProtocol = "C_INVEN_EXTEND";
		state = NET_STATE.SENDED;
		JsonObject jobj = new JsonObject();
		jobj.Add("itemcode", mItemCode);
		axisSocket.Emit(Protocol["C_INVEN_EXTEND"].ToString(), new { body = JsonEncrypt(jobj.ToString()) });
	}

	// 답: ret, cardIVCnt 또는 itemIVCnt (늘어난 칸 수), money (남은 캐시)
	protected void GetInvenExtendAuth(JsonObject data)
	{
		int ret = int.Parse(data["ret"].ToString());
		if (ret == 1)
		{
			if (data.ContainsKey("cardIVCnt"))
			{
				userData.cardIVCnt = int.Parse(data["cardIVCnt"].ToString());
			}
			if (data.ContainsKey("itemIVCnt"))
			{
				userData.itemIVCnt = int.Parse(data["itemIVCnt"].ToString());
			}
			if (data.ContainsKey("money"))
			{
				userProperty.cash = int.Parse(data["money"].ToString());
				userProperty.totalCash = userProperty.cash + userProperty.realCash;
			}
			MonoSingleton<MainMenuManager>.instance.updateCharacInfo = true;
			showPopupNum = 1;
		}
		else
		{
			showPopupNum = 2;
		}
	}

	// 아이템 판매: mType 은 아이템 종류 (2,3: 장비, 4: 소모품, 5: 재료), 슬롯과 개수
	public void SendSellItem(int mType, int mSlot, int mCount)
	{
		sellType = mType;
		sellItemSlot = mSlot;
		sellCount = mCount;
		currProtocol = "C_RESEL_ITEM";
		state = NET_STATE.SENDED;
		JsonObject jobj = new JsonObject();
		jobj.Add("type", mType);
		jobj.Add("slot", mSlot);
		jobj.Add("cnt", mCount);
		axisSocket.Emit(Protocol["C_RESEL_ITEM"].ToString(), new { body = JsonEncrypt(jobj.ToString()) });
	}

	// 답: ret, gold (판매 후 골드). 판 아이템을 인벤에서 빼고, 남은 판매 수를 이번에 판 개수만큼 줄인다: 선택 판매는 한 개씩
	// 보내며 sellItemCount 가 남은 선택 수, PopupItemSell 은 sellItemCount 개를 한 번에 판다 (UI 가 120 을 보고 남은 것을 보낸다).
	protected void GetSellItemAuth(JsonObject data)
	{
		int ret = int.Parse(data["ret"].ToString());
		if (ret == 1)
		{
			if (data.ContainsKey("gold"))
			{
				userProperty.gold = int.Parse(data["gold"].ToString());
			}
			if (sellType == 4)
			{
				RemoveExpendCount(sellItemSlot, sellCount);
			}
			else if (sellType == 5)
			{
				for (int i = 0; i < materialInvenCount; i++)
				{
					if (materialInven[i].slot == sellItemSlot)
					{
						materialInven[i].count -= sellCount;
						if (materialInven[i].count <= 0)
						{
							DeleteMyMaterialInven(sellItemSlot);
						}
						break;
					}
				}
			}
			else
			{
				DeleteMyItemInven(sellItemSlot);
			}
		}
		if (sellItemCount > 0)
		{
			sellItemCount -= sellCount;
		}
		MonoSingleton<MainMenuManager>.instance.updateCharacInfo = true;
		showPopupNum = 120;
	}

	// 스테미너 물약 사용
	public void SendUseStaminaItem(int mSlot)
	{
		useItemSlot = mSlot;
		currProtocol = "C_USE_STAMINA_ITEM";
		state = NET_STATE.SENDED;
		JsonObject jobj = new JsonObject();
		jobj.Add("slot", mSlot);
		axisSocket.Emit(Protocol["C_USE_STAMINA_ITEM"].ToString(), new { body = JsonEncrypt(jobj.ToString()) });
	}

	// 답: ret, curStm (채워진 스테미너)
	protected void GetUseStaminaItemAuth(JsonObject data)
	{
		int ret = int.Parse(data["ret"].ToString());
		if (ret == 1)
		{
			if (data.ContainsKey("curStm"))
			{
				userData.curStm = int.Parse(data["curStm"].ToString());
			}
			RemoveExpendCount(useItemSlot, 1);
			showPopupNum = 10;
		}
	}

	void RemoveExpendCount(int mSlot, int mCount)
	{
		for (int i = 0; i < expendInvenCount; i++)
		{
			if (expendInven[i].slot == mSlot)
			{
				expendInven[i].count -= mCount;
				if (expendInven[i].count <= 0)
				{
					DeleteMyExpendInven(mSlot);
				}
				break;
			}
		}
	}
	#endregion

	#region Mail and gift box
	// 우편함(1) 또는 선물함(2: 카드, 3: 아이템, 4: 재료, 5: 골드 등) 목록을 처음부터 받는다. mReGet: 새로 받은 것을 알린다.
	public void SendMailGetList(int mType, bool mReGet)
	{
		mailType = mType;
		reGetAct = mReGet;
		currProtocol = "C_MAIL_GET_LIST";
		state = NET_STATE.SENDED;
		JsonObject jobj = new JsonObject();
		jobj.Add("type", mType);
		jobj.Add("page", 1);
		axisSocket.Emit(Protocol["C_MAIL_GET_LIST"].ToString(), new { body = JsonEncrypt(jobj.ToString()) });
	}

	// 답: ret, list (우편 또는 선물 배열), page (전체 페이지 수)
	protected void GetMailGetListAuth(JsonObject data)
	{
		int ret = int.Parse(data["ret"].ToString());
		if (ret == 1)
		{
			if (data.ContainsKey("page"))
			{
				getTotalPage = int.Parse(data["page"].ToString());
			}
			if (mailType == 1)
			{
				mailList = JsonReader.Deserialize<CSMail[]>(data["list"].ToString());
				mailListCount = mailList.Length;
				findNewMail = reGetAct && mailListCount > 0;
			}
			else
			{
				giftList = JsonReader.Deserialize<CSGift[]>(data["list"].ToString());
				giftListCount = giftList.Length;
				findNewGift = reGetAct && giftListCount > 0;
				SortGiftList();
			}
		}
		reGetAct = false;
		MailListReceived();
	}

	// 마지막으로 받은 뒤에 온 우편/선물만 받아 목록 뒤에 붙인다.
	public void SendNewMail(int mType, bool mReGet)
	{
		mailType = mType;
		reGetAct = mReGet;
		currProtocol = "C_MAIL_GET_LATEST_LIST";
		state = NET_STATE.SENDED;
		int lastDate = 0;
		if (mType == 1)
		{
			for (int i = 0; i < mailListCount; i++)
			{
				if (mailList[i].rDate > lastDate) lastDate = mailList[i].rDate;
			}
		}
		else
		{
			for (int i = 0; i < giftListCount; i++)
			{
				if (giftList[i].rDate > lastDate) lastDate = giftList[i].rDate;
			}
		}
		JsonObject jobj = new JsonObject();
		jobj.Add("type", mType);
		jobj.Add("rDate", lastDate);
		axisSocket.Emit(Protocol["C_MAIL_GET_LATEST_LIST"].ToString(), new { body = JsonEncrypt(jobj.ToString()) });
	}

	// 답: ret, list (새 우편 또는 선물 배열)
	protected void GetNewMailAuth(JsonObject data)
	{
		int ret = int.Parse(data["ret"].ToString());
		if (ret == 1 && data.ContainsKey("list"))
		{
			if (mailType == 1)
			{
				CSMail[] newMail = JsonReader.Deserialize<CSMail[]>(data["list"].ToString());
				int cache = mailListCount;
				PushNewMail(newMail.Length);
				for (int i = 0; i < newMail.Length; i++)
				{
					mailList[cache + i] = newMail[i];
				}
				mailListCount = mailList.Length;
				findNewMail = newMail.Length > 0;
			}
			else
			{
				CSGift[] newGift = JsonReader.Deserialize<CSGift[]>(data["list"].ToString());
				int cache = giftListCount;
				PushNewGift(newGift.Length);
				for (int i = 0; i < newGift.Length; i++)
				{
					giftList[cache + i] = newGift[i];
				}
				giftListCount = giftList.Length;
				findNewGift = newGift.Length > 0;
				SortGiftList();
			}
		}
		reGetAct = false;
		MailListReceived();
	}

	// 메인메뉴는 "C_MAIL_GET_LATEST_LIST_RET" 와 10 (우편함) / 11 (선물함) 을 보고 메뉴를 연다.
	void MailListReceived()
	{
		currProtocol = "C_MAIL_GET_LATEST_LIST_RET";
		showPopupNum = (mailType == 1) ? 10 : 11;
	}

	// 선물을 종류별 (CSGift.type 2: 카드, 3: 아이템, 4: 재료, 그 밖: 골드 등) 목록으로 나눈다.
	void SortGiftList()
	{
		cardGift = new CSGift[giftListCount];
		itemGift = new CSGift[giftListCount];
		exMaterialGift = new CSGift[giftListCount];
		goldGift = new CSGift[giftListCount];
		cardGiftCnt = itemGiftCnt = exMaterialGiftCnt = goldGiftCnt = 0;
		for (int i = 0; i < giftListCount; i++)
		{
			switch (giftList[i].type)
			{
			case 2: cardGift[cardGiftCnt++] = giftList[i]; break;
			case 3: itemGift[itemGiftCnt++] = giftList[i]; break;
			case 4: exMaterialGift[exMaterialGiftCnt++] = giftList[i]; break;
			default: goldGift[goldGiftCnt++] = giftList[i]; break;
			}
		}
	}

	// 우편(1) 또는 선물(2~5) 삭제
	public void SendMailDelete(int mType, int mCount, int mSlot)
	{
		mailType = mType;
		dellMailSlot = mSlot;
		currProtocol = "C_MAIL_DELL";
		state = NET_STATE.SENDED;
		JsonObject jobj = new JsonObject();
		jobj.Add("type", mType);
		jobj.Add("cnt", mCount);
		jobj.Add("slot", mSlot);
		axisSocket.Emit(Protocol["C_MAIL_DELL"].ToString(), new { body = JsonEncrypt(jobj.ToString()) });
	}

	// 답: ret. 우편은 우편함 UI 가 직접 목록에서 지운다; 선물은 여기서 지운다.
	protected void GetMailDeleteAuth(JsonObject data)
	{
		currProtocol = "C_MAIL_DELL_RET";
		int ret = int.Parse(data["ret"].ToString());
		if (ret == 1)
		{
			if (mailType != 1)
			{
				DeleteGift(dellMailSlot, mailType);
				SortGiftList();
			}
			showPopupNum = 10;
		}
		else
		{
			showPopupNum = 11;
		}
	}

	// 선물 하나의 보상 수령
	public void SendMailClaimApp(int mType, int mSlot)
	{
		mailType = mType;
		mailRewardType = mType;
		dellMailSlot = mSlot;
		currProtocol = "C_MAIL_CLAIM_APPEND";
		state = NET_STATE.SENDED;
		JsonObject jobj = new JsonObject();
		jobj.Add("type", mType);
		jobj.Add("slot", mSlot);
		axisSocket.Emit(Protocol["C_MAIL_CLAIM_APPEND"].ToString(), new { body = JsonEncrypt(jobj.ToString()) });
	}

	// 답: ret, item (CSGetGiftReward 배열), gold, point
	protected void GetMailClaimAppAuth(JsonObject data)
	{
		currProtocol = "C_MAIL_CLAIM_APPEND_RET";
		int ret = int.Parse(data["ret"].ToString());
		if (ret == 1)
		{
			TakeGiftReward(data);
			DeleteGift(dellMailSlot, mailRewardType);
			SortGiftList();
			showPopupNum = 10;
		}
		else
		{
			showPopupNum = 11;
		}
	}

	// 답: ret, item, gold, point — 한 페이지의 선물을 모두 받았다.
	protected void GetMailClaimApp_AllPageAuth(JsonObject data)
	{
		currProtocol = "C_MAIL_CLAIM_APPEND_PAGE_RET";
		int ret = int.Parse(data["ret"].ToString());
		if (ret == 1)
		{
			TakeGiftReward(data);
			if (getGiftReward != null)
			{
				for (int i = 0; i < getGiftReward.Length; i++)
				{
					RemoveGiftItem(getGiftReward[i].iSlot);
				}
			}
			SortGiftList();
			showPopupNum = 10;
		}
		else
		{
			showPopupNum = 11;
		}
	}

	// 받은 보상을 인벤과 재화에 넣는다: 카드 (100000 ~ 200000) 는 카드 인벤에, 그 밖은 아이템 인벤에.
	void TakeGiftReward(JsonObject data)
	{
		getGiftReward = null;
		if (data.ContainsKey("item"))
		{
			getGiftReward = JsonReader.Deserialize<CSGetGiftReward[]>(data["item"].ToString());
			for (int i = 0; i < getGiftReward.Length; i++)
			{
				CSGetGiftReward rw = getGiftReward[i];
				if (rw.i1 > 100000 && rw.i1 < 200000)
				{
					PushMyCharacInven(rw.i1, rw.iSlot, rw.iGrade, 1, 0, rw.opt1, rw.opt2, rw.opt3);
				}
				else if (rw.i1 > 0)
				{
					PushItemInven(rw.iSlot, rw.i1, rw.iCnt);
				}
			}
		}
		if (data.ContainsKey("gold"))
		{
			userProperty.gold = int.Parse(data["gold"].ToString());
		}
		if (data.ContainsKey("point"))
		{
			userProperty.point = int.Parse(data["point"].ToString());
		}
		MonoSingleton<MainMenuManager>.instance.updateCharacInfo = true;
	}

	// 새 우편/선물이 있는지 확인. 0: 로비 진입 차례 (다음은 길드 정보, 그 끝의 C_NOTI_GET_MSG 가 일일 임무로), 1: 메인메뉴의 새 알림 표시
	public void SendMail_NewCheck(int mType)
	{
		mailNewCheckType = mType;
		currProtocol = "C_MAIL_NEW_CHECK";
		state = NET_STATE.SENDED;
		axisSocket.Emit(Protocol["C_MAIL_NEW_CHECK"].ToString(), new { });
	}

	// 답: ret, mail, card, arm, stack, money (각각 1 이면 새것이 있다)
	protected void GetMail_NewCheckAuth(JsonObject data)
	{
		currProtocol = "C_MAIL_NEW_CHECK_RET";
		int ret = int.Parse(data["ret"].ToString());
		if (ret == 1)
		{
			mailNewInf = JsonReader.Deserialize<CSMailNew>(data.ToString());
		}
		else if (mailNewInf == null)
		{
			mailNewInf = new CSMailNew();
		}
		if (mailNewCheckType == 0)
		{
			SendGuildLoadMgrInfo((int)NetConnector.GuildMgrType.GET_ALL);
		}
		else
		{
			showPopupNum = 1000;
		}
	}
	#endregion

	#region PVP
	// PVP 상대 찾기: mRange 는 찾는 등급 폭 (없으면 넓혀 5 까지 다시 찾는다)
	public void SendPVP_Search(int mRange)
	{
		pvpSearchRange = mRange;
		currProtocol = "C_PVP_SEARCH";
		state = NET_STATE.SENDED;
		JsonObject jobj = new JsonObject();
		jobj.Add("range", mRange);
		axisSocket.Emit(Protocol["C_PVP_SEARCH"].ToString(), new { body = JsonEncrypt(jobj.ToString()) });
	}

	// 답: ret, eName, Lv, icon, rating, c1 ~ c5 (상대 덱). 10: 찾음, 11: 없음
	protected void GetPVP_SearchAuth(JsonObject data)
	{
		currProtocol = "C_PVP_SEARCH_RET";
		int ret = int.Parse(data["ret"].ToString());
		if (ret == 1)
		{
			oppUser = new CSOPP_User();
			oppUser.eName = data["eName"].ToString();
			oppUser.Lv = int.Parse(data["Lv"].ToString());
			oppUser.icon = int.Parse(data["icon"].ToString());
			oppUser.rating = int.Parse(data["rating"].ToString());
			oppUserDeck1 = JsonReader.Deserialize<CSOPP_Deck>(ClearJsonArray(data["c1"].ToString()));
			oppUserDeck2 = JsonReader.Deserialize<CSOPP_Deck>(ClearJsonArray(data["c2"].ToString()));
			oppUserDeck3 = JsonReader.Deserialize<CSOPP_Deck>(ClearJsonArray(data["c3"].ToString()));
			oppUserDeck4 = JsonReader.Deserialize<CSOPP_Deck>(ClearJsonArray(data["c4"].ToString()));
			oppUserDeck5 = JsonReader.Deserialize<CSOPP_Deck>(ClearJsonArray(data["c5"].ToString()));
			showPopupNum = 10;
		}
		else
		{
			pvpSearchRange++;
			if (pvpSearchRange <= 5)
			{
				SendPVP_Search(pvpSearchRange);
			}
			else
			{
				showPopupNum = 11;
			}
		}
	}

	// 찾은 상대와 대전 시작
	public void SendPVP_BattleStart()
	{
		currProtocol = "C_PVP_BATTLE_PART_START";
		state = NET_STATE.SENDED;
		axisSocket.Emit(Protocol["C_PVP_BATTLE_PART_START"].ToString(), new { });
	}

	// 답: ret (1: 시작, 0: 전투 불가, -1000: 작전시간 아님, -999/-1001: DB 오류), curStm
	protected void GetPVP_BattleStartAuth(JsonObject data)
	{
		currProtocol = "C_PVP_BATTLE_PART_START_RET";
		int ret = int.Parse(data["ret"].ToString());
		if (ret == 1)
		{
			if (data.ContainsKey("curStm"))
			{
				userData.curStm = int.Parse(data["curStm"].ToString());
			}
			pvpResult = 0;
			pvpGainRating = 0;
			showPopupNum = 10;
		}
		else if (ret < 0)
		{
			showPopupNum = ret;
		}
		else
		{
			showPopupNum = 11;
		}
	}

	// 대전 결과 보내기 (1: 승리, 2: 패배)
	public void SendPVP_BattleResult(int mResult)
	{
		pvpResult = mResult;
		currProtocol = "C_PVP_BATTLE_PART_RESULT";
		state = NET_STATE.SENDED;
		JsonObject jobj = new JsonObject();
		jobj.Add("result", mResult);
		axisSocket.Emit(Protocol["C_PVP_BATTLE_PART_RESULT"].ToString(), new { body = JsonEncrypt(jobj.ToString()) });
	}

	// 답: ret, gainRating (내 레이팅 증감). 이어서 PVP 전적을 받는다; 전투 화면은 그 답 (10: 승리, 11: 패배) 을 기다린다.
	protected void GetPVP_BattleResultAuth(JsonObject data)
	{
		currProtocol = "C_PVP_BATTLE_PART_RESULT_RET";
		int ret = int.Parse(data["ret"].ToString());
		pvpGainRating = 0;
		if (ret == 1 && data.ContainsKey("gainRating"))
		{
			pvpGainRating = int.Parse(data["gainRating"].ToString());
			myPVP_Rating += pvpGainRating;
		}
		getMyRankType = 1;
		SendPVP_MyState(1);
	}

	// PVP 전적 (남은 상자 수, 상자 연 시각). 0: 로비 진입 차례 (다음은 소모품 인벤), 1: 화면 표시
	public void SendPVP_MyState(int mType)
	{
		useType = mType;
		currProtocol = "C_PVP_MY_STATE";
		state = NET_STATE.SENDED;
		axisSocket.Emit(Protocol["C_PVP_MY_STATE"].ToString(), new { });
	}
	#endregion
}
