/*
 * Plain-text HTTP GET without blocking the caller: the request runs on a pool thread and the
 * callback gets (success, body, error message) on the main thread through MainLogic.
 */
using System;
using System.Threading;

namespace Game
{
    public class HttpHelper
    {
        static HttpHelper sInstance;

        public static HttpHelper Instance()
        {
            if (sInstance == null)
                sInstance = new HttpHelper();
            return sInstance;
        }

        /// <summary>
        /// A non-empty query is appended to the url after "?".
        /// </summary>
        public void HttpGet(string url, Action<bool, string, string> onDone, string query)
        {
            string fullUrl = string.IsNullOrEmpty(query) ? url : url + "?" + query;
            MainLogic logic = MainLogic.singleton;
            ThreadPool.QueueUserWorkItem(delegate
            {
                bool ok = false;
                string text = string.Empty;
                string error = string.Empty;
                try
                {
                    text = HttpTool.GetText(fullUrl);
                    ok = true;
                }
                catch (Exception e)
                {
                    error = e.Message;
                    MyLog.LogWarning("HttpGet {0} error:{1}", fullUrl, e.Message);
                }
                logic.AddRun(delegate
                {
                    if (onDone != null)
                        onDone(ok, text, error);
                });
            });
        }
    }
}
