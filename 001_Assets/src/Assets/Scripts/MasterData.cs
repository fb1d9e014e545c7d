//========================================================
//
// マスターデータ: rows of the master tables that MasterManager,
// SysDataMgr and BattleMgr read with JsonReader.Deserialize<T[]> from the
// text files of Masters.assetBundle. No file of 001_Assets defined these
// classes; the fields are the ones the code reads, with the types its uses
// need, and keep the names the JSON rows carry.
//
//========================================================

// Chapter<N>.txt, Trainnig.txt, ControlMode.txt: one area of a stage.
public class CSBattleStage
{
	public int idx;
	public int chapterNum;
	public int stageNum;
	public int areaNum;
	public string stageName;
	public int reqStage;
	public int reqStage2;
	public int dayOf;
	public int stamina;
	public int time;
	public int weather;
	public int bossType;		// 0 none, 1 catch boss, 2 FUNGROUP, 3 final boss
	public string mopSet1;		// CSMonsterSet.mopSet of each wave
	public string mopSet2;
	public string mopSet3;
	public string gemSet1;
	public string gemSet2;
	public string gemSet3;
	public int firstItem1;
	public int firstGrade1;
	public int firstItem2;
	public int firstGrade2;
	public int firstItem3;
	public int firstGrade3;
	public int firstGold;
	public int fixedItem1;
	public int fixGrade1;
	public int fixedItem2;
	public int fixGrade2;
	public int fixedItem3;
	public int fixGrade3;
	public int fixedGold;
	public int rareItem1;
	public int rareGrade1;
	public int rareItem2;
	public int rareGrade2;
	public int rareItem3;
	public int rareGrade3;
	public int rareItem4;
	public int rareGrade4;
	public int rareItem5;
	public int rareGrade5;
}

// MonsterSet<N>.txt, MonsterSetTr.txt, MonsterSetCtr.txt: the monsters of one wave.
public class CSMonsterSet
{
	public string mopSet;
	public string mop1;			// monster id
	public string mop2;
	public string mop3;
	public string mop4;
	public int level1;
	public int level2;
	public int level3;
	public int level4;
}

// MonsInfo.txt and SysDataMgr.characterInf: a character's (or monster's) base values.
public class CSCharacterInf
{
	public int id;
	public string S_name;
	public int era;
	public int alliance;
	public int country;
	public int branch;
	public int corp;			// CharacData.CHAR_TYPE
	public int subset;
	public int atk;
	public int def;
	public int hp;
	public int maxatk;
	public int maxdef;
	public int maxhp;
	public int maxavd;
	public int maxcrt;
	public float avd;
	public float crt;
	public string atkGrow;
	public string defGrow;
	public string hpGrow;
	public string avdGrow;
	public string crtGrow;
}

// AnimationDat.txt: a character's battle animation data.
public class CSCharacAniData
{
	public int id;
	public int normalAttack;
	public int skillEvent;
	public int skillAttackCnt;
	public int aniCount;
	public string[] aniName;
	public string skillAni;
	public string eventCode;
	public int normalEff;
	public int snd;
}

// ASkill1.txt, ASkill2.txt (active), PSkill1.txt, PSkill2.txt (passive).
public class CSSkillData
{
	public int id;
	public int dmgTarget;
	public float dmg;
	public float dmgLast;
	public int addTarget;
	public float addDmg;
	public int buffTarget;
	public int buff;
	public float buffPer;
	public int debuffTarget;
	public int debuff;
	public float debuffPer;
	public int effect;
	public int effectCount;
	public float effectPer;
	public int effectTarget;
}

// SkillDesc.txt: names and texts of a character's skills.
public class CSSkillDesc
{
	public int id;
	public string ASkillName1;
	public string ASkillDesc1;
	public string ASkillName2;
	public string ASkillDesc2;
	public string PSkillName1;
	public string PSkillDesc1;
	public string PSkillName2;
	public string PSkillDesc2;
}

// The boss skill AI table (BattleMgr.bossSkillAI).
public class CSBossSkill
{
	public string id;			// CSMonsterSet.mop1 of the boss
	public string trigger1;		// BattleMgr pads each to 10 digits with leading '0'
	public string trigger2;
	public string trigger3;
	public string trigger4;
	public string trigger5;
	public int chance1;
	public int chance2;
	public int chance3;
	public int chance4;
}
