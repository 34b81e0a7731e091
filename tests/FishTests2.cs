extern alias server;
using System;
using System.Linq;
using System.Reflection;
using FISH;
using server::StandInServer;
using UnityEngine;
using UnityNetwork;
using Xunit;

namespace Tests
{
	/// <summary>Fishing part 2: bets, fire modes, locks, special weapons, waves, bank moves, the HUD and chat.</summary>
	public partial class FishTests
	{
		static GameServer.Session Seat(Session s, int seat) { return s.Server.SeatsAt(1, 1).Single(x => x.Seat == seat).Player; }

		/// <summary>A fish of that kind at (x, y), standing still unless given a speed, as the server sends it to seat 2.</summary>
		static fish Place(Session s, int kind, int netId, float x, float y, int speed = 0)
		{
			lock (s.Server.Sync)
			{
				s.Server.FishTables[(1, 1)].Fish.Add(new GameServer.SwimFish { NetId = netId, Kind = kind, Gone = DateTime.Now.AddMinutes(1) });
				s.Server.Send(Seat(s, 2), 24, kind, 1, netId, (int)(x * 100), (int)(y * 100), 0, speed, 1, 100000, 0, 0);
			}
			Assert.True(s.RunUntil(() => Swimming().Any(f => f.m_fishConfig.netId == netId)), s.Screen);
			return Swimming().First(f => f.m_fishConfig.netId == netId);
		}

		/// <summary>Seat 2 with score, every hit a kill, the stream held by a long wave; the other player at seat 5.</summary>
		static RawClient Table(Session s, int score = 10000)
		{
			s.Server.Accounts[User1].Game = score;
			Sit(s);
			lock (s.Server.Sync) { s.Server.FishRandom = new Fixed(true); s.Server.WaveLength = int.MaxValue; s.Server.StartWave(s.Server.FishTables[(1, 1)]); }
			Assert.True(s.RunUntil(() => !Swimming().Any() && playShareData.getInstance().play_wave_id == 1), s.Screen);
			RawClient other = Other(s);
			Assert.True(s.RunUntil(() => Main().tPlay[4].gameObject.activeSelf), s.Screen);
			s.Run(0.2f);
			return other;
		}

		static NetBitStream Ints(RawClient c, int id, out int[] v, int n)
		{
			NetBitStream r = c.Expect(id);
			v = new int[n];
			for (int i = 0; i < n && r != null; i++) r.ReadInt(out v[i]);
			return r;
		}

		[Fact]
		public void BetButtonsStepAndSwapTheCannonAndTheOtherSeatFollows()
		{
			using (Session s = new Session())
			using (RawClient other = Table(s))
			{
				for (int i = 0; i < 8; i++) s.Type("call fishMainUI.currentPlay_addPower");
				Assert.Contains("seat 2 [张三]: id 2, bet 90, score 10000, cannon 1", s.Screen);
				s.Type("call fishMainUI.currentPlay_addPower");
				Assert.Contains("seat 2 [张三]: id 2, bet 100, score 10000, cannon 2", s.Screen);
				// Held: a step about every 0.1 s until released.
				s.Type("call fishMainUI.pressAddBetButton");
				s.Run(0.65f);
				s.Type("call fishMainUI.releaseAddBetButton");
				s.Run(0.5f);
				Assert.Equal(150, Own().m_iBet);
				int[] v;
				for (NetBitStream r = Ints(other, 34, out v, 2); v[1] != 150; r = Ints(other, 34, out v, 2)) Assert.NotNull(r);
				Assert.Equal(2, v[0]);

				// The other player's bet: its seat changes cannon here.
				other.Send(34, 1, 1, 5, 200);
				Assert.True(s.RunUntil(() => s.Shows("seat 5 [李四]: id 5, bet 200, score 0, cannon 2")), s.Screen);

				// Limits min 15, max 100, step 20: down from the minimum wraps to 100, and down from 20 stops at 15.
				lock (s.Server.Sync) s.Server.Send(Seat(s, 2), 27, 1, 15, 100, 20, 30);
				Assert.True(s.RunUntil(() => Own().m_iBet == 15), s.Screen);
				s.Type("call fishMainUI.currentPlay_decPower");
				Assert.Equal(100, Own().m_iBet);
				for (int i = 0; i < 5; i++) s.Type("call fishMainUI.currentPlay_decPower");
				Assert.Equal(15, Own().m_iBet);
			}
		}

