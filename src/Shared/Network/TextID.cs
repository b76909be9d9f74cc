namespace Shared.Network
{
    /// <summary>
    /// String table IDs of notices shown by screens, cast to int where a text ID is taken.
    /// NOT_YET_OPENED is the notice a closed stage shows. The table that ships with the assets
    /// must hold the other IDs; a missing one is logged by StringTable.
    /// </summary>
    public enum TextID
    {
        NOT_YET_OPENED = 368,               // 아직 열리지 않았습니다.
        FAIL_BIND_GUEST_ACCOUNT = 900,      // 게스트 계정 연동 실패
        SUCCESS_BIND_GUEST_ACCOUNT = 901,   // 게스트 계정 연동 성공
    }
}
