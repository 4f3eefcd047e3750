using System.IO;

namespace Game.IO
{
    /// <summary>
    /// Where game files are read from (table files among them). The host derives one and builds
    /// it at start; the last one built is FileSystem.singleton.
    /// </summary>
    public abstract class FileSystem : Singleton<FileSystem>
    {
        protected FileSystem()
        {
        }

        public abstract byte[] LoadBytes(string fileName);

        public abstract string LoadTxt(string fileName);

        public abstract Stream Load(string fileName);
    }
}
