/*
 * Applies boss actions, stat buffs and debuffs, skill-ball drops and their pickup to the two sides
 * of a battle, and answers head-count queries over the character and monster slot arrays. Boss
 * actions on a character go through SetCharacterBuff or direct edits of characStatus. Actions on a
 * monster go through SetMonsterBuff or status flags. Both paths end in floating state labels, buff
 * icons and effect prefabs. A dropped ball's object name carries its slot and ball number, and
 * TouchGageBall parses that name back into the gem queue. A slot's parity, and whether its index
 * is above 1, decide where its labels and gem info appear.
 */
using UnityEngine;
using System.Collections;

public partial class BattleMgr : MonoSingleton<BattleMgr> 
{
	/// <summary>
	/// Applies one boss pattern to character slot mTargetNum, and pattern numbers not listed do
	/// nothing. Patterns 7 to 10 set a -50 stat buff with a count of 1. Patterns 11 to 15 apply a
	/// debuff, cut the skill gauge, or lock dragging or skill use. Patterns 21 to 25 deal damage
	/// scaled from a monster's atk.
	/// </summary>
	private void SetBossActToCharacter(int mTargetNum, int mPatternNum)
	{
		int monsNum = 0;
		switch(mPatternNum)
		{
		case 7:
			// A negative value makes SetCharacterBuff show the down icon and, for attack, defense
			// and crit, a debuff effect; the count of 1 is stored here.
			SetCharacterBuff(mTargetNum, characObj[mTargetNum].transform.localPosition, 201, -50);
			characStatus[mTargetNum].buffAtkCnt = 1;
			SetCharacBuffStateText("攻撃 -50%", mTargetNum, 1);
			break;
		case 8:
			SetCharacterBuff(mTargetNum, characObj[mTargetNum].transform.localPosition, 202, -50);
			characStatus[mTargetNum].buffDefCnt = 1;
			SetCharacBuffStateText("防御 -50%", mTargetNum, 1);
			break;
		case 9:
			SetCharacterBuff(mTargetNum, characObj[mTargetNum].transform.localPosition, 203, -50);
			characStatus[mTargetNum].buffAvoidCnt = 1;
			// SetCharacterBuff already writes an avoid label for skill 203, and this call reuses
			// the same label and replaces its text.
			SetCharacBuffStateText("回避 -50%", mTargetNum, 1);
			break;
		case 10:
			SetCharacterBuff(mTargetNum, characObj[mTargetNum].transform.localPosition, 204, -50);
			characStatus[mTargetNum].buffAccCnt = 1;
			SetCharacBuffStateText("命中 -50%", mTargetNum, 1);
			break;
		case 11:
			SetCharacDeBuff(mTargetNum, 110, 0);
			break;
		case 12:
			// Empties the gauge value and its fill, and hides the full-gauge marker.
			characStatus[mTargetNum].skillGage = 0;
			spGageSpr[mTargetNum].fillAmount = 0.0f;
			SetCharacBuffStateText(STR_SKILL_CANCEL, mTargetNum, 1);
			gageFullSpr[mTargetNum].enabled = false;
			break;
		case 13:
			// Halves the gauge, and the fill treats 100 as full, so a gauge of 80 becomes 40 with
			// a fill of 0.4.
			characStatus[mTargetNum].skillGage /= 2;
			spGageSpr[mTargetNum].fillAmount = characStatus[mTargetNum].skillGage / 100.0f;
			SetCharacBuffStateText("SP -50%", mTargetNum, 1);
			gageFullSpr[mTargetNum].enabled = false;
			break;
		case 14:
			// dragLock and skillLock each come with a count of 1, like the buff counters above.
			characStatus[mTargetNum].dragLock = true;
			characStatus[mTargetNum].dragLockCnt = 1;
			SetCharacBuffStateText(STR_CHANGE_POS_LOCK, mTargetNum, 1);
			break;
		case 15:
			characStatus[mTargetNum].skillLock = true;
			characStatus[mTargetNum].skillLockCnt = 1;
			SetCharacBuffStateText(STR_SKILL_CANCEL, mTargetNum, 1);
			break;
		case 21:
			// The attacker is monster 0 when it is alive and of monsType 2, otherwise slot 2;
			// patterns 22 to 25 make the same choice.
			if(monsterStatus[0].alive && monsterStatus[0].monsType == 2) monsNum = 0;
			else monsNum = 2;
			// Slots 0 and 1 show the damage number with style 2, and higher slots use style 3.
			if(mTargetNum < 2) SetMyHudTextEff(mTargetNum, monsterStatus[monsNum].atk, 2, 1, Color.white);
			else SetMyHudTextEff(mTargetNum, monsterStatus[monsNum].atk, 3, 1, Color.white);
			// Damage is the raw atk, with no defense or buff applied here, and HP can go below
			// zero. SetCharacDie runs once HP reaches zero or less.
			characStatus[mTargetNum].hp -= monsterStatus[monsNum].atk;
			if(characStatus[mTargetNum].hp <= 0) SetCharacDie(mTargetNum);
			// bossSkillCancel is raised on every damage pattern, whether the hit kills or not.
			bossSkillCancel = true;
			hpGageSpr[mTargetNum].fillAmount = (float)characStatus[mTargetNum].hp / (float)characStatus[mTargetNum].fullHp;
			// The alive flag, read after the death check, picks either the hurt voice and damage
			// animation or the death voice and dead animation.
			if(characStatus[mTargetNum].alive)
			{
				MonoSingleton<SysDataMgr>.instance.PlayVoice(characStatus[mTargetNum].id, "007");
				CharacDamageAni(mTargetNum, 0);
			}
			else
			{
				MonoSingleton<SysDataMgr>.instance.PlayVoice(characStatus[mTargetNum].id, "010");
				CharacDeadAni(mTargetNum);
			}
			NormalAttackEff(characObj[mTargetNum], monsterStatus[monsNum].normalEff, mTargetNum, 1);
			break;
		case 22:
		case 23:
		case 24:
		case 25:
			if(monsterStatus[0].alive && monsterStatus[0].monsType == 2) monsNum = 0;
			else monsNum = 2;
			int userAttackNum = 0;
			// The multipliers are 1.5, 2, 2.5 and 3 by pattern, and float results are truncated,
			// so atk 101 under pattern 22 gives 151.5 and deals 151.
			if(mPatternNum == 22)		userAttackNum = (int)((float)monsterStatus[monsNum].atk * 1.5f);
			else if(mPatternNum == 23)	userAttackNum = monsterStatus[monsNum].atk * 2;
			else if(mPatternNum == 24)	userAttackNum = (int)((float)monsterStatus[monsNum].atk * 2.5f);
			else if(mPatternNum == 25)	userAttackNum = monsterStatus[monsNum].atk * 3;
			if(mTargetNum < 2) SetMyHudTextEff(mTargetNum, userAttackNum, 2, 1, Color.white);
			else SetMyHudTextEff(mTargetNum, userAttackNum, 3, 1, Color.white);
			characStatus[mTargetNum].hp -= userAttackNum;
			if(characStatus[mTargetNum].hp <= 0) SetCharacDie(mTargetNum);
			bossSkillCancel = true;
			hpGageSpr[mTargetNum].fillAmount = (float)characStatus[mTargetNum].hp / (float)characStatus[mTargetNum].fullHp;
			if(characStatus[mTargetNum].alive)
			{
				MonoSingleton<SysDataMgr>.instance.PlayVoice(characStatus[mTargetNum].id, "007");
				CharacDamageAni(mTargetNum, 0);
			}
			else
			{
				MonoSingleton<SysDataMgr>.instance.PlayVoice(characStatus[mTargetNum].id, "010");
				CharacDeadAni(mTargetNum);
			}
			NormalAttackEff(characObj[mTargetNum], monsterStatus[monsNum].normalEff, mTargetNum, 1);
			break;
		}
	}
	
