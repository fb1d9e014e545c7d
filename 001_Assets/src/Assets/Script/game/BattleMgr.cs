/*
 * Builds the per-slot enemy battle state held in monsterStatus and applies the enemy's appearance
 * and skill numbers. SetMonsterData takes a numeric ID and copies base stats from either this
 * class's monsterInf table or SysDataMgr's characterInf. It then picks animation data, grows stats
 * by level or by the opponent's deck, applies tutorial, boss and weather changes, and fills skill
 * damage through SetMonsDataSkill. CalcMonsSkillDmg later turns the stored datAtk and skill rates
 * into per-hit damage, and SetMonsterCostume and SetMonsterAnimationEvent act on the Spine
 * skeleton and animation state for the same slot. SetMonsterData must run before the skill and
 * event methods, because they read the fields it writes.
 */
using System;
using UnityEngine;
using JsonFx.Json;


public partial class BattleMgr : MonoSingleton<BattleMgr>
{
    private void SetMonsterData(int mArrNum, string mId)
    {
        // Loop counter reused by every loop in this method.
        int tmpI1 = 0;
        // Holds the sign of the slot's level: -1 for a negative level, otherwise 1. It is passed
        // to MonsterStatusGrowUp so the level can be handed over as a positive number and its sign
        // restored there.
        int tmpMonLvVal = 0;
        int tmpCharacID = System.Convert.ToInt32(mId);
        bool chkCharacBoss = false;

        // If no table entry matches the ID, this freshly constructed object stays in use, so the
        // slot receives its default field values.
        CSCharacterInf tmpMonInf = new CSCharacterInf();
        
        // Enemy characters and big bosses take their base data from this class's monsterInf table,
        // and every other ID takes it from the shared character table. The flag set in each branch
        // later picks the animation lookup.
        if (CheckMonsterCharac(mId) || CheckMonsterBigBoss(mId))
        {
            for (tmpI1 = 0; tmpI1 < monsterInf.Length; tmpI1++)
            {
                if (monsterInf[tmpI1].id == tmpCharacID)
                {
                    tmpMonInf = monsterInf[tmpI1];
                    break;
                }
            }

            chkCharacBoss = true;
        }
        else
        {
            for (tmpI1 = 0; tmpI1 < MonoSingleton<SysDataMgr>.instance.characterInf.Length; tmpI1++)
            {
                if (MonoSingleton<SysDataMgr>.instance.characterInf[tmpI1].id == tmpCharacID)
                {
                    tmpMonInf = MonoSingleton<SysDataMgr>.instance.characterInf[tmpI1];
                    break;
                }
            }

            chkCharacBoss = false;
        }
        
        // The numeric ID is stored back as a string, and later lookups in this method parse or
        // slice that string.
        monsterStatus[mArrNum].id = tmpMonInf.id.ToString();
        monsterStatus[mArrNum].name = tmpMonInf.S_name;
        monsterStatus[mArrNum].era = tmpMonInf.era;
        monsterStatus[mArrNum].alliance = tmpMonInf.alliance;
        monsterStatus[mArrNum].country = tmpMonInf.country;
        monsterStatus[mArrNum].branch = tmpMonInf.branch;
        monsterStatus[mArrNum].corp = tmpMonInf.corp;
        monsterStatus[mArrNum].subset = tmpMonInf.subset;
        monsterStatus[mArrNum].atk = tmpMonInf.atk;
        monsterStatus[mArrNum].def = tmpMonInf.def;
        monsterStatus[mArrNum].hp = tmpMonInf.hp;
        monsterStatus[mArrNum].maxatk = tmpMonInf.maxatk;
        monsterStatus[mArrNum].maxdef = tmpMonInf.maxdef;
        monsterStatus[mArrNum].maxhp = tmpMonInf.maxhp;
        monsterStatus[mArrNum].maxavd = tmpMonInf.maxavd;
        monsterStatus[mArrNum].maxcrt = tmpMonInf.maxcrt;
        // sp and acc start at a fixed 100 whatever the table holds. The weather switch at the end
        // multiplies acc from this value.
        monsterStatus[mArrNum].sp = 100;
        monsterStatus[mArrNum].acc = 100;
        monsterStatus[mArrNum].avd = tmpMonInf.avd;
        monsterStatus[mArrNum].crt = tmpMonInf.crt;

        monsterStatus[mArrNum].atkGrow = tmpMonInf.atkGrow;
        monsterStatus[mArrNum].defGrow = tmpMonInf.defGrow;
        monsterStatus[mArrNum].hpGrow = tmpMonInf.hpGrow;
        monsterStatus[mArrNum].avdGrow = tmpMonInf.avdGrow;
        monsterStatus[mArrNum].crtGrow = tmpMonInf.crtGrow;

        // Chooses which ID selects the animation data: a derived ID for enemy characters,
        // currBossID for big bosses, and the stat ID itself for table characters.
        if (chkCharacBoss)
        {
            if (CheckMonsterCharac(mId))
            {
                // Two digits at positions 4–5 of the ID are padded into a six-digit ID. For
                // example, "100012" gives cDat 12 and "160012", and "100005" gives cDat 5 and
                // "160005". The ID therefore needs at least six characters.
                int cDat = System.Convert.ToInt32(monsterStatus[mArrNum].id.Substring(4, 2));
                string cDatId;

                if (cDat < 10)
                {
                    cDatId = "16000" + cDat;
                }
                else
                {
                    cDatId = "1600" + cDat;
                }
                
                SetAnimDataIndex(System.Convert.ToInt32(cDatId));
            }
            else
            {
                SetAnimDataIndex(currBossID);
            }
        }
        else
        {
            SetAnimDataIndex(System.Convert.ToInt32(monsterStatus[mArrNum].id));
        }

        // SetAnimDataIndex leaves its result in animDatIndex. The animation fields below are read
        // from that entry, so this must follow the call above.
        monsterStatus[mArrNum].normalAttack = chAniData[animDatIndex].normalAttack;
        monsterStatus[mArrNum].skillEvent = chAniData[animDatIndex].skillEvent;
        monsterStatus[mArrNum].skillAttackCnt = chAniData[animDatIndex].skillAttackCnt;
        monsterStatus[mArrNum].aniCount = chAniData[animDatIndex].aniCount;

        // A fresh three-element array is created so the slot does not share the array held in
        // chAniData. Exactly three names are copied, so the source array needs at least three
        // entries.
        monsterStatus[mArrNum].aniName = new string[3];
        
        for (tmpI1 = 0; tmpI1 < 3; tmpI1++)
        {
            monsterStatus[mArrNum].aniName[tmpI1] = chAniData[animDatIndex].aniName[tmpI1];
        }

        monsterStatus[mArrNum].eventCode = chAniData[animDatIndex].eventCode;
        monsterStatus[mArrNum].normalEff = chAniData[animDatIndex].normalEff;
        monsterStatus[mArrNum].snd = chAniData[animDatIndex].snd;

        // Loads the particle effect named by the normal-attack effect just copied.
        LoadFX_EffparticleSys(monsterStatus[mArrNum].normalEff);

        // Only the sign of the level is taken here. For example, level -3 becomes the pair (3,
        // -1), and MonsterStatusGrowUp multiplies them back to -3.
        if (monsterStatus[mArrNum].level < 0)
        {
            tmpMonLvVal = -1;
        }
        else
        {
            tmpMonLvVal = 1;
        }

        // PVP and DEFENSE battles grow each slot to the level of the matching opponent deck entry:
        // slot 0 uses deck 1, up to slot 4 using deck 5. The three option values are also copied.
        // Slots outside 0–4 skip growth and options but still reach SetCardOptData.
        if (MonoSingleton<SysDataMgr>.instance.battleMode == BATTLE_MODE.PVP ||
            MonoSingleton<SysDataMgr>.instance.battleMode == BATTLE_MODE.DEFENSE)
        {
            switch(mArrNum)
            {
                case 0:
                    MonsterStatusGrowUp(mArrNum, MonoSingleton<NetServiceMgr>.instance.oppUserDeck1.lv, 1);
                    monsterStatus[mArrNum].opt1 = MonoSingleton<NetServiceMgr>.instance.oppUserDeck1.opt1;
                    monsterStatus[mArrNum].opt2 = MonoSingleton<NetServiceMgr>.instance.oppUserDeck1.opt2;
                    monsterStatus[mArrNum].opt3 = MonoSingleton<NetServiceMgr>.instance.oppUserDeck1.opt3;
                    break;

                case 1:
                    MonsterStatusGrowUp(mArrNum, MonoSingleton<NetServiceMgr>.instance.oppUserDeck2.lv, 1);
                    monsterStatus[mArrNum].opt1 = MonoSingleton<NetServiceMgr>.instance.oppUserDeck2.opt1;
                    monsterStatus[mArrNum].opt2 = MonoSingleton<NetServiceMgr>.instance.oppUserDeck2.opt2;
                    monsterStatus[mArrNum].opt3 = MonoSingleton<NetServiceMgr>.instance.oppUserDeck2.opt3;
                    break;

                case 2:
                    MonsterStatusGrowUp(mArrNum, MonoSingleton<NetServiceMgr>.instance.oppUserDeck3.lv, 1);
                    monsterStatus[mArrNum].opt1 = MonoSingleton<NetServiceMgr>.instance.oppUserDeck3.opt1;
                    monsterStatus[mArrNum].opt2 = MonoSingleton<NetServiceMgr>.instance.oppUserDeck3.opt2;
                    monsterStatus[mArrNum].opt3 = MonoSingleton<NetServiceMgr>.instance.oppUserDeck3.opt3;
                    break;

                case 3:
                    MonsterStatusGrowUp(mArrNum, MonoSingleton<NetServiceMgr>.instance.oppUserDeck4.lv, 1);
                    monsterStatus[mArrNum].opt1 = MonoSingleton<NetServiceMgr>.instance.oppUserDeck4.opt1;
                    monsterStatus[mArrNum].opt2 = MonoSingleton<NetServiceMgr>.instance.oppUserDeck4.opt2;
                    monsterStatus[mArrNum].opt3 = MonoSingleton<NetServiceMgr>.instance.oppUserDeck4.opt3;
                    break;

                case 4:
                    MonsterStatusGrowUp(mArrNum, MonoSingleton<NetServiceMgr>.instance.oppUserDeck5.lv, 1);
                    monsterStatus[mArrNum].opt1 = MonoSingleton<NetServiceMgr>.instance.oppUserDeck5.opt1;
                    monsterStatus[mArrNum].opt2 = MonoSingleton<NetServiceMgr>.instance.oppUserDeck5.opt2;
                    monsterStatus[mArrNum].opt3 = MonoSingleton<NetServiceMgr>.instance.oppUserDeck5.opt3;
                    break;
            }
            SetCardOptData(mArrNum,1);
        }
        else
        {
            // In other modes the slot's own level is used. Because MonsterStatusGrowUp returns
            // early for 1, both level 1 and level -1 keep the base table stats.
            MonsterStatusGrowUp(mArrNum, monsterStatus[mArrNum].level * tmpMonLvVal, tmpMonLvVal);
        }
        
        // When growth produced zero or less attack, the base table attack is restored so later
        // divisions and damage work from a positive value.
        if (monsterStatus[mArrNum].atk <= 0)
        {
            monsterStatus[mArrNum].atk = tmpMonInf.atk;
        }

        // datAtk captures attack after growth but before the tutorial halving and the per-hit
        // division below. Skill damage in SetMonsDataSkill and CalcMonsSkillDmg is computed from
        // this value.
        monsterStatus[mArrNum].datAtk = monsterStatus[mArrNum].atk;

        // In the tutorial, every enemy except a big boss gets a fifth of its HP and half its
        // attack, using integer division (1003 HP becomes 200). Outside the tutorial a big boss
        // gets 50% more HP, so 1000 becomes 1500.
        if (MonoSingleton<SysDataMgr>.instance.CheckTutorial())
        {
            if (!CheckMonsterBigBoss(mId))
            {
                monsterStatus[mArrNum].hp /= 5;
                monsterStatus[mArrNum].atk /= 2;
            }
        }
        else if (CheckMonsterBigBoss(mId))
        {
            monsterStatus[mArrNum].hp += monsterStatus[mArrNum].hp / 2;
        }

        // fullHp is taken after the tutorial and boss adjustments, so it matches the HP the slot
        // actually starts with.
        monsterStatus[mArrNum].fullHp = monsterStatus[mArrNum].hp;

        monsterStatus[mArrNum].atkAct = false;
        
        float test = 1f;

        monsterStatus[mArrNum].atk = (int)(monsterStatus[mArrNum].atk * test);

        // Attack is split across the hits of a normal attack. For example, 900 attack with
        // normalAttack 3 gives 300 per hit, and a count of 0 or 1 leaves attack unchanged.
        if (monsterStatus[mArrNum].normalAttack > 1)
        {
            monsterStatus[mArrNum].atk /= monsterStatus[mArrNum].normalAttack;
        }

        // Runs after datAtk is set, because the skill numbers are derived from it.
        SetMonsDataSkill(mArrNum);

        monsterStatus[mArrNum].atkActCount = 0;
        monsterStatus[mArrNum].skillGage = 0;
        monsterStatus[mArrNum].buffAtk = 0;
        monsterStatus[mArrNum].buffDef = 0;
        monsterStatus[mArrNum].buffAvoid = 0;
        monsterStatus[mArrNum].buffAcc = 0;
        monsterStatus[mArrNum].buffCri = 0;
        monsterStatus[mArrNum].buffHp = 0;

        monsterStatus[mArrNum].monsType = 0;

        monsterHpMount[mArrNum] = 1;

        monsterStatus[mArrNum].counterAtkAct = false;
        monsterStatus[mArrNum].repair_no = false;
        monsterStatus[mArrNum].addGetDmg = 1.0f;
        monsterStatus[mArrNum].addGetCri = 1.0f;

        // In PVP the skill rates come from the tables at the index SetPSkillDataIndex returns.
        // They are copied after SetMonsDataSkill has already read the a1/a2 fields, and
        // CalcMonsSkillDmg reads them again each time it computes damage.
        if (MonoSingleton<SysDataMgr>.instance.battleMode == BATTLE_MODE.PVP)
        {
            int tmpI = SetPSkillDataIndex(System.Convert.ToInt32(monsterStatus[mArrNum].id));

            monsterStatus[mArrNum].a1_dmgTarget = ASkillData1[tmpI].dmgTarget;
            monsterStatus[mArrNum].a1_dmg = ASkillData1[tmpI].dmg;
            monsterStatus[mArrNum].a1_dmgLast = ASkillData1[tmpI].dmgLast;
            monsterStatus[mArrNum].a1_addTarget = ASkillData1[tmpI].addTarget;
            monsterStatus[mArrNum].a1_addDmg = ASkillData1[tmpI].addDmg;
            monsterStatus[mArrNum].a1_buffTarget = ASkillData1[tmpI].buffTarget;
            monsterStatus[mArrNum].a1_buff = ASkillData1[tmpI].buff;
            monsterStatus[mArrNum].a1_buffPer = ASkillData1[tmpI].buffPer;
            monsterStatus[mArrNum].a1_debuffTarget = ASkillData1[tmpI].debuffTarget;
            monsterStatus[mArrNum].a1_debuff = ASkillData1[tmpI].debuff;            
            monsterStatus[mArrNum].a1_debuffPer = ASkillData1[tmpI].debuffPer;
            monsterStatus[mArrNum].a1_effect = ASkillData1[tmpI].effect;
            monsterStatus[mArrNum].a1_effectCount = ASkillData1[tmpI].effectCount;
            monsterStatus[mArrNum].a1_effectPer = ASkillData1[tmpI].effectPer;
            monsterStatus[mArrNum].a1_effectTarget = ASkillData1[tmpI].effectTarget;

            monsterStatus[mArrNum].a2_dmgTarget = ASkillData2[tmpI].dmgTarget;
            monsterStatus[mArrNum].a2_dmg = ASkillData2[tmpI].dmg;
            monsterStatus[mArrNum].a2_dmgLast = ASkillData2[tmpI].dmgLast;
            monsterStatus[mArrNum].a2_addTarget = ASkillData2[tmpI].addTarget;
            monsterStatus[mArrNum].a2_addDmg = ASkillData2[tmpI].addDmg;
            monsterStatus[mArrNum].a2_buffTarget = ASkillData2[tmpI].buffTarget;
            monsterStatus[mArrNum].a2_buff = ASkillData2[tmpI].buff;
            monsterStatus[mArrNum].a2_buffPer = ASkillData2[tmpI].buffPer;
            monsterStatus[mArrNum].a2_debuffTarget = ASkillData2[tmpI].debuffTarget;
            monsterStatus[mArrNum].a2_debuff = ASkillData2[tmpI].debuff;
            monsterStatus[mArrNum].a2_debuffPer = ASkillData2[tmpI].debuffPer;
            monsterStatus[mArrNum].a2_effect = ASkillData2[tmpI].effect;
            monsterStatus[mArrNum].a2_effectCount = ASkillData2[tmpI].effectCount;
            monsterStatus[mArrNum].a2_effectPer = ASkillData2[tmpI].effectPer;
            monsterStatus[mArrNum].a2_effectTarget = ASkillData2[tmpI].effectTarget;
            
            monsterStatus[mArrNum].p1_dmgTarget = PSkillData1[tmpI].dmgTarget;
            monsterStatus[mArrNum].p1_buffTarget = PSkillData1[tmpI].buffTarget;
            monsterStatus[mArrNum].p1_buff = PSkillData1[tmpI].buff;
            monsterStatus[mArrNum].p1_buffPer = PSkillData1[tmpI].buffPer;

            monsterStatus[mArrNum].p2_dmgTarget = PSkillData2[tmpI].dmgTarget;
            monsterStatus[mArrNum].p2_buffTarget = PSkillData2[tmpI].buffTarget;
            monsterStatus[mArrNum].p2_buff = PSkillData2[tmpI].buff;
            monsterStatus[mArrNum].p2_buffPer = PSkillData2[tmpI].buffPer;
        }

        monsterStatus[mArrNum].selfRisen = 0;

        // Weapon effects are looked up by the original numeric ID parsed at the start, not by any
        // derived animation ID.
        SetData_WeaponFX(tmpCharacID, 1, mArrNum);

        // Weather changes act multiplicatively on the values set above; weather codes not listed
        // leave the slot unchanged. For example, code 10 takes acc from 100 to 80, or to 95 for
        // corp 1. Codes 2 and 4 spare corp 1 and 4, and codes 7 and 8 affect only corp 1.
        // addGetDmg and addGetCri are overwritten, not multiplied, after being reset to 1.0 above.
        switch (currWeather)
        {
            case 2:
            case 4:
                if (monsterStatus[mArrNum].corp == 1 || monsterStatus[mArrNum].corp == 4)
                {
                }
                else
                {
                    monsterStatus[mArrNum].acc *= 0.90f;
                }

                break;
            case 3:
                monsterStatus[mArrNum].acc *= 0.90f;
                monsterStatus[mArrNum].crt *= 1.05f;

                break;
            case 5:
                monsterStatus[mArrNum].acc *= 0.95f;
                monsterStatus[mArrNum].addGetDmg = 1.05f;
                break;
            case 6:
                monsterStatus[mArrNum].acc *= 0.95f;
                monsterStatus[mArrNum].crt *= 1.10f;
                monsterStatus[mArrNum].addGetDmg = 1.05f;
                break;
            case 7:
            case 8:
                if (monsterStatus[mArrNum].corp == 1)
                {
                    monsterStatus[mArrNum].acc *= 0.9f;
                    monsterStatus[mArrNum].addGetCri = 1.05f;
                }

                break;
            case 9:
                monsterStatus[mArrNum].acc *= 0.95f;
                monsterStatus[mArrNum].crt *= 0.95f;

                break;
            case 10:
                if (monsterStatus[mArrNum].corp == 1)
                {
                    monsterStatus[mArrNum].acc *= 0.95f;
                }
                else
                {
                    monsterStatus[mArrNum].acc *= 0.80f;
                }

                break;
        }
    }

