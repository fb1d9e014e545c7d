/*
 * Resolves single hits in battle for the partial BattleMgr, character against monster and monster
 * against character, and shows each result as floating HUD text. Both attack methods read and
 * change the shared characStatus and monsterStatus arrays. They reduce the target's defence from
 * the attacker's stat, add passive, buff and gem multipliers, and roll for a critical. They then
 * scale the damage by the matchup factor from GetBonusDamagePer and update HP, skill gauges and
 * gauge sprites. Normal attacks are split across several animation hits. The per-hit amount is
 * computed only when the caller's animation counter is 0, stored in calcNormalAtk, and reused for
 * the later hits, so callers must advance those counters between calls.
 */
using System;
using JsonFx.Json;
using UnityEngine;

public partial class BattleMgr : MonoSingleton<BattleMgr>
{
    /// <summary>
    /// Returns the matchup multiplier for an attacker/defender pair: a rate chosen from the two
    /// corp values times a cell of a 17x17 table picked by the two subset ids. A result of 0 comes
    /// back when either corp is outside 1..5, and both callers replace 0 with 1. Example: corp 1 vs
    /// 2 gives 1.3, subset 1 vs 3 gives cell [0,1] = 0.9, so the result is 1.17.
    /// </summary>
    private float GetBonusDamagePer(int mCorp1, int mCorp2, int mSub1, int mSub2)
    {
        float corpRate = 0f;
        int subRow = 0;
        int subCol = 0;
        // Rows are indexed by the attacker's mapped subset and columns by the defender's, so the
        // table is not symmetric: [0,1] is 0.9 while [1,0] is 1.1.
        float[,] subsetTable = new float[,] { 
            { 
                1f, 0.9f, 1.1f, 0.9f, 0.8f, 0.8f, 0.9f, 0.9f, 1.2f, 1.1f, 
                1.1f, 1.1f, 1.3f, 1.3f, 1.2f, 0.7f, 0.7f
             }, { 
                1.1f, 1f, 1.1f, 0.9f, 0.8f, 0.9f, 0.9f, 0.9f, 1.1f, 1f, 
                1f, 1.1f, 1.2f, 1.3f, 1.2f, 0.8f, 0.7f
             }, { 
                0.9f, 0.8f, 1f, 0.8f, 0.7f, 0.8f, 0.9f, 1f, 1.2f, 1.3f, 
                1.3f, 1.3f, 1.2f, 1.1f, 1.2f, 0.9f, 0.6f
             }, { 
                1.1f, 1.1f, 1.2f, 1f, 0.9f, 1f, 1.2f, 1.1f, 1f, 0.9f, 
                0.9f, 0.7f, 0.8f, 1.4f, 1.2f, 0.8f, 0.7f
             }, { 
                1.2f, 1.1f, 1.2f, 1.1f, 1f, 1.1f, 0.9f, 1f, 0.9f, 0.8f, 
                0.8f, 0.8f, 0.9f, 1.3f, 1.3f, 0.8f, 0.8f
             }, { 
                1.1f, 1.2f, 1.1f, 1f, 1.1f, 1f, 0.8f, 1.1f, 1.1f, 0.8f, 
                0.8f, 0.9f, 1f, 1.2f, 1.1f, 0.8f, 0.9f
             }, { 
                1.1f, 1.1f, 1.1f, 0.9f, 1.1f, 1.2f, 1f, 1.1f, 0.8f, 0.8f, 
                0.8f, 0.7f, 1f, 1.1f, 1.2f, 1f, 1f
             }, { 
                1f, 1.1f, 1.1f, 0.9f, 0.9f, 1.1f, 1.1f, 1f, 0.9f, 0.8f, 
                0.8f, 1f, 1.1f, 1.2f, 1.3f, 0.9f, 0.8f
             }, { 
                0.8f, 1f, 0.7f, 1.1f, 1.1f, 1.1f, 1f, 1.1f, 1f, 1.1f, 
                1f, 1.2f, 0.9f, 1.2f, 1.3f, 0.7f, 0.7f
             }, { 
                0.9f, 1f, 0.7f, 1.1f, 1.2f, 1.1f, 1f, 1f, 0.9f, 1f, 
                0.9f, 1f, 1f, 1.3f, 1.3f, 0.8f, 0.8f
             }, { 
                0.9f, 1.1f, 0.8f, 1.1f, 1.2f, 1.1f, 1.1f, 1f, 0.9f, 1f, 
                1f, 1.1f, 0.8f, 1.2f, 1.2f, 0.8f, 0.7f
             }, { 
                1f, 1.1f, 0.7f, 1f, 1.2f, 1f, 1.3f, 1f, 0.8f, 0.9f, 
                0.9f, 1f, 1.1f, 1.3f, 1.3f, 0.7f, 0.7f
             }, { 
                0.8f, 1f, 0.9f, 1.1f, 1.1f, 1.1f, 1.1f, 1.1f, 0.9f, 0.9f, 
                0.9f, 1f, 1f, 1.2f, 1.2f, 0.8f, 0.9f
             }, { 
                0.9f, 0.8f, 1f, 0.9f, 0.8f, 0.9f, 0.8f, 0.9f, 0.9f, 0.8f, 
                0.8f, 0.9f, 1f, 1.2f, 1.3f, 1.5f, 1.6f
             }, { 
                1f, 0.8f, 1f, 0.9f, 0.8f, 0.9f, 0.9f, 1f, 0.9f, 0.8f, 
                0.8f, 1f, 1.1f, 1.2f, 1.2f, 1.4f, 1.3f
             }, { 
                1.2f, 1.3f, 1.2f, 0.9f, 1f, 1.1f, 1f, 1.2f, 1.1f, 1f, 
                1f, 1f, 1.2f, 0.5f, 0.4f, 0.9f, 1f
             }, { 
                1.1f, 1.2f, 1f, 1.1f, 1.2f, 1.1f, 1f, 1f, 1.1f, 1f, 
                1f, 1.1f, 1f, 0.6f, 0.7f, 0.9f, 0.9f
             }
         };
        // Only corp values 1..5 on both sides set a rate; any other pair leaves corpRate at 0, and
        // that makes the whole product 0.
        switch (mCorp1)
        {
            case 1:
                if (mCorp2 == 1)
                {
                    corpRate = 1f;
                }
                else if (mCorp2 == 2)
                {
                    corpRate = 1.3f;
                }
                else if (mCorp2 == 3)
                {
                    corpRate = 0.7f;
                }
                else if (mCorp2 == 4)
                {
                    corpRate = 1.1f;
                }
                else if (mCorp2 == 5)
                {
                    corpRate = 0.7f;
                }
                break;

            case 2:
                if (mCorp2 == 1)
                {
                    corpRate = 0.7f;
                }
                else if (mCorp2 == 2)
                {
                    corpRate = 1f;
                }
                else if (mCorp2 == 3)
                {
                    corpRate = 1.3f;
                }
                else if (mCorp2 == 4)
                {
                    corpRate = 1.1f;
                }
                else if (mCorp2 == 5)
                {
                    corpRate = 0.7f;
                }
                break;

            case 3:
                if (mCorp2 == 1)
                {
                    corpRate = 1.3f;
                }
                else if (mCorp2 == 2)
                {
                    corpRate = 0.7f;
                }
                else if (mCorp2 == 3)
                {
                    corpRate = 1f;
                }
                else if (mCorp2 == 4)
                {
                    corpRate = 1.1f;
                }
                else if (mCorp2 == 5)
                {
                    corpRate = 0.7f;
                }
                break;

            case 4:
                if (mCorp2 == 1)
                {
                    corpRate = 0.9f;
                }
                else if (mCorp2 == 2)
                {
                    corpRate = 0.9f;
                }
                else if (mCorp2 == 3)
                {
                    corpRate = 0.9f;
                }
                else if (mCorp2 == 4)
                {
                    corpRate = 1f;
                }
                else if (mCorp2 == 5)
                {
                    corpRate = 1.5f;
                }
                break;

            case 5:
                if (mCorp2 == 1)
                {
                    corpRate = 1.1f;
                }
                else if (mCorp2 == 2)
                {
                    corpRate = 1.1f;
                }
                else if (mCorp2 == 3)
                {
                    corpRate = 1.1f;
                }
                else if (mCorp2 == 4)
                {
                    corpRate = 0.6f;
                }
                else if (mCorp2 == 5)
                {
                    corpRate = 1f;
                }
                break;
        }
        // Maps the sparse subset ids to dense table indices 0..16. Ids 2, 4, 7, 9, 15, 17, 22 and
        // any other unlisted value leave subRow at 0, so they read the first row.
        switch (mSub1)
        {
            case 1:
                subRow = 0;
                break;

            case 3:
                subRow = 1;
                break;

            case 5:
                subRow = 2;
                break;

            case 6:
                subRow = 3;
                break;

            case 8:
                subRow = 4;
                break;

            case 10:
                subRow = 5;
                break;

            case 11:
                subRow = 6;
                break;

            case 12:
                subRow = 7;
                break;

            case 13:
                subRow = 8;
                break;

            case 14:
                subRow = 9;
                break;

            // Hex labels are plain ids: 0x10 is 16, 0x12 is 18, 0x13 is 19, 0x15 is 21, 0x17 is
            // 23, 0x18 is 24.
            case 0x10:
                subRow = 10;
                break;

            // Id 18 goes to index 12 and id 19 to index 11, which is not ascending order; subCol
            // below uses the same pairing, so rows and columns stay aligned.
            case 0x12:
                subRow = 12;
                break;

            case 0x13:
                subRow = 11;
                break;

            case 20:
                subRow = 13;
                break;

            case 0x15:
                subRow = 14;
                break;

            case 0x17:
                subRow = 15;
                break;

            case 0x18:
                subRow = 0x10;
                break;
        }
        // Same id-to-index mapping as for subRow, applied to the defender; unlisted ids fall back
        // to column 0.
        switch (mSub2)
        {
            case 1:
                subCol = 0;
                break;

            case 3:
                subCol = 1;
                break;

            case 5:
                subCol = 2;
                break;

            case 6:
                subCol = 3;
                break;

            case 8:
                subCol = 4;
                break;

            case 10:
                subCol = 5;
                break;

            case 11:
                subCol = 6;
                break;

            case 12:
                subCol = 7;
                break;

            case 13:
                subCol = 8;
                break;

            case 14:
                subCol = 9;
                break;

            case 0x10:
                subCol = 10;
                break;

            case 0x12:
                subCol = 12;
                break;

            case 0x13:
                subCol = 11;
                break;

            case 20:
                subCol = 13;
                break;

            case 0x15:
                subCol = 14;
                break;

            case 0x17:
                subCol = 15;
                break;

            case 0x18:
                subCol = 0x10;
                break;
        }
        // Because corpRate defaults to 0, an unknown corp gives 0 even when both subsets are
        // valid.
        return (corpRate * subsetTable[subRow, subCol]);
    }

