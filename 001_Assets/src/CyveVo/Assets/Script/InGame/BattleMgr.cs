/*
 * Holds the per-unit battle records for player characters and monsters, plus coroutines that swap
 * two units between lineup slots. Each swap animates both units running between slot home
 * positions with tweens, then swaps the parallel per-slot arrays (status, GameObject,
 * SkeletonAnimation, and for monsters the HP amount and UI root transform) so an index keeps
 * meaning a slot. The changeCharacPos or changeMonsterPos flag is set while a swap is in progress
 * and cleared near its end. Passive skills are reset for a unit only when the swap moves it
 * between slots 0–1 and slots 2 and up.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SimpleJson;

public partial class BattleMgr : MonoSingleton<BattleMgr>
{

    /// <summary>
    /// Per-slot state of one monster. It is a value type, so the swap coroutines move a monster by
    /// copying the whole struct between array slots; the array and GameObject fields are
    /// references, so such a copy shares them rather than duplicating them.
    /// </summary>
    public struct STMonsterStatus
    {
        public string id;
        public string name;
        public int era;
        public int alliance;
        public int country;
        public int branch;
        public int corp;
        public int subset;
        public int grade;
        public int level;
        public int cost;
        public int exp;
        public int atk;
        public int datAtk;
        public int def;
        public int hp;

        /// <summary>
        /// Both swap coroutines set this to ACT_TYPE.ACT_END for the two swapped monsters, ending
        /// whatever action pattern was in progress.
        /// </summary>
        public ACT_TYPE actPattern;

        public bool recNoramlAtk;
        public bool recNoramlDmg;
        public bool recSkillAtk;
        public bool recSkillDmg;
        public bool recCriAtk;
        public bool recCriDmg;
        public bool recAvoid;
        /// <summary>
        /// Set to true for both monsters whenever a swap starts.
        /// </summary>
        public bool recChangePos;
        public bool recAddSupport;
        public bool recDead;

        public int maxatk;
        public int maxdef;
        public int maxhp;
        public int maxavd;
        public int maxcrt;

        public float buffAtk;
        public float buffDef;
        public float buffAvoid;
        public float buffAcc;
        public float buffCri;
        public float buffHp;
        public float buffDotDmg;
        public float buffHealEnable;
        public int buffTarget;
        public int buffActStop;

        public int buffAtkCnt;
        public int buffAccCnt;
        public int buffDefCnt;
        public int buffAvoidCnt;
        public int buffDotCnt;
        public int buffTargetCnt;
        public int buffActStopCnt;

        public float pAtkPer;
        public float pDefPer;
        public float pAccPer;
        public float pCriPer;
        public float pAvdPer;

        public bool sameChAtk;
        public bool atkDebuffImmun;
        public bool defDebuffImmun;
        public bool avoidDebuffImmun;
        public bool accDebuffImmun;
        public bool stopDebuffImmun;
        public bool protect;
        public int protectCnt;

        public int sp;
        public float acc;
        public float avd;
        public float crt;
        public float addGetDmg;
        public float addGetCri;

        public string atkGrow;
        public string defGrow;
        public string hpGrow;
        public string avdGrow;
        public string crtGrow;


        public int fullHp;
        public int skillAtk;
        public int skillLast;
        public int skillGage;

        /// <summary>
        /// Read in MonsPosChange before resetting passives, and in MonsPosChangeWithCheckCharacPos
        /// to decide whether each tween runs; a dead monster is swapped in the arrays but not moved
        /// on screen there.
        /// </summary>
        public bool alive;
        public int atkType;
        public bool atkAct;
        public bool skillatkAct;
        public bool enableSkillBall;
        public int atkActCount;

        public GameObject runEff;
        public GameObject[] deBuffEff;

        public GameObject[] weaponObj;
        public byte currPassTarget;

        //AnimTrigger
        public int normalAttack;
        public int skillEvent;
        public int skillAttackCnt;
        public int aniCount;
        public string[] aniName;
        public string eventCode;

        //GputoPixi
        public int normalEff;

        //Sound
        public int snd;

        public int monsType;

        //BATTLE DYNAMIC
        public bool atkAnimPlay;
        /// <summary>
        /// If set when a swap starts, MonsPosChange clears it and also clears characAtkWait, so a
        /// pending counterattack cannot leave the characters' attack waiting.
        /// </summary>
        public bool counterAtkAct;
        public float bonusDmgPer;

        public int selfRisen;
        public int a1_dmgTarget;
        public float a1_dmg;
        public float a1_dmgLast;
        public int a1_addTarget;
        public float a1_addDmg;
        public int a1_buffTarget;
        public int a1_buff;
        public float a1_buffPer;
        public int a1_debuffTarget;
        public int a1_debuff;
        public float a1_debuffPer;
        public int a1_effect;
        public int a1_effectCount;
        public float a1_effectPer;
        public int a1_effectTarget;

        public int a2_dmgTarget;
        public float a2_dmg;
        public float a2_dmgLast;
        public int a2_addTarget;
        public float a2_addDmg;
        public int a2_buffTarget;
        public int a2_buff;
        public float a2_buffPer;
        public int a2_debuffTarget;
        public int a2_debuff;
        public float a2_debuffPer;
        public int a2_effect;
        public int a2_effectCount;
        public float a2_effectPer;
        public int a2_effectTarget;

        public int p1_dmgTarget;
        public int p1_buffTarget;
        public int p1_buff;
        public float p1_buffPer;

        public int p2_dmgTarget;
        public int p2_buffTarget;
        public int p2_buff;
        public float p2_buffPer;

        public int opt1;
        public int opt2;
        public int opt3;
        public int[] optTri;
        public int[] optBuff;
        public int[] optValue;
        public int[] optTarget;

        public string normalFx1;
        public string normalFx2;
        public string skillFx1;
        public string skillFx2;
        public string skillFx3;

        public AudioClip noFx_Audio1;
        public AudioClip noFx_Audio2;
        public AudioClip skFx_Audio1;
        public AudioClip skFx_Audio2;
        public AudioClip skFx_Audio3;

        public bool repair_no;
        public bool targeting;

        public bool waiting;
        public GameObject shadowObj;
    }

    /// <summary>
    /// Per-slot state of one player character, with the same value-copy behaviour as
    /// STMonsterStatus plus gem, lock, supporter and kill-count fields. ChangeCharacterBattlePos
    /// exchanges two of these whole, so every field travels with the unit to its new slot.
    /// </summary>
    public struct STCharacStatus
{
    public string id;
    public string name;
    public int era;
    public int alliance;
    public int country;
    public int branch;
    public int corp;
    public int subset;
    public int grade;
    public int level;
    public int cost;
    public int exp;
    public int atk;
    public int datAtk;
    public int def;
    public int hp;

    public ACT_TYPE actPattern;

    public bool recNoramlAtk;
    public bool recNoramlDmg;
    public bool recSkillAtk;
    public bool recSkillDmg;
    public bool recCriAtk;
    public bool recCriDmg;
    public bool recAvoid;
    public bool recChangePos;
    public bool recAddSupport;
    public bool recDead;

    public int maxatk;
    public int maxdef;
    public int maxhp;
    public int maxavd;
    public int maxcrt;

    public float buffAtk;
    public float buffDef;
    public float buffAvoid;
    public float buffAcc;
    public float buffCri;
    public float buffHp;
    public float buffDotDmg;
    public float buffHealEnable;
    public int buffTarget;
    public int buffActStop;

    public float gemBuffAtk;
    public float gemBuffDef;
    public float gemAtkCnt;
    public float gemDefCnt;

    public int buffAtkCnt;
    public int buffAccCnt;
    public int buffDefCnt;
    public int buffAvoidCnt;
    public int buffDotCnt;
    public int buffTargetCnt;
    public int buffActStopCnt;

    public float pAtkPer;
    public float pDefPer;
    public float pAccPer;
    public float pCriPer;
    public float pAvdPer;

    public bool sameChAtk;
    public bool atkDebuffImmun;
    public bool defDebuffImmun;
    public bool avoidDebuffImmun;
    public bool accDebuffImmun;
    public bool stopDebuffImmun;
    public bool protect;
    public int protectCnt;
    public bool skillLock;
    public int skillLockCnt;
    public bool dragLock;
    public int dragLockCnt;

    public int sp;
    public float acc;
    public float avd;
    public float crt;
    public float addGetDmg;
    public float addGetCri;

    public string atkGrow;
    public string defGrow;
    public string hpGrow;
    public string avdGrow;
    public string crtGrow;


    public int fullHp;
    public int skillAtk;
    public int skillLast;
    public int skillGage;

    /// <summary>
    /// Checked before a character swap begins; if either unit is dead the swap is cancelled. Dead
    /// characters are also moved offscreen three seconds after a swap.
    /// </summary>
    public bool alive;
    public int atkType;
    public bool atkAct;
    public bool skillatkAct;
    public bool atkAnimPlay;
    public int atkActCount;

    public int supporter;
    public bool waiting;

    public GameObject runEff;
    public GameObject[] deBuffEff;

    public GameObject[] weaponObj;
    public byte currPassTarget;

    //AnimTrigger
    public int normalAttack;
    public int skillEvent;
    public int skillAttackCnt;
    public int aniCount;
    public string[] aniName;
    public string eventCode;

    //GputoPixi
    public int normalEff;

    //Sound
    public int snd;


    //BATTLE DYNAMIC
    public bool counterAtkAct;
    public int monsKillCount;
    public float bonusDmgPer;

    public bool skillUse;
    /// <summary>
    /// Set to true on both characters whenever their positions are swapped.
    /// </summary>
    public bool changePosUse;
    
    public int turnActiveCnt;
    public int a1_dmgTarget;
    public float a1_dmg;
    public float a1_dmgLast;
    public int a1_addTarget;
    public float a1_addDmg;
    public int a1_buffTarget;
    public int a1_buff;
    public float a1_buffPer;
    public int a1_debuffTarget;
    public int a1_debuff;
    public float a1_debuffPer;
    public int a1_effect;
    public int a1_effectCount;
    public float a1_effectPer;
    public int a1_effectTarget;

    public int a2_dmgTarget;
    public float a2_dmg;
    public float a2_dmgLast;
    public int a2_addTarget;
    public float a2_addDmg;
    public int a2_buffTarget;
    public int a2_buff;
    public float a2_buffPer;
    public int a2_debuffTarget;
    public int a2_debuff;
    public float a2_debuffPer;
    public int a2_effect;
    public int a2_effectCount;
    public float a2_effectPer;
    public int a2_effectTarget;

    public int p1_dmgTarget;
    public int p1_buffTarget;
    public int p1_buff;
    public float p1_buffPer;

    public int p2_dmgTarget;
    public int p2_buffTarget;
    public int p2_buff;
    public float p2_buffPer;

    public int opt1;
    public int opt2;
    public int opt3;
    public int[] optTri;
    public int[] optBuff;
    public int[] optValue;
    public int[] optTarget;

    public string normalFx1;
    public string normalFx2;
    public string skillFx1;
    public string skillFx2;
    public string skillFx3;

    public AudioClip noFx_Audio1;
    public AudioClip noFx_Audio2;
    public AudioClip skFx_Audio1;
    public AudioClip skFx_Audio2;
    public AudioClip skFx_Audio3;

    public bool repair_no;
    public bool targeting;
}

/// <summary>
/// MAX_COUNT is the last member and, since the values count up from zero, equals the number of
/// effects listed before it (14).
/// </summary>
private enum DEBUFF_EFF
{
    SHOTT,
    FUEL_TANK,
    IGN_FIRE,
    ENGINE_BLOW,
    GUN_OVERHEAT,
    IMPOSS_CONTROL,
    STURN,
    PROTECT,
    REVIVAL,
    CHILLING,
    SNIPE,
    OPPRE,
    REPAIR_NO,
    TARGETING,

    MAX_COUNT,
}

/// <summary>
/// Values are fixed from 1 to 15, so no member has the value 0 and default(GEM_NUMBER) names none
/// of them.
/// </summary>
private enum GEM_NUMBER
{
    SKILL_1 = 1,
    SKILL_2 = 2,
    ATTACK_1 = 3,
    ATTACK_2 = 4,
    ATTACK_3 = 5,
    ATTACK_4 = 6,
    DEF_1 = 7,
    DEF_2 = 8,
    REPAIR_1 = 9,
    REPAIR_2 = 10,
    PROP_1 = 11,
    PROP_2 = 12,
    ETC_1 = 13,
    ETC_2 = 14,
    ETC_3 = 15
}

/// <summary>
/// Swaps player characters mChange1 and mChange2 over time. It first sets atkAnimPlay on monster
/// slots 0 to 3 with 0.1 s between them, which is not scaled by SPEED. It stops early if either
/// unit is dead. Otherwise it tweens both to each other's home position, swaps the per-slot arrays
/// and UI, and resets passives for a unit that crosses between slots 0–1 and 2 and up.
/// </summary>
IEnumerator ChangeCharacterBattlePos(int mChange1, int mChange2)
    {
        for (int i = 0; i < 4; i++)
        {
            monsterStatus[i].atkAnimPlay = true;
            yield return new WaitForSeconds(0.1f);
        }

        // Clearing changeCharacPos on this early exit keeps the flag from staying set after a
        // cancelled swap.
        if (!MonoSingleton<BattleMgr>.instance.characStatus[mChange1].alive || !MonoSingleton<BattleMgr>.instance.characStatus[mChange2].alive)
        {
            changeCharacPos = false;
            yield break;
        }

        // A second index of 5 or more falls back to mChange1, so the swap targets a single slot.
        if (mChange2 >= 5)
            mChange2 = mChange1;

        // Tween length shrinks as battle speed grows, e.g. SPEED 2 gives 0.2 / 2 = 0.1 s.
        float changeFsTime = 0.2f / SPEED;

        // Targets come from the stored home positions of the slots, not from where the objects
        // currently are. Each unit therefore ends exactly on the other slot's anchor.
        Vector3 v3chOrigin = v3OriginCharac[mChange1];
        Vector3 v3chChange = v3OriginCharac[mChange2];



        GameObject t_obj = null;
        SkeletonAnimation t_anim = null;


        // Everything below runs only when both indices are below MEMBER_COUNT; otherwise the
        // coroutine ends with nothing swapped.
        if (mChange1 < MEMBER_COUNT && mChange2 < MEMBER_COUNT)
        {
            changeCharacPos = true;
            characStatus[mChange1].changePosUse = characStatus[mChange2].changePosUse = true;
            SkillGageUsingCheck(mChange1, mChange2);
            // The UI call gets the indices in reverse order, (mChange2, mChange1).
            MonoSingleton<UI_Manager>.instance.ChangeCharacterUI_Pos(mChange2, mChange1);

            if (characStatus[mChange1].counterAtkAct == true)
            {
                characStatus[mChange1].counterAtkAct = false;
                monsterAtkWait = false;
            }

            if (characStatus[mChange2].counterAtkAct == true)
            {
                characStatus[mChange2].counterAtkAct = false;
                monsterAtkWait = false;
            }

            // Ending both action patterns stops any attack either unit was in the middle of before
            // it starts running.
            characStatus[mChange1].actPattern = characStatus[mChange2].actPattern = ACT_TYPE.ACT_END;

            characStatus[mChange1].recChangePos = characStatus[mChange2].recChangePos = true;

            //캐릭터 위치 변경
            if (mChange1 < 2 && mChange2 > 1)
                characAnim[mChange1].skeleton.flipX = true;

            // Spine animations here are played on a track whose index equals the slot index. That
            // is why ClearTracks below is needed before the idle loop is set on the new slot's
            // track.
            characAnim[mChange1].state.SetAnimation(mChange1, "run", false);

            if (characStatus[mChange1].alive)
            {
                TweenPosition.Begin(characObj[mChange1], changeFsTime, v3chChange);
                StartCoroutine( StartChRunEffect(mChange1, changeFsTime));
            }

            if (mChange2 < 2 && mChange1 > 1)
                characAnim[mChange2].skeleton.flipX = true;

            characAnim[mChange2].state.SetAnimation(mChange2, "run", false);

            if (characStatus[mChange2].alive)
            {
                TweenPosition.Begin(characObj[mChange2], changeFsTime, v3chOrigin);
                StartCoroutine( StartChRunEffect(mChange2, changeFsTime));
            }

            // Waits for the tweens to finish before any array is swapped. Until then characObj and
            // characAnim still refer to the units under their old indices.
            yield return new WaitForSeconds(changeFsTime);


            if (characAnim[mChange1].skeleton.flipX)
                characAnim[mChange1].skeleton.flipX = false;

            if (characAnim[mChange2].skeleton.flipX)
                characAnim[mChange2].skeleton.flipX = false;
            //캐릭터 인포 변경

            MonoSingleton<UI_Manager>.instance.ChangeCharacterName(mChange1, characStatus[mChange1].name, mChange2, characStatus[mChange2].name);

            string t_name = characStatus[mChange1].name;
            characStatus[mChange1].name = characStatus[mChange2].name;
            characStatus[mChange2].name = t_name;

            // characObj, characAnim and characStatus are parallel arrays indexed by slot. All
            // three must be exchanged together, or a slot's object, animation and stats would
            // belong to different units.
            t_obj = characObj[mChange2];
            characObj[mChange2] = characObj[mChange1];
            characObj[mChange1] = t_obj;
            t_obj = null;

            t_anim = characAnim[mChange2];
            characAnim[mChange2] = characAnim[mChange1];
            characAnim[mChange1] = t_anim;
            t_anim = null;

            STCharacStatus st_temp = characStatus[mChange2];
            characStatus[mChange2] = characStatus[mChange1];
            characStatus[mChange1] = st_temp;

            // Clears all tracks, including the "run" track started under the old slot index,
            // before the idle loop is set on the new slot's track.
            characAnim[mChange1].state.ClearTracks();
            characAnim[mChange2].state.ClearTracks();

            // Gauge and corp icons are refreshed after the struct swap, so they read the data that
            // now sits in each slot.
            MonoSingleton<UI_Manager>.instance.ChangeCharacterGage(mChange1, mChange2);
            characAnim[mChange1].state.SetAnimation(mChange1, "idle", true);
            characAnim[mChange2].state.SetAnimation(mChange2, "idle", true);

            MonoSingleton<UI_Manager>.instance.SetCharacCorpIcon(mChange1, characStatus[mChange1].corp);
            MonoSingleton<UI_Manager>.instance.SetCharacCorpIcon(mChange2, characStatus[mChange2].corp);


            //BUFF 초기화

            if (characStatus[mChange1].alive)
            {
                // True only when the two slots sit on opposite sides of the 0–1 / 2+ boundary. For
                // example, swapping slots 1 and 3 resets both units' passives, while swapping 0
                // and 1 resets neither.
                if ((mChange2 < 2 && mChange1 > 1) || (mChange2 > 1 && mChange1 < 2))
                {
                    ResetMyPassiveSkill(mChange1);
                }
            }

            if (characStatus[mChange2].alive)
            {
                if ((mChange1 < 2 && mChange2 > 1) || (mChange1 > 1 && mChange2 < 2))
                {
                    ResetMyPassiveSkill(mChange2);
                }
            }

            // HP warning state is slot-based UI, so both slots are checked again after their
            // occupants change.
            CheckHpWarning(mChange1);
            CheckHpWarning(mChange2);

            yield return new WaitForSeconds(0.1f / SPEED);


            // The flag is cleared here, before the three-second wait below, so other battle logic
            // can resume while this coroutine is still pending.
            changeCharacPos = false;



            // This 3 s delay is not scaled by SPEED. After it, every dead character, not just the
            // swapped pair, has its object and animation placed at local x = 20.
            yield return new WaitForSeconds(3f);

            for (int i = 0; i < MEMBER_COUNT; i++)
            {
                if (!characStatus[i].alive)
                {
                    characObj[i].transform.localPosition = new Vector3(20f, 0f, 0f);
                    characAnim[i].transform.localPosition = new Vector3(20f, 0f, 0f);
                }
            }

        }

    }


    /// <summary>
    /// Swaps monsters mChange1 and mChange2. Both monsters run at the same time to each other's
    /// home position in v3OriginMonster, and then status, HP amount, object, animation and UI root
    /// transform arrays are exchanged. Unlike the character swap, no alive check gates the tweens
    /// or the swap.
    /// </summary>
    IEnumerator MonsPosChange(int mChange1, int mChange2)
    {
        float changeFsTime = 0.2f / SPEED;

        Vector3 v3chOrigin = v3OriginMonster[mChange1];
        Vector3 v3chChange = v3OriginMonster[mChange2];

        GameObject t_obj = null;
        SkeletonAnimation t_anim = null;
        

        // Set before any state changes and cleared only after the settle delay at the end,
        // bracketing the whole swap.
        changeMonsterPos = true;

        //몬스터 위치 변경

        if (monsterStatus[mChange1].counterAtkAct == true)
        {
            monsterStatus[mChange1].counterAtkAct = false;
            characAtkWait = false;
        }

        if (monsterStatus[mChange2].counterAtkAct == true)
        {
            monsterStatus[mChange2].counterAtkAct = false;
            characAtkWait = false;
        }


        monsterStatus[mChange1].actPattern = monsterStatus[mChange2].actPattern = ACT_TYPE.ACT_END;
        monsterStatus[mChange1].recChangePos = monsterStatus[mChange2].recChangePos = true;


        // A monster leaving slot 0 or 1 for slot 2 or higher runs unflipped, and the other monster
        // is flipped for the reverse move. Both are set back to flipX true once the tweens end,
        // which is the state every monster has after this coroutine.
        if (mChange1 < 2 && mChange2 > 1)
            monsterAnim[mChange1].skeleton.flipX = false;

        monsterAnim[mChange1].state.SetAnimation(mChange1, "run", false);

        TweenPosition.Begin(monsterObj[mChange1], changeFsTime, v3chChange);
        StartCoroutine(StartMonsterRunEffect(mChange1, changeFsTime));

        if (mChange2 < 2 && mChange1 > 1)
            monsterAnim[mChange2].skeleton.flipX = true;

        monsterAnim[mChange2].state.SetAnimation(mChange2, "run", false);

        TweenPosition.Begin(monsterObj[mChange2], changeFsTime, v3chOrigin);
        StartCoroutine(StartMonsterRunEffect(mChange2, changeFsTime));

        // The arrays are swapped only after the tween time has passed, so during the run each
        // object is still found under its old index.
        yield return new WaitForSeconds(changeFsTime);

        if (!monsterAnim[mChange1].skeleton.flipX)
            monsterAnim[mChange1].skeleton.flipX = true;

        if (!monsterAnim[mChange2].skeleton.flipX)
            monsterAnim[mChange2].skeleton.flipX = true;

        //몬스터 인포 변경
        STMonsterStatus st_temp = monsterStatus[mChange2];
        monsterStatus[mChange2] = monsterStatus[mChange1];
        monsterStatus[mChange1] = st_temp;

        // monsterHpMount is a further slot-indexed array and has to move with the status, or a
        // monster would show the other monster's HP amount.
        float t_hp = monsterHpMount[mChange2];
        monsterHpMount[mChange2] = monsterHpMount[mChange1];
        monsterHpMount[mChange1] = t_hp;

        t_obj = monsterObj[mChange2];
        monsterObj[mChange2] = monsterObj[mChange1];
        monsterObj[mChange1] = t_obj;
        t_obj = null;

        t_anim = monsterAnim[mChange2];
        monsterAnim[mChange2] = monsterAnim[mChange1];
        monsterAnim[mChange1] = t_anim;
        t_anim = null;




        monsterAnim[mChange1].state.ClearTracks();
        monsterAnim[mChange2].state.ClearTracks();

        // The UI's monsterRootTrans array is swapped too, so each slot's UI follows the monster
        // that now occupies it.
        Transform t_trans = MonoSingleton<UI_Manager>.instance.monsterRootTrans[mChange2];
        MonoSingleton<UI_Manager>.instance.monsterRootTrans[mChange2] = MonoSingleton<UI_Manager>.instance.monsterRootTrans[mChange1];
        MonoSingleton<UI_Manager>.instance.monsterRootTrans[mChange1] = t_trans;

        monsterAnim[mChange1].state.SetAnimation(mChange1, "idle", true);
        monsterAnim[mChange2].state.SetAnimation(mChange2, "idle", true);

        MonoSingleton<UI_Manager>.instance.SetMonsCorpIcon(mChange1, monsterStatus[mChange1].corp);
        MonoSingleton<UI_Manager>.instance.SetMonsCorpIcon(mChange2, monsterStatus[mChange2].corp);


        //BUFF 초기화

        if (monsterStatus[mChange1].alive)
        {
            // Passive reset uses the same opposite-side test as the character swap, and only for
            // monsters still alive after the swap.
            if ((mChange2 < 2 && mChange1 > 1) || (mChange2 > 1 && mChange1 < 2))
            {
                ResetMonsPassiveSkill(mChange1);
            }
        }

        if (monsterStatus[mChange2].alive)
        {
            if ((mChange1 < 2 && mChange2 > 1) || (mChange1 > 1 && mChange2 < 2))
            {
                ResetMonsPassiveSkill(mChange2);
            }
        }

        yield return new WaitForSeconds(0.1f / SPEED);


        changeMonsterPos = false;

        
        yield break;
    }

/// <summary>
/// A staggered monster swap. After an initial wait, mChange1 steps 3 units left of its own home,
/// mChange2 then moves into mChange1's home, and finally the first monster moves on to mChange2's
/// home. Each stage lasts changeFsTime, so the whole swap takes 5 × 0.2 / SPEED, e.g. 1 s at SPEED
/// 1. It clears no counterattack state and resets no passives.
/// </summary>
IEnumerator MonsPosChangeWithCheckCharacPos(int mChange1, int mChange2)
    {
        float changeFsTime = 0.2f / SPEED;

        Vector3 v3chOrigin = v3OriginMonster[mChange1];
        Vector3 v3chChange = v3OriginMonster[mChange2];

        GameObject t_obj = null;
        SkeletonAnimation t_anim = null;


        changeMonsterPos = true;

        //몬스터 위치 변경


        monsterStatus[mChange1].actPattern = monsterStatus[mChange2].actPattern = ACT_TYPE.ACT_END;
        monsterStatus[mChange1].recChangePos = monsterStatus[mChange2].recChangePos = true;

        // The initial pause is two tween lengths long, e.g. 0.4 s at SPEED 1.
        yield return new WaitForSeconds(changeFsTime * 2f);

        if (mChange1 < 2 && mChange2 > 1)
            monsterAnim[mChange1].skeleton.flipX = false;

        monsterAnim[mChange1].state.SetAnimation(mChange1, "run", false);

        // The first monster only moves if alive, to a point 3 units left of its own home on the
        // same y and z.
        if (monsterStatus[mChange1].alive)
            TweenPosition.Begin(monsterObj[mChange1], changeFsTime, new Vector3(v3chOrigin.x - 3f, v3chOrigin.y, v3chOrigin.z));

        yield return new WaitForSeconds(changeFsTime);

        if (mChange2 < 2 && mChange1 > 1)
            monsterAnim[mChange2].skeleton.flipX = true;
        
        // Forces the first monster back to flipX true before its second run.
        if (!monsterAnim[mChange1].skeleton.flipX)
            monsterAnim[mChange1].skeleton.flipX = true;

        monsterAnim[mChange2].state.SetAnimation(mChange2, "run", false);

        if (monsterStatus[mChange2].alive)
            TweenPosition.Begin(monsterObj[mChange2], changeFsTime, v3chOrigin);

        yield return new WaitForSeconds(changeFsTime);

        // Status and HP are swapped here, but objects and animations are not yet. For the moment,
        // index mChange1 still points to the first monster's object while monsterStatus[mChange2]
        // holds that monster's data.
        STMonsterStatus st_temp = monsterStatus[mChange2];
        monsterStatus[mChange2] = monsterStatus[mChange1];
        monsterStatus[mChange1] = st_temp;

        float t_hp = monsterHpMount[mChange2];
        monsterHpMount[mChange2] = monsterHpMount[mChange1];
        monsterHpMount[mChange1] = t_hp;


        monsterAnim[mChange1].state.SetAnimation(mChange1, "run", false);

        // Because status has already been swapped, this alive test reads the first monster's own
        // record, while the tween moves that monster's object, still at monsterObj[mChange1], to
        // the mChange2 home.
        if (monsterStatus[mChange2].alive)
        {
            TweenPosition.Begin(monsterObj[mChange1], changeFsTime, v3chChange);
        }

        yield return new WaitForSeconds(changeFsTime);

        // The object and animation swap comes last, after every tween has finished, which brings
        // all slot-indexed arrays back into line.
        t_obj = monsterObj[mChange2];
        monsterObj[mChange2] = monsterObj[mChange1];
        monsterObj[mChange1] = t_obj;
        t_obj = null;

        t_anim = monsterAnim[mChange2];
        monsterAnim[mChange2] = monsterAnim[mChange1];
        monsterAnim[mChange1] = t_anim;
        t_anim = null;



        monsterAnim[mChange1].state.ClearTracks();
        monsterAnim[mChange2].state.ClearTracks();

        monsterAnim[mChange1].state.SetAnimation(mChange1, "idle", true);
        monsterAnim[mChange2].state.SetAnimation(mChange2, "idle", true);

        // Root transforms are swapped after the idle animations start; the flag is then cleared
        // right away, without the 0.1 / SPEED settle delay used in MonsPosChange.
        Transform t_trans = MonoSingleton<UI_Manager>.instance.monsterRootTrans[mChange2];
        MonoSingleton<UI_Manager>.instance.monsterRootTrans[mChange2] = MonoSingleton<UI_Manager>.instance.monsterRootTrans[mChange1];
        MonoSingleton<UI_Manager>.instance.monsterRootTrans[mChange1] = t_trans;



        changeMonsterPos = false;

        yield break;
    }
}
