/// <summary>
/// Plain container whose one string field, item, holds a single banned-word entry.
/// </summary>
public class CSBanWord
{
	public string item;

}
