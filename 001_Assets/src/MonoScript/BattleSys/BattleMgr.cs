/*
 * Applies and clears status-effect visuals and counters for the character and monster slots of a
 * battle, and holds the turn-order, readiness and cooldown checks that the rest of the partial
 * BattleMgr class relies on. A debuff code goes into SetCharacDeBuff or SetMonsterDeBuff, which
 * attach an effect prefab to the unit, write counters into its status struct and pass stat changes
 * on to SetCharacterBuff or SetMonsterBuff. The Off methods later destroy that prefab once every
 * counter and sticky flag allows it. Per-slot flags in nextPlayQueue drive RemakePlayQueue, which
 * moves flagged characters forward in chBattlePlayQueue. CharacterCutInEff runs pending swaps,
 * support entries and gem attacks in order before raising skillEventStart, which the readiness
 * checks treat as a block.
 */
using UnityEngine;
using System.Collections;

public partial class BattleMgr : MonoSingleton<BattleMgr>
{
    /// <summary>
    /// Label prefixes for the state text. Callers append a count or a percentage and a suffix.
    /// </summary>
    private const string STR_AVOID = "回避 ";
    private const string STR_DOT = "持続 ";
    private const string STR_STOP = "行動不能 ";
    [HideInInspector]
    public bool isRunning;

    /// <summary>
    /// Set to 1.4 when a monster swap starts in SetMonsterDeBuff. Read elsewhere in the class.
    /// </summary>
    private float SKILL_DELAY_TIME;
    /// <summary>
    /// Battle speed multiplier. Every wait in this file is divided by it, so SPEED 2 halves each
    /// delay.
    /// </summary>
    public int SPEED;
    [HideInInspector]
    public GameObject[] characObj;

    [HideInInspector]
    public GameObject[] monsterObj;
    [HideInInspector]
    public SkeletonAnimation[] characAnim;

    [HideInInspector]
    public SkeletonAnimation[] monsterAnim;
    /// <summary>
    /// Effect prefabs picked by index in the debuff switches. Each case uses a fixed slot, so the
    /// array must be at least as long as the highest index used (13).
    /// </summary>
    public GameObject[] actionBuffObj;

    /// <summary>
    /// Origin positions per character slot. Only the z value is read here, as the base depth from
    /// which each effect's z offset is subtracted.
    /// </summary>
    private Vector3[] v3OriginCharac;

    private Vector3[] v3OriginMonster;

    public int eBattleCondition;

    [HideInInspector]
    public int eBattlePhase;

    /// <summary>
    /// Character action order. Element i is the slot index that acts i-th, and RemakePlayQueue
    /// rewrites it.
    /// </summary>
    private int[] chBattlePlayQueue;

    private int[] monBattlePlayQueue;

    /// <summary>
    /// Per-character flags meaning the slot has an action waiting. RemakePlayQueue,
    /// CheckSkillActRemain and FindChangeCharacOfSupporter read them.
    /// </summary>
    private bool[] nextPlayQueue;
    /// <summary>
    /// Once set by CharacterCutInEff, this makes CheckEnableCharacChange and
    /// CheckReadySupportEnable return false.
    /// </summary>
    [HideInInspector]
    public bool skillEventStart;
    [HideInInspector]
    public bool[] skillActQueue;
    [HideInInspector]
    public bool[] skillMonsQueue;
    /// <summary>
    /// Number of entries in gemProcTime that CharacterCutInEff plays before the cut-in. It is reset
    /// to 0 afterwards.
    /// </summary>
    [HideInInspector]
    public int gemTouchCount;
    [HideInInspector]
    public float[] gemProcTime;
    
    [HideInInspector]
    public bool changeCharacPos;
    public UISprite[] supportGage;
    
    [HideInInspector]
    public bool bossBattle;
    /// <summary>
    /// Status structs indexed by slot, in the same order as characObj and characAnim.
    /// </summary>
    public STCharacStatus[] characStatus;
    public STMonsterStatus[] monsterStatus;
    public UILabel[] supportReadyCoolLbl;
    
    [HideInInspector]
    public bool gemTouchAtkAndBuff;
    [HideInInspector]
    public bool changeCharacPosEnable;
    [HideInInspector]
    public bool supportCharacPosEnable;
    [HideInInspector]
    public int changeCharacNum1;
    [HideInInspector]
    public int changeCharacNum2;
    public bool deadAniPlaying;
    public int cutInTypeNum;
    /// <summary>
    /// Count of front positions in chBattlePlayQueue already claimed by characters promoted in
    /// RemakePlayQueue. It goes back to 0 whenever no slot is flagged.
    /// </summary>
    private int remakeQueueIndex;

    protected bool monsterAtkWait;

    protected bool characAtkAndSkill;