		[Fact]
		public void FireModesLockModeAndDoubleClickLockTheOtherSeatLocksAndLeavingUnlocks()
		{
			using (Session s = new Session())
			using (RawClient other = Table(s))
			{
				// Auto fire: fast shoots every 0.2 s, slow every 0.3 s.
				s.Type("call fishMainUI.currentPlay_autoFire");
				s.Run(0.99f);
				int fast = (10000 - playShareData.getInstance().game_show_score) / 10;
				s.Type("call fishMainUI.currentPlay_fastSlowButton");
				s.Run(0.99f);
				int slow = (10000 - playShareData.getInstance().game_show_score) / 10 - fast;
				s.Type("call fishMainUI.currentPlay_autoFire");
				Assert.True(fast == 5 && slow >= 3 && slow <= 4, fast + " " + slow);
				Assert.Contains("[慢1]", s.Screen);
				s.Run(1);
				Assert.Equal(10 * (fast + slow), 10000 - playShareData.getInstance().game_show_score);

				// Lock mode locks a big fish on screen: the line follows it, the cannon fires at it, 38 goes out.
				lock (s.Server.Sync) s.Server.FishRandom = new Fixed(false);
				fish big = Place(s, 17, 700, 3, 1);
				s.Type("call fishMainUI.currentPlay_locFish");
				Assert.True(s.RunUntil(() => s.Shows("locked on fish 700")), s.Screen);
				Assert.True(s.RunUntil(() => Own().bulletCount > 0), s.Screen);
				Ints(other, 38, out int[] v, 3);
				Assert.Equal(new[] { 2, 700, 1 }, v);
				// Another fish chosen by a double click on it.
				fish second = Place(s, 12, 701, -3, 1);
				Vector3 at = Main().mainCamera.WorldToScreenPoint(second.m_pos);
				s.Type("dblclick " + (int)at.x + " " + (int)at.y);
				Assert.True(s.RunUntil(() => s.Shows("locked on fish 701")), s.Screen);
				Ints(other, 38, out v, 3);
				Assert.Equal(new[] { 2, 701, 1 }, v);
				// Lock mode off: unlock.
				s.Type("call fishMainUI.currentPlay_locFish");
				s.Run(0.1f);
				Ints(other, 38, out v, 3);
				Assert.Equal(new[] { 2, 0, 0 }, v);

				// The other player's lock: seat 5's line follows the fish; when the fish leaves it unlocks,
				// and the own auto fire goes on.
				s.Type("call fishMainUI.currentPlay_autoFire");
				other.Send(38, 1, 1, 5, 700, 1);
				Assert.True(s.RunUntil(() => Main().tPlay[4].m_fishLocked == big), s.Screen);
				Assert.Contains("bullets 0, locked on fish 700", s.Screen.Split('\n').Single(l => l.Contains("seat 5")));
				Vector3 line = Main().tPlay[4].transform.Find("lockId").position;
				Assert.True(Vector3.Distance(line, big.m_pos) < 0.01f);
				big.m_speed = 1;
				Assert.True(s.RunUntil(() => !Main().tPlay[4].m_bPlayNetLock, 20), s.Screen);
				Assert.False(Main().tPlay[4].transform.Find("lockId").gameObject.activeSelf);
				Assert.True(Main().bAutoFire);
			}
		}