	private void SetBossActToMonster(int mTargetNum, int mPatternNum)
	{
		// Every call clears actToMonsterType and the three actToMonsterNum slots to -1 before the
		// pattern runs, so only pattern 6 leaves a recorded target.
		actToMonsterType = 0;
		actToMonsterNum[2] = actToMonsterNum[1] = actToMonsterNum[0] = -1;
		switch(mPatternNum)
		{
		case 0:
			// Patterns 0 to 3 give +50 to attack, defense, avoid or accuracy through
			// SetMonsterBuff, which skips monsType 2 monsters; the count below is set either way.
			SetMonsterBuff(mTargetNum, monsterObj[mTargetNum].transform.localPosition, 201, 50);
			monsterStatus[mTargetNum].buffAtkCnt = 1;
			break;
		case 1:
			SetMonsterBuff(mTargetNum, monsterObj[mTargetNum].transform.localPosition, 202, 50);
			monsterStatus[mTargetNum].buffDefCnt = 1;
			break;
		case 2:
			SetMonsterBuff(mTargetNum, monsterObj[mTargetNum].transform.localPosition, 203, 50);
			monsterStatus[mTargetNum].buffAvoidCnt = 1;
			break;
		case 3:
			SetMonsterBuff(mTargetNum, monsterObj[mTargetNum].transform.localPosition, 204, 50);
			monsterStatus[mTargetNum].buffAccCnt = 1;
			break;
		case 4:
			break;
		case 5:
			SetMonsterBuffStateText("保護膜+50%", mTargetNum, 0);
			// The shield effect is parented to the monster, raised 7.3 units, placed just in front
			// of its original depth, and kept in deBuffEff[1].
			monsterStatus[mTargetNum].deBuffEff[1] = NGUITools.AddChild(monsterObj[mTargetNum], actionBuffObj[7]);
			monsterStatus[mTargetNum].deBuffEff[1].transform.localPosition = new Vector3(0.0f, 7.3f, v3OriginMonster[mTargetNum].z - 0.1f);
			monsterStatus[mTargetNum].protect = true;
			monsterStatus[mTargetNum].protectCnt = 1;
			break;
		case 6:
			// Because actToMonsterType was reset above, the target lands in slot 0 and the type
			// becomes 1.
			actToMonsterNum[actToMonsterType] = mTargetNum;
			++actToMonsterType;
			break;
		case 16:
			// Patterns 16 to 19 set flags that SetMonsterBuff reads when a negative value arrives
			// for that stat.
			SetMonsterBuffStateText("攻撃 - 免疫", mTargetNum, 0);
			monsterStatus[mTargetNum].atkDebuffImmun = true;
			break;
		case 17:
			SetMonsterBuffStateText("防御 - 免疫", mTargetNum, 0);
			monsterStatus[mTargetNum].defDebuffImmun = true;
			break;
		case 18:
			SetMonsterBuffStateText("回避 - 免疫", mTargetNum, 0);
			monsterStatus[mTargetNum].avoidDebuffImmun = true;
			break;
		case 19:
			SetMonsterBuffStateText("命中 - 免疫", mTargetNum, 0);
			monsterStatus[mTargetNum].accDebuffImmun = true;
			break;
		case 20:
			SetMonsterBuffStateText("行動不能 - 免疫", mTargetNum, 0);
			monsterStatus[mTargetNum].stopDebuffImmun = true;
			break;
		}
	}
	
