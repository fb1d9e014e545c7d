using UnityEngine;
using System;
using QualaNor;

public partial class BattleMgr : MonoSingleton <BattleMgr> {

		/// <summary>
		/// Computes a monster's avoid stat at a given level: the growth from
		/// SysDataMgr.CalcLevelUp_Data, given the numeric growth type, the room left between avd
		/// and maxavd, and the level's magnitude, is added to the base avd for levels of zero or
		/// more and subtracted for negative levels. Math.Round defaults to banker's rounding, so a
		/// midpoint such as 12.5 becomes 12 before the cast.
		/// </summary>
		private int MonsStatusGrowUpAvoid (string mType, int mArrIndex, int mLevel)
		{
				// nDiff is the headroom from the base value up to the cap, with avd truncated to
				// int first; e.g. avd 10.0 with maxavd 30 gives 20.
				int nDiff = monsterInf [mArrIndex].maxavd - (int)monsterInf [mArrIndex].avd;
				int avoidStats = 0;

				// Negative levels are passed to CalcLevelUp_Data as their absolute value, so the
				// same growth curve is applied downward.
				if (mLevel < 0) {
						// Convert.ToInt32 throws FormatException if the growth type string is not
						// numeric.
						avoidStats = (int)Math.Round (monsterInf [mArrIndex].avd - MonoSingleton<SysDataMgr>.instance.CalcLevelUp_Data (Convert.ToInt32 (mType), nDiff, Mathf.Abs (mLevel)));
				} else {
						avoidStats = (int)Math.Round (monsterInf [mArrIndex].avd + MonoSingleton<SysDataMgr>.instance.CalcLevelUp_Data (Convert.ToInt32 (mType), nDiff, mLevel));
				}

				return avoidStats;
		}
		
		/// <summary>
		/// Same scheme as the avoid calculation but over crt and maxcrt: growth over the headroom
		/// is added for non-negative levels and subtracted for negative ones, then rounded to int.
		/// </summary>
		private int MonsStatusGrowUpCriti (string mType, int mArrIndex, int mLevel)
		{
				int nDiff = monsterInf [mArrIndex].maxcrt - (int)monsterInf [mArrIndex].crt;
				int criticalStats = 0;

				if (mLevel < 0) {
						criticalStats = (int)Math.Round (monsterInf [mArrIndex].crt - MonoSingleton<SysDataMgr>.instance.CalcLevelUp_Data (Convert.ToInt32 (mType), nDiff, Mathf.Abs (mLevel)));
				} else {
						criticalStats = (int)Math.Round (monsterInf [mArrIndex].crt + MonoSingleton<SysDataMgr>.instance.CalcLevelUp_Data (Convert.ToInt32 (mType), nDiff, mLevel));
				}

				return criticalStats;
		}

		/// <summary>
		/// Finds the monsterInf row whose id matches the numeric form of mID and hands its attack
		/// growth type and row index to MonsStatusGrowUpAtk. If no row matches, nCurr stays 0 and
		/// the first row is used.
		/// </summary>
		private int GetCharacAtk (string mID, int mLevel)
		{
				int nCurr = 0;
				int atkStats = 0;
				int charaID = Convert.ToInt32 (mID);

				for (int i = 0; i < monsterInf.Length; i++) {

						if (monsterInf [i].id == charaID) {
								nCurr = i;
								break;
						}
				}
		
				atkStats = MonsStatusGrowUpAtk (monsterInf [nCurr].atkGrow, nCurr, mLevel);
					
				return atkStats;
		}
		/// <summary>
		/// Same lookup as GetCharacAtk, routed to the defence growth type and MonsStatusGrowUpDef.
		/// </summary>
		private int GetCharacDef (string mID, int mLevel)
		{
				int nCurr = 0;
				int defStats = 0;
				int charaID = Convert.ToInt32 (mID);

				for (int i = 0; i < monsterInf.Length; i++) {

						if (monsterInf [i].id == charaID) {
								nCurr = i;
								break;
						}
				}
		
				defStats = MonsStatusGrowUpDef (monsterInf [nCurr].defGrow, nCurr, mLevel);

				return defStats;
		}
		/// <summary>
		/// Same lookup, routed to hpGrow and MonsStatusGrowUpHp; an unmatched id falls back to row
		/// 0.
		/// </summary>
		private int GetCharacHp (string mID, int mLevel)
		{
				int nCurr = 0;
				int hpStats = 0;
				int charaID = Convert.ToInt32 (mID);

				for (int i = 0; i < monsterInf.Length; i++) {

						if (monsterInf [i].id == charaID) {
								nCurr = i;
								break;
						}
				}
				hpStats = MonsStatusGrowUpHp (monsterInf [nCurr].hpGrow, nCurr, mLevel); 

				return hpStats;
		}
		/// <summary>
		/// Accuracy does not depend on level: any id present in monsterInf yields a flat 100, and
		/// an id with no row yields -1, which callers can test as not found.
		/// </summary>
		private int GetCharacAcc (string mID)
		{
				int accStats = 0;
				int charaID = Convert.ToInt32 (mID);

				for (int i = 0; i < monsterInf.Length; i++) {

						if (charaID == monsterInf [i].id) {
								return 100;
						}
				}
				return -1;
		}
		/// <summary>
		/// Same lookup, routed to crtGrow and MonsStatusGrowUpCriti.
		/// </summary>
		private int GetCharacCritical (string mID, int mLevel)
		{
				int nCurr = 0;
				int critiStats = 0;
				int charaID = Convert.ToInt32 (mID);

				for (int i = 0; i < monsterInf.Length; i++) {

						if (monsterInf [i].id == charaID) {
								nCurr = i;
								break;
						}
				}
				critiStats = MonsStatusGrowUpCriti (monsterInf [nCurr].crtGrow, nCurr, mLevel);
				
				return critiStats;
		}
		/// <summary>
		/// Same lookup, routed to avdGrow; the integer result of MonsStatusGrowUpAvoid is widened
		/// to float on return.
		/// </summary>
		private float GetCharacAvoid (string mID, int mLevel)
		{
				int nCurr = 0;
				int avoidStats = 0;
				int charaID = Convert.ToInt32 (mID);

				for (int i = 0; i < monsterInf.Length; i++) {

						if (monsterInf [i].id == charaID) {
								nCurr = i;
								break;
						}
				}
		
				avoidStats = MonsStatusGrowUpAvoid (monsterInf [nCurr].avdGrow, nCurr, mLevel);
				
				return avoidStats;
		}

