/*
 * Compares the actor in the selected part-time slot with a newly chosen actor, side by side. Both
 * actors are bound to status canvases, item views and up to four skill slots each. Each stat
 * difference is written as a colored string and an arrow image into DataSources, which the lazily
 * built DataBinder exposes to the root under fixed keys. RenderActorManager makes both actors
 * visible, and they are hidden again on focus loss. Equipment puts the chosen actor into the slot
 * and closes the frame.
 */
using Shared;
using Shared.Data;
using Shared.Helper;
using SharedEngine.Game;
using SharedEngine.States;
using SharedEngine.UI;
using UnityEngine;

public class UIPartTimeItemCompare : StateEventScript
{
	// OriginalItem Slot의 Skill Slot들
	SharedEngine.UI.Button[] m_originalItemSkills = new SharedEngine.UI.Button[4];
	// CompareItem Slot의 Skill Slot들
	SharedEngine.UI.Button[] m_compareItemSkills = new SharedEngine.UI.Button[4];

	DataSource<string> m_maxHP = new DataSource<string>("");
	DataSource<string> m_atk = new DataSource<string>("");
	DataSource<string> m_atkSpeed = new DataSource<string>("");
	DataSource<string> m_def = new DataSource<string>("");
	DataSource<string> m_critical = new DataSource<string>("");
	DataSource<string> m_criticalDamage = new DataSource<string>("");
	DataSource<string> m_maxLevel = new DataSource<string>("");
	DataSource<string> m_hourlyPay = new DataSource<string>("");

	DataSource<ImageCompositor> m_maxHPImage = new DataSource<ImageCompositor>(null);
	DataSource<ImageCompositor> m_atkImage = new DataSource<ImageCompositor>(null);
	DataSource<ImageCompositor> m_atkSpeedImage = new DataSource<ImageCompositor>(null);
	DataSource<ImageCompositor> m_defImage = new DataSource<ImageCompositor>(null);
	DataSource<ImageCompositor> m_criticalImage = new DataSource<ImageCompositor>(null);
	DataSource<ImageCompositor> m_criticalDamageImage = new DataSource<ImageCompositor>(null);
	DataSource<ImageCompositor> m_respawnTimeImage = new DataSource<ImageCompositor>(null);
	DataSource<ImageCompositor> m_maxLevelImage = new DataSource<ImageCompositor>(null);
	DataSource<ImageCompositor> m_hourlyPayImage = new DataSource<ImageCompositor>(null);

	/// <summary>
	/// Colors for the "#color#text" format that Calculation writes. UpColor is used when the chosen
	/// actor's value is higher and DownColor when it is lower.
	/// </summary>
	private const string UpColor = "00ccff";
	private const string DownColor = "ff0000";
	SharedEngine.UI.Canvas m_originalStatus;
	SharedEngine.UI.Canvas m_compareStatus;
	private UIElement m_originalItemUI;
	private UIElement m_compareItemUI;
	private UIRoot m_uiRoot;

	private DataBinder m_dataBinder;
	public DataBinder DataBinder {
		get {
			// Built once on first access. Each key maps to a DataSource delegator, so later Data
			// assignments appear in the bound UI.
			if (null == m_dataBinder)
			{
				m_dataBinder = new DataBinder();
				m_dataBinder.SetDelegator("HPMaxString", m_maxHP.Delegator);
				m_dataBinder.SetDelegator("AtkString", m_atk.Delegator);
				m_dataBinder.SetDelegator("DefString", m_def.Delegator);
				m_dataBinder.SetDelegator("CriticalChanceString", m_critical.Delegator);
				m_dataBinder.SetDelegator("CriticalDamageString", m_criticalDamage.Delegator);
				m_dataBinder.SetDelegator("AtkSpeedString", m_atkSpeed.Delegator);
				m_dataBinder.SetDelegator("MaxLevelString", m_maxLevel.Delegator);
				m_dataBinder.SetDelegator("HourlyPayString", m_hourlyPay.Delegator);

				m_dataBinder.SetDelegator("HPMaxImage", m_maxHPImage.Delegator);
				m_dataBinder.SetDelegator("AtkImage", m_atkImage.Delegator);
				m_dataBinder.SetDelegator("DefImage", m_defImage.Delegator);
				m_dataBinder.SetDelegator("CriticalChanceImage", m_criticalImage.Delegator);
				m_dataBinder.SetDelegator("CriticalDamageImage", m_criticalDamageImage.Delegator);
				m_dataBinder.SetDelegator("AtkSpeedImage", m_atkSpeedImage.Delegator);
				m_dataBinder.SetDelegator("MaxLevelImage", m_maxLevelImage.Delegator);
				m_dataBinder.SetDelegator("HourlyPayImage", m_hourlyPayImage.Delegator);
			}

			return m_dataBinder;
		}
	}

	public void Awake()
	{
		m_uiRoot = GetComponent<UIRoot>();
		m_originalItemUI = m_uiRoot.FindChild("OriginalItem");
		m_compareItemUI = m_uiRoot.FindChild("CompareItem");

		m_originalStatus = m_uiRoot.FindChild<SharedEngine.UI.Canvas>("OriginStatus");
		m_compareStatus = m_uiRoot.FindChild<SharedEngine.UI.Canvas>("CompareStatus");

		for (int i = 0; i < 4; ++i)
		{
			// Slot names are numbered from 01 with two digits. For example, i = 0 finds
			// OriginalSkillSlot01 and CompareSkillSlot01.
			m_originalItemSkills[i] = m_uiRoot.FindChild<SharedEngine.UI.Button>(string.Format("OriginalSkillSlot{0:00}", (i + 1)));
			m_compareItemSkills[i] = m_uiRoot.FindChild<SharedEngine.UI.Button>(string.Format("CompareSkillSlot{0:00}", (i + 1)));
		}
	}

