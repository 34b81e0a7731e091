using System;
using System.Net.Sockets;
using System.Threading;
namespace UnityNetwork {
	/// <summary>
	/// TCP transport. Connect and receive run asynchronously; their callbacks run on pool threads
	/// and only touch the locked packet queue (through NetworkManager.Instance) and the byte
	/// counter. Local notices use the ids of MessageIdentifiers.ID: 1 connected, 2 connect failed,
	/// 3 link lost.
	/// </summary>
	public class NetTCPClient
	{
			/// <summary>
			/// Never null: an unconnected socket until Connect, and a fresh one after Disconnect, so
			/// callers can always test Connected.
			/// </summary>
			public Socket _socket;
			/// <summary>
			/// Bytes received since the last reset (headers included).
			/// </summary>
			public long _totalRevData = 0;

			private const int MaxBodySize = 16 * 1024 * 1024;
			private readonly object _sync = new object();
			private readonly object _sendSync = new object();
			// The link the callbacks belong to. Connect and Disconnect replace it, so callbacks of an
			// abandoned link find themselves stale and stay silent.
			private Link _link = null;

			/// <summary>
			/// State of one connection attempt and its receive loop.
			/// </summary>
			private class Link
			{
				public Socket socket;
				public byte[] readBuffer = new byte[8192];
				// Received bytes not yet forming a whole frame.
				public byte[] pending = new byte[8192];
				public int pendingLength = 0;
				// Set once the lost notice has been queued, so it is queued only once.
				public bool lost = false;
			}

			public NetTCPClient() {
					_socket = NewSocket();
			}

			/// <summary>
			/// Opens a new socket and starts connecting. Returns true when the attempt has started;
			/// the outcome arrives later as packet 1 or 2.
			/// </summary>
			public bool Connect(string ip, int port) {
				Link link = new Link();
				link.socket = NewSocket();
				Link old;
				lock (_sync) {
					old = _link;
					_link = link;
					_socket = link.socket;
				}
				CloseLink(old, 0);
				try {
					link.socket.BeginConnect(ip, port, new AsyncCallback(OnConnect), link);
					return true;
				} catch (Exception e) {
					Log("connect " + ip + ":" + port + " failed: " + e.Message);
					if (IsCurrent(link)) {
						PushPacket((int)MessageIdentifiers.ID.CONNECTION_ATTEMPT_FAILED, e.Message);
					}
					return false;
				}
			}

			/// <summary>
			/// Closes the link, if any, and leaves a fresh unconnected socket. Queues nothing, and the
			/// callbacks of the closed link stay silent. Safe before any Connect.
			/// </summary>
			public void Disconnect(int timeout) {
				Link old;
				lock (_sync) {
					old = _link;
					_link = null;
					Socket previous = _socket;
					_socket = NewSocket();
					if (old == null && previous != null) {
						CloseSocket(previous, timeout);
					}
				}
				CloseLink(old, timeout);
			}

			/// <summary>
			/// Sends header+body. Dropped when not connected; a failing send is left to the receive
			/// loop, which notices the broken link.
			/// </summary>
			public void Send(NetBitStream stream) {
				if (stream == null) {
					return;
				}
				Socket socket = _socket;
				if (socket == null || !socket.Connected) {
					return;
				}
				byte[] bytes = stream.BYTES;
				try {
					lock (_sendSync) {
						int sent = 0;
						while (sent < bytes.Length) {
							sent += socket.Send(bytes, sent, bytes.Length - sent, SocketFlags.None);
						}
					}
				} catch (Exception e) {
					Log("send failed: " + e.Message);
				}
			}

			/// <summary>
			/// Queues a local packet [len][int id][string msg], as if it had come from the server.
			/// </summary>
			public void PushPacket(int id, string msg) {
				NetBitStream stream = new NetBitStream();
				stream.WriteInt(id);
				stream.WriteString(msg);
				stream.EncodeHeader();
				AddPacket(new NetPacket(stream.BYTES));
			}

			private void OnConnect(IAsyncResult ar) {
				Link link = (Link)ar.AsyncState;
				try {
					link.socket.EndConnect(ar);
				} catch (Exception e) {
					if (IsCurrent(link)) {
						PushPacket((int)MessageIdentifiers.ID.CONNECTION_ATTEMPT_FAILED, e.Message);
					}
					return;
				}
				if (!IsCurrent(link)) {
					CloseSocket(link.socket, 0);
					return;
				}
				PushPacket((int)MessageIdentifiers.ID.CONNECTION_REQUEST_ACCEPTED, string.Empty);
				BeginReceive(link);
			}

