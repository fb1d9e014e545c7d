using UnityEngine;
using System.Collections;
using System.Collections.Generic;


using Spine;

public partial class BattleMgr : MonoSingleton<BattleMgr> {


	#region Monster Code1
	/// <summary>
	/// Spine event handler. The track index doubles as the monster slot, so each monster must play
	/// on the track equal to its slot. Events whose name contains "_end" are ignored in both
	/// branches.
	/// </summary>
	void EventMonsCode1(Spine.AnimationState state, int trackIndex, Spine.Event e) {

		int mSelectNum = trackIndex;
		int mTargetNum = monsterAtkTargetNum;
		string mBoneName = null;

		// ---------------------
		// 몬스터 기본 공격
		if (state.GetCurrent(trackIndex).animation.name == "attack_01") {
			// End of attack animation
			if (e.ToString().Contains("_end")) {
				return;
			}
			// Once monsterNormalAtkAniCnt is above 0, events of 100122 return early and start no
			// further attack coroutine.
			if (monsterStatus[mSelectNum].id == "100122" && monsterNormalAtkAniCnt > 0) {				// PGM-1/2/3(드림캐쳐 사이클론) - 일반공격 연사 금지
				return;
			}




	 		// 일반기초 사운드 효과
			if (monsterNormalAtkAniCnt == 0)
			{
				currPlayNum = mSelectNum;
				NormalWeaponSound(true, 1, monsterStatus[mSelectNum].noFx_Audio1);


				// 이벤트 카메라 
				EventCamera(true);


				if (monsterStatus[mSelectNum].monsType == 0)								// 이동형 몬스터 인 경우
				{
					// Moving monsters lunge 0.3 units left. The duration is divided by SPEED, so
					// the lunge shortens at higher battle speed.
					TweenPosition.Begin(monsterObj[mSelectNum], 0.3f/SPEED, new Vector3(monsterObj[mSelectNum].transform.position.x - 0.3f, monsterObj[mSelectNum].transform.position.y, monsterObj[mSelectNum].transform.position.z)).method = UITweener.Method.EaseOut;
				}
	
			}





			if (monsterStatus[mSelectNum].id == "100006" || monsterStatus[mSelectNum].id == "100059" || monsterStatus[mSelectNum].id == "101014")				// MH-2/MT-2/MNY-2 (아군침투어뢰)
			{
				GameObject goWeapon = GameObject.Instantiate (torpedoObj[1]) as GameObject;
				goWeapon.transform.position = monsterObj[mSelectNum].transform.FindChild("Eff").transform.position;
				goWeapon.transform.rotation = Quaternion.Euler(0f, 180f, 0f);
				
				// The tween runs 0.1 s and the object lives 0.16 s, so it sits at the target for
				// about 0.06 s before removal.
				TweenPosition.Begin(goWeapon, 0.1f, new Vector3(characObj[mTargetNum].transform.position.x, characObj[mTargetNum].transform.position.y + 1.05f, -0.5f));
				Destroy(goWeapon, 0.16f);
			}
			else if (monsterStatus[mSelectNum].id == "100028" || monsterStatus[mSelectNum].id == "100029" || monsterStatus[mSelectNum].id == "101012")					// RH-1/2 , RNY-2 (항공미사일 발사대)
			{
				GameObject goWeapon = GameObject.Instantiate (missileObj[1]) as GameObject;
				goWeapon.transform.position = monsterObj[mSelectNum].transform.FindChild("Eff").transform.position;
				goWeapon.transform.rotation = Quaternion.Euler(0f, 180f, 0f);

				TweenPosition.Begin(goWeapon, 0.1f, new Vector3(characObj[mTargetNum].transform.position.x, characObj[mTargetNum].transform.position.y, -0.5f));
				Destroy(goWeapon, 0.16f);
			}
			else if (monsterStatus[mSelectNum].id == "100048" || monsterStatus[mSelectNum].id == "101052")									// MR-1/2(Defense system V) , MRY-2(Defense system final) 
			{
				GameObject goWeapon = GameObject.Instantiate (missileObj[3]) as GameObject;
				goWeapon.transform.position = monsterObj[mSelectNum].transform.FindChild("Eff").transform.position;
				goWeapon.transform.rotation = Quaternion.Euler(0f, 180f, 0f);

				TweenPosition.Begin(goWeapon, 0.1f, new Vector3(characObj[mTargetNum].transform.position.x, characObj[mTargetNum].transform.position.y + 1f, -0.5f));
				Destroy(goWeapon, 0.16f);
			}
			else if (monsterStatus[mSelectNum].id == "100139")			// JR-1(부스터광선공격)
			{
				StartCoroutine(MonsterMoveBoneX(monsterAnim[mSelectNum].skeleton.FindSlot("pl8"), mSelectNum, mTargetNum, 42, 44, 4f, false));
			}

			// 몬스터 기본 공격할 때 스킬 사용 체크
			// 전원 공통 스킬 사용하는 몬스터
			if (monsterStatus[mSelectNum].sameChAtk == false)
			{
				StartCoroutine(MonsterNormalAttack(mSelectNum, mTargetNum, 0f));
			}
			else 
			{
				StartCoroutine(MonsterSameCharacAttack(mSelectNum, 0f));
			}
		}
		// ---------------------
		// 몬스터 스킬 사용
		else if (state.GetCurrent(trackIndex).animation.name == monsterStatus[mSelectNum].aniName[0])
		{
			// End of skill animation
			if (e.ToString().Contains("_end")) {
				return;
			}
			
			GameObject goWeapon;
			
	 		// skillAttackCnt
	 		// 1번 공격일 경우: 스킬공격 변수(skillAtk), 스킬 마지막 공격변수(skillLast)
	 		// 1번 초과 공격일 경우: 스킬공격으로 분리, 마지막 공격(스킬공격-) + 마지막 공격변수(skillLast)
	 		// 스킬 사용 타수
			int mSkillAttackCnt = monsterStatus[mSelectNum].skillAttackCnt;								// EJ-1 영적 타격: 3타, EJ-2 지연투하: 2타
			int mAttackValue = 0;
			
			
			// --------------
			// 회피합주(공격/회피), 몬스터 버프
			// 6타 회피합주(회피 30% 버프), 4타 몬스터 버프(회피 30% 버프 X 8명)
			if (monsterStatus[mSelectNum].id == "100053" ||		// EJ-1 공격대원
			    monsterStatus[mSelectNum].id == "100093")		// PM-1 부스터
			{
				// Hit index at which the buff replaces damage: the last hit (skillAttackCnt - 1)
				// for 100053, the first hit (0) for 100093. Example: skillAttackCnt 6 puts the
				// 100053 buff on index 5.
				int mBuffAtkAniCnt = 0;
				if (monsterStatus[mSelectNum].id == "100053")		// EJ-1 공격대원
				{
					mBuffAtkAniCnt = mSkillAttackCnt - 1;
				}
				else if (monsterStatus[mSelectNum].id == "100093")		// PM-1 부스터
				{
					mBuffAtkAniCnt = 0;
				}
				
				if (monsterSkillAtkAniCnt == mBuffAtkAniCnt)
				{
					if (monsterStatus[mSelectNum].id == "100053")		// EJ-1 공격대원
					{
						// 회피30%버프
						SetMonsterBuff(mSelectNum, monsterObj[mSelectNum].transform.localPosition,	203, 30);
						monsterStatus[mSelectNum].buffAvoidCnt = 1;
						
						// 버프 표시
						SetMonsterBuffStateText("回避 30%", mSelectNum, 0);
					}
					else if (monsterStatus[mSelectNum].id == "100093")		// PM-1 부스터
					{
						// 전체 : 회피30%버프
						for (int mInNum = 0; mInNum < MEMBER_COUNT; mInNum++)
						{
							if (monsterStatus[mInNum].alive == true)
							{
								SetMonsterBuff(mInNum, monsterObj[mInNum].transform.localPosition,	203, 30);
								monsterStatus[mInNum].buffAvoidCnt = 1;
								
								// 버프 표시
								SetMonsterBuffStateText("回避 30%", mInNum, 0);
							}
						}
					}
					
					// 죽은 캐릭은 버프 안에 넣음
					if (characStatus[mTargetNum].alive == true)
					{
					}
					else 
					{
						if (monsterStatus[mSelectNum].id == "100053")		// EJ-1 공격대원
						{
							// 공격 받은 캐릭이 죽었으면 이펙트 재생
							CharacDeadAni(mTargetNum);
							
							// 디버프 사라짐
							OffCharacDeBuff(mTargetNum);
						}
					}
					
					
					// 몬스터 스킬 사용 타수 추가
					monsterSkillAtkAniCnt++;
					
					// 스킬 시작 효과음(연속공격 1회)
					NormalWeaponSound(false, 1, monsterStatus[mSelectNum].skFx_Audio1);
					
					// Returning here skips the damage loop, the sound and the last-hit block
					// below. The buff hit deals no damage and runs no StartInvokeMonsBuff, so for
					// 100053 the last-hit block never runs. The hit counter was already advanced
					// above.
					return;
				}
			}
			// --------------

			


			if (monsterSkillAtkAniCnt == mSkillAttackCnt - 1)		// 스킬 공격 마지막 타인 경우
			{
				// The last hit uses skillLast; every earlier hit uses skillAtk undivided, unlike
				// EventMonsCode3.
				mAttackValue = monsterStatus[mSelectNum].skillLast;
			}
			else 
			{
				mAttackValue = monsterStatus[mSelectNum].skillAtk;
			}


			// 캐릭 음성
			if (characStatus[mTargetNum].alive == true)
			{
				// Voice plays for monsterAtkTargetNum, not the skill target list, on each hit
				// while it is alive.
				MonoSingleton<SysDataMgr>.instance.PlayVoice(characStatus[mTargetNum].id, "007");
			}
	
	
			// 미사일, 어뢰 종류 & 공격 대상 개체수에 따라 생성갯수 다름(최대 8개)
			if (monsterStatus[mSelectNum].id == "100006" || monsterStatus[mSelectNum].id == "101014")		// MH-2 침투어뢰,  MNY-2 착탄어뢰
			{
				// Only counters 0 and 1 fire a torpedo; later hits deal damage without one.
				if (monsterSkillAtkAniCnt < 2)
				{
					goWeapon = GameObject.Instantiate (torpedoObj[1]) as GameObject;
					
					goWeapon.transform.position = monsterObj[mSelectNum].transform.FindChild("Eff").transform.position;
					goWeapon.transform.rotation = Quaternion.Euler(0f, 180f, 0f);
					
					TweenPosition.Begin(goWeapon, 0.1f, new Vector3(characObj[mTargetNum].transform.position.x, characObj[mTargetNum].transform.position.y + 1.05f, -0.5f));
					Destroy(goWeapon, 0.16f);
				}
			}
			else if (monsterStatus[mSelectNum].id == "100059")		// MT-2 착탄어뢰
			{
				goWeapon = GameObject.Instantiate (torpedoObj[1]) as GameObject;
				
				goWeapon.transform.position = monsterObj[mSelectNum].transform.FindChild("Eff").transform.position;
				goWeapon.transform.rotation = Quaternion.Euler(0f, 180f, 0f);
				
				TweenPosition.Begin(goWeapon, 0.1f, new Vector3(characObj[mTargetNum].transform.position.x, characObj[mTargetNum].transform.position.y + 1.05f, -0.5f));
				Destroy(goWeapon, 0.16f);
			}
			else if (monsterStatus[mSelectNum].id == "100028" || monsterStatus[mSelectNum].id == "100029" || monsterStatus[mSelectNum].id == "101012")		// RH-1/2, RNY-2 (항공미사일 발사대)
			{
				goWeapon = GameObject.Instantiate (missileObj[1]) as GameObject;
				
				goWeapon.transform.position = monsterObj[mSelectNum].transform.FindChild("Eff").transform.position;
				goWeapon.transform.rotation = Quaternion.Euler(0f, 180f, 0f);
				
				TweenPosition.Begin(goWeapon, 0.1f, new Vector3(characObj[mTargetNum].transform.position.x, characObj[mTargetNum].transform.position.y, -0.5f));
				Destroy(goWeapon, 0.16f);
			}
			else if (monsterStatus[mSelectNum].id == "100048" || monsterStatus[mSelectNum].id == "101052")		// MR-1/2(Defense system V) , MRY-2(Defense system final)
			{
				goWeapon = GameObject.Instantiate (missileObj[2]) as GameObject;

				goWeapon.transform.position = monsterObj[mSelectNum].transform.FindChild("Eff").transform.position;
				goWeapon.transform.rotation = Quaternion.Euler(0f, 180f, 0f);
				
				TweenPosition.Begin(goWeapon, 0.1f, new Vector3(characObj[mTargetNum].transform.position.x, characObj[mTargetNum].transform.position.y + 1f, -0.5f));
				Destroy(goWeapon, 0.16f);
			}
			else if (monsterStatus[mSelectNum].id == "100104")		// JA-1(항공발광 폭음)
			{
				// torpedo2 is used only on counter 1; counter 0 and every count above 1 use
				// torpedo3.
				if (monsterSkillAtkAniCnt == 1)
				{
					mBoneName = "torpedo2";
				}
				else
				{
					mBoneName = "torpedo3";
				}
				StartCoroutine(MonsterMoveBoneX(monsterAnim[mSelectNum].skeleton.FindSlot(mBoneName), mSelectNum, mTargetNum, 12, 16, 4f, false));
			}
			else if (monsterStatus[mSelectNum].id == "100118")		// EJ-1(영적타격)
			{
				StartCoroutine(MonsterMoveBoneX(monsterAnim[mSelectNum].skeleton.FindSlot("sd"), mSelectNum, mTargetNum, 32, 34, 1f, false));
			}
			else if (monsterStatus[mSelectNum].id == "100131")		// MA-2(20MM 기관총)
			{
				// missile01 on the first hit, missile02 on all later ones.
				if (monsterSkillAtkAniCnt == 0)
				{
					mBoneName = "missile01";
				}
				else
				{
					mBoneName = "missile02";
				}
				StartCoroutine(MonsterMoveBoneX(monsterAnim[mSelectNum].skeleton.FindSlot(mBoneName), mSelectNum, mTargetNum, 12, 16, 4f, false));
			}
			else if (monsterStatus[mSelectNum].id == "100139")			// JR-1(부스터광선공격)
			{
				// mBoneDestroyDelay is a shared field that MonsterMoveBoneX reads only after its
				// frame loop. It must be set before these coroutines start, and a later write from
				// another skill changes the wait of one still running.
				mBoneDestroyDelay = 2f;
				StartCoroutine(MyCharacMoveBoneX(monsterAnim[mSelectNum].skeleton.FindSlot("pl8"), mSelectNum, mTargetNum, 42, 44, 4f, true));
				StartCoroutine(MonsterMoveBoneX(monsterAnim[mSelectNum].skeleton.FindSlot("pl11"), mSelectNum, mTargetNum, 42, 44, 4f, true));
			}
			else if (monsterStatus[mSelectNum].id == "100109" || monsterStatus[mSelectNum].id == "101019")		// NM-1 설원괴수, NMY-2 지옥 설원괴수
			{
				// The flame prefab is placed 0.8 right of the Eff child and is not destroyed here.
				goWeapon = MonoSingleton<CommonFunction>.instance.GetResPrefab("Effect/flame_attack");
				goWeapon.transform.position = new Vector3(monsterObj[mSelectNum].transform.FindChild("Eff").transform.position.x + 0.8f, monsterObj[mSelectNum].transform.FindChild("Eff").transform.position.y, monsterObj[mSelectNum].transform.FindChild("Eff").transform.position.z);
			}
			

			// ---------------
			
			for (int mCnt = 0; mCnt < monsSkillTargetCnt; mCnt++)
			{
				// mTargetNum is overwritten for each target, so later blocks see the last skill
				// target.
				mTargetNum = monsSkillTargetNum[mCnt];
				
				// A roll above the accuracy rate is a miss. The target shows the HUD text, is
				// marked as avoiding and takes no damage. A rate of 100 or more never misses.
				if (NGUITools.RandomRange(0, 100) > GetMonster_AccRate(mSelectNum, mTargetNum))
				{
					SetMyHudTextEff(mTargetNum, mTargetNum, 5, 1, Color.white);
					
					characStatus[mTargetNum].actPattern = ACT_TYPE.AVOID;
					characStatus[mTargetNum].recAvoid = true;
				}
				else 
				{
					MonsterAttackDamage(mSelectNum, mTargetNum, 1, mAttackValue);
					
					// 캐릭 피격
					CharacDamageAni(mTargetNum, 1);
					
					// Skills of more than three hits play the hit effect only when the counter is
					// even (hits 1, 3, 5 counting from one). Damage still lands on every hit.
					if (mSkillAttackCnt > 3)
					{
						// 홀수번만 이펙트 재생
						if (monsterSkillAtkAniCnt%2 == 0)
						{
							// 피격 효과
							NormalAttackEff(characObj[mTargetNum], monsterStatus[mSelectNum].normalEff, mTargetNum, 1);
						}
					}
					else 
					{
						// 피격 효과
						NormalAttackEff(characObj[mTargetNum], monsterStatus[mSelectNum].normalEff, mTargetNum, 1);
					}
				}
			}
			
			currPlayNum = mSelectNum;
			
			// 스킬 시작 효과음(연속공격 1회)
			NormalWeaponSound(false, 1, monsterStatus[mSelectNum].skFx_Audio1);
			
			// 마지막 타에 이벤트 카메라 진동 한번 
			if (monsterSkillAtkAniCnt == mSkillAttackCnt - 1)
			{
				EventCamera(true);
				
				
				for (int mCnt = 0; mCnt < monsSkillTargetCnt; mCnt++)
				{
					mTargetNum = monsSkillTargetNum[mCnt];
				
					// 캐릭 사망 체크 
					if (characStatus[mTargetNum].alive == true)
					{
						// 사망 아니면 음성 출력하지 않음
					}
					else 
					{
						// 공격 받은 캐릭이 죽었으면 이펙트 재생
						CharacDeadAni(mTargetNum);
						
						// 디버프 사라짐
						OffCharacDeBuff(mTargetNum);
					}
				}
					
				// This gets the last skill target, or monsterAtkTargetNum when monsSkillTargetCnt
				// is 0.
				StartInvokeMonsBuff(mSelectNum, mTargetNum);
			}
			
			
			// 몬스터 스킬 사용 타수 추가
			monsterSkillAtkAniCnt++;
		}
	}
	
