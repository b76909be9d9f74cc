/*
 * Holds an animation curve, a start color, an end color and a lifetime for a material color
 * effect. Public fields let the editor set them, and matching properties expose them to code. The
 * class itself runs no logic.
 */
using SharedEngine.Game;
using UnityEngine;

namespace SharedEngine.Game
{
    /// <summary>
    /// Lists the component under Effect in the editor's Add Component menu.
    /// </summary>
    [AddComponentMenu("Effect/MaterialColorChanger")]
    public sealed class MaterialColorChanger : MonoBehaviour
    {
        public AnimationCurve m_animationCurve;
        public Color m_from;
        public Color m_to;
        public float m_lifeTime;

        public AnimationCurve AnimationCurve
        {
            get { return m_animationCurve; }
            set { m_animationCurve = value; }
        }

        public Color From
        {
            get { return m_from; }
            set { m_from = value; }
        }

        public Color To
        {
            get { return m_to; }
            set { m_to = value; }
        }

        public float LifeTime
        {
            get { return m_lifeTime; }
            set { m_lifeTime = value; }
        }
    }
}
