/// <summary>
/// The service region a build is made for (CommonNativeBinder.m_locale). The first four values
/// index the per-region tables, LocalString's message arrays and MRPatchUrl's patch servers, so
/// their order must stay as it is; JPN and TEST have no entry in those tables.
/// </summary>
public enum Locale
{
    KOR = 0,    // 한국
    TAI = 1,    // 대만
    ENG = 2,    // 글로벌
    CHN = 3,    // 중국
    JPN = 4,    // 일본
    TEST = 5,   // 개발용 빌드: BGM과 FX도 패치받는다.
}
