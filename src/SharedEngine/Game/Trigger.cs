/*
 * Reusable trigger whose behaviour lives in an ITriggerScript built by the static
 * CreateTriggerScript factory. Awake records the prefab's local offset; OnInitialize creates the
 * script once and applies owner, position and parameters; OnUse reloads the delay, life and repeat
 * countdowns and the target tags. Update runs those countdowns: it calls OnStart once the delay
 * has passed, then OnUpdate each frame and OnRepeat at each interval, and restores the trigger
 * when its life ends. Visitors enter through AddVisitor, filtered by tag and capped at the
 * script's maximum, and OnRestore passes them to the script's OnDestroy.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Shared.UnityDebug;

using SharedEngine.Tables;
using SharedEngine.Game;
using SharedEngine.Timer;
using SharedEngine.Command;

namespace SharedEngine.Game
{
	[AddComponentMenu("")]
	public abstract class Trigger : CachedResource
	{
		public delegate ITriggerScript TriggerScriptCreator(string name);

		/// <summary>
		/// Factory that every Trigger uses to build its script from m_eventScriptName. It must be
		/// assigned before any trigger is initialized.
		/// </summary>
		public static TriggerScriptCreator CreateTriggerScript;

		public string m_eventScriptName = "";
        public bool m_isAccumulate = false;

		internal GameObject m_owner = null;
		internal ITriggerScript m_triggerScript = null;
		internal TriggerMove m_triggerMove = null;
        internal List<GameObject> m_visitors = new List<GameObject>();
        /// <summary>
        /// Reserved visitors go through AddVisitor on an Update after the start frame and are then
        /// cleared.
        /// </summary>
        internal List<GameObject> m_reservedVisitors = new List<GameObject>();
        internal List<string> m_targetTags = null;
		/// <summary>
		/// Countdowns in seconds. Update decrements them by Time.deltaTime, and OnUse reloads them
		/// from the script.
		/// </summary>
		internal float m_delayTime = 0f;
		internal float m_lifeTime = 0f;
		internal float m_repeatTime = 0f;
		internal float m_lackTime = 0f;

		private bool m_isStart = false;

		private Vector3 m_localPosition = Vector3.zero;
		private Vector3 m_localForward = Vector3.zero;
		private Vector3 m_localUp = Vector3.zero;


		internal string EventScriptName
		{
			set { m_eventScriptName = value; }
		}
		internal List<string> TargetTags
		{
			set { m_targetTags = value; }
		}
		public GameObject Owner
		{
			get { return m_owner; }
			set 
            { 
                // Resets the transform to the offsets captured in Awake, then places the trigger
                // in world space by applying the owner's transform to that local position and
                // forward. This setter does not parent the trigger to the owner.
                InitializeWithOffsetTransform();
                m_owner = value;
				transform.forward = m_owner.transform.TransformDirection(m_localForward);
                Vector3 worldPosition = m_owner.transform.TransformPoint(m_localPosition);
                transform.position = worldPosition;
                ResetMove();
            }
		}

        abstract internal void PreAwake();
        abstract internal void PostAwake();

		internal override void OnInitialize(params object[] parameters)
		{
			if(null == parameters)
				return;

			// The script is created only on the first initialization and reused after that; null
			// parameters return before this point, leaving the script unset. A GameObject becomes
			// the owner of both trigger and script, a Vector3 sets the world position, and an
			// int[] becomes the script's parameters.
			if(null == m_triggerScript )
			{
				Log.Error(null != CreateTriggerScript, "(Trigger.OnInitialize) 스크립트 생성기가 등록되 있지 않습니다.");
				m_triggerScript = CreateTriggerScript(m_eventScriptName);
				Log.Error(null != m_triggerScript, "(Trigger.OnInitialize) 스크립트 "+m_eventScriptName+"를 생성할 수 없습니다.");
			}


			foreach( object rhs in parameters )
			{
				if(rhs is GameObject)
				{
					GameObject sourceObject = rhs as GameObject;
					Owner = sourceObject;
					m_triggerScript.OwnerObject = sourceObject;				
				}
                else if (rhs is Vector3)
                {
                    Vector3 destPosition = (Vector3)rhs;
                    this.transform.position = destPosition;
                }
				else if (rhs is int[]){
					m_triggerScript.Parameters = rhs as int[];
				}
			}
			m_triggerScript.Trigger = this;
		}

		protected override void OnRestore()
		{
			transform.parent = ResourceNode;
			gameObject.SetActive(false);

			m_triggerScript.OnEnd();
			m_triggerScript.OnDestroy(m_visitors.ToArray());
		}
		protected override void OnUse()
		{
            m_isStart = false;
            gameObject.SetActive(true);
            m_visitors.Clear();
            m_reservedVisitors.Clear();
            // m_lifeTime is LifeTime plus DelayTime because it also counts down during the delay.
            // For example, a delay of 0.5 and a life of 2 give 2.5, so the trigger expires 2 s
            // after the delay ends.
            m_lifeTime = GetTotalLifeTime();
            m_repeatTime = m_triggerScript.RepeatTime;
            m_delayTime = m_triggerScript.DelayTime;

            List<string> targetTags = new List<string>();
            // Target tags are the tags that RelationMatrix relates to this trigger's tag through
            // the script's Relation.
            RelationMatrix.Instance.GetTagsWithRelation(GetTag(), m_triggerScript.Relation, ref targetTags);
            TargetTags = targetTags;

            m_triggerScript.OnBegin();
		}

		internal bool IsOverDelayTime()
		{
			// True at once when the script has no delay.
			if (0f == m_triggerScript.DelayTime)
				return true;

			if (0f >= m_delayTime)
				return true;

			return false;
		}

		private bool IsOverRepeatTime()
		{
			// A RepeatTime of 0 disables repeats.
			if (0f == m_triggerScript.RepeatTime)
				return false;

			if (0f >= m_repeatTime)
				return true;

			return false;
		}

		private bool IsOverLifeTime()
		{
			// A LifeTime of 0 means the trigger never expires by time.
			if (0f == m_triggerScript.LifeTime)
				return false;

			if (0f >= m_lifeTime)
				return true;

			return false;
		}

		private bool IsMaxVisitor()
		{
			// A MaxVisitorCount of 0 means unlimited. With a maximum of 2, two visitors already
			// inside make this true.
			if( 0 == m_triggerScript.MaxVisitorCount )
				return false;
			
			if( m_visitors.Count < m_triggerScript.MaxVisitorCount )
				return false;

			return true;
		}

        private bool IsDestroyAtMaxVisitor()
        {
            return m_triggerScript.IsDestroyAtMaxVisitor;
        }

		private float GetTotalLifeTime()
		{
			return m_triggerScript.LifeTime + m_triggerScript.DelayTime;
		}

		internal string GetTag()
		{
			if( null == m_owner )
				return tag;

			return m_owner.tag;
		}

		internal string GetTargetTag()
		{
			// Returns "" when there are no target tags; otherwise it returns one at random, with
			// each index from 0 to Count-1 equally likely.
			if(null == m_targetTags || 0 == m_targetTags.Count)
				return "";

            int index = UnityEngine.Random.Range(0, m_targetTags.Count);
			return m_targetTags[index];
		}

		internal void AddVisitor(GameObject visitor)
		{
			// A null tag list accepts any tag, while an empty list accepts none. Once the visitor
			// is added and the script notified, reaching the maximum restores the trigger if the
			// script asks for that.
			if( null != m_targetTags )
				if( !m_targetTags.Contains(visitor.tag) )
					return;

			// 이미 들어와 있으면 추가하지 않는다;
			if( m_visitors.Contains(visitor) )
				return;

			// 최대 방문자수를 초과하였으면 추가하지 않는다;
			if(IsMaxVisitor())
                return;

			m_visitors.Add(visitor);
			
			m_triggerScript.OnEnter(visitor);

            if (IsDestroyAtMaxVisitor())
            {
                if (IsMaxVisitor())
                    Restore();
            }
		}

		internal bool RemoveVisitor(GameObject visitor)
		{
			// In accumulate mode visitors are never removed. The return value says whether the
			// visitor was removed.
			if (m_isAccumulate)
				return false;

            if (!m_visitors.Contains(visitor))
                return false;

            m_visitors.Remove(visitor);
			m_triggerScript.OnLeave(visitor);

            return true;
		}

        void ProcessRepeat()
        {
            if (IsOverRepeatTime())
            {
                m_triggerScript.OnRepeat(m_visitors.ToArray());
                // Reloads the full RepeatTime, so any overshoot below zero is dropped.
                m_repeatTime = m_triggerScript.RepeatTime;
            }
        }

        void ResetMove()
        {
            if (null == m_triggerMove)
                return;

            m_triggerMove.ResetMove();
        }

        void InitializeWithOffsetTransform()
        {
            transform.localPosition = m_localPosition;
            transform.forward = m_localForward;
            transform.up = m_localUp;
        }

        void StartMove()
        {
            if (null == m_triggerMove)
                return;

            m_triggerMove.ResetMove();
            m_triggerMove.enabled = true;
        }

		public void Awake()
		{
            PreAwake();

            // The offset is captured after PreAwake and before PostAwake, and the Owner setter
            // reapplies it relative to each new owner.
            m_localPosition = transform.localPosition;
			m_localForward = transform.forward;
            m_localUp = transform.up;
			m_triggerMove = gameObject.GetComponent<TriggerMove>();

            PostAwake();
		}

		public void Start()
		{
			// Needs m_triggerScript, so OnInitialize with parameters must run before Unity calls
			// Start.
			if(m_triggerScript.IsAutoMove){
				StartMove();
			}
		}

		public void Update()
		{
            // While lack time is positive everything freezes, including the delay, life and repeat
            // countdowns. The first frame past the delay only calls OnStart, so reserved visitors,
            // expiry, OnUpdate and repeats begin on the frame after it. The repeat countdown does
            // not run during the delay.
            if(0 < m_lackTime)
            {
                m_lackTime -= Time.deltaTime;
                return;
            }

			m_delayTime -= Time.deltaTime;
			m_lifeTime -= Time.deltaTime;

			if( !IsOverDelayTime() )
				return;

			m_repeatTime -= Time.deltaTime;

			if( false == m_isStart )
			{
				m_isStart = true;
				m_triggerScript.OnStart();
				return;
			}
			else
			{
				// 예약된 방문자들을 정식으로 추가시킨다;
				if( 0 != m_reservedVisitors.Count )
				{
					foreach( GameObject visitor in m_reservedVisitors )
						AddVisitor(visitor);
					m_reservedVisitors.Clear();
					// Adding a visitor can restore the trigger, which deactivates it; stopping
					// here skips updating a trigger that was just restored.
					if( !gameObject.activeSelf )
						return;
				}
			}

			if( IsOverLifeTime() )
			{
				Restore();
				return;
			}
			
			m_triggerScript.OnUpdate();
			
			ProcessRepeat();
		}
        public void CauseLack(float time)
        {
            // Replaces any remaining lack time rather than adding to it.
            m_lackTime = time;
        }
	}
}
