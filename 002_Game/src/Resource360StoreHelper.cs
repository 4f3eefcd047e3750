/*
 * Player head images. A player shows either a built-in icon (a row of the HeadIcon table: a local
 * image path, and a URL for the chat SDK) or a custom picture, named by the URL stored in
 * customIcon. Custom pictures are fetched with WWW on a GameMain coroutine and kept per URL for
 * the session. SetDate uploads a new picture to the picture store (image/upload beside the login
 * server) and reports the URL the store keeps it under.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Game
{
    public static class Resource360StoreHelper
    {
        static Dictionary<string, Texture2D> sTextures = new Dictionary<string, Texture2D>();

        public static string GetIconUrl(int iconId, string customIcon)
        {
            if (!string.IsNullOrEmpty(customIcon))
                return customIcon;
            headIcon icon = TableMgr.singleton._headIcon.GetItemByID(iconId);
            return icon != null ? icon.url : string.Empty;
        }

        public static void GetIconTexure(ResourceSet resources, RawImage image, int iconId, string customIcon)
        {
            if (image == null)
                return;
            if (!string.IsNullOrEmpty(customIcon))
            {
                GetTextureNet(image, customIcon, string.Empty, 0, 0);
                return;
            }
            headIcon icon = TableMgr.singleton._headIcon.GetItemByID(iconId);
            if (icon == null)
            {
                MyLog.LogWarning("head icon not find id={0}", iconId);
                return;
            }
            resources.LoadImage(image, icon.path);
        }

        /// <summary>
        /// Shows the picture at urlRoot + name on the image once it has arrived (width and height
        /// are the size the caller displays it at), then calls onDone with the image. A failed
        /// download leaves the image as it was and skips onDone.
        /// </summary>
        public static void GetTextureNet(RawImage image, string name, string urlRoot, int width, int height, Action<RawImage> onDone = null)
        {
            if (string.IsNullOrEmpty(name))
                return;
            string url = urlRoot + name;
            Texture2D tex;
            if (sTextures.TryGetValue(url, out tex) && tex != null)
            {
                Show(image, tex, onDone);
                return;
            }
            GameMain.singleton.AddCoroutine(Download(image, url, onDone));
        }

        static IEnumerator Download(RawImage image, string url, Action<RawImage> onDone)
        {
            WWW www = new WWW(url);
            yield return www;
            if (!string.IsNullOrEmpty(www.error) || www.texture == null)
            {
                MyLog.LogWarning("GetTextureNet {0} error:{1}", url, www.error);
                yield break;
            }
            sTextures[url] = www.texture;
            Show(image, www.texture, onDone);
        }

        static void Show(RawImage image, Texture2D tex, Action<RawImage> onDone)
        {
            if (!image)
                return;
            image.texture = tex;
            if (onDone != null)
                onDone(image);
        }

        /// <summary>
        /// Stores the picture and calls onDone(true, url of the stored picture), after showing it
        /// on the image when one is given; onDone(false, "") when it cannot be stored.
        /// </summary>
        public static void SetDate(RawImage image, byte[] data, Action<bool, string> onDone)
        {
            GameMain.singleton.AddCoroutine(Upload(image, data, onDone));
        }

        static IEnumerator Upload(RawImage image, byte[] data, Action<bool, string> onDone)
        {
            Dictionary<string, string> headers = new Dictionary<string, string>();
            headers["Content-Type"] = "image/png";
            WWW www = new WWW(GameConfig.singleton.config.LoginUrl + "image/upload", data, headers);
            yield return www;
            string url = www.text;
            if (!string.IsNullOrEmpty(www.error) || string.IsNullOrEmpty(url))
            {
                MyLog.LogError("SetDate error:{0}", www.error);
                if (onDone != null)
                    onDone(false, string.Empty);
                yield break;
            }
            if (image != null)
                GetTextureNet(image, url, string.Empty, 0, 0);
            if (onDone != null)
                onDone(true, url);
        }
    }
}
