/*
 * Builds one listItemObj child under listPanel for each allbatHistoryUser entry and names it by
 * its index (0, 1, 2…); closing clears the active popup number.
 */
using UnityEngine;

public class PopupAllBatLog : MonoBehaviour
{
	public GameObject listPanel;   //listPanel
	public GameObject listItemObj;

	void Start()
	{
		GameObject item;
		
		for (int i=0 ; i < MonoSingleton<NetServiceMgr>.instance.allbatHistoryUser.Length ; i++)
		{
			item = NGUITools.AddChild(listPanel,listItemObj);
			item.name = "" + i;
		}
	}

	public void OnClickClose()
	{
		MonoSingleton<PopupWinManager>.instance.popupNum = POPUP_NUMBER.NONE;
	}
}
