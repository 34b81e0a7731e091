extern alias server;
using System.Linq;
using Host;
using server::StandInServer;
using UnityEngine;
using UnityNetwork;
using Xunit;

namespace Tests
{
	/// <summary>The card game (game_onePerson) through the host's scene, against the stand-in server's card tables.</summary>
	public class CardTests
	{
		/// <summary>A fresh run whose card tables move only when the test advances them; the player has that game score.</summary>
		static Session Start(int gameScore = 1000)
		{
			Session s = new Session();
			// All four phase durations go to 1000 so the table's own timer does not move during a
			// test; a test that needs the timer lowers one afterwards, as the round test does with
			// the bet phase.
			s.Server.CardFirstSeconds = s.Server.CardBetSeconds = s.Server.CardStopSeconds = s.Server.CardPauseSeconds = 1000;
			// Account data is server state guarded by Sync, so it is set under that lock like any
			// handler's change. The second account always starts at 1000 whatever score the first
			// gets.
			lock (s.Server.Sync)
			{
				s.Server.Accounts["13800000001"].Game = gameScore;
				s.Server.Accounts["13800000002"].Game = 1000;
			}
			return s;
		}

		/// <summary>Logs 张三 in through the login screen, then takes a seat as the hall's seat click does.</summary>
		static void Enter(Session s)
		{
			s.LogIn();
			// what the hall's seat click does for the card game
			playShareData share = playShareData.getInstance();
			share.play_currentGame = 4;
			share.play_currentTable = 1;
			share.play_currentSeat = 1;
			playShareData.GAME_LOAD_GAME = 4;
			Application.LoadLevel("game_onePerson");
			// Passing s.Screen makes a failed wait print the whole screen dump.
			Assert.True(s.RunUntil(() => s.Shows("label players/name0: 张三") && s.Shows("label changci: 1")), s.Screen);
		}

		/// <summary>李四 at the same table, on a socket of his own.</summary>
		static RawClient Second(Session s, int seat = 2)
		{
			RawClient b = new RawClient(s.Server.Port);
			b.Login("13800000002", "654321");
			// 27 [game, table, seat] takes the seat; seats are 1-based, so seat 2 shows on the
			// client as players/name1.
			b.Send(27, 4, 1, seat);
			Assert.NotNull(b.Expect(21));
			return b;
		}

		/// <summary>The number of players in the next 21 a raw client gets.</summary>
		static int Occupants(RawClient b)
		{
			NetBitStream m = b.Expect(21);
			// A 21 starts [table, n, ...]; the table is read only to reach n.
			m.ReadInt(out int table);
			m.ReadInt(out int n);
			return n;
		}

		static void Advance(Session s) { s.Server.CardAdvance(4, 1); }
		static onePersong Game { get { return (onePersong)Commands.FindComponent("onePersong"); } }

		/// <summary>
		/// Split gives one more part than there are matches, so the count is off by one; only its
		/// growth is compared.
		/// </summary>
		static int Starts(Session s) { return s.Logged.Split("游戏开始消息").Length; }

		/// <summary>Opens betting and waits until the client has it.</summary>
		static void Open(Session s)
		{
			// Counted before advancing, so a start message from an earlier round cannot end the
			// wait.
			int starts = Starts(s);
			Advance(s);
			Assert.True(s.RunUntil(() => Starts(s) > starts), s.Screen);
		}

		/// <summary>Stops betting, draws the card and waits for the flip to reveal it.</summary>
		static void Reveal(Session s)
		{
			Advance(s);
			Advance(s);
			Assert.True(s.RunUntil(() => s.Shows("sprite showCard/cardSprite [牌_")), s.Screen);
		}

		[Fact]
		public void EnteringShowsTheTableItsHistoryAndANewPlayer()
		{
			using (Session s = Start())
			using (RawClient b = Second(s, 3))
			{
				Enter(s);
				// Seat 3 from Second shows as name2: the label index is the seat minus one.
				Assert.Contains("label players/name2: 李四", s.Screen);
				Assert.Contains("label userOnline: 2", s.Screen);
				Assert.Contains("label userScore: 1000", s.Screen);
				Assert.True(s.RunUntil(() => s.Shows("label endTimeText: 同步") && s.Shows("label endTime: 99")), s.Screen);
				Assert.Contains("label points/multi4: 20", s.Screen);
				// Raw client b's next 21 counts both players now that the scene's player is seated
				// too.
				Assert.Equal(2, Occupants(b));
				using (RawClient c = new RawClient(s.Server.Port))
				{
					c.Login("222222222222", "222222222222");
					c.Send(27, 4, 1, 8);
					// Seat 8 maps to name7 by the same minus-one rule.
					Assert.True(s.RunUntil(() => s.Shows("label players/name7: 游客")), s.Screen);
				}
			}
		}

