/*
 * Tests the login scene's LoginToServer through typed commands, against the server that each
 * Session starts. Choosing a server by code comes first. Login, register and tourist login check
 * for a code and a live link, and they report their result in the loginmessage label. A saved
 * login is kept in PlayerPrefs in a temporary prefs file that a second Session reads back. Other
 * tests cover failed and lost links, reconnecting once the server returns, cache cleaning, the
 * housekeeping buttons and a login timeout.
 */
extern alias server;
using UnityEngine;
using UnityNetwork;
using Xunit;

namespace Tests
{
	/// <summary>The login screen's jobs, through LoginToServer in the host's login scene against the stand-in server.</summary>
	public class LoginTests
	{
		[Fact]
		public void ScreenComesUpWithVersionAndRestoresSavedLogin()
		{
			// Both sessions use the same temporary prefs file, so the second one sees what the
			// first saved.
			string prefs = System.IO.Path.GetTempFileName();
			using (Session s = new Session(prefs: prefs))
			{
				// With the checkbox on, the login stores its name, password and server code.
				s.Type("toggle checkbox on");
				s.LogIn();
			}
			using (Session s = new Session(prefs: prefs))
			{
				string screen = s.Screen;
				// The second session opens on the login screen with every saved value restored and
				// the lobby music playing.
				Assert.Contains("label GamePublic: 1.3.24", screen);
				Assert.Contains("input username: 13800000001", screen);
				Assert.Contains("input password: 123456", screen);
				Assert.Contains("input xiaoYanMa: 1000", screen);
				Assert.Contains("label address_current: 服务器1", screen);
				Assert.Contains("playing GAME_BG_selectgame", screen);
				// The overlay's camera is hidden on the copy the screen made, not on the prefab.
				Assert.True(Host.Prefabs.LoadProgress.transform.FindChild("Camera").gameObject.activeSelf);
				// Inputs left unwired are found by name and still get the saved login.
				LoginToServer login = (LoginToServer)Host.Commands.FindComponent("LoginToServer");
				// Both references are cleared before copying, so the copy must find its inputs by
				// name when it starts.
				login.userName = login.passWord = null;
				// Object.Instantiate returns Object, so the result is cast to GameObject before
				// its component is taken.
				LoginToServer copy = ((GameObject)Object.Instantiate(login.gameObject)).GetComponent<LoginToServer>();
				Assert.Equal("13800000001", copy.userName.value);
				Assert.Equal("123456", copy.passWord.value);
			}
		}

		[Fact]
		public void ChoosingAServerByCodeConnectsOrSaysItFailed()
		{
			using (Session s = new Session(withServer: false))
			{
				// With no server listening on the free port, code 1018 fails to connect and still
				// selects the second server row.
				s.Type("call LoginToServer.XiaoYanMa 1018");
				Assert.True(s.RunUntil(() => s.Shows("链接服务器失败")), s.Screen);
				Assert.Contains("label address_current: 服务器2", s.Screen);
			}
			using (Session s = new Session())
			{
				s.Connect();
				Assert.Contains("label address_current: 服务器1", s.Screen);
			}
		}

		[Fact]
		public void LoggingInChecksCodeConnectionAndAccount()
		{
			// The second client connects here but logs in only later, so that one account is
			// already online at that point.
			using (Session s = new Session())
			using (RawClient other = new RawClient(s.Server.Port))
			{
				s.Type("call LoginToServer.LoginServer");
				// Without a server code, the login stops at the code prompt.
				Assert.Contains("label loginmessage: 请输入效验码", s.Screen);

				s.Connect();
				s.Type("call LoginToServer.LoginServer");
				// With a link but empty inputs, the rejection is shown within the call, with no
				// wait for a reply.
				Assert.Contains("label loginmessage: 用户名或者密码错误", s.Screen);

				s.Type("type username 13800000001");
				s.Type("type password wrong");
				s.Type("call LoginToServer.LoginServer");
				// A wrong password is refused by the server, so the test waits for the reply.
				Assert.True(s.RunUntil(() => s.Shows("label loginmessage: 用户名或者密码错误")), s.Screen);

				other.Login("13800000002", "654321");
				s.Type("type username 13800000002");
				s.Type("type password 654321");
				s.Type("call LoginToServer.LoginServer");
				// Logging in to an account that is already online on the other client is refused.
				Assert.True(s.RunUntil(() => s.Shows("label loginmessage: 帐号已经登录")), s.Screen);

				s.Type("type username 13800000001");
				s.Type("type password 123456");
				// With the checkbox off no login is saved, so userName reads as an empty string
				// afterwards.
				s.Type("toggle checkbox off");
				s.Type("call LoginToServer.LoginServer");
				Assert.True(s.RunUntil(() => Application.loadedLevelName == "selectGame"), s.Screen);
				playShareData share = playShareData.getInstance();
				Assert.Equal("13800000001", share.play_ID);
				Assert.Equal("张三", share.play_funs_name);
				// The score shown is the account's bank value on the server.
				Assert.Equal(s.Server.Accounts["13800000001"].Bank, share.play_score);
				Assert.False(playShareData.TOURIST_LOGIN);
				Assert.Equal("", PlayerPrefs.GetString("userName"));
			}
		}

