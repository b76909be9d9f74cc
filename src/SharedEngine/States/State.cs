/*
 * Base for the states held by a StateManager: each state has a name and a list of named
 * transitions, each naming the state it leads to, and subclasses supply the begin, end and update
 * steps. Transitions are looked up by name using the list's first match, so AddTransition refusing
 * a name that is already present keeps lookups unambiguous.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SharedEngine.States
{
    [Serializable]
    public abstract class State
    {
        public string name;
        public bool isBroadCast;
        public List<Transition> transitions = new List<Transition>();
        public State(String _name)
        {
            name = _name;
        }
        public const int InvalidIndex = -1;
        public bool isActive;//activated
        public StateManager stateManager;
        public StateManager Manager
        {
            get
            {
                return stateManager;
            }
            set
            {
                stateManager = value;
            }
        }
        internal abstract void BeginState();
        internal abstract void EndState();
        internal abstract void UpdateState();

        /// <summary>
        /// Rebuilds the transition list from fresh Transition objects that carry only name and
        /// stateName, so the copy shares no Transition instance with the original. isEnable is left
        /// at whatever a new Transition starts with.
        /// </summary>
        public virtual void CopyState(State original)
        {
            name = original.name;
            isBroadCast = original.isBroadCast;
            transitions.Clear();
            foreach (var iter in original.transitions)
            {
                Transition trans = new Transition();
                trans.name = iter.name;
                trans.stateName = iter.stateName;
                transitions.Add(trans);
            }
        }
        /// <summary>
        /// If a transition with this name already exists, the call does nothing, even when
        /// stateName differs, so the first target given for a name is kept.
        /// </summary>
        public void AddTransition(string transitionName, string stateName)
        {
            if(null != transitions.Find(rhs => rhs.name == transitionName))
                return;
            Transition transition = new Transition();
            transition.name = transitionName;
            transition.stateName = stateName;
            transitions.Add(transition);
        }
        public void RemoveTransition(string transitionName)
        {
            Transition transition = transitions.Find(rhs => rhs.name == transitionName);

            if(null == transition)
                return;
            transitions.Remove(transition);
        }
        public Transition FindTransition(string transitionName)
        {
            return transitions.Find(rhs => rhs.name == transitionName);
        }
        public bool IsTransitionable(string transitionName)
        {
            if (null != FindTransition(transitionName))
                return true;
            return false;

        }
        public void SetEnableTransition(string transitionName, bool isEnable)
        {
            Transition transition = FindTransition(transitionName);
            transition.isEnable = isEnable;
        }
    }//Class End
}
