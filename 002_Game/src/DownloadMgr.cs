/*
 * Downloads a resource version. The remote layout mirrors the local one: the file list of a version
 * is <resUrl><big version>/<platform>/<version>/AllFileList.xml and each bundle is
 * <resUrl><big version>/<platform>/<bundle version>/<name>.unity3d. DownloadConfig fetches the file
 * list on a pool thread and reports (on that thread) which downloadable bundles are missing here.
 * StartDownloadBundles queues one DownloadToFileTask per bundle on GameMain's task manager; Update
 * collects their results on the main thread and queues failed ones again. WaitDownload ends the
 * job: it writes the file list into the version's folder, makes it the player's resource version
 * and raises OnEnd.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Threading;
using System.Xml.Serialization;
using Game.Platform;
using UnityEngine;

namespace Game
{
    public class DownloadMgr
    {
        /// <summary>
        /// Fetches one bundle into its local path on a task thread and reports the result there.
        /// </summary>
        public class DownloadToFileTask : ITask
        {
            public AssetBundleData bundle;
            public Action<AssetBundleData, bool> onFinish;
            /// <summary>
            /// Root of the version folders on the server; the login reply's resource URL when not
            /// set.
            /// </summary>
            public string rootUrl;

            public void Run(IWorker worker)
            {
                string root = rootUrl ?? RemoteRoot(ResUrl, BigVersionName);
                string url = string.Format("{0}{1}/{2}{3}", root, bundle.ver, bundle.name, AssetBundleDatas.cBundleExtension);
                bool ok = DownloadFile(url, _ResourceMgr.singleton.ProductBundlePathByAssetBundle(bundle));
                if (onFinish != null)
                    onFinish(bundle, ok);
            }
        }

        public event Action OnEnd;
        public event Action<string, AssetBundleDatas, List<AssetBundleData>> OnDownloadConfigEnd;

        string mRootUrl;
        long mTotolDownloadSize;
        int mPending;
        bool mStopped;
        List<KeyValuePair<AssetBundleData, bool>> mFinished = new List<KeyValuePair<AssetBundleData, bool>>();

        public long TotolDownloadSize { get { return mTotolDownloadSize; } }

        public bool hasTaskWorking { get { return mPending > 0; } }

        /// <summary>
        /// When a bundle last finished (or the download started); the login screen warns when this
        /// falls too far behind.
        /// </summary>
        public DateTime LastUpdateTime { get; set; }

        static string ResUrl
        {
            get
            {
                IPlatformSDK sdk = PlatformMgr.singleton.curSDK;
                if (sdk == null || sdk.loginData == null || sdk.loginData.downloadData == null)
                    return string.Empty;
                return sdk.loginData.downloadData.resUrl;
            }
        }

        static string BigVersionName
        {
            get { return GameConfig.singleton.config.BigVersionName; }
        }

        static string RemoteRoot(string resUrl, string bigVer)
        {
            if (string.IsNullOrEmpty(bigVer))
                return string.Format("{0}{1}/", resUrl, _ResourceMgr.GetPlatformName());
            return string.Format("{0}{1}/{2}/", resUrl, bigVer, _ResourceMgr.GetPlatformName());
        }

        /// <summary>
        /// Fetches url into path through a temporary file, so a broken download never leaves a
        /// partial file behind. Blocks; returns whether the file arrived.
        /// </summary>
        public static bool DownloadFile(string url, string path)
        {
            string temp = path + ".download";
            try
            {
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
                request.Timeout = 30000;
                request.ReadWriteTimeout = 30000;
                using (WebResponse response = request.GetResponse())
                using (Stream input = response.GetResponseStream())
                using (FileStream output = new FileStream(temp, FileMode.Create, FileAccess.Write))
                {
                    input.CopyTo(output);
                }
                if (File.Exists(path))
                    File.Delete(path);
                File.Move(temp, path);
                return true;
            }
            catch (Exception e)
            {
                SafeLog.LogError("download {0} error:{1}", url, e.Message);
                try
                {
                    if (File.Exists(temp))
                        File.Delete(temp);
                }
                catch (Exception)
                {
                }
                return false;
            }
        }

        public void DownloadConfig(string resUrl, string bigVer, string resVer)
        {
            mRootUrl = RemoteRoot(resUrl, bigVer);
            string url = string.Format("{0}{1}/{2}", mRootUrl, resVer, AssetBundleDatas.cAllFileListName);
            ThreadPool.QueueUserWorkItem(delegate
            {
                try
                {
                    AssetBundleDatas datas;
                    HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
                    request.Timeout = 30000;
                    using (WebResponse response = request.GetResponse())
                    using (Stream input = response.GetResponseStream())
                    {
                        XmlSerializer serializer = new XmlSerializer(typeof(AssetBundleDatas));
                        datas = serializer.Deserialize(input) as AssetBundleDatas;
                    }
                    List<AssetBundleData> missing = new List<AssetBundleData>();
                    long size = 0;
                    foreach (AssetBundleData bundle in datas.bundles)
                    {
                        if (!bundle.download)
                            continue;
                        if (File.Exists(_ResourceMgr.singleton.ProductBundlePathByAssetBundle(bundle)))
                            continue;
                        missing.Add(bundle);
                        size += bundle.size;
                    }
                    mTotolDownloadSize = size;
                    if (!mStopped && OnDownloadConfigEnd != null)
                        OnDownloadConfigEnd(resVer, datas, missing);
                }
                catch (Exception e)
                {
                    SafeLog.LogError("DownloadConfig {0} error:{1}", url, e);
                }
            });
        }

        public void StartDownloadBundles(string version, AssetBundleDatas allFileData, List<AssetBundleData> allBundles)
        {
            LastUpdateTime = TimeMgr.singleton.Now;
            foreach (AssetBundleData bundle in allBundles)
                AddTask(bundle);
        }

        void AddTask(AssetBundleData bundle)
        {
            ++mPending;
            GameMain.singleton.taskMgr.AddTask(new DownloadToFileTask
            {
                bundle = bundle,
                rootUrl = mRootUrl,
                onFinish = (AssetBundleData data, bool success) =>
                {
                    lock (mFinished)
                    {
                        mFinished.Add(new KeyValuePair<AssetBundleData, bool>(data, success));
                    }
                }
            });
        }

        /// <summary>
        /// Main-thread bookkeeping of finished downloads; a failed bundle is queued again.
        /// </summary>
        public void Update()
        {
            if (mStopped)
                return;
            List<KeyValuePair<AssetBundleData, bool>> finished;
            lock (mFinished)
            {
                if (mFinished.Count == 0)
                    return;
                finished = new List<KeyValuePair<AssetBundleData, bool>>(mFinished);
                mFinished.Clear();
            }
            foreach (var result in finished)
            {
                --mPending;
                if (result.Value)
                {
                    LastUpdateTime = TimeMgr.singleton.Now;
                }
                else
                {
                    MyLog.LogError("download bundle {0} fail, try again", result.Key.name);
                    AddTask(result.Key);
                }
            }
        }

        /// <summary>
        /// Waits for every bundle, calls onDownloaded, then installs the version and raises OnEnd.
        /// </summary>
        public IEnumerator WaitDownload(string version, AssetBundleDatas allFileData, Action onDownloaded)
        {
            while (!mStopped && (mPending > 0 || mFinished.Count > 0))
            {
                yield return null;
            }
            if (mStopped)
                yield break;
            if (onDownloaded != null)
                onDownloaded();
            string fileName = _ResourceMgr.singleton.ProductBundlePathByVersion(version) + AssetBundleDatas.cAllFileListName;
            try
            {
                Directory.CreateDirectory(Path.GetDirectoryName(fileName));
                using (FileStream stream = new FileStream(fileName, FileMode.Create, FileAccess.Write))
                {
                    XmlSerializer serializer = new XmlSerializer(typeof(AssetBundleDatas));
                    serializer.Serialize(stream, allFileData);
                }
                GameMain.singleton.personalData.mVersion = version;
                GameMain.singleton.SavePersonalFile();
            }
            catch (Exception e)
            {
                MyLog.LogError("WaitDownload write {0} error:{1}", fileName, e);
            }
            if (OnEnd != null)
                OnEnd();
        }

        public void Stop()
        {
            mStopped = true;
        }
    }
}
