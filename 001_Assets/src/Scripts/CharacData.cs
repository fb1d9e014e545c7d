// What the battle knows of a character's kind. CHAR_TYPE is its corps (STCharacStatus.corp): the passive skills that
// aim at one corps test it, with the numbers the master data gives (1..5, as the battle's corps cases 3..7 read them).
public class CharacData
{
	public enum CHAR_TYPE
	{
		INDIE = 1,
		NAPOLI = 2,
		ROMANO = 3,
		FRANCE = 4,
		GERMANY = 5,
	}
}
