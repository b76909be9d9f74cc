/*
 * Holds an actor's stats, experience, reinforcement, gem and skill state, and exposes it to the UI
 * through a DataBinder that is built on first use and maps named keys to the fields' delegators.
 * Subclasses supply the rules. Setting Level, TotalExp, ReinforceLevel or gem data calls abstract
 * hooks such as UpdateBattleStatus, UpdateMaxLevel and UpdateNextLvExp, which recompute the
 * derived values. UpdateGemStatus applies gem bonuses on top of whatever the stat fields currently
 * hold. CreateSkillData rebuilds the skill list from table lookups. The render actor is loaded the
 * first time RenderedActor is read.
 */
using Shared;
using Shared.Data;
using Shared.UnityDebug;
using SharedEngine.UI;
using System.Collections.Generic;
using MR;
using SharedEngine.Game;

abstract class ActorData : ItemData
{
	public const float ReinforceRatio = 0.01f;

	protected RenderActor m_renderActor = null;

	//	read only
	protected DataSource<ActorData> m_self = new DataSource<ActorData>(null);
	protected DataSource<int> m_nameID = new DataSource<int>(0);
	protected DataSource<int> m_smallNameID = new DataSource<int>(0);  
	/// <summary>
	/// Total experience is not registered in the DataBinder, so the UI sees experience only through
	/// the ExpCurrent and ExpMax keys.
	/// </summary>
	protected CryptoInt m_totalExp = new CryptoInt(0);
	protected CryptoInt m_currentExp = new CryptoInt(0);
	protected CryptoInt m_nextLvExp = new CryptoInt(0);
	protected CryptoInt m_maxHP = new CryptoInt(0);
	protected CryptoInt m_atk = new CryptoInt(0);
	protected CryptoFloat m_atkRange = new CryptoFloat(0.0f);
	protected CryptoFloat m_atkSpeed = new CryptoFloat(0.0f);
	protected DataSource<string> m_atkCountPerSec = new DataSource<string>("");
	protected CryptoInt m_def = new CryptoInt(0);
	protected CryptoFloat m_moveSpeed = new CryptoFloat(0.0f);
	protected CryptoFloat m_sight = new CryptoFloat(0.0f);
	protected CryptoInt m_critical = new CryptoInt(0);
	protected CryptoInt m_criticalDamage = new CryptoInt(100);
	protected CryptoInt m_hourlyPay = new CryptoInt(100);
	protected CryptoInt m_level = new CryptoInt(0);
	protected CryptoInt m_maxLevel = new CryptoInt(0);
	protected DataSource<ImageCompositor> m_icon = new DataSource<ImageCompositor>(null);
	protected DataSource<ImageCompositor> m_elementImage = new DataSource<ImageCompositor>(null);
	protected DataSource<ImageCompositor> m_gradeImage = new DataSource<ImageCompositor>(null);
	protected DataSource<ImageCompositor> m_gradeImage02 = new DataSource<ImageCompositor>(null);
	protected DataSource<ImageCompositor> m_portrait = new DataSource<ImageCompositor>(null);
	protected DataSource<ImageCompositor> m_battleTypeImage = new DataSource<ImageCompositor>(null);
	protected DataSource<ImageCompositor> m_equipMark = new DataSource<ImageCompositor>(null);
	protected DataSource<ImageCompositor> m_reinforceGrade = new DataSource<ImageCompositor>(null);
	protected DataSource<ImageCompositor> m_albaMark = new DataSource<ImageCompositor>(null);
	protected CryptoInt m_reinforcePoint = new CryptoInt(0);
	protected CryptoInt m_reinforceLevel = new CryptoInt(0);
	protected DataSource<int> m_respawnTime = new DataSource<int>(0);
	protected int m_grade;
	/// <summary>
	/// Both indexes start at -1. The RegisteredSlotIdx and RegisteredPartTimeIndex setters hand new
	/// values to the abstract SetRegister hooks instead of writing these fields directly.
	/// </summary>
	protected int m_registeredIdx = -1;
	protected int m_partTimeIdx = -1;
	protected string m_name = "";
	protected List<SkillData> m_skillDataList = new List<SkillData>();
	protected Gem m_gem = new Gem();

	private DataBinder m_dataBinder = null;

