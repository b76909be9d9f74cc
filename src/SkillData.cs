/*
 * Wraps one SkillProperty for display, exposing its name ID, description text, cooldown, icon and
 * itself through a binder built on first read. The constructor copies the property's fields into
 * DataSource holders, registers the four skill parameters in StringMap, and then fetches the
 * description from StringTable. After construction, nothing on this object changes its displayed
 * values.
 */
using Shared;
using Shared.Data;
using Shared.UnityDebug;
using SharedEngine.Game;
using SharedEngine.UI;
using UnityEngine;

public class SkillData
{
    private SkillProperty m_skillProperty;

    private DataSource<int>             m_nameID        = new DataSource<int>(0);
    private DataSource<int>             m_descID        = new DataSource<int>(0);
    private DataSource<string>          m_description   = new DataSource<string>("");
    private DataSource<ImageCompositor> m_icon          = new DataSource<ImageCompositor>(null);
    private DataSource<SkillData>       m_self          = new DataSource<SkillData>(null);
    private DataSource<float>           m_coolTime      = new DataSource<float>(0.0f);
    private DataBinder m_dataBinder;
    
    public DataBinder DataBinder
    {
        get
        {
            if (null == m_dataBinder)
            {
                m_dataBinder = new DataBinder();
                m_dataBinder.SetDelegator("DescriptionString", m_description.Delegator);
                m_dataBinder.SetDelegator("NameID", m_nameID.Delegator);
                m_dataBinder.SetDelegator("CoolTime", m_coolTime.Delegator);
                m_dataBinder.SetDelegator("Icon", m_icon.Delegator);
                m_dataBinder.SetDelegator("Self", m_self.Delegator);
            }
            return m_dataBinder;
        }
    }

    public SkillProperty Property { get { return m_skillProperty; } }
    public int ID { get { return m_skillProperty.id; } }
    public ImageCompositor Icon { get { return m_icon.Data; } }

    public SkillData(SkillProperty skillProperty)
    {
        // A null skillProperty is passed to Log.Error, but the lines below still dereference it
        // and throw NullReferenceException.
        Shared.UnityDebug.Log.Error(null != skillProperty, string.Format("New SkillData Error !! SkillProperty가 Null 입니다. "));
        m_skillProperty = skillProperty;
        m_nameID.Data = m_skillProperty.nameID;
        // The description ID is stored but not bound; the binder carries the resolved text under
        // DescriptionString instead.
        m_descID.Data = m_skillProperty.descID;
        m_icon.Data = AssetManager.ImageCompositor.Retrieve(skillProperty.icon);
        m_coolTime.Data = skillProperty.coolTime;
        
        m_self.Delegator.SetData(this);
        // Parameter registration runs before the description lookup below.
        RegisterStringParmeter();

        // desc starts empty and is passed by ref, so if the lookup leaves it unchanged the
        // description is an empty string.
        string desc = "";
        StringTable.GetProperty(m_skillProperty.descID, ref desc);
        m_description.Data = desc;
    }

    public void RegisterStringParmeter()
    {
        // The keys param1 to param4 are fixed, so every SkillData writes to the same four entries
        // rather than to keys tied to this skill.
        StringMap.RegisterString("param1", Property.Parameter1.ToString());
        StringMap.RegisterString("param2", Property.Parameter2.ToString());
        StringMap.RegisterString("param3", Property.Parameter3.ToString());
        StringMap.RegisterString("param4", Property.Parameter4.ToString());
    }
}
