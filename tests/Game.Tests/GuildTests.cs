using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class GuildTests
	{
		static PopupWinManager Popups { get { return MonoSingleton<PopupWinManager>.instance; } }
		static NetServiceMgr Net { get { return MonoSingleton<NetServiceMgr>.instance; } }
		static UI_Guild Guild { get { return Object.FindObjectOfType<UI_Guild>(); } }

		// The answers of a player in a guild (stubs/gameserver/answers-guild.json), with some answers replaced.
		static GameServer InGuild(string replaced = null)
		{
			return new GameServer(replaced, "answers-guild.json");
		}

		// The members' list with the player (Commander) at the given grade and one member of each other grade.
		static string Members(int myGrade)
		{
			return "{\"C_GUILD_USER_LIST\": {\"user\": [" +
				"{\"slot\": 1, \"auth\": " + myGrade + ", \"gameid\": \"Commander\", \"gameLv\": 10, \"services\": 30, \"cTime\": 0, \"icon\": 100001}," +
				"{\"slot\": 2, \"auth\": " + (myGrade == 1 ? 2 : 1) + ", \"gameid\": \"Helper1\", \"gameLv\": 11, \"services\": 5, \"cTime\": 0, \"icon\": 100002}," +
				"{\"slot\": 3, \"auth\": 4, \"gameid\": \"Helper2\", \"gameLv\": 12, \"services\": 20, \"cTime\": 0, \"icon\": 100003}]}}";
		}

		// From the start to the guild's main page, its answers in; its tip talk closed by touches.
		static void OpenGuild()
		{
			TalkTests.MainMenu();
			Object.FindObjectOfType<UI_MainMenu>().OnSubMenu1_5_Click();
			CloseTalk(() => Guild != null && Guild.menuPageObj1[0].activeSelf);
		}

		// Once the menu is shown (its answers in), its tip talk is closed by touches.
		static void CloseTalk(System.Func<bool> shown)
		{
			Assert.True(Engine.WaitUntil(() => Object.FindObjectOfType<UI_ScenarioMod>() != null && shown(), 10));
			for (int i = 0; i < 6 && Popups.popupNum == POPUP_NUMBER.INFORM_MODE; i++)
			{
				Engine.Run(40);
				TalkTests.Touch();
			}
			Settle();
		}

		static void Until(System.Func<bool> done)
		{
			Assert.True(Engine.WaitUntil(done, 10));
			Settle();
		}

		static void Settle()
		{
			Engine.Run(2);
			Assert.True(Engine.WaitUntil(() => !Popups.GetPopupSet(), 10), "popup " + Popups.popupNum);
		}

		static PopupNotice lastNotice;

		// Waits for a new notice, returns its text and closes it by a touch.
		static string Notice()
		{
			PopupNotice notice = null;
			Assert.True(Engine.WaitUntil(() => (notice = Object.FindObjectsOfType<PopupNotice>().FirstOrDefault(n => n != lastNotice && n.textLbl.text.Length > 0)) != null, 10));
			lastNotice = notice;
			Assert.True(Engine.WaitUntil(() => Net.state != NET_STATE.SENDED, 10));
			Engine.Run(2);
			Input.SetKey(KeyCode.Mouse0, true);
			Engine.Run(30);
			Input.SetKey(KeyCode.Mouse0, false);
			Settle();
			return notice.textLbl.text;
		}

		static T[] Items<T>(GameObject list) where T : Component
		{
			return list.GetComponentsInChildren<T>().OrderBy(i => int.Parse(i.name)).ToArray();
		}

		static string[] Labels<T>(GameObject list, string label) where T : Component
		{
			return Items<T>(list).Select(i => i.transform.Find(label).GetComponent<UILabel>().text).ToArray();
		}

		[Fact]
		public void TheListShowsTheServersGuildsAndAJoinRequestIsSent()
		{
			using (new GameServer())
			{
				OpenGuild();
				Guild.OnClickMyGuild();
				Until(() => Guild.infNameLbl.text == "なし");
				Guild.OnClickTab2();
				Until(() => Labels<GuildListItem>(Guild.listPanel, "nameLbl").SequenceEqual(new[] { "Vanguard", "Rearguard" }));

				Items<GuildListItem>(Guild.listPanel)[0].OnClickList();
				Until(() => Guild.menuPageObj1[2].activeSelf);
				Assert.Equal("12/30", Guild.othMemberCntLbl.text);
				Guild.OnOthClickTab2();
				Until(() => Items<GuildMemberItem>(Guild.memberListPanel).Length == 4);

				Guild.OnClickGuildJoin();
				Assert.True(Engine.WaitUntil(() => Object.FindObjectOfType<PopupSendMail>() != null, 10));
				PopupSendMail mail = Object.FindObjectOfType<PopupSendMail>();
				mail.textInput.value = "Please let me in";
				mail.OnClickSend();
				Assert.Equal("加入申請を送りました。", Notice());
				Assert.Equal(501, Net.currSelecGuildKey);
				Assert.Equal(UI_Guild.WAIT_JOIN_GUILD, Net.myGuildState);
			}
		}

		[Fact]
		public void MakingAGuildSendsItsNameMarkAndType()
		{
			using (GameServer server = new GameServer())
			{
				OpenGuild();
				Guild.OnClickMyGuild();
				Until(() => Guild.infNameLbl.text == "なし");
				Guild.OnClickTab3();
				Until(() => Guild.page2TapMenu[2].activeSelf);

				Guild.OnClickIconMake();
				Assert.True(Engine.WaitUntil(() => Object.FindObjectsOfType<GuildMarkItem>().Length == 4, 10));
				Object.FindObjectsOfType<GuildMarkItem>().First(m => m.IndexMarkNum == 2).OnClickedThis();
				Object.FindObjectOfType<PopupSelectGuildMark>().OnClickedDecideMark();
				Settle();
				Assert.Equal("2", Guild.makeIconSpr.spriteName);

				Guild.makeNameInput.value = " Nightwatch";
				Guild.makeInfoInput.value = "We guard the walls";
				Guild.OnClickTypeMake2();
				Guild.OnClickLimitMake2();
				Assert.Equal("10", Guild.makeLimitLbl.text);
				Guild.OnClickCreate();
				Assert.Equal("ギルドを作成しました。", Notice());
				Assert.Contains(server.Requests, r => r.StartsWith("C_GUILD_CREATE {\"gName\":\"Nightwatch\",\"fFrame\":2,\"fIcon\":0,\"jType\":3,"));
				Assert.Equal(40000, Net.userProperty.gold);
				Assert.True(Guild.menuPageObj1[1].activeSelf);
			}
		}

		// Harmless mistakes: an empty search sends nothing; a name nothing is found for; a guild name with a ban word.
		[Fact]
		public void EmptySearchUnknownNameAndBannedGuildNameAreRefused()
		{
			using (GameServer server = new GameServer("{\"C_GUILD_SEARCH\": {\"guild\": []}}"))
			{
				OpenGuild();
				Guild.OnClickMyGuild();
				Until(() => Guild.infNameLbl.text == "なし");
				Guild.infNameInput.value = "";
				Guild.OnClickSearch();
				Assert.Equal("C_GUILD_LOAD_MGR_INFO_RET", Net.currProtocol);
				Guild.infNameInput.value = "Nobody";
				Guild.OnClickSearch();
				Assert.Equal("該当するギルドが見つかりません。", Notice());
				Assert.Equal("", Guild.infNameInput.value);

				Guild.OnClickTab3();
				Until(() => Guild.page2TapMenu[2].activeSelf);
				Net.guildCreateIconNum = 1;
				Guild.makeNameInput.value = "バカ団";
				Guild.makeInfoInput.value = "We guard the walls";
				Guild.OnClickCreate();
				Assert.Equal(POPUP_NUMBER.BANNED_WORD_INCLUDE, Popups.popupNum);
				// Its notice closes on a touch that meets no collider: the name field is not under it.
				Assert.Equal("禁止語が含まれています。", Notice());
				Assert.Equal("", Guild.makeNameInput.value);
				Assert.Equal("We guard the walls", Guild.makeInfoInput.value);
				Engine.Run(5);
				Assert.DoesNotContain(server.Requests, r => r.StartsWith("C_GUILD_CREATE"));
			}
		}

		[Fact]
		public void ABoardPostAppearsAfterItsAnswer()
		{
			using (InGuild())
			{
				OpenGuild();
				Guild.OnClickMyGuildPage();
				Until(() => Guild.menuPageObj3[0].activeSelf);
				Until(() => Labels<BoardTextItem>(Guild.commuListPanel, "textLbl").SequenceEqual(new[] { "Raid at nine", "Hello" }));

				Guild.commuTextInput.value = "　";
				Guild.OnClickInputTextSend();
				Assert.Equal("内容を入力してください。", Notice());
				Guild.commuTextInput.value = "Meet at the gate ";
				Guild.OnClickInputTextSend();
				Until(() => Labels<BoardTextItem>(Guild.commuListPanel, "textLbl").SequenceEqual(new[] { "Meet at the gate", "Raid at nine", "Hello" }));
				Assert.Equal("団長", Items<BoardTextItem>(Guild.commuListPanel)[0].authLbl.text);
			}
		}

		// A code of the wrong length is refused before it is sent; the right one joins.
		[Fact]
		public void QuickJoinWithACodeJoinsTheGuild()
		{
			using (GameServer server = new GameServer())
			{
				OpenGuild();
				Guild.OnClickMyGuild();
				Until(() => Guild.infNameLbl.text == "なし");
				Guild.OnClickQuickJoin();
				Assert.True(Engine.WaitUntil(() => Object.FindObjectOfType<PopupCodeInput>() != null, 10));
				Object.FindObjectOfType<PopupCodeInput>().codeInput.value = "G7K2QX";
				Object.FindObjectOfType<PopupCodeInput>().OnClickQuickJoin();
				Assert.Equal("コードを正しく入力してください。", Notice());
				Assert.DoesNotContain(server.Requests, r => r.StartsWith("C_GUILD_JOIN_WITH_CODE"));

				Guild.OnClickQuickJoin();
				Assert.True(Engine.WaitUntil(() => Object.FindObjectOfType<PopupCodeInput>() != null, 10));
				Object.FindObjectOfType<PopupCodeInput>().codeInput.value = "G7K2QXA9M4TZ8LB";
				Object.FindObjectOfType<PopupCodeInput>().OnClickQuickJoin();
				Assert.Equal("ギルドに加入しました。", Notice());
				Assert.Contains(server.Requests, r => r.StartsWith("C_GUILD_JOIN_WITH_CODE {\"code\":\"G7K2QXA9M4TZ8LB\"}"));
			}
		}

		// The home: the supporter card with its gold, the buildings' levels and tips, the rewards, a new supporter picked
		// from the card list, the builder's rebuild.
		[Fact]
		public void TheHomeShowsSupporterAndBuildingsAndGivesTheirRewards()
		{
			using (GameServer server = InGuild())
			{
				OpenGuild();
				Guild.OnClickGuildHome();
				Until(() => Guild.menuPageObj2[0].activeSelf);
				Assert.Equal("600", Guild.getTotalGoldLbl.text);
				Assert.Equal("Lv.1", Guild.buildInfLvLbl[5].text);
				Assert.Equal("30人", Guild.totalPeopleCntLbl.text);

				Guild.OnPressBuild4();
				Until(() => Guild.buildTipObj.activeSelf);
				Assert.Contains("最大 3000", Guild.buildInfTipLbl.text);
				Guild.CloseBuildInfo();
				Engine.RunUntil(() => !Guild.buildTipObj.activeSelf, 1);

				Guild.OnClickGetItem1();
				Assert.Equal("100ゴールドを受け取りました。", Notice());
				Guild.OnClickBackSupport();
				Assert.Equal("200ゴールドを受け取りました。", Notice());
				Assert.Equal("0", Guild.getTotalGoldLbl.text);
				Assert.Equal(50200, Net.userProperty.gold);

				// a new supporter picked by a touch on its row of the home's card list (slot 2, level 25)
				Guild.OnClickSelecSupport();
				Until(() => Guild.selectSuppPanel.GetComponentsInChildren<CardListItem>().Length == Net.myCardDeckTotalCnt);
				UICamera.Touch(CardsTests.Row(Guild.selectSuppPanel.transform, i => Net.myCardDeck[i].slot == 2));
				Until(() => Guild.menuPageObj2[0].activeSelf && Guild.supportLvLbl.text == "Lv.25");
				Assert.Contains(server.Requests, r => r.StartsWith("C_GUILD_REG_SUPPORT {\"slot\":2}"));
				Assert.Equal(2, Net.userData.supSlot);
				Guild.OnClickGetItem3();
				Assert.Equal("チケットを受け取りました。", Notice());
				Guild.OnClickBuilderMenu();
				Assert.Equal("建設を再開しました。", Notice());
			}
		}

		// The master remakes the guild: the name stays, the type and text change.
		[Fact]
		public void RemakingTheGuildSendsItsNewTypeAndText()
		{
			using (GameServer server = InGuild())
			{
				OpenGuild();
				Guild.OnClickMyGuild();
				Until(() => Guild.infNameLbl.text == "Vanguard");
				Guild.OnClickRemake();
				Assert.Equal("Vanguard", Guild.makeNameInput.value);
				Assert.False(Guild.makeNameInput.enabled);
				Guild.makeInfoInput.value = "New rules";
				Guild.OnClickTypeMake1();
				Guild.OnClickCreate();
				Assert.Equal("ギルド情報を変更しました。", Notice());
				Assert.Contains(server.Requests, r => r.StartsWith("C_GUILD_INFO_UPDATE {\"frame\":1,\"jType\":3,\"limitLv\":5,\"tMsg\":\"New rules\"}"));
			}
		}

		// From the events menu: the player's place in the guild's ranking and the guild's list.
		[Fact]
		public void TheGuildRanksShowThePlayersPlaceAndTheGuildsList()
		{
			using (InGuild())
			{
				TalkTests.MainMenu();
				Object.FindObjectOfType<UI_MainMenu>().GoPlan();
				CloseTalk(() => Object.FindObjectOfType<UI_Event>() != null);
				Object.FindObjectOfType<UI_Event>().OnClickGuild_MyRanking();
				Assert.True(Engine.WaitUntil(() => Object.FindObjectsOfType<GuildMyRankingItem>().Length == 3, 10));
				Engine.Run(2);
				PopupGuildMyRank rank = Object.FindObjectOfType<PopupGuildMyRank>();
				Assert.Equal("medal3", rank.medalSpr.spriteName);
				Assert.Equal("Commander", rank.nameLbl.text);
				Assert.Equal(new[] { "Rival", "Helper1", "Commander" }, Labels<GuildMyRankingItem>(rank.transform.Find("ListPanel").gameObject, "nameLbl"));
				rank.OnClickClose();
				Settle();
				Assert.Null(Object.FindObjectOfType<PopupGuildMyRank>());
			}
		}

		// The members' page: a member is picked, then PopupEditAuth and the grade change asked for.
		static PopupEditAuth EditMember(string name)
		{
			Guild.OnClickMyGuild();
			Until(() => Guild.infNameLbl.text == "Vanguard");
			Guild.OnClickTab3();
			Until(() => Items<GuildMemberItem>(Guild.memberListPanel).Any(i => i.nameLbl.text.EndsWith(name)));
			Items<GuildMemberItem>(Guild.memberListPanel).First(i => i.nameLbl.text.EndsWith(name)).OnClickList();
			Assert.True(Engine.WaitUntil(() => Object.FindObjectOfType<PopupEditAuth>() != null, 10));
			Engine.Run(1);
			PopupEditAuth edit = Object.FindObjectOfType<PopupEditAuth>();
			edit.OnClickSelectAuthEdit1();
			Engine.Run(1);
			return edit;
		}

		// The master raises a member's grade; a sub-master may not change the master's.
		[Fact]
		public void TheMasterRaisesAMembersGradeButASubMasterMayNotEditTheMaster()
		{
			using (InGuild(Members(1)))
			{
				OpenGuild();
				EditMember("Helper2");
				Assert.Equal(POPUP_NUMBER.EDIT_GUILD_USER_GRADE, Popups.popupNum);
				Object.FindObjectOfType<PopupYesNo>().OnClickYes();
				Assert.Equal("役職を上げました。", Notice());
				Assert.Equal(3, Net.guildUser.First(u => u.gameid == "Helper2").auth);
			}
			using (InGuild(Members(2)))
			{
				OpenGuild();
				PopupEditAuth edit = EditMember("Helper1");
				Assert.False(edit.buttonSpr[0].gameObject.activeSelf);
				Assert.Equal(POPUP_NUMBER.GUILD_AUTH_EDIT, Popups.popupNum);
				Assert.Null(Object.FindObjectOfType<PopupYesNo>());
				Assert.Equal(1, Net.guildUser.First(u => u.gameid == "Helper1").auth);
			}
		}

		// The master puts a member out: the member's page, then the question again, then the member's slot is sent.
		[Fact]
		public void TheMasterPutsAMemberOut()
		{
			using (GameServer server = InGuild(Members(1)))
			{
				OpenGuild();
				Guild.OnClickMyGuild();
				Until(() => Guild.infNameLbl.text == "Vanguard");
				Guild.OnClickTab3();
				Until(() => Items<GuildMemberItem>(Guild.memberListPanel).Length == 3);
				UICamera.Touch(Items<GuildMemberItem>(Guild.memberListPanel)[2].transform.Find("GetOutButton").gameObject);
				Assert.True(Engine.WaitUntil(() => Object.FindObjectOfType<PopupGuildGetOut>() != null, 10));
				Engine.Run(1);
				PopupGuildGetOut getOut = Object.FindObjectOfType<PopupGuildGetOut>();
				Assert.Equal("Helper2", getOut.transform.Find("Default/Name").GetComponent<UILabel>().text);
				getOut.OnClickGetOut();
				Assert.False(getOut.transform.Find("Default").gameObject.activeSelf);
				getOut.OnClickGetOut();
				Assert.True(Guild.memberListPanel.GetComponent<InfiniteListPopulator>().isResetMember);
				Until(() => server.Requests.Any(r => r.StartsWith("C_GUILD_OUT_SELF {\"exile\":1,\"slot\":\"3\"}")));
			}
		}

		[Fact]
		public void AMemberLeavingReturnsToTheGuildList()
		{
			using (InGuild(Members(4)))
			{
				OpenGuild();
				Guild.OnClickMyGuild();
				Until(() => Guild.infNameLbl.text == "Vanguard");
				Assert.Equal("脱退", Guild.withDrawBtnLbl.text);
				Assert.False(Guild.remakeBtn.activeSelf);

				Guild.OnClickWithdraw();
				Assert.True(Engine.WaitUntil(() => Object.FindObjectOfType<PopupYesNo>() != null, 10));
				Assert.Equal(POPUP_NUMBER.GUILD_WARNING3, Popups.popupNum);
				Object.FindObjectOfType<PopupYesNo>().OnClickYes();
				Assert.Equal("ギルドを脱退しました。", Notice());
				Assert.Equal(UI_Guild.NO_GUILD, Net.myGuildState);
				Assert.Equal("なし", Guild.infNameLbl.text);
				Assert.True(Guild.specialCodeBtn.activeSelf);
				Guild.OnClickTab2();
				Until(() => Items<GuildListItem>(Guild.listPanel).Length == 2);
			}
		}

		// The master of a guild with members only remakes it; alone, the master dissolves it instead of leaving.
		[Fact]
		public void TheMasterDissolvesTheGuildWhereAMemberLeaves()
		{
			using (InGuild())
			{
				OpenGuild();
				Guild.OnClickMyGuild();
				Until(() => Guild.infNameLbl.text == "Vanguard");
				Assert.Equal("解散", Guild.withDrawBtnLbl.text);
				Assert.False(Guild.withdrawBtn.activeSelf);
				Assert.True(Guild.remakeBtn.activeSelf);

				Net.guildUserCount = 1;
				Guild.OnClickBackSubMenu();
				Until(() => Guild.menuPageObj1[0].activeSelf);
				Settle();
				Guild.OnClickMyGuild();
				Until(() => Guild.withdrawBtn.activeSelf);
				Guild.OnClickWithdraw();
				Assert.True(Engine.WaitUntil(() => Object.FindObjectOfType<PopupYesNo>() != null, 10));
				Assert.Equal(POPUP_NUMBER.GUILD_WARNING4, Popups.popupNum);
				Object.FindObjectOfType<PopupYesNo>().OnClickYes();
				Assert.Equal("ギルドを解散しました。", Notice());
				Assert.Equal(UI_Guild.NO_GUILD, Net.myGuildState);
			}
		}
	}
}
