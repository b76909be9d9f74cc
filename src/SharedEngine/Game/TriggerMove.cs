using UnityEngine;

namespace SharedEngine.Game
{
	/// <summary>
	/// Moves the trigger on the same object. The trigger calls ResetMove whenever it is placed
	/// again, and enables the component when the trigger starts moving by itself.
	/// </summary>
	[AddComponentMenu("")]
	public abstract class TriggerMove : MonoBehaviour
	{
		protected Trigger m_trigger = null;

		public abstract void ResetMove();
	}
}
