/*
 * Tweens a UIElement between a From and a To transform over m_playTime seconds, with the curve
 * turning elapsed time into a weight. Play resets the clocks and applies the enabled channels with
 * a weight of zero, except rotation, which runs its own clock. Update then advances the clock each
 * frame and reapplies position, rotation, rect, scale, alpha, color and child position for the
 * channels whose flags are set. In delta mode the offsets between From and To are added to the
 * current position step by step instead of setting it outright. IsDone tells the caller when
 * Update has no more work.
 */
using UnityEngine;
using SharedEngine.Timer;

namespace SharedEngine.UI
{
[System.Serializable]
public class UIAnimation
{
    public float m_playTime = 1.0f;
    public UIElement m_uiElement;
    public UITransform m_from;
    public UITransform m_to;
    public AnimationCurve m_curve = new AnimationCurve();
    public bool m_isUseCurrentAtPlay = false;
    public bool m_isUseDeltaPos = false;
    public bool m_isPosition;
    public bool m_isRotation;
    public bool m_isScale;
    public bool m_isAlpha;
    public bool m_isColor;
    public bool m_isRect;
    public bool m_isChildPos;

    /// <summary>
    /// Delta mode state: the full position offset and the part of it already applied.
    /// </summary>
    Vector3 m_deltaPos = Vector3.zero;
    Vector3 m_prevCurrent = Vector3.zero;

    Vector3 m_deltaChildPos = Vector3.zero;
    Vector3 m_childPrevCurrent = Vector3.zero;

    float m_currentTime = 0; 
    /// <summary>
    /// Curve value for the current time, shared by every channel except rotation.
    /// </summary>
    float m_weight = 0;
    
    Vector3 m_currentRotation = Vector3.zero;
    float m_rotationTime = 0;
    float m_rotationWeight = 0;	

    public AnimationCurve Curve
    {
        get
        {
            return m_curve;
        }
        
        set
        {
            m_curve = value;
        }
    }
    
    public float PlayTime
    {
        get
        {
            return m_playTime;
        }

        set
        {
            m_playTime = value;
        }
    }

    public UITransform From
    {
        get
        {
            // When no From is set, the element's current UITransform is stored and used.
            if (m_from == null) {
                m_from = m_uiElement.UITransform;
            }
            
            return m_from;
        }
    }
    
    public UITransform To
    {
        get
        {
            if (m_to == null) {
                m_to = m_uiElement.UITransform;
            }

            return m_to;
        }
    }

    public UIElement UIElement
    {
        get
        {
            return m_uiElement;
        }

        set
        {
            m_uiElement = value;
        }
    }

    public static void CopyAnimation(UIAnimation src, UIAnimation dest)
    {
        dest.m_playTime = src.m_playTime;
        // The curve object is shared with src, not copied.
        dest.m_curve = src.m_curve;
        
        // Values are read from src's fields directly but written through dest.From and dest.To, so
        // a missing dest transform falls back to dest's element.
        dest.From.position = src.m_from.position;
        dest.From.scale = src.m_from.scale;
        dest.From.rotationX = src.m_from.rotationX;
        dest.From.rotationY = src.m_from.rotationY;
        dest.From.rotationZ = src.m_from.rotationZ;
        dest.From.color = src.m_from.color;
        dest.From.childPosition = src.m_from.childPosition;
        dest.From.rect.CopyRect(src.m_from.rect);

        dest.To.position = src.m_to.position;
        dest.To.scale = src.m_to.scale;
        dest.To.rotationX = src.m_to.rotationX;
        dest.To.rotationY = src.m_to.rotationY;
        dest.To.rotationZ = src.m_to.rotationZ;
        dest.To.color = src.m_to.color;
        dest.To.childPosition = src.m_to.childPosition;
        dest.To.rect.CopyRect(src.m_to.rect);
    }

    public void Play()
    {
        if (m_isUseDeltaPos) {
            // Delta mode takes only the offset between To and From, and the element's current
            // position is the start.
            m_deltaPos = m_to.position - m_from.position;
            m_deltaChildPos = m_to.childPosition - m_from.childPosition;
        } else if (m_isUseCurrentAtPlay) {
            UITransform newFrom = m_from;
            // Start from the element's current transform, but keep the rotation angles of the
            // previous From.
            m_from = m_uiElement.UITransform;

            if (newFrom != null) {
                m_from.rotationX = newFrom.rotationX;
                m_from.rotationY = newFrom.rotationY;
                m_from.rotationZ = newFrom.rotationZ;
            }
        }

        // Reset delta progress so the next step moves from the start offset.
        m_prevCurrent = Vector3.zero;
        m_childPrevCurrent = Vector3.zero;
        
        m_currentTime = 0;
        m_weight = 0;
        m_rotationTime = 0;
        
        UpdatePosition();
        // Since UpdateRotation adds a frame's DeltaTime itself, rotation already runs one frame
        // ahead of the main clock after Play.
        UpdateRotation();
        UpdateRect();
        UpdateScale();
        UpdateAlpha();
        UpdateColor();
        UpdateChildPosition();
    }

