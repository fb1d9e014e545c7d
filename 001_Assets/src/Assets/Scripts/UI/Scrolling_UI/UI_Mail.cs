/*
 * Runs the mail screen, where MainMenuManager.subMenuPageNum[0] picks the tab: 0 for all mail, 1
 * for system, 2 for guild and 3 for personal. The tab handlers first build that tab's filtered
 * array in NetServiceMgr with SetMailList, then set the page number. SetInvenList then highlights
 * the tab sprite and rebuilds the list panel. LateUpdate waits for the mail-delete response,
 * removes the selected mail by its slot, filters the current tab again and either redraws or shows
 * the no-mail popup. Leaving the screen drops the filtered arrays and sets the page number to -1.
 */
using UnityEngine;
using System.Collections;

public class UI_Mail : MonoBehaviour
{
	public	Camera		thisCam;
	/// <summary>
	/// Expects four sprites, indexed the same way as the page number.
	/// </summary>
	public	UISprite[]	tabBtnSpr;
	public	GameObject	listPanel;
	public	UIScrollBar	scrollBar;

	void Awake()
	{
		// Done in Awake so the camera is adjusted before Start builds the list.
		CameraMgr.UpdateResolution(thisCam);
	}

	void Start()
	{
		// Uses whatever page number was set before the screen opened.
		SetInvenList();
	}

	void SetInvenList()
	{
		// Only pages 0 to 3 change the sprites; any other value, such as -1, leaves them as they
		// are.
		if(MonoSingleton<MainMenuManager>.instance.subMenuPageNum[0] == 0)
		{
			tabBtnSpr[0].spriteName = "tab01_focus";
			tabBtnSpr[1].spriteName = "tab02_normal";
			tabBtnSpr[2].spriteName = "tab03_normal";
			tabBtnSpr[3].spriteName = "tab04_normal";
		}
		else if(MonoSingleton<MainMenuManager>.instance.subMenuPageNum[0] == 1)
		{
			tabBtnSpr[0].spriteName = "tab01_normal";
			tabBtnSpr[1].spriteName = "tab02_focus";
			tabBtnSpr[2].spriteName = "tab03_normal";
			tabBtnSpr[3].spriteName = "tab04_normal";
		}
		else if(MonoSingleton<MainMenuManager>.instance.subMenuPageNum[0] == 2)
		{
			tabBtnSpr[0].spriteName = "tab01_normal";
			tabBtnSpr[1].spriteName = "tab02_normal";
			tabBtnSpr[2].spriteName = "tab03_focus";
			tabBtnSpr[3].spriteName = "tab04_normal";
		}
		else if(MonoSingleton<MainMenuManager>.instance.subMenuPageNum[0] == 3)
		{
			tabBtnSpr[0].spriteName = "tab01_normal";
			tabBtnSpr[1].spriteName = "tab02_normal";
			tabBtnSpr[2].spriteName = "tab03_normal";
			tabBtnSpr[3].spriteName = "tab04_focus";
		}

		// On first display the panel is only activated. When it is already visible, its rows are
		// destroyed, the populator is initialised again, and the layout reset is pushed to the
		// next frame through ResetList.
		if(!listPanel.activeSelf)
		{
			listPanel.SetActive(true);
		}
		else
		{
			MonoSingleton<CommonFunction>.instance.DestoryAllChild(listPanel);
			listPanel.GetComponent<InfiniteListPopulator>().InitList();
			StartCoroutine(ResetList(0));
		}

		if(MonoSingleton<NetServiceMgr>.instance.findNewMail)
		{
			MonoSingleton<SysDataMgr>.instance.CommVoice("057", false);
			MonoSingleton<NetServiceMgr>.instance.findNewMail = false;
		}
	}

