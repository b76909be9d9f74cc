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
