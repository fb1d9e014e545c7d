using UnityEngine;

// One of the deck screens' analysers (attack, defence, HP): the total of that value over the cards of the deck shown.
public class UI_PowerAnalize : MonoBehaviour
{
	public const int ATTACK = 0;
	public const int DEFENCE = 1;
	public const int HP = 2;

	// Which value this analyser adds up.
	public int analizeType;
	public UILabel valueLbl;
	// The last total.
	public int deckPower;

	public void UpdateDeckPowerAnalize()
	{
		NetServiceMgr net = MonoSingleton<NetServiceMgr>.instance;
		int deck = SetDeckSystem.setDeckNumber;
		int total = 0;

		if (net.myDeckInfo != null && net.myCardDeck != null)
		{
			int members = Mathf.Min(5, net.myDeckInfo.characDeckSlot.GetLength(1));
			for (int i = 0; i < members; i++)
			{
				int slot = net.myDeckInfo.characDeckSlot[deck, i];
				if (slot == 0)
					continue;
				foreach (CSMyCardDeck card in net.myCardDeck)
				{
					if (card == null || card.slot != slot)
						continue;
					total += analizeType == ATTACK ? card.Atk : analizeType == DEFENCE ? card.defence : card.Hp;
					break;
				}
			}
		}

		deckPower = total;
		if (valueLbl != null)
			valueLbl.text = total.ToString();
	}
}
