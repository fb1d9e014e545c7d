/*
 * Handles presses on the result-reward slots, plays touch-gem effects as coroutines, applies gem
 * damage to monsters, starts attack-approach tweens, evaluates card option rules and keeps
 * character destroy flags in step with hp. TouchGemAttack picks an effect from
 * gemNumData[mCounter], flies the gem object currGemObj[gemHeadNum[mCounter]] to a target,
 * destroys it, then changes characStatus or monsterStatus and refreshes gauge sprites. Damage goes
 * through TouchGemAttackDamage, which also updates monsterHpMount. Time spent on each gem is added
 * to gemProcTime[mCounter]. SetMyCard_OptionRule1 reads the three option slots of a character to
 * scale a value and to apply side buffs and debuffs.
 */
using UnityEngine;
using System.Collections;

public partial class BattleMgr : MonoSingleton<BattleMgr>
{
	/// <summary>
	/// Shows info for the fourth reward slot. It returns early during the tutorial or while a popup
	/// is set. In PVP it shows the opponent's fourth deck card and returns. Story mode takes item4
	/// and amount4 from resultStage, training takes item4 and iGrade4 from trainRet, and control
	/// mode returns. A mode matched by none of these branches keeps itemId 0 and reaches the label
	/// branch below.
	/// </summary>
	public void OnPressGetItemInfo4()
	{
		int itemId = 0;
		int itemGrade = 0;
		
		if (MonoSingleton<SysDataMgr>.instance.CheckTutorial())
		{
			return;
		}
		
		if(MonoSingleton<PopupWinManager>.instance.GetPopupSet()) //when any popup is enabled
		{
			return;
		}
		if(MonoSingleton<SysDataMgr>.instance.battleMode == BATTLE_MODE.PVP)
		{
			ViewEnemyIconCardFull(MonoSingleton<NetServiceMgr>.instance.oppUserDeck4.id.ToString(), 1, MonoSingleton<NetServiceMgr>.instance.oppUserDeck4);
			return;
		}
		else if(MonoSingleton<SysDataMgr>.instance.battleMode == BATTLE_MODE.STORY) 
		{
			// Story mode gates on the item id itself, while training below gates on the separate
			// iSlot4 field.
			if(MonoSingleton<NetServiceMgr>.instance.resultStage.item4 > 0)
			{
				itemId = MonoSingleton<NetServiceMgr>.instance.resultStage.item4;
				itemGrade = MonoSingleton<NetServiceMgr>.instance.resultStage.amount4;
			}
			else
			{
				return;
			}
		}
		else if(MonoSingleton<SysDataMgr>.instance.battleMode == BATTLE_MODE.TARINNING) 
		{
			if(MonoSingleton<NetServiceMgr>.instance.trainRet.iSlot4 > 0)
			{
				itemId = MonoSingleton<NetServiceMgr>.instance.trainRet.item4;
				itemGrade = MonoSingleton<NetServiceMgr>.instance.trainRet.iGrade4;
			}
			else
			{
				return;
			}
		}
		else if(MonoSingleton<SysDataMgr>.instance.battleMode == BATTLE_MODE.COTROL)
		{
			return;
		}
		
		// Ids strictly between 100000 and 200000 open the full card view with grade; any other id
		// fills the info label instead, e.g. 150010 opens a card and 500 shows text. The label
		// uses local texts 122 and 60 as captions for the item name and the description.
		if(itemId > 100000 && itemId < 200000)
		{
			ViewEnemyIconCardFull(itemId.ToString(), 0, null, itemGrade);
		}
		else
		{
			getRw_InfoObj.SetActive(true);
			getRw_InfoLbl.text = MonoSingleton<SysDataMgr>.instance.GetLocalText(122) + ":" + MonoSingleton<SysDataMgr>.instance.GetItemName(itemId) + "\n" 
				+ MonoSingleton<SysDataMgr>.instance.GetLocalText(60) + ":" + MonoSingleton<SysDataMgr>.instance.GetItemDescInfo(itemId);
		}
	}
	/// <summary>
	/// Fifth slot: same tutorial and popup guards as slot 4. Only the PVP and training branches
	/// exist here, and PVP shows the opponent's fifth deck card.
	/// </summary>
	public void OnPressGetItemInfo5()
	{
		int itemId = 0;
		int itemGrade = 0;
		
		if (MonoSingleton<SysDataMgr>.instance.CheckTutorial())
		{
			return;
		}
		
		if(MonoSingleton<PopupWinManager>.instance.GetPopupSet()) //when any popup is enabled
		{
			return;
		}
		if(MonoSingleton<SysDataMgr>.instance.battleMode == BATTLE_MODE.PVP) 
		{
			ViewEnemyIconCardFull(MonoSingleton<NetServiceMgr>.instance.oppUserDeck5.id.ToString(), 1, MonoSingleton<NetServiceMgr>.instance.oppUserDeck5);
		}
		else if(MonoSingleton<SysDataMgr>.instance.battleMode == BATTLE_MODE.TARINNING) 
		{
			if(MonoSingleton<NetServiceMgr>.instance.trainRet.iSlot5 > 0)
			{
				itemId = MonoSingleton<NetServiceMgr>.instance.trainRet.item5;
				itemGrade = MonoSingleton<NetServiceMgr>.instance.trainRet.iGrade5;
			}	
			else
			{
				return;
			}
		}
	}
	/// <summary>
	/// Sixth slot: same guards, and only the training branch, which reads slot 6 item and grade.
	/// </summary>
	public void OnPressGetItemInfo6()
	{
		int itemId = 0;
		int itemGrade = 0;
		
		if (MonoSingleton<SysDataMgr>.instance.CheckTutorial())
		{
			return;
		}
		
		if(MonoSingleton<PopupWinManager>.instance.GetPopupSet()) //when any popup is enabled
		{
			return;
		}
		
		if(MonoSingleton<SysDataMgr>.instance.battleMode == BATTLE_MODE.TARINNING) 
		{
			if(MonoSingleton<NetServiceMgr>.instance.trainRet.iSlot6 > 0)
			{
				itemId = MonoSingleton<NetServiceMgr>.instance.trainRet.item6;
				itemGrade = MonoSingleton<NetServiceMgr>.instance.trainRet.iGrade6;
			}
			else
			{
				return;
			}
		}
	}
	/// <summary>
	/// Hides the info label that the label branch of OnPressGetItemInfo4 activates.
	/// </summary>
	public void OnReleaseGetItemInfo()
	{
		getRw_InfoObj.SetActive(false);
	}
	
