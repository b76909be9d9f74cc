/*
 * UI state for a UIElement that runs its animations one after another. On entry it can switch the
 * element's image compositor, play a named sound and start a named effect, which is stopped on
 * exit. When the animations end, it asks its manager for nextTransition.
 */
using UnityEngine;
using SharedEngine.States;
using SharedEngine.Game;
using System.Collections.Generic;

namespace SharedEngine.UI
{
	[System.Serializable]
	public sealed class UIState : State
	{
		public AudioClip audioClip;

		public List<UIAnimation> animations = new List<UIAnimation>();
		private UIAnimation currentAnimation;
		private UIElement owner;

		/// <summary>
		/// A value of -1 leaves the current image compositor in place.
		/// </summary>
		public int imageCompositorIndex = -1;
		public string nextTransition = "";
		public string audioName = "";
		public string effectName = "";
		Effect effect;

		public UIState(string name)
			: base(name)
		{

		}

		public bool IsPlayingAnimation
		{
			get
			{
				if(currentAnimation != null)
				{
					return true;
				}

				return false;
			}
		}

		/// <summary>
		/// Copies the compositor index, the transition, audio and effect names, and rebuilds each
		/// animation bound to this manager's UIElement.
		/// </summary>
		public override void CopyState(State original)
		{
			base.CopyState(original);

			if(original is UIState)
			{
				UIState originalState = original as UIState;

				imageCompositorIndex = originalState.imageCompositorIndex;
				nextTransition = originalState.nextTransition;
				audioName = originalState.audioName;
				effectName = originalState.effectName;

				animations.Clear();
				foreach(UIAnimation originalAnimation in originalState.animations)
				{
					UIAnimation animation = new UIAnimation();
					animation.UIElement = Manager.GetComponent<UIElement>();
					UIAnimation.CopyAnimation(originalAnimation, animation);

					animations.Add(animation);
				}
			}
		}

		private void UpdateAnimation()
		{
			if(currentAnimation != null)
			{
				currentAnimation.Update();
				if(currentAnimation.IsDone())
				{
					int nextIndex = animations.IndexOf(currentAnimation) + 1;
					// Cleared before the lookup, so the sequence ends when the last animation
					// finishes.
					currentAnimation = null;
					if(animations.Count > nextIndex)
					{
						currentAnimation = animations[nextIndex];
						currentAnimation.Play();
					}
				}
			}
		}

		internal override void BeginState()
		{
			if(null == owner)
			{
				owner = Manager.GetComponent<UIElement>();
			}

			if(0 < animations.Count)
			{
				currentAnimation = animations[0];
			}
			
			if( currentAnimation != null )
			{
				currentAnimation.Play();
			}
			
			if(-1 != imageCompositorIndex)
			{
				owner.UIRenderer.ChangeImageCompositor(imageCompositorIndex);
				owner.RequestClip();
			}

			// Empty names skip the sound or effect; these fields default to empty strings and must
			// not be null.
			if(0 != audioName.Length)
			{
				SoundPlayer.Instance.Play(audioName);
			}
			
			if(0 != effectName.Length)
			{
				// The started effect is kept so that EndState can stop it.
				effect = EffectPlayer.Play(effectName);
			}
		}

		internal override void EndState()
		{
			if(null != effect) effect.Stop();
		}

		internal override void UpdateState()
		{
			UpdateAnimation();

			// With no animations, the transition is requested on the first update.
			if(null == currentAnimation && 0 != nextTransition.Length)
			{
				Manager.SetTransition(nextTransition);
			}
		}
	}
}
