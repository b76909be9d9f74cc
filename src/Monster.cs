/*
 * Sets up a monster from a mixed parameter array, choosing each step by the runtime type of each
 * entry. A status entry makes a full combat monster, and a bare property entry makes a model for
 * display only. Vector, rotation and string entries place the monster, turn it and pick its AI.
 * OnUse rebinds the HP bar to the same status, and OnRestore resets data before the base restore
 * runs.
 */
using SharedEngine.Game;
using SharedEngine.UI;

public sealed class Monster : MRCharacter
{
	//! 모든 프로퍼티
	
	public override MR.BattleType BattleType
	{
		get {return MR.BattleType.Invalid; }
	}
	
	MonsterProperty m_property = null;
	MonsterStatus m_status = null;
	
	protected override void OnPostInitialize(object[] parameters)
	{		
		foreach (var parameter in parameters)
		{
			//! 프로퍼티
			if (parameter is MonsterStatus)
			{
				m_status = parameter as MonsterStatus;
				m_property = m_status.Property;
				// Scale is uniform on all three axes and comes from the property's scale, while
				// the display branch below uses infoScale instead.
				transform.localScale = new UnityEngine.Vector3(m_property.scale, m_property.scale, m_property.scale);

				// The HP bar is created only once and then kept, so a repeated initialization just
				// rebinds it to the new status.
				if (null == m_hpBar)
				{
					m_hpBar = UIManager.Instance.CreateUI("MonsterHPBar", GUINodeType.Invalid);
					UpdateHPBarPos();
				}
				//! 캐릭터의 HP Bar마다 업데이트하게 할 수 있음.
				m_hpBar.DataBinder = m_status.DataBinder;		
				
				HitEffect1 = m_property.hitEffect1;
				HitEffect2 = m_property.hitEffect2;
				HitSound = m_property.hitSound;
				TargetEffect = m_property.targetEffect;
				TriggerEffect = m_property.triggerEffect;	
				
				Kind = m_property.kind;
				Weapon = m_property.weapon;
				
				this.Role = global::Role.Monster;
				this.ID = m_property.id;
				
				collider.enabled = true;
				NavMeshAgent.enabled = true;
				
				CreateSkill(m_property.SkillList);
				ResetMoveSpeed();
				
				World.Instance.GetFirstSector().Enter(this.gameObject);
			}
			//! 위치값
			else if (parameter is UnityEngine.Vector3)
			{
				// The agent is switched off around the assignment so the position is applied to
				// the transform directly rather than through an active agent.
				NavMeshAgent.enabled = false;
				transform.position = (UnityEngine.Vector3)(parameter);
				NavMeshAgent.enabled = true;
			}
			//! 방향
			else if (parameter is UnityEngine.Quaternion)
			{
				transform.rotation = (UnityEngine.Quaternion)(parameter);
			}
			else if (parameter is string)
			{
				var agent = (string)parameter;
				ActionStateManager.SetAIStateManager(agent);
				AIStateManager.enabled = true;
			}
			//! 레이드 정보보기 퀘보기용
			else if (parameter is MonsterProperty)
			{
				// This display path sets up no status, HP bar, skills or sector entry, and it
				// leaves the agent off.
				m_property = parameter as MonsterProperty;
				Kind = m_property.kind;
				ID = m_property.id;
				Weapon = m_property.weapon;
				NavMeshAgent.enabled = false;
				transform.localScale = new UnityEngine.Vector3(m_property.infoScale, m_property.infoScale, m_property.infoScale);
			}
		}


		// This is recorded after every parameter is handled, so it holds the position from a
		// Vector3 entry when one was passed.
		OriginPos = transform.position;

	}
	
	//! 재사용됨
	protected override void OnUse()
	{
		base.OnUse();
		
		//! 메모리를 비우기위해 옵저버 제거.
		ClearObserver();
		PartsSystem.ResetFade();
		SetActiveHPBar(true);
		SetActiveCircle(true);
		if (null != m_hpBar)
		{
			m_hpBar.DataBinder = m_status.DataBinder;
		}
		
		PlanarShadow.FadeIn();

		DropInfo = null;
	}

	//! 다시 기본 설정으로 돌아가야함.
	protected override void OnRestore()
	{
		ResetDatas();
		
		base.OnRestore();
	}

	//! 프로퍼티
	public override Status Status
	{
		get { return m_status; }
	}
	
	//! 프로퍼티
	public MonsterProperty Property
	{
		get { return m_property; }
	}

	//! 움직이는 거리.
	public float MoveDistance { get { return 5.0f;} }
};
