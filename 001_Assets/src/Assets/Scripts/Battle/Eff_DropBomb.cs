using System.Collections;
using UnityEngine;

// The bomb under a bomber's weapon object ("Bomb"): once the bomber is over its target, the bomb shows and falls onto
// it, then hides, back in its place under the bomber for the next run.
public class Eff_DropBomb : MonoBehaviour
{
	// The bomber takes this long to reach its target (its tween).
	public float dropDelay = 0.2f;
	public float dropTime = 0.3f;
	// The bomber flies this far above its target.
	public float dropHeight = 2.5f;

	private bool placeKept;
	private Vector3 homeLocalPosition;

	public IEnumerator EffDropBomb()
	{
		if (!placeKept)
		{
			homeLocalPosition = transform.localPosition;
			placeKept = true;
		}
		transform.localPosition = homeLocalPosition;
		gameObject.SetActive(false);

		yield return new WaitForSeconds(dropDelay);

		gameObject.SetActive(true);
		float fallen = 0f;
		while (fallen < dropHeight)
		{
			yield return null;
			float step = Mathf.Min(dropHeight * Time.deltaTime / dropTime, dropHeight - fallen);
			Vector3 position = transform.position;
			position.y -= step;
			transform.position = position;
			fallen += step;
		}

		gameObject.SetActive(false);
		transform.localPosition = homeLocalPosition;
	}
}