		/// <summary>
		/// Returns a fixed wave count of 3 whatever stage and area are given.
		/// </summary>
		private int GetTotalWaveCount (int mStage, int mArea)
		{
				return 3;
		}
		/// <summary>
		/// Fills the character's data first via SetCharacData, then, when loadCharacGameObj is set,
		/// clones the prefab from the bundle "Z" + id + ".assetBundle" under characRoot. E.g. id
		/// "150001" loads asset "150001" from "Z150001.assetBundle".
		/// </summary>
		private void LoadCharacObj (int mArrNum, string mDataNum)
		{
				SetCharacData (mArrNum, mDataNum);
					
				if (loadCharacGameObj) {
                    characObj[mArrNum] = NGUITools.AddChild(characRoot, ResourceManager.Get.LoadFromBundle<GameObject>("Z" + mDataNum + ".assetBundle", mDataNum));
									// BattleCharacterDestory is attached to every spawned
									// character; the scale keeps z at 1 so only the sprite plane
									// is resized.
									characObj [mArrNum].AddComponent<BattleCharacterDestory> ();
									characObj [mArrNum].transform.localScale = new Vector3 (CHARACTER_SCALE, CHARACTER_SCALE, 1.0f);
									// Characters keep flipX false while monsters are set to true,
									// so the two sides face each other.
									characObj [mArrNum].GetComponent<SkeletonAnimation> ().skeleton.flipX = false;
									// The object is named with the data id so later code can read
									// the id back from the name.
									characObj [mArrNum].name = mDataNum;
					
				// The RunEff child is optional; when present its renderer is switched to the
				// Sprites/Default shader.
				if (characObj [mArrNum].transform.FindChild ("RunEff") != null) {
										characStatus [mArrNum].runEff = characObj [mArrNum].transform.FindChild ("RunEff").gameObject;
										characStatus [mArrNum].runEff.GetComponent<Renderer> ().material.shader = Shader.Find ("Sprites/Default");
								}
						
				// Only ids numerically above 101000 get SetEventCharacEff; the last argument is 0
				// here and 1 for monsters.
				if (Convert.ToInt32 (mDataNum) > 101000)
										SetEventCharacEff (characObj [mArrNum], 0, 0);
						}
		
		}

		/// <summary>
		/// Unlike LoadCharacObj, this stores the asset loaded from the bundle itself rather than a
		/// clone under characRoot, and sets no scale, flip or shader; the stored object still gets
		/// the destroy component, the id name and the RunEff reference.
		/// </summary>
		private void PreLoadCharacObj (int mArrNum, string mDataNum)
		{
				SetCharacData (mArrNum, mDataNum);
					
				if (loadCharacGameObj) {
                    characObj[mArrNum] = ResourceManager.Get.LoadFromBundle<GameObject>("Z" + mDataNum + ".assetBundle", mDataNum);
					characObj [mArrNum].AddComponent<BattleCharacterDestory> ();
					characObj [mArrNum].name = mDataNum;
					
					if (characObj [mArrNum].transform.FindChild ("RunEff") != null)
											characStatus [mArrNum].runEff = characObj [mArrNum].transform.FindChild ("RunEff").gameObject;
						
				if (Convert.ToInt32 (mDataNum) > 101000)
											SetEventCharacEff (characObj [mArrNum], 0, 0);
				}
		}

		/// <summary>
		/// Subtracts 100000 from the numeric id and tests the half-open range 60000 to 69999; e.g.
		/// "166012" gives 66012 and returns true, while "170001" gives 70001 and returns false.
		/// </summary>
		private bool CheckMonsterCharac (string mDataNum)
		{
				int nCharacNumber = Convert.ToInt32 (mDataNum) - 100000;

				if (nCharacNumber >= 60000 && nCharacNumber < 70000) {
						
						return true;
				}
		
				return false;
		}

		/// <summary>
		/// Same test for the next band, 70000 to 79999 after subtracting 100000; e.g. "170001"
		/// returns true.
		/// </summary>
		private bool CheckMonsterBigBoss (string mDataNum)
		{
				int nCharacNumber = Convert.ToInt32 (mDataNum) - 100000;

				if (nCharacNumber >= 70000 && nCharacNumber < 80000) {
						
						return true;
				}
		
				return false;
		}

