/*
 * Plays every Animation found under this object as one effect and stops them after a lifetime.
 * Update counts time since Play and calls Stop, which also runs Restore, once m_lifeTime is
 * reached. A lifetime of 0 never stops on its own.
 */
using UnityEngine;

namespace SharedEngine.Game
{
    [AddComponentMenu("Effect/MeshFX")]
    public sealed class MeshFX : Effect
    {
        #region Interfaces - Effect

        protected override void OnPreAwake()
        {
            // Animations are collected only here, so ones added to children later are not
            // included.
            m_animations = gameObject.GetComponentsInChildren<Animation>();
        }

        protected override void OnPostAwake()
        {
        }

		public override void Play()
        {
            m_startTime = 0.0f;

            foreach (Animation anim in m_animations)
            {
                anim.Play(UnityEngine.PlayMode.StopAll);
            }
        }

        public override void Stop()
        {
            foreach( Animation anim in m_animations )
            {
                anim.Stop();
            }
            
            Restore();
        }

        public override void Pause()
        {
        }

        public override void Resume()
        {
        }

        public void Update()
        {        
            m_startTime += Time.deltaTime;

            if (0f != m_lifeTime && m_lifeTime <= m_startTime)
            {
                Stop();
            }
        }

        #endregion Interfaces - Effect

        #region Private

        private Animation[] m_animations;

        #endregion Private
    }
}
