/// <summary>
/// Device OS sent in the login packets (one byte).
/// </summary>
public enum OSType : byte
{
    Android,
    IPhone,
    Windows,
}

/// <summary>
/// Market the client was installed from (one byte in the login and cubic price packets).
/// </summary>
public enum MarketType : byte
{
    GooglePlay,
    TStore,
    Naver,
    Olleh,
    iOS,
    Windows,
}

/// <summary>
/// Login platform and in-app payment platform (one byte each in LOGIN_PLATFORM and PAY_PLATFORM).
/// </summary>
public enum PlatformType : byte
{
    Invalid,
    GUEST,
    ANONYMOUS,
    APPLE,
    GOOGLE,
    ANDROIDPUB,
    FACEBOOK,
    JAGUAR,
    QIHOO,
}
