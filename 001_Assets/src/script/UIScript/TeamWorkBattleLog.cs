/*
 * Fills one row of the team raid list from one of three lists on NetServiceMgr, chosen by
 * allbatListTapNum. Tab 0 uses allbatEnableLog and shows a live countdown with a join button. Tab
 * 1 uses allbatRewardLog and shows a claim button. Tab 2 uses allbatEndLog and shows a history
 * button. initContents sets nIndexNum, which the click handlers use to index the same list. Start
 * and LateUpdate show the boss HP gauge only while the grandparent UI_TeamWork is not on its
 * battle screen.
 */
using UnityEngine;
using System;
using System.Collections;

public class TeamWorkBattleLog : MonoBehaviour {

	public UISprite characterIconSpr;
	public UILabel LogTitleLabel;
	public UILabel TimeLabel;
	public UILabel BossLevelLabel;
	public UILabel BossNameLabel;
	/// <summary>
	/// Found lazily in initContents, and enabled only on tab 0.
	/// </summary>
	private UILabel staminaLbl;
	public GameObject NowBattleObj;
	public GameObject EndBattleObj;
	public GameObject LockObj;
	public GameObject RewardSpriteObj;		//보상받지 않은 버튼의 보상Display표시

	private GameObject damageLinkBtnObj;		//리스트의 종류에 따라 해당 버튼표시할 컴포넌트.
	private GameObject joinBtnObj;		//endTime종료된 레이드의 경우 버튼표시 안함.

	#region DATA_INDEX

	/// <summary>
	/// Index into whichever log list matches the current tab; written by initContents and read by
	/// every other method.
	/// </summary>
	public int nIndexNum;

	#endregion

	#region NOW_BTL_BOSS_HP_INFO

	public GameObject HpGageSet;
	private UILabel mainBossHpLabel;
	private UISprite mainBossHpGage;

	#endregion

	/// <summary>
	/// Kept so that initContents can stop this row's countdown before it starts another, since a
	/// row can be filled again with new data.
	/// </summary>
	private Coroutine raidTimerCorou;


	private void Start() {
		// Forces x to 230 and z to 0, and keeps the y that the list layout gave the row.
		gameObject.transform.localPosition = new Vector3(230f, gameObject.transform.localPosition.y, 0f);

		// Replaces any inspector value with the child named "BossHp", which LateUpdate toggles
		// later.
		HpGageSet = gameObject.transform.FindChild("BossHp").gameObject;
		mainBossHpLabel = gameObject.transform.FindChild("BossHp").FindChild("BossHpLabel").GetComponent<UILabel>();
		mainBossHpGage = gameObject.transform.FindChild("BossHp").FindChild("BossHpGage").GetComponent<UISprite>();
		// Unless the battle screen is up, this reads allbatEnableLog at nIndexNum, so the index
		// must already be valid when Start runs.
		GetMainBossHp();
	}

	public void GetMainBossHp() {
		// The UI_TeamWork component sits two levels up in the hierarchy.
		if (gameObject.transform.parent.parent.gameObject.GetComponent<UI_TeamWork>().IsBattleScreen) {
			HpGageSet.SetActive(false);
		} else {
			// The shared current slot is set first because the two HP getters below take no slot
			// argument.
			MonoSingleton<NetServiceMgr>.instance.allBat_currSlot = MonoSingleton<NetServiceMgr>.instance.allbatEnableLog[nIndexNum].slot;

			mainBossHpLabel.text = MonoSingleton<NetServiceMgr>.instance.GetFind_AllBatBossHp() + "/" + MonoSingleton<NetServiceMgr>.instance.GetFind_AllBatBossMax();
			// Both values are cast to float so the division is not an integer division: 300 HP of
			// 1200 gives a fill of 0.25 rather than 0.
			mainBossHpGage.fillAmount = (float)MonoSingleton<NetServiceMgr>.instance.GetFind_AllBatBossHp() / (float)MonoSingleton<NetServiceMgr>.instance.GetFind_AllBatBossMax();
		}
	}

	public void OnClickedSituation() {
		// Clicks are ignored while a popup is open.
		if (MonoSingleton<PopupWinManager>.instance.GetPopupSet()) return;

		if (MonoSingleton<NetServiceMgr>.instance.allbatListTapNum == 1) {
			// Sends the claim for this entry's seq, then marks it claimed locally and redraws. The
			// claim button and reward sprite disappear without waiting for a reply.
			MonoSingleton<NetServiceMgr>.instance.SendAllBat_ClearRW(MonoSingleton<NetServiceMgr>.instance.allbatRewardLog[nIndexNum].seq);
			MonoSingleton<NetServiceMgr>.instance.allbatRewardLog[nIndexNum].giveCheck = 1;
			initContents(nIndexNum);

		} else if (MonoSingleton<NetServiceMgr>.instance.allbatListTapNum == 2) {
			// On tab 0 nothing happens here, because initContents hides this button on that tab.
			MonoSingleton<NetServiceMgr>.instance.SendAllBat_HistoryUser(MonoSingleton<NetServiceMgr>.instance.allbatEndLog[nIndexNum].seq,0);
		}
	}

