/*
 * Asset holding balance settings: a maximum level and ratio, a curve from (0,0) to (1,1), and
 * level and weight lists.
 */
using UnityEngine;
using System.Collections.Generic;

namespace SharedEngine.UI
{
    public class BalanceCurve : ScriptableObject
    {
        public int m_maxLv = 50;
        public float m_maxRatio = 2.0f;
        public AnimationCurve m_balanceCurve = AnimationCurve.EaseInOut(0.0f, 0.0f, 1.0f, 1.0f);

        public List<int> m_levels = new List<int>();
        public List<float> m_weights = new List<float>();
    }
}
