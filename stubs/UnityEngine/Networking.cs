// A stand-in for the Unity engine, written for running this project's scripts off Unity: UnityWebRequest, carried by the WWW stand-in.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine.Networking
{
    public class UnityWebRequest : IDisposable
    {
        readonly Dictionary<string, string> mHeaders = new Dictionary<string, string>();
        byte[] mBody;
        WWW mWww;

        public string url { get; private set; }
        public DownloadHandler downloadHandler { get; private set; }
        public bool isDone { get { return mWww != null && mWww.isDone; } }
        public string error { get { return isDone ? mWww.error : null; } }
        public long responseCode { get { return isDone ? mWww.mStatus : 0; } }
        public bool isNetworkError { get { return isDone && mWww.error != null && mWww.mStatus == 0; } }
        public bool isHttpError { get { return isDone && mWww.mStatus >= 400; } }

        public static UnityWebRequest Get(string url) { return new UnityWebRequest { url = url }; }
        public static UnityWebRequest Post(string url, string postData)
        {
            UnityWebRequest r = new UnityWebRequest { url = url, mBody = Encoding.UTF8.GetBytes(postData ?? "") };
            r.mHeaders["Content-Type"] = "application/x-www-form-urlencoded";
            return r;
        }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            mWww = new WWW(url, mBody, mHeaders);
            downloadHandler = new DownloadHandler(mWww);
            return new UnityWebRequestAsyncOperation(this);
        }

        public void Dispose() { }
    }

    public sealed class UnityWebRequestAsyncOperation : AsyncOperation
    {
        public UnityWebRequest webRequest { get; private set; }
        internal UnityWebRequestAsyncOperation(UnityWebRequest request) { webRequest = request; }
        public override bool isDone { get { return webRequest.isDone; } }
    }

    public class DownloadHandler
    {
        readonly WWW mWww;
        internal DownloadHandler(WWW www) { mWww = www; }
        public byte[] data { get { return mWww.bytes; } }
        public string text { get { return mWww.text; } }
    }
}
