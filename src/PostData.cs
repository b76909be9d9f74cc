/*
 * Wraps one mailbox post for display. The constructor resolves the sender name and builds the
 * message, stores the expiry time, picks the item icon and computes the remaining-time text. A
 * lazily built DataBinder exposes these sources to UI bindings under string keys. IsExpire
 * recomputes the remaining time against the server clock on every read.
 */
using Shared.Data;
using MR;
using SharedEngine.Game;
using SharedEngine.UI;
using System;
using Log = Shared.UnityDebug.Log;
using Shared.Helper;

public class PostData
{
    public const int OneYearInDay = 365;

    private DataBinder m_dataBinder;
    private CryptoInt64 m_uid;
    private DataSource<string> m_sender;
    private DataSource<string> m_message;
    private DataSource<string> m_remainingTimeString;
    private DataSource<int> m_itemCount;
    private DataSource<ImageCompositor> m_portrait;
    private DataSource<ImageCompositor> m_itemIcon;
    private DataSource<PostData> m_self;
    private ItemType m_itemType;
    private int m_itemID;
    private DateTime m_expireTime;
    private bool m_isExpire;

    public PostData(MR.Post data)
    {
        m_uid = new CryptoInt64(0);
        m_sender = new DataSource<string>(string.Empty);
        m_message = new DataSource<string>(string.Empty);
        m_remainingTimeString = new DataSource<string>(string.Empty);
        m_itemCount = new DataSource<int>(0);
        m_portrait = new DataSource<ImageCompositor>(null);
        m_itemIcon = new DataSource<ImageCompositor>(null);
        m_self = new DataSource<PostData>(null);

        m_uid.Data = data.key;
        m_itemType = data.itemType;
        m_itemID = data.itemID;
        m_itemCount.Data = (int)data.itemCount;
        // Names come from the character or cardmon table only when the item type, the exact sender
        // text and a nonzero item id all agree; otherwise the raw sender string is shown.
        if (data.itemType == ItemType.Character && data.sender == "Character" && data.itemID != 0)
        {
            var senderName = string.Empty;
            var property = CharacterTable.GetProperty((int)data.itemID);
            StringTable.GetProperty(property.nameID, ref senderName);
            m_sender.Data = senderName;
        }
        else if (data.itemType == ItemType.Cardmon && data.sender == "Cardmon" && data.itemID != 0)
        {
            var senderName = string.Empty;
            var property = CardmonTable.GetProperty((int)data.itemID);
            StringTable.GetProperty(property.nameID, ref senderName);
            m_sender.Data = senderName;
        }
        else
        {
            m_sender.Data = data.sender;
        }
        // For gamble items, the grade text comes from string entry 496 and is appended after the
        // #ffba00# tag. With MinGrade 4 and MaxGrade 4 the message ends "#ffba00#4" plus that
        // text; with 3 and 5 it ends "#ffba00#[3-5]" plus that text.
        if (ItemType.Gamble == data.itemType)
        {
            GambleData gambleData = SingleTon<Gamble>.Instance.FindData(data.itemID);
            string GradeString = string.Empty;
            StringTable.GetProperty(496, ref GradeString);
            if (gambleData.MinGrade == gambleData.MaxGrade)
            {
                m_message.Data = string.Format("{0} #ffba00#{1}{2}", data.message, gambleData.MaxGrade, GradeString);
            }
            else
            {
                m_message.Data = string.Format("{0} #ffba00#[{1}-{2}]{3}", data.message, gambleData.MinGrade, gambleData.MaxGrade, GradeString);
            }
        }
        else
        {
            m_message.Data = data.message;
        }
        // The six array values are read as year, month, day, hour, minute and second, and one
        // minute is subtracted, so a post sent with 12:00:00 counts as expiring at 11:59:00.
        m_expireTime = new DateTime(data.expireTime[0], data.expireTime[1], data.expireTime[2], data.expireTime[3], data.expireTime[4], data.expireTime[5]).AddMinutes(-1);

        m_itemIcon.Data = MRUtil.GetItemIcon(m_itemType, m_itemID);
        UpdateRemainingTime();
    }

