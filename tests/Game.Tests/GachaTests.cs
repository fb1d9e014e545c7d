using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class GachaTests
	{
		static UI_MainMenu Menu { get { return Object.FindObjectOfType<UI_MainMenu>(); } }
		static UI_GachaMain Gacha { get { return Object.FindObjectOfType<UI_GachaMain>(); } }
		static UI_GetCha Result { get { return Object.FindObjectOfType<UI_GetCha>(); } }
		static NetServiceMgr Net { get { return MonoSingleton<NetServiceMgr>.instance; } }
		static PopupWinManager Popups { get { return MonoSingleton<PopupWinManager>.instance; } }

		static void OpenGacha()
		{
			ShopTests.ToCommandCenter();
			Menu.GoGetcha();
			ShopTests.CloseTipTalk();
			Assert.NotNull(Gacha);
			Assert.Equal(MAIN_MENU.CHARACTER_GET, MonoSingleton<MainMenuManager>.instance.currMenuState);
		}

		// The draw's notice (PopupNoticeUsePrice) answered Yes, then, once the answers have put the cards in the room (the
		// single draw's after its C_CARD_OPT), the heart touched open until its card shows.
		static void Draw()
		{
			int cards = Net.myCardDeckTotalCnt;
			Popups.popupWindowRoot.GetComponentInChildren<PopupYesNo>().OnClickYes();
			Assert.True(Engine.WaitUntil(() => Result != null && Net.myCardDeckTotalCnt > cards, 10));
			Engine.Run(2);
			for (int i = 0; i < 6; i++)
			{
				ShopTests.Touch();
				Engine.Run(60);
			}
		}

		[Fact]
		public void ATicketDrawShowsTheCardOfTheAnswerAndTheGachaMenuComesBack()
		{
			using (new GameServer())
			{
				OpenGacha();
				Gacha.SelectTab(UI_GachaMain.TAB_TICKET1);
				Assert.Equal("1", Gacha.ticketLbls[0].text);
				int cards = Net.myCardDeckTotalCnt;
				Menu.StartGetCharacter();
				Engine.Run(2);
				Assert.Equal(POPUP_NUMBER.NOTICE_GACHA1, Popups.popupNum);
				Draw();
				Assert.True(Engine.RunUntil(() => Net.CanShowDetail, 10));

				Assert.Equal("100007", Popups.cardFullInf.ID);
				Assert.Equal("戦姫07", Popups.cardFullInf.name);
				Assert.Equal(3, Popups.cardFullInf.grade);
				Assert.True(Result.getCharacInfRoot.activeSelf);
				Assert.Equal(cards + 1, Net.myCardDeckTotalCnt);
				Assert.Equal(0, Net.ticket[0].count);
				Assert.False(Gacha.GachaSideBtns[0].gameObject.activeSelf);

				Result.OnClickCharacDetail();
				Engine.Run(2);
				Assert.Equal(POPUP_NUMBER.CARD_DETAIL, Popups.popupNum);
				Assert.True(Engine.RunUntil(() => !MonoSingleton<SysDataMgr>.instance.uiAllButtonLock, 2));
				Object.FindObjectOfType<CardFullInfo>().ClrReturn();
				Engine.Run(30);

				// sent home: the card leaves, its points come, the gacha menu is back
				Result.OnClickHomeComming();
				Engine.Run(2);
				Assert.Equal(POPUP_NUMBER.RETURN_CHARACTER_GETCHA, Popups.popupNum);
				Popups.popupWindowRoot.GetComponentInChildren<PopupYesNo>().OnClickYes();
				Assert.True(Engine.WaitUntil(() => Result == null, 10));
				Assert.Equal(3100, Net.userProperty.point);
				Assert.Equal(cards, Net.myCardDeckTotalCnt);
				Assert.True(Gacha.GachaSideBtns[0].gameObject.activeSelf);
				Assert.Equal("0", Gacha.ticketLbls[0].text);
				Assert.True(Menu.bottomMenuRoot.activeSelf);
			}
		}

		// The gold ten-draw: ten different cards on the result panel, the gold that the answer leaves; and past the card
		// room, the result warns.
		[Fact]
		public void ATenDrawShowsTenCardsAndWarnsWhenTheyPassTheCardRoom()
		{
			using (new GameServer())
			{
				OpenGacha();
				Net.userData.cardIVCnt = 12;
				Gacha.SelectTab(4);
				Gacha.OnClickedMultipleGacha();
				Engine.Run(2);
				Assert.Equal(POPUP_NUMBER.NOTICE_GACHA10, Popups.popupNum);
				Draw();
				Result.OnClickSkipBtn();
				Engine.Run(2);

				Assert.True(Result.ResultPanel.activeSelf);
				GachaCharacterList[] places = Result.ResultPanel.GetComponentsInChildren<GachaCharacterList>();
				Assert.Equal(10, places.Count(p => p.iconSpr.gameObject.activeSelf));
				Assert.Equal(10, Net.getChaMulti.Select(c => c.item).Distinct().Count());
				Assert.Equal(40000, Net.userProperty.gold);
				Assert.Equal("12/12", Result.CardCountObj.countLbl.text);
				Assert.True(Result.NoticeObj.activeSelf);
				Result.OnClickNext();
				Engine.Run(12);
				Assert.Null(Result);
				Assert.True(Gacha.GachaSideBtns[0].gameObject.activeSelf);
			}
		}

		// Too few diamonds or tickets, a full card room, and the step-up gacha's price by its step.
		[Fact]
		public void TooFewDiamondsOrTicketsAFullRoomAndTheStepUpPriceStopTheDraw()
		{
			string stepUp = @"{""C_GACHA_RESEARCH"": {""gacha"": [
				{""slot"": 1, ""machine"": 1, ""onFlag"": 1, ""startDate"": 0, ""endDate"": 0, ""stepGacha"": 0},
				{""slot"": 6, ""machine"": 16, ""onFlag"": 1, ""startDate"": 0, ""endDate"": 0, ""stepGacha"": 0}]}}";
			using (new GameServer(stepUp))
			{
				OpenGacha();
				Gacha.SelectTab(UI_GachaMain.TAB_DIAMOND);
				Menu.StartGetCharacter();
				Engine.Run(2);
				Assert.Equal(POPUP_NUMBER.CASH_NO, Popups.popupNum);
				Assert.Equal("ダイヤ不足", Popups.popupWindowRoot.GetComponentInChildren<PopupPurchaseWallet>().TitleLabel.text);
				Popups.popupWindowRoot.GetComponentInChildren<PopupPurchaseWallet>().OnClickNo();
				Engine.Run(2);

				Gacha.SelectTab(2);
				Gacha.OnClickedMultipleGacha();
				Engine.Run(2);
				Assert.Equal(POPUP_NUMBER.NO_TICKET, Popups.popupNum);
				Assert.Equal("チケットが足りません。", Popups.popupContext);
				ShopTests.Touch();

				Net.userData.cardIVCnt = Net.myCardDeckTotalCnt;
				Menu.StartGetCharacter();
				Engine.Run(2);
				Assert.Equal(POPUP_NUMBER.FULL_CARD, Popups.popupNum);
				ShopTests.Touch();
				Net.userData.cardIVCnt = 50;

				Gacha.SelectTab(5);
				Net.userProperty.totalCash = 1400;
				Gacha.OnClickedMultipleGacha();
				Engine.Run(2);
				Assert.Equal(POPUP_NUMBER.CASH_NO, Popups.popupNum);
				Popups.popupWindowRoot.GetComponentInChildren<PopupPurchaseWallet>().OnClickNo();
				Engine.Run(2);
				Net.userProperty.totalCash = 1500;
				Gacha.OnClickedMultipleGacha();
				Engine.Run(2);
				Assert.Equal(POPUP_NUMBER.NOTICE_GACHA10, Popups.popupNum);
				Assert.Equal(16, Net.currGachaMgr);
				Popups.popupWindowRoot.GetComponentInChildren<PopupYesNo>().OnClickNo();
				Engine.Run(2);
				Net.stepUpNumber = 2;
				Gacha.OnClickedMultipleGacha();
				Engine.Run(2);
				Assert.Equal(POPUP_NUMBER.CASH_NO, Popups.popupNum);
			}
		}
	}
}
