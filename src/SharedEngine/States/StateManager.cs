/*
 * Base Unity component for a machine of named states whose storage is left to subclasses through
 * the abstract members. It copies states between managers, links each transition to its target
 * through GatherTransitionInformation, and changes state on request. SetTransition stores a start
 * transition while no state is current, applies a change at once when unlocked, and while m_isLock
 * is set keeps one pending transition that Update applies on a later frame instead of calling
 * UpdateState. Observers get End and Begin notices only for states flagged isBroadCast.
 */
using UnityEngine;
using System.Collections.Generic;

namespace SharedEngine.States
{
	/*
	 * StateManager
	 */
	[AddComponentMenu("")]
	public abstract class StateManager : MonoBehaviour
	{
		public static int CompareState(State lhs, State rhs)
		{
			// Orders states by name with string.CompareTo; used by the subclasses' Sort.
			return lhs.name.CompareTo(rhs.name);
		}

		public static void CopyStates(StateManager src, StateManager dest)
		{
			dest.Clear();
			dest.DefaultStateName = src.DefaultStateName;

			for (int j = 0; j < src.GetStates().Count; ++j)
			{
				// Each copy is created by dest, so it has dest's state type, and gets its Manager
				// before CopyState runs and before it is added.
				var state = dest.CreateNewState(src.GetStates()[j].name);
				state.Manager = dest;
				state.CopyState(src.GetStates()[j]);
				dest.Add(state);
			}
		}
		/*
		 * protected interface
		 */
		protected abstract void OnPreAwake();
		protected abstract void OnPreStart();
		protected abstract void Add(State state);
		protected abstract void Clear();
		protected abstract void Remove(string name);
		protected abstract State Find(string name);
		

		/*
		 * functional
		 */
		private void SetTransition(Transition transition)
		{
			if (null == transition)
			{
				Shared.UnityDebug.Log.Warning("Invalid Transition : " + transition.name + " State Name : " + transition.stateName);
				return;
			}

			SetState(transition.stateName);
		}

		/// <summary>
		/// m_isLock is set for the length of the change, so SetTransition calls made from inside
		/// EndState or BeginState are queued rather than nested.
		/// </summary>
		private void SetState(string name)
		{
			m_isLock = true;
			var state = Find(name) as State;
			if (null == state)
				return;

			// 동일 State Transit
			if (m_currentState == state)
			{
				// Entering the state that is already current restarts it with End then Begin,
				// sends no notices and leaves the previous state unchanged.
				m_currentState.EndState();
				m_currentState.BeginState();
				return;
			}

			if (null != m_currentState)
			{
				// 이전 스테이트 종료
				m_currentState.EndState();
				// The End notice is sent before the switch, so observers see the name of the state
				// being left.
				NotifyState(StatePhase.End);

				m_prevState = m_currentState;

				// 현재 State 시작
				m_currentState = state;
				m_currentState.BeginState();
				NotifyState(StatePhase.Begin);
			}
			else
			{
				m_prevState = null;

				// 현재 State 시작
				m_currentState = state;
				m_currentState.BeginState();
				NotifyState(StatePhase.Begin);
			}
			m_isLock = false;
		}

		private void NotifyState(StatePhase phase)
		{
			if (false == m_currentState.isBroadCast)
				return;

			// One shared info object is refilled on every notice; its name is the GameObject name
			// of this manager.
			m_observeStateInfo.name = name;
			m_observeStateInfo.stateName = m_currentState.name;
			m_observeStateInfo.phase = phase;

			if (null != m_stateObserver)
			{
				m_stateObserver(m_observeStateInfo);
			}
		}


		/*
		 * properties 
		 */
		public State CurrentState
		{
			get { return m_currentState; }
		}

		public StateObserver Observer
		{
			set 
			{
				// Assigning null clears every observer; otherwise a delegate already in the
				// invocation list is not added a second time, so setting A twice leaves one A.
				if(null == m_stateObserver || null == value)
				{
					m_stateObserver = value;
				}
				else
				{
					var eventList = m_stateObserver.GetInvocationList();
					foreach(var eventMethod in eventList)
					{
						if (eventMethod == value)
							return;
					}

					m_stateObserver += value;
				}
			}
		}

		public string DefaultStateName
		{
			get { return m_defaultStateName; }
			set { m_defaultStateName = value; }
		}

