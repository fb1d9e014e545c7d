/*
 * Lists server notices from NetServiceMgr.notiText on Page1 and shows a single notice on Page2.
 * ShowNotice switches between the pages. Closing from Page2 returns to the list, while closing
 * from Page1 ends the popup and may save a don't-show choice. m_URL holds the link of the notice
 * last opened, for the browser button.
 */
using System;
using UnityEngine;

public class PopupGameNotice : MonoBehaviour
{
	public GameObject Page1;
	public GameObject Page2;
	public UILabel PopupTitleLabel;
	public UILabel NoticeContextLabel;
	public UIGrid NoticeTable;
	public UIScrollBar NoticeBar;
	public UIScrollBar NoticeBar2;
	public GameObject NoticeItem;
	public UISprite CheckSprite;
	public GameObject WebBrowserBtn;
	public UILabel BackBtnLabel;
	public AudioClip sourceExit;
	public AudioClip sourceSelect;
	private string m_URL = string.Empty;

	private void Start()
	{
		Page1.SetActive(true);
		Page2.SetActive(false);
		if (MonoSingleton<NetServiceMgr>.instance.notiText != null)
		{
			for (int i = 0; i < MonoSingleton<NetServiceMgr>.instance.notiText.Length; i++)
			{
				// Each copy gets its array index through InitContext. With a null notiText no
				// items are made, but the table still repositions.
				GameObject gameObject = UnityEngine.Object.Instantiate(NoticeItem);
				NoticeListItem component = gameObject.GetComponent<NoticeListItem>();
				component.InitContext(i);
				// Reparenting keeps the world transform, so localScale is reset to 1 afterwards to
				// take on the table's scale.
				gameObject.gameObject.transform.parent = NoticeTable.transform;
				gameObject.gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
			}
		}
		NoticeTable.Reposition();
		NoticeBar.value = 0f;
		CheckSprite.gameObject.SetActive(false);
	}

	private void Update()
	{

	}

	/// <summary>
	/// NotiNum must be a valid notiText index when willShow is true. The default -1 fits only the
	/// return to the list.
	/// </summary>
	public void ShowNotice(bool willShow, int NotiNum = -1)
	{
		if (willShow)
		{
			NGUITools.PlaySound(sourceSelect);
			Page2.SetActive(true);
			Page1.SetActive(false);
			PopupTitleLabel.text = MonoSingleton<SysDataMgr>.instance.GetLocalText(359);
			NoticeContextLabel.text = MonoSingleton<NetServiceMgr>.instance.notiText[NotiNum].msg;
			// Height is the text length rounded up to the next multiple of 20. For 45 characters,
			// (2+1)*20 = 60. For 40 characters, (2+1)*20 is also 60.
			int num = (NoticeContextLabel.text.Length / 20 + 1) * 20;
			NoticeContextLabel.height = num;
			NoticeContextLabel.GetComponent<BoxCollider>().size = new Vector3(410f, (float)num, 0f);
			// With this center the 410-wide box spans x 0 to 410 and y 0 to -height in local
			// space.
			NoticeContextLabel.GetComponent<BoxCollider>().center = new Vector3(205f, (float)(-num / 2), 0f);
			this.m_URL = MonoSingleton<NetServiceMgr>.instance.notiText[NotiNum].web;
			// An empty web field hides the browser button.
			if (this.m_URL.Length == 0)
			{
				WebBrowserBtn.SetActive(false);
			}
			else
			{
				WebBrowserBtn.SetActive(true);
			}
			NoticeBar2.value = 0f;
			BackBtnLabel.text = MonoSingleton<SysDataMgr>.instance.GetLocalText(53);
		}
		else
		{
			Page2.SetActive(false);
			Page1.SetActive(true);
			PopupTitleLabel.text = MonoSingleton<SysDataMgr>.instance.GetLocalText(359);
            BackBtnLabel.text = MonoSingleton<SysDataMgr>.instance.GetLocalText(140);
		}
	}

	public void OnClickBrowserBtn()
	{
		NGUITools.PlaySound(sourceSelect);
		Application.OpenURL(this.m_URL);
	}

	public void OnClickCheckBox()
	{
		NGUITools.PlaySound(sourceSelect);
		if (CheckSprite.gameObject.activeSelf)
		{
			CheckSprite.gameObject.SetActive(false);
		}
		else
		{
			CheckSprite.gameObject.SetActive(true);
		}
	}

	public void OnClickClosed()
	{
		NGUITools.PlaySound(sourceExit);
		if (Page1.activeSelf)
		{
			// Closing in the title scene also requests the user's VIP info.
			if (Application.loadedLevelName == "2.Title")
			{
				MonoSingleton<NetServiceMgr>.instance.SendGetUserVipInfo();
			}
			// A ticked box stores isShowNoti and today's weekday as 0 (Sunday) to 6.
			if (CheckSprite.gameObject.activeSelf)
			{
				PlayerPrefs.SetInt("isShowNoti", 1);
				PlayerPrefs.SetInt("CheckTime", (int)DateTime.Today.DayOfWeek);
			}
			MonoSingleton<PopupWinManager>.instance.popupNum = POPUP_NUMBER.NONE;
		}
		else if (Page2.activeSelf)
		{
			ShowNotice(false, -1);
		}
	}
}
