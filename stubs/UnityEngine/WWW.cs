// A stand-in for the Unity engine, written for running this project's scripts off Unity: WWW over real HTTP (and file://),
// fetched on a worker thread; a coroutine that yields it resumes once isDone.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        volatile bool mDone;
        byte[] mBytes = new byte[0];
        Texture2D mTexture;

        internal long mStatus;
        public string url { get; private set; }
        public string error { get; private set; }
        public bool isDone { get { return mDone; } }
        public override bool keepWaiting { get { return !mDone; } }
        public byte[] bytes { get { return mBytes; } }
        public string text { get { return mDone ? Encoding.UTF8.GetString(mBytes) : ""; } }
        /// <summary>
        /// Whatever was fetched, this texture is a blank 2 by 2 texture named by the url, unlike
        /// Unity's WWW, which decodes the downloaded PNG or JPG bytes into it.
        /// </summary>
        public Texture2D texture { get { return mTexture ?? (mTexture = new Texture2D(2, 2) { name = url }); } }
        AssetBundle mBundle;
        public AssetBundle assetBundle { get { return mBundle ?? (mBundle = mDone ? AssetBundle.Read(mBytes, url) : null); } }

        public WWW(string url) : this(url, null, null) { }
        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            this.url = url;
            new Thread(() => Fetch(postData, headers)) { IsBackground = true }.Start();
        }

        void Fetch(byte[] postData, Dictionary<string, string> headers)
        {
            try
            {
                // Unity also takes "file:///" + an absolute path, four slashes on Unix.
                WebRequest request = WebRequest.Create(url.StartsWith("file:") ? "file:///" + url.Substring(5).TrimStart('/') : url);
                if (request is HttpWebRequest && headers != null)
                    foreach (var h in headers)
                        if (h.Key == "Content-Type") ((HttpWebRequest)request).ContentType = h.Value;
                        else request.Headers[h.Key] = h.Value;
                if (postData != null)
                {
                    request.Method = "POST";
                    if (request is HttpWebRequest && ((HttpWebRequest)request).ContentType == null)
                        ((HttpWebRequest)request).ContentType = "application/x-www-form-urlencoded";
                    using (Stream s = request.GetRequestStream()) s.Write(postData, 0, postData.Length);
                }
                using (WebResponse response = request.GetResponse()) Read(response);
            }
            catch (WebException e)
            {
                HttpWebResponse response = e.Response as HttpWebResponse;
                if (response != null)
                    using (response)
                    {
                        Read(response);
                        error = (int)response.StatusCode + " " + response.StatusDescription;
                    }
                else error = e.Message;
            }
            catch (Exception e)
            {
                error = e.Message;
            }
            mDone = true;
        }

        void Read(WebResponse response)
        {
            if (response is HttpWebResponse) mStatus = (long)((HttpWebResponse)response).StatusCode;
            using (Stream s = response.GetResponseStream())
            using (var m = new MemoryStream())
            {
                s.CopyTo(m);
                mBytes = m.ToArray();
            }
        }

        // Nothing native to free off Unity.
        public void Dispose() { }

        public static string EscapeURL(string s) { return Uri.EscapeDataString(s).Replace("%20", "+"); }
    }
}
