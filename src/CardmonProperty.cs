/*
 * Describes one cardmon loaded from XML. Combat stats sit in CryptoInt/CryptoFloat wrappers behind
 * public properties, and fixed data sits in plain attribute fields. A lazily built DataBinder
 * exposes the name, grade, element, portrait, level-reward, color and self sources to UI bindings
 * under string keys. The table classes deserialize arrays of these objects. UpdateLevelReward and
 * UpdateIconColor later write into the same DataSource objects the binder already holds, so bound
 * views see new values without the binder being rebuilt.
 */
using Shared.Data;
using Shared.Helper;
using SharedEngine.Game;
using SharedEngine.UI;
using MR;
using SharedEngine.Tables;

using UnityEngine;

using ImageCompositor = SharedEngine.UI.ImageCompositor;

public class CardmonProperty : BaseCharacterProperty
{
    /// <summary>
    /// Each stat property below is serialized as an XML attribute and reads and writes through the
    /// Data member of its private wrapper field. When an attribute is absent, the stat keeps the
    /// wrapper's initial 0 because the field initializers run before the serializer calls any
    /// setter.
    /// </summary>
    [System.Xml.Serialization.XmlAttribute("HP")]
    public int hp
    {
        get { return m_hp.Data; }
        set { m_hp.Data = value; }
    }

    [System.Xml.Serialization.XmlAttribute("MaxHP")]
    public int maxHP
    {
        get { return m_maxHP.Data; }
        set { m_maxHP.Data = value; }
    }

    [System.Xml.Serialization.XmlAttribute("MaxTransHP")]
    public int maxTransHP
    {
        get { return m_maxTransHP.Data; }
        set { m_maxTransHP.Data = value; }
    }

    [System.Xml.Serialization.XmlAttribute("Atk")]
    public int atk
    {
        get { return m_atk.Data; }
        set { m_atk.Data = value; }
    }

    [System.Xml.Serialization.XmlAttribute("MaxAtk")]
    public int maxAtk
    {
        get { return m_maxAtk.Data; }
        set { m_maxAtk.Data = value; }
    }

    [System.Xml.Serialization.XmlAttribute("MaxTransAtk")]
    public int maxTransAtk
    {
        get { return m_maxTransAtk.Data; }
        set { m_maxTransAtk.Data = value; }
    }

    [System.Xml.Serialization.XmlAttribute("Def")]
    public int def
    {
        get { return m_def.Data; }
        set { m_def.Data = value; }
    }

    [System.Xml.Serialization.XmlAttribute("MaxDef")]
    public int maxDef
    {
        get { return m_maxDef.Data; }
        set { m_maxDef.Data = value; }
    }

    [System.Xml.Serialization.XmlAttribute("MaxTransDef")]
    public int maxTransDef
    {
        get { return m_maxTransDef.Data; }
        set { m_maxTransDef.Data = value; }
    }

    [System.Xml.Serialization.XmlAttribute("AtkSpeed")]
    public float atkSpeed
    {
        get { return m_atkSpeed.Data; }
        set { m_atkSpeed.Data = value; }
    }

    [System.Xml.Serialization.XmlAttribute("Critical")]
    public int critical
    {
        get { return m_critical.Data; }
        set { m_critical.Data = value; }
    }

    [System.Xml.Serialization.XmlAttribute("MaxCritical")]
    public int maxCritical
    {
        get { return m_maxCritical.Data; }
        set { m_maxCritical.Data = value; }
    }

    [System.Xml.Serialization.XmlAttribute("MaxTransCritical")]
    public int maxTransCritical
    {
        get { return m_maxTransCritical.Data; }
        set { m_maxTransCritical.Data = value; }
    }

    [System.Xml.Serialization.XmlAttribute("CriticalDamage")]
    public int criticalDamage
    {
        get { return m_criticalDamage.Data; }
        set { m_criticalDamage.Data = value; }
    }

    [System.Xml.Serialization.XmlAttribute("MaxCriticalDamage")]
    public int maxCriticalDamage
    {
        get { return m_maxCriticalDamage.Data; }
        set { m_maxCriticalDamage.Data = value; }
    }

