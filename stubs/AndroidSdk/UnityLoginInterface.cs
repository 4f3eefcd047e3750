// A stand-in for the WeChat login SDK (com.welnodor.unitylogin.UnityLoginInterface), not the real one: WeChat counts as
// installed; weChatLogin signs in this install's WeChat user and answers SDKCallBack.WeChatLoginCallBack(token).
namespace AndroidSdk
{
    public class UnityLoginInterface
    {
        const string Provider = "wechat";
        static UnityLoginInterface sInstance;

        public static void initSDK(object application)
        {
            Java.Log("wechat initSDK {0}", application);
            sInstance = new UnityLoginInterface();
        }

        public static UnityLoginInterface getInstance()
        {
            return sInstance;
        }

        public void weChatLogin()
        {
            string openid = SignIn.User(Provider);
            Java.Log("wechat weChatLogin openid={0}", openid);
            UnityPlayer.UnitySendMessage("SDKCallBack", "WeChatLoginCallBack", SignIn.Token(Provider, openid));
        }

        public bool isInstalledWeChat()
        {
            return true;
        }
    }
}
