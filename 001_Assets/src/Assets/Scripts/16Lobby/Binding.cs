using System;
using UnityEngine;

// STAND-IN for the game's iOS plugin binding to the keychain, which keeps the player's account id across
// reinstalls: here the id is kept in PlayerPrefs.
public static class Binding
{
	private const string KEYCHAIN_USER = "KeyChainUser";

	// The account id in the keychain, empty when there is none.
	public static string BindGetKeyChainUser()
	{
		return PlayerPrefs.GetString(KEYCHAIN_USER, string.Empty);
	}

	// Puts a new account id in the keychain and gives it.
	public static string BindChangeKeyChainUser()
	{
		string id = Guid.NewGuid().ToString("N");
		PlayerPrefs.SetString(KEYCHAIN_USER, id);
		return id;
	}
}