    [System.Xml.Serialization.XmlAttribute("MaxTransCriticalDamage")]
    public int maxTransCriticalDamage
    {
        get { return m_maxTransCriticalDamage.Data; }
        set { m_maxTransCriticalDamage.Data = value; }
    }

    [System.Xml.Serialization.XmlAttribute("AddHP")]
    public int addHP
    {
        get { return m_addHP.Data; }
        set { m_addHP.Data = value; }
    }

    [System.Xml.Serialization.XmlAttribute("AddAtk")]
    public int addAtk
    {
        get { return m_addAtk.Data; }
        set { m_addAtk.Data = value; }
    }

    [System.Xml.Serialization.XmlAttribute("AddDef")]
    public int addDef
    {
        get { return m_addDef.Data; }
        set { m_addDef.Data = value; }
    }

    [System.Xml.Serialization.XmlAttribute("AddCritical")]
    public int addCritical
    {
        get { return m_addCritical.Data; }
        set { m_addCritical.Data = value; }
    }

    [System.Xml.Serialization.XmlAttribute("AddCriticalDamage")]
    public int addCriticalDamage
    {
        get { return m_addCriticalDamage.Data; }
        set { m_addCriticalDamage.Data = value; }
    }

    [System.Xml.Serialization.XmlAttribute("RespawnTime")]
    public int respawnTime
    {
        get { return m_respawnTime.Data; }
        set { m_respawnTime.Data = value; }
    }

    [System.Xml.Serialization.XmlAttribute("HourlyPay")]
    public int hourlyPay
    {
        get { return m_hourlyPay.Data; }
        set { m_hourlyPay.Data = value; }
    }

    /// <summary>
    /// Backing wrappers for the stat properties above, one per property, all starting at zero; code
    /// outside this class reaches them only through the properties.
    /// </summary>
    private CryptoInt    m_hp                       = new CryptoInt(0);
    private CryptoInt    m_maxHP                    = new CryptoInt(0);
    private CryptoInt    m_maxTransHP               = new CryptoInt(0);
    private CryptoInt    m_atk                      = new CryptoInt(0);
    private CryptoInt    m_maxAtk                   = new CryptoInt(0);
    private CryptoInt    m_maxTransAtk              = new CryptoInt(0);
    private CryptoInt    m_def                      = new CryptoInt(0);
    private CryptoInt    m_maxDef                   = new CryptoInt(0);
    private CryptoInt    m_maxTransDef              = new CryptoInt(0);
    private CryptoFloat  m_atkSpeed                 = new CryptoFloat(0.0f);
    private CryptoInt    m_critical                 = new CryptoInt(0);
    private CryptoInt    m_maxCritical              = new CryptoInt(0);
    private CryptoInt    m_maxTransCritical         = new CryptoInt(0);
    private CryptoInt    m_criticalDamage           = new CryptoInt(0);
    private CryptoInt    m_maxCriticalDamage        = new CryptoInt(0);
    private CryptoInt    m_maxTransCriticalDamage   = new CryptoInt(0);
    private CryptoInt    m_addHP                    = new CryptoInt(0);
    private CryptoInt    m_addAtk                   = new CryptoInt(0);
    private CryptoInt    m_addDef                   = new CryptoInt(0);
    private CryptoInt    m_addCritical              = new CryptoInt(0);
    private CryptoInt    m_addCriticalDamage        = new CryptoInt(0);
    private CryptoInt    m_respawnTime              = new CryptoInt(0);
    private CryptoInt    m_hourlyPay                = new CryptoInt(0);

    /// <summary>
    /// These fields are filled by the XML attributes and are not changed after load.
    /// </summary>
    [System.Xml.Serialization.XmlAttribute("CollectionID")]
    public int collectionID;

    [System.Xml.Serialization.XmlAttribute("CardScale")]
    public float cardScale;