		/// <summary>
		/// Maps a monster-character or big-boss id to a base character id built from characters 4
		/// and 5 of monsterStatus[mArrNum].id, padded to six digits; any other id returns null. The
		/// range check reads mId while the digits come from the stored status id.
		/// </summary>
		private string GetMosterOriginCharacID (string mId, int mArrNum)
		{
				string originCharacID = null;

				if (CheckMonsterCharac (mId)) {
						int nTempMonsID = Convert.ToInt32 (monsterStatus [mArrNum].id.Substring (4, 2));
				
						// Padding keeps the result at six characters: digits "05" parse to 5 and
						// give "160005", while "12" gives "160012".
						if (nTempMonsID < 10) {
								originCharacID = "16000" + nTempMonsID;
						} else
								originCharacID = "1600" + nTempMonsID;
						
				} else if (CheckMonsterBigBoss (mId)) {
						int nTempMonsID = Convert.ToInt32 (monsterStatus [mArrNum].id.Substring (4, 2));
				
						if (nTempMonsID < 10) {
								originCharacID = "16000" + nTempMonsID;
						} else
								originCharacID = "1600" + nTempMonsID;
				}

				return originCharacID;
		}
		
		/// <summary>
		/// Sets the monster's data, then, when loadMonsGameObj is set, clones a prefab under
		/// monsterRoot. Ids in the monster-character range load the bundle of their derived base id
		/// instead of their own, but the clone is still named with mDataNum so CheckMonsterCharac
		/// on the name keeps working.
		/// </summary>
		private void LoadMonsterObj (int mArrNum, string mDataNum)
		{
				int nMosCharacID = 0;
				string originCharacID = null;
		
				SetMonsterData (mArrNum, mDataNum);
		
				if (loadMonsGameObj) {
			
						if (CheckMonsterCharac (mDataNum)) {
								// E.g. mDataNum "166012" takes Substring(4, 2) = "12", so the
								// bundle is "Z160012.assetBundle".
								nMosCharacID = Convert.ToInt32 (mDataNum.Substring (4, 2));
				
								if (nMosCharacID < 10) {
										originCharacID = "16000" + nMosCharacID;
								} else
										originCharacID = "1600" + nMosCharacID;

                                monsterObj[mArrNum] = NGUITools.AddChild(monsterRoot, ResourceManager.Get.LoadFromBundle<GameObject>("Z" + originCharacID + ".assetBundle", originCharacID));
						} else {
								monsterObj[mArrNum] = NGUITools.AddChild(monsterRoot, ResourceManager.Get.LoadFromBundle<GameObject>("Z" + mDataNum + ".assetBundle", mDataNum));

						}

						monsterObj [mArrNum].transform.localScale = new Vector3 (CHARACTER_SCALE, CHARACTER_SCALE, 1.0f);
						monsterObj [mArrNum].GetComponent<SkeletonAnimation> ().skeleton.flipX = true;
						monsterObj [mArrNum].name = mDataNum;

						if (Convert.ToInt32 (mDataNum) > 101000)
								SetEventCharacEff (monsterObj [mArrNum], 0, 1);
			
				}
		
		}
		/// <summary>
		/// Builds one wave of an invade battle: picks the mob set listed in invadeWaveMobSet for
		/// the current totalWaveCount, gives every slot that wave's level and marks it alive, then
		/// loads mop1 to mop4 into slots 0 to 3. monsterObj is replaced with a fresh
		/// MEMBER_COUNT-sized array, so references held before are dropped.
		/// </summary>
		private void LoadMonsterObjWave ()
		{
				int mnCurr;
				int mnInd = 0;
				int mnLv = 0;
				string mMobSetNum = null;
				monsterObj = new GameObject[MEMBER_COUNT];
		
				// invadeWaveMobSet is indexed by totalWaveCount, so it must hold an entry for
				// every wave reached.
				mMobSetNum = invadeWaveMobSet [totalWaveCount].ToString ();

				// If no mob set matches, mnInd stays 0 and the first set is used.
				for (mnCurr = 0; mnCurr < monsterWaveSet.Length; mnCurr++) {
						if (mMobSetNum == monsterWaveSet [mnCurr].mopSet) {
								mnInd = mnCurr;
								break;
						}
				}
		
				// Levels and alive flags are written before the loads so they are already in place
				// when LoadMonsterObj runs SetMonsterData.
				mnLv = invadeWaveLvSet [totalWaveCount];
				for (mnCurr = 0; mnCurr < MEMBER_COUNT; mnCurr++) {
						monsterStatus [mnCurr].level = mnLv;
						monsterStatus [mnCurr].alive = true;
				}
		
				LoadMonsterObj (0, monsterWaveSet [mnInd].mop1);
				LoadMonsterObj (1, monsterWaveSet [mnInd].mop2);
				LoadMonsterObj (2, monsterWaveSet [mnInd].mop3);
				LoadMonsterObj (3, monsterWaveSet [mnInd].mop4);
		}

