/*
 * Plain record of account, version strings, platform id, system type and token fields.
 */
using System.Security;
using Game.Data;

namespace Game
{
	public class GameToLoginData170421
	{
		public string account;
        public string exeVersion;
        public string resVersion;
		public int platformid;
        public string systemType;
        public string token;
	}
}
