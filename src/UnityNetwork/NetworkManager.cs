/*
 * Keeps the last constructed instance as a singleton plus a static, lock-guarded FIFO of NetPacket
 * objects, so one thread can add packets while another drains them. Update is an empty virtual
 * hook.
 */
using System.Collections;
using System.Collections.Generic;
namespace UnityNetwork {
	public class NetworkManager
	{
		    protected static NetworkManager _instance = null;
		    public static NetworkManager Instance { get { return NetworkManager._instance; } }
			public NetworkManager() {
					_instance = this;
			}
			private static Queue Packets = new Queue();
			public int PacketSize {
				get {
					return Packets.Count;	
				}
			}
			public void AddPacket(NetPacket packet) {
				lock(Packets) {
					Packets.Enqueue(packet);						
				}
			}
			
			/// <summary>
			/// Returns null rather than throwing when the queue is empty.
			/// </summary>
			public NetPacket GetPacket() {
				lock(Packets) {
					if(Packets.Count == 0) {
						return null;
					}
					return (NetPacket)Packets.Dequeue();			
				}
			}
			
			public virtual void Update() { }
	}
}
