/*
 * Shows a side-by-side comparison between the actor in the selected deck slot and the selected
 * candidate actor, and lets the player equip the candidate. Awake caches the status canvases, the
 * item views and four skill buttons per side. OnEnableUI attaches this DataBinder to the root,
 * then PrepareData binds both actors, fills each stat's difference text and arrow image, and makes
 * both actors visible. Equipment writes the candidate's binder into the deck slot and closes the
 * window. Awake must have run before OnEnableUI, because PrepareData uses the cached children.
 */
using SharedEngine.UI;
using SharedEngine.States;
using UnityEngine;
using System.Collections.Generic;
using Shared.Data;
using Shared;
using Shared.Helper;
using Shared.UnityDebug;

public class UIDeckItemCompare : StateEventScript
{    
    /// <summary>
    /// Six-digit hex colors written between # marks in front of a difference: UpColor when the
    /// candidate's value is higher, DownColor when it is lower.
    /// </summary>
    private const string UpColor       = "00ccff";
    private const string DownColor     = "ff0000";

    /// <summary>
    /// Difference text for each stat, bound under the "...String" keys; these stay empty until
    /// PrepareData runs.
    /// </summary>
    private DataSource<string> m_maxHP = new DataSource<string>("");
    private DataSource<string> m_atk = new DataSource<string>("");
    private DataSource<string> m_atkSpeed = new DataSource<string>("");
    private DataSource<string> m_def = new DataSource<string>("");
    private DataSource<string> m_critical = new DataSource<string>("");
    private DataSource<string> m_criticalDamage = new DataSource<string>("");
    private DataSource<string> m_respawnTime = new DataSource<string>("");
    private DataSource<string> m_maxLevel = new DataSource<string>("");
    private DataSource<string> m_hourlyPay = new DataSource<string>("");

	/// <summary>
	/// Arrow or "empty" image for each stat, bound under the "...Image" keys.
	/// </summary>
	private DataSource<ImageCompositor> m_maxHPImage = new DataSource<ImageCompositor>(null);
	private DataSource<ImageCompositor> m_atkImage = new DataSource<ImageCompositor>(null);
	private DataSource<ImageCompositor> m_atkSpeedImage = new DataSource<ImageCompositor>(null);
	private DataSource<ImageCompositor> m_defImage = new DataSource<ImageCompositor>(null);
	private DataSource<ImageCompositor> m_criticalImage = new DataSource<ImageCompositor>(null);
	private DataSource<ImageCompositor> m_criticalDamageImage = new DataSource<ImageCompositor>(null);
	private DataSource<ImageCompositor> m_respawnTimeImage = new DataSource<ImageCompositor>(null);
	private DataSource<ImageCompositor> m_maxLevelImage = new DataSource<ImageCompositor>(null);
	private DataSource<ImageCompositor> m_hourlyPayImage = new DataSource<ImageCompositor>(null);

    /// <summary>
    /// Status panels for each side; PrepareData binds each one to its actor's DataBinder.
    /// </summary>
    private Canvas m_originalStatus;
    private Canvas m_compareStatus;

    private UIElement m_originalItemUI;
    private UIElement m_compareItemUI;

    /// <summary>
    /// Four slots per side, matching the loops in Awake and PrepareData.
    /// </summary>
    private Button[] m_originalItemSkills = new Button[4];
    private Button[] m_compareItemSkills = new Button[4];

    private UIRoot m_uiRoot;

    private Shared.Data.DataBinder m_dataBinder;

	//......................................................................................................
	public void Awake() 
    {
        m_uiRoot = GetComponent<UIRoot>();
        
        m_originalItemUI = m_uiRoot.FindChild("OriginalItem");
        m_compareItemUI = m_uiRoot.FindChild("CompareItem");

        m_originalStatus = m_uiRoot.FindChild<Canvas>("OriginStatus");
        m_compareStatus = m_uiRoot.FindChild<Canvas>("CompareStatus");

        // Slot names are one-based and two-digit; for example, i = 0 finds "OriginalSkillSlot01"
        // and "CompareSkillSlot01".
        for (int i = 0; i < 4; ++i)
        {            
            m_originalItemSkills[i] = m_uiRoot.FindChild<Button>(string.Format("OriginalSkillSlot{0:00}", i + 1));
            m_compareItemSkills[i] = m_uiRoot.FindChild<Button>(string.Format("CompareSkillSlot{0:00}", i + 1));
        }       
	}
      
