using NetCrypt;
using SimpleJson;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class NetworkTests
	{
		static NetServiceMgr LoadedNet()
		{
			Engine.Load("1.InitScene");
			Engine.Run(3);
			return MonoSingleton<NetServiceMgr>.instance;
		}

		static int Number(NetServiceMgr net, string protocol) { return int.Parse(net.Protocol[protocol].ToString()); }

		[Fact]
		public void LogOnReachesTheMainMenuWhichShowsTheUserAndTheLoginBonus()
		{
			using (new GameServer())
			{
				StartTests.LogOnToMainMenu();
				Assert.Equal("3.MainMenu", Application.loadedLevelName);
				Assert.Equal("Commander", Engine.Find<UILabel>("nameLbl").text);
				Assert.Equal("10", Engine.Find<UILabel>("rankLbl").text);
				Assert.Equal("50000", Engine.Find<UILabel>("goldLbl").text);
				Assert.Equal("100", Engine.Find<UILabel>("cashLbl").text);

				Object.FindObjectOfType<PopupLoginBonus>().OnClickRecieveBonus();
				Engine.Run(2);
				Assert.Equal("51000", Engine.Find<UILabel>("goldLbl").text);
			}
		}

		[Fact]
		public void AxisCryptHidesTheLogOnRequestAndGivesItBack()
		{
			JsonObject request = new JsonObject();
			request.Add("accT", 21);
			request.Add("newid", null);
			request.Add("id", "6d1b3f99");
			request.Add("pass", "1234");
			string text = request.ToString();

			string sent = AxisCrypt.Encrypt(text);
			Assert.DoesNotContain("6d1b3f99", sent);
			Assert.Equal(text, AxisCrypt.Decrypt(sent));
			Assert.Equal("1234", ((JsonObject)SimpleJson.SimpleJson.DeserializeObject(AxisCrypt.Decrypt(sent)))["pass"]);
		}

		[Fact]
		public void ProcDataConnectsDispatchesByNumberAndFailsOnRetZero()
		{
			NetServiceMgr net = LoadedNet();
			JsonObject none = null;
			net.ProcData(SocketNetStatus.Start_Connect, 0, ref none);
			Assert.Equal(NET_STATE.CONNECTED, net.state);
			Assert.True(net.regCallFunc2);

			JsonObject answer = new JsonObject();
			answer.Add("ret", 1);
			answer.Add("body", AxisCrypt.Encrypt("{\"ret\":1,\"uid\":\"u7\",\"otp\":5,\"pubid\":77,\"pubpass\":\"p\"}"));
			net.ProcData(SocketNetStatus.Data_Back, Number(net, "C_LOGON_AUTH_RET"), ref answer);
			Assert.Equal(77, net.pubid);
			Assert.True(net.isLogonAuth);
			Assert.Equal("C_LOBBY_AUTH", net.currProtocol);

			JsonObject failed = new JsonObject();
			failed.Add("ret", 0);
			net.ProcData(SocketNetStatus.Data_Back, Number(net, "C_LOBBY_AUTH_RET"), ref failed);
			Assert.Equal(NET_STATE.CONNECT_FAIL, net.state);
			Assert.True(net.netDataError);
			Assert.Equal("[" + Number(net, "C_LOBBY_AUTH_RET") + "] {\"ret\":0}", net.netErrorText);
		}
	}
}
