// A stand-in for the phone-number account service (the client's DrabeViaTool and drabeViaConfig), not the real one, kept
// in memory. Every call carries the client's signed query (guid = MD5 of the sorted key=value pairs and the app's key,
// setting drabevia_key). Routes under drabevia/: login (mobile, MD5 of the password; after three wrong passwords a captcha
// is asked), captcha (the picture's address), captcha.svg (the picture), mobicode (sends an SMS code, valid 5 minutes),
// smslogin (the code logs in, making the account of a new number), fastlogin (the saved uid and token, in the query and
// a cookie), inbox (the phone of a number: the last SMS sent to it). Accounts with a password come from the setting
// drabevia_users (mobile:password,...); a login answers the user's uid and token, which api/Login_V2 then checks.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using Game;
using Newtonsoft.Json;

namespace GameServer
{
    public class DrabeViaService
    {
        private class User
        {
            public string uid, token, password, captcha, sms, smsText;
            public int failures;
            public DateTime smsUntil;
        }

        private Settings mSettings;
        private Dictionary<string, User> mByMobile = new Dictionary<string, User>();
        private Random mRandom = new Random();

        public DrabeViaService(Settings settings)
        {
            mSettings = settings;
            foreach (string pair in settings["drabevia_users"].Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string[] kv = pair.Split(':');
                UserOf(kv[0].Trim()).password = Md5(kv[1].Trim());
            }
        }

        public static string Md5(string text)
        {
            using (MD5 md5 = MD5.Create())
                return string.Concat(md5.ComputeHash(Encoding.Default.GetBytes(text)).Select(b => b.ToString("x2")));
        }

        private User UserOf(string mobile)
        {
            User user;
            if (!mByMobile.TryGetValue(mobile, out user))
            {
                user = new User { uid = (100000 + mByMobile.Count).ToString() };
                mByMobile.Add(mobile, user);
            }
            return user;
        }

        // api/Login_V2's check of a phone account: the token this service gave the uid.
        public bool Valid(string uid, string token)
        {
            lock (mByMobile)
                return !string.IsNullOrEmpty(token) && mByMobile.Values.Any(u => u.uid == uid && u.token == token);
        }

        public string Answer(string path, HttpListenerRequest request)
        {
            var form = new Dictionary<string, string>();
            foreach (string key in request.QueryString.AllKeys) form[key] = request.QueryString[key];
            if (request.HasEntityBody)
            {
                string body = new StreamReader(request.InputStream, Encoding.UTF8).ReadToEnd();
                foreach (string pair in body.Split('&').Where(p => p.Contains('=')))
                    form[Uri.UnescapeDataString(pair.Substring(0, pair.IndexOf('=')))] = Uri.UnescapeDataString(pair.Substring(pair.IndexOf('=') + 1));
            }
            string value;
            Func<string, string> arg = k => form.TryGetValue(k, out value) ? value : string.Empty;
            lock (mByMobile)
            {
                if (path == "drabevia/captcha.svg")
                    return string.Format("<svg xmlns=\"http://www.w3.org/2000/svg\" width=\"120\" height=\"40\"><text x=\"10\" y=\"30\" font-size=\"28\">{0}</text></svg>", UserOf(arg("mobile")).captcha);
                if (path == "drabevia/inbox")
                    return UserOf(arg("mobile")).smsText ?? string.Empty;
                if (!Signed(arg))
                    return Reply("1001", "签名错误", null);
                if (path == "drabevia/login")
                    return Login(arg("mobile"), arg("password"), arg("captcha"));
                if (path == "drabevia/captcha")
                {
                    User user = UserOf(arg("mobile"));
                    user.captcha = mRandom.Next(1000, 10000).ToString();
                    string url = request.Url.GetLeftPart(UriPartial.Authority) + "/drabevia/captcha.svg?mobile=" + Uri.EscapeDataString(arg("mobile")) + "&r=" + mRandom.Next();
                    return Reply("0", string.Empty, new Dictionary<string, string> { { "captcha", url } });
                }
                if (path == "drabevia/mobicode")
                {
                    User user = UserOf(arg("mobile"));
                    user.sms = mRandom.Next(100000, 1000000).ToString();
                    user.smsUntil = DateTime.Now.AddMinutes(5);
                    user.smsText = "验证码 " + user.sms;
                    SafeLog.Log("drabevia: SMS to {0}: {1}", arg("mobile"), user.smsText);
                    return Reply("0", string.Empty, null);
                }
                if (path == "drabevia/smslogin")
                {
                    User user = UserOf(arg("rid"));
                    if (user.sms == null || user.sms != arg("code") || DateTime.Now > user.smsUntil)
                        return Reply("1108", "短信验证码错误", null);
                    user.sms = null;
                    return LoggedIn(user);
                }
                if (path == "drabevia/fastlogin")
                {
                    User user = mByMobile.Values.FirstOrDefault(u => u.uid == arg("userid") && u.token != null && u.token == arg("token") && request.Cookies["token"] != null && request.Cookies["token"].Value == u.token);
                    return user == null ? Reply("1201", "登录已过期", null) : Reply("0", string.Empty, UserData(user));
                }
            }
            return Reply("1002", "no such call", null);
        }

        private string Login(string mobile, string password, string captcha)
        {
            User user;
            if (!mByMobile.TryGetValue(mobile, out user) || user.password == null)
                return Reply("1104", "该手机号未设置密码，请用短信验证码登录", null);
            if (user.failures >= 3 && string.IsNullOrEmpty(captcha))
                return Reply("1120", "请输入图形验证码", null);
            if (user.failures >= 3 && captcha != user.captcha)
                return Reply("1122", "图形验证码错误", null);
            if (user.password != password)
            {
                user.failures++;
                return Reply("1105", "手机号或密码错误", null);
            }
            user.failures = 0;
            return LoggedIn(user);
        }

        private string LoggedIn(User user)
        {
            user.token = Guid.NewGuid().ToString("N");
            return Reply("0", string.Empty, UserData(user));
        }

        private static Dictionary<string, string> UserData(User user)
        {
            return new Dictionary<string, string> { { "uid", user.uid }, { "token", user.token }, { "nickname", "drabevia" + user.uid } };
        }

        // The client's guid: MD5 of key=value of its extra parameters sorted by key, then the app's key.
        private bool Signed(Func<string, string> arg)
        {
            string[] keys = { "userid", "deviceid", "platform", "network", "version", "rand", "netspeed", "time" };
            string text = string.Concat(keys.OrderBy(k => k, StringComparer.Ordinal).Select(k => k + "=" + arg(k))) + mSettings["drabevia_key"];
            return arg("guid") == Md5(text);
        }

        private static string Reply(string errno, string errmsg, Dictionary<string, string> data)
        {
            return JsonConvert.SerializeObject(new Dictionary<string, object> { { "errno", errno }, { "errmsg", errmsg }, { "data", data } });
        }
    }
}