		[Fact]
		public void EngineCannonComesWithItsFishPaysDoubleAndEndsAfterItsShots()
		{
			using (Session s = new Session())
			using (RawClient other = Table(s))
			{
				Main().engineShots = 3;
				Place(s, GameServer.EngineKind, 800, 0, 1);
				s.Type("click 427 300");
				Assert.True(s.RunUntil(() => s.Shows("cannon 3, angle 0, bullets 0, engine cannon")), s.Screen);
				Ints(other, 35, out int[] v, 2);
				Assert.Equal(new[] { 2, 2 }, v);
				int before = s.Server.Accounts[User1].Game;
				Place(s, 3, 801, 0, 1);
				s.Type("click 427 300");
				Assert.True(s.RunUntil(() => s.Server.Accounts[User1].Game == before - 10 + 2 * 10 * GameServer.FishOdds(3)), s.Screen);
				for (int i = 0; i < 3; i++) { s.Type("click 427 300"); s.Run(0.3f); }
				Assert.True(s.RunUntil(() => !Own().m_engineFlag), s.Screen);
				Assert.Contains("cannon 1", s.Screen);
				Ints(other, 35, out v, 2);
				Assert.Equal(new[] { 2, 0 }, v);
				Assert.False(Seat(s, 2).FishEngine);
			}
		}

		[Fact]
		public void LaserFliesInCountsDownFiresAndPaysAndTheDelayedWinBlocksFiring()
		{
			using (Session s = new Session())
			using (RawClient other = Table(s))
			{
				Place(s, GameServer.LaserKind, 810, 0, 1);
				s.Type("click 427 300");
				int win = 10 * GameServer.FishOdds(GameServer.LaserKind);
				Assert.True(s.RunUntil(() => s.Shows("laser 9")), s.Screen);
				Assert.Contains("seat 2 [张三]: id 2, bet 10, score 9990, cannon 4", s.Screen);
				fish inLine = Place(s, 4, 811, 0, 3);
				Assert.True(s.RunUntil(() => !Own().bJiGuangFire, 15), s.Screen);
				Assert.False(inLine.m_fishConfig.box2d.enabled);
				Assert.True(s.RunUntil(() => !inLine.mc_fish.activeSelf, 1), s.Screen);
				Assert.Equal(9990 + win, playShareData.getInstance().game_show_score);
				Assert.Contains("cannon 1", s.Screen);

				// The delayed big win: the banner, no firing for 15 s, then the score. (The laser's shot
				// restarted the cannon's cooldown: the click waits it out.)
				Place(s, GameServer.DelayWinKind, 812, 0, 1);
				s.Run(0.3f);
				s.Type("click 427 300");
				win = 10 * GameServer.FishOdds(GameServer.DelayWinKind);
				Assert.True(s.RunUntil(() => s.Shows("big win " + win) && s.Shows("cannot fire")), s.Screen);
				int score = playShareData.getInstance().game_show_score;
				s.Type("click 427 300");
				s.Run(1);
				Assert.Equal(score, playShareData.getInstance().game_show_score);
				Assert.True(s.RunUntil(() => playShareData.getInstance().game_show_score == score + win, 16), s.Screen);
			}
		}

		[Fact]
		public void LightningSameKindChainAndBombTakeTheFishTheCodeSays()
		{
			using (Session s = new Session())
			using (RawClient other = Table(s))
			{
				// Lightning catches the small fish within 5 units; they fly to the seat.
				fish near = Place(s, 2, 820, 2, 1), far = Place(s, 2, 821, 6.5f, -3);
				Place(s, GameServer.LightningKind, 822, 0, 1);
				s.Type("click 427 300");
				Assert.True(s.RunUntil(() => !near.m_fishConfig.box2d.enabled), s.Screen);
				Assert.True(far.m_fishConfig.box2d.enabled);
				Assert.True(s.RunUntil(() => !near.mc_fish.activeSelf, 6), s.Screen);

				// A same-kind chain fish of the frog game (27) takes every kind-1 fish and pays for them.
				fish one = Place(s, 1, 830, -4, 2), two = Place(s, 1, 831, 4, 2);
				Place(s, 27, 832, 0, 1);
				int before = s.Server.Accounts[User1].Game;
				s.Type("click 427 300");
				Assert.True(s.RunUntil(() => !one.m_fishConfig.box2d.enabled && !two.m_fishConfig.box2d.enabled), s.Screen);
				Assert.Equal(before - 10 + 10 * (GameServer.FishOdds(27) + 2 * GameServer.FishOdds(1)), s.Server.Accounts[User1].Game);
				Assert.True(s.RunUntil(() => EngineHost.SceneObjects.Count(g => g.name.StartsWith("killSameFishLight") && g.activeInHierarchy) == 2), s.Screen);

				// A bomb (36) takes the fish within 5 units, not those further.
				fish close = Place(s, 3, 840, 3, 1), away = Place(s, 3, 841, -6.5f, -3);
				Place(s, 36, 842, 0, 1);
				s.Type("click 427 300");
				Assert.True(s.RunUntil(() => !close.m_fishConfig.box2d.enabled), s.Screen);
				Assert.True(away.m_fishConfig.box2d.enabled);
				// Its banner waits for the chain fish's to go: one at a time.
				Assert.True(s.RunUntil(() => s.Shows("big win " + 10 * GameServer.FishOdds(36)), 10), s.Screen);
			}
		}

