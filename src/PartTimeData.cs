/*
 * Wraps one part-time slot from a PartTimeInfo record for the UI. The constructor builds a deck,
 * copies the deck's bindings into its own DataBinder, adds named DataSource delegators, and fills
 * them from the record and from PartTimeTable. It also places up to six characters or cardmons
 * from the user's inventories into the deck. Gold timing is kept against Time.realtimeSinceStartup
 * and the bonus end against server time. Setting Gold or calling UpdateBonusLeftTime writes
 * through the DataSources, so bound UI sees the new values.
 */
using System;
using MR;
using Shared.Data;
using SharedEngine.UI;
using UnityEngine;
using SharedEngine.Game;
using Shared.Helper;

internal class PartTimeData {
    private DataSource<int> m_tabNameID = new DataSource<int>(0);
    private DataSource<int> m_mapNameID = new DataSource<int>(0);
    private DataSource<ImageCompositor> m_mapIcon = new DataSource<ImageCompositor>(null);
    private DataSource<ImageCompositor> m_tabNameImage = new DataSource<ImageCompositor>(null);
    private DataSource<int> m_maxGold = new DataSource<int>(0);
    private DataSource<int> m_currentGold = new DataSource<int>(0);
    private DataSource<int> m_bonusCount = new DataSource<int>(0);
    private DataSource<ImageCompositor> m_bonusIcon = new DataSource<ImageCompositor>(null);
    private DataSource<int> m_bonusNameID = new DataSource<int>(0);
    private DataSource<string> m_bonusTime = new DataSource<string>("");
    private DataSource<PartTimeData> m_self = new DataSource<PartTimeData>(null);

    private DataBinder m_dataBinder = null;
    private PartTimeProperty m_property = null;
    private float m_goldLeftTime = 0;
    private DateTime m_bonusLeftTime;
    private PartTimeDeck m_deck = null;
    private PartTimeItemSet m_itemSet = null;

    private int m_id = 0;
    private int m_wage = 0;
    private bool m_isUnlock = false;
    private int m_price = 0;
    private BuyType m_buyType = BuyType.Invalid;
    private bool m_isOnBonus = false;

    public PartTimeData(PartTimeInfo data) {
        // Deck indexes start at zero while IDs start at one, so ID 1 uses deck 0.
        m_deck = new PartTimeDeck((int)data.id - 1);
        m_dataBinder = new DataBinder();
        // The deck's bindings are copied first, and this slot's own keys are added on top of them.
        m_dataBinder.Copy(m_deck.DataBinder);

        m_dataBinder.SetDelegator("MapNameImage", m_tabNameImage.Delegator);
        m_dataBinder.SetDelegator("TabNameID", m_tabNameID.Delegator);
        m_dataBinder.SetDelegator("MapNameID", m_mapNameID.Delegator);
        m_dataBinder.SetDelegator("MapIcon", m_mapIcon.Delegator);
        m_dataBinder.SetDelegator("MaxPointNumber", m_maxGold.Delegator);
        m_dataBinder.SetDelegator("CurrentPointNumber", m_currentGold.Delegator);
        m_dataBinder.SetDelegator("BonusCountNumber", m_bonusCount.Delegator);
        m_dataBinder.SetDelegator("BonusIcon", m_bonusIcon.Delegator);
        m_dataBinder.SetDelegator("BonusNameID", m_bonusNameID.Delegator);
        m_dataBinder.SetDelegator("BonusLeftTimeString", m_bonusTime.Delegator);
        m_dataBinder.SetDelegator("Self", m_self.Delegator);
        
        m_id = (int)data.id;
        m_wage = (int)data.wage;
        m_isUnlock = data.unlock;
        m_price = (int)data.price;
        m_buyType = data.buyType;
        m_isOnBonus = data.onBonus;
        m_property = (PartTimeProperty)PartTimeTable.GetProperty((int)data.id);

        m_tabNameID.Data = m_property.tabNameID;
        m_tabNameImage.Data = SharedEngine.Game.AssetManager.ImageCompositor.Retrieve(m_property.tebNameImage);
        // A locked slot shows name ID 0 until OpenPartTimeSlot supplies the real map name.
        m_mapNameID.Data = data.unlock ? m_property.mapNameID : 0;
        m_mapIcon.Data = SharedEngine.Game.AssetManager.ImageCompositor.Retrieve(m_property.mapIcon);
        m_maxGold.Data = (int)data.maxGold;
        m_bonusNameID.Data = MRUtil.GetNameID(data.bonusItemType, data.bonusItemID);
        m_bonusIcon.Data = MRUtil.GetItemIcon(data.bonusItemType, data.bonusItemID);
        m_bonusCount.Data = (int)data.bonusItemCount;

        m_currentGold.Data = (int)data.gold;
        SetGoldLeftSecond((int)data.goldLeftSec);
        SetBonus(data.onBonus, data.getBonusTime);
        // Exposes this object under the "Self" key so that bound UI can reach it.
        m_self.Data = this;
        m_itemSet = new PartTimeItemSet(data.slotConditions);

        // Exactly six slots are read, so data.slots must hold at least six entries.
        for (int i = 0; i < 6; ++i) {
            ActorData actorData = null;
            switch ((ItemType)data.slots[i].itemType) {
            case ItemType.Character:
                actorData = (ActorData)SingleTon<UserData>.Instance.CharacterInven.GetItem(data.slots[i].itemuid);
                break;
            case ItemType.Cardmon:
                actorData = (ActorData)SingleTon<UserData>.Instance.CardmonInven.GetItem(data.slots[i].itemuid);
                break;
            }

            // Only a non-null actor is placed; item types other than Character and Cardmon leave
            // that deck slot untouched.
            if (null != actorData) {
                m_deck.SetDeckItem(i, actorData);
            }
        }
    }

