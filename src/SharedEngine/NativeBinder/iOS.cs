/*
 * Singleton whose GetSourcePath returns an empty string on every call.
 */
using Shared.Helper;

namespace SharedEngine.NativeBinder
{
	public class iOS : SingleTon<iOS>
	{
		private iOS()
		{
		}

		public string GetSourcePath()
		{
			return string.Empty;
		}
	}
}
