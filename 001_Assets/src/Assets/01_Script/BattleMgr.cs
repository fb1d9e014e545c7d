/*
 * Builds the in-battle status record for one player-side slot and prepares its effect, sound and
 * animation hooks. SetCharacData copies the character's master row and animation row into
 * characStatus[mArrNum]. It then applies grade, level and options from the defense deck, the
 * selected guild supporter or the player's deck, adds equipped items and the skill tables, and
 * applies weather modifiers, with SetData_WeaponFX loading weapon effect names and audio along the
 * way. The shared state includes characStatus, monsterStatus, animDatIndex, supportUseCount and
 * currWeather. The remaining methods attach Spine event handlers by event code and look up skill
 * description text.
 */
using UnityEngine;
using System;

using Spine;

public partial class BattleMgr : MonoSingleton<BattleMgr>
{
	/// <summary>
	/// mArrNum is the battle slot to fill and mId the character id as a decimal string. Slot 4
	/// takes its card data from the selected guild supporter. Slot 5 takes its card data from deck
	/// column 4, and other slots from the deck column with the same number.
	/// </summary>
	void SetCharacData( int mArrNum, string mId )
	{
		int i;
		int j;
		// If no characterInf row matches the id, charIndex stays 0 and the first row's stats and
		// id are used.
		int charIndex = 0;
		int charIndexData = 0;
		// Convert.ToInt32 throws FormatException for a non-numeric mId, before any slot data is
		// written.
		charIndexData = Convert.ToInt32( mId );

		for( i=0; i<MonoSingleton<SysDataMgr>.instance.characterInf.Length; i++ )
		{
			if( MonoSingleton<SysDataMgr>.instance.characterInf[i].id == charIndexData )
			{
				charIndex = i;
				break;
			}
		}
		// The stored id comes from the matched row, so the animation and skill lookups below use
		// the fallback row's id when there was no match.
		characStatus[mArrNum].id = MonoSingleton<SysDataMgr>.instance.characterInf[charIndex].id.ToString();
		characStatus[mArrNum].name = MonoSingleton<SysDataMgr>.instance.characterInf[charIndex].S_name;

		characStatus[mArrNum].era = MonoSingleton<SysDataMgr>.instance.characterInf[charIndex].era;
		characStatus[mArrNum].alliance = MonoSingleton<SysDataMgr>.instance.characterInf[charIndex].alliance;
		characStatus[mArrNum].country = MonoSingleton<SysDataMgr>.instance.characterInf[charIndex].country;
		characStatus[mArrNum].branch = MonoSingleton<SysDataMgr>.instance.characterInf[charIndex].branch;
		characStatus[mArrNum].corp = MonoSingleton<SysDataMgr>.instance.characterInf[charIndex].corp;
		characStatus[mArrNum].subset = MonoSingleton<SysDataMgr>.instance.characterInf[charIndex].subset;

		characStatus[mArrNum].atk = MonoSingleton<SysDataMgr>.instance.characterInf[charIndex].atk;
		characStatus[mArrNum].def = MonoSingleton<SysDataMgr>.instance.characterInf[charIndex].def;
		characStatus[mArrNum].hp = MonoSingleton<SysDataMgr>.instance.characterInf[charIndex].hp;
		characStatus[mArrNum].maxatk = MonoSingleton<SysDataMgr>.instance.characterInf[charIndex].maxatk;
		characStatus[mArrNum].maxdef = MonoSingleton<SysDataMgr>.instance.characterInf[charIndex].maxdef;
		characStatus[mArrNum].maxhp = MonoSingleton<SysDataMgr>.instance.characterInf[charIndex].maxhp;
		characStatus[mArrNum].maxavd = MonoSingleton<SysDataMgr>.instance.characterInf[charIndex].maxavd;
		characStatus[mArrNum].maxcrt = MonoSingleton<SysDataMgr>.instance.characterInf[charIndex].maxcrt;

		// sp and acc start from fixed values (100 and 100.0) rather than from the character table;
		// items and weather adjust acc later.
		characStatus[mArrNum].sp = 100;
		characStatus[mArrNum].acc = 100.0f;
		characStatus[mArrNum].avd = MonoSingleton<SysDataMgr>.instance.characterInf[charIndex].avd;
		characStatus[mArrNum].crt = MonoSingleton<SysDataMgr>.instance.characterInf[charIndex].crt;
		characStatus[mArrNum].atkGrow = MonoSingleton<SysDataMgr>.instance.characterInf[charIndex].atkGrow;
		characStatus[mArrNum].defGrow = MonoSingleton<SysDataMgr>.instance.characterInf[charIndex].defGrow;
		characStatus[mArrNum].hpGrow = MonoSingleton<SysDataMgr>.instance.characterInf[charIndex].hpGrow;
		characStatus[mArrNum].avdGrow = MonoSingleton<SysDataMgr>.instance.characterInf[charIndex].avdGrow;
		characStatus[mArrNum].crtGrow = MonoSingleton<SysDataMgr>.instance.characterInf[charIndex].crtGrow;

		// chAniData is read at animDatIndex right after this call, so the call must stay ahead of
		// the reads that follow.
		SetAnimDataIndex( Convert.ToInt32(characStatus[mArrNum].id) );

		characStatus[mArrNum].normalAttack = chAniData[animDatIndex].normalAttack;
		characStatus[mArrNum].skillEvent = chAniData[animDatIndex].skillEvent;
		characStatus[mArrNum].skillAttackCnt = chAniData[animDatIndex].skillAttackCnt;
		characStatus[mArrNum].aniCount = chAniData[animDatIndex].aniCount;

		// The three animation names go into a fresh array, so later edits to this slot do not
		// touch chAniData; the source needs at least three names.
		characStatus[mArrNum].aniName = new string[3];
		for( j=0; j<3; j++ )
		{
			characStatus[mArrNum].aniName[j] = chAniData[animDatIndex].aniName[j];
		}
		characStatus[mArrNum].eventCode = chAniData[animDatIndex].eventCode;
		characStatus[mArrNum].normalEff = chAniData[animDatIndex].normalEff;
		characStatus[mArrNum].snd = chAniData[animDatIndex].snd;
		LoadFX_EffparticleSys( characStatus[mArrNum].normalEff );

		// Buffs reset to zero so that a reused slot does not carry buffs from an earlier battle.
		characStatus[mArrNum].buffAtk = 0.0f;
		characStatus[mArrNum].buffDef = 0.0f;
		characStatus[mArrNum].buffAvoid = 0.0f;
		characStatus[mArrNum].buffAcc = 0.0f;
		characStatus[mArrNum].buffCri = 0.0f;
		characStatus[mArrNum].buffHp = 0.0f;

		// Defense mode takes only grade and level from defenseDeck[mArrNum] and skips
		// SetCardOptData. This branch wins over the slot-4 check, so slot 4 in defense mode also
		// reads defenseDeck.
		if( MonoSingleton<SysDataMgr>.instance.battleMode == BATTLE_MODE.DEFENSE )
		{
			// 수호전 가디언 카드 체크 공식
			characStatus[mArrNum].grade = MonoSingleton<NetServiceMgr>.instance.defenseDeck[mArrNum].grade;
			characStatus[mArrNum].level = MonoSingleton<NetServiceMgr>.instance.defenseDeck[mArrNum].level;
		}
		else if( mArrNum == 4 )
		{
			// 길드 서폿 카드 체크 공식
			characStatus[mArrNum].grade = MonoSingleton<NetServiceMgr>.instance.guildSupproter[MonoSingleton<SysDataMgr>.instance.commSelectIndex].grade;
			characStatus[mArrNum].level = MonoSingleton<NetServiceMgr>.instance.guildSupproter[MonoSingleton<SysDataMgr>.instance.commSelectIndex].lv;
			characStatus[mArrNum].opt1 = MonoSingleton<NetServiceMgr>.instance.guildSupproter[MonoSingleton<SysDataMgr>.instance.commSelectIndex].opt1;
			characStatus[mArrNum].opt2 = MonoSingleton<NetServiceMgr>.instance.guildSupproter[MonoSingleton<SysDataMgr>.instance.commSelectIndex].opt2;
			characStatus[mArrNum].opt3 = MonoSingleton<NetServiceMgr>.instance.guildSupproter[MonoSingleton<SysDataMgr>.instance.commSelectIndex].opt3;
		}
		else
		{
			// Slot 5 has no deck column of its own and reads column 4 of the current deck.
			if( mArrNum == 5 )
			{
				// 이벤트 카드함수 체크
				characStatus[mArrNum].grade = MonoSingleton<NetServiceMgr>.instance.GetCaraGradeFromMyDeck( MonoSingleton<NetServiceMgr>.instance.myDeckInfo.characDeckSlot[SetDeckSystem.setDeckNumber,4] );
				characStatus[mArrNum].level = MonoSingleton<NetServiceMgr>.instance.GetCaraLevelFromMyDeck( MonoSingleton<NetServiceMgr>.instance.myDeckInfo.characDeckSlot[SetDeckSystem.setDeckNumber,4] );
				characStatus[mArrNum].opt1 = MonoSingleton<NetServiceMgr>.instance.GetCaraOpt1_FromMyDeck( MonoSingleton<NetServiceMgr>.instance.myDeckInfo.characDeckSlot[SetDeckSystem.setDeckNumber,4] );
				characStatus[mArrNum].opt2 = MonoSingleton<NetServiceMgr>.instance.GetCaraOpt2_FromMyDeck( MonoSingleton<NetServiceMgr>.instance.myDeckInfo.characDeckSlot[SetDeckSystem.setDeckNumber,4] );
				characStatus[mArrNum].opt3 = MonoSingleton<NetServiceMgr>.instance.GetCaraOpt3_FromMyDeck( MonoSingleton<NetServiceMgr>.instance.myDeckInfo.characDeckSlot[SetDeckSystem.setDeckNumber,4] );
			}
			else
			{
				// 나머지는 일반 카드 체크 공식
				characStatus[mArrNum].grade = MonoSingleton<NetServiceMgr>.instance.GetCaraGradeFromMyDeck( MonoSingleton<NetServiceMgr>.instance.myDeckInfo.characDeckSlot[SetDeckSystem.setDeckNumber,mArrNum] );
				characStatus[mArrNum].level = MonoSingleton<NetServiceMgr>.instance.GetCaraLevelFromMyDeck( MonoSingleton<NetServiceMgr>.instance.myDeckInfo.characDeckSlot[SetDeckSystem.setDeckNumber,mArrNum] );
				characStatus[mArrNum].opt1 = MonoSingleton<NetServiceMgr>.instance.GetCaraOpt1_FromMyDeck( MonoSingleton<NetServiceMgr>.instance.myDeckInfo.characDeckSlot[SetDeckSystem.setDeckNumber,mArrNum] );
				characStatus[mArrNum].opt2 = MonoSingleton<NetServiceMgr>.instance.GetCaraOpt2_FromMyDeck( MonoSingleton<NetServiceMgr>.instance.myDeckInfo.characDeckSlot[SetDeckSystem.setDeckNumber,mArrNum] );
				characStatus[mArrNum].opt3 = MonoSingleton<NetServiceMgr>.instance.GetCaraOpt3_FromMyDeck( MonoSingleton<NetServiceMgr>.instance.myDeckInfo.characDeckSlot[SetDeckSystem.setDeckNumber,mArrNum] );
			}
			// Card option data is applied only on this branch, after grade, level and the three
			// options are set.
			SetCardOptData( mArrNum, 0 );
		}

		// Level 1 or lower keeps the table stats unchanged. Higher levels are scaled by
		// CharacStatusGrowUp before items are added, so item bonuses are not scaled.
		if( characStatus[mArrNum].level > 1 )
		{
			CharacStatusGrowUp( mArrNum, characStatus[mArrNum].level );
		}
		// The test multipliers are applied before item bonuses, so item stats are added
		// unmultiplied afterward.
		if( TEST_NODEAD == true )
		{
			characStatus[mArrNum].hp *= 20;
			characStatus[mArrNum].atk *= 12;
		}

		int itemCode = 0;
		// Each item code of 0 or below means nothing is equipped. With two items, the second
		// item's stats stack on top of the first.
		if( mArrNum == 4 )
		{
			// 지원형 카드에 무기 장착효과 적용
			itemCode = MonoSingleton<NetServiceMgr>.instance.guildSupproter[MonoSingleton<SysDataMgr>.instance.commSelectIndex].weapon;
			if( itemCode > 0 )
			{
				characStatus[mArrNum].atk += MonoSingleton<SysDataMgr>.instance.GetItemAtk( itemCode );
				characStatus[mArrNum].def += MonoSingleton<SysDataMgr>.instance.GetItemDef( itemCode );
				characStatus[mArrNum].hp += MonoSingleton<SysDataMgr>.instance.GetItemHp( itemCode );
				// fullHp is set only when an item is applied, so with no items it keeps whatever
				// value it had before this call.
				characStatus[mArrNum].fullHp = characStatus[mArrNum].hp;
				characStatus[mArrNum].acc += MonoSingleton<SysDataMgr>.instance.GetItemAcc( itemCode );
				characStatus[mArrNum].avd += MonoSingleton<SysDataMgr>.instance.GetItemAvd( itemCode );
				characStatus[mArrNum].crt += MonoSingleton<SysDataMgr>.instance.GetItemCri( itemCode );
			}
			// 지원형 카드에 무기 장착효과 적용
			itemCode = MonoSingleton<NetServiceMgr>.instance.guildSupproter[MonoSingleton<SysDataMgr>.instance.commSelectIndex].def;
			if( itemCode > 0 )
			{
				characStatus[mArrNum].atk += MonoSingleton<SysDataMgr>.instance.GetItemAtk( itemCode );
				characStatus[mArrNum].def += MonoSingleton<SysDataMgr>.instance.GetItemDef( itemCode );
				characStatus[mArrNum].hp += MonoSingleton<SysDataMgr>.instance.GetItemHp( itemCode );
				characStatus[mArrNum].fullHp = characStatus[mArrNum].hp;
				characStatus[mArrNum].acc += MonoSingleton<SysDataMgr>.instance.GetItemAcc( itemCode );
				characStatus[mArrNum].avd += MonoSingleton<SysDataMgr>.instance.GetItemAvd( itemCode );
				characStatus[mArrNum].crt += MonoSingleton<SysDataMgr>.instance.GetItemCri( itemCode );
			}
		}
		else
		{
			// 나머지 카드에 무기 장착효과 확인 후 적용
			itemCode = MonoSingleton<NetServiceMgr>.instance.GetCharacWeaponAttack( MonoSingleton<NetServiceMgr>.instance.myDeckInfo.characDeckSlot[SetDeckSystem.setDeckNumber,( mArrNum == 5 ? 4 : mArrNum )] );
			if( itemCode > 0 )
			{
				characStatus[mArrNum].atk += MonoSingleton<SysDataMgr>.instance.GetItemAtk( itemCode );
				characStatus[mArrNum].def += MonoSingleton<SysDataMgr>.instance.GetItemDef( itemCode );
				characStatus[mArrNum].hp += MonoSingleton<SysDataMgr>.instance.GetItemHp( itemCode );
				characStatus[mArrNum].fullHp = characStatus[mArrNum].hp;
				characStatus[mArrNum].acc += MonoSingleton<SysDataMgr>.instance.GetItemAcc( itemCode );
				characStatus[mArrNum].avd += MonoSingleton<SysDataMgr>.instance.GetItemAvd( itemCode );
				characStatus[mArrNum].crt += MonoSingleton<SysDataMgr>.instance.GetItemCri( itemCode );
			}
			// 나머지 카드에 무기 장착효과 확인 후 적용
			itemCode = MonoSingleton<NetServiceMgr>.instance.GetCharacDefHp( MonoSingleton<NetServiceMgr>.instance.myDeckInfo.characDeckSlot[SetDeckSystem.setDeckNumber,( mArrNum == 5 ? 4 : mArrNum )] );
			if( itemCode > 0 )
			{
				characStatus[mArrNum].atk += MonoSingleton<SysDataMgr>.instance.GetItemAtk( itemCode );
				characStatus[mArrNum].def += MonoSingleton<SysDataMgr>.instance.GetItemDef( itemCode );
				characStatus[mArrNum].hp += MonoSingleton<SysDataMgr>.instance.GetItemHp( itemCode );
				characStatus[mArrNum].fullHp = characStatus[mArrNum].hp;
				characStatus[mArrNum].acc += MonoSingleton<SysDataMgr>.instance.GetItemAcc( itemCode );
				characStatus[mArrNum].avd += MonoSingleton<SysDataMgr>.instance.GetItemAvd( itemCode );
				characStatus[mArrNum].crt += MonoSingleton<SysDataMgr>.instance.GetItemCri( itemCode );
			}
		}

		// datAtk keeps the attack before it is split per hit, while atk becomes the per-hit value.
		characStatus[mArrNum].datAtk = characStatus[mArrNum].atk;
		float mulAtk = 1.0f;
		characStatus[mArrNum].atk = (int)(characStatus[mArrNum].atk * mulAtk );

		// Attack is split across the hits of a normal attack: for example, atk 900 with
		// normalAttack 3 gives 300 per hit.
		if( characStatus[mArrNum].normalAttack > 1 )
		{
			characStatus[mArrNum].atk = characStatus[mArrNum].atk/characStatus[mArrNum].normalAttack;
		}

		// These four flags are reset after SetCharacDataSkill runs. The weather switch below may
		// then overwrite addGetDmg and addGetCri, so the reset has to come before it.
		SetCharacDataSkill( mArrNum );

		characStatus[mArrNum].counterAtkAct = false;
		characStatus[mArrNum].repair_no = false;
		characStatus[mArrNum].addGetDmg = 1.0f;
		characStatus[mArrNum].addGetCri = 1.0f;

		// One index is used for all four skill tables, so ASkillData1, ASkillData2, PSkillData1
		// and PSkillData2 must stay aligned row for row.
		int skillIndex = SetPSkillDataIndex( Convert.ToInt32(characStatus[mArrNum].id) );

		// 1-1 스킬
		characStatus[mArrNum].a1_dmgTarget = ASkillData1[skillIndex].dmgTarget;
		characStatus[mArrNum].a1_dmg = ASkillData1[skillIndex].dmg;
		characStatus[mArrNum].a1_dmgLast = ASkillData1[skillIndex].dmgLast;
		characStatus[mArrNum].a1_addTarget = ASkillData1[skillIndex].addTarget;
		characStatus[mArrNum].a1_addDmg = ASkillData1[skillIndex].addDmg;
		characStatus[mArrNum].a1_buffTarget = ASkillData1[skillIndex].buffTarget;
		characStatus[mArrNum].a1_buff = ASkillData1[skillIndex].buff;
		characStatus[mArrNum].a1_buffPer = ASkillData1[skillIndex].buffPer;
		characStatus[mArrNum].a1_debuffTarget = ASkillData1[skillIndex].debuffTarget;
		characStatus[mArrNum].a1_debuff = ASkillData1[skillIndex].debuff;
		characStatus[mArrNum].a1_debuffPer = ASkillData1[skillIndex].debuffPer;
		characStatus[mArrNum].a1_effect = ASkillData1[skillIndex].effect;
		characStatus[mArrNum].a1_effectCount = ASkillData1[skillIndex].effectCount;
		characStatus[mArrNum].a1_effectPer = ASkillData1[skillIndex].effectPer;
		characStatus[mArrNum].a1_effectTarget = ASkillData1[skillIndex].effectTarget;

		// 1-2 스킬
		characStatus[mArrNum].a2_dmgTarget = ASkillData2[skillIndex].dmgTarget;
		characStatus[mArrNum].a2_dmg = ASkillData2[skillIndex].dmg;
		characStatus[mArrNum].a2_dmgLast = ASkillData2[skillIndex].dmgLast;
		characStatus[mArrNum].a2_addTarget = ASkillData2[skillIndex].addTarget;
		characStatus[mArrNum].a2_addDmg = ASkillData2[skillIndex].addDmg;
		characStatus[mArrNum].a2_buffTarget = ASkillData2[skillIndex].buffTarget;
		characStatus[mArrNum].a2_buff = ASkillData2[skillIndex].buff;
		characStatus[mArrNum].a2_buffPer = ASkillData2[skillIndex].buffPer;
		characStatus[mArrNum].a2_debuffTarget = ASkillData2[skillIndex].debuffTarget;
		characStatus[mArrNum].a2_debuff = ASkillData2[skillIndex].debuff;
		characStatus[mArrNum].a2_debuffPer = ASkillData2[skillIndex].debuffPer;
		characStatus[mArrNum].a2_effect = ASkillData2[skillIndex].effect;
		characStatus[mArrNum].a2_effectCount = ASkillData2[skillIndex].effectCount;
		characStatus[mArrNum].a2_effectPer = ASkillData2[skillIndex].effectPer;
		characStatus[mArrNum].a2_effectTarget = ASkillData2[skillIndex].effectTarget;

		// 1-1 패시브 스킬
		characStatus[mArrNum].p1_dmgTarget = PSkillData1[skillIndex].dmgTarget;
		characStatus[mArrNum].p1_buffTarget = PSkillData1[skillIndex].buffTarget;
		characStatus[mArrNum].p1_buff = PSkillData1[skillIndex].buff;
		characStatus[mArrNum].p1_buffPer = PSkillData1[skillIndex].buffPer;

		// 1-2 패시브 스킬
		characStatus[mArrNum].p2_dmgTarget = PSkillData2[skillIndex].dmgTarget;
		characStatus[mArrNum].p2_buffTarget = PSkillData2[skillIndex].buffTarget;
		characStatus[mArrNum].p2_buff = PSkillData2[skillIndex].buff;
		characStatus[mArrNum].p2_buffPer = PSkillData2[skillIndex].buffPer;

		characStatus[mArrNum].monsKillCount = 0;
		characStatus[mArrNum].skillUse = false;
		characStatus[mArrNum].changePosUse = false;
		characStatus[mArrNum].turnActiveCnt = 0;
		// supportUseCount is a single shared field rather than a per-slot one, and each call to
		// this method sets it back to zero.
		supportUseCount = 0;

		// The effects are looked up by the requested id (charIndexData), not by the id of the
		// fallback row.
		SetData_WeaponFX( charIndexData, 0, mArrNum );

		// Weather modifiers are applied last and multiply values that already include items. Cases
		// 0 and 1, and values outside 0 to 10, change nothing.
		switch( currWeather )
		{
		case 0:
			break;
		case 1:
			break;
		case 2:
			if( characStatus[mArrNum].corp != 1 && characStatus[mArrNum].corp != 4 )
			{
				// 기갑, 사제 제외
				characStatus[mArrNum].acc = characStatus[mArrNum].acc * 0.9f;
			}
			break;
		case 3:
			// For example, acc 110 after items becomes 99 here, and crt 20 becomes 21.
			characStatus[mArrNum].acc = characStatus[mArrNum].acc * 0.9f;
			characStatus[mArrNum].crt = characStatus[mArrNum].crt * 1.05f;
			break;
		case 4:
			if( characStatus[mArrNum].corp != 1 && characStatus[mArrNum].corp != 4 )
			{
				// 기갑, 사제 제외
				characStatus[mArrNum].acc = characStatus[mArrNum].acc * 0.9f;
			}
			break;
		case 5:
			characStatus[mArrNum].acc = characStatus[mArrNum].acc * 0.95f;
			// addGetDmg is assigned here rather than multiplied; it was reset to 1.0 above.
			characStatus[mArrNum].addGetDmg = 1.05f;
			break;
		case 6:
			characStatus[mArrNum].acc = characStatus[mArrNum].acc * 0.95f;
			characStatus[mArrNum].crt = characStatus[mArrNum].crt * 1.10f;
			characStatus[mArrNum].addGetDmg = 1.05f;
			break;
		case 7:
			if( characStatus[mArrNum].corp == 1 )
			{
				// 기갑만 해당
				characStatus[mArrNum].acc = characStatus[mArrNum].acc * 0.9f;
				characStatus[mArrNum].addGetCri = 1.05f;
			}
			break;
		case 8:
			if( characStatus[mArrNum].corp == 1 )
			{
				// 기갑만 해당
				characStatus[mArrNum].acc = characStatus[mArrNum].acc * 0.9f;
				characStatus[mArrNum].addGetCri = 1.05f;
			}
			break;
		case 9:
			characStatus[mArrNum].acc = characStatus[mArrNum].acc * 0.95f;
			characStatus[mArrNum].crt = characStatus[mArrNum].crt * 0.95f;
			break;
		case 10:
			if( characStatus[mArrNum].corp == 1 )
			{
				// 기갑만 해당
				characStatus[mArrNum].acc = characStatus[mArrNum].acc * 0.95f;
			}
			else
			{
				// For a corp other than 1, acc 110 becomes 88. For corp 1, the branch above gives
				// 104.5.
				characStatus[mArrNum].acc = characStatus[mArrNum].acc * 0.8f;
			}
			break;
		}
	}

