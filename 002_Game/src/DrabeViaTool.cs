/*
 * Handles an account web service for SMS-code login, password login, captcha fetch and token-based
 * fast login, and keeps the results in PlayerPrefs. Each public request method joins a configured
 * endpoint with a signed common query string from GetExtendParam, posts a body from the matching
 * Get...Param builder, and copies the reply's errno and errmsg into ref strings. A reply whose
 * errno is "0" counts as success, and a null reply gets a localized generic message instead.
 * SaveLoginData then hands the token and uid to the current platform SDK and fires its login
 * callback, and GetLastToken reads them back for the next fast login.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Game
{
    public class DrabeViaTool:Singleton<DrabeViaTool>
    {
        /// <summary>
        /// GetExtendParam fills placeholders {0} to {11} in argument order; only the first eight
        /// values are covered by the hash placed in guid, while token, appname and app are appended
        /// outside it.
        /// </summary>
        const string URL_EXTEND = "userid={0}&deviceid={1}&platform={2}&network={3}&version={4}&rand={5}&netspeed={6}&time={7}&guid={8}&token={9}&appname={10}&app={11}";

        /// <summary>
        /// PlayerPrefs keys for the last login; GetLastToken reports a saved login only when both
        /// this key and USERID_STR exist.
        /// </summary>
        const string TOKEN_STR = "drabeviatoken";
        const string USERID_STR = "drabeviauserid";

        /// <summary>
        /// 167新手机号
        /// </summary>
        const string MOBILE_NUMBER = "mobileloginnumber";

        /// <summary>
        /// sdk重新验证的手机号 避免给客户造成困扰
        /// </summary>
        const string SMS_NUMBER = "smsloginnumber";

		/// <summary>
		/// PlayerPrefs int keys for the area id saved next to each number; the getters return 1
		/// when a key is absent.
		/// </summary>
		const string MOBILE_NUMBER_AREA = "mobileloginarea";
		const string SMS_NUMBER_AREA = "smsloginarea";
        #region url相关
        /// <summary>
        /// Every URL property is rebuilt on each read, so rand, time and guid change per request,
        /// and reading the same property twice gives two different URLs.
        /// </summary>
        string GetSmsUrl
        {
            get
            {
                return string.Format("{0}?{1}", Singleton<GameConfig>.singleton.config.drabeViaConfig.smsLogin,GetExtendParam());
            }
        }
        string GetMobicodeUrl
        {
            get
            {
                return string.Format("{0}?{1}", Singleton<GameConfig>.singleton.config.drabeViaConfig.getMobiCodeUrl, GetExtendParam());
            }
        }
        string LoginUrl
        {
            get
            {
                return string.Format("{0}?{1}", Singleton<GameConfig>.singleton.config.drabeViaConfig.loginUrl,  GetExtendParam());
            }
        }
        string GetImageCodeUrl
        {
            get
            {
                return string.Format("{0}?{1}", Singleton<GameConfig>.singleton.config.drabeViaConfig.getCaptchaUrl,  GetExtendParam());
            }
        }

        /// <summary>
        /// Only fast login signs the caller's userid and puts its token in the query string; the
        /// other URLs use the defaults, userid "0" and an empty token.
        /// </summary>
        string FastLoginUrl(string userid,string token)
        {
            return string.Format("{0}?{1}", Singleton<GameConfig>.singleton.config.drabeViaConfig.fastLoginUrl, GetExtendParam(userid,token));
        }
        #endregion

        #region 请求参数相关
        /// <summary>
        /// The number goes under "rid" with source fixed to "mobile", and the two region values
        /// pass through unchanged.
        /// </summary>
        Dictionary<string, string> GetSmsLoginParam(string mobile,string code,string mbregion,string mbcode)
        {
            Dictionary<string, string> param = new System.Collections.Generic.Dictionary<string, string>();
            param.Add("rid", mobile);
            param.Add("source", "mobile");
            param.Add("code", code);
            param.Add("mbregion", mbregion);
            param.Add("mbcode", mbcode);
            return param;
        }
        Dictionary<string, string> GetMobiCodeParam(string mobile)
        {
            Dictionary<string, string> param = new System.Collections.Generic.Dictionary<string, string>();
            param.Add("mobile", mobile);
            param.Add("type", "login");
            return param;
        }
        /// <summary>
        /// captcha is added only when non-empty, so a first attempt sends just mobile and password;
        /// Login passes the password here already hashed.
        /// </summary>
        Dictionary<string, string> GetLoginParam(string mobile,string password,string captcha = "")
        {
            Dictionary<string, string> param = new System.Collections.Generic.Dictionary<string, string>();
            param.Add("mobile", mobile);
            param.Add("password",password);
            if(!string.IsNullOrEmpty(captcha))
            param.Add("captcha", captcha);
            return param;
        }
        Dictionary<string, string> GetImageCodeParam(string mobile)
        {
            Dictionary<string, string> param = new System.Collections.Generic.Dictionary<string, string>();
            param.Add("mobile", mobile);
            return param;
        }
        Dictionary<string, string> GetFastLoginParam(string token)
        {
            Dictionary<string, string> param = new System.Collections.Generic.Dictionary<string, string>();
            param.Add("token", token);
            return param;
        }
        #endregion
        #region 请求数据相关
        /// <summary>
        /// 短信登录
        /// </summary>
        /// <returns></returns>
        public DrabeViaUser SmsLogin(string mobile,string code,string mbregion,string mbcode, ref string error, ref string errorCode)
        {
            // A null reply takes the else branch, which sets a localized message but leaves
            // errorCode with whatever the caller passed in.
            DrabeViaReturnData data = HttpTool.RequestPostHttp<DrabeViaReturnData>(GetSmsUrl, GetSmsLoginParam(mobile, code, mbregion, mbcode));
            if (data != null)
            {
                error = data.errmsg;
                errorCode = data.errno;
                MyLog.Log("drabevia SmsLogin errorid={0},msg={1}", data.errno, data.errmsg);
                // errno is compared as a string, so success means exactly "0"; "00" or " 0" count
                // as failures and their errmsg stays in error.
                if (data.errno == 0.ToString())
                {
                    error = string.Empty;
                    // On success error is emptied while errorCode keeps "0", and the user object
                    // from the reply is returned.
                    return data.data;
                }
            }
            else
            {
                error = Singleton<ClientString>.singleton.GetClientString(31002);
                MyLog.LogError("drabevia SmsLogin return null");
            }
            return null;
        }
        /// <summary>
        /// 发送短信验证码
        /// </summary>
        /// <param name="mobile"></param>
        /// <returns></returns>
        public string GetMobiCode(string mobile)
        {
            string error = string.Empty;
            DrabeViaReturnData data = HttpTool.RequestPostHttp<DrabeViaReturnData>(GetMobicodeUrl, GetMobiCodeParam(mobile));
            if (data != null)
            {
                error = data.errmsg;
                MyLog.Log("drabevia login errorid={0},msg={1}", data.errno, data.errmsg);
                if (data.errno == 0.ToString())
                {
                    error = string.Empty;
                }
            }
            else
            {
                error = Singleton<ClientString>.singleton.GetClientString(31002);
                MyLog.LogError("drabevia login return null");
            }
            return error;
        }

        /// <summary>
        /// 花椒登陆
        /// </summary>
        /// <param name="mobile"></param>
        /// <param name="password"></param>
        public DrabeViaUser Login(string mobile,string password,ref string error, ref string errorCode, string captcha = "")
        {
            // The password is passed through the MD5 helper before the body is built, so the plain
            // text is not put into the request.
            DrabeViaReturnData data = HttpTool.RequestPostHttp<DrabeViaReturnData>(LoginUrl, GetLoginParam(mobile, StringUtil.GetMD5ByANSI(password), captcha));
            if (data != null)
            {
                error = data.errmsg;
                errorCode = data.errno;
                MyLog.Log("drabevia login errorid={0},msg={1}", data.errno, data.errmsg);
                if (data.errno == 0.ToString())
                {
                    error = string.Empty;
                    return data.data;
                }
            }
            else
            {
                error = Singleton<ClientString>.singleton.GetClientString(31002);
                MyLog.LogError("drabevia login return null");
            }
            return null;
        }

        public DrabeViaUser FastLogin(string token,string userid, ref string error, ref string errorCode)
        {
            MyLog.Log("drabevia FastLogin");
            // Unlike the other calls this is a GET through the cookie helper, with the configured
            // base url parsed into a Uri; a null or malformed url throws here, and
            // PlatDrabeVia.Login catches that.
            DrabeViaReturnData data = HttpTool.RequestGetByCookie<DrabeViaReturnData>(FastLoginUrl(userid,token), new Uri(Singleton<GameConfig>.singleton.config.drabeViaConfig.url), GetFastLoginParam(token));
            if (data != null)
            {
                error = data.errmsg;
                errorCode = data.errno;
                MyLog.Log("drabevia FastLogin errorid={0},msg={1}",data.errno, data.errmsg);
                if (data.errno == 0.ToString())
                {
                    error = string.Empty;
                    return data.data;
                }
            }
            else
            {
                error = Singleton<ClientString>.singleton.GetClientString(31002);
                MyLog.LogError("drabevia FastLogin return null");
            }
            return null;
        }
        /// <summary>
        /// 获取图形验证码
        /// </summary>
        /// <param name="mobile"></param>
        /// <returns></returns>
        public string GetCaptcha(string mobile)
        {
            // On errno "0" the captcha field of the reply's data object is returned; in every
            // other case the result is an empty string and the message only goes to the log.
            DrabeViaReturnData data = HttpTool.RequestPostHttp<DrabeViaReturnData>(GetImageCodeUrl, GetImageCodeParam(mobile));
            if (data!=null)
            {
                MyLog.Log("drabevia login errorid={0},msg={1}", data.errno, data.errmsg);
                if (data.errno == 0.ToString())
                {
                    return data.data.captcha;
                }
            }
            else {
                MyLog.LogError("drabevia login return null");
            }
            return string.Empty;
        }
        #endregion
        #region 工具方法
        private string GetExtendParam(string userid = "0", string token = "")
        {
            // rand and the current second from TimeMgr make each signed string differ from call to
            // call.
            string random = BaseRandom.Next().ToString();
            string time = TimeMgr.singleton.curTime.secondL.ToString();
            string platform = string.Empty;
            string network = "Wi-Fi";
            string version = "2.1.1";
            string netspeed = "0";
            string deviceid = SystemInfo.deviceUniqueIdentifier;
            // platform is fixed to "android" and network starts as "Wi-Fi", so a device with no
            // reachability still reports "Wi-Fi".
            platform = "android";
            if (Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork)
            {
                network = "Wi-Fi";
            }
            else if (Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork)
            {
                network = "mobile";
            }
            List<ParamKeyValue> param = new List<ParamKeyValue>();
            param.Add(new ParamKeyValue() { key = "userid", value = userid });
            param.Add(new ParamKeyValue() { key = "deviceid", value = deviceid });
            param.Add(new ParamKeyValue() { key = "platform", value = platform });
            param.Add(new ParamKeyValue() { key = "network", value = network });
            param.Add(new ParamKeyValue() { key = "version", value = version });
            param.Add(new ParamKeyValue() { key = "rand", value = random });
            param.Add(new ParamKeyValue() { key = "netspeed", value = netspeed });
            param.Add(new ParamKeyValue() { key = "time", value = time });
            // ParamKeyValue.CompareTo sorts keys ascending, giving deviceid, netspeed, network,
            // platform, rand, time, userid, version.
            param.Sort();
            string value = string.Empty;
            foreach (var item in param)
            {
                value = value + item.key+"=" + System.Uri.UnescapeDataString(WWW.EscapeURL(item.value));
            }
			DrabeViaConfig config = Singleton<GameConfig>.singleton.config.drabeViaConfig;
			// The configured token is appended last and the whole string hashed into guid; the
			// request token, appname and app never enter the hash.
			value += config.token;
            string guid = StringUtil.GetMD5ByANSI(value);
			return string.Format(URL_EXTEND, userid, deviceid, platform, network, version, random, netspeed, time, guid,token, config.appname, config.app);
        }

        /// <summary>
        /// 根据错误码判断是否需要验证码
        /// </summary>
        /// <param name="error"></param>
        /// <returns></returns>
        public bool IsNeedSmsLogin(string error)
        {
            // True only when error exactly equals one of the three listed errno strings; null or
            // any other code gives false.
            List<string> smsErrors = new System.Collections.Generic.List<string>
            {
                1142.ToString(),1143.ToString(),1147.ToString()
            };
            return smsErrors.Contains(error);
        }
        public bool ShowImageCode(string error)
        {
            // Exact string match against two errno values; a padded or differently formatted code
            // gives false.
            return 1122.ToString() == error || 1120.ToString() == error;
        }
        public void SaveLoginData(string token,string userid)
        {
            // loginParams is replaced, not merged, before LoginCallBack runs, so handlers see
            // account "drabevia@<userid>" (userid "42" gives "drabevia@42") and the new token.
            Singleton<Platform.PlatformMgr>.singleton.curSDK.loginParams = new Dictionary<string, string>();
            Singleton<Platform.PlatformMgr>.singleton.curSDK.loginParams["account"] = string.Format("drabevia@{0}",userid);
            Singleton<Platform.PlatformMgr>.singleton.curSDK.loginParams["token"] = token;

            // These entries feed GetLastToken on the next fast login; ClearLoginSaveData removes
            // them.
            PlayerPrefs.SetString(TOKEN_STR, token);
            PlayerPrefs.SetString(USERID_STR, userid);
            
            Singleton<UI.TipMgr>.singleton.ShowItem(Singleton<ClientString>.singleton.GetClientString(60013));
            Singleton<Platform.PlatformMgr>.singleton.curSDK.LoginCallBack();
        }
        public void ClearLoginSaveData()
        {
            PlayerPrefs.DeleteKey(USERID_STR);
            PlayerPrefs.DeleteKey(TOKEN_STR);
        }
        public bool GetLastToken(ref string token, ref string userid)
        {
            // If either key is missing, the ref arguments keep their incoming values and false is
            // returned.
            if (PlayerPrefs.HasKey(TOKEN_STR) && PlayerPrefs.HasKey(USERID_STR))
            {
                token = PlayerPrefs.GetString(TOKEN_STR);
                userid = PlayerPrefs.GetString(USERID_STR);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Mobile and SMS numbers live under separate key pairs, so saving one leaves the other
        /// untouched.
        /// </summary>
        public void SaveMobileNumber(string number, int id)
        {
            PlayerPrefs.SetString(MOBILE_NUMBER, number);
            PlayerPrefs.SetInt(MOBILE_NUMBER_AREA, id);
        }
        public string GetMobileNumber()
        {
            if (PlayerPrefs.HasKey(MOBILE_NUMBER))
            {
                return PlayerPrefs.GetString(MOBILE_NUMBER);
            }
            return string.Empty;
        }
        public int GetMobileArea()
        {
            if (PlayerPrefs.HasKey(MOBILE_NUMBER_AREA))
            {
                return PlayerPrefs.GetInt(MOBILE_NUMBER_AREA);
            }
            // 1 is the area id reported when none has been saved.
            return 1;
        }
        public void SaveSmsNumber(string number, int id)
        {
            PlayerPrefs.SetString(SMS_NUMBER, number);
            PlayerPrefs.SetInt(SMS_NUMBER_AREA, id);
        }
        public string GetSmsNumber()
        {
            if (PlayerPrefs.HasKey(SMS_NUMBER))
            {
                return PlayerPrefs.GetString(SMS_NUMBER);
            }
            return string.Empty;
        }
        public int GetSmsArea()
        {
            if (PlayerPrefs.HasKey(SMS_NUMBER_AREA))
            {
                return PlayerPrefs.GetInt(SMS_NUMBER_AREA);
            }
            return 1;
        }
        #endregion
    }
}
