// A stand-in for the game's login web server, not the real one: api/GetIP answers the caller's
// address, api/Login_V2 answers LoginData_V1 with a fresh check token that the game server then
// accepts, the game server's address from the settings and the downloadData of ResourceVersion
// (none by default); res/... serve its resource version; image/... is the picture store (ImageStore); / is the game's
// web page (the share link's, the update's and the activity table's web row's).
using System;
using System.Net;
using System.Text;
using System.Threading;
using Game;
using Newtonsoft.Json;

namespace GameServer
{
    public class LoginHttp
    {
        private GameHost mHost;
        private Settings mSettings;
        private HttpListener mListener = new HttpListener();
        private SdkAccounts mAccounts;

        public LoginHttp(GameHost host, Settings settings)
        {
            mHost = host;
            mSettings = settings;
            mAccounts = new SdkAccounts(settings);
        }

        public void Start()
        {
            mListener.Prefixes.Add(string.Format("http://{0}:{1}/", mSettings["host"], mSettings["http_port"]));
            mListener.Start();
            new Thread(Run) { IsBackground = true, Name = "login http" }.Start();
        }

        public void Stop()
        {
            mListener.Close();
        }

        private void Run()
        {
            while (mListener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = mListener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                try
                {
                    Answer(context);
                }
                catch (Exception e)
                {
                    SafeLog.LogError("login http {0} error:{1}", context.Request.RawUrl, e.Message);
                    context.Response.Abort();
                }
            }
        }

        private void Answer(HttpListenerContext context)
        {
            string path = context.Request.Url.AbsolutePath.Trim('/');
            if (path.StartsWith("image/") && ImageStore.Answer(context, path.Substring(6))) return;
            if (path.StartsWith("res/") && ResourceVersion.Answer(context, mSettings, path.Substring(4))) return;
            string text;
            if (path == "api/GetIP")
            {
                text = context.Request.RemoteEndPoint.Address.ToString();
            }
            else if (path == "api/Login_V2")
            {
                text = Login(ArgOf(context.Request.RawUrl));
            }
            else if (path == string.Empty)
            {
                text = "狼人杀";
            }
            else if (path.StartsWith("drabevia/"))
            {
                text = mAccounts.drabeVia.Answer(path, context.Request);
            }
            else
            {
                context.Response.StatusCode = 404;
                text = "not found";
            }
            byte[] body = Encoding.UTF8.GetBytes(text);
            context.Response.ContentType = "text/plain; charset=utf-8";
            context.Response.ContentLength64 = body.Length;
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.Close();
        }

        // the query's "arg" value, read as a web server reads a query value: up to the next '&',
        // with '+' as a space
        private static string ArgOf(string rawUrl)
        {
            int at = rawUrl.IndexOf("arg=");
            if (at < 0)
                return string.Empty;
            string value = rawUrl.Substring(at + 4);
            int end = value.IndexOf('&');
            return WebUtility.UrlDecode(end < 0 ? value : value.Substring(0, end));
        }

        private string Login(string json)
        {
            var request = JsonConvert.DeserializeObject<GameToLoginDataV2>(json);
            string account = null;
            if (request != null && request.config != null)
            {
                KVInfo kv = request.config.Find(item => item.key == "account");
                account = kv != null ? kv.v : null;
            }
            account = mAccounts.AccountOf(request, account);
            var reply = new LoginData_V1
            {
                public_ip = mSettings["host"],
                port = mSettings.Int("game_port"),
                account = account ?? string.Empty,
                check = string.Empty,
                msg = string.Empty,
                nickname = account ?? string.Empty,
                headimgurl = string.Empty,
                downloadData = ResourceVersion.Offer(mSettings, request),
            };
            if (string.IsNullOrEmpty(account))
            {
                reply.msg = "no account";
            }
            else
            {
                reply.check = mHost.IssueCheck(account);
            }
            SafeLog.Log("login http: account {0}", reply.account);
            return JsonConvert.SerializeObject(reply);
        }
    }
}
