// What a battle skeleton is asked to play: an action and whether it loops. DEFAULT is the setup pose (no animation);
// WAIT plays "idle", RUN "run", other actions the animation of their own name.
public class SkeletonAction
{
	public SkeletonActionType type;
	public bool loop;

	public SkeletonAction(SkeletonActionType type)
	{
		this.type = type;
	}

	public SkeletonAction(SkeletonActionType type, bool loop)
	{
		this.type = type;
		this.loop = loop;
	}

	public string animationName
	{
		get
		{
			switch (type)
			{
				case SkeletonActionType.DEFAULT: return null;
				case SkeletonActionType.WAIT: return "idle";
				case SkeletonActionType.RUN: return "run";
				default: return type.ToString().ToLowerInvariant();
			}
		}
	}
}

public static class BattleSkeletonUtility
{
	// The Spine action for the skeleton: the action, looping or played once.
	public static SkeletonAction createSpineAction(SkeletonActionType type, bool loop)
	{
		return new SkeletonAction(type, loop);
	}
}
