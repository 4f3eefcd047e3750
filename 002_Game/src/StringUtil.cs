using System.Security.Cryptography;
using System.Text;

namespace Game
{
    public static class StringUtil
    {
        /// <summary>
        /// MD5 of the text's bytes in the system's default (ANSI) code page, as 32 lower-case hex digits.
        /// </summary>
        public static string GetMD5ByANSI(string text)
        {
            using (MD5 md5 = MD5.Create())
            {
                byte[] hash = md5.ComputeHash(Encoding.Default.GetBytes(text));
                StringBuilder sb = new StringBuilder();
                foreach (byte b in hash)
                {
                    sb.Append(b.ToString("x2"));
                }
                return sb.ToString();
            }
        }
    }
}
