/*
 * Exercises the boot scene and the loadProgress loading screen that leads from the hall or a game
 * into a game scene. OpenLoading sets the static GAME_LOAD_GAME index and loads loadProgress,
 * which maps the index to a scene. Index 0 leads to login, 2 to game_fishHappy, 3 to game_horse
 * and 5 to game_cattles. With the preloader on, index 4 stays in loadProgress until every bundle
 * is fetched, and index 6 stays there and logs an error. Game scenes are filled from asset bundles
 * fetched under IP_web, so the tests also check the download and cache log lines and the error
 * shown when a bundle cannot be opened.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Host;
using UnityEngine;
using UnityNetwork;
using Xunit;

namespace Tests
{
	public class LoadingTests
	{
		/// <summary>
		/// Counts non-overlapping literal matches; Escape keeps brackets and dots in the text from
		/// acting as regex syntax.
		/// </summary>
		static int Count(string text, string part) { return Regex.Matches(text, Regex.Escape(part)).Count; }
		static int Tagged(string tag) { return EngineHost.SceneObjects.Count(g => g.tag == tag); }
		static bool Exists(string name) { return EngineHost.SceneObjects.Any(g => g.name == name); }

		/// <summary>As the hall's seat click (or a game's exit with OUT_GAME) does: set the game, open the loading screen.</summary>
		static void OpenLoading(Session s, int game, string scene)
		{
			playShareData.GAME_LOAD_GAME = game;
			Application.LoadLevel("loadProgress");
			// Waits up to 10 s of game time, the RunUntil default.
			Assert.True(s.RunUntil(() => Application.loadedLevelName == scene), s.Screen);
		}

		[Fact]
		public void BootMakesServicesOnceAndGoesToLogin()
		{
			using (Session s = new Session(firstScene: "boot"))
			{
				Assert.True(s.RunUntil(() => Application.loadedLevelName == "login"), s.Screen);
				// A second boot must not create a second copy of the services.
				Application.LoadLevel("boot");
				Assert.True(s.RunUntil(() => s.Shows("playing GAME_BG_login")), s.Screen);
				OpenLoading(s, 0, "login");
				s.Run(0.2f);
				Assert.Equal(1, Count(s.Logged, "创建声音管理"));
				Assert.Equal(1, Count(s.Logged, "创建网络消息对象"));
				Assert.Equal(1, Tagged("MusicMngr"));
				Assert.Equal(1, Tagged("NetMessage"));
				// A count of one for each tag, after two boots and a loading screen, shows that
				// each object is made once.
				Assert.Equal(1, Tagged("loadProgress"));
			}
		}

		[Fact]
		public void HallSeatOpensTheGameThroughTheLoadingScreenAndExitGoesBackToTheHall()
		{
			using (Session s = new Session())
			{
				s.LogIn();
				s.Type("call selectGame.onclck 0");
				Assert.True(s.RunUntil(() => Application.loadedLevelName == "hallScene" && ((fishHall)Commands.FindComponent("fishHall")).bGetTableMessage), s.Screen);
				s.Type("onclick corssSet1/Label1/Button2");
				Assert.True(s.RunUntil(() => Application.loadedLevelName == "loadProgress"), s.Screen);
				// Takes the first setProgressBack whose object is not tagged loadProgress, which
				// skips the tagged instance counted in the boot test.
				setProgressBack screen = EngineHost.SceneObjects.Select(g => g.GetComponent<setProgressBack>()).First(b => b != null && b.tag != "loadProgress");
				// Game 0 picked in the lobby shows the logo and background sprites numbered 0.
				Assert.Equal("logo0", screen.loadLogo.sprite.name);
				Assert.Equal("background0", screen.loadBack.sprite.name);
				Assert.True(s.RunUntil(() => Application.loadedLevelName == "game_fishfrog"), s.Screen);

				// The game's exit sets OUT_GAME and goes back through the loading screen.
				s.Type("call fishMain.exitLogint");
				Assert.True(s.RunUntil(() => Application.loadedLevelName == "hallScene"), s.Screen);
				Assert.False(playShareData.OUT_GAME);
			}
		}

		[Fact]
		public void GameSceneIsFilledFromItsBundleOrShowsTheError()
		{
			using (Session s = new Session())
			{
				OpenLoading(s, 2, "game_fishHappy");
				// The overlay is on screen as soon as the scene loads, and it goes away once the
				// bundle is in.
				Assert.Contains("loading overlay, progress", s.Screen);
				Assert.True(s.RunUntil(() => !s.Shows("loading overlay")), s.Screen);
				Assert.True(Exists("game_fishHappy_background") && Exists("game_fishHappy_scenery"), s.Screen);

				// A file URL to a missing folder makes the bundle fetch fail, so the error path
				// runs.
				playShareData.IP_web = "file:///nonexistent/";
				OpenLoading(s, 3, "game_horse");
				Assert.True(s.RunUntil(() => s.Shows("gui label: Couldn't open file /nonexistent/windows/game_horse/game_horse.assetbundle")), s.Screen);
				Assert.True(s.RunUntil(() => !s.Shows("loading overlay")), s.Screen);
				Assert.Contains("收到错误消息", s.Logged);
				// Nothing from the failed bundle is placed in the scene.
				Assert.False(Exists("game_horse_background"));
			}
		}

		[Fact]
		public void PreloaderLoadsEveryBundleThenOpensTheGame()
		{
			using (Session s = new Session())
			{
				HostApp.Settings.Preloader = true;
				// Clearing the cache first makes the preloader download each bundle.
				s.Type("call LoginToServer.clearCache");
				OpenLoading(s, 4, "loadProgress");
				UISlider bar = ((InitLoadGame)Commands.FindComponent("InitLoadGame")).progressBar;
				// Records the start value and then every change.
				List<float> values = new List<float> { bar.value };
				bar.onChange.Add(() => values.Add(bar.value));
				Assert.True(s.RunUntil(() => Application.loadedLevelName == "game_onePerson"), s.Screen);
				Assert.Equal(1, values[values.Count - 1]);
				// OrderBy is stable, so equality with the sorted copy means no recorded value was
				// lower than the one before it.
				Assert.Equal(values.OrderBy(v => v), values);
				foreach (string bundle in new[] { "background", "scenery" })
					Assert.NotNull(ABMgr.I.GetAssetBundle(playShareData.IP_web + "windows/game_onePerson/" + bundle + ".assetbundle"));

				OpenLoading(s, 6, "loadProgress");
				s.Run(0.5f);
				// Half a second after it is opened, index 6 has not left the loading screen.
				Assert.Equal("loadProgress", Application.loadedLevelName);
				Assert.Contains("加载的游戏不存在！", s.Logged);
			}
		}

		[Fact]
		public void LoadingBarFillsOverItsTimeAndStops()
		{
			using (Session s = new Session())
			{
				Application.LoadLevel("boot");
				s.Run(6);
				Assert.Contains("gui texture WinBackground at 0,0 size 854x480", s.Screen);
				// Six seconds in, the bar is about half full, 0.49 to 0.59 of its width, on an
				// 854x480 screen.
				Assert.Matches("texture OptionItemBack .*, 0\\.(49|5\\d) of its width", s.Screen);
				s.Run(6.2f);
				// After 12.2 s in all, the bar and its background are gone and the scene is still
				// boot.
				Assert.DoesNotContain("gui texture", s.Screen);
				Assert.Equal("boot", Application.loadedLevelName);
			}
		}

		[Fact]
		public void ClearingTheCacheMakesTheNextLoadDownloadAgain()
		{
			using (Session s = new Session())
			{
				s.Type("call LoginToServer.clearCache");
				string url = "game_cattles/game_cattles.assetbundle";
				for (int visit = 0; visit < 3; visit++)
				{
					// The cache is cleared before visits 0 and 2, so those two visits download and
					// visit 1 reads the cache: 2 downloads and 1 cache hit.
					if (visit == 2) s.Type("call LoginToServer.clearCache");
					OpenLoading(s, 5, "game_cattles");
					Assert.True(s.RunUntil(() => Exists("game_cattles_background")), s.Screen);
					// Index 0 leads back to login, so the next visit loads the game scene anew.
					OpenLoading(s, 0, "login");
				}
				Assert.Equal(2, Count(s.Logged, "[engine] downloading " + playShareData.IP_web + "windows/" + url));
				Assert.Equal(1, Count(s.Logged, "[engine] bundle from cache " + playShareData.IP_web + "windows/" + url));
			}
		}
	}
}