		[Fact]
		public void ARoundOpensStopsFlipsTheCardAndPays()
		{
			using (Session s = Start())
			{
				// A short bet phase lets the table's timer, not Advance, close betting further
				// down.
				s.Server.CardBetSeconds = 6;
				Enter(s);
				Advance(s);
				Assert.True(s.RunUntil(() => s.Shows("playing startYZ")), s.Screen);
				Assert.Matches(@"sprite showCard/cardSprite \[\d\d\]", s.Screen);
				// One click on each of the five areas at the default chip; area 4 ends at 5, so
				// the five stakes cost 25 in all.
				for (int i = 0; i < 5; i++) s.Type("call onePersong.betButton_" + i);
				Assert.True(s.RunUntil(() => s.Shows("label points/total4: 5")), s.Screen);
				Assert.True(s.RunUntil(() => s.Shows("playing endTime")), s.Screen);
				// The stop comes from the table's own timer.
				Assert.True(s.RunUntil(() => !s.Shows("playing GAME_BG_horse"), 600), s.Screen);
				s.Type("call onePersong.betButton_0");
				Assert.Contains("label points/stake0: 5", s.Screen);
				Advance(s);
				// Before the card flips, the score panel (open from the start) shows the score without the round's win.
				Assert.True(s.RunUntil(() => s.Logged.Contains("当局得分")), s.Screen);
				s.Type("call onePersong.button_ShowScorePlane");
				// The score panel starts open, so two toggles leave it open again with the score
				// after the stakes, 1000 - 25 = 975.
				s.Type("call onePersong.button_ShowScorePlane");
				Assert.Contains("label go_getScore/value_score: " + (1000 - 25), s.Screen);
				Assert.True(s.RunUntil(() => s.Shows("sprite showCard/cardSprite [牌_")), s.Screen);
				int card = playShareData.getInstance().play_op_result, point = GameServer.CardPoint(card);
				// The joker area (point 4) pays 20 times, the others 4 times: a 5 stake on point 2
				// wins 20, on the joker 100.
				int win = 5 * (point == 4 ? 20 : 4);
				string[] suit = { "黑桃", "红心", "梅花", "方块", "鬼" };
				Assert.Contains("sprite showResult/resultSprite [" + suit[point] + "]", s.Screen);
				Assert.Contains("sprite points/winPlane" + point + " [winPlane]", s.Screen);
				// Exactly one of the five win planes may be lit.
				Assert.Single(Enumerable.Range(0, 5), i => s.Shows("sprite points/winPlane" + i + " "));
				Assert.Contains("label showResult/resultScore: " + win, s.Screen);
				Assert.Contains("label jushu: 1", s.Screen);
				Assert.NotEqual("", Game.ft_historyColor.transform.Find("array0/huase0").GetComponent<UILabel>().text);
				Open(s);
				Assert.Contains("label userScore: " + (1000 - 25 + win), s.Screen);
			}
		}

		[Fact]
		public void StakingWithChipsHoldingAndTheTableTotals()
		{
			using (Session s = Start())
			using (RawClient b = Second(s))
			{
				Enter(s);
				Open(s);
				s.Type("call onePersong.betIndex_100");
				Assert.Contains("button chips/betIndex_100 [chip100] (disabled)", s.Screen);
				Assert.Contains("button chips/betIndex_5 [chip5]\n", s.Screen.Replace("\r", ""));
				s.Type("call onePersong.betButton_2");
				s.Type("call onePersong.pressBetButton 0");
				s.Run(0.3f);
				s.Type("call onePersong.releaseBetButton 0");
				int held = Game.play_3d_betPoint_curr[0];
				// Holding the button adds stake over time; 0.3 s must reach at least 300 with the
				// 100 chip.
				Assert.True(held >= 300, "held stake " + held);
				b.Send(101, 4, 1, 2, 5, 0, 0, 1, 0, 2, 50, 3, 0, 4, 0);
				Assert.True(s.RunUntil(() => s.Shows("label points/total2: 150") && s.Shows("label points/total0: " + held)), s.Screen);
				// Score falls by the 100 on area 2 and the held stake on area 0.
				Assert.Contains("label userScore: " + (1000 - 100 - held), s.Screen);
				// Too late: the server has closed betting before the client hears of it.
				Advance(s);
				s.Type("call onePersong.betButton_1");
				Assert.Contains("label points/stake1: 100", s.Screen);
				// The client shows the late stake at once and takes it back when betting turns out
				// closed; the earlier stake on area 2 stays.
				Assert.True(s.RunUntil(() => s.Shows("label points/stake1: 0")), s.Screen);
				Assert.Contains("label points/stake2: 100", s.Screen);
			}
		}

