/*
 * Finds the network components under the scene object named "Global" and exposes the game and chat
 * servers as lazily cached statics. Awake collects the NetworkComponents into m_servers, and each
 * server getter searches that array for the configured name, casts the match and keeps it for
 * later calls. Both getters depend on Awake having already run on the Global object.
 */
using SharedEngine.Network;

public class MRNetwork : UnityEngine.MonoBehaviour
{
    public static MRNetwork Instance
    {
        get
        {
            if (null == s_globalNetwork)
            {
                UnityEngine.GameObject go = UnityEngine.GameObject.Find("Global");
                // GameObject.Find returns null when no active object is named Global, and the
                // GetComponent call then throws; a null component leaves the cache empty, so the
                // lookup repeats on the next access.
                s_globalNetwork = go.GetComponent<MRNetwork>();
            }

            return s_globalNetwork;
        }
    }

    private static MRNetwork s_globalNetwork = null;

    private static GameServer s_gameServer = null;
    public static GameServer GameServer
    {
        get
        {
            if (null == s_gameServer)
            {
                // Matches each component's m_serverInfo.name against the configured name. The as
                // cast yields null for a match of another type, and because the cache stays null
                // the search repeats on the next access.
                s_gameServer = System.Array.Find(Instance.m_servers, (rhs) => rhs.m_serverInfo.name == Instance.m_gameServerName) as GameServer;
                Shared.UnityDebug.Log.Error(null != s_gameServer, "GameServer가 어떻게 null일수 있니..!");
            }

            return s_gameServer;
        }
    }

    private static ChatServer s_chatServer = null;
    public static ChatServer ChatServer
    {
        get
        {
            if (null == s_chatServer)
            {
                s_chatServer = System.Array.Find(Instance.m_servers, (rhs) => rhs.m_serverInfo.name == Instance.m_chatServerName) as ChatServer;
                Shared.UnityDebug.Log.Error(null != s_chatServer, "ChatServer가 어떻게 null일수 있니..!");
            }

            return s_chatServer;
        }
    }

    public string m_gameServerName;
    public string m_chatServerName;
    internal SharedEngine.Network.NetworkComponent[] m_servers;

    public void Awake()
    {
        // Includes components on this object itself as well as on its active children; both server
        // getters search this one array.
        m_servers = GetComponentsInChildren<NetworkComponent>();
    }
}
