using System;
using System.Collections.Generic;
using SharedEngine.States;
using SharedEngine.Command;

namespace SharedEngine.Game
{
    ///@brief AIScript '상태'를 관리하는 객체
    ///@details
    ///AIState는 '상태'객체이며 이를 관리하는 컨트롤러 클래스는 AIStateController 입니다
    ///@n 이 클래스는 다른 상태 패턴 구현 예시인 LState\<T\> (PlayState, EffectState 를 물려받아 구현한 상태) 및
    ///LStateT(Level, Character 등이 물려받아 구현하는 상태)와 다른점은 다음과 같습니다
    ///@n - State이므로 당연히 Enter Exit Update가 존재하며 콜백 받는 시점또한 동일합니다
    ///@n - AIState는 AIScript 객체를 보유하여 각 구현된 AI에 대한 구현부름 가집니다
    ///@n - Character 컨트롤러가 보유하고 있는 AIStateController에서 AI 전환코드 생성시 AIStateController에서 CurrentState에 머물러 있던 AIState에 Exit이 발생하지 않습니다 ~
    ///@n ~AIState내부의 로직을 수행하는 AIScript에서 alive라는 bool 값을 통하여 AI의 전환/종료 등을 명시하도록 하였습니다
    [Serializable]
    public sealed class AIState : State
    {
        public AIState( string name ) : base( name )
        {
        }
        public IAIScript aiScript;

        /// Action State에서 Notify 발생시 OnNotifyFromActionState를 호출하여 AIScript로 콜백을 전달합니다
        internal void NotifyFromActionState( ObserveStateInfo observedStateInfo )
        {
            // Only the End phase of an observed action state is forwarded to the AI script.
            if( StatePhase.End != observedStateInfo.phase )
                return;

            aiScript.OnNotifyFromActionState( observedStateInfo.stateName );
        }

        public static AIScriptCreator CreateAIScript;
        public void ExpandState( string agentTypeName )
        {
            // Without a registered creator, aiScript stays unset and BeginState will throw when it
            // uses it.
            if( null == CreateAIScript )
                return;

            // AI 스크립트 정보 초기화
            aiScript = CreateAIScript( agentTypeName, this.name );
        }

        internal override void BeginState()
        {
            aiScript.BeginAI();

            // The enumerable is created once and reused; each begin or reset restarts it with a
            // fresh enumerator.
            if( null == m_enumerable )
                m_enumerable = aiScript.UpdateAI();

            m_coroutine = m_enumerable.GetEnumerator();
        }

        internal override void EndState()
        {
            m_phase = null;
            m_coroutine = null;

            aiScript.EndAI();
        }

        private SharedEngine.Command.CoroutinePhase m_phase;
        private System.Collections.Generic.IEnumerable<SharedEngine.Command.CoroutinePhase> m_enumerable;
        private System.Collections.Generic.IEnumerator<SharedEngine.Command.CoroutinePhase> m_coroutine;
        internal override void UpdateState()
        {
            float elapsedTime = UnityEngine.Time.deltaTime;

            // While suspended, the coroutine does not advance. The script may switch transitions
            // each frame, otherwise a positive suspendTime counts down.
            if( null != m_phase && CoroutineState.Suspend == m_phase.coroutineState )
            {
                string transition;
                if( true == aiScript.ChangeTransitionWhenSuspend( out transition ) )
                {
                    Shared.UnityDebug.Log.Error( 0 != transition.Length, "(AIScript.Update) ChangeTransitionWhenSuspend의 Transition 이름 정확하지 않습니다." );
                    Manager.SetTransition( transition );
                    return;
                }

                // A suspendTime of zero or less never counts down, so the state stays suspended
                // until Resume is called externally.
                if( 0 < m_phase.suspendTime )
                {
                    m_phase.suspendTime -= elapsedTime;

                    // Example: a suspendTime of 0.05 with a 0.033 s frame leaves 0.017, then
                    // -0.016 on the next frame, which resumes the state and resets the time to 0.
                    if( 0 >= m_phase.suspendTime )
                    {
                        Resume();

                        m_phase.suspendTime = 0;
                    }
                }

                return;
            }

            if( null != m_coroutine )
            {
                // Advances one step per frame; each yielded phase replaces m_phase.
                if( true == m_coroutine.MoveNext() )
                    m_phase = m_coroutine.Current;
                else
                    m_coroutine = null;

                return;
            }

            // When the coroutine finishes, it is restarted on the next frame, so the AI loop
            // repeats until the state ends.
            m_coroutine = m_enumerable.GetEnumerator();

            // 반복
        }

        /// <summary>
        /// Calls BeginAI again and restarts the coroutine, but leaves the current m_phase in place.
        /// </summary>
        public void Reset()
        {
            BeginState();
        }

        public void Resume()
        {
            if( null == m_phase )
                return;

            m_phase.coroutineState = CoroutineState.Resume;
        }
    }

}
