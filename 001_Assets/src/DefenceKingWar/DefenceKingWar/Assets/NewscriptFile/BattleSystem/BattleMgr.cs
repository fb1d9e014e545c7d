using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Debug = UnityEngine.Debug;
using Object = UnityEngine.Object;
using Edelweiss.Coroutine;
using JsonFx.Json;

#if UNITY_5_3 || UNITY_5_4 || UNITY_5_5 || UNITY_5_6_0 || UNITY_5_6_1 || UNITY_5_6_2 || UNITY_5_6_3 || UNITY_5_7
using UnityEngine.SceneManagement;
#endif


public partial class BattleMgr : MonoSingleton<BattleMgr>
{
	void SetMonsterHudTextEff(int mDataNum, int mNumber, int mType, int mSpeed, Color mColor)
	{
		int i;
		Vector3 v3Pos = Vector3.zero;

		if(mNumber <= 0){
			mNumber = 1;
		}else if(mNumber > 9999){
			mNumber = 9999;
		}

		string strNumber = Convert.ToString(mNumber);

		GameObject hudTextObj1 = (GameObject)Instantiate(hudTextObj);		
		int[] hudTextVar = new int[5];
		string hudTextType=null;
		
		switch(mType)
		{
		case 0:hudTextType = "critical"; break;
		case 1:hudTextType = "damage"; break;
		case 2:hudTextType = "damage2"; break;
		case 3:hudTextType = "damage3"; break;
		case 4:hudTextType = "miss"; break;
		case 5:hudTextType = "miss2"; break;
	}
		
		  v3Pos.x = v3OriginMonster[mDataNum].x;

        if(mDataNum%2 == 0)
		    v3Pos.y = -1;
		else
		  v3Pos.y = -2.4f;
		
		v3Pos.z = -1;
		if(mType >= 1 && mType <= 3)
		{
			if(strNumber.Length == 1)
			{
				hudTextVar[0] = mNumber;
		
			}else if(strNumber.Length == 2)
			{
				hudTextVar[0] = mNumber/10;
				hudTextVar[1] = mNumber%10;
		
			}else if(strNumber.Length == 3)
			{
				hudTextVar[0] = mNumber/100;
				hudTextVar[1] = (mNumber-(hudTextVar[0]*100))/10;
				hudTextVar[2] = Convert.ToInt32( strNumber.Substring(2)); 
			}else if(strNumber.Length == 4)
			{
				hudTextVar[0] = mNumber/1000;
				hudTextVar[1] = (mNumber-(hudTextVar[0]*1000))/100;
				hudTextVar[2] = Convert.ToInt32( strNumber.Substring(2,1)); 
				hudTextVar[3] = Convert.ToInt32( strNumber.Substring(3)); 
			}

		    hudTextObj1.transform.localPosition = v3Pos;
            
		    SkeletonAnimation skelAni = hudTextObj1.GetComponent<SkeletonAnimation>();
		    skelAni.skeleton.SetAttachment("critical", null);
		    skelAni.skeleton.SetAttachment("miss", null);
		    skelAni.skeleton.SetAttachment("misss", null);
		    for(i=1 ; i<=4 ; i++)
		    {
			    if(i <= strNumber.Length)
			    {
				    skelAni.skeleton.SetAttachment(string.Empty+(i+2), string.Empty+hudTextVar[i-1]);
			    }else{
				    skelAni.skeleton.SetAttachment(string.Empty+(i+2), null);
			    }
		    }	


			skelAni.state.TimeScale *= (mSpeed * SPEED);
			skelAni.state.SetAnimation(mDataNum, hudTextType, false);
            skelAni.skeleton.SetColor(mColor);

		}else{
			if(mType == 0 && mNumber == 0)	//クリティカル時にダメージ0の場合
			{
				Destroy(hudTextObj1);
				return;
			}

		    hudTextObj1.transform.localPosition = v3Pos;
            
		    SkeletonAnimation skelAni = hudTextObj1.GetComponent<SkeletonAnimation>();
			skelAni.state.TimeScale *= (mSpeed * SPEED);
			if(mType == 0)
			{
				skelAni.skeleton.SetAttachment("miss", null);
		    	skelAni.skeleton.SetAttachment("misss", null);
			}else{
				skelAni.skeleton.SetAttachment("critical", null);
			}
		    for(i=1 ; i<=4 ; i++)
		    {
				skelAni.skeleton.SetAttachment(string.Empty+(i+2), null);
		    }

			skelAni.state.SetAnimation(mDataNum, hudTextType, false);

		}

	    //===============テキスト用オブジェクトの削除===========================================================================
		switch(mType)
		{
			case 0:Destroy(hudTextObj1, (0.66f/SPEED)); break;
			case 1:Destroy(hudTextObj1, (1.6f/SPEED)); break;
			case 2:Destroy(hudTextObj1, (1.6f/SPEED)); break;
			case 3:Destroy(hudTextObj1, (1.53f/SPEED)); break;
			case 4:Destroy(hudTextObj1, (0.86f/SPEED)); break;
			case 5:Destroy(hudTextObj1, (0.86f/SPEED)); break;
		}
	}

