using UnityEngine;
using UnityNetwork;
using Xunit;

namespace Tests
{
	public class LoginTests
	{
		static void Connect(Session s)
		{
			s.Type("type xiaoYanMa 1000");
			s.Type("call LoginToServer.XiaoYanMa 1000");
			Assert.True(s.RunUntil(() => s.Shows("链接服务器成功")), s.Screen);
		}

		[Fact]
		public void ScreenComesUpWithVersionAndRestoresSavedLogin()
		{
			string prefs = System.IO.Path.GetTempFileName();
			using (Session s = new Session(prefs: prefs))
			{
				Connect(s);
				s.Type("type username 13800000001");
				s.Type("type password 123456");
				s.Type("toggle checkbox on");
				s.Type("call LoginToServer.LoginServer");
				Assert.True(s.RunUntil(() => Application.loadedLevelName == "selectGame"), s.Screen);
			}
			using (Session s = new Session(prefs: prefs))
			{
				s.Run(0.2f);
				string screen = s.Screen;
				Assert.Contains("label GamePublic: 1.3.24", screen);
				Assert.Contains("input username: 13800000001", screen);
				Assert.Contains("input password: 123456", screen);
				Assert.Contains("input xiaoYanMa: 1000", screen);
				Assert.Contains("label address_current: 服务器1", screen);
				Assert.Contains("playing GAME_BG_selectgame", screen);
			}
		}
	}
}