	/// <summary>
	/// Pops a floating text over a character slot, magenta for mType 0 and red for any other value.
	/// The label restarts at full alpha and rises 20 units over one second. TweenAlpha fades it to
	/// zero in 0.2 seconds after a 0.8-second delay, so the fade ends as the rise does. A second
	/// call on the same slot replaces the text, resets the position and starts both tweens again.
	/// </summary>
	private void SetCharacBuffStateText(string mInfo, int mTargetNum, byte mType = 0)
	{
		float stateLblX = 1.6f;
		
		buffStateLbl[mTargetNum].gameObject.SetActive(true);
		buffStateLbl[mTargetNum].text = mInfo;
		if(mType == 0)	buffStateLbl[mTargetNum].color = Color.magenta;
		else			buffStateLbl[mTargetNum].color = Color.red;
		buffStateLbl[mTargetNum].alpha = 1.0f;
		
		// Slots above 1 sit at x 54. Even slots rise from y 24 to 44, and odd slots from 124 to
		// 144.
		if(mTargetNum > 1) stateLblX = 54;
		
		if(mTargetNum % 2 == 0)
		{
			buffStateLbl[mTargetNum].transform.localPosition = new Vector3(stateLblX, 24, 0);
			TweenPosition.Begin(buffStateLbl[mTargetNum].gameObject, 1.0f, new Vector3(stateLblX, 44, 0));
		}
		else
		{
			buffStateLbl[mTargetNum].transform.localPosition = new Vector3(stateLblX, 124, 0);
			TweenPosition.Begin(buffStateLbl[mTargetNum].gameObject, 1.0f, new Vector3(stateLblX, 144, 0));
		}
		UITweener mTween = TweenAlpha.Begin(buffStateLbl[mTargetNum].gameObject, 0.2f, 0);
		mTween.delay = 0.8f;
	}
	
	/// <summary>
	/// Same floating label for a monster slot, with x mirrored: slots above 1 sit at -54 instead of
	/// 54.
	/// </summary>
	private void SetMonsterBuffStateText(string mInfo, int mTargetNum, byte mType)
	{
		float stateLblX = 1.6f;
	
		monBuffStateLbl[mTargetNum].gameObject.SetActive(true);
		monBuffStateLbl[mTargetNum].text = mInfo;
		if(mType == 0)	monBuffStateLbl[mTargetNum].color = Color.magenta;
		else			monBuffStateLbl[mTargetNum].color = Color.red;
		monBuffStateLbl[mTargetNum].alpha = 1.0f;
		
		if(mTargetNum > 1) stateLblX = -54;
		
		if(mTargetNum % 2 == 0)
		{
			monBuffStateLbl[mTargetNum].transform.localPosition = new Vector3(stateLblX, 24, 0);
			TweenPosition.Begin(monBuffStateLbl[mTargetNum].gameObject, 1.0f, new Vector3(stateLblX, 44, 0));
		}
		else
		{
			monBuffStateLbl[mTargetNum].transform.localPosition = new Vector3(stateLblX, 124, 0);
			TweenPosition.Begin(monBuffStateLbl[mTargetNum].gameObject, 1.0f, new Vector3(stateLblX, 144, 0));
		}
		UITweener mTween = TweenAlpha.Begin(monBuffStateLbl[mTargetNum].gameObject, 0.2f, 0);
		mTween.delay = 0.8f;
	}
	
	private void SetBossActToMonster(int mPatternNum)
	{
		
	}
	
	/// <summary>
	/// Both searches scan every slot, living or dead, and return true on the first match.
	/// </summary>
	private bool ExistCharacCorp(int mCorp)
	{
		for(int i = 0; i < MEMBER_COUNT; i++) if(characStatus[i].corp == mCorp) return true;
		return false;
	}
	
	private bool ExistCharacSubSet(int mSubset)
	{
		for(int i = 0; i < MEMBER_COUNT; i++) if(characStatus[i].subset == mSubset) return true;
		return false;
	}
	
	/// <summary>
	/// Counts atkAct over all slots, dead ones included, against the living count. With no one
	/// alive the result is true, since any count is at least 0.
	/// </summary>
	private bool CheckAllCharacAttackAct()
	{
		int charaCnt;
		int actCnt = 0;
		int aliveCnt = CheckCharacAliveCount();
		
		for(charaCnt = 0; charaCnt < MEMBER_COUNT; charaCnt++) if(characStatus[charaCnt].atkAct) ++actCnt;
		if(actCnt >= aliveCnt) return true;
		return false;
	}
	
	public int CheckCharacAliveCount()
	{
		int aliveCnt = 0;
		for(int i = 0; i < MEMBER_COUNT; i++) if(characStatus[i].alive) ++aliveCnt;
		return aliveCnt;
	}
	
	/// <summary>
	/// Returns the first living slot in index order, or -1 when none is alive.
	/// </summary>
	public int CheckCharacAliveIndex()
	{
		for(int i = 0; i < MEMBER_COUNT; i++) if(characStatus[i].alive) return i;
		return - 1;
	}
	
