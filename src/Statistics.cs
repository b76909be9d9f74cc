/*
 * Keeps running totals per StatisticsType for one icon and element, each total held in a nested
 * Data object with its own DataBinder for the UI. Entries are created lazily: AddData creates a
 * zeroed entry before adding, and each getter and SetMaxValue first calls AddData with 0, so
 * asking about a type never fails and simply creates it. The maximum for a type is set only from
 * outside, through SetMaxValue.
 */
using UnityEngine;
using Shared.Data;
using System.Collections.Generic;
using MR;
using SharedEngine.UI;

public class Statistics
{
    private ImageCompositor m_icon;
    private Element m_element;

    public Statistics(ImageCompositor icon, Element element)
    {
        m_icon = icon;
        m_element = element;
    }

    /// <summary>
    /// The values for one type: a current value, a maximum, the shared icon and a color chosen from
    /// the element.
    /// </summary>
    private class Data
    {
        private static Color Fire = new Color(0.96f, 0.07f, 0.02f);
        private static Color Water = new Color(0.04f, 0.072f, 0.89f);
        private static Color Tree = new Color(0.04f, 0.96f, 0.06f);

        private DataBinder dataBinder;

        public DataSource<int> value = new DataSource<int>(0);
        public DataSource<int> maxValue = new DataSource<int>(0);
        public DataSource<ImageCompositor> icon = new DataSource<ImageCompositor>(null);
        public DataSource<Color> elementColor = new DataSource<Color>(Color.white);

        public Data(ImageCompositor _icon, Element element)
        {
            icon.Data = _icon;

            // Only Fire, Water and Tree get a color; any other element keeps white.
            switch (element)
            {
                case Element.Fire:
                    elementColor.Data = Fire;
                    break;
                case Element.Water:
                    elementColor.Data = Water;
                    break;
                case Element.Tree:
                    elementColor.Data = Tree;
                    break;
                default:
                    break;
            }
        }

        public DataBinder DataBinder
        {
            get
            {
                if (null == dataBinder)
                {
                    dataBinder = new DataBinder();
                    // ValueCurrent and ValueCurrentNumber are both bound to the same value source,
                    // so the two keys always show the same number.
                    dataBinder.SetDelegator<int>("ValueCurrent", value.Delegator);
                    dataBinder.SetDelegator<int>("ValueMax", maxValue.Delegator);
                    dataBinder.SetDelegator<int>("ValueCurrentNumber", value.Delegator);
                    dataBinder.SetDelegator<Color>("ElementColor", elementColor.Delegator);
                    dataBinder.SetDelegator<ImageCompositor>("Icon", icon.Delegator);
                }

                return dataBinder;
            }
        }
    }

    private Dictionary<StatisticsType, Data> m_statistics = new Dictionary<StatisticsType, Data>();

    /// <summary>
    /// Drops every entry. Binders already handed out keep pointing at the old Data objects, while
    /// later calls create new ones starting from zero.
    /// </summary>
    public void Clear()
    {
        m_statistics.Clear();
    }

    public void AddData(StatisticsType type, int value)
    {
        if (false == m_statistics.ContainsKey(type))
        {
            m_statistics.Add(type, new Data(m_icon, m_element));
        }

        // Values accumulate: adding 5 and then 7 gives 12, and a negative value subtracts.
        m_statistics[type].value.Data += value;
    }
    

    public DataBinder GetDataBinder(StatisticsType type)
    {
        AddData(type, 0);

        return m_statistics[type].DataBinder;
    }

    public int GetValue(StatisticsType type)
    {
        AddData(type, 0);

        return m_statistics[type].value.Data;
    }

    public void SetMaxValue(StatisticsType type, int value)
    {
        AddData(type, 0);

        m_statistics[type].maxValue.Data = value;
    }
}
