// Builds a reply body from a data file's values: the client's own reply class reads the body
// (DerializeBody) from a ScriptedReader, which hands each read call the next value of the file's
// list for that reply and writes the bytes that call consumes. The body is therefore exactly what
// the client reads, in its order and widths. No value is computed; once the list runs out every
// read gets zero (an empty string, an empty list).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.Json;
using Network;

namespace GameServerStandIn
{
    /// <summary>The values of a data file, by reply name, in the order the client reads them.</summary>
    public sealed class PlayerData
    {
        public readonly string Path;
        /// <summary>Reply class (e.g. PKT_MR_SC_LOGIN_PLATFORM) → its values, the field names dropped.</summary>
        public readonly Dictionary<Type, List<JsonElement>> Replies = new Dictionary<Type, List<JsonElement>>();
        /// <summary>The player's Facebook friends ("invitable_friends": a list as the Graph API gives them, for the sign-in stand-in); null if the file names none.</summary>
        public readonly string InvitableFriends;

        /// <summary>
        /// Reads the file: a JSON object keyed by reply name ("LOGIN_PLATFORM" for
        /// PKT_MR_SC_LOGIN_PLATFORM, "USER_LOGIN" for PKT_CHAT_SC_USER_LOGIN, or the full class
        /// name), each a list of values in read order. Each item is an object naming the field(s) it
        /// fills, e.g. {"nickname": "Hero"}; only the values are used, in the object's order. A value
        /// that is a list of objects is taken item by item in its place (a record's fields, grouped).
        /// A list of numbers is the bytes of a ReadBytes call. A time is "now", "now+7d", "now-3h":
        /// the server's clock, its six parts. // comments are allowed. "base" names another data file
        /// beside this one whose replies this file's own replace.
        /// </summary>
        public PlayerData(string path)
        {
            Path = path;
            JsonDocumentOptions options = new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true };
            using (JsonDocument document = JsonDocument.Parse(File.ReadAllText(path), options))
            {
                foreach (JsonProperty reply in document.RootElement.EnumerateObject())
                {
                    if (reply.Name == "invitable_friends")
                    {
                        InvitableFriends = reply.Value.GetRawText();
                        continue;
                    }
                    if (reply.Name == "base")
                    {
                        PlayerData basis = new PlayerData(System.IO.Path.Combine(System.IO.Path.GetDirectoryName(path), reply.Value.GetString()));
                        foreach (KeyValuePair<Type, List<JsonElement>> inherited in basis.Replies)
                            Replies[inherited.Key] = inherited.Value;
                        InvitableFriends = InvitableFriends ?? basis.InvitableFriends;
                        continue;
                    }
                    Type type = ReplyTypes.ByName(reply.Name);
                    if (type == null)
                        throw new InvalidDataException(string.Format("{0}: no reply class is named {1}", path, reply.Name));
                    List<JsonElement> values = new List<JsonElement>();
                    List<string> names = new List<string>();
                    Flatten(reply.Value, values, names, reply.Name);
                    // A game reply starts with the session id: the stand-in's own unless the list
                    // starts with {"sid": …}.
                    if (!ReplyTypes.IsChat(type) && (names.Count == 0 || names[0] != "sid"))
                    {
                        using (JsonDocument sid = JsonDocument.Parse(StandInServer.SessionID.ToString()))
                            values.Insert(0, sid.RootElement.Clone());
                    }
                    Replies[type] = values;
                }
            }
        }

        static readonly System.Text.RegularExpressions.Regex s_now = new System.Text.RegularExpressions.Regex(@"^now((?:[+-]\d+[dhms])*)$");

        /// <summary>
        /// "now", "now+7d", "now-3h+30m": the server's clock when it starts, moved by whole days,
        /// hours, minutes or seconds; null for any other value.
        /// </summary>
        static DateTime? ServerTime(JsonElement value)
        {
            if (value.ValueKind != JsonValueKind.String)
                return null;
            System.Text.RegularExpressions.Match match = s_now.Match(value.GetString());
            if (!match.Success)
                return null;
            DateTime time = DateTime.Now;
            foreach (System.Text.RegularExpressions.Match offset in System.Text.RegularExpressions.Regex.Matches(match.Groups[1].Value, @"([+-]\d+)([dhms])"))
            {
                int amount = int.Parse(offset.Groups[1].Value);
                switch (offset.Groups[2].Value)
                {
                    case "d": time = time.AddDays(amount); break;
                    case "h": time = time.AddHours(amount); break;
                    case "m": time = time.AddMinutes(amount); break;
                    default: time = time.AddSeconds(amount); break;
                }
            }
            return time;
        }

