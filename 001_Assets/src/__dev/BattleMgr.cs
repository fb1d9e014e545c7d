/*
 * Handles the battle's party slot swaps, passive skill buffs, skill damage and pause/resume.
 * Swapping two character slots moves their turn-queue flags, rebuilds the play queue through
 * RemakePlayQueue, and swaps their gauge fills and indicators. A monster swap runs as a coroutine
 * that moves sprites, clears buffs, reapplies passives and rescales HP. Passive skills are rebuilt
 * by zeroing every percent bonus and reapplying each member's passive; the shared myPSkillReset
 * flag tells EffMyPassiveSkill whether to spawn effects. Pausing goes PauseResume_Game →
 * StartPause_Resume → PauseGameUI, which stamps pause and resume times so PVP can check the clock
 * on resume.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Edelweiss.Coroutine;


public partial class BattleMgr : MonoSingleton<BattleMgr> {
	#region Character Control
	
	/// <summary>
	/// Swaps the turn and gauge state of character slots mChange1 and mChange2. The play queue is
	/// rebuilt only if at least one of them was flagged in nextPlayQueue. Fill amounts are always
	/// swapped.
	/// </summary>
	void SkillGageUsingCheck(int mChange1, int mChange2) {
		bool mReturn 	= false;
		float mRet 		= 0f;
		// mSpd1 and mSpd2 stay 0 if a slot is not found in chBattlePlayQueue.
		int mCnt, mSpd1 = 0, mSpd2 = 0;
		// The flags are swapped first, so the branches below test where each flag has landed after
		// the swap.
		if(nextPlayQueue[mChange1] || nextPlayQueue[mChange2]) {
			mReturn = nextPlayQueue[mChange2];
			nextPlayQueue[mChange2] = nextPlayQueue[mChange1];
			nextPlayQueue[mChange1] = mReturn;
			
			// When both slots are queued, their old queue positions decide the order of the two
			// RemakePlayQueue calls. The queue is reset to identity order (0, 1, 2, …) before it
			// is rebuilt.
			if(nextPlayQueue[mChange1] && nextPlayQueue[mChange2]) {
				mCnt = 0;
				while(mCnt < MEMBER_COUNT) {
					if(chBattlePlayQueue[mCnt] == mChange1) {
						mSpd1 = mCnt;
					} else if(chBattlePlayQueue[mCnt] == mChange2) {
						mSpd2 = mCnt;
					}
					mCnt++;
				}
				remakeQueueIndex = 0;
				mCnt = 0;
				while(mCnt < MEMBER_COUNT) {
					chBattlePlayQueue[mCnt] = mCnt;
					mCnt++;
				}
				if(mSpd1 > mSpd2) {
					RemakePlayQueue(false, mChange1, 0);
					RemakePlayQueue(false, mChange2, 0);
				} else {
					RemakePlayQueue(false, mChange2, 1);
					RemakePlayQueue(false, mChange1, 1);
				}
			} else if(nextPlayQueue[mChange1]) {
				remakeQueueIndex = 0;
				mCnt = 0;
				while(mCnt < MEMBER_COUNT) {
					chBattlePlayQueue[mCnt] = mCnt;
					mCnt++;
				}
				RemakePlayQueue(false, mChange1, 2);
			} else if(nextPlayQueue[mChange2]) {
				remakeQueueIndex = 0;
				mCnt = 0;
				while(mCnt < MEMBER_COUNT) {
					chBattlePlayQueue[mCnt] = mCnt;
					mCnt++;
				}
				RemakePlayQueue(false, mChange2, 3);
			}
		}
		
		mRet = spGageSpr[mChange2].fillAmount;
		spGageSpr[mChange2].fillAmount = spGageSpr[mChange1].fillAmount;
		spGageSpr[mChange1].fillAmount = mRet;
		
		mRet = hpGageSpr[mChange2].fillAmount;
		hpGageSpr[mChange2].fillAmount = hpGageSpr[mChange1].fillAmount;
		hpGageSpr[mChange1].fillAmount = mRet;		
		
		// The "use" indicator moves only when exactly one of the two is active. The newly marked
		// slot shows it unless its gauge is below 100 and skillatkAct is set. If both or neither
		// are active, nothing changes.
		if(gageUse[mChange1].activeSelf || gageUse[mChange2].activeSelf) {
			if(gageUse[mChange1].activeSelf && !gageUse[mChange2].activeSelf) {
				gageUse[mChange1].SetActive(false);
				if(characStatus[mChange2].skillGage == 100) {
					gageUse[mChange2].SetActive(true);
				} else if(characStatus[mChange2].skillatkAct) {
					gageUse[mChange2].SetActive(false);
				} else{
					gageUse[mChange2].SetActive(true);
				}
			} else if(!gageUse[mChange1].activeSelf && gageUse[mChange2].activeSelf) {
				gageUse[mChange2].SetActive(false);
				if(characStatus[mChange1].skillGage == 100) {
					gageUse[mChange1].SetActive(true);
				} else if(characStatus[mChange1].skillatkAct) {
					gageUse[mChange1].SetActive(false);
				} else{
					gageUse[mChange1].SetActive(true);
				}
			}
		}
		
		// The status is read crosswise: slot mChange1's gauge drives mChange2's full sprite, and
		// the reverse below. The sound plays only when a sprite turns on from off.
		if(characStatus[mChange1].skillGage >= 100) {
			if(!gageFullSpr[mChange2].enabled){
				gageFullSpr[mChange2].enabled = true;
				MonoSingleton<SoundHandler>.instance.playEffect(MonoSingleton<SoundHandler>.instance.SEB_06, false);
			}
		} else{
			gageFullSpr[mChange2].enabled = false;
		}
		
		if(characStatus[mChange2].skillGage >= 100) {
			if(!gageFullSpr[mChange1].enabled){
				gageFullSpr[mChange1].enabled = true;
				MonoSingleton<SoundHandler>.instance.playEffect(MonoSingleton<SoundHandler>.instance.SEB_06, false);
			}
		} else{
			gageFullSpr[mChange1].enabled = false;
		}
	}
	
	/// <summary>
	/// Runs only in PVP or DEFENSE mode, and only while supportMonsPosEnable is false; &amp;&amp;
	/// binds tighter than ||. It checks front monsters 0 and 1 in order and flags the first that
	/// should swap with a healthier back monster.
	/// </summary>
	void CheckMonsChangePosAI() {
		if(MonoSingleton<SysDataMgr>.instance.battleMode != BATTLE_MODE.PVP && MonoSingleton<SysDataMgr>.instance.battleMode != BATTLE_MODE.DEFENSE || supportMonsPosEnable) {
			return;
		}
		
		for(int i = 0; i < 2; i++) {
			if(monsterStatus[i].alive) {
				// The HP bands use integer division. With fullHp 900, the first band is 300 < hp <
				// 450 and the second is 180 < hp < 225. The bounds are exclusive.
				if(monsterStatus[i].fullHp/3 < monsterStatus[i].hp && monsterStatus[i].hp < monsterStatus[i].fullHp/2) {
					changeMonsNum1 = i;
					// Picks whichever back monster (2 or 3) has more HP; a tie picks 2. The swap
					// is flagged only if that back monster has more HP than the front one.
					// changeMonsNum1/2 are still written when it doesn't, and a later iteration
					// may overwrite them.
					if(monsterStatus[2].hp < monsterStatus[3].hp) {
						changeMonsNum2 = 3;
					} else{
						changeMonsNum2 = 2;
					}
					if(monsterStatus[i].hp < monsterStatus[changeMonsNum2].hp) {
						changeMonsPosEnable = true;
						break;
					}
				} else if(monsterStatus[i].fullHp/5 < monsterStatus[i].hp && monsterStatus[i].hp < monsterStatus[i].fullHp/4) {
					changeMonsNum1 = i;
					if(monsterStatus[2].hp < monsterStatus[3].hp) {
						changeMonsNum2 = 3;
					} else{
						changeMonsNum2 = 2;
					}
					if(monsterStatus[i].hp < monsterStatus[changeMonsNum2].hp) {
						changeMonsPosEnable = true;
						break;
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Performs a monster position swap after a 0.6 s delay, or 0.4 s when mChange2 is not 2 or 3.
	/// It exchanges HP bar amounts, clears buffs, reapplies passives and rescales HP to the new max
	/// values.
	/// </summary>
	IEnumerator ChangeMonsBattlePos(int mChange1, int mChange2) {
		int mCnt;
		yield return new WaitForSeconds(0.4f);
		SoundHandler.instance.playEffect(SoundHandler.instance.SEB_18, false);
		if(mChange2 == 2) {
			yield return new WaitForSeconds(0.6f);
			monsterAnim[mChange1].transform.localPosition = new Vector3(0.865f, -60.2f, 1.0f);
			monsterAnim[mChange2].transform.localPosition = new Vector3(-0.52f, -59.2f, 2.0f);
		} else if(mChange2 == 3) {
			yield return new WaitForSeconds(0.6f);
			monsterAnim[mChange1].transform.localPosition = new Vector3(0.865f, -67.2f, 4.0f);
			monsterAnim[mChange2].transform.localPosition = new Vector3(-0.52f, -60.2f, 5.0f);
		}
		
		float mRet = monsterHpMount[mChange2];
		monsterHpMount[mChange2] = monsterHpMount[mChange1];
		monsterHpMount[mChange1] = mRet;		
		
		// From here on, mChange1 holds the former mChange2 index (the back slot) and mChange2 the
		// former front slot.
		mCnt = mChange1;
		mChange1 = mChange2;
		mChange2 = mCnt;
		
		characStatus[0].buffAtkCnt = 0;
		characStatus[0].buffDefCnt = 0;
		characStatus[0].buffAccCnt = 0;
		characStatus[0].buffCri = 0;
		characStatus[0].buffAvoidCnt = 0;
		characStatus[1].buffAtkCnt = 0;
		characStatus[1].buffDefCnt = 0;
		characStatus[1].buffAccCnt = 0;
		characStatus[1].buffCri = 0;
		characStatus[1].buffAvoidCnt = 0;
		
		// Passing 101 to the Reset calls matches no slot, so every passive is reapplied silently
		// with no label or effect spawn.
		SetMyPassiveSkill(4, true);
		SetMyPassiveSkill(5, true);
		
		ResetMonsPassiveSkill(101);
		SetMonsPassiveSkill(4, true);

		changeMonsPosEnable = false;
		
		monsterStatus[mChange1].atkAct = false;
		monsterStatus[mChange1].skillatkAct = false;
		
		monsterAnim[mChange1].transform.localPosition = v3OriginMonster[mChange1];
		monsterAnim[mChange2].transform.localPosition = v3OriginMonster[mChange2];
		
		// Positions are restored to their origins before monsDataChange runs, then overridden
		// below with the swapped placements.
		BattleMonsterManager.instance.monsDataChange(this, mChange1, mChange2);

		monsterStatus[mChange1].buffAtkCnt = 0;
		monsterStatus[mChange1].buffDefCnt = 0;
		monsterStatus[mChange1].buffAccCnt = 0;
		monsterStatus[mChange1].buffCri = 0;
		monsterStatus[mChange1].buffAvoidCnt = 0;
		monsterStatus[mChange2].buffAtkCnt = 0;
		monsterStatus[mChange2].buffDefCnt = 0;
		monsterStatus[mChange2].buffAccCnt = 0;
		monsterStatus[mChange2].buffCri = 0;
		monsterStatus[mChange2].buffAvoidCnt = 0;

		if(mChange1 == 2) {
			monsterAnim[mChange1].transform.localPosition = new Vector3(0.85f, -59.75f, 1.5f);
		} else if(mChange1 == 3) {
			monsterAnim[mChange1].transform.localPosition = new Vector3(0.85f, -63.75f, 4.5f);
		}
		monsterAnim[mChange2].transform.localPosition = new Vector3(-0.37f, -59.75f, 1.0f);
		
		SetMonsPassiveSkill(4, true);
		ResetMyPassiveSkill(101);
		SetMyPassiveSkill(4, true);
		SetMyPassiveSkill(5, true);
		
		// Scales hp by the ratio of the two max HP values. With fullHp[mChange2] 1000,
		// fullHp[mChange1] 500 and hp 300: 100000 / 500 = 200, / 100 = 2, × 300 = 600. The result
		// is truncated by the int cast.
		float mRet1;
		mRet1 = (monsterStatus[mChange2].fullHp * 100);
		mRet1 = mRet1 / monsterStatus[mChange1].fullHp;
		mRet1 = mRet1 / 100;
		mRet1 = mRet1 * monsterStatus[mChange1].hp;
		monsterStatus[mChange1].hp = (int)mRet1;
		
		mRet1 = (monsterStatus[mChange1].fullHp * 100);
		mRet1 = mRet1 / monsterStatus[mChange2].fullHp;
		mRet1 = mRet1 / 100;
		mRet1 = mRet1 * monsterStatus[mChange2].hp;
		monsterStatus[mChange2].hp = (int)mRet1;
		
		// In battle condition 9, monster 0 is instead loaded from slot 3 data. Its HP bar amount
		// is zeroed and its HP set to a quarter of max, e.g. fullHp 2000 gives 500, then it
		// returns to idle.
		if(eBattleCondition == 9) {
			UIMgr.instance.removeObject("BOSS_INTRO");
			monsterAnim[0].transform.localPosition = new Vector3(0.85f, -59.75f, 1.5f);
			SetMonsPassiveSkill(4, true);

			BattleMonsterManager.instance.monsDataChange(this, 0, 3);
			monsterHpMount[0] = 0;
			mRet1 = monsterStatus[0].fullHp * 0.25f;
			monsterStatus[0].hp = (int)mRet1;

			monsterAnim[0].state.ClearTracks();
			monsterAnim[0].state.SetAnimation(0, "idle", true);
		} else if(MonoSingleton<SysDataMgr>.instance.battleMode == BATTLE_MODE.PVP || MonoSingleton<SysDataMgr>.instance.battleMode == BATTLE_MODE.DEFENSE) {
			monsterStatus[2 + SUPPORT_COUNT].waiting = true;
		}
	}

	/// <summary>
	/// Sets up the two monsters' start poses and plays the exit tweens. HP bars are indexed at
	/// mChange + SUPPORT_COUNT in hpGageSpr. The coroutine ends right after starting the 0.6 s
	/// tweens, so it does not wait for them to finish.
	/// </summary>
	IEnumerator StartMonsterTurnExit(int mChange1, int mChange2) {
		if(mChange2 == 2) {
			monsterAnim[mChange1].transform.localPosition = new Vector3(0.865f, -67.2f, 4.0f);
			monsterAnim[mChange2].transform.localPosition = new Vector3(-0.37f, -59.75f, 3.5f);
		} else if(mChange2 == 3) {
			monsterAnim[mChange1].transform.localPosition = new Vector3(0.865f, -59.2f, 1.0f);
			monsterAnim[mChange2].transform.localPosition = new Vector3(-0.52f, -67.75f, 4.5f);
		}
		yield return new WaitForSeconds(0.3f);
		
		SoundHandler.instance.playEffect(SoundHandler.instance.SEB_32, false);
		OffMonsterDeBuff(mChange1);
		// The slot number is used as the animation track index here.
		monsterAnim[mChange1].state.SetAnimation(mChange1, "run", false);
		TweenColor.Begin(monsterAnim[mChange1].gameObject, 0.3f, Color.gray);
		TweenColor.Begin(monsterAnim[mChange2].gameObject, 0.3f, Color.gray);
		yield return new WaitForSeconds(0.2f);
		TweenPosition.Begin(monsterAnim[mChange1].gameObject, 0.6f, new Vector3(-0.8f, -62.0f, 0.0f));
		TweenPosition.Begin(monsterAnim[mChange2].gameObject, 0.6f, new Vector3(0.8f, -62.0f, 0.0f));
		TweenAlpha.Begin(hpGageSpr[mChange1 + SUPPORT_COUNT].gameObject, 0.6f, 0f);
		TweenAlpha.Begin(hpGageSpr[mChange2 + SUPPORT_COUNT].gameObject, 0.6f, 0f);
		TweenAlpha.Begin(monsterStatus[mChange1].shadowObj, 0.6f, 0f);
		TweenAlpha.Begin(monsterStatus[mChange2].shadowObj, 0.6f, 0f);
		yield break;
	}
	
	/// <summary>
	/// Shows the character's run effect for mWaitT seconds and then hides it. It ends at once if no
	/// effect object is set.
	/// </summary>
	IEnumerator StartChRunEffect(int mDataNum, float mWaitT) {
		if(characStatus[mDataNum].runEff != null) {
			characStatus[mDataNum].runEff.SetActive(true);
			yield return new WaitForSeconds(mWaitT);
			characStatus[mDataNum].runEff.SetActive(false);
		} else {
			yield break;
		}
	}
	
	IEnumerator StartMonsterRunEffect(int mDataNum, float mWaitT) {
		if(monsterStatus[mDataNum].runEff != null) {
			monsterStatus[mDataNum].runEff.SetActive(true);
			yield return new WaitForSeconds(mWaitT);
			monsterStatus[mDataNum].runEff.SetActive(false);
		} else {
			yield break;
		}
	}
	
	void OffMyPassiveSkill(int mDataNum) {
		
	}
	
	/// <summary>
	/// Zeroes every member's percent bonuses first, then reapplies all passives. This way a buff
	/// granted by one member to another survives the rebuild. Only slot mDataNum, if alive, is
	/// applied non-silently and shows its label and effects. A value such as 101 keeps everything
	/// silent.
	/// </summary>
	void ResetMyPassiveSkill(int mDataNum) {
		for(int i = 0; i < MEMBER_COUNT; i++) {
			characStatus[i].pAtkPer = 0;
			characStatus[i].pDefPer = 0;
			characStatus[i].pAccPer = 0;
			characStatus[i].pCriPer = 0;
			characStatus[i].pAvdPer = 0;
		}
		for(int i = 0; i < MEMBER_COUNT; i++) {
			if(i == mDataNum) {
				if(characStatus[i].alive) {
					SetMyPassiveSkill(i, false);
				} else{
					SetMyPassiveSkill(i, true);
				}
			} else{
				SetMyPassiveSkill(i, true);
			}
		}
	}
	
	/// <summary>
	/// mReplay is stored in myPSkillReset so that EffMyPassiveSkill, called from here, knows
	/// whether to spawn effects. Slots 0–1 read the p1_ passive fields and the rest read p2_.
	/// </summary>
	void SetMyPassiveSkill(int mDataNum, bool mReplay) {
		int 	mCnt, mBuffNum = 0;
		float 	mValue = 0;
		int 	mTarget = 0;
		myPSkillReset = mReplay;
		
		if(mDataNum < 2) {
			mBuffNum 	= characStatus[mDataNum].p1_buff;
			mValue 		= characStatus[mDataNum].p1_buffPer;
			mTarget 	= characStatus[mDataNum].p1_buffTarget;
		} else {
			mBuffNum 	= characStatus[mDataNum].p2_buff;
			mValue 		= characStatus[mDataNum].p2_buffPer;
			mTarget 	= characStatus[mDataNum].p2_buffTarget;
		}
		characStatus[mDataNum].currPassTarget = (byte)mTarget;
		
		// Target 1 buffs the owner only. Target 2 buffs every alive member. Targets 3–7 buff alive
		// members whose corp is target − 2, so 3 → corp 1 and 7 → corp 5. Any other target applies
		// nothing. The stored per-mille value is divided by 1000, so 150 becomes 0.15.
		switch(mTarget) {
		case 1 :
			EffMyPassiveSkill(mBuffNum, mDataNum, mValue/1000);
			break;
		case 2 :
			mCnt = 0;
			while (mCnt < MEMBER_COUNT) {
				if(characStatus[mCnt].alive) {
					EffMyPassiveSkill(mBuffNum, mCnt, mValue/1000);
				}
				mCnt++;
			}
			break;
		case 3 :
			mCnt = 0;
			while (mCnt < MEMBER_COUNT) {
				if(characStatus[mCnt].alive && characStatus[mCnt].corp == 1) {
					EffMyPassiveSkill(mBuffNum, mCnt, mValue/1000);
				}
				mCnt++;
			}
			break;
		case 4 :
			mCnt = 0;
			while (mCnt < MEMBER_COUNT) {
				if(characStatus[mCnt].alive && characStatus[mCnt].corp == 2) {
					EffMyPassiveSkill(mBuffNum, mCnt, mValue/1000);
				}
				mCnt++;
			}
			break;
		case 5 :
			mCnt = 0;
			while (mCnt < MEMBER_COUNT) {
				if(characStatus[mCnt].alive && characStatus[mCnt].corp == 3) {
					EffMyPassiveSkill(mBuffNum, mCnt, mValue/1000);
				}
				mCnt++;
			}
			break;
		case 6 :
			mCnt = 0;
			while (mCnt < MEMBER_COUNT) {
				if(characStatus[mCnt].alive && characStatus[mCnt].corp == 4) {
					EffMyPassiveSkill(mBuffNum, mCnt, mValue/1000);
				}
				mCnt++;
			}
			break;
		case 7 :
			mCnt = 0;
			while (mCnt < MEMBER_COUNT) {
				if(characStatus[mCnt].alive && characStatus[mCnt].corp == 5) {
					EffMyPassiveSkill(mBuffNum, mCnt, mValue/1000);
				}
				mCnt++;
			}
			break;
		}
		// On a non-silent apply, the description label appears in cyan at full alpha and fades to
		// 0 over 0.3 s after a 0.5 s delay.
		if(!myPSkillReset) {
			pSkillDescLbl.gameObject.SetActive(true);
			pSkillDescLbl.text = GetPSkillDesc(mDataNum, characStatus[mDataNum].id);
			pSkillDescLbl.color = Color.cyan;
			pSkillDescLbl.alpha = 1;
			TweenAlpha.Begin(pSkillDescLbl.gameObject, 0.3f, 0.0f).delay = 0.5f;
		}
	}
	
	/// <summary>
	/// Applies one buff kind to member mDataNum. Kinds 1–5 add mValue to attack, defense, accuracy,
	/// critical or avoid percent and light the matching icon. Note that the icon indices (0, 1, 3,
	/// 4, 2) differ in order from the kinds. Kinds 6–8 only choose an effect number and change no
	/// stat.
	/// </summary>
	void EffMyPassiveSkill(int mBuffNum, int mDataNum, float mValue) {
		int mEffNum = 0;
		Vector3 v3Pos = Vector3.zero;
		v3Pos = v3OriginCharac[mDataNum];
		// The effect is placed at the member's origin with z lowered by 0.05. It is raised by 1.0
		// for most kinds and lowered by 0.5 for defense.
		v3Pos.z -= 0.05f;
		switch(mBuffNum) {
			case 1 :	
				v3Pos.y += 1.0f;
				OnMyBuffIcon(mDataNum, 0, true);
				mEffNum = 201;
				characStatus[mDataNum].pAtkPer += mValue;
				break;
			case 2 :
				v3Pos.y -= 0.5f;
				OnMyBuffIcon(mDataNum, 1, true);
				mEffNum = 202;
				characStatus[mDataNum].pDefPer += mValue;
				break;
			case 3  :
				v3Pos.y += 1.0f;
				OnMyBuffIcon(mDataNum, 3, true);
				mEffNum = 204;
				characStatus[mDataNum].pAccPer += mValue;
				break;
			case 4  :
				v3Pos.y += 1.0f;
				mEffNum = 205;
				OnMyBuffIcon(mDataNum, 4, true);
				characStatus[mDataNum].pCriPer += mValue;
				break;
			case 5  :
				v3Pos.y += 1.0f;
				OnMyBuffIcon(mDataNum, 2, true);
				mEffNum = 203;
				characStatus[mDataNum].pAvdPer += mValue;
				break;
			case 6  :
				mEffNum = 206;
				break;
			case 7  :
				mEffNum = 207;
				break;
			case 8  :
				mEffNum = 208;
				break;
		}
		if(myPSkillReset) {
			return;
		}
		// Effects are spawned only for kinds below 6 and only on a non-silent apply. buffEffObj is
		// indexed by effect number − 201, so 201 → 0 and 205 → 4.
		if(mBuffNum < 6) {
			GameObject obj = (GameObject)Instantiate(buffEffObj[mEffNum-201]);
			obj.transform.localPosition = v3Pos;
		}
	}
	
	/// <summary>
	/// Decides whether a member's passive applies against monster mTarget. Damage-target kinds
	/// below 5 match any monster. Kinds 5–9 require monster corp 1–5 (kind − 4). Kinds 10–26 each
	/// require one specific subset value. Any other kind returns false.
	/// </summary>
	bool CheckRun_MyPassiveSkill(int mActNum, int mTarget) {
		int mTargetKind;
		if(mActNum < 2) {
			mTargetKind = characStatus[mActNum].p1_dmgTarget;
		} else{
			mTargetKind = characStatus[mActNum].p2_dmgTarget;
		}
		if(mTargetKind < 5) {
			return true;
		} else{
			switch(mTargetKind) {
				case 5 :
					if(monsterStatus[mTarget].corp == 1) {return true;}
					break;
				case 6 :
					if(monsterStatus[mTarget].corp == 2) {return true;}
					break;
				case 7 :
					if(monsterStatus[mTarget].corp == 3) {return true;}
					break;
				case 8 :
					if(monsterStatus[mTarget].corp == 4) {return true;}
					break;
				case 9 :
					if(monsterStatus[mTarget].corp == 5) {return true;}
					break;
				case 10 :
					if(monsterStatus[mTarget].subset == 1) {return true;}
					break;
				case 11 :
					if(monsterStatus[mTarget].subset == 3) {return true;}
					break;
				case 12 :
					if(monsterStatus[mTarget].subset == 5) {return true;}
					break;
				case 13 :
					if(monsterStatus[mTarget].subset == 6) {return true;}
					break;
				case 14 :
					if(monsterStatus[mTarget].subset == 8) {return true;}
					break;
				case 15 :
					if(monsterStatus[mTarget].subset == 10) {return true;}
					break;
				case 16 :
					if(monsterStatus[mTarget].subset == 11) {return true;}
					break;
				case 17 :
					if(monsterStatus[mTarget].subset == 12) {return true;}
					break;
				case 18 :
					if(monsterStatus[mTarget].subset == 13) {return true;}
					break;
				case 19 :
					if(monsterStatus[mTarget].subset == 14) {return true;}
					break;
				case 20 :
					if(monsterStatus[mTarget].subset == 16) {return true;}
					break;
				case 21 :
					if(monsterStatus[mTarget].subset == 18) {return true;}
					break;
				case 22 :
					if(monsterStatus[mTarget].subset == 20) {return true;}
					break;
				case 23 :
					if(monsterStatus[mTarget].subset == 21) {return true;}
					break;
				case 24 :
					if(monsterStatus[mTarget].subset == 22) {return true;}
					break;
				case 25 :
					if(monsterStatus[mTarget].subset == 23) {return true;}
					break;
				case 26 :
					if(monsterStatus[mTarget].subset == 24) {return true;}
					break;
			}
		}
		return false;
	}
	
	/// <summary>
	/// Unlike ResetMyPassiveSkill, each monster's fields are zeroed immediately before that
	/// monster's own passive is reapplied, within a single loop.
	/// </summary>
	void ResetMonsPassiveSkill(int mDataNum) {
		for(int i = 0; i < MEMBER_COUNT; i++) {
			monsterStatus[i].pAtkPer = 0;
			monsterStatus[i].pDefPer = 0;
			monsterStatus[i].pAccPer = 0;
			monsterStatus[i].pCriPer = 0;
			monsterStatus[i].pAvdPer = 0;
			if(i == mDataNum) {
				if(monsterStatus[i].alive) {
					SetMonsPassiveSkill(i, false);
				} else{
					SetMonsPassiveSkill(i, true);
				}
			} else{
				SetMonsPassiveSkill(i, true);
			}
		}
	}
	
	/// <summary>
	/// Precomputes per-hit and last-hit skill damage from base attack. mCnt is hits − 1, with a
	/// minimum of 1. For example, datAtk 500 and a1_dmg 1200 give 600. With skillAttackCnt 4, mCnt
	/// is 3, and (int)600 / 3 = 200 by integer division. A zero product becomes 1, but skillLast
	/// has no such floor.
	/// </summary>
	void SetCharacDataSkill(int mArrNum) {
		float mRet = 0f;
		int mCnt = characStatus[mArrNum].skillAttackCnt - 1;
		if(mCnt <= 0) {
			mCnt = 1;
		}
		
		if(mArrNum < 2) {
			mRet = characStatus[mArrNum].datAtk * (characStatus[mArrNum].a1_dmg/1000.0f);
			if(mRet == 0) {
				mRet = 1;
			}
			characStatus[mArrNum].skillAtk = (int) mRet / mCnt;
			mRet = characStatus[mArrNum].datAtk * (characStatus[mArrNum].a1_dmgLast/1000.0f);
			characStatus[mArrNum].skillLast = (int) mRet;
		} else{
			mRet = characStatus[mArrNum].datAtk * (characStatus[mArrNum].a2_dmg/1000.0f);
			if(mRet == 0) {
				mRet = 1;
			}
			characStatus[mArrNum].skillAtk = (int) mRet / mCnt;
			mRet = characStatus[mArrNum].datAtk * (characStatus[mArrNum].a2_dmgLast/1000.0f);
			characStatus[mArrNum].skillLast = (int) mRet;
		}
	}
	
	/// <summary>
	/// Returns the damage of the current skill hit, given the counter characSkillAtkAniCnt and the
	/// monster's defense. mCnt1 is the index of the final hit: hits − 1, overridden for certain
	/// converted card IDs, and clamped to at least 1.
	/// </summary>
	int CalcCharacSkillDmg(int mArrNum, int mMonsDef) {
		float mRet1 = 0f, mRet = 0f;
		int mCnt1 = 0, mCnt2 = 0;
		bool mSynergy = false;
		
		int mCnt = characSkillAtkAniCnt;
		
		mCnt1 = characStatus[mArrNum].skillAttackCnt - 1;
		mCnt2 = MonoSingleton<SysDataMgr>.instance.GetEventCard_ConvertDataID(Convert.ToInt32(characStatus[mArrNum].id));
		switch(mCnt2) {
		case 100053 :
			mCnt1 = 1;
			break;
		case 100087 :
			mCnt1 = 1;
			// For this ID in slots 2 and up, mSynergy makes the non-final hits use dmg + dmgLast.
			if(mArrNum > 1) {
				mSynergy = true;
			}
			break;
		case 100093 :
			mCnt1 = 1;
			// These IDs also shift the counter down (by 1, or by 4 in slots 2+), which changes
			// when the counter reaches the final-hit index.
			mCnt -= 1;
			break;
		case 100094 :
			if(mArrNum < 2) {
				mCnt1 = 2;
			} else{
				mCnt1 = 1;
				mCnt -= 4;
			}
			break;
		}
		if(mCnt1 <= 0) {
			mCnt1 = 1;
		}
		
		// On the final hit: (datAtk − def) × dmgLast / 1000, rounded and cached in skillLast. A
		// negative difference yields negative damage; only an exact 0 becomes 1.
		if(mCnt == mCnt1) {
			if(mArrNum < 2) {
				mRet1 = characStatus[mArrNum].a1_dmgLast;
			} else{
				mRet1 = characStatus[mArrNum].a2_dmgLast;
			}
			int mRet2 = characStatus[mArrNum].datAtk - mMonsDef;
			mRet = mRet2 * (mRet1/1000.0f);
			if(mRet == 0) {
				mRet = 1;
			}
			characStatus[mArrNum].skillLast = Mathf.RoundToInt(mRet);
			return characStatus[mArrNum].skillLast;
		} else{
			if(characStatus[mArrNum].skillAttackCnt == 1 || mSynergy) {
				if(mArrNum < 2) {
					mRet1 = characStatus[mArrNum].a1_dmg + characStatus[mArrNum].a1_dmgLast;
				} else{
					mRet1 = characStatus[mArrNum].a2_dmg + characStatus[mArrNum].a2_dmgLast;
				}
			} else{
				if(mArrNum < 2) {
					mRet1 = characStatus[mArrNum].a1_dmg;
				} else{
					mRet1 = characStatus[mArrNum].a2_dmg;
				}
			}
			// The per-hit value is computed only when the counter is 0. Later hits return the
			// cached skillAtk. For example, datAtk 800, def 300 and a1_dmg 1500 give 750, and with
			// mCnt1 = 3 the result is 250.
			if(mCnt == 0) {
				int mRet2 = characStatus[mArrNum].datAtk - mMonsDef;
				mRet = mRet2 * (mRet1/1000.0f);
				if(mRet == 0) {
					mRet = 1;
				}
				characStatus[mArrNum].skillAtk = Mathf.RoundToInt(mRet / mCnt1);
			}
		}
		return characStatus[mArrNum].skillAtk;
	}
	
	/// <summary>
	/// Resets character state for a new battle. Current hp becomes fullHp, gauges and flags are
	/// cleared, and only the first MEMBER_COUNT slots have full-gauge sprites. Slots 4 and 5 are
	/// then marked as waiting supporters.
	/// </summary>
	void SetCharacDataNext() {
		for(int i = 0; i < 4 + SUPPORT_COUNT; i++) {
			characStatus[i].alive = true;
			characStatus[i].fullHp = characStatus[i].hp;
			characStatus[i].skillGage = 0;
			characStatus[i].atkAct = false;
			characStatus[i].skillatkAct = false;
			characStatus[i].atkActCount = 0;
			
			characStatus[i].supporter = 0;
			characStatus[i].waiting = false;

			if(i < MEMBER_COUNT) {
				gageFullSpr[i].enabled = false;
			} 
		}
		characStatus[4].supporter = 4;
		characStatus[5].supporter = 5;
		characStatus[4].waiting = true;
		characStatus[5].waiting = true;

		// In PVP and INVADE, supporter 4 is disabled: dead with 0 HP, gauge emptied, and icon
		// dimmed to half alpha in black.
		if(MonoSingleton<SysDataMgr>.instance.battleMode == BATTLE_MODE.PVP || 
		   MonoSingleton<SysDataMgr>.instance.battleMode == BATTLE_MODE.INVADE) {
			characStatus[4].alive = false;
			characStatus[4].hp = characStatus[4].fullHp = 0;
			characStatus[4].waiting = false;
			supportGage[0].fillAmount = 0;
			supportIcon[0].color = Color.black;
			supportIcon[0].alpha = 0.5f;
			supportReadyCoolLbl[0].gameObject.SetActive(false);
		}
	}
	#endregion
	
	#region Screen FX

	/// <summary>
	/// Shows or hides the pause UI and stamps pauseTime or resumeTime from the network service
	/// clock. In PVP the wave root stays hidden whether or not the game is paused.
	/// </summary>
	void PauseGameUI(bool mPause) {
		if(MonoSingleton<SysDataMgr>.instance.battleMode == BATTLE_MODE.PVP) {
			waveRootObj.SetActive(false);
		} else{
			waveRootObj.SetActive(!mPause);
		}
		pauseRootObj.SetActive(mPause);
		
		if(mPause) {
			pauseBtnSpr.spriteName = "btn_pause_focus";
		} else{
			pauseBtnSpr.spriteName = "btn_pause";
		}
		
		if(mPause) {
			pauseTime = MonoSingleton<NetServiceMgr>.instance.GetCurrUtcNow();
			// In conditions 6 and 7, records whether an attack or a skill animation was playing
			// when paused. An attack takes precedence.
			if(eBattleCondition == 6) {
				if(CheckMyAttackAnimPlay()) {
					myTurnAttackAnimPlaying = true;
				} else if(CheckMySkillAnimPlay()) {
					myTurnSkillAnimPlaying = true;
				}
			} else if(eBattleCondition == 7) {
				if(CheckMonsAttackAnimPlay()) {
					monsTurnAttackAnimPlaying = true;
				} else if(CheckMonsSkillAnimPlay()) {
					monsTurnSkillAnimPlaying = true;
				}
			}
			if(MonoSingleton<SysDataMgr>.instance.battleMode == BATTLE_MODE.PVP) {
				timeMinSecSpr[0].gameObject.SetActive(false);
				timeMinSecSpr[1].gameObject.SetActive(false);
				timeMinSecSpr[2].gameObject.SetActive(false);
			}
		} else{
			resumeTime = MonoSingleton<NetServiceMgr>.instance.GetCurrUtcNow();
			if(MonoSingleton<SysDataMgr>.instance.battleMode == BATTLE_MODE.PVP) {
				timeMinSecSpr[0].gameObject.SetActive(true);
				timeMinSecSpr[1].gameObject.SetActive(true);
				timeMinSecSpr[2].gameObject.SetActive(true);
				// On a PVP resume, the time spent paused is checked against the battle timer.
				ProcPVP_Failed(pauseTime);
			}
		}
	}
	
	/// <summary>
	/// If at least battleTimer seconds (truncated) have passed since mDate, the battle is ended as
	/// a loss. For example, with battleTimer 30, a 45 s pause triggers it. Every running or paused
	/// battle coroutine is stopped before NetSendData(1).
	/// </summary>
	public void ProcPVP_Failed(DateTime mDate) {
		int mSec = (int)(MonoSingleton<NetServiceMgr>.instance.GetCurrUtcNow() - mDate).TotalSeconds;
		if(mSec >= battleTimer) {
			for(int i = 0; i < myCoroutine.Length; i++) {
				if(myCoroutine[i] != null) {
					if(myCoroutine[i].IsRunning || myCoroutine[i].IsPaused) {
						myCoroutine[i].Stop();
					}
				}
			}
			eBattlePhase = -1;
			battleLoseSkip = false;
			NetSendData(1);
		}
	}

	/// <summary>
	/// Toggles pause. pauseProcessing blocks re-entry from PauseResume_Game until the method ends.
	/// Cooldown and success-timer coroutines are flipped independently. Then only the first
	/// matching case among READY_BATTLE, START, MONSTER_MEET, condition 3, or the generic coroutine
	/// list is toggled.
	/// </summary>
	IEnumerator StartPause_Resume() {
		int i = 0, k = 0;
		string[] characAnimName = new string[MEMBER_COUNT];
		string[] monsterAnimName = new string[MEMBER_COUNT];
		bool mReturn = false;
		pauseProcessing = true;
		TweenColor.Begin(pauseBtnSpr.gameObject, 0.3f, Color.gray);
		yield return new WaitForSeconds(0.4f);
		i = 0;
		while(i < MEMBER_COUNT) {
			if(characAnim[i].state.GetCurrent(0) != null) {
				characAnimName[i] = characAnim[i].state.GetCurrent(0).animation.name;
			}
			if(monsterStatus[i].alive) {
				if(monsterAnim[i].state.GetCurrent(0) != null) {
					monsterAnimName[i] = monsterAnim[i].state.GetCurrent(0).animation.name;
				}
			}
			i++;
		}
		i = 0;
		while(i < 2) {
			if(coolCoroutine[i] != null) {
				if(coolCoroutine[i].IsRunning) {
					coolCoroutine[i].Pause();
				} else if(coolCoroutine[i].IsPaused) {
					coolCoroutine[i].Resume();
				}
			}
	        i++;
		}
		if(successTimeCoroutine != null) {
			if(successTimeCoroutine.IsRunning) {
				successTimeCoroutine.Pause();
			} else if(successTimeCoroutine.IsPaused) {
				successTimeCoroutine.Resume();
			}
		}
		// Pausing sets animation time scales to 0. Resuming restores SPEED, or TIME_RUN × SPEED
		// when character 0 is in its run animation, and resets skeletons to the setup pose.
		if(myCoroutine[(int)COROUTINE_BATTLE.READY_BATTLE] != null && myCoroutine[(int)COROUTINE_BATTLE.READY_BATTLE].IsRunning) {
			isRunning = false;
			i = 0;
		 	while(i < MEMBER_COUNT) {
				characAnim[i].state.TimeScale = 0;
				i++;
			}
			myCoroutine[(int)COROUTINE_BATTLE.READY_BATTLE].Pause();
			PauseGameUI(true);
		}  else if(myCoroutine[(int)COROUTINE_BATTLE.READY_BATTLE] != null && myCoroutine[(int)COROUTINE_BATTLE.READY_BATTLE].IsPaused) {
			float animTime = 0.0f;
			animTime = SPEED;
			isRunning = true;
			i = 0;
			while(i < MEMBER_COUNT) {
				characAnim[i].state.TimeScale = animTime;
				characAnim[i].skeleton.SetToSetupPose();
				i++;
			}
			myCoroutine[(int)COROUTINE_BATTLE.READY_BATTLE].Resume();
			PauseGameUI(false);
			D.Log("myCoroutine[(int)COROUTINE_BATTLE.READY_BATTLE].Resume()");
		} else if(myCoroutine[(int)COROUTINE_BATTLE.START] != null && myCoroutine[(int)COROUTINE_BATTLE.START].IsRunning) {
			isRunning = false;
			i = 0;
		 	while(i < MEMBER_COUNT) {
				characAnim[i].state.TimeScale = 0;
				if(monsterStatus[i].alive) {
					monsterAnim[i].state.TimeScale = 0;
				}
				i++;
			}
			BackGroundScroll(false);
			myCoroutine[(int)COROUTINE_BATTLE.START].Pause();
			PauseGameUI(true);
		} else if(myCoroutine[(int)COROUTINE_BATTLE.START] != null && myCoroutine[(int)COROUTINE_BATTLE.START].IsPaused) {
			float animTime = 0.0f;
			if(characAnim[0].state.GetCurrent(0).animation.name == "run") {
				animTime = TIME_RUN * SPEED;
			} else{
				animTime = SPEED;
			}
			isRunning = true;
			i = 0;
		 	while(i < MEMBER_COUNT) {
				characAnim[i].state.TimeScale = animTime;
				characAnim[i].skeleton.SetToSetupPose();
				if(monsterStatus[i].alive) {
					monsterAnim[i].state.TimeScale = SPEED;
				}
				i++;
			}
			BackGroundScroll(true);
			myCoroutine[(int)COROUTINE_BATTLE.START].Resume();
			PauseGameUI(false);
			D.Log("myCoroutine[(int)COROUTINE_BATTLE.START].Resume()");
		} else if(myCoroutine[(int)COROUTINE_BATTLE.MONSTER_MEET] != null && myCoroutine[(int)COROUTINE_BATTLE.MONSTER_MEET].IsRunning) {
			isRunning = false;
			i = 0;
		 	while(i < MEMBER_COUNT) {
				characAnim[i].state.TimeScale = 0;
				if(monsterStatus[i].alive) {
					monsterAnim[i].state.TimeScale = 0;
				}
				i++;
			}
			BackGroundScroll(false);
			// Pausing during MONSTER_MEET stops, rather than pauses, a still-running START
			// coroutine.
			if(myCoroutine[(int)COROUTINE_BATTLE.START].IsRunning) {
				myCoroutine[(int)COROUTINE_BATTLE.START].Stop();
			}
			myCoroutine[(int)COROUTINE_BATTLE.MONSTER_MEET].Pause();
			PauseGameUI(true);
		} else if(myCoroutine[(int)COROUTINE_BATTLE.MONSTER_MEET] != null && myCoroutine[(int)COROUTINE_BATTLE.MONSTER_MEET].IsPaused) {
			float animTime = 0.0f;
			if(characAnim[0] != null && characAnim[0].state.GetCurrent(0).animation.name == "run") {
				animTime = TIME_RUN * SPEED;
			} else{
				animTime = SPEED;
			}
			isRunning = true;
			i = 0;
		 	while(i < MEMBER_COUNT) {
				characAnim[i].state.TimeScale = animTime;
				characAnim[i].skeleton.SetToSetupPose();
				if(monsterStatus[i].alive) {
					monsterAnim[i].state.TimeScale = SPEED;
				}
				i++;
			}
			BackGroundScroll(true);
			myCoroutine[(int)COROUTINE_BATTLE.MONSTER_MEET].Resume();
			PauseGameUI(false);
			D.Log("myCoroutine[(int)COROUTINE_BATTLE.MONSTER_MEET].Resume()");
		} else {
			// Condition 3 has no coroutine to pause, so the isRunning flag alone decides the
			// toggle direction.
			if(eBattleCondition == 3) {
		        if(isRunning) {
					isRunning = false;
					i = 0;
				 	while(i < MEMBER_COUNT) {
						characAnim[i].state.TimeScale = 0;
						if(monsterStatus[i].alive) {
							monsterAnim[i].state.TimeScale = 0;
						}
						i++;
					}
					BackGroundScroll(false);
					PauseGameUI(true);
					D.Log("myCoroutine[(int)BATTLE_CONDITION.READY_RUN].Resume()");
				} else {
					isRunning = true;
					float animTime = 0.0f;
					if(characAnim[0].state.GetCurrent(0).animation.name == "run") {
						animTime = TIME_RUN * SPEED;
					} else{
						animTime = SPEED;
					}
					i = 0;
				 	while(i < MEMBER_COUNT) {
						characAnim[i].state.TimeScale = animTime;
						if(monsterStatus[i].alive) {
							monsterAnim[i].state.TimeScale = SPEED;
						}
						i++;
					}
					BackGroundScroll(true);
					PauseGameUI(false);
				}
			   	mReturn = true;
			}
			if(!mReturn) {
				// Falls back to toggling every coroutine in slots 1–21. PauseGameUI may be called
				// once per toggled coroutine.
				for(i = 1; i <= 21; i++) {
					if(myCoroutine[i] != null){
						if(myCoroutine[i].IsRunning) {
							myCoroutine[i].Pause();
							isRunning = false;
							if(!isRunning) {
								k = 0;
							 	while(k < MEMBER_COUNT) {
									characAnim[k].state.TimeScale = 0;
									if(monsterStatus[k].alive) {
										monsterAnim[k].state.TimeScale = 0;
									}
									k++;
								}
							}
							PauseGameUI(true);
							D.Log("Resume()");
						} else if(myCoroutine[i].IsPaused) {
							myCoroutine[i].Resume();
							isRunning = true;
							if(isRunning) {
								k = 0;
							 	while(k < MEMBER_COUNT) {
									characAnim[k].state.TimeScale = SPEED;
									characAnim[k].skeleton.SetToSetupPose();
									if(monsterStatus[k].alive) {
										monsterAnim[k].state.TimeScale = SPEED;
									}
									k++;
								}
							}
							PauseGameUI(false);
						}
					}
				}
			}
		}
		TweenColor.Begin(pauseBtnSpr.gameObject, 0.3f, Color.white);
		pauseProcessing = false;
	}

	/// <summary>
	/// Ignores the request while a catch-mode or scenario UI object exists, a popup is set, a
	/// toggle is in progress, or the result panel is shown.
	/// </summary>
	public void PauseResume_Game() {
		if(GameObject.Find("UI_CatchMode") != null || GameObject.Find("UI_ScenarioMod") != null) {
			return;
		}
		if(MonoSingleton<PopupWinManager>.instance.GetPopupSet() || pauseProcessing) {
			return;
		}
		if(resultPanelObj.activeSelf) {
			return;
		}
		if(!pauseProcessing) {
			StartCoroutine(StartPause_Resume());
		}
	}
	
	/// <summary>
	/// Only records the flag; nothing here scrolls the background itself.
	/// </summary>
	void BackGroundScroll(bool scroll) {
		enableBgScrolling = scroll;
	}
	#endregion
}
