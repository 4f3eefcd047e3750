/*
 * Plain struct of login strings: address, executable and resource versions and URLs, and account
 * identifiers.
 */
namespace Game
{
	public struct LoginData
	{
		public string addr;
		public string exeVersion;
		public string resVersion;
		public string exeUrl;
		public string resUrl;
		public string openid;
		public string token;
		public string unionid;
	}
}
