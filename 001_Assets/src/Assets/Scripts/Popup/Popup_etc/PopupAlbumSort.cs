/*
 * Lets the player pick one of ten album sort orders. Start tints the button of the stored choice.
 * Each OnClickSortN passes its index, 0 to 9, to CheckSortEnable. Choosing the current order only
 * closes the popup. A new order is stored and saved, then the album is re-sorted, showPopupNum is
 * set to 110, and the popup state is cleared.
 */
using UnityEngine;

public class PopupAlbumSort : MonoBehaviour {

	public GameObject[] currMark;

	// Use this for initialization
	void Start () {
		// The stored sort index picks the highlighted button, so currMark needs an entry for every
		// index that can be saved.
		currMark[MonoSingleton<NetServiceMgr>.instance.albumSortDat].GetComponent<UIButton>().defaultColor = new Color(235/255.0f, 135/255.0f, 128/255.0f);
	}
	
	public void OnClickSort1 () {
		if (CheckSortEnable(0) == false) {
			ClrClose();
			return;
		}
		EndCardSort();
	}
	
	public void OnClickSort2 () {
		if (CheckSortEnable(1) == false) {
			ClrClose();
			return;
		}
		EndCardSort();
	}
	
	public void OnClickSort3 () {
		if (CheckSortEnable(2) == false) {
			ClrClose();
			return;
		}
		EndCardSort();
	}
	
	public void OnClickSort4 () {
		if (CheckSortEnable(3) == false) {
			ClrClose();
			return;
		}
		EndCardSort();
	}
	
	public void OnClickSort5 () {
		if (CheckSortEnable(4) == false) {
			ClrClose();
			return;
		}
		EndCardSort();
	}
	
	public void OnClickSort6 () {
		if (CheckSortEnable(5) == false) {
			ClrClose();
			return;
		}
		EndCardSort();
	}
		
	public void OnClickSort7 () {
		if (CheckSortEnable(6) == false) {
			ClrClose();
			return;
		}
		EndCardSort();
	}
	
	public void OnClickSort8 () {
		if (CheckSortEnable(7) == false) {
			ClrClose();
			return;
		}
		EndCardSort();
	}	
	
	public void OnClickSort9 () {
		if (CheckSortEnable(8) == false) {
			ClrClose();
			return;
		}
		EndCardSort();
	}
	
	public void OnClickSort10 () {
		if (CheckSortEnable(9) == false) {
			ClrClose();
			return;
		}
		EndCardSort();
	}
	
	/// <summary>
	/// The value is stored and saved before returning true, so SortCharaAlbum in EndCardSort
	/// already sees the new order.
	/// </summary>
	bool CheckSortEnable (int mNum) {
		if (MonoSingleton<NetServiceMgr>.instance.albumSortDat == mNum) return false;
		
		MonoSingleton<NetServiceMgr>.instance.albumSortDat = mNum;
		MonoSingleton<NetServiceMgr>.instance.SaveAlbumSort();
		return true;
	}
	
	void EndCardSort () {
		MonoSingleton<NetServiceMgr>.instance.SortCharaAlbum ();
		
		MonoSingleton<NetServiceMgr>.instance.showPopupNum = 110;
		ClrClose();
	}
	
	/// <summary>
	/// Also used when the choice is unchanged, so that case closes without sorting.
	/// </summary>
	public void ClrClose () {
		MonoSingleton<PopupWinManager>.instance.popupNum = POPUP_NUMBER.NONE;
	}
}