	/// <summary>
	/// Coroutine that resolves one touched gem, with mCounter indexing gemNumData (effect kind),
	/// gemHeadNum (slot in currGemObj) and gemProcTime. Most cases tween the gem to a target, wait
	/// mGemMoveTime, destroy it and then apply the effect. Several branches set gemProcTime to 0
	/// when the gem object is already gone. All waits scale with SPEED, e.g. SPEED 2 gives a 0.05 s
	/// gem flight.
	/// </summary>
	IEnumerator TouchGemAttack(int mCounter)
	{
		int i = 0;
		int mCount = 0;
		int mDamage = 0;
		int mTargetNum = 0;
		int mTargetNum2 = 0;
		// The two centre points differ only in the sign of x: party-wide effects fly the gem to
		// the character centre, and case 4 flies it to the monster centre.
		Vector3 mV3CharacCenter = new Vector3(1.74f, 0.81f, -1.1f);
		Vector3 mV3MonsterCenter = new Vector3(-1.74f, 0.81f, -1.1f);
		float mGemMoveTime = (0.1f) / (float)SPEED;
			
		switch(gemNumData[mCounter])
		{
		case 1: //젬으로 타격 열심히 하면 아군 스킬 게이지 5씩 충전
		case 2: //젬으로 타격 잘하면 아군 스킬 게이지 25씩 충전
			// Both gauge cases charge the character at monKillCharacNum.
			mTargetNum = monKillCharacNum;
			if(currGemObj[gemHeadNum[mCounter]] != null)
			{
				TweenPosition.Begin(currGemObj[gemHeadNum[mCounter]], mGemMoveTime, v3OriginCharac[mTargetNum]);
				yield return new WaitForSeconds(mGemMoveTime);
				Destroy(currGemObj[gemHeadNum[mCounter]]);
				// Case 1 adds 5 and case 2 adds 25, then the gauge is clamped to 100 before the
				// fill is set. Example: 90 + 25 = 115, clamped to 100, so fill becomes 1 and the
				// full sprite is turned on.
				if(gemNumData[mCounter] == 1)
					characStatus[mTargetNum].skillGage += 5;
				else
					characStatus[mTargetNum].skillGage += 25;
				
				if(characStatus[mTargetNum].skillGage > 100)
				{
					characStatus[mTargetNum].skillGage = 100;
				}
				spGageSpr[mTargetNum].fillAmount = characStatus[mTargetNum].skillGage / 100.0f;
				if(characStatus[mTargetNum].skillGage == 100 && !gageFullSpr[mTargetNum].enabled)
				{
					gageFullSpr[mTargetNum].enabled = true;
				}
				// A single-target charge records a fixed 0.2/SPEED of processing time.
				gemProcTime[mCounter] = 0.2f / (float)SPEED;				
			}
			else
			{
				gemProcTime[mCounter] = 0f;
			}
			break;
		case 3:
			// Case 3 hits one alive monster. If none is alive (-1), the gem is destroyed with no
			// effect.
			mTargetNum = CheckMonsterAliveIndex();
			if(mTargetNum == -1)
			{
				Destroy(currGemObj[gemHeadNum[mCounter]]);
			}
			else
			{
				// Guards the gemHeadNum index against the length of currGemObj before the gem is
				// read.
				if(gemHeadNum[mCounter] < currGemObj.Length)
				{
					if(currGemObj[gemHeadNum[mCounter]] != null)
					{
						TweenPosition.Begin(currGemObj[gemHeadNum[mCounter]], mGemMoveTime, v3OriginMonster[mTargetNum]);
						yield return new WaitForSeconds(mGemMoveTime);
						Destroy(currGemObj[gemHeadNum[mCounter]]);
						// Damage is 5% of full hp truncated to int, e.g. fullHp 1000 gives 50, and
						// fullHp 19 gives 0.
						mDamage = (int)(monsterStatus[mTargetNum].fullHp * 0.05f);
						TouchGemAttackDamage(mTargetNum, mDamage);
						// Alive is read after the damage is applied, so a killing hit plays the
						// death voice, the hit gauge ball and the death animation instead of the
						// hit animation.
						if(monsterStatus[mTargetNum].alive)
						{
							MonsterHit_Voice(mTargetNum);
							MonsterDamageAni(mTargetNum, 0);
						}
						else
						{
							MonsterDead_Voice(mTargetNum);
							SetMonsterHitGageBall(mTargetNum);
							MonsterDeadAni(mTargetNum);
						}
						NormalAttackEff(monsterObj[mTargetNum], monsterStatus[mTargetNum].normalEff, mTargetNum, 0);
					}
					else
					{
						gemProcTime[mCounter] = 0f;
					}	
				}
			}
			break;
		case 4:
			if(currGemObj[gemHeadNum[mCounter]] != null)
			{
				TweenPosition.Begin(currGemObj[gemHeadNum[mCounter]], mGemMoveTime, mV3MonsterCenter);
				yield return new WaitForSeconds(mGemMoveTime);
				Destroy(currGemObj[gemHeadNum[mCounter]]);
				
				// Case 4 counts up to two alive targets from the two lookups. The loop hits the
				// first on pass 0 and the second on pass 1, so with none alive nothing is damaged.
				mCount = 0;
				mTargetNum = CheckMonsterAliveIndex();
				mTargetNum2 = CheckMonsterAliveIndex2();
				if(mTargetNum != -1) mCount++;
				if(mTargetNum2 != -1) mCount++;
			
				for(i=0; i<mCount; i++)
				{
					if(i>0) mTargetNum = mTargetNum2;
					mDamage = (int)(monsterStatus[mTargetNum].fullHp * 0.05f);
					TouchGemAttackDamage(mTargetNum, mDamage);
					if(monsterStatus[mTargetNum].alive)
					{
						MonsterHit_Voice(mTargetNum);
						MonsterDamageAni(mTargetNum, 0);
					}
					else
					{
						MonsterDead_Voice(mTargetNum);
						SetMonsterHitGageBall(mTargetNum);
						MonsterDeadAni(mTargetNum);
					}
					NormalAttackEff(monsterObj[mTargetNum], monsterStatus[mTargetNum].normalEff, mTargetNum, 0);
					yield return new WaitForSeconds(mGemMoveTime);
					// Each hit waits one gem-flight time and adds 0.1/SPEED to the gem's
					// processing time.
					gemProcTime[mCounter] += 0.1f / (float)SPEED;
				}
			}
			else
			{
				gemProcTime[mCounter] = 0f;
			}	
			break;
		case 5:
			mTargetNum = CheckMonsterAliveIndex();
			if(mTargetNum == -1)
			{
				Destroy(currGemObj[gemHeadNum[mCounter]]);
			}
			else
			{
				if(currGemObj[gemHeadNum[mCounter]] != null)
				{
					TweenPosition.Begin(currGemObj[gemHeadNum[mCounter]], mGemMoveTime, v3OriginMonster[mTargetNum]);
					yield return new WaitForSeconds(mGemMoveTime);
					Destroy(currGemObj[gemHeadNum[mCounter]]);
					
					// Case 5 uses the first alive monster only as the gem's destination. It then
					// hits every alive monster in the MEMBER_COUNT slots one after another, 5% of
					// each one's full hp.
					for(i=0; i<MEMBER_COUNT; i++)
					{
						if(monsterStatus[i].alive)
						{
							mTargetNum = i;
							mDamage = (int)(monsterStatus[mTargetNum].fullHp * 0.05f);
							TouchGemAttackDamage(mTargetNum, mDamage);
							if(monsterStatus[mTargetNum].alive)
							{
								MonsterHit_Voice(mTargetNum);
								MonsterDamageAni(mTargetNum, 0);
							}
							else
							{
								MonsterDead_Voice(mTargetNum);
								SetMonsterHitGageBall(mTargetNum);
								MonsterDeadAni(mTargetNum);
							}
							NormalAttackEff(monsterObj[mTargetNum], monsterStatus[mTargetNum].normalEff, mTargetNum, 0);
							yield return new WaitForSeconds(mGemMoveTime);
							gemProcTime[mCounter] += 0.1f / (float)SPEED;
						}
					}
				}
				else
				{
					gemProcTime[mCounter] = 0f;
				}	
			}
			break;
		case 6:
			if(currGemObj[gemHeadNum[mCounter]] != null)
			{
				TweenPosition.Begin(currGemObj[gemHeadNum[mCounter]], mGemMoveTime, mV3CharacCenter);
				yield return new WaitForSeconds(mGemMoveTime);
				Destroy(currGemObj[gemHeadNum[mCounter]]);
				// Case 6 gives each alive character buff visual 2, gemBuffAtk 1.5 and gemAtkCnt 1.
				// The buffs are staggered by 0.2/SPEED, and that time is added to gemProcTime each
				// time.
				for(i=0; i<MEMBER_COUNT; i++)
				{
					if(characStatus[i].alive)
					{
						SelfSetMyBuff(i, v3OriginCharac[i], 2);
						characStatus[i].gemBuffAtk = 1.5f;
						characStatus[i].gemAtkCnt = 1f;
						yield return new WaitForSeconds(0.2f / (float)SPEED);
						gemProcTime[mCounter] += 0.2f / (float)SPEED;
					}
				}
			}
			else
			{
				gemProcTime[mCounter] = 0f;
			}
			break;
		case 7:
			if(currGemObj[gemHeadNum[mCounter]] != null)
			{
				TweenPosition.Begin(currGemObj[gemHeadNum[mCounter]], mGemMoveTime, mV3CharacCenter);
				yield return new WaitForSeconds(mGemMoveTime);
				Destroy(currGemObj[gemHeadNum[mCounter]]);
				// Case 7 mirrors case 6 with buff visual 3, gemBuffDef 2 and gemDefCnt 2.
				for(i=0; i<MEMBER_COUNT; i++)
				{
					if(characStatus[i].alive)
					{
						SelfSetMyBuff(i, v3OriginCharac[i], 3);
						characStatus[i].gemBuffDef = 2f;
						characStatus[i].gemDefCnt = 2f;
						yield return new WaitForSeconds(0.2f / (float)SPEED);
						gemProcTime[mCounter] += 0.2f / (float)SPEED;
					}
				}
			}
			else
			{
				gemProcTime[mCounter] = 0f;
			}
			break;
		case 8:
			if(currGemObj[gemHeadNum[mCounter]] != null)
			{
				TweenPosition.Begin(currGemObj[gemHeadNum[mCounter]], mGemMoveTime, mV3CharacCenter);
				yield return new WaitForSeconds(mGemMoveTime);
				Destroy(currGemObj[gemHeadNum[mCounter]]);
				// Case 8 uses buff visual 5, gemBuffDef 100 and gemDefCnt 2 on every alive
				// character.
				for(i=0; i<MEMBER_COUNT; i++)
				{
					if(characStatus[i].alive)
					{
						SelfSetMyBuff(i, v3OriginCharac[i], 5);
						characStatus[i].gemBuffDef = 100f;
						characStatus[i].gemDefCnt = 2f;
						yield return new WaitForSeconds(0.2f / (float)SPEED);
						gemProcTime[mCounter] += 0.2f / (float)SPEED;
					}
				}
			}
			else
			{
				gemProcTime[mCounter] = 0f;
			}
			break;
		case 9:
			// Case 9 plays buff visual 4 on one alive character and changes no stats here; when
			// none is alive the gem is left in place.
			mTargetNum = CheckCharacAliveIndex();
			if(mTargetNum != -1)
			{
				if(currGemObj[gemHeadNum[mCounter]] != null)
				{
					TweenPosition.Begin(currGemObj[gemHeadNum[mCounter]], mGemMoveTime, v3OriginCharac[mTargetNum]);
					yield return new WaitForSeconds(mGemMoveTime);
					Destroy(currGemObj[gemHeadNum[mCounter]]);
					SelfSetMyBuff(mTargetNum, v3OriginCharac[mTargetNum], 4);
				}
				else
				{
					gemProcTime[mCounter] = 0f;
				}
			}
			break;
		case 10:
			if(currGemObj[gemHeadNum[mCounter]] != null)
			{
				TweenPosition.Begin(currGemObj[gemHeadNum[mCounter]], mGemMoveTime, mV3CharacCenter);
				yield return new WaitForSeconds(mGemMoveTime);
				Destroy(currGemObj[gemHeadNum[mCounter]]);
				// Case 10 plays buff visual 4 on every alive character with no stat change.
				for(i=0; i<MEMBER_COUNT; i++)
				{
					if(characStatus[i].alive)
					{
						SelfSetMyBuff(i, v3OriginCharac[i], 4);
						yield return new WaitForSeconds(0.2f / (float)SPEED);
						gemProcTime[mCounter] += 0.2f / (float)SPEED;
					}
				}
			}
			else
			{
				gemProcTime[mCounter] = 0f;
			}
			break;
		case 11:
			// Case 11 heals the character returned by CheckCharacHpLowIndex by 8% of full hp,
			// clamped to full. Example: fullHp 500 and hp 480 gives 480 + 40 = 520, clamped to
			// 500, so the hp fill is 1.
			mTargetNum = CheckCharacHpLowIndex();
			if(mTargetNum != -1)
			{
				if(currGemObj[gemHeadNum[mCounter]] != null)
				{
					TweenPosition.Begin(currGemObj[gemHeadNum[mCounter]], mGemMoveTime, v3OriginCharac[mTargetNum]);
					yield return new WaitForSeconds(mGemMoveTime);
					Destroy(currGemObj[gemHeadNum[mCounter]]);
					SelfSetMyBuff(mTargetNum, v3OriginCharac[mTargetNum], 4);
					characStatus[mTargetNum].hp += (int)(characStatus[mTargetNum].fullHp * 0.08f);
					if(characStatus[mTargetNum].hp > characStatus[mTargetNum].fullHp)
					{
						characStatus[mTargetNum].hp = characStatus[mTargetNum].fullHp;
					}
					MonoSingleton<BattleMgr>.instance.hpGageSpr[mTargetNum].fillAmount = (float)characStatus[mTargetNum].hp/(float)characStatus[mTargetNum].fullHp;
				}
				else
				{
					gemProcTime[mCounter] = 0f;
				}
			}
			break;
		case 12:
			if(currGemObj[gemHeadNum[mCounter]] != null)
			{
				TweenPosition.Begin(currGemObj[gemHeadNum[mCounter]], mGemMoveTime, mV3CharacCenter);
				yield return new WaitForSeconds(mGemMoveTime);
				Destroy(currGemObj[gemHeadNum[mCounter]]);
				for(i=0; i<MEMBER_COUNT; i++)
				{
					if(characStatus[i].alive)
					{
						SelfSetMyBuff(i, v3OriginCharac[i], 4);
						// Case 12 heals every alive character by 5% of its own full hp, clamped,
						// and refreshes each hp gauge.
						characStatus[i].hp += (int)(characStatus[i].fullHp * 0.05f);
						if(characStatus[i].hp > characStatus[i].fullHp)
						{
							characStatus[i].hp = characStatus[i].fullHp;
						}
						MonoSingleton<BattleMgr>.instance.hpGageSpr[i].fillAmount = (float)characStatus[i].hp/(float)characStatus[i].fullHp;
						yield return new WaitForSeconds(0.2f / (float)SPEED);
						gemProcTime[mCounter] += 0.2f / (float)SPEED;
					}
				}
			}
			else
			{
				gemProcTime[mCounter] = 0f;
			}
			break;
		case 13:
			// Cases 13 and 14 only fly the gem to the character centre and destroy it; gemProcTime
			// is left unchanged.
			TweenPosition.Begin(currGemObj[gemHeadNum[mCounter]], mGemMoveTime, mV3CharacCenter);
			yield return new WaitForSeconds(mGemMoveTime);
			Destroy(currGemObj[gemHeadNum[mCounter]]);
			break;
		case 14:
			TweenPosition.Begin(currGemObj[gemHeadNum[mCounter]], mGemMoveTime, mV3CharacCenter);
			yield return new WaitForSeconds(mGemMoveTime);
			Destroy(currGemObj[gemHeadNum[mCounter]]);
			break;
		case 15:
			if(currGemObj[gemHeadNum[mCounter]] != null)
			{
				TweenPosition.Begin(currGemObj[gemHeadNum[mCounter]], mGemMoveTime, mV3CharacCenter);
				yield return new WaitForSeconds(mGemMoveTime);
				Destroy(currGemObj[gemHeadNum[mCounter]]);
				// Case 15 fills the skill gauge of every alive character to 100 and shows the full
				// sprite on each.
				for(i=0; i<MEMBER_COUNT; i++)
				{
					if(characStatus[i].alive)
					{
						SelfSetMyBuff(i, v3OriginCharac[i], 4);
						characStatus[i].skillGage = 100;
						spGageSpr[i].fillAmount = 1f;
						if(!gageFullSpr[i].enabled)
						{
							gageFullSpr[i].enabled = true;
						}
						yield return new WaitForSeconds(0.2f / (float)SPEED);
						gemProcTime[mCounter] += 0.2f / (float)SPEED;
					}
				}
			}
			break;
		}
	}
	
