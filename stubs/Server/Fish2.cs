// Stand-in for the game server: the fish tables, part 2: bet relay (34), locks (38), the engine cannon (35), the
// special fish and their awards, waves (30/31), fast out fish (44), lock screen (48), bank moves (205/207) and chat (11).
using System;
using System.Linq;
using UnityNetwork;

namespace StandInServer
{
	public partial class GameServer
	{
		internal static readonly bool fishFeature2 = Feature(s => s.RegisterFish2());

		/// <summary>Kinds with an award: the engine cannon (35), lightning, the laser and the delayed big win (26's last field 1, 2, 3).</summary>
		public const int EngineKind = 14, LightningKind = 15, LaserKind = 16, DelayWinKind = 18;
		/// <summary>A wave every WaveEvery stream periods (0: none), holding the stream for WaveLength periods.</summary>
		public int WaveEvery = 120, WaveLength = 5;

		public partial class Session
		{
			public bool FishEngine;		// has the engine cannon: its shots pay double
		}

		public static int Award(int kind) => kind == LightningKind ? 1 : kind == LaserKind ? 2 : kind == DelayWinKind ? 3 : 0;

		/// <summary>The kind a same-kind chain fish of the game takes with it, or -1 (the fish scenes' classs).</summary>
		public static int SameClass(int game, int kind)
		{
			game %= 100;
			if (game == 1 && kind > 26 && kind < 36) return kind - 26;
			if (game == 6 && kind > 24 && kind < 35) return kind - 24;
			if (game == 8 && kind > 25 && kind < 32) return kind - 25;
			return -1;
		}

		/// <summary>A same-kind chain fish or a bomb of the game (bombs: 1: 19, 36; 2: 19; 6: 20, 21; 8: 22).</summary>
		static int SpecialKind(int game, Random rnd)
		{
			int[] kinds = (game % 100) switch {
				1 => new[] { 19, 36 }.Concat(Enumerable.Range(27, 9)).ToArray(),
				6 => new[] { 20, 21 }.Concat(Enumerable.Range(25, 10)).ToArray(),
				8 => new[] { 22 }.Concat(Enumerable.Range(26, 6)).ToArray(),
				_ => new[] { 19 },
			};
			return kinds[rnd.Next(kinds.Length)];
		}

		void RegisterFish2()
		{
			Handle(34, (s, r) => Relay(s, r, 34, 1));
			Handle(38, (s, r) => Relay(s, r, 38, 2));
			Handle(35, OnEngineFire);
			HandleGames(205, (s, game) => IsFishGame(game), (s, r) => OnFishBank(s, r, 205));
			HandleGames(207, (s, game) => IsFishGame(game), (s, r) => OnFishBank(s, r, 207));
			HandleGames(11, (s, game) => SeatOf(s) != null && IsFishGame(SeatOf(s).Game), (s, r) => Relay(s, r, 11, 0));
			MoreOperator += FishOperator;
		}

		/// <summary>205/207 [game, amount] -> 204/206 [ok, game score, bank] as at the card table; the others at the fish table get its 21 with the new score.</summary>
		void OnFishBank(Session s, NetBitStream r, int id)
		{
			OnCardBank(s, r, id);
			TableSeat own = SeatOf(s);
			if (own != null)
				foreach (TableSeat x in SeatsAt(own.Game, own.Table))
					if (x.Player != s) SendTable(x.Player, own.Game, own.Table);
		}

		/// <summary>
		/// [game, table, seat, n ints] from a fish seat -> [seat, n ints] to the others at the table: 32 fire
		/// [.., bet, angle×100], 34 bet [.., bet], 38 lock [.., netId, 1] / unlock [.., 0, 0]; chat 11 [game, table, line] -> [table, 0, line].
		/// </summary>
		void Relay(Session s, NetBitStream r, int id, int ints)
		{
			r.ReadInt(out int game);
			r.ReadInt(out int table);
			TableSeat own = SeatOf(s);
			if (own == null || !IsFishGame(own.Game)) return;
			object[] fields;
			if (id == 11) {
				r.ReadString(out string line);
				fields = new object[] { own.Table, 0, line };
			} else {
				r.ReadInt(out int seat);
				fields = new object[ints + 1];
				fields[0] = own.Seat;
				for (int i = 1; i <= ints; i++) { r.ReadInt(out int v); fields[i] = v; }
			}
			foreach (TableSeat x in SeatsAt(own.Game, own.Table))
				if (x.Player != s) Send(x.Player, id, fields);
		}

		/// <summary>35 [game, table, seat, cannon]: a cannon below 2 ends the seat's engine cannon; the others get 35 [seat, cannon].</summary>
		void OnEngineFire(Session s, NetBitStream r)
		{
			r.ReadInt(out int game);
			r.ReadInt(out int table);
			r.ReadInt(out int seat);
			r.ReadInt(out int cannon);
			TableSeat own = SeatOf(s);
			if (own == null || !IsFishGame(own.Game)) return;
			s.FishEngine = cannon >= 2;
			foreach (TableSeat x in SeatsAt(own.Game, own.Table))
				if (x.Player != s) Send(x.Player, 35, own.Seat, cannon);
		}

		/// <summary>30 [wave, background] to the table: its fish are forgotten and the stream waits WaveLength periods.</summary>
		public void StartWave(FishTable t)
		{
			t.Wave++;
			t.WaveTicks = WaveLength;
			t.Fish.Clear();
			foreach (Session s in FishPlayers(t)) Send(s, 30, t.Wave, t.Wave % 3);
		}

		/// <summary>31 [wave] to the table; the stream goes on.</summary>
		public void EndWave(FishTable t)
		{
			t.WaveTicks = 0;
			foreach (Session s in FishPlayers(t)) Send(s, 31, t.Wave);
		}

		/// <summary>44 [rate×100] to the table: the fish swimming speed up by rate and so leave sooner.</summary>
		public void FastOut(FishTable t, float rate)
		{
			foreach (SwimFish f in t.Fish) f.Gone = DateTime.Now + TimeSpan.FromTicks((long)((f.Gone - DateTime.Now).Ticks / rate));
			foreach (Session s in FishPlayers(t)) Send(s, 44, (int)(rate * 100));
		}

		/// <summary>48 [1] to the table: the fish stop for that long (they leave as much later), then 48 [0].</summary>
		public void LockScreen(FishTable t, float seconds)
		{
			t.FrozenUntil = seconds > 0 ? DateTime.Now.AddSeconds(seconds) : default;
			foreach (SwimFish f in t.Fish) f.Gone = f.Gone.AddSeconds(seconds);
			foreach (Session s in FishPlayers(t)) Send(s, 48, seconds > 0 ? 1 : 0);
		}

		/// <summary>Operator lines for every occupied fish table: "wave", "fast &lt;rate&gt;", "freeze &lt;seconds&gt;".</summary>
		bool FishOperator(string word, string rest)
		{
			if (word != "wave" && word != "fast" && word != "freeze") return false;
			float v = rest.Length > 0 ? float.Parse(rest, System.Globalization.CultureInfo.InvariantCulture) : 0;
			lock (Sync) {
				foreach (FishTable t in FishTables.Values.Where(x => FishPlayers(x).Any())) {
					if (word == "wave") StartWave(t);
					else if (word == "fast") FastOut(t, v);
					else LockScreen(t, v);
				}
			}
			Write(("operator: " + word + " " + rest).Trim() + " sent to the fish tables");
			return true;
		}
	}
}
