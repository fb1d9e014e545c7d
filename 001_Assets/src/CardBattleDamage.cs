/*
 * Shows one damage value as a row of image-font digit sprites, then fades it out. Start takes its
 * index from the GameObject's name, reads that entry of CardBattleMgr's myDamageNum list, and
 * turns on only as many sprite slots as the value has digits. It then starts a fade on each active
 * slot.
 */
using UnityEngine;

public class CardBattleDamage : MonoBehaviour
{
	/// <summary>
	/// Digit sprite slots, numbered from left to right. Start uses indexes 0 to 4, so at least five
	/// must be assigned in the Inspector.
	/// </summary>
	public UISprite[] numbers;

	private int nIndexNum;
	private string szNumber;

	void Start()
	{
		// The object's name must be a plain integer. Convert.ToInt32 throws a FormatException for
		// any other name.
		nIndexNum = System.Convert.ToInt32(gameObject.name);

		szNumber = MonoSingleton<CardBattleMgr>.instance.myDamageNum[nIndexNum].ToString();

		// Shorter values use slots further to the right. One digit uses slot 2, two digits use
		// 1–2, three use 1–3, four use 0–3, and five use 0–4.
		if (szNumber.Length == 1)
		{
			numbers[2].gameObject.SetActive(true);
			numbers[2].spriteName = "imagefont_0" + szNumber;
		}
		else if (szNumber.Length == 2)
		{
			numbers[1].gameObject.SetActive(true);
			// For 42, slot 1 shows "imagefont_04" and slot 2 shows "imagefont_02".
			numbers[1].spriteName = "imagefont_0" + MonoSingleton<CardBattleMgr>.instance.myDamageNum[nIndexNum] / 10;
			numbers[2].gameObject.SetActive(true);
			numbers[2].spriteName = "imagefont_0" + MonoSingleton<CardBattleMgr>.instance.myDamageNum[nIndexNum] % 10;
		}
		else if (szNumber.Length == 3)
		{
			numbers[1].gameObject.SetActive(true);
			// For 347, the slots show "imagefont_03", "imagefont_04" and "imagefont_07". The first
			// digit comes from integer division and the rest are string characters.
			numbers[1].spriteName = "imagefont_0" + MonoSingleton<CardBattleMgr>.instance.myDamageNum[nIndexNum] / 100;
			numbers[2].gameObject.SetActive(true);
			numbers[2].spriteName = "imagefont_0" + szNumber.Substring(1, 1);
			numbers[3].gameObject.SetActive(true);
			numbers[3].spriteName = "imagefont_0" + szNumber.Substring(2, 1);
		}
		else if (szNumber.Length == 4)
		{
			numbers[0].gameObject.SetActive(true);
			numbers[0].spriteName = "imagefont_0" + MonoSingleton<CardBattleMgr>.instance.myDamageNum[nIndexNum] / 1000;
			numbers[1].gameObject.SetActive(true);
			numbers[1].spriteName = "imagefont_0" + szNumber.Substring(1, 1);
			numbers[2].gameObject.SetActive(true);
			numbers[2].spriteName = "imagefont_0" + szNumber.Substring(2, 1);
			numbers[3].gameObject.SetActive(true);
			numbers[3].spriteName = "imagefont_0" + szNumber.Substring(3, 1);
		}
		else
		{
			numbers[0].gameObject.SetActive(true);
			numbers[0].spriteName = "imagefont_0" + MonoSingleton<CardBattleMgr>.instance.myDamageNum[nIndexNum] / 10000;
			numbers[1].gameObject.SetActive(true);
			numbers[1].spriteName = "imagefont_0" + szNumber.Substring(1, 1);
			numbers[2].gameObject.SetActive(true);
			numbers[2].spriteName = "imagefont_0" + szNumber.Substring(2, 1);
			numbers[3].gameObject.SetActive(true);
			numbers[3].spriteName = "imagefont_0" + szNumber.Substring(3, 1);
			numbers[4].gameObject.SetActive(true);
			numbers[4].spriteName = "imagefont_0" + szNumber.Substring(4, 1);
		}

		for (int i = 0; i < 5; i++)
		{
			// Every slot that is active at this point fades, including one that was already active
			// before Start. The fade takes alpha to 0 over 0.2 seconds, after a 0.3 second delay.
			if (numbers[i].gameObject.activeSelf)
			{
				TweenAlpha.Begin(numbers[i].gameObject, 0.2f, 0).delay = 0.3f;
			}
		}
	}
}
