/*
 * Resolves multi-hit "machine gun" skill attacks, one call per animation event. The ally and
 * monster routines each use their own hit counter (characSkillAtkAniCnt or monsterSkillAtkAniCnt)
 * to choose the per-hit damage. They roll hit or avoid for every entry in the skill target list,
 * then apply damage, reactions and effects. The counter is compared to skillAttackCnt-1 to spot
 * the final hit, which adds a small lunge tween and finishing work. On the ally side that means
 * bonus damage from GetCurrCharac_SkillAddDmg and GetCurrCharacSkillPercent; on the monster side,
 * buffs, debuffs and status effects from StartInvokeMonsBuff.
 */
using UnityEngine;
using Spine;

/*================================================
 * 戦闘コマンド系
 ================================================*/
public partial class BattleMgr : MonoSingleton<BattleMgr>
{
//-------------------------- スキル攻撃 ------------------------------------;
	void SkillMyMachineGun(Spine.Event e,int dataNum,int mTargetNum)
	{
		// Damage for this single hit; only the final hit of the sequence uses skillLast instead of
		// skillAtk.
		int		atk = 0;

		int max = characStatus[dataNum].skillAttackCnt;

		// The counter starts from whatever value it holds on entry and rises by one per call, so
		// with skillAttackCnt 5, calls at counts 0 to 3 use skillAtk and the call at count 4 uses
		// skillLast.
		if(characSkillAtkAniCnt == max-1)
		{
			atk = characStatus[dataNum].skillLast;
		}
		else
		{
			atk = characStatus[dataNum].skillAtk;
		}

//味方発動対象回数判定
		for(int i = 0;i < mySkillTargetCnt;i++)
		{
			// The mTargetNum argument is overwritten here; targets always come from
			// mySkillTargetNum, not from the caller.
			mTargetNum = mySkillTargetNum[i];

			// A roll above the accuracy rate counts as a miss, so on this side accuracy is on a 0
			// to 1000 scale: a rate of 1000 means the roll can never exceed it.
			if(NGUITools.RandomRange (0, 1000) > GetMy_AccRate(dataNum,mTargetNum))
			{
				SetMonsterHudTextEff(mTargetNum,mTargetNum, 5, 1, Color.white);

				// A miss marks the monster as avoiding, so its reaction shows a dodge instead of
				// damage.
				monsterStatus[mTargetNum].actPattern = ACT_TYPE.AVOID;
				monsterStatus[mTargetNum].recAvoid = true;
			}
			else
			{
				CharacAttackDamage(dataNum,mTargetNum,1,atk);

				MonsterHit_Voice(mTargetNum);
				MonsterDamageAni(mTargetNum,1);

			// The hit visual plays only on the first and last hit, not on every shot of the burst.
			if(characSkillAtkAniCnt == 0 || characSkillAtkAniCnt == (max-1) )
			{
				NormalAttackEff(monsterObj[mTargetNum],characStatus[dataNum].normalEff,mTargetNum,0);
			}
			}
		}
		// Records the acting ally as the current player before the weapon sound and final-hit
		// work.
		currPlayNum = dataNum;

		NormalWeaponSound(false,0,characStatus[dataNum].skFx_Audio1);
		// The finishing work runs once per skill, on the call where the counter equals
		// skillAttackCnt-1.
		if(characSkillAtkAniCnt == max-1)
		{
			EventCamera(false);

			// Nudges the attacker 0.3 units along x over 0.3/SPEED seconds; the monster version
			// moves the opposite way.
			TweenPosition tw = TweenPosition.Begin(characObj[dataNum],0.3f/SPEED, new Vector3(characObj [dataNum].transform.position.x+0.3f , characObj [dataNum].transform.position.y, characObj [dataNum].transform.position.z));
			tw.method = UITweener.Method.EaseOut;

			for(int i = 0;i < mySkillTargetCnt;i++)
			{
				mTargetNum = mySkillTargetNum[i];

				// Bonus damage is applied only when the skill's add-damage setting matches this
				// monster; see GetCurrCharac_SkillAddDmg.
				if(GetCurrCharac_SkillAddDmg(dataNum,mTargetNum) == 1)
				{
					// Bonus is datAtk times the skill percent in thousandths, rounded up; datAtk
					// 500 with percent 150 gives 500*0.15 = 75.
					float mRecBonusDmg = characStatus[dataNum].datAtk * (GetCurrCharacSkillPercent(dataNum)/1000);
					mRecBonusDmg = Mathf.Ceil (mRecBonusDmg);
					CharacBonusDamage(dataNum,mTargetNum,(int)mRecBonusDmg);
				}

				// Hit-or-dead is resolved after any bonus damage, so a kill from the bonus is
				// included; status effects are then added per target.
				MonsterHitOrDead(dataNum,mTargetNum);
				//----------状態異常付与--------------
				StartInvokeMyBuff(dataNum,mTargetNum);

			}
		}
		// Advances the shared counter after all work for this hit, so the next call sees the next
		// hit index.
		characSkillAtkAniCnt++;
	}

