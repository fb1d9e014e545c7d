using System;
using System.Collections;
using UnityEngine;
using Edelweiss.Coroutine;

// The fields and methods that the other BattleMgr pieces use and none of them declares.
public partial class BattleMgr : MonoSingleton<BattleMgr>
{
	#region Constants
	private const string STR_ATK = "攻撃 ";
	private const string STR_DEF = "防御 ";
	private const string STR_CRI = "最大 ";
	private const string STR_ACC = "命中 ";
	private const string STR_SKILL_CANCEL = "スキルキャンセル";
	private const string STR_CHANGE_POS_LOCK = "桁交換不可";

	// 서포터 2명 (characStatus[MEMBER_COUNT], [MEMBER_COUNT + 1])
	private const int SUPPORT_COUNT = 2;
	// 전장 높이 보정
	private readonly float HEIGHT_POS = 0f;
	// 달리기 애니메이션 속도
	private const float TIME_RUN = 1f;
	#endregion

	#region Test switches
	public bool TEST_NODEAD;
	public bool TEST_SKILL;
	public bool TEST_STOP;
	#endregion

	#region Inspector: battle field
	public GameObject characRoot;
	public GameObject monsterRoot;
	public GameObject mainCam;
	public Camera mainCamera;
	public ShakeObject shakeCam;
	public GameObject mapShakeCam1;
	public UI_MapMgr mapManager;
	public GameObject backRoot2Obj;
	public GameObject lineAnimObj;
	public GameObject uiGameRootPanel;
	public GameObject uiModeRoot;
	public UIPanel skillUI_Obj;
	public GameObject hudTextObj;
	public GameObject[] missileObj;
	public GameObject[] torpedoObj;
	public GameObject[] buffEffObj;
	public GameObject[] deBuffEffObj;
	public GameObject[] exploEffObj;
	public AudioClip bgmClip;
	#endregion

	#region Inspector: gauges, gems and buff icons
	public UISprite[] hpGageSpr;
	public UISprite[] spGageSpr;
	public UISprite[] gageFullSpr;
	public GameObject[] gageUse;
	public UISprite[] hpWarningSpr;
	public GameObject[] hpWarningLbl;
	public UISprite[] supportIcon;
	public UILabel remainSuppLbl;
	public GameObject[] gageBizObj;
	public GameObject[] gageBizInfo;
	public UILabel[] buffStateLbl;
	public UILabel[] monBuffStateLbl;
	public UILabel pSkillDescLbl;
	public GameObject[] buffIconRoot1;
	public GameObject[] buffIconRoot2;
	public GameObject[] buffIconRoot3;
	public GameObject[] buffIconRoot4;
	public UISprite[] buffUpDownSpr1;
	public UISprite[] buffUpDownSpr2;
	public UISprite[] buffUpDownSpr3;
	public UISprite[] buffUpDownSpr4;
	#endregion

	#region Inspector: wave, timer, pause
	public UILabel mapNameLbl;
	public UISprite waveCntSpr;
	public UISprite waveTotalSpr;
	public UISprite[] waveCntSpr2;
	public UISprite[] waveTotalSpr2;
	public GameObject waveRootObj;
	public GameObject waveRootObj2;
	public GameObject timerCntObj;
	public UISprite[] timeMinSecSpr;
	public UISprite gameSpeedSpr;
	public UISprite pauseBtnSpr;
	public GameObject pauseRootObj;
	#endregion

	#region Inspector: result
	public GameObject resultPanelObj;
	public GameObject resultObj1;
	public GameObject ret_WinObj;
	public GameObject ret_LoseObj;
	public GameObject retWinEff;
	public GameObject backLightWinEff;
	public GameObject winTexObj;
	public GameObject loseTextObj;
	public GameObject loseRetObj1;
	public UITexture ret_winTex;
	public UISprite ret_GradeSpr;
	public UISprite retAchvBg;
	public UILabel retAchvLbl;
	public UILabel stageGetExpLbl;
	public UISprite stageGetExpGage;
	public UILabel getGoldLbl;
	public UISprite[] getItemSpr;
	public UILabel[] getItemCnt;
	public GameObject getRw_InfoObj;
	public UILabel getRw_InfoLbl;
	#endregion

