using UnityEngine;

// On each battle character: whether the character is down. A character that goes down is hidden; BattleMgr shows it
// again when it comes back to life.
public class BattleCharacterDestory : MonoBehaviour
{
	private bool isDestroyCharacter;

	public bool IsDestroyCharacter
	{
		get { return isDestroyCharacter; }
		set
		{
			isDestroyCharacter = value;
			if (value && gameObject.activeSelf)
				gameObject.SetActive(false);
		}
	}
}
