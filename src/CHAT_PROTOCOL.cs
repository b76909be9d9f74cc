/// <summary>
/// Chat packet ids, counted up from 40000, bounded by BEGIN and END markers.
/// </summary>
public enum CHAT_PROTOCOL : ushort
{
    BEGIN = 40000,

    ADMIN_LOGIN, // 40001
    USER_LOGIN, // 40002
    DISCONNECT, // 40003

    SYSTEM_MSG, // 40004
    SYSTEM_MSG_INSERT, // 40005

    CHAT_MSG, // 40006

    ADMIN_SET_CHANNEL, // 40007

    END,
}
