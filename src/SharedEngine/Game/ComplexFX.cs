/*
 * Drives an Effect made of one particle system and the Animation components found under its
 * object, starting and stopping them together. It stops itself once its lifetime has passed.
 */
using UnityEngine;
using System.Collections.Generic;


namespace SharedEngine.Game
{
    /// <summary>
    /// 파티클 애니메이션, 파티클 이펙트를 제어하는 컴포넌트
    /// </summary>
    [AddComponentMenu("Effect/ComplexFX")]
    public sealed class ComplexFX : Effect
    {
        private ParticleSystem        m_particleSystem;
        private List<Animation>       m_animations  = new List<Animation>();

        public override void Stop()
        {            
            m_particleSystem.Stop(true);
            m_animations.ForEach(rhs => rhs.Stop());

            Restore();
        }

        public override void Play()
        {   
            // The start time is taken from the current level time, so ElapsedTime counts from this call.
            m_startTime = Time.timeSinceLevelLoad;
            m_particleSystem.Play(true);
            m_animations.ForEach(rhs => rhs.Play(UnityEngine.PlayMode.StopAll));
        }

        public override void Pause()
        {
        }

        public override void Resume()
        {
        }

        protected override void OnPreAwake()
        {
            m_particleSystem = gameObject.GetComponentInChildren<ParticleSystem>();
            // Both searches also include this object itself. Only the first particle system found
            // is kept, while every animation is collected.
            m_animations.AddRange(gameObject.GetComponentsInChildren<Animation>());
        }

        protected override void OnPostAwake()
        {
        }

        public void Update()
        {
            // A lifetime of 0 means no automatic stop. With m_lifeTime 2 and Play at level time
            // 10, Update calls Stop once the level time reaches 12.
            if (0.0f != m_lifeTime && m_lifeTime <= ElapsedTime)
            {
                Stop();
            }
        }
    }
}