		[Fact]
		public void WavesFastOutAndLockScreenChangeTheFish()
		{
			using (Session s = new Session())
			using (RawClient other = Table(s))
			{
				GameServer.FishTable t = s.Server.FishTables[(1, 1)];
				fish a = Place(s, 5, 850, 0, 2);
				a.m_speed = 0.02f;
				lock (s.Server.Sync) s.Server.FastOut(t, 3);
				Assert.True(s.RunUntil(() => Math.Abs(a.m_speed - 0.06f) < 0.001f), s.Screen);

				lock (s.Server.Sync) s.Server.LockScreen(t, 1);
				Assert.True(s.RunUntil(() => s.Shows("screen locked")), s.Screen);
				Vector3 at = a.m_pos;
				s.Run(0.5f);
				Assert.Equal(at, a.m_pos);
				Assert.True(s.RunUntil(() => !s.Shows("screen locked")), s.Screen);
				s.Run(0.2f);
				Assert.NotEqual(at, a.m_pos);

				// A wave: new background, the wave sound, the fish cleared; then its end.
				lock (s.Server.Sync) { s.Server.WaveLength = 3; s.Server.StartWave(t); }
				Assert.True(s.RunUntil(() => !Swimming().Contains(a)), s.Screen);
				Assert.Equal(2, playShareData.getInstance().play_wave_id);
				Assert.Equal("background2", Main().background.sprite.name);
				Assert.Contains("playing waveStart", s.Screen);
				Assert.True(s.RunUntil(() => s.Logged.Contains("第2波过场结束"), 40), s.Screen);
			}
		}

		[Fact]
		public void WithdrawAndDepositMoveScoreBetweenBankAndGameOnThePanel()
		{
			using (Session s = new Session())
			using (RawClient other = Table(s, 0))
			{
				// Members' game score is 0: the panel shows the bank; withdrawing moves it all to the game.
				s.Type("call fishMainUI.button_ShowScorePlane");
				Assert.Contains("label getScore/value_coin: 100000", s.Screen);
				s.Type("call fishMainUI.button_getScore");
				Assert.True(s.RunUntil(() => s.Shows("label getScore/value_coin: 0") && s.Shows("label getScore/value_score: 100000")), s.Screen);
				Assert.Contains("seat 2 [张三]: id 2, bet 10, score 100000", s.Screen);
				Assert.Equal((100000, 0), (s.Server.Accounts[User1].Game, s.Server.Accounts[User1].Bank));
				// The other player's table (21) shows the new score.
				bool seen = false;
				for (NetBitStream r = TableOf(other, 2); r != null && !seen; r = TableOf(other, 2))
				{
					r.ReadInt(out int t1); r.ReadInt(out int seat); r.ReadInt(out int score);
					seen = seat == 2 && score == 100000;
				}
				Assert.True(seen);

				s.Type("call fishMainUI.button_saveScore");
				Assert.True(s.RunUntil(() => s.Shows("label getScore/value_coin: 100000") && s.Shows("label getScore/value_score: 0")), s.Screen);
				Assert.Equal((0, 100000), (s.Server.Accounts[User1].Game, s.Server.Accounts[User1].Bank));
				// Nothing to deposit: nothing is sent.
				s.Type("call fishMainUI.button_saveScore");
				s.Run(0.3f);
				Assert.Equal(100000, s.Server.Accounts[User1].Bank);
			}
		}

