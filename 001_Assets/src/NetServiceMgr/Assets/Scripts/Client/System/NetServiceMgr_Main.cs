/*
 * Handles one slice of the client's request/response traffic with the server and keeps the local
 * game state that those replies feed. Each Send method sets currProtocol, marks state as SENDED
 * and emits a JSON payload (usually passed through JsonEncrypt) over axisSocket. The matching
 * Get…Auth handler parses the reply, updates shared fields such as the card deck, material
 * inventory, card book and chapter records, and signals the UI through showPopupNum or boolean
 * flags. Several Send methods store their arguments in fields (iSlot, lockSlot, lockFlag,
 * reselCardType, defRet, inAppBonusMode) that only the reply handler reads, so each reply must
 * follow its own request. Some handlers chain the next request, for example card book to guild
 * list or ticket inventory, DEF search to wave load, and team info to discover record.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using SimpleJson;
using JsonFx.Json;

public partial class NetServiceMgr : MonoSingleton<NetServiceMgr>
{
	/// <summary>
	/// A reply carrying "ret" sets popup 1100 and leaves the previous notice text untouched.
	/// Otherwise the ticker string is rebuilt from the "noti" array.
	/// </summary>
	protected void GetNoti_GetMSGAuth (JsonObject data)
	{
		string[] splitStr;
		string cNick = null;
		string card = null;
		string star = null;
		currProtocol = "C_NOTI_GET_MSG_RET";
		if (data.ContainsKey ("ret")) {
			showPopupNum = 1100;
			return;
		}
		// Concatenating onto a null string treats it as empty, so the first message simply starts
		// the new text.
		noticeAllMsg = null;
		notiMsg = JsonReader.Deserialize<CSNotiMsg[]> (((data ["noti"]).ToString ()));
		
		for (int i = 0; i < notiMsg.Length; i++) {
			// Entries with id 0 are skipped and add nothing to the ticker.
			if (notiMsg [i].id == 0)
				continue;

			if (notiMsg [i].msgType == 1) {
				noticeAllMsg += notiMsg [i].msg + "    ";
			} else if (notiMsg [i].msgType == 2) {
				// The message is split on commas into three pieces. A first piece "{user:nick"
				// gives "nick", and "card:101" gives "101", which is looked up with GetCharacName.
				// For the third piece the first four characters and any '}' are dropped, so
				// "xxxx3}" yields "3".
				splitStr = notiMsg [i].msg.Split (',');
				cNick = splitStr [0].Replace ("{user:", string.Empty);
				card = splitStr [1].Replace ("card:", string.Empty);
				star = splitStr [2].Remove (0, 4);
				star = star.Replace ("}", string.Empty);
				noticeAllMsg += "[FFFF00]" + cNick + "[-] ★" + star + " " + MonoSingleton<SysDataMgr>.instance.GetCharacName (card) + " 獲得    ";
			}
		}

		// The quest state request is chained only when authType and pageNumber are both 0.
		if (authType == 0 && pageNumber == 0) {
			SendGetDay_QuestState (0);
		}
		// The update flag depends on the raw array length, so it is set even when every entry was
		// skipped for id 0.
		if (notiMsg.Length > 0) {
			updateNewAllMsg = true;
		}
	}

	/// <summary>
	/// The reply handler reads mode back from inAppBonusMode: mode 1 takes the state-query path and
	/// any other value takes the reward-claim path.
	/// </summary>
	public void SendPremium_GetToday (int mode, byte mType)
	{
		inAppBonusMode = mode;
		authType = mType;
		currProtocol = "C_PREMIUM_GET_TODAY";
		state = NET_STATE.SENDED;
		JsonObject json = new JsonObject ();
		json.Add ("mode", mode);
		axisSocket.Emit (Protocol [currProtocol].ToString (), JsonEncrypt (json.ToString ()));
	}

	protected void GetPremium_GetTodayAuth (JsonObject data)
	{		
		// bitArr[i] holds 2^(i+1), so index 0 is 2 and index 29 is 2^30, which still fits in an
		// int. The lowest bit of sum1 is never tested.
		int[] bitArr = new int[30];
		todayBonusArr = 0;
		int idx = 0;
		
		currProtocol = "C_PREMIUM_GET_TODAY_RET";
		if (inAppBonusMode == 1) {
			inAppBonusGetList = new byte[30];
			for (int i = 0; i < bitArr.Length; i++) {
				bitArr [i] = (int)System.Math.Pow (2, (i + 1));
			}
			showPopupNum = 0;
			inAppBonusState = JsonReader.Deserialize<CSInAppBonusState> (data.ToString ());
			
			// For active 0 or 2 the bonus is off, and inAppBonusGetList stays all zeros from its
			// allocation.
			if (inAppBonusState.active == 0 || inAppBonusState.active == 2) {
				inAppBonusActive = false;
			} else {
				// Each claimed day is decoded from sum1. For example, sum1 = 6 has bits 2 and 4,
				// which marks days 0 and 1 as claimed. Matched bits are subtracted, which changes
				// the deserialized sum1.
				for (int i = 0; i < bitArr.Length; i++) {
					if ((inAppBonusState.sum1 & bitArr [i]) == bitArr [i]) {
						inAppBonusState.sum1 -= bitArr [i];
						inAppBonusGetList [i] = 1;
					} else {
						inAppBonusGetList [i] = 0;
					}
				}
				// The day index is the whole number of elapsed days minus one. For example, 2.5
				// days gives (int)2.5 = 2 and then index 1, while anything under one day gives -1.
				DateTime tCurrTime = GetChangeDateTime (inAppBonusState.startDate);
				TimeSpan tSpan = GetCurrUtcNow () - tCurrTime;
				if (tSpan.TotalDays < 1) {
					todayBonusArr = -1;
				} else {
					todayBonusArr = (int)tSpan.TotalDays;
					todayBonusArr--;
				}
				
				// The bonus counts as active only when the index is within 0..29 and that day is
				// still unclaimed.
				if (todayBonusArr == -1 || todayBonusArr >= 30) {
					inAppBonusActive = false;
				} else {
					if (inAppBonusGetList [todayBonusArr] == 1) {
						inAppBonusActive = false;
					} else {
						inAppBonusActive = true;
					}
				}
			}
			// The IAP listener state of 200 is set only when the request was sent with authType 0.
			if (authType == 0) {
				MonoSingleton<SysDataMgr>.instance.GoogleIAPListenerObj.IAPState = 200;
			}
		} else {
			// Claim path: the previous reward display is cleared first, then at most two rewards
			// are written at indexes 0 and 1.
			for (int i = 0; i < getRewardItemID.Length; i++) {
				getRewardItemID [i] = 0;
			}
			getRewardGold = 0;
			getRewardPoint = 0;
			mRwCardOpt_MakeCnt = 0;	// 옵션변경열쇠 개수 초기화
			inAppBonusGet = JsonReader.Deserialize<CSInAppBonusGet> (data.ToString ());
			// A slot-1 reward of type 1 counts as an option-change key and never enters the item
			// inventory. Rewards of other types go through PushItemInven. The id, slot and count
			// are still recorded for display when slot1 is 0.
			if (inAppBonusGet.slot1 > 0) {
				if (inAppBonusGet.type1 == 1) {
					mRwCardOpt_MakeCnt++;
				} else {
					PushItemInven (inAppBonusGet.slot1, inAppBonusGet.i1, inAppBonusGet.cnt1);
				}
			}
			getRewardItemID [idx] = inAppBonusGet.i1;
			getRewardSlots [idx] = inAppBonusGet.slot1;
			getRewardCnts [idx] = inAppBonusGet.cnt1;
			idx++;
			if (inAppBonusGet.slot2 > 0) {
				if (inAppBonusGet.type2 == 1) {
					mRwCardOpt_MakeCnt++;
				} else {
					PushItemInven (inAppBonusGet.slot2, inAppBonusGet.i2, inAppBonusGet.cnt2);
				}
			}
			getRewardItemID [idx] = inAppBonusGet.i2;
			getRewardSlots [idx] = inAppBonusGet.slot2;
			getRewardCnts [idx] = inAppBonusGet.cnt2;
			idx++;
			showPopupNum = 10;
			inAppBonusActive = false;
		}
		// Both paths end by requesting the guild support state.
		MonoSingleton<NetServiceMgr>.instance.SendGuildSupportState ();
	}

	/// <summary>
	/// trainCard is cleared before sending, and only a successful reply sets it back to true, so
	/// the UI can poll it for completion.
	/// </summary>
	public void SendCardTrainingPt (int mSlot, int mPoint)
	{
		trainCard = false;
		checkCardLvUp = false;
		currProtocol = "C_HERO_USE_TRAINING_POINT";
		state = NET_STATE.SENDED;
		JsonObject json = new JsonObject ();
		json.Add ("slot", mSlot);
		json.Add ("point", mPoint);
		axisSocket.Emit (Protocol [currProtocol].ToString (), JsonEncrypt (json.ToString ()));
	}

	/// <summary>
	/// On ret 1 the trained slot, level, experience and the remaining point total are taken from
	/// the reply. Any other ret leaves trainCard false.
	/// </summary>
	protected void GetCardTrainingPtAuth (JsonObject data)
	{
		int mRet = int.Parse (data ["ret"].ToString ());
		if (mRet == 1) {
			trainslot = int.Parse (data ["slot"].ToString ());
			trainlv = int.Parse (data ["lv"].ToString ());
			trainexp = int.Parse (data ["exp"].ToString ());
			userProperty.point = int.Parse (data ["curPoint"].ToString ());
			trainCard = true;
		}
	}

	/// <summary>
	/// mDeleteSlot is kept in iSlot so that the success handler knows which inventory item was
	/// consumed.
	/// </summary>
	public void SendMountGradeItem (int mSlot, int mNum1, int mDeleteSlot)
	{
		iSlot = mDeleteSlot;
		currProtocol = "C_MOUNT_GRADE_ITEM_PUTON";
		state = NET_STATE.SENDED;
		JsonObject json = new JsonObject ();
		json.Add ("cSlot", mSlot);
		json.Add ("mNum", mNum1);
		json.Add ("iSlot", mDeleteSlot);		
		axisSocket.Emit (Protocol [currProtocol].ToString (), JsonEncrypt (json.ToString ()));
	}

	protected void GetMountGradeIteAuth (JsonObject data)
	{
		currProtocol = "C_MOUNT_GRADE_ITEM_PUTON_RET";
		int mRet = int.Parse (data ["ret"].ToString ());
		if (mRet == 1) {
			// The consumed item is removed locally only after the server confirms with ret 1.
			DeleteMyItemInven (iSlot);
			showPopupNum = 3;
		}
	}

	public void SendItemSock_PUTON (int mSlot, int mNum)
	{
		currProtocol = "C_ITEM_SOCK_PUTON";
		state = NET_STATE.SENDED;
		JsonObject json = new JsonObject ();
		json.Add ("mNum", mNum);	// 장비 장착할.
		json.Add ("mSlot", mSlot);
		axisSocket.Emit (Protocol [currProtocol].ToString (), JsonEncrypt (json.ToString ()));
	}

	protected void GetItemSock_PUTONAuth (JsonObject data)
	{
		currProtocol = "C_ITEM_SOCK_PUTON_RET";
		int mRet = int.Parse (data ["ret"].ToString ());
		if (mRet == 1) {
		}
	}

	/// <summary>
	/// reselCardType selects the follow-up in the reply handler. sendTotalCount restarts only for
	/// mType 0.
	/// </summary>
	public void SendReselCard (int mSlot, int mType)
	{//mType == 0 그리드 판매, mType == 1 화살표, mType == 2 우측 리셀 테이블 태이블 화살표
		if (mType == 0) {
			sendTotalCount = 0;
		}
		reselCardType = mType;
		currProtocol = "C_RESEL_CARD";
		state = NET_STATE.SENDED;
		JsonObject json = new JsonObject ();
		json.Add ("slot", mSlot);
		axisSocket.Emit (Protocol [currProtocol].ToString (), JsonEncrypt (json.ToString ()));
	}

	protected void GetReselCardAuth (JsonObject data)
	{
		currProtocol = "C_RESEL_CARD_RET";
		int mRet = int.Parse (data ["ret"].ToString ());

		// selecGoHomeCnt counts down the resells still pending, as filled by
		// SelectGrade3GoHomeAll. Intermediate successes bump sendTotalCount and raise popup 10.
		// The final success stores the new point total and either raises a popup (type 2) or
		// refreshes the character view.
		if (mRet == 1) {
			selecGoHomeCnt--;
			if (selecGoHomeCnt > 0) {
				sendTotalCount++;
				showPopupNum = 10;
			} else {
				userProperty.point = int.Parse (data ["curPt"].ToString ());
				if (reselCardType == 2) {
					MonoSingleton<NetServiceMgr>.instance.showPopupNum = 10;
				} else {
					MonoSingleton<MainMenuManager>.instance.updateCharacInfo = true;
					deleteTableView = true;
				}
			}
			// The card inventory is reloaded only after the last pending resell and only while the
			// CHARACTER_GET menu is open.
			if (selecGoHomeCnt == 0 && MonoSingleton<MainMenuManager>.instance.currMenuState == MAIN_MENU.CHARACTER_GET) {
				MonoSingleton<NetServiceMgr>.instance.SendGetCardInven (reselCardType);
			}
		}
	}

	/// <summary>
	/// Selects at most 10 cards of grade 3 or lower that are not locked, are not in a deck and pass
	/// CheckAllEnableCard. It records their slots and deck indexes and sums gohomeExp by grade into
	/// getGoHomePoint.
	/// </summary>
	public void SelectGrade3GoHomeAll ()
	{
		selectGrade3All = false;
		if (selecGoHomeCnt == 10)
			return;
		UI_CharacterInfo.getGoHomePoint = 0;
		selecGoHomeCnt = 0;
		for (int i = 0; i < myCardDeckTotalCnt; i++) {
			if (myCardDeck [i].grade <= 3 && !CheckCardLock (MonoSingleton<NetServiceMgr>.instance.myCardDeck [i].slot) && !CheckDeckSet (MonoSingleton<NetServiceMgr>.instance.myCardDeck [i].slot)) {
				if (CheckAllEnableCard (MonoSingleton<NetServiceMgr>.instance.myCardDeck [i].slot)) {
					UI_CharacterInfo.getGoHomePoint += UI_CharacterInfo.gohomeExp [myCardDeck [i].grade];
					cardGoHomeSlots [selecGoHomeCnt] = MonoSingleton<NetServiceMgr>.instance.myCardDeck [i].slot;
					cardGoHomeIndexs [selecGoHomeCnt] = i;
					selecGoHomeCnt++;
				}
				// The cap is checked only for cards that passed the grade, lock and deck tests.
				if (selecGoHomeCnt == 10)
					break;
			}
		}
		// selectGrade3All is true only when at least one card was picked.
		if (selecGoHomeCnt > 0) {
			selectGrade3All = true;
			UI_CharacterInfo.updateGoHomePoint = true;
		}
	}

	/// <summary>
	/// evoluCardSlot and materialCardSlot must already be set by the caller.
	/// </summary>
	public void SendGradeUpCard ()
	{
		currProtocol = "C_HERO_GRADE_UP";
		state = NET_STATE.SENDED;
		JsonObject json = new JsonObject ();
		json.Add ("mSlot", evoluCardSlot);
		json.Add ("sSlot", materialCardSlot);
		axisSocket.Emit (Protocol [currProtocol].ToString (), JsonEncrypt (json.ToString ()));
	}

	protected void GetGradeUpCardAuth (JsonObject data)
	{
		int mRet = int.Parse (data ["ret"].ToString ());
		if (mRet == 1) {
			newCreateOpt = false;
			// mType 1 means the reply carries the new gold total in "money".
			if (int.Parse (data ["mType"].ToString ()) == 1) {
				userProperty.gold = int.Parse (data ["money"].ToString ());
			}
			MonoSingleton<MainMenuManager>.instance.updateCharacInfo = true;
			deleteTableView2 = true;
		}
	}

	public void SendRankUpCard ()
	{
		currProtocol = "C_HERO_RANK_UP";
		state = NET_STATE.SENDED;
		JsonObject json = new JsonObject ();
		json.Add ("mSlot", evoluCardSlot);
		json.Add ("sSlot", materialCardSlot);
		json.Add ("matSlot", materialStoneSlot);
		axisSocket.Emit (Protocol [currProtocol].ToString (), JsonEncrypt (json.ToString ()));
	}

	protected void GetRankUpCardAuth (JsonObject data)
	{
		int mRet = int.Parse (data ["ret"].ToString ());
		if (mRet == 1) {
			if (int.Parse (data ["mType"].ToString ()) == 1) {
				userProperty.gold = int.Parse (data ["money"].ToString ());
			}
			// The stone's remaining count comes from the reply. A count of 0 removes the stone
			// from the material inventory.
			ResetMaterialInven (int.Parse (data ["matSlot"].ToString ()), int.Parse (data ["matCnt"].ToString ()));
			newCreateOpt = false;
			// At grade 4 or MAX_CARD_GRADE, or when the card has no second option, the options are
			// cleared and regenerated through SendCardOpt. Otherwise the view is refreshed
			// directly.
			if (retCardGrade == 4 || retCardGrade == MAX_CARD_GRADE) {
				newCreateOpt = true;
				retCardOpt1 = retCardOpt2 = retCardOpt3 = 0;
				SendCardOpt (evoluCardSlot, 3, 0);
			} else {
				if (currCardOpt2 == 0) {
					newCreateOpt = true;
					retCardOpt1 = retCardOpt2 = retCardOpt3 = 0;
					SendCardOpt (evoluCardSlot, 3, 0);
				} else {
					MonoSingleton<MainMenuManager>.instance.updateCharacInfo = true;
					deleteTableView2 = true;
				}
			}
		}
	}

	/// <summary>
	/// Sets the count on the first entry with the slot, searching only the first materialInvenCount
	/// entries. When the count is 0 it rebuilds the array without any entry of that slot. For
	/// example, slots [4,7,9] with mSlot 7 and count 0 become [4,9] with a count of 2.
	/// </summary>
	private void ResetMaterialInven (int mSlot, int mCount)
	{
		int i;
		int cIdx = 0;
		for (i = 0; i < materialInvenCount; i++) {
			if (materialInven [i].slot == mSlot) {
				materialInven [i].count = mCount;
				break;
			}
		}
		if (mCount == 0) {
			CSMaterialInven[] cpyInven = new CSMaterialInven[materialInven.Length];
			for (i = 0; i < materialInven.Length; i++) {
				if (materialInven [i].slot != mSlot) { 
					cpyInven [cIdx] = materialInven [i];
					cIdx++;
				}
			}
			materialInven = null;
			materialInven = new CSMaterialInven[cIdx];
			for (i = 0; i < cIdx; i++) {
				materialInven [i] = new CSMaterialInven ();
				materialInven [i] = cpyInven [i];
			}
			cpyInven = null;
			materialInvenCount = cIdx;
		}
	}

	public void SendCardBookList ()
	{
		currProtocol = "C_CARDBOOK_LIST";
		state = NET_STATE.SENDED;
		axisSocket.Emit (Protocol [currProtocol].ToString ());
	}

	/// <summary>
	/// The book always holds CARD_BOOK_TOTAL zeroed entries. The first book.Length entries are then
	/// copied from the reply, so the reply must not exceed that total.
	/// </summary>
	protected void GetCardBookListAuth (JsonObject data)
	{
		cardBook = new CSCardBook[CARD_BOOK_TOTAL];
		for (int i = 0; i < CARD_BOOK_TOTAL; i++) {
			cardBook [i] = new CSCardBook ();
			cardBook [i].idx = cardBook [i].open = cardBook [i].rLv = cardBook [i].rPt = 0;
		}
		CSCardBook[] book = JsonReader.Deserialize<CSCardBook[]> (((data ["card"]).ToString ()));

		cardBookTotalCount = book.Length;
		for (int i = 0; i < cardBookTotalCount; i++) {
			cardBook [i].idx = book [i].idx;
			cardBook [i].open = book [i].open;
			cardBook [i].rLv = book [i].rLv;
			cardBook [i].rPt = book [i].rPt;
		}
		book = null;
		// The popup is closed before the next request is chained, which depends on guild state 2.
		MonoSingleton<PopupWinManager>.instance.popupNum = POPUP_NUMBER.NONE;
		if (myGuildState == 2) {
			SendGuildUserList ((int)GUILD_TYPE.WARVOTELIST, 0);
		} else {
			SendGetTicketInven (0);
		}
	}

	/// <summary>
	/// mCardID is parsed with Convert.ToInt32, so text that is not numeric throws instead of
	/// returning false.
	/// </summary>
	public bool CheckMyCardOpening (string mCardID)
	{
		for (int i = 0; i < cardBookTotalCount; i++) {
			if (cardBook [i].idx == System.Convert.ToInt32 (mCardID)) {
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Counts the card-info entries that appear in the book, running one linear book search per
	/// card.
	/// </summary>
	public int GetMyCardOpenCnt ()
	{
		int cardOpening = 0;
		for (int i = 0; i < cardInfoTotalCnt; i++) {
			if(CheckMyCardOpening (cardInfo[i].id.ToString ()))
			{
				cardOpening++;
			}
		}
		return cardOpening;
	}

	/// <summary>
	/// Returns the entry's open value, or 1 when the card is not in the book.
	/// </summary>
	public int GetMyCardOpenLevel (string mCardID)
	{
		for (int i = 0; i < cardBookTotalCount; i++) {
			if (cardBook [i].idx == System.Convert.ToInt32 (mCardID)) {
				return cardBook [i].open;
			}
		}
		return 1;
	}

	/// <summary>
	/// The slot and flag are kept so the reply can apply the lock locally.
	/// </summary>
	public void SendLockCard (int slot, int flag)
	{
		currProtocol = "C_LOCK_CARD";
		state = NET_STATE.SENDED;
		lockSlot = slot;
		lockFlag = flag;
		JsonObject json = new JsonObject ();
		json.Add ("slot", slot);
		json.Add ("flag", flag);
		axisSocket.Emit (Protocol [currProtocol].ToString (), JsonEncrypt (json.ToString ()));
	}

	protected void GetLockCardAuth (JsonObject data)
	{
		currProtocol = "C_LOCK_CARD_RET";
		int mRet = int.Parse (data ["ret"].ToString ());
		if (mRet == 1) {
			SetCardLock (lockSlot, lockFlag);
			showPopupNum = 10;
		}
	}

	/// <summary>
	/// The lock state is stored in the card's regEpoc field.
	/// </summary>
	private void SetCardLock (int mSlot, int mFlag)
	{
		for (int i = 0; i < myCardDeckTotalCnt; i++) {
			if (myCardDeck [i].slot == mSlot) {
				myCardDeck [i].regEpoc = mFlag;
				break;
			}
		}
	}

	/// <summary>
	/// A nonzero regEpoc means the card is locked. A slot that is not in the deck reads as
	/// unlocked.
	/// </summary>
	public bool CheckCardLock (int mSlot)
	{
		int i, j = 0;
		for (i = 0; i < myCardDeckTotalCnt; i++) {
			if (myCardDeck [i].slot == mSlot) {
				j = myCardDeck [i].regEpoc;
				break;
			}
		}
		
		if (j == 0) {
			return false;
		} else {
			return true;
		}
	}

	///////////////////////////////////////////////////////////////////////
	public void SendDEF_Start ()
	{
		MonoSingleton<NetServiceMgr>.instance.currProtocol = "C_DEFWAR_START";// 다른 방법을 강구해 본다. // 보내지고 받상태인데도...(레스폰스)
		MonoSingleton<NetServiceMgr>.instance.state = NET_STATE.SENDED;
		axisSocket.Emit (Protocol ["C_DEFWAR_START"].ToString ());
	}

	protected void GetDEF_StartAuth (JsonObject data)
	{
		MonoSingleton<NetServiceMgr>.instance.currProtocol = "C_DEFWAR_START_RET";
		int mRet = int.Parse (data ["ret"].ToString ());
		if (mRet == 1) {
		}
	}
	//-------------------------------------------------
	public void SendDEF_Search (int mRange)
	{
		// The range is stored so the reply handler can widen it and search again.
		defSearchRange = mRange;
		MonoSingleton<NetServiceMgr>.instance.currProtocol = "C_DEFWAR_SEARCH";
		MonoSingleton<NetServiceMgr>.instance.state = NET_STATE.SENDED;
		JsonObject json = new JsonObject ();
		json.Add ("range", mRange);
		axisSocket.Emit (Protocol ["C_DEFWAR_SEARCH"].ToString (), JsonEncrypt (json.ToString ()));
	}

	protected void GetDEF_SearchAuth (JsonObject data)
	{
		int userNum = 0;
		MonoSingleton<NetServiceMgr>.instance.currProtocol = "C_DEFWAR_SEARCH_RET";
		int mRet = int.Parse (data ["ret"].ToString ());
		if (mRet == 1) {
			userNum = int.Parse (data ["userNum"].ToString ());
			// Fewer than 15 users widens the range by one up to 5. For example, a start at 1 tries
			// 1 through 5 and then shows popup 11. Fifteen or more users moves on to loading the
			// wave.
			if (userNum < 15) {
				defSearchRange++;
				if (defSearchRange <= 5) {
					SendDEF_Search (defSearchRange);
				} else {
					showPopupNum = 11;
				}
			} else {
				SendDEF_LoadWave ();
			}
		} else {
			// A failed search widens the range in the same way.
			defSearchRange++;
			if (defSearchRange <= 5) {
				SendDEF_Search (defSearchRange);
			} else {
				showPopupNum = 11;
			}
		}
	}
	//-------------------------------------------------
	public void SendDEF_LoadWave ()
	{
		MonoSingleton<NetServiceMgr>.instance.currProtocol = "C_DEFWAR_LOAD_WAVE";
		MonoSingleton<NetServiceMgr>.instance.state = NET_STATE.SENDED;
		axisSocket.Emit (Protocol ["C_DEFWAR_LOAD_WAVE"].ToString ());
	}

	protected void GetDEF_LoadWaveAuth (JsonObject data)
	{
		MonoSingleton<NetServiceMgr>.instance.currProtocol = "C_DEFWAR_LOAD_WAVE_RET";
		int mRet = int.Parse (data ["ret"].ToString ());
		if (mRet == 1) {
			oppUser = new CSOPP_User ();
			oppUser.eName = data ["eName"].ToString ();
			oppUser.Lv = int.Parse (data ["Lv"].ToString ());
			oppUser.icon = int.Parse (data ["icon"].ToString ());
			oppUser.rating = int.Parse (data ["rating"].ToString ());
			// Each deck string passes through ClearJsonArray before being read as a single
			// CSOPP_Deck.
			oppUserDeck1 = JsonReader.Deserialize<CSOPP_Deck> (ClearJsonArray (data ["c1"].ToString ()));
			oppUserDeck2 = JsonReader.Deserialize<CSOPP_Deck> (ClearJsonArray (data ["c2"].ToString ()));
			oppUserDeck3 = JsonReader.Deserialize<CSOPP_Deck> (ClearJsonArray (data ["c3"].ToString ()));
			oppUserDeck4 = JsonReader.Deserialize<CSOPP_Deck> (ClearJsonArray (data ["c4"].ToString ()));
			showPopupNum = 10;
		} else {
			// Any reply other than 1 requests the wave again immediately.
			SendDEF_LoadWave ();	//ONLY WAVE_DB error
		}
	}
	//-------------------------------------------------
	public void SendDEF_Clear (int mclear)
	{
		// defRet is kept so the reply can choose popup 10 for a value of 1 and 11 for anything
		// else.
		defRet = mclear;
		MonoSingleton<NetServiceMgr>.instance.currProtocol = "C_DEFWAR_CLEAR";
		MonoSingleton<NetServiceMgr>.instance.state = NET_STATE.SENDED;
		JsonObject json = new JsonObject ();
		json.Add ("clear", mclear);
		axisSocket.Emit (Protocol ["C_DEFWAR_CLEAR"].ToString (), JsonEncrypt (json.ToString ()));
	}

	protected void GetDEF_ClearAuth (JsonObject data)
	{
		MonoSingleton<NetServiceMgr>.instance.currProtocol = "C_DEFWAR_CLEAR_RET";
		int mRet = int.Parse (data ["ret"].ToString ());
		if (mRet == 1) {
			CSDef_RW defRW = JsonReader.Deserialize<CSDef_RW> (data ["item"].ToString ());
			// The reward item enters the inventory before the result popup is chosen.
			PushItemInven (defRW.slot, defRW.id, defRW.cnt);

			if (defRet == 1) {
				showPopupNum = 10;
			} else {
				showPopupNum = 11;
			}
		}
	}
	//-------------------------------------------------
	public void SendDEF_State ()
	{
		MonoSingleton<NetServiceMgr>.instance.currProtocol = "C_DEFWAR_STATE";
		MonoSingleton<NetServiceMgr>.instance.state = NET_STATE.SENDED;
		axisSocket.Emit (Protocol ["C_DEFWAR_STATE"].ToString ());
	}

	protected void GetDEF_StateAuth (JsonObject data)
	{
		MonoSingleton<NetServiceMgr>.instance.currProtocol = "C_DEFWAR_STATE_RET";
		int mRet = int.Parse (data ["ret"].ToString ());
		if (mRet == 1) {
		}
	}

	public bool IsTrainingStartReceive {
		get {
			return isTrainingStartReceive;
		}
		set {
			isTrainingStartReceive = value;
		}
	}

	public void SendGetRecordEpisode (int mChapter)
	{
		currProtocol = "C_GET_RECORD_EPISODE";
		state = NET_STATE.SENDED;
		JsonObject json = new JsonObject ();
		json.Add ("epIdx", mChapter);
		axisSocket.Emit (Protocol [currProtocol].ToString (), JsonEncrypt (json.ToString ()));
	}

	protected void GetRecordEpisodeAuth (JsonObject data)
	{
		currProtocol = "C_GET_RECORD_EPISODE_RET";
		// The literal "[]" means there are no records. Otherwise each record is copied into
		// chapterClearData, which must already be large enough.
		string data1 = data ["stage"].ToString ();
		if (data1.Equals ("[]")) {
			chapterClearDatCnt = 0;
		} else {
			
			chapterStageInf = JsonReader.Deserialize<CSChapterStage[]> (data1);
			for (int i = 0; i < chapterStageInf.Length; i++) {
				chapterClearData [i] = chapterStageInf [i];
			}
			chapterClearDatCnt = chapterStageInf.Length;
			chapterStageInf = null;
		}
		showPopupNum = 10;
	}

	/// <summary>
	/// Appends at the current count and stores a 1-based slot. With 3 records, this writes index 3
	/// with slot 4.
	/// </summary>
	public void RecordChapterClear (int mIdx, int mBitSum)
	{
		int i = chapterClearDatCnt;
		chapterClearData [i].slot = i + 1;
		chapterClearData [i].idx = mIdx;
		chapterClearData [i].result = 1;
		chapterClearData [i].bitSum = mBitSum;
		chapterClearDatCnt++;
	}

	public bool CheckStageAreaRec ()
	{
		if (chapterClearDatCnt == 0) {
			return false;
		}
		return true;
	}

	/// <summary>
	/// Updates only the first record with the index. An unknown index is a no-op.
	/// </summary>
	public void SetStageAreaAchv (int mIdx, int mAchvValue)
	{
		if (chapterClearDatCnt == 0) {
			return;
		}
		for (int i = 0; i < chapterClearDatCnt; i++) {
			if (chapterClearData [i].idx == mIdx) {
				chapterClearData [i].bitSum = mAchvValue;
				break;
			}
		}
	}

	/// <summary>
	/// Same lookup as SetStageAreaAchv, but it writes the result field instead of bitSum.
	/// </summary>
	public void SetStageAreaRank (int mIdx, int mAchvValue)
	{
		if (chapterClearDatCnt == 0) {
			return;
		}
		for (int i = 0; i < chapterClearDatCnt; i++) {
			if (chapterClearData [i].idx == mIdx) {
				chapterClearData [i].result = mAchvValue;
				break;
			}
		}
	}

	public bool CheckSetAreaRank (int mIdx)
	{
		for (int i = 0; i < chapterClearDatCnt; i++) {
			if (chapterClearData [i].idx == mIdx) {
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Returns 0 both when no records exist and when the index is absent.
	/// </summary>
	public int CurrGetStageAreaAchv (int mIdx)
	{
		if (chapterClearDatCnt == 0) {
			return 0;
		}
		for (int i = 0; i < chapterClearDatCnt; i++) {
			if (chapterClearData [i].idx == mIdx) {
				return chapterClearData [i].bitSum;
			}
		}
		return 0;
	}

	/// <summary>
	/// Like CurrGetStageAreaAchv, but it returns the result field.
	/// </summary>
	public int CurrGetStageAreaRank (int mIdx)
	{
		if (chapterClearDatCnt == 0) {
			return 0;
		}
		for (int i = 0; i < chapterClearDatCnt; i++) {
			if (chapterClearData [i].idx == mIdx) {
				return chapterClearData [i].result;
			}
		}
		return 0;
	}

	public void SendGetTeamInfo ()
	{
		currProtocol = "C_GET_TEAM_INFO";
		state = NET_STATE.SENDED;
		axisSocket.Emit (Protocol [currProtocol].ToString ());
	}

	protected void GetTeamInfoAuth (JsonObject data)
	{
		// The reply must hold at least 10 teams. Each row gets five slots, and the sixth column is
		// forced to 0.
		CSTeamInf[] sht = JsonReader.Deserialize<CSTeamInf[]> (data ["team"].ToString ());
		for (int i = 0; i < 10; i++) {
			myDeckInfo.characDeckSlot [i, 0] = sht [i].t1;
			myDeckInfo.characDeckSlot [i, 1] = sht [i].t2;
			myDeckInfo.characDeckSlot [i, 2] = sht [i].t3;
			myDeckInfo.characDeckSlot [i, 3] = sht [i].t4;
			myDeckInfo.characDeckSlot [i, 4] = sht [i].t5;
			myDeckInfo.characDeckSlot [i, 5] = 0;
		}
		// Only the first five columns of every row are converted from slot to card ID.
		for (int i = 0; i < 5; i++) {
			myDeckInfo.characDeckID [0, i] = GetCardSlotCovertID (myDeckInfo.characDeckSlot [0, i]);
			myDeckInfo.characDeckID [1, i] = GetCardSlotCovertID (myDeckInfo.characDeckSlot [1, i]);
			myDeckInfo.characDeckID [2, i] = GetCardSlotCovertID (myDeckInfo.characDeckSlot [2, i]);
			myDeckInfo.characDeckID [3, i] = GetCardSlotCovertID (myDeckInfo.characDeckSlot [3, i]);
			myDeckInfo.characDeckID [4, i] = GetCardSlotCovertID (myDeckInfo.characDeckSlot [4, i]);
			myDeckInfo.characDeckID [5, i] = GetCardSlotCovertID (myDeckInfo.characDeckSlot [5, i]);
			myDeckInfo.characDeckID [6, i] = GetCardSlotCovertID (myDeckInfo.characDeckSlot [6, i]);
			myDeckInfo.characDeckID [7, i] = GetCardSlotCovertID (myDeckInfo.characDeckSlot [7, i]);
			myDeckInfo.characDeckID [8, i] = GetCardSlotCovertID (myDeckInfo.characDeckSlot [8, i]);
			myDeckInfo.characDeckID [9, i] = GetCardSlotCovertID (myDeckInfo.characDeckSlot [9, i]);
		}
		sht = null;
		// Team loading is followed by the discover record request.
		SendDiscoverRecord(0);
	}
}
