// A stand-in for the game's login web server, not the real one: how api/Login_V2 knows the account of a login. The desktop
// build (platform 0) names its account; a phone account (2) is "drabevia@<uid>" with the token the phone-number service
// gave; the sign-in SDKs (360, WeChat, QQ) send the token their service signed ("<user>.<signature>" with the setting
// sdk_key), and the account is "<provider>@<user>". A token that does not check out gets no account.
using System.Security.Cryptography;
using System.Text;
using Game;

namespace GameServer
{
    public class SdkAccounts
    {
        private Settings mSettings;
        public DrabeViaService drabeVia;

        public SdkAccounts(Settings settings)
        {
            mSettings = settings;
            drabeVia = new DrabeViaService(settings);
        }

        public string Sign(string text)
        {
            using (HMACSHA256 h = new HMACSHA256(Encoding.UTF8.GetBytes(mSettings["sdk_key"])))
                return System.BitConverter.ToString(h.ComputeHash(Encoding.UTF8.GetBytes(text))).Replace("-", "").ToLowerInvariant();
        }

        public string AccountOf(GameToLoginDataV2 request, string account)
        {
            if (request == null || request.platformid == (int)PlatformId.DE)
                return account;
            KVInfo kv = request.config.Find(item => item.key == "token");
            string token = kv != null ? kv.v : string.Empty;
            if (request.platformid == (int)PlatformId.Hujiao)
                return account != null && account.StartsWith("drabevia@") && drabeVia.Valid(account.Substring(9), token) ? account : null;
            string provider = request.platformid == (int)PlatformId.Welnodor ? "360" : request.platformid == (int)PlatformId.WeChat ? "wechat" : request.platformid == (int)PlatformId.QQ ? "qq" : null;
            int dot = token.IndexOf('.');
            if (provider == null || dot <= 0 || token.Substring(dot + 1) != Sign(provider + ":" + token.Substring(0, dot)))
                return null;
            return provider + "@" + token.Substring(0, dot);
        }
    }
}
