/*
 * Holds the account-side data of one cardmon, including ids, level, reinforcement, exp, gems and
 * the images bound to UI. All three constructors call InitializeData. It looks up the origin
 * property, swaps to the transform property when the cardmon is transformed and eligible, and
 * fills the stat and image fields. It then recomputes max level, exp progress, battle stats and
 * the reinforce image. Setting IsTransformed reruns the whole setup from the origin id with the
 * current values and a null gem list, so the gem loop is skipped.
 */
using UnityEngine;
using System;
using Shared.Data;
using Shared.Helper;
using MR;
using Shared;
using SharedEngine.Game;
using SharedEngine.UI;

using DataBinder = Shared.Data.DataBinder;


internal sealed class CardmonData : ActorData
{
	private CardmonProperty	m_property;
	private CardmonProperty	m_originProperty;
	/// <summary>
	/// Set only by UpdateTransformIcon when the cardmon is transformed.
	/// </summary>
	private CardmonProperty	m_transformProperty;

	private bool	m_isTransform;

	/// <summary>
	/// Reset to the "empty" image on every setup; switches to the develop icon only when a
	/// transform is available but not yet done.
	/// </summary>
	private DataSource<ImageCompositor>		m_transformIcon		= new DataSource<ImageCompositor>(null);

	public CardmonData(int cardmonID, int level, int reinforceLv, int totalExp, long uid, bool isTransform, short[] gems = null) : base(uid, ActorType.Cardmon)
	{
		InitializeData(cardmonID, level, reinforceLv, 0, totalExp, 0, gems, isTransform);
	}

	public CardmonData(MR.Cardmon data) : base(data.uid, ActorType.Cardmon)
	{
		InitializeData(data.id, data.level, data.reinforceLevel, data.reinforcePoint, data.exp, data.registered, data.gems, data.transformed);
	}

	/// <summary>
	/// A newly added item starts at level 1 with no reinforcement, no exp and no transform.
	/// </summary>
	public CardmonData(AddedItem data) : base(data.itemUID, ActorType.Cardmon)
	{
		InitializeData(data.itemID, 1, 0, 0, 0, 0, null, false);
	}

	public CardmonProperty OriginProperty { get { return m_originProperty; } }
	public CardmonProperty Property { get { return m_property; } }
	/// <summary>
	/// Reports the current property's id, which for a transformed cardmon comes from the transform
	/// table; OriginalID keeps the origin id.
	/// </summary>
	public override int ItemID { get { return m_property.id; } }

	public int TransformID { get { return m_originProperty.transformID; } }
	
	public bool IsTransformable
	{
		get
		{
			// Needs both level 40 or more and a nonzero transform id; for example, level 40 with
			// transformID 0 gives false.
			if(m_level.Data < 40 || m_originProperty.transformID == 0)
				return false;

			return true;
		}
	}

	public bool IsTransformed
	{
		get { return m_isTransform; }
		set
		{
			InitializeData(m_originProperty.id, m_level.Data, m_reinforceLevel.Data, m_reinforcePoint.Data, m_totalExp.Data, m_registeredIdx, null, value);
		}
	}

	public bool IsExecuteTransform
	{
		get
		{
			if(!IsTransformable || IsTransformed)
				return false;

			return true;
		}
	}

	public override DataBinder		DataBinder
	{
		get
		{
			// LevelReward and TransformIcon are set on the base binder on every read.
			DataBinder	b = base.DataBinder;
			b.SetDelegator("LevelReward", OriginProperty.LevelReward.Delegator);
			b.SetDelegator("TransformIcon",			m_transformIcon.Delegator);
			return b;
		}
	}

