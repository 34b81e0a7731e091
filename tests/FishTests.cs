extern alias server;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using FISH;
using server::StandInServer;
using UnityEngine;
using UnityNetwork;
using Xunit;

namespace Tests
{
	public partial class FishTests
	{
		const string User1 = "13800000001", Pwd1 = "123456", User2 = "13800000002", Pwd2 = "654321";

		/// <summary>Logs in, opens the first fish game's hall and clicks seat 2 at table 1; the loading screen then opens the game scene.</summary>
		static void Sit(Session s)
		{
			fishHall hall = HallTests.Enter(s, playShareData.GAME_FISH_JINCHAN);
			Assert.True(s.RunUntil(() => hall.bGetTableMessage), s.Screen);
			int limits = Limits(s);
			s.Type("onclick corssSet0/Label1/Button1");
			Assert.True(s.RunUntil(() => Application.loadedLevelName != playShareData.FISH_HALL_FROG), s.Screen);
			if (Application.loadedLevelName == playShareData.FISH_GAME_PROGRESS) Application.LoadLevel(playShareData.FISH_GAME_FROG);
			Assert.True(s.RunUntil(() => Application.loadedLevelName == playShareData.FISH_GAME_FROG && Limits(s) > limits), s.Screen);
		}

		/// <summary>How many table limits (27) the client has had.</summary>
		static int Limits(Session s) { return s.Logged.Split("收到进入鱼机界面消息").Length - 1; }

		static fishMain Main() { return GameObject.FindWithTag("MainCamera").GetComponent<fishMain>(); }
		static player Own() { return Main().tPlay[Main().iCurrentPlay]; }
		static fishManager Fish() { return (fishManager)typeof(fishMain).GetField("fManager", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Main()); }
		static IEnumerable<fish> Swimming()
		{
			fishPool pool = Fish().m_fishPool;
			return pool.m_fishPoolList.Cast<fish>().Concat(pool.m_fishGroupList.Cast<fishGroup>().SelectMany(g => g.m_groupList.Cast<fish>()));
		}
		/// <summary>A second player at table 1: logged in, seated at seat 5.</summary>
		static RawClient Other(Session s)
		{
			RawClient other = new RawClient(s.Server.Port);
			other.Login(User2, Pwd2);
			other.Send(27, 1, 1, 5);
			return other;
		}

		/// <summary>The next 21 that lists n players, or null.</summary>
		static NetBitStream TableOf(RawClient c, int n)
		{
			for (NetBitStream r = c.Expect(21); r != null; r = c.Expect(21))
			{
				r.ReadInt(out int table);
				r.ReadInt(out int count);
				if (count == n) return r;
			}
			return null;
		}

		static IEnumerable<bullet> Bullets() { return EngineHost.SceneObjects.Where(g => g.activeInHierarchy).Select(g => g.GetComponent<bullet>()).Where(b => b != null); }

		/// <summary>A stream that always answers the lowest (kill) or the highest (miss) value.</summary>
		sealed class Fixed : System.Random
		{
			readonly bool low;
			public Fixed(bool low) { this.low = low; }
			public override int Next(int max) { return low ? 0 : Math.Max(max - 1, 0); }
			public override int Next(int min, int max) { return low ? min : Math.Max(max - 1, min); }
		}

		[Fact]
		public void TakingASeatShowsTheSeatAndTheOtherPlayerAtTheTable()
		{
			using (Session s = new Session())
			{
				s.Server.Accounts[User1].Game = 1000;
				s.Server.Accounts[User2].Game = 700;
				Sit(s);
				Assert.True(s.RunUntil(() => s.Shows("seat 2 [张三]: id 2, bet 10, score 1000, cannon 1")), s.Screen);
				Assert.Contains("label showName1: 张三", s.Screen);
				Assert.DoesNotContain("seat 5", s.Screen);

				using (RawClient other = Other(s))
				{
					Ints(other, 27, out int[] limits, 3);
					Assert.Equal(new[] { 1, 10, 1000 }, limits);
					Assert.NotNull(TableOf(other, 2));
					Assert.True(s.RunUntil(() => s.Shows("seat 5 [李四]: id 5, bet 10, score 700")), s.Screen);
					Assert.Contains("label showName4: 李四", s.Screen);

					// The same seat cannot be taken twice.
					other.Send(27, 1, 1, 2);
					s.Run(0.5f);
					Assert.Equal("13800000001", Seat(s, 2).Account.Id);
				}
			}
		}