    /// <summary>
    /// Strings initialized to "" stay empty rather than null when their attribute is missing; kind
    /// and ai have no initializer and stay null in that case.
    /// </summary>
    [System.Xml.Serialization.XmlAttribute("Weapon")]
    public string weapon = "";

    [System.Xml.Serialization.XmlAttribute("SmallNameID")]
    public int smallNameID;

    [System.Xml.Serialization.XmlAttribute("Kind")]
    public string kind;

    [System.Xml.Serialization.XmlAttribute("Grade")]
    public int grade;

    /// <summary>
    /// The serializer reads battleType and element from the attribute text by enum member name.
    /// </summary>
    [System.Xml.Serialization.XmlAttribute("BattleType")]
    public BattleType battleType;

    [System.Xml.Serialization.XmlAttribute("HitEffect1")]
    public string hitEffect1 = "";

    [System.Xml.Serialization.XmlAttribute("HitEffect2")]
    public string hitEffect2 = "";

    [System.Xml.Serialization.XmlAttribute("TargetEffect")]
    public string targetEffect = "";

    [System.Xml.Serialization.XmlAttribute("TriggerEffect")]
    public string triggerEffect = "";

    [System.Xml.Serialization.XmlAttribute("HitSound")]
    public string hitSound = "";

    [System.Xml.Serialization.XmlAttribute("AI")]
    public string ai;

    [System.Xml.Serialization.XmlAttribute("Element")]
    public Element element;

    [System.Xml.Serialization.XmlAttribute("SellGold")]
    public int sellGold;

    [System.Xml.Serialization.XmlAttribute("MaterialExp")]
    public int materialExp;

    [System.Xml.Serialization.XmlAttribute("GambleRate")]
    public int gambleRate;

    [System.Xml.Serialization.XmlAttribute("Sight")]
    public float sight;

    [System.Xml.Serialization.XmlAttribute("Skill")]
    public int skill;

    [System.Xml.Serialization.XmlAttribute("AtkRange")]
    public float atkRange;

    /// <summary>
    /// A transformID of 0 is treated by UpdateIconColor as having no transform to check in the
    /// inventory.
    /// </summary>
    [System.Xml.Serialization.XmlAttribute("TransformID")]
    public int transformID;

    [System.Xml.Serialization.XmlAttribute("TransformGoldPrice")]
    public int transformGoldPrice;

    [System.Xml.Serialization.XmlAttribute("TransformCubicPrice")]
    public int transformCubicPrice;

    /// <summary>
    /// Stays null until the DataBinder getter first runs, which both creates it and fills the
    /// sources below.
    /// </summary>
    private DataBinder m_dataBinder;
    private DataSource<int> m_nameID = new DataSource<int>(0);
    private DataSource<ImageCompositor> m_grade = new DataSource<ImageCompositor>(null);
    private DataSource<ImageCompositor> m_portrait = new DataSource<ImageCompositor>(null);
    private DataSource<ImageCompositor> m_element = new DataSource<ImageCompositor>(null);
    private DataSource<ImageCompositor> m_albumElement = new DataSource<ImageCompositor>(null);
    /// <summary>
    /// Neither m_levelReward nor m_color is filled by the DataBinder getter; they change only
    /// through UpdateLevelReward and UpdateIconColor, so until then the binder serves null and
    /// white.
    /// </summary>
    private DataSource<ImageCompositor> m_levelReward = new DataSource<ImageCompositor>(null);
    private DataSource<Color> m_color = new DataSource<Color>(Color.white);
    /// <summary>
    /// Lets bindings reach this whole object through the "Self" key.
    /// </summary>
    private DataSource<CardmonProperty> m_self = new DataSource<CardmonProperty>(null);

    /// <summary>
    /// Passes the fixed string "Cardmon" to the base constructor; the XML serializer also needs
    /// this parameterless form.
    /// </summary>
    public CardmonProperty() : base("Cardmon") { }

    public ImageCompositor Portrait
    {
        // Loads the image for the inherited icon name on first access and caches it in the same
        // source the binder exposes under "Portrait". If the retrieve returns null, the lookup
        // runs again on the next access.
        get
        {
            if (m_portrait.Data == null)
            {
                m_portrait.Data = AssetManager.ImageCompositor.Retrieve(icon);
            }
            return m_portrait.Data;
        }
    }

