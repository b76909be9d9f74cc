using System.Collections.Generic;

namespace SharedEngine.States
{
/// <summary>
/// Transitions requested while a state switch is still running; StateManager applies them in
/// order, one per Update.
/// </summary>
public class TransitionReserver
{
    private List<Transition> m_transitions = new List<Transition>();

    public List<Transition> Transitions
    {
        get { return m_transitions; }
    }
}
}
