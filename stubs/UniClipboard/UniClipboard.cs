// Stand-in for the UniClipboard plugin (the device's clipboard): SetText keeps the text for this run and GetText gives
// it back; nothing reaches the system's clipboard.
public static class UniClipboard
{
	static string text = "";

	public static void SetText(string value) { text = value ?? ""; }
	public static string GetText() { return text; }
}
