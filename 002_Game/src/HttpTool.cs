/*
 * JSON requests over HTTP. The Get forms run on a pool thread and hand the parsed reply (null on
 * failure) to their callback on the main thread through MainLogic; RequestGetHttp tries up to
 * three times, RequestGetHttpOnce once. The Post and cookie forms block the caller and return the
 * parsed reply or null. Replies are parsed with JsonUtility.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using UnityEngine;

namespace Game
{
    public static class HttpTool
    {
        const int TIME_OUT = 10000;
        const int GET_TRY_COUNT = 3;

        public static void RequestGetHttp<T>(string url, Action<T> onResult) where T : class
        {
            RequestGetAsync<T>(url, GET_TRY_COUNT, onResult);
        }

        public static void RequestGetHttpOnce<T>(string url, Action<T> onResult) where T : class
        {
            RequestGetAsync<T>(url, 1, onResult);
        }

        public static T RequestPostHttp<T>(string url, Dictionary<string, string> param) where T : class
        {
            try
            {
                HttpWebRequest request = CreateRequest(url);
                request.Method = "POST";
                request.ContentType = "application/x-www-form-urlencoded";
                byte[] body = Encoding.UTF8.GetBytes(MakeQuery(param));
                request.ContentLength = body.Length;
                using (Stream stream = request.GetRequestStream())
                {
                    stream.Write(body, 0, body.Length);
                }
                return Parse<T>(url, ReadResponse(request));
            }
            catch (Exception e)
            {
                MyLog.LogError("RequestPostHttp {0} error:{1}", url, e.Message);
                return null;
            }
        }

        /// <summary>
        /// A GET that carries the given values as cookies of cookieUri's domain.
        /// </summary>
        public static T RequestGetByCookie<T>(string url, Uri cookieUri, Dictionary<string, string> cookies) where T : class
        {
            try
            {
                HttpWebRequest request = CreateRequest(url);
                request.Method = "GET";
                request.CookieContainer = new CookieContainer();
                if (cookies != null)
                {
                    foreach (var pair in cookies)
                        request.CookieContainer.Add(cookieUri, new Cookie(pair.Key, pair.Value));
                }
                return Parse<T>(url, ReadResponse(request));
            }
            catch (Exception e)
            {
                MyLog.LogError("RequestGetByCookie {0} error:{1}", url, e.Message);
                return null;
            }
        }

        /// <summary>
        /// Blocking GET of the reply body as text; throws on any failure.
        /// </summary>
        public static string GetText(string url)
        {
            HttpWebRequest request = CreateRequest(url);
            request.Method = "GET";
            return ReadResponse(request);
        }

        static void RequestGetAsync<T>(string url, int tryCount, Action<T> onResult) where T : class
        {
            MainLogic logic = MainLogic.singleton;
            ThreadPool.QueueUserWorkItem(delegate
            {
                string text = null;
                for (int i = 0; i < tryCount && text == null; ++i)
                {
                    try
                    {
                        text = GetText(url);
                    }
                    catch (Exception e)
                    {
                        MyLog.LogWarning("RequestGetHttp {0} try {1} error:{2}", url, i + 1, e.Message);
                    }
                }
                logic.AddRun(delegate
                {
                    T data = text != null ? Parse<T>(url, text) : null;
                    if (onResult != null)
                        onResult(data);
                });
            });
        }

        static HttpWebRequest CreateRequest(string url)
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
            request.Timeout = TIME_OUT;
            request.ReadWriteTimeout = TIME_OUT;
            return request;
        }

        static string ReadResponse(HttpWebRequest request)
        {
            using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
            using (StreamReader reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
            {
                return reader.ReadToEnd();
            }
        }

        static T Parse<T>(string url, string text) where T : class
        {
            if (string.IsNullOrEmpty(text))
                return null;
            try
            {
                return JsonUtility.FromJson<T>(text);
            }
            catch (Exception e)
            {
                MyLog.LogError("http reply of {0} is not json:{1}", url, e.Message);
                return null;
            }
        }

        static string MakeQuery(Dictionary<string, string> param)
        {
            StringBuilder builder = new StringBuilder();
            if (param != null)
            {
                foreach (var pair in param)
                {
                    if (builder.Length > 0)
                        builder.Append('&');
                    builder.Append(Uri.EscapeDataString(pair.Key));
                    builder.Append('=');
                    builder.Append(Uri.EscapeDataString(pair.Value ?? string.Empty));
                }
            }
            return builder.ToString();
        }
    }
}