    protected int characSkillWaitNum;
    /// <summary>
    /// Loop bound for the per-slot scans. Several checks still read slots 0 to 3 of monsterStatus
    /// directly, and FindChangeCharacOfSupporter loops over four entries.
    /// </summary>
    [HideInInspector]
    public int MEMBER_COUNT = 4;
    /// <summary>
    /// Duration of one position swap. CharacterCutInEff waits CHANGE_TIME/SPEED for a swap and
    /// (2*CHANGE_TIME+0.1)/SPEED for a support entry.
    /// </summary>
    private float CHANGE_TIME;
    /// <summary>
    /// Countdown length in ticks for ReadSupporterCool. Each tick lasts 1/SPEED seconds.
    /// </summary>
    private int supportCoolTm;
    /// <summary>
    /// Maps a debuff code to a visual on character mDataNum, stored in deBuffEff slot 0. Most cases
    /// then either forward a buff code (201 to 204) with mValue to SetCharacterBuff, or set
    /// counters and flags that OffCharacDeBuff checks. An unknown code does nothing.
    /// </summary>
    private void SetCharacDeBuff(int mDataNum, int mBuffNum, int mValue)
    {
        Transform transform = null;
        switch (mBuffNum)
        {
            case 101:
                // NGUITools.AddChild parents a new instance of the prefab under the character
                // object, so the effect follows the unit.
                characStatus[mDataNum].deBuffEff[0] = NGUITools.AddChild(characObj[mDataNum], actionBuffObj[0]);
                characStatus[mDataNum].deBuffEff[0].transform.localPosition = new Vector3(0f, 7.3f, v3OriginCharac[mDataNum].z - 0.1f);
                characStatus[mDataNum].deBuffEff[0].transform.localScale = new Vector3(7.5f, 7.5f, 1f);
                SetCharacterBuff(mDataNum, characAnim[mDataNum].transform.localPosition, 201, mValue);
                break;
            case 102:
                // The effect is attached to the child named LArm. If the model has no such child,
                // transform is null and the next line throws.
                transform = characObj[mDataNum].transform.FindChild("LArm");
                characStatus[mDataNum].deBuffEff[0] = NGUITools.AddChild(transform.gameObject, actionBuffObj[1]);
                characStatus[mDataNum].deBuffEff[0].transform.localPosition = new Vector3(0f, 0f, v3OriginCharac[mDataNum].z - 0.1f);
                SetCharacterBuff(mDataNum, characAnim[mDataNum].transform.localPosition, 202, mValue);
                break;
            case 103:
            case 114:
                characStatus[mDataNum].deBuffEff[0] = NGUITools.AddChild(characObj[mDataNum], actionBuffObj[2]);
                characStatus[mDataNum].deBuffEff[0].transform.localPosition = new Vector3(0f, 7.3f, v3OriginCharac[mDataNum].z - 1f);
                characStatus[mDataNum].deBuffEff[0].transform.localScale = new Vector3(7.5f, 7.5f, 1f);
                // Both codes deal 10% of fullHp per tick. For example, fullHp 1200 gives 120. Code
                // 103 lasts mValue ticks, while 114 lasts a single tick.
                if (mBuffNum == 103)
                {
                    characStatus[mDataNum].buffDotDmg = characStatus[mDataNum].fullHp * 0.1f;
                    characStatus[mDataNum].buffDotCnt = mValue;
                }
                else
                {
                    characStatus[mDataNum].buffDotDmg = characStatus[mDataNum].fullHp * 0.1f;
                    characStatus[mDataNum].buffDotCnt = 1;
                }
                SetCharacBuffStateText(STR_DOT + characStatus[mDataNum].buffDotCnt + "回", mDataNum, 1);
                break;
            case 104:
                characStatus[mDataNum].deBuffEff[0] = NGUITools.AddChild(characObj[mDataNum], actionBuffObj[11]);
                characStatus[mDataNum].deBuffEff[0].transform.localPosition = new Vector3(0f, 12f, v3OriginCharac[mDataNum].z - 1.35f);
                characStatus[mDataNum].deBuffEff[0].transform.localScale = new Vector3(7.5f, 7.5f, 1f);
                SetCharacterBuff(mDataNum, characAnim[mDataNum].transform.localPosition, 204, mValue);
                // Counters above zero keep OffCharacDeBuff from destroying the effect.
                characStatus[mDataNum].buffAccCnt = 1;
                break;
            case 107:
                characStatus[mDataNum].deBuffEff[0] = NGUITools.AddChild(characObj[mDataNum], actionBuffObj[10]);
                characStatus[mDataNum].deBuffEff[0].transform.localPosition = new Vector3(0f, 7.3f, v3OriginCharac[mDataNum].z - 2.1f);
                characStatus[mDataNum].deBuffEff[0].transform.localScale = new Vector3(7.5f, 7.5f, 1f);
                SetCharacterBuff(mDataNum, characAnim[mDataNum].transform.localPosition, 203, mValue);
                characStatus[mDataNum].buffAvoidCnt = 1;
                // A positive value shows a plus-signed label with style 0. Zero or a negative
                // value uses STR_AVOID with style 1, so -20 shows as the prefix followed by -20%.
                if (mValue > 0)
                {
                    SetCharacBuffStateText("回避 +" + mValue + "%", mDataNum, 0);
                }
                else
                {
                    SetCharacBuffStateText(STR_AVOID + mValue + "%", mDataNum, 1);
                }
                break;
            case 110:
                characStatus[mDataNum].deBuffEff[0] = NGUITools.AddChild(characObj[mDataNum], actionBuffObj[6]);
                characStatus[mDataNum].deBuffEff[0].transform.localPosition = new Vector3(0f, 16.3f, v3OriginCharac[mDataNum].z - 0.1f);
                characStatus[mDataNum].deBuffEff[0].transform.localScale = new Vector3(7.5f, 7.5f, 1f);
                // Sets the stop flag with one remaining count. The label shows that count.
                characStatus[mDataNum].buffActStop = 1;
                characStatus[mDataNum].buffActStopCnt = 1;
                SetCharacBuffStateText(STR_STOP + characStatus[mDataNum].buffActStopCnt + "回", mDataNum, 1);
                break;
            case 118:
                characStatus[mDataNum].deBuffEff[0] = NGUITools.AddChild(characObj[mDataNum], actionBuffObj[9]);
                characStatus[mDataNum].deBuffEff[0].transform.localPosition = new Vector3(0f, 10f, v3OriginCharac[mDataNum].z - 0.1f);
                characStatus[mDataNum].deBuffEff[0].transform.localScale = new Vector3(7.5f, 7.5f, 1f);
                SetCharacterBuff(mDataNum, characAnim[mDataNum].transform.localPosition, 201, mValue);
                break;
            case 119:
                // Parented to the Head child. The repair_no flag set below keeps OffCharacDeBuff
                // from removing the effect while the character is alive.
                transform = characObj[mDataNum].transform.FindChild("Head");
                characStatus[mDataNum].deBuffEff[0] = NGUITools.AddChild(transform.gameObject, actionBuffObj[12]);
                characStatus[mDataNum].deBuffEff[0].transform.localPosition = new Vector3(0f, 7f, v3OriginCharac[mDataNum].z - 4.1f);
                characStatus[mDataNum].repair_no = true;
                break;
            case 120:
                characStatus[mDataNum].deBuffEff[0] = NGUITools.AddChild(characObj[mDataNum], actionBuffObj[13]);
                characStatus[mDataNum].deBuffEff[0].transform.localPosition = new Vector3(0f, 10f, v3OriginCharac[mDataNum].z - 0.1f);
                characStatus[mDataNum].deBuffEff[0].transform.localScale = new Vector3(7.5f, 7.5f, 1f);
                // While the character is alive, targeting makes OffCharacDeBuff return early, so
                // the effect stays.
                characStatus[mDataNum].targeting = true;
                break;
        }
    }

