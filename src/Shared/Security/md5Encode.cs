/*
 * Computes MD5 hashes of bytes, streams or UTF-8 text with one shared MD5 instance, formats hash
 * bytes as uppercase hex, and compares two hashes byte by byte.
 */
using System.Collections.Generic;
using System.Text;

using System.Security.Cryptography;
using Shared.UnityDebug;

namespace Shared.Security
{
    public class MD5Encode
    {
        private const int MD5_STRING_LENGTH = 32;
        static MD5 s_md5Hash = MD5.Create();

        public static byte[] GetMD5Hash(byte[] input)
        {
            return s_md5Hash.ComputeHash(input);
        }
        public static byte[] GetMD5Hash(System.IO.Stream stream)
        {
            return s_md5Hash.ComputeHash(stream);
        }
        /// <summary>
        /// Encoding as UTF-8 first means the same text always gives the same hash, whatever the
        /// platform's default encoding.
        /// </summary>
        public static byte[] GetMD5Hash(string input)
        {
            byte[] bytsInput = Encoding.UTF8.GetBytes(input);
            return GetMD5Hash(bytsInput);
        }

        public static string MD5String(byte[] input)
        {
            // Create a new Stringbuilder to collect the bytes
            // and create a string.
            StringBuilder sBuilder = new StringBuilder();

            // Loop through each byte of the hashed data 
            // and format each one as a hexadecimal string.
            for (int i = 0; i < input.Length; i++)
            {
                sBuilder.Append(input[i].ToString("X2"));
            }

            // Input longer than 16 bytes would give more than 32 hex characters, so the text is
            // cut to its first 32. A 16-byte MD5 hash gives exactly 32 characters, and an empty
            // input gives "".
            if (sBuilder.Length > MD5_STRING_LENGTH)
            {
                sBuilder.Remove(MD5_STRING_LENGTH, sBuilder.Length - MD5_STRING_LENGTH);
            }

            // Return the hexadecimal string.
            return sBuilder.ToString();
        }

        public static bool IsSameHash(byte[] src, byte[] dest)
        {
            Log.Error(null != src, "(MD5Encode.IsSameHash) src값이 null입니다.");
            Log.Error(null != dest, "(MD5Encode.IsSameHash) dest값이 null입니다.");
            Log.Error(src.Length == dest.Length, "(MD5Encode.IsSameHash) src와 dest의 길이가 다릅니다.");

            // Different lengths return false before any byte is compared; otherwise the first
            // differing byte ends the loop with false.
            if (src.Length != dest.Length) return false;

            for (int iter = 0; iter < src.Length; ++iter)
            {
                if (src[iter] != dest[iter]) return false;
            }
            return true;
        }

    }
}
