using System.Text;

namespace Game
{
    /// <summary>
    /// Name helpers for the screens. A name's length counts an ASCII character as 1 and any other
    /// character (Chinese) as 2, the measure that player_name_min_length and player_name_max_length use.
    /// </summary>
    public static class StringHelper
    {
        private const string CUT_MARK = "...";

        public static int ComputNameCharCount(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return 0;
            }
            int count = 0;
            foreach (char c in name)
            {
                count += c < 128 ? 1 : 2;
            }
            return count;
        }

        /// <summary>
        /// The name as shown: null becomes empty, and a name longer than player_name_max_length is
        /// cut so that it fits with "..." appended. A shown name passed in again comes back unchanged.
        /// </summary>
        public static string ComputNameAndCook(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return string.Empty;
            }
            int max = Singleton<TableBaseMgr>.singleton.values.player_name_max_length;
            if (ComputNameCharCount(name) <= max)
            {
                return name;
            }
            int limit = max - CUT_MARK.Length;
            StringBuilder sb = new StringBuilder();
            int count = 0;
            foreach (char c in name)
            {
                int len = c < 128 ? 1 : 2;
                if (count + len > limit)
                {
                    break;
                }
                count += len;
                sb.Append(c);
            }
            sb.Append(CUT_MARK);
            return sb.ToString();
        }
    }
}
