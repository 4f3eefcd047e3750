/*
 * Serializable per-player settings: the chosen version and server id, a big-version name,
 * dllBundlePath and the base address for downloads.
 */
using System;

namespace Game
{
    [Serializable]
    public class PersonalInfo
    {
        public string mVersion;
        
        public int mServerId;
        
        public string BigVersionName;

        public string dllBundlePath;

        public string serverDownloadUrl;

        public PersonalInfo()
        {
            // The constructor leaves no string null and starts the server id at -1.
            mServerId = -1;
            mVersion = string.Empty;
            BigVersionName = string.Empty;
            dllBundlePath= string.Empty;
            serverDownloadUrl = "http://10.18.63.173/httpserver/";
        }
    }
}
