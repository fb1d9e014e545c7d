using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class BattleTests
	{
		static BattleMgr Battle { get { return Object.FindObjectOfType<BattleMgr>(); } }

		// From the main menu: chapter 1, stage 2, area 1 with the deck and a guild supporter, through 4.Loading.
		internal static void StartStage()
		{
			StartTests.LogOnToMainMenu();
			Object.FindObjectOfType<PopupLoginBonus>().OnClickRecieveBonus();
			NetServiceMgr net = MonoSingleton<NetServiceMgr>.instance;
			SysDataMgr sys = MonoSingleton<SysDataMgr>.instance;
			Assert.True(Engine.WaitUntil(() => net.myDeckInfo.characDeckID[0, 0] > 0, 10));
			net.stageSelect.chapter = 1; net.stageSelect.stage = 2; net.stageSelect.area = 1;
			net.myDeckInfo.characDeckID[0, 5] = 100002;
			net.guildSupproter = new[] { new NetServiceMgr.CSGuildSupproter { card = 100002, grade = 4, lv = 20, gameid = "Helper1" } };
			sys.battleMode = BATTLE_MODE.NORMAL;
			sys.preLoadedSceneName = "3.MainMenu";
			sys.nextSceneName = "5.GameScene";
			sys.LoadLevel("4.Loading");
			Assert.True(Engine.WaitUntil(() => Application.loadedLevelName == "5.GameScene" && Battle != null && Battle.characObj != null, 10));
			Engine.Run(2);
		}

		[Fact]
		public void AStageBattleRunsOnSpineEventsToAWinAndItsResultShows()
		{
			using (new GameServer())
			{
				StartStage();
				BattleMgr battle = Battle;
				Assert.Equal(new[] { "100001", "100002", "100003", "100004" }, battle.characObj.Take(4).Select(o => o.name));
				Assert.Equal(new[] { "161103", "161103", "162204", "161103" }, battle.monsterObj.Take(4).Select(o => o.name));
				Assert.True(Engine.RunUntil(() => battle.totalWaveCount == 1, 30));
				Assert.True(Engine.RunUntil(() => battle.totalWaveCount == 3, 60));
				Assert.True(Engine.WaitUntil(() => battle.stageGetExpLbl.text == "経験値 +100", 20));
				Assert.Equal("500", battle.getGoldLbl.text);
				Assert.Equal("50", battle.getItemCnt[0].text);

				battle.OnClickReturnMainMenu();
				Assert.True(Engine.WaitUntil(() => Application.loadedLevelName == "3.MainMenu", 10));
				Engine.Run(30);
				Assert.NotNull(Object.FindObjectOfType<UI_MainMenu>());
			}
		}
	}
}
