using UnityEngine;

// The game's debug log: writes through Debug.Log.
public static class Dbg
{
	public static void Log(object message)
	{
		Debug.Log(message);
	}

	public static void LogError(object message)
	{
		Debug.LogError(message);
	}
}