		[Fact]
		public void FishSwimInAlongTheirPathsInGroupsAndLeaveTheScreen()
		{
			using (Session s = new Session())
			{
				Sit(s);
				GameServer.FishTable table = s.Server.FishTables[(1, 1)];
				lock (s.Server.Sync) s.Server.SendFish(table, true);
				Assert.True(s.RunUntil(() => Fish().m_fishPool.m_fishGroupList.Count > 0), s.Screen);
				fishGroup group = (fishGroup)Fish().m_fishPool.m_fishGroupList[0];
				fish first = (fish)group.m_groupList[0];
				Assert.InRange(group.m_groupList.Count, 3, 5);
				int[] ids = group.m_groupList.Cast<fish>().Select(f => f.m_fishConfig.netId).ToArray();
				Assert.Equal(Enumerable.Range(ids[0], ids.Length), ids);
				Vector3 start = first.m_pos;
				s.Run(1);
				// The group keeps together, heading across the screen.
				Assert.True(Vector3.Distance(start, first.m_pos) > 1, first.m_pos.ToString());
				foreach (fish f in group.m_groupList) Assert.True(Vector3.Distance(f.m_pos, first.m_pos) < 2);

				// A still group of three on steps of 5 frames turning +1° then -1°: each fish takes every step,
				// and one that dies gives up only its own hold on the path.
				lock (s.Server.Sync) s.Server.Send(Seat(s, 2), 24, 1, 3, 900, 0, 0, 0, 0, 2, 5, 100, 0, 5, -100, 0);
				Assert.True(s.RunUntil(() => Swimming().Count(f => f.m_fishConfig.netId >= 900) == 3), s.Screen);
				fish[] still = Swimming().Where(f => f.m_fishConfig.netId >= 900).ToArray();
				s.Run(0.5f);
				Assert.All(still, f => Assert.Equal(still[0].m_angle, f.m_angle));
				still[0].m_fishConfig.m_use = false;
				float angle = still[1].m_angle;
				s.Run(0.1f);
				Assert.NotEqual(angle, still[1].m_angle);
				Assert.Equal(still[1].m_angle, still[2].m_angle);

				GameObject body = first.mc_fish;
				Assert.True(s.RunUntil(() => !group.m_groupList.Contains(first), 40), first.m_pos.ToString());
				Assert.True(Math.Abs(body.transform.position.x) > 12 || Math.Abs(body.transform.position.y) > 7.5f);
				Assert.False(body.activeSelf);
			}
		}

		[Fact]
		public void FishStepsAlongItsPathAndLoops()
		{
			fish f = new fish { mc_fish = new GameObject("fish"), m_speed = 1 };
			fishPath path = new fishPath();
			path.pushFishState(new fishState { m_runFrame = 2, m_angleChange = 10, m_startSpeed = -1 });
			path.pushFishState(new fishState { m_runFrame = 3, m_angleChange = -5, m_speedChange = 0.5f, m_startSpeed = 2 });
			f.m_fishPath = path;
			f.changeState((fishState)path.m_listState[0]);
			float[] angles = new float[6];
			for (int i = 0; i < 6; i++) { path.run(f); angles[i] = f.m_angle; }
			Assert.Equal(new float[] { 10, 20, 15, 10, 5, 15 }, angles);
			Assert.Equal(2 + 3 * 0.5f, f.m_speed);

			// A one-shot step runs once and is dropped.
			fishPath once = new fishPath();
			once.pushFishState(new fishState { m_runFrame = 1, m_angleChange = 90, m_bDelete = true });
			once.pushFishState(new fishState { m_runFrame = 1 });
			f.changeState((fishState)once.m_listState[0]);
			once.run(f);
			Assert.Single(once.m_listState);
			EngineHost.Reset();
		}