    /// <summary>
    /// Applies one hit from character mActNum to monster mTarget; mType 0 is a normal attack and
    /// any other value a skill. The defence steps run before the attack steps because the normal
    /// and skill formulas both subtract totalDef. A shielded target takes no damage and still uses
    /// up nothing. Each call also adds gauge points, can kill the target and refreshes the HP ratio
    /// and the attacker's skill gauge sprite. mSkillDmg is not read here; skill damage comes from
    /// CalcCharacSkillDmg.
    /// </summary>
    private void CharacAttackDamage(int mActNum, int mTarget, int mType, int mSkillDmg)
    {
        bool isCritical = false;
        float critDamage = 0f;
        float baseDamage = 0f;
        float defense = 0f;
        float buffAtkDamage = 0f;
        float buffDefBonus = 0f;
        // A protected target with shield charges left only shows a zero-value text (HUD type 2 or
        // 3 by slot). It loses no HP and no shield charge here.
        if (this.monsterStatus[mTarget].protect && (this.monsterStatus[mTarget].protectCnt > 0))
        {
            if (mTarget >= 2)
            {
                this.SetMonsterHudTextEff(mTarget, 0, 2, 1, Color.white);
            }
            else
            {
                this.SetMonsterHudTextEff(mTarget, 0, 3, 1, Color.white);
            }
            return;
        }
        defense = this.monsterStatus[mTarget].def;
        // The passive defence bonus is a fraction: pDefPer 0.2 on def 50 gives 60 after rounding.
        if (this.monsterStatus[mTarget].pDefPer > 0f)
        {
            defense = this.monsterStatus[mTarget].def * (1f + this.monsterStatus[mTarget].pDefPer);
            defense = Mathf.Round(defense);
        }
        // Each hit received uses up one defence buff charge, so a 3-charge buff covers three hits,
        // including each part of a multi-hit normal attack. When no charge is left,
        // OffMonsterDeBuff is called on every hit.
        if (this.monsterStatus[mTarget].buffDefCnt > 0)
        {
            buffDefBonus = defense * (this.monsterStatus[mTarget].buffDef / 100f);
            this.monsterStatus[mTarget].buffDefCnt--;
            if (this.monsterStatus[mTarget].buffDefCnt == 0)
            {
                this.OffMonsterDeBuff(mTarget);
            }
            buffDefBonus = Mathf.Round(buffDefBonus);
        }
        else
        {
            this.OffMonsterDeBuff(mTarget);
            buffDefBonus = 0f;
        }
        // Each part is truncated to int separately before the sum, so fractions never add up
        // across the two.
        int totalDef = ((int) defense) + ((int) buffDefBonus);
        int datAtk = this.characStatus[mActNum].datAtk;
        if (mType == 0)
        {
            // Only the first animation hit of a normal attack computes damage. (datAtk - totalDef)
            // is split evenly across normalAttack hits and stored in calcNormalAtk for the
            // remaining hits. Example: atk 100, def 40, 3 hits gives 20 per hit. The total-damage
            // counter for this attacker is reset at the same time.
            if (this.characNormalAtkAniCnt == 0)
            {
                datAtk -= totalDef;
                // If defence exceeds attack, this goes negative; later steps raise the final
                // damage to at least 1.
                this.calcNormalAtk = datAtk / ((float) this.characStatus[mActNum].normalAttack);
                this.normalAtkTotalDmg[mActNum] = 0;
            }
            baseDamage = Mathf.Round(this.calcNormalAtk);
        }
        else
        {
            // Skill damage is recomputed for each hit by CalcCharacSkillDmg; only the accumulated
            // total is reset on the first skill hit.
            if (this.characSkillAtkAniCnt == 0)
            {
                this.skillAtkTotalDmg[mActNum] = 0;
            }
            baseDamage = this.CalcCharacSkillDmg(mActNum, totalDef);
        }
        // The passive attack bonus applies only when CheckRun_MyPassiveSkill allows it for this
        // attacker/target pair.
        if ((this.characStatus[mActNum].pAtkPer > 0f) && this.CheckRun_MyPassiveSkill(mActNum, mTarget))
        {
            baseDamage *= 1f + this.characStatus[mActNum].pAtkPer;
            baseDamage = Mathf.Round(baseDamage);
        }
        // The attack buff adds buffAtk percent of the base damage. Its charge drops only on the
        // last animation hit of the sequence (normalAttack - 1 or skillAttackCnt - 1), so one
        // charge covers a whole multi-hit attack.
        if (this.characStatus[mActNum].buffAtkCnt > 0)
        {
            buffAtkDamage = baseDamage * (this.characStatus[mActNum].buffAtk / 100f);
            if (mType == 0)
            {
                if ((this.characStatus[mActNum].normalAttack - 1) == this.characNormalAtkAniCnt)
                {
                    this.characStatus[mActNum].buffAtkCnt -= 1;
                }
            }
            else if ((this.characStatus[mActNum].skillAttackCnt - 1) == this.characSkillAtkAniCnt)
            {
                this.characStatus[mActNum].buffAtkCnt -= 1;
            }
            // The buff icon slot 0 is cleared only when no passive attack bonus is left that would
            // still justify showing it.
            if (this.characStatus[mActNum].buffAtkCnt == 0)
            {
                this.OffCharacDeBuff(mActNum);
                if (this.characStatus[mActNum].pAtkPer == 0f)
                {
                    this.OffMyBuffIcon(mActNum, 0);
                }
            }
            baseDamage = Mathf.Round(baseDamage);
            buffAtkDamage = Mathf.Round(buffAtkDamage);
        }
        else
        {
            buffAtkDamage = 0f;
        }
        int mDamage = ((int) baseDamage) + ((int) buffAtkDamage);
        // The gem attack multiplier is applied to the whole sum and truncated. Unlike the attack
        // buff, it uses a charge on every hit, not once per sequence.
        if (this.characStatus[mActNum].gemAtkCnt > 0f)
        {
            mDamage = (int) (mDamage * this.characStatus[mActNum].gemBuffAtk);
            this.characStatus[mActNum].gemAtkCnt--;
        }
        int finalDamage = mDamage;
        float crt = this.characStatus[mActNum].crt;
        if ((this.characStatus[mActNum].pCriPer > 0f) && this.CheckRun_MyPassiveSkill(mActNum, mTarget))
        {
            crt = this.characStatus[mActNum].crt * (1f + this.characStatus[mActNum].pCriPer);
        }
        // Raised to at least 1 before the critical roll, so a critical on a zero-damage hit still
        // gives 1 * 1.5, which truncates to 1.
        if (finalDamage <= 0)
        {
            finalDamage = 1;
        }
        int critChance = 0;
        // addGetCri scales the crit chance; the exact value 1 skips the multiply. Example: crt 20
        // with addGetCri 1.5 gives a chance of 30.
        if (this.characStatus[mActNum].addGetCri == 1f)
        {
            critChance = (int) crt;
        }
        else
        {
            critChance = (int) (crt * this.characStatus[mActNum].addGetCri);
        }
        // With the test flag on, critChance is 0, and a roll of 1 or more never passes.
        if (this.TEST_SKILL)
        {
            critChance = 0;
        }
        // critChance works as a percentage against a roll from 1 to 100. A critical multiplies by
        // 1.5 and truncates: 21 becomes 31.
        if (NGUITools.RandomRange(1, 100) <= critChance)
        {
            isCritical = true;
            this.shakeCritical = true;
            critDamage = finalDamage * 1.5f;
            finalDamage = (int) critDamage;
        }
        // Every hit adds 5 to the target's gauge, and a rushing attacker gains 15 on the first
        // normal hit. These are clamped only on the attacker side later in this method.
        this.monsterStatus[mTarget].skillGage += 5;
        if ((this.characStatus[mActNum].actPattern == ACT_TYPE.RUSH) && (this.characNormalAtkAniCnt == 0))
        {
            this.characStatus[mActNum].skillGage += 15;
        }
        float bonusDamage = finalDamage;
        // The matchup factor is stored on the attacker so the text colour below can read it; a 0
        // result (unknown corp) is treated as neutral 1.
        this.characStatus[mActNum].bonusDmgPer = this.GetBonusDamagePer(this.characStatus[mActNum].corp, this.monsterStatus[mTarget].corp, this.characStatus[mActNum].subset, this.monsterStatus[mTarget].subset);
        if (this.characStatus[mActNum].bonusDmgPer == 0f)
        {
            this.characStatus[mActNum].bonusDmgPer = 1f;
        }
        bonusDamage *= this.characStatus[mActNum].bonusDmgPer;
        // Extra damage taken by the target is applied only when above 1; values of 1 or below are
        // ignored, not used to reduce damage.
        if (this.monsterStatus[mTarget].addGetDmg > 1f)
        {
            finalDamage = Mathf.RoundToInt(bonusDamage * this.monsterStatus[mTarget].addGetDmg);
        }
        else
        {
            finalDamage = Mathf.RoundToInt(bonusDamage);
        }
        // The card option rule may rewrite the final damage. It gets the critical flag and true
        // for the character-as-attacker side, and false because this is the in-attack pass.
        finalDamage = this.SetMyCard_OptionRule1(mActNum, mTarget, mType, isCritical, finalDamage, true, false);
        if (finalDamage <= 0)
        {
            finalDamage = 1;
        }
        // Normal attacks from slots above 1 deal 70% damage, applied after the floor of 1;
        // Mathf.RoundToInt can take a 1 down to 1 (0.7 rounds to 1).
        if ((mType == 0) && (mActNum > 1))
        {
            finalDamage = Mathf.RoundToInt(finalDamage * 0.7f);
        }
        this.monsterStatus[mTarget].hp -= finalDamage;
        // In the tutorial phase 32, the last hit of a skill sets the target's HP to 0, whatever
        // the damage was.
        if (MonoSingleton<SysDataMgr>.instance.CheckTutorial() && (mType == 1) && (MonoSingleton<TutorialMgr>.instance.phaseNum == T_PHASE_NUM.PHASE_32) && ((this.characStatus[mActNum].skillAttackCnt - 1) == this.characSkillAtkAniCnt))
        {
            this.monsterStatus[mTarget].hp = 0;
        }
        // A critical sets both actors' action patterns and record flags and shows two texts: a
        // white critical banner and the yellow number in HUD type 2 or 3, chosen by target slot.
        if (isCritical)
        {
            this.characCriAttack = isCritical;
            this.characStatus[mActNum].actPattern = ACT_TYPE.CRI_ATTACK;
            this.monsterStatus[mTarget].actPattern = ACT_TYPE.CRI_DAMAGE;
            this.characStatus[mActNum].recCriAtk = true;
            this.monsterStatus[mTarget].recCriDmg = true;
            this.SetMonsterHudTextEff(mTarget, finalDamage, 0, 1, Color.white);
            if (mTarget >= 2)
            {
                this.SetMonsterHudTextEff(mTarget, finalDamage, 2, 1, Color.yellow);
            }
            else
            {
                this.SetMonsterHudTextEff(mTarget, finalDamage, 3, 1, Color.yellow);
            }
        }
        else
        {
            // Non-critical numbers are orange when the matchup factor favours the attacker, light
            // blue when it disfavours it, and white when it is exactly 1.
            Color hitColor = Color.white;
            if (this.characStatus[mActNum].bonusDmgPer > 1f)
            {
                hitColor = new Color(1f, 0.65f, 0f, 1f);
            }
            else if (this.characStatus[mActNum].bonusDmgPer < 1f)
            {
                hitColor = new Color(0.35f, 0.7f, 1f, 1f);
            }
            if (mTarget >= 2)
            {
                this.SetMonsterHudTextEff(mTarget, finalDamage, 2, 1, hitColor);
            }
            else
            {
                this.SetMonsterHudTextEff(mTarget, finalDamage, 3, 1, hitColor);
            }
        }
        // HP was already subtracted and the text shown. Only the death, gauge and HP-bar updates
        // below are skipped for a target that was already dead.
        if (!this.monsterStatus[mTarget].alive)
        {
            return;
        }
        // The killing hit gives the attacker 15 more gauge before the cap at 100 is applied.
        if (this.monsterStatus[mTarget].hp <= 0)
        {
            this.characStatus[mActNum].skillGage += 15;
            this.monsterStatus[mTarget].hp = 0;
            this.monsterStatus[mTarget].alive = false;
        }
        // A second pass of the option rule, with a forced critical flag and zero damage, runs when
        // EnableMyCard_OptionAfterAtk allows it; its return value is discarded.
        if (this.EnableMyCard_OptionAfterAtk(mActNum))
        {
            this.SetMyCard_OptionRule1(mActNum, mTarget, mType, true, 0, true, true);
        }
        if (this.characStatus[mActNum].skillGage > 100)
        {
            this.characStatus[mActNum].skillGage = 100;
        }
        if (this.monsterStatus[mTarget].hp > 0)
        {
            // monsterHpMount stores the remaining HP as a 0..1 ratio for the monster's bar: 30 of
            // 120 gives 0.25.
            this.monsterHpMount[mTarget] = ((float) this.monsterStatus[mTarget].hp) / ((float) this.monsterStatus[mTarget].fullHp);
        }
        else
        {
            this.monsterHpMount[mTarget] = 0f;
        }
        this.spGageSpr[mActNum].fillAmount = this.characStatus[mActNum].skillGage / 100f;
        // After the clamp, the gauge is full only at exactly 100; the full-gauge sprite is enabled
        // once and never disabled here.
        if ((this.characStatus[mActNum].skillGage == 100) && !this.gageFullSpr[mActNum].enabled)
        {
            this.gageFullSpr[mActNum].enabled = true;
        }
    }

