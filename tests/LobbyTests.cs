/*
 * Tests the lobby, the selectGame scene, reached by logging in through the login scene as a member
 * or as the tourist. The tests check the score and online figures the server sends, game picks
 * that write the current game into playShareData before the hall loads, the icon carousel on its
 * scroll bar, the account service buttons that load the register scene with a mode code, logout
 * back to login, sharing and sound. Frame steps a single 20 ms frame, so a test can tell what a
 * click changes at once from what changes only on the next frame.
 */
using UnityEngine;
using UnityNetwork;
using Xunit;

namespace Tests
{
	public class LobbyTests
	{
		static playShareData Share { get { return playShareData.getInstance(); } }

		/// <summary>Server code (unless the saved one is restored into its input), login as a member (or the tourist), until the lobby shows its figures.</summary>
		static void EnterLobby(Session s, bool tourist = false)
		{
			s.Run(0.1f);
			// When the login scene already shows code 1000, as after a logout in the same session,
			// the link is kept and Connect is skipped.
			if (!s.Shows("input xiaoYanMa: 1000")) s.Connect();
			s.Type("type username 13800000001");
			s.Type("type password 123456");
			// The checkbox is turned on so that the login is saved.
			s.Type("toggle checkbox on");
			s.Type(tourist ? "call LoginToServer.touristLogin" : "call LoginToServer.LoginServer");
			// The lobby counts as entered only once both the name and the online label are shown.
			Assert.True(s.RunUntil(() => s.Shows("label userID: " + (tourist ? "游客" : "张三")) && s.Shows("label userOnline:"), 30), s.Screen + s.Logged);   // a late reply still enters
		}

		/// <summary>
		/// Run(0.02) steps exactly one frame, because its loop runs at t = 0 and stops at t = 0.02.
		/// </summary>
		static void Frame(Session s) { s.Run(0.02f); }

		[Fact]
		public void LobbyShowsFiguresOnlineCountAndOperatorWarning()
		{
			using (Session s = new Session())
			{
				EnterLobby(s);
				Assert.True(s.RunUntil(() => s.Shows("label userOnline: 1") && s.Shows("label userScore: 100000")), s.Screen);
				using (RawClient other = new RawClient(s.Server.Port))
				{
					other.Login("13800000002", "654321");
					Assert.True(s.RunUntil(() => s.Shows("label userOnline: 2")), s.Screen);
					// The broadcast uses public message id 2, so the count stays at 2.
					s.Server.Broadcast(null, 33, 2, 99);   // only public message id 1 carries the count
					s.Run(0.3f);
					Assert.Contains("label userOnline: 2", s.Screen);
					s.Server.Operator("warn 系统维护");
					Assert.True(s.RunUntil(() => s.Shows("label warnMessage: 系统维护")), s.Screen);
					s.Server.Operator("clear");
					Assert.True(s.RunUntil(() => !s.Shows("warnMessage")), s.Screen);
				}
				// Disposing the second client brings the count back to 1.
				Assert.True(s.RunUntil(() => s.Shows("label userOnline: 1")), s.Screen);
			}
		}

		[Fact]
		public void PickingAGameSetsItAndLoadsTheHallOnce()
		{
			using (Session s = new Session())
			{
				EnterLobby(s);
				s.Type("call selectGame.onclck 6");
				Frame(s);
				// Index 6 leaves both the scene and the current game unchanged.
				Assert.Equal("selectGame", Application.loadedLevelName);
				Assert.Equal(0, Share.play_currentGame);
				s.Type("call selectGame.onclck 2");
				s.Type("call selectGame.onclck 5");   // the second tap while the hall loads
				// The current game still holds the first pick after the second tap.
				Assert.Equal(playShareData.GAME_FISH_3dHORSE, Share.play_currentGame);
				Frame(s);
				// The hall loads on the next frame, not within the click.
				Assert.Equal("hallScene", Application.loadedLevelName);

				Application.LoadLevel("selectGame");
				s.Run(0.1f);
				// Escape logs out to the login scene, where the tourist then logs in.
				s.Type("key Escape");
				EnterLobby(s, tourist: true);
				s.Type("call selectGame.onclck 7");
				// For the tourist, the picked game id is raised by 100.
				Assert.Equal(playShareData.GAME_FISH_NMW + 100, Share.play_currentGame);
				Frame(s);
				Assert.Equal("hallScene", Application.loadedLevelName);
			}
		}

