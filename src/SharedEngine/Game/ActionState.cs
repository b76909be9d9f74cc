using System;
using SharedEngine.States;
using UnityEngine;

namespace SharedEngine.Game
{
    ///@brief 캐릭터의 행동(Idle, Attack, Skill...) '상태'객체
    ///@details
    ///ActionState는 ActionStateManager가 관리하며, 상태별 동작은 ActionScript가 구현합니다.
    ///@n 상태가 시작되면 ActionScript의 AnimationNames를 차례로 재생하고, 한 애니메이션이 끝날 때마다 OnDoneAnimation을 호출합니다.
    [Serializable]
    public sealed class ActionState : State
    {
        public static ActionScriptCreator CreateActionScript;

        internal IActionScript m_actionScript;
        internal AnimationController m_animationController;

        private string[] m_animationNames;
        private int m_animationIndex;
        private AnimationState m_animationState;

        /// <summary>
        /// Time each animation of this state should take; zero keeps the clip's own length.
        /// </summary>
        private float m_animationLength;
        private float m_playingLength;
        private float m_elapsedTime;
        private float m_pauseTime;

        public ActionState( string name ) : base( name )
        {
        }

        /// <summary>
        /// Sets how long each animation of this state takes, for example the attack speed; the
        /// clips are played faster or slower to fit. It also applies to the animation playing now.
        /// </summary>
        public float AnimationLength
        {
            set
            {
                m_animationLength = value;
                ApplyAnimationLength();
            }
        }

        public void ExpandState( string agentTypeName )
        {
            // Without a registered creator the state has no script and does nothing but play.
            if( null == CreateActionScript )
                return;

            m_actionScript = CreateActionScript( agentTypeName, this.name );
        }

        /// <summary>
        /// True once every animation of the state has played to its end, and at once for a state
        /// without animations.
        /// </summary>
        public bool IsDoneAnimation()
        {
            if( null == m_animationNames )
                return true;

            return m_animationIndex >= m_animationNames.Length;
        }

        /// <summary>
        /// Plays the animations again from the first one.
        /// </summary>
        public void ResetAnimation()
        {
            m_animationIndex = 0;
            m_pauseTime = 0f;
            PlayAnimation();
        }

        /// <summary>
        /// Freezes the animation and its progress for pauseTime seconds. A pause already running is
        /// not extended, as in AnimationController.Pause.
        /// </summary>
        public void PauseAnimation( float pauseTime )
        {
            if( 0f < m_pauseTime )
                return;

            m_pauseTime = pauseTime;
            if( null != m_animationController )
                m_animationController.Pause( pauseTime );
        }

        public void ResumeAnimation()
        {
            m_pauseTime = 0f;
            if( null != m_animationController )
                m_animationController.Resume();
        }

        /// <summary>
        /// The script begins first, because the animation names can depend on what it sets up
        /// (for example the skill being cast).
        /// </summary>
        internal override void BeginState()
        {
            if( null != m_actionScript )
            {
                m_actionScript.OnBegin();
                m_animationNames = m_actionScript.AnimationNames;
            }
            else
            {
                m_animationNames = null;
            }

            ResetAnimation();
        }

        internal override void EndState()
        {
            if( null != m_actionScript )
                m_actionScript.OnEnd();

            m_animationState = null;
            m_pauseTime = 0f;
        }

        /// <summary>
        /// Animation progress is updated before the script, so the script sees an animation that
        /// ended this frame. The script may change state from OnDoneAnimation; the rest of the
        /// frame is then skipped.
        /// </summary>
        internal override void UpdateState()
        {
            if( 0f < m_pauseTime )
            {
                m_pauseTime -= Time.deltaTime;
                if( 0f < m_pauseTime )
                    return;

                m_pauseTime = 0f;
            }

            if( false == IsDoneAnimation() )
            {
                m_elapsedTime += Time.deltaTime;
                if( m_elapsedTime >= m_playingLength )
                {
                    int doneIndex = m_animationIndex;
                    ++m_animationIndex;

                    if( null != m_actionScript )
                        m_actionScript.OnDoneAnimation( doneIndex );

                    if( this != Manager.CurrentState )
                        return;

                    // OnDoneAnimation may have restarted the animations itself.
                    if( doneIndex + 1 == m_animationIndex )
                        PlayAnimation();
                }
            }

            if( null != m_actionScript )
                m_actionScript.OnUpdate();
        }

        private void PlayAnimation()
        {
            m_elapsedTime = 0f;
            m_playingLength = 0f;
            m_animationState = null;

            if( IsDoneAnimation() || null == m_animationController )
                return;

            m_animationController.Play( m_animationNames[ m_animationIndex ] );
            m_animationState = m_animationController.CurrentAnimationState;
            ApplyAnimationLength();
        }

        /// <summary>
        /// Does nothing until this state plays an animation, so a length set from OnBegin is
        /// applied when the first animation starts.
        /// </summary>
        private void ApplyAnimationLength()
        {
            if( null == m_animationState )
                return;

            // Example: a 1.2 second clip with an animation length of 0.6 plays at speed 2.
            if( 0f < m_animationLength && 0f < m_animationState.length )
            {
                m_animationState.speed = m_animationState.length / m_animationLength;
                m_playingLength = m_animationLength;
            }
            else
            {
                m_animationState.speed = 1f;
                m_playingLength = m_animationState.length;
            }
        }
    }
}