    public void GatherCurrentInFrom()
    {
        UITransform newFrom = m_from;
        m_from = m_uiElement.UITransform;

        if (newFrom != null) {
            m_from.rotationX = newFrom.rotationX;
            m_from.rotationY = newFrom.rotationY;
            m_from.rotationZ = newFrom.rotationZ;
        }
    }

    public void GatherCurrentInTo()
    {
        UITransform newTo = m_to;
        m_to = m_uiElement.UITransform;
        
        if (newTo != null) {
            m_to.rotationX = newTo.rotationX;
            m_to.rotationY = newTo.rotationY;
            m_to.rotationZ = newTo.rotationZ;
        }
    }
    
    // 더이상 처리할 것이 없이 완전히 끝난상태.
    public bool IsDone()
    {
        // Loop and PingPong curves never report done, so Update keeps applying them.
        if (WrapMode.Loop == m_curve.postWrapMode) {
            return false;
        } else if (WrapMode.PingPong == m_curve.postWrapMode) {
            return false;
        }
        
        // Example: with m_playTime 2, the update that brings elapsed time to 2.0 or more is the
        // last one.
        if (m_currentTime >= m_playTime) {
            return true;
        }
        
        return false;
    }

	public void Update()
	{
        if (IsDone()) return;
        
        m_currentTime += CalsaNexTimer.DeltaTime;
		// Example: m_playTime 2 and elapsed 0.5 give ratio 0.25, so the weight is the curve's
		// value at 0.25; ratios past 1 follow the curve's wrap mode.
		float ratio = m_currentTime / m_playTime;
		m_weight = m_curve.Evaluate(ratio);

        UpdatePosition();
        UpdateRotation();
        UpdateRect();
        UpdateScale();
        UpdateAlpha();
        UpdateColor();
        UpdateChildPosition();
	}
    

    void UpdatePosition()
    {
        if (!m_isPosition) return;

        if (m_isUseDeltaPos) {
            Vector3 currentPos = Vector3.Lerp(Vector3.zero, m_deltaPos, m_weight);
            // Only the change since the previous step is applied. With an offset of 10 on x and
            // weights 0.3 then 0.5, the element moves 3 and then 2, so other moves made meanwhile
            // are kept.
            Vector3 delta = currentPos - m_prevCurrent;
            m_prevCurrent = currentPos;
            m_uiElement.MoveLocalPos(delta);
        } else {
            Vector3 currentPos = Vector3.Lerp(m_from.position, m_to.position, m_weight); 
            m_uiElement.SetLocalPos(currentPos);
        }
    }

    void UpdateScale()
    {
        if (!m_isScale) return;

        Vector3 currentScale = Vector3.Lerp(m_from.scale, m_to.scale, m_weight); 
        m_uiElement.transform.localScale = currentScale;
    }

    void UpdateRotation()
    {
        if (!m_isRotation) return;

        // Rotation keeps its own clock, which Play resets to zero along with the main clock.
        m_rotationTime += CalsaNexTimer.DeltaTime;
        float ratio = m_rotationTime / m_playTime;
        m_rotationWeight = m_curve.Evaluate(ratio);


        // Each axis is lerped as a plain angle, so 350 to 10 passes through 180 rather than the
        // short way through 0.
        m_currentRotation.x = Mathf.Lerp(m_from.rotationX, m_to.rotationX, m_rotationWeight);
        m_currentRotation.y = Mathf.Lerp(m_from.rotationY, m_to.rotationY, m_rotationWeight);
        m_currentRotation.z = Mathf.Lerp(m_from.rotationZ, m_to.rotationZ, m_rotationWeight);

        m_uiElement.transform.localRotation = Quaternion.Euler(m_currentRotation);
    }
    
    void UpdateRect()
    {
        if (!m_isRect) return;
        
        // Equal rects need no rect update or clip request.
        if (m_from.rect.IsEquals(m_to.rect)) return;
        
        UIRect rect = UIRect.Lerp(m_from.rect, m_to.rect, m_weight);
        m_uiElement.SetRect(rect);
        m_uiElement.RequestClip();
    }

    void UpdateAlpha()
    {
        if (!m_isAlpha) return;

        // Only the alpha of the two colors is blended here; UpdateColor blends the whole color.
        float alpha = Mathf.Lerp(m_from.color.a, m_to.color.a, m_weight);
        m_uiElement.SetAlpha(alpha);
    }

    void UpdateColor()
    {
        if (!m_isColor) return;

        Color color = Color.Lerp(m_from.color, m_to.color, m_weight);
        m_uiElement.SetColor(color, false);
    }

    void UpdateChildPosition()
    {
        if (!m_isChildPos) return;
        
        if (null == m_uiElement.ChildNode) return;
        
        if (m_isUseDeltaPos) {
            Vector3 currentPos = Vector3.Lerp(Vector3.zero, m_deltaChildPos, m_weight);
            Vector3 delta = currentPos - m_childPrevCurrent;
            m_childPrevCurrent = currentPos;
            m_uiElement.MoveChildLocalPos(delta);
        } else {
            Vector3 currentPos = Vector3.Lerp(m_from.childPosition, m_to.childPosition, m_weight); 
            m_uiElement.SetChildLocalPos(currentPos);
        }
    }
}
}
