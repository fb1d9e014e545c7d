/*
 * Runs the battle loop once per frame, after the normal updates. LateUpdate first handles the
 * Escape key, then the latest network reply, then the turn state machine held in eBattlePhase. The
 * reply check reads currProtocol and showPopupNum on NetServiceMgr; when it acts, it resets
 * showPopupNum to 0 and returns, so each reply is handled once. Turns move from phase 300 (party
 * death check) to 2 (characters attack) to 12 (monsters attack) and back to 300. NetSendData saves
 * its number in currSendPacketNum and sends the matching result or request; the reply is picked up
 * by the protocol checks in LateUpdate.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Edelweiss.Coroutine;

public partial class BattleMgr : MonoSingleton<BattleMgr> {

	/// <summary>
	/// Five integer fields for one card option record.
	/// </summary>
	private class CSCardOpt {
		public int id;
		public int trigger;
		public int buff;
		public int value;
		public int target;
	}

	/// <summary>
	/// An id plus twenty string columns, b1 to b20.
	/// </summary>
	private class CSMonBodyDat {
		public string id;
		public string b1;
		public string b2;
		public string b3;
		public string b4;
		public string b5;
		public string b6;
		public string b7;
		public string b8;
		public string b9;
		public string b10;
		public string b11;
		public string b12;
		public string b13;
		public string b14;
		public string b15;
		public string b16;
		public string b17;
		public string b18;
		public string b19;
		public string b20;
	}

	/// <summary>
	/// Twenty mob fields followed by twenty moblv fields, each numbered 1 to 20.
	/// </summary>
	private class CSInvadeSet {
		public int id;
		public int mob1;
		public int mob2;
		public int mob3;
		public int mob4;
		public int mob5;
		public int mob6;
		public int mob7;
		public int mob8;
		public int mob9;
		public int mob10;
		public int mob11;
		public int mob12;
		public int mob13;
		public int mob14;
		public int mob15;
		public int mob16;
		public int mob17;
		public int mob18;
		public int mob19;
		public int mob20;
		public int moblv1;
		public int moblv2;
		public int moblv3;
		public int moblv4;
		public int moblv5;
		public int moblv6;
		public int moblv7;
		public int moblv8;
		public int moblv9;
		public int moblv10;
		public int moblv11;
		public int moblv12;
		public int moblv13;
		public int moblv14;
		public int moblv15;
		public int moblv16;
		public int moblv17;
		public int moblv18;
		public int moblv19;
		public int moblv20;
	}

	/// <summary>
	/// The array has 20 slots, the same count as the b1 to b20 columns of CSMonBodyDat.
	/// </summary>
	private class CSMonBody {
		public string id;
		public string[] bodys = new string[20];
	}

	/// <summary>
	/// An id plus six string columns, b1 to b6.
	/// </summary>
	private class CSMonHairDat {
		public string id;
		public string b1;
		public string b2;
		public string b3;
		public string b4;
		public string b5;
		public string b6;
	}

	/// <summary>
	/// The array has 6 slots, the same count as the b1 to b6 columns of CSMonHairDat.
	/// </summary>
	private class CSMonHair {
		public string id;
		public string[] colors = new string[6];
	}

	private class CSWeaponFx {
		public int id;
		public string normal1;
		public string normal2;
		public string skill1;
		public string skill2;
		public string skill3;
	}

	/// <summary>
	/// Five gem and chance pairs, numbered 1 to 5, under one gemSet key.
	/// </summary>
	private class CSGageGemSet {
		public string gemSet;
		public int gem1;
		public int chance1;
		public int gem2;
		public int chance2;
		public int gem3;
		public int chance3;
		public int gem4;
		public int chance4;
		public int gem5;
		public int chance5;
	}

	void LateUpdate() {
		// deadOrAlive runs at the start of every frame, even on frames where the Escape branch
		// returns early.
		deadOrAlive();

		// actCount is reset every frame and is used only in phases 2 and 12. It counts units whose
		// buffActStopCnt is above zero.
		int actCount;
		actCount = 0;
		//스테이지 선택 or 로드에서는 ESC막아줘야 버그 안납니다.
		if ((Input.GetKeyDown(KeyCode.Clear) || Input.GetKeyDown(KeyCode.Escape)) && !MonoSingleton<SysDataMgr>.instance.CheckTutorial()) {

			// With no popup open, Escape gives up the battle. With GAME_OPTION open, it closes the
			// popup, resumes unless isStoped, and unlocks the UI. With RETURN_MAIN_MENU open, it
			// resets the options when resumeRoot is 0 and otherwise resumes. Any other popup is
			// reset.
			if (MonoSingleton<PopupWinManager>.instance.popupNum == POPUP_NUMBER.NONE) {
				BattleGiveUp();
			} else if (MonoSingleton<PopupWinManager>.instance.popupNum == POPUP_NUMBER.GAME_OPTION) {
				MonoSingleton<PopupWinManager>.instance.popupNum = POPUP_NUMBER.NONE;
				if (!isStoped) {
					PauseResume_Game();
				}
				MonoSingleton<SysDataMgr>.instance.uiAllButtonLock = false;
			} else {
				if (MonoSingleton<PopupWinManager>.instance.popupNum == POPUP_NUMBER.RETURN_MAIN_MENU) {
					if (resumeRoot == 0) {
						ResetGameOption();
					} else {
						MonoSingleton<PopupWinManager>.instance.popupNum = POPUP_NUMBER.NONE;
						PauseResume_Game();
						MonoSingleton<SysDataMgr>.instance.uiAllButtonLock = false;
					}
				} else {
					ResetGameOption();
				}
			}
			// Returning here keeps the phase machine still on the frame that Escape was handled.
			return;
		}

		// The flag is cleared on the same frame the coroutine starts, so one set of the flag
		// starts BattleWin only once.
		if (batteWinCorouRun) {
			StartCoroutine(BattleWin());
			batteWinCorouRun = false;
		}

		//다이얼로그 출력후 스킬 같은 배틀 이벤트 넘겨주기위한 트릭
		if (MonoSingleton<SysDataMgr>.instance.battleMode == BATTLE_MODE.DEFENSE) {
			// Reply codes 10 and 11 choose the branch. Each branch clears showPopupNum before it
			// starts a coroutine, so the same reply does not fire again next frame.
			if (MonoSingleton<NetServiceMgr>.instance.currProtocol == "C_DEFWAR_LOAD_WAVE_RET") {
				if (MonoSingleton<NetServiceMgr>.instance.showPopupNum == 10) {
					MonoSingleton<NetServiceMgr>.instance.showPopupNum = 0;
					StartCoroutine(SetInitData(1));
					return;
				}
			} else if (MonoSingleton<NetServiceMgr>.instance.currProtocol == "C_DEFWAR_CLEAR_RET") {
				if (MonoSingleton<NetServiceMgr>.instance.showPopupNum == 10) {
					MonoSingleton<NetServiceMgr>.instance.showPopupNum = 0;
					StartCoroutine(BattleWin());
					return;
				} else if (MonoSingleton<NetServiceMgr>.instance.showPopupNum == 11) {
					MonoSingleton<NetServiceMgr>.instance.showPopupNum = 0;
					StartCoroutine(BattleLose());
					return;
				}
			}
		} else if (MonoSingleton<SysDataMgr>.instance.battleMode == BATTLE_MODE.INVADE) {
			if (MonoSingleton<NetServiceMgr>.instance.currProtocol == "C_GUILDWAR_BATTLE_RESULT_RET") {
				if (MonoSingleton<NetServiceMgr>.instance.showPopupNum == 10) {
					MonoSingleton<NetServiceMgr>.instance.showPopupNum = 0;
					StartCoroutine(BattleWin());
					return;
				} else if (MonoSingleton<NetServiceMgr>.instance.showPopupNum == 11) {
					MonoSingleton<NetServiceMgr>.instance.showPopupNum = 0;
					StartCoroutine(BattleLose());
					return;
				}
			}
		}

		if (MonoSingleton<NetServiceMgr>.instance.currProtocol == "C_GAME_RESULT_STAGE") {
			int mChapAreaCode;
			int mViewScenChk;
			mChapAreaCode = 0;
			mViewScenChk = 0;
			if (MonoSingleton<NetServiceMgr>.instance.showPopupNum == 10) {
				MonoSingleton<NetServiceMgr>.instance.showPopupNum = 0;
				if (MonoSingleton<NetServiceMgr>.instance.retSceneStage == 1) {
					// The chapter record and rank are written when either CheckStageAreaRec or
					// CheckSetAreaRank returns false.
					mChapAreaCode = battleStageInf[GetScenarioAreaIndex()].idx;
					if (!MonoSingleton<NetServiceMgr>.instance.CheckStageAreaRec() || !MonoSingleton<NetServiceMgr>.instance.CheckSetAreaRank(mChapAreaCode)) {
						MonoSingleton<NetServiceMgr>.instance.RecordChapterClear(mChapAreaCode, retAchvTotal);
						MonoSingleton<NetServiceMgr>.instance.SetStageAreaRank(mChapAreaCode, retRankPoint);
					}
					//최종 엔딩 새로 보기만 안되게 알림창 출력
					if (MonoSingleton<NetServiceMgr>.instance.stageSelect.stage == 10 && MonoSingleton<NetServiceMgr>.instance.stageSelect.area == 5) {
						// Example: chapter 2 gives 6. If viewScenario is below 6,
						// StartScenarioMod(2) runs in place of BattleWin and the method returns.
						mViewScenChk = MonoSingleton<NetServiceMgr>.instance.stageSelect.chapter * 3;
						if (MonoSingleton<NetServiceMgr>.instance.viewScenario < mViewScenChk) {
							StartScenarioMod(2);
							return;
						}
					}
					StartCoroutine(BattleWin());
				} else {
					StartCoroutine(BattleWin());
				}
				return;
			}
		} else if (MonoSingleton<NetServiceMgr>.instance.currProtocol == "C_DAYTRAN_STATE_GET"
				|| MonoSingleton<NetServiceMgr>.instance.currProtocol == "C_CONTROL_RESULT") {
			if (MonoSingleton<NetServiceMgr>.instance.showPopupNum == 10) {
				MonoSingleton<NetServiceMgr>.instance.showPopupNum = 0;
				StartCoroutine(BattleWin());
				return;
			}
		} else if (MonoSingleton<NetServiceMgr>.instance.currProtocol == "C_PVP_MY_STATE_RET") {
			if (MonoSingleton<NetServiceMgr>.instance.showPopupNum == 10) {
				MonoSingleton<NetServiceMgr>.instance.showPopupNum = 0;
				StartCoroutine(BattleWin());
				return;
			} else if (MonoSingleton<NetServiceMgr>.instance.showPopupNum == 11) {
				MonoSingleton<NetServiceMgr>.instance.showPopupNum = 0;
				// Phase 300 sets battleLoseSkip to false before it sends packet 15. When the flag
				// is true, code 11 goes straight to the main menu with restoreMenuIndex 1.
				if (battleLoseSkip) {
					MonoSingleton<SysDataMgr>.instance.restoreMenuIndex = 1;
					ReturnMainMenu();
				} else {
					StartCoroutine(BattleLose());
				}
				return;
			}
		} else if (MonoSingleton<NetServiceMgr>.instance.currProtocol == "C_ALLBAT_CHECK_RET") {
			// Both codes unlock the UI and clear allBattleBossCheck. Code 10 opens the RAID_JOIN
			// popup and code 11 returns to the main menu.
			if (MonoSingleton<NetServiceMgr>.instance.showPopupNum == 10
				|| MonoSingleton<NetServiceMgr>.instance.showPopupNum == 11) {
				MonoSingleton<SysDataMgr>.instance.uiAllButtonLock = false;
				allBattleBossCheck = false;
				if (MonoSingleton<NetServiceMgr>.instance.showPopupNum == 10) {
					MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.RAID_JOIN, POPUP_TYPE.CLR, 0, 0, POPUP_REQ_LOCALE.GAME, string.Empty, "RAID_JOIN", true);
				} else {
					MonoSingleton<SysDataMgr>.instance.restoreMenuIndex = 1;
					ReturnMainMenu();
				}
				MonoSingleton<NetServiceMgr>.instance.showPopupNum = 0;
				return;
			}
		} else if (MonoSingleton<NetServiceMgr>.instance.currProtocol == "C_CARD_OPT") {
			if (MonoSingleton<NetServiceMgr>.instance.showPopupNum == 11) {
				MonoSingleton<NetServiceMgr>.instance.showPopupNum = 0;
				// sendTotalCount indexes the card arrays. Each reply stores one card with the
				// three returned options and moves the index on. Packet 14 requests the next card
				// until the count reaches mRwCardOpt_MakeCnt. Example: with a make count of 3,
				// replies at counts 0 and 1 send packet 14 again, and the third reply calls
				// CheckAllBattleMode.
				MonoSingleton<NetServiceMgr>.instance.PushMyCharacInven(mGetCardID[MonoSingleton<NetServiceMgr>.instance.sendTotalCount],
						mGetCardSlot[MonoSingleton<NetServiceMgr>.instance.sendTotalCount], mGetCardGrade[MonoSingleton<NetServiceMgr>.instance.sendTotalCount],
						1, 0, MonoSingleton<NetServiceMgr>.instance.retCardOpt1, MonoSingleton<NetServiceMgr>.instance.retCardOpt2, MonoSingleton<NetServiceMgr>.instance.retCardOpt3);
				MonoSingleton<NetServiceMgr>.instance.sendTotalCount++;
				if (MonoSingleton<NetServiceMgr>.instance.sendTotalCount < MonoSingleton<NetServiceMgr>.instance.mRwCardOpt_MakeCnt) {
					NetSendData(14);
				} else {
					CheckAllBattleMode();
				}
				return;
			}
		}

		// Phases -1 and 15 match no work, so the machine sits idle until a coroutine or the code
		// above sets a new phase.
		switch (eBattlePhase) {
			case 2:		//캐릭터 공격's Queue
				eBattleCondition = 6;
				MonoSingleton<UI_Manager>.instance.InitSkillUI_Position();
				// When initQueue is set, the queue is rebuilt only if nextPlayQueue entries 0 to 3
				// are all false. Otherwise only the flagged members are rebuilt.
				if (initQueue) {
					if (!nextPlayQueue[0] && !nextPlayQueue[1] && !nextPlayQueue[2] && !nextPlayQueue[3]) {
						RemakePlayQueue(true, 0, 13);
					}
				} else {
					for (int i = 0; i < MEMBER_COUNT; i++) {
						if (nextPlayQueue[i]) {
							RemakePlayQueue(false, i, 14);
						}
					}
				}

				// Attack flags are cleared first, so the loop below marks only stunned members as
				// having acted.
				for (int i = 0; i < MEMBER_COUNT; i++) {
					characStatus[i].atkAct = false;
					characStatus[i].skillatkAct = false;
					characStatus[i].atkActCount = 0;
				}

				// Setting atkAct on stunned characters makes phase 100 skip them, since it only
				// picks members whose atkAct is false.
				for (int i = 0; i < MEMBER_COUNT; i ++) {
					if (characStatus[i].buffActStopCnt > 0) {
						characStatus[i].atkAct = true;
						++actCount;
					}
				}
				// Monster stun counters count down once per character phase. At zero, the monster
				// is freed and its debuff is removed.
				for (int i = 0; i < MEMBER_COUNT; i++) {
					if (monsterStatus[i].buffActStopCnt > 0) {
						monsterStatus[i].buffActStopCnt = monsterStatus[i].buffActStopCnt - 1;
						if (monsterStatus[i].buffActStopCnt == 0) {
							monsterStatus[i].atkAct = false;
							monsterStatus[i].buffActStop = 0;
							OffMonsterDeBuff(i);
						}
					}
				}
				// If every living character is stunned, no attack coroutine starts. Their counters
				// count down and play jumps to the monster phase. Example: three alive, all
				// stunned with count 1, so all reach 0, their debuffs are removed, and phase 12
				// runs next frame.
				if (actCount > 0 && actCount == CheckCharacAliveCount()) {
					for (int i = 0; i < MEMBER_COUNT; i++) {
						if (characStatus[i].buffActStopCnt > 0) {
							characStatus[i].buffActStopCnt = characStatus[i].buffActStopCnt - 1;
							if (characStatus[i].buffActStopCnt == 0) {
								characStatus[i].atkAct = false;
								characStatus[i].buffActStop = 0;
								OffCharacDeBuff(i);
							}
						}
					}
					eBattlePhase = 12;
					return;
				} else {
					// Otherwise CharacAttackProc drives the character turn. Its handle is kept in
					// myCoroutine[18].
					myCoroutine[18] = this.StartSafeCoroutine(CharacAttackProc());
				}
				break;
			case 12:

				eBattleCondition = 7;
				// This phase mirrors phase 2 with the two sides swapped. Monsters are marked and
				// checked, and character stun counters count down.
				InitBattleMonsterQueue();
				for (int i = 0; i < MEMBER_COUNT; i++) {
					monsterStatus[i].atkAct = false;
					monsterStatus[i].skillatkAct = false;
					monsterStatus[i].atkActCount = 0;
				}
				for (int i = 0; i < MEMBER_COUNT; i ++) {
					if (monsterStatus[i].buffActStopCnt > 0) {
						monsterStatus[i].atkAct = true;
						++actCount;
					}
				}
				for (int i = 0; i < MEMBER_COUNT; i++) {
					if (characStatus[i].buffActStopCnt > 0) {
						characStatus[i].buffActStopCnt = characStatus[i].buffActStopCnt - 1;
						if (characStatus[i].buffActStopCnt == 0) {
							characStatus[i].atkAct = false;
							characStatus[i].buffActStop = 0;
							OffCharacDeBuff(i);
						}
					}
				}
				// Skill lock and drag lock count down once per monster phase. Each flag clears
				// when its counter reaches zero.
				for (int i = 0; i < MEMBER_COUNT; i++) {
					if (characStatus[i].skillLockCnt > 0) {
						characStatus[i].skillLockCnt--;
						if (characStatus[i].skillLockCnt == 0) {
							characStatus[i].skillLock = false;
						}
					}
					if (characStatus[i].dragLockCnt > 0) {
						characStatus[i].dragLockCnt--;
						if (characStatus[i].dragLockCnt == 0) {
							characStatus[i].dragLock = false;
						}
					}
				}
				// buffTargetCnt counts down in the same way, and buffTarget is reset to 0 when it
				// runs out.
				for (int i = 0; i < MEMBER_COUNT; i++) {
					if (monsterStatus[i].buffTargetCnt > 0) {
						monsterStatus[i].buffTargetCnt--;
						if (monsterStatus[i].buffTargetCnt == 0) {
							monsterStatus[i].buffTarget = 0;
						}
					}
				}

				//몬스터의 공격을 모두 스턴으로 막을 경우 2부터 3조건을 계속 돌아서 4로 가도록
				if (actCount > 0 && actCount == CheckMonsterAliveCount()) {
					// initQueue makes the next phase 2 take the full rebuild branch. Phase 300
					// then checks for party death before that.
					initQueue = true;
					for (int i = 0; i < MEMBER_COUNT; i++) {
						if (monsterStatus[i].buffActStopCnt > 0) {
							monsterStatus[i].buffActStopCnt = monsterStatus[i].buffActStopCnt - 1;
							if (monsterStatus[i].buffActStopCnt == 0) {
								monsterStatus[i].atkAct = false;
								monsterStatus[i].buffActStop = 0;
								OffMonsterDeBuff(i);
							}
						}
					}
					eBattlePhase = 300;
					return;
				} else {
					myCoroutine[19] = this.StartSafeCoroutine(MonsterAttackProc());
				}
				break;
			// Phases 13 and 14 both start the character win animation in myCoroutine[20] and
			// rebuild the queue. They differ in the follow-up code passed: 15 or 16.
			case 13:
				MonoSingleton<UI_Manager>.instance.InitSkillUI_Position();
				eBattleCondition = 5;
				myCoroutine[20] = this.StartSafeCoroutine(StartCharacWinAnim());
				RemakePlayQueue(true, 0, 15);
				break;
			case 14:
				MonoSingleton<UI_Manager>.instance.InitSkillUI_Position();
				eBattleCondition = 5;
				bossBattle = true;
				// In COTROL mode at area 5, or in STORY mode with bossType 1, a set catchModeFail
				// turns the boss phase into a loss. Phase -1 stops the machine first.
				if (MonoSingleton<SysDataMgr>.instance.battleMode == BATTLE_MODE.COTROL) {
					if (currAreaNum == 5 && catchModeFail) {
						eBattlePhase = -1;
						StartCoroutine(BattleLose());
						return;
					}
				} else if (MonoSingleton<SysDataMgr>.instance.battleMode == BATTLE_MODE.STORY) {
					if (battleStageInf[stageAreaInfDataIndex].bossType == 1 && catchModeFail) {
						eBattlePhase = -1;
						StartCoroutine(BattleLose());
						return;
					}
				}
				myCoroutine[20] = this.StartSafeCoroutine(StartCharacWinAnim());
				RemakePlayQueue(true, 0, 16);
				break;

			case 15:
				break;


			case 100:
				// Picks the first queued character that is alive, has a monster target (not -1)
				// and has not acted. It starts only that one attack, in myCoroutine[2 + its
				// index], and then the phase idles at -1.
				if (isRunning) {
					for (int i = 0; i < MEMBER_COUNT; i++) {
						if (characStatus[chBattlePlayQueue[i]].alive && FindMonsterTargetNumber(chBattlePlayQueue[i]) != -1 && !characStatus[chBattlePlayQueue[i]].atkAct) {
							CharacAttackMove(i);
							myCoroutine[2 + chBattlePlayQueue[i]] = this.StartSafeCoroutine(StartCharacAttack(chBattlePlayQueue[i]));
							break;
						}
					}
				}
				eBattlePhase = -1;
				break;
			case 200:
				// Same selection for monsters, but every monster attack shares the handle
				// myCoroutine[6].
				for (int i = 0; i < MEMBER_COUNT; i++) {
					if (monsterStatus[monBattlePlayQueue[i]].alive && FindCharacTargetNumber(monBattlePlayQueue[i]) != -1 && !monsterStatus[monBattlePlayQueue[i]].atkAct) {
						MonsAttackMove(i);
						myCoroutine[6] = this.StartSafeCoroutine(StartMonsterAttack(monBattlePlayQueue[i]));
						break;
					}
				}
				eBattlePhase = -1;
				break;

			case 300:
				// In PVP, DEFENSE and INVADE, a wiped party sends result packet 15, 16 or 17 and
				// waits for the reply handled above. Other modes lose at once. If anyone survives,
				// play returns to phase 2.
				if (CheckCharacterAllDead()) {
					if (MonoSingleton<SysDataMgr>.instance.battleMode == BATTLE_MODE.PVP) {
						eBattlePhase = -1;
						battleLoseSkip = false;

						NetSendData(15);
					}else if (MonoSingleton<SysDataMgr>.instance.battleMode == BATTLE_MODE.DEFENSE) {
						eBattlePhase = -1;
						NetSendData(16);
					} else if (MonoSingleton<SysDataMgr>.instance.battleMode == BATTLE_MODE.INVADE) {
						eBattlePhase = -1;
						NetSendData(17);
					} else {
						StartCoroutine(BattleLose());
					}
				} else {
					eBattlePhase = 2;
				}
				break;
		}

		// A pending gem number opens its info once and is then cleared. An earlier return on this
		// frame leaves it for a later frame.
		if (gemNumber != 0) {
			StartCoroutine(StartGemInfo(gemInfIndex, gemNumber));
			gemNumber = 0;
		}
	}

	/// <summary>
	/// The number is saved before the switch, so a number outside 1 to 17 is still saved while
	/// nothing is sent.
	/// </summary>
	public void NetSendData(int mNumber) {
		currSendPacketNum = mNumber;
		switch (currSendPacketNum) {
			case 1:
				MonoSingleton<NetServiceMgr>.instance.SendPVP_BattleResult(2);
			break;
			case 2:
				MonoSingleton<NetServiceMgr>.instance.SendDEF_Clear(0);
			break;
			case 3:
				// Example: with totalWaveCount 5, packet 3 reports 4 and packet 17 reports 5. Both
				// pass 1 as the second argument.
				MonoSingleton<NetServiceMgr>.instance.SendGuildWar_BattleResult((totalWaveCount - 1), 1);
			break;
			case 4:
				MonoSingleton<NetServiceMgr>.instance.SendDEF_LoadWave();
			break;
			case 5:
				MonoSingleton<NetServiceMgr>.instance.SendGameResultStage(MonoSingleton<NetServiceMgr>.instance.currStageIdx, retRankPoint, retAchvTotal);
			break;
			case 6:
				MonoSingleton<NetServiceMgr>.instance.SendDayTrainResult(MonoSingleton<NetServiceMgr>.instance.currStageIdx, 3);
			break;
			case 7:
				MonoSingleton<NetServiceMgr>.instance.SendTute_Result(4);
			break;
			case 8:
				MonoSingleton<NetServiceMgr>.instance.SendControlResult(MonoSingleton<NetServiceMgr>.instance.currStageIdx, 3);
			break;
			case 9:
				MonoSingleton<NetServiceMgr>.instance.SendPVP_BattleResult(1);
			break;
			case 10:
				MonoSingleton<NetServiceMgr>.instance.SendDEF_Clear(1);
			break;
			case 11:
				MonoSingleton<NetServiceMgr>.instance.SendGuildWar_BattleResult(20, 0);
			break;
			case 12:
				MonoSingleton<NetServiceMgr>.instance.SendAllBat_Check();
			break;
			case 13:
				// Packet 13 always uses slot index 0. Packet 14 uses the running sendTotalCount,
				// which the C_CARD_OPT reply moves on.
				MonoSingleton<NetServiceMgr>.instance.SendCardOpt(mGetCardSlot[0], 4, 0);
			break;
			case 14:
				MonoSingleton<NetServiceMgr>.instance.SendCardOpt(mGetCardSlot[MonoSingleton<NetServiceMgr>.instance.sendTotalCount], 4, 0);
			break;
			case 15:
				// Packets 15 and 16 make the same calls as packets 1 and 2.
				MonoSingleton<NetServiceMgr>.instance.SendPVP_BattleResult(2);
			break;
			case 16:
				MonoSingleton<NetServiceMgr>.instance.SendDEF_Clear(0);
			break;
			case 17:
				MonoSingleton<NetServiceMgr>.instance.SendGuildWar_BattleResult(totalWaveCount, 1);
			break;
		}
	}

}
