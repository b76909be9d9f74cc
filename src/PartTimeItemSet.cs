/*
 * Turns a part-time slot's item conditions into actor data objects. Each object is kept in a list
 * and its binder is added to a DataBinderList named "Items", which the UI binds through
 * DataBinder.
 */
using System.Collections.Generic;

using Shared;
using Shared.Data;

class PartTimeItemSet
{
    private List<ActorData> m_actorDatas = new List<ActorData>();
    private DataBinderList m_dataBinderList = new DataBinderList("Items");


    public PartTimeItemSet(MR.PartTimeInfo.SlotCondition[] conditions)
    {
        foreach(MR.PartTimeInfo.SlotCondition condition in conditions)
        {
            // Invalid entries are skipped, and only Cardmon and Character types produce data;
            // other item types are ignored.
            if(MR.ItemType.Invalid != condition.itemType)
            {
                switch(condition.itemType)
                {
                    case MR.ItemType.Cardmon:
                        // The second argument is the level, as in the reinforce screen's
                        // constructor calls, so each entry shows at level 1 with reinforce 0 and
                        // no gems.
                        CardmonData cardmonData = new CardmonData((int)condition.itemid, 1, 0, 0, -1, false, null);
                        m_actorDatas.Add(cardmonData);
                        m_dataBinderList.AddData(cardmonData.DataBinder, false);
                        break;
                    case MR.ItemType.Character:

                        CharacterData charcterData = new CharacterData((int)condition.itemid, 1, 0, 0, -1, null);
                        m_actorDatas.Add(charcterData);
                        m_dataBinderList.AddData(charcterData.DataBinder, false);
                        break;
                }
            }
        }
    }
    /// <summary>
    /// Returns the live list, so changes made by callers affect this set.
    /// </summary>
    public List<ActorData> ActorDatas
    {
        get
        {
            return m_actorDatas;
        }
    }

    public DataBinder DataBinder
    {
        get
        {
            return m_dataBinderList.SelfDataBinder;
        }
    }
}
