using System;
using System.Linq;
using UnityEngine;
using UnityNetwork;
using Xunit;
using Xunit.Abstractions;

namespace Tests
{
	public class FishTests
	{
		readonly ITestOutputHelper output;
		public FishTests(ITestOutputHelper output) { this.output = output; }

		/// <summary>Logs in and sits at a fish table as the hall's seat click and the loading screen would.</summary>
		static void Sit(Session s, string user, string pwd, int game, int table, int seat, string scene)
		{
			s.Type("call LoginToServer.XiaoYanMa 1000");
			Assert.True(s.RunUntil(() => s.Shows("链接服务器成功")), s.Screen);
			s.Type("type username " + user);
			s.Type("type password " + pwd);
			s.Type("call LoginToServer.LoginServer");
			Assert.True(s.RunUntil(() => Application.loadedLevelName == "selectGame"), s.Screen);
			playShareData share = playShareData.getInstance();
			share.play_currentGame = game;
			share.play_currentTable = table;
			share.play_currentSeat = seat;
			Application.LoadLevel(scene);
			Assert.True(s.RunUntil(() => Application.loadedLevelName == scene));
		}

		[Fact]
		public void Explore()
		{
			using (Session s = new Session())
			{
				s.Server.Accounts["13800000001"].Game = 1000;
				Sit(s, "13800000001", "123456", 1, 1, 2, "game_fishfrog");
				s.Run(3);
				s.Type("click 427 300");
				s.Run(0.1f);
				output.WriteLine(s.Screen);
				s.Run(15);
				output.WriteLine(s.Screen);
				output.WriteLine(s.Logged);
			}
		}
	}
}
