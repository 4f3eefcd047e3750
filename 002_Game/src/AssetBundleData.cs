/*
 * Serializable description of downloadable resource bundles and of the list that holds them, with
 * the file-name constants for that list and for bundle files. AssetBundleDatas pairs the current
 * version with every known version and all the bundle entries.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Game
{
    [System.Serializable]
    public class AssetBundleData 
    {
        public int id;
        public string ver;
        public string name;
        public List<int> depends = new List<int>();
        public bool download;
        public List<string> Assets = new List<string>();
        public uint crc;
        public bool nativeRes;
        public int size;
    }

    [System.Serializable]
    public class AssetBundleDatas
    {
        public static readonly string cAllFileListNameWithoutExtension = "AllFileList";
        public static readonly string cAllFileListName = cAllFileListNameWithoutExtension + ".xml";
        public static readonly string cBundleExtension = ".unity3d";
        public static readonly string cBundleZipExtension = ".zip";

        public string curVersion;
        public List<string> allVersions = new List<string>();

        public List<AssetBundleData> bundles = new List<AssetBundleData>();
        
        /// <summary>
        /// Returns the index of the first exact match, or -1 when the version is not listed.
        /// </summary>
        public int GetVertionIndex(string version)
        {
            return allVersions.FindIndex(x=>x==version);
        }
    }

}
