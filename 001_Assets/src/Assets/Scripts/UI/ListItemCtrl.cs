/*
 * Drives a paged list of pooled row objects under an NGUI UITable, choosing the row prefab and the
 * NetServiceMgr data array from the current ListTypeStatus value. Init runs setup in a fixed
 * order: find the status component and child widgets, pick the prefab name, rebuild the pool only
 * if that prefab changed, compute the last page index, then show and index the rows for the
 * current page. RefreshListItem and the page buttons reuse the later steps. They share nPageNow,
 * nPageMax and nCurrLength, from which the button and label state are derived.
 */
using UnityEngine;

public class ListItemCtrl : MonoBehaviour {

	private UITable				mUITable;
	private UIPanel				mUIPanel;
	private UILabel				lblpage;
	private GameObject			objButtonLeft;
	private GameObject			objButtonRight;
	private GameObject			addObj;
	private GameObject[]		objItemsPool;
	private string				resourcePath;
	private string		 		targetItem;
	private int					nColCount;
	/// <summary>
	/// Public, but Start overwrites it with 10; it is both the pool size and the number of rows per
	/// page.
	/// </summary>
	public int					nItemCount;
	/// <summary>
	/// nPageNow and nPageMax are zero-based, so nPageMax is the index of the last page, not a page
	/// count.
	/// </summary>
	private int					nPageNow;
	private int					nPageMax;
	private int					nCurrLength;

	public ListTypeStatus		scrListStatus;
	public GameObject           sysDatMgr;
	private Vector3				mVec3Table;


	void Start () {
		resourcePath		= "ScrollItemPrefab/";
		nPageNow			= 0;
		nPageMax			= 0;
		nCurrLength			= 0;

		nColCount = 1;
		nItemCount = 10;

		// GameObject.Find returns null when no object has this name, and the GetComponent call on
		// the next line would then throw.
		sysDatMgr           = GameObject.Find("_SystemDataMgr");
		scrListStatus       = sysDatMgr.GetComponent<ListTypeStatus>();

		Init ();
	}

	/// <summary>
	/// Order matters: SetPrefabToList needs mUITable and targetItem, and SetListItemContents needs
	/// the pool and a nPageNow already clamped by SetMaxPageNum.
	/// </summary>
	void Init () {
		InitListStatusobject ();
		InitBaseObject ();
		targetItem	= GetListItemName ();
		SetPrefabToList ();
		SetMaxPageNum ();
		SetListItemContents ();
	}

	void InitListStatusobject() {
		if (sysDatMgr == null) {
			sysDatMgr			= GameObject.Find ("_SystemDataMgr");
		}
		if (scrListStatus == null) {
			scrListStatus		= sysDatMgr.GetComponent<ListTypeStatus> ();
		}
	}

	void InitBaseObject () {
		if (mUITable == null) {
			mUITable		= GetComponentInChildren<UITable>();
		}
		if (mUIPanel == null) {
			mUIPanel		= GetComponentInChildren<UIPanel>();
		}
		if (lblpage == null) {
			lblpage			= GetComponentInChildren<UILabel>();
		}

		// Buttons are told apart by the sign of their local x. A button at x exactly 0 is ignored,
		// and if several buttons sit on one side, the last one found wins.
		if (objButtonLeft == null || objButtonRight == null) {
			UIButton[] btnScroll = GetComponentsInChildren<UIButton>();
			for (int i=0;i<btnScroll.Length;i+=1) {
				if (btnScroll[i].transform.localPosition.x < 0f) {
					objButtonLeft = btnScroll[i].gameObject;
				} else if (btnScroll[i].transform.localPosition.x > 0f) {
					objButtonRight = btnScroll[i].gameObject;
				}
			}
		}

		if (objItemsPool == null) {
			objItemsPool	= new GameObject[nItemCount];
		}
	}

