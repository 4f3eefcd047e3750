/*
 * Serializable set of WeiXin user profile strings, including openid, unionid, nickname, sex code,
 * language and location fields. Some platforms do not fill every field.
 */
using System;
using System.Security;

namespace Game
{
    /// <summary>
    /// 不一定所有平台都可以获取到这些信息
    /// </summary>
    [Serializable]
    public class PlatWeiXinUserInfo
    {
        public string openid;
        public string nickname;
        public string sex; //1male2female
        public string language;
        public string city;
        public string province;
        public string country;
        public string headimgurl;
        public string unionid;
    }
}
