/*
 * Resolves battle attacks between player characters and monsters in a four-slot formation. A Spine
 * animation event or a battle-phase coroutine starts an attack coroutine, which rolls hit or miss
 * with an accuracy helper, applies damage, and plays hit, death and effect feedback. Target
 * finders pick a slot index by flags, liveness and fixed slot orders, and the skill-target
 * builders fill shared index arrays and counts that the damage loops read later. Shared state
 * holds the per-slot status arrays, animation hit counters and current target indices, so targets
 * and counters must be set before the events that read them fire.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Edelweiss.Coroutine;
using Spine;
using UnityEngine;

public partial class BattleMgr : MonoSingleton<BattleMgr>
{
	/// <summary>
	/// Spine event handler for monster attack animations, where the track index doubles as the
	/// monster slot. Slots 2 and 3 use the second skill animation name (aniIndex 1). Events whose
	/// text contains "_end" are ignored, so only hit events deal damage.
	/// </summary>
	private void EventMonsCode10(Spine.AnimationState state, int trackIndex, Spine.Event e)
	{
		int dataNum = trackIndex;
		int targetNum = this.monsterAtkTargetNum;
		int aniIndex = 0;
		int attackCnt = 0;
		if (dataNum > 1)
		{
			aniIndex = 1;
		}
		if (state.GetCurrent(trackIndex).animation.name == "attack_01")
		{
			if (e.ToString().Contains("_end"))
			{
				return;
			}
			// Camera and lunge run only on the first hit event of a normal attack, because
			// monsterNormalAtkAniCnt is incremented by each landed hit.
			if (this.monsterNormalAtkAniCnt == 0)
			{
				this.EventCamera(true);
				if (this.monsterStatus[dataNum].monsType == 0)
				{
					TweenPosition.Begin(this.monsterObj[dataNum], 0.3f / (float)this.SPEED, new Vector3(this.monsterObj[dataNum].transform.position.x - 0.3f, this.monsterObj[dataNum].transform.position.y, this.monsterObj[dataNum].transform.position.z)).method = UITweener.Method.EaseOut;
				}
			}
			// A monster flagged sameChAtk strikes another monster on its own side instead of the
			// chosen character target.
			if (!this.monsterStatus[dataNum].sameChAtk)
			{
				base.StartCoroutine(this.MonsterNormalAttack(dataNum, targetNum, 0.1f));
			}
			else
			{
				base.StartCoroutine(this.MonsterSameCharacAttack(dataNum, 0.1f));
			}
		}
		else if (state.GetCurrent(trackIndex).animation.name == this.monsterStatus[dataNum].aniName[aniIndex])
		{
			if (e.ToString().Contains("_end"))
			{
				return;
			}
			int mDamage = 0;
			// attackCnt is the number of hit events in the skill, and the event numbered attackCnt
			// - 1 is treated as the final hit.
			attackCnt = this.monsterStatus[dataNum].skillAttackCnt;
			if (this.monsterStatus[dataNum].id == "100087")
			{
				if (aniIndex == 1)
				{
					attackCnt = 1;
				}
			}
			else if (this.monsterStatus[dataNum].id == "100094" && aniIndex == 0)
			{
				attackCnt = 3;
			}
			// For this monster's second skill, the first event applies a buff and returns, and the
			// next three only advance the counter. Trace: counter 0 applies the buff and becomes
			// 1; counters 1, 2 and 3 each advance and return; damage starts when the counter
			// reaches 4.
			if (this.monsterStatus[dataNum].id == "100094" && aniIndex == 1)
			{
				if (this.monsterSkillAtkAniCnt == 0)
				{
					this.SetMonsterBuff(dataNum, this.monsterObj[dataNum].transform.localPosition, 203, 30);
					this.monsterStatus[dataNum].buffAvoidCnt = 1;
					this.SetMonsterBuffStateText("回避 30%", dataNum, 0);
					this.monsterSkillAtkAniCnt++;
					return;
				}
				if (this.monsterSkillAtkAniCnt <= 3)
				{
					this.monsterSkillAtkAniCnt++;
					return;
				}
			}
			// The final hit uses skillLast damage, and every earlier hit uses skillAtk.
			if (this.monsterSkillAtkAniCnt == attackCnt - 1)
			{
				mDamage = this.monsterStatus[dataNum].skillLast;
			}
			else
			{
				mDamage = this.monsterStatus[dataNum].skillAtk;
			}
			// Loops over the targets SetMonsActSkillTarget stored. A roll above the monster
			// accuracy on a 0 to 100 scale is a miss that marks the character as avoiding.
			for (int i = 0; i < this.monsSkillTargetCnt; i++)
			{
				targetNum = this.monsSkillTargetNum[i];
				if (NGUITools.RandomRange(0, 100) > this.GetMonster_AccRate(dataNum, targetNum))
				{
					this.SetMyHudTextEff(targetNum, targetNum, 5, 1, Color.white);
					this.characStatus[targetNum].actPattern = ACT_TYPE.AVOID;
					this.characStatus[targetNum].recAvoid = true;
				}
				else
				{
					this.MonsterAttackDamage(dataNum, targetNum, 1, mDamage);
					this.CharacDamageAni(targetNum, 1);
					// Skills with three hits or fewer show the effect on every hit, and longer
					// ones only on even counter values, which halves the effect spawns.
					if (attackCnt <= 3)
					{
						this.NormalAttackEff(this.characObj[targetNum], this.monsterStatus[dataNum].normalEff, targetNum, 1);
					}
					else if (this.monsterSkillAtkAniCnt % 2 == 0)
					{
						this.NormalAttackEff(this.characObj[targetNum], this.monsterStatus[dataNum].normalEff, targetNum, 1);
					}
				}
			}
			this.currPlayNum = dataNum;
			this.NormalWeaponSound(false, 1, this.monsterStatus[dataNum].skFx_Audio1);
			// Death animations are deferred to the final hit so that targets brought to zero
			// earlier are not animated dead mid-combo. StartInvokeMonsBuff receives the last
			// target the loop visited.
			if (this.monsterSkillAtkAniCnt == attackCnt - 1)
			{
				this.EventCamera(true);
				for (int j = 0; j < this.monsSkillTargetCnt; j++)
				{
					targetNum = this.monsSkillTargetNum[j];
					if (!this.characStatus[targetNum].alive)
					{
						this.CharacDeadAni(targetNum);
						this.OffCharacDeBuff(targetNum);
					}
				}
				this.StartInvokeMonsBuff(dataNum, targetNum);
			}
			this.monsterSkillAtkAniCnt++;
		}
	}

	/// <summary>
	/// Returns the character's hit chance on a 0 to 1000 scale. Example: acc 90, pAccPer 0.1 with
	/// the passive active, buffAcc 5 gives 104. Monster avd 20 with pAvdPer 0.5 gives 30, plus
	/// buffAvoid 4 makes 34. The result is (104 - 34) * 10 = 700.
	/// </summary>
	private float GetMy_AccRate(int dataNum, int mTargetNum)
	{
		float accRate = this.characStatus[dataNum].acc + this.characStatus[dataNum].buffAcc;
		// The passive multiplier applies only when CheckRun_MyPassiveSkill approves it for this
		// target, and buffAcc is added after scaling so it is never multiplied.
		if (this.characStatus[dataNum].pAccPer > 0f && this.CheckRun_MyPassiveSkill(dataNum, mTargetNum))
		{
			accRate = this.characStatus[dataNum].acc * (1f + this.characStatus[dataNum].pAccPer);
			accRate += this.characStatus[dataNum].buffAcc;
		}
		float avoidRate = this.monsterStatus[mTargetNum].avd;
		if (this.monsterStatus[mTargetNum].pAvdPer > 0f)
		{
			avoidRate = this.monsterStatus[mTargetNum].avd * (1f + this.monsterStatus[mTargetNum].pAvdPer);
		}
		float result = accRate - (avoidRate + this.monsterStatus[mTargetNum].buffAvoid);
		// Tutorial or skill-test mode returns 1000, the top of the roll range used by
		// CharacterNormalAttack, so a miss there needs a roll above 1000.
		if (MonoSingleton<SysDataMgr>.instance.CheckTutorial() || this.TEST_SKILL)
		{
			return 1000f;
		}
		return result * 10f;
	}

	/// <summary>
	/// Coroutine for one character normal-attack hit, delayed by mDelay scaled by game speed. It is
	/// started once per hit event, so its counters advance per hit.
	/// </summary>
	private IEnumerator CharacterNormalAttack(int dataNum, int mTargetNum, float mDelay)
	{
		if (mDelay > 0f)
		{
			yield return new WaitForSeconds(mDelay / (float)this.SPEED);
		}
		this.SetMyCard_OptionRule1(dataNum, mTargetNum, 0, false, 0, true, false);
		// Buff counters are decremented before the accuracy is computed, and buffAcc is cleared
		// only afterward. This lets the last buffed attack still use the bonus.
		if (this.characStatus[dataNum].buffAccCnt > 0)
		{
			this.characStatus[dataNum].buffAccCnt--;
		}
		if (this.monsterStatus[dataNum].buffAvoidCnt > 0)
		{
			if (this.monsterStatus[dataNum].actPattern == ACT_TYPE.SKILL_DAMAGE)
			{
				this.monsterStatus[dataNum].buffDef = 150f;
			}
			this.monsterStatus[dataNum].buffAvoidCnt--;
		}
		float mAccRate = this.GetMy_AccRate(dataNum, mTargetNum);
		if (this.characStatus[dataNum].buffAccCnt == 0)
		{
			this.characStatus[dataNum].buffAcc = 0f;
			this.OffCharacDeBuff(dataNum);
			// The accuracy buff icon stays up while a passive accuracy bonus exists, so only the
			// timed buff's end removes it.
			if (this.characStatus[dataNum].pAccPer == 0f)
			{
				this.OffMyBuffIcon(dataNum, 3);
			}
		}
		if (this.characStatus[dataNum].buffAvoidCnt == 0)
		{
			this.characStatus[dataNum].buffAvoid = 0f;
			this.OffCharacDeBuff(dataNum);
			if (this.characStatus[dataNum].pAvdPer == 0f)
			{
				this.OffMyBuffIcon(dataNum, 2);
			}
		}
		// Misses compare a 0 to 1000 roll against the rate from GetMy_AccRate, which is already
		// scaled by ten.
		if (NGUITools.RandomRange(0, 1000) > mAccRate)
		{
			this.SetMonsterHudTextEff(mTargetNum, mTargetNum, 5, 1, Color.white);
			this.monsterStatus[mTargetNum].actPattern = ACT_TYPE.AVOID;
			this.monsterStatus[mTargetNum].recAvoid = true;
		}
		else
		{
			this.CharacAttackDamage(dataNum, mTargetNum, 0, 0);
			if (this.monsterStatus[mTargetNum].alive)
			{
				this.MonsterHit_Voice(mTargetNum);
				this.MonsterDamageAni(mTargetNum, 0);
			}
			else
			{
				this.MonsterDead_Voice(mTargetNum);
				this.SetMonsterHitGageBall(mTargetNum);
				this.monKillCharacNum = dataNum;
				this.MonsterDeadAni(mTargetNum);
			}
			// The critical flag is consumed here so that it affects only the damage call just
			// made.
			if (this.characCriAttack)
			{
				this.characCriAttack = false;
			}
			// The hit effect spawns only for the first landed hit of the attack. Later hits only
			// advance the counter.
			if (this.characNormalAtkAniCnt == 0)
			{
				this.NormalAttackEff(this.monsterObj[mTargetNum], this.characStatus[dataNum].normalEff, mTargetNum, 0);
			}
			this.characNormalAtkAniCnt++;
		}
		yield break;
	}

	/// <summary>
	/// Monster hit chance on a 0 to 100 scale, with no x10 scaling and no tutorial override. It
	/// follows the same formula as GetMy_AccRate with the sides swapped, and a passive bonus always
	/// applies when pAccPer is positive.
	/// </summary>
	private float GetMonster_AccRate(int dataNum, int mTargetNum)
	{
		float accRate = this.monsterStatus[dataNum].acc + this.monsterStatus[dataNum].buffAcc;
		if (this.monsterStatus[dataNum].pAccPer > 0f)
		{
			accRate = this.monsterStatus[dataNum].acc * (1f + this.monsterStatus[dataNum].pAccPer);
			accRate += this.monsterStatus[dataNum].buffAcc;
		}
		float avoidRate = this.characStatus[mTargetNum].avd;
		if (this.characStatus[mTargetNum].pAvdPer > 0f)
		{
			avoidRate = this.characStatus[mTargetNum].avd * (1f + this.characStatus[mTargetNum].pAvdPer);
		}
		return accRate - (avoidRate + this.characStatus[mTargetNum].buffAvoid);
	}

	/// <summary>
	/// Monster counterpart of CharacterNormalAttack, using a 0 to 100 roll and character voices for
	/// hit and death.
	/// </summary>
	private IEnumerator MonsterNormalAttack(int dataNum, int mTargetNum, float mDelay)
	{
		if (mDelay > 0f)
		{
			yield return new WaitForSeconds(mDelay / (float)this.SPEED);
		}
		if (this.monsterStatus[dataNum].buffAccCnt > 0)
		{
			if (this.monsterStatus[dataNum].actPattern == ACT_TYPE.SKILL_DAMAGE)
			{
				this.monsterStatus[dataNum].buffDef = 30f;
			}
			this.monsterStatus[dataNum].buffAccCnt--;
		}
		if (this.characStatus[dataNum].buffAvoidCnt > 0)
		{
			this.characStatus[dataNum].buffAvoidCnt--;
		}
		// The accuracy is read before expired buffs are zeroed, so the attack that uses up the
		// last buff charge still gets its bonus.
		float mAccRate = this.GetMonster_AccRate(dataNum, mTargetNum);
		// Either buff reaching zero also resets buffDef, which undoes the 30 set above.
		if (this.monsterStatus[dataNum].buffAccCnt == 0)
		{
			this.monsterStatus[dataNum].buffDef = 0f;
			this.monsterStatus[dataNum].buffAcc = 0f;
			this.OffMonsterDeBuff(dataNum);
		}
		if (this.monsterStatus[dataNum].buffAvoidCnt == 0)
		{
			this.monsterStatus[dataNum].buffDef = 0f;
			this.monsterStatus[dataNum].buffAvoid = 0f;
			this.OffMonsterDeBuff(dataNum);
		}
		if (NGUITools.RandomRange(0, 100) > mAccRate)
		{
			this.SetMyHudTextEff(mTargetNum, mTargetNum, 5, 1, Color.white);
			this.characStatus[mTargetNum].actPattern = ACT_TYPE.AVOID;
			this.characStatus[mTargetNum].recAvoid = true;
		}
		else
		{
			this.MonsterAttackDamage(dataNum, mTargetNum, 0, 0);
			if (this.characStatus[mTargetNum].alive)
			{
				MonoSingleton<SysDataMgr>.instance.PlayVoice(this.characStatus[mTargetNum].id, "007");
				this.CharacDamageAni(mTargetNum, 0);
			}
			else
			{
				MonoSingleton<SysDataMgr>.instance.PlayVoice(this.characStatus[mTargetNum].id, "010");
				this.CharacDeadAni(mTargetNum);
			}
			if (this.monsterCriAttack)
			{
				this.monsterCriAttack = false;
			}
			if (this.monsterNormalAtkAniCnt == 0)
			{
				this.NormalAttackEff(this.characObj[mTargetNum], this.monsterStatus[dataNum].normalEff, mTargetNum, 1);
			}
			this.monsterNormalAtkAniCnt++;
		}
		yield break;
	}

	/// <summary>
	/// Makes a monster strike an ally. It picks the first other living monster by slot order, or
	/// the attacker itself if none remains.
	/// </summary>
	private IEnumerator MonsterSameCharacAttack(int dataNum, float mDelay)
	{
		int mFindTarget = dataNum;
		int mDamage = 0;
		if (mDelay > 0f)
		{
			yield return new WaitForSeconds(mDelay / (float)this.SPEED);
		}
		for (int i = 0; i < this.MEMBER_COUNT; i++)
		{
			if (i != dataNum && this.monsterStatus[i].alive)
			{
				mFindTarget = i;
				break;
			}
		}
		// Damage is attack minus defense, floored at 1. Example: atk 50 against def 60 gives -10,
		// so 1 damage is dealt.
		mDamage = this.monsterStatus[dataNum].atk - this.monsterStatus[mFindTarget].def;
		if (mDamage <= 0)
		{
			mDamage = 1;
		}
		this.monsterStatus[mFindTarget].hp -= mDamage;
		if (this.monsterStatus[mFindTarget].hp <= 0)
		{
			this.monsterStatus[mFindTarget].hp = 0;
			this.monsterStatus[mFindTarget].alive = false;
		}
		// monsterHpMount keeps the remaining-health fraction, such as 30/120 = 0.25, for display
		// elsewhere.
		this.monsterHpMount[mFindTarget] = (float)this.monsterStatus[mFindTarget].hp / (float)this.monsterStatus[mFindTarget].fullHp;
		// Slots 0 and 1 use HUD text style 2, and slots 2 and 3 use style 3.
		if (mFindTarget < 2)
		{
			this.SetMonsterHudTextEff(mFindTarget, mDamage, 2, 1, Color.red);
		}
		else
		{
			this.SetMonsterHudTextEff(mFindTarget, mDamage, 3, 1, Color.red);
		}
		if (this.monsterStatus[mFindTarget].alive)
		{
			this.MonsterHit_Voice(mFindTarget);
			this.MonsterDamageAni(mFindTarget, 0);
		}
		else
		{
			this.MonsterDead_Voice(mFindTarget);
			this.MonsterDeadAni(mFindTarget);
		}
		if (this.monsterNormalAtkAniCnt == 0)
		{
			this.NormalAttackEff(this.monsterObj[mFindTarget], this.monsterStatus[dataNum].normalEff, mFindTarget, 0);
		}
		this.monsterNormalAtkAniCnt++;
		// Clearing sameChAtk makes the redirect a one-shot, so the next attack goes back to normal
		// targeting.
		this.monsterStatus[dataNum].sameChAtk = false;
		this.OffMonsterDeBuff(dataNum);
		yield break;
	}

	/// <summary>
	/// Runs the character phase in order: position swap, support entry or change, gem-touch
	/// attacks, then the first attacker. Each step waits for its duration scaled by SPEED, so the
	/// steps do not overlap. eBattlePhase is set to -1 first to hold the phase state while this
	/// runs.
	/// </summary>
	private IEnumerator CharacAttackProc()
	{
		this.eBattlePhase = -1;
		if (this.changeCharacPosEnable)
		{
			base.StartCoroutine(this.ChangeCharacterBattlePos(this.changeCharacNum1, this.changeCharacNum2));
			yield return new WaitForSeconds(this.CHANGE_TIME / (float)this.SPEED);
			this.changeCharacPosEnable = false;
			MonoSingleton<UI_Manager>.instance.InitChangePosData();
		}
		if (this.supportCharacPosEnable)
		{
			if (MonoSingleton<SysDataMgr>.instance.battleMode == BATTLE_MODE.DEFENSE)
			{
				base.StartCoroutine(this.EnterSupportCharacter(this.changeCharacNum1, this.changeCharacNum2));
			}
			else
			{
				base.StartCoroutine(this.ChangeSupportCharacter(this.changeCharacNum1, this.changeCharacNum2));
			}
			// The support wait covers two CHANGE_TIME moves plus 0.1 seconds.
			yield return new WaitForSeconds((this.CHANGE_TIME * 2f + 0.1f) / (float)this.SPEED);
			this.supportCharacPosEnable = false;
		}
		if (this.gemTouchAtkAndBuff)
		{
			// Gem attacks run one at a time, each followed by its own entry in gemProcTime. The
			// count is reset afterward so the next phase does not replay them.
			for (int j = 0; j < this.gemTouchCount; j++)
			{
				base.StartCoroutine(this.TouchGemAttack(j));
				yield return new WaitForSeconds(this.gemProcTime[j] / (float)this.SPEED);
			}
			this.gemTouchAtkAndBuff = false;
			this.gemTouchCount = 0;
		}
		if (this.isRunning)
		{
			// Walks chBattlePlayQueue in order and starts only the first living character that has
			// a monster target and has not acted yet. The break means one attacker per call. The
			// coroutine handle is kept at myCoroutine[2 + slot].
			for (int i = 0; i < this.MEMBER_COUNT; i++)
			{
				if (this.characStatus[this.chBattlePlayQueue[i]].alive && this.FindMonsterTargetNumber(this.chBattlePlayQueue[i]) != -1 && !this.characStatus[this.chBattlePlayQueue[i]].atkAct)
				{
					this.CharacAttackMove(i);
					this.myCoroutine[2 + this.chBattlePlayQueue[i]] = this.StartSafeCoroutine(this.StartCharacAttack(this.chBattlePlayQueue[i]));
					break;
				}
			}
		}
		yield break;
	}

	/// <summary>
	/// Returns 1 when the id matches slot 0 or 1 and 2 otherwise. An id that matches no slot leaves
	/// i at MEMBER_COUNT, so it also returns 2.
	/// </summary>
	public int GetCurrMyCharac_Width(string mID)
	{
		int i;
		for (i = 0; i < this.MEMBER_COUNT; i++)
		{
			if (this.characStatus[i].id == mID)
			{
				break;
			}
		}
		if (i < 2)
		{
			return 1;
		}
		return 2;
	}

	/// <summary>
	/// mType 0 targets the monster side, and any other value targets the characters. An even
	/// mActNum picks slot 2, or slot 0 if slots 2 and 3 are both dead. An odd mActNum picks slot 3,
	/// or slot 1. Example: mActNum 5 with slot 3 dead but slot 2 alive still returns 3.
	/// </summary>
	private int FindTargetFighterBomb(byte mType, int mActNum)
	{
		int result = 0;
		if (mType == 0)
		{
			if (mActNum % 2 == 0)
			{
				if (this.monsterStatus[2].alive || this.monsterStatus[3].alive)
				{
					result = 2;
				}
				else
				{
					result = 0;
				}
			}
			else if (this.monsterStatus[2].alive || this.monsterStatus[3].alive)
			{
				result = 3;
			}
			else
			{
				result = 1;
			}
		}
		else if (mActNum % 2 == 0)
		{
			if (this.characStatus[2].alive || this.characStatus[3].alive)
			{
				result = 2;
			}
			else
			{
				result = 0;
			}
		}
		else if (this.characStatus[2].alive || this.characStatus[3].alive)
		{
			result = 3;
		}
		else
		{
			result = 1;
		}
		return result;
	}

	/// <summary>
	/// Returns the living character with the lowest hp/fullHp ratio. minRatio starts at 1 and the
	/// comparison is strict, so if every living member is at full health, index 0 is returned. Ties
	/// keep the lower slot.
	/// </summary>
	private int FindTargetMyCharacterAlive()
	{
		float hpRatio = 0f;
		float minRatio = 1f;
		int result = 0;
		for (int i = 0; i < this.MEMBER_COUNT; i++)
		{
			if (this.characStatus[i].alive)
			{
				hpRatio = (float)this.characStatus[i].hp / (float)this.characStatus[i].fullHp;
				if (minRatio > hpRatio)
				{
					minRatio = hpRatio;
					result = i;
				}
			}
		}
		return result;
	}

	/// <summary>
	/// Returns the living monster with the lowest raw hp, and ties keep the lower slot. With no
	/// living monster, aliveNums[0] keeps its default 0, so slot 0 is returned.
	/// </summary>
	private int FindTargetMonsterAlive(int mDataNum)
	{
		int i = 0;
		int aliveCnt = 0;
		int[] aliveNums = new int[this.MEMBER_COUNT];
		int hp = 0;
		int result = 0;
		for (i = 0; i < this.MEMBER_COUNT; i++)
		{
			if (this.monsterStatus[i].alive)
			{
				aliveNums[aliveCnt] = i;
				aliveCnt++;
			}
		}
		if (aliveCnt == 1)
		{
			return aliveNums[0];
		}
		hp = this.monsterStatus[aliveNums[0]].hp;
		result = aliveNums[0];
		for (i = 1; i < aliveCnt; i++)
		{
			if (hp > this.monsterStatus[aliveNums[i]].hp)
			{
				hp = this.monsterStatus[aliveNums[i]].hp;
				result = aliveNums[i];
			}
		}
		return result;
	}

	/// <summary>
	/// Priority: a character with eventCode "code7" takes the first living monster. Next comes a
	/// monster whose buffTarget equals 1 while its counter is positive and it is alive, then any
	/// monster flagged targeting, then a fixed slot order. The choice is also stored in
	/// currAtkTargetNum. The result is -1 only when the slot order finds no living monster.
	/// </summary>
	private int FindMonsterTargetNumber(int mDataNum)
	{
		bool found = false;
		int result = 0;
		int targetNum = 0;
		int i;
		if (this.characStatus[mDataNum].eventCode == "code7")
		{
			for (i = 0; i < this.MEMBER_COUNT; i++)
			{
				if (this.monsterStatus[i].alive)
				{
					targetNum = i;
					this.currAtkTargetNum = targetNum;
					return targetNum;
				}
			}
		}
		// Only the first slot with buffTarget 1 is considered. If it is dead or its counter is
		// spent, the search falls to the targeting flag instead of trying other slots.
		for (i = 0; i < this.MEMBER_COUNT; i++)
		{
			if (this.monsterStatus[i].buffTarget == 1)
			{
				targetNum = i;
				found = true;
				break;
			}
		}
		if (found && this.monsterStatus[targetNum].buffTargetCnt > 0 && this.monsterStatus[targetNum].alive)
		{
			this.currAtkTargetNum = targetNum;
			return targetNum;
		}
		found = false;
		for (i = 0; i < this.MEMBER_COUNT; i++)
		{
			if (this.monsterStatus[i].targeting)
			{
				targetNum = i;
				found = true;
				break;
			}
		}
		if (found)
		{
			this.currAtkTargetNum = targetNum;
			return targetNum;
		}
		// In boss battles, attackers in slots 0 and 2 try 0,1,2,3 and the others try 1,0,3,2. In
		// normal battles the orders are 0,2,1,3 and 1,3,0,2.
		if (this.bossBattle)
		{
			if (mDataNum == 0 || mDataNum == 2)
			{
				if (this.monsterStatus[0].alive)
				{
					result = 0;
				}
				else if (this.monsterStatus[1].alive)
				{
					result = 1;
				}
				else if (this.monsterStatus[2].alive)
				{
					result = 2;
				}
				else if (this.monsterStatus[3].alive)
				{
					result = 3;
				}
				else
				{
					result = -1;
				}
			}
			else if (this.monsterStatus[1].alive)
			{
				result = 1;
			}
			else if (this.monsterStatus[0].alive)
			{
				result = 0;
			}
			else if (this.monsterStatus[3].alive)
			{
				result = 3;
			}
			else if (this.monsterStatus[2].alive)
			{
				result = 2;
			}
			else
			{
				result = -1;
			}
		}
		else if (mDataNum == 0 || mDataNum == 2)
		{
			if (this.monsterStatus[0].alive)
			{
				result = 0;
			}
			else if (this.monsterStatus[2].alive)
			{
				result = 2;
			}
			else if (this.monsterStatus[1].alive)
			{
				result = 1;
			}
			else if (this.monsterStatus[3].alive)
			{
				result = 3;
			}
			else
			{
				result = -1;
			}
		}
		else if (this.monsterStatus[1].alive)
		{
			result = 1;
		}
		else if (this.monsterStatus[3].alive)
		{
			result = 3;
		}
		else if (this.monsterStatus[0].alive)
		{
			result = 0;
		}
		else if (this.monsterStatus[2].alive)
		{
			result = 2;
		}
		else
		{
			result = -1;
		}
		this.currAtkTargetNum = result;
		return result;
	}

	/// <summary>
	/// Fills mySkillTargetNum and mySkillTargetCnt for a character skill. Slots 0 and 1 read
	/// a1_dmgTarget and slots 2 and 3 read a2_dmgTarget. Mode 1 is the current single target, modes
	/// 2 and 3 pick a pair of slots with a fallback pair, and mode 4 picks every living monster.
	/// Any other value leaves the count at 0.
	/// </summary>
	private void SetMyActSkillTarget(int mDataNum)
	{
		int i = 0;
		int cnt = 0;
		int dmgTarget = 0;
		if (mDataNum < 2)
		{
			dmgTarget = this.characStatus[mDataNum].a1_dmgTarget;
		}
		else
		{
			dmgTarget = this.characStatus[mDataNum].a2_dmgTarget;
		}
		if (dmgTarget == 1)
		{
			this.mySkillTargetNum[cnt] = this.characAtkTargetNum;
			cnt++;
		}
		else if (dmgTarget == 2)
		{
			if (mDataNum % 2 == 0)
			{
				if (this.monsterStatus[0].alive)
				{
					this.mySkillTargetNum[cnt] = 0;
					cnt++;
				}
				if (this.monsterStatus[2].alive)
				{
					this.mySkillTargetNum[cnt] = 2;
					cnt++;
				}
				if (cnt == 0)
				{
					if (this.monsterStatus[1].alive)
					{
						this.mySkillTargetNum[cnt] = 1;
						cnt++;
					}
					if (this.monsterStatus[3].alive)
					{
						this.mySkillTargetNum[cnt] = 3;
						cnt++;
					}
				}
			}
			else
			{
				if (this.monsterStatus[1].alive)
				{
					this.mySkillTargetNum[cnt] = 1;
					cnt++;
				}
				// In boss battles the odd-side primary pair becomes {1,2} instead of {1,3}.
				if (this.bossBattle)
				{
					if (this.monsterStatus[2].alive)
					{
						this.mySkillTargetNum[cnt] = 2;
						cnt++;
					}
				}
				else if (this.monsterStatus[3].alive)
				{
					this.mySkillTargetNum[cnt] = 3;
					cnt++;
				}
				if (cnt == 0)
				{
					if (this.monsterStatus[0].alive)
					{
						this.mySkillTargetNum[cnt] = 0;
						cnt++;
					}
					if (this.monsterStatus[2].alive)
					{
						this.mySkillTargetNum[cnt] = 2;
						cnt++;
					}
				}
			}
		}
		else if (dmgTarget == 3)
		{
			if (mDataNum % 2 == 0)
			{
				if (this.monsterStatus[0].alive)
				{
					this.mySkillTargetNum[cnt] = 0;
					cnt++;
				}
				if (this.monsterStatus[1].alive)
				{
					this.mySkillTargetNum[cnt] = 1;
					cnt++;
				}
				if (cnt == 0)
				{
					if (this.monsterStatus[2].alive)
					{
						this.mySkillTargetNum[cnt] = 2;
						cnt++;
					}
					if (this.monsterStatus[3].alive)
					{
						this.mySkillTargetNum[cnt] = 3;
						cnt++;
					}
				}
			}
			else
			{
				if (this.monsterStatus[1].alive)
				{
					this.mySkillTargetNum[cnt] = 1;
					cnt++;
				}
				if (this.monsterStatus[0].alive)
				{
					this.mySkillTargetNum[cnt] = 0;
					cnt++;
				}
				if (cnt == 0)
				{
					if (this.monsterStatus[3].alive)
					{
						this.mySkillTargetNum[cnt] = 3;
						cnt++;
					}
					if (this.monsterStatus[2].alive)
					{
						this.mySkillTargetNum[cnt] = 2;
						cnt++;
					}
				}
			}
		}
		else if (dmgTarget == 4)
		{
			for (i = 0; i < this.MEMBER_COUNT; i++)
			{
				if (this.monsterStatus[i].alive)
				{
					this.mySkillTargetNum[cnt] = i;
					cnt++;
				}
			}
		}
		this.mySkillTargetCnt = cnt;
	}

	/// <summary>
	/// Monster counterpart of SetMyActSkillTarget, filling monsSkillTargetNum and
	/// monsSkillTargetCnt. Outside PVP every skill hits only monsterAtkTargetNum, which must be set
	/// beforehand.
	/// </summary>
	private void SetMonsActSkillTarget(int mDataNum)
	{
		int i = 0;
		int cnt = 0;
		int dmgTarget = 0;
		if (MonoSingleton<SysDataMgr>.instance.battleMode != BATTLE_MODE.PVP)
		{
			this.monsSkillTargetNum[0] = this.monsterAtkTargetNum;
			this.monsSkillTargetCnt = 1;
			return;
		}
		if (mDataNum < 2)
		{
			dmgTarget = this.monsterStatus[mDataNum].a1_dmgTarget;
		}
		else
		{
			dmgTarget = this.monsterStatus[mDataNum].a2_dmgTarget;
		}
		if (dmgTarget == 1)
		{
			this.monsSkillTargetNum[cnt] = this.monsterAtkTargetNum;
			cnt++;
		}
		else if (dmgTarget == 2)
		{
			if (mDataNum % 2 == 0)
			{
				if (this.characStatus[0].alive)
				{
					this.monsSkillTargetNum[cnt] = 0;
					cnt++;
				}
				if (this.characStatus[2].alive)
				{
					this.monsSkillTargetNum[cnt] = 2;
					cnt++;
				}
				if (cnt == 0)
				{
					if (this.characStatus[1].alive)
					{
						this.monsSkillTargetNum[cnt] = 1;
						cnt++;
					}
					if (this.characStatus[3].alive)
					{
						this.monsSkillTargetNum[cnt] = 3;
						cnt++;
					}
				}
			}
			else
			{
				if (this.characStatus[1].alive)
				{
					this.monsSkillTargetNum[cnt] = 1;
					cnt++;
				}
				if (this.characStatus[3].alive)
				{
					this.monsSkillTargetNum[cnt] = 3;
					cnt++;
				}
				if (cnt == 0)
				{
					if (this.characStatus[0].alive)
					{
						this.monsSkillTargetNum[cnt] = 0;
						cnt++;
					}
					if (this.characStatus[2].alive)
					{
						this.monsSkillTargetNum[cnt] = 2;
						cnt++;
					}
				}
			}
		}
		else if (dmgTarget == 3)
		{
			if (mDataNum % 2 == 0)
			{
				if (this.characStatus[0].alive)
				{
					this.monsSkillTargetNum[cnt] = 0;
					cnt++;
				}
				if (this.characStatus[1].alive)
				{
					this.monsSkillTargetNum[cnt] = 1;
					cnt++;
				}
				if (cnt == 0)
				{
					if (this.characStatus[2].alive)
					{
						this.monsSkillTargetNum[cnt] = 2;
						cnt++;
					}
					if (this.characStatus[3].alive)
					{
						this.monsSkillTargetNum[cnt] = 3;
						cnt++;
					}
				}
			}
			else
			{
				if (this.characStatus[1].alive)
				{
					this.monsSkillTargetNum[cnt] = 1;
					cnt++;
				}
				if (this.characStatus[0].alive)
				{
					this.monsSkillTargetNum[cnt] = 0;
					cnt++;
				}
				if (cnt == 0)
				{
					if (this.characStatus[3].alive)
					{
						this.monsSkillTargetNum[cnt] = 3;
						cnt++;
					}
					if (this.characStatus[2].alive)
					{
						this.monsSkillTargetNum[cnt] = 2;
						cnt++;
					}
				}
			}
		}
		else if (dmgTarget == 4)
		{
			for (i = 0; i < this.MEMBER_COUNT; i++)
			{
				if (this.characStatus[i].alive)
				{
					this.monsSkillTargetNum[cnt] = i;
					cnt++;
				}
			}
		}
		this.monsSkillTargetCnt = cnt;
	}

	/// <summary>
	/// Picks the monster's character target. The first character flagged targeting wins; otherwise
	/// slots 0 and 2 try 0,2,1,3 and the others try 1,3,0,2, giving -1 if all are dead.
	/// </summary>
	private int FindCharacTargetNumber(int mDataNum)
	{
		bool found = false;
		int targetNum = 0;
		int result = 0;
		for (int i = 0; i < this.MEMBER_COUNT; i++)
		{
			if (this.characStatus[i].targeting)
			{
				targetNum = i;
				found = true;
				break;
			}
		}
		// This early return skips the currAtkTargetNum update that the slot-order path makes.
		if (found)
		{
			return targetNum;
		}
		if (mDataNum == 0 || mDataNum == 2)
		{
			if (this.characStatus[0].alive)
			{
				result = 0;
			}
			else if (this.characStatus[2].alive)
			{
				result = 2;
			}
			else if (this.characStatus[1].alive)
			{
				result = 1;
			}
			else if (this.characStatus[3].alive)
			{
				result = 3;
			}
			else
			{
				result = -1;
			}
		}
		else if (this.characStatus[1].alive)
		{
			result = 1;
		}
		else if (this.characStatus[3].alive)
		{
			result = 3;
		}
		else if (this.characStatus[0].alive)
		{
			result = 0;
		}
		else if (this.characStatus[2].alive)
		{
			result = 2;
		}
		else
		{
			result = -1;
		}
		this.currAtkTargetNum = result;
		return result;
	}
}