    /// <summary>
    /// Applies an extra damage amount to a monster without any defence, critical or matchup step.
    /// The green text (HUD type 2, speed 2) is shown even if the target is already dead, but HP and
    /// the bar ratio change only for a living target.
    /// </summary>
    private void CharacBonusDamage(int mActNum, int mTarget, int mDamage)
    {
        this.SetMonsterHudTextEff(mTarget, mDamage, 2, 2, Color.green);
        if (this.monsterStatus[mTarget].alive)
        {
            this.monsterStatus[mTarget].hp -= mDamage;
            if (this.monsterStatus[mTarget].hp <= 0)
            {
                this.monsterStatus[mTarget].hp = 0;
                this.monsterStatus[mTarget].alive = false;
            }
            if (this.monsterStatus[mTarget].hp > 0)
            {
                this.monsterHpMount[mTarget] = ((float) this.monsterStatus[mTarget].hp) / ((float) this.monsterStatus[mTarget].fullHp);
            }
            else
            {
                this.monsterHpMount[mTarget] = 0f;
            }
        }
    }

    /// <summary>
    /// Mirror of CharacAttackDamage for monster mActNum hitting character mTarget. It has no shield
    /// check and uses Ceil for the passive defence. The passive checks run in the reverse role
    /// order, and gem defence works in two modes. The floor of 1 comes before the option rule here
    /// instead of after it. mSkillDmg is not read.
    /// </summary>
    private void MonsterAttackDamage(int mActNum, int mTarget, int mType, int mSkillDmg)
    {
        bool isCritical = false;
        float critOrBuffDamage = 0f;
        float baseDamage = 0f;
        float buffDefBonus = 0f;
        float defense = 0f;
        defense = this.characStatus[mTarget].def;
        // The character's passive defence needs CheckRun_MyPassiveSkill(target, attacker), and it
        // is rounded up, so 50 * 1.1 = 55.000001 can give 56.
        if ((this.characStatus[mTarget].pDefPer > 0f) && this.CheckRun_MyPassiveSkill(mTarget, mActNum))
        {
            defense = this.characStatus[mTarget].def * (1f + this.characStatus[mTarget].pDefPer);
            defense = Mathf.Ceil(defense);
        }
        // Same one-charge-per-hit defence buff as on the monster side. When it runs out, the buff
        // icon slot 1 is cleared only if no passive defence remains; with no charges left, nothing
        // is called.
        if (this.characStatus[mTarget].buffDefCnt > 0)
        {
            buffDefBonus = defense * (this.characStatus[mTarget].buffDef / 100f);
            this.characStatus[mTarget].buffDefCnt--;
            if (this.characStatus[mTarget].buffDefCnt == 0)
            {
                this.OffCharacDeBuff(mTarget);
                if (this.characStatus[mTarget].pDefPer == 0f)
                {
                    this.OffMyBuffIcon(mTarget, 1);
                }
            }
            buffDefBonus = Mathf.Round(buffDefBonus);
        }
        else
        {
            buffDefBonus = 0f;
        }
        int totalDef = ((int) defense) + ((int) buffDefBonus);
        // gemBuffDef is a defence multiplier unless it equals 100, which marks the survive-at-1
        // mode handled after HP is reduced. Each mode uses up its charge only where it acts.
        if ((this.characStatus[mTarget].gemDefCnt > 0f) && (this.characStatus[mTarget].gemBuffDef != 100f))
        {
            totalDef = (int) (totalDef * this.characStatus[mTarget].gemBuffDef);
            this.characStatus[mTarget].gemDefCnt--;
        }
        int datAtk = this.monsterStatus[mActNum].datAtk;
        if (mType == 0)
        {
            // Per-hit normal damage is computed once per sequence, as on the character side, and
            // written to the same calcNormalAtk field. A sequence must finish before the other
            // side starts one, or the value is overwritten.
            if (this.monsterNormalAtkAniCnt == 0)
            {
                datAtk -= totalDef;
                this.calcNormalAtk = datAtk / ((float) this.monsterStatus[mActNum].normalAttack);
            }
            baseDamage = Mathf.Round(this.calcNormalAtk);
        }
        else
        {
            baseDamage = this.CalcMonsSkillDmg(mActNum, totalDef);
        }
        // The monster's passive attack bonus has no condition check and is not rounded here;
        // rounding happens only in the attack-buff branch or when cast to int below.
        if (this.monsterStatus[mActNum].pAtkPer > 0f)
        {
            baseDamage *= 1f + this.monsterStatus[mActNum].pAtkPer;
        }
        // Buff charges drop only on the last animation hit of the sequence, read from the monster
        // counters.
        if (this.monsterStatus[mActNum].buffAtkCnt > 0)
        {
            critOrBuffDamage = baseDamage * (this.monsterStatus[mActNum].buffAtk / 100f);
            if (mType == 0)
            {
                if ((this.monsterStatus[mActNum].normalAttack - 1) == this.monsterNormalAtkAniCnt)
                {
                    this.monsterStatus[mActNum].buffAtkCnt -= 1;
                }
            }
            else if ((this.monsterStatus[mActNum].skillAttackCnt - 1) == this.monsterSkillAtkAniCnt)
            {
                this.monsterStatus[mActNum].buffAtkCnt -= 1;
            }
            if (this.monsterStatus[mActNum].buffAtkCnt == 0)
            {
                this.OffMonsterDeBuff(mActNum);
            }
            baseDamage = Mathf.Round(baseDamage);
            critOrBuffDamage = Mathf.Round(critOrBuffDamage);
        }
        else
        {
            critOrBuffDamage = 0f;
        }
        int mDamage = ((int) baseDamage) + ((int) critOrBuffDamage);
        int finalDamage = mDamage;
        float crt = this.monsterStatus[mActNum].crt;
        if (this.monsterStatus[mActNum].pCriPer > 0f)
        {
            crt = this.monsterStatus[mActNum].crt * (1f + this.monsterStatus[mActNum].pCriPer);
        }
        if (finalDamage <= 0)
        {
            finalDamage = 1;
        }
        int critChance = 0;
        // The else branch multiplies the raw crt, so the passive crit bonus computed above applies
        // only when addGetCri is exactly 1.
        if (this.monsterStatus[mActNum].addGetCri == 1f)
        {
            critChance = (int) crt;
        }
        else
        {
            critChance = (int) (this.monsterStatus[mActNum].crt * this.monsterStatus[mActNum].addGetCri);
        }
        if (NGUITools.RandomRange(1, 100) <= critChance)
        {
            isCritical = true;
            this.shakeCritical = true;
            critOrBuffDamage = finalDamage * 1.5f;
            finalDamage = (int) critOrBuffDamage;
        }
        // The hit character gains 5 gauge, and a rushing monster gains 15 on its first normal hit.
        this.characStatus[mTarget].skillGage += 5;
        if ((this.monsterStatus[mActNum].actPattern == ACT_TYPE.RUSH) && (this.monsterNormalAtkAniCnt == 0))
        {
            this.monsterStatus[mActNum].skillGage += 15;
        }
        float bonusDamage = finalDamage;
        // The matchup factor is looked up with the monster as attacker, so the table row comes
        // from the monster's subset.
        this.monsterStatus[mActNum].bonusDmgPer = this.GetBonusDamagePer(this.monsterStatus[mActNum].corp, this.characStatus[mTarget].corp, this.monsterStatus[mActNum].subset, this.characStatus[mTarget].subset);
        if (this.monsterStatus[mActNum].bonusDmgPer == 0f)
        {
            this.monsterStatus[mActNum].bonusDmgPer = 1f;
        }
        bonusDamage *= this.monsterStatus[mActNum].bonusDmgPer;
        if (this.characStatus[mTarget].addGetDmg > 1f)
        {
            finalDamage = Mathf.RoundToInt(bonusDamage * this.characStatus[mTarget].addGetDmg);
        }
        else
        {
            finalDamage = Mathf.RoundToInt(bonusDamage);
        }
        if (finalDamage <= 0)
        {
            finalDamage = 1;
        }
        // false marks the monster-as-attacker side; the option rule gets the character slot first,
        // then the monster slot. Its result is not floored again, and only the 70% cut follows.
        finalDamage = this.SetMyCard_OptionRule1(mTarget, mActNum, mType, isCritical, finalDamage, false, false);
        if ((mType == 0) && (mActNum > 1))
        {
            finalDamage = Mathf.RoundToInt(finalDamage * 0.7f);
        }
        this.characStatus[mTarget].hp -= finalDamage;
        // In survive mode (gemBuffDef exactly 100), a hit that would bring HP to 0 or below leaves
        // the character at 1. The charge is used up on every hit while it lasts, lethal or not.
        if ((this.characStatus[mTarget].gemDefCnt > 0f) && (this.characStatus[mTarget].gemBuffDef == 100f))
        {
            if (this.characStatus[mTarget].hp <= 0)
            {
                this.characStatus[mTarget].hp = 1;
            }
            this.characStatus[mTarget].gemDefCnt--;
        }
        // Assigned on every hit, so a non-critical hit resets the flag that an earlier critical
        // set.
        this.monsterCriAttack = isCritical;
        if (isCritical)
        {
            this.characStatus[mTarget].actPattern = ACT_TYPE.CRI_DAMAGE;
            this.monsterStatus[mActNum].actPattern = ACT_TYPE.CRI_ATTACK;
            this.characStatus[mTarget].recCriDmg = true;
            this.monsterStatus[mActNum].recCriAtk = true;
            this.SetMyHudTextEff(mTarget, finalDamage, 0, 1, Color.white);
            // Slot-to-HUD type is swapped compared with the monster side: slots 2 and up use type
            // 3 and lower slots use type 2.
            if (mTarget >= 2)
            {
                this.SetMyHudTextEff(mTarget, finalDamage, 3, 1, Color.yellow);
            }
            else
            {
                this.SetMyHudTextEff(mTarget, finalDamage, 2, 1, Color.yellow);
            }
        }
        else
        {
            Color hitColor = Color.white;
            if (this.monsterStatus[mActNum].bonusDmgPer > 1f)
            {
                hitColor = new Color(1f, 0.65f, 0f, 1f);
            }
            else if (this.monsterStatus[mActNum].bonusDmgPer < 1f)
            {
                hitColor = new Color(0.35f, 0.7f, 1f, 1f);
            }
            if (mTarget >= 2)
            {
                this.SetMyHudTextEff(mTarget, finalDamage, 3, 1, hitColor);
            }
            else
            {
                this.SetMyHudTextEff(mTarget, finalDamage, 2, 1, hitColor);
            }
        }
        // Death, gauge caps, the HP bar and the HP warning are handled only for a character that
        // was alive before this hit. For a dead target, the monster's gauge is not capped here.
        if (this.characStatus[mTarget].alive)
        {
            if (this.characStatus[mTarget].hp <= 0)
            {
                this.characStatus[mTarget].hp = 0;
                this.SetCharacDie(mTarget);
                // The monster gets 15 gauge for the kill, capped to 100 on the next line.
                this.monsterStatus[mActNum].skillGage += 15;
            }
            if (this.monsterStatus[mActNum].skillGage > 100)
            {
                this.monsterStatus[mActNum].skillGage = 100;
            }
            if (this.characStatus[mTarget].skillGage > 100)
            {
                this.characStatus[mTarget].skillGage = 100;
            }
            if (this.characStatus[mTarget].hp > 0)
            {
                this.hpGageSpr[mTarget].fillAmount = ((float) this.characStatus[mTarget].hp) / ((float) this.characStatus[mTarget].fullHp);
            }
            else
            {
                this.hpGageSpr[mTarget].fillAmount = 0f;
            }
            // The full-gauge sprite check uses >= 100, though the gauge was just clamped to 100.
            this.spGageSpr[mTarget].fillAmount = this.characStatus[mTarget].skillGage / 100f;
            if ((this.characStatus[mTarget].skillGage >= 100) && !this.gageFullSpr[mTarget].enabled)
            {
                this.gageFullSpr[mTarget].enabled = true;
            }
            this.CheckHpWarning(mTarget);
        }
    }

