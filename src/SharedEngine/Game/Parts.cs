/*
 * Component for a pooled body part that attaches to a SlotType layer, with an optional sub-slot.
 * OnUse activates it and plays each key in m_defaultEffectList as an effect under its own
 * transform. OnRestore returns those effects. Outside play mode it then destroys the object.
 * Otherwise it deactivates the object and parks it under ResourceNode with its local pose
 * unchanged. Fading and outlining go through AlphaBlender and Outliner components that are added
 * on first use, and both receive the shader captured in Awake.
 */
using System.Collections.Generic;
using UnityEngine;
using SharedEngine.Tables;

namespace SharedEngine.Game
{
    [AddComponentMenu("CalsaNex/Bone/Parts")]
    public sealed class Parts : CachedResource
    {
        public SlotType m_slotToAttach; // Layer(몸, 옷, 머리, 악세사리, 이펙트)
        public SlotType m_subSlotToAttach = SlotType.Invalid; // Layer의 확장
        public List<string> m_defaultEffectList = new List<string>();

        /// <summary>
        /// Effects started by OnUse; OnRestore restores and clears them, so each use starts with a
        /// fresh set.
        /// </summary>
        private List<Effect> m_defaultEffects = new List<Effect>();

        private AlphaBlender m_alphaBlender;
        private Outliner m_outliner;

        /// <summary>
        /// The shader of the renderer's shared material at Awake, passed to AlphaBlender and
        /// Outliner on every fade or outline call.
        /// </summary>
        private UnityEngine.Shader m_originShader;

        #region UnityMessage

        public void Awake()
        {
            m_originShader = renderer.sharedMaterial.shader;
        }

        #endregion

        #region CachedResource

        internal override void OnInitialize(params object[] parameters)
        {
            //void
        }

        protected override void OnUse()
        {
            gameObject.SetActive(true);

            foreach (string effectKey in m_defaultEffectList)
            {
                // One Effect per key, each played under this part's transform so it follows the
                // part.
                Effect effect = EffectPlayer.Play(effectKey, transform);
                m_defaultEffects.Add(effect);
            }
        }

        protected override void OnRestore()
        {
            // Effects are restored before the part is destroyed or deactivated.
            m_defaultEffects.ForEach(rhs => rhs.Restore());
            m_defaultEffects.Clear();
            
            // In the editor outside play mode the part is destroyed at once rather than pooled,
            // and the return skips the reparenting below.
            if (false == Application.isPlaying)
            {
                GameObject.DestroyImmediate(gameObject);
                return;
            }

            // Setting transform.parent keeps the world position, which changes the local values;
            // they are saved here and written back after the reparent so the next use starts from
            // the same local pose.
            Vector3 localPosition = transform.localPosition;
            Quaternion localRotation = transform.localRotation;
            Vector3 localScale = transform.localScale;

            gameObject.SetActive(false);
            gameObject.transform.parent = ResourceNode;


            transform.localPosition = localPosition;
            transform.localRotation = localRotation;
            transform.localScale = localScale;
        }

        #endregion

        public AlphaBlender AlphaBlender
        {
            get
            {
                // The component is added on first access, so a part that never fades carries no
                // AlphaBlender.
                if (null == m_alphaBlender)
                    m_alphaBlender = gameObject.AddComponent<AlphaBlender>();
                
                return m_alphaBlender;
            }
        }

        public Outliner Outliner
        {
            get
            {
                if (null == m_outliner)
                    m_outliner = gameObject.AddComponent<Outliner>();

                return m_outliner;
            }
        }

        /// <summary>
        /// Blends alpha from 0 (transparent) to 1 (opaque) over blendingTime, default 4.0.
        /// </summary>
        public void FadeIn(float blendingTime = 4.0f)
        {
            AlphaBlender.From = 0.0f;
            AlphaBlender.To = 1.0f;
            AlphaBlender.StartBlending(blendingTime, m_originShader);
        }

        public void FadeOut(float blendingTime = 4.0f)
        {
            AlphaBlender.From = 1.0f;
            AlphaBlender.To = 0.0f;
            AlphaBlender.StartBlending(blendingTime, m_originShader);
        }

        public void ResetFade()
        {
            // Going through the property, this adds an AlphaBlender if none exists yet.
            AlphaBlender.ResetBlending();
        }

        public void SetOutline(bool isAnim, UnityEngine.WrapMode wrapMode, UnityEngine.Color from, UnityEngine.Color to)
        {
            Outliner.Apply(isAnim, wrapMode, from, to, m_originShader);
        }

        public void ResetOutline()
        {
            // Like ResetFade, this creates an Outliner if none exists yet.
            Outliner.Restore();
        }
    }
}