	/// <summary>
	/// Mirror of SkillMyMachineGun for a monster attacker hitting allies, driven by
	/// monsterSkillAtkAniCnt and monsSkillTargetNum.
	/// </summary>
	void SkillMonsterMachineGun(Spine.Event e,int dataNum,int mTargetNum)
	{
		int	max = monsterStatus[dataNum].skillAttackCnt;

		int		atk = monsterStatus[dataNum].skillAtk;
		if(atk <= 0)
		{
			atk = 0;
		}

		if(monsterSkillAtkAniCnt == max-1)
		{
			atk = monsterStatus[dataNum].skillLast;
		}
		else
		{
			atk = monsterStatus[dataNum].skillAtk;
		}

		//敵方発動対象回数判定
		for(int i = 0;i < monsSkillTargetCnt;i++)
		{
			mTargetNum = monsSkillTargetNum[i];

			// Monster accuracy is compared against a 0 to 100 roll, unlike the 0 to 1000 roll on
			// the ally side.
			if(NGUITools.RandomRange (0, 100) > GetMonster_AccRate(dataNum,mTargetNum))
			{
				SetMyHudTextEff(mTargetNum,mTargetNum, 5, 1, Color.white);

				characStatus[mTargetNum].actPattern = ACT_TYPE.AVOID;
				characStatus[mTargetNum].recAvoid = true;
			}
			else
			{
				MonsterAttackDamage(dataNum,mTargetNum,1,atk);

				// The hit voice plays only for an ally still alive after the damage.
				if(characStatus[mTargetNum].alive ==true )
				{
					MonoSingleton<SysDataMgr>.instance.PlayVoice(characStatus[mTargetNum].id,"007");
				}
				CharacDamageAni(mTargetNum,1);

				if(monsterSkillAtkAniCnt == 0 || monsterSkillAtkAniCnt == (max-1) )
				{
					NormalAttackEff(characObj[mTargetNum],monsterStatus[dataNum].normalEff,mTargetNum,1);
				}
			}
		}
		currPlayNum = dataNum;

		NormalWeaponSound(false,1,monsterStatus[dataNum].skFx_Audio1);

		if(monsterSkillAtkAniCnt == max-1)
		{
			// Final hit only: camera event, a lunge of -0.3 on x, then per-target follow-up.
			EventCamera(true);

			TweenPosition tw = TweenPosition.Begin(monsterObj[dataNum],0.3f/SPEED, new Vector3(monsterObj [dataNum].transform.position.x-0.3f , monsterObj [dataNum].transform.position.y, monsterObj [dataNum].transform.position.z));
			tw.method = UITweener.Method.EaseOut;
			for(int i = 0;i < monsSkillTargetCnt;i++)
			{
				mTargetNum = monsSkillTargetNum[i];

				// Survivors receive the skill's buffs, debuffs and effects and a hit voice; dead
				// allies get a different voice and the death animation instead.
				if(characStatus[mTargetNum].alive ==true )
				{
					//----------状態異常付与--------------
					StartInvokeMonsBuff(dataNum,mTargetNum);

					MonoSingleton<SysDataMgr>.instance.PlayVoice(characStatus[mTargetNum].id,"007");
				}
				else
				{
					MonoSingleton<SysDataMgr>.instance.PlayVoice(characStatus[mTargetNum].id,"010");
					//死亡モーション
					CharacDeadAni(mTargetNum);
				}
			}
		}
		monsterSkillAtkAniCnt++;
	}