	/// <summary>
	/// The four gift types share one row prefab; a status with no case here returns string.Empty.
	/// </summary>
	string GetListItemName () {
		string name = string.Empty;

		switch (scrListStatus.GetListStatus ()) {
		case ListType.GuildList:
			name = "GuildListItem";
			break;
		case ListType.GuildMemberList:
			name = "GuildMemberItem";
			break;
		case ListType.GuildChatList:
			name = "BoardTextItem";
			break;
		case ListType.GiftListCharacter:
		case ListType.GiftListItem:
		case ListType.GiftListMaterial:
		case ListType.GiftListEtcItem:
			name = "GiftListItem";
			break;
		case ListType.MailList:
			name = "MailListItem";
			break;
		case ListType.RankPVPList:
			name = "PVPRankItem";
			break;
		}
		return name;
	}

	void SetPrefabToList () {
		resourcePath = "ScrollItemPrefab/" + targetItem;
		// A loaded asset's name is its file name, so addObj.name matches targetItem after a load.
		// The pool is rebuilt only when the list type needs a different prefab, so switching
		// between gift types keeps the existing rows.
		if (null == addObj || !addObj.name.Equals(targetItem)) {
			ResetPrefabByStatus();

			addObj		= Resources.Load (resourcePath) as GameObject;
			objItemsPool	= new GameObject[nItemCount];
		} else {
			return;
		}

		// Clones are parented to the table with unit scale and named after their slot, "0" to "9"
		// for ten rows; Reposition lays the table out again after each one.
		for (int i=0;i<nItemCount;i+=1) {
			GameObject scrollItems	= (GameObject) Instantiate (addObj);
			scrollItems.transform.parent 		= mUITable.transform;
			scrollItems.transform.localScale	= new Vector3 (1f, 1f, 1f);
			scrollItems.name				= i.ToString ();

			objItemsPool[i] = scrollItems;

			mUITable.Reposition ();
		}
	}

	void ResetPrefabByStatus () {
		// The result includes the table's own transform, so that entry is skipped by name; every
		// other descendant is destroyed, and Unity carries out Destroy at the end of the frame.
		Transform[] childTrans = mUITable.GetComponentsInChildren<Transform>();
		
		if (childTrans.Length > 0) {
			for (int i=0; i < childTrans.Length; i+=1) {
				if (childTrans[i].name != mUITable.name) {
					Destroy (childTrans[i].gameObject);
				}
			}
		}
		objItemsPool = null;
	}

	void SetListItemContents () {
		int tmpVal	= 0;
		for (int i=0;i<nItemCount;i+=1) {
			// Slot i on page p shows data index p*nItemCount+i; with ten rows, page 2 slot 3 shows
			// index 23. Rows past the end of the data are deactivated rather than removed.
			tmpVal		= (nPageNow * nItemCount)+i;   

			if (IsSetListItemContents (tmpVal)) {
				objItemsPool[i].SetActive (true);
				objItemsPool[i].GetComponent <ListItemParent>().SetIndex (tmpVal);
			} else {
				objItemsPool[i].SetActive (false);
			}
			mUITable.Reposition ();
		}
	}

