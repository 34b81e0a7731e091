/*
 * Checks the project's message encoding, and its TCP client against a real loopback socket and the
 * scripted game session. Messages are built with NetBitStream and read back through NetPacket. The
 * transport test drives NetTCPClient and collects what it queues on NetworkManager.Instance
 * through Drain and WaitFor, comparing the message ids in arrival order.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityNetwork;
using Xunit;

namespace Tests
{
	/// <summary>The project's own network layer: message encoding and the TCP transport feeding the packet queue.</summary>
	public class NetworkTests
	{
		/// <summary>
		/// Reads the written bytes back the way a received packet is read: BeginRead yields the
		/// first int written as the id and leaves the stream just after it.
		/// </summary>
		static NetBitStream Reread(NetBitStream written, out int id)
		{
			byte[] bytes = written.BYTES;
			NetBitStream read = new NetBitStream();
			read.BeginRead(new NetPacket(bytes), out id);
			return read;
		}

		[Fact]
		public void FieldsComeBackInOrderWithChineseTextAndZeroPastTheEnd()
		{
			NetBitStream s = new NetBitStream();
			s.WriteInt(10);
			s.WriteString("13800000001");
			s.WriteInt(-5);
			s.WriteString("张三：你好");
			s.EncodeHeader();
			// The header counts body bytes only, so it holds the total length minus its own four
			// bytes.
			Assert.Equal(s.BYTES.Length - 4, BitConverter.ToInt32(s.BYTES, 0));

			NetBitStream r = Reread(s, out int id);
			r.ReadString(out string user);
			r.ReadInt(out int n);
			r.ReadString(out string text);
			// Reads past the last field give 0 and an empty string instead of failing.
			r.ReadInt(out int past);
			r.ReadString(out string pastText);
			Assert.Equal((10, "13800000001", -5, "张三：你好", 0, ""), (id, user, n, text, past, pastText));
		}

		static List<int> Drain()
		{
			List<int> ids = new List<int>();
			NetPacket p;
			while ((p = NetworkManager.Instance.GetPacket()) != null)
			{
				new NetBitStream().BeginRead(p, out int id);
				ids.Add(id);
			}
			return ids;
		}

		static List<int> WaitFor(int count)
		{
			List<int> ids = new List<int>();
			// Polls for about three seconds at most, then waits another 100 ms and drains again,
			// so an id queued twice appears as an extra entry and fails the comparison; WaitFor(0)
			// only does that final wait.
			for (int i = 0; i < 300 && ids.Count < count; i++) { ids.AddRange(Drain()); Thread.Sleep(10); }
			Thread.Sleep(100);
			ids.AddRange(Drain());
			return ids;
		}

		[Fact]
		public void AFrameSplitAcrossReadsArrivesWholeAndEachLocalIdIsQueuedOnce()
		{
			new NetworkManager();
			Drain();
			TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
			listener.Start();
			int port = ((IPEndPoint)listener.LocalEndpoint).Port;

			NetTCPClient client = new NetTCPClient();
			client.Disconnect(0);
			Assert.NotNull(client._socket);
			client.Connect("127.0.0.1", port);
			using (Socket peer = listener.AcceptSocket())
			{
				NetBitStream msg = new NetBitStream();
				msg.WriteInt(47);
				msg.WriteInt(1);
				msg.WriteString("维护通知");
				msg.EncodeHeader();
				byte[] bytes = msg.BYTES;
				// Six bytes carry the whole four-byte header but only part of the body, so the
				// client must join the frame across two reads.
				peer.Send(bytes, 0, 6, SocketFlags.None);
				Thread.Sleep(100);
				peer.Send(bytes, 6, bytes.Length - 6, SocketFlags.None);
				// The peer sent a single frame with id 47, so the 1 ahead of it is queued by the
				// client itself on connecting.
				Assert.Equal(new[] { 1, 47 }, WaitFor(2));
				Assert.Equal(bytes.Length, client._totalRevData);
			}
			// Closing the peer's socket queues 3.
			Assert.Equal(new[] { 3 }, WaitFor(1));

			listener.Stop();
			client.Connect("127.0.0.1", port);
			// With the listener stopped the connect fails and queues 2, and the Disconnect that
			// follows queues nothing more.
			Assert.Equal(new[] { 2 }, WaitFor(1));
			client.Disconnect(0);
			Assert.Empty(WaitFor(0));
		}

		[Fact]
		public void OnTheKBEngineLinkHeartbeatsGoOutAndASilentServerSendsTheScreenBackToLogin()
		{
			using (Session s = new Session())
			{
				playShareData.USING_KBE = true;
				// The handler counts message 99 but never replies, so the client hears nothing
				// back.
				s.Server.Handle(99, (x, r) => { });
				s.Type("call LoginToServer.XiaoYanMa 1000");
				// Message 99 must go out twice before the run limit of 12.
				Assert.True(s.RunUntil(() => s.Server.Received(99) == 2, 12));
				s.Run(31);   // eight ticks in all without an answer
				Assert.Contains("label loginmessage: 链接服务器失败", s.Screen);
			}
		}
	}
}