	/// <summary>
	/// Returns 1 when the actor's skill grants bonus damage against this monster, else 0. Actors 0
	/// and 1 read the a1 fields, all others a2; a zero add-damage value returns 0 at once.
	/// </summary>
	int GetCurrCharac_SkillAddDmg(int mActNum,int mTarget)
	{
		int ret = 0;
		int aTarget = 0;

		if(mActNum < 2)
		{
			if(characStatus[mActNum].a1_addDmg == 0)
			{
				return ret ;
			}
			aTarget = characStatus[mActNum].a1_addTarget;
		}
		else
		{
			if(characStatus[mActNum].a2_addDmg == 0)
			{
				return ret ;
			}
			aTarget = characStatus[mActNum].a2_addTarget;
		}

		// aTarget 0 never matches, 1 matches any monster, and 2 to 18 each require one specific
		// subset value, e.g. aTarget 2 needs subset 1. Any other aTarget leaves ret at 0.
		switch(aTarget)
		{
		case 0: 
			break;
		case 1: 
			ret = 1;
			break;
		case 2: 
			if(monsterStatus[mTarget].subset == 1)
			{
				ret = 1;
			}
			break;
		case 3: 
			if(monsterStatus[mTarget].subset == 3)
			{
				ret = 1;
			}
			break;
		case 4: 
			if(monsterStatus[mTarget].subset == 5)
			{
				ret = 1;
			}
			break;
		case 5: 
			if(monsterStatus[mTarget].subset == 6)
			{
				ret = 1;
			}
			break;
		case 6: 
			if(monsterStatus[mTarget].subset == 8)
			{
				ret = 1;
			}
			break;
		case 7: 
			if(monsterStatus[mTarget].subset == 10)
			{
				ret = 1;
			}
			break;
		case 8: 
			if(monsterStatus[mTarget].subset == 11)
			{
				ret = 1;
			}
			break;
		case 9: 
			if(monsterStatus[mTarget].subset == 12)
			{
				ret = 1;
			}
			break;
		case 10: 
			if(monsterStatus[mTarget].subset == 13)
			{
				ret = 1;
			}
			break;
		case 11: 
			if(monsterStatus[mTarget].subset == 14)
			{
				ret = 1;
			}
			break;
		case 12: 
			if(monsterStatus[mTarget].subset == 16)
			{
				ret = 1;
			}
			break;
		case 13: 
			if(monsterStatus[mTarget].subset == 18)
			{
				ret = 1;
			}
			break;
		case 14: 
			if(monsterStatus[mTarget].subset == 20)
			{
				ret = 1;
			}
			break;
		case 15: 
			if(monsterStatus[mTarget].subset == 21)
			{
				ret = 1;
			}
			break;
		case 16: 
			if(monsterStatus[mTarget].subset == 19)
			{
				ret = 1;
			}
			break;

		case 17: 
			if(monsterStatus[mTarget].subset == 23)
			{
				ret = 1;
			}
			break;
		case 18: 
			if(monsterStatus[mTarget].subset == 24)
			{
				ret = 1;
			}
			break;
		}
		return ret;
	}

	/// <summary>
	/// Returns the add-damage value as a float so the caller's /1000 yields a fraction, not integer
	/// division; uses a1 for actors 0 and 1, a2 otherwise.
	/// </summary>
	float GetCurrCharacSkillPercent(int mActNum)
	{
		float ret = 0;

		if(mActNum < 2)
		{
			ret = characStatus[mActNum].a1_addDmg;
		}
		else
		{
			ret = characStatus[mActNum].a2_addDmg;
		}
		return ret;
	}

