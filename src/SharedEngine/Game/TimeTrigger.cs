using Shared.UnityDebug;
using UnityEngine;

namespace SharedEngine.Game
{
	/// <summary>
	/// A trigger that lives for a time and calls its script at a fixed interval, such as a turret
	/// that shoots while it stands. Life and repeat times come from the script.
	/// </summary>
	[AddComponentMenu("")]
	public sealed class TimeTrigger : CachedResource
	{
		/// <summary>
		/// Builds the script named by m_scriptName; it must be assigned before any time trigger is
		/// initialized.
		/// </summary>
		public static TimeTriggerScriptCreator CreateTimeScript;

		public string m_scriptName = "";

		private ITimeTriggerScript m_timeScript = null;
		private float m_lifeTime = 0.0f;
		private float m_repeatTime = 0.0f;

		/// <summary>
		/// Parameters are matched by type: the owner GameObject, a Vector3 position and the int[]
		/// script parameters. The script is created once and kept across pool uses.
		/// </summary>
		internal override void OnInitialize(params object[] parameters)
		{
			if (null == m_timeScript)
			{
				Log.Error(null != CreateTimeScript, "(TimeTrigger.OnInitialize) 스크립트 생성기가 등록되 있지 않습니다.");
				m_timeScript = CreateTimeScript(m_scriptName);
				Log.Error(null != m_timeScript, "(TimeTrigger.OnInitialize) 스크립트 " + m_scriptName + "를 생성할 수 없습니다.");
			}

			if (null == parameters)
				return;

			foreach (object rhs in parameters)
			{
				if (rhs is GameObject)
				{
					m_timeScript.OwnerObject = rhs as GameObject;
				}
				else if (rhs is Vector3)
				{
					transform.position = (Vector3)rhs;
				}
				else if (rhs is int[])
				{
					m_timeScript.Parameters = rhs as int[];
				}
			}

			m_timeScript.TimeTrigger = this;
		}

		protected override void OnUse()
		{
			gameObject.SetActive(true);

			m_lifeTime = m_timeScript.LifeTime;
			m_repeatTime = m_timeScript.RepeatTime;

			m_timeScript.OnBegin();
		}

		protected override void OnRestore()
		{
			transform.parent = ResourceNode;
			gameObject.SetActive(false);

			m_timeScript.OnEnd();
		}

		/// <summary>
		/// A life time of zero lasts until something restores the trigger, and a repeat time of
		/// zero never repeats. The repeat timer restarts from the script's current value, so a
		/// repeat time that follows the owner's attack speed changes the rate on the fly.
		/// </summary>
		public void Update()
		{
			m_timeScript.OnUpdate();

			if (0.0f != m_timeScript.RepeatTime)
			{
				m_repeatTime -= Time.deltaTime;
				if (0.0f >= m_repeatTime)
				{
					m_timeScript.OnRepeat();
					m_repeatTime = m_timeScript.RepeatTime;
				}
			}

			if (0.0f != m_timeScript.LifeTime)
			{
				m_lifeTime -= Time.deltaTime;
				if (0.0f >= m_lifeTime)
				{
					Restore();
				}
			}
		}
	}
}
