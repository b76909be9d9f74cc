/*
 * Runs the client's patch sequence. Initialize stores the UI name, URL source, market type and
 * client version. DownloadConfigXml loads the local asset table from disk and downloads the
 * application config and the CDN asset table, which set market, server and logging settings.
 * SyncUpdateAsset pairs CDN and local asset info onto AssetArchive objects and prunes entries
 * missing from the CDN. LoadAsset downloads the archives that need it and saves the updated local
 * table, and DownloadApk fetches and stores a new APK. These later steps read state that
 * DownloadConfigXml fills, so it must succeed first.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Shared;
using Shared.Data;
using Shared.Helper;
using Shared.UnityDebug;
using SharedEngine.Archive;
using SharedEngine.UI;
using UnityEngine;

namespace SharedEngine.Patch
{
    public class Patch : SingleTon<Patch>
    {

        public const string VersionFilename = "version.xml";
        public const string ApplicationConfigFilename = "applicationconfig.xml";

        String m_uiName = "";

        
        IPatchUrl m_patchUrl;
        // LocalAssetInfoTable
        AssetInfoTable m_localAssetInfoTable;
        // CdnAssetInfoTable
        AssetInfoTable m_cdnAssetInfoTable;
        // Application Config;
        ApplicationConfig m_applicationConfig;

        MarketType m_marketType;

        int m_clientVersion;
        
        public MarketConfig MarketConfig { get { return m_marketConfig; } }
        MarketConfig m_marketConfig;

        public ServerConfig ServerConfig { get { return m_serverConfig; } }
        ServerConfig m_serverConfig;

        public bool IsDevelopment
        {
            get
            {
                // Compares the client version with the config's threshold, e.g. client 105 with
                // threshold 105 is development and 104 is live; reading it before the config is
                // loaded throws NullReferenceException.
                if (m_clientVersion >= m_applicationConfig.developmentGameVersion)
                    return true;

                return false;
            }
        }

        bool m_isFileLog;

        public bool IsFileLog { get { return m_isFileLog; } }

        public String SavedApkPath { get { return m_savedApkPath; } }


        String m_savedApkPath = null;


        Patch() {}

        public void Initialize( string uiName, IPatchUrl patchUrl, MarketType marketType, int clientVersion)
        {
            m_uiName = uiName;
            Log.Error(null != patchUrl, "(Patch.Constructor(patchUrl) patchUrl is null...!");
            m_patchUrl = patchUrl;
            m_marketType = marketType;

            m_clientVersion = clientVersion;
        }

        
        public void DownloadConfigXml( Action<bool> action)
        {
            Log.Info("DownloadConfigXml Start..!");

            // The local table must exist before SyncUpdateAsset and LoadAsset use it; a missing or
            // unreadable file gives an empty table.
            LoadLocalAssetInfoTable();

            string applicationConfigUrl = m_patchUrl.GetLocaleUrl() + ApplicationConfigFilename;
            string versionUrl = m_patchUrl.GetBaseUrl() + VersionFilename;

            // One random value goes on both URLs as a query string, so each run requests a
            // distinct URL that URL-keyed caches have not stored.
            int random = UnityEngine.Random.Range(0, Int32.MaxValue);
            applicationConfigUrl += string.Format("?nocache={0}", random);
            versionUrl += string.Format("?nocache={0}", random);

            // The config comes from the locale URL and the asset table from the base URL; each
            // callback parses its bytes into the matching field.
            ProxyArchive applicationConfigArchive = new ProxyArchive(ApplicationConfigFilename, applicationConfigUrl, new Action<byte[]>(OnLoadedApplicationConfig));
            ProxyArchive versionConfigArchive = new ProxyArchive(VersionFilename, versionUrl, new Action<byte[]>(OnLoadAssetInfoTable));


            List<IArchive> archives = new List<IArchive>();
            archives.Add(applicationConfigArchive);
            archives.Add(versionConfigArchive);

            ArchiveLoader loader = new ArchiveLoader();

            OpenPatchUI(loader);

            loader.Start(archives.ToArray(), 3, (loadResult) =>
            {
                ClosePatchUI();
                action(loadResult);
            });

        }

        public DataBinder DownloadApk( Action<bool> action)
        {

            Log.Info("DownloadApk Start..!");

            // Needs m_marketConfig, so DownloadConfigXml must have loaded the application config
            // first.
            string apkUrl = m_patchUrl.GetLocaleUrl() + m_marketConfig.latestApkName;
            
            ProxyArchive apkArchive = new ProxyArchive(
                m_marketConfig.latestApkName,
                apkUrl,
                m_marketConfig.latestApkSize,
                new Action<byte[]>(OnSaveApk));


            ArchiveLoader loader = new ArchiveLoader();

            OpenPatchUI(loader);

            loader.Start(apkArchive, 3, (loadResult) =>
            {
                ClosePatchUI();
                action(loadResult);
            });

            return loader.DataBinder;
        }

        public void SyncUpdateAsset()
        {
            Log.Info("SyncAsset Start..!");

            AssetArchive at;
            int random = UnityEngine.Random.Range(0, Int32.MaxValue);
            // Every CDN asset gets an archive from the manager with its CDN info and a download
            // URL whose extension follows IsCompressed, read after CdnAssetInfo is assigned.
            foreach (AssetInfo assetInfo in m_cdnAssetInfoTable.AssetInfos)
            {
                // Cdn에 있는 AssetArchive
                at = AssetArchiveManager.Instance.Retrieve(assetInfo.name);
                at.CdnAssetInfo = assetInfo;
                
                string ext = at.IsCompressed ? ".zip" : ".unity3d";
                at.Url = m_patchUrl.GetBaseUrl() + assetInfo.name + ext + string.Format("?nocache={0}", random);
                
            }

            // Local info is attached after the CDN pass, so archives present in both tables carry
            // both infos.
            foreach (var localAssetInfo in m_localAssetInfoTable.AssetInfos)
            {
                // 이미 다운로드한 AssetArchive
                at = AssetArchiveManager.Instance.Retrieve(localAssetInfo.name);
                at.LocalAssetInfo = localAssetInfo;
            }

            // 업데이트 데이터에 이전 데이터가 존재하면 이전데이터를 지워준다.
            m_localAssetInfoTable.RemoveNotExists(m_cdnAssetInfoTable);

            AssetArchiveManager.Instance.DeleteNoCdnAssetArchive();
        }

        public void LoadAsset(List<AssetCategory> assetTypes, Action<bool> action)
        {
            Log.Info("LoadAsset Start..!");

            var archives = AssetArchiveManager.Instance.GetArchives(assetTypes);

            var updateArchive = archives.FindAll((rhs) => 
            {
                return rhs.IsHaveToDownload;
            });

            // The per-archive callback updates the in-memory local table as each download
            // completes, before the whole set finishes.
            var loader = new ArchiveLoader(OnCompleteActionPerArchive);

            OpenPatchUI(loader);

            loader.Start(updateArchive.ToArray(), 3, (result) =>
            {
                // On failure the table is not saved and the patch UI stays open; updates made by
                // completed archives remain only in memory.
                if (false == result)
                {
                    action(result);
                    return;
                }

                SaveLocalAssetInfoTable();

                ClosePatchUI();

                // Bundles are prepared for every compressed archive in the requested categories,
                // not only those downloaded in this run.
                foreach (AssetArchive assetArchive in archives)
                {
                    if (assetArchive.IsCompressed == false)
                        continue;

                    assetArchive.PrepareAssetBundle();
                }

                action(result);
            });
        }

        void OnCompleteActionPerArchive(IArchive archive)
        {
            AssetArchive asssetArchive = archive as AssetArchive;
            
            // 로컬 에셋 정보 테이블에서 정보를 찾는다.
            var assetInfo = m_localAssetInfoTable.Find(asssetArchive.Name);

            // 해당 정보가 없다면 추가해준다.
            if (null == assetInfo)
            {
                // The CDN info object itself is added, so the local table and the archive share
                // that instance.
                m_localAssetInfoTable.AddAssetInfo(asssetArchive.CdnAssetInfo);
                return;
            }

            // 이전 데이터가 존재하면 Cdn에 있는 데이터로 변경
            assetInfo.fileSize = asssetArchive.CdnAssetInfo.fileSize;
            assetInfo.md5 = asssetArchive.CdnAssetInfo.md5;
            assetInfo.isCompressed = asssetArchive.CdnAssetInfo.isCompressed;
        }

        void SaveLocalAssetInfoTable()
        {
            string path = Util.GetDataPath(VersionFilename);
            TableSerializer.Serialize<AssetInfoTable>(path, m_localAssetInfoTable);
        }

        void LoadLocalAssetInfoTable()
        {
            string path = Util.GetDataPath(VersionFilename);

            try
            {
                if (File.Exists(path))
                {
                    m_localAssetInfoTable = TableSerializer.Derialize<AssetInfoTable>(path);
                }
                else
                {
                    m_localAssetInfoTable = new AssetInfoTable();
                }
            }
            catch
            {
                m_localAssetInfoTable = new AssetInfoTable();
            }
        }

        void OnLoadedApplicationConfig(byte[] stream)
        {
            m_applicationConfig = TableSerializer.Derialize<ApplicationConfig>(stream);

            m_marketConfig = m_applicationConfig.GetMarketConfig(m_marketType);
            // Development and live settings are chosen by the same IsDevelopment test, which needs
            // m_applicationConfig assigned above.
            m_serverConfig = IsDevelopment ? m_applicationConfig.devServerConfig : m_applicationConfig.serverConfig;
            m_isFileLog = IsDevelopment ? m_applicationConfig.isDevelopmentFileLog : m_applicationConfig.isLiveFileLog;
            Log.Level = IsDevelopment ? m_applicationConfig.developmentLogLevel : m_applicationConfig.liveLogLevel;

            Log.Error(null != m_marketConfig, "(Patch.OnLoadedApplicationConfig) MarketType이 아직 설정되지 않았습니다.");
        }

        void OnLoadAssetInfoTable(byte[] stream)
        {
            m_cdnAssetInfoTable = TableSerializer.Derialize<AssetInfoTable>(stream);
        }

        void OnSaveApk(byte[] stream)
        {
            // The file name is appended directly, so GetApkPath must return a path ending in a
            // separator.
            string apkPath = m_patchUrl.GetApkPath();
            if(!Directory.Exists(apkPath))
            {
                Directory.CreateDirectory(apkPath);
            }

            // Every existing file in the folder is deleted first; one that cannot be removed is
            // logged and skipped.
            string[] files = Directory.GetFiles(apkPath);
            foreach (string file in files)
            {
                try
                {
                    File.Delete(file);
                }
                catch(Exception ex)
                {
                    Log.Error("(Patch.OnSaveApk) 기존 Apk : {0} 파일을 지울 수 없습니다.", file);
                    Log.Error("(Patch.OnSaveApk) Exception Message : " + ex.Message);
                }
            }

            m_savedApkPath = apkPath + m_marketConfig.latestApkName;
            try
            {
                File.WriteAllBytes(m_savedApkPath, stream);
            }
            catch(Exception ex)
            {
                Log.Error("(Patch.OnSaveApk) 새로운 Apk : {0} 파일을 저장할 수 없습니다.", m_savedApkPath);
                Log.Error("(Patch.OnSaveApk) Exception Message : " + ex.Message);

                // SavedApkPath is null after a failed write, which is how callers can tell the
                // save did not succeed.
                m_savedApkPath = null;
            }
        }


        void OpenPatchUI(ArchiveLoader loader)
        {
            // An empty UI name runs the patch with no UI.
            if (String.IsNullOrEmpty(m_uiName))
                return;

            var ui = UIManager.Instance.Open(m_uiName, null, true);
            ui.DataBinder = loader.DataBinder;
        }

        void ClosePatchUI()
        {
            if (String.IsNullOrEmpty(m_uiName))
                return;

            UIManager.Instance.Find(m_uiName);
            UIManager.Instance.Close(m_uiName);
        }

    }
}