	public void OnClickedJoinBattle() {
		if (MonoSingleton<PopupWinManager>.instance.GetPopupSet()) return;

		MonoSingleton<NetServiceMgr>.instance.allBat_currSlot = MonoSingleton<NetServiceMgr>.instance.allbatEnableLog[nIndexNum].slot;
		MonoSingleton<NetServiceMgr>.instance.allBat_currLimitTime = MonoSingleton<NetServiceMgr>.instance.allbatEnableLog[nIndexNum].limitTime;
		DateTime serEndDate = MonoSingleton<NetServiceMgr>.instance.GetChangeDateTime(MonoSingleton<NetServiceMgr>.instance.allBat_currLimitTime);

		//종료시간은 서버 응답시간보다 나중이어야함.
		if (serEndDate <= MonoSingleton<NetServiceMgr>.instance.GetCurrUtcNow()) {
			MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.ALLBAT_ERROR3,
																POPUP_TYPE.TOUCH, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU, string.Empty, "ALLBAT_ERROR3", true);
			return;
		}

		// Requests the list with mode 3 for the slot stored above.
		MonoSingleton<NetServiceMgr>.instance.SendAllBat_List(3,MonoSingleton<NetServiceMgr>.instance.allBat_currSlot);

	}

	/// <summary>
	/// Redraws once a minute until initContents stops it. Example: 2.5 hours left gives TotalHours
	/// 2, so the label shows 2 hours. 45 minutes left gives TotalHours 0, so it shows 45 minutes. A
	/// time already past falls into the minutes branch and is clamped to 0.
	/// </summary>
	private IEnumerator startLimitTimer(UILabel mLabel,DateTime dateTime) {
		while (true) {
			TimeSpan ts = dateTime - MonoSingleton<NetServiceMgr>.instance.currSerNowTime;
			if ((int)ts.TotalHours > 0) {
				mLabel.text = "残り" + (int)ts.TotalHours + "時間";
			} else {
				mLabel.text = "残り" + Mathf.Max(0,(int)ts.TotalMinutes) + "分";
			}
			yield return new WaitForSeconds(60f);
		}
	}

	public void initContents(int index) {

		nIndexNum = index;

		// Stops the old countdown so that two coroutines never write TimeLabel at once.
		if (raidTimerCorou != null) {
			StopCoroutine(raidTimerCorou);
			raidTimerCorou = null;
		}

		// Child lookups happen only on the first call and are cached for later calls.
		if (damageLinkBtnObj == null) {
			damageLinkBtnObj = transform.FindChild("NowSituationButton").gameObject;
		}

		if (joinBtnObj == null) {
			joinBtnObj = transform.FindChild("JoinButton").gameObject;
		}
		if (staminaLbl == null) {
			staminaLbl = transform.FindChild("StmLabel").GetComponent<UILabel>();
		}

		// Tab 0 is a running raid: countdown, join button, and stamina label shown; lock, end
		// marker, and reward sprite hidden.
		if (MonoSingleton<NetServiceMgr>.instance.allbatListTapNum == 0) {
			characterIconSpr.spriteName = MonoSingleton<NetServiceMgr>.instance.allbatEnableLog[nIndexNum].bossID.ToString();

			LogTitleLabel.text = MonoSingleton<NetServiceMgr>.instance.GetMyGuildUserName(MonoSingleton<NetServiceMgr>.instance.allbatEnableLog[nIndexNum].slot);

			BossNameLabel.text = MonoSingleton<SysDataMgr>.instance.GetCharacName(MonoSingleton<NetServiceMgr>.instance.allbatEnableLog[nIndexNum].bossID.ToString());

			BossLevelLabel.text = "Lv." + MonoSingleton<NetServiceMgr>.instance.allbatEnableLog[nIndexNum].bossLv;
			DateTime endDate = MonoSingleton<NetServiceMgr>.instance.GetChangeDateTime(MonoSingleton<NetServiceMgr>.instance.allbatEnableLog[nIndexNum].limitTime);
			raidTimerCorou = StartCoroutine(startLimitTimer(TimeLabel, endDate));

			LockObj.SetActive(false);
			EndBattleObj.SetActive(false);
			NowBattleObj.SetActive(true);

			joinBtnObj.SetActive(true);
			damageLinkBtnObj.SetActive(false);

			RewardSpriteObj.SetActive(false);
			staminaLbl.enabled = true;

		} else if (MonoSingleton<NetServiceMgr>.instance.allbatListTapNum == 1) {
			// The icon comes from GetBattleLog_BossID using the entry's seq, while the name below
			// uses the entry's own bossID.
			characterIconSpr.spriteName = "" + MonoSingleton<NetServiceMgr>.instance.GetBattleLog_BossID(MonoSingleton<NetServiceMgr>.instance.allbatRewardLog[nIndexNum].seq);

			LogTitleLabel.text = MonoSingleton<NetServiceMgr>.instance.allbatRewardLog[nIndexNum].gameid;

			BossNameLabel.text = MonoSingleton<SysDataMgr>.instance.GetCharacName(MonoSingleton<NetServiceMgr>.instance.allbatRewardLog[nIndexNum].bossID.ToString());
			BossLevelLabel.text = "Lv." + MonoSingleton<NetServiceMgr>.instance.allbatRewardLog[nIndexNum].bossLv;
				

			NowBattleObj.SetActive(false);

			// A giveCheck of 1 means the reward is claimed, which hides the claim button and the
			// reward marker.
			if (MonoSingleton<NetServiceMgr>.instance.allbatRewardLog[nIndexNum].giveCheck == 1) {
				damageLinkBtnObj.SetActive(false);
				RewardSpriteObj.SetActive(false);
			} else {
				damageLinkBtnObj.SetActive(true);
				damageLinkBtnObj.transform.FindChild("Label").GetComponent<UILabel>().text = MonoSingleton<SysDataMgr>.instance.GetLocalText(146);
				RewardSpriteObj.SetActive(true);
			}
			LockObj.SetActive(true);
			EndBattleObj.SetActive(true);

			joinBtnObj.SetActive(false);

			// Shows the entry's regDate as year/month/day/hour:minute.
			string nowBattleLog = string.Format("{0:yyyy/MM/dd/HH:mm}", MonoSingleton<NetServiceMgr>.instance.GetChangeDateTime(MonoSingleton<NetServiceMgr>.instance.allbatRewardLog[nIndexNum].regDate));
			TimeLabel.text = nowBattleLog;

			staminaLbl.enabled = false;

		} else if (MonoSingleton<NetServiceMgr>.instance.allbatListTapNum == 2) {
			characterIconSpr.spriteName = "" + MonoSingleton<NetServiceMgr>.instance.GetBattleLog_BossID(MonoSingleton<NetServiceMgr>.instance.allbatEndLog[nIndexNum].seq);

			LogTitleLabel.text = MonoSingleton<NetServiceMgr>.instance.allbatEndLog[nIndexNum].gameid;

			BossNameLabel.text = MonoSingleton<SysDataMgr>.instance.GetCharacName(MonoSingleton<NetServiceMgr>.instance.allbatEndLog[nIndexNum].bossID.ToString());

			BossLevelLabel.text = "Lv." + MonoSingleton<NetServiceMgr>.instance.allbatEndLog[nIndexNum].bossLv;


			NowBattleObj.SetActive(false);
			damageLinkBtnObj.SetActive(true);
			damageLinkBtnObj.transform.FindChild("Label").GetComponent<UILabel>().text = MonoSingleton<SysDataMgr>.instance.GetLocalText(373);

			RewardSpriteObj.SetActive(false);

			// A boss HP of 0 or less shows the lock and the regDate. Otherwise the lock stays
			// hidden and the time shown is the raid's limitTime.
			if (MonoSingleton<NetServiceMgr>.instance.allbatEndLog[nIndexNum].bossHP <= 0) {
				LockObj.SetActive(true);
				EndBattleObj.SetActive(true);

				joinBtnObj.SetActive(false);

				string nowBattleLog = string.Format("{0:yyyy/MM/dd/HH:mm}", MonoSingleton<NetServiceMgr>.instance.GetChangeDateTime(MonoSingleton<NetServiceMgr>.instance.allbatEndLog[nIndexNum].regDate));
				TimeLabel.text = nowBattleLog;
			} else {
				LockObj.SetActive(false);
				EndBattleObj.SetActive(true);

				joinBtnObj.SetActive(false);

				string nowBattleLog = string.Format("{0:yyyy/MM/dd/HH:mm}", MonoSingleton<NetServiceMgr>.instance.GetChangeDateTime(MonoSingleton<NetServiceMgr>.instance.allbatEndLog[nIndexNum].limitTime));
				TimeLabel.text = nowBattleLog;
			}
			staminaLbl.enabled = false;
		}
	}

	/// <summary>
	/// Shows or hides the HP gauge only when IsBattleScreen disagrees with the gauge's state. It
	/// refreshes the HP values each time the gauge is shown again.
	/// </summary>
	private void LateUpdate() {
		if (HpGageSet.activeSelf) {
			if (gameObject.transform.parent.parent.gameObject.GetComponent<UI_TeamWork>().IsBattleScreen) {
				HpGageSet.SetActive(false);
			}
		} else {
			if (!gameObject.transform.parent.parent.gameObject.GetComponent<UI_TeamWork>().IsBattleScreen) {
				HpGageSet.SetActive(true);
				GetMainBossHp();
			}
		}
	}

}
