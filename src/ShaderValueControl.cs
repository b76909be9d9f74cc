/*
 * Tweens one float or color property on its owner's renderer material along an iTween easing
 * curve. Init must run before Play: it caches the material, reads the starting value and picks the
 * setter delegate. Each Update that is running and not paused writes the eased value for the
 * current weight, then advances the weight from elapsed time. When the weight reaches its end,
 * Complete either stops the run or restarts it by loop type, and ping-pong flips direction.
 */
using UnityEngine;
using SharedEngine.iTween;

[System.Serializable]
public class ShaderValueControl
{
    delegate void ValueUpdate();

    public string        m_propertyName;
    public ValueType     m_valueType;

    public EaseType      m_easeType;
    public LoopType      m_loopType;

    public float         m_targetFloat;
    public Color         m_targetColor;

    public float         m_lifeTime;

    private GameObject         m_owner;
    private ValueUpdate        m_valueUpdate;
    private EasingFunction     m_ease;
    private Material           m_ownerMaterial;

    private float              m_originFloat;
    private float              m_currentFloat;
    private float              m_weight;
    private float              m_elapsedTime;
    private bool               m_isReverse;

    private bool               m_isRunning;
    public  bool IsRunning{ get{ return m_isRunning; } }

    private bool               m_isPause;

    private Color              m_originColor = Color.white;
    private Color              m_currentColor= Color.white;

    public ShaderValueControl(){ }

    /// <summary>
    /// targetValue is unboxed to float or Color according to valueType, so a boxed value of any
    /// other type, such as a double, throws InvalidCastException.
    /// </summary>
    public ShaderValueControl(string propertyName , float time , EaseType easeType , LoopType loopType , ValueType valueType , object targetValue)
    {
        m_lifeTime = time;
        m_propertyName = propertyName;
        m_valueType = valueType;
        m_easeType = easeType;
        m_loopType = loopType;

        if (ValueType.FloatType == valueType)
        {
            m_targetFloat = (float)targetValue;
        }
        else if (ValueType.ColorType == valueType)
        {
            m_targetColor = (Color)targetValue;
        }
    }

    public void Init(GameObject owner)
    {
        m_isRunning = false;

        m_owner = owner;
        m_ease = iTweenEase.GetEasingFunction(m_easeType);
        
        // The material is fetched only on the first Init. Later Init calls with another owner
        // still write to that first material, though they re-read its origin value.
        if( m_ownerMaterial == null )
        {
            m_ownerMaterial = m_owner.renderer.material;
        }

        if (ValueType.FloatType == m_valueType)
        {
            m_originFloat = m_ownerMaterial.GetFloat(m_propertyName);
            m_valueUpdate = UpdateFloatValue;
        }
        else if (ValueType.ColorType == m_valueType)
        {
            m_originColor = m_ownerMaterial.GetColor(m_propertyName);
            m_valueUpdate = UpdateColorValue;
        }
    }

    public void Play()
    {
        m_isRunning = true;
    }

    /// <summary>
    /// Stop keeps elapsed time, weight and direction, so Play continues the run instead of
    /// restarting it.
    /// </summary>
    public void Stop()
    {
        m_isRunning = false;
    }

    public void Resume()
    {
        m_isPause = false;
    }

    public void Pause()
    {
        m_isPause = true;
    }

    public void Update()
    {
        if (!m_isRunning)
            return;

        if (m_isPause)
            return;

        // A forward run continues while weight is below 1 and a reverse run while it is above 0;
        // reaching the end calls Complete instead of writing again.
        if ((!m_isReverse && m_weight < 1f) || (m_isReverse && m_weight > 0f))
        {
            UpdateValue();
            UpdateWeight();
        }
        else
            this.Complete();
    }

    private void UpdateValue()
    {
        if (ValueType.FloatType == m_valueType)
        {
            m_currentFloat = m_ease(m_originFloat, m_targetFloat, m_weight);
        }
        else if (ValueType.ColorType == m_valueType)
        {
            m_currentColor.r = m_ease(m_originColor.r, m_targetColor.r, m_weight);
            m_currentColor.g = m_ease(m_originColor.g, m_targetColor.g, m_weight);
            m_currentColor.b = m_ease(m_originColor.b, m_targetColor.b, m_weight);
            m_currentColor.a = m_ease(m_originColor.a, m_targetColor.a, m_weight);
        }

        m_valueUpdate();
    }

    private void UpdateWeight()
    {
        m_elapsedTime += Time.deltaTime;
        // With lifeTime 2 and 0.5 s elapsed, weight is 0.25 forward or 0.75 in reverse. Clamping
        // keeps the last frame's overshoot inside 0..1.
        m_weight = (!m_isReverse) ? (m_elapsedTime / m_lifeTime) : (1.0f - m_elapsedTime / m_lifeTime);

        m_weight = Mathf.Clamp(m_weight, 0f, 1f);
    } 

    private void Complete()
    {
        if (LoopType.none == m_loopType)
        {
            m_isRunning = false;
        }
        else 
        {
            Loop();
        }
    }

    private void Loop()
    {
        if (m_loopType == LoopType.loop)
        {
            m_elapsedTime = 0f;
            m_weight      = 0f;
        }
        else if (m_loopType == LoopType.pingPong)
        {
            m_elapsedTime = 0f;
            // Flipping direction and setting weight to the new starting end makes the next pass
            // ease back from target to origin.
            m_isReverse   = !m_isReverse;
            
            m_weight      = m_isReverse ? 1f : 0f;
        }
    }

    private void UpdateFloatValue()
    {
        m_ownerMaterial.SetFloat(m_propertyName, m_currentFloat);
    }

    private void UpdateColorValue()
    {
        m_ownerMaterial.SetColor(m_propertyName, m_currentColor);
    }
}
