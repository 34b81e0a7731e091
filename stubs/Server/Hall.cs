// Stand-in for the game server: the table hall (22, 37 -> 21, 27 bet limits, 23) and who sits where (27 / 28).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityNetwork;

namespace StandInServer
{
	public partial class GameServer
	{
		internal static readonly bool hallFeature = Feature(s => s.RegisterHall());

		/// <summary>A game's tables, from tables.txt (the same for the tourist id game + 100).</summary>
		public class HallGame
		{
			public int Game, Tables, Seats;
			public bool Fish;		// has bet limits: 27 is sent on hall entry
			public int BetMin, BetMax, BetStep, OutFishEndTime;
		}

		/// <summary>One taken seat: game id as the client sends it, table and seat 1-based.</summary>
		public class TableSeat
		{
			public int Game, Table, Seat;
			public Session Player;
			public string Nick;
		}

		public partial class Session
		{
			public int Hall;		// the game whose hall this connection shows, or 0
		}

		/// <summary>Games by id (1..8), from tables.txt.</summary>
		public readonly Dictionary<int, HallGame> HallGames = new Dictionary<int, HallGame>();
		/// <summary>Every taken seat of every game. Guarded by Sync; change it through Sit / Free.</summary>
		public readonly List<TableSeat> Seated = new List<TableSeat>();
		/// <summary>After a seat is taken / freed (under Sync, after the hall clients got their 21).</summary>
		public event Action<TableSeat> SeatTaken, SeatFreed;

		void RegisterHall()
		{
			LoadTables(Path.Combine(Path.GetDirectoryName(Path.GetFullPath(DataFile)), "tables.txt"));
			Handle(22, OnSelectGame);
			HandleGames(37, null, OnHallTables);
			Handle(23, (s, r) => s.Hall = 0);
			HandleGames(27, null, OnEnterTable);
			HandleGames(28, null, (s, r) => Free(s));
			SessionClosed += s => Free(s);
		}

		/// <summary>
		/// tables.txt: one game a line, "game tables seats [betMin betMax betStep outFishEndTime]";
		/// the bet columns make it a fish game. '#' starts a comment.
		/// </summary>
		void LoadTables(string path)
		{
			if (!File.Exists(path)) {
				Write("no " + path + ": no tables");
				return;
			}
			foreach (string raw in File.ReadAllLines(path)) {
				int[] f = raw.Split('#')[0].Split((char[])null, StringSplitOptions.RemoveEmptyEntries).Select(int.Parse).ToArray();
				if (f.Length < 3) continue;
				HallGame g = new HallGame { Game = f[0], Tables = f[1], Seats = f[2], Fish = f.Length >= 7 };
				if (g.Fish) {
					g.BetMin = f[3]; g.BetMax = f[4]; g.BetStep = f[5]; g.OutFishEndTime = f[6];
				}
				HallGames[g.Game] = g;
			}
		}

		/// <summary>The tables of a game id; tourist ids (game + 100) share them. Null if unknown.</summary>
		public HallGame FindHallGame(int game)
		{
			return HallGames.TryGetValue(game % 100, out HallGame g) ? g : null;
		}

		public IEnumerable<TableSeat> SeatsAt(int game, int table)
		{
			return Seated.Where(x => x.Game == game && x.Table == table).OrderBy(x => x.Seat);
		}

		public TableSeat SeatOf(Session s)
		{
			return Seated.FirstOrDefault(x => x.Player == s);
		}

		/// <summary>
		/// Seats the connection (leaving its earlier seat) and tells the game's hall clients. False,
		/// changing nothing, for an unknown game, a table or seat out of range, or a seat taken by another.
		/// </summary>
		public bool Sit(Session s, int game, int table, int seat)
		{
			HallGame g = FindHallGame(game);
			if (g == null || table < 1 || table > g.Tables || seat < 1 || seat > g.Seats) return false;
			TableSeat taken = Seated.FirstOrDefault(x => x.Game == game && x.Table == table && x.Seat == seat);
			if (taken != null) return taken.Player == s;
			Free(s);
			TableSeat t = new TableSeat { Game = game, Table = table, Seat = seat, Player = s, Nick = s.Account?.Nick ?? "" };
			Seated.Add(t);
			s.Hall = 0;
			Write(s + " sits at game " + game + " table " + table + " seat " + seat);
			PushTable(game, table);
			SeatTaken?.Invoke(t);
			return true;
		}

		/// <summary>Frees the connection's seat, if it has one, and tells the game's hall clients.</summary>
		public TableSeat Free(Session s)
		{
			TableSeat t = SeatOf(s);
			if (t == null) return null;
			Seated.Remove(t);
			Write(s + " leaves game " + t.Game + " table " + t.Table + " seat " + t.Seat);
			PushTable(t.Game, t.Table);
			SeatFreed?.Invoke(t);
			return t;
		}

		/// <summary>21 [table, n, n × (table, seat, game score, nick, 0)] to one connection (the fish seats show the score).</summary>
		public void SendTable(Session s, int game, int table)
		{
			List<object> fields = new List<object> { table };
			List<TableSeat> seats = SeatsAt(game, table).ToList();
			fields.Add(seats.Count);
			foreach (TableSeat t in seats) fields.AddRange(new object[] { t.Table, t.Seat, t.Player.Account?.Game ?? 0, t.Nick, 0 });
			Send(s, 21, fields.ToArray());
		}

		/// <summary>A fresh 21 of the table to every connection showing that game's hall.</summary>
		void PushTable(int game, int table)
		{
			foreach (Session x in Sessions.Where(x => x.Hall == game).ToList()) SendTable(x, game, table);
		}

		/// <summary>22 [game] -> 22 [game, tables, people seated, online]; for fish games 27 [game, betMin, betMax, betStep, outFishEndTime].</summary>
		void OnSelectGame(Session s, NetBitStream r)
		{
			r.ReadInt(out int game);
			s.Hall = game;
			HallGame g = FindHallGame(game);
			Send(s, 22, game, g?.Tables ?? 0, Seated.Count(x => x.Game == game), OnlineCount());
			if (g != null && g.Fish) Send(s, 27, game, g.BetMin, g.BetMax, g.BetStep, g.OutFishEndTime);
		}

		/// <summary>37 [game] -> one 21 per table; from a seated player only its own table's 21.</summary>
		void OnHallTables(Session s, NetBitStream r)
		{
			r.ReadInt(out int game);
			TableSeat own = SeatOf(s);
			if (own != null && own.Game == game) {
				SendTable(s, game, own.Table);
				return;
			}
			for (int table = 1; table <= (FindHallGame(game)?.Tables ?? 0); table++) SendTable(s, game, table);
		}

		/// <summary>27 [game, table, seat]: a game scene takes the seat (no reply here).</summary>
		void OnEnterTable(Session s, NetBitStream r)
		{
			r.ReadInt(out int game);
			r.ReadInt(out int table);
			r.ReadInt(out int seat);
			if (!Sit(s, game, table, seat)) Write(s + " cannot sit at game " + game + " table " + table + " seat " + seat);
		}
	}
}
