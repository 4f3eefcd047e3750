/*
 * The client's start-up settings, read by GameConfig from the config text asset as JSON: the login
 * server's base address, the program and resource versions, whether this is the desktop build, and
 * the DrabeVia phone-login addresses.
 */
using System;

namespace Game
{
    [Serializable]
    public class Config
    {
        /// <summary>
        /// Base address of the login web server; it ends in "/" because the callers append
        /// "api/..." directly.
        /// </summary>
        public string LoginUrl = string.Empty;
        public string ExeVersion = string.Empty;
        public string BigVersionName = string.Empty;
        public string MinResourceVersion = string.Empty;
        public bool isPc;
        public DrabeViaConfig drabeViaConfig = new DrabeViaConfig();
    }
}
