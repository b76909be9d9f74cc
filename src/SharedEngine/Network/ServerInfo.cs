using System;

namespace SharedEngine.Network
{
    /// <summary>
    /// 서버에 연결할 정보.
    /// </summary>
    [Serializable]
    public class ServerInfo
    {
        /// <summary>
        /// The key and iv fields below belong with this encryption flag.
        /// </summary>
        public bool isCrypto; ///< 암호화 하는지 여부.
        public int port; ///< 연결할 포트 번호.
        public int retryCount; ///< 재시도 횟수.

        public string name = ""; ///< 계정?
        public string key = ""; ///< key 설정
        public string iv = ""; ///< 초기화벡터 (IV : initializative vector)
        public string ip = ""; ///< 접속할 IP
        /// <summary>
        /// Defaults to 5; the unit is set by the code that reads it.
        /// </summary>
        public float timeOut = 5.0f; ///< 타임 아웃
    }
}
