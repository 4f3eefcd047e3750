// A stand-in for the permission plugin (com.welnodor.androidplugin.PermissionTool), not the real one: granted, as when
// the app has the camera and microphone permissions; it logs what it was asked.
namespace AndroidSdk
{
    public class PermissionTool
    {
        public static bool isCameraUseable() { Java.Log("permission isCameraUseable"); return true; }
        public static bool isVoicePermission(bool isOpen, object activity) { Java.Log("permission isVoicePermission open={0}", isOpen); return true; }
        public static void OpenSet(object activity) { Java.Log("permission OpenSet: the app's settings page"); }
    }
}
