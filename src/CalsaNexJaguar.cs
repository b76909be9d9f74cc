/// <summary>
/// Static entry points that forward login, third-party payment, member binding and customer service
/// requests to the JaguarSDKWrapper singleton. Each caller's callback is passed straight through,
/// so the wrapper decides when it is invoked and with what values.
/// </summary>
public class CalsaNexJaguar
{
    public static void ShowLoginUI(System.Action<bool, string, string, bool> action)
    {
        JaguarSDKWrapper.Instance.ShowLoginUI(action);
    }

    public static void Show3rdPayment(string sid, System.Action<bool> action)
    {
        JaguarSDKWrapper.Instance.ShowCashUI(sid, action);
    }

    public static void ShowBindMember(string sid, System.Action<bool> action)
    {
        JaguarSDKWrapper.Instance.ShowMemberBind(sid, action);
    }

    public static void ShowCustomerService(string sid, string avartarName, System.Action<bool> action)
    {
        JaguarSDKWrapper.Instance.ShowCustomerServiceUI(sid, avartarName, action);
    }

    private static string s_sid = "";
    private static string s_resultCode = "";
    private static string s_message = "";
    private static bool s_is3rdPayment = false;
    private static bool s_iosJaguarInit = false;
}