	private ActorType m_actorType = ActorType.Invalid;
	protected BattleType m_battleType;

	/// <summary>
	/// Keeps the actor type here; the unique ID is stored by ItemData.
	/// </summary>
	public ActorData(long uid, ActorType actorType) : base(uid)
	{
		m_actorType = actorType;
	}

	public override DataBinder DataBinder
	{
		get
		{
			// The binder is created once and then reused. m_self is pointed at this instance only
			// at that moment, so the "Self" key holds null until some code reads DataBinder.
			if (null == m_dataBinder)
			{
				m_self.Data = this;
				m_dataBinder = new DataBinder();
				m_dataBinder.SetDelegator("NameID", m_nameID.Delegator);
				m_dataBinder.SetDelegator("SmallNameID", m_smallNameID.Delegator);
				m_dataBinder.SetDelegator("HPMaxNumber", m_maxHP.Delegator);
				m_dataBinder.SetDelegator("AtkNumber", m_atk.Delegator);
				m_dataBinder.SetDelegator("AtkSpeedString", m_atkCountPerSec.Delegator);
				m_dataBinder.SetDelegator("DefNumber", m_def.Delegator);
				m_dataBinder.SetDelegator("CriticalChanceNumber", m_critical.Delegator);
				m_dataBinder.SetDelegator("CriticalDamageNumber", m_criticalDamage.Delegator);
				m_dataBinder.SetDelegator("LevelNumber", m_level.Delegator);
				m_dataBinder.SetDelegator("MaxLevelNumber", m_maxLevel.Delegator);
				m_dataBinder.SetDelegator("ReinforceLevelNumber", m_reinforceLevel.Delegator);
				m_dataBinder.SetDelegator("ReinforcePointNumber", m_reinforcePoint.Delegator);
				m_dataBinder.SetDelegator("RespawnTimeNumber", m_respawnTime.Delegator);
				m_dataBinder.SetDelegator("HourlyPayNumber", m_hourlyPay.Delegator);
				m_dataBinder.SetDelegator("ExpCurrent", m_currentExp.Delegator);
				m_dataBinder.SetDelegator("ExpMax", m_nextLvExp.Delegator);
				m_dataBinder.SetDelegator("Icon", m_icon.Delegator);
				m_dataBinder.SetDelegator("Grade", m_gradeImage.Delegator);
				m_dataBinder.SetDelegator("Grade02", m_gradeImage02.Delegator);
				m_dataBinder.SetDelegator("BattleType", m_battleTypeImage.Delegator);
				m_dataBinder.SetDelegator("Element", m_elementImage.Delegator);
				m_dataBinder.SetDelegator("Portrait", m_portrait.Delegator);
				m_dataBinder.SetDelegator("EquipMark", m_equipMark.Delegator);
				m_dataBinder.SetDelegator("ReinforceGrade", m_reinforceGrade.Delegator);
				m_dataBinder.SetDelegator("AlbaMark", m_albaMark.Delegator);
				m_dataBinder.SetDelegator("Self", m_self.Delegator);
			}

			return m_dataBinder;
		}
	}
	//=========================variable================

	//=========================property================
	public ActorType ActorType
	{
		get
		{
			return m_actorType;
		}
	}

	public int MaxHP
	{
		get
		{
			return m_maxHP.Data;
		}
	}

	public int Atk
	{
		get
		{
			return m_atk.Data;
		}
	}

	public float AtkSpeed
	{
		get
		{
			return m_atkSpeed.Data;
		}
	}

	public float AtkCountPerSec
	{
		get
		{
			// This is the inverse of the attack interval. An AtkSpeed of 0.5 gives 2 attacks per
			// second, and an AtkSpeed of 0 gives float infinity rather than an exception.
			return 1.0f / m_atkSpeed.Data;
		}
	}

	public int Def
	{
		get
		{
			return m_def.Data;
		}
	}

	public int Critical
	{
		get
		{
			return m_critical.Data;
		}
	}

	public int CriticalDamage
	{
		get
		{
			return m_criticalDamage.Data;
		}
	}

	public int HourlyPay
	{
		get
		{
			return m_hourlyPay.Data;
		}
	}