		[Fact]
		public void NotConnectedLoginConnectsFirst()
		{
			using (Session s = new Session())
			{
				s.Connect();
				s.Server.Stop();
				// Stopping the server after connecting drops the link, and the screen reports the
				// failure.
				Assert.True(s.RunUntil(() => s.Shows("链接服务器失败")), s.Screen);
				s.Type("type username 13800000001");
				s.Type("type password 123456");
				s.Type("call LoginToServer.LoginServer");
				// This message is shown within the call, because the login is refused while the
				// link is down.
				Assert.Contains("label loginmessage: 服务器未链接", s.Screen);
			}
			// Back at login while still connected, the saved server keeps its port: login logs in again, and after a drop reconnects.
			using (Session s = new Session())
			{
				s.Type("toggle checkbox on");
				s.LogIn();
				// Escape leaves the lobby for login with the link still open.
				s.Type("key Escape");
				Assert.True(s.RunUntil(() => Application.loadedLevelName == "login"), s.Screen);
				s.Run(0.2f);
				s.Type("toggle checkbox on");
				// The second login reuses the open link, with no Connect in between.
				s.Type("call LoginToServer.LoginServer");
				Assert.True(s.RunUntil(() => Application.loadedLevelName == "selectGame"), s.Screen);
				s.Type("key Escape");
				Assert.True(s.RunUntil(() => Application.loadedLevelName == "login"), s.Screen);
				s.Run(0.2f);
				s.Server.Stop();
				Assert.True(s.RunUntil(() => s.Shows("链接服务器失败")), s.Screen);
				// Once the server is gone, the same call reports that there is no link.
				s.Type("call LoginToServer.LoginServer");
				Assert.Contains("label loginmessage: 服务器未链接", s.Screen);
			}
		}

		[Fact]
		public void TouristLoginConnectsToTheFirstRowThenLogsIn()
		{
			using (Session s = new Session())
			{
				s.Type("call LoginToServer.touristLogin");
				// The first tourist tap finds no link, reports it and starts connecting; the
				// second tap, made after connecting, logs in.
				Assert.Contains("label loginmessage: 服务器未链接", s.Screen);
				Assert.True(s.RunUntil(() => s.Shows("链接服务器成功")), s.Screen);
				s.Type("call LoginToServer.touristLogin");
				Assert.True(s.RunUntil(() => Application.loadedLevelName == "selectGame"), s.Screen);
				Assert.True(playShareData.TOURIST_LOGIN);
				// The tourist id is shorter than the 11-digit member ids.
				Assert.True(playShareData.getInstance().play_ID.Length < 10);
			}
		}

		[Fact]
		public void RegisterButtonNeedsAConnection()
		{
			using (Session s = new Session())
			{
				s.Type("call LoginToServer.registerMsg");
				Assert.Contains("label loginmessage: 请输入效验码", s.Screen);
				s.Connect();
				s.Type("call LoginToServer.registerMsg");
				s.Run(0.1f);
				Assert.Equal("register", Application.loadedLevelName);
				// Register writes mode 206 into the current game and loads the register scene.
				Assert.Equal(206, playShareData.getInstance().play_currentGame);
			}
		}

