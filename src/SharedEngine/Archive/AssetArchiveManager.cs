/*
 * Keeps one AssetArchive per name in a singleton list. The constructor scans the local asset
 * folder for .unity3d files and registers each through Retrieve, which creates archives on demand.
 * Lookups go by name or by category, and archives without CDN info can be deleted from disk and
 * dropped from the list.
 */
using System.Collections.Generic;
using System.IO;
using Shared.File;
using Shared.Helper;

namespace SharedEngine.Archive
{
    public class AssetArchiveManager : SingleTon<AssetArchiveManager>
    {
        public AssetArchive[] Archives
        {
            // Returns a copied array, so callers cannot change the manager's list through it.
            get { return m_archives.ToArray(); }
        }

        private List<AssetArchive> m_archives = new List<AssetArchive>();

        private AssetArchiveManager()
        {
            string path = Util.GetDataPath(AssetArchive.AssetPath);

            // Creating the folder first keeps Directory.GetFiles from throwing on a missing
            // directory on first run.
            if (false == Directory.Exists(path))
                Directory.CreateDirectory(path);

            string[] filenames = System.IO.Directory.GetFiles(path, "*.unity3d");
            foreach (string filename in filenames)
            {
                Filename fileFilename = new Filename(filename);
                Retrieve(fileFilename.FilenameWithoutExtension);
            }
        }

        /// <summary>
        /// Get-or-create: an unknown name adds a new archive, so each name maps to one instance
        /// even when called repeatedly.
        /// </summary>
        public AssetArchive Retrieve(string name)
        {
            AssetArchive archive = m_archives.Find(delegate(AssetArchive rhs)
                                                    {
                                                        return rhs.Name == name;
                                                    });

            if (null == archive)
            {
                archive = new AssetArchive(name);
                m_archives.Add(archive);
            }

            return archive;
        }

        public void DeleteNoCdnAssetArchive()
        {
            // Matches are collected first and removed afterwards, because removing from m_archives
            // while enumerating it would break the enumeration.
            List<AssetArchive> noCdnAssetArchives = m_archives.FindAll(delegate(AssetArchive rhs)
                                                                        {
                                                                            return null == rhs.CdnAssetInfo;
                                                                        });

            foreach (AssetArchive archive in noCdnAssetArchives)
            {
                archive.DeleteLocal();
                m_archives.Remove(archive);
            }
        }

        public List<AssetArchive> GetArchives(List<AssetCategory> assetTypes)
        {
            // A null or empty filter returns the live internal list, not a copy, so changes the
            // caller makes to it affect the manager.
            if (null == assetTypes || assetTypes.Count == 0)
                return m_archives;

            List<AssetArchive> archives = new List<AssetArchive>();

            // Results follow the order of assetTypes, and a category listed twice adds its
            // archives twice.
            foreach (AssetCategory assetType in assetTypes)
            {
                List<AssetArchive> foundArchives = m_archives.FindAll(delegate(AssetArchive rhs) { return rhs.AssetType == assetType; });
                if (foundArchives.Count == 0)
                    continue;

                archives.AddRange(foundArchives);
            }

            return archives;
        }

        public AssetArchive GetArchive(string archiveName)
        {
            // Returns null when no archive has that name, unlike Retrieve, which creates one.
            return m_archives.Find(delegate (AssetArchive rhs)
            {
                return rhs.Name == archiveName;
            });
        }
    }
}