	IEnumerator MonsterAttackProc()   // モンスター攻撃処理順
	{
		int i=0;

		eBattlePhase = -1; 

		//■ポジション変更■=========================================================================================
		if(changeCharacPosEnable == true)
		{
			if(characStatus[changeCharacNum1].hp > 0 && characStatus[changeCharacNum2].hp > 0)
				StartCoroutine(ChangeCharacterBattlePos(changeCharacNum1, changeCharacNum2));
			yield return new WaitForSeconds(CHANGE_TIME/SPEED);
			changeCharacPosEnable = false;

		    // 行動選択完了通知
		    MonoSingleton<UI_Manager>.instance.InitChangePosData();


		}


		//■チャージ編成■=========================================================================================
		if(supportCharacPosEnable == true)
		{
			if(MonoSingleton<SysDataMgr>.instance.battleMode == BATTLE_MODE.DEFENSE){
				StartCoroutine(EnterSupportCharacter(changeCharacNum1, changeCharacNum2));
			}else{
				StartCoroutine(ChangeSupportCharacter(changeCharacNum1, changeCharacNum2));
			}
			yield return new WaitForSeconds(((CHANGE_TIME*2f) + 0.1f)/SPEED);
			supportCharacPosEnable = false;
		}

		if(gemTouchAtkAndBuff == true)
		{
			for(int j=0; j<gemTouchCount; j++)	//ジェム接触回数だけ攻撃＋キャラクターバフ（接触１回＋チェイン回数分）
			{
				StartCoroutine(TouchGemAttack(j));
				yield return new WaitForSeconds(gemProcTime[j]/SPEED);
			}
			gemTouchAtkAndBuff = false;
			gemTouchCount = 0;
		}


		//■魔物攻撃■=========================================================================================


		for(i=0 ; i<MEMBER_COUNT ; i++)
		{
			if(monsterStatus[monBattlePlayQueue[i]].alive == true && FindCharacTargetNumber(monBattlePlayQueue[i]) != -1)
			{
				if(monsterStatus[monBattlePlayQueue[i]].atkAct == false)
				{
                    //----------モンスター前進----------
                    MonsAttackMove(i);
					myCoroutine[6] = this.StartSafeCoroutine(StartMonsterAttack(monBattlePlayQueue[i]));
					break;
				}
			}
		}
		
	}

	IEnumerator StartCharacterDead(int dataNum)
	{
		float waitTime = 1f;

		waitTime = 0.4f;
        msgCharacName = characStatus[dataNum].name;
        gameProgMessage = 7;
		monsterAtkWait = true;

		yield return new WaitForSeconds(waitTime/0.5f/SPEED);                                   // 0.8f

		characAnim[dataNum].transform.localPosition = new Vector3(20, 0f, 0f);
		characAnim[dataNum].skeleton.a = 1f;
        deadAniPlaying = false;




	}

	IEnumerator StartMonsterDead(int dataNum)
	{
		float waitTime = 1f;

		waitTime = 0.4f;


		if(monsterStatus[dataNum].selfRisen > 0)
		{
			monsterStatus[dataNum].alive = true;
			monsterStatus[dataNum].actPattern = ACT_TYPE.NORMAL_ATTACK;
			monsterStatus[dataNum].recDead = false;
			monsterStatus[dataNum].atkAct = true;
		}

		yield return new WaitForSeconds(waitTime/0.5f/SPEED);                                   // 0.8f

		if(monsterObj[dataNum] != null)
		{
			monsterObj[dataNum].transform.localPosition = new Vector3(-20, 0f, 0f);
			monsterAnim[dataNum].skeleton.a = 1f;
		}
		if(MonoSingleton<SysDataMgr>.instance.battleMode == BATTLE_MODE.PVP){
			yield break;
		}

		if(monsterStatus[dataNum].selfRisen > 0)
		{
			monsterStatus[dataNum].selfRisen--;

			yield return new WaitForSeconds(waitTime/2f/SPEED);

			monsterAnim[dataNum].skeleton.a = 1f;
            monsterObj[dataNum].transform.localScale = new Vector3(0.172f, 0.172f, 1f);
            monsterObj[dataNum].transform.localPosition = new Vector3(-2.3f, -0.7f + HEIGHT_POS, -0.2f);
			SetMonsterBuff(dataNum, monsterObj[dataNum].transform.localPosition, 206, (monsterStatus[dataNum].fullHp*20));
            monsterAnim[dataNum].state.SetAnimation(dataNum, "idle", true);

		    yield return new WaitForSeconds(waitTime/0.5f/SPEED);   // 0.8f
		}


	}

