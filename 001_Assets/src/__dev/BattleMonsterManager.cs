using UnityEngine;

// Keeps the battle's monsters in their places: monsDataChange makes two places trade their monsters.
public class BattleMonsterManager : MonoSingleton<BattleMonsterManager>
{
	// The monsters at places a and b trade places: their status, their object and their animation.
	public void monsDataChange(BattleMgr battle, int a, int b)
	{
		BattleMgr.STMonsterStatus status = battle.monsterStatus[a];
		battle.monsterStatus[a] = battle.monsterStatus[b];
		battle.monsterStatus[b] = status;

		GameObject obj = battle.monsterObj[a];
		battle.monsterObj[a] = battle.monsterObj[b];
		battle.monsterObj[b] = obj;

		SkeletonAnimation anim = battle.monsterAnim[a];
		battle.monsterAnim[a] = battle.monsterAnim[b];
		battle.monsterAnim[b] = anim;
	}
}
