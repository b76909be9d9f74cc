/*
 * Comparison functions for UI lists. Each takes two data binders, reads the object stored under
 * "Self" as the type its section expects, and returns -1 to place the left item first or 1 to
 * place it after. They share no state. Most of them put larger keys first, while MissionCompleted,
 * GemType and ShopItem put smaller keys first. None returns 0, so a pair that matches on every key
 * still compares as unequal and its final order depends on which side each item is on.
 */
using MR;
using Shared.Data;
using SharedEngine;

public class MRSort 
{ 
    // UserData
    internal static int MissionCompleted(DataBinder lhsDataBinder, DataBinder rhsDataBinder)
    {
        MissionData lhs = lhsDataBinder.Get<MissionData>("Self");
        MissionData rhs = rhsDataBinder.Get<MissionData>("Self");

        // Items whose reward has already been received sort after items still waiting for it.
        if(lhs.IsRecvedReward != rhs.IsRecvedReward)
        {
            return !rhs.IsRecvedReward ? 1 : -1;
        }

        // When both rewards are received, IDs are ascending: IDs 7 and 3 give 1, so 3 comes first.
        if(lhs.IsRecvedReward)
        {
            // Never returns zero, so equal items compare as unequal both ways.
            return (lhs.ID >= rhs.ID) ? 1 : -1;
        }

        // Among items with unreceived rewards, successful missions come before unfinished ones,
        // and each group is then ordered by ascending ID.
        if(lhs.IsMissionSuccess != rhs.IsMissionSuccess)
        {
            return !lhs.IsMissionSuccess ? 1 : -1;
        }

        if(lhs.IsMissionSuccess && rhs.IsMissionSuccess)
        {
            return (lhs.ID >= rhs.ID) ? 1 : -1;
        }

        return (lhs.ID >= rhs.ID) ? 1 : -1;
    }

    // ActorData
    public enum SortType
    {
        UID,
        Grade,
        Element,
        Level
    }

    internal static int Grade(DataBinder lhsKey, DataBinder rhsKey)
    {
        ActorData lhs = lhsKey.Get<ActorData>("Self");
        ActorData rhs = rhsKey.Get<ActorData>("Self");

        // Higher grade first; ties put the higher original id first.
        if (lhs.Grade != rhs.Grade)
        {
            // Inside this branch the grades differ, so >= behaves as >. For example, grade 5
            // against grade 3 gives -1, placing the grade-5 actor first.
            return (lhs.Grade >= rhs.Grade) ? -1 : 1;
        }
        return lhs.OriginalID > rhs.OriginalID ? -1 : 1;
    }

    internal static int Element(DataBinder lhsKey, DataBinder rhsKey)
    {
        ActorData lhs = lhsKey.Get<ActorData>("Self");
        ActorData rhs = rhsKey.Get<ActorData>("Self");

        if (lhs.Element != rhs.Element)
        {
            // A larger element value comes first, and equal elements fall back to the higher
            // original id, as in Grade.
            return (lhs.Element >= rhs.Element) ? -1 : 1;
        }
        return lhs.OriginalID > rhs.OriginalID ? -1 : 1;
    }

    internal static int UID(DataBinder lhsKey, DataBinder rhsKey)
    {
        ActorData lhs = lhsKey.Get<ActorData>("Self");
        ActorData rhs = rhsKey.Get<ActorData>("Self");

        // Newest (highest) UID first.
        return lhs.UID > rhs.UID ? -1 : 1;
    }

    internal static int Level(DataBinder lhsKey, DataBinder rhsKey)
    {
        ActorData lhs = lhsKey.Get<ActorData>("Self");
        ActorData rhs = rhsKey.Get<ActorData>("Self");

        if(lhs.Level != rhs.Level)
        {
            // A higher level comes first, and equal levels fall back to the higher original id.
            return (lhs.Level >= rhs.Level) ? -1 : 1;
        }
        return lhs.OriginalID > rhs.OriginalID ? -1 : 1;
    }

    // FriendData
    internal static int FriendSummon(DataBinder lhsDataBinder, DataBinder rhsDataBinder)
    {
        FriendData lhs = lhsDataBinder.Get<FriendData>("Self");
        FriendData rhs = rhsDataBinder.Get<FriendData>("Self");

        // Summonable friends come first, then special ones, then higher grade, then higher level.
        // Equal levels return 1.
        if(lhs.IsAbleToSummon != rhs.IsAbleToSummon)
        {
            return !lhs.IsAbleToSummon ? 1 : -1;
        }

        if(lhs.IsSpecial != rhs.IsSpecial)
        {
            return !lhs.IsSpecial ? 1 : -1;
        }

        if(lhs.Grade != rhs.Grade)
        {
            return lhs.Grade > rhs.Grade ? -1 : 1;
        }

        return lhs.Level > rhs.Level ? -1 : 1;
    }

    // GemData
    public enum GemSortType { UID, Grade, GemType }
    /// <summary>
    /// Higher grade first, then higher item id.
    /// </summary>
    internal static int GemGrade(DataBinder lhsDataBinder, DataBinder rhsDataBinder)
    {
        GemData lhs = lhsDataBinder.Get<GemData>("Self");
        GemData rhs = rhsDataBinder.Get<GemData>("Self");
        if (lhs.Grade != rhs.Grade)
        {
            return lhs.Grade > rhs.Grade ? -1 : 1;
        }
        return lhs.ItemID > rhs.ItemID ? -1 : 1;
    }

    internal static int GemUID(DataBinder lhsDataBinder, DataBinder rhsDataBinder)
    {
        GemData lhs = lhsDataBinder.Get<GemData>("Self");
        GemData rhs = rhsDataBinder.Get<GemData>("Self");
        // The highest UID comes first.
        return lhs.UID > rhs.UID ? -1 : 1;
    }

    /// <summary>
    /// Ascending gem type, then ascending item id, opposite to the other gem sorts.
    /// </summary>
    internal static int GemType(DataBinder lhsDataBinder, DataBinder rhsDataBinder)
    {
        GemData lhs = lhsDataBinder.Get<GemData>("Self");
        GemData rhs = rhsDataBinder.Get<GemData>("Self");
        if (lhs.GemType != rhs.GemType)
        {
            return lhs.GemType <= rhs.GemType ? -1 : 1;
        }
        return lhs.ItemID < rhs.ItemID ? -1 : 1;
    }

    // ShopItem
    internal static int ShopItem(DataBinder lhsDataBinder, DataBinder rhsDataBinder)
    {
        ShopItem lhs = lhsDataBinder.Get<ShopItem>("Self");
        ShopItem rhs = rhsDataBinder.Get<ShopItem>("Self");
        // Item type is ascending, then count is ascending, then buy type is descending. For
        // example, two items of the same type with counts 10 and 5 put the count-5 item first.
        if(lhs.ItemType != rhs.ItemType)
        {
            return lhs.ItemType < rhs.ItemType ? -1 : 1;
        }
        if (lhs.ItemCount != rhs.ItemCount)
        {
            return lhs.ItemCount < rhs.ItemCount ? -1 : 1;
        }
        return lhs.BuyType > rhs.BuyType ? -1 : 1;
    }
};