	IEnumerator StartMonsterRevival(int dataNum)
	{
		int mBossFind = monsterStatus[dataNum].monsType;

		//モンスターオブジェクトを生成して、ポジションを下げておく
		monsterAnim[dataNum].skeleton.a = 1f;

		if(monsterStatus[dataNum].monsType != 0)
		{
	        monsterObj[dataNum].transform.localScale = new Vector3(0.172f, 0.172f, 1f);
	        monsterObj[dataNum].transform.SetPositionY(-0.7f + HEIGHT_POS);
		}else{
			monsterObj[dataNum].transform.localPosition = new Vector3(v3OriginMonster[dataNum].x-4.5f, v3OriginMonster[dataNum].y, v3OriginMonster[dataNum].z);
		    monsterAnim[dataNum].state.SetAnimation(dataNum, "run", true);
			TweenPosition.Begin(monsterObj[dataNum], 0.2f/SPEED, v3OriginMonster[dataNum]);
		}

		SetMonsterData(dataNum, monsterStatus[dataNum].id);   // モンスター情報読み込み
		monsterStatus[dataNum].monsType = mBossFind;
		monsterStatus[dataNum].alive = true;	// 蘇生したモンスターは途中参戦
		monsterStatus[dataNum].atkAct = true;

		yield return new WaitForSeconds(0.2f/SPEED);
                                              
		monsterAnim[dataNum].state.SetAnimation(dataNum, "idle", true);

	}

