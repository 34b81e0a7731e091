// Stand-in for the game server: core (listener, sessions, framing, dispatch, send helpers, logging).
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using UnityNetwork;

namespace StandInServer
{
	/// <summary>
	/// The stand-in game server, one partial class split by feature:
	///   Server.cs    core: listener, sessions, framing, dispatch table, send helpers, heartbeat 99, test 3000;
	///   Accounts.cs  account store (seeded from the data file) and the lobby/account messages;
	///   Program.cs   console entry point.
	///
	/// Adding a feature (hall, fish, card game, ...): create a partial file, e.g. Hall.cs, with
	///
	///     static readonly bool hallFeature = Feature(s => s.RegisterHall());
	///     void RegisterHall()
	///     {
	///         Handle(22, OnSelectGame);            // fills the dispatch table: id -> handler
	///         SessionClosed += OnHallSessionClosed; // optional: connection gone (after logout)
	///     }
	///
	/// Feature() adds the registration to a static list; every GameServer runs the list in its
	/// constructor. Handlers get the session and a reader positioned on the first field after the
	/// id. All handlers (and SessionClosed/LoggedOut) run holding Sync, so they may touch the shared
	/// state without further locking; a timer thread of a feature must take Sync itself.
	/// Per-feature state on a connection goes into its own partial piece of Session; per-player
	/// state into Account (both are partial).
	/// </summary>
	public partial class GameServer
	{
		// Registrations collected from the partial files (see the class comment). No initializer:
		// static initializers of partial files run in an unspecified order.
		static List<Action<GameServer>> features;

		static bool Feature(Action<GameServer> register)
		{
			(features ??= new List<Action<GameServer>>()).Add(register);
			return true;
		}

		/// <summary>Message id -> handler. Filled through Handle() by the feature registrations.</summary>
		readonly Dictionary<int, Action<Session, NetBitStream>> handlers = new Dictionary<int, Action<Session, NetBitStream>>();

		/// <summary>Held while a handler runs; guards all server state.</summary>
		public readonly object Sync = new object();

		/// <summary>Open connections, in connect order. Guarded by Sync.</summary>
		public readonly List<Session> Sessions = new List<Session>();

		/// <summary>A connection has gone; runs under Sync after the session is logged out.</summary>
		public event Action<Session> SessionClosed;

		/// <summary>Where log lines go; Console.WriteLine by default, null for silence.</summary>
		public Action<string> Log = Console.WriteLine;

		public int Port { get; private set; }
		public string DataFile { get; private set; }

		TcpListener listener;
		int nextSessionId;
		volatile bool stopping;

		public GameServer(string dataFile)
		{
			DataFile = dataFile;
			Handle(99, OnHeartbeat);
			Handle(3000, OnTestMessage);
			foreach (Action<GameServer> register in features ?? new List<Action<GameServer>>())
				register(this);
		}

		/// <summary>
		/// Loads the data file and listens on 127.0.0.1:port (0 picks a free port, see Port).
		/// dataFile null or "" means accounts.txt next to the program.
		/// </summary>
		public static GameServer Start(int port, string dataFile)
		{
			if (string.IsNullOrEmpty(dataFile))
				dataFile = System.IO.Path.Combine(AppContext.BaseDirectory, "accounts.txt");
			GameServer server = new GameServer(dataFile);
			server.LoadAccounts(dataFile);
			server.listener = new TcpListener(IPAddress.Loopback, port);
			server.listener.Start();
			server.Port = ((IPEndPoint)server.listener.LocalEndpoint).Port;
			Thread accept = new Thread(server.AcceptLoop) { IsBackground = true, Name = "accept" };
			accept.Start();
			server.Write("listening on 127.0.0.1:" + server.Port + ", data " + dataFile);
			return server;
		}

		public void Stop()
		{
			stopping = true;
			try { listener?.Stop(); } catch (Exception) { }
			List<Session> open;
			lock (Sync) open = new List<Session>(Sessions);
			foreach (Session s in open)
				Close(s, "server stopping");
		}

		public void Handle(int id, Action<Session, NetBitStream> handler)
		{
			handlers[id] = handler;
		}

		/// <summary>
		/// One connection. Partial, so features add their own fields in their files.
		/// </summary>
		public partial class Session
		{
			public int Id;
			public Socket Socket;
			public string Remote;
			public Account Account;		// logged-in account, or null
			public int TestCount;		// 3000 messages received on this connection
			internal readonly BlockingCollection<byte[]> Outbox = new BlockingCollection<byte[]>();
			internal bool Closed;
			public bool LoggedIn => Account != null;
			public override string ToString() => "#" + Id + (Account != null ? "(" + Account.Id + ")" : "");
		}

