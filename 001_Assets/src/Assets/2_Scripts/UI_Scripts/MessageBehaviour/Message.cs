/*
 * Carries a named message with a string value and its source object; NewPlayerMessage adds an
 * integer PlayerGUID and travels through the same dispatch.
 */
using UnityEngine;

public class Message
{
	public Message (GameObject s, string n, string v)
	{
		MessageSource = s;
		MessageName = n;
		MessageValue = v;
	}
	
	//Message properties
	public GameObject MessageSource { get; set; }
	public string MessageName { get; set; }
	public string MessageValue { get; set; }
}

public class NewPlayerMessage : Message
{
	public NewPlayerMessage (GameObject s, string n, string v, int p): base(s, n, v)
	{
		PlayerGUID = p;
	}
	
	public int PlayerGUID { get; set; }
}
