/*
 * Turns a pooled character into a cardmon from the objects passed at initialization. A Vector3
 * places it, a Quaternion turns it, and a CardmonStatus makes it a full combatant with an HP bar,
 * an element circle, effects, AI, skills and battle scale. A bare CardmonProperty only sets
 * identity and card scale and leaves navigation off. Parameters are handled in order, so a later
 * one of the same kind overrides an earlier one. OnUse shows the HP bar and circle again and binds
 * the bar to m_status, which only the CardmonStatus branch sets; OnRestore clears the data before
 * the base restore.
 */
using Shared;
using UnityEngine;
using System;
using Shared.Data;
using MR;
using SharedEngine;
using SharedEngine.Game;
using SharedEngine.UI;
using DataBinder = Shared.Data.DataBinder;

public sealed class Cardmon : MRCharacter 
{
	/// <summary>
	/// Property in use, taken from the status; it can differ from m_originProperty, which the
	/// status also supplies.
	/// </summary>
	private CardmonProperty m_property;
	private CardmonProperty m_originProperty;

	private CardmonStatus m_status;

	public override MR.BattleType BattleType { get { return m_property.battleType;}}

	protected override void OnPostInitialize(params object[] parameters)
	{
		foreach (object param in parameters)
		{
			if (param is Vector3)
			{
				// An enabled NavMeshAgent can override a direct position change, so it is turned
				// off while moving and turned back on to restart from the new spot.
				NavMeshAgent.enabled = false;
				transform.position = (Vector3)param;
				NavMeshAgent.enabled = true;
			}
			else if (param is Quaternion)
			{
				transform.rotation = (Quaternion)param;
			}
			else if (param is CardmonStatus)
			{
				m_status = param as CardmonStatus;
				m_property = m_status.Property;
				m_originProperty = m_status.OriginProperty; 

				// The HP bar and circle are built once per instance, so a reused object keeps the
				// ones from its first status.
				if(null == m_hpBar)
				{
					m_hpBar = UIManager.Instance.CreateUI("CardmonHPBar", GUINodeType.Invalid, null);
					Util.SetLayerRecursively(m_hpBar.gameObject, LayerMask.NameToLayer("Cardmon"));
					UpdateHPBarPos();
				}

				if(null == m_circle)
				{
					// The circle prefab path ends in the element name in lower case.
					string path = string.Format("Global/circle_{0}", m_property.element.ToString().ToLower());
					GameObject prefab = Resources.Load(path) as GameObject;
					m_circle = GameObject.Instantiate(prefab) as GameObject;
					
					// Assigning a parent keeps the world rotation, so the prefab's local rotation
					// is saved first and restored afterwards.
					var localRot = m_circle.transform.localRotation;
					
					m_circle.transform.parent = transform;
					m_circle.transform.localPosition = Vector3.zero;
					m_circle.transform.localRotation = localRot;
				}
				
				tag = "Cardmon";
				HitEffect1 = m_property.hitEffect1;
				HitEffect2 = m_property.hitEffect2;
				HitSound = m_property.hitSound;
				TargetEffect = m_property.targetEffect;
				TriggerEffect = m_property.triggerEffect;

				Kind = m_property.kind;
				Weapon = m_property.weapon;
				ElementRelationProperty = ElementRelationTable.GetProperty(m_property.element);
				Role = global::Role.Cardmon;

				// The AI states are set before the AI manager is enabled.
				ActionStateManager.SetAIStateManager(m_property.ai);
				AIStateManager.enabled = true;
				ID = m_property.id;

				//HACK. 미션박스에서 쪼그라든다는 현상. 무언가 체크 안한 것으로 보임. 박스 안에서 조정값 필요했음.
				collider.enabled = true;
				animation.enabled = true;
				NavMeshAgent.enabled = true;


				CreateSkill(m_status.SkillDatas);

				ResetMoveSpeed();
				// Battle form uses property.scale, while the card branch below uses cardScale.
				transform.localScale = new Vector3(m_property.scale, m_property.scale, m_property.scale);

				World.Instance.GetFirstSector().Enter(gameObject);

			}
			else if (param is CardmonProperty)
			{
				// Card display only: navigation stays off so the model stays where it is placed.
				m_property = param as CardmonProperty;
				Kind = m_property.kind;
				Weapon = m_property.weapon;
				transform.localScale = new Vector3(m_property.cardScale, m_property.cardScale,m_property.cardScale);
				
				NavMeshAgent.enabled = false;
				ID = m_property.id;
			}
		}
	}

	protected override void OnUse()
	{
		base.OnUse();
		ClearObserver();

		PartsSystem.ResetFade();
		SetActiveHPBar(true);
		SetActiveCircle(true);
		
		// The bar reads the status binder, so the HP shown follows the status values.
		if(null != m_hpBar)
			m_hpBar.DataBinder = m_status.DataBinder;
	}

	protected override void OnRestore()
	{
		// Cardmon data is reset before the base restore runs.
		ResetDatas();
		base.OnRestore();
	}

	public override Status Status
	{
		get { return m_status; }
	}

	public CardmonProperty Property { get { return m_property; } }
	public CardmonProperty OriginProperty { get { return m_originProperty; } }

	public void SetStatusUI(UIElement statusUI)
	{
		CoolTimeButton imgHp = statusUI.FindChild<CoolTimeButton>("HPCool");
		CoolTimeButton imgSkill = statusUI.FindChild<CoolTimeButton>("SkillCool");

		// Skill 0's bindings are copied into a new binder and Icon is removed from the copy, so
		// the skill button gets the skill's other values but not its icon, and the skill's own
		// binder keeps its Icon entry.
		DataBinder binder = new DataBinder();
		DataBinder skillBinder = GetSkillDataBinder(0);
		binder.Copy(skillBinder);
		binder.RemoveDelegator("Icon");
		
		imgSkill.DataBinder = binder;
		imgHp.DataBinder = this.Status.DataBinder;

		imgSkill.ButtonCallbackAlways = OnUseSkill;
	}

	private void OnUseSkill(UIElement button, DataBinder dataBinder)
	{
	}
};