		public State PreviousState
		{
			get { return m_prevState; }
		}

		public void SetDefaultState()
		{
			if (true == string.IsNullOrEmpty(m_defaultStateName))
				return;

			SetState(m_defaultStateName);
		}

		public void AddState(State state)
		{
			// Names must be unique; a duplicate is rejected with a warning.
			if(HasSameNameState(state.name))
			{
				Shared.UnityDebug.Log.Warning("Name of State is existed..!");
				return;
			}

			state.Manager = this;
			Add(state);
		}

		public void RemoveState(string name)
		{
			// Removing the current state ends it without a notice and leaves no state current
			// until another is set.
			if (null != m_currentState && m_currentState.name == name)
			{
				m_currentState.EndState();
				m_currentState = null;
			}

			if (m_defaultStateName == name)
				m_defaultStateName = "";

			Remove(name);
		}

		public State FindState(string findState)
		{
			return Find(findState);
		}

		/// <summary>
		/// Returns true when the transition is applied or queued, or when no state is current, in
		/// which case the name is kept for Start; returns false when the name is unknown or
		/// disabled. Example: locked in Idle with an empty queue, "Run" is queued; a following
		/// "Jump" is then looked up on Run's target state and replaces the queued "Run".
		/// </summary>
		public bool SetTransition(string transitionName)
		{
			if (null == m_currentState)
			{
				m_reservedStartTransition = transitionName;
				return true;
			}

			// 아직 반영되기전에 State 변경 요청이 들어왔을때.
			if (true == m_isLock)
			{
				// 첫번째 State Transition 예약
				if (0 == m_transitionReserver.Transitions.Count)
				{
					var transition = m_currentState.FindTransition(transitionName);
					if (null != transition && true == transition.isEnable)
					{
						m_transitionReserver.Transitions.Add(transition);
						return true;
					}
				}
				// 두번째 transition State Transition 을 교체하기 위해 이전 Transition 삭제
				else
				{
					// The pending transition's target state is the one the machine will be in, so
					// the next request is resolved from there; this needs the links made by
					// GatherTransitionInformation.
					var transition = m_transitionReserver.Transitions[m_transitionReserver.Transitions.Count - 1];
					var nextTransition = transition.State.FindTransition(transitionName);
					if (null != nextTransition && true == nextTransition.isEnable)
					{
						m_transitionReserver.Transitions.Remove(transition);
						m_transitionReserver.Transitions.Add(nextTransition);
						return true;
					}
				}
			}
			else
			{
				var transition = m_currentState.FindTransition(transitionName);
				if (null != transition && true == transition.isEnable)
				{
					SetTransition(transition);
					return true;
				}
			}
			return false;
		}

		public void ReserveStartTransition(string name)
		{
			m_reservedStartTransition = name;
		}

		public void SetEnableTransition(string stateName, string transitionName, bool isEnable)
		{
			// The transition is looked up only on the current state; an unknown name is ignored.
			var transition = m_currentState.FindTransition(transitionName);
			if (null != transition)
				transition.isEnable = isEnable;
		}

		/// <summary>
		/// Retargets every transition with this name, across all states, to stateName, which must
		/// name an existing state, then relinks.
		/// </summary>
		public void ChangeStateOfTransition(string transitionName, string stateName)
		{
			var states = GetStates();

			var isFind = false;
			foreach (var state in states)
			{
				if (state.name == stateName)
				{
					isFind = true;
					break;
				}
			}

			if (false == isFind)
			{
				Shared.UnityDebug.Log.Warning("ChangeStateOfTransition : Isn't exist StateName : " + stateName);
				return;
			}


			foreach (var state in states)
			{
				foreach (var transition in state.transitions)
				{
					if (transition.name == transitionName)
					{
						transition.stateName = stateName;
					}
				}
			}

			GatherTransitionInformation();
		}