	/// <summary>
	/// Returns the living character with the lowest hp/fullHp ratio, or -1 when none is alive. The
	/// starting bound of 99 lets any real ratio win the first comparison, and the strict test keeps
	/// the lower index on ties. Ratios 0.5, 0.3 and 0.3 give index 1.
	/// </summary>
	public int CheckCharacHpLowIndex()
	{
		float hpMount = 0;
		float tempHpMount = 99f;
		int returnNum = -1;
		for(int i = 0; i < MEMBER_COUNT; i++)
		{
			if(!characStatus[i].alive) continue;
			
			hpMount = (float)characStatus[i].hp / (float)characStatus[i].fullHp;
			if(tempHpMount > hpMount)
			{
				tempHpMount = hpMount;
				returnNum = i;
			}
		}
		return returnNum;
	}
	
	private bool CheckAllMonsterAttackAct()
	{
		int monsterCnt;
		int actCnt = 0;
		int aliveCnt = CheckMonsterAliveCount();
		
		for(monsterCnt = 0; monsterCnt < MEMBER_COUNT; monsterCnt++) if(monsterStatus[monsterCnt].atkAct) ++actCnt;
		if(actCnt >= aliveCnt) return true;
		return false;
	}
	
	/// <summary>
	/// aliveNum ends as the highest living index, so the result tells whether mNum is the last
	/// living monster in slot order.
	/// </summary>
	private bool CheckMonsterLastAlive(int mNum)
	{
		int aliveNum = 0;
		for(int i = 0; i < MEMBER_COUNT; i++) if(monsterStatus[i].alive) aliveNum = i;
		if(aliveNum == mNum) return true;
		return false;
	}
	
	public int CheckMonsterAliveCount()
	{
		int aliveCnt = 0;
		for(int i = 0; i < MEMBER_COUNT; i++) if(monsterStatus[i].alive) ++aliveCnt;
		return aliveCnt;
	}
	
	public int CheckMonsterAliveIndex()
	{
		for(int i = 0; i < MEMBER_COUNT; i++) if(monsterStatus[i].alive) return i;
		return - 1;
	}
	
	/// <summary>
	/// Returns the second living monster in slot order, or -1 when fewer than two are alive. The
	/// first loop finds the first living index, and the second returns the next living one after
	/// it. Living slots 1 and 3 give 3.
	/// </summary>
	public int CheckMonsterAliveIndex2()
	{
		int curIndex;
		int firstIndex = 0;
	
		for(curIndex = 0; curIndex < MEMBER_COUNT; curIndex++)
		{
			if(monsterStatus[curIndex].alive)
			{
				firstIndex = curIndex;
				break;
			}
		}
		
		for(curIndex = firstIndex + 1; curIndex < MEMBER_COUNT; curIndex++)
		{
			if(monsterStatus[curIndex].alive) return curIndex;
		}
		
		return -1;
	}
	
	/// <summary>
	/// Maps a ball number to a gageBizObj prefab index from 0 to 5. Numbers outside the cases fall
	/// back to 0, so 13 uses prefab 1 and 16 uses prefab 0.
	/// </summary>
	private int GetGageBallColorIndex(int mBallNum)
	{
		switch(mBallNum)
		{
		case 1:
		case 2:		return 0;
		case 3:
		case 4:
		case 5:
		case 13:
		case 14:	return 1;
		case 6:		return 2;
		case 7:
		case 11:
		case 12:	return 3;
		case 8:
		case 9:
		case 10:	return 4;
		case 15:	return 5;
		}
		return 0;
	}
	
	/// <summary>
	/// Rolls a ball number from the gem set of the current wave. Wave 0 uses gemSet1, wave 1 uses
	/// gemSet2, and later waves use gemSet3.
	/// </summary>
	private int GetMonsterBallNumber()
	{
		int getIndex;
		int gemSetIndex = 0;
		int getRandom = NGUITools.RandomRange(1, 1000);
		string getGemSet = null;
		
		int gemChance1 = 0;
		int gemChance2 = 0;
		int gemChance3 = 0;
		int gemChance4 = 0;
		
		if(totalWaveCount == 0)			getGemSet = battleStageInf[stageAreaInfDataIndex].gemSet1;
		else if(totalWaveCount == 1)	getGemSet = battleStageInf[stageAreaInfDataIndex].gemSet2;
		else							getGemSet = battleStageInf[stageAreaInfDataIndex].gemSet3;

		// If no entry matches the name, gemSetIndex stays 0 and the first set is used.
		for(getIndex = 0; getIndex < gageGemSet.Length; getIndex++)
		{
			if(gageGemSet[getIndex].gemSet == getGemSet)
			{
				gemSetIndex = getIndex;
				break;
			}
		}
		
		// The four chances become cumulative thresholds. Chances of 300, 200, 200 and 200 give
		// 300, 500, 700 and 900, so a roll of 450 returns gem2 and a roll of 950 falls through to
		// gem5.
		gemChance1 = gageGemSet[gemSetIndex].chance1;
		gemChance2 = gemChance1 + gageGemSet[gemSetIndex].chance2;
		gemChance3 = gemChance2 + gageGemSet[gemSetIndex].chance3;
		gemChance4 = gemChance3 + gageGemSet[gemSetIndex].chance4;

		if(getRandom < gemChance1) return gageGemSet[gemSetIndex].gem1;
		else if(getRandom >= gemChance1 && getRandom < gemChance2) return gageGemSet[gemSetIndex].gem2;
		else if(getRandom >= gemChance2 && getRandom < gemChance3) return gageGemSet[gemSetIndex].gem3;
		else if(getRandom >= gemChance3 && getRandom < gemChance4) return gageGemSet[gemSetIndex].gem4;
		return gageGemSet[gemSetIndex].gem5;
	}
	