	#region Inspector: PVP
	public GameObject pvpResult;
	public GameObject pvpOppInf;
	public GameObject synastryInf;
	public UILabel pvpNameLbl;
	public UISprite pvpIconSpr;
	public UILabel pvpPointLbl;
	public UISprite pvpGradeSpr;
	public GameObject pvpRetObj;
	public UILabel myPvpNameLbl;
	public UISprite myPvpIconSpr;
	public UILabel myPvpPointLbl;
	public UISprite myPvpGradeSpr;
	public GameObject myPvpRetObj;
	public UILabel oppNameLbl;
	public UILabel oppPointLbl;
	public UISprite oppIconSpr;
	public UISprite oppGradeSpr;
	public UISprite[] oppDeckIcons;
	public UILabel[] oppDeckLevels;
	public UILabel[] oppDeckGrades;
	public UISprite[] oppDeckStars;
	#endregion

	#region Master data
	[HideInInspector]
	public CSBattleStage[] battleStageInf;
	private CSMonsterSet[] monsterWaveSet;
	private CSCharacterInf[] monsterInf;
	private CSSkillDesc[] skillDesc;
	private CSSkillData[] ASkillData1;
	private CSSkillData[] ASkillData2;
	private CSSkillData[] PSkillData1;
	private CSSkillData[] PSkillData2;
	private CSCharacAniData[] chAniData;
	private CSBossSkill[] bossSkillAI;
	private CSCardOpt[] optDat1;
	private CSCardOpt[] optDat2;
	private CSCardOpt[] optDat3;
	private CSCardOpt[] optDat4;
	private CSCardOpt[] optDat5;
	private CSWeaponFx[] weaponFx;
	private CSGageGemSet[] gageGemSet;
	private CSInvadeSet invadeSet;
	private CSInvadeSet[] invadeSetData;
	private int[] invadeWaveMobSet;
	private int[] invadeWaveLvSet;
	private CSMonBodyDat[] monBodyD1;
	private CSMonBodyDat[] monBodyD2;
	private CSMonBodyDat[] monBodyD3;
	private CSMonBodyDat[] monBodyD4;
	private CSMonBodyDat[] monBodyD5;
	private CSMonBody[] monBody1;
	private CSMonBody[] monBody2;
	private CSMonBody[] monBody3;
	private CSMonBody[] monBody4;
	private CSMonBody[] monBody5;
	private CSMonHairDat[] monHairD1;
	private CSMonHairDat[] monHairD2;
	private CSMonHairDat[] monHairD3;
	private CSMonHairDat[] monHairD4;
	private CSMonHairDat[] monHairD5;
	private CSMonHair[] monHair1;
	private CSMonHair[] monHair2;
	private CSMonHair[] monHair3;
	private CSMonHair[] monHair4;
	private CSMonHair[] monHair5;
	private int animDatIndex;
	#endregion

	#region Stage and wave state
	private int currChapterNum;
	private int currStageNum;
	private int currAreaNum;
	[HideInInspector]
	public int stageAreaInfDataIndex;
	private int TOTAL_WAVE;
	[HideInInspector]
	public int totalWaveCount;
	private bool lastBattleWave;
	private bool startWaveRun;
	private bool initQueue;
	private int[] tmpPlayQueue;
	private int currWeather;
	private GameObject weatherObj;
	private float CHARACTER_SCALE;
	private bool loadCharacGameObj;
	private bool loadMonsGameObj;
	[HideInInspector]
	public int gameProgMessage;
	[HideInInspector]
	public string msgCharacName;
	[HideInInspector]
	public bool enableBgScrolling;
	private int battleTimer;
	private float battleSuccessTime;
	private Coroutine pvpTimerCorou;
	private SafeCoroutine successTimeCoroutine;
	private SafeCoroutine[] myCoroutine;
	private SafeCoroutine[] coolCoroutine;
	private AudioSource m_FXAudioSrc;
	#endregion

	#region Boss
	private int currBossID;
	[HideInInspector]
	public int bossAppearType;
	[HideInInspector]
	public Vector3 bossAppearPos;
	private GameObject bossMonsterObj;
	// 빅보스(170001 ~ 170005)가 맵과 함께 나올 때의 위치 보정
	private float[] mBigBossLocalX = new float[] { 0f, 0f, 0f, 0f, 0f };
	private float[] mBigBossLocalY = new float[] { -0.7f, -0.7f, -0.7f, -0.7f, -0.7f };
	private float[] mBigBossLocalZ = new float[] { -0.3f, -0.3f, -0.3f, -0.3f, -0.3f };
	// 보스 스킬 AI 트리거 5개와 그 확률 (1000 분율)
	private string[] bossTriggerData = new string[5];
	private int[] bossTriggerChance = new int[5];
	private int lastTriggerNum;
	private bool bossSkillCancel;
	// 보스 행동으로 되살릴 몬스터 번호
	private int[] actToMonsterNum = new int[4];
	private int actToMonsterType;
	private bool allBattleBossCheck;
	public bool catchModeFail;
	#endregion

