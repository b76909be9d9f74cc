/*
 * Wraps one skill of a character: its table property, a script object made by a pluggable factory,
 * and a cooldown timer exposed to the UI through a DataBinder. Usability checks look at the
 * cooldown first and only then ask the script. Use and GenerateCoolTime start the cooldown, and
 * Update counts it down once per frame.
 */
using Shared.Data;
using UnityEngine;
using Shared.UnityDebug;
using Shared;

public class Skill
{
    public enum Condition
    {
        NotExist     = 0,
        LeftCoolTime = 1,
        NotBattle    = 2,
        NoTarget     = 3,
        NoSituation  = 4,
        Available    = 5,
    }

    public delegate ISkillScript SkillScriptCreator(string name);
    /// <summary>
    /// Must be assigned before any Skill is constructed, because the constructor calls it with the
    /// property's script name.
    /// </summary>
    public static SkillScriptCreator CreateSkillScript;

    private ISkillScript m_script;
    private SkillProperty m_property;
    private DataBinder m_dataBinder;

    private DataSource<float> m_leftTime = new DataSource<float>(0f);
    private DataSource<Skill> m_self = new DataSource<Skill>(null);

    public Skill(SkillData skillData, MRCharacter owner)
    {
        m_property = skillData.Property;
        Log.Error(null != CreateSkillScript, "(Skill.ctr) CreateSkillScript가 null값입니다");
        m_script = CreateSkillScript(m_property.scriptName);
        Log.Error(null != m_script, "(Skill.ctr)ScriptName : {0} 생성에 실패 했습니다.", m_property.scriptName);
        m_script.Property = m_property;
        m_script.Caster = owner;

        m_dataBinder = new DataBinder();
        m_self.Data = this;
        // Copies the skill data's bindings first, then adds the LeftCoolTime and Self keys for
        // this instance.
        m_dataBinder.Copy(skillData.DataBinder);
        m_dataBinder.SetDelegator("LeftCoolTime", m_leftTime.Delegator);
        m_dataBinder.SetDelegator("Self", m_self.Delegator);
    }

    public DataBinder DataBinder
    {
        get { return m_dataBinder; }
    }

    public SkillProperty Property
    {
        get { return m_property; }
    }

    public ISkillScript Script
    {
        get { return m_script; }
    }

    public Condition GetCondition() {
        if (m_leftTime.Data > 0.0f)
            return Condition.LeftCoolTime;

        return m_script.GetCondition();
    }

    public Condition GetAICondition()
    {
        if (m_leftTime.Data > 0.0f)
            return Condition.LeftCoolTime;

        return m_script.GetAICondition();
    }

    public void Use()
    {
        Log.Error(Condition.Available == GetCondition(), "(Skill.UseSkill) 스킬을 사용할 수 없는 상태에요.");
        m_leftTime.Data = Property.coolTime;
    }

    public void Update()
    {
        if (m_leftTime.Data == 0.0f)
        {
            return;
        }
        // Clamped at zero so the early return above catches a finished cooldown exactly; 0.05 left
        // with a 0.1 frame gives 0.
        m_leftTime.Data = Mathf.Max(m_leftTime.Data - Time.deltaTime, 0.0f);
    }

    /// <summary>
    /// Starts the cooldown without the availability check that Use makes.
    /// </summary>
    internal void GenerateCoolTime()
    {
        m_leftTime.Data = Property.coolTime;
    }
}
