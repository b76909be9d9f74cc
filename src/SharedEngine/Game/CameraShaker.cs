using UnityEngine;

namespace SharedEngine.Game
{
	/// <summary>
	/// Sits on the camera's parent and shakes it by playing a shake animation clip on that node.
	/// </summary>
	[RequireComponent(typeof(Animation))]
	[AddComponentMenu("CalsaNex/Camera/CameraShaker")]
	public sealed class CameraShaker : MonoBehaviour
	{
		/// <summary>
		/// A clip not yet on the animation is loaded from the animation assets and added under
		/// shakeName. A new shake restarts from the beginning and replaces one still playing.
		/// </summary>
		public void Shake(string shakeName)
		{
			Animation shakeAnimation = animation;
			if (null == shakeAnimation.GetClip(shakeName))
			{
				AnimationClip clip = AssetManager.Animation.Retrieve(shakeName);
				if (null == clip)
				{
					return;
				}

				shakeAnimation.AddClip(clip, shakeName);
			}

			shakeAnimation.Stop();
			shakeAnimation.Play(shakeName);
		}
	}
}
