/*
 * FaceU sticker packages of the video SDK. Each one is a file under persistentDataPath/faceu/,
 * named by its FaceU id, fetched on demand from "faceu/<id>" under the resource URL of the login
 * reply. The download flags tell the UI which packages are on their way.
 */
using System;
using System.IO;
using System.Threading;
using Game.Platform;
using Game.UI;
using UnityEngine;

namespace Game
{
    public static class ResourceFaceU
    {
        static string faceuDir
        {
            get { return Application.persistentDataPath + "/faceu/"; }
        }

        public static bool faceuPathExists(string faceID)
        {
            return !string.IsNullOrEmpty(faceID) && File.Exists(faceuDir + faceID);
        }

        /// <summary>
        /// Returns the local path of the package. With a callback, a missing package is downloaded
        /// first and the callback gets the result on the main thread; a package already there
        /// reports true at once.
        /// </summary>
        public static string faceuPathWithFaceID(string faceID, Action<bool> onDownload = null)
        {
            string path = faceuDir + faceID;
            if (onDownload == null)
                return path;
            if (File.Exists(path))
            {
                onDownload(true);
                return path;
            }
            string url = FaceUUrl(faceID);
            if (string.IsNullOrEmpty(url))
            {
                MyLog.LogError("faceu {0} has no download url", faceID);
                onDownload(false);
                return path;
            }
            MainLogic logic = MainLogic.singleton;
            ThreadPool.QueueUserWorkItem(delegate
            {
                bool ok = DownloadMgr.DownloadFile(url, path);
                logic.AddRun(() => onDownload(ok));
            });
            return path;
        }

        static string FaceUUrl(string faceID)
        {
            IPlatformSDK sdk = PlatformMgr.singleton.curSDK;
            if (sdk == null || sdk.loginData == null || sdk.loginData.downloadData == null || string.IsNullOrEmpty(sdk.loginData.downloadData.resUrl))
                return string.Empty;
            return sdk.loginData.downloadData.resUrl + "faceu/" + faceID;
        }

        public static bool getDownloadState(string faceID)
        {
            bool state;
            if (faceID == null || FaceUCore.downloadState == null || !FaceUCore.downloadState.TryGetValue(faceID, out state))
                return false;
            return state;
        }

        public static void setDownloadState(string faceID, bool state)
        {
            if (faceID == null)
                return;
            if (FaceUCore.downloadState == null)
                FaceUCore.downloadState = new System.Collections.Generic.Dictionary<string, bool>();
            FaceUCore.downloadState[faceID] = state;
        }
    }
}
