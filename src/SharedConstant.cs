public class SharedConstant
{
	/// <summary>
	/// Sentinel for "no index"; -1 because valid indices start at 0.
	/// </summary>
	public const int InvalidIndex = -1;
}
