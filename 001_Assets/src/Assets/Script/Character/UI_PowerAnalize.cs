using UnityEngine;

//========================================================
//
// 덱 전력 분석기 (공, 속, 세): one meter of the current deck's power.
// UI_CharacterInfo, UI_Event and UI_CombatPlace hold three of them
// (AnalizeObj[]) and call UpdateDeckPowerAnalize() when the deck changes.
// It sums, over the cards set in the current deck, the value that
// analizeType names and shows it in powerLbl.
//
//========================================================
public class UI_PowerAnalize : MonoBehaviour
{
	public int analizeType = 0;		// 0: Atk, 1: Hp, 2: number of cards
	public UILabel powerLbl = null;
	[HideInInspector] public int deckPower = 0;

	public void UpdateDeckPowerAnalize()
	{
		deckPower = 0;

		NetServiceMgr net = MonoSingleton<NetServiceMgr>.instance;
		if (net != null && net.myDeckInfo != null && net.myCardDeck != null)
		{
			int deckNum = SetDeckSystem.setDeckNumber;
			for (int i = 0; i < net.myDeckInfo.characDeckSlot.GetLength(1); i++)
			{
				int slot = net.myDeckInfo.characDeckSlot[deckNum, i];
				if (slot == 0)
					continue;

				for (int j = 0; j < net.myCardDeck.Length; j++)
				{
					if (net.myCardDeck[j] == null || net.myCardDeck[j].slot != slot)
						continue;

					if (analizeType == 0)
						deckPower += net.myCardDeck[j].Atk;
					else if (analizeType == 1)
						deckPower += net.myCardDeck[j].Hp;
					else
						deckPower++;
					break;
				}
			}
		}

		if (powerLbl != null)
			powerLbl.text = deckPower.ToString();
	}
}
