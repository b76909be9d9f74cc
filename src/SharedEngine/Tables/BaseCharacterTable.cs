/*
 * Loads and looks up character records for one role table, all held in static fields shared by
 * every caller. ParseAfterReset walks the XML by hand and refills the list, while the instance
 * properties and the two nested Editor classes let XmlSerializer read and write the same static
 * state. Lookups scan the shared list, so the list must be loaded before GetProperty is called.
 */
#region Header
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using System.Xml.Serialization;
using Shared.File;
using Shared.UnityDebug;
#endregion

namespace SharedEngine.Tables
{
	#region BaseCharacterProperty
	/// <summary>
	/// One character record; ParseAfterReset fills only role, ID, Name, Actor and Scale, so speed,
	/// icon, nameID and descID stay at their defaults there.
	/// </summary>
	public class BaseCharacterProperty
	{
		/// <summary>
		/// Not read from each record's XML; ParseAfterReset copies it from the enclosing table's
		/// Role attribute.
		/// </summary>
		[XmlIgnore]
		public string role = "";
		[XmlAttribute("ID")]
		public int id;
		[XmlAttribute("Name")]
		public string name = "";
		[XmlAttribute("NameID")]
		public int nameID;
		[XmlAttribute("DescID")]
		public int descID;
		[XmlAttribute("Icon")]
		public string icon = "";
		[XmlAttribute("Actor")]
		public string actor = "";
		[XmlAttribute("Speed")]
		public float speed;
		[XmlAttribute("Scale")]
		public float scale;

		public BaseCharacterProperty()
		{
		}

		public BaseCharacterProperty(string role)
		{
			this.role = role;
		}

		public BaseCharacterProperty(string role, int id, string name, string actor, float scale)
		{
			this.role = role;
			this.id = id;
			this.name = name;
			this.actor = actor;
			this.scale = scale;
		}
	}
	#endregion
	
	#region Table
	/// <summary>
	/// - BaseCharacterProperty - (separate list)
	/// </summary>
	public class BaseCharacterTable
	{
		#region Member
		/// <summary>
		/// Static, so the last parsed or deserialized table decides the role, tag and layer for all
		/// callers.
		/// </summary>
		internal static string role;
		internal static string defaultTag;
		internal static string defaultLayer;
		public static List<BaseCharacterProperty> s_table = new List<BaseCharacterProperty>();
		static List<string> s_names = new List<string>();
		#endregion
	
		/// <summary>
		/// The instance properties read and write the static fields, which lets XmlSerializer set
		/// table-wide values through an instance.
		/// </summary>
		[XmlAttribute("Role")]
		public string Role
		{
			get
			{
				return role;
			}
			set
			{
				role = value;
			}
		}

		[XmlAttribute("DefaultTag")]
		public string DefaultTag
		{
			get
			{
				return defaultTag;
			}
			set
			{
				defaultTag = value;
			}
		}

		[XmlAttribute("DefaultLayer")]
		public string DefaultLayer
		{
			get
			{
				return defaultLayer;
			}
			set
			{
				defaultLayer = value;
			}
		}

		public static BaseCharacterProperty[] DataList
		{
			get
			{
				// Returns a copy, so changes to the array do not reach the table.
				return s_table.ToArray();
			}
			set
			{
				s_table = new List<BaseCharacterProperty>(value);
			}
		}

		#region Clear
		public static void Clear()
		{
			s_table.Clear();	
		}
		#endregion
		
		#region GetProperty
		/// <summary>
		/// Linear search returning the first matching record, or null when none matches.
		/// </summary>
		public static BaseCharacterProperty GetProperty(int id)
		{
			BaseCharacterProperty rt = s_table.Find(rhs =>
				rhs.id.Equals(id));

			Log.Error(!(null == rt), string.Format("BaseCharacterTable ID : {0}이 이상해요.", id));
			return rt;
		}

		public static BaseCharacterProperty GetProperty(string name)
		{
			BaseCharacterProperty rt = s_table.Find(rhs =>
				rhs.name == name);

			Log.Error(!(null == rt), string.Format("BaseCharacterTable Name : {0}이 이상해요.", name));
			return rt;
		}
		#endregion
		
		public static void ParseAfterReset(string path)
		{
			// Cleared before the path check, so an empty path leaves the table empty rather than
			// unchanged.
			s_table.Clear();

			if (0 == path.Length)
				return;

			path = FileUtility.ChangeUnityPathToAbsolutePath(path);

			XmlDocument xdoc = new XmlDocument();
			// No resolver, so external entities and DTDs in the file are not fetched.
			xdoc.XmlResolver = null;

			// 문서 로드 
			xdoc.Load(path);

			foreach (XmlNode ieNode in xdoc.ChildNodes)
			{
				XmlElement xeTable = ieNode as XmlElement;
				if (null == xeTable)
					continue;

				// Only elements whose name contains "Table" update role, tag and layer; other
				// top-level elements keep the values left from before.
				if (xeTable.Name.Contains("Table"))
				{
					role = xeTable.GetAttribute("Role");
					defaultTag = xeTable.GetAttribute("DefaultTag");
					defaultLayer = xeTable.GetAttribute("DefaultLayer");
				}

				// Records are grandchildren of the top-level element, e.g. CharacterTable
				// Role="Hero" > Characters > Character ID="1" Name="A" Actor="x" Scale="1.5" gives
				// role "Hero", id 1, scale 1.5 and speed 0.
				foreach (XmlNode xn in ieNode.ChildNodes)
				{
					foreach (XmlNode xcn in xn.ChildNodes)
					{
						XmlElement xe = xcn as XmlElement;
						if (null == xe)
							continue;

						// A missing or malformed ID or Scale throws here. float.Parse uses the
						// invariant culture's decimal separator.
						int id = int.Parse(xe.GetAttribute("ID"));
						string name = xe.GetAttribute("Name");
						string actor = xe.GetAttribute("Actor");
						float scale = float.Parse(xe.GetAttribute("Scale"), CultureInfo.InvariantCulture);

						var BaseCharacter = new BaseCharacterProperty(role, id, name, actor, scale);
						s_table.Add(BaseCharacter);
					}
				}
			}
		}

		[XmlRoot("CharacterTable")]
		public class EditorCharacterTable
		{
			[XmlArray("Characters")]
			[XmlArrayItem("Character")]
			public BaseCharacterProperty[] DataArray
			{
				get
				{
					return s_table.ToArray();
				}
				set
				{
					// Appends rather than replaces, so deserializing two files adds both sets to
					// the one shared list.
					s_table.AddRange(value);
					foreach (BaseCharacterProperty p in value)
					{
						s_names.Add(p.name);
					}
				}
			}
		}

		[XmlRoot("MonsterTable")]
		public class EditorMonsterTable
		{
			[XmlArray("Monsters")]
			[XmlArrayItem("Monster")]
			public BaseCharacterProperty[] DataArray
			{
				get
				{
					return s_table.ToArray();
				}
				set
				{
					// Shares s_table and s_names with EditorCharacterTable, so monster and
					// character records land in the same list.
					s_table.AddRange(value);
					foreach (BaseCharacterProperty p in value)
					{
						s_names.Add(p.name);
					}
				}
			}
		}
	}
	#endregion
}