		/// <summary>
		/// Lays out all waves of a stage in one monsterObj array: wave w uses slots w*MEMBER_COUNT
		/// up to (w+1)*MEMBER_COUNT. Wave 0 is instantiated and made alive at once; later waves are
		/// only preloaded as bundle assets, to be cloned into slots 0 onward by
		/// ChangeLoadMonsterObj when their wave starts.
		/// </summary>
		private void LoadMonsterObjTotal (int mStage, int mArea)
		{
				int i;
				int nCurr;
				int nCurrSet = 0;
				int nTempCount = 0;
				int nArrIndex = 0;
				int nStageIndex = 0;
				string mtempMap;
				string [] strSet = new string [3];
 
				// In TARINNING mode the stage row is chosen by today's day plus currStageNum and
				// currAreaNum, ignoring mStage and mArea; other modes match on the parameters.
				// Without a match the first row is used.
				if (MonoSingleton <SysDataMgr>.instance.battleMode == BATTLE_MODE.TARINNING) {
						for (i = 0; i < battleStageInf.Length; i++) {
								if (battleStageInf [i].dayOf == MonoSingleton <NetServiceMgr>.instance.GetToday () && battleStageInf [i].stageNum == currStageNum && battleStageInf [i].areaNum == currAreaNum) {
										nStageIndex = i;
										break;
								}
						}
				} else {
						for (i = 0; i < battleStageInf.Length; i++) {
								if (battleStageInf [i].stageNum == mStage && battleStageInf [i].areaNum == mArea) {
										nStageIndex = i;
										break;
								}
						}
				}
				// strSet holds three mob set names, one per wave, and the wave loop below indexes
				// it by wave number.
				strSet [0] = battleStageInf [nStageIndex].mopSet1;
				strSet [1] = battleStageInf [nStageIndex].mopSet2;
				strSet [2] = battleStageInf [nStageIndex].mopSet3;

		
				for (nTempCount = 0; nTempCount < TOTAL_WAVE; nTempCount++) {
						mtempMap = strSet [nTempCount];
						for (nCurr = 0; nCurr < monsterWaveSet.Length; nCurr++) {
								if (mtempMap == monsterWaveSet [nCurr].mopSet) {
										nCurrSet = nCurr;
										break;
								}
						}
					
						// The first wave loads all four members unconditionally, each with its own
						// level from the set, so nArrIndex reaches 4 and the padding step below
						// leaves it alone.
						if (nTempCount == 0) {
								monsterStatus [nArrIndex].level = monsterWaveSet [nCurrSet].level1;
								LoadMonsterObj (nArrIndex, monsterWaveSet [nCurrSet].mop1);
								monsterStatus [nArrIndex].alive = true;
								nArrIndex++;

								monsterStatus [nArrIndex].level = monsterWaveSet [nCurrSet].level2;
								LoadMonsterObj (nArrIndex, monsterWaveSet [nCurrSet].mop2);
								monsterStatus [nArrIndex].alive = true;
								nArrIndex++;

								monsterStatus [nArrIndex].level = monsterWaveSet [nCurrSet].level3;
								LoadMonsterObj (nArrIndex, monsterWaveSet [nCurrSet].mop3);
								monsterStatus [nArrIndex].alive = true;
								nArrIndex++;

								monsterStatus [nArrIndex].level = monsterWaveSet [nCurrSet].level4;
								LoadMonsterObj (nArrIndex, monsterWaveSet [nCurrSet].mop4);
								monsterStatus [nArrIndex].alive = true;
								nArrIndex++;

						} else {
								// For boss type 3 the last wave is not preloaded: the break leaves
								// the wave loop entirely, and ChangeLoadMonsterObj builds that
								// wave through SetBossLoadMonsterOjb instead.
								if (battleStageInf [stageAreaInfDataIndex].bossType == 3 && nTempCount == TOTAL_WAVE - 1) {
										break;
								}
								// Later waves skip entries that are the literal text "null" or not
								// exactly six characters long, and pack the valid ones into
								// consecutive slots.
								if (monsterWaveSet [nCurrSet].mop1 != "null" && monsterWaveSet [nCurrSet].mop1.Length == 6) {
										PreLoadMonsterObj (nArrIndex, monsterWaveSet [nCurrSet].mop1);
										nArrIndex++;

								}
								if (monsterWaveSet [nCurrSet].mop2 != "null" && monsterWaveSet [nCurrSet].mop2.Length == 6) {
										PreLoadMonsterObj (nArrIndex, monsterWaveSet [nCurrSet].mop2);
										nArrIndex++;

								}
								if (monsterWaveSet [nCurrSet].mop3 != "null" && monsterWaveSet [nCurrSet].mop3.Length == 6) {
										PreLoadMonsterObj (nArrIndex, monsterWaveSet [nCurrSet].mop3);
										nArrIndex++;

								}
								if (monsterWaveSet [nCurrSet].mop4 != null && monsterWaveSet [nCurrSet].mop4 != "null" && monsterWaveSet [nCurrSet].mop4.Length == 6) {
										PreLoadMonsterObj (nArrIndex, monsterWaveSet [nCurrSet].mop4);
										nArrIndex++;

								}
						}

						// Pads the rest of the wave's block with null so the next wave starts at
						// its fixed offset. E.g. with MEMBER_COUNT 4, a second wave with three
						// valid members leaves nArrIndex at 7; slot 7 is nulled and nArrIndex
						// jumps to 8. Only slots inside the first block also get alive cleared.
						if (nArrIndex < (nTempCount + 1) * MEMBER_COUNT) {
								for (nCurr = nArrIndex; nCurr < (nTempCount + 1) * MEMBER_COUNT; nCurr++) {
										monsterObj [nCurr] = null;
										if (nCurr < MEMBER_COUNT)
												monsterStatus [nCurr].alive = false;
								}
								nArrIndex = (nTempCount + 1) * MEMBER_COUNT;
						}
				}
		}

