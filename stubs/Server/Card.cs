// Stand-in for the game server: the one-person card game (games 4 and 104), its tables, rounds, stakes and bank moves.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using UnityNetwork;

namespace StandInServer
{
	public partial class GameServer
	{
		internal static readonly bool cardFeature = Feature(s => s.RegisterCard());

		/// <summary>Round timing in seconds: betting, stop to result, result to the next start, first start after a seat.</summary>
		public double CardBetSeconds = 20, CardStopSeconds = 1, CardPauseSeconds = 6, CardFirstSeconds = 2;
		/// <summary>Stake limits: per point, minimum (a stake is 0 or at least this), suits' cap, the joker's cap.</summary>
		public int CardMinBet = 5, CardMaxBet = 1000, CardMaxJokerBet = 200;
		/// <summary>What a point pays on its card, stake times: spades, hearts, clubs, diamonds, joker.</summary>
		public readonly int[] CardMultipliers = { 4, 4, 4, 4, 20 };
		public const int CardPoints = 5, CardSeats = 8, CardHistory = 100;

		public enum CardPhase { Idle, Betting, Stopped, Pause }

		/// <summary>A card table: who sits where, the round's phase and the cards drawn this match.</summary>
		public class CardTable
		{
			public int Game, Table;
			public readonly Session[] Seats = new Session[CardSeats];
			public CardPhase Phase;
			public DateTime PhaseEnds;
			public int Match = 1, Round;
			public readonly List<int> History = new List<int>();
			public Timer Timer;
			public int Due;		// counts schedules, so a timer that fires after a later schedule does nothing
			public IEnumerable<Session> Players => Seats.Where(x => x != null);
		}

		/// <summary>Where a connection sits in the card game, and its stakes of the open round.</summary>
		public partial class Session
		{
			public CardTable CardTable;
			public int CardSeat;
			public readonly int[] CardStakes = new int[CardPoints];
		}

		/// <summary>Card tables by (game, table). Guarded by Sync.</summary>
		public readonly Dictionary<(int, int), CardTable> CardTables = new Dictionary<(int, int), CardTable>();
		readonly Random cardDeck = new Random();

		static bool IsCardGame(int game) => game == 4 || game == 104;

		void RegisterCard()
		{
			HandleGames(27, (s, game) => IsCardGame(game), OnCardEnter);
			HandleGames(28, (s, game) => s.CardTable != null, OnCardLeave);
			HandleGames(37, (s, game) => s.CardTable != null, OnCardTableRequest);
			HandleGames(101, (s, game) => IsCardGame(game), OnCardStake);
			HandleGames(205, (s, game) => IsCardGame(game), (s, r) => OnCardBank(s, r, 205));
			HandleGames(207, (s, game) => IsCardGame(game), (s, r) => OnCardBank(s, r, 207));
			HandleGames(11, (s, game) => s.CardTable != null, OnCardChat);
			SessionClosed += s => CardUnseat(s);
		}

		// --- ids shared by several games ---------------------------------------------------

		/// <summary>
		/// Ids whose body starts with the game and that several features answer (27/28 sit and leave at a fish or
		/// card table, 37 the hall's or the card table's request, 11 chat, 205/207 bank moves): each feature
		/// registers the cases it takes; a registration without a test (null) takes the rest.
		/// </summary>
		readonly Dictionary<int, List<(Func<Session, int, bool> takes, Action<Session, NetBitStream> handler)>> byGame =
			new Dictionary<int, List<(Func<Session, int, bool>, Action<Session, NetBitStream>)>>();

		public void HandleGames(int id, Func<Session, int, bool> takes, Action<Session, NetBitStream> handler)
		{
			if (!byGame.TryGetValue(id, out var list)) {
				byGame[id] = list = new List<(Func<Session, int, bool>, Action<Session, NetBitStream>)>();
				Handle(id, (s, r) => DispatchByGame(id, s, r));
			}
			list.Add((takes, handler));
		}

