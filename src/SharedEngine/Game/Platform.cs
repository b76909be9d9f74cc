using UnityEngine;

namespace SharedEngine.Game
{
	/// <summary>
	/// A sector that objects stand on. Each platform registers itself with the PlatformManager
	/// after waking; the other lifecycle hooks are empty.
	/// </summary>
	[AddComponentMenu("")]
	public abstract class Platform : Sector
	{
		public override void OnPreAwake()
		{
		}

		public override void OnPostAwake()
		{
			PlatformManager.Instance.AddSector(this);
		}

		public override void OnPreStart()
		{
		}

		public override void OnPostStart()
		{
		}
	}
}
