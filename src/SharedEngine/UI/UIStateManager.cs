/*
 * Keeps the UI states of one element in a serialized list and answers the base StateManager's add,
 * remove, find, sort and listing requests against it. Each lookup matches by name from the front
 * of the list. During pre-awake it gathers transition information and turns itself off when it has
 * no states.
 */
using UnityEngine;
using System.Collections.Generic;
using SharedEngine.States;

namespace SharedEngine.UI
{
[AddComponentMenu("")]
public sealed class UIStateManager : StateManager
{
    public List<UIState> m_states = new List<UIState>();
    public List<UIState> States
    {
        get 
        {
            return m_states;
        }
    }

    public override bool HasSameNameState(string name)
    {
        return (null == m_states.Find((UIState rhs) => 
        { 
            return rhs.name == name; 
        })) == false;
    }

    protected override void Add(State state)
    {
        m_states.Add(state as UIState);
    }

    protected override void Remove(string name)
    {
        UIState removeState = m_states.Find((UIState state) => {
            return state.name == name;
        });

        if (null == removeState) return;
        // Only the first state with the name is removed.
        m_states.Remove(removeState);
    }

    protected override void Clear()
    {
        m_states.Clear();
    }

    protected override State Find(string name)
    {
        return m_states.Find((UIState state) => {
            return state.name == name;
        });
    }

    public override List<State> GetStates()
    {
        // Returns a new list, so changes to it do not alter m_states.
        return m_states.ConvertAll<State>(ReferenceConverter.ConvertState<UIState>);
    }

    public override void Sort()
    {
        m_states.Sort(CompareState);
    }
    
    public override State CreateNewState(string name)
    {
        return new UIState(name);
    }

    protected override void OnPreAwake()
    {
        GatherTransitionInformation();

        if (0 == m_states.Count) {
            enabled = false;
        }
    }

    protected override void OnPreStart()
    {
    }
}
}