	IEnumerator ResetList(byte mType)
	{
		// Waits one frame because Unity destroys objects at the end of a frame, so Reposition runs
		// only after the old rows are gone and the new ones exist.
		yield return null;
		
		listPanel.GetComponent<UITable>().Reposition();
		listPanel.GetComponent<UIScrollView>().ResetPosition();
		scrollBar.value = 0;
		listPanel.transform.localPosition = new Vector3(-234, 174, 0); // 스코롤바 트위닝 때문에 ResetPosition() / 스코롤바의 시작 위치를 타이틀리스트로 복귀 x = -234 시작값
	}
	
	void SetMailList(int mType)
	{
		int cnt = 0;
		int tmpCnt = 0;

		// Compacts mailList in place: with mailListCount 5 and two expired mails, tmpCnt ends at
		// 3, the count becomes 3 and indexes 0 to 2 receive the live mails in their original
		// order.
		if(mType == 0)
		{
			// 메일 유효기간 체크해서 리스트에 최신화
			System.DateTime eDate = new System.DateTime();
			CSMail[] tempMail = new CSMail[MonoSingleton<NetServiceMgr>.instance.mailListCount];
			for(cnt = 0; cnt < MonoSingleton<NetServiceMgr>.instance.mailListCount; cnt++)
			{
				eDate = MonoSingleton<NetServiceMgr>.instance.GetChangeDateTime(MonoSingleton<NetServiceMgr>.instance.mailList[cnt].eDate);
				if(eDate > MonoSingleton<NetServiceMgr>.instance.GetCurrUtcNow())
				{ // 유효기간 살아있으면 temp에 복사
					tempMail[tmpCnt] = new CSMail();
					tempMail[tmpCnt] = MonoSingleton<NetServiceMgr>.instance.mailList[cnt];
					tmpCnt++;
				}
			}
			// If nothing has expired, the list and its count are left untouched.
			if(tmpCnt == MonoSingleton<NetServiceMgr>.instance.mailListCount) // 최신화 조건 없음
			{
				tempMail = null;
				return;
			}
			
			// Entries from the new count onward keep their old references; only the count marks
			// where the list ends.
			MonoSingleton<NetServiceMgr>.instance.mailListCount = tmpCnt;
			for(cnt = 0; cnt < MonoSingleton<NetServiceMgr>.instance.mailListCount; cnt++)
			{
				MonoSingleton<NetServiceMgr>.instance.mailList[cnt] = tempMail[cnt];
			}
		}
		else if(mType == 1) // 시스템
		{
			// Sized to the full mail count, but only the first tmpCnt slots are filled. The
			// matching count field gives the valid length, and rebuilding the array on each call
			// keeps deletions visible.
			MonoSingleton<NetServiceMgr>.instance.systemMail = new CSMail[MonoSingleton<NetServiceMgr>.instance.mailListCount];
			for(cnt = 0; cnt < MonoSingleton<NetServiceMgr>.instance.mailListCount; cnt++)
			{
				if(MonoSingleton<NetServiceMgr>.instance.mailList[cnt].mType == 1)
				{
					MonoSingleton<NetServiceMgr>.instance.systemMail[tmpCnt] = new CSMail();
					MonoSingleton<NetServiceMgr>.instance.systemMail[tmpCnt] = MonoSingleton<NetServiceMgr>.instance.mailList[cnt];
					tmpCnt++;
				}
			}
			MonoSingleton<NetServiceMgr>.instance.systemMailCnt = tmpCnt;
		}
		else if(mType == 2) // 길드
		{
			MonoSingleton<NetServiceMgr>.instance.guildMail = new CSMail[MonoSingleton<NetServiceMgr>.instance.mailListCount];
			for(cnt = 0; cnt < MonoSingleton<NetServiceMgr>.instance.mailListCount; cnt++)
			{
				if(MonoSingleton<NetServiceMgr>.instance.mailList[cnt].mType == 2)
				{
					MonoSingleton<NetServiceMgr>.instance.guildMail[tmpCnt] = new CSMail();
					MonoSingleton<NetServiceMgr>.instance.guildMail[tmpCnt] = MonoSingleton<NetServiceMgr>.instance.mailList[cnt];
					tmpCnt++;
				}
			}
			MonoSingleton<NetServiceMgr>.instance.guildMailCnt = tmpCnt;
		}
		else if(mType == 3) // 개인
		{
			MonoSingleton<NetServiceMgr>.instance.personMail = new CSMail[MonoSingleton<NetServiceMgr>.instance.mailListCount];
			for(cnt = 0; cnt < MonoSingleton<NetServiceMgr>.instance.mailListCount; cnt++)
			{
				if(MonoSingleton<NetServiceMgr>.instance.mailList[cnt].mType == 3)
				{
					MonoSingleton<NetServiceMgr>.instance.personMail[tmpCnt] = new CSMail();
					MonoSingleton<NetServiceMgr>.instance.personMail[tmpCnt] = MonoSingleton<NetServiceMgr>.instance.mailList[cnt];
					tmpCnt++;
				}
			}
			MonoSingleton<NetServiceMgr>.instance.personMailCnt = tmpCnt;
		}
		
	}

