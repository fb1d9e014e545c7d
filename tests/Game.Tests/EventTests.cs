using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class EventTests
	{
		static UI_Event Events { get { return Object.FindObjectOfType<UI_Event>(); } }
		static NetServiceMgr Net { get { return MonoSingleton<NetServiceMgr>.instance; } }
		static PopupWinManager Popups { get { return MonoSingleton<PopupWinManager>.instance; } }

		// From the start to the events menu (bottom button 4).
		static void OpenEvents()
		{
			MainMenuTests.ToCommandCenter();
			Object.FindObjectOfType<UI_MainMenu>().GoPlan();
			MainMenuTests.Settle();
			Assert.True(Events.mainPageObj.activeSelf);
			Assert.Equal(Net.myPVP_Rating.ToString(), Events.btnPVPRatingLbl.text);
		}

		// PvP: the record page.
		static void OpenPvp()
		{
			Events.OnClickSubMenu1();
			Assert.True(Engine.WaitUntil(() => Events.subPageObj1[0].activeSelf, 10));
			MainMenuTests.Settle();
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
