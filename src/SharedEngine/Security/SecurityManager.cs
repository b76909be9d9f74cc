using System.IO;

using Shared.Helper;
using Shared.Security;
using Shared.UnityDebug;

namespace SharedEngine.Security
{
    /// <summary>
    /// Integrity data the login packets send to the server. The MD5 code is the hash of the game
    /// assembly file as it lies on disk, the same value CommonNativeBinder.RetrieveDllMd5 reads
    /// through the platform kit; it is worked out once and kept.
    /// </summary>
    public sealed class SecurityManager : SingleTon<SecurityManager>
    {
        private byte[] m_md5Code = null;

        private SecurityManager()
        {
        }

        /// <summary>
        /// If the assembly file cannot be read, the hash of no data is given and an error is logged,
        /// so the login still sends a well-formed code.
        /// </summary>
        public void RetrieveMD5Code(out byte[] md5Code)
        {
            if (null == m_md5Code)
            {
                string path = typeof(SecurityManager).Assembly.Location;
                byte[] dllData = new byte[0];

                if (false == string.IsNullOrEmpty(path) && File.Exists(path))
                {
                    dllData = File.ReadAllBytes(path);
                    Log.Info(string.Format("(SecurityManager.RetrieveMD5Code) {0} loaded. length in byte : {1}", path, dllData.Length));
                }
                else
                {
                    Log.Error(string.Format("(SecurityManager.RetrieveMD5Code) game assembly file isn't found. path : {0}", path));
                }

                m_md5Code = MD5Encode.GetMD5Hash(dllData);
            }

            // A copy, so a caller that changes its array does not change the kept code.
            md5Code = (byte[])m_md5Code.Clone();
        }
    }
}
