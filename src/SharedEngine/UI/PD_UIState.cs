/*
 * UI state that plays a list of PD_UIAnimation in sequence on its state manager's PD_UIElement. It
 * can also swap that element's image, and it moves to nextTransition once the animations finish.
 */
using UnityEngine;
using System.Collections.Generic;
using SharedEngine.States;
using SharedEngine.Game;

namespace SharedEngine.UI
{
	[System.Serializable]
	public sealed class PD_UIState : State
	{
		public AudioClip audioClip;

		public bool useDefualtImage = false;
		public List<PD_UIAnimation> animations = new List<PD_UIAnimation>();
		private PD_UIAnimation currentAnimation;
		private PD_UIElement owner;

		public string imageName = "";
		public string nextTransition = "";
		Effect effect;

		public PD_UIState(string name) : base(name) { }

		public bool IsPlayingAnimation
		{
			get
			{
				if(currentAnimation != null) return true;
				return false;
			}
		}

		/// <summary>
		/// Only imageName, nextTransition and the animation list are copied here.
		/// </summary>
		public override void CopyState(State original)
		{
			base.CopyState(original);

			if(original is PD_UIState)
			{
				PD_UIState originalState = original as PD_UIState;

				imageName = originalState.imageName;
				nextTransition = originalState.nextTransition;

				animations.Clear();
				foreach(PD_UIAnimation originalAnimation in originalState.animations)
				{
					// Each copied animation is bound to this state's own element, not to the
					// original's.
					PD_UIAnimation animation = new PD_UIAnimation(Manager.GetComponent<PD_UIElement>());
					PD_UIAnimation.CopyAnimation(originalAnimation, animation);
					animations.Add(animation);
				}
			}
		}

		internal override void BeginState()
		{
			if(null == owner) owner = Manager.GetComponent<PD_UIElement>();
			if(animations.Count > 0) 
			{
				currentAnimation = animations[0];
				currentAnimation.Play();
			}

			// A named image takes precedence; otherwise useDefualtImage restores the element's
			// default image.
			if(!string.IsNullOrEmpty(imageName))
			{
				owner.SetImage(imageName);
			}
			else if(useDefualtImage)
			{
				owner.SetImage(owner.m_imageName);
			}
		}

		internal override void UpdateState()
		{
			UpdateAnimation();
			// With no animations, this transition request happens on the first update.
			if(currentAnimation == null && !string.IsNullOrEmpty(nextTransition)) Manager.SetTransition(nextTransition);
		}

		internal override void EndState()
		{
			if(null != effect) effect.Stop();
		}

		private void UpdateAnimation()
		{
			if(currentAnimation == null) return;
			currentAnimation.Update();
			if(currentAnimation.IsDone())
			{
				// Example with three animations: when index 2 finishes, nextIndex is 3, which is
				// not below the count, so the sequence ends.
				int nextIndex = animations.IndexOf(currentAnimation) + 1;
				if(animations.Count > nextIndex)
				{
					currentAnimation = animations[nextIndex];
					currentAnimation.Play();
				}
				else currentAnimation = null;
			}
		}
	}
}
