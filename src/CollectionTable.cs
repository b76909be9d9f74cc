/*
 * Keeps collection entries in a static list loaded through the Datas setter during XML
 * deserialization, and finds them by ID or category.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

[XmlRoot("CollectionTable")]
public class CollectionTable
{
	public static CollectionProperty GetProperty(int id)
	{
		// Returns null when no ID matches.
		return s_datas.Find((rhs) =>
			{
				return rhs.id == id;
			});
	}

	public static List<CollectionProperty> GetProperties(CollectionCategory category)
	{
		return s_datas.FindAll((rhs) =>
			{
				return rhs.category == category;
			});
	}

	/// <summary>
	/// Null until Datas is assigned.
	/// </summary>
	private static List<CollectionProperty> s_datas;

	[XmlArray("Collections")]
	[XmlArrayItem("Collection")]
	public CollectionProperty[] Datas
	{
		get { return s_datas.ToArray(); }
		set { s_datas = new List<CollectionProperty>(value); }
	}
}
