/*
 * Shows the selected guild member's last-activity time and lets the viewer open a grade-change
 * confirmation for that member. Edit buttons are hidden when the viewer's own guild rank may not
 * edit the member. Start reads the member at PopupWinManager.selectIndex and caches the viewer's
 * rank and the member's auth value. CheckMyEditEnable applies the same rank rules again on each
 * click, so the two must be changed together.
 */
using System;
using UnityEngine;

public class PopupEditAuth : MonoBehaviour
{
	public UILabel logTimeLbl;

	public UILabel weekServicePtLbl;

	public UIButton[] buttonSpr;

	public UILabel titleLabel;

	private GuildAuth myAuth;

	private int slot;

	private int auth;

	private void Start()
	{
		int num = 0;
		this.weekServicePtLbl.text = string.Empty;
		DateTime date;
		// The member's cTime is converted to a DateTime and compared with the service's current
		// UTC time; a time at or after now shows zero minutes.
		date = MonoSingleton<NetServiceMgr>.instance.GetChangeDateTime(MonoSingleton<NetServiceMgr>.instance.guildUser[MonoSingleton<PopupWinManager>.instance.selectIndex].cTime);
		if (MonoSingleton<NetServiceMgr>.instance.GetCurrUtcNow() > date)
		{
			TimeSpan t;
			t = MonoSingleton<NetServiceMgr>.instance.GetCurrUtcNow() - date;
			// num holds whole hours, or whole minutes when under an hour: 45 minutes gives 0
			// hours, so num becomes 45 and the minute text is used; 90 minutes gives num 1 and "1
			// 時間前".
			num = (int)t.TotalHours;
			if (num == 0)
			{
				num = (int)t.TotalMinutes;
			}
			if ((int)t.TotalHours > 0)
			{
				if (t.TotalDays < 1.0)
				{
					this.logTimeLbl.text = MonoSingleton<SysDataMgr>.instance.GetLocalText(226) + ": " + num + " 時間前";
				}
				else if (t.TotalDays >= 1.0 && t.TotalDays < 7.0)
				{
					this.logTimeLbl.text = MonoSingleton<SysDataMgr>.instance.GetLocalText(226) + ": " + (int)t.TotalDays + " 日前";
				}
				else if (t.TotalDays < 30.0)
				{
					// Whole days use integer division, so 20 days shows 2 weeks and 65 days shows
					// 2 months.
					this.logTimeLbl.text = MonoSingleton<SysDataMgr>.instance.GetLocalText(226) + ": " + (int)t.TotalDays / 7 + " 週間前";
				}
				else
				{
					this.logTimeLbl.text = MonoSingleton<SysDataMgr>.instance.GetLocalText(226) + ": " + (int)t.TotalDays / 30 + " ヶ月以上";
				}
			}
			else
			{
				this.logTimeLbl.text = MonoSingleton<SysDataMgr>.instance.GetLocalText(226) + ": " + num + " 分前";
			}
		}
		else
		{
			this.logTimeLbl.text = MonoSingleton<SysDataMgr>.instance.GetLocalText(226) + ": 0 分前";
		}
		this.myAuth = MonoSingleton<NetServiceMgr>.instance.GetMyGuildAuth(MonoSingleton<NetServiceMgr>.instance.userData.gid);
		this.slot = MonoSingleton<NetServiceMgr>.instance.guildUser[MonoSingleton<PopupWinManager>.instance.selectIndex].slot;
		this.auth = MonoSingleton<NetServiceMgr>.instance.guildUser[MonoSingleton<PopupWinManager>.instance.selectIndex].auth;
		Debug.Log("전투단 권한: " + this.auth);
		// A SUB_MASTER loses both buttons for members with auth 2 or less, a MANAGER for auth 3 or
		// less, and STAFF always loses them and gets a different title; any other rank keeps both
		// buttons.
		switch (this.myAuth)
		{
		case GuildAuth.SUB_MASTER:
			if (this.auth <= 2)
			{
				this.buttonSpr[0].gameObject.SetActive(false);
				this.buttonSpr[1].gameObject.SetActive(false);
			}
			break;
		case GuildAuth.MANAGER:
			if (this.auth <= 3)
			{
				this.buttonSpr[0].gameObject.SetActive(false);
				this.buttonSpr[1].gameObject.SetActive(false);
			}
			break;
		case GuildAuth.STAFF:
			this.buttonSpr[0].gameObject.SetActive(false);
			this.buttonSpr[1].gameObject.SetActive(false);
			this.titleLabel.text = "団員情報";
			break;
		}
	}

	/// <summary>
	/// Returns false in exactly the cases where Start hid the buttons, so the handlers stay guarded
	/// even if a hidden button is reached.
	/// </summary>
	private bool CheckMyEditEnable()
	{
		if (this.myAuth == GuildAuth.SUB_MASTER)
		{
			if (this.auth <= 2)
			{
				return false;
			}
		}
		else if (this.myAuth == GuildAuth.MANAGER)
		{
			if (this.auth <= 3)
			{
				return false;
			}
		}
		else if (this.myAuth == GuildAuth.STAFF)
		{
			return false;
		}
		return true;
	}

	public void OnClickSelectAuthEdit1()
	{
		if (!this.CheckMyEditEnable())
		{
			return;
		}
		// Setting GradeUp to true here, and to false in OnClickSelectAuthEdit2, is the only
		// difference between the two handlers; both open the same yes/no popup.
		MonoSingleton<PopupWinManager>.instance.GradeUp = true;
		MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.EDIT_GUILD_USER_GRADE, POPUP_TYPE.YES_NO, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU, string.Empty, string.Empty, true);
	}

	public void OnClickSelectAuthEdit2()
	{
		if (!this.CheckMyEditEnable())
		{
			return;
		}
		MonoSingleton<PopupWinManager>.instance.GradeUp = false;
		MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.EDIT_GUILD_USER_GRADE, POPUP_TYPE.YES_NO, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU, string.Empty, string.Empty, true);
	}

	public void OnClickSelectAuthEdit3()
	{
	}

	public void OnClickClose()
	{
		// authEditType is set before the close request is sent.
		MonoSingleton<NetServiceMgr>.instance.authEditType = 3;
		MonoSingleton<NetServiceMgr>.instance.SendGuildEditClose();
	}
}
