using UnityEngine;

// The game's shared helpers: loading from Resources, clearing a list's items, the battle's speed and the object under
// a click.
public class CommonFunction : MonoSingleton<CommonFunction>
{
	public static CommonFunction Instance
	{
		get { return instance; }
	}

	// The battle's speed factor that waits and tweens divide by: the running battle's SPEED (1, or 2 after its speed
	// button), 1 outside a battle.
	public float controlSpeedValue
	{
		get
		{
			BattleMgr battle = FindObjectOfType<BattleMgr>();
			if (battle != null && battle.SPEED > 0)
				return battle.SPEED;
			return 1f;
		}
	}

	// The prefab at a Resources path (not instantiated), or null when there is none.
	public GameObject GetResourcesLoad(string path)
	{
		GameObject prefab = Resources.Load<GameObject>(path);
		if (prefab == null)
			Debug.LogError("CommonFunction: no prefab at Resources/" + path);
		return prefab;
	}

	// A new instance of the prefab at a Resources path, at the scene's root.
	public GameObject GetResPrefab(string path)
	{
		GameObject prefab = GetResourcesLoad(path);
		if (prefab == null)
			return null;
		return (GameObject)Instantiate(prefab);
	}

	public Texture2D GetResourcesTexture(string path)
	{
		return Resources.Load<Texture2D>(path);
	}

	public AudioClip GetResourcesAudio(string path)
	{
		return Resources.Load<AudioClip>(path);
	}

	// Destroys every child of the object (at the end of the frame, as Destroy does).
	public void DestoryAllChild(GameObject parent)
	{
		if (parent == null)
			return;
		foreach (Transform child in parent.transform)
			Destroy(child.gameObject);
	}

	// The object whose collider is the nearest under the mouse, seen through the camera; null when there is none.
	public GameObject GetClickedObject(Camera cam)
	{
		if (cam == null)
			return null;

		Vector3 mouse = Input.mousePosition;
		Vector3 from = cam.ScreenToWorldPoint(new Vector3(mouse.x, mouse.y, cam.nearClipPlane));
		Vector3 to = cam.ScreenToWorldPoint(new Vector3(mouse.x, mouse.y, cam.farClipPlane));

		GameObject hit = null;
		float nearest = float.MaxValue;
		foreach (Collider c in FindObjectsOfType<Collider>())
		{
			if (!c.enabled || !c.gameObject.activeInHierarchy)
				continue;
			if ((cam.cullingMask & (1 << c.gameObject.layer)) == 0)
				continue;
			float t;
			if (SegmentHitsBox(from, to, c.bounds, out t) && t < nearest)
			{
				nearest = t;
				hit = c.gameObject;
			}
		}
		return hit;
	}

	// Whether the segment from a to b passes through the box; t is where it enters (0 at a, 1 at b).
	private static bool SegmentHitsBox(Vector3 a, Vector3 b, Bounds box, out float t)
	{
		float enter = 0f, leave = 1f;
		float[] start = { a.x, a.y, a.z };
		float[] delta = { b.x - a.x, b.y - a.y, b.z - a.z };
		float[] min = { box.min.x, box.min.y, box.min.z };
		float[] max = { box.max.x, box.max.y, box.max.z };
		t = 0f;
		for (int i = 0; i < 3; i++)
		{
			if (Mathf.Abs(delta[i]) < 1e-6f)
			{
				if (start[i] < min[i] || start[i] > max[i])
					return false;
				continue;
			}
			float t1 = (min[i] - start[i]) / delta[i];
			float t2 = (max[i] - start[i]) / delta[i];
			if (t1 > t2)
			{
				float swap = t1;
				t1 = t2;
				t2 = swap;
			}
			if (t1 > enter) enter = t1;
			if (t2 < leave) leave = t2;
			if (enter > leave)
				return false;
		}
		t = enter;
		return true;
	}
}