	/// <summary>
	/// Only mType 0 writes to characStatus. Any other value writes to monsterStatus[mArrNum], so
	/// mArrNum must be a valid index for whichever array is used.
	/// </summary>
	void SetData_WeaponFX( int mCardID, byte mType, int mArrNum ) // mType : 0 유저, 1 몬스터
	{
		int i;
		int convertID = 0;
		string idChk = null;

		if( mType == 0 )
		{
			// Ids strictly between 101000 and 102000 are mapped to another data id before the
			// effect table lookup; 101000 and 102000 themselves are not mapped.
			if ( mCardID > 101000 && mCardID < 102000 ) 
			{
				convertID = MonoSingleton<SysDataMgr>.instance.GetEventCard_ConvertDataID( mCardID );
			}
			else
			{
				convertID = mCardID;
			}
		}
		else
		{
			idChk = mCardID.ToString();
			if ( mCardID > 101000 && mCardID < 102000 ) 
			{
				convertID = MonoSingleton<SysDataMgr>.instance.GetEventCard_ConvertDataID( mCardID );
			}
			else if( CheckMonsterCharac( idChk ) )
			{
				// Two digits are read from position 4, so the id string needs at least six
				// characters. For example, digits "07" give iType 7 and the id 160007, while "12"
				// gives 160012.
				int iType = Convert.ToInt32( idChk.Substring(4,2) );
				string convChrac = null;
				if( iType < 10 )
				{
					convChrac = "16000" + iType;
				}
				else
				{
					convChrac = "1600" + iType;
				}
				convertID = Convert.ToInt32( convChrac );
			}
			else
			{
				convertID = mCardID;
			}
		}

		// The first weaponFx row with a matching id wins. If none matches, the effect and audio
		// fields keep their previous values.
		for( i=0; i<weaponFx.Length; i++ )
		{
			if( weaponFx[i].id == convertID )
			{
				if( mType == 0 )
				{
					characStatus[mArrNum].normalFx1 = weaponFx[i].normal1;
					characStatus[mArrNum].normalFx2 = weaponFx[i].normal2;
					characStatus[mArrNum].skillFx1 = weaponFx[i].skill1;
					characStatus[mArrNum].skillFx2 = weaponFx[i].skill2;
					characStatus[mArrNum].skillFx3 = weaponFx[i].skill3;

					// "NO" marks an empty effect slot. For such a slot no audio is loaded, and its
					// audio field keeps its previous value.
					if( !characStatus[mArrNum].normalFx1.Equals("NO") )
					{
						characStatus[mArrNum].noFx_Audio1 = MonoSingleton<CommonFunction>.instance.GetResourcesAudio( "WeaponFx/"+characStatus[mArrNum].normalFx1 );
					}
					if( !characStatus[mArrNum].normalFx2.Equals("NO") )
					{
						characStatus[mArrNum].noFx_Audio2 = MonoSingleton<CommonFunction>.instance.GetResourcesAudio( "WeaponFx/"+characStatus[mArrNum].normalFx2 );
					}
					if( !characStatus[mArrNum].skillFx1.Equals("NO") )
					{
						characStatus[mArrNum].skFx_Audio1 = MonoSingleton<CommonFunction>.instance.GetResourcesAudio( "WeaponFx/"+characStatus[mArrNum].skillFx1 );
					}
					if( !characStatus[mArrNum].skillFx2.Equals("NO") )
					{
						characStatus[mArrNum].skFx_Audio2 = MonoSingleton<CommonFunction>.instance.GetResourcesAudio( "WeaponFx/"+characStatus[mArrNum].skillFx2 );
					}
					if( !characStatus[mArrNum].skillFx3.Equals("NO") )
					{
						characStatus[mArrNum].skFx_Audio3 = MonoSingleton<CommonFunction>.instance.GetResourcesAudio( "WeaponFx/"+characStatus[mArrNum].skillFx3 );
					}
				}
				else
				{
					// This branch fills monster slots with the same rule as the player branch.
					monsterStatus[mArrNum].normalFx1 = weaponFx[i].normal1;
					monsterStatus[mArrNum].normalFx2 = weaponFx[i].normal2;
					monsterStatus[mArrNum].skillFx1 = weaponFx[i].skill1;
					monsterStatus[mArrNum].skillFx2 = weaponFx[i].skill2;
					monsterStatus[mArrNum].skillFx3 = weaponFx[i].skill3;

					if( !monsterStatus[mArrNum].normalFx1.Equals("NO") )
					{
						monsterStatus[mArrNum].noFx_Audio1 = MonoSingleton<CommonFunction>.instance.GetResourcesAudio( "WeaponFx/"+monsterStatus[mArrNum].normalFx1 );
					}
					if( !monsterStatus[mArrNum].normalFx2.Equals("NO") )
					{
						monsterStatus[mArrNum].noFx_Audio2 = MonoSingleton<CommonFunction>.instance.GetResourcesAudio( "WeaponFx/"+monsterStatus[mArrNum].normalFx2 );
					}
					if( !monsterStatus[mArrNum].skillFx1.Equals("NO") )
					{
						monsterStatus[mArrNum].skFx_Audio1 = MonoSingleton<CommonFunction>.instance.GetResourcesAudio( "WeaponFx/"+monsterStatus[mArrNum].skillFx1 );
					}
					if( !monsterStatus[mArrNum].skillFx2.Equals("NO") )
					{
						monsterStatus[mArrNum].skFx_Audio2 = MonoSingleton<CommonFunction>.instance.GetResourcesAudio( "WeaponFx/"+monsterStatus[mArrNum].skillFx2 );
					}
					if( !monsterStatus[mArrNum].skillFx3.Equals("NO") )
					{
						monsterStatus[mArrNum].skFx_Audio3 = MonoSingleton<CommonFunction>.instance.GetResourcesAudio( "WeaponFx/"+monsterStatus[mArrNum].skillFx3 );
					}
				}
				break;
			}
		}
	}

