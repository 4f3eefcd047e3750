// A stand-in for the 360 login SDK (com.fenvitor360.UnitySDK), not the real one: login signs in this install's 360 user and
// answers SDKCallBack.LoginCallBack("token=..|qid=.."); switchAccount signs the user out and answers AccountSwitchCallBack.
namespace AndroidSdk
{
    public class UnitySDK360
    {
        const string Provider = "360";

        public static void init(object activity)
        {
            Java.Log("360 init");
        }

        public static void login(object activity)
        {
            string qid = SignIn.User(Provider);
            Java.Log("360 login qid={0}", qid);
            UnityPlayer.UnitySendMessage("SDKCallBack", "LoginCallBack", "token=" + SignIn.Token(Provider, qid) + "|qid=" + qid);
        }

        public static void switchAccount(object activity)
        {
            Java.Log("360 switchAccount");
            SignIn.SignOut(Provider);
            UnityPlayer.UnitySendMessage("SDKCallBack", "AccountSwitchCallBack", "");
        }
    }
}