    /// <summary>
    /// Monster version of SetCharacDeBuff with extra codes. Most use the same prefab slots and
    /// positions, but 106, 109 and 113 create no effect object, and 110/116 first check
    /// stopDebuffImmun.
    /// </summary>
    private void SetMonsterDeBuff(int mDataNum, int mBuffNum, int mValue)
    {
        Transform transform = null;
        switch (mBuffNum)
        {
            case 101:
                monsterStatus[mDataNum].deBuffEff[0] = NGUITools.AddChild(monsterObj[mDataNum], actionBuffObj[0]);
                monsterStatus[mDataNum].deBuffEff[0].transform.localPosition = new Vector3(0f, 7.3f, v3OriginMonster[mDataNum].z - 0.1f);
                monsterStatus[mDataNum].deBuffEff[0].transform.localScale = new Vector3(7.5f, 7.5f, 1f);
                SetMonsterBuff(mDataNum, monsterAnim[mDataNum].transform.localPosition, 201, mValue);
                break;
            case 102:
                transform = monsterObj[mDataNum].transform.FindChild("LArm");
                monsterStatus[mDataNum].deBuffEff[0] = NGUITools.AddChild(transform.gameObject, actionBuffObj[1]);
                monsterStatus[mDataNum].deBuffEff[0].transform.localPosition = new Vector3(0f, 0f, v3OriginMonster[mDataNum].z - 0.1f);
                SetMonsterBuff(mDataNum, monsterAnim[mDataNum].transform.localPosition, 202, mValue);
                break;
            case 103:
            case 114:
                monsterStatus[mDataNum].deBuffEff[0] = NGUITools.AddChild(monsterObj[mDataNum], actionBuffObj[2]);
                monsterStatus[mDataNum].deBuffEff[0].transform.localPosition = new Vector3(0f, 7.3f, v3OriginMonster[mDataNum].z - 1f);
                monsterStatus[mDataNum].deBuffEff[0].transform.localScale = new Vector3(7.5f, 7.5f, 1f);
                if (mBuffNum == 103)
                {
                    monsterStatus[mDataNum].buffDotDmg = monsterStatus[mDataNum].fullHp * 0.1f;
                    monsterStatus[mDataNum].buffDotCnt = mValue;
                }
                else
                {
                    monsterStatus[mDataNum].buffDotDmg = monsterStatus[mDataNum].fullHp * 0.1f;
                    monsterStatus[mDataNum].buffDotCnt = 1;
                }
                SetMonsterBuffStateText(STR_DOT + monsterStatus[mDataNum].buffDotCnt + "回", mDataNum, 1);
                break;
            case 104:
                monsterStatus[mDataNum].deBuffEff[0] = NGUITools.AddChild(monsterObj[mDataNum], actionBuffObj[11]);
                monsterStatus[mDataNum].deBuffEff[0].transform.localPosition = new Vector3(0f, 12f, v3OriginMonster[mDataNum].z - 0.1f);
                monsterStatus[mDataNum].deBuffEff[0].transform.localScale = new Vector3(7.5f, 7.5f, 1f);
                SetMonsterBuff(mDataNum, monsterAnim[mDataNum].transform.localPosition, 204, mValue);
                monsterStatus[mDataNum].buffAccCnt = 1;
                break;
            case 106:
                // Code 106 ignores mValue and always forwards -50 with buff code 204. It also sets
                // the target flag and count without spawning a visual.
                SetMonsterBuff(mDataNum, monsterAnim[mDataNum].transform.localPosition, 204, -50);
                monsterStatus[mDataNum].buffTarget = 1;
                monsterStatus[mDataNum].buffTargetCnt = 1;
                break;
            case 107:
                monsterStatus[mDataNum].deBuffEff[0] = NGUITools.AddChild(monsterObj[mDataNum], actionBuffObj[10]);
                monsterStatus[mDataNum].deBuffEff[0].transform.localPosition = new Vector3(0f, 7.3f, v3OriginMonster[mDataNum].z - 2.1f);
                monsterStatus[mDataNum].deBuffEff[0].transform.localScale = new Vector3(7.5f, 7.5f, 1f);
                SetMonsterBuff(mDataNum, monsterAnim[mDataNum].transform.localPosition, 203, mValue);
                monsterStatus[mDataNum].buffAvoidCnt = 1;
                break;
            case 108:
            case 115:
                monsterStatus[mDataNum].deBuffEff[0] = NGUITools.AddChild(monsterObj[mDataNum], actionBuffObj[3]);
                monsterStatus[mDataNum].deBuffEff[0].transform.localPosition = new Vector3(0f, 7.3f, v3OriginMonster[mDataNum].z - 0.1f);
                monsterStatus[mDataNum].deBuffEff[0].transform.localScale = new Vector3(7.5f, 7.5f, 1f);
                // Codes 108 and 115 only show a fixed label here and set no stop counter in this
                // method.
                SetMonsterBuffStateText("行動不能 1回", mDataNum, 1);
                break;
            case 109:
                // Code 109 heals all characters and leaves the monster untouched.
                SetAllCharacHealBuff();
                break;
            case 110:
            case 116:
                // An immune monster gets a short-lived effect in deBuffEff slot 1, destroyed after
                // one second. OffMonsterDeBuff is then called and the case exits before any stop
                // counters are set.
                if (monsterStatus[mDataNum].stopDebuffImmun)
                {
                    monsterStatus[mDataNum].deBuffEff[1] = NGUITools.AddChild(monsterObj[mDataNum], actionBuffObj[7]);
                    monsterStatus[mDataNum].deBuffEff[1].transform.localPosition = new Vector3(0f, 7.3f, v3OriginMonster[mDataNum].z - 0.1f);
                    Destroy(monsterStatus[mDataNum].deBuffEff[1], 1f);
                    OffMonsterDeBuff(mDataNum);
                    break;
                }
                monsterStatus[mDataNum].deBuffEff[0] = NGUITools.AddChild(monsterObj[mDataNum], actionBuffObj[6]);
                monsterStatus[mDataNum].deBuffEff[0].transform.localPosition = new Vector3(0f, 16.3f, v3OriginMonster[mDataNum].z - 0.1f);
                monsterStatus[mDataNum].deBuffEff[0].transform.localScale = new Vector3(7.5f, 7.5f, 1f);
                // 110 stops the monster for one count and 116 for two. Both set the same flag.
                if (mBuffNum == 110)
                {
                    monsterStatus[mDataNum].buffActStop = 1;
                    monsterStatus[mDataNum].buffActStopCnt = 1;
                }
                else
                {
                    monsterStatus[mDataNum].buffActStop = 1;
                    monsterStatus[mDataNum].buffActStopCnt = 2;
                }
                SetMonsterBuffStateText(STR_STOP + monsterStatus[mDataNum].buffActStopCnt + "回", mDataNum, 1);
                break;
            case 111:
                // Effect is parented under the Eff child of the monster object.
                transform = monsterObj[mDataNum].transform.FindChild("Eff");
                monsterStatus[mDataNum].deBuffEff[0] = NGUITools.AddChild(transform.gameObject, actionBuffObj[4]);
                monsterStatus[mDataNum].deBuffEff[0].transform.localPosition = new Vector3(0f, 0f, v3OriginMonster[mDataNum].z - 0.1f);
                SetMonsterBuffStateText("行動不能 1回", mDataNum, 1);
                break;
            case 112:
                transform = monsterObj[mDataNum].transform.FindChild("Head");
                monsterStatus[mDataNum].deBuffEff[0] = NGUITools.AddChild(transform.gameObject, actionBuffObj[5]);
                monsterStatus[mDataNum].deBuffEff[0].transform.localPosition = new Vector3(0f, 4f, v3OriginMonster[mDataNum].z - 4.1f);
                // sameChAtk makes OffMonsterDeBuff return immediately, so this effect and its
                // flags stay until that flag is cleared elsewhere.
                monsterStatus[mDataNum].sameChAtk = true;
                break;
            case 113:
                // Swap only happens outside boss battles, and only for front slots 0 and 1. Each
                // pairs with the slot two behind it (0 with 2, 1 with 3), and both must be alive.
                // Otherwise the code does nothing.
                if (!bossBattle && mDataNum < 2)
                {
                    if (mDataNum == 0)
                    {
                        if (monsterStatus[0].alive && monsterStatus[2].alive)
                        {
                            SKILL_DELAY_TIME = 1.4f;
                            StartCoroutine(StartMonsterTurnExit(mDataNum, 2));
                            SetMonsterBuffStateText("交換 1回", mDataNum, 1);
                        }
                        break;
                    }
                    if (mDataNum == 1 && monsterStatus[1].alive && monsterStatus[3].alive)
                    {
                        SKILL_DELAY_TIME = 1.4f;
                        StartCoroutine(StartMonsterTurnExit(mDataNum, 3));
                        SetMonsterBuffStateText("交換 1回", mDataNum, 1);
                    }
                    break;
                }
                break;
            // On a monster, code 118 only spawns the visual. Unlike the character case, no buff is
            // forwarded.
            case 118:
                monsterStatus[mDataNum].deBuffEff[0] = NGUITools.AddChild(monsterObj[mDataNum], actionBuffObj[9]);
                monsterStatus[mDataNum].deBuffEff[0].transform.localPosition = new Vector3(0f, 10f, v3OriginMonster[mDataNum].z - 0.1f);
                monsterStatus[mDataNum].deBuffEff[0].transform.localScale = new Vector3(7.5f, 7.5f, 1f);
                break;
            case 119:
                transform = monsterObj[mDataNum].transform.FindChild("Head");
                monsterStatus[mDataNum].deBuffEff[0] = NGUITools.AddChild(transform.gameObject, actionBuffObj[12]);
                monsterStatus[mDataNum].deBuffEff[0].transform.localPosition = new Vector3(0f, 7f, v3OriginMonster[mDataNum].z - 4.1f);
                monsterStatus[mDataNum].repair_no = true;
                break;
            case 120:
                monsterStatus[mDataNum].deBuffEff[0] = NGUITools.AddChild(monsterObj[mDataNum], actionBuffObj[13]);
                monsterStatus[mDataNum].deBuffEff[0].transform.localPosition = new Vector3(0f, 10f, v3OriginMonster[mDataNum].z - 0.1f);
                monsterStatus[mDataNum].deBuffEff[0].transform.localScale = new Vector3(7.5f, 7.5f, 1f);
                monsterStatus[mDataNum].targeting = true;
                break;
        }
    }