    /// <summary>
    /// Applies costume attachments to the slot's Spine skeleton using digits of the ID: positions
    /// 4–5 choose the kind, position 2 the hair and position 3 the body. For example, "102312"
    /// gives hair 2, body 3 and kind 12, so row 11 of monHair2 and monBody3 is read. The ID must
    /// have at least six digit characters. The kind must be at least 1 whenever a table row is
    /// read, and it must be within the table's row count.
    /// </summary>
    private void SetMonsterCostume(int mArrNum, string mID)
    {
        int tmpI;
        int tmpKindsId = System.Convert.ToInt32(mID.Substring(4, 2));
        int tmpHairId = System.Convert.ToInt32(mID.Substring(2, 1));
        int tmpBodyId = System.Convert.ToInt32(mID.Substring(3, 1));

        // Tables are indexed from zero while kinds are counted from one.
        int tmpIdValue = tmpKindsId - 1;

        // For kinds 1 and 2, any hair other than 1 clears three named attachments by setting them
        // to null. The hair switch below then adds the chosen colour's attachments.
        if (tmpKindsId == 1) 
        {
            if (tmpHairId > 1)
            {
                monsterAnim[mArrNum].skeleton.SetAttachment("11_bang_pink", null);
                monsterAnim[mArrNum].skeleton.SetAttachment("19_hair_pink", null);
                monsterAnim[mArrNum].skeleton.SetAttachment("35_back_hair_pink", null);
            }
        }
        else if (tmpKindsId == 2) 
        {
            if (tmpHairId > 1)
            {
                monsterAnim[mArrNum].skeleton.SetAttachment("c_12_hair_bang_pink", null);
                monsterAnim[mArrNum].skeleton.SetAttachment("c_17_hair_pink", null);
                monsterAnim[mArrNum].skeleton.SetAttachment("c_31_hair_back_pink", null);
            }
        }

        // Each non-empty table entry names both the slot and the attachment, so it is passed
        // twice. Entries that are null, the literal text "null" or empty are skipped. Body 1 is
        // applied only for kind 3 and above, and body values outside 1–5 change nothing.
        switch (tmpBodyId)
        {
            case 1:
                if (tmpKindsId >= 3)
                {
                    for (tmpI = 0; tmpI < monBody1[tmpIdValue].bodys.Length; tmpI++)
                    {
                        if (monBody1[tmpIdValue].bodys[tmpI] == null || 
                            monBody1[tmpIdValue].bodys[tmpI].Equals("null") ||
                            monBody1[tmpIdValue].bodys[tmpI].Equals(string.Empty))
                        {
                            continue;
                        }

                        monsterAnim[mArrNum].skeleton.SetAttachment(monBody1[tmpIdValue].bodys[tmpI], monBody1[tmpIdValue].bodys[tmpI]);
                    }
                }
                break;

            case 2:
                for (tmpI = 0; tmpI < monBody2[tmpIdValue].bodys.Length; tmpI++)
                {
                    if (monBody2[tmpIdValue].bodys[tmpI] == null ||
                        monBody2[tmpIdValue].bodys[tmpI].Equals("null") ||
                        monBody2[tmpIdValue].bodys[tmpI].Equals(string.Empty))
                    {
                        continue;
                    }

                    monsterAnim[mArrNum].skeleton.SetAttachment(monBody2[tmpIdValue].bodys[tmpI], monBody2[tmpIdValue].bodys[tmpI]);
                }
                break;

            case 3:
                for (tmpI = 0; tmpI < monBody3[tmpIdValue].bodys.Length; tmpI++)
                {
                    if (monBody3[tmpIdValue].bodys[tmpI] == null ||
                        monBody3[tmpIdValue].bodys[tmpI].Equals("null") ||
                        monBody3[tmpIdValue].bodys[tmpI].Equals(string.Empty))
                    {
                        continue;
                    }

                    monsterAnim[mArrNum].skeleton.SetAttachment(monBody3[tmpIdValue].bodys[tmpI], monBody3[tmpIdValue].bodys[tmpI]);
                }
                break;
            case 4:
                for (tmpI = 0; tmpI < monBody4[tmpIdValue].bodys.Length; tmpI++)
                {
                    if (monBody4[tmpIdValue].bodys[tmpI] == null ||
                        monBody4[tmpIdValue].bodys[tmpI].Equals("null") ||
                        monBody4[tmpIdValue].bodys[tmpI].Equals(string.Empty))
                    {
                        continue;
                    }

                    monsterAnim[mArrNum].skeleton.SetAttachment(monBody4[tmpIdValue].bodys[tmpI], monBody4[tmpIdValue].bodys[tmpI]);
                }
                break;
            case 5:
                for (tmpI = 0; tmpI < monBody5[tmpIdValue].bodys.Length; tmpI++)
                {
                    if (monBody5[tmpIdValue].bodys[tmpI] == null ||
                        monBody5[tmpIdValue].bodys[tmpI].Equals("null") ||
                        monBody5[tmpIdValue].bodys[tmpI].Equals(string.Empty))
                    {
                        continue;
                    }

                    monsterAnim[mArrNum].skeleton.SetAttachment(monBody5[tmpIdValue].bodys[tmpI], monBody5[tmpIdValue].bodys[tmpI]);
                }
                break;
        }

        // Follows the same rules as the body switch: hair 1 is applied only for kind 3 and above,
        // and hair values outside 1–5 change nothing.
        switch (tmpHairId)
        {
            case 1:
                if (tmpKindsId >= 3)
                {
                    for (tmpI = 0; tmpI < monHair1[tmpIdValue].colors.Length; tmpI++)
                    {
                        if (monHair1[tmpIdValue].colors[tmpI] == null ||
                            monHair1[tmpIdValue].colors[tmpI].Equals("null") ||
                            monHair1[tmpIdValue].colors[tmpI].Equals(string.Empty))
                        {
                            continue;
                        }

                        monsterAnim[mArrNum].skeleton.SetAttachment(monHair1[tmpIdValue].colors[tmpI], monHair1[tmpIdValue].colors[tmpI]);
                    }
                }
                break;
            case 2:
                for (tmpI = 0; tmpI < monHair2[tmpIdValue].colors.Length; tmpI++)
                {
                    if (monHair2[tmpIdValue].colors[tmpI] == null ||
                        monHair2[tmpIdValue].colors[tmpI].Equals("null") ||
                        monHair2[tmpIdValue].colors[tmpI].Equals(string.Empty))
                    {
                        continue;
                    }

                    monsterAnim[mArrNum].skeleton.SetAttachment(monHair2[tmpIdValue].colors[tmpI], monHair2[tmpIdValue].colors[tmpI]);
                }
                break;
            case 3:
                for (tmpI = 0; tmpI < monHair3[tmpIdValue].colors.Length; tmpI++)
                {
                    if (monHair3[tmpIdValue].colors[tmpI] == null ||
                        monHair3[tmpIdValue].colors[tmpI].Equals("null") ||
                        monHair3[tmpIdValue].colors[tmpI].Equals(string.Empty))
                    {
                        continue;
                    }

                    monsterAnim[mArrNum].skeleton.SetAttachment(monHair3[tmpIdValue].colors[tmpI], monHair3[tmpIdValue].colors[tmpI]);
                }
                break;

            case 4:
                for (tmpI = 0; tmpI < monHair4[tmpIdValue].colors.Length; tmpI++)
                {
                    if (monHair4[tmpIdValue].colors[tmpI] == null ||
                        monHair4[tmpIdValue].colors[tmpI].Equals("null") ||
                        monHair4[tmpIdValue].colors[tmpI].Equals(string.Empty))
                    {
                        continue;
                    }

                    monsterAnim[mArrNum].skeleton.SetAttachment(monHair4[tmpIdValue].colors[tmpI], monHair4[tmpIdValue].colors[tmpI]);
                }
                break;
            case 5:
                for (tmpI = 0; tmpI < monHair5[tmpIdValue].colors.Length; tmpI++)
                {
                    if (monHair5[tmpIdValue].colors[tmpI] == null ||
                        monHair5[tmpIdValue].colors[tmpI].Equals("null") ||
                        monHair5[tmpIdValue].colors[tmpI].Equals(string.Empty))
                    {
                        continue;
                    }

                    monsterAnim[mArrNum].skeleton.SetAttachment(monHair5[tmpIdValue].colors[tmpI], monHair5[tmpIdValue].colors[tmpI]);
                }
                break;
        }
    }

