using UnityEngine;

// Sets one coordinate of a transform's position, keeping the other two.
public static class TransformExtension
{
	public static void SetPositionX(this Transform t, float x)
	{
		Vector3 p = t.position;
		p.x = x;
		t.position = p;
	}

	public static void SetPositionY(this Transform t, float y)
	{
		Vector3 p = t.position;
		p.y = y;
		t.position = p;
	}

	public static void SetPositionZ(this Transform t, float z)
	{
		Vector3 p = t.position;
		p.z = z;
		t.position = p;
	}

	public static void SetLocalPositionX(this Transform t, float x)
	{
		Vector3 p = t.localPosition;
		p.x = x;
		t.localPosition = p;
	}

	public static void SetLocalPositionY(this Transform t, float y)
	{
		Vector3 p = t.localPosition;
		p.y = y;
		t.localPosition = p;
	}

	public static void SetLocalPositionZ(this Transform t, float z)
	{
		Vector3 p = t.localPosition;
		p.z = z;
		t.localPosition = p;
	}
}
