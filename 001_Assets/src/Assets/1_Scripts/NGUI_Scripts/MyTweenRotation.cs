/*
 * Blends the from and to Euler-angle vectors, not quaternions, then sets the local rotation.
 */
using UnityEngine;

[AddComponentMenu("NGUI/Tween/360Rotation")]
public class MyTweenRotation : TweenRotation
{
    protected override void OnUpdate(float factor, bool isFinished)
    {
        cachedTransform.localRotation = Quaternion.Euler(Vector3.Slerp(from, to, factor));

    }
}
