/*
 * PvP log popup that adds one list-item child per entry in NetServiceMgr.pvpLog, named by its
 * index. Closing clears the popup and sets pvpLog to null.
 */
using UnityEngine;

public class PopupPvpLog : MonoBehaviour
{
	
	public GameObject listPanel;
	public GameObject logListItem;
	
	void Start ()
	{
		GameObject[] lstOBj = new GameObject[10];
		
		// pvpLog must be non-null when the popup starts. Children are named "0", "1" and so on in
		// log order.
		for( int i=0; i<MonoSingleton<NetServiceMgr>.instance.pvpLog.Length; i++ )
		{
			lstOBj[i] = NGUITools.AddChild(listPanel, logListItem);
			lstOBj[i].name = i.ToString();
		}
	}	
	
	public void OnClickClose()
	{
		MonoSingleton<PopupWinManager>.instance.popupNum = POPUP_NUMBER.NONE;
		// Clears the log after closing.
		MonoSingleton<NetServiceMgr>.instance.pvpLog = null;
	}
}
