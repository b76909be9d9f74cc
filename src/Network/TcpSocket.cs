using System;
using System.IO;
using System.Net.Sockets;
using System.Linq;
using System.Collections.Generic;
using System.Threading;

namespace Network
{
	public delegate void CallbackConnect();
	public delegate void CallbackDisconnect(String from, SystemException e);
	public delegate void CallbackStateChanged(ConnectState to);


	public enum ConnectState
	{
		NotConnected,
		TryConnect,
		Connected,
		Disconnected
	}

	public enum DebugState
	{
		BeginRead_Start,
		BeginRead_End,
		HandleReadHeader_Start,
		HandleReadHeader_End,
		HandleReadBody_Start,
		HandleReadBody_End,
	}



	/// <summary>
	/// Every read and write of the value goes through one mutex; CompareExchange stores val only
	/// when the current value equals comp.
	/// </summary>
	internal class SyncObject<T>
	{
		private T m_val;
		private Mutex m_mutex;

		public SyncObject(T val)
		{
			m_val = val;
			m_mutex = new Mutex(false);
		}

		public T Value
		{
			get
			{
				try
				{
					m_mutex.WaitOne();
					return m_val;
				}
				finally
				{
					m_mutex.ReleaseMutex();
				}
			}
			set
			{
				m_mutex.WaitOne();
				m_val = value;
				m_mutex.ReleaseMutex();
			}
		}

		public bool CompareExchange(T val, T comp)
		{
			try
			{
				m_mutex.WaitOne();
				if (!m_val.Equals(comp))
					return false;
				m_val = val;
				return true;
			}
			finally
			{
				m_mutex.ReleaseMutex();
			}
		}
	}


	public class TcpSocket
	{
		public DebugState debug_st { get; set; }
		public int debug_val { get; set; }

		/// <summary>
		/// 20480 bytes, which is also the largest packet the read loop accepts.
		/// </summary>
		private const UInt16 TcpBufferSize = 20 * 1024;
		private SyncObject<ConnectState> m_connectState = new SyncObject<ConnectState>(ConnectState.NotConnected);
		public ConnectState ConnectionState { get { return m_connectState.Value; } }

		private TcpClient m_client;
		private CallbackConnect m_callbackConnect;
		private CallbackStateChanged m_callbackStateChanged;
		private CallbackDisconnect m_callbackDisconnect;

		private NetworkStream m_stream;
		private byte[] m_sendBuffer;
		private byte[] m_recvBuffer = new byte[TcpBufferSize];
		private int m_leftSize;

		private Queue<byte[]> m_recvPackets = new Queue<byte[]>();
		private Mutex m_recvMutex = new Mutex();

		private List<byte[]> m_sendPackets = new List<byte[]>();
		private Mutex m_sendMutex = new Mutex();

		public TcpClient TcpClient { get { return m_client; } }

		public bool AsyncConnect(String ip, int port, CallbackConnect callbackConnect, CallbackDisconnect callbackDisconnect, CallbackStateChanged callbackStateChanged)
		{
			// A connect starts only from NotConnected; while one is pending or open this returns
			// false and keeps the old callbacks.
			if (!m_connectState.CompareExchange(ConnectState.TryConnect, ConnectState.NotConnected))
				return false;

			m_callbackConnect = callbackConnect;
			m_callbackDisconnect = callbackDisconnect;
			m_callbackStateChanged = callbackStateChanged;
			if (m_callbackStateChanged != null)
				m_callbackStateChanged(m_connectState.Value);

			m_client = new TcpClient();
			m_client.ReceiveBufferSize = TcpBufferSize;
			m_client.NoDelay = true;
			// Linger on with a zero timeout makes Close drop unsent data and reset the connection
			// at once.
			m_client.LingerState = new LingerOption(true, 0);
			m_client.BeginConnect(ip, port, new AsyncCallback(HandleConnect), m_client);

			return true;
		}

		/// <summary>
		/// Each array must begin with its own UInt16 size, since only that many bytes are sent.
		/// </summary>
		public void AsyncWrite(byte[] data)
		{
			try
			{
				m_sendMutex.WaitOne();
				// Only the call that finds the queue empty starts a send; the others wait in the
				// queue and HandleWrite sends them in order.
				bool isNeedSend = m_sendPackets.Count > 0;
				m_sendPackets.Add(data);
				m_sendMutex.ReleaseMutex();

				if (isNeedSend)
					return;
				DoSend();
			}
			catch (SocketException e)
			{
				DoClose("AsyncWrite", e);
			}
		}

		/// <summary>
		/// Returns one whole packet per call in arrival order, or null when none is waiting.
		/// </summary>
		public byte[] PopRead()
		{
			try
			{
				m_recvMutex.WaitOne();
				if (m_recvPackets.Count == 0)
					return null;
				return m_recvPackets.Dequeue();
			}
			finally
			{
				m_recvMutex.ReleaseMutex();
			}
		}

		public void Disconnect()
		{
			DoClose("Disconnect", null);
		}

		public void ResetCallback()
		{
			m_callbackConnect = null;
			m_callbackDisconnect = null;
			m_callbackStateChanged = null;
		}

		private void HandleConnect(IAsyncResult ar)
		{
			try
			{
				TcpClient ar_client = ar.AsyncState as System.Net.Sockets.TcpClient;
				ar_client.EndConnect(ar);

				// Connected is reported, and the connect callback run, before the first header
				// read starts.
				m_connectState.Value = ConnectState.Connected;
				if (m_callbackStateChanged != null)
					m_callbackStateChanged(m_connectState.Value);
				m_stream = ar_client.GetStream();
				if (m_callbackConnect != null)
					m_callbackConnect();

				BeginReadHeader();
			}
			catch (SocketException e)
			{
				DoClose("HandleConnect", e);
			}
		}

