/*
 * Sort-choice popup whose four sort buttons each just close it by clearing
 * PopupWinManager.popupNum.
 */
using UnityEngine;

public class PopupMailSort : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
	
	}
	
	
	public void OnClickSort1()
	{
		ClrClose();
	}
	
	public void OnClickSort2()
	{
		ClrClose();
	}
	
	public void OnClickSort3()
	{
		ClrClose();
	}
	
	public void OnClickSort4()
	{
		ClrClose();
	}
	
	/// <summary>
	/// Shared close step for all four sort buttons.
	/// </summary>
	public void ClrClose()
	{
		MonoSingleton<PopupWinManager>.instance.popupNum = POPUP_NUMBER.NONE;
	}
}