	private void		InitializeData(int characterID, int level, int reinforceLv, int reinforcePts, int totalExp, int registered, short[] gems, bool isTransform)
	{
		m_originProperty	= CardmonTable.GetProperty(characterID);
		m_property			= m_originProperty;

		// m_isTransform and m_level must be set before UpdateTransformIcon, because
		// IsTransformable and IsTransformed read them. The icon is reset first so no earlier icon
		// remains.
		m_transformIcon.Data = AssetManager.ImageCompositor.Retrieve("empty");

		m_isTransform = isTransform;
		m_level.Data = level;
		// This may replace m_property, so it must run before every m_property read below.
		UpdateTransformIcon();

		m_nameID.Data = m_property.nameID;
		m_smallNameID.Data = m_property.smallNameID;
		
		m_atkSpeed.Data				= m_property.atkSpeed;
		// "#.##" drops trailing zeros and a leading zero, so a result of 2 prints as "2" and 0.5
		// as ".5".
		m_atkCountPerSec.Data		= string.Format("{0:#.##}", 1/m_atkSpeed.Data);
		m_atkRange.Data				= m_property.atkRange;
		m_moveSpeed.Data			= m_property.speed;
		m_sight.Data				= m_property.sight;
		m_respawnTime.Data			= m_property.respawnTime;
		m_hourlyPay.Data			= m_property.hourlyPay;

		m_reinforceLevel.Data		= reinforceLv;
		m_reinforcePoint.Data		= reinforcePts;
		m_totalExp.Data				= totalExp;

		m_portrait.Data				= AssetManager.ImageCompositor.Retrieve(m_property.icon);
		m_grade						= m_property.grade;
		m_battleType				= m_property.battleType;
		Element						= m_property.element;
		
		m_elementImage.Data			= MRUtil.GetActorElement(m_property.element);
		// Grade is padded to two digits, so grade 3 looks up "mp_ui_card_grade03".
		m_gradeImage.Data			= AssetManager.ImageCompositor.Retrieve(string.Format("mp_ui_card_grade{0:00}",m_property.grade));
		m_gradeImage02.Data			= AssetManager.ImageCompositor.Retrieve(string.Format("mp_ui_card_class{0:00}", m_property.grade));
		m_battleTypeImage.Data		= MRUtil.GetBattleTypeIcon(m_property.battleType);

		m_name						= string.Format("{0}_{1}",m_property.actor,m_property.role.ToLower());
		
		// Sell gold and the original id come from the origin property even when transformed.
		SellGold					= m_originProperty.sellGold;
		OriginalID					= m_originProperty.id;

		CreateSkillData(new int[1]{m_property.skill});
		
		if(gems!=null)
		{
			// Gem i goes into slot i.
			for(int iGem=0; iGem<gems.Length; iGem++)
			{
				m_gem.SetData(iGem, gems[iGem]);
			}
		}

		// Max level comes first because UpdateNextLvExp compares Level with MaxLevel.
		UpdateMaxLevel();
		UpdateNextLvExp();
		UpdateBattleStatus();
		UpdateReinforceImage();
	}

	protected override void			UpdateMaxLevel()
	{
		//Actor max level graph arg
		m_maxLevel.Data = 25 + m_reinforceLevel.Data * 3;
	}