	#region Turn, attack and skill state
	private int currPlayNum;
	private int currAtkTargetNum;
	private int characAtkTargetNum;
	private int monsterAtkTargetNum;
	private int mySkillTargetCnt;
	private int[] mySkillTargetNum;
	private int monsSkillTargetCnt;
	private int[] monsSkillTargetNum;
	private int characNormalAtkAniCnt;
	private int characSkillAtkAniCnt;
	private int monsterNormalAtkAniCnt;
	private int monsterSkillAtkAniCnt;
	private bool characCriAttack;
	private bool monsterCriAttack;
	private bool characSkillAndAtk;
	private bool monsSkillAndAtk;
	private bool characAtkWait;
	private float calcNormalAtk;
	private int[] normalAtkTotalDmg;
	private int[] skillAtkTotalDmg;
	[HideInInspector]
	public bool[] skillPlayAni;
	private bool myTurnAttackAnimPlaying;
	private bool myTurnSkillAnimPlaying;
	private bool monsTurnAttackAnimPlaying;
	private bool monsTurnSkillAnimPlaying;
	private bool monsterLastAtkStart;
	private bool revivalAniPlaying;
	private bool myPSkillReset;
	private bool monsPSkillReset;
	private int monKillCharacNum;
	private int monsterDeadDataIndex;
	[HideInInspector]
	public float[] monsterHpMount;
	private TweenPosition[] tweenCharacPos;
	private TweenPosition[] tweenMonsterPos;
	private Transform bombDropTrans;
	private float mBoneDestroyDelay;
	private ParticleSystem[] exploEffSys;
	private bool shakeCritical;
	private float mDecay;
	[HideInInspector]
	public int cutInCardID;
	[HideInInspector]
	public int cutInCardGrade;
	#endregion

	#region Position change and supporters
	[HideInInspector]
	public bool changeMonsterPos;
	private bool changeMonsPosEnable;
	private int changeMonsNum1;
	private int changeMonsNum2;
	private bool supportMonsPosEnable;
	private int suppMonsNum1;
	private int suppMonsNum2;
	private int supportUseCount;
	#endregion

	#region Gems
	private GameObject[] currGemObj;
	private int[] gemHeadNum;
	private int[] gemNumData;
	private int gemInfIndex;
	private int gemNumber;
	private int gageBizColorIdx;
	#endregion

	#region Pause
	[HideInInspector]
	public bool isStoped;
	[HideInInspector]
	public int resumeRoot;
	private bool pauseProcessing;
	private DateTime pauseTime;
	private DateTime resumeTime;
	#endregion

	#region Result and rewards
	[HideInInspector]
	public int currSendPacketNum;
	[HideInInspector]
	public bool batteWinCorouRun;
	[HideInInspector]
	public bool battleLoseSkip;
	private int resultViewState;
	private int retRankPoint;
	private int retAchvTotal;
	private int retBattleAchvNew_Cnt;
	private string[] retBattleAchvStr;
	private int retBattleRankNew_Cnt;
	private string[] retBattleRankStr;
	private int getCardRewardCnt;
	private int[] mGetCardID;
	private int[] mGetCardGrade;
	private int[] mGetCardSlot;
	private int oppPvpLeaderID;
	#endregion

	// 마스터 데이터의 스킬 애니메이션 이름 문자열("a,b,c" 또는 ["a","b","c"])을 aniName 배열에 풀어 넣는다.
	private void ConverStrDataFromJson(string mStrData, string[] mAniName)
	{
		if (string.IsNullOrEmpty(mStrData) || mAniName == null)
		{
			return;
		}
		string[] mNames = mStrData.Trim().TrimStart('[').TrimEnd(']').Split(',');
		for (int i = 0; i < mNames.Length && i < mAniName.Length; i++)
		{
			string mName = mNames[i].Trim().Trim('"').Trim();
			if (mName.Length > 0)
			{
				mAniName[i] = mName;
			}
		}
	}

