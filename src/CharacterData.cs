/*
 * Builds a character's display and battle data from the table row for its character ID. All three
 * constructors go through InitializeData. It copies fixed stats and images from the table row,
 * stores the level, experience, reinforce and gem values, and then recomputes everything derived
 * from them. UpdateBattleStatus computes stats in three stages. The first scales stats from level
 * 1 up to 40, the second adds a further stage for levels 41 to 55, and the third adds a bonus for
 * each reinforce level. Experience progress within the current level comes from
 * CharacterLevelTable, keyed by the character's grade.
 */
using System;
using Shared.Data;
using Shared.Helper;
using SharedEngine;
using SharedEngine.Game;
using UnityEngine;


internal sealed class CharacterData : ActorData
{
    CharacterProperty m_property = null;    

    public CharacterData(int characterID, int level, int reinforceLv, int totalExp, long uid, short[] gems = null)
        :base(uid, ActorType.Character)
    {
        // A character made from raw values starts with zero reinforce points and a registered
        // value of zero.
        InitializeData(characterID, level, reinforceLv, 0, totalExp, 0, gems);
    }

	public CharacterData(MR.Character data)
        : base(data.uid, ActorType.Character)
    {
        InitializeData(data.id, data.level, data.reinforceLevel, data.reinforcePoint, data.exp, data.registered, data.gems);
    }

    public CharacterData(MR.AddedItem data)
        :base(data.itemUID, ActorType.Character)
    {
        // A newly added character starts at level 1 with no experience, no reinforcement and no
        // gems.
        InitializeData(data.itemID, 1, 0, 0, 0, 0, null);
    }

    #region Property

    public CharacterProperty Property { get { return m_property; } }

	override public int ItemID { get { return m_property.id; } }

    override public DataBinder DataBinder
    {
        get
        {
            DataBinder dataBinder = base.DataBinder;
            // Each read of this property takes the base binder and attaches the table's
            // LevelReward delegator to it before returning it.
            dataBinder.SetDelegator<SharedEngine.UI.ImageCompositor>("LevelReward", Property.LevelReward.Delegator);
            return dataBinder;
        }
    }

    #endregion

    void InitializeData( 
        int characterID,  
        int level,
        int reinforceLv, 
        int reinforcePts,
        int totalExp,
        int registered,
        short[] gems = null)
    {
        m_property = CharacterTable.GetProperty(characterID);

        m_nameID.Data = m_property.nameID;
        m_smallNameID.Data = m_property.smallNameID;

        m_atkSpeed.Data = m_property.atkSpeed;
        // Attacks per second is the reciprocal of attack speed, formatted to at most two decimal
        // places.
        m_atkCountPerSec.Data = string.Format("{0:#.##}", ( 1 / m_atkSpeed.Data ) );
        m_atkRange.Data = m_property.atkRange;
        m_moveSpeed.Data = m_property.speed;
        m_sight.Data = m_property.sight;
        m_respawnTime.Data = m_property.respawnTime;
        m_hourlyPay.Data = m_property.hourlyPay;

        m_reinforceLevel.Data = reinforceLv;
        m_reinforcePoint.Data = reinforcePts;
        m_totalExp.Data = totalExp;
        m_level.Data = level;

        m_portrait.Data = AssetManager.ImageCompositor.Retrieve(m_property.icon);

        m_grade = m_property.grade;
        m_battleType = m_property.battleType;

        Element = m_property.element;        

        m_elementImage.Data = MRUtil.GetActorElement( m_property.element );
        // The grade is zero-padded to two digits in both image names, so grade 3 loads
        // "mp_ui_card_grade03" and "mp_ui_card_class03".
        m_gradeImage.Data = AssetManager.ImageCompositor.Retrieve(string.Format("mp_ui_card_grade{0:00}", m_property.grade));
        m_gradeImage02.Data = AssetManager.ImageCompositor.Retrieve(string.Format("mp_ui_card_class{0:00}", m_property.grade));
        m_battleTypeImage.Data = MRUtil.GetBattleTypeIcon( m_property.battleType );

        m_portrait.Data = AssetManager.ImageCompositor.Retrieve( m_property.icon ); 
        // Joins the table's actor name and its lowercased role with an underscore.
        m_name = string.Format("{0}_{1}", m_property.actor, m_property.role.ToLower() );

        CreateSkillData(m_property.SkillList);

        SellGold = m_property.sellGold;
        OriginalID = m_property.id;

        // Null gems leave the gem slots as they are; otherwise each array index fills the gem slot
        // with the same index.
        if( gems != null )
        {
            for (int index = 0; index < gems.Length; ++index)
            {
                m_gem.SetData(index, gems[index]);
            }
        }

        // The derived values are refreshed last, after the level, experience and reinforce fields
        // above are set. UpdateNextLvExp compares Level with MaxLevel, so the max level is updated
        // before it.
        UpdateMaxLevel();
        UpdateBattleStatus();
        UpdateNextLvExp();
        UpdateReinforceImage();
    }

