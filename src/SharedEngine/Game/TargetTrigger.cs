/*
 * Base for pooled triggers that carry an owner, a target and a script object. The script is
 * created by name through the static CreateTargetScript factory, which must be assigned before any
 * script is created.
 */
using SharedEngine;
using UnityEngine;

namespace SharedEngine.Game
{   
    public abstract class TargetTrigger : CachedResource
    {
        /// <summary>
        /// 타겟과 충돌했을때 실행될 메서드를 가진 스크립트
        /// </summary>
        public string                   m_scriptName = "";

        /// <summary>
        /// 스크립트 생성자
        /// </summary>
        public delegate ITargetTriggerScript TargetScriptCreator(string scriptName); 
        public static TargetScriptCreator CreateTargetScript;

        protected ITargetTriggerScript m_targetScript;

        protected GameObject m_owner        = null;
        protected GameObject m_target        = null;

        /// <summary>
        /// Setting Target updates both this trigger and its script, so m_targetScript must already
        /// exist.
        /// </summary>
        public GameObject Target { set {
            m_target = value;
            m_targetScript.TargetObject = value;
        } }
    }	
}
