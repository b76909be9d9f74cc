/*
 * A StateManager that keeps GameState objects in the public m_states list and implements the base
 * class's add, remove, find, sort and create hooks over it, always matching states by name.
 * Instance lazily looks up the GameObject named "GameStateManager" and caches its component.
 * OnPreAwake first gathers transition information. It then picks as default the first state whose
 * m_sceneNameToLoad equals the loaded level, or whose name matches an existing GameObject, and
 * keeps the object alive across scene loads. OnPreStart applies that default and enables the
 * component.
 */
using SharedEngine.States;
using System;
using System.Collections.Generic;
using Shared.UnityDebug;
using UnityEngine;

namespace SharedEngine.Game
{
	[AddComponentMenu("CalsaNex/StateManager/GameStateManager")]
	public sealed class GameStateManager : SharedEngine.States.StateManager
	{
		public List<GameState> States
		{
			get { return m_states; }
		}

		private static GameStateManager s_gameStateManager;

        public static GameStateManager Instance
		{
			get
			{
				if(null == s_gameStateManager)
				{
					// GlobalInitializer.IsInitialized is passed as the checked condition, and the
					// lookup goes ahead either way.
					Log.Error(GlobalInitializer.IsInitialized, "GlobalInitialize isn't initialized..!");
					GameObject go = GameObject.Find("GameStateManager");
					
					s_gameStateManager = go.GetComponent<GameStateManager>();
				}
				
				return s_gameStateManager;
			}
		}

		public GameState this[string name]
		{
			get
			{
				SharedEngine.States.State state = FindState(name);
				
				Log.Error(null != state, string.Format("(GameStateManager.this[name]) {0}스테이트를 찾을 수 없습니다.",name));
				
				// Yields null when no state has this name, or when the found state is not a
				// GameState.
				return state as GameState;
			}
		}
		
		public override bool HasSameNameState(string name)
		{
			// Only the first name match matters, so duplicate names still count as one existing
			// state.
			if(null == m_states.Find((rhs) => { return rhs.name == name; })){
                return false;
            }

			return true;
		}

        protected override void Add(SharedEngine.States.State state)
		{
			m_states.Add(state as GameState);
		}

        protected override void Remove(string name)
		{
			GameState state = m_states.Find((rhs) => { return rhs.name == name; });
			
			if (null == state)
			{
				return;
			}
			
			// Removes only the first state with this name; later duplicates stay in the list.
			m_states.Remove(state);
		}

        protected override void Clear()
		{
			m_states.Clear();
		}

        protected override SharedEngine.States.State Find(string name)
		{
			return m_states.Find((rhs) => { return rhs.name == name; });
		}

        public override List<SharedEngine.States.State> GetStates()
		{
			// Builds a new list typed as the base State, so changes to it do not touch m_states.
			return m_states.ConvertAll<SharedEngine.States.State>(ReferenceConverter.ConvertState<GameState>);
		}

		public override void Sort()
		{
			m_states.Sort(CompareState);
		}

		public override SharedEngine.States.State CreateNewState(string name)
        {
            return new GameState(name);
        }

        protected override void OnPreAwake()
        {
			GatherTransitionInformation();
			
			foreach (GameState state in m_states)
			{
				// States are checked in list order, so when several match, the earliest one
				// becomes the default.
				if( Application.loadedLevelName == state.m_sceneNameToLoad || null != GameObject.Find(state.name) )
				{
					m_defaultStateName = state.name;
					break;
				}
            }

            DontDestroyOnLoad(gameObject);
        }

        protected override void OnPreStart()
        {

            SetDefaultState();

            enabled = true;
        }

		public List<GameState> m_states = new List<GameState>();
	}
	
}