		[Fact]
		public void ReStakeCancelAndAutoReStake()
		{
			using (Session s = Start())
			{
				Enter(s);
				Open(s);
				s.Type("call onePersong.betIndex_10");
				s.Type("call onePersong.betButton_1");
				s.Type("call onePersong.betButton_4");
				Assert.True(s.RunUntil(() => s.Shows("label points/total4: 10")), s.Screen);
				Reveal(s);
				Open(s);
				// Continue repeats the last round's stakes of 10 on areas 1 and 4; cancel then
				// clears both.
				s.Type("call onePersong.operator_continue");
				Assert.True(s.RunUntil(() => s.Shows("label points/total1: 10") && s.Shows("label points/total4: 10")), s.Screen);
				s.Type("call onePersong.operator_cancel");
				Assert.True(s.RunUntil(() => s.Shows("label points/total1: 0") && s.Shows("label points/total4: 0")), s.Screen);
				s.Type("call onePersong.operator_continue");
				// Auto mode then carries the stakes into the next round without a click.
				s.Type("call onePersong.operator_person");
				Assert.Contains("sprite operators/operator_person/autoOn [autoOn]", s.Screen);
				Assert.True(s.RunUntil(() => s.Shows("label points/total4: 10")), s.Screen);
				Reveal(s);
				Open(s);
				Assert.True(s.RunUntil(() => s.Shows("label points/total1: 10") && s.Shows("label points/stake4: 10")), s.Screen);
			}
		}

		[Fact]
		public void ScorePanelWithdrawsDepositsAndClosesOnAClickOutside()
		{
			using (Session s = Start())
			{
				Enter(s);
				s.Type("click 400 250");
				s.Run(0.1f);
				// The click at 400,250 opens the score panel; the one at 20,200, outside it,
				// closes it.
				Assert.Contains("label go_getScore/value_coin: 100000", s.Screen);
				s.Type("click 20 200");
				s.Run(0.1f);
				Assert.DoesNotContain("go_getScore", s.Screen);
				s.Type("call onePersong.button_ShowScorePlane");
				s.Type("call onePersong.button_getScore");
				// Withdrawing moves all 100000 coin onto the score: 1000 + 100000 = 101000.
				Assert.True(s.RunUntil(() => s.Shows("label go_getScore/value_coin: 0") && s.Shows("label userScore: 101000")), s.Screen);
				Open(s);
				s.Type("call onePersong.betButton_0");
				s.Type("call onePersong.button_saveScore");
				s.Run(0.3f);
				// With a stake down, saving sends no 207 at all; once the stake is cancelled the
				// whole 101000 goes back to coin.
				Assert.Equal(0, s.Server.Received(207));
				s.Type("call onePersong.operator_cancel");
				s.Type("call onePersong.button_saveScore");
				Assert.True(s.RunUntil(() => s.Shows("label go_getScore/value_coin: 101000")), s.Screen);
				Assert.Contains("label userScore: 0", s.Screen);
				Assert.True(s.RunUntil(() => !s.Shows("go_getScore")), s.Screen);
			}
		}

		[Fact]
		public void ChatWarningAndLeaving()
		{
			using (Session s = Start())
			using (RawClient b = Second(s))
			{
				Enter(s);
				s.Type("call button_chat.showChatPlane");
				s.Type("type chatInput 你好");
				s.Type("key Return");
				s.Run(0.1f);
				Assert.Contains("text chat/chatPlane/chatList: [8bddfc]张三:[-] 你好", s.Screen);
				NetBitStream line = b.Expect(11);
				line.ReadInt(out int _);
				line.ReadInt(out int _);
				line.ReadString(out string said);
				Assert.Equal("[8bddfc]张三:[-] 你好", said);
				b.Send(11, 4, 1, "[8bddfc]李四:[-] 好");
				Assert.True(s.RunUntil(() => s.Shows("你好 | [8bddfc]李四:[-] 好")), s.Screen);
				// warn sends 47 [1, text] to every connection.
				s.Server.Operator("warn 服务器维护");
				Assert.True(s.RunUntil(() => s.Shows("label systemmessage: 服务器维护")), s.Screen);
				s.Type("key Escape");
				Assert.True(s.RunUntil(() => Application.loadedLevelName == "hallScene"), s.Screen);
				// Leaving the table with Escape sends 28, which frees the seat.
				Assert.True(s.RunUntil(() => s.Server.Received(28) == 1));
				Assert.Equal(2, Occupants(b));
				// b first gets a 21 still listing two players, then one listing only itself.
				Assert.Equal(1, Occupants(b));
			}
		}