    /// <summary>
    /// Destroys the effect in deBuffEff slot 0 unless something still needs it. A sameChAtk unit
    /// keeps everything. An alive unit keeps repair_no and targeting, and the effect stays. A dead
    /// unit has those flags cleared before the counter check. The effect is destroyed only when all
    /// six counters are zero.
    /// </summary>
    private void OffCharacDeBuff(int mDataNum)
    {
        if (characStatus[mDataNum].sameChAtk)
        {
            return;
        }
        if (characStatus[mDataNum].alive && characStatus[mDataNum].repair_no)
        {
            return;
        }
        // Reached only when the unit is dead or repair_no was already false, so this clears the
        // flag just for dead units.
        characStatus[mDataNum].repair_no = false;
        if (characStatus[mDataNum].alive && characStatus[mDataNum].targeting)
        {
            return;
        }
        characStatus[mDataNum].targeting = false;
        if (characStatus[mDataNum].buffAccCnt > 0 || characStatus[mDataNum].buffActStopCnt > 0 || characStatus[mDataNum].buffAtkCnt > 0 || characStatus[mDataNum].buffAvoidCnt > 0 || characStatus[mDataNum].buffDefCnt > 0 || characStatus[mDataNum].buffDotCnt > 0)
        {
            return;
        }
        Destroy(characStatus[mDataNum].deBuffEff[0]);
    }