		private void DoSend()
		{
			try
			{
				// The head stays in the list until its write completes, so element 0 is always the
				// buffer in flight.
				m_sendBuffer = m_sendPackets.ElementAt(0);
				// An array of 20 bytes whose first two bytes say 14 sends 14.
				UInt16 Size = System.BitConverter.ToUInt16(m_sendBuffer, 0);
				m_stream.BeginWrite(m_sendBuffer, 0, Size, new AsyncCallback(HandleWrite), m_client);
			}
			catch (SystemException e)
			{
				DoClose("DoSend", e);
			}
		}

		private void HandleWrite(IAsyncResult ar) // worker thread
		{
			try
			{
				m_stream.EndWrite(ar);

				m_sendMutex.WaitOne();
				// Removed only after EndWrite, so AsyncWrite keeps seeing a non-empty queue while
				// a write is out.
				m_sendPackets.RemoveAt(0);
				bool hasMore = m_sendPackets.Count > 0;
				m_sendMutex.ReleaseMutex();

				if (hasMore)
					DoSend();
			}
			catch (SystemException e)
			{
				DoClose("HandleWrite", e);
			}
		}

		private void DoClose(String from, SystemException e)
		{
			Shared.UnityDebug.Log.Always("TcpSocket DoClose : " + from);

			try
			{
				// Errors from closing are ignored, including a null stream when the connect never
				// completed.
				try
				{
					m_stream.Close();
					m_stream.Dispose();
					m_client.Close();
				}
				catch (SystemException)
				{
				}
			}
			finally
			{
				m_connectState.Value = ConnectState.NotConnected;
				// The disconnect callback runs only when an exception is given, so Disconnect
				// reports just the state change.
				if (m_callbackDisconnect != null && e != null)
					m_callbackDisconnect(from, e);
				if (m_callbackStateChanged != null)
					m_callbackStateChanged(m_connectState.Value);
			}
		}

		private void BeginReadHeader()
		{
			try
			{
				// m_leftSize first counts header bytes already read, then body bytes still
				// missing.
				m_leftSize = 0;
				debug_st = DebugState.BeginRead_Start;
				m_stream.BeginRead(m_recvBuffer, 0, 2, new AsyncCallback(HandleReadHeader), m_client);
				debug_st = DebugState.BeginRead_End;
			}
			catch (System.SystemException e)
			{
				DoClose("BeginReadHeader", e);
			}
		}

		private void HandleReadHeader(IAsyncResult ar)
		{
			try
			{
				debug_st = DebugState.HandleReadHeader_Start;
				var HeaderRead = m_stream.EndRead(ar);
				if (HeaderRead == 0)
					throw new EndOfStreamException("Connection closed");
				var ReadSize = HeaderRead + m_leftSize;
				// After a 1-byte read, the remaining header byte is requested at offset 1.
				if (ReadSize < 2)
				{
					m_leftSize = ReadSize;
					m_stream.BeginRead(m_recvBuffer, ReadSize, 2 - ReadSize, new AsyncCallback(HandleReadHeader), m_client);
					return;
				}
				var Size = BitConverter.ToUInt16(m_recvBuffer, 0);
				// The size counts its own 2 bytes and must lie between 2 and the 20480-byte
				// buffer.
				if (Size < 2 || Size > m_recvBuffer.Length)
					throw new InvalidDataException("Invalid packet size : " + Size);
				m_leftSize = Size - ReadSize;
				m_stream.BeginRead(m_recvBuffer, ReadSize, m_leftSize, new AsyncCallback(HandleReadBody), m_client);
				debug_val = Size;
				debug_st = DebugState.HandleReadHeader_End;
			}
			catch (SystemException e)
			{
				DoClose("HandleReadHeader", e);
			}
		}

		private void HandleReadBody(IAsyncResult ar)
		{
			try
			{
				debug_st = DebugState.HandleReadBody_Start;
				var ReadSize = m_stream.EndRead(ar);
				if (ReadSize == 0)
					throw new EndOfStreamException("Connection closed");
				// The size is read again from the buffer, which keeps the header until the packet
				// completes.
				var Size = BitConverter.ToUInt16(m_recvBuffer, 0);
				m_leftSize -= ReadSize;

				if (m_leftSize == 0)
				{
					m_recvMutex.WaitOne();
					// The whole packet, size prefix included, is copied out so the buffer can be
					// reused.
					byte[] buffer = new byte[Size];
					Buffer.BlockCopy(m_recvBuffer, 0, buffer, 0, Size);
					m_recvPackets.Enqueue(buffer);
					m_recvBuffer.Initialize();
					debug_st = DebugState.HandleReadBody_End;
					m_recvMutex.ReleaseMutex();
					// The next header read starts only after this packet is queued, so one read is
					// outstanding at a time.
					BeginReadHeader();
				}
				else
				{
					// Resumes after the bytes already held: for a size of 100 with 40 left, at
					// offset 60.
					m_stream.BeginRead(m_recvBuffer, (Size - m_leftSize), m_leftSize, new AsyncCallback(HandleReadBody), m_client);
				}
			}
			catch (SystemException e)
			{
				DoClose("HandleReadBody", e);
			}
		}

	}
}