	private void SetMonsterHitGageBall(int mDataNum)
	{
		// A monster drops at most one ball until enableSkillBall is set again; the flag is cleared
		// at the end of this method.
		if(!monsterStatus[mDataNum].enableSkillBall) return;
		
		Vector3 getBallPosition = monsterObj[mDataNum].transform.localPosition;
		int getBallColor = GetMonsterBallNumber();
		
		// During tutorial phase 32 the ball is forced to number 11, which maps to prefab index 3.
		if(MonoSingleton<SysDataMgr>.instance.CheckTutorial())
			if(MonoSingleton<TutorialMgr>.instance.phaseNum == T_PHASE_NUM.PHASE_32) getBallColor = 11;
		
		getBallPosition.x = 0.0f;
		getBallPosition.y += 1.5f;
		
		// gageBizColorIdx is a shared field and keeps the prefab index of the last drop.
		gageBizColorIdx = GetGageBallColorIndex(getBallColor);
		currGemObj[mDataNum] = GameObject.Instantiate(gageBizObj[gageBizColorIdx]) as GameObject;
		currGemObj[mDataNum].transform.localPosition = monsterObj[mDataNum].transform.localPosition;
		// The name packs slot and ball number as slot_ball, for example "2_11", and TouchGageBall
		// splits it on the underscore to read them back.
		currGemObj[mDataNum].name = "" + mDataNum + "_" + getBallColor;
		monsterStatus[mDataNum].enableSkillBall = false;
	}
	
	/// <summary>
	/// Coroutine that shows the sprite named "Gem" plus the ball number for one slot, at 70% scale,
	/// fading in to 0.8 alpha over 0.2 seconds. Slots 0 and 1 sit at x 0 and higher slots at x
	/// -100; even slots sit at y 272 and odd slots at y 172. After one second it hides the object
	/// if it is still active.
	/// </summary>
	public IEnumerator StartGemInfo(int mDataNum, int mBallNum)
	{
		UISprite mInfoSpr = null;
		float mGemX = 0;
		
		gageBizInfo[mDataNum].SetActive(true);
		mInfoSpr = gageBizInfo[mDataNum].GetComponent<UISprite>();
		mInfoSpr.alpha = 0;
		mInfoSpr.spriteName = "Gem" + mBallNum;
		mInfoSpr.MakePixelPerfect();
		
		gageBizInfo[mDataNum].transform.localScale = new Vector3(0.7f, 0.7f, 0);
		TweenAlpha.Begin(gageBizInfo[mDataNum], 0.2f, 0.8f);
		
		if(mDataNum < 2) mGemX = 0.0f;
		else mGemX = -100.0f;
		
		if(mDataNum % 2 == 0) gageBizInfo[mDataNum].transform.localPosition = new Vector3(mGemX, 272.0f, 0);
		else gageBizInfo[mDataNum].transform.localPosition = new Vector3(mGemX, 172.0f, 0);
		
		yield return new WaitForSeconds(1.0f);
		if(gageBizInfo[mDataNum].activeSelf) gageBizInfo[mDataNum].SetActive(false);
	}
	
	/// <summary>
	/// mDataNum is not used, and the credit goes to the character in monKillCharacNum.
	/// </summary>
	public void TouchHitGageBall(int mDataNum)
	{
		CharacGet_MonsterTouchGage(monKillCharacNum);
	}
	
	// A touch of the skill ball that a fallen monster left ("monster_ball"; the ball's own touch script is not among
	// the files): it strikes at the end of the turn (gemTouchAtkAndBuff); the tutorial's battle, halted on the ball, goes on.
	public void TouchGageBall()
	{
		string[] mBall = UIButton.current.name.Split('_');
		// Once the queue is full the touch is ignored before the collider is touched, so the ball
		// stays enabled.
		if(gemTouchCount >= gemHeadNum.Length) return;
		// Disabling the collider keeps one ball from being queued twice.
		UIButton.current.GetComponent<Collider>().enabled = false;
		// The first part of the name becomes the head slot and the second part the ball number,
		// following the slot_ball pattern set by SetMonsterHitGageBall.
		gemHeadNum[gemTouchCount] = int.Parse(mBall[0]);
		gemNumData[gemTouchCount] = int.Parse(mBall[1]);
		gemTouchCount++;
		gemTouchAtkAndBuff = true;
		
		if(MonoSingleton<SysDataMgr>.instance.CheckTutorial() && MonoSingleton<TutorialMgr>.instance.phaseNum == T_PHASE_NUM.PHASE_32_2)
			eBattlePhase = 100;
	}
	
