/*
 * Builds game scripts by name through reflection, and Awake registers those factories as static
 * hooks on the engine's action, AI, trigger, buff and skill types. Each factory resolves a type
 * with Type.GetType, creates it with its parameterless constructor and casts it with as, which
 * yields null if the type lacks the wanted interface. Action and AI names are first built from
 * prefixes that depend on the agent name.
 */
using System;
using UnityEngine;
using Shared.UnityDebug;
using SharedEngine.Game;
using SharedEngine.Command;


public class ScriptInitialize : MonoBehaviour
{
	/// <summary>
	/// 트리거 스크립트 생성자
	/// </summary>
	public static ITriggerScript CreateTriggerScript(string name)
	{
		// Type.GetType with a plain name looks only in the calling assembly and mscorlib, and
		// needs the namespace-qualified name. If it returns null, Activator.CreateInstance throws
		// ArgumentNullException.
		Type type = Type.GetType(name);

		Log.Error(null != type, "ITriggerScript 이름 {0}의 스크립트가 존재하지 않아요.", name);
		return Activator.CreateInstance(type) as ITriggerScript;
	}
	/// <summary>
	/// 버프 스크립트 생성자
	/// </summary>
	public static IBuffScript CreateBuffScript(string name)
	{
		Type type = Type.GetType(name);

		return Activator.CreateInstance(type) as IBuffScript;
	}
	/// <summary>
	/// 행동 스크립트 생성자
	/// </summary>
	public static IActionScript CreateActionScript(string agentName, string scriptName)
	{
		string name = string.Empty;
		// For agent "Character" and script "Idle" the name is "CharacterActionIdle"; any other
		// agent gives "ActionIdle".
		if ("Character" == agentName)
		{
			name = string.Format("{0}{1}{2}", agentName, "Action", scriptName);
		}
		else
		{
			name = string.Format("{0}{1}", "Action", scriptName);
		}
		Type type = Type.GetType(name);

		Log.Error(null != type, "IActionScript 이름 {0}의 스크립트가 존재하지 않아요.", scriptName);
		return Activator.CreateInstance(type) as IActionScript;
	}
	/// <summary>
	/// AI 스크립트 생성자
	/// </summary>
	public static IAIScript CreateAIScript(string agentName, string scriptName)
	{
		string name = string.Empty;
		if ("Character" == agentName)
		{
			name = string.Format("{0}{1}{2}", agentName, "AI", scriptName);
		}
		else
		{
			name = string.Format("{0}{1}", "AI", scriptName);
		}
		Type type = Type.GetType(name);

		Log.Error(null != type, "AIScript 이름 {0}의 스크립트가 존재하지 않아요.", name);
		return Activator.CreateInstance(type) as IAIScript;
	}
	/// <summary>
	/// 타겟 제어 트리거 생성자
	/// </summary>
	public static ITargetTriggerScript CreateTargetScript(string scriptName)
	{
		Type type = Type.GetType(scriptName);
		Log.Error(null != type, "TargetTriggerScript 이름 {0}의 스크립트가 존재하지 않아요.", scriptName);
		return Activator.CreateInstance(type) as ITargetTriggerScript;
	}
	/// <summary>
	/// 시간 제어 스크립트 생성자
	/// </summary>
	public static ITimeTriggerScript CreateTimeTriggerScript(string scriptName)
	{
		Type type = Type.GetType(scriptName);
		Log.Error(null != type, "TimeTriggerScript 이름 {0}의 스크립트가 존재하지 않아요.", scriptName);
		return Activator.CreateInstance(type) as ITimeTriggerScript;
	}
	/// <summary>
	/// 스킬 스크립트 생성자
	/// </summary>
	public static ISkillScript CreateSkillScript(string scriptName)
	{
		Type type = Type.GetType(scriptName);
		Log.Error(null != type, "스킬스크립트 이름 {0}의 스크립트가 존재하지 않아요.", scriptName);
		return Activator.CreateInstance(type) as ISkillScript;
	}

	/// <summary>
	/// Every factory is installed here, so these systems can build scripts only after this
	/// component's Awake has run.
	/// </summary>
	void Awake()
	{
		ActionState.CreateActionScript = CreateActionScript;
		AIState.CreateAIScript = CreateAIScript;
		Trigger.CreateTriggerScript = CreateTriggerScript;
		TargetTrigger.CreateTargetScript = CreateTargetScript;
		TimeTrigger.CreateTimeScript = CreateTimeTriggerScript;
		BuffManager.CreateBuffScript = CreateBuffScript;
		Skill.CreateSkillScript = CreateSkillScript;
	}
}
