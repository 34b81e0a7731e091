// Stand-in for the game server: the fish tables (the games with bet limits in tables.txt, and their tourist ids
// + 100): limits and players on taking a seat (the hall's 27/28), the fish stream (24), the fire relay (32) and
// hits (25 -> 26).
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

		/// <summary>Most fish one table has swimming at once; the stream waits below it.</summary>
		public const int MaxTableFish = 24;

		public bool IsFishGame(int game) => FindHallGame(game)?.Fish == true;

		/// <summary>
		/// What a fish kind pays: bet × odds, and a hit kills it one time in odds. The host's fish
		/// prefabs carry the same odds (fishConfig.minOdds).
		/// </summary>
		public static int FishOdds(int kind) => kind <= 10 ? kind + 1 : kind <= 16 ? 5 * (kind - 8) : 10 * (kind - 12);

		/// <summary>One fish table's stream: the fish it has sent that are still swimming. Who sits there is the hall's (Seated).</summary>
		public class FishTable
		{
			public int Game, Table;
			public readonly List<SwimFish> Fish = new List<SwimFish>();
			public int NextNetId = 1, Ticks;
			public int Wave, WaveTicks, Singles;	// waves sent, ticks left of the one on, single fish sent
			public DateTime FrozenUntil;			// a lock screen (48) lasts till then
		}

		public class SwimFish
		{
			public int NetId, Kind;
			public DateTime Gone;	// forgotten after this, when it has swum off the screen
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
			Handle(32, (s, r) => Relay(s, r, 32, 2));
			Handle(25, OnHitFish);
			SeatTaken += OnFishSeatTaken;
			SeatFreed += OnFishSeatFreed;
			fishTimer = new Timer(_ => FishTick(), null, FishPeriodMs, FishPeriodMs);
		}

		IEnumerable<Session> FishPlayers(FishTable t) => SeatsAt(t.Game, t.Table).Select(x => x.Player);

		/// <summary>
		/// A seat taken at a fish table (27 [game, table, seat], Hall.cs): 27 [game, betMin, betMax, betStep,
		/// outFishEndTime] to the player, then the table's 21 (with each player's game score) to everyone at it.
		/// </summary>
		void OnFishSeatTaken(TableSeat seat)
		{
			HallGame g = FindHallGame(seat.Game);
			if (g == null || !g.Fish) return;
			if (!FishTables.ContainsKey((seat.Game, seat.Table)))
				FishTables[(seat.Game, seat.Table)] = new FishTable { Game = seat.Game, Table = seat.Table };
			Send(seat.Player, 27, seat.Game, g.BetMin, g.BetMax, g.BetStep, g.OutFishEndTime);
			foreach (TableSeat x in SeatsAt(seat.Game, seat.Table)) SendTable(x.Player, seat.Game, seat.Table);
		}

		/// <summary>A seat freed (28 or a lost connection): the others at the table get its 21; an empty table's fish are forgotten.</summary>
		void OnFishSeatFreed(TableSeat seat)
		{
			if (!FishTables.TryGetValue((seat.Game, seat.Table), out FishTable t)) return;
			foreach (TableSeat x in SeatsAt(seat.Game, seat.Table)) SendTable(x.Player, seat.Game, seat.Table);
			if (!SeatsAt(seat.Game, seat.Table).Any()) t.Fish.Clear();
		}

		/// <summary>
		/// 25 [game, table, seat, kind, netId, power, sameCount, engine]: the bullet's power is taken
		/// from the game score; a fish still swimming dies one time in its odds, and then everyone at
		/// the table gets 26 [seat, netId, kind, win, power, award] and the win goes to the game score.
		/// A same-kind chain fish takes up to sameCount - 1 swimming fish of its class with it and pays
		/// their odds too; engine cannon shots pay double; the awards are in Fish2.cs.
		/// </summary>
		void OnHitFish(Session s, NetBitStream r)
		{
			r.ReadInt(out int game);
			r.ReadInt(out int table);
			r.ReadInt(out int seat);
			r.ReadInt(out int kind);
			r.ReadInt(out int netId);
			r.ReadInt(out int power);
			r.ReadInt(out int sameCount);
			r.ReadInt(out int engine);
			TableSeat own = SeatOf(s);
			Account a = s.Account;
			if (own == null || a == null || !FishTables.TryGetValue((own.Game, own.Table), out FishTable t)) return;
			if (power < 1 || power > FindHallGame(own.Game).BetMax || a.Game < power) return;
			a.Game -= power;
			SwimFish f = t.Fish.FirstOrDefault(x => x.NetId == netId);
			if (f == null || FishRandom.Next(FishOdds(f.Kind)) != 0) return;
			t.Fish.Remove(f);
			int odds = FishOdds(f.Kind), cls = SameClass(own.Game, f.Kind);
			foreach (SwimFish same in t.Fish.Where(x => x.Kind == cls).Take(sameCount - 1).ToList()) {
				odds += FishOdds(cls);
				t.Fish.Remove(same);
			}
			int win = power * odds * (engine == 1 && s.FishEngine ? 2 : 1);
			a.Game += win;
			Write(s + " killed fish " + netId + " (kind " + f.Kind + ") for " + win + "; game score " + a.Game);
			foreach (Session x in FishPlayers(t)) Send(x, 26, own.Seat, netId, f.Kind, win, power, Award(f.Kind));
			if (f.Kind == EngineKind && !s.FishEngine) {
				s.FishEngine = true;
				foreach (Session x in FishPlayers(t)) Send(x, 35, own.Seat, 2);
			}
		}

		/// <summary>
		/// Each period, every occupied table forgets the fish gone by and sends one fish, or every fourth time a group;
		/// every WaveEvery periods a wave (30) holds the stream for WaveLength periods, then 31; a lock screen ends (48 [0]).
		/// </summary>
		void FishTick()
		{
			if (stopping) {
				fishTimer?.Dispose();
				return;
			}
			lock (Sync) {
				foreach (FishTable t in FishTables.Values) {
					if (!FishPlayers(t).Any()) continue;
					t.Fish.RemoveAll(f => f.Gone < DateTime.Now);
					if (t.FrozenUntil != default && t.FrozenUntil < DateTime.Now) LockScreen(t, 0);
					if (t.WaveTicks > 0) {
						if (--t.WaveTicks == 0) EndWave(t);
						continue;
					}
					if (WaveEvery > 0 && (t.Ticks + 1) % WaveEvery == 0) {
						t.Ticks++;
						StartWave(t);
						continue;
					}
					if (t.Fish.Count < MaxTableFish) SendFish(t, ++t.Ticks % 4 == 0);
				}
			}
		}

		/// <summary>
		/// 24 [kind, count, netId, x×100, y×100, angle, speed×100, steps, steps × (frames, turn×100, accel×100)]
		/// to everyone at the table: a fish (or a group of 3 to 5 small ones with net ids counting up)
		/// entering at one side and heading for the other along the steps. Every fifth single fish is one of the
		/// game's special kinds (Fish2.cs); a kind given is sent as it is.
		/// </summary>
		public void SendFish(FishTable t, bool group, int kind = 0)
		{
			Random rnd = FishRandom;
			if (kind == 0) kind = group ? rnd.Next(1, 7) : ++t.Singles % 5 == 0 ? SpecialKind(t.Game, rnd) : PickKind(rnd);
			int count = group ? rnd.Next(3, 6) : 1;
			bool left = rnd.Next(2) == 0;
			float x = left ? -11 : 10.9f, y = rnd.Next(-300, 301) / 100f;
			float ty = rnd.Next(-300, 301) / 100f;
			int angle = (int)Math.Round(Math.Atan2(ty - y, (left ? 11 : -11) - x) * 180 / Math.PI);
			int speed = Math.Max(170 - kind * 5, 50);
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
			foreach (Session s in FishPlayers(t)) Send(s, 24, fields.ToArray());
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
