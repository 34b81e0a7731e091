// Stand-in for the game server: the account store and the login, lobby and account-form messages.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityNetwork;

namespace StandInServer
{
	public partial class GameServer
	{
		internal static readonly bool accountsFeature = Feature(s => s.RegisterAccounts());

		/// <summary>Version the server runs; the client sends 10 [user, pwd, 1, 24].</summary>
		public const int VersionHead = 1, VersionEnd = 24;

		/// <summary>
		/// One player. Partial, so features add their per-player state in their own files.
		/// </summary>
		public partial class Account
		{
			public string Login;		// what the player types: an 11-digit phone number, or the tourist name
			public string Id;			// what the client is told (play_ID): the login, or a short guest id
			public string Password;
			public string Nick;
			public int Bank;			// play_score
			public int Game;			// game_show_score
			public int BetAll, WinAll, UpAll, DownAll;
			public bool Manager;		// may be named as inviter on registration
			public bool Guest;			// tourist template: each login gets its own copy
			public string Inviter;
			public Session Session;		// the connection it is logged in on, or null
			public ScoreRequest Pending;	// open up/down score request (45/46), or null
			public override string ToString() => Id + "/" + Nick;
		}

		/// <summary>An up (45) or down (46) score request, waiting for an operator. Nothing credits it.</summary>
		public class ScoreRequest
		{
			public int Kind;	// 45 or 46
			public int Amount;
			public string Note;
			public DateTime Time;
		}

		/// <summary>Accounts by login (members, managers, the tourist template). Guarded by Sync.</summary>
		public readonly Dictionary<string, Account> Accounts = new Dictionary<string, Account>();
		/// <summary>Logged-in tourists by their guest id.</summary>
		readonly Dictionary<string, Account> guests = new Dictionary<string, Account>();
		int nextGuest = 1000;

		void RegisterAccounts()
		{
			Handle(10, OnLogin);
			Handle(9, OnLogout);
			Handle(36, OnPlayCount);
			Handle(201, OnPlayScore);
			Handle(39, OnRegister);
			Handle(40, OnChangePassword);
			Handle(41, OnGiveScore);
			Handle(42, OnRecharge);
			Handle(43, OnPointCard);
			Handle(45, (s, r) => OnScoreRequest(s, r, 45));
			Handle(46, (s, r) => OnScoreRequest(s, r, 46));
		}

		/// <summary>
		/// Data file: one account a line, fields separated by blanks:
		///   login password nickname bank game flag
		/// flag M = manager, - = member, G = tourist template. '#' starts a comment.
		/// </summary>
		public void LoadAccounts(string path)
		{
			int lineNo = 0;
			foreach (string raw in File.ReadAllLines(path)) {
				lineNo++;
				string line = raw.Split('#')[0].Trim();
				if (line.Length == 0) continue;
				string[] f = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
				if (f.Length < 6 || !int.TryParse(f[3], out int bank) || !int.TryParse(f[4], out int game)) {
					Write("data file line " + lineNo + " ignored: " + raw);
					continue;
				}
				Account a = new Account {
					Login = f[0], Id = f[0], Password = f[1], Nick = f[2], Bank = bank, Game = game,
					Manager = f[5] == "M", Guest = f[5] == "G",
				};
				lock (Sync) Accounts[a.Login] = a;
			}
			Write(Accounts.Count + " accounts loaded");
		}

		public int OnlineCount()
		{
			lock (Sync) return Sessions.Count(s => s.LoggedIn);
		}

		static bool IsPhone(string s) => s != null && s.Length == 11 && s.All(c => c >= '0' && c <= '9');

		/// <summary>33 [1, online count] to every logged-in connection.</summary>
		void BroadcastOnline()
		{
			Broadcast(x => x.LoggedIn, 33, 1, OnlineCount());
		}

		/// <summary>Logs the connection out, if it is logged in. Also called when it closes.</summary>
		public void LogOut(Session s)
		{
			Account a = s.Account;
			if (a == null) return;
			s.Account = null;
			a.Session = null;
			if (a.Guest) guests.Remove(a.Id);
			Write(s + " logged out " + a);
			BroadcastOnline();
		}

		/// <summary>
		/// 10 [user, pwd, head, end] -> 10 [1, id, bank, betAll, winAll, upAll, downAll, nick, 0, 0]
		/// or 10 [0, reason]: 0 wrong name or password, 1 logged in elsewhere, 3 client too old.
		/// </summary>
		void OnLogin(Session s, NetBitStream r)
		{
			r.ReadString(out string user);
			r.ReadString(out string pwd);
			r.ReadInt(out int head);
			r.ReadInt(out int end);
			if (head < VersionHead || head == VersionHead && end < VersionEnd) {
				Send(s, 10, 0, 3);
				return;
			}
			if (!Accounts.TryGetValue(user ?? "", out Account a) || a.Password != pwd) {
				Send(s, 10, 0, 0);
				return;
			}
			if (a.Session != null && a.Session != s) {
				Send(s, 10, 0, 1);
				return;
			}
			if (s.Account != null && s.Account != a) LogOut(s);
			if (a.Guest) {
				Account guest = new Account {
					Login = a.Login, Id = "G" + (++nextGuest), Password = a.Password, Nick = a.Nick + nextGuest,
					Bank = a.Bank, Game = a.Game, Guest = true,
				};
				guests[guest.Id] = guest;
				a = guest;
			}
			bool fresh = s.Account != a;
			s.Account = a;
			a.Session = s;
			Write(s + " logged in " + a);
			Send(s, 10, 1, a.Id, a.Bank, a.BetAll, a.WinAll, a.UpAll, a.DownAll, a.Nick, 0, 0);
			if (fresh) BroadcastOnline();
		}