    /// <summary>
    /// Stores an early per-hit skill attack and a final-hit skill value for the slot from datAtk
    /// and a rate in thousandths. Slots 0 and 1 use the a1 rates and other slots use the a2 rates.
    /// For example, datAtk 200 at rate 1500 gives 300, and skillAttackCnt 4 spreads that over 3
    /// hits for a skillAtk of 100, while skillLast is 300.
    /// </summary>
    private void SetMonsDataSkill(int mArrNum)
    {
        float tmpFloat = 0f;
        // The final hit is counted separately, so the earlier hits number one less than
        // skillAttackCnt. This is clamped to at least 1 to avoid dividing by zero.
        int tmpAtkCnt = monsterStatus[mArrNum].skillAttackCnt - 1;

        if (tmpAtkCnt <= 0) tmpAtkCnt = 1;
        
        // Outside PVP the rates are fixed at 1500. In PVP the values already in the status are
        // used.
        if (MonoSingleton<SysDataMgr>.instance.battleMode != BATTLE_MODE.PVP)
        {
            monsterStatus[mArrNum].a1_dmg = monsterStatus[mArrNum].a1_dmgLast = 1500;
            monsterStatus[mArrNum].a2_dmg = monsterStatus[mArrNum].a2_dmgLast = 1500;
        }

        if (mArrNum < 2)
        {
            tmpFloat = monsterStatus[mArrNum].datAtk * (monsterStatus[mArrNum].a1_dmg / 1000f);

            // A zero product is raised to 1, so skillAtk becomes 1 / tmpAtkCnt and rounds down to
            // 0 when more than one hit is counted.
            if (tmpFloat == 0)
            {
                tmpFloat = 1;
            }

            // The float is truncated before the integer division, so both steps round down.
            monsterStatus[mArrNum].skillAtk = (int)tmpFloat / tmpAtkCnt;

            tmpFloat = monsterStatus[mArrNum].datAtk * (monsterStatus[mArrNum].a1_dmgLast / 1000f);

            monsterStatus[mArrNum].skillLast = (int)tmpFloat;
        }
        else
        {
            tmpFloat = monsterStatus[mArrNum].datAtk * (monsterStatus[mArrNum].a2_dmg / 1000f);

            if (tmpFloat == 0)
            {
                tmpFloat = 1;
            }

            monsterStatus[mArrNum].skillAtk = (int)tmpFloat / tmpAtkCnt;

            tmpFloat = monsterStatus[mArrNum].datAtk * (monsterStatus[mArrNum].a2_dmgLast / 1000f);

            monsterStatus[mArrNum].skillLast = (int)tmpFloat;
        }
    }

