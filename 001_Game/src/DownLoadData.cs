/*
 * Serializable record of executable and resource version strings with their URLs.
 */
using System;
using System.Security;

namespace Game
{
    [Serializable]
    public class DownLoadData
    {
        public string exeVersion;
        public string resVersion;
        public string exeUrl;
        public string resUrl;
    }
}
