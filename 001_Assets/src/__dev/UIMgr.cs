using UnityEngine;

// The battle's UI objects by name: removeObject takes one away (the boss intro when the boss takes the field).
public class UIMgr : MonoSingleton<UIMgr>
{
	public void removeObject(string objectName)
	{
		GameObject obj = GameObject.Find(objectName);
		if (obj != null)
			Destroy(obj);
	}
}