	public int Level
	{
		get
		{
			return m_level.Data;
		}
		set
		{
			m_level.Data = value;
			// Every assignment recomputes battle stats through the subclass hook, even when the
			// same level is assigned again.
			UpdateBattleStatus();
		}
	}

	public int TotalExp
	{
		get
		{
			return m_totalExp.Data;
		}
		set
		{
			m_totalExp.Data = value;
			// Next-level experience is derived from total experience by the subclass. The
			// CurrentExp and NextExp setters, by contrast, store their value with no
			// recomputation.
			UpdateNextLvExp();
		}
	}

	public int CurrentExp
	{
		get
		{
			return m_currentExp.Data;
		}
		set
		{
			m_currentExp.Data = value;
		}
	}

	public int NextExp
	{
		get
		{
			return m_nextLvExp.Data;
		}
		set
		{
			m_nextLvExp.Data = value;
		}
	}

	public int MaxLevel
	{
		get
		{
			return m_maxLevel.Data;
		}
	}

	public int RespawnTime
	{
		get
		{
			return m_respawnTime.Data;
		}
	}

	public int RegisteredSlotIdx
	{
		get
		{
			return m_registeredIdx;
		}
		set
		{
			// Goes through the subclass hook, so a subclass decides how the new slot index is
			// stored and what else changes with it.
			SetRegisterIndex(value);
		}
	}

	public int RegisteredPartTimeIndex
	{
		get
		{
			return m_partTimeIdx;
		}
		set
		{
			SetRegisterPartTimeIndex(value);
		}
	}

	public int ReinforceLevel
	{
		get
		{
			return m_reinforceLevel.Data;
		}
		set
		{
			m_reinforceLevel.Data = value;
			// Reinforcement updates three things in this order: the level cap, then battle stats,
			// then the grade image. ReinforcePoint, by contrast, is stored with no recompute.
			UpdateMaxLevel();
			UpdateBattleStatus();
			UpdateReinforceImage();
		}
	}

	public int ReinforcePoint
	{
		get
		{
			return m_reinforcePoint.Data;
		}
		set
		{
			m_reinforcePoint.Data = value;
		}
	}

	public int NameID
	{
		get
		{
			return m_nameID.Data;
		}
	}

	public int Grade
	{
		get
		{
			return m_grade;
		}
	}

	public BattleType BattleType
	{
		get
		{
			return m_battleType;
		}
	}

	public ImageCompositor Icon
	{
		get
		{
			return m_icon.Data;
		}

		set
		{
			m_icon.Data = value;
		}
	}

	public DataSource<ImageCompositor> Potrait
	{
		get
		{
			return m_portrait;
		}
	}

	public string Name
	{
		get
		{
			return m_name;
		}
	}

	public Gem Gem
	{
		get
		{
			return m_gem;
		}
	}

	public int SellGold
	{
		get;
		set;
	}

	public int OriginalID
	{
		get;
		set;
	}

	public MR.Element Element
	{
		get;
		set;
	}

	public RenderActor RenderedActor
	{
		get
		{
			if (null == m_renderActor)
			{
				LoadRenderActor();
				// Logging the name relies on LoadRenderActor having assigned m_renderActor.
				Log.Info("RenderActor Name : " + m_renderActor.name);
			}

			return m_renderActor;
		}
		set
		{
			m_renderActor = value;
		}
	}

	public SkillData[] SkillDatas
	{
		get
		{
			// ToArray builds a new array on each call, so callers cannot change m_skillDataList
			// through the result.
			return m_skillDataList.ToArray();
		}
	}
	//========================property==================

	//========================function==================
	public abstract void LoadRenderActor();
	public abstract void UpdateBattleStatus();

	protected abstract void UpdateMaxLevel();
	protected abstract void UpdateNextLvExp();
	protected abstract void SetRegisterIndex(int index);
	protected abstract void SetRegisterPartTimeIndex(int index);

	protected void CreateSkillData(params int[] skillIDs)
	{
		Log.Error(null != skillIDs, "(MRCharacter.CreateSkill) skillIDs가 null값입니다.");
		// The skill list is replaced, not appended to. Zero IDs are skipped, so
		// CreateSkillData(11, 0, 12) leaves two skills.
		m_skillDataList.Clear();

		foreach (int skillID in skillIDs)
		{
			if (0 == skillID)
			{
				continue;
			}

			SkillProperty property = SkillTable.GetProperty(skillID);

			Log.Error(null != property, "(Skill.CreateSkill) ID {0}에 해당하는 SkillProperty가 Table에 존재하지 않습니다", skillID);

			SkillData skillData = new SkillData(property);
			this.m_skillDataList.Add(skillData);
		}
	}

