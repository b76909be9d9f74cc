/*
 * Applies the RC4 stream cipher in place to count bytes of src, starting at startIndex, using a
 * key of non-zero length. RC4 XORs data with a keystream that depends only on the key, so running
 * it twice with the same key restores the input. That is why RC4DeCode simply calls RC4EnCode.
 */
using System;

namespace Shared.Security
{
    public sealed class RC4Encode
    {
        public class RC4
        {
            public byte[] box = new byte[256];
            public byte[] key = new byte[256];
        }

        public static void RC4EnCode(byte[] src, int startIndex, int count, byte[] key)
        {
            RC4 rc4 = new RC4();
            int iLen = key.Length;
            for (int i = 0; i < 256; i++)
            {
                // The key is repeated to fill 256 bytes: a 5-byte key lands at positions 0 to 4, 5
                // to 9, and so on.
                rc4.key[i] = key[i % iLen];
                rc4.box[i] = Convert.ToByte(i);
            }
            int j = 0;
            for (int i = 0; i < 256; i++)
            {
                j = (j + rc4.box[i] + rc4.key[i]) & 0xff;
                Swap(ref rc4.box[i], ref rc4.box[j]);       //交换s[i]和s[j]
            }
            int a = 0;
            int b = 0;
            // Each call restarts the keystream, so a buffer encoded in pieces must be decoded with
            // the same piece boundaries.
            for (int p = startIndex; p < startIndex + count; p++)
            {
                a = (a + 1) & 0xff;
                b = (b + rc4.box[a]) & 0xff;
                Swap(ref rc4.box[a], ref rc4.box[b]);
                byte k = rc4.box[(rc4.box[a] + rc4.box[b]) & 0xff];
                src[p] = (byte)(src[p] ^ k);           //异或
            }
        }
        public static void RC4DeCode(byte[] src, int startIndex, int count, byte[] key)
        {
            RC4EnCode(src, startIndex, count, key);
        }

        public static void Swap(ref byte a, ref byte b)
        {
            byte t = a;
            a = b;
            b = t;
        }
    }
}
