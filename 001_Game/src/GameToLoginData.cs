/*
 * Plain record of an account, executable and resource version strings, and a platform number.
 */
using System.Security;
using Game.Data;

namespace Game
{
    public class GameToLoginData
    {
        public string account;
        public string exeVersion;
        public string resVersion;
        public int platform;
    }
}