	//スキルバフ付与
	void StartInvokeMonsBuff(int mActNum,int mTargetNum )
	{
		int bf = 0;
		float bfPer = 0;
		int bfTarget = 0;
		int[] bfArray = new int[MEMBER_COUNT];
		int cntA = 0;
		int cntT = 0;

		int db = 0;
		float dbPer = 0;
		int dbTarget = 0;

		int	ef = 0;
		float efPer = 0;
		int efTarget = 0;
		int efCnt = 0;

		// Actors 0 and 1 read the a1 skill slot, every other index reads a2.
		if(mActNum < 2)
		{
			bf = monsterStatus[mActNum].a1_buff;
			bfTarget = monsterStatus[mActNum].a1_buffTarget;
			bfPer = monsterStatus[mActNum].a1_buffPer;

			db = monsterStatus[mActNum].a1_debuff;
			dbTarget = monsterStatus[mActNum].a1_debuffTarget;
			dbPer = monsterStatus[mActNum].a1_debuffPer;

			ef = monsterStatus[mActNum].a1_effect;
			efTarget = monsterStatus[mActNum].a1_effectTarget;
			efPer = monsterStatus[mActNum].a1_effectPer;
			efCnt = monsterStatus[mActNum].a1_effectCount;
		}
		else
		{
			bf = monsterStatus[mActNum].a2_buff;
			bfTarget = monsterStatus[mActNum].a2_buffTarget;
			bfPer = monsterStatus[mActNum].a2_buffPer;

			db = monsterStatus[mActNum].a2_debuff;
			dbTarget = monsterStatus[mActNum].a2_debuffTarget;
			dbPer = monsterStatus[mActNum].a2_debuffPer;

			ef = monsterStatus[mActNum].a2_effect;
			efTarget = monsterStatus[mActNum].a2_effectTarget;
			efPer = monsterStatus[mActNum].a2_effectPer;
			efCnt = monsterStatus[mActNum].a2_effectCount;
		}

		int	bfVal = 0;
		// Percent values are stored in tenths; bfPer 155 gives bfVal 15 after truncation.
		bfVal = (int)(bfPer/10);

		//自身バフ識別------------------------------++
		if(bf > 0)
		{
			// Target types: 1 is the actor alone, 2 every living monster, 3 to 7 the living
			// monsters whose corp equals 1 to 5.
			switch(bfTarget)
			{
			case 1://単体
				bfArray[0] = mActNum;
				cntT = 1;
				break;

			case 2:
				for(int i=0;i<MEMBER_COUNT;i++)
				{
					if(monsterStatus[i].alive)
					{
						bfArray[cntA] = i;
						cntA++;
					}
				}
				// Type 2 counts into cntA, so it is copied into cntT for the apply loop below.
				cntT = cntA;
				break;

			case 3:
				for(int i=0;i<MEMBER_COUNT;i++)
				{
					if(monsterStatus[i].alive && monsterStatus[i].corp==1)
					{
						bfArray[cntT] = i;
						cntT++;
					}
				}
				break;

			case 4:
				for(int i=0;i<MEMBER_COUNT;i++)
				{
					if(monsterStatus[i].alive && monsterStatus[i].corp==2)
					{
						bfArray[cntT] = i;
						cntT++;
					}
				}
				break;

			case 5:
				for(int i=0;i<MEMBER_COUNT;i++)
				{
					if(monsterStatus[i].alive && monsterStatus[i].corp==3)
					{
						bfArray[cntT] = i;
						cntT++;
					}
				}
				break;

			case 6:
				for(int i=0;i<MEMBER_COUNT;i++)
				{
					if(monsterStatus[i].alive && monsterStatus[i].corp==4)
					{
						bfArray[cntT] = i;
						cntT++;
					}
				}
				break;

			case 7:
				for(int i=0;i<MEMBER_COUNT;i++)
				{
					if(monsterStatus[i].alive && monsterStatus[i].corp==5)
					{
						bfArray[cntT] = i;
						cntT++;
					}
				}
				break;
			}

			// When no monster qualifies, cntT stays 0 and no buff is applied.
			if(cntT > 0)
			{
				switch(bf)
				{
				case 1:
					for(int i=0;i<cntT;i++)
					{
						SetMonsterBuff(bfArray[i],monsterObj[bfArray[i]].transform.localPosition, 201, bfVal);
	
						monsterStatus[bfArray[i]].buffAtkCnt = 1;
					}
					break;

				case 2:
					for(int i=0;i<cntT;i++)
					{
						SetMonsterBuff(bfArray[i],monsterObj[bfArray[i]].transform.localPosition, 202, bfVal);
	
						monsterStatus[bfArray[i]].buffDefCnt = 1;
					}
					break;

				case 3:
					for(int i=0;i<cntT;i++)
					{
						SetMonsterBuff(bfArray[i],monsterObj[bfArray[i]].transform.localPosition, 204, bfVal);

						monsterStatus[bfArray[i]].buffAccCnt = 1;
					}
					break;

				case 4:
					for(int i=0;i<cntT;i++)
					{
						SetMonsterBuff(bfArray[i],monsterObj[bfArray[i]].transform.localPosition, 205, bfVal);
	
						// The critical buff stores the value itself, while the other buff types
						// set a counter to 1.
						monsterStatus[bfArray[i]].buffCri = bfVal;
					}
					break;

				case 5:
					for(int i=0;i<cntT;i++)
					{
						SetMonsterBuff(bfArray[i],monsterObj[bfArray[i]].transform.localPosition, 203, bfVal);

						monsterStatus[bfArray[i]].buffAvoidCnt = 1;
					}
					break;
				}
			}
		}

		//対象デバフ識別 ------------------------------++
		if(db > 0)
		{

			int dbVal = (int)(dbPer/10);
			// cntT is reset because the buff step may have left it nonzero; bfArray entries are
			// simply overwritten from index 0.
			cntT = 0;

			switch(dbTarget)
			{
			case 1://単体
				bfArray[0] = mTargetNum;
				cntT = 1;
				break;

			case 2:
				// Even-numbered actors target allies 0 and 2, odd ones target 1 and 3, skipping
				// the dead.
				if(mActNum%2==0)
				{
					if(characStatus[0].alive)
					{
						bfArray[cntT] = 0;
						cntT++;
					}
					if(characStatus[2].alive)
					{
						bfArray[cntT] = 2;
						cntT++;
					}
				}
				else
				{
					if(characStatus[1].alive)
					{
						bfArray[cntT] = 1;
						cntT++;
					}
					if(characStatus[3].alive)
					{
						bfArray[cntT] = 3;
						cntT++;
					}
				}
				break;

			case 3:
				// Targets the pair 0 and 1 (order depends on actor parity), falling back to 2 and
				// 3 only when neither of the first pair is alive.
				if(mActNum%2==0)
				{
					if(characStatus[0].alive)
					{
						bfArray[cntT] = 0;
						cntT++;
					}
					if(characStatus[1].alive)
					{
						bfArray[cntT] = 1;
						cntT++;
					}

					if(cntT == 0)
					{
						if(characStatus[2].alive)
						{
							bfArray[cntT] = 2;
							cntT++;
						}
						if(characStatus[3].alive)
						{
							bfArray[cntT] = 3;
							cntT++;
						}
					}
				}
				else
				{
					if(characStatus[1].alive)
					{
						bfArray[cntT] = 1;
						cntT++;
					}
					if(characStatus[0].alive)
					{
						bfArray[cntT] = 0;
						cntT++;
					}

					if(cntT == 0)
					{
						if(characStatus[3].alive)
						{
							bfArray[cntT] = 3;
							cntT++;
						}
						if(characStatus[2].alive)
						{
							bfArray[cntT] = 2;
							cntT++;
						}
					}
				}
				break;

			case 4:
				for(int i=0;i<MEMBER_COUNT;i++)
				{
					if(characStatus[i].alive)
					{
						bfArray[cntT] = i;
						cntT++;
					}
				}
				break;

				//自身のみ
			case 5:
				switch(db)
				{
				case 1:
					// Debuff values are negated so a debuff of 15 is passed as -15.
					SetMonsterDeBuff(mActNum, 101, dbVal*-1);
					break;
				case 2:
					SetMonsterDeBuff(mActNum, 102, dbVal*-1);
					break;

				case 3:
					SetMonsterDeBuff(mActNum, 104, dbVal*-1);
					break;

				case 4:
					SetMonsterDeBuff(mActNum, 104, dbVal*-1);
					break;

				case 5:
					SetMonsterDeBuff(mActNum, 107, dbVal*-1);
					break;
				}
				cntT = 0;
				break;
			}

			if(cntT > 0)
			{
				switch(db)
				{
				case 1:
					for(int i=0;i<cntT;i++)
					{
						SetCharacDeBuff(bfArray[i], 101, dbVal*-1);
					}
					break;

				case 2:
					for(int i=0;i<cntT;i++)
					{
						SetCharacDeBuff(bfArray[i], 102, dbVal*-1);
					}
					break;

				case 3:

						for(int i=0;i<cntT;i++)
						{
							SetCharacDeBuff(bfArray[i], 104, dbVal*-1);
						}
					break;

				case 4:

						for(int i=0;i<cntT;i++)
						{
							SetCharacDeBuff(bfArray[i], 104, dbVal*-1);
						}
					break;

				case 5:

						for(int i=0;i<cntT;i++)
						{
							SetCharacDeBuff(bfArray[i], 107, dbVal*-1);
						}
					break;
				}
			}
		}

			//対象デバフ効果 ------------------------------++
		if(ef > 0)
		{
				
				int efVal = (int)(efPer/10);
				// The effect step reuses the same target rules as the debuff step, except type 5.
				cntT = 0;
				switch(efTarget)
				{
				case 1://単体
				bfArray[0] = mTargetNum;
				cntT = 1;
				break;

				case 2:
					if(mActNum%2==0)
					{
						if(characStatus[0].alive)
						{
							bfArray[cntT] = 0;
							cntT++;
						}
						if(characStatus[2].alive)
						{
							bfArray[cntT] = 2;
							cntT++;
						}
					}
					else
					{
						if(characStatus[1].alive)
						{
							bfArray[cntT] = 1;
							cntT++;
						}
						if(characStatus[3].alive)
						{
							bfArray[cntT] = 3;
							cntT++;
						}
					}
					break;

				case 3:
					if(mActNum%2==0)
					{
						if(characStatus[0].alive)
						{
							bfArray[cntT] = 0;
							cntT++;
						}
						if(characStatus[1].alive)
						{
							bfArray[cntT] = 1;
							cntT++;
						}

						if(cntT == 0)
						{
							if(characStatus[2].alive)
							{
								bfArray[cntT] = 2;
								cntT++;
							}
							if(characStatus[3].alive)
							{
								bfArray[cntT] = 3;
								cntT++;
							}
						}
					}
					else
					{
						if(characStatus[1].alive)
						{
							bfArray[cntT] = 1;
							cntT++;
						}
						if(characStatus[0].alive)
						{
							bfArray[cntT] = 0;
							cntT++;
						}

						if(cntT == 0)
						{
							if(characStatus[3].alive)
							{
								bfArray[cntT] = 3;
								cntT++;
							}
							if(characStatus[2].alive)
							{
								bfArray[cntT] = 2;
								cntT++;
							}
						}
					}
					break;

				case 4:
					for(int i=0;i<MEMBER_COUNT;i++)
					{
						if(characStatus[i].alive)
						{
							bfArray[cntT] = i;
							cntT++;
						}
					}
					break;

				case 5: //自身のみ
					// Type 5 sets cntT to 1 without filling bfArray, only so the apply switch
					// runs; effects that check efTarget == 5 then act on the monster itself.
					cntT = 1;
					break;
			}

				//付与
				if(cntT > 0)
				{
					switch(ef)
					{
					case 1: //行動制限
						if(efTarget == 5)
						{
							SetMonsterDeBuff(mActNum, 110, 0);
						}
						else
						{
							for(int i=0;i<cntT;i++)
							{
								SetCharacDeBuff(bfArray[i], 110, 0);
							}
						}
						break;

					case 2: //必殺技封印
						for(int i=0;i<cntT;i++)
						{
							// Sealing the special move empties the ally's skill gauge outright.
							characStatus[bfArray[i]].skillGage = 0;
							SetCharacBuffStateText(STR_SKILL_CANCEL,bfArray[i],1);
						}
						break;

					case 3: //食いしばり
						break;

					case 4: //攻撃低下
						if(efTarget == 5)
						{
							SetMonsterDeBuff(mActNum, 101, -efVal);
						}
						else
						{
							for(int i=0;i<cntT;i++)
							{
								SetCharacDeBuff(bfArray[i], 101, -efVal);
							}
						}
						break;

					case 5:
						if(efTarget == 5)
						{
							SetMonsterDeBuff(mActNum, 102, -efVal);
						}
						else
						{
							for(int i=0;i<cntT;i++)
							{
								SetCharacDeBuff(bfArray[i], 102, -efVal);
							}
						}
						break;

					case 6:
						for(int i=0;i<cntT;i++)
						{
							SetCharacDeBuff(bfArray[i], 103, efCnt);
						}
						break;

					case 7:
						if(efTarget == 5)
						{
							SetMonsterDeBuff(mActNum, 104, -efVal);
						}
						else
						{
							for(int i=0;i<cntT;i++)
							{
								SetCharacDeBuff(bfArray[i], 104, -efVal);
							}
						}
						break;

					case 8:
						for(int i=0;i<cntT;i++)
						{
							// Halves the gauge with integer division, e.g. 81 becomes 40, and the
							// bar fill is set to 0.40.
							characStatus[bfArray[i]].skillGage = characStatus[bfArray[i]].skillGage/2;

							spGageSpr[bfArray[i]].fillAmount = characStatus[bfArray[i]].skillGage/100f;

							SetCharacBuffStateText("SP -50%",bfArray[i],1);
							SetCharacDeBuff(bfArray[i], 118, 0);
							// The full-gauge indicator is hidden because the gauge can no longer
							// be full after halving.
							gageFullSpr[bfArray[i]].enabled = false;
						}
						break;

					case 9:
						// Effects 9, 10, 11 and 12 loop only once, so they reach the first listed
						// target even when cntT is larger.
						for(int i=0;i<1;i++)
						{
							SetCharacDeBuff(bfArray[i], 112, efVal);
						}
						break;

					case 10:
						for(int i=0;i<1;i++)
						{
							SetCharacDeBuff(bfArray[i], 113, efVal);
						}
						break;

					case 11:

						for(int i=0;i<1;i++)
						{
							SetCharacDeBuff(bfArray[i], 120, 0);
						}
						break;

					case 12:
						if(efTarget == 5)
						{
							SetMonsterDeBuff(mActNum, 107, -efVal);
						}
						else
						{
							for(int i=0;i<1;i++)
							{
								SetCharacDeBuff(bfArray[i], 107, -efVal);
							}
						}
						break;

					case 13:
						for(int i=0;i<cntT;i++)
						{
							SetCharacDeBuff(bfArray[i], 103, efCnt);
						}

						break;

					case 14:

						break;

					case 15:
						for(int i=0;i<cntT;i++)
						{
							SetCharacDeBuff(bfArray[i], 119, efCnt);
						}

						break;

					case 16://リペアーコット用
						
						break;

					case 17://吸収
						if(efTarget == 5)
						{
							// Absorb heals only a self-targeted monster that is not flagged
							// repair_no and is below full HP.
							if(monsterStatus[mActNum].repair_no == false)
							{
								if(monsterStatus[mActNum].fullHp > monsterStatus[mActNum].hp)
								{
									// Heal is fullHp times efPer in thousandths, truncated on the
									// cast: fullHp 2000 with efPer 50 heals 100.
									float mRecRecoverVal = monsterStatus[mActNum].fullHp * (efPer/1000);

									SetMonsterBuff(mActNum,monsterObj[mActNum].transform.localPosition, 206,(int)mRecRecoverVal);
								}
							}
						}
						break;
					case 18://プチウォール
						
						break;
					case 19:
						
						break;

					case 20://クーリング
						
						break;

					case 21://クローキング
						
						break;
					case 22:
						
						break;
					}
				}
		}
	}
}
