// A stand-in for the WeChat share SDK (com.welnodor.unityshare.UnityShareInterface), not the real one: it logs the share
// and answers SDKCallBack.WeChatShareCallBack, as after the user sent it; an empty link fails (WeChatShareFail).
namespace AndroidSdk
{
    public class UnityShareInterface
    {
        static readonly UnityShareInterface sInstance = new UnityShareInterface();

        public static string lastUrl;

        public static UnityShareInterface getInstance()
        {
            return sInstance;
        }

        public bool weChatShare(string url, string title, string desc, int scene, byte[] image, int imageLength)
        {
            Java.Log("wechat share url={0} title={1} desc={2} scene={3} image={4}", url, title, desc, scene, imageLength);
            if (string.IsNullOrEmpty(url))
            {
                UnityPlayer.UnitySendMessage("SDKCallBack", "WeChatShareFail", "");
                return false;
            }
            lastUrl = url;
            UnityPlayer.UnitySendMessage("SDKCallBack", "WeChatShareCallBack", url);
            return true;
        }
    }
}
