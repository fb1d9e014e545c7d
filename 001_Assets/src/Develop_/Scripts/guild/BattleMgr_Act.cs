/*
 * Runs a monster's death handling and decides when a boss reacts to battle events. MonsterDeadAni
 * marks a monster dead and plays its death animation. In PVP it may also hide a decoration sprite
 * and reset passive skills. It clears the monster's gauges, credits the kill to
 * characStatus[monKillCharacNum] and starts the death coroutine. CheckBossActState splits a
 * ten-digit trigger string into five fields, picks a watched monster or character, and checks (and
 * clears) that unit's recorded event flags or HP band. When the check passes it calls
 * SetBossActPattern, which maps a target code to living characters or monsters and hands each one
 * to SetBossActToCharacter or SetBossActToMonster. lastTriggerNum is reset to 0 at the start of
 * every check and set to -1 when no recipient was found, so callers read it only after this chain.
 */
using System;
using UnityEngine;
using Edelweiss.Coroutine;

public partial class BattleMgr : MonoSingleton<BattleMgr> {

	//몬스터 죽었을때 애니처리
	void MonsterDeadAni(int mTrackNum) {
		// The flag is overwritten on every death, so it only reflects the monster that died last:
		// true when that monster still has a self-revive count (selfRisen above 0).
		if(monsterStatus[mTrackNum].selfRisen > 0) {
			revivalAniPlaying = true;
		}
		else {
			revivalAniPlaying = false;
		}

		// Monsters of monsType 2 get no death animation. The others play "dead" once, on the Spine
		// track whose index equals the monster's slot number.
		if(monsterStatus[mTrackNum].monsType != 2) {
			monsterAnim[mTrackNum].state.SetAnimation(mTrackNum,"dead", false);
		}

		//죽었을때 패턴 초기화.
		monsterStatus[mTrackNum].actPattern = ACT_TYPE.DEAD;
		// recDead records the death so later trigger checks can react to it. Unlike alive, it is
		// not cleared here.
		monsterStatus[mTrackNum].recDead = true;

		//길드전에서 밥통을 구한 경우, 월드보스에서 온천의 보스 or 힘의 정령을 처치한 경우, 처치 후 밥통 or 온천이 정화되는 효과
		if(SysDataMgr.instance.battleMode == BATTLE_MODE.PVP) {
			// The id must be numeric or Convert.ToInt32 throws. Only ids strictly between 101000
			// and 102000 (101001 to 101999) take the sprite-hiding path.
			int errorClear = Convert.ToInt32(monsterStatus[mTrackNum].id);
			if(errorClear > 101000 && errorClear < 102000) {
				Transform errorTarget = null;
				// The child names are tried in this fixed order and the first match stops the
				// search, so at most one decoration sprite is hidden per death.
				if(errorTarget == null) errorTarget = monsterObj[mTrackNum].transform.FindChild("Tube");
				if(errorTarget == null) errorTarget = monsterObj[mTrackNum].transform.FindChild("Hotspring");
				if(errorTarget == null) errorTarget = monsterObj[mTrackNum].transform.FindChild("Hallowin");
				if(errorTarget == null) errorTarget = monsterObj[mTrackNum].transform.FindChild("Xmas");
				if(errorTarget == null) errorTarget = monsterObj[mTrackNum].transform.FindChild("NewYear");
				if(errorTarget == null) errorTarget = monsterObj[mTrackNum].transform.FindChild("Vallen");
				if(errorTarget == null) errorTarget = monsterObj[mTrackNum].transform.FindChild("School");
				if(errorTarget == null) errorTarget = monsterObj[mTrackNum].transform.FindChild("Work");
				if(errorTarget == null) errorTarget = monsterObj[mTrackNum].transform.FindChild("ev_brde");

				if(errorTarget != null) {
					// Alpha 0 makes the sprite invisible. The shader is set on sharedMaterial, so
					// every renderer using that material switches to Sprites/Default, not just
					// this one.
					errorTarget.GetComponent<SpriteRenderer>().color = new Color(1.0f,1.0f,1.0f,0f);
					errorTarget.GetComponent<SpriteRenderer>().sharedMaterial.shader = Shader.Find("Sprites/Default");
				}
			}

			//길드전에서 수호 혹은 정령을 죽이면 콤보 종료
			if(monsterStatus[4].alive == false) {
				// The check is on fixed slot 4, not on the monster that just died, while the
				// passive-skill reset is applied to mTrackNum.
				ResetMonsPassiveSkill(mTrackNum);
			}
		}

		//분노 초기화
		monsterStatus[mTrackNum].buffActStopCnt	= 0;
		// These gauge resets run on every death in every battle mode, after the PVP-only work
		// above.
		monsterStatus[mTrackNum].buffActStop		= 0;
		monsterStatus[mTrackNum].skillGage			= 0;
		
		//캐릭터 몬스터 처치수를 올림.
		characStatus[monKillCharacNum].monsKillCount++;

		// The kill above is credited to whichever character monKillCharacNum points at, so that
		// index must be set before this call. The coroutine handle is stored in slot 14 +
		// mTrackNum, so monster slots 0 to 3 use entries 14 to 17 and can be stopped or replaced
		// later.
		myCoroutine[14+mTrackNum] = this.StartSafeCoroutine(StartMonsterDead(mTrackNum));	//몬스터 사망 후 연출 & 파밍	
	}

