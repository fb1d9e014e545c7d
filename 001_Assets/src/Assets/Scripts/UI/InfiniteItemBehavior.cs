using UnityEngine;

// On each item of an InfiniteListPopulator's list: the row the item shows, and whether it is on screen now.
public class InfiniteItemBehavior : MonoBehaviour
{
	public int itemDataIndex;

	// Whether the item is shown: active, and its position inside the screen of a camera that draws its layer.
	public bool verifyVisibility()
	{
		if (!gameObject.activeInHierarchy)
			return false;
		foreach (Camera cam in FindObjectsOfType<Camera>())
		{
			if (!cam.enabled || (cam.cullingMask & (1 << gameObject.layer)) == 0)
				continue;
			Vector3 p = cam.WorldToScreenPoint(transform.position);
			if (p.x >= 0f && p.x <= Screen.width && p.y >= 0f && p.y <= Screen.height)
				return true;
		}
		return false;
	}

	// The row of the list that the item shows.
	public int verifyVisibilityIndex()
	{
		return itemDataIndex;
	}
}
