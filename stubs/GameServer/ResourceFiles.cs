// A stand-in for the game's game server, not the real one: its game files, read as the client's
// Resources are (name without the .txt extension) from a folder on disk.
using System.IO;
using Game.IO;

namespace GameServer
{
    public class ResourceFiles : FileSystem
    {
        private string mFolder;

        public ResourceFiles(string folder)
        {
            mFolder = folder;
        }

        public override byte[] LoadBytes(string fileName)
        {
            return null;
        }

        public override string LoadTxt(string fileName)
        {
            string path = Path.Combine(mFolder, fileName + ".txt");
            return File.Exists(path) ? File.ReadAllText(path) : string.Empty;
        }

        public override Stream Load(string fileName)
        {
            return null;
        }
    }
}
