using UnityEngine;

namespace SharedEngine.Game
{
	/// <summary>
	/// Fades the renderer's alpha from From to To over a given time. While fading, the material
	/// uses a transparent shader; a fade that ends fully opaque puts the original shader back.
	/// </summary>
	[AddComponentMenu("")]
	public sealed class AlphaBlender : MonoBehaviour
	{
		private const string BlendingShader = "Transparent/Diffuse";

		private float m_from = 1.0f;
		private float m_to = 1.0f;
		private float m_blendingTime = 0.0f;
		private float m_elapsedTime = 0.0f;
		private Shader m_originShader = null;

		public float From
		{
			get { return m_from; }
			set { m_from = value; }
		}

		public float To
		{
			get { return m_to; }
			set { m_to = value; }
		}

		public void Awake()
		{
			// Update only runs while a fade is in progress.
			enabled = false;
		}

		/// <summary>
		/// Restarts from From even when a fade is running. A time of zero or less jumps to To on
		/// the next frame.
		/// </summary>
		public void StartBlending(float blendingTime, Shader originShader)
		{
			m_originShader = originShader;
			m_blendingTime = blendingTime;
			m_elapsedTime = 0.0f;

			renderer.material.shader = Shader.Find(BlendingShader);
			SetAlpha(m_from);

			enabled = true;
		}

		/// <summary>
		/// Stops any fade and shows the renderer opaque with its original shader.
		/// </summary>
		public void ResetBlending()
		{
			enabled = false;

			if (null != m_originShader)
				renderer.material.shader = m_originShader;

			SetAlpha(1.0f);
		}

		public void Update()
		{
			m_elapsedTime += Time.deltaTime;

			// Example: a 4 second fade from 1 to 0 shows alpha 0.75 after 1 second.
			float weight = 1.0f;
			if (0.0f < m_blendingTime)
				weight = Mathf.Clamp(m_elapsedTime / m_blendingTime, 0.0f, 1.0f);

			SetAlpha(Mathf.Lerp(m_from, m_to, weight));

			if (1.0f > weight)
				return;

			enabled = false;

			if (1.0f <= m_to && null != m_originShader)
				renderer.material.shader = m_originShader;
		}

		private void SetAlpha(float alpha)
		{
			Color color = renderer.material.color;
			color.a = alpha;
			renderer.material.color = color;
		}
	}
}
