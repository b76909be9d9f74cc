namespace SharedEngine.NativeBinder
{
    /// <summary>
    /// These values must match the native billing response codes, because purchase failures are
    /// cast straight from the parsed number.
    /// </summary>
    public enum AndroidResponseCode : int
    {
        IAB_OK = 0,
        IAB_UserCanceled = 1,        // 뒤로가기 버튼 눌렀을 경우
        IAB_Unknown = 2,
        IAB_BillingUnavailable = 3,
        IAB_ItemUnavailable = 4,
        IAB_DeveloperError = 5,
        IAB_Error = 6,
        IAB_ItemAlreadyOwned = 7,
        IAB_ItemNotOwned = 8,
        IAB_UserCanceledTouchOut = 1005,     // 밖에꺼 눌러서 끈 케이스
    }
}
