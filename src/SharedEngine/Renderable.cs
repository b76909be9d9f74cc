using UnityEngine;

namespace SharedEngine
{
    // 렌더링 옵션
    // _low : Low 옵션에서 쓰는 텍스처
    // _medium : Medium 옵션에서 쓰는 텍스처
    // (postfix 아무것도 없음) : High 옵션에서 쓰는 텍스처
    public abstract class Renderable : MonoBehaviour
    {
        // top priority option
        // enum이 늘어날 수록 더 낮은 우선순위
        public RenderableOption m_renderableOption = RenderableOption.All;

        protected bool m_isRenderable = true;
        protected Material m_defaultMaterial;

        public const string postfix_low = "_low";
        public const string postfix_medium = "_medium";
        public const string postfix_high = "";

        public abstract void ApplyGraphicOption();
        public abstract void OnPostAwake();

        public void Awake()
        {
            // The shared material's shader is re-resolved by name at Awake, which affects every
            // renderer that shares this material.
            renderer.sharedMaterial.shader = Shader.Find( renderer.sharedMaterial.shader.name );

            // The option is read as a bit mask. Unless the option is Always, the object is marked
            // not renderable when none of its bits match the current graphic option.
            if( RenderableOption.Always != m_renderableOption &&
                0 == ( (byte)Config.GraphicOption & (byte)m_renderableOption )
            )
            {
                m_isRenderable = false;
            }

            // Subclasses run after the renderable flag is decided, and ApplyGraphicOption runs
            // later in Start.
            OnPostAwake();
        }

        public void Start()
        {
            ApplyGraphicOption();
        }
    }
}