		/// <summary>
		/// Stores the bundle asset itself in monsterObj[mArrNum] without cloning or positioning it;
		/// monster-character ids load their derived base id's bundle as in LoadMonsterObj. Monster
		/// data is set here only in PVP, DEFENSE and INVADE; in other modes it is set when the
		/// asset is cloned in later.
		/// </summary>
		private void PreLoadMonsterObj (int mArrNum, string mDataNum)
		{
				int nMosCharacID = 0;
				string originCharacID = null;
		
				if (MonoSingleton <SysDataMgr>.instance.battleMode == BATTLE_MODE.PVP ||
						MonoSingleton <SysDataMgr>.instance.battleMode == BATTLE_MODE.DEFENSE || MonoSingleton <SysDataMgr>.instance.battleMode == BATTLE_MODE.INVADE) {
						SetMonsterData (mArrNum, mDataNum);
				}
				if (loadMonsGameObj) {
						if (CheckMonsterCharac (mDataNum)) {
								nMosCharacID = Convert.ToInt32 (mDataNum.Substring (4, 2));
				
								if (nMosCharacID < 10) {
										originCharacID = "16000" + nMosCharacID;
								} else
										originCharacID = "1600" + nMosCharacID;
				
								monsterObj [mArrNum] = ResourceManager.Get.LoadFromBundle<GameObject>("Z" + originCharacID + ".assetBundle", originCharacID);
						} else
						monsterObj[mArrNum] = ResourceManager.Get.LoadFromBundle<GameObject>("Z" + mDataNum + ".assetBundle", mDataNum);

				}
		
		}

