using System.Collections.Generic;
using UnityEngine;

namespace SharedEngine.Game
{
	/// <summary>
	/// Loads art assets such as animation clips, sounds and tables from the factory's archive and
	/// keeps each one by name, so an asset is loaded only once. The assets are shared, not
	/// instantiated.
	/// </summary>
	public sealed class ArtAssetFactory<T> : AssetFactory where T : Object
	{
		private Dictionary<string, T> m_assets = new Dictionary<string, T>();

		public ArtAssetFactory(string name) : base(name)
		{
		}

		public override int ResourceCount
		{
			get { return m_assets.Count; }
		}

		/// <summary>
		/// A missing asset is not cached, so the next call tries to load it again.
		/// </summary>
		public T Retrieve(string name)
		{
			T asset;
			if (m_assets.TryGetValue(name, out asset) && null != asset)
			{
				return asset;
			}

			asset = LoadInternal<T>(name);
			if (null != asset)
			{
				m_assets[name] = asset;
			}

			return asset;
		}

		/// <summary>
		/// Only drops the references; Resources.UnloadUnusedAssets then frees the assets nothing
		/// else holds.
		/// </summary>
		public override void DestroyAllResource()
		{
			m_assets.Clear();
		}
	}
}