	void SetMaxPageNum () {
		nPageMax		= 0;
		nCurrLength		= 0;
		InitListStatusobject ();
		// nCurrLength stays 0 when the matching array is null or the status has no case.
		switch (scrListStatus.GetListStatus ()) {
		case ListType.GuildList:
			if (MonoSingleton<NetServiceMgr>.instance.guildInf != null) {
				nCurrLength = MonoSingleton<NetServiceMgr>.instance.guildInf.Length;
			}
			break;
		case ListType.GuildMemberList:
			if (MonoSingleton<NetServiceMgr>.instance.guildUser != null) {
				nCurrLength = MonoSingleton<NetServiceMgr>.instance.guildUser.Length;
			}
			break;
		case ListType.GuildChatList:	// len / 10
			if (MonoSingleton<NetServiceMgr>.instance.guildBoardList != null) {
				nCurrLength = MonoSingleton<NetServiceMgr>.instance.guildBoardList.Length;
				nPageMax		= nCurrLength / nItemCount;
			}
			break;
		case ListType.GiftListCharacter:
			if (MonoSingleton<NetServiceMgr>.instance.cardGift != null) {
				nCurrLength = MonoSingleton<NetServiceMgr>.instance.cardGift.Length;
			}
			break;
		case ListType.GiftListItem:
			if (MonoSingleton<NetServiceMgr>.instance.itemGift != null) {
				nCurrLength = MonoSingleton<NetServiceMgr>.instance.itemGift.Length;
			}
			break;
		case ListType.GiftListMaterial:
			if (MonoSingleton<NetServiceMgr>.instance.exMaterialGift != null) {
				nCurrLength = MonoSingleton<NetServiceMgr>.instance.exMaterialGift.Length;
			}
			break;
		case ListType.GiftListEtcItem:
			if (MonoSingleton<NetServiceMgr>.instance.goldGift != null) {
				nCurrLength = MonoSingleton<NetServiceMgr>.instance.goldGift.Length;
			}
			break;
		case ListType.MailList:
			if (MonoSingleton<NetServiceMgr>.instance.mailList != null) {
				nCurrLength = MonoSingleton<NetServiceMgr>.instance.mailList.Length;
			}
			break;
		case ListType.RankPVPList:
			if (MonoSingleton<NetServiceMgr>.instance.pvpRanking != null) {
				nCurrLength = MonoSingleton<NetServiceMgr>.instance.pvpRanking.Length;
			}
			break;
		}

		// With ten rows per page, 25 entries give 25/10 = 2, so the last page index is 2 and the
		// label reads "1 / 3". 20 entries also give 2, but the exact-multiple check below lowers
		// it to 1 so no empty page appears. 0 entries give 0.
		if (nCurrLength == 0) {
			nPageMax		= 0;
		} else if (nItemCount > 0) {
			nPageMax		= nCurrLength/nItemCount;
		} else {
			nPageMax		= 1;
		}

		if (nItemCount > 0) {
			if (nCurrLength > 0 && (nCurrLength%nItemCount) == 0) {
				nPageMax--;
			}
			// Clamps the current page when the data shrank, for example from page 3 down to a new
			// last index of 1.
			if (nPageNow > nPageMax) {
                nPageNow = nPageMax;
			} 
		} else {
			lblpage.text = "なし";
		}
		
		
		CheckButtonObjectActive ();
	}
	
	void CheckButtonObjectActive () {
		// Each branch toggles a button only when its state differs: no left button on the first
		// page, no right button on the last page, and both hidden when there is only one page.
		if (nPageNow == 0 && nPageMax == 0) {
			if (objButtonLeft.activeSelf) objButtonLeft.SetActive (false);
			if (objButtonRight.activeSelf) objButtonRight.SetActive (false);
		} else if (nPageNow <= 0 && nPageMax > 0) {
			if (objButtonLeft.activeSelf) objButtonLeft.SetActive (false);
			if (!objButtonRight.activeSelf) objButtonRight.SetActive (true);
		} else if (nPageNow > 0 && nPageNow == nPageMax) {
			if (!objButtonLeft.activeSelf) objButtonLeft.SetActive (true);
			if (objButtonRight.activeSelf) objButtonRight.SetActive (false);
		} else if (nPageNow > 0 && nPageNow < nPageMax) {
			if (!objButtonLeft.activeSelf) objButtonLeft.SetActive (true);
			if (!objButtonRight.activeSelf) objButtonRight.SetActive (true);
        }
		
		// The label is 1-based, so nPageNow 0 with nPageMax 2 reads "1 / 3"; an empty list
		// replaces it with なし.
		lblpage.text = (nPageNow+1).ToString() + " / " + (nPageMax+1).ToString ();
		if (nCurrLength == 0) {
			lblpage.text = "なし";
        }
	}
	
