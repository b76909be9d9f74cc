/*
 * Fades a renderer toward a target alpha and back, then restores its material and removes itself.
 * StartIn swaps in the given material, copies the old main texture onto it and enters In. Update
 * then lerps alpha from 1 to the target over lifeTime, switches to Out and lerps back up to 1. At
 * the end it puts the saved shared material back and destroys this component.
 */
using UnityEngine;

public class AutoTransparent : MonoBehaviour
{
    enum TransparentPhase
    {
        In,
        Out,
        Invalid,
    }


    /// <summary>
    /// Invalid means no fade has started yet, and Update does nothing in this phase.
    /// </summary>
    private TransparentPhase m_transparentPhase = TransparentPhase.Invalid;

    private Material m_oldMaterial;
    /// <summary>
    /// This is the alpha that In ends at and Out starts from; m_targetTransparent is reset to 1 for
    /// Out.
    /// </summary>
    private float    m_originalTargetTransparent;
    private float    m_targetTransparent;

    private float    m_lifeTime;
    private float    m_elapsedTime;

    public void StartIn( float lifeTime , float targetTranparent , Material tranparentMaterial )
    {
        m_originalTargetTransparent = targetTranparent;

        switch( m_transparentPhase )
        {
        case TransparentPhase.Out:
            {
                m_targetTransparent = targetTranparent;
                // Setting elapsed to lifeTime makes the next Update finish In at once at the
                // target alpha, then start the fade back from zero.
                m_elapsedTime = m_lifeTime;
                m_transparentPhase = TransparentPhase.In;
            }
            return;

        case TransparentPhase.In:
            {
                return;
            }

        case TransparentPhase.Invalid:
        default:
            {
                m_lifeTime = lifeTime;
                m_elapsedTime = 0f;

                m_targetTransparent = targetTranparent;

                m_oldMaterial = renderer.sharedMaterial;

                renderer.material = tranparentMaterial;
                renderer.material.mainTexture = m_oldMaterial.mainTexture;

                m_transparentPhase = TransparentPhase.In;
            }
            break;
        }
    }

    public void Update()
    {
        m_elapsedTime += Time.deltaTime;
        m_elapsedTime = Mathf.Min(m_elapsedTime , m_lifeTime);


        switch( m_transparentPhase )
        {
        case TransparentPhase.In:
            {
                // With lifeTime 2 and target 0.3, one second in gives Lerp(1, 0.3, 0.5) = 0.65.
                float alpha = Mathf.Lerp(1f , m_targetTransparent , m_elapsedTime / m_lifeTime);

                Color color = renderer.material.color;
                color.a = alpha;

                renderer.material.color = color;

                if( m_elapsedTime >= m_lifeTime )
                {
                    m_elapsedTime = 0f;

                    m_targetTransparent = 1f;

                    m_transparentPhase  = TransparentPhase.Out;

                    return;
                }
            }
            break;

        case TransparentPhase.Out:
            {
                float alpha = Mathf.Lerp(m_originalTargetTransparent , m_targetTransparent , m_elapsedTime / m_lifeTime);

                Color color = renderer.material.color;
                color.a = alpha;

                renderer.material.color = color;

                if( m_elapsedTime >= m_lifeTime )
                {
                    renderer.sharedMaterial = m_oldMaterial;

                    Destroy(this);
                }
            }
            break;

        default: return;

        }
    } 
}