    /// <summary>
    /// Returns the damage for the current skill hit against defence mMonsDef. monsterSkillAtkAniCnt
    /// is compared with the number of non-final hits. When they match, the final-hit rate is
    /// applied, and otherwise the early-hit value is computed on hit 0 and reused afterwards.
    /// Damage is (datAtk − defence) × rate / 1000, floored at 1 and rounded.
    /// </summary>
    private int CalcMonsSkillDmg(int mArrNum, int mMonsDef)
    {
        float tmpFloat = 0f;
        float tmpFloat2 = 0f;
        int tmpAtkCount = 0;
        int tmpCardId = 0;
        bool chkId = false;
        int tmpAtkAtCount = monsterSkillAtkAniCnt;

        tmpAtkCount = monsterStatus[mArrNum].skillAttackCnt - 1;
        // The ID is converted through GetEventCard_ConvertDataID before the card-specific cases
        // below, so the cases match on the converted value. Each case overrides the hit count and
        // some also shift the hit counter or set chkId. Other cards keep skillAttackCnt − 1.
        tmpCardId = MonoSingleton<SysDataMgr>.instance.GetEventCard_ConvertDataID(System.Convert.ToInt32(monsterStatus[mArrNum].id));

        switch (tmpCardId)
        {
            case 100053:
                tmpAtkCount = 1;
                break;
            case 100087:
                tmpAtkCount = 1;
                if (mArrNum > 1) chkId = true;
                break;
            case 100093:
                tmpAtkCount = 1;
                tmpAtkAtCount--;
                break;
            case 100094:
                if (mArrNum < 2)
                {
                    tmpAtkCount = 2;
                }
                else
                {
                    tmpAtkCount = 1;
                    tmpAtkAtCount -= 4;
                }
                break;
        }

        // A skill with one hit gives a count of 0 here, so it is clamped to 1.
        if (tmpAtkCount <= 0) tmpAtkCount = 1;

        // Outside PVP the rates are set to 750 each time, replacing the 1500 stored by
        // SetMonsDataSkill.
        if (MonoSingleton<SysDataMgr>.instance.battleMode != BATTLE_MODE.PVP)
        {
            monsterStatus[mArrNum].a1_dmg = monsterStatus[mArrNum].a1_dmgLast = 750;
            monsterStatus[mArrNum].a2_dmg = monsterStatus[mArrNum].a2_dmgLast = 750;
        }

        // Final hit: with datAtk 500, defence 200 and rate 750, (300 × 0.75) gives 225. When
        // defence is at least datAtk the product is zero or negative, so the result is 1.
        if (tmpAtkAtCount == tmpAtkCount)
        {
            if (mArrNum < 2)
            {
                tmpFloat2 = monsterStatus[mArrNum].a1_dmgLast;
            }
            else
            {
                tmpFloat2 = monsterStatus[mArrNum].a2_dmgLast;
            }

            int tmpAtkVal = monsterStatus[mArrNum].datAtk - mMonsDef;

            tmpFloat = tmpAtkVal * (tmpFloat2 / 1000f);

            if (tmpFloat <= 0)
            {
                tmpFloat = 1;
            }

            monsterStatus[mArrNum].skillLast = Mathf.RoundToInt(tmpFloat);

            return monsterStatus[mArrNum].skillLast;
        }
        else
        {
            // Single-hit skills and the chkId case combine both rates on the early hits, so 750 +
            // 750 applies 1.5 times the attack gap.
            if (monsterStatus[mArrNum].skillAttackCnt == 1 || chkId)
            {
                if (mArrNum < 2)
                {
                    tmpFloat2 = monsterStatus[mArrNum].a1_dmg + monsterStatus[mArrNum].a1_dmgLast;
                }
                else
                {
                    tmpFloat2 = monsterStatus[mArrNum].a2_dmg + monsterStatus[mArrNum].a2_dmgLast;
                }
            }
            else
            {
                if (mArrNum < 2)
                {
                    tmpFloat2 = monsterStatus[mArrNum].a1_dmg;
                }
                else
                {
                    tmpFloat2 = monsterStatus[mArrNum].a2_dmg;
                }
            }

            // The value is computed only on hit 0 and cached in skillAtk. Later hits return the
            // cached value, so defence passed on those calls is ignored. For example, a gap of
            // 300, rate 750 and 3 hits give round(225 / 3) = 75.
            if (tmpAtkAtCount == 0)
            {
                int tmpAtkVal = monsterStatus[mArrNum].datAtk - mMonsDef;

                tmpFloat = tmpAtkVal * (tmpFloat2 / 1000f);

                if (tmpFloat <= 0)
                {
                    tmpFloat = 1;
                }

                monsterStatus[mArrNum].skillAtk = Mathf.RoundToInt(tmpFloat / tmpAtkCount);
            }

            return monsterStatus[mArrNum].skillAtk;
        }
    }

