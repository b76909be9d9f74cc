/*
 * Unity component that keeps its own list of ActionState objects and fills it in Awake by copying
 * the states of another manager set as Original. After copying, it links each transition to its
 * target state, expands every state against an agent component and the sibling
 * AnimationController, and registers the sibling AIStateManager as a state observer. The base
 * StateManager drives transitions through the Add, Remove, Find and Clear overrides here, which
 * all work on m_states.
 */
using UnityEngine;
using System.Collections.Generic;
using SharedEngine.States;

namespace SharedEngine.Game
{
	[AddComponentMenu("CalsaNex/StateManager/ActionStateManager")]
	public sealed class ActionStateManager : StateManager
	{
		public ActionStateManager m_originalActionStateManager;
		public List<ActionState> m_states = new List<ActionState>();
		public string m_agentComponentName = "";
		public List<AIStateManager> m_aiStateManagers = new List<AIStateManager>();
		public AIStateManager m_aiStateManager;

		/// <summary>
		/// The base copy rebuilds dest's states through dest.CreateNewState; the AI manager list is
		/// then replaced with src's entries, so both managers refer to the same AIStateManager
		/// objects.
		/// </summary>
		public static void CopyStates(ActionStateManager src, ActionStateManager dest)
		{
			StateManager.CopyStates(src, dest);

			dest.m_aiStateManagers.Clear();
			if (0 != src.m_aiStateManagers.Count)
			{
				dest.m_aiStateManagers.AddRange(src.m_aiStateManagers);
			}
		}

		protected override void Add(State state)
		{
			// The as cast means a State that is not an ActionState is stored as a null entry.
			m_states.Add(state as ActionState);
		}

		protected override void Remove(string name)
		{
			// Only the first state with this name is removed; an unknown name does nothing.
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

		protected override void OnPreAwake()
		{
			Shared.UnityDebug.Log.Error(GlobalInitializer.IsInitialized, "GlobalInitialize isn't initialized..!");

			// Original must be assigned before Awake runs, and the copy must come before
			// GatherTransitionInformation, because transitions are linked against the copied
			// states.
			CopyStates(m_originalActionStateManager, this);
			GatherTransitionInformation();

			ExpandStates();

			// With no states the component is disabled, so Update never runs for it.
			if (0 == m_states.Count)
				enabled = false;

			Shared.UnityDebug.Log.Error(GlobalInitializer.IsInitialized, "GlobalInitialize isn't initialized..!");

			// Requires an AIStateManager on the same GameObject; the Observer setter adds its
			// callback only once, even if Awake runs on several copies.
			var aiStateManager = GetComponent<AIStateManager>() as AIStateManager;
			Observer = aiStateManager.NotifyFromActionState;

			// The AI manager is taken from Original, not from this instance's own field.
			var newAIStateManager = m_originalActionStateManager.AIStateManager;
			if (null != newAIStateManager)
			{
				aiStateManager.SetAIStateManager(newAIStateManager);
			}
		}

		protected override void OnPreStart()
		{
		}

		public ActionStateManager Original
		{
			get { return m_originalActionStateManager; }
			set { m_originalActionStateManager = value; }
		}

		public AIStateManager AIStateManager
		{
			get { return m_aiStateManager; }
		}

		public List<ActionState> States
		{
			get { return m_states; }
		}

		public ActionState Current
		{
			get { return m_currentState as ActionState; }
		}

		public override bool HasSameNameState(string name)
		{
			var hasSameName = m_states.Find(rhs => rhs.name == name) == null ? false : true;
			return hasSameName;
		}

		public override List<State> GetStates()
		{

			// Converter 에서 cast 를 이용할 경우 Type load 문제로 발생하는 Exception 을 방지하기 위한 방법.
			return m_states.ConvertAll(ReferenceConverter.ConvertState<ActionState>);
		}

		public override void Sort()
		{
			m_states.Sort(StateManager.CompareState);
		}

		public override State CreateNewState(string name)
		{
			return new ActionState(name);
		}

		public void ExpandStates()
		{
			foreach (var state in m_states)
			{
				// Each state is expanded with the agent component name; GetComponent(string)
				// yields null when no component of that name is attached.
				state.ExpandState(m_agentComponentName);
				state.m_animationController = GetComponent<AnimationController>();
				if (null != state.m_actionScript)
				{
					state.m_actionScript.Agent = GetComponent(m_agentComponentName);
				}
			}
		}

		public void SetAIStateManager(string name)
		{
			// The lookup is by the Unity object name; when no entry matches, the sibling AI
			// manager is left as it is.
			var newAIStateManager = m_aiStateManagers.Find(rhs => rhs.name == name);

			if (null != newAIStateManager)
			{
				var aiStateManager = GetComponent<AIStateManager>() as AIStateManager;
				aiStateManager.SetAIStateManager(newAIStateManager);
				// Resetting makes the switched AI manager start again from its default state.
				aiStateManager.ResetState();
			}
		}
	}
}
