// Stand-in for the game server: the fish tables (games 1, 2, 6, 8 and their tourist ids + 100): seats (27/28),
// the fish stream (24), the fire relay (32) and hits (25 -> 26).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using UnityNetwork;

namespace StandInServer
{
	public partial class GameServer
	{
		internal static readonly bool fishFeature = Feature(s => s.RegisterFish());

		public const int FishSeats = 6;
		/// <summary>Most fish one table has swimming at once; the stream waits below it.</summary>
		public const int MaxTableFish = 24;

		/// <summary>Bet limits of a fish game: betMin, betMax, betStep, outFishEndTime.</summary>
		static readonly Dictionary<int, int[]> fishLimits = new Dictionary<int, int[]> {
			{ 1, new[] { 10, 1000, 10, 30 } }, { 2, new[] { 10, 1000, 10, 30 } },
			{ 6, new[] { 10, 500, 10, 30 } }, { 8, new[] { 20, 2000, 20, 30 } },
		};

		public static bool IsFishGame(int game) => fishLimits.ContainsKey(game % 100);

		/// <summary>
		/// What a fish kind pays: bet × odds, and a hit kills it one time in odds. The host's fish
		/// prefabs carry the same odds (fishConfig.minOdds).
		/// </summary>
		public static int FishOdds(int kind) => kind <= 10 ? kind + 1 : kind <= 16 ? 5 * (kind - 8) : 10 * (kind - 12);

		/// <summary>One fish table: who sits where, and the fish it has sent that are still swimming.</summary>
		public class FishTable
		{
			public int Game, Table;
			public readonly Session[] Seats = new Session[FishSeats];
			public readonly List<SwimFish> Fish = new List<SwimFish>();
			public int NextNetId = 1, Ticks;
			public IEnumerable<Session> Players => Seats.Where(x => x != null);
		}

		public class SwimFish
		{
			public int NetId, Kind;
			public DateTime Gone;	// forgotten after this, when it has swum off the screen
		}

		public partial class Session
		{
			public FishTable FishTable;		// the fish table this connection sits at, or null
			public int FishSeat;			// 1-based
		}

		/// <summary>Fish tables by (game, table). Guarded by Sync.</summary>
		public readonly Dictionary<(int, int), FishTable> FishTables = new Dictionary<(int, int), FishTable>();
		/// <summary>The seeded draw for hits and for the fish the stream picks.</summary>
		public Random FishRandom = new Random(7);
		/// <summary>Time between two sends of a table's fish stream.</summary>
		public int FishPeriodMs = 1000;
		Timer fishTimer;

		void RegisterFish()
		{
			Handle(27, OnEnterFish);
			Handle(28, OnLeaveFish);
			Handle(32, OnFishFire);
			Handle(25, OnHitFish);
			SessionClosed += s => LeaveFish(s);
			fishTimer = new Timer(_ => FishTick(), null, FishPeriodMs, FishPeriodMs);
		}

		/// <summary>
		/// 27 [game, table, seat] -> 27 [game, betMin, betMax, betStep, outFishEndTime] to the player,
		/// then 21 [table, n, n × (table, seat, game score, nick, 0)] to everyone at the table.
		/// A seat taken by another connection or out of range is refused (nothing is sent).
		/// </summary>
		void OnEnterFish(Session s, NetBitStream r)
		{
			r.ReadInt(out int game);
			r.ReadInt(out int table);
			r.ReadInt(out int seat);
			if (!IsFishGame(game) || s.Account == null || table < 1 || seat < 1 || seat > FishSeats) return;
			if (!FishTables.TryGetValue((game, table), out FishTable t))
				FishTables[(game, table)] = t = new FishTable { Game = game, Table = table };
			if (t.Seats[seat - 1] != null && t.Seats[seat - 1] != s) {
				Write(s + " seat " + seat + " at game " + game + " table " + table + " is taken");
				return;
			}
			LeaveFish(s);
			t.Seats[seat - 1] = s;
			s.FishTable = t;
			s.FishSeat = seat;
			Write(s + " sits at fish game " + game + " table " + table + " seat " + seat);
			int[] l = fishLimits[game % 100];
			Send(s, 27, game, l[0], l[1], l[2], l[3]);
			SendFishTable(t);
		}

		/// <summary>21 of the table to everyone sitting at it.</summary>
		void SendFishTable(FishTable t)
		{
			List<object> fields = new List<object> { t.Table, t.Players.Count() };
			for (int i = 0; i < FishSeats; i++)
				if (t.Seats[i] != null) fields.AddRange(new object[] { t.Table, i + 1, t.Seats[i].Account?.Game ?? 0, t.Seats[i].Account?.Nick ?? "", 0 });
			foreach (Session x in t.Players) Send(x, 21, fields.ToArray());
		}

		/// <summary>28 [game, table] -> the seat is free; the others at the table get its 21.</summary>
		void OnLeaveFish(Session s, NetBitStream r)
		{
			LeaveFish(s);
		}

