/*
 * Drives a ParticleSystem through the Effect lifecycle. Play starts emission and, for a
 * non-looping system, sets m_lifeTime to the system's duration. Update calls Stop once ElapsedTime
 * reaches that lifetime. Stop halts emission and reserves the stop, and Update then calls Restore
 * as soon as no particle is alive or one second has passed. OnPreAwake must run before any of
 * these, because it fetches the ParticleSystem.
 */
using UnityEngine;

namespace SharedEngine.Game
{
	[AddComponentMenu("Effect/ParticleFX")]
	public sealed class ParticleFX : Effect
	{	
		private ParticleSystem m_particleSystem;
        private bool m_isReserveToStop;
        private float m_minLeftTime;

        public override void Stop()
        {
            transform.parent = null;

            // Re-enables the component so Update keeps running the countdown, even if Pause had
            // disabled it.
            enabled = true;

            m_isReserveToStop = true;

            m_particleSystem.Stop(true);

            // 1초 보장 시간
            m_minLeftTime = 1.0f;
        }

		public override void Play()
		{
            enabled = true;

            m_isReserveToStop = false;

			m_particleSystem.Play(true);

            // loop 설정이 아닌경우 lifeTime을 duration으로 설정한다.
            if (false == m_particleSystem.loop)
            {
                m_lifeTime = m_particleSystem.duration;
            }
        }

		public override void Pause()
		{
			m_particleSystem.Pause(true);
			
			enabled = false;
		}
		
		public override void Resume()
		{
			m_particleSystem.Play(true);
			
			enabled = true;
		}

        protected override void OnPreAwake()
        {
            m_particleSystem = gameObject.GetComponent<ParticleSystem>();
        }

        protected override void OnPostAwake()
        {

        }
		
		public void Update()
		{
            if (m_isReserveToStop) 
            { 
                m_minLeftTime -= Time.deltaTime;

                if (!m_particleSystem.IsAlive(true) || 0.0f >= m_minLeftTime) 
                {
                    Restore();
                    return;
                }
            }
            else if (0.0f != m_lifeTime && m_lifeTime <= ElapsedTime) 
            {
                Stop();
                return;
            }
        }
	}

}
