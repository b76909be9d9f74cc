/*
 * Derives from SingleTon<Olleh>; its private constructor blocks creating instances from outside.
 */
using Shared.Helper;

namespace SharedEngine.NativeBinder
{
	public class Olleh : SingleTon<Olleh>
	{
		/// <summary>
		/// Constructor
		/// </summary>
		private Olleh() 
		{

		}
	}
}