		public void LeaveFish(Session s)
		{
			FishTable t = s.FishTable;
			if (t == null) return;
			t.Seats[s.FishSeat - 1] = null;
			s.FishTable = null;
			Write(s + " leaves fish game " + t.Game + " table " + t.Table + " seat " + s.FishSeat);
			s.FishSeat = 0;
			if (t.Players.Any()) SendFishTable(t);
			else t.Fish.Clear();
		}

		/// <summary>32 [game, table, seat, bet, angle×100] -> 32 [seat, bet, angle×100] to the others at the table.</summary>
		void OnFishFire(Session s, NetBitStream r)
		{
			r.ReadInt(out int game);
			r.ReadInt(out int table);
			r.ReadInt(out int seat);
			r.ReadInt(out int bet);
			r.ReadInt(out int angle);
			FishTable t = s.FishTable;
			if (t == null) return;
			foreach (Session x in t.Players)
				if (x != s) Send(x, 32, s.FishSeat, bet, angle);
		}

		/// <summary>
		/// 25 [game, table, seat, kind, netId, power, sameCount, engine]: the bullet's power is taken
		/// from the game score; a fish still swimming dies one time in its odds, and then everyone at
		/// the table gets 26 [seat, netId, kind, win, power] and the win goes to the game score.
		/// </summary>
		void OnHitFish(Session s, NetBitStream r)
		{
			r.ReadInt(out int game);
			r.ReadInt(out int table);
			r.ReadInt(out int seat);
			r.ReadInt(out int kind);
			r.ReadInt(out int netId);
			r.ReadInt(out int power);
			FishTable t = s.FishTable;
			Account a = s.Account;
			if (t == null || a == null || power < 1 || power > fishLimits[t.Game % 100][1] || a.Game < power) return;
			a.Game -= power;
			SwimFish f = t.Fish.FirstOrDefault(x => x.NetId == netId);
			if (f == null || FishRandom.Next(FishOdds(f.Kind)) != 0) return;
			int win = power * FishOdds(f.Kind);
			a.Game += win;
			t.Fish.Remove(f);
			Write(s + " killed fish " + netId + " (kind " + f.Kind + ") for " + win + "; game score " + a.Game);
			foreach (Session x in t.Players) Send(x, 26, s.FishSeat, netId, f.Kind, win, power);
		}

		/// <summary>Each period, every occupied table forgets the fish gone by and sends one fish, or every fourth time a group.</summary>
		void FishTick()
		{
			if (stopping) {
				fishTimer?.Dispose();
				return;
			}
			lock (Sync) {
				foreach (FishTable t in FishTables.Values) {
					if (!t.Players.Any()) continue;
					t.Fish.RemoveAll(f => f.Gone < DateTime.Now);
					if (t.Fish.Count < MaxTableFish) SendFish(t, ++t.Ticks % 4 == 0);
				}
			}
		}

		/// <summary>
		/// 24 [kind, count, netId, x×100, y×100, angle, speed×100, steps, steps × (frames, turn×100, accel×100)]
		/// to everyone at the table: a fish (or a group of 3 to 5 small ones with net ids counting up)
		/// entering at one side and heading for the other along the steps.
		/// </summary>
		public void SendFish(FishTable t, bool group)
		{
			Random rnd = FishRandom;
			int kind = group ? rnd.Next(1, 7) : PickKind(rnd);
			int count = group ? rnd.Next(3, 6) : 1;
			bool left = rnd.Next(2) == 0;
			float x = left ? -11 : 10.9f, y = rnd.Next(-300, 301) / 100f;
			float ty = rnd.Next(-300, 301) / 100f;
			int angle = (int)Math.Round(Math.Atan2(ty - y, (left ? 11 : -11) - x) * 180 / Math.PI);
			int speed = 170 - kind * 5;
			int[][] steps = group ? new[] { new[] { 100000, 0, 0 } }
				: rnd.Next(3) switch {
					0 => new[] { new[] { 100000, 0, 0 } },
					1 => new[] { new[] { 60, 40, 0 }, new[] { 60, -40, 0 } },
					_ => new[] { new[] { 150, left == y < 0 ? -10 : 10, 0 }, new[] { 100000, 0, 0 } },
				};
			List<object> fields = new List<object> { kind, count, t.NextNetId, (int)(x * 100), (int)(y * 100), angle, speed, steps.Length };
			foreach (int[] st in steps) fields.AddRange(st.Cast<object>());
			DateTime gone = DateTime.Now.AddSeconds(2400.0 / speed + 10);
			for (int i = 0; i < count; i++) t.Fish.Add(new SwimFish { NetId = t.NextNetId++, Kind = kind, Gone = gone });
			foreach (Session s in t.Players) Send(s, 24, fields.ToArray());
		}

		/// <summary>Kinds 1 to 18, the small ones more often.</summary>
		static int PickKind(Random rnd)
		{
			int total = Enumerable.Range(1, 18).Sum(k => 19 - k), pick = rnd.Next(total);
			for (int k = 1; k <= 18; k++) {
				pick -= 19 - k;
				if (pick < 0) return k;
			}
			return 1;
		}
	}
}