    /// <summary>
    /// Same guard order as the single-argument overload. It destroys the chosen effect slot after
    /// mDelay seconds instead of slot 0 at once.
    /// </summary>
    private void OffCharacDeBuff(int mDataNum, int mEffNum, float mDelay)
    {
        if (characStatus[mDataNum].sameChAtk)
        {
            return;
        }
        if (characStatus[mDataNum].alive && characStatus[mDataNum].repair_no)
        {
            return;
        }
        characStatus[mDataNum].repair_no = false;
        if (characStatus[mDataNum].alive && characStatus[mDataNum].targeting)
        {
            return;
        }
        characStatus[mDataNum].targeting = false;
        if (characStatus[mDataNum].buffAccCnt > 0 || characStatus[mDataNum].buffActStopCnt > 0 || characStatus[mDataNum].buffAtkCnt > 0 || characStatus[mDataNum].buffAvoidCnt > 0 || characStatus[mDataNum].buffDefCnt > 0 || characStatus[mDataNum].buffDotCnt > 0)
        {
            return;
        }
        Destroy(characStatus[mDataNum].deBuffEff[mEffNum], mDelay);
    }

    /// <summary>
    /// Monster version of OffCharacDeBuff with the same guards and the same order.
    /// </summary>
    private void OffMonsterDeBuff(int mDataNum)
    {
        if (monsterStatus[mDataNum].sameChAtk)
        {
            return;
        }
        if (monsterStatus[mDataNum].alive && monsterStatus[mDataNum].repair_no)
        {
            return;
        }
        monsterStatus[mDataNum].repair_no = false;
        if (monsterStatus[mDataNum].alive && monsterStatus[mDataNum].targeting)
        {
            return;
        }
        monsterStatus[mDataNum].targeting = false;
        if (monsterStatus[mDataNum].buffAccCnt > 0 || monsterStatus[mDataNum].buffActStopCnt > 0 || monsterStatus[mDataNum].buffAtkCnt > 0 || monsterStatus[mDataNum].buffAvoidCnt > 0 || monsterStatus[mDataNum].buffDefCnt > 0 || monsterStatus[mDataNum].buffDotCnt > 0)
        {
            return;
        }
        Destroy(monsterStatus[mDataNum].deBuffEff[0]);
    }

    /// <summary>
    /// Monster version of the delayed overload. It destroys deBuffEff[mEffNum] after mDelay seconds
    /// once the guards pass.
    /// </summary>
    private void OffMonsterDeBuff(int mDataNum, int mEffNum, float mDelay)
    {
        if (monsterStatus[mDataNum].sameChAtk)
        {
            return;
        }
        if (monsterStatus[mDataNum].alive && monsterStatus[mDataNum].repair_no)
        {
            return;
        }
        monsterStatus[mDataNum].repair_no = false;
        if (monsterStatus[mDataNum].alive && monsterStatus[mDataNum].targeting)
        {
            return;
        }
        monsterStatus[mDataNum].targeting = false;
        if (monsterStatus[mDataNum].buffAccCnt > 0 || monsterStatus[mDataNum].buffActStopCnt > 0 || monsterStatus[mDataNum].buffAtkCnt > 0 || monsterStatus[mDataNum].buffAvoidCnt > 0 || monsterStatus[mDataNum].buffDefCnt > 0 || monsterStatus[mDataNum].buffDotCnt > 0)
        {
            return;
        }
        Destroy(monsterStatus[mDataNum].deBuffEff[mEffNum], mDelay);
    }

