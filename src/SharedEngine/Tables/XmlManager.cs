/*
 * Gathers the game's data tables as text assets, fingerprints them, and defines the XML shape of
 * the parts table. XmlManager is a lazily created singleton: LoadTextAsset reads a name list,
 * fetches each named table, keeps the ones found and hashes their joined bytes with MD5. The hash
 * therefore changes if any table's content or order changes. PartsTable keeps its rows in one
 * static list shared by all instances, so deserializing a PartsTable fills the lookup used by
 * GetProperty and Properties.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System.Collections.Generic;
using SharedEngine.Game;
using Shared.Security;
using UnityEngine;
using Shared.UnityDebug;


namespace SharedEngine.Tables
{
	public sealed class XmlManager
	{
		public static XmlManager s_xmlManager = null;

		public static XmlManager Instance
		{
			get
			{
				// Created on first access and kept for the life of the program.
				if (null == s_xmlManager)
					s_xmlManager = new XmlManager();

				return s_xmlManager;
			}
		}

		byte[] m_md5 = null;

		private XmlManager()
		{
		}

		List<TextAsset> m_tableList = new List<TextAsset>();

		public byte[] MD5 { get { return m_md5; } }
		public TextAsset[] TableList { get { return m_tableList.ToArray(); } }

		public void LoadTextAsset()
		{
			m_tableList.Clear();

			NameHolder tableNameHolder = Resources.Load("Global/xmllist") as NameHolder;
			Shared.UnityDebug.Log.Error((null != tableNameHolder), string.Format("xmllist 가 존재하지 않습니다."));

			MemoryStream stream = new MemoryStream();

			foreach (string name in tableNameHolder.names)
			{
				TextAsset tableAsset = AssetManager.Table.Retrieve(name);
				// Names the table store cannot supply are skipped, so they add nothing to the hash
				// and do not appear in TableList.
				if (null == tableAsset)
					continue;

				stream.Write(tableAsset.bytes, 0, tableAsset.bytes.Length);
				m_tableList.Add(tableAsset);
			}

			// Bytes are written in name-list order, so the hash covers table order as well as
			// content; if no table is found, it is the hash of an empty buffer.
			byte[] buffer = new byte[stream.Length];
			stream.Seek( 0, SeekOrigin.Begin );
			stream.Read( buffer, 0, buffer.Length);
			m_md5 = MD5Encode.GetMD5Hash( buffer );
			stream.Close();			
		}

		public void Clear()
		{
			m_tableList.Clear();		
		}
	}

	[System.Serializable]
	public class PartsProperty
	{
		[XmlAttribute("SlotType")]
		public SlotType slotType;
		[XmlAttribute("Name")]
		public string name = "";
		[XmlAttribute("Mesh")]
		public string mesh = "";
		[XmlAttribute("Material")]
		public string material = "";
		[XmlAttribute("SubSlotType")]
		public SlotType subSlotType = SlotType.Invalid;
		[XmlAttribute("DefaultEffect")]
		public string defaultEffect = "";
	}

	[XmlRoot("PartsTable")]
	public class PartsTable
	{
		static List<PartsProperty> s_properties = new List<PartsProperty>();

		[XmlArray("PartsList"), XmlArrayItem("Parts")]
		public PartsProperty[] Parts
		{
			get { return s_properties.ToArray(); }
			// The XML serializer fills rows through this setter, which replaces the shared static
			// list, so the last deserialized PartsTable is what every caller sees.
			set { s_properties = new List<PartsProperty>(value); }
		}

		public static PartsProperty[] Properties { get { return s_properties.ToArray(); } }

		public static PartsProperty GetProperty(string name)
		{
			// Returns the first row whose name matches exactly and case-sensitively; a miss is
			// logged and null is returned.
			PartsProperty property = s_properties.Find(rhs => rhs.name.Equals(name));
			Shared.UnityDebug.Log.Error((null != property), "(PartsProperty.GetProperty) PartsProperty Name {0}이 없습니다.", name);
			return property;
		}

		public static void Clear()
		{
			s_properties.Clear();
		}
	}
}