	/// <summary>
	/// Slides a slot's bone along x for a fixed number of frames, then puts it back. It writes the
	/// bone's setup data (data.boneData), not a posed bone, so the original x is restored at the
	/// end. If the coroutine is stopped before it finishes, the bone stays shifted for every later
	/// play.
	/// </summary>
	private IEnumerator MonsterMoveBoneX(Slot bone, int mActNum, int mTargetNum, int mDis1, int mDis2, float mSpeed, bool mDestroy)
	{
		int mCount = 0;
		int mLimitDis = 0;
		
		float mInitPosX = bone.data.boneData.x;
		float mOrigonPosX = mInitPosX;
		
		// Target slots 0 and 1 run for mDis1 frames; every other slot runs for mDis2.
		if (mTargetNum < 2)
		{
			mLimitDis = mDis1;
		}
		else 
		{
			mLimitDis = mDis2;
		}
		
		// Each frame sets x to the running value, then advances that value by mSpeed*SPEED.
		// Example: mDis1 42, mSpeed 4, SPEED 1 gives a last x of origin + 41 × 4 = origin + 164
		// before the reset.
		while (mCount < mLimitDis)
		{
			// 초기 x축값으로 되돌림 - 밑의 x축값이 계속 더해지는거 방지
			bone.data.boneData.x = mInitPosX;
			
			// x축 + 값
			mInitPosX += mSpeed*SPEED;		// PointMoveSpeed
			
			yield return new WaitForEndOfFrame();
			mCount++;
		}
		
		// 메테오 쏘고 초기화
		if (mDestroy == true)
		{
			// With mDestroy set, the bone is first pushed 100 units back, then held for
			// mBoneDestroyDelay/SPEED seconds before the original x returns.
			bone.data.boneData.x -= 100f;
			// 마지막 뼈대 보이도록 해줌
			yield return new WaitForSeconds(mBoneDestroyDelay/SPEED);
			bone.data.boneData.x = mOrigonPosX;
		}
		else 
		{
			bone.data.boneData.x = mOrigonPosX;
		}
	}