	/// <summary>
	/// Spawns a self-buff effect for a character. mType 2 maps to effect 201, 3 and 5 map to 202,
	/// and 4 maps to 206. Types 2, 3 and 5 also show a label and raise an up icon. The prefab index
	/// is setType minus 201, and the height offset follows the same table as SetCharacterBuff.
	/// </summary>
	private void SelfSetMyBuff(int mDataNum, Vector3 mPosition, int mType)
	{
		Vector3 setPosition = Vector3.zero;
		int setType = 0;
		
		setPosition = mPosition;
		setPosition.z -= 0.05f;

		switch(mType)
		{
		case 0: break;
		case 1: break;
		case 2:									// AttackUp
			setType = 201;
			SetCharacBuffStateText("攻撃  150%", mDataNum, 0);
			OnMyBuffIcon(mDataNum, 0, true);
			break;
		case 3:									// DefUp
			setType = 202;
			SetCharacBuffStateText("防御  200%", mDataNum, 0);
			OnMyBuffIcon(mDataNum, 1, true);
			break;
		case 4:	setType = 206; break;			// Heal
		case 5:									// DefUp
			setType = 202;
			SetCharacBuffStateText("2回 無敵", mDataNum, 0);
			OnMyBuffIcon(mDataNum, 1, true);
			break;
		}

		switch(setType)
		{
		case 201:	setPosition.y ++;		break;
		case 202:	setPosition.y -= 0.5f;	break;
		case 203:
		case 204:
		case 205:	setPosition.y ++;		break;
		default:	break;
		}
		
		GameObject tBuff = GameObject.Instantiate(buffEffObj[setType - 201]) as GameObject;
		tBuff.transform.localPosition = setPosition;
		
		if(mType == 0)
		{
			switch(setType)
			{
			case 201: SetCharacBuffStateText("攻撃 +10%", mDataNum, 0);			break;
			case 202: SetCharacBuffStateText("防御 +10%", mDataNum, 0);			break;
			case 203: SetCharacBuffStateText("回避 +5%", mDataNum, 0);			break;
			case 204: SetCharacBuffStateText("命中 +5%", mDataNum, 0);				break;
			case 205: SetCharacBuffStateText("技量 +2.5%", mDataNum, 0);			break;
			}
		}
	}
	
	/// <summary>
	/// Shows buff icon mType for a slot with an up or down sprite. Types 0 to 3 match attack,
	/// defense, avoid and accuracy as SetCharacterBuff passes them, and any higher type takes the
	/// pair used for crit. Slots 0 to 2 have their own icon arrays, and every other slot uses the
	/// fourth set.
	/// </summary>
	public void OnMyBuffIcon(int mDataNum, byte mType, bool mUp)
	{
		string setSprName = null;
		
		if(mType == 0)
		{
			setSprName = "sk29";	// Up
			if(!mUp)setSprName = "sk34";	// Down
		}
		else if(mType == 1)
		{
			setSprName = "sk30";
			if(!mUp)setSprName = "sk35";
		}
		else if(mType == 2)
		{
			setSprName = "sk33";
			if(!mUp)setSprName = "sk38";
		}
		else if(mType == 3)
		{
			setSprName = "sk31";
			if(!mUp)setSprName = "sk36";
		}
		else
		{
			setSprName = "sk32";
			if(!mUp)setSprName = "sk37";
		}

		switch(mDataNum)
		{
		case 0:
			this.buffIconRoot1[mType].SetActive(true);
			buffUpDownSpr1[mType].spriteName = setSprName;
			break;
		case 1:
			this.buffIconRoot2[mType].SetActive(true);
			buffUpDownSpr2[mType].spriteName = setSprName;
			break;
		case 2:
			this.buffIconRoot3[mType].SetActive(true);
			buffUpDownSpr3[mType].spriteName = setSprName;
			break;
		default:
			this.buffIconRoot4[mType].SetActive(true);
			buffUpDownSpr4[mType].spriteName = setSprName;
			break;
		}
	}
	
	public void OffMyBuffIcon(int mDataNum, byte mType)
	{
		switch(mDataNum)
		{
		case 0:	buffIconRoot1[mType].SetActive(false);	break;
		case 1:	buffIconRoot2[mType].SetActive(false);	break;
		case 2:	buffIconRoot3[mType].SetActive(false);	break;
		default:buffIconRoot4[mType].SetActive(false);	break;
		}
	}
	
	/// <summary>
	/// Hides all five icons of one slot, so each icon array needs at least five entries.
	/// </summary>
	private void OffAllMyBuffIcon(int mDataNum)
	{
		int iconCnt = 0;
		if(mDataNum == 0) for(iconCnt = 0; iconCnt < 5; iconCnt++) buffIconRoot1[iconCnt].SetActive(false);
		else if(mDataNum == 1) for(iconCnt = 0; iconCnt < 5; iconCnt++) buffIconRoot2[iconCnt].SetActive(false);
		else if(mDataNum == 2) for(iconCnt = 0; iconCnt < 5; iconCnt++) buffIconRoot3[iconCnt].SetActive(false);
		else for(iconCnt = 0; iconCnt < 5; iconCnt++) buffIconRoot4[iconCnt].SetActive(false);
	}
	
	/// <summary>
	/// Heals each living character by 9% of fullHp, truncated and capped at fullHp, so fullHp 1234
	/// gives 111. Type 4 in SelfSetMyBuff spawns the heal effect.
	/// </summary>
	private void SetAllCharacHealBuff()
	{
		for(int i = 0; i < MEMBER_COUNT; i++)
		{
			if(characStatus[i].alive)
			{
				SelfSetMyBuff(i, characObj[i].transform.localPosition, 4);
				characStatus[i].hp += (int)((float)characStatus[i].fullHp * 0.09f);
				if(characStatus[i].hp > characStatus[i].fullHp) characStatus[i].hp = characStatus[i].fullHp;
				SetCharacBuffStateText("治療 9%", i, 0);
			}
		}
	}
	
