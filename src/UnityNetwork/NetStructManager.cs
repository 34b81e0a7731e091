/*
 * Converts sequential, Pack=1 structs to and from raw bytes through unmanaged memory. getBytes
 * overwrites the first 4 bytes with the payload length, which is why TestStruct starts with an int
 * header. With Pack=1, TestStruct is 4+2+4+4+128 = 142 bytes, so its header becomes 138.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Runtime.InteropServices;
namespace UnityNetwork {
	public class NetStructManager
	{
		    public const int HeaderSize = 4;
			[StructLayout( LayoutKind.Sequential, Pack=1)]
		    public struct TestStruct
		    {
		        public int header;
		        public ushort msgid;
		        public int n;
		        public float m;
		        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
		        public string str;
		    };
		    public static byte[] getBytes(object structObj)
		    {
		        int size = Marshal.SizeOf(structObj);
		        byte[] bytes = new byte[size];
		        IntPtr structPtr = Marshal.AllocHGlobal(size);
		        Marshal.StructureToPtr(structObj, structPtr, true); 
		        Marshal.Copy(structPtr, bytes, 0, size); 
		        Marshal.FreeHGlobal(structPtr); 
		        EncoderHeader(ref bytes);
		        return bytes;
		    }
		    /// <summary>
		    /// Returns null when the array is shorter than the struct. Trailing extra bytes are
		    /// ignored.
		    /// </summary>
		    public static object fromBytes(byte[] bytes, System.Type type)
		    {
		        int packetSize = Marshal.SizeOf(type);
		        
		        if (packetSize > bytes.Length)
		        {
		            return null;
		        }
		        IntPtr structPtr = Marshal.AllocHGlobal(packetSize);
		        Marshal.Copy(bytes, 0, structPtr, packetSize);
		        object obj = Marshal.PtrToStructure(structPtr, type);
		        Marshal.FreeHGlobal(structPtr);
		
		        return obj;
		    }
		    public static void EncoderHeader(ref byte[] bytes)
		    {
		        // Length excludes the header itself, and BitConverter writes it in machine byte
		        // order.
		        int size = bytes.Length - HeaderSize;
		        byte[] header = BitConverter.GetBytes(size);
				header.CopyTo(bytes, 0);
		    }
	}
}