	#endregion
	
	
	
	
	#region Monster Code3
	void EventMonsCode3(Spine.AnimationState state, int trackIndex, Spine.Event e) {

		int mSelectNum = trackIndex;
		int mTargetNum = monsterAtkTargetNum;


		// -------------------
		// 몬스터 기본 공격
		if (state.GetCurrent(trackIndex).animation.name == "attack_01") {
			// End of attack animation
			if (e.ToString().Contains("_end")) {
				return;
			}

	 		// 일반기초 사운드 효과
			if (monsterNormalAtkAniCnt == 0)
			{
				currPlayNum = mSelectNum;
				NormalWeaponSound(true, 1, monsterStatus[mSelectNum].noFx_Audio1);


				// 이벤트 카메라 
				EventCamera(true);




				// 폭격형 몬스터
				if (monsterStatus[mSelectNum].id == "100004" || monsterStatus[mSelectNum].id == "101010")						// MM-2/MNY-2 (로켓폭탄 DU-01/02)
				{
					// weaponObj[0] is a pre-made object reused on every normal attack. It is shown
					// 0.1 right of and 1 above the monster, then tweened over 0.2 s to 2.5 above
					// the target.
					monsterStatus[mSelectNum].weaponObj[0].SetActive(true);
					monsterStatus[mSelectNum].weaponObj[0].transform.localPosition = new Vector3(monsterObj[mSelectNum].transform.localPosition.x+0.1f, monsterObj[mSelectNum].transform.localPosition.y+1f, -0.5f);
					TweenPosition.Begin(monsterStatus[mSelectNum].weaponObj[0], 0.2f, new Vector3(characObj[mTargetNum].transform.localPosition.x, characObj[mTargetNum].transform.localPosition.y + 2.5f, -0.5f));
					StartCoroutine(monsterStatus[mSelectNum].weaponObj[0].transform.FindChild("Bomb").GetComponent<Eff_DropBomb>().EffDropBomb());
					
					// 단순히 폭탄 투하 떨어지는 곳 보여주기용
					bombDropTrans = characObj[mTargetNum].transform;
					
					// 공대지 미사일 투하 연출
					StartCoroutine(DropAircraftMissile(monsterStatus[mSelectNum].weaponObj[0]));

					// 몬스터 기본 공격할 때 스킬 사용 체크
					if (monsterStatus[mSelectNum].sameChAtk == false)
					{
						// The 0.2 s delay matches the 0.2 s drop tween. Returning keeps the common
						// block below from starting the attack coroutine a second time.
						StartCoroutine(MonsterNormalAttack(mSelectNum, mTargetNum, 0.2f));
						return;
					}
				}
				else 
				{
					// 몬스터 기본 공격할 때 스킬 사용 체크
					if (monsterStatus[mSelectNum].sameChAtk == false)
					{
						StartCoroutine(MonsterNormalAttack(mSelectNum, mTargetNum, 0f));
						return;
					}
				}
			}

			// 전원 공통 스킬 사용하는 몬스터
			if (monsterStatus[mSelectNum].sameChAtk == false)
			{
				StartCoroutine(MonsterNormalAttack(mSelectNum, mTargetNum, 0f));
			}
			else
			{
				// Reached on the first event only when sameChAtk is true, and on every later
				// event. The same-character attack waits 0.3 s here.
				StartCoroutine(MonsterSameCharacAttack(mSelectNum, 0.3f));
			}
		}
		// -------------------
		// 몬스터 스킬 사용
		else if (state.GetCurrent(trackIndex).animation.name == monsterStatus[mSelectNum].aniName[0])
		{
			// End of skill animation
			if (e.ToString().Contains("_end")) {
				return;
			}
			
			
			float[] mF = {-0.2f, 0f, 0.2f};
			
			currPlayNum = mSelectNum;
			
	 		// skillAttackCnt
	 		// 1번 공격일 경우: 스킬공격 변수(skillAtk), 스킬 마지막 공격변수(skillLast)
	 		// 1번 초과 공격일 경우: 스킬공격으로 분리, 마지막 공격(스킬공격-) + 마지막 공격변수(skillLast)
	 		// 스킬 사용 타수
			int mSkillAttackCnt = monsterStatus[mSelectNum].skillAttackCnt;								// EJ-1 영적 타격: 3타, EJ-2 지연투하: 2타
			int mAttackValue = 0;
			
			// 마지막 데미지는 나누지 않음(12-14타에 지연투하가 동시에 시전됨)
			if (monsterSkillAtkAniCnt < mSkillAttackCnt - 1)
			{
				// Integer division truncates: skillAtk 100 over 3 hits gives 33 for each early
				// hit, and the last hit takes skillLast, not the remainder. This branch needs the
				// counter below skillAttackCnt - 1, so with a non-negative counter skillAttackCnt
				// is at least 2 and the divisor is never 0.
				mAttackValue = monsterStatus[mSelectNum].skillAtk/mSkillAttackCnt;
			}
			else 
			{
				mAttackValue = monsterStatus[mSelectNum].skillLast;
			}
			
			
			
			
			
			
			
			// PM-2(지연투하)
			{
				// 스킬 시작 효과음(연속공격 1회)
				NormalWeaponSound(false, 1, monsterStatus[mSelectNum].skFx_Audio1);
				
				// weaponObj is indexed by the hit counter, so it needs at least skillAttackCnt
				// entries; each hit drops its own object.
				monsterStatus[mSelectNum].weaponObj[monsterSkillAtkAniCnt].SetActive(true);
				monsterStatus[mSelectNum].weaponObj[monsterSkillAtkAniCnt].transform.localPosition = new Vector3(monsterObj[mSelectNum].transform.localPosition.x+mF[NGUITools.RandomRange(0, 2)], monsterObj[mSelectNum].transform.localPosition.y+1f, -0.5f);
				// Aims at the stored origin position of the slot from FindTargetFighterBomb, not
				// at characObj's current transform. bombDropTrans below still follows mTargetNum.
				TweenPosition.Begin(monsterStatus[mSelectNum].weaponObj[monsterSkillAtkAniCnt], 0.2f, new Vector3(v3OriginCharac[FindTargetFighterBomb(1, mSelectNum)].x, v3OriginCharac[FindTargetFighterBomb(1, mSelectNum)].y + 2.5f, -0.5f));
				StartCoroutine(monsterStatus[mSelectNum].weaponObj[monsterSkillAtkAniCnt].transform.FindChild("Bomb").GetComponent<Eff_DropBomb>().EffDropBomb());
				
				// 단순히 폭탄 투하 떨어지는 곳 보여주기용
				bombDropTrans = characObj[mTargetNum].transform;
				
				// 공대지 미사일 투하 연출
				StartCoroutine(DropAircraftMissile(monsterStatus[mSelectNum].weaponObj[monsterSkillAtkAniCnt]));
				
				
				for (int mCnt = 0; mCnt < monsSkillTargetCnt; mCnt++)
				{
					mTargetNum = monsSkillTargetNum[mCnt];
					
					if (NGUITools.RandomRange(0, 100) > GetMonster_AccRate(mSelectNum, mTargetNum))
					{
						SetMyHudTextEff(mTargetNum, mTargetNum, 5, 1, Color.white);
						
						characStatus[mTargetNum].actPattern = ACT_TYPE.AVOID;
						characStatus[mTargetNum].recAvoid = true;
					}
					else 
					{
						MonsterAttackDamage(mSelectNum, mTargetNum, 1, mAttackValue);
						
						// 캐릭 피격
						CharacDamageAni(mTargetNum, 1);
						
						// 피격 효과
						NormalAttackEff(characObj[mTargetNum], monsterStatus[mSelectNum].normalEff, mTargetNum, 1);
					}
				}
				
				
				
				// Death cleanup runs only after the last hit, even if a target died on an earlier
				// one.
				if (monsterSkillAtkAniCnt == mSkillAttackCnt - 1)
				{
					// 캐릭 사망 체크 
					for (int mCnt = 0; mCnt < monsSkillTargetCnt; mCnt++)
					{
						mTargetNum = monsSkillTargetNum[mCnt];

						if (characStatus[mTargetNum].alive == true)
						{
							// 사망 아니면 음성 출력하지 않음
						}
						else 
						{
							// 공격 받은 캐릭이 죽었으면 이펙트 재생
							CharacDeadAni(mTargetNum);
							
							// 디버프 사라짐
							OffCharacDeBuff(mTargetNum);
						}
					}
				}
			}
			
			
			
			
			
			
			// 몬스터 스킬 사용 타수 추가
			monsterSkillAtkAniCnt++;
		}
	}