    /// <summary>
    /// Subscribes the slot's handler to the animation state according to eventCode. Codes not
    /// listed subscribe nothing. Each call adds another subscription, so calling it twice on one
    /// state makes the handler run twice per event.
    /// </summary>
    private void SetMonsterAnimationEvent(int mArrIndex, Spine.AnimationState state)
    {
        switch (monsterStatus[mArrIndex].eventCode)
        {
            case "code1":
                state.Event += EventMonsCode1;
                break;
            case "code3":
                // For the IDs listed, the code3 case loads weapon prefabs into weaponObj and keeps
                // them inactive: three for two IDs and one for the other. weaponObj must already
                // hold that many elements.
                int tmpI;

                if (monsterStatus[mArrIndex].id == "100004" || monsterStatus[mArrIndex].id == "101010")
                {
                    for (tmpI = 0; tmpI < 3; tmpI++)
                    {
                        monsterStatus[mArrIndex].weaponObj[tmpI] = MonoSingleton<CommonFunction>.instance.GetResPrefab("04_Air2");
                        monsterStatus[mArrIndex].weaponObj[tmpI].SetActive(false);
                    }
                }
                else if (monsterStatus[mArrIndex].id == "100058")
                {
                    for (tmpI = 0; tmpI < 1; tmpI++)
                    {
                        monsterStatus[mArrIndex].weaponObj[tmpI] = MonoSingleton<CommonFunction>.instance.GetResPrefab("058_Air2");
                        monsterStatus[mArrIndex].weaponObj[tmpI].SetActive(false);
                    }
                }

                state.Event += EventMonsCode3;
                break;
            case "code4":
                state.Event += EventMonsCode4;
                break;
            case "code5":
                state.Event += EventMonsCode5;
                break;
            case "code6":
                state.Event += EventMonsCode6;
                break;
            case "code7":
                state.Event += EventMonsCode7;
                break;
            case "code9":
                state.Event += EventMonsCode9;
                break;
            case "code10":
                state.Event += EventMonsCode10;
                break;
        }
    }

