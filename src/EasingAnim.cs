/*
 * Plays a list of timed tweens on this object's local position, rotation, scale and material
 * floats, one entry after another. Awake records the starting pose. OnEnable rewinds to the first
 * entry and restores that pose. Update waits out the entry's delay, turns elapsed time into a 0..1
 * rate and passes it to ApplyAnim. When the rate reaches 1, the entry's LoopMode decides whether
 * it repeats, reverses, or PrepareNext moves on and disables the component after the last entry.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class EasingShaderValue
{
	public string name;
	public float from = 0.0f;
	public float to = 0.0f;
}

/// <summary>
/// One animated channel: easingInfo picks the channel and curve, from and to serve position, scale
/// and rotation (as Euler degrees), and shaderValue serves ShaderConstant.
/// </summary>
[System.Serializable]
public class EasingElementInfo
{
	public EasingInfo easingInfo = new EasingInfo();
	public Vector3 from = Vector3.zero;
	public Vector3 to = Vector3.zero;
	public EasingShaderValue shaderValue = new EasingShaderValue(); // 쉐이더 관련 값
}

[System.Serializable]
public class EasingAnimInfo
{
	public LoopMode loop = LoopMode.Once;

	public float delayTime = 0.0f;
	public float lifeTime = 1.0f;
	public List<EasingElementInfo> easingElements = new List<EasingElementInfo>();
}

	
public class EasingAnim : MonoBehaviour 
{
	public void Awake() 
	{
		// 초기 상태를 초기화 시킨다.
		m_initPos = transform.localPosition;
		m_initRot = transform.localRotation;
		m_initScale = transform.localScale;
	}

	// 켜지면 초기화
	public void OnEnable()
	{
		m_currentAnim = null;
		m_leftTime = 0.0f;
		m_elapsedTime = 0.0f;

		// With m_currentAnim cleared, PrepareNext picks index 0, so m_easingAnimInfos needs at
		// least one entry or the lookup throws.
		this.PrepareNext();

		// Runs after PrepareNext so the first entry starts forward from the pose recorded in
		// Awake.
		this.Reset();
	}

	public void OnDisbale()
	{
		// for reuse..
		m_currentAnim = null;
		m_leftTime = 0.0f;
	}

	public void Update()
	{
		// 할당되어 있지 않거나 정지된 경우
		if (m_currentAnim == null) return;

		// Only the countdown runs during the delay; the frame that brings it to zero or below
		// still returns, so playback begins on the next frame.
		if(m_leftTime > 0.0f)
		{
			m_leftTime -= Time.deltaTime;

			return;
		}

		m_elapsedTime += Time.deltaTime;

		// Example: lifeTime 2 and elapsed 0.5 give rate 0.25, applied as 0.75 while reversed; past
		// 2 the clamp yields exactly 1, which the end check compares against.
		float rate = Mathf.Clamp(m_elapsedTime / m_currentAnim.lifeTime, 0.0f, 1.0f);

		ApplyAnim(m_isReverse ? (1.0f - rate) : rate); // 역재생 여부

		// 애니메이션 다 끝낫을때
		if (rate == 1.0f)
		{
			// PingPong flips direction at each end, so one round trip takes two lifeTimes; Loop
			// always replays forward.
			switch (m_currentAnim.loop)
			{
			case LoopMode.Loop:
				{
					m_elapsedTime = 0.0f; // 같은 방향으로 다시 재생

					m_isReverse = false;
				}
				break;

			case LoopMode.PingPong:
				{
					m_elapsedTime = 0.0f; 
					m_isReverse = !m_isReverse; // 역방향으로 진행중이였으면 다시 진행
				}
				break;

			default:
				{
					this.PrepareNext();
				}
				break;
			}
		}
	}

	void ApplyAnim( float weight ) 
	{
		foreach( EasingElementInfo eei in m_currentAnim.easingElements ) 
		{
			switch( eei.easingInfo.easingElementType ) 
			{
			case EasingElement.Pos:
				{
					transform.localPosition = Easing.DoVector3( eei.easingInfo.Func, eei.from, eei.to, weight );
				} 
				break;

			case EasingElement.Scale: 
				{
					transform.localScale = Easing.DoVector3( eei.easingInfo.Func, eei.from, eei.to, weight );
				}
				break;
			case EasingElement.Rotation: 
				{
					// 각도를 보정해야 하는 문제가 있기 때문에 euler를 이용하여 적용한다.
					Vector3 euler = Easing.DoVector3( eei.easingInfo.Func, eei.from, eei.to, weight );
					// Interpolating Euler angles instead of quaternions keeps turns past 180
					// degrees, so 0 to 360 on Y gives a full spin.
					transform.localRotation = Quaternion.Euler( euler );
				}
				break;

			case EasingElement.ShaderConstant:
				{
					if(null != renderer 
					   && renderer.material.HasProperty(eei.shaderValue.name))
					{
						float alpha = Easing.DoFloat(eei.easingInfo.Func, eei.shaderValue.from, eei.shaderValue.to, weight);

						renderer.material.SetFloat(eei.shaderValue.name, alpha);
					}
				}
				break;
			}
		}
	}

	private void PrepareNext() 
	{
		int index = 0;

		if (m_currentAnim != null)
		{
			index = m_easingAnimInfos.IndexOf(m_currentAnim) + 1;

			if (index >= m_easingAnimInfos.Count)
			{
				m_currentAnim = null;

				// After the last entry the component turns itself off; enabling it again restarts
				// from the first entry through OnEnable.
				enabled = false;

				return;
			}
		}

		m_currentAnim = m_easingAnimInfos[ index ];

		m_leftTime = m_currentAnim.delayTime;
		m_elapsedTime = 0.0f;

		// 활성화 시킨다.
		enabled = true;
	}

	private void Reset() 
	{
		m_isReverse = false;

		transform.localPosition = m_initPos;
		transform.localRotation = m_initRot;
		transform.localScale = m_initScale;

		if( null != renderer ) 
		{
			renderer.material.SetFloat(m_shaderPropertyName, m_initShaderValue);
		}
	}

	public List<EasingAnimInfo> m_easingAnimInfos = new List<EasingAnimInfo>();

	public string m_shaderPropertyName = "";

	// 초기 위치, 회전, 스케일
	private Vector3 m_initPos = Vector3.zero;
	private Quaternion m_initRot = Quaternion.identity;
	private Vector3 m_initScale = Vector3.one;

	public float m_initShaderValue;

	//<< 애니메이션에 필요한 현재 상태
	private EasingAnimInfo m_currentAnim = null;
	private float m_leftTime = 0.0f;
	private float m_elapsedTime = 0.0f;
	private bool m_isReverse = false;
	//>>
}
