/*
 * Forwards state changes from every StateManager under this object to SendMessage calls on the
 * object itself. Awake hooks each child manager's Observer to Notify, which looks up the
 * registered message for the reported state.
 */
using UnityEngine;
using System.Collections.Generic;

namespace SharedEngine.States
{
	[AddComponentMenu("")]
	public class StateEventReceiver : MonoBehaviour
	{
		[System.Serializable]
		public sealed class StateEventInfo
		{
			public ObserveStateInfo observeInfo;
			public string message;
		}

		private StateEventScript m_stateEventScript;
		public List<StateEventInfo> m_stateEventInfo = new List<StateEventInfo>();

		/// <summary>
		/// Returns a copy, so changing the array does not change the registered list.
		/// </summary>
		public StateEventInfo[] StateEventInfos	{ get { return m_stateEventInfo.ToArray(); } }

		public void AddEventInfo(ObserveStateInfo observerStateInfo, string message)
		{
			StateEventInfo eventInfo = new StateEventInfo();
			eventInfo.observeInfo = observerStateInfo;
			eventInfo.message = message;
			m_stateEventInfo.Add(eventInfo);
		}
		
		public void RemoveEventInfo(StateEventInfo receiver)
		{
			// Removing an entry that is not registered does nothing.
			if(!m_stateEventInfo.Contains(receiver)) return;
			m_stateEventInfo.Remove(receiver);
		}

		public void Notify(ObserveStateInfo stateInfo)
		{
			// Only the first entry whose state info matches fires. With no match, nothing is sent.
			StateEventInfo receiver = m_stateEventInfo.Find((StateEventInfo rhs)=>{ return rhs.observeInfo.IsEquals(stateInfo); });
			if(receiver == null) return;
			gameObject.SendMessage(receiver.message);
		}

		public void Awake()
		{
			m_stateEventScript = gameObject.GetComponent<StateEventScript>();
			// Unity's GetComponentsInChildren also returns a StateManager on this object itself.
			Shared.UnityDebug.Log.Error(null != m_stateEventScript, string.Format("(StateEventReceiver.Awake) StateEventReceiver {0} 에 StateEventScript가 지정되지 않았습니다.", name));
			StateManager[] children = gameObject.GetComponentsInChildren<StateManager>();
			Shared.UnityDebug.Log.Error(0 != children.Length, string.Format("(StateEventReceiver.Awake) GameObject {0} 에 StateManager가 존재하지 않습니다.", name));
			for(int i=0;i<children.Length;++i)
			{
				children[i].Observer = (stateInfo)=>{ Notify(stateInfo); };
			}
		}
	}
}
