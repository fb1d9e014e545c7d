/*
 * Both buttons play a click sound and open a YES_NO confirmation through
 * PopupWinManager.SetPopupMenu, one for SELECT_NEW_GAME and one for GET_GAME_DATA.
 */
using UnityEngine;

public class PopupGamePlaySelect : MonoBehaviour
{
	public AudioClip source;
	private int ClickedNum;

	private void Start()
	{
	}

	public void OnClickNewGame()
	{
		NGUITools.PlaySound(source);
		MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.SELECT_NEW_GAME, POPUP_TYPE.YES_NO, 0, 0, POPUP_REQ_LOCALE.NONE, string.Empty, "SELECT_NEW_GAME", true);
	}

	public void OnClickLoadGame()
	{
		NGUITools.PlaySound(source);
		MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.GET_GAME_DATA, POPUP_TYPE.YES_NO, 0, 0, POPUP_REQ_LOCALE.NONE, string.Empty, string.Empty, true);
	}
}
