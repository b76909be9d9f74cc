/*
 * Implements the shared battle behaviour of characters and monsters: targeting, damage and
 * healing, death and reset, effects, skills and statistics. Targeting is kept two-sided, because
 * setting TargetCharacter also adds this character to, or removes it from, the target's attacker
 * list. Dead and ResetDatas rely on that list to clear everyone aiming at this character. Hit lets
 * observers edit the hit, scales the damage by the damage ratio and an element percentage, records
 * the HP actually lost, and calls Dead at zero HP. Dead monsters come back through a delayed
 * restore coroutine.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using SharedEngine;
using SharedEngine.Command;
using SharedEngine.Game;
using SharedEngine.UI;
using SharedEngine.Timer;

using Shared;
using Shared.Helper;
using Shared.UnityDebug;

//! \~korean MR 게임 캐릭터 
//! \~english SimpleRPG 게임의 캐릭터입니다.
[RequireComponent( typeof( MRSectorObject))]
public abstract class MRCharacter : SharedEngine.Game.BaseCharacter
{
#region EVENT
    /// <summary>
    /// Shared by every instance; Dead invokes it with the dying character whenever it is set.
    /// </summary>
    public static DeadCallBack  s_deadCallback;
#endregion


#region DATA 멤버
	protected UIRoot                        m_hpBar = null;
	protected GameObject                    m_circle;
	protected List<Skill>                   m_skills = new List<Skill>();
	protected GameObject[]                  m_aroundPos;        // 몬스터 주위 포지션
	
	// AI Properties
	private NavMeshAgent                    m_navMeshAgent = null;
	/// <summary>
	/// Holds the characters whose TargetCharacter is this one. Only the TargetCharacter setter
	/// changes it, through AddAttacker and RemoveAttacker, and duplicates are rejected.
	/// </summary>
	private List<MRCharacter>               m_attackers = new List<MRCharacter>();
	private MRCharacter                     m_targetCharacter = null;
	
	// Skill Properties
	private List<HitObserver>               m_hitObservers = new List<HitObserver>();
	private List<DamageObserver>            m_damageObservers = new List<DamageObserver>();
	
	// Node Properties
	private List<SharedEngine.Game.Effect>         m_effects = new List<SharedEngine.Game.Effect>();

    // Bone Properties
    private Transform                       m_topFXNode = null;
	private Transform                       m_centerFXNode = null;
    private Transform                       m_bottomFXNode = null;
    private Transform                       m_weaponFXNode = null;
    private Animation                       m_movementAnimation = null;

    /// <summary>
    /// While this is null, AddStatistics does nothing, so statistics are recorded only after the
    /// StatisticsGroup setter runs.
    /// </summary>
    private StatisticsGroup                 m_statisticsGroup;
#endregion

#region 프로터피
    public abstract Status Status { get; }
    public abstract MR.BattleType BattleType { get; }
    public string           HitEffect1 { get; set; }
    public string           HitEffect2 { get; set; }
    public string           HitSound { get; set; }
    public string           TargetEffect { get; set; }
    public string           TriggerEffect { get; set; }
    public float            DownTime { get; set; }      // 다운될때 지속시간
    public string           Kind { get; protected set; }
    public string           Weapon { get; protected set; }
    public MRCharacter      Owner { get; set; }
    public Transform        IdleTransform { get; set; }
    public Vector3          OriginPos { get; set; }
    public ElementRelationProperty ElementRelationProperty { get; protected set; }
    public int              ID { get; set; }
    /// <summary>
    /// Looked up once and cached. If the bone is missing, the field stays null and the search
    /// repeats on every access.
    /// </summary>
    public Transform	    TopFXNode
	{
		get
		{
			if( null == m_topFXNode )
			{
                m_topFXNode = Util.FindBone( transform, "fx_top");
			}
			return m_topFXNode;
		}
	}
	public Transform	    CenterFXNode
	{
		get
		{
			if( null == m_centerFXNode )
			{
                m_centerFXNode = Util.FindBone( transform, "fx_center");
            }
			return m_centerFXNode;
		}
	}
	public Transform        BottomFXNode
	{
		get
		{
			if( null == m_bottomFXNode )
			{
                m_bottomFXNode = Util.FindBone( transform, "fx_bottom");
			}
			return m_bottomFXNode;
		}
	}
	public Transform        WeaponFXNode
	{
		get
		{
			if( null == m_weaponFXNode )
			{
                // WeaponFXNode는 무기가 추가되므로 Resources.Load하지 않습니다.
                m_weaponFXNode = Util.FindBone( transform, "fx_weapon");
			}
			return m_weaponFXNode;
		}
	}
	/// <summary>
	/// Twelve child anchors at Constant.AroundPos offsets are created on first access and reused
	/// afterwards, so Constant.AroundPos needs at least twelve entries.
	/// </summary>
	public GameObject[]     AroundPos
	{
		get
		{
			// Attacker Pos
			if( m_aroundPos == null )
			{
				m_aroundPos = new GameObject[12];
				for( int i = 0; i < 12; ++i )
				{
					m_aroundPos[i] = new GameObject( string.Format( "AroundPos{0}", i));
					m_aroundPos[i].transform.parent = transform;
					m_aroundPos[i].transform.localPosition = Constant.AroundPos[i];
				}
			}
			return m_aroundPos;
		}
	}
	public Role             Role { get; set; }
	/// <summary>
	/// On first access, adds an Animation component to the movement bone and registers the
	/// hit_animation_01 clip under the name Shake, which ShakeMovement plays.
	/// </summary>
	public Animation        MovementAnimation
    {
        get
        {
            if( null == m_movementAnimation)
            {
                Transform movementBone = Util.FindBone( transform, "movement");
                Log.Error( null != movementBone, "캐릭터 {0}에 movement 가 존재하지 않습니다.", name);
                m_movementAnimation = movementBone.gameObject.AddComponent<Animation>();
                m_movementAnimation.AddClip( AssetManager.Animation.Retrieve( "hit_animation_01"), "Shake");
            }
            return m_movementAnimation;
        }
    }
    public DropInfo         DropInfo { get; set; }

    public MR.Element Element 
    { 
        get
        { 
            return Status.Element;
        }
        set 
        {
            
            // The relation property is refreshed together with the status element, so damage and
            // heal percentages follow the new element.
            ElementRelationProperty = ElementRelationTable.GetProperty( value );
            Status.Element = value;
        }
    }

    #region Battle Property
    /// <summary>
    /// Returns a copy, so callers may clear attacker targets while iterating without changing the
    /// array they are walking.
    /// </summary>
    public MRCharacter[]    Attackers
    {
        get
        {
            return m_attackers.ToArray();
        }
    }
    public NavMeshAgent     NavMeshAgent
	{
		get
		{
			if( null == m_navMeshAgent )
				m_navMeshAgent = GetComponent<NavMeshAgent>();
			return m_navMeshAgent;
		}
	}
    public MRCharacter      TargetCharacter
	{
		get
		{
			return m_targetCharacter;
		}
		set
		{
			// Assigning the current target again does nothing, so the target effect is not added
			// twice.
			if( m_targetCharacter == value )
				return;
			
			MRCharacter oldTarget = m_targetCharacter;
			MRCharacter newTarget = value;	// Add Attacker 하려면 Old Target 을 빼고 해야하므로 겹칠 수 있다.
            // Remove After Add, 아니면 Old Target 이 Null 이 될 수 있다.
			if( null != oldTarget)
			{
				oldTarget.RemoveAttacker(this);
                // An empty TargetEffect means no marker effect is shown on the target.
                if( TargetEffect.Length != 0)
                {
				    oldTarget.RemoveEffect( TargetEffect);
                }
			}
			if( null != newTarget)
			{
				Log.Error( !newTarget.IsDead, "NewTarget IsDead..!");
				newTarget.AddAttacker(this);
                if( TargetEffect.Length != 0)
                {
				    newTarget.AddEffect( TargetEffect);
                }
			}
			m_targetCharacter = newTarget;
		}
	}
	/// <summary>
	/// Only an HP of exactly zero counts as dead. Hit and Heal both return at once for a dead
	/// character.
	/// </summary>
	public bool           IsDead
	{
		get
		{
		    if( 0 == Status.HP)
		        return true;
		    return false;
		}
	}
    #region Movement
    // Movement Properties
    internal Vector3        MoveCommand { get; set; }
    #endregion

    // Skill Properties
    internal Skill          CastingSkill { get; set; }
    internal Skill          ReserveSkill { get; set; }
	#endregion

	#region REPORT
    // 신고 서버와 연동하는 객체
    private Statistics      Statistics { get; set; }
    internal StatisticsGroup StatisticsGroup
    {
        set
        {
            m_statisticsGroup = value;
            // Needs Status to be set, because the new entry is created from its icon and element.
            Statistics = m_statisticsGroup.CreateStatistics( Status.Icon, Status.Element);
        }
    }
    #endregion
#endregion

    public override void OnPostStart()
    {
    }

    public override void OnPostAwake()
    {
    }
	
	void AddAttacker( MRCharacter attacker)
	{
	    if( m_attackers.Contains( attacker))
	        return;
	    
		m_attackers.Add( attacker);
	}
	
	void RemoveAttacker( MRCharacter attacker)
	{
	    if( !m_attackers.Contains( attacker))
	        return;
	    
		m_attackers.Remove( attacker);
	}

    /// <summary>
    /// Waits 3.3 seconds and then calls Restore; Dead registers it only for monsters.
    /// </summary>
    IEnumerator<CoroutinePhase> RestoreCoroutine()
    {
        yield return Suspend.Do( 3.3f);
        Restore();
    }

	//! \~korean 스킬 생성 
	//! \~english Create Skill
	protected void CreateSkill( params int[] skillIDs )
    {
        // Zero IDs are skipped. Unlike the SkillData overload, this one appends to the existing
        // skills without clearing them.
        Log.Error( ( null != skillIDs), "(MRCharacter.CreateSkill) skillIDs가 null값입니다.");
        foreach( int id in skillIDs)
        {
            if( 0 == id)
                continue;

            var prop = SkillTable.GetProperty( id);
            Log.Error( ( null != prop), "(Skill.CreateSkill) ID {0}에 해당하는 SkillProperty가 Table에 존재하지 않습니다", id);
		    var data = new SkillData( prop);
            var skill = new Skill( data, this);
			m_skills.Add( skill);
        }
	}

	//! \~korean 스킬 생성 
	//! \~english Create Skill
	protected void CreateSkill( SkillData[] skillDatas)
	{
	    // Existing skills are dropped so that the list matches skillDatas exactly.
	    m_skills.Clear();
		Log.Error( ( null != skillDatas), "(MRCharacter.CreateSkill) skillIDs가 null값입니다.");
        foreach( var data in skillDatas)
        {
			var skill = new Skill( data, this);
			m_skills.Add( skill);
		}
	}

    //! \~korean HP바를 업데이트 합니다.
    //! \~english Update HP Bar
    protected void UpdateHPBarPos()
	{
        // Without an HP bar nothing moves; otherwise, Update makes the bar follow the fx_top bone
        // every frame.
        if (null == m_hpBar)
			return;
		
		Vector3 pos = TopFXNode.position;
        m_hpBar.transform.position = pos;
    }
	
	protected void Dead()
	{
        // Collider 만 제거하면 Attacker에 등록되지 않기 때문에 정상적인 변수설정이 가능하다.
        collider.enabled = false;
		
		// Setting an attacker's target to null calls RemoveAttacker on this character, which
		// changes m_attackers, so the loop walks a copy.
		MRCharacter[] attackers = m_attackers.ToArray();
		foreach( var attacker in attackers)     // 클론을 사용해서 삭제하므로 문제가 없어요.
			attacker.TargetCharacter = null;
		// Also removes this character from its own target's attacker list and drops its target
		// effect there.
		TargetCharacter = null;
		
		ActionStateManager.SetTransition( "Dead");
        SetActiveHPBar( false);
        SetActiveCircle( false);
		
	    // The sector is left here, which is why ResetDatas leaves the sector only for characters
	    // that are still alive.
	    PlayData.Sector.Leave( gameObject);
        BuffManager.RemoveAll();
        RemoveAllEffect();
        
        if ( null != s_deadCallback)
            s_deadCallback( this);

        // Monster Restore
		AIStateManager.ResetState();
		AIStateManager.enabled = false;

        // Only monsters fade out and get the delayed restore; characters with any other role stay
        // dead.
        if (Role.Monster ==
            Role)
        {
            PartsSystem.FadeOut();
            PlanarShadow.FadeOut();
            DisableDefaultFX();

            // 몬스터는 잠시후 다시 살아나도록 한다.
            SingleTon<CoroutineManager>.Instance.Register( RestoreCoroutine(), TimerType.Unity, true);
        }
    }

    //! \~korean 다른 캐릭터로 부터 내가 대체됩니다.
	protected void ResetDatas()
	{
        // UI
        SetActiveHPBar( false);
        // After the UI is hidden, the steps below stop action states and clear the casting skill,
        // target, buffs and statistics, then return the HP bar, so the object can be reused.
        SetActiveCircle( false);
		
		ActionStateManager.ResetState();
		ActionStateManager.enabled = false;
		
		// Skill Properties
		CastingSkill = null;
		
        TargetCharacter = null;
        BuffManager.RemoveAll();
        Statistics = null;
        m_statisticsGroup = null;
        if( null != m_hpBar)
        {
            m_hpBar.Restore();
            m_hpBar = null;
        }

        // Stage 를 갱신할 때 호출되므로 Sector Leave 를 호출해
        // Character 풀에 넣어준다.
        if( null != Status)
        {
            // A dead character already left its sector in Dead, so only a living one clears its
            // attackers and leaves the sector here.
            if( !IsDead)
            {
                AIStateManager.enabled = false;

                MRCharacter[] attackers = m_attackers.ToArray();
                foreach (MRCharacter attacker in attackers)     // Clone 으로 돌리니 상관없다.
                    attacker.TargetCharacter = null;
                World.Instance.GetFirstSector().Leave(gameObject);
            }
        }
    }
    
    //! \~korean AI 흉내내는 ActionState (안쓰는게 약간 귀찮음.)
    internal void ShakeMovement()
    {
        MovementAnimation.Play("Shake");
    }

	internal HitInfo GetHitInfo()
	{
		// Stamps this character as the attacker, so Hit can read its element and relation property
		// and credit damage statistics to it.
		var retval = Status.GetHitInfo( BattleType);
        retval.attacker = this;
        return retval;
	}

    public HitInfo GetHitInfoNoCritical()
    {
        var retval = Status.GetHitInfoNoCritical( BattleType);
        retval.attacker = this;
        return retval;
    }

    internal HealInfo GetHealInfo( HealType healType, int ratio)
    {
        var retval = Status.GetHealInfo( healType, ratio);
        retval.healer = this;
        return retval;
    }

	//! \~korean 데미지를 입힙니다. <br/> isNotify : Hit Observer 에게 메시지를 전달할지 말지 결정합니다.
	internal void Hit( HitInfo hitInfo, bool isNotify = true)
	{
	    if( IsDead)
	        return;

	    // Observers receive the hit by reference and may change it, including its damage, before
	    // anything is applied. Passing isNotify as false skips them.
	    if( isNotify)
            m_hitObservers.ForEach(rhs => { rhs( ref hitInfo); });

        // A hit whose damage is zero after the observers ends here, with no HP change, statistics
        // or shake.
        if( 0 == hitInfo.damage)
            return;
		
		// The damage is scaled by DamageRatio and raised to at least 1; for example, damage 50
		// with a ratio of 0.8 gives 40.
		int damage = Mathf.Max( Mathf.RoundToInt( hitInfo.damage * Status.DamageRatio), 1);
		var additionalValue = 100;

        // In Colosseum mode, the percentage comes from a table keyed by the colosseum element and
        // the attacker's element, and the defender's element picks the column. Any other defender
        // element keeps 100.
        if( PlayMode.Colosseum == PlayData.PlayMode)
        {
            var colosseData = SingleTon<ColosseumData>.Instance;
            ColosseumElement elementData = ColosseumElementTable.GetElementData(colosseData.Element,
                                                                                hitInfo.attacker.Element);
            switch (Status.Element)
            {
                case MR.Element.Fire:
                    additionalValue = elementData.fire;
                    break;

                case MR.Element.Tree:
                    additionalValue = elementData.tree;
                    break;

                case MR.Element.Water:
                    additionalValue = elementData.water;
                    break;
            }
        }
        else
        {
		    // Outside Colosseum, the attacker's element relation gives the percentage against the
		    // defender's element.
		    additionalValue = hitInfo.attacker.ElementRelationProperty.GetAdditionalValue( Status.Element);
        }
		

		// The multiplier is a percentage: 40 damage at 150 becomes 60, and at 50 becomes 20. A
		// percentage of 0 brings damage back to 0 even after the minimum of 1.
		damage = Mathf.RoundToInt( damage * additionalValue / 100f);

		// validDamage is read from Status.HP before and after the subtraction rather than taken
		// from damage. Observers and statistics therefore get the amount HP really dropped by.
		int validDamage = Status.HP;
	    Status.HP -= damage;
        validDamage -= Status.HP;           // 몬스터의 남은 HP가 표시되므로 몬스터가 죽을때 Damaged Statistics 시에 validDamage를 이용한다.
		
		m_damageObservers.ForEach(rhs => { rhs( this, validDamage); });
		
		if( 0 == Status.HP)
		{
			Dead();
		}
		else if( ( null == TargetCharacter) && !hitInfo.attacker.IsDead)
		{
            // A surviving character without a target retaliates against a living attacker, but
            // only when the relation matrix marks the two tags as enemies.
            var relation = RelationMatrix.Instance.GetRelationShip( tag, hitInfo.attacker.tag);
			if( Relation.Enemy == relation.relation )
				TargetCharacter = hitInfo.attacker;
		}

		// Statistics are recorded even on the killing blow, after Dead has already run.
		hitInfo.attacker.AddStatistics( StatisticsType.Damage, validDamage);
        AddStatistics( StatisticsType.Damaged, validDamage);
        
        ShakeMovement();
        
        // Show Damage Effect
        if ( Config.IsShowDamageEffect && 
             HitReason.Skill == hitInfo.hitReason)
        {
            // Numbers are shown only for skill hits. Critical hits use their own effect with a
            // plain number, and other hits get a colour prefix that differs for monsters and the
            // PVPEnemy tag.
            SharedEngine.Game.Effect hitEffect;
            
            if (hitInfo.isCritical)
            {
                hitEffect = EffectPlayer.Play("fx_ui_criticaldamage", TopFXNode.position);
                hitEffect.GetComponent<DynamicTextBox>().SetText(damage);
            }
            else
            {
                string damageValue = string.Empty;
                if (Role.Monster == Role ||
                    "PVPEnemy" == tag)
                {
                    damageValue = string.Format("#ffffff#{0}", damage);
                }
                else
                {
                    damageValue = string.Format("#ff0000#{0}", damage);
                }
                
                hitEffect = EffectPlayer.Play("fx_ui_damage1", TopFXNode.position);
                hitEffect.GetComponent<DynamicTextBox>().SetText(damageValue);
            }
        }
    }

    //! \~korean 캐릭터의 HP를 Health 만큼 회복시킵니다.
    internal void Heal( HealInfo healInfo)
    {
        if( IsDead)
            return;
		
		// Heals other than MaxHP are scaled by the healer's element relation to the stage element.
		if( HealType.MaxHP != healInfo.type)		// 최대 HP 회복은 원소 상관 없이 회복 됩니다.
		{
			int additionalValue = healInfo.healer.ElementRelationProperty.GetAdditionalValue( PlayData.StageEelement );
			// The result is truncated to an int; for example, 15 at a percentage of 50 gives 7.
			healInfo.value = (int)(healInfo.value * additionalValue / 100f);
		}

		// The critical calculation runs after element scaling, so it works on the scaled value.
		if( HealType.Atk == healInfo.type)
			healInfo.CalcCritical();

		// Like validDamage, validHealth is the real HP change and is what statistics use, while
		// the floating text shows healInfo.value.
		int validHealth = Status.HP;
        Status.HP += healInfo.value;
        validHealth = Status.HP - validHealth;
        
		healInfo.healer.AddStatistics( StatisticsType.Heal, validHealth);
		AddStatistics( StatisticsType.Healed, validHealth);

        if( Config.IsShowDamageEffect)
        {
            SharedEngine.Game.Effect hitEffect = EffectPlayer.Play( "fx_ui_healing", TopFXNode.position);
            hitEffect.GetComponent<DynamicTextBox>().SetText( healInfo.value);
        }
    }

    internal void AddHitObserver( HitObserver observer)
    {
        // The same delegate is registered at most once, and Hit calls observers in registration
        // order.
        if( m_hitObservers.Contains( observer))
            return;
        m_hitObservers.Add( observer);
    }

    internal void RemoveHitObserver( HitObserver observer)
    {
        m_hitObservers.Remove( observer);
    }

    internal void AddDamageObserver( DamageObserver observer)
    {
        if( m_damageObservers.Contains( observer))
            return;
        m_damageObservers.Add( observer);
    }

    internal void RemoveDamageObserver( DamageObserver observer)
    {
        m_damageObservers.Remove( observer);
    }

    internal SharedEngine.Game.Effect AddEffect( string effectName)
    {
        // At most one effect is kept per name; a second request returns the running effect instead
        // of playing another.
        SharedEngine.Game.Effect retval = m_effects.Find( rhs => rhs.name == effectName);
        if( null != retval)
            return retval;

        retval = EffectPlayer.Play( effectName, transform);
        m_effects.Add( retval);
        return retval;
    }

    internal void RemoveEffect( string effectName)
    {
        // Empty names are ignored, which matches the empty-TargetEffect case in the
        // TargetCharacter setter.
        if( 0 == effectName.Length)
            return;

        SharedEngine.Game.Effect removeEffect = m_effects.Find( rhs => rhs.name == effectName);
        if( null == removeEffect)
            return;
        
        removeEffect.Stop();
        m_effects.Remove( removeEffect);
    }

    internal void RemoveAllEffect()
    {
        m_effects.ForEach( rhs => { rhs.Stop();});
        m_effects.Clear();
    }

	//! \~korean 마지막으로 사용 가능한 스킬을 반환합니다.
	internal Skill   GetAvailableSkill()
    {
        // Returns the first skill in list order whose condition is Available, or null if none is.
        Skill retval = m_skills.Find( rhs => Skill.Condition.Available == rhs.GetCondition());
        return retval;
    }
	//! \~korean AI 스킬
    internal Skill   GetAIAvailableSkill()
    {
        Skill retval = m_skills.Find( rhs => Skill.Condition.Available == rhs.GetAICondition());
        return retval;
    }
    //! \~korean 무기 쿨타임이 2.8 넘어가면 강제로 깜빡이 현상을 방지하는 코드 약 0.05~0.1초 딜레이가 바로 나갑니다.
    internal void GenerateCoolTime()
    {
        m_skills.ForEach(rhs => { rhs.GenerateCoolTime(); });
    }

    internal void SetActiveHPBar( bool isActive)
	{
        if( null == m_hpBar)
            return;
		m_hpBar.IsActive = isActive;
	}

    #region Battle Method
    internal void ClearObserver()
    {
         // Observer Restore
        m_damageObservers.Clear();
        m_hitObservers.Clear();
    }
     
    //! \~korean 공격자의 프로퍼티를 변경합니다.
    internal void AddStatistics( StatisticsType statisticsType, int value)
    {
        // Does nothing until a statistics group is set, and again after ResetDatas clears it.
        if( null == m_statisticsGroup)
            return;
        m_statisticsGroup.AddData( Statistics, statisticsType, value);
    }

    public void ResetAttackerTarget()
    {
        // Walks a copy, because each assignment removes that attacker from m_attackers.
        MRCharacter[] attackers = m_attackers.ToArray();
        foreach( var attacker in attackers)
            attacker.TargetCharacter = null;
    }
    #endregion
  //! \~korean  prototype : IMainUpdate	
	//! \~english Update
	public void Update()
	{
        // Update HP Bar
        UpdateHPBarPos();
		
		// Skills update only while a status exists and the character is alive; the HP bar position
		// updates in every case.
		if( null != Status)
		{
            if( !IsDead)
            {
                m_skills.ForEach(rhs => { rhs.Update(); });
            }
        }
    }

    //! \~korean 스킬의 DataBinder를 가져옵니다.
    public Shared.Data.DataBinder GetSkillDataBinder ( int index)
	{
		// Returns null for an index at or past the skill count.
		if( m_skills.Count <= index)
			return null;
		
		return m_skills[index].DataBinder;
	}
	//! \~korean 스킬을 사용합니다.
    public bool UseSkill( Skill skill)
    {
        // The skill is refused when the current action state cannot move to Skill, or when a skill
        // is already casting. Only after both checks is the state switched and skill.Use called.
        if( !ActionStateManager.Current.IsTransitionable( "Skill"))
        {
            return false;
        }

        Log.Error( Skill.Condition.Available == skill.GetCondition(), "(MRCharacter.UseSkill) {0} 스킬을 사용할 수 없는 상태에요.", skill.Property.name);

        // 같은 스킬이 동시에 걸릴 일은 없으므로 무시
        if( null != CastingSkill)
            return false;

        CastingSkill = skill;
        ActionStateManager.SetTransition( "Skill");
        skill.Use();
        return true;
    }

    public void ResetMoveSpeed()
    {
        // Copies the status's current move speed into the move controller, so it must be called
        // again after that speed changes.
        MoveController.Speed = Status.CurrentMoveSpeed;
    }

    public bool IsTargetInAttackRange()
    {
        return IsTargetInRange( Status.AtkRange);
    }

    public bool IsTargetInSight()
    {
        return IsTargetInRange( Status.Sight);
    }

    public bool IsTargetInRange( float range)
    {
        if( null == m_targetCharacter)
            return false;

        // The check uses world-space distance and is inclusive: a target exactly range units away
        // counts as in range, and having no target gives false.
        var vec = m_targetCharacter.transform.position - transform.position;
        float mag = vec.magnitude;
        if( range >= mag)
            return true;
        return false;
    }

    public void SetVisible( bool isVisible)
    {
        m_partsSystem.SetVisible( isVisible);
    }

	//! \~korean 원이미지를 활성화 시킵니다.
	public void SetActiveCircle( bool isActive)
	{
        // Does nothing when no circle was created for this character.
        if( null == m_circle )
			return;
		m_circle.SetActive( isActive );
	}
}
