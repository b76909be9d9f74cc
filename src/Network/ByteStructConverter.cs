using System;
using System.Text;
using System.Runtime.InteropServices;

namespace Network
{
	public class ByteStructConverter
	{
		public static T RawDeserializeEx<T>(byte[] rawdatas)
		{
			int rawsize = Marshal.SizeOf(typeof(T));
			// Returns default(T) instead of throwing when the buffer is shorter than T's
			// marshalled size. Extra trailing bytes are ignored.
			if (rawsize > rawdatas.Length)
				return default(T);
			// Pinning stops the GC from moving the array while its raw address is in use.
			GCHandle handle = GCHandle.Alloc(rawdatas, GCHandleType.Pinned);
			IntPtr buffer = handle.AddrOfPinnedObject();
			T obj = (T)Marshal.PtrToStructure(buffer, typeof(T));
			handle.Free();
			return obj;
		}

		public static byte[] RawSerializeEx(object anything)
		{
			int rawSize = Marshal.SizeOf(anything);
			byte[] rawdatas = new byte[rawSize];
			GCHandle handle = GCHandle.Alloc(rawdatas, GCHandleType.Pinned);
			IntPtr buffer = handle.AddrOfPinnedObject();
			Marshal.StructureToPtr(anything, buffer, false);
			handle.Free();
			return rawdatas;
		}


		public static void convertUint32ToByte(byte[] dstByte, int srcUint, int start)
		{
			// Little-endian: 0x12345678 at start 0 is written as 78 56 34 12.
			dstByte[3 + start] = (byte)((srcUint & 0xff000000) >> 24);
			dstByte[2 + start] = (byte)((srcUint & 0x00ff0000) >> 16);
			dstByte[1 + start] = (byte)((srcUint & 0x0000ff00) >> 8);
			dstByte[0 + start] = (byte)(srcUint & 0x000000ff);
		}

		public static void convertUint32ToByteBig(byte[] dstByte, int srcUint, int start)
		{
			// Big-endian: 0x12345678 at start 0 is written as 12 34 56 78.
			dstByte[0 + start] = (byte)((srcUint & 0xff000000) >> 24);
			dstByte[1 + start] = (byte)((srcUint & 0x00ff0000) >> 16);
			dstByte[2 + start] = (byte)((srcUint & 0x0000ff00) >> 8);
			dstByte[3 + start] = (byte)(srcUint & 0x000000ff);
		}

		private static int ChangeByteToUInt32(byte[] src, int start)
		{
			return (src[0 + start] + (src[1 + start] << 8) + (src[2 + start] << 16) + (src[3 + start] << 24));
		}

		private static int ChangeByteToUInt32Big(byte[] src, int start)
		{
			return (src[3 + start] + (src[2 + start] << 8) + (src[1 + start] << 16) + (src[0 + start] << 24));
		}

		public static bool StringToByte(byte[] buffer, string source)
		{
			var byteArray = Encoding.UTF8.GetBytes(source);
			// When the encoded bytes do not fit, nothing is written. No terminator is added, and
			// bytes past the string are left as they were.
			if (buffer.Length < byteArray.Length)
				return false;
			Buffer.BlockCopy(byteArray, 0, buffer, 0, byteArray.Length);
			return true;
		}

		public static string ByteToString(byte[] buffer)
		{
			string str = Encoding.UTF8.GetString(buffer);
			// Only trailing NULs from a fixed-size field are stripped.
			return str.TrimEnd('\0');
		}
	}
}
