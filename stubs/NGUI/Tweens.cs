// Stand-in for NGUI's tweens (UITweener, TweenPosition, TweenRotation, ...): they move their value from `from` to `to`
// over `duration` on the frame loop, then fire onFinished.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	protected abstract void OnUpdate(float factor, bool isFinished);
}
public class TweenPosition : UITweener
{
	protected override void OnUpdate(float factor, bool isFinished) { }
}
public class TweenRotation : UITweener
{
	protected override void OnUpdate(float factor, bool isFinished) { }
}