    /// <summary>
    /// Runs the cut-in sequence only when DownloadManager reports connectivity. Otherwise type 0
    /// moves the battle phase straight to 2 through the singleton instance and skips the sequence.
    /// </summary>
    private void CreateCutInEff(int mType)
    {
        if (DownloadManager.InternetStatus())
        {
            StartCoroutine(CharacterCutInEff(mType));
            return;
        }
        if (mType == 0)
        {
            instance.eBattlePhase = 2;
        }
    }

    /// <summary>
    /// Runs pending actions in a fixed order, each waiting for its animation before the next
    /// starts: position swap, then support entry, then gem attacks. After that it opens the cut-in
    /// UI. For example, CHANGE_TIME 0.5 and SPEED 1 wait 0.5 s for a swap and 1.1 s for a support
    /// entry.
    /// </summary>
    private IEnumerator CharacterCutInEff(int mType)
    {
        if (changeCharacPosEnable)
        {
            StartCoroutine(ChangeCharacterBattlePos(changeCharacNum1, changeCharacNum2));
            yield return new WaitForSeconds(CHANGE_TIME / (float)SPEED);
            changeCharacPosEnable = false;
            MonoSingleton<UI_Manager>.instance.InitChangePosData();
        }
        if (supportCharacPosEnable)
        {
            // In DEFENSE mode the supporter enters. In other modes it replaces a character. Both
            // use changeCharacNum1 and changeCharacNum2.
            if (MonoSingleton<SysDataMgr>.instance.battleMode == BATTLE_MODE.DEFENSE)
            {
                StartCoroutine(EnterSupportCharacter(changeCharacNum1, changeCharacNum2));
            }
            else
            {
                StartCoroutine(ChangeSupportCharacter(changeCharacNum1, changeCharacNum2));
            }
            yield return new WaitForSeconds((2f * CHANGE_TIME + 0.1f) / (float)SPEED);
            supportCharacPosEnable = false;
        }
        if (gemTouchAtkAndBuff)
        {
            // Gem attacks run one after another, each waiting gemProcTime[i]/SPEED before the next
            // starts.
            for (int i = 0; i < gemTouchCount; i++)
            {
                StartCoroutine(TouchGemAttack(i));
                yield return new WaitForSeconds(gemProcTime[i] / (float)SPEED);
            }
            gemTouchAtkAndBuff = false;
            gemTouchCount = 0;
        }
        cutInTypeNum = mType;
        // Raising skillEventStart here, after the waits, keeps swaps and support calls blocked
        // while the cut-in plays.
        skillEventStart = true;
        // Instantiates the cut-in UI from resources and gives the instance the plain name
        // UI_CutIn.
        MonoSingleton<CommonFunction>.instance.GetResPrefab("MenuPrefab/UI_CutIn").name = "UI_CutIn";
    }

    /// <summary>
    /// Moves a character that has just become ready to act toward the front of chBattlePlayQueue.
    /// It first finds the lowest flagged slot in nextPlayQueue. With no flagged slot, the order
    /// resets to 0,1,2,3. Init calls only do that reset and never promote.
    /// </summary>
    protected void RemakePlayQueue(bool mInit, int mDataNum, int mUf)
    {
        int num = 0;
        int num2 = 0;
        int num3 = 0;
        bool flag = false;
        bool flag2 = false;
        num = 0;
        while (true)
        {
            if (num < MEMBER_COUNT)
            {
                if (nextPlayQueue[num])
                {
                    num2 = num;
                    flag2 = true;
                    break;
                }
                num++;
                continue;
            }
            break;
        }
        if (mInit)
        {
            if (!flag2)
            {
                remakeQueueIndex = 0;
                for (num = 0; num < MEMBER_COUNT; num++)
                {
                    chBattlePlayQueue[num] = num;
                }
            }
            return;
        }
        if (!flag2)
        {
            remakeQueueIndex = 0;
            for (num = 0; num < MEMBER_COUNT; num++)
            {
                chBattlePlayQueue[num] = num;
            }
            return;
        }
        // Stops when four slots are already promoted, or when the next free position already holds
        // the first flagged slot.
        if (remakeQueueIndex > 3 || num2 == chBattlePlayQueue[remakeQueueIndex])
        {
            return;
        }
        // Example: queue [0,1,2,3], remakeQueueIndex 0, mDataNum 2 gives [2] as the prefix. The
        // fill loop then appends 0, 1 and 3 in ascending order, giving [2,0,1,3] and
        // remakeQueueIndex 1.
        chBattlePlayQueue[remakeQueueIndex] = mDataNum;
        remakeQueueIndex++;
        num3 = remakeQueueIndex;
        for (num = 0; num < MEMBER_COUNT; num++)
        {
            flag = false;
            for (int i = 0; i < remakeQueueIndex; i++)
            {
                if (chBattlePlayQueue[i] == num)
                {
                    flag = true;
                    break;
                }
            }
            if (!flag && num3 < MEMBER_COUNT)
            {
                chBattlePlayQueue[num3] = num;
                num3++;
            }
        }
        // The prefix can repeat a slot, for example [2,2,0,1]. This finds the first later copy of
        // slot 0's value and rewrites from that position with every other index in ascending
        // order, giving [2,0,1,3]. num5 stops at 3, so any surplus values overwrite the last
        // position.
        int num4 = chBattlePlayQueue[0];
        int num5 = 0;
        bool flag3 = false;
        num = 1;
        while (true)
        {
            if (num < MEMBER_COUNT)
            {
                if (num4 == chBattlePlayQueue[num])
                {
                    num5 = num;
                    flag3 = true;
                    break;
                }
                num++;
                continue;
            }
            break;
        }
        if (flag3)
        {
            for (num = 0; num < MEMBER_COUNT; num++)
            {
                if (num != num4)
                {
                    Debug.Log("reArr " + num5);
                    chBattlePlayQueue[num5] = num;
                    if (num5 < 3)
                    {
                        num5++;
                    }
                }
            }
            return;
        }
        // This block runs once, since each path ends in break. If slot 0 had no duplicate, it
        // repeats the same repair for the value at position 1, then for the value at position 2.
        while (!flag3)
        {
            num4 = chBattlePlayQueue[1];
            num = 2;
            while (true)
            {
                if (num < MEMBER_COUNT)
                {
                    if (num4 == chBattlePlayQueue[num])
                    {
                        num5 = num;
                        flag3 = true;
                        break;
                    }
                    num++;
                    continue;
                }
                break;
            }
            if (flag3)
            {
                for (num = 1; num < MEMBER_COUNT; num++)
                {
                    if (num != num4)
                    {
                        Debug.Log("reArr " + num5);
                        chBattlePlayQueue[num5] = num;
                        if (num5 < 3)
                        {
                            num5++;
                        }
                    }
                }
                break;
            }
            if (!flag3)
            {
                num4 = chBattlePlayQueue[2];
                for (num = 3; num < MEMBER_COUNT; num++)
                {
                    if (num4 == chBattlePlayQueue[num])
                    {
                        num5 = num;
                        flag3 = true;
                        break;
                    }
                }
            }
            if (flag3)
            {
                for (num = 2; num < MEMBER_COUNT; num++)
                {
                    if (num != num4)
                    {
                        chBattlePlayQueue[num5] = num;
                        if (num5 < 3)
                        {
                            num5++;
                        }
                    }
                }
            }
            break;
        }
    }