		/// <summary>
		/// Places the boss lineup for a boss wave. Type 0 clones the prepared bossMonsterObj into
		/// slot 0 as the only live monster with monsType 2. Types 1 and 2 fill two or three slots
		/// from the preloaded assets in slots 8 to 10, or load them directly in INVADE, and the
		/// last filled slot becomes monsType 1. Every type then clears the rec flags of all
		/// characters and monsters.
		/// </summary>
		private void SetBossLoadMonsterOjb (int mType, int mArrIndex)
		{
				int i;
				int nCurrSet;
				int nLoadEAIndex = 0;
				int nCurrArrIndex = mArrIndex;
				bossAppearType = mType;
		
				if (bossAppearType == 0) {
						monsterStatus [0].level = monsterWaveSet [mArrIndex].level1;

						// The source is activated before cloning so the clone starts active, and
						// it is destroyed right after; bossMonsterObj must be prepared again
						// before another type 0 call.
						bossMonsterObj.SetActive (true);
						monsterObj [0] = NGUITools.AddChild (monsterRoot, bossMonsterObj);
						// The clone is named with currBossID, so callers must set currBossID
						// first; SetMonsterData then reads the id from this name.
						monsterObj [0].name = currBossID.ToString ();

						// A TweenPosition carried over from the source could move the clone away
						// from v3OriginMonster[0], so it is removed first.
						if (monsterObj [0].GetComponent<TweenPosition> () != null) {
								Destroy (monsterObj [0].GetComponent<TweenPosition> ());
						}
				
				
						Destroy (bossMonsterObj);
						monsterObj [0].transform.localPosition = v3OriginMonster [0];
						monsterObj [0].transform.localScale = new Vector3 (CHARACTER_SCALE, CHARACTER_SCALE, 1.0f);

						monsterAnim [0] = monsterObj [0].GetComponent<SkeletonAnimation> ();
						SetMonsterData (0, monsterObj [0].name);
						SetMonsterAnimationEvent (0, monsterObj [0].GetComponent<SkeletonAnimation> ().state);
						monsterStatus [0].alive = true;
						monsterStatus [0].monsType = 2;

						for (nCurrSet = 1; nCurrSet < MEMBER_COUNT; nCurrSet++) {
								monsterStatus [nCurrSet].alive = false;
								monsterStatus [nCurrSet].monsType = 0;
						}
				} else if (bossAppearType <= 2) {
			
						// nCurrSet is the number of monsters in the lineup: 2 for type 1, 3 for
						// type 2.
						nCurrSet = 2;
						if (bossAppearType == 2) {
								nCurrSet = 3;
						}
						for (nLoadEAIndex = 0; nLoadEAIndex < nCurrSet; nLoadEAIndex++) {
								nCurrArrIndex = mArrIndex;

								monsterObj [nLoadEAIndex] = null;
								if (MonoSingleton <SysDataMgr>.instance.battleMode != BATTLE_MODE.INVADE) {
										// mop1 always lands in the highest filled slot: for type
										// 2, slot 2 takes preload 8 and mop1, slot 1 takes 9 and
										// mop2, slot 0 takes 10 and mop3; for type 1, slot 1 takes
										// 8 and mop1 and slot 0 takes 9 and mop2.
										if (bossAppearType == 2) {
												if (nLoadEAIndex == 2) {
														monsterStatus [nLoadEAIndex].level = monsterWaveSet [nCurrArrIndex].level1;
														monsterObj [nLoadEAIndex] = NGUITools.AddChild (monsterRoot, monsterObj [8]);
														monsterObj [nLoadEAIndex].name = monsterWaveSet [nCurrArrIndex].mop1;
												} else if (nLoadEAIndex == 1) {
														monsterStatus [nLoadEAIndex].level = monsterWaveSet [nCurrArrIndex].level2;
														monsterObj [nLoadEAIndex] = NGUITools.AddChild (monsterRoot, monsterObj [9]);
														monsterObj [nLoadEAIndex].name = monsterWaveSet [nCurrArrIndex].mop2;
												} else {
														monsterStatus [nLoadEAIndex].level = monsterWaveSet [nCurrArrIndex].level3;
														monsterObj [nLoadEAIndex] = NGUITools.AddChild (monsterRoot, monsterObj [10]);
														monsterObj [nLoadEAIndex].name = monsterWaveSet [nCurrArrIndex].mop3;
												}
										} else {
												if (nLoadEAIndex == 1) {
														monsterStatus [nLoadEAIndex].level = monsterWaveSet [nCurrArrIndex].level1;
														monsterObj [nLoadEAIndex] = NGUITools.AddChild (monsterRoot, monsterObj [8]);
														monsterObj [nLoadEAIndex].name = monsterWaveSet [nCurrArrIndex].mop1;
												} else {
														monsterStatus [nLoadEAIndex].level = monsterWaveSet [nCurrArrIndex].level2;
														monsterObj [nLoadEAIndex] = NGUITools.AddChild (monsterRoot, monsterObj [9]);
														monsterObj [nLoadEAIndex].name = monsterWaveSet [nCurrArrIndex].mop2;
												}
										}
								} else {
										// In INVADE the members are loaded directly via
										// LoadMonsterObj at level 10, using the type 2 mapping of
										// slots to mop entries.
										monsterStatus [nLoadEAIndex].level = 10;
										if (nLoadEAIndex == 2)
												LoadMonsterObj (nLoadEAIndex, monsterWaveSet [nCurrArrIndex].mop1);
										else if (nLoadEAIndex == 1)
												LoadMonsterObj (nLoadEAIndex, monsterWaveSet [nCurrArrIndex].mop2);
										else
												LoadMonsterObj (nLoadEAIndex, monsterWaveSet [nCurrArrIndex].mop3);
								}
				
								if (monsterObj [nLoadEAIndex].GetComponent<TweenPosition> () != null) {
										Destroy (monsterObj [nLoadEAIndex].GetComponent<TweenPosition> ());
								}
								monsterObj [nLoadEAIndex].transform.localPosition = v3OriginMonster [nLoadEAIndex];
								monsterObj [nLoadEAIndex].transform.localScale = new Vector3 (CHARACTER_SCALE, CHARACTER_SCALE, 1.0f);

								monsterAnim [nLoadEAIndex] = monsterObj [nLoadEAIndex].GetComponent<SkeletonAnimation> ();
								monsterAnim [nLoadEAIndex].skeleton.flipX = true;
				
								// The INVADE level of 10 is set again just before SetMonsterData
								// so the data is built at that level.
								if (MonoSingleton <SysDataMgr>.instance.battleMode == BATTLE_MODE.INVADE) {
										monsterStatus [nLoadEAIndex].level = 10;
								}
								SetMonsterData (nLoadEAIndex, monsterObj [nLoadEAIndex].name);
								SetMonsterAnimationEvent (nLoadEAIndex, monsterObj [nLoadEAIndex].GetComponent<SkeletonAnimation> ().state);
								// Monster-character ids also get their costume applied from the
								// name.
								if (CheckMonsterCharac (monsterObj [nLoadEAIndex].name)) {
										SetMonsterCostume (nLoadEAIndex, monsterObj [nLoadEAIndex].name);
								}
						
								monsterStatus [nLoadEAIndex].alive = true;
				
				
								// The last slot filled, the one holding mop1, is the boss with
								// monsType 1; the others get monsType 0.
								if (nLoadEAIndex == nCurrSet - 1) {
										monsterStatus [nLoadEAIndex].monsType = 1;
								} else {
										monsterStatus [nLoadEAIndex].monsType = 0;
								}
						}

						// Slots beyond the lineup are marked dead with monsType 0 so they take no
						// part in the wave.
						for (nLoadEAIndex = nCurrSet; nLoadEAIndex < MEMBER_COUNT; nLoadEAIndex++) {
								monsterStatus [nLoadEAIndex].alive = false;
								monsterStatus [nLoadEAIndex].monsType = 0;
						}

				}

				// Resets every per-unit rec flag on both sides so a new boss wave starts with all
				// of them false.
				for (i = 0; i < characStatus.Length; i++) {
						characStatus [i].recNoramlAtk = false;
						characStatus [i].recNoramlDmg = false;
						characStatus [i].recSkillAtk = false;
						characStatus [i].recSkillDmg = false;
						characStatus [i].recCriAtk = false;
						characStatus [i].recCriDmg = false;
						characStatus [i].recAvoid = false;
						characStatus [i].recChangePos = false;
						characStatus [i].recAddSupport = false;
			characStatus[i].recDead = false;
				}
				for (i = 0; i < monsterStatus.Length; i++) {
						monsterStatus [i].recNoramlAtk = false;
						monsterStatus [i].recNoramlDmg = false;
						monsterStatus [i].recSkillAtk = false;
						monsterStatus [i].recSkillDmg = false;
						monsterStatus [i].recCriAtk = false;
						monsterStatus [i].recCriDmg = false;
						monsterStatus [i].recAvoid = false;
						monsterStatus [i].recChangePos = false;
						monsterStatus [i].recAddSupport = false;
			monsterStatus[i].recDead = false;
				}
		
		}

