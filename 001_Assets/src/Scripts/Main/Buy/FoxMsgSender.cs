using UnityEngine;

// STAND-IN for the game's sender of analytics and purchase events to the F.O.X ad SDK (a native plugin): it sends
// nothing. Each event is only written to the log; a purchase stays unpaid (the billing stand-in answers unpaid).
public class FoxMsgSender : MonoSingleton<FoxMsgSender>
{
	// The product (1..6) of the cash purchase under way, 0 when none; sent with the purchase event.
	public int IAP_Product_Num;

	private void Send(string eventName)
	{
		Debug.Log("FoxMsgSender (stand-in, not sent): " + eventName);
	}

	public void SendMsg_CompleteTuto()
	{
		Send("CompleteTuto");
	}

	public void SendMsg_General_Gacha()
	{
		Send("General_Gacha");
	}

	public void SendMsg_User_Lv3()
	{
		Send("User_Lv3");
	}

	public void SendMsg_User_Lv5()
	{
		Send("User_Lv5");
	}

	public void SendMsg_MainStage_1_Clear()
	{
		Send("MainStage_1_Clear");
	}

	public void SendMsg_MainStage_3_Clear()
	{
		Send("MainStage_3_Clear");
	}
}
