/*
 * Wraps streams and files in AES encryption or decryption with a caller-supplied key and IV, using
 * CBC mode and zero padding on one shared AesManaged instance. The file helpers open the file,
 * layer a CryptoStream on it and return a text or binary wrapper. Closing that wrapper closes the
 * whole chain.
 */
using System.IO;
using System.Security.Cryptography;
using Shared.UnityDebug;

namespace Shared.Security
{
    public sealed class CryptoStreamCreator
    {
        /// <summary>
        /// One instance for all callers; mode and padding are set again on every CreateCryptoStream
        /// call.
        /// </summary>
        private static AesManaged Aes = new AesManaged();

        public static StreamReader CreateCryptoStreamReader(string filename, byte[] key, byte[] iv)
        {
            FileStream fStream = new FileStream(filename, FileMode.Open);
            CryptoStream cStream = CreateCryptoStream(fStream, CryptoStreamMode.Read, key, iv);
            StreamReader ar = new StreamReader(cStream);
            return ar;
        }
        public static StreamWriter CreateCryptoStreamWriter(string filename, byte[] key, byte[] iv)
        {
            Log.Error(null != key && 0 != key.Length, "Key값이 올바르지 않아요...");
            Log.Error(null != iv && 0 != iv.Length, "IV값이 올바르지 않아요...");

            // FileMode.Create overwrites an existing file. The writer must be closed so the
            // CryptoStream emits its final block.
            FileStream fStream = new FileStream(filename, FileMode.Create);
            CryptoStream cStream = CreateCryptoStream(fStream, CryptoStreamMode.Write, key, iv);
            StreamWriter ar = new StreamWriter(cStream);
            return ar;
        }

        public static BinaryReader CreateCryptoBinaryReader(string filename, byte[] key, byte[] iv)
        {
            FileStream fStream = new FileStream(filename, FileMode.Open);
            CryptoStream cStream = CreateCryptoStream(fStream, CryptoStreamMode.Read, key, iv);
            BinaryReader ar = new BinaryReader(cStream);
            return ar;
        }
        public static BinaryWriter CreateCryptoBinaryWriter(string filename, byte[] key, byte[] iv)
        {
            FileStream fStream = new FileStream(filename, FileMode.Create);
            CryptoStream cStream = CreateCryptoStream(fStream, CryptoStreamMode.Write, key, iv);
            BinaryWriter ar = new BinaryWriter(cStream);
            return ar;
        }

        public static CryptoStream CreateCryptoStream(Stream stream, CryptoStreamMode mode, byte[] key, byte[] iv)
        {
            Aes.Mode = CipherMode.CBC;
            // Zero padding stores no length, so decrypted data ends with up to 15 zero bytes. The
            // reader must know the real length, as CryptoDataSource does through DataSize.
            Aes.Padding = PaddingMode.Zeros;

            if (mode == CryptoStreamMode.Write)
            {
                // AES needs a 16, 24 or 32-byte key and a 16-byte IV.
                ICryptoTransform encryptor = Aes.CreateEncryptor(key, iv);
                CryptoStream cStream = new CryptoStream(stream, encryptor, mode);
                return cStream;
            }

            ICryptoTransform decryptor = Aes.CreateDecryptor(key, iv);
            CryptoStream cStreama = new CryptoStream(stream, decryptor, mode);
            return cStreama;
        }
    }
}
