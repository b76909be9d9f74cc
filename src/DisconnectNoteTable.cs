using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;
using UnityEngine;
using Shared;

/// <summary>
/// <see cref="DisconnectNoteTable"/>에 속한 key,value 구조체.
/// </summary>
public class DisconnectNoteProperty
{
	/// <summary>
	/// PROTOCOL
	/// </summary>
	[XmlAttribute("Protocol")]
	public int protocol;

	/// <summary>
	/// Note
	/// </summary>
	[XmlAttribute("Note")]
	public int note;

	/// <summary>
	/// PROTOCOL_NAME
	/// </summary>
	[XmlAttribute("ProtocolName")]
	public string protocolName;

	/// <summary>
	/// Trans of description
	/// </summary>
	[XmlAttribute("Description")]
	public string description;	
}

/// <summary>
/// DisconnectNoteTable XML을 참조하는 데이터 시트. 
/// </summary>
[XmlRoot("DisconnectNoteTable")]
public class DisconnectNoteTable
{
	/// <summary>
	/// Each deserialization replaces the shared static list, so the last table loaded is the one
	/// all lookups use.
	/// </summary>
	[XmlArray("DisconnectNotes")]
	[XmlArrayItem("DisconnectNote")]
	public DisconnectNoteProperty[] Datas
	{
		// The getter returns a fresh copy; changing the returned array does not change the table.
		get { return m_datas.ToArray(); }
		set { m_datas = new List<DisconnectNoteProperty>(value); }
	}

	static List<DisconnectNoteProperty> m_datas = null;


	#region mega-static pattern
	/// <summary>
	/// protocol과 note를 사용해 값에 접근하는 함수
	/// </summary>
	public static DisconnectNoteProperty GetProperty(int protocol, int note)
	{
		var result = m_datas.Find((rhs) => 
        {
			return rhs.protocol == protocol && rhs.note == note;
        });

		return result;
	}
	#endregion
}