		[Fact]
		public void HousekeepingButtons()
		{
			using (Session s = new Session())
			{
				s.Type("type username 13800000001");
				s.Type("call LoginToServer.ClearChat");
				// ClearChat empties the username input.
				Assert.Contains("input username: \n", s.Screen);
				int cleaned = Caching.cleanCount;
				s.Type("call LoginToServer.clearCache");
				// clearCache cleans the engine cache exactly once.
				Assert.Equal(cleaned + 1, Caching.cleanCount);
				s.Type("call LoginToServer.downLoadUrl");
				Assert.Contains("OpenURL http://www.caldavik.example", s.Logged);
				s.Type("call LoginToServer.onChangeSound");
				Assert.Contains("button soundButton [喇叭关]", s.Screen);
				Assert.Contains("playing GAME_BG_selectgame (volume 0", s.Screen);
				s.Type("call LoginToServer.onChangeSound");
				Assert.Contains("button soundButton [喇叭开]", s.Screen);
				s.Connect();
				s.Type("call LoginToServer.ExitGame");
				Assert.True(Application.isQuitting);
				// Quitting also closes the socket to the server.
				Assert.False(ChatClient.GetSingleton()._chatMgr.client._socket.Connected);
			}
			using (Session s = new Session())
			{
				playShareData.USING_KBE = true;   // its interface, too, is made only by a connect
				s.Type("call LoginToServer.ExitGame");   // before any server was chosen
				// Quitting does not depend on a link having been made.
				Assert.True(Application.isQuitting);
			}
		}

		[Fact]
		public void TheLinkIsKeptAndComesBackAfterTheServerReturns()
		{
			using (Session s = new Session())
			{
				s.LogIn();
				s.Run(12);
				// After twelve idle seconds in the lobby, the server has received message 99 at
				// least twice and the lobby is still open.
				Assert.True(s.Server.Received(99) >= 2);
				Assert.Equal("selectGame", Application.loadedLevelName);

				s.Type("key T");
				// Key T raises play_test_count.
				Assert.True(s.RunUntil(() => playShareData.play_test_count > 0), s.Logged);

				// The port is kept so that a new server can listen where the old one did.
				int port = s.Server.Port;
				s.Server.Stop();
				// Losing the server takes the client back to login.
				Assert.True(s.RunUntil(() => Application.loadedLevelName == "login"), s.Screen);
				server::StandInServer.GameServer again = Session.StartServer(port);
				// The link comes back within 20 s once a server listens on the port; finally stops
				// this second server, because Dispose stops only the session's own server.
				try { Assert.True(s.RunUntil(() => ChatClient.GetSingleton()._chatMgr.connectToServer, 20), s.Logged); }
				finally { again.Stop(); }
			}
		}

		[Fact]
		public void ANewPublicIdCleansTheCacheAndIsSaved()
		{
			using (Session s = new Session())
			{
				// An older stored id is what triggers the cleaning.
				PlayerPrefs.SetString("sourceCodeVersion", "old");
				int cleaned = Caching.cleanCount;
				s.Connect();
				s.Run(1.5f);
				// Within 1.5 s of connecting, the cache is cleaned once and the current public id
				// is stored in place of the old one.
				Assert.Equal(cleaned + 1, Caching.cleanCount);
				Assert.Equal(getPublicId.getPublicIdentifle(), PlayerPrefs.GetString("sourceCodeVersion"));
				Assert.NotEqual("", PlayerPrefs.GetString("sourceCodeVersion"));
			}
		}

		[Fact]
		public void LoginTimesOutAgainstAServerThatNeverAnswers()
		{
			using (Session s = new Session())
			{
				s.Connect();
				s.Type("type username 13800000001");
				s.Type("type password wrong");
				s.Type("call LoginToServer.LoginServer");
				Assert.True(s.RunUntil(() => s.Shows("label loginmessage: 用户名或者密码错误")), s.Screen);
				// From now on the server never answers a login: each try gets its own timeout.
				s.Server.Handle(10, (x, r) => { });
				s.Type("type password 123456");
				s.Type("call LoginToServer.LoginServer");
				// The waiting text is shown at once.
				Assert.Contains("登录服务器,请稍候...", s.Screen);
				s.Run(3.5f);
				// 3.5 s of game time is enough for the timeout message to appear.
				Assert.Contains("label loginmessage: 登录服务器超时", s.Screen);
			}
		}
	}
}