    /// <summary>
    /// Replaces the player character's attack, defence, HP, avoidance and critical values with the
    /// shared table values for mLevel. The level is passed as given, with no sign handling.
    /// </summary>
    private void CharacStatusGrowUp(int mArrIndex, int mLevel)
    {
        int tmpAtk = MonoSingleton<SysDataMgr>.instance.GetCharacAtk(characStatus[mArrIndex].id, mLevel);
        int tmpDef = MonoSingleton<SysDataMgr>.instance.GetCharacDef(characStatus[mArrIndex].id, mLevel);
        int tmpHp = MonoSingleton<SysDataMgr>.instance.GetCharacHp(characStatus[mArrIndex].id, mLevel);
        float tmpAvd = MonoSingleton<SysDataMgr>.instance.GetCharacAvoid(characStatus[mArrIndex].id, mLevel);
        int tmpCrt = MonoSingleton<SysDataMgr>.instance.GetCharacCritical(characStatus[mArrIndex].id, mLevel);

        characStatus[mArrIndex].atk = tmpAtk;
        characStatus[mArrIndex].def = tmpDef;
        characStatus[mArrIndex].hp = tmpHp;
        characStatus[mArrIndex].avd = tmpAvd;
        characStatus[mArrIndex].crt = tmpCrt;
    }