    public DataSource<ImageCompositor> LevelReward { get { return m_levelReward; } }

    public DataBinder DataBinder
    {
        get
        {
            // Built once: copies current values into the sources, then registers each source's
            // delegator under its key, so later writes to a source reach views bound through this
            // binder.
            if (m_dataBinder == null)
            {
                m_dataBinder = new DataBinder();
                m_self.Data = this;
                m_nameID.Data = nameID;
                // The grade is padded to two digits to pick the frame image, so grade 3 requests
                // "mp_ui_card_class03" and grade 12 requests "mp_ui_card_class12".
                m_grade.Data = AssetManager.ImageCompositor.Retrieve(string.Format("mp_ui_card_class{0:00}", grade));
                m_element.Data = MRUtil.GetElementIcon(element);
                m_albumElement.Data = MRUtil.GetElementBGIcon(element);
                // Retrieves the portrait again even if the Portrait getter already cached it,
                // replacing the cached value.
                m_portrait.Data = AssetManager.ImageCompositor.Retrieve(icon);
                // These key strings are what UI bindings look up, so renaming one breaks any view
                // bound to the old name.
                m_dataBinder.SetDelegator("NameID", m_nameID.Delegator);
                m_dataBinder.SetDelegator("Grade", m_grade.Delegator);
                m_dataBinder.SetDelegator("Element", m_element.Delegator);
                m_dataBinder.SetDelegator("AlbumElement", m_albumElement.Delegator);
                m_dataBinder.SetDelegator("Portrait", m_portrait.Delegator);
                m_dataBinder.SetDelegator("LevelReward", m_levelReward.Delegator);
                m_dataBinder.SetDelegator("PortraitColor", m_color.Delegator);
                m_dataBinder.SetDelegator("Self", m_self.Delegator);
            }
            return m_dataBinder;
        }
    }

    public void UpdateLevelReward()
    {
        // Collection40 is checked before Collection25, so a cardmon present in both shows the
        // 40-level image. The collection id is narrowed to short for both lookups.
        if (SingleTon<UserData>.Instance.Collection40.HasCardmon((short)this.collectionID) == true)
        {
            m_levelReward.Data = AssetManager.ImageCompositor.Retrieve("mp_ui_cubic_40lv");
        }
        else if (SingleTon<UserData>.Instance.Collection25.HasCardmon((short)this.collectionID) == true)
        {
            m_levelReward.Data = AssetManager.ImageCompositor.Retrieve("mp_ui_cubic_25lv");
        }
        else
        {
            // Cards found in neither collection get the image named "empty", so the source is
            // always reassigned on every call.
            m_levelReward.Data = AssetManager.ImageCompositor.Retrieve("empty");
        }
    }

    public void UpdateIconColor(ItemDataMode dataMode)
    {
        // Any mode not handled below leaves the tint white.
        Color color = Color.white;
        switch (dataMode)
        {
            case ItemDataMode.ItemSet:
                // Dimmed only when the inventory holds neither this id nor its transform. For
                // example, if the id is not owned and transformID is 0, it is dimmed; if the id is
                // not owned but the transform id is owned, it stays white.
                if (SingleTon<UserData>.Instance.CardmonInven.HasItem(id) == false && 
                    (transformID == 0 || SingleTon<UserData>.Instance.CardmonInven.HasItem(transformID) == false))
                {
                    color = new Color(0.3f, 0.3f, 0.3f);
                }
                break;
            case ItemDataMode.ItemAlbum:
                // In album mode, the tint depends only on whether the collection holds this
                // collection id.
                if (SingleTon<UserData>.Instance.Collection.HasCardmon((short)this.collectionID) == false)
                {
                    color = new Color(0.3f, 0.3f, 0.3f);
                }
                break;
        }

        // Written on every call, so a card that becomes owned goes back to white on the next
        // update.
        m_color.Data = color;
    }
}
