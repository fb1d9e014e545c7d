using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class EventTests
	{
		static UI_Event Events { get { return Object.FindObjectOfType<UI_Event>(); } }
		static NetServiceMgr Net { get { return MonoSingleton<NetServiceMgr>.instance; } }
		static PopupWinManager Popups { get { return MonoSingleton<PopupWinManager>.instance; } }

		// Touches until a menu's first-visit tip talk (UI_ScenarioMod) has closed.
		static void CloseTipTalk()
		{
			Engine.Run(5);
			for (int i = 0; i < 60 && Popups.popupNum == POPUP_NUMBER.INFORM_MODE; i++)
			{
				Input.SetKey(KeyCode.Mouse0, true);
				Engine.Run(3);
				Input.SetKey(KeyCode.Mouse0, false);
				Engine.Run(3);
			}
			Assert.NotEqual(POPUP_NUMBER.INFORM_MODE, Popups.popupNum);
		}

		// From the start to the events menu (bottom button 4), its tip talk closed.
		static void OpenEvents()
		{
			StartTests.LogOnToMainMenu();
			Engine.Run(30);
			for (int i = 0; i < Popups.informInfoPopupView.Length; i++) Popups.informInfoPopupView[i] = 1;	// TEMP: until the talk mode is merged
			try { Object.FindObjectOfType<UI_MainMenu>().GoPlan(); }
			catch (System.NullReferenceException) { }	// TEMP: until the main menu's navigation is merged
			CloseTipTalk();
			Assert.True(Events.mainPageObj.activeSelf);
			Assert.Equal(Net.myPVP_Rating.ToString(), Events.btnPVPRatingLbl.text);
		}

		// PvP: the record page, its tip talk closed.
		static void OpenPvp()
		{
			Events.OnClickSubMenu1();
			Assert.True(Engine.WaitUntil(() => Events.subPageObj1[0].activeSelf && Net.state != NET_STATE.SENDED, 10));
			CloseTipTalk();
		}

		static string PopupText()
		{
			Engine.Run(2);
			PopupNotice notice = Popups.popupWindowRoot.GetComponentInChildren<PopupNotice>();
			return notice != null ? notice.textLbl.text : Popups.popupWindowRoot.GetComponentInChildren<PopupYesNo>().textLbl.text;
		}

		// Closes a notice by a touch.
		static void Touch()
		{
			Input.SetKey(KeyCode.Mouse0, true);
			Engine.Run(30);
			Input.SetKey(KeyCode.Mouse0, false);
			Engine.Run(2);
		}

		[Fact]
		public void PvpRankingShowsTheServersRowsAndTheStartLoadsTheBattle()
		{
			using (new GameServer())
			{
				OpenEvents();
				OpenPvp();
				Events.OnClickPVP_Tap2();
				Assert.True(Engine.WaitUntil(() => Events.subPageObj1[1].activeSelf && Events.listPanel1.transform.childCount == 3, 10));
				PVPRankItem[] rows = Events.listPanel1.GetComponentsInChildren<PVPRankItem>();
				Engine.Run(2);
				Assert.Equal("Rival", rows[0].nameLbl.text);
				Assert.Equal("medal1", rows[0].medalSpr.spriteName);
				Assert.Equal("120", rows[2].rankLbl.text);
				Assert.Equal("Commander", Events.mynameLbl.text);

				Events.OnClickPVP_Tap1();
				Events.OnClickPVP_Start();
				Assert.True(Engine.WaitUntil(() => Application.loadedLevelName == "4.Loading", 10));
			}
			Assert.Equal("Rival", Net.oppUser.eName);
			Assert.Equal("5.GameScene", MonoSingleton<SysDataMgr>.instance.nextSceneName);
			Assert.Equal(BATTLE_MODE.PVP, MonoSingleton<SysDataMgr>.instance.battleMode);
		}
	}
}