	/// <summary>
	/// Returns true only for the gift types and mail, and only when val is a valid index into that
	/// type's array; every other list type returns false.
	/// </summary>
	bool IsSetListItemContents (int val) {
		bool ret = false;

		switch (scrListStatus.GetListStatus ()) {
		case ListType.GuildList:
			break;
		case ListType.GuildMemberList:
			break;
		case ListType.GuildChatList:
			break;
		case ListType.GiftListCharacter:
			if (MonoSingleton<NetServiceMgr>.instance.cardGift != null 
			    && val < MonoSingleton<NetServiceMgr>.instance.cardGift.Length) {
				ret = true;
			}
			break;
		case ListType.GiftListItem:
			if (MonoSingleton<NetServiceMgr>.instance.itemGift != null 
			    && val < MonoSingleton<NetServiceMgr>.instance.itemGift.Length) {
				ret = true;
			}
			break;
		case ListType.GiftListMaterial:
			if (MonoSingleton<NetServiceMgr>.instance.exMaterialGift != null 
			    && val < MonoSingleton<NetServiceMgr>.instance.exMaterialGift.Length) {
				ret = true;
			}
			break;
		case ListType.GiftListEtcItem:
			if (MonoSingleton<NetServiceMgr>.instance.goldGift != null 
			    && val < MonoSingleton<NetServiceMgr>.instance.goldGift.Length) {
				ret = true;
			}
			break;
		case ListType.MailList:
			if (MonoSingleton<NetServiceMgr>.instance.mailList != null
			    && val < MonoSingleton<NetServiceMgr>.instance.mailList.Length) {
				ret = true;
			}
			break;
		case ListType.RankPVPList:
			break;
		}
		return ret;
	}
	
	public void SetListItem () {
		Init ();
	}

	/// <summary>
	/// Sends a list request with a type code per status (mail 1, gifts 2 to 5), then recomputes
	/// pages and rows from whatever arrays NetServiceMgr holds at that moment. It does not rebuild
	/// the row pool, so Start or SetListItem must have filled it first.
	/// </summary>
	public void RefreshListItem () {
		// 읽어옴. 
		InitListStatusobject ();
		InitBaseObject ();
		int tmpType		= 0;

		switch (scrListStatus.GetListStatus ()) {
		case ListType.GuildList:
			break;
		case ListType.GuildMemberList:
			break;
		case ListType.GuildChatList:
			break;
		case ListType.GiftListCharacter:
			tmpType			= 2;
			MonoSingleton<NetServiceMgr>.instance.SendMailGetList (tmpType, false);
			break;
		case ListType.GiftListItem:
			tmpType			= 3;
			MonoSingleton<NetServiceMgr>.instance.SendMailGetList (tmpType, false);
			break;
		case ListType.GiftListMaterial:
			tmpType			= 4;
			MonoSingleton<NetServiceMgr>.instance.SendMailGetList (tmpType, false);
			break;
		case ListType.GiftListEtcItem:
			tmpType			= 5;
			MonoSingleton<NetServiceMgr>.instance.SendMailGetList (tmpType, false);
			break;
		case ListType.MailList:
			tmpType			= 1;
			MonoSingleton<NetServiceMgr>.instance.SendMailGetList (tmpType, false);
			break;
		case ListType.RankPVPList:
			break;
		}
		
		SetMaxPageNum ();
		SetListItemContents ();
    }
	
	
	/// <summary>
	/// Steps back one page, clamping at 0, then updates buttons, label and rows; nPageMax is not
	/// recomputed here.
	/// </summary>
	public void OnClickPageLeft () {
        nPageNow--;
        if( nPageNow <= 0 ) {
			nPageNow		= 0;
        }
        CheckButtonObjectActive ();
        SetListItemContents ();
	}
	
	/// <summary>
	/// Steps forward one page, clamping at the nPageMax from the last SetMaxPageNum call.
	/// </summary>
	public void OnClickPageRight () {
		nPageNow++;
		if (nPageNow >= nPageMax) {
			nPageNow		= nPageMax;
		}
		CheckButtonObjectActive ();
		SetListItemContents ();
	}
}