	public override void UpdateBattleStatus()
	{
		// Level is capped at 40 and mapped to 0..1 over levels 1..40. With hp 100 and maxHP 500,
		// level 20 gives 100 + round(400 * 19/39) = 100 + 195 = 295.
		int level = Mathf.Min(40, m_level.Data); // Lv 40 까지 키운 이후, 변신결과
		float levelRate = ((float)(level-1)) / (40 - 1);

		m_maxHP.Data			= m_property.hp + (Mathf.RoundToInt((m_property.maxHP - m_property.hp) * levelRate));
		m_atk.Data				= m_property.atk + (Mathf.RoundToInt((m_property.maxAtk - m_property.atk) * levelRate));
		m_def.Data				= m_property.def + (Mathf.RoundToInt((m_property.maxDef - m_property.def) * levelRate));
		m_critical.Data			= m_property.critical + (Mathf.RoundToInt((m_property.maxCritical - m_property.critical) * levelRate));
		m_criticalDamage.Data	= m_property.criticalDamage + (Mathf.RoundToInt((m_property.maxCriticalDamage - m_property.criticalDamage) * levelRate));

		// Above 40 a share of the gap between the transform maximum and the normal maximum is
		// added over 15 levels; level 46 gives 6/15 = 0.4 of that gap.
		if(m_level.Data > 40)
		{
			level = m_level.Data - 40;
			levelRate = ((float)level) / (55 - 40);

			m_maxHP.Data += Mathf.RoundToInt((m_property.maxTransHP - m_property.maxHP) * levelRate);
			m_atk.Data += Mathf.RoundToInt((m_property.maxTransAtk - m_property.maxAtk) * levelRate);
			m_def.Data += Mathf.RoundToInt((m_property.maxTransDef - m_property.maxDef) * levelRate);
			m_critical.Data += Mathf.RoundToInt((m_property.maxTransCritical - m_property.maxCritical) * levelRate);
			m_criticalDamage.Data += Mathf.RoundToInt((m_property.maxTransCriticalDamage - m_property.maxCriticalDamage) * levelRate);
		}

		// Reinforcement adds a tenth of the add value per reinforce level, rounded; addHP 30 at
		// reinforce level 3 gives +9.
		m_maxHP.Data		+= Mathf.RoundToInt(1.0f * m_property.addHP * m_reinforceLevel.Data / 10);
		m_atk.Data			+= Mathf.RoundToInt(1.0f * m_property.addAtk * m_reinforceLevel.Data / 10);
		m_def.Data			+= Mathf.RoundToInt(1.0f * m_property.addDef * m_reinforceLevel.Data / 10);
		m_critical.Data		+= Mathf.RoundToInt(1.0f * m_property.addCritical * m_reinforceLevel.Data / 10);
		m_criticalDamage.Data += Mathf.RoundToInt(1.0f * m_property.addCriticalDamage * m_reinforceLevel.Data / 10);
		
		
		m_atkSpeed.Data = m_property.atkSpeed;
		m_atkCountPerSec.Data = string.Format("{0:#.##}", 1 / m_atkSpeed.Data);

		// Gem bonuses are applied last, on top of level and reinforcement.
		UpdateGemStatus();
	}

	protected override void		UpdateNextLvExp()
	{
		int currLevelTotalExp, nextLevelTotalExp;

		// At max level both exp fields read 0 and no table lookup happens.
		if(Level == MaxLevel)
		{
			m_nextLvExp.Data = 0;
			m_currentExp.Data = 0;
			return;
		}

		// The table gives the total exp at the start of the current and the next level for the
		// origin grade. For example, total 1500 with starts 1200 and 2000 gives 800 needed and 300
		// earned.
		CardmonLevelTable.GetNextExp(OriginProperty.grade, m_totalExp.Data, out currLevelTotalExp, out nextLevelTotalExp);

		m_nextLvExp.Data = nextLevelTotalExp - currLevelTotalExp;
		m_currentExp.Data = m_totalExp.Data - currLevelTotalExp;
	}

	protected override void	SetRegisterIndex(int index)
	{
		m_registeredIdx				= index;
		// -1 clears the mark. Otherwise slots are grouped by six, so indexes 0 to 5 show mark 01
		// and index 6 shows 02.
		m_equipMark.Data			= AssetManager.ImageCompositor.Retrieve((-1==index)? "empty" : string.Format("mp_ui_equip_mark{0:00}", (index/6)+1));
	}

	protected override void SetRegisterPartTimeIndex(int index)
	{
		m_partTimeIdx				= index;
		m_albaMark.Data				= AssetManager.ImageCompositor.Retrieve((-1==index)? "empty" : "mp_ui_alba_mark01");
		}

	public override void LoadRenderActor()
	{
		// The render actor is built from the property in use at the first call; later transforms
		// do not rebuild it.
		if (m_renderActor != null)
		{
			// 한번 로드 하면 절대로 지워지지 않음. 
			return;
		}

		m_renderActor = SingleTon<RenderActorManager>.Instance.GetRenderedActor(m_property);
		m_icon.Data = m_renderActor.image;		
	}

	public void UpdateTransformIcon()
	{
		// When not transformable, the property stays the origin and the icon stays "empty".
		if(!IsTransformable)
			return;

		if(IsTransformed)
		{
			// When transformed, the icon is left as "empty" and stats come from the transform
			// table.
			m_transformProperty = CardmonTransformTable.GetProperty(m_originProperty.transformID);
			m_property	= m_transformProperty;
		}
		else
			m_transformIcon.Data = AssetManager.ImageCompositor.Retrieve("mp_ui_equip_develop01");
	}

};