	/// <summary>
	/// Each call adds one more handler with +=, so calling it twice on the same state makes the
	/// handler run twice per event. Event codes not listed here attach no handler.
	/// </summary>
	void SetCharacterAnimationEvent( int mArrIndex, Spine.AnimationState state )
	{
		switch( characStatus[mArrIndex].eventCode )
		{
		case "code1" :
			state.Event += new Spine.AnimationState.EventDelegate( EventChCode1 );
			break;
		case "code3" :
			int i;
			// Code 3 first fills weaponObj with inactive prefab instances for these ids: three for
			// 100004 and 101010, and one for 100058. weaponObj must already be allocated with room
			// for them.
			if( characStatus[mArrIndex].id == "100004" || characStatus[mArrIndex].id == "101010" )
			{
				for( i=0; i<3; i++ )
				{
					characStatus[mArrIndex].weaponObj[i] = MonoSingleton<CommonFunction>.instance.GetResPrefab( "04_Air" );
					characStatus[mArrIndex].weaponObj[i].SetActive( false );
				}
			}
			else if( characStatus[mArrIndex].id == "100058" )
			{
				for( i=0; i<1; i++ )
				{
					characStatus[mArrIndex].weaponObj[i] = MonoSingleton<CommonFunction>.instance.GetResPrefab( "058_Air" );
					characStatus[mArrIndex].weaponObj[i].SetActive( false );
				}
			}
			// The handler is attached for every code-3 character, including ids that get no
			// prefabs.
			state.Event += new Spine.AnimationState.EventDelegate( EventChCode3 );
			break;
		case "code4" :
			state.Event += new Spine.AnimationState.EventDelegate( EventChCode4 );
			break;
		case "code5" :
			state.Event += new Spine.AnimationState.EventDelegate( EventChCode5 );
			break;
		case "code6" :
			state.Event += new Spine.AnimationState.EventDelegate( EventChCode6 );
			break;
		case "code7" :
			state.Event += new Spine.AnimationState.EventDelegate( EventChCode7 );
			break;
		case "code9" :
			state.Event += new Spine.AnimationState.EventDelegate( EventChCode9 );
			break;
		case "code10" :
			state.Event += new Spine.AnimationState.EventDelegate( EventChCode10 );
			break;
		}
	}