	public override void OnEnableUI()
	{
		// The binder is assigned before PrepareData fills in its sources.
		m_uiRoot.DataBinder = DataBinder;
		PrepareData();
	}

	public override void OnDisableUI()
	{

	}

	public override void OnFocus()
	{

	}

	public override void OnLostFocus()
	{
		SingleTon<RenderActorManager>.Instance.SetAllInvisible();
	}

	void PrepareData()
	{
		// Both actors must be set. The deck inventory stores SelectedActorData before it opens
		// this frame.
		ActorData partTimeData = GlobalData.SelectedPartTimeDeckSlot.ActorData;
		ActorData selectedData = GlobalData.SelectedActorData;

		m_originalStatus.DataBinder = partTimeData.DataBinder;
		m_compareStatus.DataBinder = selectedData.DataBinder;
		m_originalItemUI.DataBinder = partTimeData.DataBinder;
		m_compareItemUI.DataBinder = selectedData.DataBinder;

		// The slot actor is always passed first and the chosen actor second, so the arrows
		// describe what swapping in the chosen actor would change. The overload is picked by the
		// stat's type.
		Calculation(partTimeData.Atk, selectedData.Atk,
			m_atk, m_atkImage);
		Calculation(partTimeData.MaxHP, selectedData.MaxHP,
			m_maxHP, m_maxHPImage);
		Calculation(partTimeData.Def, selectedData.Def,
			m_def, m_defImage);
		Calculation(partTimeData.Critical, selectedData.Critical,
			m_critical, m_criticalImage);
		Calculation(partTimeData.CriticalDamage, selectedData.CriticalDamage,
			m_criticalDamage, m_criticalDamageImage);
		Calculation(partTimeData.HourlyPay, selectedData.HourlyPay,
			m_hourlyPay, m_hourlyPayImage);
		Calculation(partTimeData.MaxLevel, selectedData.MaxLevel,
			m_maxLevel, m_maxLevelImage);
		Calculation(partTimeData.AtkCountPerSec, selectedData.AtkCountPerSec,
			m_atkSpeed, m_atkSpeedImage);

		for (int i = 0; i < 4; ++i)
		{
			// Actors with fewer than four skills leave the remaining slots unbound. For example,
			// two skills bind slots 0 and 1 and set slots 2 and 3 to null.
			if (partTimeData.SkillDatas.Length <= i)
				m_originalItemSkills[i].DataBinder = null;
			else
				m_originalItemSkills[i].DataBinder = partTimeData.SkillDatas[i].DataBinder;

			if (selectedData.SkillDatas.Length <= i)
				m_compareItemSkills[i].DataBinder = null;
			else
				m_compareItemSkills[i].DataBinder = selectedData.SkillDatas[i].DataBinder;
		}

		System.Collections.Generic.List<ActorData> targets = new System.Collections.Generic.List<ActorData>();
		targets.Add(partTimeData);
		targets.Add(selectedData);

		SingleTon<RenderActorManager>.Instance.SetVisible(targets);
	}

	void Calculation(int dest, int src, DataSource<string> value, DataSource<ImageCompositor> image)
	{
		// Shows the absolute difference. A dest of 120 and src of 100 gives 20 with DownColor and
		// arrow03. A dest of 100 and src of 120 gives 20 with UpColor and arrow02. Equal values
		// give 0 with no color and the empty image.
		int result = Mathf.Max(dest, src) - Mathf.Min(dest, src);
		if (dest == src)
		{
			value.Data = result.ToString();
			image.Data = AssetManager.ImageCompositor.Retrieve("empty");
		}
		else if (dest > src)
		{
			value.Data = string.Format("#{0}#{1}", DownColor, result.ToString());
			image.Data = AssetManager.ImageCompositor.Retrieve("mp_ui_arrow03");
		}
		else
		{
			value.Data = string.Format("#{0}#{1}", UpColor, result.ToString());
			image.Data = AssetManager.ImageCompositor.Retrieve("mp_ui_arrow02");
		}
	}

	void Calculation(float dest, float src, DataSource<string> value, DataSource<ImageCompositor> image)
	{
		// Same rules as the int version, using the default float formatting. For example, 1.5
		// against 1.25 shows 0.25.
		float result = Mathf.Max(dest, src) - Mathf.Min(dest, src);
		if (dest == src)
		{
			value.Data = result.ToString();
			image.Data = AssetManager.ImageCompositor.Retrieve("empty");
		}
		else if (dest > src)
		{
			value.Data = string.Format("#{0}#{1}", DownColor, result.ToString());
			image.Data = AssetManager.ImageCompositor.Retrieve("mp_ui_arrow03");
		}
		else
		{
			value.Data = string.Format("#{0}#{1}", UpColor, result.ToString());
			image.Data = AssetManager.ImageCompositor.Retrieve("mp_ui_arrow02");
		}
	}

	public void CloseUI()
	{
		SharedEngine.UI.UIManager.Instance.Close(name);
	}

	/// <summary>
	/// 장비 하기
	/// </summary>
	public void Equipment()
	{
		// Overwrites the slot's actor with the chosen one and then closes, with no further checks.
		GlobalData.SelectedPartTimeDeckSlot.ActorDataBinder = GlobalData.SelectedActorData.DataBinder;
		CloseUI();
	}
}
