/// <summary>
/// Base for encrypted values: it holds a shared tamper callback and frame count, and passes itself
/// to KeyIV.RemoveKey when finalized.
/// </summary>
public abstract class CryptoValue
{
    public delegate void Check();
    
    public static int s_frameCount = 0;
    public static Check s_checker = null;

    #region (Destructor)
    ~CryptoValue()
    {
        Shared.Security.KeyIV.RemoveKey(this);
    }
    #endregion
}
