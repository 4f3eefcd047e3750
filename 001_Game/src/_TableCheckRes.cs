using System.Collections.Generic;

namespace Game
{
    /// <summary>
    /// What a row hands to a resource check: a label naming the row and the paths it uses.
    /// </summary>
    public class _TableCheckRes
    {
        public string itemMsg;
        public List<string> urls = new List<string>();
    }
}
