// A stand-in for the clipboard plugin (com.welnodor.ClipboardTools.Clipboard), not the real one: the device clipboard is a
// field; it logs what it was asked.
namespace AndroidSdk
{
    public class Clipboard
    {
        public static string text;

        public static void copyToClipboard(object activity, string input)
        {
            Java.Log("clipboard copy {0}", input);
            text = input;
        }
    }
}
