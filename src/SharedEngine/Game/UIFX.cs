using SharedEngine.UI;
using UnityEngine;

namespace SharedEngine.Game
{
	/// <summary>
	/// UI용 이펙트
	/// </summary>
	[AddComponentMenu("Effect/UIFX")]
	public sealed class UIFX : Effect 
	{
		/// <summary>
		/// Restore될 때 호출되는 함수
		/// </summary>
		protected override void OnRestore()
		{
			// This mirrors OnUse: the effect is reparented to the resource node, its image is
			// restored and it is deactivated.
			transform.parent = ResourceNode;

			m_uiElement.RestoreImageElement();

			m_uiElement.IsActive = false;
		}

		/// <summary>
		/// Use될 때 호출되는 함수
		/// </summary>
		protected override void OnUse()
		{
			if(null != m_animation)
			{
				// Rewinding makes each reuse start from the first frame.
				m_animation.Rewind();
			}

			m_startTime = Time.timeSinceLevelLoad;
			
			m_uiElement.Generate();

			m_uiElement.IsActive = true;

			m_uiElement.ResetState();
		}

		/// <summary>
		/// Awake되기 전에 호출되는 함수
		/// </summary>
		protected override void OnPreAwake()
		{
			m_uiElement = GetComponent<UIElement>();

			m_animation = animation;

			if(null == m_animation)
			{
				//Animation 컴포넌트가 보통 자식한테 두기 때문에...
				m_animation = m_uiElement.ChildNode.animation;
			}
		}

		/// <summary>
		/// Awake 후에 호출되는 함수
		/// </summary>
		protected override void OnPostAwake()
		{
			m_uiElement.Initialize();
		}

		#region Control Functions

		/// <summary>
		/// 이펙트를 재생하는 함수
		/// </summary>
		public override void Play()
		{

		}

		/// <summary>
		/// 이펙트를 중단하는 함수
		/// </summary>
		public override void Stop()
		{
			// Stop returns the effect to the pool, while Play, Pause and Resume do nothing.
			Restore();
		}

		/// <summary>
		/// 이펙트를 일시 중지하는 함수
		/// </summary>
		public override void Pause()
		{

		}

		/// <summary>
		/// 이펙트를 재시작하는 함수
		/// </summary>
		public override void Resume()
		{

		}

		#endregion



		#region MonoBehaviour member

		/// <summary>
		/// Update Func
		/// </summary>
		public void Update()
		{
			// A lifetime of zero keeps the effect until Stop is called.
			if (0.0f != m_lifeTime)
			{
				if (m_lifeTime <= ElapsedTime)
				{
					Stop();
				}
			}
		}

		#endregion



		UIElement m_uiElement;
		Animation m_animation;
	}
}
