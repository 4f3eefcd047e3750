// A stand-in for the picture plugin (com.welnodor.screenshot.ScreenShot), not the real one: the album is the folder
// "album" in the app's data folder, the camera takes the album's newest picture; the picture goes to
// SDKCallBack.ImageScreenShot in base64. With no picture there, nothing is sent, as when the player cancels.
using System;
using System.IO;
using System.Linq;
using UnityEngine;

namespace AndroidSdk
{
    public class ScreenShot
    {
        public static void ScreenTakePhoto(object activity, int width, int height)
        {
            Take("album", width, height);
        }

        public static void ScreenTakeCamera(object activity, int width, int height)
        {
            Take("camera", width, height);
        }

        static void Take(string source, int width, int height)
        {
            string album = Path.Combine(Application.persistentDataPath, "album");
            FileInfo newest = Directory.Exists(album) ? new DirectoryInfo(album).GetFiles().OrderByDescending(f => f.LastWriteTimeUtc).FirstOrDefault() : null;
            Java.Log("screenshot {0} {1}x{2}: {3}", source, width, height, newest != null ? newest.Name : "none");
            if (newest != null)
                Java.Send("SDKCallBack", "ImageScreenShot", Convert.ToBase64String(File.ReadAllBytes(newest.FullName)));
        }
    }
}