		void AcceptLoop()
		{
			while (!stopping) {
				Socket socket;
				try {
					socket = listener.AcceptSocket();
				} catch (Exception) {
					if (stopping) return;
					continue;
				}
				socket.NoDelay = true;
				Session s = new Session { Socket = socket, Remote = socket.RemoteEndPoint?.ToString() };
				lock (Sync) {
					s.Id = ++nextSessionId;
					Sessions.Add(s);
				}
				Write(s + " connected from " + s.Remote);
				new Thread(() => ReadLoop(s)) { IsBackground = true, Name = "read " + s.Id }.Start();
				new Thread(() => WriteLoop(s)) { IsBackground = true, Name = "write " + s.Id }.Start();
			}
		}

		/// <summary>
		/// Reassembles frames [i32 bodyLength][body] across partial reads and dispatches each one.
		/// </summary>
		void ReadLoop(Session s)
		{
			byte[] chunk = new byte[8192];
			byte[] pending = new byte[8192];
			int pendingLength = 0;
			string reason = "closed by client";
			try {
				while (true) {
					int count = s.Socket.Receive(chunk);
					if (count <= 0) break;
					if (pendingLength + count > pending.Length)
						Array.Resize(ref pending, Math.Max(pending.Length * 2, pendingLength + count));
					Buffer.BlockCopy(chunk, 0, pending, pendingLength, count);
					pendingLength += count;

					int offset = 0;
					while (pendingLength - offset >= NetBitStream.HeaderSize) {
						int body = BitConverter.ToInt32(pending, offset);
						if (body < 0 || body > 1 << 20) {
							throw new InvalidOperationException("bad frame length " + body);
						}
						int frame = NetBitStream.HeaderSize + body;
						if (pendingLength - offset < frame) break;
						byte[] bytes = new byte[frame];
						Buffer.BlockCopy(pending, offset, bytes, 0, frame);
						offset += frame;
						Dispatch(s, bytes);
					}
					if (offset > 0) {
						Buffer.BlockCopy(pending, offset, pending, 0, pendingLength - offset);
						pendingLength -= offset;
					}
				}
			} catch (Exception e) {
				reason = e.Message;
			}
			Close(s, reason);
		}

		readonly Dictionary<int, int> counts = new Dictionary<int, int>();
		/// <summary>How many messages with that id arrived, from all connections.</summary>
		public int Received(int id) { lock (Sync) return counts.TryGetValue(id, out int n) ? n : 0; }

		void Dispatch(Session s, byte[] frame)
		{
			NetBitStream reader = new NetBitStream();
			reader.BeginRead(new NetPacket(frame), out int id);
			lock (Sync) {
				if (s.Closed) return;
				bool known = handlers.TryGetValue(id, out Action<Session, NetBitStream> handler);
				counts.TryGetValue(id, out int n);
				counts[id] = n + 1;
				if (Log != null) Write(s + " <- " + id + " " + Describe(frame) + (known ? "" : "  (unknown id, ignored)"));
				if (!known) return;
				try {
					handler(s, reader);
				} catch (Exception e) {
					Write(s + " handler " + id + " failed: " + e);
				}
			}
		}

		/// <summary>
		/// The fields after the id for the log, as i32 values; a run that reads as a u16-prefixed
		/// UTF-8 string is shown quoted instead.
		/// </summary>
		static string Describe(byte[] frame)
		{
			StringBuilder text = new StringBuilder("[");
			int pos = 8;
			while (pos < frame.Length) {
				if (text.Length > 1) text.Append(", ");
				int n = pos + 2 <= frame.Length ? frame[pos] | frame[pos + 1] << 8 : -1;
				if (n >= 0 && pos + 2 + n <= frame.Length && LooksLikeString(frame, pos, n)) {
					text.Append('"').Append(Encoding.UTF8.GetString(frame, pos + 2, n)).Append('"');
					pos += 2 + n;
				} else if (pos + 4 <= frame.Length) {
					text.Append(BitConverter.ToInt32(frame, pos));
					pos += 4;
				} else {
					text.Append("+" + (frame.Length - pos) + " bytes");
					break;
				}
			}
			return text.Append(']').ToString();
		}

