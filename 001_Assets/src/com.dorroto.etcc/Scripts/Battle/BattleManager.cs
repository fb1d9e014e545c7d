/*
 * Applies a party member's skill-slot buffs, debuffs and special effects to chosen allies or
 * monsters, spawns pooled hit effects at a target's position, and picks and plays attack sounds
 * for the acting unit. StartInvokeMyBuff reads one set of skill fields from characStatus and runs
 * three phases in order: buff, debuff, effect. Each phase fills the shared index buffer tMem and
 * its count tMemCnt, then applies the result. NormalWeaponSound depends on currPlayNum and the
 * per-side hit counters characSkillAtkAniCnt or monsterSkillAtkAniCnt to choose a clip, plays it,
 * and may schedule a delayed second clip through the Play_AfterFX coroutine.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public partial class BattleMgr : MonoSingleton<BattleMgr>
{
	#region Start_Battle

	/// <summary>
	/// mActNum indexes characStatus and is also the unit that receives the self-targeted results;
	/// mTarget is a monster index used only by target code 1. The three phases share tMem, tMemCnt
	/// and tPow, so each later phase resets them before use.
	/// </summary>
	void StartInvokeMyBuff(int mActNum, int mTarget)
	{
		int i = 0;
		int tpID = 0;
		float tpPower = 0;
		int tEVENT = 0;

		// Sized to MEMBER_COUNT because the widest fill, all living members or monsters, adds at
		// most one index per slot; the parity target modes add at most two.
		int[] tMem = new int[MEMBER_COUNT];
		int tMemCnt = 0;

		int tTarget = 0;

		int tTgtCnt = 0;

		int tpID2 = 0;
		float tpPower2 = 0;

		int tCnt = 0;

		float tpPower3 = 0;

		int tCnt2 = 0;

		// Actors 0 and 1 use the a1_* skill fields and actors 2 and up use the a2_* fields, so for
		// example actor 3 reads a2_buff, a2_debuff and a2_effect.
		if (mActNum < 2)
		{
			tpID = characStatus[mActNum].a1_buff;
			tTarget = characStatus[mActNum].a1_buffTarget;
			tpPower = characStatus[mActNum].a1_buffPer;

			tpID2 = characStatus[mActNum].a1_debuff;
			tTgtCnt = characStatus[mActNum].a1_debuffTarget;
			tpPower2 = characStatus[mActNum].a1_debuffPer;

			tEVENT = characStatus[mActNum].a1_effect;
			tCnt = characStatus[mActNum].a1_effectTarget;
			tpPower3 = characStatus[mActNum].a1_effectPer;
			tCnt2 = characStatus[mActNum].a1_effectCount;
		}
		else
		{
			tpID = characStatus[mActNum].a2_buff;
			tTarget = characStatus[mActNum].a2_buffTarget;
			tpPower = characStatus[mActNum].a2_buffPer;

			tpID2 = characStatus[mActNum].a2_debuff;
			tTgtCnt = characStatus[mActNum].a2_debuffTarget;
			tpPower2 = characStatus[mActNum].a2_debuffPer;

			tEVENT = characStatus[mActNum].a2_effect;
			tCnt = characStatus[mActNum].a2_effectTarget;
			tpPower3 = characStatus[mActNum].a2_effectPer;
			tCnt2 = characStatus[mActNum].a2_effectCount;
		}

		int tPow = 0;

		// Powers are stored in tenths of a percent and truncated by the int cast, so tpPower 155
		// gives tPow 15, shown as 15%.
		tPow = (int)(tpPower / 10f);

		//バフID
		//tpID = 0:なし 1:ATKアップ, 2:DEFアップ 3:命中アップ 4:会心アップ 5:回避アップ


		if (tpID > 0)
		{
			//付与対象
			//tTarget = 0:自分以外 1:自分 2:守護霊 3:地2 4:風2 5:火2 6:闇2 7:光2

			switch (tTarget)
			{
			// Target code 0, or any code outside 1 to 7, matches no case, so tMemCnt stays 0 and
			// no buff is applied even when tpID is set.
			case 1://自分
				tMem [0] = mActNum;
				tMemCnt = 1;
				break;
			// Code 2 takes every living party member regardless of corp.
			case 2://守護霊
				for (i = 0; i < MEMBER_COUNT; i++)
				{
					if (characStatus[i].alive)
					{
						tMem [tMemCnt] = i;
						tMemCnt++;
					}
				}
				break;
			// Codes 3 to 7 take living members whose corp equals the code minus 2, e.g. code 5
			// selects corp 3.
			case 3://地
				for (i = 0; i < MEMBER_COUNT; i++)
				{
					if (characStatus[i].alive && characStatus[i].corp == 1)
					{
						tMem [tMemCnt] = i;
						tMemCnt++;
					}
				}
				break;
			case 4://風
				for (i = 0; i < MEMBER_COUNT; i++)
				{
					if (characStatus[i].alive && characStatus[i].corp == 2)
					{
						tMem [tMemCnt] = i;
						tMemCnt++;
					}
				}
				break;
			case 5://火
				for (i = 0; i < MEMBER_COUNT; i++)
				{
					if (characStatus[i].alive && characStatus[i].corp == 3)
					{
						tMem [tMemCnt] = i;
						tMemCnt++;
					}
				}
				break;
			case 6://闇
				for (i = 0; i < MEMBER_COUNT; i++)
				{
					if (characStatus[i].alive && characStatus[i].corp == 4)
					{
						tMem [tMemCnt] = i;
						tMemCnt++;
					}
				}
				break;
			case 7://光
				for (i = 0; i < MEMBER_COUNT; i++)
				{
					if (characStatus[i].alive && characStatus[i].corp == 5)
					{
						tMem [tMemCnt] = i;
						tMemCnt++;
					}
				}
				break;
			}

			//バフ付けと同時にバフアイコンと数値
			if (tMemCnt > 0)
			{
				// Each buff type spawns its own visual code and sets its counter to 1. tpID 3
				// sends 204 and tpID 5 sends 203. The label is the stat string plus tPow and "%".
				switch (tpID)
				{
				case 1://ATKバフ
					for (i = 0; i < tMemCnt; i++)
					{
						SetCharacterBuff (tMem [i], characObj [tMem [i]].transform.localPosition, 201, tPow);
						characStatus [tMem [i]].buffAtkCnt = 1;

						SetCharacBuffStateText (STR_ATK + tPow + "%", tMem [i]);
					}

					break;

				case 2://DEFバフ
					for (i = 0; i < tMemCnt; i++)
					{
						SetCharacterBuff (tMem [i], characObj [tMem [i]].transform.localPosition, 202, tPow);
						characStatus [tMem [i]].buffDefCnt = 1;

						SetCharacBuffStateText (STR_DEF + tPow + "%", tMem [i]);
					}

					break;

				case 3://命中バフ
					for (i = 0; i < tMemCnt; i++)
					{
						SetCharacterBuff (tMem [i], characObj [tMem [i]].transform.localPosition, 204, tPow);
						characStatus [tMem [i]].buffAccCnt = 1;

						SetCharacBuffStateText (STR_ACC + tPow + "%", tMem [i]);
					}

					break;

				case 4://会心バフ
					for (i = 0; i < tMemCnt; i++)
					{
						SetCharacterBuff (tMem [i], characObj [tMem [i]].transform.localPosition, 205, tPow);
						// Unlike the other stats, crit stores the percentage itself rather than a
						// counter of 1.
						characStatus [tMem [i]].buffCri = tPow;

						SetCharacBuffStateText (STR_CRI + tPow + "%", tMem [i]);
					}

					break;

				case 5://回避バフ
					for (i = 0; i < tMemCnt; i++)
					{
						SetCharacterBuff (tMem [i], characObj [tMem [i]].transform.localPosition, 203, tPow);
						characStatus [tMem [i]].buffAvoidCnt = 1;

						SetCharacBuffStateText (STR_AVOID + tPow + "%", tMem [i]);
					}

					break;
				}
			}
		}

		//デバフID
		//tpID2 = 0:なし 1:ATKダウン, 2:DEFダウン 3:スキル抵抗ダウン 4:攻撃命中ダウン 5:会心ダウン
		//tTgtCnt：付与対象
		//0:付与なし 1:敵(人型のみ) 2:敵(人型のみ)：ターン 3:敵(人型のみ)：同ターン 4:敵全体(生者 0登録時) 5:敵(自分) 6:敵(自分)：連続登録可

		if (tpID2 > 0)
		{
			// Recomputed from the debuff's own power and reset so that buff targets do not carry
			// over; tpPower2 200 gives tPow 20, applied as -20.
			tPow = (int)(tpPower2 / 10f);
			tMemCnt = 0;

			//付与対象
			switch (tTgtCnt)
			{
			// Uses mTarget as given, without an alive check.
			case 1://ターゲット
				tMem [0] = mTarget;
				tMemCnt = 1;
				break;
			// Parity of the actor selects the monster pair: even actors hit monsters 0 and 2, odd
			// actors hit 1 and 3, living only. Actor 3 with monster 1 dead yields tMem {3}.
			case 2: //敵(人型のみ)：ターン
				if (mActNum % 2 == 0)
				{  
					if (monsterStatus [0].alive)
					{
						tMem [tMemCnt] = 0;
						tMemCnt++;
					}

					if (monsterStatus [2].alive)
					{
						tMem [tMemCnt] = 2;
						tMemCnt++;
					}
				}
				else
				{
					if (monsterStatus [1].alive)
					{
						tMem [tMemCnt] = 1;
						tMemCnt++;
					}

					if (monsterStatus [3].alive)
					{
						tMem [tMemCnt] = 3;
						tMemCnt++;
					}
				}
				break;
			// Even actors try monsters 0 then 1, odd actors try 1 then 0. Only when neither is
			// alive does it fall back to 2 and 3 (even) or 3 and 2 (odd), as the comment inside
			// explains. Actor 2 with 0 dead and 1 alive yields {1}, and the fallback is never
			// read.
			case 3:
				if (mActNum % 2 == 0)
				{  
					if (monsterStatus [0].alive)
					{
						tMem [tMemCnt] = 0;
						tMemCnt++;
					}

					if (monsterStatus [1].alive)
					{
						tMem [tMemCnt] = 1;
						tMemCnt++;
					}

					if (tMemCnt == 0)
					{//生存してないなら反対、次ターンのプレイヤーから計算してる為

						if (monsterStatus [2].alive)
						{
							tMem [tMemCnt] = 2;
							tMemCnt++;
						}

						if (monsterStatus [3].alive)
						{
							tMem [tMemCnt] = 3;
							tMemCnt++;
						}
					}
				}
				else
				{
					if (monsterStatus [1].alive)
					{
						tMem [tMemCnt] = 1;
						tMemCnt++;
					}

					if (monsterStatus [0].alive)
					{
						tMem [tMemCnt] = 0;
						tMemCnt++;
					}
					if (tMemCnt == 0)
					{
						if (monsterStatus [3].alive)
						{
							tMem [tMemCnt] = 3;
							tMemCnt++;
						}

						if (monsterStatus [2].alive)
						{
							tMem [tMemCnt] = 2;
							tMemCnt++;
						}	
					}
				}
				break;
			// All living monsters in slots below MEMBER_COUNT.
			case 4: //敵全体(生者 0登録時)：デバフ無

				for (i = 0; i < MEMBER_COUNT; i++)
				{
					if (monsterStatus [i].alive)
					{
						tMem [tMemCnt] = i;
						tMemCnt++;
					}
				}
				break;
			// Applies the debuff to the actor itself, with the same codes as the monster path;
			// tpID2 3 and 4 both send 104. tMemCnt is zeroed afterwards so the monster loop below
			// does not also run.
			case 5://自分
				switch (tpID2)
				{
				case 1:
					SetCharacDeBuff (mActNum, 101, tPow * -1);
					break;

				case 2:
					SetCharacDeBuff (mActNum, 102, tPow * -1);
					break;

				case 3:
					SetCharacDeBuff (mActNum, 104, tPow * -1);
					break;

				case 4:
					SetCharacDeBuff (mActNum, 104, tPow * -1);
					break;

				case 5:
					SetCharacDeBuff (mActNum, 107, tPow * -1);
					break;
				}

				tMemCnt = 0;
				break;
			}

			//デバフ付けと同時にデバフアイコンと数値
			if (tMemCnt > 0)
			{
				// Each selected monster gets the debuff code with a negated power, e.g. tpPower2
				// 300 becomes -30.
				switch (tpID2)
				{
				case 1://ATKダウン
					for (i = 0; i < tMemCnt; i++)
					{
						SetMonsterDeBuff (tMem [i], 101, tPow * -1);
					}
					break;

				case 2://DEFダウン
					for (i = 0; i < tMemCnt; i++)
					{
						SetMonsterDeBuff (tMem [i], 102, tPow * -1);
					}
					break;

				case 3://スキル抵抗ダウン
					for (i = 0; i < tMemCnt; i++)
					{
						SetMonsterDeBuff (tMem [i], 104, tPow * -1);
					}
					break;

				case 4://攻撃命中ダウン
					for (i = 0; i < tMemCnt; i++)
					{
						SetMonsterDeBuff (tMem [i], 104, tPow * -1);
					}
					break;

				case 5://会心ダウン
					for (i = 0; i < tMemCnt; i++)
					{
						SetMonsterDeBuff (tMem [i], 107, tPow * -1);
					}
					break;
				}
			}
		}


		//エフェクトID
		//tEVENT = 0:なし 1:沈黙、 2:スキルキャンセル 3:ウイルススキル 4:ATKダウン 5:DEFダウン(失敗あり） 6:スタック 7:回避率ダウン
		//  8:SP値ダウン 9:HPが0時にSP100 10:HPが0時に100％OK 11:毎ターンSP+5 12:会心ダウン 13:凍結：AP減
		//		14:休息：毎ターンHP回復 15:共闘POWアップ 16:追撃可能 17:回復力アップ 18:ジャミング 19:凍結：毎ターンSP最大値から減 20:カウンター
		//		21:メタルスロー 22:アフターデス
		//tCnt：対象3のみ
		//0:ターゲットした敵全体 1:人型の敵全体（除外先立ち?）

		if (tEVENT > 0)
		{
			// The effect phase reuses the debuff target codes with its own power. Case 5 only sets
			// the count to 1 so that the switch below runs, and the branches that test tCnt == 5
			// then act on mActNum.
			tPow = (int)(tpPower3 / 10f);
			tMemCnt = 0;

			//付与対象
			switch (tCnt)
			{
			case 1://ターゲット
				tMem [0] = mTarget;
				tMemCnt = 1;
				break;
			case 2: //敵(人型のみ)：ターン
				if (mActNum % 2 == 0)
				{  
					if (monsterStatus [0].alive)
					{
						tMem [tMemCnt] = 0;
						tMemCnt++;
					}

					if (monsterStatus [2].alive)
					{
						tMem [tMemCnt] = 2;
						tMemCnt++;
					}
				}
				else
				{
					if (monsterStatus [1].alive)
					{
						tMem [tMemCnt] = 1;
						tMemCnt++;
					}

					if (monsterStatus [3].alive)
					{
						tMem [tMemCnt] = 3;
						tMemCnt++;
					}
				}
				break;
			case 3:
				if (mActNum % 2 == 0)
				{  
					if (monsterStatus [0].alive)
					{
						tMem [tMemCnt] = 0;
						tMemCnt++;
					}

					if (monsterStatus [1].alive)
					{
						tMem [tMemCnt] = 1;
						tMemCnt++;
					}

					if (tMemCnt == 0)
					{//生存してないなら反対、次ターンのプレイヤーから計算してる為

						if (monsterStatus [2].alive)
						{
							tMem [tMemCnt] = 2;
							tMemCnt++;
						}

						if (monsterStatus [3].alive)
						{
							tMem [tMemCnt] = 3;
							tMemCnt++;
						}
					}
				}
				else
				{
					if (monsterStatus [1].alive)
					{
						tMem [tMemCnt] = 1;
						tMemCnt++;
					}

					if (monsterStatus [0].alive)
					{
						tMem [tMemCnt] = 0;
						tMemCnt++;
					}

					if (tMemCnt == 0)
					{
						if (monsterStatus [3].alive)
						{
							tMem [tMemCnt] = 3;
							tMemCnt++;
						}

						if (monsterStatus [2].alive)
						{
							tMem [tMemCnt] = 2;
							tMemCnt++;
						}
					}
				}
				break;
			case 4: //敵全体(生者 0登録時)：デバフ無

				for (i = 0; i < MEMBER_COUNT; i++)
				{
					if (monsterStatus [i].alive)
					{
						tMem [tMemCnt] = i;
						tMemCnt++;
					}
				}
				break;
			case 5://自分
				tMemCnt = 1;
				break;
			}

			//デバフ付けと同時にデバフアイコンと数値
			if (tMemCnt > 0)
			{
				// For codes 1, 4, 5, 7 and 12, tCnt 5 targets the actor and returns, which ends
				// the method because this is the last phase. Codes 3, 14, 16 and 18 to 22 do
				// nothing here.
				switch (tEVENT)
				{
				case 1://沈黙 
					if (tCnt == 5)
					{
						SetCharacDeBuff (mActNum, 110, 0);
						return;
					}
					else
					{
						for (i = 0; i < tMemCnt; i++)
						{
							SetMonsterDeBuff (tMem [i], 110, 0);
						}
					}
					break;

				case 2://スキルキャンセル
					for (i = 0; i < tMemCnt; i++)
					{
						// Cancelling clears the monster's skill gauge and shows the cancel label
						// above it.
						monsterStatus [tMem [i]].skillGage = 0;

						SetMonsterBuffStateText (STR_SKILL_CANCEL, tMem [i], 1);
					}
					break;

				case 3://ウイルススキル
					break;

				case 4://ATKダウン 
					if (tCnt == 5)
					{
						SetCharacDeBuff (mActNum, 101, -tPow);
						return;
					}
					else
					{
						for (i = 0; i < tMemCnt; i++)
						{
							SetMonsterDeBuff (tMem [i], 101, -tPow);
						}
					}

					break;

				case 5://DEFダウン 
					if (tCnt == 5)
					{
						SetCharacDeBuff (mActNum, 102, -tPow);
						return;
					}
					else
					{
						for (i = 0; i < tMemCnt; i++)
						{
							SetMonsterDeBuff (tMem [i], 102, -tPow);
						}
					}
					break;

				case 6://スタック 
					for (i = 0; i < tMemCnt; i++)
					{
						// Stack and code 13 both send debuff 103 with the effect count tCnt2, not
						// the percentage.
						SetMonsterDeBuff (tMem [i], 103, tCnt2);
					}
					break;

				case 7://命中率 
					if (tCnt == 5)
					{
						SetCharacDeBuff (mActNum, 104, -tPow);
						return;
					}
					else
					{
						for (i = 0; i < tMemCnt; i++)
						{
							SetMonsterDeBuff (tMem [i], 104, -tPow);
						}
					}
					break;

				case 8://SP値ダウン 
					for (i = 0; i < tMemCnt; i++)
					{	
						// Halves the current gauge and always shows the fixed "SP -50%" label,
						// then registers state 118.
						monsterStatus [tMem [i]].skillGage = monsterStatus [tMem [i]].skillGage / 2;  

						SetMonsterBuffStateText ("SP -50%", tMem [i], 1);
						SetMonsterDeBuff (tMem [i], 118, 0);
					}
					break;

				case 9://HPが0時にSP100 
					// Codes 9, 10 and 11 loop exactly once, so only tMem[0] is affected even when
					// several targets were collected.
					for (i = 0; i < 1; i++)
					{
						SetMonsterDeBuff (tMem [i], 112, tPow);
					}
					break;

				case 10://HPが0時に100％OK 
					for (i = 0; i < 1; i++)
					{
						SetMonsterDeBuff (tMem [i], 113, tPow);
					}
					break;

				case 11://毎ターンSP5上昇
					for (i = 0; i < 1; i++)
					{
						SetMonsterDeBuff (tMem [i], 120, 0);
					}
					break;

				case 12://会心ダウン 
					if (tCnt == 5)
					{
						SetCharacDeBuff (mActNum, 107, -tPow);
						return;
					}
					else
					{
						for (i = 0; i < tMemCnt; i++)
						{
							SetMonsterDeBuff (tMem [i], 107, -tPow);
						}
					}
					break;

				case 13://凍結：AP減 

					for (i = 0; i < tMemCnt; i++)
					{
						SetMonsterDeBuff (tMem [i], 103, tCnt2);
					}
					break;

				case 14://休息：毎ターンHP回復 
		
					break;

				case 15://共闘POWアップ
					for (i = 0; i < tMemCnt; i++)
					{
						SetMonsterDeBuff (tMem [i], 119, tCnt2);
					}
					break;

				case 16://追撃可能 
					break;

				case 17://回復力アップ 
					//回復はプレイヤーのみ、これで割合回復処理やる
					if (tCnt == 5 && !characStatus [mActNum].repair_no && characStatus [mActNum].fullHp > characStatus [mActNum].hp)
					{//メイン攻撃時(＝キャラバフ時)のみ回復
						float tDT = characStatus [mActNum].fullHp * (tpPower3 / 1000.0f);
						SetCharacterBuff (mActNum, characObj [mActNum].transform.localPosition, 206, (int)tDT);
					}
					break;

				case 18://ジャミング 
					break;

				case 19://凍結：毎ターンSP最大値から減 

					break;

				case 20://カウンター 複製人形のみ
					break;

				case 21://メタルスロー
					break;

				case 22://アフターデス

					break;
				}
			}
		}
	}

	#endregion Start_Battle

	#region Finish_battle
	#endregion

	#region Card_Effect

	/// <summary>
	/// Spawns a pooled effect from the "FxEffect" pool at mObj's world position, offset per effect
	/// number; numbers outside 0 to 16 spawn nothing. When the player attacks (mType 0) a monster
	/// with monsType 2, the Y position is forced to 1 before any offset.
	/// </summary>
	void NormalAttackEff(GameObject mObj, int mEffNum, int mTargetNum, int mType)
	{//mType:0=自キャラ 1：敵

		int tFlipNum = 1;

		float tPosX = mObj.transform.position.x;
		float tPosY = mObj.transform.position.y;

		if (mType == 0 && monsterStatus [mTargetNum].monsType == 2)
		{//こいつだけ変な所から吹き出しが出るのでここで位置調整

			tPosY = 1f;
		}

		switch (mEffNum)
		{
		case 0:
			// Most cases place the effect at z -1.2; the offset above the target differs per
			// effect type.
			PathologicalGames.PoolManager.Pools ["FxEffect"].Spawn(exploEffSys[mEffNum], new Vector3(tPosX, tPosY - 0.1f, -1.2f), exploEffSys[mEffNum].gameObject.transform.rotation);//斬撃Rare
			break;

		case 1:
			PathologicalGames.PoolManager.Pools ["FxEffect"].Spawn(exploEffSys[mEffNum], new Vector3(tPosX, tPosY + 0.4f, -1.2f), exploEffSys[mEffNum].gameObject.transform.rotation);//打撃Rare
			break;

		case 2:
			// The skill effect uses exploEffObj[0] at z 4 and is shifted 0.7 to the left, since
			// tFlipNum is fixed at 1.
			PathologicalGames.PoolManager.Pools ["FxEffect"].Spawn(exploEffObj[0].transform, new Vector3(tPosX - 0.7f * tFlipNum, tPosY + 0.8f, 4), exploEffObj[0].gameObject.transform.rotation);//スキルエフェクト用
			break;

		case 3:
			PathologicalGames.PoolManager.Pools ["FxEffect"].Spawn(exploEffObj[1].transform, new Vector3(tPosX, tPosY + 0.6f, -1.2f), exploEffObj[1].gameObject.transform.rotation);	//爆発Normal
			break;

		case 4://氷Rare
		case 5://氷Normal
		case 6://電撃Rare
		case 7://電撃Normal
		case 8://死霊Rare
		case 9://死霊Normal
		case 10://光Rare
		case 11://光Normal

			PathologicalGames.PoolManager.Pools ["FxEffect"].Spawn(exploEffSys[mEffNum], new Vector3(tPosX, tPosY + 0.6f, -1.2f), exploEffSys[mEffNum].gameObject.transform.rotation);
			break;

		case 12://HP回復Rare
		case 13://HP回復Normal
		case 14://SP増強
			PathologicalGames.PoolManager.Pools ["FxEffect"].Spawn(exploEffSys[mEffNum], new Vector3(tPosX, tPosY, -1.2f), exploEffSys[mEffNum].gameObject.transform.rotation);
			break;

		case 15://ATKバフ
		case 16://DEFバフ

			PathologicalGames.PoolManager.Pools ["FxEffect"].Spawn(exploEffSys[mEffNum], new Vector3(tPosX, tPosY + 1.1f, -1.2f), exploEffSys[mEffNum].gameObject.transform.rotation);
			break;
		}
	}

	#endregion Card_Effect

	#region SeSound

	/// <summary>
	/// Plays the clip only when effects are enabled and the clip is not null.
	/// </summary>
	void ReadyAttackFX(AudioClip mClip)
	{
		if (SysDataMgr.instance.enableFx == 0 || mClip == null)
		{
			return;
		}

		VoiceHandler.instance.PlayFX_Effect (mClip);
	}

	/// <summary>
	/// mType 0 reads the acting party member and characSkillAtkAniCnt, and any other value reads
	/// monsterStatus and monsterSkillAtkAniCnt. Both use currPlayNum. The id is mapped through
	/// GetEventCard_ConvertDataID before matching, so ids that convert to the same value share a
	/// sound rule. An early return means this hit is silent. mNext true means the played clip is
	/// final, with no follow-up.
	/// </summary>
	void NormalWeaponSound(bool mNormal, byte mType, AudioClip mClip)
	{
		int tSeID = 0;
		bool mNext = false;

		if (SysDataMgr.instance.enableFx == 0 || mClip == null)
		{//mType:0=自キャラ 1：敵
			return;
		}

		if (mType == 0)
		{
			tSeID = System.Convert.ToInt32 (characStatus [currPlayNum].id);//自分キャラのスキルSe調査

			tSeID = SysDataMgr.instance.GetEventCard_ConvertDataID (tSeID);

			if (mNormal == true)
			{//通常
				if (tSeID == 100040)
				{//フラガラッハ
					mClip = characStatus [currPlayNum].noFx_Audio2;
					mNext = true;
				}
			}
			else
			{
				// Single-hit ids play skFx_Audio2 on hit 0 only and are silent on later hits.
				if (tSeID == 100005 || tSeID == 100007 || tSeID == 100146)
				{//1撃のみのキャラ
					if (characSkillAtkAniCnt > 0)
					{
						return;
					}

					mClip = characStatus [currPlayNum].skFx_Audio2;
					mNext = true;
				}
				else if (tSeID == 100006)
				{//アグニ

					// Hit 0 plays the passed clip and goes on to the follow-up checks. Hit 1 uses
					// skFx_Audio2 and hit 2 uses skFx_Audio3. Hits above 2 keep the passed clip,
					// with no follow-up.
					if (characSkillAtkAniCnt > 0)
					{
						mNext = true;
					}

					if (characSkillAtkAniCnt == 1)
					{
						mClip = characStatus [currPlayNum].skFx_Audio2;
					}
					else if (characSkillAtkAniCnt == 2)
					{
						mClip = characStatus [currPlayNum].skFx_Audio3;
					}
				}
				else if (tSeID == 100011)
				{
					// Only hits 1 and 4 make a sound.
					if (characSkillAtkAniCnt != 1 && characSkillAtkAniCnt != 4)
					{
						return;
					}

					mClip = characStatus [currPlayNum].skFx_Audio2;
					mNext = true;
				}
				else if (tSeID == 100012 || tSeID == 100076)
				{//ロンギヌス

					// Hit 0 plays the passed clip, hits 1 to 3 are silent, and hit 4 onward plays
					// skFx_Audio2.
					if (characSkillAtkAniCnt == 0)
					{
						mNext = true;
					}
					else if (characSkillAtkAniCnt > 3)
					{
						mClip = characStatus [currPlayNum].skFx_Audio2;
						mNext = true;
					}
					else
					{
						return;
					}
				}
				else if (tSeID == 100013)
				{//シヴァ

					if (characSkillAtkAniCnt == 0)
					{
						mNext = true;
					}
					else if (characSkillAtkAniCnt > 2)
					{
						mClip = characStatus [currPlayNum].skFx_Audio2;
						mNext = true;
					}
					else
					{
						return;
					}
				}
				else if (tSeID == 100017 || tSeID == 100018 || tSeID == 100031 || tSeID == 100040 || tSeID == 100045 || tSeID == 100049
                        || tSeID == 100064 || tSeID == 100072 || tSeID == 100075 || tSeID == 100079 || tSeID == 100096 || tSeID == 100100
                        || tSeID == 100114 || tSeID == 100117 || tSeID == 100120 || tSeID == 100126 || tSeID == 100140 || tSeID == 100142)
                {
					mClip = characStatus [currPlayNum].skFx_Audio2;
					mNext = true;
				}
				else if (tSeID == 100081)
				{//ジャバウォック
					mClip = characStatus [currPlayNum].skFx_Audio3;
					mNext = true;
				}
				else if (tSeID == 100026)
				{
					// Hit 0 reaches the follow-up checks, hit 1 plays skFx_Audio2, and later hits
					// replay the passed clip.
					if (characSkillAtkAniCnt > 0)
					{
						mNext = true;
					}

					if (characSkillAtkAniCnt == 1)
					{
						mClip = characStatus [currPlayNum].skFx_Audio2;
					}
				}
				else if (tSeID == 100027)
				{
					if (characSkillAtkAniCnt > 3)
					{
						mNext = true;
					}

					if (characSkillAtkAniCnt == 4)
					{
						mClip = characStatus [currPlayNum].skFx_Audio2;
					}
				}
				else if (tSeID == 100042)
				{//ヴリトラ

					if (characSkillAtkAniCnt == 0)
					{
						mNext = true;
					}
					else if (characSkillAtkAniCnt == 1)
					{
						mClip = characStatus [currPlayNum].skFx_Audio2;
						mNext = true;
					}
					else
					{
						return;
					}
				}
				else if (tSeID == 100053)
				{//バルムンク

					// Hits 0 and 1 play the passed clip and hit 2 onward uses skFx_Audio3. Every
					// hit ends without a follow-up.
					if (characSkillAtkAniCnt <= 1)
					{
						mNext = true;
					}
					else
					{
						mClip = characStatus [currPlayNum].skFx_Audio3;
						mNext = true;
					}
				}
				else if (tSeID == 100055)
				{//プラーナ

					if (characSkillAtkAniCnt <= 1)
					{
						mNext = true;
					}
					else
					{
						mClip = characStatus [currPlayNum].skFx_Audio2;
						mNext = true;
					}
				}
				else if (tSeID == 100068)
				{
					if (characSkillAtkAniCnt == 0)
					{
						mNext = true;
					}
					else if (characSkillAtkAniCnt > 5)
					{
						mClip = characStatus [currPlayNum].skFx_Audio2;
						mNext = true;
					}
					else
					{
						return;
					}
				}
				else if (tSeID == 100085)
				{
					// This id switches clip only for actors above index 1; the others play the
					// passed clip and go on to the follow-up checks.
					if (currPlayNum > 1)
					{
						mClip = characStatus [currPlayNum].skFx_Audio2;
						mNext = true;
					}
				}
				else if (tSeID == 100087)
				{
					if (currPlayNum > 1)
					{
						mClip = characStatus [currPlayNum].skFx_Audio3;
						mNext = true;
					}
					else
					{
						mClip = characStatus [currPlayNum].skFx_Audio2;
						mNext = true;
					}
				}
				else if (tSeID == 100093 || tSeID == 100123)
				{
					// On hit 0, 100093 is silent, while 100123 plays the passed clip with mNext
					// still false.
					if (characSkillAtkAniCnt == 0)
					{
						if (tSeID == 100093)
						{
							return;
						}
					}
					else
					{
						mClip = characStatus [currPlayNum].skFx_Audio2;
						mNext = true;
					}
				}
				else if (tSeID == 100113 || tSeID == 100133)
				{
					// These ids swap the clip but leave mNext false, so they reach the delayed
					// follow-up section below.
					mClip = characStatus [currPlayNum].skFx_Audio2;
				}
				else if (tSeID == 100132)
				{
					if (characSkillAtkAniCnt <= 2)
					{
						mNext = true;
					}
					else
					{
						mClip = characStatus [currPlayNum].skFx_Audio2;
						mNext = true;
					}
				}
			}
		}
		else
		{
			// The monster side repeats the player rules exactly, using monsterStatus and
			// monsterSkillAtkAniCnt.
			tSeID = System.Convert.ToInt32 (monsterStatus [currPlayNum].id);//敵スキルSe調査
			tSeID = SysDataMgr.instance.GetEventCard_ConvertDataID (tSeID);

			if (mNormal == true)
			{//通常
				if (tSeID == 100040)
				{//フラガラッハ
					mClip = monsterStatus [currPlayNum].noFx_Audio2;
					mNext = true;
				}
			}
			else
			{
				if (tSeID == 100005 || tSeID == 100007 || tSeID == 100146)
				{//1撃のみのキャラ
					if (monsterSkillAtkAniCnt > 0)
					{
						return;
					}

					mClip = monsterStatus [currPlayNum].skFx_Audio2;
					mNext = true;
				}
				else if (tSeID == 100006)
				{//アグニ

					if (monsterSkillAtkAniCnt > 0)
					{
						mNext = true;
					}

					if (monsterSkillAtkAniCnt == 1)
					{
						mClip = monsterStatus [currPlayNum].skFx_Audio2;
					}
					else if (monsterSkillAtkAniCnt == 2)
					{
						mClip = monsterStatus [currPlayNum].skFx_Audio3;
					}
				}
				else if (tSeID == 100011)
				{
					if (monsterSkillAtkAniCnt != 1 && monsterSkillAtkAniCnt != 4)
					{
						return;
					}

					mClip = monsterStatus [currPlayNum].skFx_Audio2;
					mNext = true;
				}
				else if (tSeID == 100012 || tSeID == 100076)
				{//ロンギヌス

					if (monsterSkillAtkAniCnt == 0)
					{
						mNext = true;
					}
					else if (monsterSkillAtkAniCnt > 3)
					{
						mClip = monsterStatus [currPlayNum].skFx_Audio2;
						mNext = true;
					}
					else
					{
						return;
					}
				}
				else if (tSeID == 100013)
				{//シヴァ

					if (monsterSkillAtkAniCnt == 0)
					{
						mNext = true;
					}
					else if (monsterSkillAtkAniCnt > 2)
					{
						mClip = monsterStatus [currPlayNum].skFx_Audio2;
						mNext = true;
					}
					else
					{
						return;
					}
				}
				else if (tSeID == 100017 || tSeID == 100018 || tSeID == 100031 || tSeID == 100040 || tSeID == 100045 || tSeID == 100049
                        || tSeID == 100064 || tSeID == 100072 || tSeID == 100075 || tSeID == 100079 || tSeID == 100096 || tSeID == 100100
                        || tSeID == 100114 || tSeID == 100117 || tSeID == 100120 || tSeID == 100126 || tSeID == 100140 || tSeID == 100142)
                {
					mClip = monsterStatus [currPlayNum].skFx_Audio2;
					mNext = true;
				}
				else if (tSeID == 100081)
				{//ジャバウォック
					mClip = monsterStatus [currPlayNum].skFx_Audio3;
					mNext = true;
				}
				else if (tSeID == 100026)
				{
					if (monsterSkillAtkAniCnt > 0)
					{
						mNext = true;
					}

					if (monsterSkillAtkAniCnt == 1)
					{
						mClip = monsterStatus [currPlayNum].skFx_Audio2;
					}
				}
				else if (tSeID == 100027)
				{
					if (monsterSkillAtkAniCnt > 3)
					{
						mNext = true;
					}

					if (monsterSkillAtkAniCnt == 4)
					{
						mClip = monsterStatus [currPlayNum].skFx_Audio2;
					}
				}
				else if (tSeID == 100042)
				{//ヴリトラ

					if (monsterSkillAtkAniCnt == 0)
					{
						mNext = true;
					}
					else if (monsterSkillAtkAniCnt == 1)
					{
						mClip = monsterStatus [currPlayNum].skFx_Audio2;
						mNext = true;
					}
					else
					{
						return;
					}
				}
				else if (tSeID == 100053)
				{//バルムンク

					if (monsterSkillAtkAniCnt <= 1)
					{
						mNext = true;
					}
					else
					{
						mClip = monsterStatus [currPlayNum].skFx_Audio3;
						mNext = true;
					}
				}
				else if (tSeID == 100055)
				{//プラーナ

					if (monsterSkillAtkAniCnt <= 1)
					{
						mNext = true;
					}
					else
					{
						mClip = monsterStatus [currPlayNum].skFx_Audio2;
						mNext = true;
					}
				}
				else if (tSeID == 100068)
				{
					if (monsterSkillAtkAniCnt == 0)
					{
						mNext = true;
					}
					else if (monsterSkillAtkAniCnt > 5)
					{
						mClip = monsterStatus [currPlayNum].skFx_Audio2;
						mNext = true;
					}
					else
					{
						return;
					}
				}
				else if (tSeID == 100085)
				{
					if (currPlayNum > 1)
					{
						mClip = monsterStatus [currPlayNum].skFx_Audio2;
						mNext = true;
					}
				}
				else if (tSeID == 100087)
				{
					if (currPlayNum > 1)
					{
						mClip = monsterStatus [currPlayNum].skFx_Audio3;
						mNext = true;
					}
					else
					{
						mClip = monsterStatus [currPlayNum].skFx_Audio2;
						mNext = true;
					}
				}
				else if (tSeID == 100093 || tSeID == 100123)
				{
					if (monsterSkillAtkAniCnt == 0)
					{
						if (tSeID == 100093)
						{
							return;
						}
					}
					else
					{
						mClip = monsterStatus [currPlayNum].skFx_Audio2;
						mNext = true;
					}
				}
				else if (tSeID == 100113 || tSeID == 100133)
				{
					mClip = monsterStatus [currPlayNum].skFx_Audio2;
				}
				else if (tSeID == 100132)
				{
					if (monsterSkillAtkAniCnt <= 2)
					{
						mNext = true;
					}
					else
					{
						mClip = monsterStatus [currPlayNum].skFx_Audio2;
						mNext = true;
					}
				}
			}
		}

		// Plays whichever clip was chosen, which is the passed clip when no rule replaced it.
		VoiceHandler.instance.PlayFX_Effect (mClip);

		if (mNext)
		{
			return;
		}

		// On normal attacks, the listed ids schedule noFx_Audio2 after 0.3 divided by SPEED
		// seconds; SPEED 2 gives 0.15 s.
		if (mNormal == true)
		{
			if (mType == 0)
			{//味方
				if (tSeID == 100004 || tSeID == 100006 || tSeID == 100007 || tSeID == 100040 || tSeID == 101010)
				{//フラガラッハ、アグニ,ブリュナク,レーヴァティン,シヴァ（通常攻撃）				
					StartCoroutine(Play_AfterFX(characStatus [currPlayNum].noFx_Audio2, 0.3f / SPEED));
				}
			}
			else
			{
				if (tSeID == 100004 || tSeID == 100006 || tSeID == 100007 || tSeID == 100040 || tSeID == 101010)
				{//フラガラッハ、アグニ,ブリュナク,レーヴァティン,シヴァ（通常攻撃）				
					StartCoroutine(Play_AfterFX(monsterStatus [currPlayNum].noFx_Audio2, 0.3f / SPEED));
				}
			}

			return;
		}

		// Skill follow-ups differ by id. 100004 and 101010 play skFx_Audio2 after 0.18/SPEED.
		// 100113 plays skFx_Audio1 only through hit 2. 100133 always plays skFx_Audio3 after
		// 0.4/SPEED. 100136 plays only on hit 2.
		if (mType == 0)
		{
			if (tSeID == 100004 || tSeID == 101010)
			{//アグニ,シヴァ（スキル攻撃）
				StartCoroutine(Play_AfterFX(characStatus [currPlayNum].skFx_Audio2, 0.18f / SPEED));
			}
			else if (tSeID == 100113)
			{//ゴウカ
				
				if (characSkillAtkAniCnt <= 2)
				{
					StartCoroutine(Play_AfterFX(characStatus [currPlayNum].skFx_Audio1, 0.2f / SPEED));
				}
			}
			else if (tSeID == 100133)
			{//マガツキツネ,2撃目の硬い音
				StartCoroutine(Play_AfterFX(characStatus [currPlayNum].skFx_Audio3, 0.4f / SPEED));
			}
			else if (tSeID == 100136)
			{//イヴァン,2回目
				
				if (characSkillAtkAniCnt == 2)
				{
					StartCoroutine(Play_AfterFX(characStatus [currPlayNum].skFx_Audio2, 0.2f / SPEED));
				}
			}
		}
		else
		{
			if (tSeID == 100004 || tSeID == 101010)
			{//アグニ,シヴァ（スキル攻撃）
				StartCoroutine(Play_AfterFX(monsterStatus [currPlayNum].skFx_Audio2, 0.18f / SPEED));
			}
			else if (tSeID == 100113)
			{//ゴウカ

				if (monsterSkillAtkAniCnt <= 2)
				{
					StartCoroutine(Play_AfterFX(monsterStatus [currPlayNum].skFx_Audio1, 0.2f / SPEED));
				}
			}
			else if (tSeID == 100133)
			{//マガツキツネ,2撃目の硬い音
				StartCoroutine(Play_AfterFX(monsterStatus [currPlayNum].skFx_Audio3, 0.4f / SPEED));
			}
			else if (tSeID == 100136)
			{//イヴァン,2回目

				if (monsterSkillAtkAniCnt == 2)
				{
					StartCoroutine(Play_AfterFX(monsterStatus [currPlayNum].skFx_Audio2, 0.2f / SPEED));
				}
			}
		}
	}

	/// <summary>
	/// Waits in scaled game time and then plays the clip without checking enableFx again, so a
	/// sound already scheduled still plays if effects are switched off during the delay.
	/// </summary>
	IEnumerator Play_AfterFX(AudioClip mClip, float mDelay)
	{
		yield return new WaitForSeconds(mDelay);

		VoiceHandler.instance.PlayFX_Effect (mClip);
	}

	#endregion
}