		[Fact]
		public void VolumePanelSetsMusicAndSoundVolumes()
		{
			using (Session s = Start())
			{
				Enter(s);
				Assert.DoesNotContain("slider", s.Screen);
				s.Type("call voiceMngr.showButton");
				Assert.Contains("slider voice/setPlane/musicSlider: 1", s.Screen);
				s.Type("slide musicSlider 0.25");
				s.Type("slide voiceSlider 0.5");
				Assert.Equal(0.25f, MusicMngr.GetSingleton().volumes);
				Assert.Equal(0.5f, MusicMngr.GetSingleton().voicees);
				Assert.Contains("(volume 0.25, loop)", s.Screen);
				s.Type("call voiceMngr.showButton");
				Assert.DoesNotContain("slider", s.Screen);
				// A round's background plays at the music volume; back at the table each slider keeps its own value.
				Open(s);
				Assert.Matches(@"playing GAME_BG_horse\d \(volume 0\.25, loop\)", s.Screen);
				// Reloading the table scene checks that both volumes outlive the level change.
				Application.LoadLevel("game_onePerson");
				s.Run(0.1f);
				s.Type("call voiceMngr.showButton");
				Assert.Contains("slider voice/setPlane/voiceSlider: 0.5", s.Screen);
			}
		}

		[Fact]
		public void StakesKeepToTheLimitsTheFreeScoreAndTheJokersCap()
		{
			// With 1330 the limits can be traced: 1000 on area 0 hits its cap so the extra 100 is
			// refused, three 100s on the joker stop at 200, 100 on area 1 leaves 30, and area 2
			// gets only that 30, ending at 0.
			using (Session s = Start(gameScore: 1330))
			using (RawClient b = Second(s))
			{
				Enter(s);
				Open(s);
				s.Type("call onePersong.betIndex_1000");
				s.Type("call onePersong.betButton_0");
				s.Type("call onePersong.betIndex_100");
				s.Type("call onePersong.betButton_0");
				Assert.Contains("label points/stake0: 1000", s.Screen);
				s.Type("call onePersong.betButton_4");
				s.Type("call onePersong.betButton_4");
				s.Type("call onePersong.betButton_4");
				Assert.Contains("label points/stake4: 200", s.Screen);
				s.Type("call onePersong.betButton_1");
				Assert.Contains("label points/stake1: 100", s.Screen);
				s.Type("call onePersong.betButton_2");
				Assert.Contains("label points/stake2: 30", s.Screen);
				Assert.Contains("label userScore: 0", s.Screen);
				Assert.True(s.RunUntil(() => s.Shows("label points/total2: 30")), s.Screen);
				// The server holds the same rules: over the cap, over the joker's cap, over the score, under the minimum.
				foreach (object[] stake in new[] { new object[] { 1, 0, 1001 }, new object[] { 1, 4, 205 }, new object[] { 2, 0, 1000, 4, 200 }, new object[] { 1, 3, 2 } })
				{
					b.Send(101, new object[] { 4, 1, 2 }.Concat(stake).ToArray());
					NetBitStream no = b.Expect(105);
					no.ReadInt(out int reason);
					Assert.Equal(2, reason);
				}
				b.Send(101, 4, 1, 2, 2, 0, 500, 4, 200);
				// b's accepted 500 and 200 add to the scene's 1000 and 200.
				Assert.True(s.RunUntil(() => s.Shows("label points/total4: 400") && s.Shows("label points/total0: 1500")), s.Screen);
			}
		}

		[Fact]
		public void HistoryShowsRankSuitAndColour()
		{
			using (Session s = Start())
			using (RawClient b = Second(s))
			{
				// Each run of 13 card numbers is one suit with ranks A to K, so 14 is 红桃 A; 53 and
				// 54 both show as 大王.
				int[] cards = { 1, 11, 14, 26, 27, 39, 40, 52, 53, 54, 7 };
				lock (s.Server.Sync) s.Server.CardTables[(4, 1)].History.AddRange(cards);
				Enter(s);
				string[] text = { "黑桃  A", "黑桃  J", "红桃  A", "红桃  K", "梅花  A", "梅花  K", "方块  A", "方块  K", "大王", "大王", "黑桃  7" };
				char[] colour = { 'b', 'b', 'r', 'r', 'b', 'b', 'r', 'r', 'p', 'p', 'b' };
				for (int i = 0; i < cards.Length; i++)
				{
					// The history fills rows of six: card index 10 lands in array1/huase4, so with
					// 11 cards array1/huase5 stays empty.
					UILabel cell = Game.ft_historyColor.transform.Find("array" + i / 6 + "/huase" + i % 6).GetComponent<UILabel>();
					Assert.Equal(text[i], cell.text);
					Color c = colour[i] == 'b' ? Color.black : colour[i] == 'r' ? Color.red : new Color(1f, 0.1f, 0.5f, 1f);
					Assert.Equal(c, cell.gradientTop);
					Assert.Equal(c, cell.gradientBottom);
				}
				Assert.Equal("", Game.ft_historyColor.transform.Find("array1/huase5").GetComponent<UILabel>().text);
			}
		}
	}
}
