using System.Collections.Generic;
using UnityEngine;

namespace SharedEngine.Game
{
	/// <summary>
	/// Loads data assets (image compositors, move events, spawn data) from the factory's archive
	/// and keeps each one by name. A CalsaNexScriptableObject is initialized once, when it is
	/// loaded.
	/// </summary>
	public sealed class ScriptableObjectFactory<T> : AssetFactory where T : ScriptableObject
	{
		private Dictionary<string, T> m_assets = new Dictionary<string, T>();

		public ScriptableObjectFactory(string name) : base(name)
		{
		}

		public override int ResourceCount
		{
			get { return m_assets.Count; }
		}

		/// <summary>
		/// Returns null when the asset is missing; the miss is not cached.
		/// </summary>
		public T Retrieve(string name)
		{
			T asset;
			if (m_assets.TryGetValue(name, out asset) && null != asset)
			{
				return asset;
			}

			asset = LoadInternal<T>(name);
			if (null == asset)
			{
				return null;
			}

			CalsaNexScriptableObject calsaNexObject = asset as CalsaNexScriptableObject;
			if (null != calsaNexObject)
			{
				calsaNexObject.Initialize();
			}

			m_assets[name] = asset;
			return asset;
		}

		/// <summary>
		/// Only drops the references; the assets themselves belong to the archive.
		/// </summary>
		public override void DestroyAllResource()
		{
			m_assets.Clear();
		}
	}
}
