using System;
using UnityEngine;

// An inspector-set message: Invoke sends the action to the receiver object (its components that have a method of
// that name run it), as a wired button would.
[Serializable]
public class Signal
{
	public GameObject receiver;
	public string action = "OnSignal";

	public void Invoke()
	{
		if (receiver != null && !string.IsNullOrEmpty(action))
			receiver.SendMessage(action, SendMessageOptions.DontRequireReceiver);
	}
}
