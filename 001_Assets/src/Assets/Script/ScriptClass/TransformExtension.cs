using UnityEngine;

// Shortcuts on Transform.
public static class TransformExtension
{
	// Moves the transform to local height y, keeping its local x and z.
	public static void SetLocalPositionY(this Transform transform, float y)
	{
		Vector3 position = transform.localPosition;
		position.y = y;
		transform.localPosition = position;
	}
}
