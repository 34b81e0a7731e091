using System;
using System.Text;
namespace UnityNetwork {
	/// <summary>
	/// Builds and reads one message. Layout: a 4-byte little-endian body length (the header does
	/// not count itself, as NetStructManager.EncoderHeader writes it), then the body. The body is
	/// the int message id followed by the fields in order: an int is 4 bytes little-endian, a
	/// string is a ushort little-endian byte count followed by that many UTF-8 bytes.
	/// Reading past the end gives 0 or "" instead of throwing, so a short message cannot abort the
	/// dispatch loop.
	/// </summary>
	public class NetBitStream
	{
			// Same value as NetStructManager.HeaderSize; kept literal so the file stands alone.
			public const int HeaderSize = 4;
			private const int MaxStringBytes = ushort.MaxValue;

			// Header plus body; only the first _length bytes are used, the rest is spare room.
			private byte[] _bytes;
			private int _length;
			// Read cursor, an offset into _bytes.
			private int _readPos;

			/// <summary>
			/// An empty message: room for the header is reserved, so the first write is the id.
			/// </summary>
			public NetBitStream() {
					_bytes = new byte[64];
					_length = HeaderSize;
					_readPos = HeaderSize;
			}

			/// <summary>
			/// Exactly header+body, a copy, so it can be handed to a socket as is.
			/// </summary>
			public byte[] BYTES {
				get {
					byte[] result = new byte[_length];
					Buffer.BlockCopy(_bytes, 0, result, 0, _length);
					return result;
				}
			}

			public void WriteInt(int value) {
				EnsureRoom(4);
				_bytes[_length]     = (byte)value;
				_bytes[_length + 1] = (byte)(value >> 8);
				_bytes[_length + 2] = (byte)(value >> 16);
				_bytes[_length + 3] = (byte)(value >> 24);
				_length += 4;
			}

			/// <summary>
			/// null is written as "". Strings longer than 65535 UTF-8 bytes are cut to that size.
			/// </summary>
			public void WriteString(string value) {
				byte[] text = Encoding.UTF8.GetBytes(value == null ? string.Empty : value);
				int count = Math.Min(text.Length, MaxStringBytes);
				EnsureRoom(2 + count);
				_bytes[_length]     = (byte)count;
				_bytes[_length + 1] = (byte)(count >> 8);
				Buffer.BlockCopy(text, 0, _bytes, _length + 2, count);
				_length += 2 + count;
			}

			/// <summary>
			/// Stamps the body length into the header. Called last, after every field is written.
			/// </summary>
			public void EncodeHeader() {
				int size = _length - HeaderSize;
				_bytes[0] = (byte)size;
				_bytes[1] = (byte)(size >> 8);
				_bytes[2] = (byte)(size >> 16);
				_bytes[3] = (byte)(size >> 24);
			}

			/// <summary>
			/// Loads a received frame, skips the header and reads the message id, leaving the cursor
			/// on the first field. A missing or short packet gives id 0.
			/// </summary>
			public void BeginRead(NetPacket packet, out int id) {
				byte[] source = (packet == null) ? null : packet._bytes;
				int length = (source == null) ? 0 : source.Length;
				if (length < HeaderSize) {
					length = 0;
				}
				_bytes = new byte[Math.Max(length, HeaderSize)];
				if (length > 0) {
					Buffer.BlockCopy(source, 0, _bytes, 0, length);
				}
				_length = Math.Max(length, HeaderSize);
				_readPos = HeaderSize;
				ReadInt(out id);
			}

			public void ReadInt(out int value) {
				if (_readPos + 4 > _length) {
					_readPos = _length;
					value = 0;
					return;
				}
				value = _bytes[_readPos]
					| (_bytes[_readPos + 1] << 8)
					| (_bytes[_readPos + 2] << 16)
					| (_bytes[_readPos + 3] << 24);
				_readPos += 4;
			}

			public void ReadString(out string value) {
				if (_readPos + 2 > _length) {
					_readPos = _length;
					value = string.Empty;
					return;
				}
				int count = _bytes[_readPos] | (_bytes[_readPos + 1] << 8);
				_readPos += 2;
				// A count running past the end keeps only the bytes that are there.
				count = Math.Min(count, _length - _readPos);
				value = Encoding.UTF8.GetString(_bytes, _readPos, count);
				_readPos += count;
			}

			private void EnsureRoom(int extra) {
				if (_length + extra <= _bytes.Length) {
					return;
				}
				int size = _bytes.Length * 2;
				while (size < _length + extra) {
					size *= 2;
				}
				byte[] grown = new byte[size];
				Buffer.BlockCopy(_bytes, 0, grown, 0, _length);
				_bytes = grown;
			}
	}
}
