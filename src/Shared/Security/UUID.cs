/*
 * Provides a persistent random identifier stored in a file. The first load at a path writes a new
 * GUID's 16 bytes there, and later loads read the same bytes back. The static RetrieveUniqueKey
 * overloads load those bytes through a lazily created private instance. They return them whole
 * together with their first 6 bytes, or as a long or int read from the start.
 */
using System;
using System.IO;

using Shared.UnityDebug;

namespace Shared.Security
{
    public class UUID
    {
        // UUID의 16바이트를 사용합니다.
        const int UniqueKeyLength = 16;
        const int ConciseKeyLength = 6;

        static UUID s_uuid;
        static UUID Instance
        {
            get
            {
                if (null == s_uuid)
                {
                    s_uuid = new UUID();
                }
                return s_uuid;
            }
        }

        public static void RetrieveUniqueKey(string keyPath, out byte[] uniquekey, out byte[] consizeKey)
        {
            byte[] key = Instance.LoadUniqueKey(keyPath);
            uniquekey = new byte[UniqueKeyLength];
            Buffer.BlockCopy(key, 0, uniquekey, 0, UniqueKeyLength);
            consizeKey = new byte[ConciseKeyLength];
            Buffer.BlockCopy(key, 0, consizeKey, 0, ConciseKeyLength);
        }

        public static void RetrieveUniqueKey(string keyPath, out long uniquekey)
        {
            byte[] key = Instance.LoadUniqueKey(keyPath);
            // Only the first 8 bytes form the long, and the int overload below uses the first 4,
            // both in BitConverter's byte order.
            uniquekey = BitConverter.ToInt64(key, 0);
        }

        public static void RetrieveUniqueKey(string keyPath, out int uniquekey)
        {
            byte[] key = Instance.LoadUniqueKey(keyPath);
            uniquekey = BitConverter.ToInt32(key, 0);
        }

        UUID()
        {
        }

        byte[] LoadUniqueKey(string dataPath)
        {
            if (!System.IO.File.Exists(dataPath))
            {
                SaveUniqueKey(dataPath);
            }

            FileStream fs = System.IO.File.Open(dataPath, FileMode.Open);
            byte[] uniqueid = new byte[UniqueKeyLength];
            fs.Read(uniqueid, 0, UniqueKeyLength);
            fs.Close();

            return uniqueid;
        }

        void SaveUniqueKey(string dataPath)
        {
            FileStream fs = System.IO.File.Create(dataPath);
            Guid guid = Guid.NewGuid();
            byte[] uniqueid = guid.ToByteArray();
            // File.Create overwrites any existing file, which is why LoadUniqueKey calls this only
            // when no file exists at the path.
            fs.Write(uniqueid, 0, UniqueKeyLength);
            fs.Close();
        }
    }
}