    public DataBinder DataBinder {
        get { return m_dataBinder; }
    }

    public BuyType BuyType {
        get { return m_buyType; }
    }

    public PartTimeDeck Deck {
        get { return m_deck; }
    }

    public PartTimeItemSet ItemSet {
        get { return m_itemSet; }
    }

    public int ID {
        get { return m_id; }
    }

    public int Price {
        get { return m_price; }
    }

    public int MaxGold {
        get { return m_maxGold.Data; }
    }

    public bool IsUnlock {
        get { return m_isUnlock; }
    }

    public bool IsOnBonus {
        get { return m_isOnBonus; }
    }

    public bool IsExistAcceptGold {
        get {
            // Gold counts as collectable from 100 upward: 99 gives false and 100 gives true.
            if (100 <= m_currentGold.Data) {
                return true;
            }

            return false;
        }
    }

    public bool IsFullGold {
        // This is an exact equality check, so it needs current gold to match max gold precisely.
        get { return m_currentGold.Data == m_maxGold.Data; }
    }

    public bool IsExpireGoldTime {
        get {
            // m_goldLeftTime is the absolute realtime deadline set by SetGoldLeftSecond.
            if (m_goldLeftTime < Time.realtimeSinceStartup) {
                return true;
            }

            return false;
        }
    }

    public int Wage {
        get { return m_wage; }
        set { m_wage = value; }
    }

    public int Gold {
        get { return m_currentGold.Data; }
        set { m_currentGold.Data = value; }
    }

    public bool IsCompleteBonus {
        get {
            if (false == m_isOnBonus) {
                return false;
            }

            // True only while the bonus is on and its end time is at or before the current server
            // time.
            TimeSpan leftTime = m_bonusLeftTime - SingleTon<MRTimer>.Instance.ServerTime;
            if (0 < leftTime.Ticks) {
                return false;
            }

            return true;
        }
    }

    public void UpdateBonusLeftTime() {
        if (false == m_isUnlock || false == m_isOnBonus) {
            m_bonusTime.Data = "";
            return;
        }

        TimeSpan leftTime = m_bonusLeftTime - SingleTon<MRTimer>.Instance.ServerTime;
        if (0 >= leftTime.Ticks) {
            m_bonusTime.Data = "";
            return;
        }

        // Over a day, whole days are folded into the hour field: 1 day, 2 h, 3 min, 4 s gives day
        // = 24 and shows "26:03:04".
        if (leftTime.Ticks > TimeSpan.TicksPerDay) {
            long day = leftTime.Ticks / TimeSpan.TicksPerDay;
            day *= 24;
            m_bonusTime.Data = String.Format("{0:00}:{1:00}:{2:00}", day + leftTime.Hours, leftTime.Minutes, leftTime.Seconds);
        } else {
            // Under a day the string is plain hours, minutes and seconds: 2 h, 5 min, 9 s shows
            // "02:05:09".
            m_bonusTime.Data = String.Format("{0:00}:{1:00}:{2:00}", leftTime.Hours, leftTime.Minutes, leftTime.Seconds);
        }
    }

    /// <summary>
    /// Unlocks the slot locally and reveals its map name; nothing is sent to the server here.
    /// </summary>
    public void OpenPartTimeSlot() {
        m_isUnlock = true;;
        m_mapNameID.Data = m_property.mapNameID;
    }

    public void SetGoldLeftSecond(int goldLeftSec) {
        const float overTime = 5.0f;
        // Turns a relative countdown into an absolute deadline with a 5-second margin: 60 seconds
        // at realtime 100 gives 165.
        m_goldLeftTime = Time.realtimeSinceStartup + goldLeftSec + overTime;
    }

    public void SetBonus(bool IsBonus, short[] time) {
        m_isOnBonus = IsBonus;
        if (IsBonus) {
            // The array is read in order as year, month, day, hour, minute and second, so it needs
            // at least six values.
            m_bonusLeftTime = new DateTime((int)time[0],(int)time[1],(int)time[2],(int)time[3],(int)time[4],(int)time[5]);
            // The end time is shifted by MRUtil.AddSeconds with 5.
            m_bonusLeftTime = MRUtil.AddSeconds(m_bonusLeftTime, 5);
        }
        // Refreshes the displayed countdown at once, which also clears it when the bonus is off.
        UpdateBonusLeftTime();
    }
}