	//보스의 행동 동작 체크
	bool CheckBossActState(int mDataNum, string mTiggerDat) {
		// Returns false as soon as a target or event check fails. Otherwise it calls
		// SetBossActPattern and returns true; a true result does not mean a recipient existed (see
		// lastTriggerNum).
		int patternTarget=0;		//실제 패턴의 타겟이 될 번호
		int validChar = 0;			//유효한 캐릭터 수
		int limitHp = 0;			//대상의 체력 기준치
		int lowLimitHp = 0;			//대상의 체력 기준치 하한
		bool triggerFail = false;	//발동 실패
		// Starts each check at 0. SetBossActPattern only ever lowers this to -1, so after a true
		// return the value tells whether any unit actually received the action.
		lastTriggerNum = 0;
	
		//패턴과 트리거 부분을 체크한다.
		int tPatternNum		= Convert.ToInt32(mTiggerDat.Substring(0,2));
		// The string is read as five two-digit fields: pattern, trigger kind, HP percentage,
		// action value and target code. A string shorter than ten characters makes Substring
		// throw. Example: "0301500205" gives pattern 3, trigger 1, percent 50, action 2 and target
		// 5 before the decrements below.
		int tTargetTriggerNum	= Convert.ToInt32(mTiggerDat.Substring(2,2));
		int tTriggerActValue2	= Convert.ToInt32(mTiggerDat.Substring(4,2));
		int tActValue	= Convert.ToInt32(mTiggerDat.Substring(6,2));
		int tTargetNum	= Convert.ToInt32(mTiggerDat.Substring(8,2));

		// Pattern, action and target are stored 1-based, so they become 0-based here; the example
		// above becomes pattern 2, action 1 and target 4. A raw "00" turns into -1, which means
		// "no pattern" for the pattern field and maps to case -1 in SetBossActPattern for the
		// target.
		tPatternNum--;
		tActValue--;
		tTargetNum--;



		// Patterns below 5 (including -1) watch monsterStatus, the boss's own side. Patterns 5 and
		// above watch characStatus.
		if(tPatternNum < 5) {
			// Trigger kind 10 is the death trigger. Every other kind chooses a living watched unit
			// here; kind 10 goes to the else branch, which checks for deaths instead.
			if(tTargetTriggerNum != 10) {	//대상 누구도 상관없이 트리거
				if(tPatternNum == -1) {		//반격 패턴이 없음
					return false;		
				}
				else if(tPatternNum == 0) {	//모든 대상에게 반격이 실행됨
					//검색한 유효타겟 번호
					for(int i=0; i<MEMBER_COUNT; i++) {
						// Picks the first slot whose monsType is not 0. If every slot has monsType
						// 0, patternTarget stays 0.
						if(monsterStatus[i].monsType == 0) {
							continue;
						}

						//대상이 유효한지 검사
						patternTarget = i;
						break;
					}
				}
				else if(tPatternNum == 1) {	//첫번째 npc에게 반격
					if(monsterStatus[0].alive == false) {
						return false;
					}
					patternTarget = 0; 
				}
				else if(tPatternNum == 2) {	//두번째 npc에게 반격
					if(monsterStatus[1].alive == false) {
						return false;
					}
					patternTarget = 1; 
				}
				else if(tPatternNum == 3) {	//생존중인 npc 중 한명에게 반격
					if(monsterStatus[0].alive == false && monsterStatus[1].alive == false) {
						return false;
					}
					if(monsterStatus[0].alive == true && monsterStatus[1].alive == true) {
						// Roughly an even split between the two npc slots when both are alive.
						if(NGUITools.RandomRange(0,1000) < 500) {
							validChar = 0;	
						}
						else {
							validChar = 1;	
						}
						patternTarget = validChar;
					}
					else {
						// Exactly one of the two npc slots is alive here, so the loop always finds
						// it.
						for(int i=0; i<2; i++) {
							if(monsterStatus[i].alive == true){
								patternTarget = i;
								break;
							}
						}
					}
				}
				else if(tPatternNum == 4) {	//아군 전체 반격
					// Both npc slots must be alive. The search that follows then stops at slot 0,
					// so patternTarget resolves to 0 whenever MEMBER_COUNT is above 2.
					if(monsterStatus[0].alive == false || monsterStatus[1].alive == false) {
						return false;
					}
					//검색한 유효타겟 번호
					for(int j=0; j<(MEMBER_COUNT-2); j++) {	//npc만큼 반복
						if(monsterStatus[j].alive == true){	
							patternTarget = j;		//캐릭터 0부터 타겟검색
							break;
						}
					}
				}
			}
			else {	//대상이 사망상태일시 트리거
				if(tPatternNum == 0) {	//모든 대상에게 반격이 실행됨
					// The slot watched for death is 0 when slot 0 has monsType 2, otherwise 2. The
					// trigger only continues if that slot is dead, and patternTarget stays 0.
					if(monsterStatus[0].monsType == 2) {
						validChar = 0;
					}
					else {
						validChar = 2;
					}
					if(monsterStatus[validChar].alive == true) {
						return false;
					}
				}
				else if(tPatternNum == 1) {	//첫번째 npc에게 반격
					if(monsterStatus[0].alive == true) {
						return false;
					}
				}
				else if(tPatternNum == 2) {	//두번째 npc에게 반격
					if(monsterStatus[1].alive == true) {
						return false;
					}
				}
				else if(tPatternNum == 3) {	//생존한 npc
					// At least one of the first two slots must be dead. The target becomes the
					// first dead slot, for example slot 1 when only slot 1 has died.
					if(monsterStatus[0].alive == true && monsterStatus[1].alive == true) {
						return false;
					}
					//검색한 유효타겟 번호
					for(int j=0; j<(MEMBER_COUNT-2); j++) {	//npc만큼 반복
						if(monsterStatus[j].alive == false){	
							patternTarget = j;		//캐릭터 0부터 타겟검색
							break;
						}
					}
				}
				else if(tPatternNum == 4) {	//아군 전체 생존시 트리거 불발
					// Fails when both of the first two slots are alive. Otherwise the target is
					// the first living slot, or stays 0 if none is alive.
					if(monsterStatus[0].alive == true && monsterStatus[1].alive == true) {
						return false;
					}
					//검색한 유효타겟 번호
					for(int j=0; j<(MEMBER_COUNT-2); j++) {	//npc만큼 반복
						if(monsterStatus[j].alive == true){	
							patternTarget = j;		//캐릭터 0부터 타겟검색
							break;
						}
					}
				}
			}


			// Every event case below has the same shape. In group mode (pattern 4) every living
			// monster in slots 0 to MEMBER_COUNT-2 must have the flag set. The flags are cleared
			// during the scan, so a failure partway leaves the earlier flags already consumed. In
			// single mode only patternTarget's flag is tested and cleared.
			switch(tTargetTriggerNum) {
			case 0:
				return false;			//스킬 발동 체크 안함
			case 1:					//공격시 트리거
				// Example: if slot 0 and slot 1 are alive with recNoramlAtk true and false, slot
				// 0's flag is cleared first. The scan then stops at slot 1 and the method returns
				// false.
				if(tPatternNum == 4) {
					triggerFail = false;
					for(int j=0; j<(MEMBER_COUNT-1); j++) {	//npc만큼 반복
						if(monsterStatus[j].alive == true){
							if(monsterStatus[j].recNoramlAtk == false) {
								triggerFail = true;
								break;
							}
							else {
								monsterStatus[j].recNoramlAtk = false;
							}
						}
					}
					if(triggerFail == false) {
						// Every call from this method passes 0 as the action number. The
						// decremented action value becomes the pattern handed to each recipient,
						// and the decremented target code picks the recipients.
						SetBossActPattern(0, tActValue, tTargetNum);
					}
					else {
						return false;
					}
				}
				else {
					if(monsterStatus[patternTarget].recNoramlAtk == true) {
						monsterStatus[patternTarget].recNoramlAtk = false;
						SetBossActPattern(0, tActValue, tTargetNum);
					}
					else {
						return false;
					}
				}
				break;
			// Same scheme as case 1, applied to recNoramlDmg.
			case 2:					//1회 격파 당할시 트리거
				if(tPatternNum == 4) {
					triggerFail = false;
					for(int j=0; j<(MEMBER_COUNT-1); j++) {	//npc만큼 반복
						if(monsterStatus[j].alive == true){
							if(monsterStatus[j].recNoramlDmg == false) {
								triggerFail = true;
								break;
							}
							else {
								monsterStatus[j].recNoramlDmg = false;
							}
						}
					}
					if(triggerFail == false) {
						SetBossActPattern(0, tActValue, tTargetNum);
					}
					else {
						return false;
					}
				}
				else {
					if(monsterStatus[patternTarget].recNoramlDmg == true) {
						monsterStatus[patternTarget].recNoramlDmg = false;
						SetBossActPattern(0, tActValue, tTargetNum);
					}
					else {
						return false;
					}
				}
				break;
			// Same scheme, applied to recSkillAtk.
			case 3:					//필살기 발동시 트리거
				if(tPatternNum == 4) {
					triggerFail = false;
					for(int j=0; j<(MEMBER_COUNT-1); j++) {	//npc만큼 반복
						if(monsterStatus[j].alive == true){
							if(monsterStatus[j].recSkillAtk == false) {
								triggerFail = true;
								break;
							}
							else {
								monsterStatus[j].recSkillAtk = false;
							}
						}
					}
					if(triggerFail == false) {
						SetBossActPattern(0, tActValue, tTargetNum);
					}
					else {
						return false;
					}
				}
				else {
					if(monsterStatus[patternTarget].recSkillAtk == true) {
						monsterStatus[patternTarget].recSkillAtk = false;
						SetBossActPattern(0, tActValue, tTargetNum);
					}
					else {
						return false;
					}
				}
				break;
			// Same scheme, applied to recSkillDmg.
			case 4:					//필살기에 격파 당할시 트리거
				if(tPatternNum == 4) {
					triggerFail = false;
					for(int j=0; j<(MEMBER_COUNT-1); j++) {	//npc만큼 반복
						if(monsterStatus[j].alive == true){
							if(monsterStatus[j].recSkillDmg == false) {
								triggerFail = true;
								break;
							}
							else {
								monsterStatus[j].recSkillDmg = false;
							}
						}
					}
					if(triggerFail == false) {
						SetBossActPattern(0, tActValue, tTargetNum);
					}
					else {
						return false;
					}
				}
				else {
					if(monsterStatus[patternTarget].recSkillDmg == true) {
						monsterStatus[patternTarget].recSkillDmg = false;
						SetBossActPattern(0, tActValue, tTargetNum);
					}
					else {
						return false;
					}
				}
				break;
			// Same scheme, applied to recCriAtk; the next case uses recCriDmg.
			case 5:					//치명타가 터지면 트리거
				if(tPatternNum == 4) {
					triggerFail = false;
					for(int j=0; j<(MEMBER_COUNT-1); j++) {	//npc만큼 반복
						if(monsterStatus[j].alive == true){
							if(monsterStatus[j].recCriAtk == false) {
								triggerFail = true;
								break;
							}
							else {
								monsterStatus[j].recCriAtk = false;
							}
						}
					}
					if(triggerFail == false) {
						SetBossActPattern(0, tActValue, tTargetNum);
					}
					else {
						return false;
					}
				}
				else {
					if(monsterStatus[patternTarget].recCriAtk == true) {
						monsterStatus[patternTarget].recCriAtk = false;
						SetBossActPattern(0, tActValue, tTargetNum);
					}
					else {
						return false;
					}
				}
				break;
			case 6:					//치명타에 격파 당할시 트리거
				if(tPatternNum == 4) {
					triggerFail = false;
					for(int j=0; j<(MEMBER_COUNT-1); j++) {	//npc만큼 반복
						if(monsterStatus[j].alive == true){
							if(monsterStatus[j].recCriDmg == false) {
								triggerFail = true;
								break;
							}
							else {
								monsterStatus[j].recCriDmg = false;
							}
						}
					}
					if(triggerFail == false) {
						SetBossActPattern(0, tActValue, tTargetNum);
					}
					else {
						return false;
					}
				}
				else {
					if(monsterStatus[patternTarget].recCriDmg == true) {
						monsterStatus[patternTarget].recCriDmg = false;
						SetBossActPattern(0, tActValue, tTargetNum);
					}
					else {
						return false;
					}
				}
				break;
			// Same scheme, applied to recAvoid; the following cases use recChangePos and
			// recAddSupport.
			case 7:					//회피 발동시 트리거
				if(tPatternNum == 4) {
					triggerFail = false;
					for(int j=0; j<(MEMBER_COUNT-1); j++) {	//npc만큼 반복
						if(monsterStatus[j].alive == true){
							if(monsterStatus[j].recAvoid == false) {
								triggerFail = true;
								break;
							}
							else {
								monsterStatus[j].recAvoid = false;
							}
						}
					}
					if(triggerFail == false) {
						SetBossActPattern(0, tActValue, tTargetNum);
					}
					else {
						return false;
					}
				}
				else {
					if(monsterStatus[patternTarget].recAvoid == true) {
						monsterStatus[patternTarget].recAvoid = false;
						SetBossActPattern(0, tActValue, tTargetNum);
					}
					else {
						return false;
					}
				}
				break;
			case 8:					//자리교체 발동시 트리거
				if(tPatternNum == 4) {
					triggerFail = false;
					for(int j=0; j<(MEMBER_COUNT-1); j++) {	//npc만큼 반복
						if(monsterStatus[j].alive == true){
							if(monsterStatus[j].recChangePos == false) {
								triggerFail = true;
								break;
							}
							else {
								monsterStatus[j].recChangePos = false;
							}
						}
					}
					if(triggerFail == false) {
						SetBossActPattern(0, tActValue, tTargetNum);
					}
					else {
						return false;
					}
				}
				else {
					if(monsterStatus[patternTarget].recChangePos == true) {
						monsterStatus[patternTarget].recChangePos = false;
						SetBossActPattern(0, tActValue, tTargetNum);
					}
					else {
						return false;
					}
				}
				break;
			case 9:					//은신패시브 준비됨
				if(tPatternNum == 4) {
					triggerFail = false;
					for(int j=0; j<(MEMBER_COUNT-1); j++) {	//npc만큼 반복
						if(monsterStatus[j].alive == true){
							if(monsterStatus[j].recAddSupport == false) {
								triggerFail = true;
								break;
							}
							else {
								monsterStatus[j].recAddSupport = false;
							}
						}
					}
					if(triggerFail == false) {
						SetBossActPattern(0, tActValue, tTargetNum);
					}
					else {
						return false;
					}
				}
				else {
					if(monsterStatus[patternTarget].recAddSupport == true) {
						monsterStatus[patternTarget].recAddSupport = false;
						SetBossActPattern(0, tActValue, tTargetNum);
					}
					else {
						return false;
					}
				}
				break;
			case 10:					//우호관계일 캐릭터가 사망함.
				// A raw pattern of 00 is not rejected for trigger kind 10, so pattern -1 also
				// reaches this random path along with patterns 1 to 4.
				if(tPatternNum != 0) {
					// About a 30% roll. On success, the first dead unit among slots 0 and 1 gets
					// the fixed pattern 6. The decoded action and target are ignored here. If
					// neither slot is dead, nothing is sent but the method still returns true.
					int ranNum =  NGUITools.RandomRange(0,100);
					if(ranNum < 30) {
						for(int j=0; j<2; j++) {	//npc만큼 반복
							if(monsterStatus[j].alive == false){
								SetBossActToMonster(j,6);	//30% 확률로 대상에게
								break;
							}
						}	
					}
					else {
						return false;
					}
				}
				else {
					// Only decremented action values 26 or 27 (raw 27 or 28) are accepted. They
					// set actToMonsterType to 100 instead of calling SetBossActPattern.
					if(tActValue == 26 || tActValue == 27) {
						actToMonsterType = 100;
					}
					else {
						return false;
					}
				}
				break;
			case 11:					//대상의 체력이 기준치 이상일때 트리거
			case 12:					//대상의 체력이 기준치에서 10% 아래까지의 구간일때 트리거
				if(tPatternNum == 4) {
					triggerFail = false;
					for(int j=0; j<(MEMBER_COUNT-1); j++) {	//npc만큼 반복
						if(monsterStatus[j].alive == true){
							// The thresholds are truncated to whole HP. Example: fullHp 2000 with
							// percent 50 gives limitHp 1000 and lowLimitHp 800. Kind 11 passes
							// when hp is at least 1000; kind 12 passes when hp is between 800 and
							// 1000 inclusive. In group mode every living monster checked must
							// pass. These HP kinds consume no flags.
							limitHp = (int)(monsterStatus[j].fullHp * (tTriggerActValue2 / 100f));
							lowLimitHp = (int)(monsterStatus[j].fullHp * ((tTriggerActValue2 - 10) / 100f));
							if(tTargetTriggerNum == 11) {
								if(monsterStatus[j].hp < limitHp) {
									triggerFail = true;
									break;
								}
							}
							else {
								if(monsterStatus[j].hp < lowLimitHp || monsterStatus[j].hp > limitHp) {
									triggerFail = true;
									break;
								}
							}
						}
					}
					if(triggerFail == false) {
						SetBossActPattern(0, tActValue, tTargetNum);
					}
					else {
						return false;
					}
				}
				else {
					// Single-target form of the same HP test, using only patternTarget's HP.
					limitHp = (int)(monsterStatus[patternTarget].fullHp * (tTriggerActValue2 / 100f));
					lowLimitHp = (int)(monsterStatus[patternTarget].fullHp * ((tTriggerActValue2 - 10) / 100f));
					if(tTargetTriggerNum == 11) {
						if(monsterStatus[patternTarget].hp >= limitHp) {
							SetBossActPattern(0, tActValue, tTargetNum);
						}
						else {
							return false;
						}
					}
					else {
						if(monsterStatus[patternTarget].hp >= lowLimitHp && monsterStatus[patternTarget].hp <= limitHp) {
							SetBossActPattern(0, tActValue, tTargetNum);
						}
						else {
							return false;
						}
					}
				}
				break;
			}
		}
		else {
			// Patterns 5 to 8 map to character slots 0 to 3, and the chosen character must be
			// alive. Pattern 9 takes the first living character. Pattern 10 means the whole party
			// and selects no single target.
			if(tPatternNum == 5) {	//첫번째 캐릭터에게 반격
				if(characStatus[0].alive == false) {
					return false;
				}
				patternTarget = 0;
			}
			else if(tPatternNum == 6) {	//두번째 캐릭터에게 반격
				if(characStatus[1].alive == false) {
					return false;
				}
				patternTarget = 1;
			}
			else if(tPatternNum == 7) {	//세번째 캐릭터에게 반격
				if(characStatus[2].alive == false) {
					return false;
				}
				patternTarget = 2;
			}
			else if(tPatternNum == 8) {	//네번째 캐릭터에게 반격
				if(characStatus[3].alive == false) {
					return false;
				}
				patternTarget = 3;
			}
			else if(tPatternNum == 9) {	//생존중인 캐릭터 중 한명에게 반격
				if(characStatus[0].alive == false && characStatus[1].alive == false && characStatus[2].alive == false && characStatus[3].alive == false) {
					return false;
				}
				//검색한 유효타겟 번호
				for(int j=0; j<MEMBER_COUNT; j++) {	//캐릭터만큼 반복
					if(characStatus[j].alive == true){	
						patternTarget = j;		//캐릭터 0부터 타겟검색
						break;
					}
				}
			}

			// Mirrors the monster switch above, with two differences: group mode is pattern 10,
			// and the group scans all MEMBER_COUNT character slots.
			switch(tTargetTriggerNum) {
			case 0:
				return false;		//스킬 발동 체크 안함
			case 1:					//공격시 트리거
				if(tPatternNum == 10) {
					triggerFail = false;
					for(int j=0; j<MEMBER_COUNT; j++) {	//npc만큼 반복
						if(characStatus[j].alive == true){
							if(characStatus[j].recNoramlAtk == false) {
								triggerFail = true;
								break;
							}
							else {
								characStatus[j].recNoramlAtk = false;
							}
						}
					}
					if(triggerFail == false) {
						SetBossActPattern(0, tActValue, tTargetNum);
					}
					else {
						return false;
					}
				}
				else {
					if(characStatus[patternTarget].recNoramlAtk == true) {
						characStatus[patternTarget].recNoramlAtk = false;
						SetBossActPattern(0, tActValue, tTargetNum);
					}
					else {
						return false;
					}
				}
				break;
			case 2:					//1회 격파 당할시 트리거
				if(tPatternNum == 10) {
					triggerFail = false;
					for(int j=0; j<MEMBER_COUNT; j++) {	//npc만큼 반복
						if(characStatus[j].alive == true){
							if(characStatus[j].recNoramlDmg == false) {
								triggerFail = true;
								break;
							}
							else {
								characStatus[j].recNoramlDmg = false;
							}
						}
					}
					if(triggerFail == false) {
						SetBossActPattern(0, tActValue, tTargetNum);
					}
					else {
						return false;
					}
				}
				else {
					if(characStatus[patternTarget].recNoramlDmg == true) {
						characStatus[patternTarget].recNoramlDmg = false;
						SetBossActPattern(0, tActValue, tTargetNum);
					}
					else {
						return false;
					}
				}
				break;
			case 3:					//필살기 발동시 트리거
				if(tPatternNum == 10) {
					triggerFail = false;
					for(int j=0; j<MEMBER_COUNT; j++) {	//npc만큼 반복
						if(characStatus[j].alive == true){
							if(characStatus[j].recSkillAtk == false) {
								triggerFail = true;
								break;
							}
							else {
								characStatus[j].recSkillAtk = false;
							}
						}
					}
					if(triggerFail == false) {
						SetBossActPattern(0, tActValue, tTargetNum);
					}
					else {
						return false;
					}
				}
				else {
					if(characStatus[patternTarget].recSkillAtk == true) {
						characStatus[patternTarget].recSkillAtk = false;
						SetBossActPattern(0, tActValue, tTargetNum);
					}
					else {
						return false;
					}
				}
				break;
			case 4:					//필살기에 격파 당할시 트리거
				if(tPatternNum == 10) {
					triggerFail = false;
					for(int j=0; j<MEMBER_COUNT; j++) {	//npc만큼 반복
						if(characStatus[j].alive == true){
							if(characStatus[j].recSkillDmg == false) {
								triggerFail = true;
								break;
							}
							else {
								characStatus[j].recSkillDmg = false;
							}
						}
					}
					if(triggerFail == false) {
						SetBossActPattern(0, tActValue, tTargetNum);
					}
					else {
						return false;
					}
				}
				else {
					if(characStatus[patternTarget].recSkillDmg == true) {
						characStatus[patternTarget].recSkillDmg = false;
						SetBossActPattern(0, tActValue, tTargetNum);
					}
					else {
						return false;
					}
				}
				break;
			case 5:					//치명타가 터지면 트리거
				if(tPatternNum == 10) {
					triggerFail = false;
					for(int j=0; j<MEMBER_COUNT; j++) {	//npc만큼 반복
						if(characStatus[j].alive == true){
							if(characStatus[j].recCriAtk == false) {
								triggerFail = true;
								break;
							}
							else {
								characStatus[j].recCriAtk = false;
							}
						}
					}
					if(triggerFail == false) {
						SetBossActPattern(0, tActValue, tTargetNum);
					}
					else {
						return false;
					}
				}
				else {
					if(characStatus[patternTarget].recCriAtk == true) {
						characStatus[patternTarget].recCriAtk = false;
						SetBossActPattern(0, tActValue, tTargetNum);
					}
					else {
						return false;
					}
				}
				break;
			case 6:					//치명타에 격파 당할시 트리거
				if(tPatternNum == 10) {
					triggerFail = false;
					for(int j=0; j<MEMBER_COUNT; j++) {	//npc만큼 반복
						if(characStatus[j].alive == true){
							if(characStatus[j].recCriDmg == false) {
								triggerFail = true;
								break;
							}
							else {
								characStatus[j].recCriDmg = false;
							}
						}
					}
					if(triggerFail == false) {
						SetBossActPattern(0, tActValue, tTargetNum);
					}
					else {
						return false;
					}
				}
				else {
					if(characStatus[patternTarget].recCriDmg == true) {
						characStatus[patternTarget].recCriDmg = false;
						SetBossActPattern(0, tActValue, tTargetNum);
					}
					else {
						return false;
					}
				}
				break;
			case 7:					//회피 발동시 트리거
				if(tPatternNum == 10) {
					triggerFail = false;
					for(int j=0; j<MEMBER_COUNT; j++) {	//npc만큼 반복
						if(characStatus[j].alive == true){
							if(characStatus[j].recAvoid == false) {
								triggerFail = true;
								break;
							}
							else {
								characStatus[j].recAvoid = false;
							}
						}
					}
					if(triggerFail == false) {
						SetBossActPattern(0, tActValue, tTargetNum);
					}
					else {
						return false;
					}
				}
				else {
					if(characStatus[patternTarget].recAvoid == true) {
						characStatus[patternTarget].recAvoid = false;
						SetBossActPattern(0, tActValue, tTargetNum);
					}
					else {
						return false;
					}
				}
				break;
			case 8:					//자리교체 발동시 트리거
				if(tPatternNum == 10) {
					triggerFail = false;
					for(int j=0; j<MEMBER_COUNT; j++) {	//npc만큼 반복
						if(characStatus[j].alive == true){
							if(characStatus[j].recChangePos == false) {
								triggerFail = true;
								break;
							}
							else {
								characStatus[j].recChangePos = false;
							}
						}
					}
					if(triggerFail == false) {
						SetBossActPattern(0, tActValue, tTargetNum);
					}
					else {
						return false;
					}
				}
				else {
					if(characStatus[patternTarget].recChangePos == true) {
						characStatus[patternTarget].recChangePos = false;
						SetBossActPattern(0, tActValue, tTargetNum);
					}
					else {
						return false;
					}
				}
				break;
			case 9:					//은신패시브 준비됨
				if(tPatternNum == 10) {
					triggerFail = false;
					for(int j=0; j<MEMBER_COUNT; j++) {	//npc만큼 반복
						if(characStatus[j].alive == true){
							if(characStatus[j].recAddSupport == false) {
								triggerFail = true;
								break;
							}
							else {
								characStatus[j].recAddSupport = false;
							}
						}
					}
					if(triggerFail == false) {
						SetBossActPattern(0, tActValue, tTargetNum);
					}
					else {
						return false;
					}
				}
				else {
					if(characStatus[patternTarget].recAddSupport == true) {
						characStatus[patternTarget].recAddSupport = false;
						SetBossActPattern(0, tActValue, tTargetNum);
					}
					else {
						return false;
					}
				}
				break;
			case 10:					//우호관계일 캐릭터가 사망함.
				// In group mode recDead must be set on every character slot, dead or alive, and
				// each flag is cleared as the scan passes it. A single unset flag returns false
				// after the earlier ones were already cleared.
				if(tPatternNum == 10) {
					triggerFail = false;
					for(int j=0; j<MEMBER_COUNT; j++) {	//npc만큼 반복
						if(characStatus[j].recDead == true){
							characStatus[j].recDead = false;
						}
						else {
							triggerFail = true;
							break;
						}
					}
					if(triggerFail == false) {
						SetBossActPattern(0, tActValue, tTargetNum);
					}
					else {
						return false;
					}
				}
				else {
					if(characStatus[patternTarget].recDead == true) {
						characStatus[patternTarget].recDead = false;
						SetBossActPattern(0, tActValue, tTargetNum);
					}
					else {
						return false;
					}
				}
				break;
			case 11:					//대상의 체력이 기준치 이상일때 트리거
			case 12:					//대상의 체력이 기준치에서 10% 아래까지의 구간일때 트리거
				// Same HP band test as on the monster side, applied to characStatus.
				if(tPatternNum == 10) {
					triggerFail = false;
					for(int j=0; j<MEMBER_COUNT; j++) {	//npc만큼 반복
						if(characStatus[j].alive == true){
							limitHp = (int)(characStatus[j].fullHp * (tTriggerActValue2 / 100f));
							lowLimitHp = (int)(characStatus[j].fullHp * ((tTriggerActValue2 - 10) / 100f));
							if(tTargetTriggerNum == 11) {
								if(characStatus[j].hp < limitHp) {
									triggerFail = true;
									break;
								}
							}
							else {
								if(characStatus[j].hp < lowLimitHp || characStatus[j].hp > limitHp) {
									triggerFail = true;
									break;
								}
							}
						}
					}
					if(triggerFail == false) {
						SetBossActPattern(0, tActValue, tTargetNum);
					}
					else {
						return false;
					}
				}
				else {
					limitHp = (int)(characStatus[patternTarget].fullHp * (tTriggerActValue2 / 100f));
					lowLimitHp = (int)(characStatus[patternTarget].fullHp * ((tTriggerActValue2 - 10) / 100f));
					if(tTargetTriggerNum == 11) {
						if(characStatus[patternTarget].hp >= limitHp) {
							SetBossActPattern(0, tActValue, tTargetNum);
						}
						else {
							return false;
						}
					}
					else {
						if(characStatus[patternTarget].hp >= lowLimitHp && characStatus[patternTarget].hp <= limitHp) {
							SetBossActPattern(0, tActValue, tTargetNum);
						}
						else {
							return false;
						}
					}
				}
				break;
			}
		}
		// Reached when the selected case did not return false. This includes trigger kinds that
		// match no case in the switch.
		return true;
	}