	IEnumerator StartMonsterAttack(int dataNum)   // モンスター攻撃処理順
	{
		int mTargetNum = 0;
		bool mAttackPass = false;

		eBattlePhase = -1;


		mTargetNum = FindCharacTargetNumber(dataNum);

                if (deadAniPlaying == true)
        {
            //ターン終了時に倒れた場合
            yield return new WaitForSeconds(0.8f / SPEED);
        }


        //サポート出撃
        for (int i = 0; i < MEMBER_COUNT; i++)
		{
			if(characStatus[i].alive == false) {
				MyCharacAutoChangeSupport(i);
				break;
			}
		}

        //サポート出撃（PVP）
        if(MonoSingleton<SysDataMgr>.instance.battleMode == BATTLE_MODE.PVP)
        {
            //*忍耐*
            if (monsterStatus[4].alive == true)
            {
                for (int i = 0; i < MEMBER_COUNT; i++)
                {
                	if(monsterStatus[i].alive == false) {
                        suppMonsNum1 = i;
                        suppMonsNum2 = 4;
                        supportMonsPosEnable = true;
                        break;
                	}
                }
            }
        }

		//最後のモンスターかどうか調べる
		if( CheckMonsterLastAlive(dataNum) == true)
		{
			monsterLastAtkStart = true;
		}else{
			monsterLastAtkStart = false;
		}

	    if(MonoSingleton<SysDataMgr>.instance.battleMode == BATTLE_MODE.PVP || MonoSingleton<SysDataMgr>.instance.battleMode == BATTLE_MODE.DEFENSE)
	    {
		    if(monsterStatus[dataNum].skillGage >= 100)
		    {
		    	//攻撃フェイズで発動する
				monsterStatus[dataNum].skillGage = 0;
				skillMonsQueue[dataNum] = true;
			}
		}

		//前のターンに移動する予定で登録されていた場合
		//このタイミングで実行しないと、移動前に攻撃モーションしたりしてしまう
		if(changeCharacPosEnable == true)
        {
			if(characStatus[changeCharacNum1].hp > 0 && characStatus[changeCharacNum2].hp > 0)
				StartCoroutine(ChangeCharacterBattlePos(changeCharacNum1, changeCharacNum2));
			yield return new WaitForSeconds(CHANGE_TIME/SPEED);
			changeCharacPosEnable = false;

            // 行動選択完了通知
            MonoSingleton<UI_Manager>.instance.InitChangePosData();

        }
        CheckMonsChangePosAI();
		if(changeMonsPosEnable == true)
        {
			StartCoroutine(ChangeMonsBattlePos(changeMonsNum1, changeMonsNum2));
			yield return new WaitForSeconds(CHANGE_TIME/SPEED);
			changeMonsPosEnable = false;

        }

		if(supportCharacPosEnable == true)
		{
			if(MonoSingleton<SysDataMgr>.instance.battleMode == BATTLE_MODE.DEFENSE){
				StartCoroutine(EnterSupportCharacter(changeCharacNum1, changeCharacNum2));
			}else{
				StartCoroutine(ChangeSupportCharacter(changeCharacNum1, changeCharacNum2));
			}
			yield return new WaitForSeconds(((CHANGE_TIME*2f) + 0.1f)/SPEED);
			supportCharacPosEnable = false;
		}

		if(supportMonsPosEnable == true)
		{
			StartCoroutine(ChangeSupportMonster(suppMonsNum1, suppMonsNum2));
			yield return new WaitForSeconds(((CHANGE_TIME*2f) + 0.1f)/SPEED);
			supportMonsPosEnable = false;
		}

		if(gemTouchAtkAndBuff == true)
		{
			for(int j=0; j<gemTouchCount; j++)	//ジェム接触回数だけ攻撃＋キャラクターバフ（接触１回＋チェイン回数分）
			{
				StartCoroutine(TouchGemAttack(j));
				yield return new WaitForSeconds(gemProcTime[j]/SPEED);
			}
			gemTouchAtkAndBuff = false;
			gemTouchCount = 0;
		}

		monsterAtkTargetNum = mTargetNum;

        //敵が毒にかかっていたらここで削る
        if(monsterStatus[dataNum].buffDotCnt > 0)
        {
            if(dataNum < 2){
		        SetMonsterHudTextEff(dataNum, (int)monsterStatus[dataNum].buffDotDmg, 3, 1, Color.red);
            }else{
		        SetMonsterHudTextEff(dataNum, (int)monsterStatus[dataNum].buffDotDmg, 2, 1, Color.red);
            }
			monsterStatus[dataNum].buffDotCnt--;
			if(monsterStatus[dataNum].buffDotCnt <= 0) OffMonsterDeBuff(dataNum);
        }

		if(bossBattle == false)
		    monsterAnim[dataNum].state.SetAnimation(dataNum, "run", false);


		yield return new WaitForSeconds(0.06f/SPEED);

		if(monsterStatus[dataNum].monsType == 2){
			monsterObj[dataNum].transform.SetLocalPositionZ(-0.14f);
		}else{
			monsterAnim[dataNum].transform.SetLocalPositionZ(-0.5f);
		}
		string mTmpData = null;

		//target_characterが禁止/催眠、生きて、未攻撃
		if (FindCharacTargetNumber(dataNum) != -1 && monsterStatus[dataNum].atkAct == false)
		{
			if(bossBattle == true)
			{
				bossSkillCancel = false;
				if(monsterStatus[dataNum].monsType != 0)
				{
					int max = 5;
					for(int i = 0; i < max; i++)
					{
						mTmpData = bossTriggerData[i];
						if(CheckBossActState(dataNum, mTmpData))
						{
							if(NGUITools.RandomRange (0, 1000) < bossTriggerChance[i])
							{
								if(lastTriggerNum != -1)
								{
									if(actToMonsterType == 0)
									{
										if(monsterStatus[dataNum].monsType == 1){
											monsterAnim[dataNum].state.SetAnimation(dataNum, "win", false);
											string mID = GetMosterOriginCharacID(monsterStatus[dataNum].id, dataNum);
											if(mID != null){
												MonoSingleton<SysDataMgr>.instance.PlayVoiceMons(mID, "003");
											}
										}else if(monsterStatus[dataNum].monsType == 2){
											MonoSingleton<SysDataMgr>.instance.PlayVoiceMons(monsterStatus[dataNum].id, "003");
										}
										yield return new WaitForSeconds(2f/SPEED);
									}else if(actToMonsterType == 100){
										//バフ＝マジックナンバー１００
										yield return new WaitForSeconds(3f/SPEED);//戦場ドラム演出ちょい長い
									}else{

										//リバイバル演出
										monsterAnim[dataNum].state.SetAnimation(dataNum, "win", false);
										GameObject revivalEff = (GameObject)Instantiate(actionBuffObj[8]);       //revival
										revivalEff.transform.localPosition = new Vector3(monsterAnim[dataNum].transform.localPosition.x, monsterAnim[dataNum].transform.localPosition.y+2.3f, -1);
										yield return new WaitForSeconds(1f/SPEED);

										//複数対応
										for(i=0 ; i<actToMonsterType ; i++)
										{
											if(actToMonsterNum[i] != -1){
												StartCoroutine(StartMonsterRevival(actToMonsterNum[i]));	//復活
												yield return new WaitForSeconds(0.2f/SPEED);
											}
										}
									}

							        mAttackPass = true;
									break;
								}
							}
						}
					}//for

					if(monsterStatus[dataNum].monsType == 2){
					    if(mAttackPass == true && bossSkillCancel == false){
					        skillMonsQueue[dataNum] = true;
					    }
					}else{
						if(mAttackPass == false){
					        skillMonsQueue[dataNum] = true;
						}
					}
				}
			}


			if(skillMonsQueue[dataNum] == true)
			{
				SetMonsActSkillTarget(dataNum);

				if(monsterStatus[dataNum].monsType == 1){
					string mID = GetMosterOriginCharacID(monsterStatus[dataNum].id, dataNum);
					if(mID != null){
						MonoSingleton<SysDataMgr>.instance.PlayVoiceMons(mID, "004");
					}else{
					    MonoSingleton<SysDataMgr>.instance.PlayVoice(monsterStatus[dataNum].id, SkillVoiceShuffle());
					}
				}else if(monsterStatus[dataNum].monsType == 2){
					MonoSingleton<SysDataMgr>.instance.PlayVoiceMons(monsterStatus[dataNum].id, "004");
				}

			    SetMonsDataSkill(dataNum);

				monsterSkillAtkAniCnt = 0;
				int mAniArrNum = 0;
				if(monsterStatus[dataNum].eventCode == "code10" && dataNum > 1){	//待受魔物専用
					mAniArrNum = 1;
				}

				int mCharacID = Convert.ToInt32(monsterStatus[dataNum].id);
				mCharacID = MonoSingleton<SysDataMgr>.instance.GetEventCard_ConvertDataID(mCharacID);
		        switch(mCharacID){
		        case 100072:	//R910メルテ(サンタ)
		        case 100075:	//R1001すみれ(サンタ)
		        case 100093:	//オルベ지
		        case 100096:	//エルフェリア
				case 100114:	//Ｒ１０３０　雪の女王　フリージア
				case 100117:	//Ｒ１０５０　ニコラ
		        case 100005: //保護
		        case 100007:	//泡泡
		        case 100017:	//Ｒ１６チャチャ
				case 100018:	//Ｒ１３ぐらんぴぃ
				case 100019:	//R160チェシャ
				case 100079:	//R５３０ベリファ
				case 100081:	//Ｒ５４０　ティナス
				case 100140:	//Ｒ２４００　夏のマグノリア
				case 100142:	//R２０２０　水着ミーネロッテ
				case 100011:	//絶望の使い
				case 100031:	//「チュートリアルリリィ
				case 100040:	//Ｒ２０ セルフィニア
				case 100045:	//SR10　ヘレン
				case 100049:	//「ナナ
				case 100064:	//R４１０ バレンタイン・リリィ
				case 100087:	//Ｒ６２０　リリィ
				case 100100:	//Ｒ４４０　レーナ
				case 100120:	//「R５００　クリスティ
				case 100126:	//Ｒ２２１０　うっかりココネ
				case 100133:	//R２００　ミーリル
				case 100146:
		            ReadyAttackFX(monsterStatus[dataNum].skFx_Audio1);
		            break;
		        }

				monsterAnim[dataNum].state.TimeScale = SPEED;
				monsterAnim[dataNum].state.SetAnimation(dataNum, monsterStatus[dataNum].aniName[mAniArrNum], false);
				monsterStatus[dataNum].actPattern = ACT_TYPE.NORMAL_ATTACK;
				monsterStatus[dataNum].recSkillAtk = true;


				Vector3 mTargetFlyPos = characObj[mTargetNum].transform.localPosition;
				mTargetFlyPos.x--;
				mTargetFlyPos.y += 1.5f;

				if(monsterStatus[dataNum].id == "100055" || monsterStatus[dataNum].id == "100122"){	//R１２２０　七瀬
					TweenPosition.Begin(monsterObj[dataNum], 0.1f/SPEED, new Vector3(characObj[mTargetNum].transform.localPosition.x-1, characObj[mTargetNum].transform.localPosition.y, -0.5f));
				}

				if(monsterStatus[dataNum].eventCode == "code4" || monsterStatus[dataNum].eventCode == "code5")
				{
					if(monsterStatus[dataNum].id == "100062" || monsterStatus[dataNum].id == "101028")
					{
						mTargetFlyPos.y -= 1.5f;
					}
					monsterAnim[dataNum].state.TimeScale = 2f;
					TweenPosition.Begin(monsterObj[dataNum], 0.65f/SPEED, mTargetFlyPos);
					yield return new WaitForSeconds(0.65f/SPEED);
					monsterAnim[dataNum].state.TimeScale = 1f;
					monsterAnim[dataNum].state.SetAnimation(dataNum, monsterStatus[dataNum].aniName[1], false);
				    yield return new WaitForSeconds(monsterAnim[dataNum].state.GetCurrent(dataNum).Animation.Duration);

					if(monsterStatus[dataNum].eventCode == "code4"){
						mTargetFlyPos.x += 5;
						mTargetFlyPos.y += 4.5f;
						monsterAnim[dataNum].state.TimeScale = 2f;
						monsterAnim[dataNum].state.SetAnimation(dataNum, monsterStatus[dataNum].aniName[2], false);

						TweenPosition.Begin(monsterObj[dataNum], 0.7f/SPEED, mTargetFlyPos);
						yield return new WaitForSeconds(0.7f/SPEED);
						monsterAnim[dataNum].state.TimeScale = 1f;
						monsterAnim[dataNum].state.SetAnimation(dataNum, "run", false);
						monsterObj[dataNum].transform.localPosition = new Vector3(v3OriginMonster[dataNum].x-5, v3OriginMonster[dataNum].y, v3OriginMonster[dataNum].z);
						TweenPosition.Begin(monsterObj[dataNum], 0.7f/SPEED, new Vector3(-2.3f, -0.7f + HEIGHT_POS, -0.2f));
						yield return new WaitForSeconds(0.7f/SPEED);
					}else{
						TweenPosition.Begin(monsterObj[dataNum], 0.1f/SPEED, new Vector3(-2.3f, -0.7f + HEIGHT_POS, -0.2f));
						yield return new WaitForSeconds(0.1f/SPEED);
					}
				}else{

					yield return new WaitForSeconds(monsterAnim[dataNum].state.GetCurrent(dataNum).Animation.Duration/SPEED);
				}

				if( monsTurnSkillAnimPlaying == true)
				{
					monsTurnSkillAnimPlaying = false;
					if(monsterAnim[dataNum].state.GetCurrent(dataNum) != null){
					    SKILL_DELAY_TIME = monsterAnim[dataNum].state.GetCurrent(dataNum).Animation.Duration;
					}else{
						SKILL_DELAY_TIME = 0;
					}
				}

				if(SKILL_DELAY_TIME > 0)
				{
					yield return new WaitForSeconds(SKILL_DELAY_TIME/SPEED);
					SKILL_DELAY_TIME = 0f;
				}
			}else{

				//bossSkillAniPlayingFlagはspineのイベント専用なので、ここでは使用禁止

			    if(mAttackPass == false)
			    {
				    monsterNormalAtkAniCnt = 0;

					if(bossBattle == true && dataNum == 2 && monsterStatus[dataNum].monsType == 1){	//ボスの１体目が通常攻撃する場合
						string mID = GetMosterOriginCharacID(monsterStatus[dataNum].id, dataNum);
						if(mID != null){
							MonoSingleton<SysDataMgr>.instance.PlayVoiceMons(mID, "001");
						}
					}

					if(monsterStatus[dataNum].id == "100122"){	//R１２２０　七瀬
						TweenPosition.Begin(monsterObj[dataNum], 0.1f/SPEED, new Vector3(characObj[mTargetNum].transform.localPosition.x-1, characObj[mTargetNum].transform.localPosition.y, -0.5f));
					}
				    monsterAnim[dataNum].state.SetAnimation(dataNum, "attack_01", false);
				    monsterStatus[dataNum].atkAnimPlay = true;

				    monsterStatus[dataNum].actPattern = ACT_TYPE.NORMAL_ATTACK;
				    monsterStatus[dataNum].recNoramlAtk = true;
					if(monsterStatus[dataNum].id == "100040"){	//Ｒ２０
				    	ReadyAttackFX(monsterStatus[dataNum].noFx_Audio1);
					}
				    yield return new WaitForSeconds(monsterAnim[dataNum].state.GetCurrent(dataNum).Animation.Duration/SPEED);

					if(monsTurnAttackAnimPlaying == true){
						monsTurnAttackAnimPlaying = false;
						if(monsterAnim[dataNum].state.GetCurrent(dataNum) != null){
					        SKILL_DELAY_TIME = monsterAnim[dataNum].state.GetCurrent(dataNum).Animation.Duration;
						}else{
							SKILL_DELAY_TIME = 0;
						}
					}

					if(SKILL_DELAY_TIME > 0)
					{
						yield return new WaitForSeconds(SKILL_DELAY_TIME/SPEED);
						SKILL_DELAY_TIME = 0f;
					}
				    monsterStatus[dataNum].atkAnimPlay = false;
			    }
			}
			monsterStatus[dataNum].atkAct = true;
		}
		monsterStatus[dataNum].atkActCount++;	//ターン中のモンスター攻撃回数を加算 キャラ反撃用

		if(skillMonsQueue[dataNum] == true)
		{
			monsterSkillAtkAniCnt = 0;
			skillMonsQueue[dataNum] = false;
			if(MonoSingleton<SysDataMgr>.instance.battleMode == BATTLE_MODE.PVP || MonoSingleton<SysDataMgr>.instance.battleMode == BATTLE_MODE.DEFENSE)
			{
				if(eBattleCondition == 7 && monsterStatus[dataNum].atkActCount == 1)
				{
					monsSkillAndAtk = true;
				}
			}
		}

		if(bossBattle == false)
        {
		    TweenPosition.Begin(monsterObj[dataNum], 0.05f/SPEED, v3OriginMonster[dataNum]);
		    monsterAnim[dataNum].state.SetAnimation(dataNum, "run", false);
		    yield return new WaitForSeconds(0.05f/SPEED);
        }else{
			if(monsterStatus[dataNum].monsType == 0)
			{
		        TweenPosition.Begin(monsterObj[dataNum], 0.05f/SPEED, v3OriginMonster[dataNum]);
		        monsterAnim[dataNum].state.SetAnimation(dataNum, "run", false);
		        yield return new WaitForSeconds(0.05f/SPEED);
			}
		}
			
		monsterAnim[dataNum].state.SetAnimation(dataNum, "idle", true);
		if(monsSkillAndAtk == true)	//キャラ97くじらは飛ばして、必殺＋攻撃で実行
		{
			//残りのMONSTERのチェック
			monsterStatus[dataNum].atkAct = false;  //空行動解除
			monsSkillAndAtk = false;
			if(CheckEndBattleWave() == true)
			{
				StartCoroutine(EndBattleWaveAfterProc());
			}else{
				eBattlePhase = 200;
			}
			
		}else if(CheckAllMonsterAttackAct() == true)
		{
		    if(monsterAtkWait == true)
		    {
		        if(characStatus[characSkillWaitNum].counterAtkAct == true)
		        {
		            //待機中のキャラクターがカウンター攻撃を行う場合
		            //リストは作り直してから行動させる
					RemakePlayQueue(false, characSkillWaitNum, 0);
		            eBattlePhase = 100;
		        }else{
		            //そうでないならそのまま
		            monsterAtkWait = false;
		        }
				initQueue = false;
		    }else{
				initQueue = true;
			}

			if(characStatus[characSkillWaitNum].counterAtkAct == false)	//カウンターが終すんでからポジション変更
			{
				//■ポジション変更■=========================================================================================
				if(changeCharacPosEnable == true)
				{
					StartCoroutine(ChangeCharacterBattlePos(changeCharacNum1, changeCharacNum2));
					yield return new WaitForSeconds(CHANGE_TIME/SPEED);
					changeCharacPosEnable = false;

					  // 行動選択完了通知
					  MonoSingleton<UI_Manager>.instance.InitChangePosData();
				}

				//■チャージ編成■=========================================================================================
				if(supportCharacPosEnable == true)
				{
					if(MonoSingleton<SysDataMgr>.instance.battleMode == BATTLE_MODE.DEFENSE){
						StartCoroutine(EnterSupportCharacter(changeCharacNum1, changeCharacNum2));
					}else{
						StartCoroutine(ChangeSupportCharacter(changeCharacNum1, changeCharacNum2));
					}
					yield return new WaitForSeconds(((CHANGE_TIME*2f) + 0.1f)/SPEED);
					supportCharacPosEnable = false;
				}

				if(gemTouchAtkAndBuff == true)
				{
					for(int q=0; q<gemTouchCount; q++)	//ジェム接触回数だけ攻撃＋キャラクターバフ（接触１回＋チェイン回数分）
					{
						StartCoroutine(TouchGemAttack(q));
						yield return new WaitForSeconds(gemProcTime[q]/SPEED);
					}
					gemTouchAtkAndBuff = false;
					gemTouchCount = 0;
				}


	        //===============勝敗チェック===========================================================================
	        if(CheckMonsterAllDead() == true)
	        {
	        	if(MonoSingleton<SysDataMgr>.instance.battleMode == BATTLE_MODE.PVP){
	        		eBattlePhase = 13;
	        	}else if(MonoSingleton<SysDataMgr>.instance.battleMode == BATTLE_MODE.DEFENSE || MonoSingleton<SysDataMgr>.instance.battleMode == BATTLE_MODE.INVADE){
	        		totalWaveCount++;
	        		eBattlePhase = 13; // Stage Proceeding : invasion and defence battle
	        	}else if(battleStageInf[stageAreaInfDataIndex].bossType == 0){
					totalWaveCount++;
	        		eBattlePhase = 13;
	        	}else{
		            totalWaveCount++;
		            if(totalWaveCount < TOTAL_WAVE-1)
		            {
		                eBattlePhase = 13;
		            }else if(totalWaveCount == TOTAL_WAVE-1){
						//中ボス
		                eBattlePhase = 14;
		   
		            }else{
		                eBattlePhase = 20;	// ステージクリア
		                yield return new WaitForSeconds(2f/SPEED);
				        if(battleStageInf[stageAreaInfDataIndex].bossType == 1){
					        if(CheckEnable_CatchMode() == false)
					        {
		                        eBattlePhase = 13;
					        }else{

						        //----------catchboss----------
						        skillUI_Obj.enabled = false;
                                Object UI_prefab = MonoSingleton<CommonFunction>.instance.GetResPrefab("MenuPrefab/UI_CatchMode");
                                UI_prefab.name = "UI_CatchMode";

					        }

		                }else if(battleStageInf[stageAreaInfDataIndex].bossType == 3){
		                    //----------最終ボス----------
		                    StartBoss_BreakScene();
						}else if(MonoSingleton<SysDataMgr>.instance.battleMode == BATTLE_MODE.TARINNING){
		                    //仮認証フロアの１０階以下の場合、二択ムービー再生
		                    if(currStageNum <= 2){	//1~9F
		                        eBattlePhase = 13;
		                    }else{
		                        StartBoss_BreakScene();
		                    }
						}else if(CheckMonsterCharac(monsterStatus[2].id)){
		                    //マウス除外
		                    eBattlePhase = 13;
                        }else{
                            //----------壊れるシーン----------
                            StartBoss_BreakScene();
		                }
	                }
	            }

	        }else{
	            eBattlePhase = 300;	//Monsterターンへ
	        }
			}

		}else if(monsterAtkWait == true && characStatus[characSkillWaitNum].alive == true && nextPlayQueue[characSkillWaitNum] == true){
				//重要：空振り時はMonsater行動中にキャラをウェイト中断（攻撃させない）
				characStatus[characSkillWaitNum].atkAct = false;	//空振り時はキャラの行動済みフラグも解除
				eBattlePhase = 100;
		}else if(monsterAtkWait == true && characStatus[characSkillWaitNum].counterAtkAct == true){
			//キャラカウンター中にモンスター攻撃が重複して終了した時　カウンターが終息したらターン回復する
			characStatus[characSkillWaitNum].atkAct = false;	// ←重要:空振り時はキャラの行動済みフラグも解除
			eBattlePhase = 100;
        }else if(CheckCharacterAllDead() == true){
            //キャラクター全員死亡			
			eBattlePhase = 300;	//ゲームオーバー
		}else{
			eBattlePhase = 200;
		}


	}//StartMonsterAttack