		[Fact]
		public void CarouselMovesWithButtonsAndDragWithinTheBar()
		{
			using (Session s = new Session())
			{
				EnterLobby(s);
				UIScrollBar bar = (UIScrollBar)Host.Commands.FindComponent("UIScrollBar");
				UISprite[] icons = ((selectGame)Host.Commands.FindComponent("selectGame")).selectGameSp;
				AudioSource button = GameObject.FindGameObjectWithTag("MusicMngr").GetComponents<AudioSource>()[1];
				s.Type("call selectGame.moveScrollBarLeft");
				// Pressing left at 0 leaves the bar at 0.
				Assert.Equal(0f, bar.value);
				// The button sound is stopped here, so the isPlaying check below shows a new play
				// caused by the presses to the right.
				button.Stop();
				for (int i = 0; i < 3; i++) s.Type("call selectGame.moveScrollBarRight");
				Frame(s);
				// Each press moves the bar by 0.03, so three presses make 0.09.
				Assert.Equal(0.09f, bar.value, 3);
				Assert.Equal(200, icons[1].width);
				// The icon at index 1 grows to 200 while the other seven stay at 160.
				Assert.All(new[] { 0, 2, 3, 4, 5, 6, 7 }, i => Assert.Equal(160, icons[i].width));
				Assert.True(button.isPlaying && button.clip.name == "button_selectGame");

				s.Type("drag 400 200 390 200");   // a short drag to the left is a big step right
				s.Run(0.1f);
				// Even a 10-pixel drag takes the bar to its end at 1 and enlarges the last icon.
				Assert.Equal(1f, bar.value);
				Assert.Equal(200, icons[7].width);
				Assert.Equal(160, icons[1].width);
				s.Type("drag 300 200 800 210");
				s.Run(0.1f);
				// A 500-pixel drag to the right gives 1 − 0.03 × 854 / 500, about 0.9488.
				Assert.Equal(1f - 0.03f * 854f / 500f, bar.value, 3);
			}
		}

		[Fact]
		public void AccountServicesSetTheirModeAndLoadRegister()
		{
			using (Session s = new Session())
			{
				EnterLobby(s);
				// Each service method is paired with the mode code it writes into the current
				// game.
				var services = new[] { ("password", 207), ("giveScore", 208), ("payScore", 210), ("playUpScore", 211), ("playDownScore", 212) };
				foreach (var (method, mode) in services)
				{
					s.Type("call selectGame." + method);
					Frame(s);
					Assert.Equal("register", Application.loadedLevelName);
					Assert.Equal(mode, Share.play_currentGame);
					Application.LoadLevel("selectGame");
					// The next service waits until the lobby shows its figures again.
					Assert.True(s.RunUntil(() => s.Shows("label userOnline: 1")), s.Screen);
				}
			}
		}

		[Fact]
		public void LogoutByButtonEscapeOrMenuSends9AndLoginWorksAgain()
		{
			using (Session s = new Session())
			{
				foreach (string exit in new[] { "call selectGame.onExit", "key Escape", "key Menu" })
				{
					EnterLobby(s);
					// The server counts one online account before each exit.
					Assert.True(s.RunUntil(() => s.Server.OnlineCount() == 1));
					s.Type(exit);
					if (exit.StartsWith("call")) Assert.DoesNotContain("playing GAME_BG_selectgame", s.Screen);   // the login scene starts it again
					Frame(s);
					Assert.Equal("login", Application.loadedLevelName);
					// Each way out logs the account out on the server.
					Assert.True(s.RunUntil(() => s.Server.OnlineCount() == 0));
					lock (s.Server.Sync) Assert.Single(s.Server.Sessions);   // the socket stays open
				}
			}
		}

		[Fact]
		public void ShareCopiesTheUrlAndSoundButtonMutes()
		{
			using (Session s = new Session())
			{
				EnterLobby(s);
				// The share panel starts hidden; shareGame toggles it, and copyUrl puts the
				// panel's URL on the system clipboard.
				Assert.DoesNotContain("shareUrl", s.Screen);
				s.Type("call selectGame.shareGame");
				Assert.Contains("label sharePanel/shareUrl: http://www.caldavik.example/share", s.Screen);
				s.Type("call selectGame.copyUrl");
				Assert.Equal("http://www.caldavik.example/share", GUIUtility.systemCopyBuffer);
				s.Type("call selectGame.shareGame");
				Assert.DoesNotContain("shareUrl", s.Screen);

				s.Type("call selectGame.onChangeSound");
				Assert.Contains("button soundButton [喇叭关]", s.Screen);
				// Muting sets the lobby music's volume to 0.
				Assert.Contains("playing GAME_BG_selectgame (volume 0", s.Screen);
				s.Type("call selectGame.onChangeSound");
				Assert.Contains("button soundButton [喇叭开]", s.Screen);
			}
			// Opened with only the link there and no music manager yet: the lobby makes one before its sound button reads it.
			using (Session s = new Session(firstScene: "helloWorld"))
			{
				Object.Instantiate(Host.Prefabs.NetServer);
				// The lobby loads in helloWorld with only the network prefab added.
				Application.LoadLevel("selectGame");
				s.Run(0.1f);
				// No exception in the log shows that the sound button found a music manager.
				Assert.DoesNotContain("Exception", s.Logged);
				Assert.Contains("playing GAME_BG_selectgame", s.Screen);
			}
		}
	}
}
