// A stand-in for the Unity player's Java side (com.unity3d.player.UnityPlayer), not the real one: the current activity
// and UnitySendMessage, through which the SDK stand-ins answer.
namespace AndroidSdk
{
    public class UnityPlayer
    {
        public static readonly Activity currentActivity = new Activity();

        public static void UnitySendMessage(string objectName, string method, string arg)
        {
            Java.Send(objectName, method, arg);
        }
    }

    public class Activity
    {
        public Activity getApplication() { return this; }
        public override string ToString() { return "com.unity3d.player.UnityPlayerActivity"; }
    }
}
