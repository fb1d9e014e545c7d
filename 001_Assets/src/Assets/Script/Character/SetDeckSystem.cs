// The deck (0..4) that the deck screens show: GameUtility.DecideDeckNumber sets it from where the deck panel has
// scrolled; the screens read the deck's slots with it.
public static class SetDeckSystem
{
	public const int DECK_COUNT = 5;

	public static int setDeckNumber;
}