	// StateEventScript..................................................................................
    public override void OnEnableUI()
    {        
         // The binder is attached before PrepareData fills its sources.
         m_uiRoot.DataBinder = DataBinder;                 
		PrepareData();
	}		

	/// <summary>
	/// There is nothing to undo on disable, because the next enable rebinds everything through
	/// PrepareData.
	/// </summary>
	public override void OnDisableUI() { }

    public override void OnFocus() { }
    
    public override void OnLostFocus() { }

    public Shared.Data.DataBinder DataBinder
    {
        get
        {
            // Built on first access and reused on every later enable.
            if (null == m_dataBinder)
            {
                m_dataBinder = new Shared.Data.DataBinder();
                m_dataBinder.SetDelegator("HPMaxString", m_maxHP.Delegator);
                m_dataBinder.SetDelegator("AtkString", m_atk.Delegator);
                m_dataBinder.SetDelegator("DefString", m_def.Delegator);
                m_dataBinder.SetDelegator("CriticalChanceString", m_critical.Delegator);
                m_dataBinder.SetDelegator("CriticalDamageString", m_criticalDamage.Delegator);
                m_dataBinder.SetDelegator("RespawnTimeString", m_respawnTime.Delegator);
                m_dataBinder.SetDelegator("AtkSpeedString", m_atkSpeed.Delegator);
                m_dataBinder.SetDelegator("MaxLevelString", m_maxLevel.Delegator);
                m_dataBinder.SetDelegator("HourlyPayString", m_hourlyPay.Delegator);

                m_dataBinder.SetDelegator("HPMaxImage", m_maxHPImage.Delegator);
                m_dataBinder.SetDelegator("AtkImage", m_atkImage.Delegator);
                m_dataBinder.SetDelegator("DefImage", m_defImage.Delegator);
                m_dataBinder.SetDelegator("CriticalChanceImage", m_criticalImage.Delegator);
                m_dataBinder.SetDelegator("CriticalDamageImage", m_criticalDamageImage.Delegator);
                m_dataBinder.SetDelegator("RespawnTimeImage", m_respawnTimeImage.Delegator);    
                m_dataBinder.SetDelegator("AtkSpeedImage", m_atkSpeedImage.Delegator);
                m_dataBinder.SetDelegator("MaxLevelImage", m_maxLevelImage.Delegator);
                m_dataBinder.SetDelegator("HourlyPayImage", m_hourlyPayImage.Delegator);


            }
            return m_dataBinder;
        }
    }

