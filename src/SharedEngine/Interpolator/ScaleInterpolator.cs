/*
 * Scales this object's transform from m_fromScale to m_toScale after waiting about m_delayTime
 * seconds, using m_scaleCurve sampled at elapsed time divided by m_playTime as the blend weight.
 */
using UnityEngine;
using SharedEngine;

namespace SharedEngine.Interpolator
{
    [AddComponentMenu("CalsaNex/Interpolator/Scale")]
    public sealed class ScaleInterpolator : MonoBehaviour
    {
        public Vector3 m_fromScale = Vector3.one;
        public Vector3 m_toScale = Vector3.one;
        public AnimationCurve m_scaleCurve;
        public float m_playTime = 1.0f;
        public float m_delayTime;

        private float m_startTime;
        private float m_currentTime;

        public Vector3 From { set { m_fromScale = value; } }
        public Vector3 To { set { m_toScale = value; } }
        public AnimationCurve ScaleCurve { set { m_scaleCurve = value; } }
        public float PlayTime { set { m_playTime = value; } }
        public void Update()
        {
            // The delay counter only grows while it is at or below m_delayTime, so even with a
            // zero delay the first frame is spent waiting.
            if( m_startTime <= m_delayTime )
            {
                m_startTime += Time.deltaTime;
                return;
            }

            m_currentTime += Time.deltaTime;

            var weight = m_scaleCurve.Evaluate( m_currentTime / m_playTime );
            var scale = Vector3.Lerp( m_fromScale, m_toScale, weight );
            this.transform.localScale = scale;
            // The component disables itself only when the curve's post-wrap mode is Once and the
            // sampled weight is exactly 1.0.
            if( WrapMode.Once == m_scaleCurve.postWrapMode && 1.0f == weight )
            {
                this.enabled = false;
            }
        }
    }
}
