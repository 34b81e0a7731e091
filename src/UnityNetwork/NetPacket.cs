namespace UnityNetwork {
	/// <summary>
	/// One complete frame, header and body, as it came off the socket or was built locally for the
	/// connect/lost notices. A class, because the queue hands it around and ChatManager locks it.
	/// </summary>
	public class NetPacket
	{
			public byte[] _bytes;

			public NetPacket(byte[] bytes) {
					_bytes = bytes;
			}
	}
}
