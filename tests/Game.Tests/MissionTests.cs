using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class MissionTests
	{
		// From the start to the main menu with the login bonus taken and its "received" popup closed.
		internal static void LogOnAndTakeTheLoginBonus()
		{
			StartTests.LogOnToMainMenu();
			Object.FindObjectOfType<PopupLoginBonus>().OnClickRecieveBonus();
			Engine.Run(2);
			Object.FindObjectOfType<PopupDiscoverEnd>().OnClickClose();
			Engine.Run(2);
		}
	}
}
