// Stand-in for the game server and the chat server: it speaks the client's plain framing
// ([u16 length][u16 id][body]) on 127.0.0.1 and answers every request with a reply of the same
// packet id whose body is the session id followed by zero values and empty lists. It holds no game
// rules; the reply's length is taken from the client's own reply class for that id.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Network;

namespace GameServerStandIn
{
    public sealed class StandInServer : IDisposable
    {
        public const uint SessionID = 1;
        const int ChatProtocolBegin = (int)CHAT_PROTOCOL.BEGIN;

        readonly TcpListener m_listener;
        readonly Dictionary<ushort, int> m_replyBodySize = new Dictionary<ushort, int>();
        readonly CancellationTokenSource m_stop = new CancellationTokenSource();

        public int Port { get { return ((IPEndPoint)m_listener.LocalEndpoint).Port; } }
        public Action<string> Log = Console.WriteLine;

        /// <summary>Listens on 127.0.0.1; port 0 takes a free one.</summary>
        public StandInServer(int port)
        {
            m_listener = new TcpListener(IPAddress.Loopback, port);
            m_listener.Start();
            Task.Run(AcceptLoop);
        }

        /// <summary>
        /// The body length of the reply for an id: how many bytes the client's reply class for that
        /// id reads from a body of zeros; -1 where the client has no reply class.
        /// </summary>
        public int ReplyBodySize(ushort packetID)
        {
            lock (m_replyBodySize)
            {
                int size;
                if (!m_replyBodySize.TryGetValue(packetID, out size))
                {
                    size = MeasureReply(packetID);
                    m_replyBodySize[packetID] = size;
                }
                return size;
            }
        }

        static int MeasureReply(ushort packetID)
        {
            string prefix = packetID >= ChatProtocolBegin ? "PKT_CHAT_SC_" : "PKT_MR_SC_";
            MethodInfo derialize = typeof(CalsaNexProtocol).GetMethod("DerializeBody", BindingFlags.Instance | BindingFlags.NonPublic);
            foreach (Type type in typeof(CalsaNexProtocol).Assembly.GetTypes())
            {
                if (!type.Name.StartsWith(prefix) || type.IsAbstract || !typeof(CalsaNexProtocol).IsAssignableFrom(type) || type.GetConstructor(Type.EmptyTypes) == null)
                    continue;
                CalsaNexProtocol reply = (CalsaNexProtocol)Activator.CreateInstance(type);
                if (reply.packetID != packetID)
                    continue;
                MemoryStream zeros = new MemoryStream(new byte[ushort.MaxValue]);
                try
                {
                    derialize.Invoke(reply, new object[] { new BinaryReader(zeros) });
                }
                catch (TargetInvocationException)
                {
                    continue;
                }
                return (int)zeros.Position;
            }
            return -1;
        }

        async Task AcceptLoop()
        {
            while (!m_stop.IsCancellationRequested)
            {
                TcpClient client;
                try
                {
                    client = await m_listener.AcceptTcpClientAsync();
                }
                catch (Exception)
                {
                    return;
                }
                Task.Run(() => Serve(client));
            }
        }

        void Serve(TcpClient client)
        {
            using (client)
            using (NetworkStream stream = client.GetStream())
            {
                BinaryReader reader = new BinaryReader(stream);
                try
                {
                    while (!m_stop.IsCancellationRequested)
                    {
                        ushort length = reader.ReadUInt16();
                        ushort packetID = reader.ReadUInt16();
                        reader.ReadBytes(length - 4);

                        int bodySize = ReplyBodySize(packetID);
                        if (bodySize < 0)
                        {
                            Log(string.Format("[server] {0}: no reply", packetID));
                            continue;
                        }
                        byte[] reply = new byte[4 + bodySize];
                        BitConverter.GetBytes((ushort)reply.Length).CopyTo(reply, 0);
                        BitConverter.GetBytes(packetID).CopyTo(reply, 2);
                        if (packetID < ChatProtocolBegin && bodySize >= 4)
                            BitConverter.GetBytes(SessionID).CopyTo(reply, 4);
                        stream.Write(reply, 0, reply.Length);
                        Log(string.Format("[server] {0}: replied {1} bytes", packetID, reply.Length));
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        public void Dispose()
        {
            m_stop.Cancel();
            m_listener.Stop();
        }
    }
}