	/// <summary>
	/// For each of the three sockets whose state is Equipped, adds the gem's bonuses and its
	/// enchantments' bonuses onto the current stats. Because it adds rather than assigns, calling
	/// it twice without first resetting the base stats applies the bonuses twice.
	/// </summary>
	protected void UpdateGemStatus()
	{
		float coolTimeReductionRatioSum = 0;
		for (int i = 0; i < 3; ++i)
		{
			if (GemSocketState.Equipped == m_gem.GetSocketState(i))
			{
				int gemID = m_gem.GetGemID(i);
				GemProperty gemProperty = GemTable.GetProperty(gemID);
				List<int> enchantedList = m_gem.GetEnchantedList(i);

				int hp = 0;
				int atk = 0;
				int def = 0;
				int atkSpeed = 0;
				int critical = 0;
				int criticalDamage = 0;

				// Enchantment bonuses are summed on their own first, then added together with the
				// socketed gem's own values below.
				foreach (int enchantedId in enchantedList)
				{
					GemProperty enchantedGemProperty = GemTable.GetProperty(enchantedId);
					hp += enchantedGemProperty.hp;
					atk += enchantedGemProperty.atk;
					def += enchantedGemProperty.def;
					atkSpeed += enchantedGemProperty.atkSpeed;
					critical += enchantedGemProperty.critical;
					criticalDamage += enchantedGemProperty.criticalDamage;
				}

				m_maxHP.Data += gemProperty.hp + hp;
				m_atk.Data += gemProperty.atk + atk;
				m_def.Data += gemProperty.def + def;
				// Attack-speed values are percentages that shorten the attack interval. For
				// example, equipped gems with 10 and 5 give a sum of 0.15, so an interval of 2.0
				// becomes 1.7 and the shown rate is 1/1.7 formatted as "0.59".
				coolTimeReductionRatioSum += (gemProperty.atkSpeed + atkSpeed) / 100.0f;
				m_critical.Data += gemProperty.critical + critical;
				m_criticalDamage.Data += gemProperty.criticalDamage + criticalDamage;
			}
		}

		m_atkSpeed.Data *= 1 - coolTimeReductionRatioSum;
		m_atkCountPerSec.Data = string.Format("{0:0.##}", 1.0f / m_atkSpeed.Data);
	}

	protected void UpdateReinforceImage()
	{
		// The reinforce level is zero-padded to two digits, so level 3 retrieves
		// "mp_ui_reinforce_grade03".
		m_reinforceGrade.Data = SharedEngine.Game.AssetManager.ImageCompositor.Retrieve(string.Format("mp_ui_reinforce_grade{0:00}", m_reinforceLevel.Data));
	}

	internal void OpenGemSocket(int index)
	{
		this.m_gem.SetData(index, 0);
	}

	internal void SetEquipGemData(int index, int id, List<GemProperty> gemProperties)
	{
		GemSocket socket = this.m_gem.GetSocket(index);
		// Clearing first stops enchantments from the previously socketed gem from carrying over.
		// Battle stats are recomputed only after the socket has been fully rebuilt.
		socket.ClearEnchantedInfo();
		socket.SetData(id);

		foreach (GemProperty gemProperty in gemProperties)
		{
			socket.AddEnchantedInfo(gemProperty.id);
		}
		UpdateBattleStatus();
	}

	/// <summary>
	/// Works like the overload above, but takes the enchantment IDs directly instead of reading
	/// them from GemProperty entries.
	/// </summary>
	internal void SetEquipGemData(int index, int gemID, params int[] enchantedIds)
	{
		GemSocket socket = this.m_gem.GetSocket(index);
		socket.ClearEnchantedInfo();
		socket.SetData(gemID);

		foreach (int enchantedId in enchantedIds)
		{
			socket.AddEnchantedInfo(enchantedId);
		}
		UpdateBattleStatus();
	}
	//========================function==================
}