		[Fact]
		public void MenuHidesAndShowsMultiplesLatencyAndSystemWarning()
		{
			using (Session s = new Session())
			{
				Sit(s);
				Assert.Contains("menu shown", s.Screen);
				s.Type("call fishMainUI.button_hiddenGuiButton");
				s.Run(0.4f);
				Assert.Contains("menu hidden", s.Screen);
				Assert.Contains("button fishMainUI/showButton", s.Screen);
				Assert.Equal(-120, Host.Commands.FindComponent("TweenPosition").transform.localPosition.y);
				s.Type("call fishMainUI.button_hiddenGuiButton");
				s.Run(0.4f);
				Assert.Contains("menu shown", s.Screen);

				s.Type("call fishMainUI.showMulti");
				Assert.Contains("multiples: 1:2 2:3", s.Screen);
				s.Type("call fishMainUI.showMulti");
				Assert.DoesNotContain("multiples", s.Screen);

				Assert.True(s.RunUntil(() => s.Shows("netMessage: 网络延迟:"), 15), s.Screen);
				Assert.True(playShareData.getInstance().ping_recve_time > 0);

				s.Server.Operator("warn 系统维护");
				Assert.True(s.RunUntil(() => s.Shows("label fishMainUI/systemMessage: 系统维护")), s.Screen);
				s.Server.Operator("clear");
				Assert.True(s.RunUntil(() => !s.Shows("systemMessage")), s.Screen);
			}
		}

		[Fact]
		public void ChatGoesBetweenThePlayersAtTheTable()
		{
			using (Session s = new Session())
			using (RawClient other = Table(s))
			{
				s.Type("call button_chat.showChatPlane");
				s.Type("type chatInput 你好");
				s.Type("key Return");
				s.Run(0.1f);
				NetBitStream r = other.Expect(11);
				r.ReadInt(out int table); r.ReadInt(out int flag); r.ReadString(out string line);
				Assert.Equal((1, "[8bddfc]张三:[-] 你好"), (table, line));
				other.Send(11, 1, 1, "李四: 好啊");
				Assert.True(s.RunUntil(() => s.Shows("chatList: [8bddfc]张三:[-] 你好 | 李四: 好啊")), s.Screen);
			}
		}

		[Fact]
		public void MendedSlipsPoolRemovalNetScaleAndColourAndSeatLockIcon()
		{
			using (Session s = new Session())
			{
				Sit(s);
				// removePoolFish visits the fish after a removal (here the same fish twice in a row).
				fishPool pool = Fish().m_fishPool;
				fish f = Fish().newFish(3, false);
				pool.addFish(f, false);
				pool.addFish(f, false);
				pool.removePoolFish(f);
				Assert.DoesNotContain(f, pool.m_fishPoolList.Cast<fish>());

				// Type-3 nets keep their own scale; seat colours are 0-255 values.
				Own().showFishNet(Vector3.zero, 3, 1000);
				GameObject net = EngineHost.SceneObjects.Last(g => g.name.StartsWith("fishNet3_2") && g.activeInHierarchy);
				Assert.Equal(0.8f, net.transform.localScale.x, 3);
				Color c = net.transform.GetChild(0).GetComponent<SpriteRenderer>().color;
				Assert.Equal((220 / 255f, 0f, 28 / 255f), (c.r, c.g, c.b));

				// Each seat has its own lock icon.
				Assert.Equal("fishLock4", Main().tPlay[4].transform.Find("lockId").GetComponent<SpriteRenderer>().sprite.name);
			}
		}
	}
}
