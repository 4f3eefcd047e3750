/*
 * Reads game files as text or bytes through _ResourceMgr, treating each loaded resource as a
 * TextAsset. Both readers load by name, keep the text or bytes in a local, unload the resource by
 * the same name and return the local. When nothing usable loads they return an empty result
 * instead of null. Stream loading always yields null.
 */
using UnityEngine;
using System.IO;

namespace Game
{
    public class FileSystemImp : Game.IO.FileSystem
    {
        public FileSystemImp() : base()
        {
        }

        public override byte[] LoadBytes(string fileName)
        {
            BaseLoadInfo resource = _ResourceMgr.singleton.ResourceLoad(fileName);
            if (resource != null)
            {
                TextAsset clientFile = resource.GetResObject() as TextAsset;
                if (clientFile != null && clientFile.bytes != null)
                {
                    // The bytes are taken before UnLoadResource so the data survives the release.
                    var bytes = clientFile.bytes;
                    _ResourceMgr.singleton.UnLoadResource(fileName);
                    return bytes;
                }
            }
            // Reached when the resource, its TextAsset or its bytes are missing.
            return ArrayPool<byte>.zero;
        }

        public override string LoadTxt(string fileName)
        {
            BaseLoadInfo resource = _ResourceMgr.singleton.ResourceLoad(fileName);
            if (resource != null)
            {
                TextAsset clientFile = resource.GetResObject() as TextAsset;
                if (clientFile != null)
                {
                    var text = clientFile.text;
                    _ResourceMgr.singleton.UnLoadResource(fileName);
                    return text;
                }
            }
            return string.Empty;
        }

        public override Stream Load(string fileName)
        {
            return null;
        }
    }
}
