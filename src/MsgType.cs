/// <summary>
/// Message categories stored as short, with zero marking an invalid message.
/// </summary>
public enum MsgType : short
{
    Invalid = 0,
    Admin = 1,                  // 운영자
    Reserved = 2,               // 시스템(전체?)
    General = 3,                // 일반
    Gamble = 4,                 // 가블메세지
    Composite = 5,
    Conversion = 6,
}