        static void Flatten(JsonElement element, List<JsonElement> values, List<string> names, string where)
        {
            if (element.ValueKind != JsonValueKind.Array)
                throw new InvalidDataException(where + ": a list of values is expected");
            foreach (JsonElement item in element.EnumerateArray())
            {
                if (item.ValueKind != JsonValueKind.Object)
                    throw new InvalidDataException(where + ": each item is an object naming its field, e.g. {\"gold\": 100}");
                foreach (JsonProperty field in item.EnumerateObject())
                {
                    DateTime? time = ServerTime(field.Value);
                    if (time.HasValue)
                    {
                        // A time the server reports: its clock, as year, month, day, hour, minute, second.
                        DateTime t = time.Value;
                        foreach (int part in new[] { t.Year, t.Month, t.Day, t.Hour, t.Minute, t.Second })
                        {
                            using (JsonDocument number = JsonDocument.Parse(part.ToString()))
                                values.Add(number.RootElement.Clone());
                            names.Add(field.Name);
                        }
                    }
                    else if (field.Value.ValueKind == JsonValueKind.Array && field.Value.EnumerateArray().Any(v => v.ValueKind == JsonValueKind.Object))
                        Flatten(field.Value, values, names, where + "." + field.Name);
                    else
                    {
                        values.Add(field.Value.Clone());
                        names.Add(field.Name);
                    }
                }
            }
        }
    }

    /// <summary>The client's reply classes, by packet id and by name.</summary>
    static class ReplyTypes
    {
        const string MRPrefix = "PKT_MR_SC_";
        const string ChatPrefix = "PKT_CHAT_SC_";

        static readonly List<Type> s_types = typeof(CalsaNexProtocol).Assembly.GetTypes()
            .Where(type => (type.Name.StartsWith(MRPrefix) || type.Name.StartsWith(ChatPrefix)) && !type.IsAbstract
                && typeof(CalsaNexProtocol).IsAssignableFrom(type) && type.GetConstructor(Type.EmptyTypes) != null)
            .ToList();

        public static readonly MethodInfo DerializeBody = typeof(CalsaNexProtocol).GetMethod("DerializeBody", BindingFlags.Instance | BindingFlags.NonPublic);

        public static bool IsChat(Type type) { return type.Name.StartsWith(ChatPrefix); }

        public static IEnumerable<Type> ForPacket(ushort packetID, bool chat)
        {
            string prefix = chat ? ChatPrefix : MRPrefix;
            return s_types.Where(type => type.Name.StartsWith(prefix) && PacketID(type) == packetID);
        }

        public static ushort PacketID(Type type)
        {
            return ((CalsaNexProtocol)Activator.CreateInstance(type)).packetID;
        }

        public static Type ByName(string name)
        {
            return s_types.FirstOrDefault(type => type.Name == name || type.Name == MRPrefix + name)
                ?? s_types.FirstOrDefault(type => type.Name == ChatPrefix + name)
                ?? s_types.FirstOrDefault(type => string.Equals(type.Name, MRPrefix + name, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Runs the reply class's DerializeBody on a reader. Reading a game reply sets the client's
        /// static session id and user key (the server shares the process with the client in the
        /// start and the tests): both are put back afterwards.
        /// </summary>
        public static void Derialize(Type type, BinaryReader reader)
        {
            PropertyInfo userKey = typeof(MRProtocol_CS).GetProperty("UserKey", BindingFlags.Static | BindingFlags.Public);
            uint sid = MRProtocol.SID;
            object key = userKey.GetValue(null);
            CalsaNexProtocol reply = (CalsaNexProtocol)Activator.CreateInstance(type);
            try
            {
                DerializeBody.Invoke(reply, new object[] { reader });
            }
            finally
            {
                MRProtocol restore = reply as MRProtocol;
                if (restore != null)
                    restore.sid = sid;
                userKey.GetSetMethod(true).Invoke(null, new object[] { key });
            }
        }
    }

    /// <summary>
    /// A reader that reads nothing: each Read* call takes the next value of a list (or zero once it
    /// runs out) and writes the bytes of that value, as that call reads them, to Body.
    /// </summary>
    public sealed class ScriptedReader : BinaryReader
    {
        readonly List<JsonElement> m_values;
        readonly string m_name;
        readonly MemoryStream m_body = new MemoryStream();
        readonly BinaryWriter m_writer;
        int m_next;

        public ScriptedReader(IEnumerable<JsonElement> values, string name) : base(new MemoryStream(new byte[0]))
        {
            m_values = values.ToList();
            m_name = name;
            m_writer = new BinaryWriter(m_body);
        }

        public byte[] Body { get { return m_body.ToArray(); } }
        /// <summary>How many of the values the reads took.</summary>
        public int Used { get { return Math.Min(m_next, m_values.Count); } }
        public int Count { get { return m_values.Count; } }

        JsonElement? Next()
        {
            int index = m_next++;
            return index < m_values.Count ? m_values[index] : (JsonElement?)null;
        }

        T Number<T>(Func<JsonElement, T> convert) where T : struct
        {
            int index = m_next;
            JsonElement? value = Next();
            if (value == null || value.Value.ValueKind == JsonValueKind.Null)
                return default(T);
            try
            {
                switch (value.Value.ValueKind)
                {
                    case JsonValueKind.True: return (T)Convert.ChangeType(1, typeof(T));
                    case JsonValueKind.False: return default(T);
                    case JsonValueKind.Number: return convert(value.Value);
                }
            }
            catch (FormatException)
            {
            }
            throw new InvalidDataException(string.Format("{0}: value {1} ({2}) is read as a {3}", m_name, index, value.Value.GetRawText(), typeof(T).Name));
        }

        public override bool ReadBoolean() { bool v = Number(e => e.GetInt64()) != 0; m_writer.Write(v); return v; }
        public override byte ReadByte() { byte v = Number(e => e.GetByte()); m_writer.Write(v); return v; }
        public override sbyte ReadSByte() { sbyte v = Number(e => e.GetSByte()); m_writer.Write(v); return v; }
        public override short ReadInt16() { short v = Number(e => e.GetInt16()); m_writer.Write(v); return v; }
        public override ushort ReadUInt16() { ushort v = Number(e => e.GetUInt16()); m_writer.Write(v); return v; }
        public override int ReadInt32() { int v = Number(e => e.GetInt32()); m_writer.Write(v); return v; }
        public override uint ReadUInt32() { uint v = Number(e => e.GetUInt32()); m_writer.Write(v); return v; }
        public override long ReadInt64() { long v = Number(e => e.GetInt64()); m_writer.Write(v); return v; }
        public override ulong ReadUInt64() { ulong v = Number(e => e.GetUInt64()); m_writer.Write(v); return v; }
        public override float ReadSingle() { float v = Number(e => e.GetSingle()); m_writer.Write(v); return v; }
        public override double ReadDouble() { double v = Number(e => e.GetDouble()); m_writer.Write(v); return v; }

        /// <summary>
        /// A string value is a fixed field of count bytes: its UTF-8 (the client decodes every name
        /// with Encoding.UTF8), cut at a whole character so that at least one zero byte ends it, then
        /// zeros. A list of numbers is raw bytes. No value: count zeros.
        /// </summary>
        public override byte[] ReadBytes(int count)
        {
            int index = m_next;
            JsonElement? value = Next();
            byte[] field = new byte[count];
            if (value != null && value.Value.ValueKind == JsonValueKind.String)
            {
                string text = value.Value.GetString();
                while (text.Length > 0 && Encoding.UTF8.GetByteCount(text) > count - 1)
                    text = text.Substring(0, text.Length - 1);
                Encoding.UTF8.GetBytes(text).CopyTo(field, 0);
            }
            else if (value != null && value.Value.ValueKind == JsonValueKind.Array)
            {
                byte[] bytes = value.Value.EnumerateArray().Select(b => b.GetByte()).ToArray();
                Array.Copy(bytes, field, Math.Min(bytes.Length, count));
            }
            else if (value != null && value.Value.ValueKind != JsonValueKind.Null)
            {
                throw new InvalidDataException(string.Format("{0}: value {1} ({2}) is read as {3} bytes (a string or a list of bytes)", m_name, index, value.Value.GetRawText(), count));
            }
            m_writer.Write(field);
            return field;
        }

        public override int Read() { throw Unread("Read"); }
        public override char ReadChar() { throw Unread("ReadChar"); }
        public override char[] ReadChars(int count) { throw Unread("ReadChars"); }
        public override string ReadString() { throw Unread("ReadString"); }
        public override decimal ReadDecimal() { throw Unread("ReadDecimal"); }
        public override int PeekChar() { throw Unread("PeekChar"); }

        Exception Unread(string call)
        {
            return new NotSupportedException(m_name + ": the scripted reader has no " + call);
        }
    }
}
