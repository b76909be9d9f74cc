/*
 * Describes asset files for an XML-serialized table and compares two such tables to find what
 * changed. An AssetInfo built from a path reads the whole file to hash it with MD5, keeps the file
 * name without its extension, records a size, and picks a category from the name's prefix.
 * AssetInfoTable holds the entries in a list that XmlSerializer reads and writes through the
 * AssetInfos array property, and matches entries between tables by name, using the MD5 to spot
 * changed content.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using System.Collections.Generic;

/// <summary>
/// Client에서 실행되는 에셋의 크기와 이름, md5 등이 저장된다.
/// XML에서 Serialize 되어 저장된다.
/// </summary>
public class AssetInfo
{
	/// <summary>
	/// Each field is stored as an XML attribute under the given name, so renaming an attribute
	/// changes the saved file format.
	/// </summary>
	[XmlAttribute("Type")]
    public AssetCategory assetType;

    [XmlAttribute("Name")]
    public string name;
    [XmlAttribute("Size")]
    public int fileSize;
    [XmlAttribute("MD5")]
    public string md5;
    [XmlAttribute("Compressed")]
    public bool isCompressed = false;

    /// <summary>
    /// 압축된 파일의 정보를 만들기 위함
    /// </summary>
    public AssetInfo()
    {
    }

    /// <summary>
    /// 원본 파일의 정보를 일기 위함
    /// </summary>
    /// <param name="path">읽을 파일의 경로</param>
    public AssetInfo(string path, string zipPath = null)
    {
        // 파일 길이 구하기
        var fileStream = new FileStream(path, FileMode.Open);
        var byteBuffer = new byte[fileStream.Length];
        // The whole file is loaded into memory because the MD5 is computed over the complete byte
        // array.
        fileStream.Read(byteBuffer, 0, (int)fileStream.Length);

        var hashResult = Shared.Security.MD5Encode.GetMD5Hash(byteBuffer);

        var filenameToAdd = new Shared.File.Filename(path);

        name = filenameToAdd.FilenameWithoutExtension;
        fileSize = (int)fileStream.Length;
        md5 = Shared.Security.MD5Encode.MD5String(hashResult);
        fileStream.Close();

        // Zip 파일 크기 구하기
        if (zipPath != null)
        {
            fileStream = new FileStream(zipPath, FileMode.Open);
            // When a zip path is given, its length replaces the original length: a 1000-byte file
            // with a 400-byte zip ends with fileSize 400 and isCompressed true, while the MD5
            // still describes the uncompressed file.
            fileSize = (int)fileStream.Length;
            isCompressed = true;
            fileStream.Close();
        }

        // The category comes from a case-sensitive prefix of the name, tested in this order with
        // the first match winning. SpawnData and MoveEvent both map to Scriptable, and a name with
        // none of these prefixes, such as "stage01", becomes Scene.
        if (name.StartsWith("bgm"))
        {
            assetType = AssetCategory.BGM;
        }
        else if (name.StartsWith("Animation"))
        {
            assetType = AssetCategory.Animation;
        }
        else if (name.StartsWith("Character"))
        {
            assetType = AssetCategory.Character;
        }
        else if (name.StartsWith("UI"))
        {
            assetType = AssetCategory.UI;
        }
        else if (name.StartsWith("Sound"))
        {
            assetType = AssetCategory.Sound;
        }
        else if (name.StartsWith("Table"))
        {
            assetType = AssetCategory.Table;
        }
        else if (name.StartsWith("Trigger"))
        {
            assetType = AssetCategory.Trigger;
        }
        else if (name.StartsWith("TargetTrigger"))
        {
            assetType = AssetCategory.TargetTrigger;
        }
        else if (name.StartsWith("TimeTrigger"))
        {
            assetType = AssetCategory.TimeTrigger;
        }
        else if (name.StartsWith("Image"))
        {
            assetType = AssetCategory.Image;
        }
        else if (name.StartsWith("SpawnData"))
        {
            assetType = AssetCategory.Scriptable;
        }
		else if (name.StartsWith("MoveEvent"))
		{
			assetType = AssetCategory.Scriptable;
		}
		else if (name.StartsWith("Parts"))
		{
			assetType = AssetCategory.Parts;
		}
		else if (name.StartsWith("FX"))
		{
			assetType = AssetCategory.FX;
		}
        else
        {
            assetType = AssetCategory.Scene;
        }
    }
}

[XmlRootAttribute("AssetTable")]
public class AssetInfoTable
{
    List<AssetInfo> assetInfos = new List<AssetInfo>();

    [XmlArrayItemAttribute("Asset")]
    [XmlArrayAttribute("Assets")]
    public AssetInfo[] AssetInfos
    {
        // The getter returns a new array each time, so changing that array leaves the table
        // unchanged; the setter likewise copies the incoming array into a new list.
        get
        {
            return assetInfos.ToArray();
        }
        set
        {
            assetInfos = new List<AssetInfo>(value);
        }
    }

    /// <summary>
    /// 인수로 받은 AssetInfoTable과 비교하여 새로 추가되었거나 md5가 다른 파일과 삭제된 파일을 찾아냄
    /// </summary>
    public void GetChangedOrNew(AssetInfoTable prevResources, out List<AssetInfo> changedOrNew, out List<AssetInfo> removed)
    {
        List<AssetInfo> prevAssetInfos = new List<AssetInfo>(prevResources.AssetInfos);
        changedOrNew = new List<AssetInfo>();
        removed = new List<AssetInfo>();

        // For example, current {A md5 x, B md5 y} against previous {A md5 x, B md5 z, C} gives
        // changedOrNew [B] and removed [C].
        foreach (AssetInfo assetInfo in this.assetInfos)
        {
            // Entries are matched by name only; when names repeat, only the first match in the
            // other list is compared.
            AssetInfo prevAssetInfo = prevAssetInfos.Find(rhs => rhs.name == assetInfo.name);
            if (prevAssetInfo == null)
            {
                changedOrNew.Add(assetInfo);
            }
            else if (prevAssetInfo.md5 != assetInfo.md5)
            {
                changedOrNew.Add(assetInfo);
            }
        }

        foreach (AssetInfo prev in prevAssetInfos)
        {
            AssetInfo newest = assetInfos.Find(rhs => rhs.name == prev.name);
            if (newest == null)
            {
                removed.Add(prev);
            }
        }
    }

    public void RemoveNotExists(AssetInfoTable src)
    {
        // Entries to drop are collected first and removed afterwards, because removing from
        // assetInfos while enumerating it would throw.
        List<AssetInfo> removeList = new List<AssetInfo>();

        foreach (AssetInfo assetInfo in this.assetInfos)
        {
            if (src.assetInfos.Find(rhs => rhs.name == assetInfo.name) == null)
            {
                removeList.Add(assetInfo);
            }
        }

        removeList.ForEach(rhs => assetInfos.Remove(rhs));
    }

    /// <summary>
    /// Returns the first entry whose name matches exactly, or null when none does.
    /// </summary>
    public AssetInfo Find(string name)
    {
        return assetInfos.Find(rhs => rhs.name == name);
    }

    public void AddAssetInfo(AssetInfo assetInfo)
    {
        this.assetInfos.Add(assetInfo);
    }

    public void Clear()
    {
        this.assetInfos.Clear();
    }
}