	//보스 패턴 타겟 적용
	void SetBossActPattern(int mActNum, int mPatternNum, int mTargetNum) {
		//명령 수행대상이 없으면 lastTriggerNum은 -1
		int subsetValid=0;			//대상 진영/상태 번호
		// mTargetNum is the 0-based target code. Each case sends mPatternNum to every living
		// matching unit and counts them in ActionNum; zero recipients sets lastTriggerNum to -1.
		// Codes with no case (21 to 23, 27, 29, 32, 34, 40, 42, 47 and above 50) do nothing and
		// leave lastTriggerNum unchanged.
		int targetIndex=0;
		int validChar = 0;
		int ActionNum = 0;

		switch(mTargetNum) {
		// Raw target "00". This uses the same slot choice as the death trigger above, monster slot
		// 0 if its monsType is 2, otherwise slot 2, and does not check whether that monster is
		// alive.
		case -1:
			if(monsterStatus[0].monsType == 2) {
				SetBossActToMonster(0, mPatternNum);
			}
			else {
				SetBossActToMonster(2, mPatternNum);
			}
			break;
		case 0:		//첫번째 캐릭터에 대해
			// Codes 0 to 3 address character slots directly and need the character alive.
			if(characStatus[mTargetNum].alive == true) {
				SetBossActToCharacter(mTargetNum, mPatternNum);
			}
			else {
				lastTriggerNum = -1;
			}
			break;
		case 1:		//두번째 캐릭터에 대해
		case 2:		//세번째 캐릭터에 대해
		case 3:		//네번째 캐릭터에 대해
			if(characStatus[mTargetNum].alive == true) {
				SetBossActToCharacter(mTargetNum, mPatternNum);
			}
			else {
				lastTriggerNum = -1;
			}
			break;
		case 4:		//첫번째 몬스터에 대해
		case 5:		//두번째 몬스터에 대해
		case 6:		//세번째 몬스터에 대해
		case 7:		//네번째 몬스터에 대해
			// Codes 4 to 7 map to monster slots 0 to 3 by subtracting 4; for example, code 6
			// targets monster slot 2.
			if(monsterStatus[mTargetNum-4].alive == true) {
				SetBossActToMonster(mTargetNum-4, mPatternNum);
			}
			else {
				lastTriggerNum = -1;
			}
			break;
		case 8:		//캐릭터 전원에 대해
			// Sends the pattern to every living character. ActionNum only records whether anyone
			// received it.
			for(int i=0; i<MEMBER_COUNT; i++) {
				if(characStatus[i].alive == true) {
					SetBossActToCharacter(i, mPatternNum);
					ActionNum++;
				}
			}
			if(ActionNum == 0) {
				lastTriggerNum = -1;
			}
			break;
		case 9:		//몬스터 전원에 대해
			for(int i=0; i<MEMBER_COUNT; i++) {
				if(monsterStatus[i].alive == true) {
					SetBossActToMonster(i, mPatternNum);
					ActionNum++;
				}
			}
			if(ActionNum == 0) {
				lastTriggerNum = -1;
			}
			break;
		case 10:	//홀수 캐릭터
		case 11:	//짝수 캐릭터
			// Code 10 selects even indices (slots 0 and 2, the first and third in 1-based order);
			// code 11 selects odd indices 1 and 3.
			if(mTargetNum == 10) {
				validChar = 0;
			}
			else {
				validChar = 1;
			}
			for(int i=0; i<MEMBER_COUNT; i++) {
				if(i%2 == validChar && characStatus[i].alive == true) {
					SetBossActToCharacter(i, mPatternNum);
					ActionNum++;
				}
			}
			if(ActionNum == 0) {
				lastTriggerNum = -1;
			}
			break;
		case 12:	//앞진영 캐릭터
		case 13:	//뒷진영 캐릭터
			// The front row is slots 0 and 1; the back row runs from slot 2 up to MEMBER_COUNT-1.
			if(mTargetNum == 12) {
				validChar = 0;
				targetIndex = 2;
			}
			else {
				validChar = 2;
				targetIndex = MEMBER_COUNT;
			}
			for(int i=validChar; i<targetIndex; i++) {
				if(characStatus[i].alive == true) {
					SetBossActToCharacter(i, mPatternNum);
					ActionNum++;
				}
			}
			if(ActionNum == 0) {
				lastTriggerNum = -1;
			}
			break;
		case 14:	//홀수 몬스터 
		case 15:	//짝수 몬스터
			// Same even/odd split as codes 10 and 11, applied to monsters.
			if(mTargetNum == 14) {
				validChar = 0;
			}
			else {
				validChar = 1;
			}
			for(int i=0; i<MEMBER_COUNT; i++) {
				if(i%2 == validChar && monsterStatus[i].alive == true) {
					SetBossActToMonster(i, mPatternNum);
					ActionNum++;
				}
			}
			if(ActionNum == 0) {
				lastTriggerNum = -1;
			}
			break;
		case 16:	//앞진영 몬스터
		case 17:	//뒷진영 몬스터
			// Same front/back split as codes 12 and 13, applied to monsters.
			if(mTargetNum == 16) {
				validChar = 0;
				targetIndex = 2;
			}
			else {
				validChar = 2;
				targetIndex = MEMBER_COUNT;
			}
			for(int i=validChar; i<targetIndex; i++) {
				if(monsterStatus[i].alive == true) {
					SetBossActToMonster(i, mPatternNum);
					ActionNum++;
				}
			}
			if(ActionNum == 0) {
				lastTriggerNum = -1;
			}
			break;
		case 18:	//캐릭터 서브 진영 1,2,3에 대해
		case 19:	//캐릭터 서브 진영 1,2,3에 대해
		case 20:	//캐릭터 서브 진영 1,2,3에 대해
			// Codes 18 to 20 match characters whose corp is 1 to 3 (code minus 17).
			subsetValid = mTargetNum-17;

			for(int i=0; i<MEMBER_COUNT; i++) {
				if(characStatus[i].alive == true && characStatus[i].corp == subsetValid) {
					SetBossActToCharacter(i, mPatternNum);
					ActionNum++;
				}
			}
			if(ActionNum == 0) {
				lastTriggerNum = -1;
			}
			break;
		case 24:	//캐릭터 서브 진영 4에 대해
		case 25:	//캐릭터 서브 진영 5에 대해
			// Codes 24 and 25 match corp 4 and 5 (code minus 20).
			subsetValid = mTargetNum-20;

			for(int i=0; i<MEMBER_COUNT; i++) {
				if(characStatus[i].alive == true && characStatus[i].corp == subsetValid) {
					SetBossActToCharacter(i, mPatternNum);
					ActionNum++;
				}
			}
			if(ActionNum == 0) {
				lastTriggerNum = -1;
			}
			break;
		case 26:	//캐릭터 버프가 걸린사람
			for(int i=0; i<MEMBER_COUNT; i++) {
				// From here, each code matches one fixed subset value: 26 matches 1, 28 matches 3,
				// 30 matches 5, 31 matches 6 and 33 matches 8.
				if(characStatus[i].alive == true && characStatus[i].subset == 1) {
					SetBossActToCharacter(i, mPatternNum);
					ActionNum++;
				}
			}
			if(ActionNum == 0) {
				lastTriggerNum = -1;
			}
			break;
		case 28:	//캐릭터 디버프가 걸린사람
			for(int i=0; i<MEMBER_COUNT; i++) {
				if(characStatus[i].alive == true && characStatus[i].subset == 3) {
					SetBossActToCharacter(i, mPatternNum);
					ActionNum++;
				}
			}
			if(ActionNum == 0) {
				lastTriggerNum = -1;
			}
			break;
		case 30:	//캐릭터 출혈상태인 사람
			for(int i=0; i<MEMBER_COUNT; i++) {
				if(characStatus[i].alive == true && characStatus[i].subset == 5) {
					SetBossActToCharacter(i, mPatternNum);
					ActionNum++;
				}
			}
			if(ActionNum == 0) {
				lastTriggerNum = -1;
			}
			break;
		case 31:
			for(int i=0; i<MEMBER_COUNT; i++) {
				if(characStatus[i].alive == true && characStatus[i].subset == 6) {
					SetBossActToCharacter(i, mPatternNum);
					ActionNum++;
				}
			}
			if(ActionNum == 0) {
				lastTriggerNum = -1;
			}
			break;
		case 33:	//캐릭터 특수버프상태인 사람
			for(int i=0; i<MEMBER_COUNT; i++) {
				if(characStatus[i].alive == true && characStatus[i].subset == 8) {
					SetBossActToCharacter(i, mPatternNum);
					ActionNum++;
				}
			}
			if(ActionNum == 0) {
				lastTriggerNum = -1;
			}
			break;
		case 35:	//캐릭터 순위에 오른 사람
		case 36:
		case 37:
		case 38:
		case 39:
			// Codes 35 to 39 match subset 10 to 14 (code minus 25); for example, code 37 selects
			// characters with subset 12.
			subsetValid = mTargetNum-25;

			for(int i=0; i<MEMBER_COUNT; i++) {
				if(characStatus[i].alive == true && characStatus[i].subset == subsetValid) {
					SetBossActToCharacter(i, mPatternNum);
					ActionNum++;
				}
			}
			if(ActionNum == 0) {
				lastTriggerNum = -1;
			}
			break;
		case 41:	//리더인 사람
			for(int i=0; i<MEMBER_COUNT; i++) {
				// The remaining character codes map to fixed subset values: 41 to 16, 43 to 22, 44
				// to 18, 45 to 20, 46 to 21, 48 to 23 and 49 to 24.
				if(characStatus[i].alive == true && characStatus[i].subset == 16) {
					SetBossActToCharacter(i, mPatternNum);
					ActionNum++;
				}
			}
			if(ActionNum == 0) {
				lastTriggerNum = -1;
			}
			break;

		case 43:	//서포터 캐릭터 전체 
			for(int i=0; i<MEMBER_COUNT; i++) {
				if(characStatus[i].alive == true && characStatus[i].subset == 22) {
					SetBossActToCharacter(i, mPatternNum);
					ActionNum++;
				}
			}
			if(ActionNum == 0) {
				lastTriggerNum = -1;
			}
			break;
		case 44:	//전직자 캐릭터 전체 
			for(int i=0; i<MEMBER_COUNT; i++) {
				if(characStatus[i].alive == true && characStatus[i].subset == 18) {
					SetBossActToCharacter(i, mPatternNum);
					ActionNum++;
				}
			}
			if(ActionNum == 0) {
				lastTriggerNum = -1;
			}
			break;
		case 45:
			for(int i=0; i<MEMBER_COUNT; i++) {
				if(characStatus[i].alive == true && characStatus[i].subset == 20) {
					SetBossActToCharacter(i, mPatternNum);
					ActionNum++;
				}
			}
			if(ActionNum == 0) {
				lastTriggerNum = -1;
			}
			break;
		case 46:	//서포터형 캐릭터 전체
			for(int i=0; i<MEMBER_COUNT; i++) {
				if(characStatus[i].alive == true && characStatus[i].subset == 21) {
					SetBossActToCharacter(i, mPatternNum);
					ActionNum++;
				}
			}
			if(ActionNum == 0) {
				lastTriggerNum = -1;
			}
			break;
		case 48:	//리더형 캐릭터 전체
			for(int i=0; i<MEMBER_COUNT; i++) {
				if(characStatus[i].alive == true && characStatus[i].subset == 23) {
					SetBossActToCharacter(i, mPatternNum);
					ActionNum++;
				}
			}
			if(ActionNum == 0) {
				lastTriggerNum = -1;
			}
			break;
		case 49:	//전사형 캐릭터 전체 
			for(int i=0; i<MEMBER_COUNT; i++) {
				if(characStatus[i].alive == true && characStatus[i].subset == 24) {
					SetBossActToCharacter(i, mPatternNum);
					ActionNum++;
				}
			}
			if(ActionNum == 0) {
				lastTriggerNum = -1;
			}
			break;
		case 50:	//생존한 몬스터 중 리더에게
			// Acts only when mActNum is 0, which is what CheckBossActState always passes. The
			// pattern goes to the first living monster whose monsType is not 0, and the break
			// limits it to one recipient. Any other mActNum leaves lastTriggerNum untouched.
			if(mActNum == 0) {
				for(int i=0; i<MEMBER_COUNT; i++) {
					if(monsterStatus[i].alive == true && monsterStatus[i].monsType != 0) {
						SetBossActToMonster(i, mPatternNum);
						ActionNum=1;
						break;
					}
				}
				if(ActionNum == 0) {
					lastTriggerNum = -1;
				}
			}
			break;
		default:
			break;
		}
	}
}