			private void BeginReceive(Link link) {
				try {
					link.socket.BeginReceive(link.readBuffer, 0, link.readBuffer.Length, SocketFlags.None,
						new AsyncCallback(OnReceive), link);
				} catch (Exception e) {
					LinkLost(link, e.Message);
				}
			}

			private void OnReceive(IAsyncResult ar) {
				Link link = (Link)ar.AsyncState;
				int count;
				try {
					count = link.socket.EndReceive(ar);
				} catch (Exception e) {
					LinkLost(link, e.Message);
					return;
				}
				if (count <= 0) {
					LinkLost(link, "closed by server");
					return;
				}
				if (!IsCurrent(link)) {
					return;
				}
				Interlocked.Add(ref _totalRevData, count);
				Append(link, link.readBuffer, count);
				if (!TakeFrames(link)) {
					LinkLost(link, "bad frame length");
					return;
				}
				BeginReceive(link);
			}

			private static void Append(Link link, byte[] data, int count) {
				if (link.pendingLength + count > link.pending.Length) {
					int size = link.pending.Length * 2;
					while (size < link.pendingLength + count) {
						size *= 2;
					}
					byte[] grown = new byte[size];
					Buffer.BlockCopy(link.pending, 0, grown, 0, link.pendingLength);
					link.pending = grown;
				}
				Buffer.BlockCopy(data, 0, link.pending, link.pendingLength, count);
				link.pendingLength += count;
			}

			/// <summary>
			/// Queues every whole frame in the pending bytes and keeps the rest. False on a length no
			/// sane frame has.
			/// </summary>
			private bool TakeFrames(Link link) {
				int offset = 0;
				while (link.pendingLength - offset >= NetBitStream.HeaderSize) {
					int body = link.pending[offset] | link.pending[offset + 1] << 8 | link.pending[offset + 2] << 16 | link.pending[offset + 3] << 24;
					if (body < 0 || body > MaxBodySize) {
						return false;
					}
					int frame = NetBitStream.HeaderSize + body;
					if (link.pendingLength - offset < frame) {
						break;
					}
					byte[] bytes = new byte[frame];
					Buffer.BlockCopy(link.pending, offset, bytes, 0, frame);
					AddPacket(new NetPacket(bytes));
					offset += frame;
				}
				if (offset > 0) {
					Buffer.BlockCopy(link.pending, offset, link.pending, 0, link.pendingLength - offset);
					link.pendingLength -= offset;
				}
				return true;
			}

			/// <summary>
			/// Queues id 3 once for the current link and closes it. A link the client closed itself is
			/// no longer current, so its failing callbacks queue nothing.
			/// </summary>
			private void LinkLost(Link link, string reason) {
				lock (_sync) {
					if (link != _link || link.lost) {
						return;
					}
					link.lost = true;
				}
				PushPacket((int)MessageIdentifiers.ID.CONNECTION_LOST, reason);
				CloseSocket(link.socket, 0);
			}

			private bool IsCurrent(Link link) {
				lock (_sync) {
					return link == _link && !link.lost;
				}
			}

			private static void CloseLink(Link link, int timeout) {
				if (link != null) {
					CloseSocket(link.socket, timeout);
				}
			}

			private static void CloseSocket(Socket socket, int timeout) {
				if (socket == null) {
					return;
				}
				try {
					if (socket.Connected) {
						socket.Shutdown(SocketShutdown.Both);
					}
				} catch (Exception) {
				}
				try {
					if (timeout > 0) {
						socket.Close(timeout);
					} else {
						socket.Close();
					}
				} catch (Exception) {
				}
			}

			private static Socket NewSocket() {
				Socket socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
				socket.NoDelay = true;
				return socket;
			}

			private static void AddPacket(NetPacket packet) {
				NetworkManager manager = NetworkManager.Instance;
				if (manager != null) {
					manager.AddPacket(packet);
				}
			}

			private static void Log(string msg) {
				DebugM.debug("NetTCPClient: " + msg);
			}
	}
}