		void DispatchByGame(int id, Session s, NetBitStream r)
		{
			NetBitStream peek = new NetBitStream();
			peek.BeginRead(new NetPacket(r.BYTES), out int _);
			peek.ReadInt(out int game);
			var list = byGame[id];
			var chosen = list.FirstOrDefault(x => x.takes != null && x.takes(s, game));
			if (chosen.handler == null) chosen = list.FirstOrDefault(x => x.takes == null);
			if (chosen.handler != null) chosen.handler(s, r);
			else Write(s + " " + id + " for game " + game + ": no table takes it, ignored");
		}

		// --- seats ----------------------------------------------------------------------

		/// <summary>27 [game, table, seat]: sits a logged-in player at a free seat 1..8 and tells the table (21).</summary>
		void OnCardEnter(Session s, NetBitStream r)
		{
			r.ReadInt(out int game);
			r.ReadInt(out int table);
			r.ReadInt(out int seat);
			if (s.Account == null || table < 1 || seat < 1 || seat > CardSeats) {
				Write(s + " card enter refused: game " + game + " table " + table + " seat " + seat);
				return;
			}
			CardUnseat(s);
			if (!CardTables.TryGetValue((game, table), out CardTable t))
				CardTables[(game, table)] = t = new CardTable { Game = game, Table = table };
			if (t.Seats[seat - 1] != null) {
				Write(s + " card enter refused: seat " + seat + " of table " + table + " taken by " + t.Seats[seat - 1]);
				return;
			}
			t.Seats[seat - 1] = s;
			s.CardTable = t;
			s.CardSeat = seat;
			Array.Clear(s.CardStakes, 0, CardPoints);
			Write(s + " sits at card table " + game + "/" + table + " seat " + seat);
			Sit(s, game, table, seat);
			if (t.Phase == CardPhase.Idle) {
				t.Phase = CardPhase.Pause;
				CardSchedule(t, CardFirstSeconds);
			}
			SendCardOccupants(t, null);
		}

		/// <summary>28 [game, table]: leaves the table (open stakes are dropped) and tells the others (21).</summary>
		void OnCardLeave(Session s, NetBitStream r)
		{
			CardUnseat(s);
		}

		void CardUnseat(Session s)
		{
			CardTable t = s.CardTable;
			if (t == null) return;
			t.Seats[s.CardSeat - 1] = null;
			s.CardTable = null;
			Write(s + " leaves card table " + t.Game + "/" + t.Table);
			Free(s);
			if (!t.Players.Any()) {
				t.Phase = CardPhase.Idle;
				t.Due++;
				t.Timer?.Dispose();
				t.Timer = null;
			} else {
				SendCardOccupants(t, null);
				SendCardTotals(t);
			}
		}

		/// <summary>21 [table, n, n × (table, seat, 0, nick, 0)] to one player, or to the whole table.</summary>
		void SendCardOccupants(CardTable t, Session to)
		{
			List<object> fields = new List<object> { t.Table, t.Players.Count() };
			foreach (Session p in t.Players) fields.AddRange(new object[] { t.Table, p.CardSeat, 0, p.Account?.Nick ?? "", 0 });
			foreach (Session p in to == null ? t.Players : new[] { to }) Send(p, 21, fields.ToArray());
		}

		/// <summary>37 [game] from a seated player: 21 occupants, 22 [game, 0, online, seconds to the next start], 104 history.</summary>
		void OnCardTableRequest(Session s, NetBitStream r)
		{
			CardTable t = s.CardTable;
			SendCardOccupants(t, s);
			double toStart = (t.PhaseEnds - DateTime.Now).TotalSeconds + (t.Phase == CardPhase.Betting ? CardStopSeconds + CardPauseSeconds
				: t.Phase == CardPhase.Stopped ? CardPauseSeconds : 0);
			int countdown = t.Phase == CardPhase.Idle ? 0 : Math.Max(0, (int)Math.Ceiling(toStart));
			Send(s, 22, t.Game, 0, OnlineCount(), countdown);
			Send(s, CardHistoryMessage(t));
		}

