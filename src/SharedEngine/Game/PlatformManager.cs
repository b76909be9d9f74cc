/*
 * Lazily finds the scene's PlatformManager and registers it as SectorManager's internal instance.
 */
using UnityEngine;

using Shared;
using Network;

using SharedEngine.UI;

namespace SharedEngine.Game
{
	[AddComponentMenu("CalsaNex/World/Platform/PlatformManager")]
	public class PlatformManager : SectorManager
	{
		private static PlatformManager	m_platformManager;
		public static PlatformManager Instance
		{
			get {
				if (null == m_platformManager) {
					Shared.UnityDebug.Log.Error(GlobalInitializer.IsInitialized, "GlobalInitialize isn't initialized..!");
					
					// With none in the scene the field stays null, so the search repeats on each
					// access.
					m_platformManager = FindObjectOfType(typeof(PlatformManager)) as PlatformManager;
					
					SectorManager.InternalInstance = (SectorManager) m_platformManager;
				}
				
				return m_platformManager;
			}
		}
	}
}