    /// <summary>
    /// Replaces the five combat stats with values for the given level. A level of 1 returns at once
    /// and keeps the base stats already copied. Multiplying by mAdd restores a negative level, so
    /// (3, -1) asks for level -3. PVP uses the shared character table, enemy characters and bosses
    /// use this class's own GetCharac methods, and everything else uses the shared table.
    /// </summary>
    private void MonsterStatusGrowUp(int mArrIndex, int mLevel, int mAdd)
    {
        if (mLevel == 1)
        {
            return;
        }

        mLevel *= mAdd;

        int tmpAtk = 0;
        int tmpDef = 0;
        int tmpHp = 0;
        float tmpAvd = 0;
        int tmpCrt = 0;

        if (MonoSingleton<SysDataMgr>.instance.battleMode == BATTLE_MODE.PVP)
        {
            tmpAtk = MonoSingleton<SysDataMgr>.instance.GetCharacAtk(monsterStatus[mArrIndex].id, mLevel);
            tmpDef = MonoSingleton<SysDataMgr>.instance.GetCharacDef(monsterStatus[mArrIndex].id, mLevel);
            tmpHp = MonoSingleton<SysDataMgr>.instance.GetCharacHp(monsterStatus[mArrIndex].id, mLevel);
            tmpAvd = MonoSingleton<SysDataMgr>.instance.GetCharacAvoid(monsterStatus[mArrIndex].id, mLevel);
            tmpCrt = MonoSingleton<SysDataMgr>.instance.GetCharacCritical(monsterStatus[mArrIndex].id, mLevel);
        }
        else if (CheckMonsterCharac(monsterStatus[mArrIndex].id) || CheckMonsterBigBoss(monsterStatus[mArrIndex].id))
        {
            tmpAtk = GetCharacAtk(monsterStatus[mArrIndex].id, mLevel);
            tmpDef = GetCharacDef(monsterStatus[mArrIndex].id, mLevel);
            tmpHp = GetCharacHp(monsterStatus[mArrIndex].id, mLevel);
            tmpAvd = GetCharacAvoid(monsterStatus[mArrIndex].id, mLevel);
            tmpCrt = GetCharacCritical(monsterStatus[mArrIndex].id, mLevel);
        }
        else
        {
            tmpAtk = MonoSingleton<SysDataMgr>.instance.GetCharacAtk(monsterStatus[mArrIndex].id, mLevel);
            tmpDef = MonoSingleton<SysDataMgr>.instance.GetCharacDef(monsterStatus[mArrIndex].id, mLevel);
            tmpHp = MonoSingleton<SysDataMgr>.instance.GetCharacHp(monsterStatus[mArrIndex].id, mLevel);
            tmpAvd = MonoSingleton<SysDataMgr>.instance.GetCharacAvoid(monsterStatus[mArrIndex].id, mLevel);
            tmpCrt = MonoSingleton<SysDataMgr>.instance.GetCharacCritical(monsterStatus[mArrIndex].id, mLevel);
        }

        monsterStatus[mArrIndex].atk = tmpAtk;
        monsterStatus[mArrIndex].def = tmpDef;
        monsterStatus[mArrIndex].hp = tmpHp;
        monsterStatus[mArrIndex].avd = tmpAvd;
        monsterStatus[mArrIndex].crt = tmpCrt;
    }