	/// <summary>
	/// Sets one character stat by skill number and then spawns an effect: 201 attack, 202 defense,
	/// 203 avoid, 204 accuracy, 205 crit and 206 heal. Only a positive mStateValue counts as up;
	/// zero or less takes the down icon and the debuff branch.
	/// </summary>
	private void SetCharacterBuff(int mDataNum, Vector3 mPosition, int mSkillNum, int mStateValue)
	{
		bool setValue = false;
		Vector3 setPosition = Vector3.zero;
		
		setPosition = mPosition;
		setPosition.z -= 0.05f;
		
		if(mStateValue > 0) setValue = true;
		
		switch(mSkillNum)
		{
		case 201://attack
			characStatus[mDataNum].buffAtk = mStateValue;
			OnMyBuffIcon(mDataNum, 0, setValue);
			break;
		case 202://defend
			characStatus[mDataNum].buffDef = mStateValue;
			OnMyBuffIcon(mDataNum, 1, setValue);
			break;
		case 203://avoid
			characStatus[mDataNum].buffAvoid = mStateValue;
			OnMyBuffIcon(mDataNum, 2, setValue);
			SetCharacBuffStateText(STR_AVOID + mStateValue + "%", mDataNum, 0);
			break;
		case 204://acc
			characStatus[mDataNum].buffAcc = mStateValue;
			OnMyBuffIcon(mDataNum, 3, setValue);
			break;
		case 205:
			// Crit ignores mStateValue and stores 2.5.
			characStatus[mDataNum].buffCri = 2.5f;
			OnMyBuffIcon(mDataNum, 4, setValue);
			break;
		case 206://heal
			// Heal adds mStateValue, caps at fullHp and refreshes the HP gauge, so 50 on 980 of
			// 1000 lands at 1000.
			characStatus[mDataNum].hp += mStateValue;
			if(characStatus[mDataNum].hp > characStatus[mDataNum].fullHp) characStatus[mDataNum].hp = characStatus[mDataNum].fullHp;
			hpGageSpr[mDataNum].fillAmount = (float)characStatus[mDataNum].hp / (float)characStatus[mDataNum].fullHp;
			SetCharacBuffStateText("治療 +" + mStateValue, mDataNum, 0);
			break;
		}
		
		if(mStateValue > 0)
		{
			switch(mSkillNum)
			{
			case 201:	setPosition.y ++;		break;
			case 202:	setPosition.y -= 0.5f;	break;
			case 203:
			case 204:
			case 205:	setPosition.y ++;		break;
			default:	break;
			}
			
			// Effect prefabs are indexed by skill minus 201, so skill 204 uses buffEffObj[3].
			GameObject tempBuff = GameObject.Instantiate(buffEffObj[mSkillNum - 201]) as GameObject;
			tempBuff.transform.localPosition = setPosition;
		}
		else
		{
			switch(mSkillNum)
			{
			case 201:	setPosition.y ++;		break;
			case 202:	setPosition.y ++;		break;
			case 203:
			case 204:
			case 205:	setPosition.y ++;		break;
			default:	break;
			}

			// Avoid and accuracy drops spawn no effect, while attack, defense and crit drops use
			// deBuffEffObj at the same index.
			if(mSkillNum != 203 && mSkillNum != 204)
			{
				GameObject tempBuff = GameObject.Instantiate(deBuffEffObj[mSkillNum - 201]) as GameObject;
				tempBuff.transform.localPosition = setPosition;
			}
		}
	}
	