	/// <summary>
	/// Subtracts gem damage from a monster and shows it as magenta HUD text; the style argument is
	/// 3 for slots 0 and 1 and 2 for the others. Hp at or below 0 is clamped to 0 and marks the
	/// monster dead. monsterHpMount then holds the hp ratio, e.g. 750/1000 = 0.75, or 0 when dead.
	/// </summary>
	void TouchGemAttackDamage(int mTarget, int mGemDamage)
	{
		monsterStatus[mTarget].hp -= mGemDamage;
		if(mTarget<2)
		{
			SetMonsterHudTextEff(mTarget, mGemDamage, 3, 1, new Color32(255, 0, 255, 255));
		}
		else
		{
			SetMonsterHudTextEff(mTarget, mGemDamage, 2, 1, new Color32(255, 0, 255, 255));
		}
		
		if(monsterStatus[mTarget].hp <= 0)
		{
			monsterStatus[mTarget].hp = 0;
			monsterStatus[mTarget].alive = false;
		}
		if(monsterStatus[mTarget].hp > 0)
		{
			monsterHpMount[mTarget] = (float)monsterStatus[mTarget].hp/(float)monsterStatus[mTarget].fullHp;
		}
		else
		{
			monsterHpMount[mTarget] = 0;
		}
	}
	/// <summary>
	/// Starts the approach tween for the character queued at position mDataNum of
	/// chBattlePlayQueue. Ids "100040" and "100049" with nextPlayQueue false instead fly to 1.5
	/// above their chosen monster and return. All other characters keep their x and move to a row
	/// height: even slots to 0.5999999 + HEIGHT_POS and odd slots to -0.40000004 + HEIGHT_POS, at z
	/// -0.5. The tween lasts 0.06/SPEED and is stored in tweenCharacPos.
	/// </summary>
	void CharacAttackMove(int mDataNum)
	{
		int mActNum = chBattlePlayQueue[mDataNum];
		int mTarget = 0;
		float mPosY;
		if(characStatus[mActNum].id.Equals("100040") || characStatus[mActNum].id.Equals("100049"))
		{
			if(nextPlayQueue[mActNum] == false)
			{
				mTarget = FindMonsterTargetNumber(mActNum);
				mPosY = monsterObj[mTarget].transform.position.y+1.5f;
				tweenCharacPos[mActNum] = TweenPosition.Begin(characObj[mActNum], (0.06f)/ (float)SPEED,
					new Vector3(monsterObj[mTarget].transform.position.x, mPosY, -0.5f));
				return;
			}
		}
		
		if(mActNum%2 == 0)
		{
			mPosY = 0.5999999f + HEIGHT_POS;
		}
		else
		{
			mPosY = -0.40000004f + HEIGHT_POS;
		}
		
		tweenCharacPos[mActNum] = TweenPosition.Begin(characObj[mActNum], (0.06f)/ (float)SPEED, new Vector3(characObj[mActNum].transform.position.x, mPosY, -0.5f));
	}
	/// <summary>
	/// Monster counterpart of CharacAttackMove, using monBattlePlayQueue, skillMonsQueue and
	/// FindCharacTargetNumber. The row move keeps the monster's own z rather than -0.5.
	/// </summary>
	void MonsAttackMove(int mDataNum)
	{
		int mActNum = monBattlePlayQueue[mDataNum];
		int mTarget = 0;
		float mPosY;
		if(monsterStatus[mActNum].id.Equals("100040") || monsterStatus[mActNum].id.Equals("100049"))
		{
			if(skillMonsQueue[mActNum] == false)
			{
				mTarget = FindCharacTargetNumber(mActNum);
				mPosY = characObj[mTarget].transform.position.y+1.5f;
				tweenMonsterPos[mActNum] = TweenPosition.Begin(monsterObj[mActNum], (0.06f)/ (float)SPEED,
					new Vector3(characObj[mTarget].transform.position.x, mPosY, -0.5f));
				return;
			}
		}
		
		if(mActNum%2 == 0)
		{
			mPosY = 0.5999999f + HEIGHT_POS;
		}
		else
		{
			mPosY = -0.40000004f + HEIGHT_POS;
		}
		
		// In a boss battle only monsters with monsType 0 make the row move; the others get no
		// tween here.
		if(bossBattle == false)
		{
			tweenMonsterPos[mActNum] = TweenPosition.Begin(monsterObj[mActNum], (0.06f)/ (float)SPEED, new Vector3(monsterObj[mActNum].transform.position.x, mPosY, monsterObj[mActNum].transform.position.z));
		}
		else
		{
			if(monsterStatus[mActNum].monsType == 0)
			{
				tweenMonsterPos[mActNum] = TweenPosition.Begin(monsterObj[mActNum], (0.06f)/ (float)SPEED, new Vector3(monsterObj[mActNum].transform.position.x, mPosY, monsterObj[mActNum].transform.position.z));
			}
		}
	}
	
