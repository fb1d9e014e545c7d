/*
 * Adds one list item under listPanel for each allbatTotalLog entry, naming each by its index;
 * closing only clears the popup state.
 */
using UnityEngine;

public class PopupAllBatList : MonoBehaviour {

	public GameObject listPanel;
	public GameObject listItem;

	// Use this for initialization
	void Start () {
		GameObject[] obj = new GameObject[10];
		
		for (int i=0; i<MonoSingleton<NetServiceMgr>.instance.allbatTotalLog.Length; i++) {
			obj[i] = NGUITools.AddChild (listPanel, listItem);
			obj[i].name = i.ToString();
		}
	}
	
	public void OnClickClose () {
		MonoSingleton<PopupWinManager>.instance.popupNum = POPUP_NUMBER.NONE;
	}
}
