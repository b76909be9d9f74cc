/*
 * Base for scripts that sit beside a StateEventReceiver, each implementing UI enable, disable,
 * focus and focus-loss hooks.
 */
using UnityEngine;

namespace SharedEngine.States
{
	[AddComponentMenu("")]
	[RequireComponent(typeof(StateEventReceiver))]
	public abstract class StateEventScript : MonoBehaviour
	{
		public abstract void OnEnableUI();
		public abstract void OnDisableUI();
		public abstract void OnFocus();
		public abstract void OnLostFocus();
	}
}
