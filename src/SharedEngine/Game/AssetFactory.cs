/*
 * Base for factories that load Unity assets by name from an archive fetched from the
 * AssetArchiveManager singleton at construction; subclasses report how many resources they hold
 * and release all of them.
 */
using SharedEngine.Archive;
using Shared.Helper;
using Shared.UnityDebug;
using UnityEngine;

namespace SharedEngine.Game
{
	public abstract class AssetFactory
	{
		private AssetArchive m_archive;

		public abstract int ResourceCount
		{
			get;
		}

		public AssetArchive Archive
		{
			get
			{
				return m_archive;
			}
		}
		public AssetFactory()
		{
		}

		public AssetFactory(string name)
		{
			m_archive = SingleTon<AssetArchiveManager>.Instance.Retrieve(name);
		}

		/// <summary>
		/// The parameterless constructor sets no archive, which the first check reports; a name the
		/// archive cannot load is reported, and that result is still returned.
		/// </summary>
		protected T LoadInternal<T>(string resourceName) where T : Object
		{
			Log.Error(null != m_archive, "(ResourceCache.LoadInternal) ResourceLoader가 세팅되지 않았습니다.");
			T val = m_archive.Load<T>(resourceName);
			Log.Error(null != val, string.Format("Resource {0}이 존재하지 않는거야 확인해보세용...", resourceName));
			return val;
		}

		public abstract void DestroyAllResource();
	}
}