	#endregion
	
	
	
	
	
	#region Monster Code4
	/// <summary>
	/// Skill events match aniName[1] here, not aniName[0], and are handed to SkillMonsterMachineGun
	/// with the event itself.
	/// </summary>
	void EventMonsCode4(Spine.AnimationState state, int trackIndex, Spine.Event e) {

		int mSelectNum = trackIndex;
		int mTargetNum = monsterAtkTargetNum;
		


		// -------------------
		// 몬스터 기본 공격
		if (state.GetCurrent(trackIndex).animation.name == "attack_01") {
			// End of attack animation
			if (e.ToString().Contains("_end")) {
				return;
			}


	 		// 일반기초 사운드 효과
			if (monsterNormalAtkAniCnt == 0)
			{
				currPlayNum = mSelectNum;
				NormalWeaponSound(true, 1, monsterStatus[mSelectNum].noFx_Audio1);


				// 이벤트 카메라 
				EventCamera(true);




				if (monsterStatus[mSelectNum].monsType == 0)								// 이동형 몬스터 인 경우
				{
					TweenPosition.Begin(monsterObj[mSelectNum], 0.3f/SPEED, new Vector3(monsterObj[mSelectNum].transform.position.x - 0.3f, monsterObj[mSelectNum].transform.position.y, monsterObj[mSelectNum].transform.position.z)).method = UITweener.Method.EaseOut;
				}
				


			}


			// 몬스터 기본 공격할 때 스킬 사용 체크
			// 전원 공통 스킬 사용하는 몬스터
			if (monsterStatus[mSelectNum].sameChAtk == false)
			{
				StartCoroutine(MonsterNormalAttack(mSelectNum, mTargetNum, 0.1f));
			}
			else 
			{
				StartCoroutine(MonsterSameCharacAttack(mSelectNum, 0.1f));
			}
		}
		// -------------------
		// 몬스터 스킬 사용
		else if (state.GetCurrent(trackIndex).animation.name == monsterStatus[mSelectNum].aniName[1])
		{
			// End of skill animation
			if (e.ToString().Contains("_end")) {
				return;
			}


			SkillMonsterMachineGun(e, mSelectNum, mTargetNum);
		}
	}