		[Fact]
		public void PoolVisitsEveryFishAfterARemovalAndReleasesOnce()
		{
			using (Session s = new Session())
			{
				Sit(s);
				fishManager fm = Fish();
				fm.m_fishPool.clearAllFish();
				fish[] three = { fm.newFish(1, false), fm.newFish(2, false), fm.newFish(3, false) };
				foreach (fish f in three) { fm.m_fishPool.addFish(f, false); f.setPosition(0, 0); }
				three[0].m_fishConfig.m_use = false;
				three[1].setPosition(20, 0);
				fm.render();
				Assert.Equal(new[] { three[2] }, fm.m_fishPool.m_fishPoolList.Cast<fish>());
				Assert.False(three[0].mc_fish.activeSelf);
				Assert.False(three[1].mc_fish.activeSelf);

				// Released twice, the body goes back once: the next two fish of kind 1 get two bodies.
				fm.deleteFish(three[0]);
				fish again = fm.newFish(1, false), another = fm.newFish(1, false);
				Assert.Same(three[0].mc_fish, again.mc_fish);
				Assert.NotSame(again.mc_fish, another.mc_fish);
			}
		}

		[Fact]
		public void FiringAimsAtTheClickIsSeenByTheOtherPlayerAndNeedsScore()
		{
			using (Session s = new Session())
			{
				s.Server.Accounts[User1].Game = 25;
				s.Server.Accounts[User2].Game = 1000;
				Sit(s);
				using (RawClient other = Other(s))
				{
					Assert.True(s.RunUntil(() => s.Shows("seat 5 [李四]")), s.Screen);
					// Seat 2 stands at the bottom middle (screen 427, 38): a click up and to the right.
					s.Type("click 627 238");
					s.Run(0.1f);
					bullet b = Assert.Single(Bullets());
					Assert.Equal(10, b.m_power);
					Assert.InRange(Own().mc_cannon.transform.eulerAngles.z, 300, 330);
					Vector2 v = b.rigidbody2D.velocity;
					Assert.True(v.x > 0 && v.y > 0, v.ToString());
					Assert.True(s.Shows("seat 2 [张三]: id 2, bet 10, score 15"), s.Screen);
					Ints(other, 32, out int[] shot, 3);
					Assert.Equal((2, 10), (shot[0], shot[1]));
					Assert.InRange(shot[2], 30000, 33000);

					// The other player's shot fires from its seat here.
					other.Send(32, 1, 1, 5, 10, 18000);
					Assert.True(s.RunUntil(() => Main().tPlay[4].bulletCount == 1), s.Screen);
					Assert.True(s.Shows("seat 5 [李四]: id 5, bet 10, score 990"), s.Screen);
					// It leaves with the bullet flying and sits again: the seat starts with no bullets.
					other.Send(28, 1, 1);
					Assert.True(s.RunUntil(() => !Main().tPlay[4].gameObject.activeSelf), s.Screen);
					other.Send(27, 1, 1, 5);
					Assert.True(s.RunUntil(() => Main().tPlay[4].gameObject.activeSelf), s.Screen);
					Assert.Equal(0, Main().tPlay[4].bulletCount);

					// 15 left pays for one more bullet, then the shot is refused.
					s.Run(0.3f);
					s.Type("click 627 238");
					s.Run(0.3f);
					s.Type("click 627 238");
					s.Run(0.3f);
					Assert.Equal(5, playShareData.getInstance().game_show_score);
					Assert.NotNull(other.Expect(32));
					Assert.Null(other.Expect(32));
				}
			}
		}

		[Fact]
		public void ArrowKeysTurnTheCannonWithinItsRange()
		{
			using (Session s = new Session())
			{
				Sit(s);
				s.Type("hold LeftArrow");
				s.Run(1);
				Assert.Equal(90, Own().mc_cannon.transform.eulerAngles.z, 1);
				s.Type("release LeftArrow");
				s.Type("hold RightArrow");
				s.Run(2);
				s.Type("release RightArrow");
				Assert.Equal(270, Own().mc_cannon.transform.eulerAngles.z, 1);
				// A key press turns it one step.
				s.Type("key LeftArrow");
				s.Run(0.5f);
				Assert.Equal(273, Own().mc_cannon.transform.eulerAngles.z, 1);
			}
		}

