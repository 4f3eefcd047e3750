using System.Collections.Generic;

namespace Game
{
    /// <summary>
    /// Checks text against black characters and black strings: is_black is true when the text
    /// holds any of them.
    /// </summary>
    public class StringCheckMgr
    {
        private HashSet<char> mBlackChars = new HashSet<char>();
        private List<string> mBlackStrs = new List<string>();

        public void addBlackChar(char c)
        {
            mBlackChars.Add(c);
        }

        /// <summary>
        /// Adds every character from the code from to the code to, both included.
        /// </summary>
        public void AddBlackChars(int from, int to)
        {
            for (int i = from; i <= to; ++i)
                mBlackChars.Add((char)i);
        }

        public void addBlackStr(string str)
        {
            mBlackStrs.Add(str);
        }

        public bool is_black(string str)
        {
            for (int i = 0; i < str.Length; ++i)
            {
                if (mBlackChars.Contains(str[i]))
                    return true;
            }
            for (int i = 0; i < mBlackStrs.Count; ++i)
            {
                if (str.IndexOf(mBlackStrs[i], System.StringComparison.Ordinal) >= 0)
                    return true;
            }
            return false;
        }
    }
}