	#endregion
	
	
	
	#region Monster Code5
	/// <summary>
	/// Same flow as EventMonsCode4, including the 0.1 s attack delays.
	/// </summary>
	void EventMonsCode5(Spine.AnimationState state, int trackIndex, Spine.Event e) {

		int mSelectNum = trackIndex;
		int mTargetNum = monsterAtkTargetNum;
		


		// -------------------
		// 몬스터 기본 공격
		if (state.GetCurrent(trackIndex).animation.name == "attack_01") {
			// End of attack animation
			if (e.ToString().Contains("_end")) {
				return;
			}


	 		// 일반기초 사운드 효과
			if (monsterNormalAtkAniCnt == 0)
			{
				currPlayNum = mSelectNum;
				NormalWeaponSound(true, 1, monsterStatus[mSelectNum].noFx_Audio1);


				// 이벤트 카메라 
				EventCamera(true);




				if (monsterStatus[mSelectNum].monsType == 0)								// 이동형 몬스터 인 경우
				{
					TweenPosition.Begin(monsterObj[mSelectNum], 0.3f/SPEED, new Vector3(monsterObj[mSelectNum].transform.position.x - 0.3f, monsterObj[mSelectNum].transform.position.y, monsterObj[mSelectNum].transform.position.z)).method = UITweener.Method.EaseOut;
				}
				

			}



			// 몬스터 기본 공격할 때 스킬 사용 체크
			// 전원 공통 스킬 사용하는 몬스터
			if (monsterStatus[mSelectNum].sameChAtk == false)
			{
				StartCoroutine(MonsterNormalAttack(mSelectNum, mTargetNum, 0.1f));
			}
			else 
			{
				StartCoroutine(MonsterSameCharacAttack(mSelectNum, 0.1f));
			}

		}
		// -------------------
		// 몬스터 스킬 사용
		else if (state.GetCurrent(trackIndex).animation.name == monsterStatus[mSelectNum].aniName[1])
		{
			// End of skill animation
			if (e.ToString().Contains("_end")) {
				return;
			}


			SkillMonsterMachineGun(e, mSelectNum, mTargetNum);
		}
	}