    /// <summary>
    /// Computes a defence value for a level: the gap between max and base defence is scaled by
    /// CalcLevelUp_Data, then added for positive levels or subtracted for negative ones, and
    /// rounded. mArrIndex indexes monsterInf directly and mType must parse as an integer.
    /// </summary>
    private int MonsStatusGrowUpDef(string mType, int mArrIndex, int mLevel)
    {
        int tmpDatGap = monsterInf[mArrIndex].maxdef - monsterInf[mArrIndex].def;
        int tmpValue = 0;
        
        if (mLevel < 0)
        {
            tmpValue = (int)Math.Round(monsterInf[mArrIndex].def - MonoSingleton<SysDataMgr>.instance.CalcLevelUp_Data(System.Convert.ToInt32(mType), tmpDatGap, Mathf.Abs(mLevel)));
        }
        else
        {
            tmpValue = (int)Math.Round(monsterInf[mArrIndex].def + MonoSingleton<SysDataMgr>.instance.CalcLevelUp_Data(System.Convert.ToInt32(mType), tmpDatGap, mLevel));
        }
        
        return tmpValue;
    }

    /// <summary>
    /// Computes HP the same way as defence: the max-minus-base gap is scaled by the level, added
    /// for positive levels or subtracted for negative ones, and rounded.
    /// </summary>
    private int MonsStatusGrowUpHp(string mType, int mArrIndex, int mLevel)
    {
        int tmpDatGap = monsterInf[mArrIndex].maxhp - monsterInf[mArrIndex].hp;
        int tmpValue = 0;

        if (mLevel < 0)
        {
            tmpValue = (int)Math.Round(monsterInf[mArrIndex].hp - MonoSingleton<SysDataMgr>.instance.CalcLevelUp_Data(System.Convert.ToInt32(mType), tmpDatGap, Mathf.Abs(mLevel)));
        }
        else
        {
            tmpValue = (int)Math.Round(monsterInf[mArrIndex].hp + MonoSingleton<SysDataMgr>.instance.CalcLevelUp_Data(System.Convert.ToInt32(mType), tmpDatGap, mLevel));
        }

        return tmpValue;
    }

    /// <summary>
    /// Computes attack the same way as defence and HP, with the gap taken from maxatk minus atk for
    /// the same monsterInf entry.
    /// </summary>
    private int MonsStatusGrowUpAtk(string mType, int mArrIndex, int mLevel)
    {
        int tmpDatGap = monsterInf[mArrIndex].maxatk - monsterInf[mArrIndex].atk;
        int tmpValue = 0;

        if (mLevel < 0)
        {
            tmpValue = (int)Math.Round(monsterInf[mArrIndex].atk - MonoSingleton<SysDataMgr>.instance.CalcLevelUp_Data(System.Convert.ToInt32(mType), tmpDatGap, Mathf.Abs(mLevel)));
        }
        else
        {
            tmpValue = (int)Math.Round(monsterInf[mArrIndex].atk + MonoSingleton<SysDataMgr>.instance.CalcLevelUp_Data(System.Convert.ToInt32(mType), tmpDatGap, mLevel));
        }

        return tmpValue;
    }
}