    /// <summary>
    /// Spawns a floating text from hudTextObj over character slot mDataNum and destroys it after a
    /// delay. mType chooses the animation: 0 critical, 1 to 3 damage numbers, 4 and 5 miss. The
    /// delay is divided by SPEED, and the animation's time scale is multiplied by mSpeed * SPEED.
    /// </summary>
    private void SetMyHudTextEff(int mDataNum, int mNumber, int mType, int mSpeed, Color mColor)
    {
        // Numbers are clamped to 1..9999 (0x270f), so at most four digits are ever shown.
        if (mNumber <= 0)
        {
            mNumber = 1;
        }
        else if (mNumber > 0x270f)
        {
            mNumber = 0x270f;
        }
        string numberText = Convert.ToString(mNumber);
        GameObject hudObj = UnityEngine.Object.Instantiate<GameObject>(this.hudTextObj);
        int[] digits = new int[5];
        string animName = null;
        switch (mType)
        {
            case 0:
                animName = "critical";
                break;

            case 1:
                animName = "damage";
                break;

            case 2:
                animName = "damage2";
                break;

            case 3:
                animName = "damage3";
                break;

            case 4:
                animName = "miss";
                break;

            case 5:
                animName = "miss2";
                break;
        }
        Vector3 pos = Vector3.zero;
        pos.x = this.v3OriginCharac[mDataNum].x;
        // Even slots show their text at y -1 and odd slots at y -2.4, under the slot's x taken
        // from v3OriginCharac.
        if ((mDataNum % 2) == 0)
        {
            pos.y = -1f;
        }
        else
        {
            pos.y = -2.4f;
        }
        pos.z = -1f;
        // Splits the number into its digits. Example: 482 gives digits 4, (482 - 400) / 10 = 8,
        // and 2 from the last character of the string.
        if ((mType >= 1) && (mType <= 3))
        {
            if (numberText.Length == 1)
            {
                digits[0] = mNumber;
            }
            else if (numberText.Length == 2)
            {
                digits[0] = mNumber / 10;
                digits[1] = mNumber % 10;
            }
            else if (numberText.Length == 3)
            {
                digits[0] = mNumber / 100;
                digits[1] = (mNumber - (digits[0] * 100)) / 10;
                digits[2] = Convert.ToInt32(numberText.Substring(2));
            }
            else if (numberText.Length == 4)
            {
                digits[0] = mNumber / 0x3e8;
                digits[1] = (mNumber - (digits[0] * 0x3e8)) / 100;
                digits[2] = Convert.ToInt32(numberText.Substring(2, 1));
                digits[3] = Convert.ToInt32(numberText.Substring(3));
            }
            hudObj.transform.localPosition = pos;
            SkeletonAnimation skelAnim = hudObj.GetComponent<SkeletonAnimation>();
            skelAnim.skeleton.SetAttachment("critical", null);
            skelAnim.skeleton.SetAttachment("miss", null);
            skelAnim.skeleton.SetAttachment("misss", null);
            // Skeleton slots named "3" to "6" hold the digits in order, each given an attachment
            // named by its digit value. Slots past the number's length are cleared, so 42 fills
            // "3" and "4" and empties "5" and "6".
            for (int i = 1; i <= 4; i++)
            {
                if (i <= numberText.Length)
                {
                    skelAnim.skeleton.SetAttachment(string.Empty + (i + 2), string.Empty + digits[i - 1]);
                }
                else
                {
                    skelAnim.skeleton.SetAttachment(string.Empty + (i + 2), null);
                }
            }
            // The tint is set after the animation starts. Types 1 to 3 are tinted with mColor; the
            // critical and miss branch below never sets a colour.
            skelAnim.state.TimeScale *= mSpeed * this.SPEED;
            skelAnim.state.SetAnimation(mDataNum, animName, false);
            skelAnim.skeleton.SetColor(mColor);
        }
        else
        {
            // Critical and miss texts hide all digit slots. A critical hides the miss attachments,
            // and a miss hides the critical one.
            if ((mType == 0) && (mNumber == 0))
            {
                UnityEngine.Object.Destroy(hudObj);
                return;
            }
            hudObj.transform.localPosition = pos;
            SkeletonAnimation textAnim = hudObj.GetComponent<SkeletonAnimation>();
            textAnim.state.TimeScale *= mSpeed * this.SPEED;
            if (mType == 0)
            {
                textAnim.skeleton.SetAttachment("miss", null);
                textAnim.skeleton.SetAttachment("misss", null);
            }
            else
            {
                textAnim.skeleton.SetAttachment("critical", null);
            }
            for (int j = 1; j <= 4; j++)
            {
                textAnim.skeleton.SetAttachment(string.Empty + (j + 2), null);
            }
            textAnim.state.SetAnimation(mDataNum, animName, false);
        }
        // Each type has its own lifetime, scaled by SPEED: at SPEED 2, a type 1 number is
        // destroyed after 0.8 seconds. An mType outside 0..5 gets no delayed destroy.
        switch (mType)
        {
            case 0:
                UnityEngine.Object.Destroy(hudObj, 0.66f / ((float) this.SPEED));
                return;

            case 1:
                UnityEngine.Object.Destroy(hudObj, 1.6f / ((float) this.SPEED));
                return;

            case 2:
                UnityEngine.Object.Destroy(hudObj, 1.6f / ((float) this.SPEED));
                return;

            case 3:
                UnityEngine.Object.Destroy(hudObj, 1.53f / ((float) this.SPEED));
                return;

            case 4:
                UnityEngine.Object.Destroy(hudObj, 0.86f / ((float) this.SPEED));
                return;

            case 5:
                UnityEngine.Object.Destroy(hudObj, 0.86f / ((float) this.SPEED));
                return;
        }
    }
}
