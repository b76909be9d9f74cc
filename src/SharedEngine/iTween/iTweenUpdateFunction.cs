using UnityEngine;

namespace SharedEngine.iTween
{
	/// <summary>
	/// Per-frame updates that run beside a tween, such as keeping a moving object facing its look
	/// target.
	/// </summary>
	public static class iTweenUpdateFunction
	{
		/// <summary>
		/// Turns the target a step toward its look target, taking about looktime to face it; zero
		/// looktime faces it at once. An axis of "x", "y" or "z" turns about that axis only.
		/// </summary>
		public static void LookUpdate(GameObject target, iTweenData data)
		{
			Transform transform = target.transform;
			Vector3 lookTarget = null != data.looktransformtarget ? data.looktransformtarget.position : data.lookvector3target;
			Quaternion lookRotation = LookRotation(transform, lookTarget, data.axis);

			float weight = 1f;
			if (0f < data.looktime)
				weight = Mathf.Clamp(Time.deltaTime / data.looktime, 0f, 1f);

			transform.rotation = Quaternion.Slerp(transform.rotation, lookRotation, weight);
		}

		/// <summary>
		/// The rotation that faces lookTarget from the transform's position; the current rotation
		/// when both points are the same.
		/// </summary>
		public static Quaternion LookRotation(Transform transform, Vector3 lookTarget, string axis)
		{
			Vector3 direction = lookTarget - transform.position;
			if (Vector3.zero == direction)
				return transform.rotation;

			Quaternion lookRotation = Quaternion.LookRotation(direction);
			if (string.IsNullOrEmpty(axis))
				return lookRotation;

			Vector3 current = transform.rotation.eulerAngles;
			Vector3 wanted = lookRotation.eulerAngles;
			switch (axis)
			{
				case "x":
					current.x = wanted.x;
					break;
				case "y":
					current.y = wanted.y;
					break;
				case "z":
					current.z = wanted.z;
					break;
				default:
					return lookRotation;
			}

			return Quaternion.Euler(current);
		}
	}
}