		/// <summary>
		/// Advances monsters to the wave given by totalWaveCount. In a boss battle it builds the
		/// boss lineup through SetBossLoadMonsterOjb and copies the boss's five triggers and
		/// chances from bossSkillAI; otherwise it clones that wave's preloaded assets into the
		/// front slots.
		/// </summary>
		private void ChangeLoadMonsterObj ()
		{
				int mnInd;
				int mnTempNum = 0;
				int i;
				int nCurrSet;
				string mMobSetID = null;

				int mnUnitCont = totalWaveCount * MEMBER_COUNT;
				string strMonSet = null;

				if (bossBattle) {
		
						// Outside INVADE, boss type 3 means a single big boss: mop1 of the third
						// mob set becomes currBossID before SetBossLoadMonsterOjb(0, ...) names
						// the clone with it.
						if (MonoSingleton <SysDataMgr>.instance.battleMode != BATTLE_MODE.INVADE && battleStageInf [stageAreaInfDataIndex].bossType == 3) {
								strMonSet = battleStageInf [stageAreaInfDataIndex].mopSet3;
				
								for (nCurrSet = 0; nCurrSet < monsterWaveSet.Length; nCurrSet++) {
										if (strMonSet == monsterWaveSet [nCurrSet].mopSet) {
												break;
										}
								}
								mMobSetID = monsterWaveSet [nCurrSet].mop1;
								currBossID = Convert.ToInt32 (monsterWaveSet [nCurrSet].mop1);
								SetBossLoadMonsterOjb (0, nCurrSet);

					
								for (i = 0; i < bossSkillAI.Length; i++) {
										if (bossSkillAI [i].id == mMobSetID) {
												bossTriggerData [0] = bossSkillAI [i].trigger1;
												bossTriggerData [1] = bossSkillAI [i].trigger2;
												bossTriggerData [2] = bossSkillAI [i].trigger3;
												bossTriggerData [3] = bossSkillAI [i].trigger4;
												bossTriggerData [4] = bossSkillAI [i].trigger5;

												bossTriggerChance [0] = bossSkillAI [i].chance1;
												bossTriggerChance [1] = bossSkillAI [i].chance2;
												bossTriggerChance [2] = bossSkillAI [i].chance3;
												bossTriggerChance [3] = bossSkillAI [i].chance4;
												// The fifth trigger's chance is fixed at 1000 rather
												// than read from the table.
												bossTriggerChance [4] = 1000;
												break;
										}
					
								}
								// The big boss case starts StartBigBossMapAppear only after its
								// slot and triggers are set.
								StartCoroutine (StartBigBossMapAppear ());
						} else {
								// Other boss battles use the third mob set, or in INVADE the set
								// listed for the current wave, and build the type 2 lineup of
								// three.
								if (MonoSingleton <SysDataMgr>.instance.battleMode != BATTLE_MODE.INVADE) {
										strMonSet = battleStageInf [stageAreaInfDataIndex].mopSet3;
								} else {
										strMonSet = invadeWaveMobSet [totalWaveCount].ToString ();
								}
				
								for (nCurrSet = 0; nCurrSet < monsterWaveSet.Length; nCurrSet++) {
										if (strMonSet == monsterWaveSet [nCurrSet].mopSet) {
												break;
										}
								}
								SetBossLoadMonsterOjb (2, nCurrSet);
								// For monster-character ids the skill AI is looked up by the
								// derived base id, e.g. "166012" becomes "160012", while
								// currBossID keeps the full mop1 id.
								if (CheckMonsterCharac (monsterWaveSet [nCurrSet].mop1)) {
										int nMosCharacID = Convert.ToInt32 (monsterWaveSet [nCurrSet].mop1.Substring (4, 2));
										string originCharacID;
							
										if (nMosCharacID < 10) {
												originCharacID = "16000" + nMosCharacID;
										} else
												originCharacID = "1600" + nMosCharacID;
										
										mMobSetID = originCharacID;
								} else {
										mMobSetID = monsterWaveSet [nCurrSet].mop1;
								}
				
								currBossID = Convert.ToInt32 (monsterWaveSet [nCurrSet].mop1);
				
								for (i = 0; i < bossSkillAI.Length; i++) {
										if (bossSkillAI [i].id == mMobSetID) {
												bossTriggerData [0] = bossSkillAI [i].trigger1;
												bossTriggerData [1] = bossSkillAI [i].trigger2;
												bossTriggerData [2] = bossSkillAI [i].trigger3;
												bossTriggerData [3] = bossSkillAI [i].trigger4;
												bossTriggerData [4] = bossSkillAI [i].trigger5;
 
												bossTriggerChance [0] = bossSkillAI [i].chance1;
												bossTriggerChance [1] = bossSkillAI [i].chance2;
												bossTriggerChance [2] = bossSkillAI [i].chance3;
												bossTriggerChance [3] = bossSkillAI [i].chance4;
												bossTriggerChance [4] = 1000;

												break;
										}
					
								}
								// Slot 2 is the boss slot in a type 2 lineup, so its selfRisen
								// value is read from the triggers just copied.
								FindMonster_SelfRisenSkill (2);
						}
				} else {
						// Walks the block of wave totalWaveCount, e.g. slots 4 to 7 for wave 1 if
						// MEMBER_COUNT is 4, cloning each non-null asset into the next front slot;
						// mnTempNum advances only on a clone, so live members are packed from slot
						// 0. A null block slot marks the front slot at mnTempNum dead without
						// advancing it.
						for (mnInd = mnUnitCont; mnInd < mnUnitCont + MEMBER_COUNT; mnInd++) {
								if (monsterObj [mnInd] == null) {
										monsterStatus [mnTempNum].alive = false;
								} else {
										monsterObj [mnTempNum] = null;
										monsterObj [mnTempNum] = NGUITools.AddChild (monsterRoot, monsterObj [mnInd]);
					
										monsterObj [mnTempNum].transform.localScale = new Vector3 (CHARACTER_SCALE, CHARACTER_SCALE, 1.0f);

										monsterAnim [mnTempNum] = monsterObj [mnTempNum].GetComponent<SkeletonAnimation> ();
										monsterAnim [mnTempNum].skeleton.flipX = true;

										// The block slot is cleared once cloned so the asset
										// reference is not reused.
										monsterObj [mnInd] = null;
										monsterStatus [mnTempNum].alive = true;
					
										// Names and levels come from the second mob set for wave 1
										// and the third for any later wave, picking the mop and
										// level by the packed slot index.
										if (totalWaveCount == 1) {
												strMonSet = battleStageInf [stageAreaInfDataIndex].mopSet2;
										} else {
												strMonSet = battleStageInf [stageAreaInfDataIndex].mopSet3;
										}
					
										for (nCurrSet = 0; nCurrSet < monsterWaveSet.Length; nCurrSet++) {
												if (strMonSet == monsterWaveSet [nCurrSet].mopSet) {
														break;
												}
										}
					
										if (mnTempNum == 0) {
												monsterObj [mnTempNum].name = monsterWaveSet [nCurrSet].mop1;
										} else if (mnTempNum == 1) {
												monsterObj [mnTempNum].name = monsterWaveSet [nCurrSet].mop2;
										} else if (mnTempNum == 2) {
												monsterObj [mnTempNum].name = monsterWaveSet [nCurrSet].mop3;
										} else {
												monsterObj [mnTempNum].name = monsterWaveSet [nCurrSet].mop4;
										}
					
										monsterStatus [mnTempNum].level = mnTempNum == 0 ? monsterWaveSet [nCurrSet].level1 : mnTempNum == 1 ? monsterWaveSet [nCurrSet].level2 : mnTempNum == 2 ? monsterWaveSet [nCurrSet].level3 : monsterWaveSet [nCurrSet].level4;
					
										SetMonsterData (mnTempNum, monsterObj [mnTempNum].name);
										SetMonsterAnimationEvent (mnTempNum, monsterObj [mnTempNum].GetComponent<SkeletonAnimation> ().state);
										if (CheckMonsterCharac (monsterObj [mnTempNum].name)) {
												SetMonsterCostume (mnTempNum, monsterObj [mnTempNum].name);
										}
					
										mnTempNum++;
								}
						}
				}

	
		}

