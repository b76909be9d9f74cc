namespace SDataDic
{
    /// <summary>
    /// String table IDs of the time formats in friend and raid lists, cast to int for
    /// StringTable.GetProperty. The table that ships with the assets must hold them; a missing one
    /// is logged by StringTable.
    /// </summary>
    public enum DATAKEY
    {
        ELAPSED_TIME_FRIEND_DAY = 920,      // {0}일 전
        ELAPSED_TIME_FRIEND_HOUR = 921,     // {0}시간 {1}분 전
        ELAPSED_TIME_FRIEND_MINUTE = 922,   // {0}분 전
        LAST_USE_DAY_TIME = 923,            // {0}시간 {1}분 후 사용 가능
        LAST_SEND_TIME_HOUR = 924,          // {0}시간 {1}분 후 전송 가능
        LAST_SEND_TIME_MINUTE = 925,        // {0}분 후 전송 가능
        EXPIRE_DATE_HOUR = 926,             // 만료 {0}일 {1}시간 전
        EXPIRE_DATE = 927,                  // 만료 {0}일 전
        EXPIRE_HOUR_MINUTE = 928,           // 만료 {0}시간 {1}분 전
        EXPIRE_HOUR = 929,                  // 만료 {0}시간 전
        EXPIRE_MINUTE = 930,                // 만료 {0}분 전
        EXPIRE_SECOND = 931,                // 만료 {0}초 전
    }
}