	#endregion





	#region Monster Code6
	void EventMonsCode6(Spine.AnimationState state, int trackIndex, Spine.Event e) {

		int mSelectNum = trackIndex;
		int mTargetNum = monsterAtkTargetNum;
		


		// -------------------
		// 몬스터 기본 공격
		if (state.GetCurrent(trackIndex).animation.name == "attack_01") {
			// End of attack animation
			if (e.ToString().Contains("_end")) {
				return;
			}

	 		// 일반기초 사운드 효과
			if (monsterNormalAtkAniCnt == 0)
			{
				currPlayNum = mSelectNum;
				NormalWeaponSound(true, 1, monsterStatus[mSelectNum].noFx_Audio1);


				// 이벤트 카메라 
				EventCamera(true);




				GameObject goWeapon = GameObject.Instantiate (missileObj[0]) as GameObject;
				goWeapon.transform.position = monsterObj[mSelectNum].transform.FindChild("Eff").transform.position;
				goWeapon.transform.rotation = Quaternion.Euler(0f, 180f, 0f);

				TweenPosition.Begin(goWeapon, 0.1f, new Vector3(characObj[mTargetNum].transform.position.x, characObj[mTargetNum].transform.position.y + 1.05f, -0.5f));
				// Destroyed at 0.1 s, the tween length, so the missile is removed as it arrives.
				Destroy(goWeapon, 0.1f);
			}




			// 몬스터 기본 공격할 때 스킬 사용 체크
			// 전원 공통 스킬 사용하는 몬스터
			if (monsterStatus[mSelectNum].sameChAtk == false)
			{
				StartCoroutine(MonsterNormalAttack(mSelectNum, mTargetNum, 0.1f));
			}
			else 
			{
				StartCoroutine(MonsterSameCharacAttack(mSelectNum, 0.1f));
			}
		}
		// -------------------
		// 몬스터 스킬 사용
		else if (state.GetCurrent(trackIndex).animation.name == monsterStatus[mSelectNum].aniName[0])
		{
			// End of skill animation
			if (e.ToString().Contains("_end")) {
				return;
			}




			GameObject goWeapon = null;

	 		// skillAttackCnt
	 		// 1번 공격일 경우: 스킬공격 변수(skillAtk), 스킬 마지막 공격변수(skillLast)
	 		// 1번 초과 공격일 경우: 스킬공격으로 분리, 마지막 공격(스킬공격-) + 마지막 공격변수(skillLast)
	 		// 스킬 사용 타수
			int mSkillAttackCnt = monsterStatus[mSelectNum].skillAttackCnt;				// MD-1, MDY-1 스팅어 드론: 4타, MDY-2: 3타

			// Every hit deals the full skillAtk to the one target with no accuracy roll; skillLast
			// is not used.
			MonsterAttackDamage(mSelectNum, mTargetNum, 1, monsterStatus[mSelectNum].skillAtk);



			// 캐릭 음성
			if (characStatus[mTargetNum].alive == true)
			{
				MonoSingleton<SysDataMgr>.instance.PlayVoice(characStatus[mTargetNum].id, "007");
			}



			// MD-1, MDY-1 스팅어 드론
			if (monsterSkillAtkAniCnt < 3)
			{
				goWeapon = GameObject.Instantiate (missileObj[0]) as GameObject;

				goWeapon.transform.position = monsterObj[mSelectNum].transform.FindChild("Eff").transform.position;
				goWeapon.transform.rotation = Quaternion.Euler(0f, 180f, 0f);

				TweenPosition.Begin(goWeapon, 0.1f, new Vector3(characObj[mTargetNum].transform.position.x, characObj[mTargetNum].transform.position.y + 1.05f, -0.5f));
				Destroy(goWeapon, 0.1f);
			}
			// MDY-2 폭발 드론
			else if (monsterSkillAtkAniCnt == 3)
			{
				goWeapon = GameObject.Instantiate (torpedoObj[0]) as GameObject;
				
				goWeapon.transform.position = monsterObj[mSelectNum].transform.FindChild("Eff").transform.position;
				goWeapon.transform.rotation = Quaternion.Euler(0f, 180f, 0f);
				
				TweenPosition.Begin(goWeapon, 0.1f, new Vector3(characObj[mTargetNum].transform.position.x, characObj[mTargetNum].transform.position.y + 1.05f, -0.5f));
				Destroy(goWeapon, 0.1f);
			}



			// 피격 효과
			CharacDamageAni(mTargetNum, 1);
			NormalAttackEff(characObj[mTargetNum], monsterStatus[mSelectNum].normalEff, mTargetNum, 1);

			

			currPlayNum = mSelectNum;

			// 스킬 시작 효과음(연속공격 1회)
			NormalWeaponSound(false, 1, monsterStatus[mSelectNum].skFx_Audio1);


			// 마지막 타에 이벤트 카메라 진동 한번 
			if (monsterSkillAtkAniCnt == mSkillAttackCnt - 1)
			{
				EventCamera(true);


				// 캐릭 사망 체크 
				if (characStatus[mTargetNum].alive == true)
				{
					MonoSingleton<SysDataMgr>.instance.PlayVoice(characStatus[mTargetNum].id, "007");
				}
				else 
				{
					// Voice code "010" on death here, "007" otherwise. CharacDeadAni runs, but
					// OffCharacDeBuff does not.
					MonoSingleton<SysDataMgr>.instance.PlayVoice(characStatus[mTargetNum].id, "010");

					// 공격 받은 캐릭이 죽었으면 이펙트 재생
					CharacDeadAni(mTargetNum);
				}


				StartInvokeMonsBuff(mSelectNum, mTargetNum);
			}
			

			// 몬스터 스킬 사용 타수 추가
			monsterSkillAtkAniCnt++;
		}
	}
	#endregion
	
	
	#region Monster Code7
	/// <summary>
	/// Support handler. The target is a living monster from FindTargetMonsterAlive, and the normal
	/// attack buffs it instead of damaging a character.
	/// </summary>
	void EventMonsCode7(Spine.AnimationState state, int trackIndex, Spine.Event e) {

		int mSelectNum = trackIndex;
		int mTargetNum = FindTargetMonsterAlive(mSelectNum);
		float mAvoidHealPer = 0f;
		
		int mBuffCode = 0;


		// -------------------
		// 몬스터 기본 공격
		if (state.GetCurrent(trackIndex).animation.name == "attack_01")
		{
			// End of attack animation
			if (e.ToString().Contains("_end")) {
				return;
			}




			if (monsterStatus[mSelectNum].id == "100018")						// MP-2 타공대원
			{
				mBuffCode = 206;						// 회피 15% 회복 버프
				// Code 206 carries an HP amount: fullHp 2000 × 0.15 gives 300. The int cast at
				// SetMonsterBuff truncates, so 1234 × 0.1 = 123.4 becomes 123. Code 203 carries a
				// plain percentage (15).
				mAvoidHealPer = monsterStatus[mTargetNum].fullHp * 0.15f;
			}
			else if (monsterStatus[mSelectNum].id == "100019" || monsterStatus[mSelectNum].id == "101054")						// MP-3/MPY-3 스킬 차단형
			{
				mBuffCode = 203;						// 회피 15% 버프
				mAvoidHealPer = 15f;
			}
			else if (monsterStatus[mSelectNum].id == "100119")					// GH-1 N형 지원대원(회피회복)
			{
				mBuffCode = 206;						// 회피 10% 회복 버프
				mAvoidHealPer = monsterStatus[mTargetNum].fullHp * 0.1f;
			}
			else if (monsterStatus[mSelectNum].id == "100138")					// JN-1 N형 지원대원(회피회복X체력)
			{
				mBuffCode = 206;						// 회피 10% 회복 버프
				mAvoidHealPer = monsterStatus[mTargetNum].fullHp * 0.1f;
			}


			
			
			// 효과음(연속 공격시 공격당 한번)
			NormalWeaponSound(true, 1, monsterStatus[mSelectNum].noFx_Audio1);
			
			
			
			SetMonsterBuff(mTargetNum, monsterObj[mTargetNum].transform.localPosition,	mBuffCode, (int)mAvoidHealPer);		// 격앙
			
			// 몬스터 스킬게이지 증가
			monsterStatus[mSelectNum].skillGage += 15;
			if (monsterStatus[mSelectNum].skillGage >= 100)			// 100% 최대치
			{
				monsterStatus[mSelectNum].skillGage = 100;
			}
		}
		// -------------------
		// 몬스터 스킬 사용
		else if (state.GetCurrent(trackIndex).animation.name == monsterStatus[mSelectNum].aniName[0])
		{
			// End of skill animation
			if (e.ToString().Contains("_end")) {
				return;
			}
			
			int mSkillAttackCnt = monsterStatus[mSelectNum].skillAttackCnt;
			
			
			
			if (monsterStatus[mSelectNum].id == "100018")						// MP-1 타공대원
			{
				if (monsterSkillAtkAniCnt == 0)
				{
					// 효과음(연속 공격시 공격당 한번, 1회는 시작용)
					NormalWeaponSound(false, 1, monsterStatus[mSelectNum].skFx_Audio1);
				}
				else if (monsterSkillAtkAniCnt == mSkillAttackCnt - 1)
				{
					// 효과음(연속 공격시 공격당 한번, 1회는 시작용)
					NormalWeaponSound(false, 1, monsterStatus[mSelectNum].skFx_Audio2);
				}
			}
			else if (monsterStatus[mSelectNum].id == "100019" || monsterStatus[mSelectNum].id == "101054")						// MP-3/MPY-3 스킬 차단형
			{
				// 효과음(연속 공격시 공격당 한번, 1회는 시작용)
				NormalWeaponSound(false, 1, monsterStatus[mSelectNum].skFx_Audio2);
			}
			else if (monsterStatus[mSelectNum].id == "100119")					// GH-2 N형 지원대원(회피회복)
			{
				if (monsterSkillAtkAniCnt == mSkillAttackCnt - 1)
				{
					// 효과음(연속 공격시 공격당 한번, 1회는 시작용)
					NormalWeaponSound(false, 1, monsterStatus[mSelectNum].skFx_Audio2);
				}
				else 
				{
					// 효과음(연속 공격시 공격당 한번, 1회는 시작용)
					NormalWeaponSound(false, 1, monsterStatus[mSelectNum].skFx_Audio1);
				}
			}
			else if (monsterStatus[mSelectNum].id == "100138")					// JN-2 N형 지원대원(회피회복X체력)
			{
				// 효과음(연속 공격시 공격당 한번, 1회는 시작용)
				if (monsterSkillAtkAniCnt == 1)
				{
					NormalWeaponSound(false, 1, monsterStatus[mSelectNum].skFx_Audio1);
				}
			}

			
			
			// JN-2 N형 지원대원(회피5%)
			if (monsterSkillAtkAniCnt == 0 && monsterStatus[mSelectNum].id == "100138")
			{
				// On counter 0, 100138 gives code 202 with value 10 to every living monster, the
				// caster included.
				for (int mBuffNum = 0; mBuffNum < MEMBER_COUNT; mBuffNum++)
				{
					if (monsterStatus[mBuffNum].alive == true)
					{
						SetMonsterBuff(mBuffNum, monsterObj[mBuffNum].transform.localPosition, 202, 10);		// 회피 5% 버프
					}
				}
			}
			
			
			
			
			// 스킬 범위 타격
			if (monsterSkillAtkAniCnt == mSkillAttackCnt - 1)
			{
				if (monsterStatus[mSelectNum].id == "100019" || monsterStatus[mSelectNum].id == "101054")				// MP-3/MPY-3 스킬 차단형
				{
					for (int mInNum = 0; mInNum < MEMBER_COUNT; mInNum++)
					{
						// 죽은 사람에게 버프 X
						if (monsterStatus[mInNum].alive == true)
						{
							mBuffCode = 203;						// 회피 15% 버프
							mAvoidHealPer = 15f;
							
							SetMonsterBuff(mInNum, monsterObj[mInNum].transform.localPosition, mBuffCode, (int)mAvoidHealPer);						// 회피 15% 버프
						}
					}
				}
				else 
				{
					for (int mInNum = 0; mInNum < MEMBER_COUNT; mInNum++)
					{
						// 죽은 사람, 복구 불가 몬스터에게 버프 X
						if (monsterStatus[mInNum].alive == true && monsterStatus[mInNum].repair_no == false)
						{
							
							// The amount is recomputed for each receiver from its own fullHp.
							if (monsterStatus[mSelectNum].id == "100018")						// MP-1 타공대원
							{
								mBuffCode = 206;						// 회피 15% 회복 버프
								mAvoidHealPer = monsterStatus[mInNum].fullHp * 0.15f;
							}
							else if (monsterStatus[mSelectNum].id == "100119")					// GH-1 N형 지원대원(회피회복)
							{
								mBuffCode = 206;						// 회피 10% 회복 버프
								mAvoidHealPer = monsterStatus[mInNum].fullHp * 0.1f;
							}
							else if (monsterStatus[mSelectNum].id == "100138")					// JN-1 N형 지원대원(회피회복X체력)
							{
								mBuffCode = 206;						// 회피 10% 회복 버프
								mAvoidHealPer = monsterStatus[mInNum].fullHp * 0.1f;
							}
							
							SetMonsterBuff(mInNum, monsterObj[mInNum].transform.localPosition, mBuffCode, (int)mAvoidHealPer);
						}
					}
				}
				
				
				EventCamera(true);
			}


			// 몬스터 스킬 사용 타수 추가
			monsterSkillAtkAniCnt++;
		}

	}
	#endregion
	
	
	
