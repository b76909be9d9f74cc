using System;
using System.IO;
using System.Security.Cryptography;

namespace Network
{
	public abstract class CalsaNexProtocol
	{
		/// <summary>
		/// Plain header: a UInt16 total size followed by a UInt16 packet ID.
		/// </summary>
		public const UInt16 HeaderSize = 4;

		public UInt16 packetID = 0;
		protected UInt16 packetSize = 0;
		/// <summary>
		/// The size counts the header, so a 10-byte body gives 14; above 65535 the cast wraps.
		/// </summary>
		public UInt16 PacketSize { get { return (UInt16)(HeaderSize + BodySize); } }
		protected abstract UInt16 BodySize { get; }

		public CalsaNexProtocol(UInt16 _packetID)
		{
			packetID = _packetID;
		}

		public void Serialize(out byte[] stream)
		{
			// The MemoryStream wraps this fixed array and cannot grow, so writing past PacketSize
			// throws and lands in the catch below.
			stream = new byte[PacketSize];

			MemoryStream memoryStream = new MemoryStream(stream);
			BinaryWriter bw = new BinaryWriter(memoryStream);

			bw.Write(PacketSize);
			bw.Write(packetID);

			try
			{
				SerializeBody(bw);
			}
			catch (Exception e)
			{
				Shared.UnityDebug.Log.Error(e.ToString());
				Shared.UnityDebug.Log.Error("(SendProtocol.Serialize) Packet " + packetID + "이 정해진 사이즈보다 오버해서 썻어 확인해봐.");
				// On failure the out array is still handed back, sized but only partly written.
				return;
			}

			Shared.UnityDebug.Log.Error(memoryStream.Position == PacketSize
											, "(SendProtocol.Serialize) Packet : " + packetID + " 이 정해진 사이즈보다 작게 썻어 확인해봐.. "
											+ "WrittenSize " + memoryStream.Position + " PacketSize " + PacketSize);
			bw.Close();
		}

		/// <summary>
		/// size is the full packet length, header included, and is checked against the bytes read.
		/// </summary>
		public void Derialize(byte[] stream, Int32 size)
		{
			MemoryStream memoryStream = new MemoryStream(stream);
			BinaryReader br = new BinaryReader(memoryStream);

			packetSize = br.ReadUInt16();
			packetID = br.ReadUInt16();

			try
			{
				DerializeBody(br);
			}
			catch (Exception e)
			{
				Shared.UnityDebug.Log.Error(e.ToString());
				Shared.UnityDebug.Log.Error("(ReceiveProtocol.Derialize) Packet " + packetID + "이 본래의 Size보다 오버해서 읽었어 확인해봐.");
				return;
			}

			Shared.UnityDebug.Log.Error(memoryStream.Position == size
											, "(ReceiveProtocol.Derialize) Packet " + packetID + "이 정해진 사이즈 " + size + " 보다 작게 " + memoryStream.Position + " 만큼 읽었어 확인해봐.");
			br.Close();
		}

		protected virtual void SerializeBody(BinaryWriter bw) { }

		protected virtual void DerializeBody(BinaryReader br) { }

		/// <summary>
		/// Layout: a plain 2-byte total size, then the encrypted packet ID and body; 16 encrypted
		/// bytes give a size of 18.
		/// </summary>
		public void SerializeCrypto(out byte[] stream, byte[] key, byte[] iv)
		{
			var ns = new MemoryStream();
			var cs = Shared.Security.CryptoStreamCreator.CreateCryptoStream(ns, CryptoStreamMode.Write, key, iv);
			var bw = new BinaryWriter(cs);

			bw.Write(packetID);

			try
			{
				SerializeBody(bw);
			}
			catch (Exception e)
			{
				Shared.UnityDebug.Log.Error("(ReceiveProtocol.SerializeCrypto) Error : " + e.Message + " ");
				// Callers get null when the body fails to serialize.
				stream = null;
				return;
			}

			// The final block must be flushed before ns.Length is read, or the padded last block
			// is missing from the count.
			cs.FlushFinalBlock();

			var bodySize = (int)ns.Length;
			packetSize = (ushort)(bodySize + 2);
			stream = new byte[packetSize];

			var packetSizeBinary = BitConverter.GetBytes(packetSize);
			Buffer.BlockCopy(packetSizeBinary, 0, stream, 0, 2);

			// GetBuffer can be longer than the data, so only bodySize bytes are copied.
			var bodyStream = ns.GetBuffer();
			Buffer.BlockCopy(bodyStream, 0, stream, 2, bodySize);

			bw.Close();
		}

		/// <summary>
		/// The caller has already read the packet ID from the decrypted reader; body errors are
		/// logged and not rethrown.
		/// </summary>
		public void DerializeCrypto(UInt16 packetID, BinaryReader br)
		{
			this.packetID = packetID;
			try
			{
				DerializeBody(br);
			}
			catch (Exception e)
			{
				Shared.UnityDebug.Log.Error("(DerializeCrypto) Error : " + e.Message);
			}
		}


		/// <summary>
		/// Decrypts everything after the 2-byte size prefix; the returned reader starts at the
		/// packet ID.
		/// </summary>
		public static BinaryReader CreateCryptoBinaryReader(byte[] stream, byte[] key, byte[] iv)
		{
			var packetSize = BitConverter.ToUInt16(stream, 0);
			var bodySize = packetSize - 2;

			var bodyStream = new Byte[bodySize];
			Buffer.BlockCopy(stream, 2, bodyStream, 0, bodySize);

			MemoryStream ns = new MemoryStream(bodyStream);
			CryptoStream cs = Shared.Security.CryptoStreamCreator.CreateCryptoStream(ns, CryptoStreamMode.Read, key, iv);
			BinaryReader br = new BinaryReader(cs);

			return br;
		}
	}
}
