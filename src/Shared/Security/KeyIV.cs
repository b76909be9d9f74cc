/*
 * Holds static key and IV byte arrays and a map from an object's hash code to a random 32-byte key
 * and 16-byte IV. RetrieveKey builds the pair from three fresh GUIDs on the first request for a
 * hash code and returns the same arrays on later requests. RemoveKey drops the pair stored under a
 * CryptoValue's hash code.
 */
using System;
using System.Collections.Generic;

namespace Shared.Security
{
    sealed class AESPair
    {
        public byte[] key = new byte[KeyIV.KeyLength];
        public byte[] iv = new byte[KeyIV.IVLength];
    }

    public sealed class KeyIV
    {
        public const int KeyLength = 32;
        public const int IVLength = 16;

        public static byte[] Key { get; set; }
        public static byte[] IV { get; set; }
        public static byte[] DeviceKey { get; set; }
        public static byte[] DeviceIV { get; set; }
        public static byte[] FixedKey { get; set; }
        public static byte[] FixedIV { get; set; }

        static Dictionary<int, AESPair> s_keyMap = new Dictionary<int, AESPair>();

        public static void RetrieveKey(object hashObject, out byte[] key, out byte[] iv)
        {
            int hashCode = hashObject.GetHashCode();
            if (false == s_keyMap.ContainsKey(hashObject.GetHashCode()))
            {
                s_keyMap.Add(hashCode, new AESPair());
                {
                    Guid guid = Guid.NewGuid();
                    byte[] keyBytes = guid.ToByteArray();
                    // The 32-byte key is filled as two 16-byte halves, each from its own GUID,
                    // because one GUID supplies only 16 bytes.
                    System.Buffer.BlockCopy(keyBytes, 0, s_keyMap[hashCode].key, 0, IVLength); // 16byte

                    byte[] guid2s = Guid.NewGuid().ToByteArray();
                    System.Buffer.BlockCopy(guid2s, 0, s_keyMap[hashCode].key, IVLength, IVLength);
                }
                {
                    Guid guid = Guid.NewGuid();
                    byte[] seedBytes = guid.ToByteArray();
                    System.Buffer.BlockCopy(seedBytes, 0, s_keyMap[hashCode].iv, 0, IVLength); // 16byte
                }
            }

            // The stored arrays themselves are returned, not copies, so a caller that writes into
            // them changes the pair for every later caller.
            key = s_keyMap[hashCode].key;
            iv = s_keyMap[hashCode].iv;
        }

        public static void RemoveKey(CryptoValue cryptoValue)
        {
            s_keyMap.Remove(cryptoValue.GetHashCode());
        }
    }
}
