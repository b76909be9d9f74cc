using UnityEngine;
using System.Collections.Generic;
using SharedEngine.States;

namespace SharedEngine.Game
{
	/// <summary>
	/// Runs a character's AI states. The states usually come from a template AIStateManager
	/// handed over by the ActionStateManager, which also reports its state changes here.
	/// </summary>
	[AddComponentMenu("CalsaNex/StateManager/AIStateManager")]
	public sealed class AIStateManager : StateManager
	{
		public List<AIState> m_states = new List<AIState>();
		public string m_agentComponentName = "";

		protected override void Add(State state)
		{
			m_states.Add(state as AIState);
		}

		protected override void Remove(string name)
		{
			var state = m_states.Find(rhs => rhs.name == name);
			if (null == state)
				return;
			m_states.Remove(state);
		}

		protected override void Clear()
		{
			m_states.Clear();
		}

		protected override State Find(string name)
		{
			return m_states.Find(rhs => rhs.name == name);
		}

		/// <summary>
		/// With no states Update is disabled until states are handed over and the manager is
		/// reset.
		/// </summary>
		protected override void OnPreAwake()
		{
			GatherTransitionInformation();
			ExpandStates();

			if (0 == m_states.Count)
				enabled = false;
		}

		protected override void OnPreStart()
		{
		}

		public List<AIState> States
		{
			get { return m_states; }
		}

		public AIState Current
		{
			get { return m_currentState as AIState; }
		}

		public override bool HasSameNameState(string name)
		{
			var hasSameName = m_states.Find(rhs => rhs.name == name) == null ? false : true;
			return hasSameName;
		}

		public override List<State> GetStates()
		{
			return m_states.ConvertAll(ReferenceConverter.ConvertState<AIState>);
		}

		public override void Sort()
		{
			m_states.Sort(StateManager.CompareState);
		}

		public override State CreateNewState(string name)
		{
			return new AIState(name);
		}

		/// <summary>
		/// Replaces this manager's states with copies of the template's. The current state ends
		/// and none is set; ResetState starts the template's default state.
		/// </summary>
		public void SetAIStateManager(AIStateManager src)
		{
			if (null != m_currentState)
			{
				m_currentState.EndState();
				m_currentState = null;
			}

			CopyStates(src, this);
			m_agentComponentName = src.m_agentComponentName;
			GatherTransitionInformation();

			ExpandStates();
		}

		/// <summary>
		/// Observer of the ActionStateManager; only the current AI state hears about the action.
		/// </summary>
		public void NotifyFromActionState(ObserveStateInfo observedStateInfo)
		{
			var state = Current;
			if (null == state)
				return;

			state.NotifyFromActionState(observedStateInfo);
		}

		/// <summary>
		/// Each state gets its AI script, driving the component named by m_agentComponentName.
		/// </summary>
		public void ExpandStates()
		{
			var agent = GetComponent(m_agentComponentName);
			foreach (var state in m_states)
			{
				state.ExpandState(m_agentComponentName);
				if (null != state.aiScript)
				{
					state.aiScript.Agent = agent;
				}
			}
		}
	}
}
