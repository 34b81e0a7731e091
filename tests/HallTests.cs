/*
 * Drives the fish-game hall screen end to end. Each test logs in through the login scene, writes
 * the current game into the shared playShareData singleton and loads the hall scene, then steps
 * frames and reads the host's text rendering of the screen. A second account on its own RawClient
 * connection takes or frees seats, so the server sends seat changes that the hall must show. The
 * assertions cover table rows, seat buttons, counters, the scroll bar, seat clicks that lead to
 * the loading scene, and the exit path that detaches the hall from the network link.
 */
using System.Linq;
using UnityEngine;
using UnityNetwork;
using Xunit;

namespace Tests
{
	public class HallTests
	{
		/// <summary>Logs in as 张三 and opens the hall of a game the way the lobby's game buttons do.</summary>
		internal static fishHall Enter(Session s, int game, bool login = true)
		{
			// Skipped when the session is already logged in, as when a test enters the hall again
			// after leaving it.
			if (login) s.LogIn();
			// Must be set before the scene load, because the hall reads the current game when it
			// starts.
			playShareData.getInstance().play_currentGame = game;
			Application.LoadLevel(playShareData.FISH_HALL_FROG);
			// Five 20 ms frames let the scene load and its components start before the lookup
			// below.
			s.Run(0.1f);
			return (fishHall)Host.Commands.FindComponent("fishHall");
		}

		static bool TableDataIn(fishHall hall) { return hall.bGetTableMessage; }

		/// <summary>
		/// The object tagged All_corssSet parents one child per table row, so its child count is
		/// the number of rows.
		/// </summary>
		static GameObject Rows() { return GameObject.FindGameObjectWithTag("All_corssSet"); }

		/// <summary>
		/// Logs a second account in over its own socket; callers dispose it to drop that player.
		/// </summary>
		static RawClient Player(Session s)
		{
			RawClient other = new RawClient(s.Server.Port);
			other.Login("13800000002", "654321");
			return other;
		}

		[Fact]
		public void EnteringBuildsARowPerTableWithWhoSitsWhereLogoCountersAndBetLimits()
		{
			using (Session s = new Session())
			using (RawClient other = Player(s))
			{
				other.Send(27, 1, 4, 2);
				// The second account takes a seat before the hall opens, so the first table data
				// already holds it; Seated is read under the server's Sync lock, as these tests do
				// for every server collection.
				Assert.True(s.RunUntil(() => { lock (s.Server.Sync) return s.Server.Seated.Count == 1; }));
				fishHall hall = Enter(s, playShareData.GAME_FISH_JINCHAN);
				// Waits for the table data and for the second account's name in row corssSet3's
				// name1 label, where the seat taken above appears.
				Assert.True(s.RunUntil(() => TableDataIn(hall) && s.Shows("corssSet3/Label1/name1: 李四")), s.Screen);
				Assert.Equal(5, Rows().transform.childCount);
				// The button of a taken seat is hidden.
				Assert.False(GameObject.Find("corssSet3").transform.FindChild("Label1/Button1").gameObject.activeSelf);
				string screen = s.Screen;
				Assert.Contains("label userID: 张三", screen);
				Assert.Contains("label userScore: 100000", screen);
				Assert.Contains("label userOnline: 2", screen);
				Assert.Contains("sprite logo: 金蟾捕鱼", screen);
				Assert.Contains("corssSet4/Label1/Label: 5", screen);
				Assert.Contains("playing GAME_BG_hall", screen);
				// This game's bet limits are 10 and 1000.
				Assert.Equal(10, playShareData.getInstance().play_bet);
				Assert.Equal(1000, playShareData.getInstance().play_betMax);

				// Asking again rebuilds the rows instead of stacking them; a seat freed elsewhere is pushed.
				s.Type("call fishHall.sendGetHallTableMessage");
				s.Run(0.3f);
				// Still 5 rows after the second reply, because the old rows are destroyed before
				// new ones are built.
				Assert.Equal(5, Rows().transform.childCount);
				other.Send(28, 1, 4);
				// Message 28 from the other client frees the seat; the name disappears and the
				// seat button is shown again.
				Assert.True(s.RunUntil(() => !s.Shows("李四")), s.Screen);
				Assert.True(GameObject.Find("corssSet3").transform.FindChild("Label1/Button1").gameObject.activeSelf);
			}
			// Opened with only the link there and no music manager yet: the hall makes one and still asks for its tables.
			using (Session s = new Session(firstScene: "helloWorld"))
			{
				// The helloWorld scene has no network object and no login, so the test adds the
				// network prefab and connects it by hand.
				Object.Instantiate(Host.Prefabs.NetServer);
				ChatClient.GetSingleton().connect("127.0.0.1", s.Server.Port.ToString());
				Assert.True(s.RunUntil(() => ChatClient.GetSingleton()._chatMgr.connectToServer));
				Enter(s, playShareData.GAME_FISH_JINCHAN, login: false);
				// Exactly one message 22 shows the hall asked for its tables once, even without a
				// login.
				Assert.True(s.RunUntil(() => s.Server.Received(22) == 1), s.Logged);
				Assert.Contains("playing GAME_BG_hall", s.Screen);
			}
		}

		[Fact]
		public void ClickingAFreeSeatRecordsItAndLoadsTheGame()
		{
			using (Session s = new Session())
			{
				// A tourist's game id is + 100; its rows show the game's table.
				fishHall hall = Enter(s, playShareData.GAME_FISH_YULEQUAN + 100);
				Assert.True(s.RunUntil(() => TableDataIn(hall)));
				Assert.Contains("corssSet1/Label1/Sprite: 桌子椅子", s.Screen);
				s.Type("onclick corssSet1/Label1/Button2");
				Assert.True(s.RunUntil(() => Application.loadedLevelName == "loadProgress"));
				// Row corssSet1 with Button2 stores table 2 and seat 3, one more than the
				// zero-based row and button indexes.
				Assert.Equal(2, playShareData.getInstance().play_currentTable);
				Assert.Equal(3, playShareData.getInstance().play_currentSeat);
				Assert.Equal(2, playShareData.GAME_LOAD_GAME);
			}
		}