	/// <summary>
	/// Returns true when any of the three option slots has buff 22 or 26. These two kinds only take
	/// effect in SetMyCard_OptionRule1 when mProcAfterAttack is set.
	/// </summary>
	bool EnableMyCard_OptionAfterAtk(int mActNum)
	{
		int i = 0;
		bool mRet = false;
		for(i=0; i<3; i++)
		{
			if(characStatus[mActNum].optBuff[i] == 22
				|| characStatus[mActNum].optBuff[i] == 26)
			{
				mRet = true;
				break;
			}
		}
		return mRet;		
	}
	/// <summary>
	/// Runs the three option slots of the character at mActNum. A slot applies only when its
	/// trigger (optTri) fits the turn side, mType or crit, and its target condition (optTarget)
	/// holds. Percent buffs 1 (add) and 6 (subtract) are summed and applied to mAddValue with a
	/// ceiling. Example: mAddValue 100 with buff 1 value 50 gives 100 × 1.5 = 150. Buffs 3, 4, 15,
	/// 22 and 26 change state directly instead of the returned value.
	/// </summary>
	int SetMyCard_OptionRule1(int mActNum, int mTarget, int mType, bool mCri, int mAddValue, bool mMyTurn, bool mProcAfterAttack)
	{
		int i = 0;
		// Maps optTarget 18..34 to monster subset values by index optTarget - 18, e.g. optTarget
		// 20 matches subset 5. The 17 entries cover exactly that range.
		int[] mMonCorpDataNum = new int[]{1,3,5,6,8,10,11,12,13,14,16,18,20,21,19,23,24};
		float mRet = mAddValue;
		float mBufOptionValue = 0f;
		bool mEnable = false;
		bool mStart = false;
		for(i=0; i<3; i++)
		{
			if(characStatus[mActNum].optTri[i] == 0) continue;
			mEnable = false;
			mStart = false;
			// On the character's own turn, trigger 1 always fires, 3 fires on mType 0, 4 on mType
			// 1, and 5 on a crit. Triggers 2, 6, 7 and 8 are the counterparts on the other turn.
			if(mMyTurn)
			{
				switch(characStatus[mActNum].optTri[i])
				{
				case 1: 
					mEnable = true;
					break;
				case 3: 
					if(mType == 0) mEnable = true;
					break;
				case 4:
					if(mType == 1) mEnable = true;
					break;
				case 5: 
					mEnable = mCri;
					break;
				}
			}
			else
			{
				switch(characStatus[mActNum].optTri[i])
				{
				case 2: 
					mEnable = true;
					break;
				case 6: 
					if(mType == 0) mEnable = true;
					break;
				case 7:
					if(mType == 1) mEnable = true;
					break;
				case 8: 
					mEnable = mCri;
					break;
				}
			}
			
			if(mEnable)
			{
				// Target rules: 1 to 3 always pass; 4 needs character 0 or 1 alive; 5 needs
				// character 2 or 3 alive; 8 needs any monster alive; 9 needs mTarget below 2; 10
				// needs mTarget 2 or above. Any other value passes nothing unless matched below.
				switch(characStatus[mActNum].optTarget[i])
				{
				case 1: mStart = true;	break;
				case 2:
				case 3: mStart = true;	break;
				case 4: 
					if(characStatus[0].alive || characStatus[1].alive)
						mStart = true;	
					break;
				case 5: 
					if(characStatus[2].alive || characStatus[3].alive)
						mStart = true;	
					break;
				case 8: 
					if(CheckMonsterAliveCount() > 0)
						mStart = true;
					break;
				case 9: if(mTarget<2) mStart = true; break;
				case 10: if(mTarget>=2) mStart = true; break;
				case 13:
				case 14:
				case 15:
				case 16:
				case 17:
					if(mMyTurn)
					{
						// Targets 13 to 17 compare corp with optTarget - 12, e.g. 14 matches corp
						// 2. Off turn, the indices swap roles: monsterStatus uses mActNum and
						// characStatus uses mTarget.
						if(monsterStatus[mTarget].corp == characStatus[mActNum].optTarget[i]-12)
						{
							mStart = true;
						}
					}
					else
					{
						if(monsterStatus[mActNum].corp == characStatus[mTarget].optTarget[i]-12)
						{
							mStart = true;
						}
					}
					break;
				default: 
					if(mMyTurn)
					{
						if(characStatus[mActNum].optTarget[i] >= 18 && characStatus[mActNum].optTarget[i] <= 34
							&& monsterStatus[mTarget].subset == mMonCorpDataNum[characStatus[mActNum].optTarget[i]-18])
						{
							mStart = true;
						}
					}
					else
					{
						if(characStatus[mTarget].optTarget[i] >= 18 && characStatus[mTarget].optTarget[i] <= 34
							&& monsterStatus[mActNum].subset == mMonCorpDataNum[characStatus[mTarget].optTarget[i]-18])
						{
							mStart = true;
						}
					}
					break;
				}
			}
			
			if(mStart)
			{
				float mAddAmount = 0f;
				switch(characStatus[mActNum].optBuff[i])
				{
				case 1 :
					mAddAmount = characStatus[mActNum].optValue[i] / 100f;
					mBufOptionValue += mAddAmount;
					break;
				case 3 :
					// Buffs 3 and 4 add the option value to the character's accuracy or avoid buff
					// and bump the matching counter, so repeated calls stack.
					characStatus[mActNum].buffAcc += characStatus[mActNum].optValue[i];
					characStatus[mActNum].buffAccCnt++;
					break;
				case 4:
					characStatus[mActNum].buffAvoid += characStatus[mActNum].optValue[i];
					characStatus[mActNum].buffAvoidCnt++;
					break;
				case 6:
					mAddAmount = characStatus[mActNum].optValue[i] / 100f;
					mBufOptionValue -= mAddAmount;				
					break;
				case 15:
					// Buff 15 multiplies the skill gauge by 1.5 and clamps it, e.g. 80 becomes
					// 120, then 100.
					mAddAmount = characStatus[mActNum].skillGage * 1.5f;
					characStatus[mActNum].skillGage = (int)mAddAmount;
					if(characStatus[mActNum].skillGage > 100)
					{
						characStatus[mActNum].skillGage = 100;
					}
					spGageSpr[mActNum].fillAmount = characStatus[mActNum].skillGage / 100.0f;
					if(characStatus[mActNum].skillGage == 100 && !gageFullSpr[mActNum].enabled)
					{
						gageFullSpr[mActNum].enabled = true;
					}
					break;
				case 22 :
					// Buffs 22 and 26 only roll on the character's own turn with mProcAfterAttack
					// set, succeeding when RandomRange(0,100) is below the option value. Buff 22
					// also needs a living target with buffActStopCnt 0, and the two buffs pass
					// debuff codes 110 and 113.
					if(mMyTurn && mProcAfterAttack
						&& monsterStatus[mTarget].alive
						&& monsterStatus[mTarget].buffActStopCnt == 0
						&& NGUITools.RandomRange(0,100) < characStatus[mActNum].optValue[i] )
					{
						SetMonsterDeBuff(mTarget, 110, 0);
					}
					break;
				case 26 :
					if(mMyTurn && mProcAfterAttack
						&& NGUITools.RandomRange(0,100) < characStatus[mActNum].optValue[i] )
					{
						SetMonsterDeBuff(mTarget, 113, 0);
					}
					break;
				}
			}
		}
		
		// With no net percent change, mAddValue is returned unchanged and no rounding is applied.
		if(mBufOptionValue == 0) return (int)mRet;
		if(mBufOptionValue > 0)
		{
			mRet = mAddValue * (1f + mBufOptionValue);
		}
		else
		{
			mRet = mAddValue * (1f + mBufOptionValue);
		}
		return Mathf.CeilToInt(mRet);
	}
	/// <summary>
	/// Keeps each of the first four character objects' BattleCharacterDestory flag in step with hp.
	/// The flag is set when hp is 0 or below, and cleared with the object reactivated when hp is
	/// above 0 again. The two checks cannot both fire in one pass, because they test opposite hp
	/// ranges.
	/// </summary>
	void deadOrAlive()
	{
		for (int i = 0; i < 4; i++ )
		{
			if (characObj[i] != null && characObj[i].GetComponent<BattleCharacterDestory>().IsDestroyCharacter == false && characStatus[i].hp <= 0)
			{
				characObj[i].GetComponent<BattleCharacterDestory>().IsDestroyCharacter = true;
			}
			if (characObj[i] != null && characObj[i].GetComponent<BattleCharacterDestory>().IsDestroyCharacter && characStatus[i].hp >0)
			{
				characObj[i].GetComponent<BattleCharacterDestory>().IsDestroyCharacter = false;
				characObj[i].SetActive(true);
			}
		}
	}
}