	//catchbossの実行権チェック
	bool CheckEnable_CatchMode()
	{
		if(CheckMonsterCharac(monsterStatus[2].id)){
			//マウス除外
			return false;
		}

		if(MonoSingleton<SysDataMgr>.instance.battleMode == BATTLE_MODE.NORMAL ){

			//通常の３，６ステージの場合以外はキャッチモードにしない
			if( currStageNum != 3 && currStageNum != 6 ){
				return false;
			}
			
			//現在のステージエリアが配置済みならキャッチモード不実行
			if(MonoSingleton<NetServiceMgr>.instance.CurrGetStageAreaRank(battleStageInf[GetScenarioAreaIndex()].idx) != 0)
			{
				return false;
			}
		}


		return true;	//実行権ok
	}



	void MonsterDamageAni(int mTrackNum, byte mType)
	{
		if(monsterStatus[mTrackNum].protect == true && monsterStatus[mTrackNum].protectCnt > 0)
		{
			monsterStatus[mTrackNum].protectCnt--;
			if(monsterStatus[mTrackNum].protectCnt == 0)	//保護だが、残りが０の場合は解除して終了
			{
				monsterStatus[mTrackNum].protect = false;
				OffMonsterDeBuff(mTrackNum, 1, 0.5f);	//保護用の引数で専用にエフェクト消滅
			}
			return;
		}

        monsterAnim[mTrackNum].state.SetAnimation(mTrackNum, "hit", false);
		monsterAnim[mTrackNum].state.AddAnimation(mTrackNum, "idle", true, 0);
		if(characCriAttack){
			return;
		}else if(mType == 0)	//通常ダメージ
		{
			monsterStatus[mTrackNum].actPattern = ACT_TYPE.NORMAL_DAMAGE;
			monsterStatus[mTrackNum].recNoramlDmg = true;
		}else	//スキルダメージ
		{
			monsterStatus[mTrackNum].actPattern = ACT_TYPE.SKILL_DAMAGE;
			monsterStatus[mTrackNum].recSkillDmg = true;
		}
	}

}//end class