		[Fact]
		public void SeatClicksWaitForTheTableDataAndSkipTakenSeats()
		{
			using (Session s = new Session())
			using (RawClient other = Player(s))
			{
				// No table data yet: the click is dropped.
				s.Server.Handle(37, (x, r) => { });
				fishHall hall = Enter(s, playShareData.GAME_FISH_PERSON);
				s.Type("onclick corssSet0/Label1/Button0");
				s.Run(0.3f);
				// The log shows the click reached the handler, so the unchanged scene and table
				// show that it was dropped.
				Assert.Contains("按下按键桌子->Button0", s.Logged);
				Assert.Equal("hallScene", Application.loadedLevelName);
				Assert.Equal(0, playShareData.getInstance().play_currentTable);

				// A taken seat is hidden, and its click is dropped.
				other.Send(27, 4, 1, 7);
				Assert.True(s.RunUntil(() => TableDataIn(hall) && s.Shows("corssSet0/Label1/name6: 李四")), s.Screen);
				GameObject taken = GameObject.Find("corssSet0").transform.FindChild("Label1/Button6").gameObject;
				Assert.False(taken.activeSelf);
				// A hidden button cannot be clicked by command, so the handler is called directly.
				hall.buttonClick(taken);
				s.Run(0.2f);
				Assert.Equal("hallScene", Application.loadedLevelName);
				Assert.Equal(0, playShareData.getInstance().play_currentTable);
			}
		}

		[Fact]
		public void ScrollButtonsAndASwipeMoveTheScrollBar()
		{
			using (Session s = new Session())
			{
				fishHall hall = Enter(s, playShareData.GAME_FISH_JINCHAN);
				s.Type("call fishHall.moveScrollBarRight");
				s.Type("call fishHall.moveScrollBarRight");
				s.Type("call fishHall.moveScrollBarLeft");
				// Each button press moves the bar by 0.1 from a start of 0, so two presses right
				// and one left leave 0.1.
				Assert.Equal(0.1f, hall.playScrollBar.value, 3);
				s.Type("swipe 400 200 400 200");   // a tap
				// A swipe with no movement changes nothing.
				Assert.Equal(0.1f, hall.playScrollBar.value, 3);
				s.Type("swipe 700 200 273 200");
				// A swipe of 427 pixels to the left, half of the 854-pixel screen, moves the bar
				// from 0.1 to 0.3.
				Assert.Equal(0.3f, hall.playScrollBar.value, 3);
				s.Type("swipe 273 200 700 200");
				s.Type("call fishHall.moveScrollBarLeft");
				// The reverse swipe brings the bar back to 0.1, and one more press left ends at 0.
				Assert.Equal(0f, hall.playScrollBar.value, 3);
			}
		}

		[Fact]
		public void CountersAndWarningsFollowTheServer()
		{
			using (Session s = new Session())
			{
				fishHall hall = Enter(s, playShareData.GAME_FISH_MONEY_TREE);
				Assert.True(s.RunUntil(() => s.Shows("userOnline: 1") && s.Shows("userScore: 100000")), s.Screen);
				using (RawClient other = Player(s))
					Assert.True(s.RunUntil(() => s.Shows("userOnline: 2")), s.Screen);
				s.Server.Operator("warn 系统维护");
				// The operator's text appears in the warning label until clear removes it.
				Assert.True(s.RunUntil(() => s.Shows("warnMessage: 系统维护")), s.Screen);
				s.Server.Operator("clear");
				Assert.True(s.RunUntil(() => !s.Shows("warnMessage")), s.Screen);
			}
		}

		[Fact]
		public void LeavingSendsTheExitDestroysTheRowsAndDetachesTheHall()
		{
			using (Session s = new Session())
			{
				fishHall hall = Enter(s, playShareData.GAME_FISH_JINCHAN);
				Assert.True(s.RunUntil(() => TableDataIn(hall)));
				// Looked up before leaving, so the test can later see that the row was destroyed.
				GameObject made = GameObject.Find("corssSet4");
				ChatClient net = GameObject.FindGameObjectWithTag("NetMessage").GetComponent<ChatClient>();
				s.Type("call fishHall.onExit");
				Assert.True(s.RunUntil(() => Application.loadedLevelName == "selectGame"));
				// Compared with == because Unity's overloaded equality reports a destroyed object
				// as null while the reference itself is not null.
				Assert.True(made == null);
				// Both dispatch slots are cleared, so the link no longer routes messages to the
				// destroyed hall.
				Assert.Null(net._chatMgr.tableDispatch);
				Assert.Null(net._chatMgr.selectGameDispatch);
				// Every server session reports hall 0 once the exit is handled.
				Assert.True(s.RunUntil(() => { lock (s.Server.Sync) return s.Server.Sessions.All(x => x.Hall == 0); }));

				foreach (string key in new[] { "Escape", "Home" })
				{
					// login is false because the session is still logged in from the first entry.
					Enter(s, playShareData.GAME_FISH_JINCHAN, login: false);
					Assert.Equal("hallScene", Application.loadedLevelName);
					s.Type("key " + key);
					Assert.True(s.RunUntil(() => Application.loadedLevelName == "selectGame"), key);
				}
			}
		}
	}
}
