using System;

namespace Game
{
    public class ParamKeyValue:IComparable
    {
        public string key { get; set; }
        public string value { get; set; }
        public int CompareTo(object obj)
        {
            ParamKeyValue paramKeyValue = obj as ParamKeyValue;
            if (paramKeyValue == null)
            {
                return 0;
            }
            int compare = paramKeyValue.key.CompareTo(key);
            if (compare > 0)
            {
                return -1;
            }
            else if (compare == 0)
            {
                return 0;
            }
            else
            {
                return 1;
            }
        }
    }
    [System.Serializable]
    public class DrabeViaReturnData
    {
        //0–成功
        //1–验证码错误
        public string errno;
        /// <summary>
        /// 错误触发的信息
        /// </summary>
        public string errmsg;
        /// <summary>
        /// 处理完成后花费的时间
        /// </summary>
        public string consume;
        /// <summary>
        /// 针对data的md5
        /// </summary>
        public string md5;
        /// <summary>
        /// 返回数据
        /// </summary>
        public DrabeViaUser data;
        /// <summary>
        /// 服务器时间戳，秒
        /// </summary>
        public string time;
    }
    [System.Serializable]
    public class DrabeViaUser
    {
        /// <summary>
        /// 花椒uid
        /// </summary>
        public string uid;
        /// <summary>
        /// 花椒token
        /// </summary>
        public string token;
        /// <summary>
        /// 昵称
        /// </summary>
        public string nickname;
        /// <summary>
        /// 头像80*80
        /// </summary>
        public string avatar;
        /// <summary>
        /// 头像360*360
        /// </summary>
        public string avatar_l;
        /// <summary>
        /// 头像原图
        /// </summary>
        public string avatar_o;
        /// <summary>
        /// 签名
        /// </summary>
        public string signature;
        /// <summary>
        /// 性别
        /// </summary>
        public string gender;
        /// <summary>
        /// 星座
        /// </summary>
        public string astro;
        /// <summary>
        /// 位置
        /// </summary>
        public string location;
        /// <summary>
        /// 发布过直播总数
        /// </summary>
        public string lives;
        /// <summary>
        /// 观看过直播总数
        /// </summary>
        public string watches;
        /// <summary>
        /// 被围观次数
        /// </summary>
        public string praises;
        /// <summary>
        /// 关注总数
        /// </summary>
        public string followings;
        /// <summary>
        /// 粉丝总数
        /// </summary>
        public string followers;
        /// <summary>
        /// 是否认证0–预留字段
        /// </summary>
        public string verified;
        /// <summary>
        /// 认证信息
        /// </summary>
        public string verifiedinfo;
        /// <summary>
        /// 图形验证码
        /// </summary>
        public string captcha;
    }
}
