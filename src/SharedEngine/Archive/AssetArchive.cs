/*
 * Tracks one named asset bundle: where it sits on disk, whether it must be fetched again, and how
 * assets are loaded from it. The constructor derives every path from the name. Download code
 * checks IsHaveToDownload, which compares LocalAssetInfo with CdnAssetInfo, and hands the finished
 * WWW to OnCompleteDownload. PrepareAssetBundle then opens the file so Load can read from it,
 * falling back to Resources folders.
 */
using System.IO;
using Shared.File;
using Shared.UnityDebug;
using UnityEngine;

namespace SharedEngine.Archive
{
	public class AssetArchive : IArchive
	{
		public static string AssetPath = "AssetBundle/";

		private string m_name = string.Empty;
		public string Name
		{
			get { return m_name; }
		}

		private string m_url = string.Empty;

		public string Url
		{
			get { return m_url; }
			set { m_url = value; }
		}

		private string m_localPath = string.Empty;

		public int Size
		{
			get
			{
				if(null != m_cdnAssetInfo)
					return m_cdnAssetInfo.fileSize;
				return 0;
			}
		}

		public bool IsCompressed
		{
			get { return m_cdnAssetInfo != null && m_cdnAssetInfo.isCompressed; }
		}

		private string m_bundlePath = string.Empty;

		public string BundlePath
		{
			get { return m_bundlePath; }
		}

		private string m_bundleDiskUrl = string.Empty;

		public string BundleDiskUrl
		{
			get { return m_bundleDiskUrl; }
		}

		private string m_editorPath = string.Empty;

		public AssetCategory AssetType
		{
			get
			{
				if(null != m_cdnAssetInfo)
					return m_cdnAssetInfo.assetType;
				return AssetCategory.Invalid;
			}
		}

		private AssetInfo m_localAssetInfo = null;

		public AssetInfo LocalAssetInfo
		{
			get { return m_localAssetInfo; }
			set { m_localAssetInfo = value; }
		}

		private AssetInfo m_cdnAssetInfo = null;

		public AssetInfo CdnAssetInfo
		{
			get { return m_cdnAssetInfo; }
			set { m_cdnAssetInfo = value; }
		}

		private AssetBundle m_assetBundle = null;

		private bool m_isPrepared = false;

		public bool IsExistInDisk
		{
			get { return File.Exists(m_bundlePath); }
		}

		public bool IsHaveToDownload
		{
			get
			{
				// A missing file or missing local info short-circuits to true before CdnAssetInfo
				// is read. Otherwise both infos must be set, and a differing md5 forces a
				// download.
				if( false == IsExistInDisk ||
				   m_localAssetInfo == null ||
				   m_localAssetInfo.md5 != m_cdnAssetInfo.md5 )
					return true;
				return false;
			}
		}

		public AssetArchive(string name)
		{
			m_name = name;
			// For name "ui", the bundle is GetDataPath("AssetBundle/") + "ui.unity3d", the editor
			// path is "AssetBundle/ui/" and the fallback path is "Local/ui/".
			m_bundlePath = Util.GetDataPath(AssetPath) + m_name + ".unity3d";
			m_bundleDiskUrl = "file://" + m_bundlePath;

			m_localPath = "Local/" + m_name + "/";
			m_editorPath = "AssetBundle/" + m_name + "/";
		}

		public void OnCompleteDownload(WWW www)
		{
			// Compression is read from CdnAssetInfo; with none set, the bytes are written as they
			// are.
			if (false == IsCompressed)
			{
				System.IO.File.WriteAllBytes(m_bundlePath, www.bytes);
				return;
			}
			
			MemoryStream readStream = new MemoryStream(www.bytes);
			ZipFile.UnZip(readStream, m_bundlePath);
			readStream.Close();
		}

		public void PrepareAssetBundle() 
		{
			// With no file on disk, m_assetBundle keeps its previous value, so Load falls back to
			// Resources paths if no bundle was opened.
			if (false == IsExistInDisk)
				return;

			m_assetBundle = AssetBundle.CreateFromFile(m_bundlePath);
		}

		public void DeleteLocal()
		{
			if (false == IsExistInDisk)
				return;
			File.Delete(m_bundlePath);
		}

		public T Load<T>(string assetName) where T : Object
		{
			T asset = default(T);
			asset = LoadFromAssetBundle<T>(assetName);
			if (null == asset)
				asset = LoadFromResource<T>(assetName);
			
			Log.Error(null != asset,
				string.Format("(AssetArchive.Load) Asset : {0} 이 없어.. 확인해바..", assetName));
			return asset;
		}
		
		private T LoadFromAssetBundle<T>(string assetName) where T : Object
		{
			Object asset = null;
			// In the editor, or before a bundle is opened, the Resources copy under m_editorPath
			// wins. In the editor with a bundle open, a miss there still falls through to the
			// bundle.
			if (Application.isEditor || null == m_assetBundle)
			{
				string path = m_editorPath + assetName;
				asset = Resources.Load(path);
				if (null != asset)
					return asset as T;
			}
			
			if (null == m_assetBundle)
			{
				Log.Info("LoadFromAssetBundle(assetName) : AssetBundle {0} is null. AssetName is {1}", m_name, assetName);
				return default(T);
			}
			
			if (false == m_assetBundle.Contains(assetName))
			{
				Log.Info("LoadFromAssetBundle(assetName) : AssetBundle doesn't constains {0}.", assetName);
				return default(T);
			}
			
			asset = m_assetBundle.Load(assetName, typeof(T));
			// The as cast yields null when the stored asset is not a T, which sends Load on to the
			// Local fallback.
			return asset as T;
		}
		
		private T LoadFromResource<T>(string resourceName) where T : Object
		{
			string path = m_localPath + resourceName;
			Log.Desc(string.Format("(ResourceLoader.FromResource) 리소스폴더에서 {0}을 로드 중이야..", path));
			return Resources.Load(path) as T;
		}
	}
}
