/*
 * Gives tests a second connected player that frames, sends and parses messages itself over a plain
 * TcpClient. A background thread splits the incoming stream into length-prefixed frames and files
 * each parsed stream under its id. Expect takes those out by id, and Login is built on Send and
 * Expect.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using UnityNetwork;

namespace Tests
{
	/// <summary>A second player for tests: speaks the protocol over its own socket with the project's NetBitStream.</summary>
	public sealed class RawClient : IDisposable
	{
		readonly TcpClient tcp = new TcpClient();
		readonly List<NetBitStream> received = new List<NetBitStream>();
		readonly Thread reader;

		public RawClient(int port)
		{
			tcp.Connect("127.0.0.1", port);
			reader = new Thread(Read) { IsBackground = true };
			reader.Start();
		}

		void Read()
		{
			// A connection closed in the middle of a frame ends the loop, and the exceptions
			// raised when Dispose closes the socket end the thread quietly.
			try
			{
				Stream s = tcp.GetStream();
				byte[] head = new byte[4];
				// Each frame is rebuilt whole, header included, because NetPacket and BeginRead
				// expect the layout that EncodeHeader produces.
				while (Fill(s, head, 4))
				{
					int len = BitConverter.ToInt32(head, 0);
					byte[] frame = new byte[4 + len];
					Array.Copy(head, frame, 4);
					if (!Fill(s, frame, len, 4)) break;
					NetBitStream stream = new NetBitStream();
					stream.BeginRead(new NetPacket(frame), out int id);
					// received and ids are parallel lists kept in step under the same lock. Each
					// stored stream is already positioned past its id.
					lock (received) { received.Add(stream); ids.Add(id); }
				}
			}
			catch (IOException) { }
			catch (ObjectDisposedException) { }
		}
		readonly List<int> ids = new List<int>();

		static bool Fill(Stream s, byte[] buf, int count, int offset = 0)
		{
			for (int got = 0; got < count;)
			{
				int n = s.Read(buf, offset + got, count - got);
				// A read of zero bytes means the peer closed the connection.
				if (n <= 0) return false;
				got += n;
			}
			return true;
		}

		public void Send(int id, params object[] fields)
		{
			NetBitStream stream = new NetBitStream();
			stream.WriteInt(id);
			// Only strings and ints are supported; any other field fails the int cast.
			foreach (object f in fields) { if (f is string str) stream.WriteString(str); else stream.WriteInt((int)f); }
			stream.EncodeHeader();
			byte[] bytes = stream.BYTES;
			tcp.GetStream().Write(bytes, 0, bytes.Length);
		}

		/// <summary>Waits for the next message with that id (positioned after the id), or null.</summary>
		public NetBitStream Expect(int id, int timeoutMs = 3000)
		{
			for (int waited = 0; waited < timeoutMs; waited += 10)
			{
				lock (received)
					for (int i = 0; i < ids.Count; i++)
						if (ids[i] == id) { NetBitStream s = received[i]; received.RemoveAt(i); ids.RemoveAt(i); return s; }
				Thread.Sleep(10);
			}
			return null;
		}

		public void Login(string user, string password)
		{
			// Message 10 carries the user, the password and two more ints. The reply's first field
			// must be 1.
			Send(10, user, password, 1, 24);
			NetBitStream reply = Expect(10);
			reply.ReadInt(out int ok);
			if (ok != 1) throw new InvalidOperationException("login refused for " + user);
		}

		public void Dispose() { tcp.Close(); }
	}
}
