/*
 * Swaps a renderer's material to an outline shader and colors it, either at once or animated over
 * m_loopTime seconds, and Restore swaps back to the shader Apply stored. Awake disables the
 * component, so Update runs only after Apply is called with isAnim set.
 */
using UnityEngine;

public class Outliner : MonoBehaviour 
{
	private const string OutlineShader = "CalsaNex/Outline";

	private float m_elapseTime = 0f;
	private float m_loopTime = 3f;
	private Color m_fromColor = Color.cyan;
	private Color m_toColor = Color.black;
	private Color m_mainColor = new Color(1.0f, 0.5f, 0.5f);
	private AnimationCurve m_animationCurve = AnimationCurve.EaseInOut(0f, 0f, 1f, 1f);
	private Shader m_originShader = null;
	private Shader m_outlineShader = null;
	
	public void Awake()
	{
		m_outlineShader = Shader.Find(OutlineShader);
		m_animationCurve.postWrapMode = WrapMode.PingPong;
		enabled = false;
	}

	public void Apply(bool isAnim, WrapMode wrapMode, Color from, Color to, Shader originShader)
	{
		m_originShader = originShader;
		m_elapseTime = 0f;
		// Past m_loopTime seconds, the curve follows the caller's wrap mode, which replaces the
		// PingPong set in Awake.
		m_animationCurve.postWrapMode = wrapMode;
		enabled = isAnim;
		m_fromColor = from;
		m_toColor = to;
		GetComponent<Renderer>().material.shader = m_outlineShader;
		GetComponent<Renderer>().material.SetFloat("_Outline", 0.001f);
		GetComponent<Renderer>().material.SetColor("_Color", Color.white);
		
		if(false == isAnim)
		{
			UpdateColor(Color.white, to);
			return;
		}
		
		UpdateColor(Color.white, from);
	}
	
	public void Restore()
	{
		GetComponent<Renderer>().material.shader = m_originShader;
		enabled = false;
	}
	
	public void Update() 
	{
		m_elapseTime += Time.deltaTime;
		float lerp = m_elapseTime / m_loopTime;
		// The zero-tangent ease is symmetric. At 1.5 s of 3, lerp 0.5 gives 0.5, so the outline
		// goes from cyan halfway to black, (0, 0.5, 0.5), and the body is (1, 0.75, 0.75).
		float value = m_animationCurve.Evaluate(lerp);
		Color outlineColor = Color.Lerp(m_fromColor, m_toColor, value);
		Color mainColor = Color.Lerp(Color.white, m_mainColor, value);
		UpdateColor(mainColor, outlineColor);
		
		if(1f == value)
			enabled = false;
	}
	
	private void UpdateColor(Color mainColor, Color outlineColor)
	{
		GetComponent<Renderer>().material.SetColor("_OutlineColor", outlineColor);
		GetComponent<Renderer>().material.SetColor("_Color", mainColor);
	}

}