	#region Monster Code9
	void EventMonsCode9(Spine.AnimationState state, int trackIndex, Spine.Event e) {

		int mSelectNum = trackIndex;
		int mTargetNum = monsterAtkTargetNum;

		Vector3 missilePos = Vector3.zero;

		// A new array is made on every event. Only the first three slots are ever filled, and only
		// on the first normal attack event.
		GameObject[] mMissileSkillObj = new GameObject[10];			// 미사일 스킬 오브젝트 10[최대 공격개수]




		// -------------------
		// 몬스터 기본 공격
		if (state.GetCurrent(trackIndex).animation.name == "attack_01") {
			// End of attack animation
			if (e.ToString().Contains("_end")) {
				return;
			}
			
			
			
	 		// 일반기초 사운드 효과
			if (monsterNormalAtkAniCnt == 0)
			{
				missilePos = monsterObj[mSelectNum].transform.FindChild("Eff").position;
				
				
				// All three missiles start from the same Eff point and tween to the same spot 1
				// above the target.
				for (int mMCnt = 0; mMCnt < 3; mMCnt++)
				{
					mMissileSkillObj[mMCnt] = GameObject.Instantiate (missileObj[2]) as GameObject;
					mMissileSkillObj[mMCnt].transform.position = missilePos;
				}
				
				
				currPlayNum = mSelectNum;
				NormalWeaponSound(true, 1, monsterStatus[mSelectNum].noFx_Audio1);
				
				// 이벤트 카메라 
				EventCamera(true);


				for (int mMCnt = 0; mMCnt < 3; mMCnt++)
				{
					TweenPosition.Begin(mMissileSkillObj[mMCnt], 0.1f, new Vector3(characObj[mTargetNum].transform.position.x, characObj[mTargetNum].transform.position.y + 1f, -0.5f));
					Destroy(mMissileSkillObj[mMCnt], 0.1f);
				}
			}
			

			// 몬스터 기본 공격할 때 스킬 사용 체크
			StartCoroutine(MonsterNormalAttack(mSelectNum, mTargetNum, 0.1f));


		}
		// -------------------
		// 몬스터 스킬 사용
		else if (state.GetCurrent(trackIndex).animation.name == "skill_01")
		{
			// End of skill animation
			if (e.ToString().Contains("_end")) {
				return;
			}
			
			
			SkillMonsterMachineGun(e, mSelectNum, mTargetNum);
		}
	}
	#endregion
}