		NetBitStream CardHistoryMessage(CardTable t)
		{
			List<object> fields = new List<object> { 0, 0, t.Match, t.Round };
			fields.AddRange(CardMultipliers.Cast<object>());
			fields.Add(t.History.Count);
			fields.AddRange(t.History.Cast<object>());
			return Message(104, fields.ToArray());
		}

		// --- rounds ---------------------------------------------------------------------

		/// <summary>The next phase of the table's round after that many seconds, on a timer thread.</summary>
		void CardSchedule(CardTable t, double seconds)
		{
			int due = ++t.Due;
			t.PhaseEnds = DateTime.Now.AddSeconds(seconds);
			t.Timer?.Dispose();
			t.Timer = new Timer(_ => {
				lock (Sync) {
					if (t.Due == due) CardAdvance(t);
				}
			}, null, (long)(seconds * 1000), Timeout.Infinite);
		}

		/// <summary>Runs a table's next phase now, without waiting for its timer (the operator's and tests' way).</summary>
		public void CardAdvance(int game, int table)
		{
			lock (Sync) {
				if (CardTables.TryGetValue((game, table), out CardTable t)) CardAdvance(t);
			}
		}

		/// <summary>Runs the table's next phase now: start, stop, or the result. Under Sync.</summary>
		void CardAdvance(CardTable t)
		{
			if (!t.Players.Any()) return;
			switch (t.Phase) {
			case CardPhase.Pause:
				CardStart(t);
				break;
			case CardPhase.Betting:
				t.Phase = CardPhase.Stopped;
				foreach (Session p in t.Players) Send(p, 102);
				CardSchedule(t, CardStopSeconds);
				break;
			case CardPhase.Stopped:
				CardResult(t);
				break;
			}
		}

		/// <summary>100 [bet seconds, minBet, maxBet, maxJokerBet, 5, game score] to each player; stakes cleared.</summary>
		void CardStart(CardTable t)
		{
			t.Phase = CardPhase.Betting;
			foreach (Session p in t.Players) {
				Array.Clear(p.CardStakes, 0, CardPoints);
				Send(p, 100, (int)CardBetSeconds, CardMinBet, CardMaxBet, CardMaxJokerBet, CardPoints, p.Account?.Game ?? 0);
			}
			Write("card table " + t.Game + "/" + t.Table + " round " + (t.Round + 1) + " open");
			CardSchedule(t, CardBetSeconds);
		}

		/// <summary>The point a card wins: 1-13 spades 0, 14-26 hearts 1, 27-39 clubs 2, 40-52 diamonds 3, 53/54 the joker 4.</summary>
		public static int CardPoint(int card) => card >= 53 ? 4 : (card - 1) / 13;

		/// <summary>Draws a card; 103 [card, win, game score] to each player (the next 100 shows the score); 104 history to the table.</summary>
		void CardResult(CardTable t)
		{
			int card = cardDeck.Next(1, 55);
			int point = CardPoint(card);
			foreach (Session p in t.Players) {
				Account a = p.Account;
				if (a == null) continue;
				int staked = p.CardStakes.Sum();
				int win = p.CardStakes[point] * CardMultipliers[point];
				a.Game += win - staked;
				a.BetAll += staked;
				a.WinAll += win;
				Send(p, 103, card, win, a.Game);
				Array.Clear(p.CardStakes, 0, CardPoints);
			}
			if (t.History.Count >= CardHistory) {
				t.History.Clear();
				t.Match++;
				t.Round = 0;
			}
			t.History.Add(card);
			t.Round++;
			Write("card table " + t.Game + "/" + t.Table + " round " + t.Round + ": card " + card + " (point " + point + ")");
			NetBitStream history = CardHistoryMessage(t);
			foreach (Session p in t.Players) Send(p, history);
			t.Phase = CardPhase.Pause;
			CardSchedule(t, CardPauseSeconds);
		}

