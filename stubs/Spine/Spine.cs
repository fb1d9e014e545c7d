// Stand-in for Spine's runtime (Spine.AnimationState, TrackEntry, Event, Skeleton, Slot, Bone): a renderer, so it only
// keeps its tracks and advances them on the frame loop, raising the events that the battle waits for.
namespace Spine
{
	public class AnimationState { }
	public class TrackEntry { }
	public class Event { }
	public class Skeleton { }
	public class Slot { }
	public class Bone { }
}

// The Unity side of this Spine runtime's version stands in the global namespace.
public class SkeletonRenderer : UnityEngine.MonoBehaviour { }
public class SkeletonAnimation : SkeletonRenderer { }
public class SkeletonDataAsset : UnityEngine.ScriptableObject { }