		/// <summary>
		/// Scans the five boss trigger strings for one whose characters 0 to 3 are "0110" and 6 to
		/// 9 are "0700", and stores characters 4 and 5 as an integer in selfRisen for the given
		/// slot; e.g. "0110030700" yields 3. Each trigger checked must be at least ten characters
		/// or Substring throws. If none matches, selfRisen keeps its value.
		/// </summary>
		private void FindMonster_SelfRisenSkill (int mArrNum)
		{
				int i;
				string substrSkill = null;
				string substrBuffType = null;

				for (i = 0; i < 5; i++) {
						substrSkill = bossTriggerData [i].Substring (0, 4);
						substrBuffType = bossTriggerData [i].Substring (6, 4);
						if (substrSkill.Equals ("0110") && substrBuffType.Equals ("0700")) {
								monsterStatus [mArrNum].selfRisen = Convert.ToInt32 (bossTriggerData [i].Substring (4, 2));
								break;
						}
				}
		}

		/// <summary>
		/// Sets four start positions per side: characters at x 1 and 2.3, monsters mirrored at x -5
		/// and -6.3, each with a top row at y 0.1 and a lower row at -1.1 above HEIGHT_POS, the
		/// lower row at z -0.4. Only mType 0 also moves the objects, which needs slots 0 to
		/// MEMBER_COUNT-1 to hold objects on both sides.
		/// </summary>
		private void InitCharac_StartPos (byte mType)
		{
				v3OriginCharac [0] = new Vector3 (1f, 0.1f + HEIGHT_POS, -0.2f);
				v3OriginCharac [1] = new Vector3 (1f, -1.1f + HEIGHT_POS, -0.4f);
				v3OriginCharac [2] = new Vector3 (2.3f, 0.1f + HEIGHT_POS, -0.2f);
				v3OriginCharac [3] = new Vector3 (2.3f, -1.1f + HEIGHT_POS, -0.4f);
		
				v3OriginMonster [0] = new Vector3 (-5f, 0.1f + HEIGHT_POS, -0.2f);
				v3OriginMonster [1] = new Vector3 (-5f, -1.1f + HEIGHT_POS, -0.4f);
				v3OriginMonster [2] = new Vector3 (-6.3f, 0.1f + HEIGHT_POS, -0.2f);
				v3OriginMonster [3] = new Vector3 (-6.3f, -1.1f + HEIGHT_POS, -0.4f);

				if (mType == 0) {
						for (int i = 0; i < MEMBER_COUNT; i++) {
								characObj [i].transform.position = v3OriginCharac [i];
								monsterObj [i].transform.position = v3OriginMonster [i];
						}
				}
		
		}

		/// <summary>
		/// With TEST_STOP set, or in tutorial phases 20 and 60, units are placed directly; every
		/// other case runs the SetInitData coroutine.
		/// </summary>
		public void StartBattle ()
		{
				if (TEST_STOP) {
						InitCharac_StartPos (0);
				} else {
						if (MonoSingleton <SysDataMgr>.instance.CheckTutorial ()) {
								if (MonoSingleton <TutorialMgr>.instance.phaseNum == T_PHASE_NUM.PHASE_20 ||
										MonoSingleton <TutorialMgr>.instance.phaseNum == T_PHASE_NUM.PHASE_60) {
										InitCharac_StartPos (0);
										// The phase is advanced after placing, so a repeat call no
										// longer sees the same phase value.
										MonoSingleton <TutorialMgr>.instance.phaseNum++;
								} else
										StartCoroutine (SetInitData (0));
				
						} else
								StartCoroutine (SetInitData (0));

				}
		}
}