		public void ChangeStateOfTransition(string transitionName, string stateName, string[] exceptionStates)
		{
			var states = GetStates();

			var isFind = false;
			foreach (var state in states)
			{
				if (state.name == stateName)
				{
					isFind = true;
					break;
				}
			}

			if (false == isFind)
			{
				Shared.UnityDebug.Log.Warning("ChangeStateOfTransition : Isn't exist StateName : " + stateName);
				return;
			}


			foreach (var state in states)
			{
				foreach (var transition in state.transitions)
				{
					if (transition.name == transitionName)
					{
						var isException = false;
						foreach (var exception in exceptionStates)
						{
							// Example: with exceptions {"Dead"}, a "Hit" transition pointing at
							// Dead keeps its target while one pointing at Idle is moved.
							if (exception == transition.stateName)
							{
								isException = true;
								break;
							}
						}

						if (false == isException)
							transition.stateName = stateName;
					}
				}
			}

			GatherTransitionInformation();
		}


		/// <summary>
		/// Retargets only the named transition on srcState; an unknown target, source or transition
		/// name makes it return quietly without relinking.
		/// </summary>
		public void ChangeStateOfTransition(string srcStateName, string transitionName, string stateName)
		{
			var states = GetStates();

			var isFind = false;
			foreach (var state in states)
			{
				if (state.name == stateName)
				{
					isFind = true;
					break;
				}
			}

			if (false == isFind)
				return;


			State srcState = null;
			foreach (var state in states)
			{
				if (srcStateName == state.name)
				{
					srcState = state;
					break;
				}
			}

			if (null == srcState)
				return;

			var dest = srcState.transitions.Find(rhs => rhs.name == transitionName);
			if (null == dest)
				return;

			dest.stateName = stateName;
			GatherTransitionInformation();
		}
		/*
		 * abstract interface
		 */
		public abstract List<State> GetStates();
		public abstract State CreateNewState(string name);
		public abstract void Sort();
		public abstract bool HasSameNameState(string name);

		public void GatherTransitionInformation()
		{
			var states = GetStates();
			foreach (var state in states)
			{
				foreach (var transition in state.transitions)
				{
					// A transition whose stateName matches no state keeps its earlier State link
					// and is only logged; this must run again after states or targets change.
					var relatedState = states.Find(rhs => rhs.name == transition.stateName);
					if (null == relatedState)
					{
						Shared.UnityDebug.Log.Warning("Invalid Transition : " + transition.name + " Original State Name : " + state.name + " State Name : " + transition.stateName + " Owner : " + name);
						continue;
					}
					(transition as Transition).State = relatedState;
				}
			}
		}

		public void ResetState()
		{
			// The current state is ended without an End notice before the default state starts.
			if(null != m_currentState)
				m_currentState.EndState();
			m_currentState = null;

			// 스테이트 초기화
			SetDefaultState();

			// The component is re-enabled only when the default state was found.
			if (null != m_currentState)
				enabled = true;
		}

		public void Awake()
		{
			OnPreAwake();
		}

		public void Start()
		{
			OnPreStart();

			// Unlocking happens here, so transitions requested earlier while a state was current
			// sit in the queue until Update.
			m_isLock = false;
			if (0 != m_reservedStartTransition.Length)
			{
				SetTransition(m_reservedStartTransition);
				m_reservedStartTransition = "";
			}
		}

		/// <summary>
		/// Each frame applies at most one pending transition and skips UpdateState for that frame.
		/// </summary>
		public void Update()
		{
			if (null == m_currentState)
				return;

			/*
			 * Transition 변경 요청 리스트에 변경 요청이 있으면 State 변경을 우선으로 Update 한다.
			 */
			if (0 != m_transitionReserver.Transitions.Count)
			{
				var transition = m_transitionReserver.Transitions[0];
				m_transitionReserver.Transitions.RemoveAt(0);
				SetTransition(transition);
				return;
			}
			
			m_currentState.UpdateState();
		}

		/*
	 * Field
	 */
		public string m_defaultStateName = "";

		protected ObserveStateInfo m_observeStateInfo = new ObserveStateInfo();
		/// <summary>
		/// Starts locked so that requests before Start are queued instead of applied.
		/// </summary>
		protected bool m_isLock = true;

		/// <summary>
		/// SetTransition only adds when the queue is empty or swaps the last entry, so it holds at
		/// most one transition.
		/// </summary>
		protected TransitionReserver m_transitionReserver = new TransitionReserver();
		protected string m_reservedStartTransition = "";


		// 현재 액션 스테이트
		protected State m_currentState;
		/// <summary>
		/// Set to the state left on a real switch, and to null when the first state starts.
		/// </summary>
		protected State m_prevState;

		protected StateObserver m_stateObserver;
		
	}
}