		/// <summary>9 -> no reply; the connection stays open and may log in again.</summary>
		void OnLogout(Session s, NetBitStream r)
		{
			LogOut(s);
		}

		/// <summary>36 -> 36 [online, bank, game].</summary>
		void OnPlayCount(Session s, NetBitStream r)
		{
			Account a = s.Account;
			Send(s, 36, OnlineCount(), a?.Bank ?? 0, a?.Game ?? 0);
		}

		/// <summary>201 -> 200 [bank, ""].</summary>
		void OnPlayScore(Session s, NetBitStream r)
		{
			Send(s, 200, s.Account?.Bank ?? 0, "");
		}

		/// <summary>
		/// 39 [phone, nick, pwd, inviter] -> 39 [1, 0, phone, nick, bank] or 39 [0, reason]:
		/// 1 number taken, 2 nickname taken, 3 inviter is no manager, 0 malformed form.
		/// </summary>
		void OnRegister(Session s, NetBitStream r)
		{
			r.ReadString(out string phone);
			r.ReadString(out string nick);
			r.ReadString(out string pwd);
			r.ReadString(out string inviter);
			nick = nick?.Trim();
			if (!IsPhone(phone) || string.IsNullOrEmpty(nick) || nick.Any(char.IsWhiteSpace) || string.IsNullOrEmpty(pwd)) {
				Send(s, 39, 0, 0);
				return;
			}
			if (Accounts.ContainsKey(phone)) {
				Send(s, 39, 0, 1);
				return;
			}
			if (Accounts.Values.Any(x => x.Nick == nick) || guests.Values.Any(x => x.Nick == nick)) {
				Send(s, 39, 0, 2);
				return;
			}
			if (!Accounts.TryGetValue(inviter ?? "", out Account by) || !by.Manager) {
				Send(s, 39, 0, 3);
				return;
			}
			Account a = new Account { Login = phone, Id = phone, Password = pwd, Nick = nick, Inviter = by.Login };
			Accounts[phone] = a;
			Write(s + " registered " + a + ", invited by " + by);
			Send(s, 39, 1, 0, a.Id, a.Nick, a.Bank);
		}

		/// <summary>40 [user, old, new] -> 40 [1] when the number and old password match, else 40 [0].</summary>
		void OnChangePassword(Session s, NetBitStream r)
		{
			r.ReadString(out string user);
			r.ReadString(out string old);
			r.ReadString(out string pwd);
			if (!Accounts.TryGetValue(user ?? "", out Account a) || a.Guest || a.Password != old || string.IsNullOrEmpty(pwd)) {
				Send(s, 40, 0);
				return;
			}
			a.Password = pwd;
			Write(s + " changed the password of " + a);
			Send(s, 40, 1);
		}

		/// <summary>
		/// 41 [to, n] from the logged-in player -> 41 [1, 0] and n moves from the sender's bank to the
		/// recipient's; 41 [0, 1] unknown recipient; 41 [0, 2] not enough (or not logged in, n &lt; 1).
		/// </summary>
		void OnGiveScore(Session s, NetBitStream r)
		{
			r.ReadString(out string to);
			r.ReadInt(out int n);
			Account from = s.Account;
			if (!Accounts.TryGetValue(to ?? "", out Account target) || target.Guest || target == from) {
				Send(s, 41, 0, 1);
				return;
			}
			if (from == null || n < 1 || from.Bank < n) {
				Send(s, 41, 0, 2);
				return;
			}
			from.Bank -= n;
			target.Bank += n;
			Write(s + " gave " + n + " to " + target + "; banks now " + from.Bank + " / " + target.Bank);
			Send(s, 41, 1, 0);
		}

		/// <summary>42 [id, pwd, n] recharge: a purchase; the stand-in takes no payment -> 42 [0, 1].</summary>
		void OnRecharge(Session s, NetBitStream r)
		{
			Send(s, 42, 0, 1);
		}

		/// <summary>43 [id, card, cardPwd, to] point card: no card exists here -> 43 [0, 4].</summary>
		void OnPointCard(Session s, NetBitStream r)
		{
			Send(s, 43, 0, 4);
		}

		/// <summary>
		/// 45/46 [id, n, note] up/down score request -> [1, 0], kept pending (nothing is credited);
		/// [0, 1] one is already pending; [0, 2] not this connection's player or n &lt; 1;
		/// [0, 3] (46 only) more than the bank score.
		/// </summary>
		void OnScoreRequest(Session s, NetBitStream r, int kind)
		{
			r.ReadString(out string id);
			r.ReadInt(out int n);
			r.ReadString(out string note);
			Account a = s.Account;
			if (a == null || a.Id != id || n < 1) {
				Send(s, kind, 0, 2);
				return;
			}
			if (a.Pending != null) {
				Send(s, kind, 0, 1);
				return;
			}
			if (kind == 46 && n > a.Bank) {
				Send(s, kind, 0, 3);
				return;
			}
			a.Pending = new ScoreRequest { Kind = kind, Amount = n, Note = note, Time = DateTime.Now };
			Write(s + " " + (kind == 45 ? "up" : "down") + "-score request of " + n + " pending (" + note + ")");
			Send(s, kind, 1, 0);
		}
	}
}
