using System;
using UnityEngine;

namespace SharedEngine.iTween
{
	/// <summary>
	/// The easing curves of the ease types, as Easing holds them, and the punch shake the tweens
	/// use.
	/// </summary>
	public static class iTweenEase
	{
		public static EasingFunction GetEasingFunction(EaseType easeType)
		{
			return global::Easing.GetEasingFunction(easeType);
		}

		/// <summary>
		/// Shakes around zero with the given amplitude, dying out, and ends back at zero.
		/// </summary>
		public static float Punch(float amplitude, float value)
		{
			if (value == 0 || value == 1)
				return 0;
			float period = 0.3f;
			return amplitude * (float)Math.Pow(2, -10 * value) * Mathf.Sin(value * (2 * Mathf.PI) / period);
		}
	}
}
