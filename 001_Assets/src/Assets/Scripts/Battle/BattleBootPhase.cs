// Named values of BattleMgr.eBattlePhase that the boss cut-in sets when it ends: EnemyPlacementEdit resumes the turn
// with the placed boss (phase 2, the characters' attack queue, as BattleMgr.CreateCutInEff does without a cut-in);
// ComboEffectOut ends the wave after the boss is beaten (phase 13, the characters' win animation and next wave).
public static class BattleBootPhase
{
	public const int EnemyPlacementEdit = 2;
	public const int ComboEffectOut = 13;
}