    /// <summary>
    /// Resets the monster action order to slot order 0,1,2,3.
    /// </summary>
    protected void InitBattleMonsterQueue()
    {
        for (int i = 0; i < MEMBER_COUNT; i++)
        {
            monBattlePlayQueue[i] = i;
        }
    }
    /// <summary>
    /// Swaps are refused while a support entry is pending or a death animation plays, in phase 20,
    /// when all four monsters are dead, during a skill event, when the battle is not running, or
    /// when eBattleCondition is 5.
    /// </summary>
    public bool CheckEnableCharacChange()
    {
        if (supportCharacPosEnable || deadAniPlaying)
        {
            return false;
        }
        int status = eBattlePhase;
        if (status == 20)
        {
            return false;
        }
        if (!monsterStatus[0].alive && !monsterStatus[1].alive && !monsterStatus[2].alive && !monsterStatus[3].alive)
        {
            return false;
        }
        if (skillEventStart || !isRunning)
        {
            return false;
        }
        if (eBattleCondition == 5)
        {
            return false;
        }
        return true;
    }
    /// <summary>
    /// True while any living monster has not yet used its attack this round.
    /// </summary>
    private bool CheckMonsterActRemain()
    {
        int num = 0;
        for (num = 0; num < MEMBER_COUNT; num++)
        {
            if (monsterStatus[num].alive && !monsterStatus[num].atkAct)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// True if any character slot has a pending action flag.
    /// </summary>
    private bool CheckSkillActRemain()
    {
        int num = 0;
        int num2 = 0;
        for (num = 0; num < MEMBER_COUNT; num++)
        {
            if (nextPlayQueue[num])
            {
                num2++;
            }
        }
        if (num2 == 0)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Uses the slot index as the Spine track index. It returns true if any living character's
    /// current animation on that track is attack_01. An empty track or a track with no animation is
    /// skipped.
    /// </summary>
    private bool CheckMyAttackAnimPlay()
    {
        int num = 0;
        int num2 = 0;
        for (num = 0; num < MEMBER_COUNT; num++)
        {
            if (!characStatus[num].alive)
            {
                continue;
            }
            if (characAnim[num].state.GetCurrent(num) == null || characAnim[num].state.GetCurrent(num).animation == null)
            {
                continue;
            }
            if (characAnim[num].state.GetCurrent(num).animation.name == "attack_01")
            {
                num2++;
            }
        }
        if (num2 == 0)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// True if any character has an active skill entry in skillActQueue.
    /// </summary>
    private bool CheckMySkillAnimPlay()
    {
        int num = 0;
        int num2 = 0;
        for (num = 0; num < MEMBER_COUNT; num++)
        {
            if (skillActQueue[num])
            {
                num2++;
            }
        }
        if (num2 == 0)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Monster version of CheckMyAttackAnimPlay, again reading track index equal to slot index.
    /// </summary>
    private bool CheckMonsAttackAnimPlay()
    {
        int num = 0;
        int num2 = 0;
        for (num = 0; num < MEMBER_COUNT; num++)
        {
            if (!monsterStatus[num].alive)
            {
                continue;
            }
            if (monsterAnim[num].state.GetCurrent(num) == null || monsterAnim[num].state.GetCurrent(num).animation == null)
            {
                continue;
            }
            if (monsterAnim[num].state.GetCurrent(num).animation.name == "attack_01")
            {
                num2++;
            }
        }
        if (num2 == 0)
        {
            return false;
        }
        return true;
    }

    private bool CheckMonsSkillAnimPlay()
    {
        int num = 0;
        int num2 = 0;
        for (num = 0; num < MEMBER_COUNT; num++)
        {
            if (skillMonsQueue[num])
            {
                num2++;
            }
        }
        if (num2 == 0)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// If the attack animation is not playing, the character is flagged, its attack is cleared and
    /// it is promoted in the play order right away. Otherwise it is only flagged, and
    /// characAtkAndSkill is raised so the order is handled after the animation.
    /// </summary>
    private void checkAttackPlayWait(int mDataNum)
    {
        if (!characStatus[mDataNum].atkAnimPlay)
        {
            nextPlayQueue[mDataNum] = true;
            characStatus[mDataNum].atkAct = false;
            RemakePlayQueue(false, mDataNum, 4);
        }
        else
        {
            characAtkAndSkill = true;
            nextPlayQueue[mDataNum] = true;
        }
    }

    /// <summary>
    /// If the current animation is hit, this waits exactly one frame, not until the animation ends.
    /// It then flags the character and stores it in characSkillWaitNum with monsterAtkWait set.
    /// </summary>
    private IEnumerator checkHitPlayWait(int mDataNum)
    {
        if (characAnim[mDataNum].state.GetCurrent(mDataNum).animation.name == "hit")
        {
            yield return null;
        }
        nextPlayQueue[mDataNum] = true;
        characStatus[mDataNum].atkAct = false;
        characSkillWaitNum = mDataNum;
        monsterAtkWait = true;
    }
    /// <summary>
    /// Support is refused for a dead character, while an active object named UI_ScenarioMod exists,
    /// in phase 20, when all monsters are dead, during a skill event, when the battle is stopped,
    /// or while a swap or support entry is pending.
    /// </summary>
    private bool CheckReadySupportEnable(int characNum)
    {
        if (!characStatus[characNum].alive || GameObject.Find("UI_ScenarioMod") != null)
        {
            return false;
        }
        int status = eBattlePhase;
        if (status == 20)
        {
            return false;
        }
        if (!monsterStatus[0].alive && !monsterStatus[1].alive && !monsterStatus[2].alive && !monsterStatus[3].alive)
        {
            return false;
        }
        if (skillEventStart || !isRunning)
        {
            return false;
        }
        if (changeCharacPos || supportCharacPosEnable)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Picks the character with the lowest hp among slots not flagged in nextPlayQueue, matching by
    /// hp value. Ties go to the lower index, and the result is 0 if no slot matches. Example: hp
    /// {50,20,80,20}, none flagged: sorted descending {80,50,20,20}, last match slot 1, returns 1.
    /// </summary>
    private int FindChangeCharacOfSupporter()
    {
        int num = 0;
        int num2 = 0;
        int num3 = 0;
        int num4 = 0;
        int[] array = new int[4];
        for (num = 0; num < 4; num++)
        {
            array[num] = characStatus[num].hp;
        }
        for (num = 0; num < 3; num++)
        {
            for (num2 = num + 1; num2 < 4; num2++)
            {
                if (array[num] < array[num2])
                {
                    num4 = array[num];
                    array[num] = array[num2];
                    array[num2] = num4;
                }
            }
        }
        // The outer loop does not stop at the first match, so num3 ends on the match for the
        // smallest sorted hp value that has one.
        for (num = 0; num < 4; num++)
        {
            for (num2 = 0; num2 < 4; num2++)
            {
                if (!nextPlayQueue[num2] && array[num] == characStatus[num2].hp)
                {
                    num3 = num2;
                    break;
                }
            }
        }
        return num3;
    }

    /// <summary>
    /// Counts down supportCoolTm ticks of 1/SPEED seconds on the label of each support gauge that
    /// is filled. Example: supportCoolTm 3 and SPEED 2 show 3, 2, 1, 0 at 0.5 s steps. Both labels
    /// are hidden at the end, or at once when neither gauge is filled.
    /// </summary>
    private IEnumerator ReadSupporterCool(int mArrNum)
    {
        var mCount = 0;
        if (supportGage[0].fillAmount > 0f)
        {
            supportReadyCoolLbl[0].gameObject.SetActive(true);
            supportReadyCoolLbl[0].text = string.Empty + supportCoolTm;
        }
        if (supportGage[1].fillAmount > 0f)
        {
            supportReadyCoolLbl[1].gameObject.SetActive(true);
            supportReadyCoolLbl[1].text = string.Empty + supportCoolTm;
        }
        if (supportGage[0].fillAmount > 0f || supportGage[1].fillAmount > 0f)
        {
            while (mCount < supportCoolTm)
            {
                yield return new WaitForSeconds(1f / (float)SPEED);
                mCount++;
                // Each gauge is re-checked every tick. A label whose gauge has emptied stops
                // updating but stays visible until the loop ends.
                if (supportGage[0].fillAmount > 0f)
                {
                    supportReadyCoolLbl[0].text = string.Empty + (supportCoolTm - mCount);
                }
                if (supportGage[1].fillAmount > 0f)
                {
                    supportReadyCoolLbl[1].text = string.Empty + (supportCoolTm - mCount);
                }
            }
        }
        supportReadyCoolLbl[0].gameObject.SetActive(false);
        supportReadyCoolLbl[1].gameObject.SetActive(false);
    }
}
