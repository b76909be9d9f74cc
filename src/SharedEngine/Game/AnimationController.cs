/*
 * Wraps a legacy Animation. It plays clips by name, loading missing ones from AssetManager, and
 * cross-fades with a blend time taken from the per-animation blending table. It pauses by
 * disabling the Animation component for a set time that Update counts down. Pause, Resume,
 * SampleAnimation and Update do nothing until Play has set a current state.
 */
using UnityEngine;
using Shared.UnityDebug;

using SharedEngine.Timer;
using SharedEngine.Command;
using SharedEngine.Tables;

namespace SharedEngine.Game
{
	[AddComponentMenu("CalsaNex/Animation/AnimationController")]
	public sealed class AnimationController : MonoBehaviour
	{
		const float                         BlendingTime                    = 0.15f;                // 기본 에니메이션의 엄달픈 블랜딩 시간.
		
		private Animation                   m_animation                     = null;                 // 에니메이션 추가로 받을 수 있게 하는기능.
		private AnimationState              m_animationState                = null;                 // 현재 에니메이션 상태.
        private float                       m_pauseTime                     = 0.0f;                 // 에니메이션 정지시간.
        /// <summary>
        /// Property of the last clip played. When set, its blendingTime replaces BlendingTime for
        /// the fade into the next clip.
        /// </summary>
        private AnimationBlendingProperty   m_blendingProperty              = null;


		/// <summary>
		/// The Animation set through SubjectAnimation, or else this GameObject's own.
		/// </summary>
		public Animation TargetAnimation
		{
			get
			{
                if (null != m_animation)
                    return m_animation;

                return animation;
			}
		}
		public Animation SubjectAnimation
		{
			set
			{
				m_animation = value;
			}
		}
        public AnimationState CurrentAnimationState
        {
            get
            {
                return m_animationState;
            }
        }

        /// <summary>
        /// 에니메이션을 일시 정지 합니다.
        /// </summary>
        public void Pause(float pauseTime)
        {
            // Ignored before the first Play and while an earlier pause is still counting down.
            // Disabling the Animation freezes it until Update's countdown or Resume enables it
            // again.
            if (null == m_animationState)   return;
            if(0 != m_pauseTime)            return;

            m_pauseTime = pauseTime;
            TargetAnimation.enabled = false;
        }

        /// <summary>
        /// 에니메이션을 재생 합니다.
        /// </summary>
        public void Resume()
        {
            if (null == m_animationState)   return;

            m_pauseTime = 0.0f;
            TargetAnimation.enabled = true;
        }

		/// <summary>
		/// 주어진 이미 추가된 에니메이션이면 그것을 셋팅 해주고 
		/// 아니면 Asset Manager 특정 Recource 폴더에 등록되어있는 에니메이션에서 
		/// 특정 Clip을 가져옵니다..
		/// </summary>
		/// <param name="animationName">Animation name.</param>
		public void Play(string animationName)
		{
            // Blend time is the previous clip's blendingTime if that clip had a property, else
            // 0.15, multiplied by this clip's prevBlendingWeight if it has a property. For
            // example, previous 0.3 and weight 0.5 give 0.15, and a weight of 0 gives 0, so the
            // clip starts with no fade.
            AnimationBlendingProperty blendingProperty = AnimationBlendingTable.GetProperty(animationName);
            float blendTime = BlendingTime;
            if (null != m_blendingProperty)
                blendTime = m_blendingProperty.blendingTime;
            // 해당 애니메이션에 블랜딩타임이 설정되어있다면, 설정 시간 만큼 다음 애니메이션과 교차하는 시간이 조절됩니다. 
            if (null != blendingProperty) blendTime *= blendingProperty.prevBlendingWeight;

            Animation theAnimation = TargetAnimation;
            AnimationClip clip = theAnimation.GetClip(animationName);
            // A clip not yet on the Animation is loaded and added under the loaded clip's own
            // name, so that name must equal animationName for the play below to find it.
            if (null == clip)
            {
                AnimationClip animationClip = AssetManager.Animation.Retrieve(animationName);
                theAnimation.AddClip(animationClip, animationClip.name);
            }


            if (0.0f == blendTime)
            {
                m_animationState = theAnimation.PlayQueued(animationName, QueueMode.PlayNow);
            }
            else
            {
                m_animationState = theAnimation.CrossFadeQueued(animationName, blendTime, QueueMode.PlayNow);
            }

            // Applies the new state's pose in this same frame rather than waiting for the next
            // animation update.
            theAnimation.Sample();
            // Stored after use so that the next Play fades out using this clip's blendingTime.
            m_blendingProperty = blendingProperty;
        }

        public void SampleAnimation()
        {
            if (null == m_animationState)
                return;

            // Full weight makes the current clip's pose apply alone, even in the middle of a fade.
            m_animationState.weight = 1.0f;
            TargetAnimation.Sample();
        }

		public void Update()
		{
            if (null == m_animationState)
                return;

            // Once the countdown passes below zero it is cleared and the Animation is enabled
            // again.
            if( 0.0f < m_pauseTime )
            {
                m_pauseTime -= Time.deltaTime;
                if( 0.0f > m_pauseTime )
                {
                    m_pauseTime = 0.0f;
                    TargetAnimation.enabled = true;
                }
            }
		}
	}
}