	/// <summary>
	/// Monster counterpart of SetCharacterBuff: sets the stat, spawns the effect and then shows a
	/// label. Monsters of monsType 2 are returned from before any change.
	/// </summary>
	private void SetMonsterBuff(int mDataNum, Vector3 mPosition, int mSkillNum, int mStateValue)
	{
		Vector3 setPosition = Vector3.zero;
		
		setPosition = mPosition;
		setPosition.z -= 0.05f;
		if(monsterStatus[mDataNum].monsType == 2) return;
		
		switch(mSkillNum)
		{
		case 201:
			monsterStatus[mDataNum].buffAtk = mStateValue;
			monsterStatus[mDataNum].buffAtkCnt = 1;
			// A negative value on an immune stat is undone: buff and count go to zero, and a
			// one-second effect from actionBuffObj[7] plays. OffMonsterDeBuff then runs, and the
			// method returns before any other effect or label.
			if(mStateValue < 0 && monsterStatus[mDataNum].atkDebuffImmun)
			{
				monsterStatus[mDataNum].buffAtk = 0.0f;
				monsterStatus[mDataNum].buffAtkCnt = 0;
				monsterStatus[mDataNum].deBuffEff[1] = NGUITools.AddChild(monsterObj[mDataNum], actionBuffObj[7]);
				monsterStatus[mDataNum].deBuffEff[1].transform.localPosition = new Vector3(0.0f, 7.3f, v3OriginMonster[mDataNum].z - 0.1f);
				GameObject.Destroy(monsterStatus[mDataNum].deBuffEff[1], 1.0f);
				OffMonsterDeBuff(mDataNum);
				return;
			}
			break;
		case 202:
			monsterStatus[mDataNum].buffDef = mStateValue;
			monsterStatus[mDataNum].buffDefCnt = 1;
			if(mStateValue < 0 && monsterStatus[mDataNum].defDebuffImmun)
			{
				monsterStatus[mDataNum].buffDef = 0.0f;
				monsterStatus[mDataNum].buffDefCnt = 0;
				monsterStatus[mDataNum].deBuffEff[1] = NGUITools.AddChild(monsterObj[mDataNum], actionBuffObj[7]);
				monsterStatus[mDataNum].deBuffEff[1].transform.localPosition = new Vector3(0.0f, 7.3f, v3OriginMonster[mDataNum].z - 0.1f);
				GameObject.Destroy(monsterStatus[mDataNum].deBuffEff[1], 1.0f);
				OffMonsterDeBuff(mDataNum);
				return;
			}
			break;
		case 203:
			monsterStatus[mDataNum].buffAvoid = mStateValue;
			if(mStateValue < 0 && monsterStatus[mDataNum].avoidDebuffImmun)
			{
				monsterStatus[mDataNum].buffAvoid = 0.0f;
				monsterStatus[mDataNum].buffAvoidCnt = 0;
				monsterStatus[mDataNum].deBuffEff[1] = NGUITools.AddChild(monsterObj[mDataNum], actionBuffObj[7]);
				monsterStatus[mDataNum].deBuffEff[1].transform.localPosition = new Vector3(0.0f, 7.3f, v3OriginMonster[mDataNum].z - 0.1f);
				GameObject.Destroy(monsterStatus[mDataNum].deBuffEff[1], 1.0f);
				OffMonsterDeBuff(mDataNum);
				return;
			}
			break;
		case 204:
			monsterStatus[mDataNum].buffAcc = mStateValue;
			if(mStateValue < 0 && monsterStatus[mDataNum].accDebuffImmun)
			{
				monsterStatus[mDataNum].buffAcc = 0.0f;
				monsterStatus[mDataNum].buffAccCnt = 0;
				monsterStatus[mDataNum].deBuffEff[1] = NGUITools.AddChild(monsterObj[mDataNum], actionBuffObj[7]);
				monsterStatus[mDataNum].deBuffEff[1].transform.localPosition = new Vector3(0.0f, 7.3f, v3OriginMonster[mDataNum].z - 0.1f);
				GameObject.Destroy(monsterStatus[mDataNum].deBuffEff[1], 1.0f);
				OffMonsterDeBuff(mDataNum);
				return;
			}
			break;
		case 205:
			monsterStatus[mDataNum].buffCri = 2.5f;
			break;
		case 206:
			monsterStatus[mDataNum].hp += mStateValue;
			if(monsterStatus[mDataNum].hp > monsterStatus[mDataNum].fullHp) monsterStatus[mDataNum].hp = monsterStatus[mDataNum].fullHp;
			// Monster HP is kept as a ratio in monsterHpMount rather than written to a gauge
			// sprite here.
			monsterHpMount[mDataNum] = (float)monsterStatus[mDataNum].hp / (float)monsterStatus[mDataNum].fullHp;
			break;
		}
		
		switch(mSkillNum)
		{
		case 201:	setPosition.y ++;		break;
		case 202:	setPosition.y -= 0.5f;	break;
		case 203:
		case 204:
		case 205:	setPosition.y ++;		break;
		default:	break;
		}
		
		// Zero or less takes the debuff path, as in SetCharacterBuff.
		if(mStateValue > 0)
		{
			GameObject tempBuff = GameObject.Instantiate(buffEffObj[mSkillNum - 201]) as GameObject;
			tempBuff.transform.localPosition = setPosition;
		}
		else
		{
			if(mSkillNum != 203 && mSkillNum != 204)
			{
				GameObject tempBuff = GameObject.Instantiate(deBuffEffObj[mSkillNum - 201]) as GameObject;
				tempBuff.transform.localPosition = setPosition;
			}
		}

		// Positive values show in magenta with a plus sign, and others show in red after the STR_
		// prefix. The minus sign comes from the number itself, so -50 reads as the prefix followed
		// by -50%. A heal of zero or less shows no label.
		switch(mSkillNum)
		{
		case 201:
			if(mStateValue > 0) SetMonsterBuffStateText("攻撃 +" + mStateValue + "%", mDataNum, 0);
			else SetMonsterBuffStateText(STR_ATK + mStateValue + "%", mDataNum, 1);
			break;
		case 202:
			if(mStateValue > 0) SetMonsterBuffStateText("防御 +" + mStateValue + "%", mDataNum, 0);
			else SetMonsterBuffStateText(STR_DEF + mStateValue + "%", mDataNum, 1);
			break;
		case 203:
			if(mStateValue > 0) SetMonsterBuffStateText("回避 +" + mStateValue + "%", mDataNum, 0);
			else SetMonsterBuffStateText(STR_AVOID + mStateValue + "%", mDataNum, 1);
			break;
		case 204:
			if(mStateValue > 0) SetMonsterBuffStateText("命中 +" + mStateValue + "%", mDataNum, 0);
			else SetMonsterBuffStateText(STR_ACC + mStateValue + "%", mDataNum, 1);
			break;
		case 205:
			if(mStateValue > 0) SetMonsterBuffStateText("技量 +" + mStateValue + "%", mDataNum, 0);
			else SetMonsterBuffStateText(STR_CRI + mStateValue + "%", mDataNum, 1);
			break;
		case 206: if(mStateValue > 0) SetMonsterBuffStateText("治療 +" + mStateValue, mDataNum, 0); break;
		}
	}
}