	// 서포터(mChange2, MEMBER_COUNT 이상)가 멤버(mChange1) 자리로 들어오고, 빠진 멤버는 서포터 자리에서 HP를 회복한다.
	private IEnumerator ChangeSupportCharacter(int mChange1, int mChange2)
	{
		float mTime = 0.3f / (float)SPEED;
		Vector3 mV3_pos1 = v3OriginCharac[mChange1];
		int mGageArr = mChange2 - MEMBER_COUNT;
		changeCharacPos = true;
		if (characStatus[mChange1].counterAtkAct)
		{
			characStatus[mChange1].counterAtkAct = false;
			monsterAtkWait = false;
		}
		characStatus[mChange2].actPattern = ACT_TYPE.ADD_SUPPORT;
		characStatus[mChange2].recAddSupport = true;
		characStatus[mChange2].atkAct = characStatus[mChange1].atkAct;

		// 나가는 멤버가 오른쪽으로 달려 나간다
		if (characStatus[mChange1].alive)
		{
			characAnim[mChange1].state.SetAnimation(mChange1, "run", false);
			characAnim[mChange1].skeleton.flipX = true;
			TweenPosition.Begin(characObj[mChange1], mTime, new Vector3(6f, mV3_pos1.y, mV3_pos1.z));
			StartCoroutine(StartChRunEffect(mChange1, mTime));
			yield return new WaitForSeconds(mTime);
		}

		// 상태 교대: 들어온 서포터는 대기를 끝내고, 빠진 멤버가 서포터 자리에서 대기한다
		STCharacStatus mTmpStatus = characStatus[mChange2];
		characStatus[mChange2] = characStatus[mChange1];
		characStatus[mChange1] = mTmpStatus;
		characStatus[mChange1].supporter = 0;
		characStatus[mChange1].waiting = false;
		characStatus[mChange2].supporter = mChange2;
		characStatus[mChange2].waiting = true;

		// 오브젝트 교대: 서포터의 프리팹으로 멤버 자리를 만들고, 빠진 멤버의 오브젝트는 꺼 둔다
		GameObject mOutObj = characObj[mChange1];
		if (mOutObj.GetComponent<TweenPosition>() != null)
		{
			Destroy(mOutObj.GetComponent<TweenPosition>());
		}
		characObj[mChange1] = NGUITools.AddChild(characRoot, characObj[mChange2]);
		characObj[mChange1].SetActive(true);
		characObj[mChange1].name = characObj[mChange2].name;
		characObj[mChange1].transform.localScale = new Vector3(CHARACTER_SCALE, CHARACTER_SCALE, 1f);
		characObj[mChange1].transform.localPosition = new Vector3(6f, mV3_pos1.y, mV3_pos1.z);
		mOutObj.SetActive(false);
		characObj[mChange2] = mOutObj;

		msgCharacName = characStatus[mChange1].name;
		gameProgMessage = 10;
		MonoSingleton<SysDataMgr>.instance.PlayVoice(characStatus[mChange1].id, "014");
		yield return new WaitForSeconds(0.1f / (float)SPEED);

		characAnim[mChange1] = characObj[mChange1].GetComponent<SkeletonAnimation>();
		characAnim[mChange1].state.ClearTracks();
		characAnim[mChange1].state.SetAnimation(mChange1, "run", false);
		characAnim[mChange1].skeleton.a = 1f;
		characAnim[mChange1].skeleton.flipX = false;
		SetCharacterAnimationEvent(mChange1, characAnim[mChange1].state);
		MonoSingleton<UI_Manager>.instance.SetObjRootTrans();
		TweenPosition.Begin(characObj[mChange1], mTime, mV3_pos1);
		StartCoroutine(StartChRunEffect(mChange1, mTime));
		yield return new WaitForSeconds(mTime);

		characAnim[mChange1].state.SetAnimation(mChange1, "idle", true);
		hpGageSpr[mChange1].fillAmount = (float)characStatus[mChange1].hp / (float)characStatus[mChange1].fullHp;
		spGageSpr[mChange1].fillAmount = characStatus[mChange1].skillGage / 100f;
		gageFullSpr[mChange1].enabled = characStatus[mChange1].skillGage >= 100;
		hpWarningSpr[mChange1].enabled = false;
		hpWarningLbl[mChange1].SetActive(false);
		CheckHpWarning(mChange1);
		characStatus[mChange1].atkActCount = 0;
		characStatus[mChange1].atkAct = false;

		// 서포터 자리: 빠진 멤버의 아이콘과 HP 회복
		supportIcon[mGageArr].spriteName = characStatus[mChange2].id;
		if (characStatus[mChange2].alive)
		{
			supportIcon[mGageArr].color = Color.white;
			supportIcon[mGageArr].alpha = 1f;
			StartCoroutine(StartSupporter_HP_Recover(mChange2));
		}
		else
		{
			supportIcon[mGageArr].color = Color.black;
			supportIcon[mGageArr].alpha = 0.5f;
			supportGage[mGageArr].fillAmount = 0f;
		}
		yield return new WaitForSeconds(0.1f / (float)SPEED);
		ResetMyPassiveSkill(mChange1);
		changeCharacPos = false;
		deadAniPlaying = false;
	}
}