		// --- stakes ---------------------------------------------------------------------

		/// <summary>
		/// 101 [game, table, seat, n, n × (point, absolute stake)] while betting is open: each stake 0 or
		/// minBet..cap (the joker's cap for point 4), their sum within the game score → 101 [0, 5, table totals]
		/// to the table; betting closed → 105 [1, 5, accepted stakes, score]; else → 105 [2, 5, accepted, score].
		/// </summary>
		void OnCardStake(Session s, NetBitStream r)
		{
			r.ReadInt(out int game);
			r.ReadInt(out int table);
			r.ReadInt(out int seat);
			r.ReadInt(out int n);
			int[] stakes = (int[])s.CardStakes.Clone();
			bool valid = true;
			for (int i = 0; i < n; i++) {
				r.ReadInt(out int point);
				r.ReadInt(out int stake);
				if (point < 0 || point >= CardPoints) { valid = false; continue; }
				stakes[point] = stake;
			}
			CardTable t = s.CardTable;
			int score = s.Account?.Game ?? 0;
			if (t == null || t.Phase != CardPhase.Betting) {
				CardRefuse(s, betMsgReasonOutOfTime, score);
				return;
			}
			for (int i = 0; i < CardPoints; i++) {
				int cap = i == 4 ? CardMaxJokerBet : CardMaxBet;
				if (stakes[i] != 0 && (stakes[i] < CardMinBet || stakes[i] > cap)) valid = false;
			}
			if (!valid || stakes.Sum() > score) {
				CardRefuse(s, betMsgReasonOutOfScore, score);
				return;
			}
			Array.Copy(stakes, s.CardStakes, CardPoints);
			SendCardTotals(t);
		}

		const int betMsgReasonOutOfTime = 1, betMsgReasonOutOfScore = 2;

		void CardRefuse(Session s, int reason, int score)
		{
			List<object> fields = new List<object> { reason, CardPoints };
			fields.AddRange(s.CardStakes.Cast<object>());
			fields.Add(score);
			Send(s, 105, fields.ToArray());
		}

		/// <summary>101 [0, 5, each point's stakes summed over the table] to the table.</summary>
		void SendCardTotals(CardTable t)
		{
			List<object> fields = new List<object> { 0, CardPoints };
			for (int i = 0; i < CardPoints; i++) fields.Add(t.Players.Sum(p => p.CardStakes[i]));
			foreach (Session p in t.Players) Send(p, 101, fields.ToArray());
		}

		// --- bank moves and chat --------------------------------------------------------

		/// <summary>
		/// 205 [game, n] bank → game, 207 [game, n] game → bank (not the stakes of the open round):
		/// 204 / 206 [1, game score, bank], or [0] when n is negative or more than there is.
		/// </summary>
		void OnCardBank(Session s, NetBitStream r, int id)
		{
			r.ReadInt(out int game);
			r.ReadInt(out int n);
			Account a = s.Account;
			int free = id == 205 ? a?.Bank ?? 0 : (a?.Game ?? 0) - s.CardStakes.Sum();
			if (a == null || n < 0 || n > free) {
				Send(s, id - 1, 0);
				return;
			}
			if (id == 205) { a.Bank -= n; a.Game += n; }
			else { a.Game -= n; a.Bank += n; }
			Write(s + " moved " + n + (id == 205 ? " bank -> game" : " game -> bank") + "; game " + a.Game + ", bank " + a.Bank);
			Send(s, id - 1, 1, a.Game, a.Bank);
		}

		/// <summary>11 [game, table, line] → 11 [table, 0, line] to the others at the table.</summary>
		void OnCardChat(Session s, NetBitStream r)
		{
			r.ReadInt(out int game);
			r.ReadInt(out int table);
			r.ReadString(out string line);
			foreach (Session p in s.CardTable.Players)
				if (p != s) Send(p, 11, s.CardTable.Table, 0, line);
		}
	}
}
