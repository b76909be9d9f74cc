// Stand-in for the sign-in platform's web API bridge (Jaguar), which JaguarSDKWrapper sets up on first use: there is no web service behind it, so it does nothing.
/// <summary>
/// Stand-in for the Jaguar platform's web API bridge, which JaguarSDKWrapper sets up on first use.
/// There is no Jaguar web service here, so init has nothing to set up and nothing is ever
/// requested.
/// </summary>
public class JaguarWebAPIWrapper
{
    private static JaguarWebAPIWrapper s_instance = null;

    public static JaguarWebAPIWrapper Instance
    {
        get
        {
            if (null == s_instance)
            {
                s_instance = new JaguarWebAPIWrapper();
            }

            return s_instance;
        }
    }

    public void init(bool option)
    {
    }
}