	public void OnClickAll()
	{
		// Ignored while a popup is open or when this tab is already shown.
		if(MonoSingleton<PopupWinManager>.instance.GetPopupSet() || MonoSingleton<MainMenuManager>.instance.subMenuPageNum[0] == 0)
			return;
		
		// The all tab builds no filtered array and shows mailList directly.
		MonoSingleton<MainMenuManager>.instance.subMenuPageNum[0] = 0;
		SetInvenList();
	}
	public void OnClickSystem()
	{
		if(MonoSingleton<PopupWinManager>.instance.GetPopupSet() || MonoSingleton<MainMenuManager>.instance.subMenuPageNum[0] == 1)
			return;
		
		SetMailList(1);
		// For an empty tab a popup is shown and the page number stays the same, so the previous
		// tab remains displayed.
		if(MonoSingleton<NetServiceMgr>.instance.systemMailCnt == 0)
		{
			MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.NO_MAIL, POPUP_TYPE.TOUCH, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU, string.Empty, "NO_MAIL", true);
			return;
		}
		
		MonoSingleton<MainMenuManager>.instance.subMenuPageNum[0] = 1;
		SetInvenList();
	}
	public void OnClickGuild()
	{
		if(MonoSingleton<PopupWinManager>.instance.GetPopupSet() || MonoSingleton<MainMenuManager>.instance.subMenuPageNum[0] == 2)
			return;
		
		SetMailList(2);
		if(MonoSingleton<NetServiceMgr>.instance.guildMailCnt == 0)
		{
			MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.NO_MAIL, POPUP_TYPE.TOUCH, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU, string.Empty, "NO_MAIL", true);
			return;
		}
		
		MonoSingleton<MainMenuManager>.instance.subMenuPageNum[0] = 2;
		SetInvenList();
	}
	public void OnClickMy()
	{
		if(MonoSingleton<PopupWinManager>.instance.GetPopupSet() || MonoSingleton<MainMenuManager>.instance.subMenuPageNum[0] == 3)
			return;
		
		SetMailList(3);
		if(MonoSingleton<NetServiceMgr>.instance.personMailCnt == 0)
		{
			MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.NO_MAIL, POPUP_TYPE.TOUCH, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU, string.Empty, "NO_MAIL", true);
			return;
		}
		
		MonoSingleton<MainMenuManager>.instance.subMenuPageNum[0] = 3;
		SetInvenList();
	}

	public void OnClickBackSubMenu()
	{
		if(MonoSingleton<PopupWinManager>.instance.GetPopupSet())
		{
			return;
		}

		// These arrays are rebuilt the next time a tab is clicked, so dropping them here is all
		// the cleanup they need.
		MonoSingleton<NetServiceMgr>.instance.systemMail = null;
		MonoSingleton<NetServiceMgr>.instance.guildMail = null;
		MonoSingleton<NetServiceMgr>.instance.personMail = null;
		MonoSingleton<MainMenuManager>.instance.ChangeMenuState(MAIN_MENU.MAIL, MAIN_MENU.COMMAND_CENTER, false, true);
		MonoSingleton<MainMenuManager>.instance.mainMenuRootObj.GetComponent<UI_MainMenu>().OnClickBackSubMenu();
		// With -1, none of SetInvenList's tab branches match.
		MonoSingleton<MainMenuManager>.instance.subMenuPageNum[0] = -1;
	}

	void LateUpdate()
	{
		int sltIndex = 0;
		int tmpCnt = 0;

		// Polled every frame, because the network layer reports the last response only through
		// currProtocol.
		if(MonoSingleton<NetServiceMgr>.instance.currProtocol == "C_MAIL_DELL_RET")
		{ // 3. Delete Mail Packet Response
			// Acts only when showPopupNum is 10 and resets it to 0 at once, so each response is
			// handled a single time even if currProtocol still holds the same value on later
			// frames.
			if(MonoSingleton<NetServiceMgr>.instance.showPopupNum == 10)
			{
				MonoSingleton<NetServiceMgr>.instance.showPopupNum = 0;
				
				// 메일 어레이 슬롯 번호
				if(MonoSingleton<MainMenuManager>.instance.subMenuPageNum[0] == 0)
				{
					// selectIndex points into the array of the tab on screen, so the slot must be
					// read from that same array; DeleteMail takes the slot, not the index.
					sltIndex = MonoSingleton<NetServiceMgr>.instance.mailList[MonoSingleton<PopupWinManager>.instance.selectIndex].slot;
				}
				else if(MonoSingleton<MainMenuManager>.instance.subMenuPageNum[0] == 1)
				{
					sltIndex = MonoSingleton<NetServiceMgr>.instance.systemMail[MonoSingleton<PopupWinManager>.instance.selectIndex].slot;
				}
				else if(MonoSingleton<MainMenuManager>.instance.subMenuPageNum[0] == 2)
				{
					sltIndex = MonoSingleton<NetServiceMgr>.instance.guildMail[MonoSingleton<PopupWinManager>.instance.selectIndex].slot;
				}
				else
				{
					sltIndex = MonoSingleton<NetServiceMgr>.instance.personMail[MonoSingleton<PopupWinManager>.instance.selectIndex].slot;
				}
				
				// 메일 어레이 슬롯 브레이크
				MonoSingleton<NetServiceMgr>.instance.DeleteMail(sltIndex);
				
				// 리스트 최신화
				SetMailList(MonoSingleton<MainMenuManager>.instance.subMenuPageNum[0]);
				
				// 리스트 카운트
				if(MonoSingleton<MainMenuManager>.instance.subMenuPageNum[0] == 0)
				{
					tmpCnt = MonoSingleton<NetServiceMgr>.instance.mailListCount;
				}
				else if(MonoSingleton<MainMenuManager>.instance.subMenuPageNum[0] == 1)
				{
					tmpCnt = MonoSingleton<NetServiceMgr>.instance.systemMailCnt;
				}
				else if(MonoSingleton<MainMenuManager>.instance.subMenuPageNum[0] == 2)
				{
					tmpCnt = MonoSingleton<NetServiceMgr>.instance.guildMailCnt;
				}
				else
				{
					tmpCnt = MonoSingleton<NetServiceMgr>.instance.personMailCnt;
				}
				// When the tab becomes empty, its rows are removed and the popup is shown, but the
				// page number is kept.
				if(tmpCnt == 0)
				{
					MonoSingleton<CommonFunction>.instance.DestoryAllChild(listPanel);
					MonoSingleton<PopupWinManager>.instance.SetPopupMenu(POPUP_NUMBER.NO_MAIL, POPUP_TYPE.TOUCH, 0, 0, POPUP_REQ_LOCALE.MAIN_MENU, string.Empty, "NO_MAIL", true);
					return;
				}
				
				SetInvenList();
			}
		}
	}

	void OnDestroy()
	{
		// Frees assets left without references once the screen is destroyed.
		Resources.UnloadUnusedAssets();
	}
}