   // 제련 레벨에 따른 만렙 계산.
    protected override void UpdateMaxLevel()
    {
        // Each reinforce level raises the level cap by 3, so reinforce level 0 caps at 25 and
        // level 2 caps at 31.
        m_maxLevel.Data = 25 + ( m_reinforceLevel.Data * 3 );
    }

    public override void UpdateBattleStatus()
    {
        int cur = Mathf.Min(40, m_level.Data);
        // The rate runs from 0 at level 1 to 1 at level 40 and above. For example, level 20 gives
        // 19/39, so hp 100 with maxHP 490 becomes 100 + 190 = 290.
        float rate = (float)(cur - 1) / (float)(40 - 1);
        m_maxHP.Data = m_property.hp + Mathf.RoundToInt((m_property.maxHP - m_property.hp) * rate);
        m_atk.Data = m_property.atk+ Mathf.RoundToInt((m_property.maxAtk - m_property.atk) * rate);
        m_def.Data = m_property.def + Mathf.RoundToInt((m_property.maxDef - m_property.def) * rate);
        m_critical.Data = m_property.critical + Mathf.RoundToInt((m_property.maxCritical - m_property.critical) * rate);
        m_criticalDamage.Data = m_property.criticalDamage + Mathf.RoundToInt((m_property.maxCriticalDamage - m_property.criticalDamage) * rate);
        if( m_level.Data>40 )
        {
            // Past level 40 the stats climb toward the "maxTrans" values over 15 more levels.
            // Level 47 adds 7/15 of (maxTransHP - maxHP), and level 55 adds the full gap.
            cur = m_level.Data - 40;
            rate = (float)(cur )/ (float)(55-40);
            m_maxHP.Data += Mathf.RoundToInt((m_property.maxTransHP - m_property.maxHP) * rate);
            m_atk.Data += Mathf.RoundToInt((m_property.maxTransAtk - m_property.maxAtk) * rate);
            m_def.Data += Mathf.RoundToInt((m_property.maxTransDef - m_property.maxDef) * rate);
            m_critical.Data += Mathf.RoundToInt((m_property.maxTransCritical - m_property.maxCritical) * rate);
            m_criticalDamage.Data += Mathf.RoundToInt((m_property.maxTransCriticalDamage - m_property.maxCriticalDamage) * rate);       
        }
        // The reinforce bonus is a tenth of the table's add value per reinforce level, so addHP 50
        // at reinforce level 3 adds round(15.0) = 15.
        m_maxHP.Data += Mathf.RoundToInt((float)m_property.addHP * ((float)m_reinforceLevel.Data / 10f));
        m_atk.Data += Mathf.RoundToInt((float)m_property.addAtk * ((float)m_reinforceLevel.Data / 10f));
        m_def.Data += Mathf.RoundToInt((float)m_property.addDef * ((float)m_reinforceLevel.Data / 10f));
        m_critical.Data += Mathf.RoundToInt((float)m_property.addCritical * ((float)m_reinforceLevel.Data / 10f));
        m_criticalDamage.Data += Mathf.RoundToInt((float)m_property.addCriticalDamage * ((float)m_reinforceLevel.Data / 10f));        
        m_atkSpeed.Data = m_property.atkSpeed;
        m_atkCountPerSec.Data = string.Format("{0:#.##}", ( 1 / m_atkSpeed.Data ) );
        UpdateGemStatus();        
    }   

    protected override void UpdateNextLvExp()
    {
        int current = 0, next = 0;
        // At the level cap both experience values are zeroed, so no progress toward a next level
        // is shown.
        if (Level == MaxLevel)
        {
            m_nextLvExp.Data = 0;
            m_currentExp.Data = 0;

            return;
        }

        // current and next are cumulative experience thresholds. With thresholds 100 and 250 and
        // totalExp 150, the next level needs 150 and 50 has been earned so far.
        CharacterLevelTable.GetNextExp(this.Property.grade, m_totalExp.Data, out current, out next);
        m_nextLvExp.Data = next - current;
        m_currentExp.Data = m_totalExp.Data - current;
    }

    protected override void SetRegisterIndex(int index)
    {
        m_registeredIdx = index;
        // An index of -1 shows the "empty" image. Otherwise every three indices share one mark, so
        // indices 0 to 2 use mark01 and indices 3 to 5 use mark02.
        m_equipMark.Data = AssetManager.ImageCompositor.Retrieve(-1 == index ? "empty" : string.Format("mp_ui_equip_mark{0:00}", index / 3 + 1));
    }

    protected override void SetRegisterPartTimeIndex(int index)
    {
        m_partTimeIdx = index;
        // -1 clears the mark; any other index shows the same single mark.
        m_albaMark.Data = AssetManager.ImageCompositor.Retrieve(-1 == index ? "empty" : "mp_ui_alba_mark01");
    }

    public override void LoadRenderActor()
    {
        // The render actor is fetched only once, and later calls keep both it and the icon.
        if (this.m_renderActor != null)
        {
            return;
        }

        m_renderActor = Shared.Helper.SingleTon<RenderActorManager>.Instance.GetRenderedActor(this.m_property);
        m_icon.Data = m_renderActor.image;
    }

}
