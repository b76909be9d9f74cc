/*
 * Singleton that measures real time between Update calls, so DeltaTime is unaffected by
 * Time.timeScale. The first delta runs from construction, and DeltaTime reads 0 until Update first
 * runs.
 */
using Shared.Helper;
using UnityEngine;

namespace SharedEngine.Timer
{
    public sealed class CalsaNexTimer : SingleTon<CalsaNexTimer>
    {
        private float m_prevRealTime;
        private float m_deltaTime;

        public static float DeltaTime { get { return Instance.m_deltaTime; } }

        private CalsaNexTimer()
        {
            m_prevRealTime = Time.realtimeSinceStartup;
        }

        public void Update()
        {
            m_deltaTime = Time.realtimeSinceStartup - m_prevRealTime;
            m_prevRealTime = Time.realtimeSinceStartup;
        }
    }	
}
