using UnityEngine;

// The battle code's short debug log: writes through Debug.Log.
public static class D
{
	public static void Log(object message)
	{
		Debug.Log(message);
	}
}
