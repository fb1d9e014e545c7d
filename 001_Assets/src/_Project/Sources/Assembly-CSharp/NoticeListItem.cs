using UnityEngine;

// One notice in PopupGameNotice's list: the first line of the notice as its title; a click opens the whole notice.
public class NoticeListItem : MonoBehaviour
{
	public UILabel titleLbl;

	public int noticeIndex;

	public void InitContext(int mIndex)
	{
		noticeIndex = mIndex;
		string msg = MonoSingleton<NetServiceMgr>.instance.notiText[mIndex].msg ?? string.Empty;
		int end = msg.IndexOf('\n');
		if (titleLbl != null)
			titleLbl.text = end >= 0 ? msg.Substring(0, end).Trim() : msg;
	}

	public void OnClick()
	{
		PopupGameNotice popup = GetComponentInParent<PopupGameNotice>();
		if (popup != null)
			popup.ShowNotice(true, noticeIndex);
	}
}