		[Fact]
		public void FireGuardsItsValueAndTenLiveBulletsAndBulletsBounceAtTheEdges()
		{
			using (Session s = new Session())
			{
				Sit(s);
				player p = Own();
				p.mc_cannon.transform.eulerAngles = new Vector3(0, 0, -60);
				Assert.False(p.fire(100, 0, true));
				Assert.False(p.fire(101, playShareData.getInstance().play_betMax + 1, true));
				Assert.Equal(0, p.bulletCount);
				Assert.True(p.fire(102, 10, false));
				Assert.False(p.fire(102.1f, 10, false));
				for (int i = 0; i < 12; i++) p.fire(103 + i, 10, false);
				Assert.Equal(10, p.bulletCount);
				Assert.Equal(10, Bullets().Count());

				// Fired to the right at 30 degrees above the horizon: at the right edge x turns back.
				bullet b = Bullets().First();
				Assert.True(b.rigidbody2D.velocity.x > 0);
				Assert.True(s.RunUntil(() => b.rigidbody2D.velocity.x < 0, 3));
				Assert.Equal(60, b.transform.eulerAngles.z, 1);
				Assert.True(b.rigidbody2D.velocity.y > 0);
			}
		}

		[Fact]
		public void AHitOpensANetAKillPaysBothPlayersAndAMissCostsOnlyTheBullet()
		{
			using (Session s = new Session())
			{
				s.Server.Accounts[User1].Game = 1000;
				Sit(s);
				using (RawClient other = Other(s))
				{
					// A slow fish of kind 5 (odds 6) above seat 2.
					lock (s.Server.Sync) s.Server.FishRandom = new Fixed(false);
					fish target = Place(s, 5, 900, 0, 2, speed: 10);
					// A miss: the net opens where the bullet lands and 25 goes out; only the bullet is paid.
					s.Type("click 427 400");
					Assert.True(s.RunUntil(() => !Bullets().Any() && s.Server.Accounts[User1].Game == 990, 10), s.Screen);
					Assert.Contains(EngineHost.SceneObjects, g => g.name.StartsWith("fishNet") && g.activeInHierarchy);
					Assert.True(target.m_fishConfig.box2d.enabled);
					Assert.Equal(990, playShareData.getInstance().game_show_score);

					// A kill: 26 to both players; the fish dies, coins fly, the win shows and a column rises.
					lock (s.Server.Sync) s.Server.FishRandom = new Fixed(true);
					s.Run(0.3f);
					s.Type("click 427 400");
					int win = 10 * GameServer.FishOdds(5);
					Assert.True(s.RunUntil(() => playShareData.getInstance().game_show_score == 980 + win, 10), s.Screen);
					Assert.Contains("die", target.mc_fish.GetComponent<Animator>().Triggered);
					Assert.False(target.m_fishConfig.box2d.enabled);
					s.Run(0.2f);
					Assert.Contains("win " + win, s.Screen);
					Assert.Contains("CoinCylinder/Value: " + win, s.Screen);
					Assert.Matches("coins flying [1-9]", s.Screen);
					Assert.True(s.Shows("seat 2 [张三]: id 2, bet 10, score " + (980 + win)), s.Screen);
					Assert.Equal(980 + win, s.Server.Accounts[User1].Game);
					Ints(other, 26, out int[] kill, 4);
					Assert.Equal(new[] { 2, 900, 5, win }, kill);
					s.Run(2);
					Assert.False(target.mc_fish.activeSelf);
				}
			}
		}

		[Fact]
		public void LeavingGoesBackThroughTheLoadingScreenAndFreesTheSeat()
		{
			using (Session s = new Session())
			{
				Sit(s);
				using (RawClient other = Other(s))
				{
					Assert.NotNull(TableOf(other, 2));
					s.Type("call fishMainUI.currentPlay_exit");
					Assert.True(s.RunUntil(() => Application.loadedLevelName == "loadProgress"), s.Screen);
					Assert.True(playShareData.OUT_GAME);
					Assert.NotNull(TableOf(other, 1));
					Assert.DoesNotContain(s.Server.SeatsAt(1, 1), x => x.Seat == 2);

					// The loading screen goes on to the hall, where the seat shows free and 李四 still sits.
					Application.LoadLevel(playShareData.FISH_HALL_FROG);
					Assert.True(s.RunUntil(() => s.Shows("corssSet0/Label1/name4: 李四")), s.Screen);
					Assert.DoesNotContain("张三", s.Screen.Split('\n').Where(l => l.Contains("corssSet0/Label1/name")).Aggregate("", (x, y) => x + y));
					Assert.True(GameObject.Find("corssSet0").transform.FindChild("Label1/Button1").gameObject.activeSelf);
				}
			}
		}
	}
}
