/*
 * Shows the text of one mail and lets the user delete it or close the popup. Start reads
 * PopupWinManager.selectIndex and the first entry of MainMenuManager.subMenuPageNum to pick a mail
 * list in NetServiceMgr. It then copies that entry's message into the label and keeps its slot
 * number for the delete request.
 */
using UnityEngine;

public class PopupMail : MonoBehaviour
{
	
	public UILabel contextLbl;
	public GameObject writeBtnObj; // 쪽지 작성 버튼 오브젝트
	
	// 쪽지 번호
	private int mSlot;
	
	/// <summary>
	/// subMenuPageNum[0] picks the list: 0 reads mailList, 1 reads systemMail, 2 reads guildMail,
	/// and any other value reads personMail. selectIndex must be a valid index into the chosen
	/// list.
	/// </summary>
	void Start () 
	{
		int sIdx = MonoSingleton<PopupWinManager>.instance.selectIndex;
		string msg = null;
		
		if( MonoSingleton<MainMenuManager>.instance.subMenuPageNum[0] == 0 )
		{	//받은 우편 0(defalut)
			msg = MonoSingleton<NetServiceMgr>.instance.mailList[sIdx].msg;
			mSlot = MonoSingleton<NetServiceMgr>.instance.mailList[sIdx].slot;
		}
		else if( MonoSingleton<MainMenuManager>.instance.subMenuPageNum[0] == 1 )
		{	//시스템 공지사항 1
			msg = MonoSingleton<NetServiceMgr>.instance.systemMail[sIdx].msg;
			mSlot = MonoSingleton<NetServiceMgr>.instance.systemMail[sIdx].slot;
		}
		else if( MonoSingleton<MainMenuManager>.instance.subMenuPageNum[0] == 2 )
		{	//길드쪽지2
			msg = MonoSingleton<NetServiceMgr>.instance.guildMail[sIdx].msg;
			mSlot = MonoSingleton<NetServiceMgr>.instance.guildMail[sIdx].slot;
		}
		else
		{	//쪽지작성
			msg = MonoSingleton<NetServiceMgr>.instance.personMail[sIdx].msg;
			mSlot = MonoSingleton<NetServiceMgr>.instance.personMail[sIdx].slot;
		}
		
		// Only tab 3 shows the write button. A tab value such as 4 still reads personMail, but the
		// button stays as it is in the prefab.
		if( MonoSingleton<MainMenuManager>.instance.subMenuPageNum[0] == 3 )
		{	// 쪽지 작성 - 삭제 버튼이 아니라 작성 버튼으로 해야 함
			writeBtnObj.SetActive(true);
		}
		
		contextLbl.text = msg;
	}
	
	/// <summary>
	/// Closes the popup first, then sends the delete request for the slot saved in Start.
	/// </summary>
	public void OnClickDelete()
	{	//삭제
        MonoSingleton<PopupWinManager>.instance.popupNum = POPUP_NUMBER.NONE;
		MonoSingleton<NetServiceMgr>.instance.SendMailDelete(1,1,mSlot);		
	}
	
	public void OnClickWrite()
	{	//쪽지 작성
	}
	
	public void OnClickClose()
	{
		MonoSingleton<PopupWinManager>.instance.popupNum = POPUP_NUMBER.NONE;	
	}
}
