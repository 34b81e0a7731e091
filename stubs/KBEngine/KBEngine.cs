// Stand-in for the KBEngine client plug-in: only what ChatClient calls, as a plain TCP transport.
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Reflection;

namespace KBEngine
{
	/// <summary>
	/// Plain TCP link. connectTo starts an asynchronous connect; process() reports its outcome to
	/// the callback on the caller's thread and notices a dropped link, which fires "_closeNetwork".
	/// Received bytes are read and dropped: ChatClient has no KBEngine message handlers.
	/// </summary>
	public class NetworkInterface
	{
		public delegate void ConnectCallback(string ip, int port, bool success, object userData);

		private Socket socket;
		private readonly object sync = new object();
		private ConnectCallback pendingCallback;
		private string ip;
		private int port;
		private object userData;
		private bool? connectResult;	// set by the pool thread, consumed by process()
		private bool lostReported;

		public void connectTo(string ip, int port, ConnectCallback cb, object userData)
		{
			close();
			Socket s = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
			lock (sync) { socket = s; lostReported = false; connectResult = null;
				pendingCallback = cb; this.ip = ip; this.port = port; this.userData = userData; }
			try {
				s.BeginConnect(ip, port, ar => {
					bool ok = true;
					try { s.EndConnect(ar); } catch (Exception) { ok = false; }
					lock (sync) { if (socket == s) connectResult = ok; }
				}, null);
			} catch (Exception) {
				lock (sync) { connectResult = false; }
			}
		}

		/// <summary>True while the socket is there and connected.</summary>
		public bool valid()
		{
			Socket s = socket;
			return s != null && s.Connected;
		}

		public bool send(byte[] data)
		{
			Socket s = socket;
			if (s == null || !s.Connected || data == null) return false;
			try { s.Send(data); return true; }
			catch (Exception e) { Dbg.ERROR_MSG("NetworkInterface.send: " + e.Message); return false; }
		}

		public void process()
		{
			ConnectCallback cb = null; bool ok = false;
			lock (sync) {
				if (connectResult.HasValue) { cb = pendingCallback; ok = connectResult.Value; connectResult = null; pendingCallback = null; }
			}
			if (cb != null) cb(ip, port, ok, userData);
			Socket s = socket;
			if (s == null || lostReported) return;
			try {
				if (s.Connected && s.Available > 0) { byte[] buf = new byte[s.Available]; s.Receive(buf); return; }
				// Readable with nothing available means the peer closed.
				if (s.Connected && s.Poll(0, SelectMode.SelectRead) && s.Available == 0) lost();
			} catch (Exception) { lost(); }
		}

		private void lost()
		{
			lostReported = true;
			Event.fireIn("_closeNetwork", this);
		}

		public void close()
		{
			Socket s;
			lock (sync) { s = socket; socket = null; pendingCallback = null; connectResult = null; }
			if (s == null) return;
			try { if (s.Connected) s.Shutdown(SocketShutdown.Both); } catch (Exception) { }
			s.Close();
		}
	}

	/// <summary>
	/// Named events: registerIn keeps (object, method name) per event; fireIn queues a call;
	/// processInEvents runs the queued calls on the caller's thread through reflection.
	/// </summary>
	public static class Event
	{
		private static readonly Dictionary<string, List<KeyValuePair<object, string>>> listeners =
			new Dictionary<string, List<KeyValuePair<object, string>>>();
		private static readonly Queue<KeyValuePair<string, object[]>> fired = new Queue<KeyValuePair<string, object[]>>();

		public static bool registerIn(string eventName, object obj, string methodName)
		{
			lock (listeners) {
				List<KeyValuePair<object, string>> list;
				if (!listeners.TryGetValue(eventName, out list)) listeners[eventName] = list = new List<KeyValuePair<object, string>>();
				foreach (KeyValuePair<object, string> l in list) if (l.Key == obj && l.Value == methodName) return false;
				list.Add(new KeyValuePair<object, string>(obj, methodName));
				return true;
			}
		}

		public static void fireIn(string eventName, params object[] args)
		{
			lock (fired) fired.Enqueue(new KeyValuePair<string, object[]>(eventName, args));
		}

		public static void processInEvents()
		{
			while (true) {
				KeyValuePair<string, object[]> e;
				lock (fired) { if (fired.Count == 0) return; e = fired.Dequeue(); }
				List<KeyValuePair<object, string>> targets;
				lock (listeners) {
					if (!listeners.TryGetValue(e.Key, out targets)) continue;
					targets = new List<KeyValuePair<object, string>>(targets);
				}
				foreach (KeyValuePair<object, string> t in targets) {
					MethodInfo m = t.Key.GetType().GetMethod(t.Value, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
					if (m == null) { Dbg.ERROR_MSG("Event: no method " + t.Value + " on " + t.Key.GetType().Name); continue; }
					m.Invoke(t.Key, e.Value);
				}
			}
		}
	}

	public static class Dbg
	{
		public static void ERROR_MSG(object s) { Console.WriteLine("ERROR: " + s); }
		public static void DEBUG_MSG(object s) { Console.WriteLine("DEBUG: " + s); }
	}
}
