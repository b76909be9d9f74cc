using MR;
using SharedEngine.UI;
using Shared.Data;
using Shared.UnityDebug;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;

/// <summary>
/// 길드 마크 데이터를 담습니다.
/// </summary>
public class GuildMarkProperty
{
    /// <summary>
    /// Cached in the lazy getters below, so the image asset is retrieved at most once per mark
    /// while it stays set.
    /// </summary>
    private Shared.Data.DataBinder m_dataBinder;
    private Shared.Data.DataSource<SharedEngine.UI.ImageCompositor> m_image
        = new Shared.Data.DataSource<SharedEngine.UI.ImageCompositor>(null, "GuildMark");
    private Shared.Data.DataSource<GuildMarkProperty> m_self = new Shared.Data.DataSource<GuildMarkProperty>(null);

    /// <summary>
    /// 고유번호.
    /// 길드 마크 변경상황에 전달되는 데이터.
    /// </summary>
    [XmlAttribute("ID")]
    public int id;

    /// <summary>
    /// 문양 이미지ID.
    /// </summary>
    [XmlAttribute("Image")]
    public string image;

    /// <summary>
    /// 해금 타입.
    /// </summary>
    [XmlAttribute("Type")]
    public GuildMarkDecisionType type;

    /// <summary>
    /// 해금 조건수치.
    /// </summary>
    [XmlAttribute("Condition")]
    public int condition;

    /// <summary>
    /// 데이터바인더.
    /// </summary>
    public Shared.Data.DataBinder DataBinder
    {
        get
        {
            if (null == m_dataBinder)
            {
                m_dataBinder = new Shared.Data.DataBinder();
                m_dataBinder.SetDelegator("GuildMark", m_image.Delegator);
                m_dataBinder.SetDelegator("Self", m_self.Delegator);

                if (null == m_image.Data)
                {
                    m_image.Data = SharedEngine.Game.AssetManager.ImageCompositor.Retrieve(image);
                }
                // Self lets a bound UI element get back to this mark, for example to read its id
                // when the mark is changed.
                m_self.Data = this;
            }

            return m_dataBinder;
        }
    }

    public ImageCompositor Image
    {
        get
        {
            if (null == m_image.Data)
            {
                m_image.Data = SharedEngine.Game.AssetManager.ImageCompositor.Retrieve(image);
            }

            return m_image.Data;
        }
    }
}

/// <summary>
/// 길드 마크 테이블.
/// </summary>
[XmlRoot("GuildMarkTable")]
public class GuildMarkTable
{
    /// <summary>
    /// Static, so every deserialized table replaces the single shared list. The list must be loaded
    /// before the static getters run.
    /// </summary>
    private static List<GuildMarkProperty> s_datas;

    /// <summary>
    /// 길드 마크 데이터 리스트를 읽어옵니다.
    /// 리플렉션 때문에 xml 스키마가 변화하지 않도록 주의하세요.
    /// </summary>
    [XmlArray("GuildMarks")]
    [XmlArrayItem("GuildMark")]
    public GuildMarkProperty[] Datas
    {
        get
        {
            // Returns a copy, so callers cannot change the shared list through it.
            return s_datas.ToArray();
        }
        set
        {
            s_datas = new List<GuildMarkProperty>(value);
        }
    }

    /// <summary>
    /// 현재 레벨에서 획득가능한 길드 마크 포인터 리스트를 반환합니다.
    /// </summary>
    public static Shared.Data.DataBinder GetMarkDataBinder(int level)
    {
        var resultList = new Shared.Data.DataBinderList("Marks");

        // Marks keep the table order. Types other than Level are never added here.
        foreach (GuildMarkProperty iter in s_datas)
        {
            switch (iter.type)
            {
                // 레벨에 따른 개방
                case GuildMarkDecisionType.Level:
                    {
                        // The condition is inclusive: a mark with condition 5 is available from
                        // level 5.
                        if (level >= iter.condition)
                        {
                            resultList.AddData(iter.DataBinder, false);
                        }
                    }
                    break;                
            }
        }

        return resultList.SelfDataBinder;
    }

    /// <summary>
    /// ID에 해당하는 길드 마크 이미지를 반환합니다.
    /// </summary>
    public static ImageCompositor GetMarkImage(int id)
    {
        var data = s_datas.Find(rhs => rhs.id == id);

        // An id that is not found is logged, but data is then null, so the next line throws.
        Log.Error(null != data, string.Format("찾는 Guild Mark Data가 존재하지 않습니다. ID : {0}", id));
        return data.Image;
    }
}
