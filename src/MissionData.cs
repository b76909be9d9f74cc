/*
 * Turns one MissionInfo record into state a UI can bind to. The constructor copies the id and
 * counts, then fills data sources for the icon, reward count, message, progress text and images.
 * It registers each source under a named key in a single DataBinder. Completion compares the
 * clamped current count with the target, and setting IsRecvedReward swaps the received-reward
 * icon.
 */
using UnityEngine;
using Shared.Data;
using SharedEngine.UI;
using Shared;
using Shared.Helper;
using SharedEngine.Game;

public class MissionData
{
    protected int m_id;
    protected int m_currentCount;
    protected int m_maxCount;
    protected int m_itemID;
    protected bool m_isRecvedReward;
    protected DataBinder m_dataBinder = new DataBinder();
	
	protected DataSource<ImageCompositor> m_itemIcon = new DataSource<ImageCompositor>(null);
	protected DataSource<ImageCompositor> m_backImage = new DataSource<ImageCompositor>(null);
	protected DataSource<ImageCompositor> m_recvRewardIcon = new DataSource<ImageCompositor>(null);
	protected DataSource<int> m_itemCount = new DataSource<int>(0);
	protected DataSource<string> m_message = new DataSource<string>("");
	protected DataSource<string> m_progress = new DataSource<string>("");
	protected DataSource<MissionData> m_self =new DataSource<MissionData>(null);

	protected MR.MissionProperty m_missionKind;
    protected MR.ItemType m_itemType;

    public MissionData(MR.MissionInfo data)
    {
        m_id = data.id;
        m_missionKind = data.property;
        m_maxCount = data.missionCount;
        // Clamps progress to the target, so a count of 7 against a missionCount of 5 is stored as
        // 5 and reads as complete.
        m_currentCount = Mathf.Min(data.count, m_maxCount);
        // Assigned through the property so that the received-reward icon is also loaded at
        // construction.
        IsRecvedReward = data.accepted;

        Shared.UnityDebug.Log.Desc("ID : {0} Accepted : {1} ItemID : {2} ItemCount : {3}", data.id, data.accepted, data.reward.itemID, data.reward.itemCount);

        m_message.Data = MissionMessageMap.GetMessage(data.type);

		string val = "";
		StringTable.GetProperty(StringKey.msg_mission_progress, ref val);
		// The string-table format receives the clamped current count as argument 0 and the target
		// as argument 1.
		m_progress.Data = string.Format(val, m_currentCount, m_maxCount);

        m_itemID = data.reward.itemID;
		m_itemIcon.Data = MRUtil.GetItemIcon(data.reward.itemType, data.reward.itemID);
        m_itemCount.Data = data.reward.itemCount;
        // Exposes the object itself so a binder consumer can reach the MissionData behind its
        // values.
        m_self.Data = this;
		// Must run after both counts are set, because IsMissionSuccess reads them to choose
		// between the two button images.
		m_backImage.Data = AssetManager.ImageCompositor.Retrieve(IsMissionSuccess ? "mp_ui_button_mission02" : "mp_ui_button_mission01");
        m_itemType = data.reward.itemType;

        // Consumers look values up by these key strings, so each key must stay paired with its
        // delegator.
        m_dataBinder.SetDelegator<ImageCompositor>("ItemIcon", m_itemIcon.Delegator);
		m_dataBinder.SetDelegator<ImageCompositor>("CompletedIcon", m_recvRewardIcon.Delegator);
		m_dataBinder.SetDelegator<int>("ItemCountNumber", m_itemCount.Delegator);
        m_dataBinder.SetDelegator<string>("MessageString", m_message.Delegator);
        m_dataBinder.SetDelegator<string>("ProgressString", m_progress.Delegator);
        m_dataBinder.SetDelegator<MissionData>("Self", m_self.Delegator);
        m_dataBinder.SetDelegator<ImageCompositor>("BackImage", m_backImage.Delegator);
    }

    public DataBinder DataBinder
    {
        get { return m_dataBinder; }
    }

    public bool IsMissionSuccess
    {
        get
        {
            // The mission is complete once the current count reaches the maximum; with a
            // missionCount of 0 or less, it is complete from the start.
            if (m_maxCount > m_currentCount) 
                return false;

            return true;
        }
    }

    public int ID
    {
        get { return m_id; }
    }

    public MR.MissionProperty Kind
    {
        get { return m_missionKind; }
    }

    public bool IsRecvedReward
    {
        get { return m_isRecvedReward; }
        set
        {
            m_isRecvedReward = value;
			// Every assignment reloads the icon, choosing either the received mark or the empty
			// image.
			string resPath = value ? "mp_ui_get" : "empty";
			m_recvRewardIcon.Data = AssetManager.ImageCompositor.Retrieve(resPath);
        }
    }
    public MR.ItemType ItemType{
        get { return m_itemType; }
    }
    public int ItemCount
    {
        get { return m_itemCount.Data; }
    }
    public int RewardItemID
    {
        get { return m_itemID; }
    }
}