	/// <summary>
	/// Returns the first active-skill description for an mDataNum below 2, and the second
	/// otherwise. The first skillDesc row with a matching id is used, and null comes back when no
	/// row matches.
	/// </summary>
	string GetASkillDesc( int mDataNum, string mId )
	{
		int i;
		int iSkillID = Convert.ToInt32(mId);

		for( i=0; i<skillDesc.Length; i++ )
		{
			if( skillDesc[i].id == iSkillID )
			{
				// Both 0 and 1 select the first description, so callers can pass either a 0-based
				// or a 1-based skill number.
				if( mDataNum < 2 )
				{
					return skillDesc[i].ASkillDesc1;
				}
				else
				{
					return skillDesc[i].ASkillDesc2;
				}
			}
		}
		return null;
	}

	/// <summary>
	/// Same lookup as GetASkillDesc, but it returns passive-skill text. Callers must handle a null
	/// result for unknown ids.
	/// </summary>
	string GetPSkillDesc( int mDataNum, string mId )
	{
		int i;
		int iSkillID = Convert.ToInt32(mId);

		for( i=0; i<skillDesc.Length; i++ )
		{
			if( skillDesc[i].id == iSkillID )
			{
				if( mDataNum < 2 )
				{
					return skillDesc[i].PSkillDesc1;
				}
				else
				{
					return skillDesc[i].PSkillDesc2;
				}
			}
		}
		return null;
	}
}