		static bool LooksLikeString(byte[] frame, int pos, int n)
		{
			// A u16 count then text: the i32 reading would have a zero high half and, for n > 0,
			// the bytes are printable UTF-8. An empty string followed by more data is ambiguous
			// with a small int, so n = 0 counts only at the very end of the frame.
			if (n == 0) return pos + 2 == frame.Length;
			if (pos + 2 + n > frame.Length) return false;
			try {
				string s = new UTF8Encoding(false, true).GetString(frame, pos + 2, n);
				foreach (char c in s) if (char.IsControl(c)) return false;
				return true;
			} catch (Exception) {
				return false;
			}
		}

		void WriteLoop(Session s)
		{
			try {
				foreach (byte[] bytes in s.Outbox.GetConsumingEnumerable())
					s.Socket.Send(bytes);
			} catch (Exception e) {
				Close(s, "send failed: " + e.Message);
			}
		}

		/// <summary>Ends a connection once: logs it out, tells the features, closes the socket.</summary>
		public void Close(Session s, string reason)
		{
			lock (Sync) {
				if (s.Closed) return;
				s.Closed = true;
				Sessions.Remove(s);
				Write(s + " disconnected: " + reason);
				LogOut(s);
				SessionClosed?.Invoke(s);
			}
			s.Outbox.CompleteAdding();
			try { s.Socket.Shutdown(SocketShutdown.Both); } catch (Exception) { }
			s.Socket.Close();
		}

		/// <summary>
		/// Builds a message: the id, then each field (int -> WriteInt, string -> WriteString).
		/// </summary>
		public static NetBitStream Message(int id, params object[] fields)
		{
			NetBitStream stream = new NetBitStream();
			stream.WriteInt(id);
			foreach (object f in fields) {
				if (f is int i) stream.WriteInt(i);
				else if (f is string str) stream.WriteString(str);
				else throw new ArgumentException("field of type " + f?.GetType().Name);
			}
			stream.EncodeHeader();
			return stream;
		}

		public void Send(Session s, NetBitStream stream)
		{
			if (s.Closed) return;
			try {
				s.Outbox.Add(stream.BYTES);
			} catch (InvalidOperationException) {
				// closed meanwhile
			}
		}

		public void Send(Session s, int id, params object[] fields)
		{
			Send(s, Message(id, fields));
		}

		/// <summary>Sends to every open connection that passes the filter (all when null).</summary>
		public void Broadcast(Func<Session, bool> filter, int id, params object[] fields)
		{
			NetBitStream stream = Message(id, fields);
			lock (Sync) {
				foreach (Session s in Sessions)
					if (filter == null || filter(s)) Send(s, stream);
			}
		}

		/// <summary>
		/// Operator commands (console lines): "warn &lt;text&gt;" sends 47 [1, text] to every
		/// connection, "clear" sends 47 [0, ""], "who" lists the connections.
		/// </summary>
		/// <summary>Operator commands a feature adds: (word, rest) -> true when taken.</summary>
		public event Func<string, string, bool> MoreOperator;

		public void Operator(string line)
		{
			line = (line ?? "").Trim();
			if (line.Length == 0) return;
			string word = line.Split(' ')[0];
			string rest = line.Substring(word.Length).Trim();
			switch (word) {
			case "warn":
				Broadcast(null, 47, 1, rest);
				Write("operator: warning sent: " + rest);
				break;
			case "clear":
				Broadcast(null, 47, 0, "");
				Write("operator: warning cleared");
				break;
			case "who":
				lock (Sync) {
					Write("operator: " + Sessions.Count + " connection(s), " + OnlineCount() + " logged in");
					foreach (Session s in Sessions) Write("  " + s + " " + s.Remote);
				}
				break;
			default:
				if (MoreOperator?.Invoke(word, rest) == true) break;
				Write("operator: unknown command '" + word + "' (warn <text> | clear | who)");
				break;
			}
		}

		public void Write(string line)
		{
			Log?.Invoke(DateTime.Now.ToString("HH:mm:ss.fff") + " " + line);
		}

		// --- core messages ---------------------------------------------------------------

		/// <summary>99 [any] heartbeat -> 99 [i32].</summary>
		void OnHeartbeat(Session s, NetBitStream r)
		{
			r.ReadInt(out int value);
			Send(s, 99, value);
		}

		/// <summary>3000 [id] load test -> 3000 [count of 3000s on this connection, id].</summary>
		void OnTestMessage(Session s, NetBitStream r)
		{
			r.ReadInt(out int value);
			s.TestCount++;
			Send(s, 3000, s.TestCount, value);
		}
	}
}
