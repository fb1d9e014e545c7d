/*
 * Turns Spine animation events on each party member's track into battle effects: projectiles,
 * sounds, camera calls, damage, buffs and gauge changes, with one handler per character code. The
 * track index is the party slot, and the handler branches on the animation currently playing on
 * that track: "attack_01" for a normal attack, or a skill name taken from that character's
 * aniName. Events whose text contains "_end" are ignored everywhere. Normal attacks do their
 * one-time setup while the shared characNormalAtkAniCnt is zero and otherwise hand off to the
 * CharacterNormalAttack coroutine. Skill events share characSkillAtkAniCnt as a hit index: each
 * event deals one hit to every target in mySkillTargetNum, and the event whose index equals
 * skillAttackCnt - 1 also settles bonus damage, monster deaths and buffs. MyCharacMoveBoneX and
 * DropAircraftMissile are coroutines that fake projectiles by sliding a Spine bone or hiding an
 * aircraft object after a delay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Spine;

public partial class BattleMgr : MonoSingleton<BattleMgr> 
{
    /// <summary>
    /// Event handler for characters that fire torpedoes, missiles or bone projectiles; the hit
    /// counters it reads and advances are fields shared with the other handlers, so only one skill
    /// can be tracked at a time.
    /// </summary>
    private void EventChCode1(Spine.AnimationState state, int trackIndex, Spine.Event e)
    {
        // The track index doubles as the party slot, so each member's skeleton must play on the
        // track whose number matches its slot.
        int myNum = trackIndex;
        // Single default target; the skill path overwrites it inside its target loops, so after
        // those loops it holds the last entry of mySkillTargetNum.
        int targetNum = characAtkTargetNum;

        int atkCnt = 0;
        // Only read by the 100104 and 100131 branches, which choose which slot to fly.
        string boneName = null; ;

        if (state.GetCurrent(trackIndex ).animation.name == "attack_01")
        {
            // Spine end markers carry no hit, so they must not start another attack.
            if (e.ToString().Contains("_end"))
                return;

            // Character 100122 reacts only while the normal-attack counter is still zero; later
            // events return before CharacterNormalAttack is started.
            if(characStatus[myNum].id == "100122" && characNormalAtkAniCnt > 0)
                return;

            // One-time setup for the volley: sound, camera and a small forward lunge.
            if (characNormalAtkAniCnt == 0)
            {
                currPlayNum = myNum;
                NormalWeaponSound(true, 0,characStatus[myNum].noFx_Audio1);
                EventCamera(false);
                // Lunge of 0.3 world units along x; the time shrinks as SPEED grows, e.g. SPEED 2
                // gives 0.15 s.
                TweenPosition.Begin(characObj[myNum], 0.3f / SPEED, new Vector3(characObj[myNum].transform.position.x + 0.3f, characObj[myNum].transform.position.y, characObj[myNum].transform.position.z)).method = UITweener.Method.EaseOut;
            }

            // Each projectile spawns at the character's "Eff" child, flies to the monster in 0.1 s
            // and is destroyed at 0.16 s, so it is still alive a moment after it lands.
            if (characStatus[myNum].id == "100006" || characStatus[myNum].id == "100059" ||
                characStatus[myNum].id == "101014")
            {
                GameObject torpedoo1 = (GameObject)Instantiate(torpedoObj[1]);
                torpedoo1.transform.position = characObj[myNum].transform.FindChild("Eff").transform.position;
                TweenPosition.Begin(torpedoo1, 0.1f, new Vector3(monsterObj[targetNum].transform.position.x, monsterObj[targetNum].transform.position.y + 1.05f, -0.5f));
                Destroy(torpedoo1, 0.16f);
            }
            else if (characStatus[myNum].id == "100028" || characStatus[myNum].id == "100029" || characStatus[myNum].id == "101012")
            {
                GameObject missile = (GameObject)Instantiate(missileObj[1]);
                missile.transform.position = characObj[myNum].transform.FindChild("Eff").transform.position;
                TweenPosition.Begin(missile, 0.1f, new Vector3(monsterObj[targetNum].transform.position.x, monsterObj[targetNum].transform.position.y, -0.5f));
                Destroy(missile, 0.16f);
            }
            else if (characStatus[myNum].id == "100048" || characStatus[myNum].id == "101052")
            {
                // The normal attack of this group uses missileObj[3], while its skill branch uses
                // missileObj[2].
                GameObject hierasaur = (GameObject)Instantiate(missileObj[3]);
                hierasaur.transform.position = characObj[myNum].transform.FindChild("Eff").transform.position;
                TweenPosition.Begin(hierasaur, 0.1f, new Vector3(monsterObj[targetNum].transform.position.x, monsterObj[targetNum].transform.position.y + 1.0f, -0.5f));
                Destroy(hierasaur, 0.16f);
            }
            else if (characStatus[myNum].id == "100139")
            {
                // Character 100139 flies slot "pl8" instead of spawning an object; the last flag
                // is false, so the bone returns to its start as soon as the move ends.
                StartCoroutine(MyCharacMoveBoneX(characAnim[myNum].skeleton.FindSlot("pl8"),
                    myNum, targetNum, 42, 44, 4f, false));
            }
            // Started on every non-end event, not only the first, with no delay.
            StartCoroutine(CharacterNormalAttack(myNum, targetNum, 0f));
        }
        else if (state.GetCurrent(trackIndex).animation.name == characStatus[myNum].aniName[0])
        {
            if (e.ToString().Contains("_end"))
                return;

            // Damage value handed to CharacAttackDamage for this hit.
            int calc = 0; 

            atkCnt = characStatus[myNum].skillAttackCnt;

            // Characters 100053 and 100093 spend one skill event on an evasion buff instead of a
            // hit: 100053 on its last event (from = atkCnt - 1) and 100093 on its first (from =
            // 0). With atkCnt 4, 100053 buffs on event 3 and 100093 on event 0.
            if (characStatus[myNum].id == "100053" || characStatus[myNum].id == "100093")
            {
                int from = 0;

                if (characStatus[myNum].id == "100053")
                    from = atkCnt -1;

                if (characSkillAtkAniCnt == from)
                {
                    if (characStatus[myNum].id == "100053")
                    {
                        // Self buff with code 203 and value 30; buffAvoidCnt is set to 1 and the
                        // matching state text is shown.
                        SetCharacterBuff(myNum, characObj[myNum].transform.localPosition, 203, 30);
                        characStatus[myNum].buffAvoidCnt = 1;
                        SetCharacBuffStateText("回避 30%", myNum, 0);  
                    }
                    else
                    {
                        // Character 100093 applies the same buff to every living member in slots 0
                        // to MEMBER_COUNT - 1.
                        for (int i = 0; i < MEMBER_COUNT; i++)
                        {
                            if (characStatus[i].alive)
                            {
                                SetCharacterBuff(i, characObj[i].transform.localPosition, 203, 30);
                                characStatus[i].buffAvoidCnt = 1;
                                SetCharacBuffStateText("回避 30%", i, 0); 
                            }
                        }                      
                    }

                    // For 100053 the buff event is also the last event, and the return below skips
                    // the usual last-hit block, so the target's hit-or-death is resolved here.
                    if (characStatus[myNum].id == "100053")
                        MonsterHitOrDead(myNum, targetNum);
                    // The counter still advances, so the later events keep their indexes.
                    characSkillAtkAniCnt++;
                    NormalWeaponSound(false, 0, characStatus[myNum].skFx_Audio1);
                    return;
                } 
            }

            // The last event uses skillLast and every other event uses skillAtk; with atkCnt 3,
            // events 0 and 1 use skillAtk and event 2 uses skillLast.
            if (characSkillAtkAniCnt == atkCnt - 1)
                calc = characStatus[myNum].skillLast;
            else
                calc = characStatus[myNum].skillAtk;
            MonsterHit_Voice(targetNum);
            if (characStatus[myNum].id == "100006" || characStatus[myNum].id == "101014")
            {
                // Only the first two skill events of these characters show a torpedo; later hits
                // still deal damage.
                if (characSkillAtkAniCnt < 2)
                {
                    GameObject torpedoo1 = (GameObject)Instantiate(torpedoObj[1]);
                    torpedoo1.transform.position = characObj[myNum].transform.FindChild("Eff").transform.position;
                    TweenPosition.Begin(torpedoo1, 0.1f, new Vector3(monsterObj[targetNum].transform.position.x, monsterObj[targetNum].transform.position.y + 1.05f, -0.5f));
                    Destroy(torpedoo1, 0.16f);
                }
            }
            else if (characStatus[myNum].id == "100059") // midway
            {
                GameObject torpedoo1 = (GameObject)Instantiate(torpedoObj[1]);
                torpedoo1.transform.position = characObj[myNum].transform.FindChild("Eff").transform.position;
                TweenPosition.Begin(torpedoo1, 0.1f, new Vector3(monsterObj[targetNum].transform.position.x,
                                            monsterObj[targetNum].transform.position.y + 1.05f, -0.5f));
                Destroy(torpedoo1, 0.16f);
            }
            else if (characStatus[myNum].id == "100028" || characStatus[myNum].id == "100029" || characStatus[myNum].id == "101012")
            {
                GameObject missile = (GameObject)Instantiate(missileObj[1]);
                missile.transform.position = characObj[myNum].transform.FindChild("Eff").transform.position;
                TweenPosition.Begin(missile, 0.1f, new Vector3(monsterObj[targetNum].transform.position.x, monsterObj[targetNum].transform.position.y, -0.5f));
                Destroy(missile, 0.16f);
            }
            else if (characStatus[myNum].id == "100048" || characStatus[myNum].id == "101052")
            {
                GameObject hierasaur_torp = (GameObject)Instantiate(missileObj[2]);
                hierasaur_torp.transform.position = characObj[myNum].transform.FindChild("Eff").transform.position;
                TweenPosition.Begin(hierasaur_torp, 0.1f, new Vector3(monsterObj[targetNum].transform.position.x, monsterObj[targetNum].transform.position.y + 1.0f, -0.5f));
                Destroy(hierasaur_torp, 0.16f);
            }
            else if (characStatus[myNum].id == "100104")
            {
                // Event 1 flies slot "torpedo2"; every other event flies "torpedo3".
                if (characSkillAtkAniCnt == 1)
                    boneName = "torpedo2";
                else
                    boneName = "torpedo3";

                StartCoroutine(MyCharacMoveBoneX(characAnim[myNum].skeleton.FindSlot(boneName),
                    myNum, targetNum, 12, 16, 4f, false));
            }
            else if(characStatus[myNum].id == "100118") 
            {
                StartCoroutine(MyCharacMoveBoneX(characAnim[myNum].skeleton.FindSlot("sd"),
                    myNum, targetNum, 32, 34, 1.0f, false));
            }
            else if (characStatus[myNum].id == "100131")
            {
                // Event 0 flies "missile01"; every later event flies "missile02".
                if (characSkillAtkAniCnt == 0)
                    boneName = "missile01";
                else
                    boneName = "missile02";

                StartCoroutine(MyCharacMoveBoneX(characAnim[myNum].skeleton.FindSlot(boneName),
                    myNum, targetNum, 12, 16, 4f, false));
            }
            else if (characStatus[myNum].id == "100139")
            {
                // mBoneDestroyDelay is a shared field that both coroutines read after their moves,
                // so it must be set before they start; it stays at 2 for later callers.
                mBoneDestroyDelay = 2f;
                StartCoroutine(MyCharacMoveBoneX(characAnim[myNum].skeleton.FindSlot("pl8"),
                    myNum, targetNum, 42, 44, 4f, true));
                StartCoroutine(MyCharacMoveBoneX(characAnim[myNum].skeleton.FindSlot("pl11"),
                    myNum, targetNum, 42, 44, 4f, true));
            }
            else if (characStatus[myNum].id == "100109" || characStatus[myNum].id == "101019")
            {   //닉슨 레오파르트 스킬
                // The flame effect is placed 0.8 units left of the "Eff" child, at the same height
                // and depth.
                GameObject nixxon_leopard = MonoSingleton<CommonFunction>.instance.GetResPrefab("Effect/flame_attack");
                nixxon_leopard.transform.position = new Vector3(characObj[myNum].transform.FindChild("Eff").transform.position.x - 0.8f,
                    characObj[myNum].transform.FindChild("Eff").transform.position.y,
                    characObj[myNum].transform.FindChild("Eff").transform.position.z);
            }

            // 지정된 몬스터 타겟 숫자만큼 돌림, 1타겟인 경우 1번만 돈다(2)
            for (int i = 0; i < mySkillTargetCnt; i++)
            {
                // Each listed skill target gets its own accuracy roll and damage.
                targetNum = mySkillTargetNum[i];

                // Accuracy roll on a 0–1000 scale: the hit misses when the random value is above
                // GetMy_AccRate. With a rate of 850, a roll of 900 misses and a roll of 850 hits.
                if (NGUITools.RandomRange(0, 1000) > GetMy_AccRate(myNum, targetNum))
                {
                    // On a miss no damage is dealt; the monster is marked as having avoided the
                    // hit.
                    SetMonsterHudTextEff(targetNum, targetNum, 5, 1, Color.white);
                    monsterStatus[targetNum].actPattern = ACT_TYPE.AVOID;
                    monsterStatus[targetNum].recAvoid = true;
                }
                else
                {
                    CharacAttackDamage(myNum, targetNum, 1, calc);
                    MonsterDamageAni(targetNum, 1);
                    

                    // Skills with more than three hits show the hit effect only on even event
                    // indexes; with atkCnt 6 that is events 0, 2 and 4.
                    if (atkCnt > 3)
                    {
                        if ((characSkillAtkAniCnt % 2) == 0)
                            NormalAttackEff(monsterObj[targetNum], characStatus[myNum].normalEff, targetNum, 0);
                    }                            
                    else
                        NormalAttackEff(monsterObj[targetNum], characStatus[myNum].normalEff, targetNum, 0);
                }
            }

            currPlayNum = myNum;
            NormalWeaponSound(false, 0,characStatus[myNum].skFx_Audio1);
            
            // Last event: return lunge, bonus damage, death checks and buffs.
            if (characSkillAtkAniCnt == atkCnt - 1)
            {
                EventCamera(false);
                TweenPosition.Begin(characObj[myNum], 0.3f / SPEED, new Vector3(characObj[myNum].transform.position.x + 0.3f,
                    characObj[myNum].transform.position.y, characObj[myNum].transform.position.z)).method = UITweener.Method.EaseOut;

                for (int i = 0; i < mySkillTargetCnt; i++)
                {
                    targetNum = mySkillTargetNum[i];
                    // Bonus is datAtk times a per-mille percent, rounded up; datAtk 1234 at 150
                    // gives 185.1, then 186.
                    if (GetCurrCharac_SkillAddDmg(myNum, targetNum) == 1)
                    {
                        float bonus = characStatus[myNum].datAtk * (GetCurrCharacSkillPercent(myNum) / 1000f);
                        bonus = Mathf.Ceil(bonus);
                        D.Log("GetCurrCharac_SkillAddDmg ===>>> " + bonus);
                        CharacBonusDamage(myNum,targetNum,(int)bonus);
                    }

                    // Runs after all of this skill's damage, including the bonus, has been
                    // applied.
                    MonsterHitOrDead(myNum, targetNum);
                }

                // Receives the last target from the loop above, not the default target.
                StartInvokeMyBuff(myNum, targetNum);
            }

            // Incremented after the checks above, so they compare against the index of the event
            // being handled.
            characSkillAtkAniCnt++;
        }
        
    }
    /// <summary>
    /// 기본공격은 한발이지만 본은 3개씩 날아가므로 코루틴으로 처리
    /// </summary>
    /// <param name="bone">본 이름</param>
    /// <param name="mActNum">실행자(동료) 번호</param>
    /// <param name="mTargetNum">피격자(몬스터) 번호</param>
    /// <param name="mDis1">첫 번째 몬스터 거리 제한 값</param>
    /// <param name="mDis2">2 번째 이상 몬스터 거리 제한 값</param>
    /// <param name="mSpeed">속도</param>
    /// <param name="mDestroy">끝나고 본 destroy 할건지 true 면 제거함</param>
    IEnumerator MyCharacMoveBoneX(Slot bone, int mActNum, int mTargetNum, int mDis1, int mDis2, float mSpeed, bool mDestroy)
    {
        // Frames elapsed; the move stops once it reaches the distance limit.
        int mCount = 0;
        int mLimitDis = 0;

        // The bone's setup x is both the start point and the value restored at the end.
        float mInitPosX = bone.data.boneData.x;
        float mOrigonPosX = mInitPosX;

        // Targets 0 and 1 use the first limit and every higher index uses the second, e.g. 42 or
        // 44 frames for the "pl8" calls.
        if (mTargetNum < 2)
            mLimitDis = mDis1;
        else
            mLimitDis = mDis2;

        // The first frame writes the start x, then x drops by mSpeed * SPEED per frame; with
        // mSpeed 4, SPEED 1 and a limit of 42, the last value written is the start minus 164.
        while (mCount < mLimitDis)
        {
            bone.data.boneData.x = mInitPosX;
            mInitPosX -= mSpeed * SPEED;
            // One step per rendered frame, so the travel time depends on the frame rate.
            yield return new WaitForEndOfFrame();
            mCount++;
        }

        // Destroy mode hides the bone by shifting it 100 units further along x, waits
        // mBoneDestroyDelay / SPEED seconds, then restores it; otherwise it is restored at once.
        if (mDestroy)
        {
            bone.data.boneData.x += 100;
            yield return new WaitForSeconds(mBoneDestroyDelay / SPEED);
            bone.data.boneData.x = mOrigonPosX;
        }
        else
            bone.data.boneData.x = mOrigonPosX;
    }

    // 자이가겐
    private void EventChCode3(Spine.AnimationState state, int trackIndex, Spine.Event e)
    {

        // Slot and default target, as in the other handlers.
        int myNum = trackIndex;
        int targetNum = characAtkTargetNum;

        if (state.GetCurrent(trackIndex).animation.name == "attack_01")
        {
            if (e.ToString().Contains("_end"))
                return;

            
            // Only the first normal event does anything; later normal events neither lunge nor
            // start CharacterNormalAttack.
            if (characNormalAtkAniCnt == 0)
            {
                currPlayNum = myNum;
                NormalWeaponSound(true, 0,characStatus[myNum].noFx_Audio1);
                EventCamera(false);

                // Characters 100004 and 101010 send weaponObj[0] as an aircraft: it appears 0.1
                // left of and 1.0 above the character, flies in 0.2 s to 2.5 above the monster,
                // drops its bomb effect and is hidden after 0.7 s. The normal attack is delayed
                // 0.2 s to match the flight.
                if (characStatus[myNum].id == "100004" || characStatus[myNum].id == "101010")
                {
                    characStatus[myNum].weaponObj[0].SetActive(true);
                    characStatus[myNum].weaponObj[0].transform.localPosition = new Vector3(characObj[myNum].transform.localPosition.x -0.1f,
                        characObj[myNum].transform.localPosition.y + 1.0f, -0.5f);
                    TweenPosition.Begin(characStatus[myNum].weaponObj[0], 0.2f, new Vector3(monsterObj[targetNum].transform.localPosition.x,
                        monsterObj[targetNum].transform.localPosition.y + 2.5f, -0.5f));
                    
                    StartCoroutine(characStatus[myNum].weaponObj[0].transform.FindChild("Bomb").GetComponent<Eff_DropBomb>().EffDropBomb());
                    // Shared field that records which monster the bomb falls on.
                    bombDropTrans = monsterObj[targetNum].transform;
                    StartCoroutine(DropAircraftMissile(characStatus[myNum].weaponObj[0]));
                    StartCoroutine(CharacterNormalAttack(myNum, targetNum, 0.2f));

                }
                else
                {
                    StartCoroutine(CharacterNormalAttack(myNum, targetNum, 0f));
                }
            }
            

            
        }
        else if (state.GetCurrent(trackIndex).animation.name == characStatus[myNum].aniName[0])
        {
            if (e.ToString().Contains("_end"))
                return;

            // Horizontal launch offsets chosen at random for each skill aircraft.
            float[] myBombPosX = new float[3] { -0.2f, 0f, 0.2f };

            

            currPlayNum = myNum;

            int atkCnt = characStatus[myNum].skillAttackCnt;
            int calc = 0;

            // Every hit but the last deals an even share of skillAtk, using integer division:
            // skillAtk 300 with atkCnt 3 gives 100 on events 0 and 1, then skillLast on event 2.
            if (characSkillAtkAniCnt < atkCnt - 1)
                calc = characStatus[myNum].skillAtk / atkCnt;
            else
                calc = characStatus[myNum].skillLast;           
            
            NormalWeaponSound(false, 0, characStatus[myNum].skFx_Audio1);
            
            // Each skill event uses its own aircraft, indexed by the hit counter, so weaponObj
            // must hold at least atkCnt objects.
            characStatus[myNum].weaponObj[characSkillAtkAniCnt].SetActive(true);
            characStatus[myNum].weaponObj[characSkillAtkAniCnt].transform.localPosition = new Vector3(characObj[myNum].transform.localPosition.x + myBombPosX[NGUITools.RandomRange(0,2)],
                                                                                                    characObj[myNum].transform.localPosition.y + 1.0f, -0.5f);
            // The flight goal comes from the monster's stored origin position picked by
            // FindTargetFighterBomb, not from the current monster transform.
            TweenPosition.Begin(characStatus[myNum].weaponObj[characSkillAtkAniCnt], 0.2f, new Vector3(
			                    v3OriginMonster[FindTargetFighterBomb(0, myNum)].x, v3OriginMonster[FindTargetFighterBomb(0, myNum)].y + 2.5f, -0.5f));
            StartCoroutine(characStatus[myNum].weaponObj[characSkillAtkAniCnt].transform.FindChild("Bomb").GetComponent<Eff_DropBomb>().EffDropBomb());
            // The bomb target stays on the default monster even when mySkillTargetNum lists
            // others.
            bombDropTrans = monsterObj[targetNum].transform;
            StartCoroutine(DropAircraftMissile(characStatus[myNum].weaponObj[characSkillAtkAniCnt]));


            // Same accuracy roll and effect thinning as the other skill handlers.
            for(int n = 0; n < mySkillTargetCnt; n++)
            {
                targetNum = mySkillTargetNum[n];
                if (NGUITools.RandomRange(0, 1000) > GetMy_AccRate(myNum, targetNum))
                {
                    SetMonsterHudTextEff(targetNum, targetNum, 5, 1, Color.white);
                    monsterStatus[targetNum].actPattern = ACT_TYPE.AVOID;
                    monsterStatus[targetNum].recAvoid = true;
                }
                else
                {
                    CharacAttackDamage(myNum, targetNum, 1, calc);
                    MonsterDamageAni(targetNum, 1);

                    if (atkCnt > 3)
                    {
                        if ((characSkillAtkAniCnt % 2) == 0)
                            NormalAttackEff(monsterObj[targetNum], characStatus[myNum].normalEff, targetNum, 0);
                    }
                    else
                        NormalAttackEff(monsterObj[targetNum], characStatus[myNum].normalEff, targetNum, 0);
                }
                
            }

            // Last event: bonus damage and death checks for every target, then buffs; unlike
            // handler 1, there is no camera call or lunge here.
            if (characSkillAtkAniCnt == atkCnt - 1)
            {
                for (int i = 0; i < mySkillTargetCnt; i++)
                {
                    targetNum = mySkillTargetNum[i];
                    if (GetCurrCharac_SkillAddDmg(myNum, targetNum) == 1)
                    {
                        float bonus = characStatus[myNum].datAtk * (GetCurrCharacSkillPercent(myNum) / 1000f);
                        bonus = Mathf.Ceil(bonus);
                        CharacBonusDamage(myNum, targetNum, (int)bonus);
                    }

                    MonsterHitOrDead(myNum, targetNum);
                }

            
                // Receives the last target from the loop above.
                StartInvokeMyBuff(myNum, targetNum);
            }

            characSkillAtkAniCnt++;
        }
    }

    /// <summary>
    /// Hides an aircraft after a fixed 0.7 s; unlike the other waits in this class, this one is not
    /// divided by SPEED.
    /// </summary>
    IEnumerator DropAircraftMissile(GameObject mObj)
    {
        yield return new WaitForSeconds(0.7f);
        mObj.SetActive(false);
    }
    /// <summary>
    /// Normal attack with a 0.1 s delay; every event of the skill on aniName[1] is passed on to
    /// SkillMyMachineGun.
    /// </summary>
    private void EventChCode4(Spine.AnimationState state, int trackIndex, Spine.Event e)
    {

        int myNum = trackIndex;
        int targetNum = characAtkTargetNum;

        if (state.GetCurrent(trackIndex).animation.name == "attack_01")
        {
            if (e.ToString().Contains("_end"))
                return;

            if (characNormalAtkAniCnt == 0)
            {
                currPlayNum = myNum;
                NormalWeaponSound(true, 0, characStatus[myNum].noFx_Audio1);
                EventCamera(false);
                TweenPosition.Begin(characObj[myNum], 0.3f / SPEED, new Vector3(characObj[myNum].transform.position.x + 0.3f,
                    characObj[myNum].transform.position.y, characObj[myNum].transform.position.z)).method = UITweener.Method.EaseOut;
                
            }
            

            // Runs on every non-end event, not only the first.
            StartCoroutine(CharacterNormalAttack(myNum, targetNum, 0.1f));
        }
        else if (state.GetCurrent(trackIndex).animation.name == characStatus[myNum].aniName[1])
        {
            if (e.ToString().Contains("_end"))
                return;

            SkillMyMachineGun(e, myNum, targetNum);
        }
       
    }
    /// <summary>
    /// Same as handler 4 but with no normal-attack delay.
    /// </summary>
    private void EventChCode5(Spine.AnimationState state, int trackIndex, Spine.Event e)
    {

        int myNum = trackIndex;
        int targetNum = characAtkTargetNum;

        if (state.GetCurrent(trackIndex).animation.name == "attack_01")
        {
            if (e.ToString().Contains("_end"))
                return;

            if (characNormalAtkAniCnt == 0)
            {
                currPlayNum = myNum;
                NormalWeaponSound(true, 0,characStatus[myNum].noFx_Audio1);
                EventCamera(false);
                TweenPosition.Begin(characObj[myNum], 0.3f / SPEED, new Vector3(characObj[myNum].transform.position.x + 0.3f,
                    characObj[myNum].transform.position.y, characObj[myNum].transform.position.z)).method = UITweener.Method.EaseOut;
                
            }
           
           
            StartCoroutine(CharacterNormalAttack(myNum, targetNum, 0f));

        }
        else if (state.GetCurrent(trackIndex).animation.name == characStatus[myNum].aniName[1])
        {
            if (e.ToString().Contains("_end"))
                return;


            SkillMyMachineGun(e, myNum, targetNum);
 
        }
        
    }

    /// <summary>
    /// Missile character whose skill always hits the default target, with no accuracy roll and no
    /// target list.
    /// </summary>
    private void EventChCode6(Spine.AnimationState state, int trackIndex, Spine.Event e)
    {

        int myNum = trackIndex;
        int targetNum = characAtkTargetNum;

        if (state.GetCurrent(trackIndex).animation.name == "attack_01")
        {
            if (e.ToString().Contains("_end"))
                return;
            if (characNormalAtkAniCnt == 0)
            {
                currPlayNum = myNum;

                NormalWeaponSound(true, 0, characStatus[myNum].noFx_Audio1);
                EventCamera(false);
                // The missile's flight time and lifetime are both 0.1 / SPEED, so it vanishes as
                // it arrives.
                GameObject missile = (GameObject)Instantiate(missileObj[0]);
                missile.transform.position = characObj[myNum].transform.FindChild("Eff").transform.position;
                TweenPosition.Begin(missile, 0.1f / SPEED, new Vector3(monsterObj[targetNum].transform.position.x,
                                            monsterObj[targetNum].transform.position.y + 1.1f, -0.5f));
                Destroy(missile, 0.1f / SPEED);
            }
            // Runs on every non-end event, delayed 0.1 s.
            StartCoroutine(CharacterNormalAttack(myNum, targetNum, 0.1f));

        }
        else if (state.GetCurrent(trackIndex).animation.name == characStatus[myNum].aniName[0])
        {
            if (e.ToString().Contains("_end"))
                return;

            GameObject missile = null;

            int atkCnt = characStatus[myNum].skillAttackCnt;
            
            // Every skill event deals skillAtk, including the last one; skillLast is not used
            // here.
            CharacAttackDamage(myNum, targetNum, 1, characStatus[myNum].skillAtk);
            
            MonsterHit_Voice(targetNum);
            // Events 0 to 2 show a missile, event 3 shows a torpedo, and later events show no
            // projectile.
            if (characSkillAtkAniCnt < 3)
            {
                missile = (GameObject)Instantiate(missileObj[0]);
                missile.transform.position = characObj[myNum].transform.FindChild("Eff").transform.position;
                TweenPosition.Begin(missile, 0.1f, new Vector3(monsterObj[targetNum].transform.position.x,
                                            monsterObj[targetNum].transform.position.y + 1.05f, -0.5f));
                Destroy(missile,0.1f);
            }
            else if (characSkillAtkAniCnt == 3)
            {
                missile = (GameObject)Instantiate(torpedoObj[0]);
                missile.transform.position = characObj[myNum].transform.FindChild("Eff").transform.position;
                TweenPosition.Begin(missile, 0.1f, new Vector3(monsterObj[targetNum].transform.position.x,
                                            monsterObj[targetNum].transform.position.y + 1.05f, -0.5f));
                Destroy(missile, 0.1f);
            }
            MonsterDamageAni(targetNum, 1);
            NormalAttackEff(monsterObj[targetNum], characStatus[myNum].normalEff, targetNum, 0);

            currPlayNum = myNum;

            NormalWeaponSound(false, 0, characStatus[myNum].skFx_Audio1);

            // Last event: lunge, single-target bonus, death check and buffs.
            if (characSkillAtkAniCnt == atkCnt - 1)
            {
                EventCamera(false);
                TweenPosition.Begin(characObj[myNum], 0.3f / SPEED, new Vector3(characObj[myNum].transform.position.x + 0.3f,
                    characObj[myNum].transform.position.y, characObj[myNum].transform.position.z)).method = UITweener.Method.EaseOut;

                if (GetCurrCharac_SkillAddDmg(myNum, targetNum) == 1)
                {
                    float bonus = characStatus[myNum].datAtk * (GetCurrCharacSkillPercent(myNum) / 1000f);
                    bonus = Mathf.Ceil(bonus);
                    CharacBonusDamage(myNum,targetNum,(int)bonus);
                }

                MonsterHitOrDead(myNum, targetNum);

                StartInvokeMyBuff(myNum, targetNum);
            }

            characSkillAtkAniCnt++;
        }
        
    }
    /// <summary>
    /// Support handler whose events heal or buff allies instead of damaging monsters.
    /// </summary>
    private void EventChCode7(Spine.AnimationState state, int trackIndex, Spine.Event e)
    {

        int myNum = trackIndex;
        // The first living member takes the normal-attack buff.
        int firstAlllyNum = FindTargetMyCharacterAlive();

        int beforeCalc = 0;
        float calc = 0;

        if (state.GetCurrent(trackIndex).animation.name == "attack_01")
        {
            if (e.ToString().Contains("_end"))
                return;

            // Pick a buff code and value per character: code 206 uses a fraction of the ally's
            // full HP (2000 * 0.15 = 300), and code 203 uses a flat 15. Ids not listed pass code 0
            // and value 0.
            if (characStatus[myNum].id == "100018")
            {
                beforeCalc = 206;
                calc = characStatus[firstAlllyNum].fullHp * 0.15f;
            }
            else if (characStatus[myNum].id == "100019" || characStatus[myNum].id == "101054")
            {
                beforeCalc = 203;
                calc = 15;
            }
            else if (characStatus[myNum].id == "100119")
            {
                beforeCalc = 206;
                calc = characStatus[firstAlllyNum].fullHp * 0.1f;
            }
            else if (characStatus[myNum].id == "100138")
            {
                beforeCalc = 206;
                calc = characStatus[firstAlllyNum].fullHp * 0.1f;
            }
            NormalWeaponSound(true, 0,characStatus[myNum].noFx_Audio1);

            // The value is truncated to int, so 0.1 of 1255 HP gives 125.
            SetCharacterBuff(firstAlllyNum, characObj[firstAlllyNum].transform.localPosition, beforeCalc, (int)calc);
            // Each normal-attack event adds 15 to the skill gauge; the fill uses gauge / 100, so
            // 90 becomes 105 and a fill of 1.05, and the full marker turns on at 100.
            characStatus[myNum].skillGage += 15;
            spGageSpr[myNum].fillAmount = characStatus[myNum].skillGage / 100.0f;
            if(characStatus[myNum].skillGage >= 100 && gageFullSpr[myNum].enabled == false)
                gageFullSpr[myNum].enabled = true;

            CheckHpWarning(firstAlllyNum);
        }
        else if (state.GetCurrent(trackIndex).animation.name == characStatus[myNum].aniName[0])
        {
            if (e.ToString().Contains("_end"))
                return;

            int atkCnt = characStatus[myNum].skillAttackCnt;

			// Sound choice varies per character and event index; 100138 plays only on its first
			// event.
			if (characStatus[myNum].id == "100018")
			{
                if (characSkillAtkAniCnt == 0) 
					NormalWeaponSound(false, 0, characStatus[myNum].skFx_Audio1); 
                else if (characSkillAtkAniCnt == atkCnt - 1)
					NormalWeaponSound(false, 0, characStatus[myNum].skFx_Audio2);
			}
            else if (characStatus[myNum].id == "100019" || characStatus[myNum].id == "101054") 
				NormalWeaponSound(false, 0, characStatus[myNum].skFx_Audio2);
			else if (characStatus[myNum].id == "100119")
			{
                if (characSkillAtkAniCnt == atkCnt - 1)
                    NormalWeaponSound(false, 0, characStatus[myNum].skFx_Audio2);
                else
                    NormalWeaponSound(false, 0, characStatus[myNum].skFx_Audio1);
			}
            else if (characStatus[myNum].id == "100138")
            {
                if (characSkillAtkAniCnt == 0)
                    NormalWeaponSound(false, 0, characStatus[myNum].skFx_Audio1);
            }
            

            // On its first skill event, 100138 gives every living member code 202 with value 10
            // and shows the state text.
            if (characSkillAtkAniCnt == 0 && characStatus[myNum].id == "100138") 
            {
                for (int i = 0; i < MEMBER_COUNT; i++)
                {
                    if (characStatus[i].alive)
                    {
                        SetCharacterBuff(i, characObj[i].transform.localPosition, 202, 10);
                        SetCharacBuffStateText("防御 +10%", i, 0);
                    }
                }
            }


            // The last event applies the party-wide effect.
            if (characSkillAtkAniCnt == atkCnt - 1)
            {
                if (characStatus[myNum].id == "100019" || characStatus[myNum].id == "101054")
                {
                    // Characters 100019 and 101054 give every living member code 203 with value
                    // 15.
                    for (int i = 0; i < MEMBER_COUNT; i++)
                    {
                        if (characStatus[i].alive)
                        {
                            beforeCalc = 203;
                            calc = 15;
                            SetCharacterBuff(i, characObj[i].transform.localPosition, beforeCalc, (int)calc);
                        }
                    }
                }
                else
                {
                    for (int i = 0; i < MEMBER_COUNT; i++)
                    {
                        // Other characters heal living members whose repair_no is false, each by a
                        // fraction of that member's own full HP.
                        if (characStatus[i].alive && characStatus[i].repair_no == false)
                        {
                            if (characStatus[myNum].id == "100018")
                            {
                                beforeCalc = 206;
                                calc = characStatus[i].fullHp * 0.15f;
                            }
                            else if (characStatus[myNum].id == "100119")
                            {
                                beforeCalc = 206;
                                calc = characStatus[i].fullHp * 0.1f;
                            }
                            else if (characStatus[myNum].id == "100138")
                            {
                                beforeCalc = 206;
                                calc = characStatus[i].fullHp * 0.1f;
                            }

                            SetCharacterBuff(i, characObj[i].transform.localPosition, beforeCalc, (int)calc);
                            CheckHpWarning(i);
                        }
                    }
                }
                // The camera call happens only on the last event, after every member has been
                // handled.
                EventCamera(false);
            }

            // Advanced on every non-end skill event, including those that only played a sound.
            characSkillAtkAniCnt++;
        }
        
    }


    /// <summary>
    /// Normal attack fires three missiles; the skill on the fixed name "skill_01" goes to
    /// SkillMyMachineGun.
    /// </summary>
    private void EventChCode9(Spine.AnimationState state, int trackIndex, Spine.Event e)
    {

        int myNum = trackIndex;
        int targetNum = characAtkTargetNum;

        Vector3 v3 = Vector3.zero;
        // Holds the spawned missiles; only the first three entries are filled.
        GameObject[] obj = new GameObject[10];

        if (state.GetCurrent(trackIndex).animation.name == "attack_01")
        {
            if (e.ToString().Contains("_end"))
                return;


            if (characNormalAtkAniCnt == 0)
            {
                // All three missiles start at the same "Eff" point, fly 1 unit above the monster
                // and are destroyed at 0.1 s.
                v3 = characObj[myNum].transform.FindChild("Eff").transform.position;
                for (int i = 0; i < 3; i++)
                {
                    obj[i] = (GameObject)Instantiate(missileObj[2]);
                    obj[i].transform.position = v3;
                }

                currPlayNum = myNum;
                NormalWeaponSound(true, 0, characStatus[myNum].noFx_Audio1);
                EventCamera(false);
                TweenPosition.Begin(characObj[myNum], 0.3f / SPEED, new Vector3(characObj[myNum].transform.position.x +
                                    0.3f, characObj[myNum].transform.position.y, characObj[myNum].transform.position.z)).method = UITweener.Method.EaseOut;
                for (int i = 0; i < 3; i++)
                {
                    TweenPosition.Begin(obj[i], 0.1f, new Vector3(monsterObj[targetNum].transform.position.x,
                                            monsterObj[targetNum].transform.position.y + 1, -0.5f));
                    Destroy(obj[i], 0.1f);
                }
            }
            // Runs on every non-end event, delayed 0.1 s.
            StartCoroutine(CharacterNormalAttack(myNum, targetNum, 0.1f));

        }
        else if (state.GetCurrent(trackIndex).animation.name == "skill_01")
        {
            if (e.ToString().Contains("_end"))
                return;


            SkillMyMachineGun(e, myNum, targetNum);

        }
    }

    /// <summary>
    /// Skill handler whose animation depends on the slot: slots 0 and 1 use aniName[0], higher
    /// slots use aniName[1].
    /// </summary>
    private void EventChCode10(Spine.AnimationState state, int trackIndex, Spine.Event e)
    {

        int myNum = trackIndex;
        int targetNum = characAtkTargetNum;

        int targetExplodeNum = 0;

        int atkCnt = 0;

        // Slot 2 or higher selects the second skill animation.
        if (myNum > 1)
            targetExplodeNum = 1;

        if (state.GetCurrent(trackIndex).animation.name == "attack_01")
        {
            if (e.ToString().Contains("_end"))
                return;

            if (characNormalAtkAniCnt == 0)
            {
                currPlayNum = myNum;

                NormalWeaponSound(true, 0,characStatus[myNum].noFx_Audio1);
                EventCamera(false);
                TweenPosition.Begin(characObj[myNum], 0.3f / SPEED, new Vector3(characObj[myNum].transform.position.x + 0.3f,
                    characObj[myNum].transform.position.y, characObj[myNum].transform.position.z)).method = UITweener.Method.EaseOut;
                
            }
            StartCoroutine(CharacterNormalAttack(myNum, targetNum, 0f));

        }
        else if (state.GetCurrent(trackIndex).animation.name == characStatus[myNum].aniName[targetExplodeNum])
        {// targetExplodeNum = 0 일반, = 1 폭발
            if (e.ToString().Contains("_end"))
                return;

            int calc = 0;

            atkCnt = characStatus[myNum].skillAttackCnt;

            // The hit count is overridden for some ids: 100087 has one hit in the explode variant,
            // and 100094 has three in the plain one.
            if (characStatus[myNum].id == "100087") 
            {
                if (targetExplodeNum == 1)
                    atkCnt = 1;
            }
            else if (characStatus[myNum].id == "100094")
            {
                if (targetExplodeNum == 0)
                    atkCnt = 3;
            }

            // For 100094 in the explode variant, event 0 only sets the self evasion buff and
            // events 1 to 3 only advance the counter, so damage starts at event 4. With
            // skillAttackCnt 6, events 4 and 5 hit and event 5 is the last.
            if (characStatus[myNum].id == "100094" && targetExplodeNum == 1)
            {
                if (characSkillAtkAniCnt == 0)
                {
                    SetCharacterBuff(myNum, characObj[myNum].transform.localPosition, 203, 30);
                    characStatus[myNum].buffAvoidCnt = 1;
                    SetCharacBuffStateText("回避 30%", myNum, 0); 
                    characSkillAtkAniCnt++;
                    return;
                }
                else if (characSkillAtkAniCnt <= 3)
                {
                    characSkillAtkAniCnt++;
                    return;
                }
            }


            // The last event uses skillLast and earlier events use skillAtk.
            if (characSkillAtkAniCnt == atkCnt - 1)
                calc = characStatus[myNum].skillLast;
            else
                calc = characStatus[myNum].skillAtk;

            for (int i = 0; i < mySkillTargetCnt; i++)
            {
                targetNum = mySkillTargetNum[i];

                // A miss marks the monster as avoiding and skips damage for that target.
                if (NGUITools.RandomRange(0, 1000) > GetMy_AccRate(myNum, targetNum))
                {
                    SetMonsterHudTextEff(targetNum, targetNum, 5, 1, Color.white);
                    monsterStatus[targetNum].actPattern = ACT_TYPE.AVOID;
                    monsterStatus[targetNum].recAvoid = true;
                }
                else
                {
                    CharacAttackDamage(myNum, targetNum, 1, calc);
                    MonsterDamageAni(targetNum, 1);

                    if (atkCnt > 3)
                    {
                        if ((characSkillAtkAniCnt % 2) == 0)
                            NormalAttackEff(monsterObj[targetNum], characStatus[myNum].normalEff, targetNum, 0);
                    }
                    else
                        NormalAttackEff(monsterObj[targetNum], characStatus[myNum].normalEff, targetNum, 0);
                }
            }

            currPlayNum = myNum;

            NormalWeaponSound(false, 0, characStatus[myNum].skFx_Audio1);

            // Last event: lunge, bonus damage, death checks and buffs, in the same order as
            // handler 1.
            if (characSkillAtkAniCnt == atkCnt - 1)
            {
                EventCamera(false);
                TweenPosition.Begin(characObj[myNum], 0.3f / SPEED, new Vector3(characObj[myNum].transform.position.x + 0.3f,
                    characObj[myNum].transform.position.y, characObj[myNum].transform.position.z)).method = UITweener.Method.EaseOut;

                for (int i = 0; i < mySkillTargetCnt; i++)
                {
                    targetNum = mySkillTargetNum[i];
                    if (GetCurrCharac_SkillAddDmg(myNum, targetNum) == 1)
                    {
                        float bonus = characStatus[myNum].datAtk * (GetCurrCharacSkillPercent(myNum) / 1000f);
                        bonus = Mathf.Ceil(bonus);
                        CharacBonusDamage(myNum,targetNum,(int)bonus);
                    }

                    MonsterHitOrDead(myNum, targetNum);
                }

                // Receives the last target from the loop above.
                StartInvokeMyBuff(myNum, targetNum);
            }

            // Incremented after the last-hit check so the index matches the event just handled.
            characSkillAtkAniCnt++;
        }        
    }

}
