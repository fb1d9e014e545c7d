/*
 * Runs a raid-boss card battle for a five-card deck: it works out the whole fight offline first,
 * sends the resulting damage to the server, and then plays the same fight back on screen. Start
 * sets up stamina and the deck, then loadBossRes loads the boss and calls StartMySimul.
 * StartMySimul and StartMonsterSimul call each other turn by turn until one side is wiped out,
 * recording per-card damage in mySimulDamage and skill picks in skillActIndex. They then restore
 * every HP value. LateUpdate reacts to server replies and to eBattlePhase, starting StartMyTurn
 * and StartMonsterTurn in turn, which replay the recorded values through the shared cursors
 * mySimulArrIndex and skillActCount. SetResult asks the server for a guild member check, and that
 * reply shows the result and returns to the main menu.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using QualaNor;
using QualaNor.TemplatePattern;

/// <summary>
/// Single scene-wide instance through MonoSingleton, so other scripts can reach the battle state
/// and UI through CardBattleMgr.instance.
/// </summary>
public class CardBattleMgr : MonoSingleton<CardBattleMgr>
{
	/// <summary>
	/// Label prefixes for buff and debuff text; SetMyPassiveSkill builds its percent labels from
	/// equal literals plus STR_PERCENT and uses the STR_PASSIVE constants directly.
	/// </summary>
	const string STR_ATK 		= "攻撃 "; 
	const string STR_DEF 		= "防御 "; 
	const string STR_CRI 		= "最大 "; 
	const string STR_AVOID 		= "回避 "; 
	const string STR_ACC 		= "命中 "; 
	const string STR_DOT 		= "持続 "; 
	const string STR_STOP 		= "行動不能 "; 
	const string STR_HEAL		= "治療 ";
	const string STR_CHANGE		= "交換 ";	
	const string STR_SKILL_CANCEL = "スキルキャンセル";	
	const string STR_CHANGE_POS_LOCK = "桁交換不可";
	const string STR_PROTECT	= "保護膜";
	const string STR_COUNT 		= "回"; 
	const string STR_PERCENT 	= "%"; 
	const string STR_IMMUN 		= "免疫"; 
	const string STR_PASSIVE6	= "SP獲得増加";
	const string STR_PASSIVE7	= "後列の攻撃を強化";
	const string STR_PASSIVE8	= "すぐに治療";
	
	/// <summary>
	/// When set, SetCharacData multiplies each deck card's atk by 10 after datAtk has been copied,
	/// so datAtk keeps the unmultiplied value.
	/// </summary>
	public bool SUPER_POWER;
	
	#region Struct
	
	/// <summary>
	/// Battle-time stats for one fighter, used both for the five deck cards (characStatus) and the
	/// single boss (monsterStatus); SetCharacData and SetMonsData fill it from the shared character
	/// table, level growth and server data.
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
		/// <summary>
		/// Only declared here; the battle code in this class never reads it.
		/// </summary>
		public ACT_TYPE actPattern;
		
		public bool recNoramlAtk;
		public bool recNoramlDmg;
		public bool recSkillAtk;
		public bool recSkillDmg;
		public bool recCriAtk;
		public bool recCriDmg;
		public bool recAvoid;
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
		
		/// <summary>
		/// Remaining-turn counters that go with the buff values above; nothing in this class
		/// changes them.
		/// </summary>
		public int buffAtkCnt;
		public int buffAccCnt;
		public int buffDefCnt;
		public int buffAvoidCnt;
		public int buffDotCnt;
		public int buffTargetCnt;
		public int buffActStopCnt;
		
		// debuff에 대한 면역 / 타격을 완화..
		public bool sameChAtk;
		public bool atkDebuffImmun;		
		public bool defDebuffImmun;								
		public bool avoidDebuffImmun;
		public bool accDebuffImmun;						
		public bool stopDebuffImmun;
		public bool protect;
		public int protectCnt;
		/// <summary>
		/// Both setup methods start sp at 100 and acc at 100, whatever the table holds.
		/// </summary>
		public int sp;
		public float acc;
		public float avd;
		public float crt;
		
		/// <summary>
		/// Incoming-damage multiplier; the damage methods apply it only when it is above 1, so the
		/// 1f that setup gives it means no change.
		/// </summary>
		public float addGetDmg;
		/// <summary>
		/// Critical multiplier applied to crt; 1f means crt is used as is.
		/// </summary>
		public float addGetCri;
		
		public string atkGrow;
		public string defGrow;
		public string hpGrow;
		public string avdGrow;
		public string crtGrow;
		
		/// <summary>
		/// HP cap used for gauge fill ratios; for deck cards it is the HP after level growth, for
		/// the boss it is the server's maximum.
		/// </summary>
		public int fullHp;
		public int skillAtk;
		public int skillLast;
		public int skillGage;
		
		public bool alive;
		
		public int atkType;
		public bool atkAct;
		public bool skillatkAct;
		public bool atkAnimPlay;
		public int atkActCount;
		
		/// <summary>
		/// Passive effect kind (1 to 8) copied from the passive skill table, mapped by
		/// SetMyPassiveSkill to an effect and a label.
		/// </summary>
		public byte p1Eff;						
		/// <summary>
		/// Raw passive strength from the table; SetMyPassiveSkill divides it by 1000 into
		/// currPassMod.
		/// </summary>
		public float p1Mod;
		public float currPassMod;
		public bool counterAtkAct;
		public int monsKillCount;
		
		/// <summary>
		/// Per-card option values from the player's deck that pick the grade mark texture in
		/// setMyCardDeck.
		/// </summary>
		public int opt1;						
		public int opt2;						
		public int opt3;						
	}
	#endregion
	/// <summary>
	/// mainCam draws the battle field and deckCam the deck panel; SetMyPassiveSkill converts
	/// positions between the two.
	/// </summary>
	public UnityEngine.Camera mainCam;
	public UnityEngine.Camera deckCam;
	
	/// <summary>
	/// Per-slot UI arrays; code here indexes them 0 to 4, so each must hold at least five entries
	/// in slot order.
	/// </summary>
	public GameObject[]	myCardObj;	
	public UITexture[] 	myCardDeckTex;
	public UITexture[]  myCardBgTex;
	public UISprite[]  	myDeckCorp;
	public UISprite[]  	myDeckMark;
	public UITexture[] 	myMarkSpr;	
	public GameObject[] myDeckDeadObj;
	public ShakeObjectNo myDeckShake;
	
	public UITexture bossTex;		
	public UITexture bossNameTex;
	
	public UISprite[] myHpGage;
	public UILabel[]  myHpLbl;
	public UILabel[]  myDmgLbl;
	
	public UISprite bossHpGage;
	public UILabel 	bossHpLbl;
	
	/// <summary>
	/// Three boss textures loaded from Resources; index 2 is shown when the boss is beaten.
	/// </summary>
	Texture[] 	bossResTex;			
	[HideInInspector]
	public STCharacStatus[] characStatus;		//아군 전투멤버 상태값
	[HideInInspector]
	public STCharacStatus[] monsterStatus;
	
	public GameObject	startSprObj;	
	public GameObject	cardCutInBg;
	public GameObject	hitEffBg;	
	
	public ShakeObject shakeCam;
	
	[HideInInspector]
	public int 			cutInCardID;
	[HideInInspector]
	public int 			cutInCardGrade;
	
	public GameObject 	myDeckPanel;
	public GameObject 	cardDmgObj;
	/// <summary>
	/// Holds the floating damage objects spawned per slot during StartMyTurn; each entry is
	/// replaced on the next hit.
	/// </summary>
	GameObject[]		damageTweenObj = new GameObject[5];
	
	public GameObject[] actionBuffObj;
	
	public GameObject[] buffEffObj;				
	public GameObject[] deBuffEffObj;			
	public ParticleSystem[] 	exploEffSys;
	
	[HideInInspector]
	public int[] myDamageNum;
	
	/// <summary>
	/// Rest positions of the five deck cards, 96 units apart on one row; turn animations lift cards
	/// 30 units above these.
	/// </summary>
	Vector3[] 	v3OriginCharac;
	Vector3 	v3OriginBoss;
	public UILabel[] buffStateLbl;	
	
	public AudioClip	winClip;
	public AudioClip	loseClip;
	public AudioClip	weaponClip;
	
	
	/// <summary>
	/// Size of the recording arrays and the step by which StartMySimul grows them.
	/// </summary>
	const int SIMUL_DATA 		= 1000;
	
	[SerializeField]
	CardBattleMapManager mapManager; 	
	
	int 	currBossID;
	/// <summary>
	/// Once set by OnClickSkip it stays set, and the replay coroutines skip their animations and
	/// waits.
	/// </summary>
	bool 	skipBattle;	
	/// <summary>
	/// Zero means the first turn: passives are applied then, and the offline run resets it to zero
	/// when the fight ends so the replay starts at turn zero too.
	/// </summary>
	int 	turnCount;
	/// <summary>
	/// HP of each deck card after setup, used to restore the cards after the offline run.
	/// </summary>
	int[] 	characStartHP;
	/// <summary>
	/// Slot index of the card that fires its skill at each recorded turn, or -1 for an empty entry;
	/// skillActCount is the shared cursor.
	/// </summary>
	int[] 	skillActIndex;
	/// <summary>
	/// Damage of each living card in each turn of the offline run, in slot order; the replay reads
	/// it back in the same order through mySimulArrIndex.
	/// </summary>
	int[] 	mySimulDamage;
	int 	mySimulArrIndex;
	int 	skillActCount;
	/// <summary>
	/// Damage taken by the boss in the offline run, sent to the server by loadBossRes.
	/// </summary>
	int 	totalDamage;
	int 	bossStartHP;
	
	AudioClip bgmClip;	
	
	/// <summary>
	/// Index into PSkillData1 set by SetAttackInfoDataIndex; it keeps its old value when no id
	/// matches.
	/// </summary>
	int attackInfDatIndex;
	
	CSSkillData[] PSkillData1;
	
	
	/// <summary>
	/// Read every frame by LateUpdate; each turn coroutine sets it to WAIT_PROCESS first so
	/// LateUpdate starts only one coroutine per phase.
	/// </summary>
	BATTLE_PHASE eBattlePhase 	= BATTLE_PHASE.WAIT_PROCESS;
	
	float mAddGrowStatus;
	/// <summary>
	/// Boss HP fill ratio from 0 to 1, last set by CharacSkillDamage when it updates the display.
	/// </summary>
	float monsterHpMount;
	/// <summary>
	/// Number of card attacks made, reset at the start and end of the offline run and logged when
	/// the replay ends.
	/// </summary>
	int mTotalActCount;	
	
	public UISprite resultSpr;
	
	
	
	/// <summary>
	/// Sets up the arrays and slot positions before any Start runs, so other scripts can read
	/// characStatus and monsterStatus early.
	/// </summary>
	void Awake()
	{
		bossResTex = new Texture2D[3];
		v3OriginCharac = new Vector3[5];
		
		v3OriginCharac[ 0 ] = new Vector3( -192, -335, 0);
		v3OriginCharac[ 1 ] = new Vector3( -96, -335, 0);
		v3OriginCharac[ 2 ] = new Vector3( 0, -335, 0);
		v3OriginCharac[ 3 ] = new Vector3( 96, -335, 0);
		v3OriginCharac[ 4 ] = new Vector3( 192, -335, 0);
		
		characStatus = new STCharacStatus[5];
		monsterStatus = new STCharacStatus[1];
		myDamageNum = new int[5];
		
		eBattlePhase = BATTLE_PHASE.WAIT_PROCESS;
		turnCount = 0;
	}
	
	/// <summary>
	/// Order matters here: recording buffers and characStartHP must exist before setMyCardDeck,
	/// because it fills characStartHP and then starts loadBossRes, which runs the offline fight.
	/// </summary>
	void Start()
	{
		skipBattle = false;
		characStartHP = new int[5];
		
		skillActIndex = new int[SIMUL_DATA];
		mySimulDamage = new int[SIMUL_DATA];
		
		// -1 marks an unused entry; StartMyTurn tests for it before playing a skill cut-in.
		for( int i = 0; i < SIMUL_DATA; ++i )
		{
			skillActIndex[i] = -1;
			mySimulDamage[i] = -1;
		}

		skillActCount = 0;
		mySimulArrIndex = 0;
		
		MonoSingleton<SysDataMgr>.instance.cardBattleMode = true;
		
		currBossID = Convert.ToInt32( NetServiceMgr.instance.raidBossID );
			
		PSkillData1 			= MonoSingleton<MasterManager>.instance.PassiveBackSkill;
		
		// Time since loading began, used to charge stamina recovery time for the battle.
		TimeSpan timeBattleEnd = NetServiceMgr.instance.GetCurrUtcNow() - SysDataMgr.instance.loadingTimer;
		
		// Only the Seconds component of the span is used. Example: 100 remaining and 30 seconds
		// gives 70; 20 remaining and 45 seconds gives seconds = -25, so the timer restarts at
		// STAMINA_RECOVER_TIME minus 25.
		if( SysDataMgr.instance.staminaRemainTimer > timeBattleEnd.Seconds )
		{
			SysDataMgr.instance.staminaRemainTimer -= timeBattleEnd.Seconds;
		}
		else
		{
			int seconds = SysDataMgr.instance.staminaRemainTimer - timeBattleEnd.Seconds;			
			SysDataMgr.instance.staminaRemainTimer = SysDataMgr.STAMINA_RECOVER_TIME;
			SysDataMgr.instance.staminaRemainTimer += seconds;			
		}
		
		//배경 바뀌었을것이다.
		mapManager.LoadBackground();
		
		
		bossTex.gameObject.SetActive( false );
		
		// 카드 텍스쳐 초기화
		for( int i = 0; i < myCardDeckTex.Length; ++i )
		{
			myCardDeckTex[i].mainTexture = null;					
		}
		
		setMyCardDeck();
		
		SysDataMgr.instance.initListPanelSet = true;
		
		NetServiceMgr.instance.allBatBoss_Escape = false;
	}
	
	
	/// <summary>
	/// Sets a texture from the card's asset bundle at full size, always using the "_1" image and
	/// the cardPosData size and offset; an id of "0" leaves the texture untouched.
	/// </summary>
	void SetCardTextureFromBundle( UITexture mTexture, string mCardID )
	{
		if( mCardID == "0" )
			return;
		
		
		// 데이타에 나오는 카드 아이디를 에셋번들의 파일이름을 맞춰주기 위해
		mCardID = SysDataMgr.instance.TmpChangeID( Convert.ToInt32( mCardID ) ).ToString();
		
		// Row in the card position tables that gives the picture's size and offset for this card.
		int getArrayNum 	= SysDataMgr.instance.GetCardMakeDataIndex( mCardID );		
		
		string texName 		= null;
		texName = mCardID + "_1.png";		
		
		float setWidth 		= SysDataMgr.instance.cardPosData[getArrayNum].W;
		float setHeight		= SysDataMgr.instance.cardPosData[getArrayNum].H;				
		int setX			= SysDataMgr.instance.cardPosData[getArrayNum].X;			
		int setY			= SysDataMgr.instance.cardPosData[getArrayNum].Y;		
		
		
		
		mTexture.mainTexture 	= ResourceManager.Get.LoadFromBundle<Texture2D>( mCardID + ".assetBundle", texName, false );
		mTexture.width 			= (int)setWidth;
		mTexture.height 		= (int)setHeight;						
		
		mTexture.transform.localPosition = new Vector3( setX, setY, 0 );
	}
	
	/// <summary>
	/// Loads the boss, runs the whole fight offline with StartMySimul, then after one frame sends
	/// totalDamage to the server; the reply is handled in LateUpdate.
	/// </summary>
	IEnumerator loadBossRes()
	{		
		bossResTex[0] = CommonFunction.instance.GetResourcesTexture( "Texture/" + currBossID + "_1" );
		bossResTex[1] = CommonFunction.instance.GetResourcesTexture( "Texture/" + currBossID + "_2" );
		bossResTex[2] = CommonFunction.instance.GetResourcesTexture( "Texture/" + currBossID + "_3" );
		
		
		// SetMonsData must run first, because the gauge, label and bossStartHP read the HP it
		// takes from the server.
		SetMonsData( 0, currBossID.ToString() );		
		bossHpGage.fillAmount 	= (float)monsterStatus[0].hp/(float)monsterStatus[0].fullHp;
		bossHpLbl.text			= monsterStatus[0].hp + "/" + monsterStatus[0].fullHp;		
		bossStartHP 			= monsterStatus[0].hp;
		
		bossNameTex.gameObject.SetActive( false );
		
		// The name texture arrives through a callback, so the name stays hidden until it is set.
		SysDataMgr.instance.GetNameTex( currBossID.ToString(), (res) => 
		{
			bossNameTex.mainTexture = res;
			bossNameTex.gameObject.SetActive( true );
		} );
		
		bossTex.gameObject.SetActive( true );	
		SetCardTextureFromBundle( bossTex, currBossID.ToString() );
				
		bossTex.transform.SetLocalPositionY( -150 );
		v3OriginBoss = bossTex.transform.localPosition;
		
		// Runs synchronously, so totalDamage is final before the send below.
		StartMySimul();
		
		yield return null;
		NetServiceMgr.instance.SendAllBat_EXE( NetServiceMgr.instance.allBat_currSlot, totalDamage );
	}
	
	/// <summary>
	/// Deck-sized version of SetCardTextureFromBundle: grade below 4 uses "_1" and cardPosData, 4
	/// to 6 uses "_2" and cardPosData2, 7 and up uses "_3" and cardPosData3. Size and offset are
	/// scaled by 0.2484 across and 0.24 down; for example W 400 and H 600 give 99 by 144.
	/// </summary>
	void SetCardTexture2(UITexture mTexture, string mCardID, int mGrade )
	{
		if( mCardID == "0" )
			return;
		
		
		// 데이타에 나오는 카드 아이디를 에셋번들의 파일이름을 맞춰주기 위해
		mCardID = SysDataMgr.instance.TmpChangeID( Convert.ToInt32( mCardID ) ).ToString();
		
		int getArrayNum 	= SysDataMgr.instance.GetCardMakeDataIndex( mCardID );		
		
		string texName 		= null;
		float setWidth		= 0f;
		float setHeight		= 0f;
		int setX			= 0;
		int setY			= 0;		
		
		if( mGrade < 4 )
		{
			texName = mCardID + "_1.png";		
			
			setWidth 			= SysDataMgr.instance.cardPosData[getArrayNum].W;
			setHeight			= SysDataMgr.instance.cardPosData[getArrayNum].H;				
			setX				= SysDataMgr.instance.cardPosData[getArrayNum].X;			
			setY				= SysDataMgr.instance.cardPosData[getArrayNum].Y;		
		}
		else if( mGrade >= 4 && mGrade < 7 )
		{
			texName = mCardID + "_2.png";		
			
			setWidth		= SysDataMgr.instance.cardPosData2[getArrayNum].W;
			setHeight		= SysDataMgr.instance.cardPosData2[getArrayNum].H;				
			setX			= SysDataMgr.instance.cardPosData2[getArrayNum].X;			
			setY			= SysDataMgr.instance.cardPosData2[getArrayNum].Y;
		}
		else
		{
			texName = mCardID + "_3.png";		
			
			setWidth 			= SysDataMgr.instance.cardPosData3[getArrayNum].W;
			setHeight			= SysDataMgr.instance.cardPosData3[getArrayNum].H;				
			setX				= SysDataMgr.instance.cardPosData3[getArrayNum].X;			
			setY				= SysDataMgr.instance.cardPosData3[getArrayNum].Y;
		}
		
		
		mTexture.mainTexture 	= ResourceManager.Get.LoadFromBundle<Texture2D>( mCardID + ".assetBundle", texName, false );
		mTexture.width 			= (int)(setWidth*0.2484f);
		mTexture.height 		= (int)(setHeight*0.24f);						
		
		mTexture.transform.localPosition = new Vector3( setX*0.2484f, setY*0.24f, 0 );
	}
	
	/// <summary>
	/// Fills all five slots from the selected deck (SetDeckSystem.setDeckNumber) and then starts
	/// loadBossRes; SetCharacData must run before SetCardTexture2 because the texture choice reads
	/// the grade it sets.
	/// </summary>
	void setMyCardDeck()
	{		
		int getGradeBG = 0;		
		
		for( int i = 0; i < 5; ++i )
		{			
			SetCharacData( i, NetServiceMgr.instance.myDeckInfo.characDeckID[SetDeckSystem.setDeckNumber, i].ToString() );					
			
			SetCardTexture2( myCardDeckTex[i], NetServiceMgr.instance.myDeckInfo.characDeckID[SetDeckSystem.setDeckNumber, i].ToString(), characStatus[i].grade );
			
			
			// gaudeChangeBG
			myMarkSpr[i].mainTexture 		= (Texture)SysDataMgr.instance.SetCardGradeBackGr( characStatus[i].opt1, characStatus[i].opt2, characStatus[i].opt3 );
			
			// Background grade comes from the deck slot, not from characStatus, and picks
			// "CardTex/cardBG_0" plus that number.
			getGradeBG						= NetServiceMgr.instance.GetCaraGradeFromMyDeck( NetServiceMgr.instance.myDeckInfo.characDeckSlot[SetDeckSystem.setDeckNumber, i] );
			myCardBgTex[i].mainTexture		= (Texture)CommonFunction.instance.GetResourcesTexture( "CardTex/cardBG_0" + getGradeBG );
			
			myDeckCorp[i].spriteName		= "a00" + characStatus[i].corp;
			myDeckMark[i].spriteName		= "a0" + characStatus[i].corp;				
		}
						
		StartCoroutine( loadBossRes() );
	}
	
	
	/// <summary>
	/// Linear search of the passive skill table by character id; the first match wins, and with no
	/// match attackInfDatIndex is left unchanged.
	/// </summary>
	void SetAttackInfoDataIndex( int mId )
	{
		for( int i = 0; i < PSkillData1.Length; ++i )
		{
			if( PSkillData1[i].id == mId )
			{
				attackInfDatIndex = i;					
				break;				
			}
			
		}
	}
	
	/// <summary>
	/// 성장수치 
	/// </summary>
	/// <param name="mArrIndex">M arr index.</param>
	/// <param name="mLevel">성장수치 레벨</param>
	/// <param name="mAdd">성장가중치에 곱해질값</param>
	void CharacStatusGrowUp( int mArrIndex, int mLevel, int mAdd )
	{
		int growAtk 	= SysDataMgr.instance.GetCharacAtk( characStatus[mArrIndex].id, mLevel );
		int growDef 	= SysDataMgr.instance.GetCharacDef( characStatus[mArrIndex].id, mLevel );
		int growHp  	= SysDataMgr.instance.GetCharacHp( characStatus[mArrIndex].id, mLevel );
		float growAvoid = SysDataMgr.instance.GetCharacAvoid( characStatus[mArrIndex].id, mLevel );
		int growCri 	= SysDataMgr.instance.GetCharacCritical( characStatus[mArrIndex].id, mLevel );
		
		characStatus[mArrIndex].atk		= growAtk;
		characStatus[mArrIndex].def		= growDef;
		characStatus[mArrIndex].hp		= growHp;
		characStatus[mArrIndex].avd		= growAvoid;
		characStatus[mArrIndex].crt		= growCri;
	}
	
	/// <summary>
	/// Same as CharacStatusGrowUp for the boss; SetMonsData later overwrites hp with the server's
	/// value.
	/// </summary>
	void MonsterStatusGrowUp( int mArrIndex, int mLevel, int mAdd )
	{
		int growAtk 	= SysDataMgr.instance.GetCharacAtk( monsterStatus[mArrIndex].id, mLevel );
		int growDef 	= SysDataMgr.instance.GetCharacDef( monsterStatus[mArrIndex].id, mLevel );
		int growHp  	= SysDataMgr.instance.GetCharacHp( monsterStatus[mArrIndex].id, mLevel );
		float growAvoid = SysDataMgr.instance.GetCharacAvoid( monsterStatus[mArrIndex].id, mLevel );
		int growCri 	= SysDataMgr.instance.GetCharacCritical( monsterStatus[mArrIndex].id, mLevel );
		
		monsterStatus[mArrIndex].atk		= growAtk;
		monsterStatus[mArrIndex].def		= growDef;
		monsterStatus[mArrIndex].hp			= growHp;
		monsterStatus[mArrIndex].avd		= growAvoid;
		monsterStatus[mArrIndex].crt		= growCri;
	}
	
	
	
	
	/// <summary>
	/// Builds a deck slot from the character table, deck slot data and passives. If no table row
	/// matches the id, arrIndex stays 0 and the first row is used.
	/// </summary>
	void SetCharacData( int mArrNum, string mId )
	{
		int arrIndex 	= 0;
		int idNum		= Convert.ToInt32( mId );
		
		for( int i = 0; i < SysDataMgr.instance.characterInf.Length; ++i )
		{
			if( SysDataMgr.instance.characterInf[i].id == idNum )
			{
				arrIndex = i;
				break;
			}
		}			
		
				
		characStatus[mArrNum].id 		= SysDataMgr.instance.characterInf[arrIndex].id.ToString();
		characStatus[mArrNum].name 		= SysDataMgr.instance.characterInf[arrIndex].S_name;
		characStatus[mArrNum].era 		= SysDataMgr.instance.characterInf[arrIndex].era;
		characStatus[mArrNum].alliance	= SysDataMgr.instance.characterInf[arrIndex].alliance;
		characStatus[mArrNum].country	= SysDataMgr.instance.characterInf[arrIndex].country;
		characStatus[mArrNum].branch	= SysDataMgr.instance.characterInf[arrIndex].branch;
		characStatus[mArrNum].corp		= SysDataMgr.instance.characterInf[arrIndex].corp;
		characStatus[mArrNum].subset	= SysDataMgr.instance.characterInf[arrIndex].subset;
		
		characStatus[mArrNum].atk		= SysDataMgr.instance.characterInf[arrIndex].atk;
		characStatus[mArrNum].def		= SysDataMgr.instance.characterInf[arrIndex].def;
		characStatus[mArrNum].hp		= SysDataMgr.instance.characterInf[arrIndex].hp;
		
		characStatus[mArrNum].maxatk		= SysDataMgr.instance.characterInf[arrIndex].maxatk;
		characStatus[mArrNum].maxdef		= SysDataMgr.instance.characterInf[arrIndex].maxdef;
		characStatus[mArrNum].maxhp			= SysDataMgr.instance.characterInf[arrIndex].maxhp;
		characStatus[mArrNum].maxavd		= SysDataMgr.instance.characterInf[arrIndex].maxavd;
		characStatus[mArrNum].maxcrt		= SysDataMgr.instance.characterInf[arrIndex].maxcrt;
		
		characStatus[mArrNum].sp		= 100;
		characStatus[mArrNum].acc		= 100;
		characStatus[mArrNum].avd		= SysDataMgr.instance.characterInf[arrIndex].avd;
		characStatus[mArrNum].crt		= SysDataMgr.instance.characterInf[arrIndex].crt;
		
		characStatus[mArrNum].atkGrow	= SysDataMgr.instance.characterInf[arrIndex].atkGrow;
		characStatus[mArrNum].defGrow	= SysDataMgr.instance.characterInf[arrIndex].defGrow;
		characStatus[mArrNum].hpGrow	= SysDataMgr.instance.characterInf[arrIndex].hpGrow;
		characStatus[mArrNum].avdGrow	= SysDataMgr.instance.characterInf[arrIndex].avdGrow;
		characStatus[mArrNum].crtGrow	= SysDataMgr.instance.characterInf[arrIndex].crtGrow;
		
		// 버프 (%)
		characStatus[mArrNum].buffAtk		= 0f;
		characStatus[mArrNum].buffDef		= 0f;
		characStatus[mArrNum].buffAvoid		= 0f;
		characStatus[mArrNum].buffAcc		= 0f;
		characStatus[mArrNum].buffCri		= 0f;		
		characStatus[mArrNum].buffHp		= 0f;
		
		// Grade, level and options come from the player's deck slot at the same position in the
		// selected deck.
		characStatus[mArrNum].grade 	= NetServiceMgr.instance.GetCaraGradeFromMyDeck( NetServiceMgr.instance.myDeckInfo.characDeckSlot[SetDeckSystem.setDeckNumber, mArrNum] );
		characStatus[mArrNum].level 	= NetServiceMgr.instance.GetCaraLevelFromMyDeck( NetServiceMgr.instance.myDeckInfo.characDeckSlot[SetDeckSystem.setDeckNumber, mArrNum] );				
		
		characStatus[mArrNum].opt1 = NetServiceMgr.instance.GetCaraOpt1_FromMyDeck( NetServiceMgr.instance.myDeckInfo.characDeckSlot[ SetDeckSystem.setDeckNumber, mArrNum] );
		characStatus[mArrNum].opt2 = NetServiceMgr.instance.GetCaraOpt2_FromMyDeck( NetServiceMgr.instance.myDeckInfo.characDeckSlot[ SetDeckSystem.setDeckNumber, mArrNum] );
		characStatus[mArrNum].opt3 = NetServiceMgr.instance.GetCaraOpt3_FromMyDeck( NetServiceMgr.instance.myDeckInfo.characDeckSlot[ SetDeckSystem.setDeckNumber, mArrNum] );
		
		
		// Level 1 keeps the table's base stats; higher levels replace them with grown values.
		if( characStatus[mArrNum].level > 1 )
		{
			// 레벨적용
			CharacStatusGrowUp( mArrNum, characStatus[mArrNum].level, 1 );
		}
		
		characStatus[mArrNum].datAtk 		= characStatus[mArrNum].atk;		
		characStatus[mArrNum].counterAtkAct = false;
		characStatus[mArrNum].addGetDmg 	= 1f;
		characStatus[mArrNum].addGetCri 	= 1f;
					
		// Sets attackInfDatIndex, which the next two lines read to store this card's passive kind
		// and strength.
		SetAttackInfoDataIndex( Convert.ToInt32( characStatus[mArrNum].id ) );
		
		characStatus[mArrNum].p1Eff = (byte)PSkillData1[attackInfDatIndex].buff;
		characStatus[mArrNum].p1Mod = (byte)PSkillData1[attackInfDatIndex].buffPer;
		
		characStatus[mArrNum].monsKillCount 	= 0;
		// fullHp and characStartHP take the HP after growth, and StartMySimul later restores the
		// card to these values.
		characStatus[mArrNum].fullHp			= characStatus[mArrNum].hp;
		
		characStatus[mArrNum].alive			= true;
		
		characStartHP[mArrNum] = characStatus[mArrNum].hp;
		
		if( SUPER_POWER )
		{
			characStatus[mArrNum].atk *= 10;  
		}
	}

	/// <summary>
	/// Builds the boss entry like SetCharacData, but its level, HP and max HP come from the
	/// server's data for the current slot, so the raid's remaining HP carries into this fight.
	/// </summary>
	void SetMonsData( int mArrNum, string mId )
	{
		int arrIndex 	= 0;
		int idNum		= Convert.ToInt32( mId );
		
		for( int i = 0; i < SysDataMgr.instance.characterInf.Length; ++i )
		{
			if( SysDataMgr.instance.characterInf[i].id == idNum )
			{
				arrIndex = i;
				break;
			}
		}
		
		monsterStatus[mArrNum].id 		= SysDataMgr.instance.characterInf[arrIndex].id.ToString();
		monsterStatus[mArrNum].name 		= SysDataMgr.instance.characterInf[arrIndex].S_name;
		monsterStatus[mArrNum].era 		= SysDataMgr.instance.characterInf[arrIndex].era;
		monsterStatus[mArrNum].alliance	= SysDataMgr.instance.characterInf[arrIndex].alliance;
		monsterStatus[mArrNum].country	= SysDataMgr.instance.characterInf[arrIndex].country;
		monsterStatus[mArrNum].branch	= SysDataMgr.instance.characterInf[arrIndex].branch;
		monsterStatus[mArrNum].corp		= SysDataMgr.instance.characterInf[arrIndex].corp;
		monsterStatus[mArrNum].subset	= SysDataMgr.instance.characterInf[arrIndex].subset;
		
		monsterStatus[mArrNum].atk		= SysDataMgr.instance.characterInf[arrIndex].atk;
		monsterStatus[mArrNum].def		= SysDataMgr.instance.characterInf[arrIndex].def;
		monsterStatus[mArrNum].hp		= SysDataMgr.instance.characterInf[arrIndex].hp;
		
		monsterStatus[mArrNum].maxatk		= SysDataMgr.instance.characterInf[arrIndex].maxatk;
		monsterStatus[mArrNum].maxdef		= SysDataMgr.instance.characterInf[arrIndex].maxdef;
		monsterStatus[mArrNum].maxhp		= SysDataMgr.instance.characterInf[arrIndex].maxhp;
		monsterStatus[mArrNum].maxavd		= SysDataMgr.instance.characterInf[arrIndex].maxavd;
		monsterStatus[mArrNum].maxcrt		= SysDataMgr.instance.characterInf[arrIndex].maxcrt;
		
		monsterStatus[mArrNum].sp		= 100;
		monsterStatus[mArrNum].acc		= 100;
		monsterStatus[mArrNum].avd		= SysDataMgr.instance.characterInf[arrIndex].avd;
		monsterStatus[mArrNum].crt		= SysDataMgr.instance.characterInf[arrIndex].crt;
		
		monsterStatus[mArrNum].atkGrow	= SysDataMgr.instance.characterInf[arrIndex].atkGrow;
		monsterStatus[mArrNum].defGrow	= SysDataMgr.instance.characterInf[arrIndex].defGrow;
		monsterStatus[mArrNum].hpGrow	= SysDataMgr.instance.characterInf[arrIndex].hpGrow;
		monsterStatus[mArrNum].avdGrow	= SysDataMgr.instance.characterInf[arrIndex].avdGrow;
		monsterStatus[mArrNum].crtGrow	= SysDataMgr.instance.characterInf[arrIndex].crtGrow;
		
		// 버프 (%)
		monsterStatus[mArrNum].buffAtk		= 0f;
		monsterStatus[mArrNum].buffDef		= 0f;
		monsterStatus[mArrNum].buffAvoid	= 0f;
		monsterStatus[mArrNum].buffAcc		= 0f;
		monsterStatus[mArrNum].buffCri		= 0f;		
		monsterStatus[mArrNum].buffHp		= 0f;		
		
		// 하드코딩
		monsterStatus[mArrNum].grade 	= NGUITools.RandomRange( 1, 7 );
		monsterStatus[mArrNum].level 	= NetServiceMgr.instance.Get_AllBatBossLv( NetServiceMgr.instance.allBat_currSlot );				
		
		if( monsterStatus[mArrNum].level > 1 )
		{
			MonsterStatusGrowUp( mArrNum, monsterStatus[mArrNum].level, 1 );			
		}
		
		monsterStatus[mArrNum].datAtk 			= monsterStatus[mArrNum].atk;		
		monsterStatus[mArrNum].counterAtkAct 	= false;
		monsterStatus[mArrNum].addGetDmg 		= 1f;
		monsterStatus[mArrNum].addGetCri 		= 1f;
		
		
		
		SetAttackInfoDataIndex( Convert.ToInt32( monsterStatus[mArrNum].id ) );
		
		monsterStatus[mArrNum].monsKillCount 	= 0;
		
		// Replaces the grown HP with the boss's current raid HP; fullHp is the raid maximum, so
		// the gauge shows overall progress.
		monsterStatus[mArrNum].hp				= NetServiceMgr.instance.Get_AllBatBossHp( NetServiceMgr.instance.allBat_currSlot );;
		monsterStatus[mArrNum].fullHp			= NetServiceMgr.instance.Get_AllBatBossMax( NetServiceMgr.instance.allBat_currSlot );
		monsterStatus[mArrNum].alive			= true;
	}


	/// <summary>
	/// 패시브 스킬
	/// </summary>
	/// <param name="mDataNum">M data number.</param>
	/// <param name="mEffect">이펙트 출력 여부.</param>
	void SetMyPassiveSkill( int mDataNum, bool mEffect )
	{
		Vector3 v3ToScreen	= Vector3.zero;
		Vector3 v3PosCal	= Vector3.zero;
		int effectNumber	= 0;
		
		
		byte attrType 	= 0;
		float OriginMod	= 0;
		
		attrType 			= characStatus[mDataNum].p1Eff;
		OriginMod 			= characStatus[mDataNum].p1Mod;
		
		characStatus[mDataNum].currPassMod = OriginMod / 1000f;
		
		if( !mEffect )
			return;
		
		// The card lives under deckCam, so its position is moved to screen space and then into
		// mainCam's world so the effect appears over the card.
		v3ToScreen 	= deckCam.WorldToScreenPoint( myCardObj[mDataNum].transform.position );
		v3PosCal	= mainCam.ScreenToWorldPoint( v3ToScreen );									
		
				
		// Kinds 3 and 5 map to 204 and 203 so effect numbers line up with the order of the labels
		// below.
		switch( attrType )
		{
			case 1:
				effectNumber = 201;
				break;
			case 2:
				effectNumber = 202;
				break;
			case 3:
				effectNumber = 204;
				break;
			case 4:
				effectNumber = 205;
				break;
			case 5:
				effectNumber = 203;
				break;
				
			case 6:
				effectNumber = 206;
				break;			
			case 7:
				effectNumber = 207;
				break;
			case 8:
				effectNumber = 208;
				break;		
		}
		
		// Only kinds 1 to 5 have a spawned effect; buffEffObj index is effectNumber - 201, so 0 to
		// 4.
		if( attrType < 6 )
		{
			GameObject go = (GameObject)Instantiate( buffEffObj[effectNumber - 201] );
			go.transform.localPosition = v3PosCal;
		}
		
		float str = characStatus[mDataNum].currPassMod * 100f;
		
		switch( effectNumber )
		{
		case 201:
			SetCharacBuffStateText( "攻撃 " + "+" + str + STR_PERCENT, mDataNum, 0 );
			break;
		
		case 202:
			SetCharacBuffStateText( "防御 " + "+" + str + STR_PERCENT, mDataNum, 0 );
			break;
		
		case 203:
			SetCharacBuffStateText( "回避 " + "+" + str + STR_PERCENT, mDataNum, 0 );
			break;
		
		case 204:
			SetCharacBuffStateText( "命中 " + "+" + str + STR_PERCENT, mDataNum, 0 );
			break;
		
		case 205:
			SetCharacBuffStateText( "最大 " + "+" + str + STR_PERCENT, mDataNum, 0 );
			break;
		
		case 206:
			SetCharacBuffStateText( STR_PASSIVE6, mDataNum, 0 );
			break;
		
		case 207:
			SetCharacBuffStateText( STR_PASSIVE7, mDataNum, 0 );
			break;
		
		case 208:
			SetCharacBuffStateText( STR_PASSIVE8, mDataNum, 0 );
			break;
		}
	}
	
	
	/// <summary>
	/// Shows a floating status label over a slot: magenta for mType 0, red otherwise. It rises from
	/// y -160 to -100 over 0.8 s and fades out over 0.2 s after a 0.6 s delay, so it is gone as the
	/// move ends.
	/// </summary>
	void SetCharacBuffStateText( string mInfo, int mTargetNum, byte mType )
	{
		buffStateLbl[mTargetNum].gameObject.SetActive( true );
		buffStateLbl[mTargetNum].text = mInfo;
		
		if( mType == 0 ) buffStateLbl[mTargetNum].color = Color.magenta;
		else buffStateLbl[mTargetNum].color = Color.red;		
		
		buffStateLbl[mTargetNum].alpha = 1f;
		
		buffStateLbl[mTargetNum].transform.localPosition = new Vector3( 0f, -160f, 0f );
		
		TweenPosition.Begin( buffStateLbl[mTargetNum].gameObject, 0.8f, new Vector3( 0f, -100f, 0f ) );
		TweenAlpha.Begin( buffStateLbl[mTargetNum].gameObject, 0.2f, 0 ).delay = 0.6f;
	}
	
	

	
	/// <summary>
	/// 아군 데미지
	/// </summary>
	/// <param name="mActNum"></param>
	/// <param name="mTarget"></param>
	/// <param name="mDamage"></param>
	void CharacSkillDamage( int mActNum, int mTarget, int mDamage, bool mDisplay )
	{
		int checkCritical = 0;
		
		// 크리티컬.
		if( characStatus[mActNum].addGetCri == 1 )
		{
			checkCritical = (int)characStatus[mActNum].crt;
		}
		else
		{
			checkCritical = (int)(characStatus[mActNum].crt * characStatus[mActNum].addGetCri);
		}	
		
		if( monsterStatus[mTarget].addGetDmg > 1 )
		{
			mDamage = (int)(mDamage * monsterStatus[mTarget].addGetDmg);
		}
		
		// 음수일 경우 패러티에 따른 연산이 잘못됨...		
		if( mDamage < 0 )
		{	
			mDamage = 0;
			return;
		}
		
		myDamageNum[mActNum] = ( mDamage - monsterStatus[mTarget].def );
		
		if( myDamageNum[mActNum] < 0 )
		{
			myDamageNum[mActNum] = 0;
		}
				
		monsterStatus[mTarget].hp -= myDamageNum[mActNum];
		
		if( monsterStatus[mTarget].hp <= 0 )
		{
			monsterStatus[mTarget].hp = 0;
			monsterStatus[mTarget].alive = false;
		}
		
		if( !mDisplay )
			return;
		
		
		if( monsterStatus[mTarget].hp > 0 )
		{
			monsterHpMount = (float)monsterStatus[mTarget].hp/(float)monsterStatus[mTarget].fullHp;
		}
		else
		{
			monsterHpMount = 0;
		}
		
		bossHpGage.fillAmount	= monsterHpMount;
		bossHpLbl.text			= monsterStatus[mTarget].hp + "/" + monsterStatus[mTarget].fullHp;
	}
	
	/// <summary>
	/// Plays the same bullet sound whatever mEffNum is.
	/// </summary>
	void NormalWeaponSound( int mEffNum )
	{
		MonoSingleton<SoundHandler>.instance.playFx_Bullet( 0 );
	}
	
	
	// 몬스터 데미지
	void MonsterSkillDamage( int mActNum, int mTarget, int mDamage, bool mDisplay )
	{
		// x positions of the five slots, matching v3OriginCharac, used to place the damage label.
		float[] 	charPos 		= new float[5]{ -192f, -96f, 0f, 96f, 192f };		
		int checkCritical			= 0;
		
		
		// 크리티컬.
			
		if( monsterStatus[mActNum].addGetCri == 1 )
		{
			checkCritical = (int)monsterStatus[mActNum].crt;
		}
		else
		{
			checkCritical = (int)(monsterStatus[mActNum].crt * monsterStatus[mActNum].addGetCri);
		}
		
		
		if( characStatus[mTarget].addGetDmg > 1 )
		{
			mDamage = (int)(mDamage * characStatus[mTarget].addGetDmg);
		}
		
		// 음수일 경우 패러티에 따른 연산이 잘못됨...
		if( mDamage < 0 )
		{	
			mDamage = 0;
			return;
		}
		
		
		int monsDmg = Mathf.Max( 0, mDamage - characStatus[mTarget].def );
		
		characStatus[mTarget].hp -= monsDmg;
		
		if( mDisplay )
		{
			myDmgLbl[mTarget].gameObject.SetActive( true );			
			myDmgLbl[mTarget].transform.localPosition = new Vector3( charPos[mTarget], -335, 0 );
			myDmgLbl[mTarget].alpha 				= 1f;
					
			myDmgLbl[mTarget].text			= "-" + monsDmg.ToString();
			
			// The label rises 100 units in 0.3 s and fades over 0.2 s after a 0.2 s delay.
			TweenPosition.Begin( myDmgLbl[mTarget].gameObject, 0.3f, new Vector3( charPos[mTarget], -235, 0 ) );
			TweenAlpha.Begin( myDmgLbl[mTarget].gameObject, 0.2f, 0 ).delay = .2f;
		}
		
		
		
		// A dead card returns here, so the gauge update below only runs for cards that survive.
		if( characStatus[mTarget].hp <= 0 )
		{
			characStatus[mTarget].alive = false;
		
			myDeckDeadObj[mTarget].SetActive( true );
			
			myHpGage[mTarget].fillAmount = 0f;			
			
			return;
		}
		
		if( mDisplay )
		{		
			if( characStatus[mTarget].hp > 0 )
			{
				myHpGage[mTarget].fillAmount = (float)characStatus[mTarget].hp/(float)characStatus[mTarget].fullHp;
			}
			else
			{
				myHpGage[mTarget].fillAmount = 0;				
			}
		}
	}
	
		
	/// <summary>
	/// Waits 2 s, or when allBatExitSlot is set shows the slot-exit popup for 3 s and clears it. It
	/// then unloads card and voice bundles and loads the main menu, recording this scene as the
	/// previous one.
	/// </summary>
	IEnumerator ReturnMainMenu()
	{	
		if( !allBatExitSlot )
		{
			yield return new WaitForSeconds( 2f );
		}
		else
		{
			PopupWinManager.instance.SetPopupMenu( POPUP_NUMBER.ALLBAT_SLOT_EXIT, POPUP_TYPE.TOUCH, 0, 0, POPUP_REQ_LOCALE.GAME, string.Empty, "ALLBAT_SLOT_EXIT", true );
			yield return new WaitForSeconds( 3f );
			
			PopupWinManager.instance.popupNum = POPUP_NUMBER.NONE;
			
			yield return new WaitForEndOfFrame();
		}
		
		ResourceManager.Get.UnloadCardAssetBundles();
		ResourceManager.Get.UnloadVoiceAssetBundles();
		
		SysDataMgr.instance.preLoadedSceneName = "6.GameScene2";
		SysDataMgr.instance.LoadLevel( "3.MainMenu" );
	}

	/// <summary>
	/// Plays the opening music and "start" banner (a zoom-in bounce, then a fade out), then sets
	/// MY_ATTACK_PROC so LateUpdate begins the replay; run when the server accepts the damage
	/// report.
	/// </summary>
	IEnumerator StartGameStart()
	{
		eBattlePhase = BATTLE_PHASE.READY;
		
		StartCoroutine( MonoSingleton<VoiceHandler>.instance.playMusic( "scene2", bgmClip ) );
		
		yield return new WaitForSeconds( 0.5f );
		
		startSprObj.SetActive( true );	
		startSprObj.transform.localScale = new Vector3( 10f, 10f, 1f );
		
		TweenScale.Begin( startSprObj, 0.5f, new Vector3( 0.7f, 0.7f, 1f ) ).method = UITweener.Method.BounceIn;				
		TweenAlpha.Begin( startSprObj, 0.5f, 1f );		
		
		yield return new WaitForSeconds( 1f );
		
		TweenAlpha.Begin( startSprObj, 0.5f, 0 );		
		
		yield return new WaitForSeconds( 0.5f );
		
		startSprObj.SetActive( false );		
		
		eBattlePhase = BATTLE_PHASE.MY_ATTACK_PROC;
	}
	
	/// <summary>
	/// One card turn of the offline fight, with no visuals. The turn ends with a recorded damage
	/// value for each living card; StartMonsterSimul then does the boss's turn and calls back here,
	/// so the two loop until one side is wiped out. The end branch resets everything for the
	/// replay.
	/// </summary>
	void StartMySimul()
	{
		int getCaraID 			= 0;
		int selectChar			= 0;		
		
		// First turn only: applies passives without effects and clears the attack counter.
		if( turnCount == 0 )	// 고정값 
		{		
			for( int i = 0; i < 5; ++i )
			{				
				SetMyPassiveSkill( i, false );
			}
			
			mTotalActCount = 0;
		}
		
		
					
		// 기록 배열이 찰 만큼 턴이 길어지면 늘린다 (스킬 기록의 빈 칸은 -1)
		if( mySimulArrIndex + 5 > mySimulDamage.Length )
		{
			Array.Resize( ref mySimulDamage, mySimulDamage.Length + SIMUL_DATA );
			Array.Resize( ref skillActIndex, skillActIndex.Length + SIMUL_DATA );
			for( int i = skillActIndex.Length - SIMUL_DATA; i < skillActIndex.Length; ++i )
				skillActIndex[i] = -1;
		}

		// 1.살아 있는 카드 중에 하나를 뽑는다.( 아군만 변경 )
		selectChar 		= NGUITools.RandomRange( 0, 4 );
		
		if( characStatus[selectChar].alive )
		{
			// 2. 스킬버튼 리스트
			skillActIndex[skillActCount] 	= selectChar;			
			++skillActCount;
		}		
		
		int aliveCount = 0;
		
		for( int i = 0; i < 5; ++i )
		{
			if( !characStatus[i].alive )
				continue;
			
			++aliveCount;
			
			// Compares with the last recorded skill user, so the card whose skill went off this
			// turn hits for 1.5 times atk (atk 200 gives 300); the others use plain atk.
			if( i == skillActIndex[skillActCount - 1] )		// 스킬을 발동할 경우
			{
				myDamageNum[i] = (int)(characStatus[i].atk*1.5f);		
			}
			else
			{
				myDamageNum[i] = characStatus[i].atk;
			}
			
			// Recorded in slot order of the living cards, the same order StartMyTurn reads them
			// back.
			mySimulDamage[mySimulArrIndex] = myDamageNum[i];
			++mySimulArrIndex;
			
			CharacSkillDamage( i, 0, myDamageNum[i], false );
			
			++mTotalActCount;
		}		
		
		
		// The fight ends when every card is dead or the boss is down.
		if( aliveCount == 0 || monsterStatus[0].alive == false )
		{
			// Damage done in this run; for example a boss starting at 10000 and left at 6500 gives
			// 3500.
			totalDamage = bossStartHP - monsterStatus[0].hp;
			
			D.Log( "============================================= " + totalDamage );
			
			// Resets cursors, HP and the dead overlays so the on-screen replay starts from the
			// same state and reads the records from the beginning.
			turnCount = 0;
			skillActCount = 0;
			
			mTotalActCount = 0;
			
			// 보스 피 초기화
			monsterStatus[0].hp 		= bossStartHP;
			monsterStatus[0].fullHp 	= NetServiceMgr.instance.Get_AllBatBossMax( NetServiceMgr.instance.allBat_currSlot );
			
			// 아군 피 초기화
			for( int i = 0; i < 5; ++i )
			{
				characStatus[i].hp 		= characStartHP[i];
				characStatus[i].fullHp 	= characStartHP[i];
				characStatus[i].alive 	= true;
				myDeckDeadObj[i].SetActive( false );
				myHpGage[i].fillAmount 	= 1f;
			}
			
			mySimulArrIndex 		= 0;
			monsterStatus[0].alive 	= true;
		}
		else
		{
			StartMonsterSimul();	
		}
	}
	
	/// <summary>
	/// The boss hits every living card at full atk with no display, counts the turn, and returns to
	/// StartMySimul for the next card turn.
	/// </summary>
	void StartMonsterSimul()
	{
		for( int i = 0; i < 5; ++i )
		{
			if( characStatus[i].alive )
			{
				MonsterSkillDamage( 0, i, monsterStatus[0].atk, false );
			}
		}

		turnCount++;
		
		StartMySimul();
	}
	
	
	/// <summary>
	/// Sets skipBattle once; the running coroutines check it and drop their animations and waits.
	/// </summary>
	public void OnClickSkip()
	{
		if( !skipBattle)
		{
			skipBattle = true;
		}
	}
	
	/// <summary>
	/// Replays one recorded card turn. First it plays passive effects on turn zero, then the skill
	/// cut-in if the next skill entry is a living card, then each living card's recorded damage
	/// with hit effects. Finally it sets END_WAVE or MONSTER_ATTACK_PROC.
	/// </summary>
	IEnumerator StartMyTurn()
	{
		int mAliveCount 			= 0;
		
		// Must happen before the first yield so LateUpdate does not start a second copy of this
		// coroutine next frame.
		eBattlePhase = BATTLE_PHASE.WAIT_PROCESS;
		
		if( turnCount == 0 )	// 고정값 
		{
			// Turn zero applies passives again, this time with effects and labels, one card every
			// 0.8 s unless skipped.
			for( int i = 0; i < 5; ++i )
			{				
				if( skipBattle )
					break;
				
				SetMyPassiveSkill( i, true );				
				TweenPosition.Begin( myCardObj[i], 0.5f, new Vector3( v3OriginCharac[i].x, v3OriginCharac[i].y + 30f, 0 ) );

                yield return new WaitForSeconds(0.8f);
			}
		}

        // A -1 entry or a dead skill user means no cut-in this turn, and the skill cursor does not
        // move.
        if (skillActIndex[skillActCount] != -1 && characStatus[skillActIndex[skillActCount]].alive)
        {
			if( !skipBattle)
			{
	            // The cut-in reads cutInCardID and cutInCardGrade, so they are set before its
	            // prefab is loaded.
	            cutInCardID = NetServiceMgr.instance.myDeckInfo.characDeckID[SetDeckSystem.setDeckNumber, skillActIndex[skillActCount]];
	            cutInCardGrade = characStatus[skillActIndex[skillActCount]].grade;
				
				cardCutInBg.SetActive(true);            	
	            
	            CommonFunction.instance.GetResPrefab( "MenuPrefab/UI_CutIn" );
	            SysDataMgr.instance.PlayVoice( cutInCardID.ToString(), "004" );
	            
				yield return new WaitForSeconds( 1.8f );
				
				cardCutInBg.SetActive( false );
			}
			
            ++skillActCount;
        }
		
		mAliveCount = 0;
		
		for( int i = 0; i < 5; ++i )
		{			
			if( !characStatus[i].alive )
				continue;
			
			++mAliveCount;
			
			Vector3 v3Screen = Vector3.zero;
			
			if( !skipBattle)
			{
				TweenPosition.Begin( myCardObj[i], 0.2f, 
					new Vector3( myCardObj[i].transform.localPosition.x, 
						myCardObj[i].transform.localPosition.y + 30f, 0 ) ).method = UITweener.Method.BounceIn;				
				
					yield return new WaitForSeconds(0.1f);
				
				// Explosion spawned at a random spot near the center from the "CardBattle" pool.
				Vector3 v3EffPos = new Vector3( NGUITools.RandomRange( -1, 1 ), NGUITools.RandomRange( -1, 1 ), -1.2f );
				
				PathologicalGames.PoolManager.Pools["CardBattle"].Spawn( exploEffSys[0], v3EffPos, exploEffSys[0].transform.rotation );
							
				v3Screen = new Vector3( NGUITools.RandomRange( -120, 120 ), NGUITools.RandomRange( -120, 240 ), 0f );
			}
			
			// Uses the recorded damage instead of working it out again, so the boss's HP follows
			// the offline run that was reported to the server.
			CharacSkillDamage( i, 0, mySimulDamage[mySimulArrIndex], true );			
			++mySimulArrIndex;
			++mTotalActCount;
			
			if( !skipBattle)
			{
				NormalWeaponSound( 0 );
				
				// The floating damage marker is placed at a random point on the deck panel and
				// rises 100 units in 0.5 s.
				damageTweenObj[i] = NGUITools.AddChild( myDeckPanel, cardDmgObj );
				damageTweenObj[i].name = i.ToString();
				
				damageTweenObj[i].transform.localPosition = v3Screen;

				TweenPosition.Begin( damageTweenObj[i], 0.5f, new Vector3( v3Screen.x, v3Screen.y + 100, 0 ) );
				
				// Two 0.1 s moves, 5 units left and then right, shake the boss; its position is
				// then reset to v3OriginBoss.
				TweenPosition.Begin( bossTex.gameObject, 0.1f, 
					new Vector3( v3OriginBoss.x - 5, v3OriginBoss.y, v3OriginBoss.z ) );
				
				TweenPosition.Begin( bossTex.gameObject, 0.1f, 
					new Vector3( v3OriginBoss.x + 5, v3OriginBoss.y, v3OriginBoss.z ) ).delay = 0.1f;
				
				yield return new WaitForSeconds(0.2f);
				
				bossTex.transform.localPosition = v3OriginBoss;
				
				TweenPosition.Begin( myCardObj[i], 0.1f, new Vector3( v3OriginCharac[i].x, v3OriginCharac[i].y + 30f, 0 ) );

				yield return new WaitForSeconds(0.1f);	
			}
		}
		
		if( !skipBattle)
		{
			yield return new WaitForSeconds( 0.5f );		
		}
		else
		{
			yield return null;
		}
		
		
		// Same end condition as the offline run; END_WAVE makes LateUpdate call SetResult.
		if( mAliveCount == 0 || monsterStatus[0].alive == false )
		{			
			D.Log( "mTotalActCount " + mTotalActCount );			
			eBattlePhase = BATTLE_PHASE.END_WAVE;
		}
		else
		{
			// 배틀 페이즈 체인지
			eBattlePhase = BATTLE_PHASE.MONSTER_ATTACK_PROC;
		}
	}

	/// <summary>
	/// Replays the boss's turn: boss attack animation, weapon sound and one of three voice lines,
	/// then the boss hits every living card with display on. Then a deck shake and hit flash, a 3 s
	/// pause, the turn count goes up, and the phase goes back to MY_ATTACK_PROC.
	/// </summary>
	IEnumerator StartMonsterTurn()
	{		
		
		// Set at once so LateUpdate does not start another monster turn while this one waits.
		eBattlePhase = BATTLE_PHASE.WAIT_PROCESS;
		
		if( !skipBattle)
		{
			TweenAlpha.Begin( bossTex.gameObject, 0.3f, 0f );
			TweenScale.Begin( bossTex.gameObject, 0.3f, new Vector3( 3, 3, 0 ) ).method = UITweener.Method.BounceIn;
			
			// 보스 보이스.
			MonoSingleton<VoiceHandler>.instance.PlayFX_Effect( weaponClip );
			
			// A draw from 0 to 1000 split at 330 and 660 chooses voice "004", "005" or "006",
			// about a third each.
			int randVoice = NGUITools.RandomRange(0, 1000);
			
			if( randVoice < 330 )
			{
				SysDataMgr.instance.PlayVoice( currBossID.ToString(), "004" );
			}
			else if( randVoice >= 330 && randVoice < 660 )
			{
				SysDataMgr.instance.PlayVoice( currBossID.ToString(), "005" );
			}
			else
			{
				SysDataMgr.instance.PlayVoice( currBossID.ToString(), "006" );
			}			
			
			yield return new WaitForSeconds( 0.3f );
		}
		
		// Boss damage is worked out again here; with the same atk and def it matches the offline
		// run.
		for( int i = 0; i < 5; ++i )
		{		
			if( characStatus[i].alive )
			{				
				MonsterSkillDamage( 0, i, monsterStatus[0].atk, true );
			}
		}
				
		if( !skipBattle)
		{
			myDeckShake.enabled = true;
			hitEffBg.SetActive( true );
			
			TweenAlpha.Begin( bossTex.gameObject, 0.15f, 1f );
			TweenScale.Begin( bossTex.gameObject, 0.15f, new Vector3( 1, 1, 0 ) );
			
			yield return new WaitForSeconds( 0.15f );
			
			hitEffBg.SetActive( false );
			myDeckShake.gameObject.transform.localPosition = Vector3.zero;
			myDeckShake.enabled = false;
			
			yield return new WaitForSeconds( 3f );
		}
		else
		{
			yield return null;
		}
		
		++turnCount;
		
		eBattlePhase = BATTLE_PHASE.MY_ATTACK_PROC;
	}

	/// <summary>
	/// Locks UI buttons, stops the phase loop and asks the server for a guild member check;
	/// LateUpdate handles the reply to show the result.
	/// </summary>
	void SetResult()
	{		
		SysDataMgr.instance.uiAllButtonLock = true;		
		eBattlePhase = BATTLE_PHASE.WAIT_PROCESS;
		
		NetServiceMgr.instance.SendGuild_MemberCheck( NetServiceMgr.instance.allBat_currSlot );
	}
	
	/// <summary>
	/// Set from the guild member check reply (popup 11); makes ReturnMainMenu show the slot-exit
	/// popup.
	/// </summary>
	bool allBatExitSlot;
	/// <summary>
	/// Each frame handles the skip keys, then server replies keyed by currProtocol and
	/// showPopupNum, then the phase loop. Each reply branch clears showPopupNum so it runs once,
	/// and returns so the phase switch is not reached that frame.
	/// </summary>
	void LateUpdate()
	{
		if( Input.GetKeyDown( KeyCode.Clear ) || Input.GetKeyDown( KeyCode.Escape ) )
		{
			// Escape or Clear outside the tutorial skips the animations and ends this frame's
			// work.
			if( !SysDataMgr.instance.CheckTutorial() )
			{
				OnClickSkip();
				return;
			}			
		}
		
		if( NetServiceMgr.instance.currProtocol == "C_GUILD_MEMBER_CHECK_RET" )
		{
			// 10 and 11 both show the result; 11 also makes the return path show the slot-exit
			// popup.
			if( NetServiceMgr.instance.showPopupNum == 10 || NetServiceMgr.instance.showPopupNum == 11 )
			{
				allBatExitSlot = false;
				
				if( NetServiceMgr.instance.showPopupNum == 11 )
				{
					allBatExitSlot = true;
				}
				
				NetServiceMgr.instance.showPopupNum = 0;
				
				cardCutInBg.SetActive(true);
                resultSpr.gameObject.SetActive( true );

                // A boss with alive false shows its third texture and a win banner; otherwise the
                // fight ended because the deck was wiped out.
                if( !monsterStatus[0].alive )
				{
					bossTex.mainTexture = bossResTex[2];
                    resultSpr.spriteName = "imagefont_attack_success";
					
					NGUITools.PlaySound( winClip, 1f );
				}
				else
				{
					resultSpr.spriteName = "imagefont_war_end";
					
					NGUITools.PlaySound( loseClip, 1f );
				}
                  
                resultSpr.MakePixelPerfect();
				
				D.Log( "보낼 데미지 " + monsterStatus[0].hp );
				
				StartCoroutine( ReturnMainMenu() );
				
				return;
			}
		}
		else if( NetServiceMgr.instance.currProtocol == "C_ALLBAT_EXE_RET" )
		{
			// 10 means the server accepted the damage report, so the on-screen replay begins.
			if( NetServiceMgr.instance.showPopupNum == 10 ) 							// 보스 몬스터 배치 성공
			{
				NetServiceMgr.instance.showPopupNum = 0;
				StartCoroutine(StartGameStart());
				return;
			}
			else
			{
				// 11 and 12 end the raid without a replay: 11 updates the guild state and
				// withdrawal count, 12 flags the boss as escaped. Both lock the UI and return to
				// the main menu.
				if( NetServiceMgr.instance.showPopupNum == 11 || NetServiceMgr.instance.showPopupNum == 12 )
				{
					// 보스몬스터 레이드 종료
					// 自動脱退
					
					if( NetServiceMgr.instance.showPopupNum == 11 )
					{						
						NetServiceMgr.instance.myGuildState = 4;
						NetServiceMgr.instance.myStateGuildWithdraw++;
					}
					else
					{
						NetServiceMgr.instance.allBatBoss_Escape = true;							
					}
					
					NetServiceMgr.instance.showPopupNum = 0;
					eBattlePhase = BATTLE_PHASE.WAIT_PROCESS;					
					SysDataMgr.instance.uiAllButtonLock = true;					
					StartCoroutine(ReturnMainMenu());
					return;
				}
			}
		}
		
		
		// Starts the matching coroutine for the current phase; the coroutines set WAIT_PROCESS
		// straight away, so each phase starts only one. END_WAVE calls SetResult, which does the
		// same.
		switch( eBattlePhase )
		{
		
		case BATTLE_PHASE.MY_ATTACK_PROC:
			
			StartCoroutine(StartMyTurn());
			break;
			
		case BATTLE_PHASE.MONSTER_ATTACK_PROC:
			
			StartCoroutine(StartMonsterTurn());
			break;
			
		case BATTLE_PHASE.END_WAVE:

			SetResult();
				
			break;
		}
	}


}