    private void PrepareData()
    {
        // The slot's current actor is the baseline and is passed as dest to each Calculation; the
        // selected actor is passed as src.
        var originalActorData = GlobalData.SelectedDeckSlot.ActorData;
        var actorData = GlobalData.SelectedActorData;

        // On each side, the status canvas and the item view share that actor's DataBinder.
        m_originalStatus.DataBinder = originalActorData.DataBinder;
        m_compareStatus.DataBinder = actorData.DataBinder;

        m_originalItemUI.DataBinder = originalActorData.DataBinder;
        m_compareItemUI.DataBinder = actorData.DataBinder;

        Calculation(originalActorData.Atk, actorData.Atk, m_atk, m_atkImage);
        Calculation(originalActorData.MaxHP, actorData.MaxHP, m_maxHP, m_maxHPImage);
        Calculation(originalActorData.Def, actorData.Def, m_def, m_defImage);
        Calculation(originalActorData.Critical, actorData.Critical, m_critical, m_criticalImage);
        Calculation(originalActorData.CriticalDamage, actorData.CriticalDamage, m_criticalDamage, m_criticalDamageImage);
        Calculation(originalActorData.RespawnTime, actorData.RespawnTime, m_respawnTime, m_respawnTimeImage);
        Calculation(originalActorData.HourlyPay, actorData.HourlyPay, m_hourlyPay, m_hourlyPayImage);
        Calculation(originalActorData.MaxLevel, actorData.MaxLevel, m_maxLevel, m_maxLevelImage);
        Calculation(originalActorData.AtkCountPerSec, actorData.AtkCountPerSec, m_atkSpeed, m_atkSpeedImage);

        // Slots past an actor's skill count get a null binder; for example, an actor with two
        // skills clears slots 3 and 4.
        for (int i = 0; i < 4; ++i)
	    {   
            m_originalItemSkills[i].DataBinder 
                = i >= originalActorData.SkillDatas.Length ? null : originalActorData.SkillDatas[i].DataBinder;
            m_compareItemSkills[i].DataBinder
                = i >= actorData.SkillDatas.Length ? null : actorData.SkillDatas[i].DataBinder;
	    }

        // Passes exactly the two compared actors, with the original first.
        var actors = new List<ActorData>();
        actors.Add(originalActorData);
        actors.Add(actorData);
        SingleTon<RenderActorManager>.Instance.SetVisible(actors);
    }

    private void Calculation(int dest, int src, Shared.Data.DataSource<string> value, Shared.Data.DataSource<ImageCompositor> image)
    {
        // This is the absolute difference, so the sign shows only through color and arrow. Dest
        // 120 and src 150 give "#00ccff#30" with mp_ui_arrow02, while dest 150 and src 120 give
        // "#ff0000#30" with mp_ui_arrow03.
        var result = Mathf.Max(dest, src) - Mathf.Min(dest, src);
        // Equal values show "0" with no color prefix and the "empty" image.
        if (dest == src)
        {  
            value.Data = result.ToString();
            image.Data = SharedEngine.Game.AssetManager.ImageCompositor.Retrieve("empty");
        }
        else if (dest > src)
        {                                     
            value.Data = string.Format("#{0}#{1}", DownColor, result.ToString());
            image.Data = SharedEngine.Game.AssetManager.ImageCompositor.Retrieve("mp_ui_arrow03");
        }        
        else
        {
            value.Data = string.Format("#{0}#{1}", UpColor, result.ToString());
            image.Data = SharedEngine.Game.AssetManager.ImageCompositor.Retrieve("mp_ui_arrow02");
        }        
    }

    private void Calculation(float dest, float src, Shared.Data.DataSource<string> value, Shared.Data.DataSource<ImageCompositor> image)
    {
        // The same rules apply to float stats, and equality is exact; for example, 1.5 against 2
        // gives "#00ccff#0.5".
        var result = Mathf.Max(dest, src) - Mathf.Min(dest, src);
        if (dest == src)
        {
            value.Data = result.ToString();
            image.Data = SharedEngine.Game.AssetManager.ImageCompositor.Retrieve("empty");
        }
        else if (dest > src)
        {
            value.Data = string.Format("#{0}#{1}", DownColor, result.ToString());
            image.Data = SharedEngine.Game.AssetManager.ImageCompositor.Retrieve("mp_ui_arrow03");
        }
        else
        {
            value.Data = string.Format("#{0}#{1}", UpColor, result.ToString());
            image.Data = SharedEngine.Game.AssetManager.ImageCompositor.Retrieve("mp_ui_arrow02");
        }
    }

    public void CloseUI()
    {
        // Passes this object's Unity name to UIManager.Close.
        UIManager.Instance.Close(name);
    }

	public void Equipment()
	{
        // Equipping is only this assignment of the candidate's DataBinder to the slot. The window
        // then closes, so none of its own bindings are refreshed.
        GlobalData.SelectedDeckSlot.ActorDataBinder = GlobalData.SelectedActorData.DataBinder;
        CloseUI();
	}		
}