    public DataBinder DataBinder 
    {
        get
        {
            if (m_dataBinder == null)
            {
                // Delegators are registered first and m_self is set afterwards; the binder is
                // built once and reused.
                m_dataBinder = new DataBinder();
                m_dataBinder.SetDelegator("SenderString", m_sender.Delegator);
                m_dataBinder.SetDelegator("MessageString", m_message.Delegator);
                m_dataBinder.SetDelegator("RemainingTimeString", m_remainingTimeString.Delegator);
                m_dataBinder.SetDelegator("ItemCountNumber", m_itemCount.Delegator);
                m_dataBinder.SetDelegator("ItemIcon", m_itemIcon.Delegator);
                m_dataBinder.SetDelegator("Portrait", m_portrait.Delegator);
                m_dataBinder.SetDelegator<PostData>("Self", m_self.Delegator);
                m_self.Data = this;
            }
            return m_dataBinder;
        }
    }

    public long UID { get { return m_uid.Data; } }
    public int ItemID { get { return m_itemID; } }
    public int ItemCount { get { return m_itemCount.Data; } }
    public ItemType ItemType { get { return m_itemType; } }
    /// <summary>
    /// Reading this property refreshes the remaining-time text as a side effect.
    /// </summary>
    public bool IsExpire { get { UpdateRemainingTime(); return m_isExpire; } }

    public void UpdateRemainingTime()
    {
        // Each branch picks a string table entry and formats it with the relevant parts of the
        // span. A negative span has nonpositive parts, so it falls through to the Ticks check.
        TimeSpan remainingTimeSpan = m_expireTime - SingleTon<MRTimer>.Instance.ServerTime;
        string remainingTime = string.Empty;

        // The check uses Days, so a span of 366 whole days or more shows entry 780 unformatted.
        if (remainingTimeSpan.Days > OneYearInDay)
        {
            StringTable.GetProperty(780, ref remainingTime);
            m_remainingTimeString.Data = remainingTime;
        }
        else if (remainingTimeSpan.Days > 0 && remainingTimeSpan.Hours > 0)
        {
            StringTable.GetProperty(230, ref remainingTime);
            m_remainingTimeString.Data = string.Format(remainingTime, remainingTimeSpan.Days, remainingTimeSpan.Hours);
        }
        else if (remainingTimeSpan.Days > 0)
        {
            StringTable.GetProperty(231, ref remainingTime);
            m_remainingTimeString.Data = string.Format(remainingTime, remainingTimeSpan.Days);
        }
        else if (remainingTimeSpan.Hours > 0 && remainingTimeSpan.Minutes > 0)
        {
            StringTable.GetProperty(232, ref remainingTime);
            m_remainingTimeString.Data = string.Format(remainingTime, remainingTimeSpan.Hours, remainingTimeSpan.Minutes);
        }
        else if (remainingTimeSpan.Hours > 0)
        {
            StringTable.GetProperty(233, ref remainingTime);
            m_remainingTimeString.Data = string.Format(remainingTime, remainingTimeSpan.Hours);
        }
        else if (remainingTimeSpan.Minutes > 0)
        {
            StringTable.GetProperty(234, ref remainingTime);
            m_remainingTimeString.Data = string.Format(remainingTime, remainingTimeSpan.Minutes);
        }
        else if (remainingTimeSpan.Seconds > 0)
        {
            StringTable.GetProperty(272, ref remainingTime);
            m_remainingTimeString.Data = string.Format(remainingTime, remainingTimeSpan.Seconds);
        }
        else if (0 >= remainingTimeSpan.Ticks)
        {
            m_isExpire = true;
        }
        else
        {
            Log.Error(string.Format("우편함 시간계산이 무언가 이상해!!   Day : {0}  Hours : {1}  Minutes : {2}  Seconds : {3}", remainingTimeSpan.Days, remainingTimeSpan.Hours, remainingTimeSpan.Minutes, remainingTimeSpan.Seconds));
        }
    }
}
