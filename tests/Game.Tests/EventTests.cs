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

		[Fact]
		public void PvpTabsShowTheirPagesAndTheStartChecksTheDeckAndStamina()
		{
			using (new GameServer())
			{
				OpenEvents();
				OpenPvp();
				int deck = SetDeckSystem.setDeckNumber;

				Events.OnClickPVP_Tap3();
				Assert.True(Engine.WaitUntil(() => Events.characterDeckSetSDObj[deck].transform.childCount == 5, 10));
				Assert.True(Events.selectCharacterPage.activeSelf);
				Assert.False(Events.subPageObj1[0].activeSelf);
				Assert.Equal(Net.myDeckInfo.characDeckID[deck, 0].ToString(), Events.characterDeckSetSDObj[deck].transform.GetChild(0).name);
				Events.OnClickPVP_Tap2();
				Assert.True(Engine.WaitUntil(() => Events.subPageObj1[1].activeSelf, 10));
				MainMenuTests.Settle();
				Assert.False(Events.selectCharacterPage.activeSelf);
				Assert.Equal(Net.pvpRanking.Length, Events.listPanel1.transform.childCount);
				Events.OnClickPVP_Tap1();
				Engine.Run(1);
				Assert.True(Events.subPageObj1[0].activeSelf);
				Assert.Equal(0, Events.listPanel1.transform.childCount);

				// With too little stamina: the question whether to use a potion (the answers give some), no search.
				int stamina = Net.userData.curStm;
				Net.userData.curStm = 0;
				Assert.NotEqual(0, Net.GetStaminaPortionCnt());
				Events.OnClickPVP_Start();
				Assert.Equal(POPUP_NUMBER.NO_STAMINA, Popups.popupNum);
				Assert.Equal(Popups.GetPopupContext("NO_STAMINA"), PopupText());
				Assert.NotEqual(NET_STATE.SENDED, Net.state);
				Popups.popupWindowRoot.GetComponentInChildren<PopupYesNo>().OnClickNo();
				Engine.Run(2);
				Net.userData.curStm = stamina;

				// A deck with an empty place: the start does nothing; saving it gives DECK_SET_ERROR.
				int id = Net.myDeckInfo.characDeckID[deck, 4], slot = Net.myDeckInfo.characDeckSlot[deck, 4];
				Net.myDeckInfo.characDeckID[deck, 4] = 0;
				Net.myDeckInfo.characDeckSlot[deck, 4] = 0;
				Events.OnClickPVP_Start();
				Assert.Equal(POPUP_NUMBER.NONE, Popups.popupNum);
				Assert.NotEqual(NET_STATE.SENDED, Net.state);
				Events.OnClickSettingOk();
				Assert.Equal(POPUP_NUMBER.DECK_SET_ERROR, Popups.popupNum);
				Assert.Equal(Popups.GetPopupContext("DECK_SET_ERROR"), PopupText());
				Touch();
				Net.myDeckInfo.characDeckID[deck, 4] = id;
				Net.myDeckInfo.characDeckSlot[deck, 4] = slot;
				Assert.False(Application.loadedLevelName == "4.Loading");
			}
		}

		[Fact]
		public void PvpRewardIsTakenOnceAfterThreeWins()
		{
			using (new GameServer())
			{
				OpenEvents();
				OpenPvp();
				Assert.Equal(3, Net.myPVP_StateCnt);
				Assert.False(Events.pvpRwLockObj.activeSelf);
				Assert.True(Events.winCntSpr[2].gameObject.activeSelf);

				Events.OnClickGetReward();
				Assert.True(Engine.WaitUntil(() => Popups.popupNum == POPUP_NUMBER.SEND_REWARD, 10));
				Assert.Equal(Popups.GetPopupContext("SEND_REWARD"), PopupText());
				Assert.True(Events.pvpRwLockObj.activeSelf);
				Assert.False(Events.winCntSpr[0].gameObject.activeSelf);
				Assert.True(Events.pvpRwTimeLbl.gameObject.activeSelf);
				Touch();

				// Already taken: the box has no wins left, so the button sends nothing.
				Assert.Equal(0, Net.myPVP_StateCnt);
				Events.OnClickGetReward();
				Assert.NotEqual(NET_STATE.SENDED, Net.state);
				Assert.Equal(POPUP_NUMBER.NONE, Popups.popupNum);
			}
		}
	}
}
