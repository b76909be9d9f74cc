using System.Collections.Generic;
using SharedEngine.Archive;

namespace SharedEngine.Game
{
	/// <summary>
	/// Music comes in its own downloaded bundles rather than from a named archive, so this factory
	/// has no archive and only keeps the music archives it holds, by name.
	/// </summary>
	public sealed class MusicAssetFactory : AssetFactory
	{
		private Dictionary<string, MusicArchive> m_musicArchives = new Dictionary<string, MusicArchive>();

		public MusicAssetFactory()
		{
		}

		public override int ResourceCount
		{
			get { return m_musicArchives.Count; }
		}

		/// <summary>
		/// Unloads every bundle, which also destroys the clips loaded from them.
		/// </summary>
		public override void DestroyAllResource()
		{
			foreach (MusicArchive archive in m_musicArchives.Values)
			{
				archive.Dispose();
			}

			m_musicArchives.Clear();
		}
	}
}
