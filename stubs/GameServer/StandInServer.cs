// Stand-in for the game server and the chat server: it speaks the client's plain framing
// ([u16 length][u16 id][body]) on 127.0.0.1 and answers every request with a reply of the same
// packet id whose body is the session id followed by zero values and empty lists. It holds no game
// rules; the reply's length is taken from the client's own reply class for that id (the logins
// other than the platform's are answered by the LOGIN reply, as the client reads them). Given a data
// file (PlayerData), it answers each reply the file names with the file's values instead, read by
// the client's own reply class (ScriptedReader); the body is built once, from the file alone.
// The chat stand-in's one rule: a chat message a client sends is handed back, as the channel's
// message packet with the sender's nickname, to every client logged in on that channel.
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
        /// <summary>The longest frame the client's socket takes (TcpSocket's buffer).</summary>
        public const int MaxFrame = 20 * 1024;
        const int ChatProtocolBegin = (int)CHAT_PROTOCOL.BEGIN;
        /// <summary>The requests answered by a reply of another id: the logins other than the platform's, by LOGIN.</summary>
        static readonly MR_PROTOCOL[] s_answeredByLogin = { MR_PROTOCOL.LOGIN_WELDATO, MR_PROTOCOL.LOGIN_GOOGLE, MR_PROTOCOL.LOGIN_GUEST, MR_PROTOCOL.LOGIN_FACEBOOK, MR_PROTOCOL.LOGIN_JAGUAR };

        readonly TcpListener m_listener;
        readonly Dictionary<ushort, int> m_replyBodySize = new Dictionary<ushort, int>();
        readonly CancellationTokenSource m_stop = new CancellationTokenSource();
        readonly Dictionary<ushort, byte[]> m_scriptedBody = new Dictionary<ushort, byte[]>();
        readonly List<ChatUser> m_chatUsers = new List<ChatUser>();

        /// <summary>A chat client that has logged in: its nickname and the channel its login reply gave it.</summary>
        sealed class ChatUser
        {
            public NetworkStream Stream;
            public string Nickname;
            public short Channel;
        }

        public int Port { get { return ((IPEndPoint)m_listener.LocalEndpoint).Port; } }
        public Action<string> Log = Console.WriteLine;

        /// <summary>Listens on 127.0.0.1; port 0 takes a free one.</summary>
        public StandInServer(int port) : this(port, (PlayerData)null)
        {
        }

        /// <summary>Listens on 127.0.0.1 and answers the replies a data file names from it.</summary>
        public StandInServer(int port, string playerFile) : this(port, playerFile == null ? null : new PlayerData(playerFile))
        {
        }

        public StandInServer(int port, PlayerData player)
        {
            Player = player;
            if (player != null)
            {
                foreach (KeyValuePair<Type, List<System.Text.Json.JsonElement>> reply in player.Replies)
                    m_scriptedBody[ReplyTypes.PacketID(reply.Key)] = BuildBody(reply.Key, reply.Value);
            }
            m_listener = new TcpListener(IPAddress.Loopback, port);
            m_listener.Start();
            Task.Run(AcceptLoop);
        }

        /// <summary>The data file the replies come from; null: every reply is zeros.</summary>
        public PlayerData Player { get; private set; }

        /// <summary>
        /// The body the client's reply class reads when it is handed the values in order (zero once
        /// they run out).
        /// </summary>
        public static byte[] BuildBody(Type replyType, IEnumerable<System.Text.Json.JsonElement> values)
        {
            ScriptedReader reader = new ScriptedReader(values, replyType.Name);
            try
            {
                ReplyTypes.Derialize(replyType, reader);
            }
            catch (TargetInvocationException e)
            {
                throw new InvalidDataException(replyType.Name + ": " + e.InnerException.Message, e.InnerException);
            }
            if (reader.Used < reader.Count)
                throw new InvalidDataException(string.Format("{0}: the client reads {1} of its {2} values", replyType.Name, reader.Used, reader.Count));
            if (reader.Body.Length + 4 > MaxFrame)
                throw new InvalidDataException(string.Format("{0}: {1} bytes, more than the client's frame of {2}", replyType.Name, reader.Body.Length + 4, MaxFrame));
            return reader.Body;
        }

        /// <summary>The body sent for an id when the data file names its reply; null otherwise.</summary>
        public byte[] ScriptedBody(ushort packetID)
        {
            byte[] body;
            return m_scriptedBody.TryGetValue(packetID, out body) ? body : null;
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
            foreach (Type type in ReplyTypes.ForPacket(packetID, packetID >= ChatProtocolBegin))
            {
                MemoryStream zeros = new MemoryStream(new byte[ushort.MaxValue]);
                try
                {
                    ReplyTypes.Derialize(type, new BinaryReader(zeros));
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
            ChatUser user = null;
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
                        byte[] request = reader.ReadBytes(length - 4);
                        ushort requestID = packetID;
                        if (packetID < ChatProtocolBegin && Array.IndexOf(s_answeredByLogin, (MR_PROTOCOL)packetID) >= 0)
                            packetID = (ushort)MR_PROTOCOL.LOGIN;

                        if (packetID == (ushort)CHAT_PROTOCOL.CHAT_MSG)
                        {
                            HandBack(user, request);
                            continue;
                        }

                        byte[] scripted = ScriptedBody(packetID);
                        int bodySize = scripted != null ? scripted.Length : ReplyBodySize(packetID);
                        if (bodySize < 0)
                        {
                            Log(string.Format("[server] {0}: no reply", packetID));
                            continue;
                        }
                        byte[] reply = new byte[4 + bodySize];
                        BitConverter.GetBytes((ushort)reply.Length).CopyTo(reply, 0);
                        BitConverter.GetBytes(packetID).CopyTo(reply, 2);
                        if (scripted != null)
                            scripted.CopyTo(reply, 4);
                        else if (packetID < ChatProtocolBegin && bodySize >= 4)
                            BitConverter.GetBytes(SessionID).CopyTo(reply, 4);
                        lock (stream)
                            stream.Write(reply, 0, reply.Length);
                        Log(string.Format("[server] {0}: replied {1} bytes{2}", requestID == packetID ? packetID.ToString() : requestID + " (" + packetID + ")", reply.Length, scripted != null ? " (data file)" : ""));

                        // A chat login: the nickname it names (a 19-byte field) and the channel the
                        // reply gave (its first value).
                        if (packetID == (ushort)CHAT_PROTOCOL.USER_LOGIN && user == null)
                        {
                            user = new ChatUser { Stream = stream, Nickname = NameField(request), Channel = bodySize >= 2 ? BitConverter.ToInt16(reply, 4) : (short)0 };
                            lock (m_chatUsers)
                                m_chatUsers.Add(user);
                        }
                    }
                }
                catch (Exception)
                {
                }
                finally
                {
                    if (user != null)
                        lock (m_chatUsers)
                            m_chatUsers.Remove(user);
                }
            }
        }

        /// <summary>The text of a fixed nickname field: its UTF-8 up to the first zero byte.</summary>
        static string NameField(byte[] field)
        {
            int end = Array.IndexOf(field, (byte)0);
            return System.Text.Encoding.UTF8.GetString(field, 0, end < 0 ? field.Length : end);
        }

        /// <summary>
        /// A sent chat message ([channel][msgType][byte count][text], PKT_CHAT_CS_CHAT_MSG) handed back
        /// to the clients logged in on that channel as the channel's message packet
        /// (PKT_CHAT_SC_CHAT_MSG: channel, the sender's nickname in 19 bytes, msgType, byte count, text).
        /// </summary>
        void HandBack(ChatUser sender, byte[] request)
        {
            if (sender == null || request.Length < 8)
                return;
            short channel = BitConverter.ToInt16(request, 0);
            short msgType = BitConverter.ToInt16(request, 2);
            int count = Math.Min(BitConverter.ToInt32(request, 4), request.Length - 8);
            byte[] nickname = new byte[MR.Variable.NickNameLength + 1];
            byte[] name = System.Text.Encoding.UTF8.GetBytes(sender.Nickname);
            Array.Copy(name, nickname, Math.Min(name.Length, MR.Variable.NickNameLength));

            MemoryStream body = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(body);
            writer.Write(channel);
            writer.Write(nickname);
            writer.Write(msgType);
            writer.Write(count);
            writer.Write(request, 8, count);
            byte[] message = new byte[4 + body.Length];
            BitConverter.GetBytes((ushort)message.Length).CopyTo(message, 0);
            BitConverter.GetBytes((ushort)CHAT_PROTOCOL.CHAT_MSG).CopyTo(message, 2);
            body.ToArray().CopyTo(message, 4);

            List<ChatUser> listeners;
            lock (m_chatUsers)
                listeners = m_chatUsers.Where(user => user.Channel == channel).ToList();
            foreach (ChatUser listener in listeners)
            {
                try
                {
                    lock (listener.Stream)
                        listener.Stream.Write(message, 0, message.Length);
                }
                catch (Exception)
                {
                }
            }
            Log(string.Format("[server] {0}: handed back to {1} on channel {2} ({3} bytes)", (ushort)CHAT_PROTOCOL.CHAT_MSG, listeners.Count, channel, message.Length));
        }

        public void Dispose()
        {
            m_stop.Cancel();
            m_listener.Stop();
        }
    }
}
