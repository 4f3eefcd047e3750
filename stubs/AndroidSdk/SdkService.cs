// A stand-in for the QQ login SDK (com.welnodor.sdk.SdkService), not the real one: loginQQ signs in this install's QQ user
// and answers SDKCallBack.LoginCallBack("token=..|openid=.."); letUserLogout signs him out.
namespace AndroidSdk
{
    public class SdkService
    {
        const string Provider = "qq";

        public static void loginQQ(object activity)
        {
            string openid = SignIn.User(Provider);
            Java.Log("qq loginQQ openid={0}", openid);
            UnityPlayer.UnitySendMessage("SDKCallBack", "LoginCallBack", "token=" + SignIn.Token(Provider, openid) + "|openid=" + openid);
        }

        public static void letUserLogout(object activity)
        {
            Java.Log("qq letUserLogout");
            SignIn.SignOut(Provider);
        }
    }
}
