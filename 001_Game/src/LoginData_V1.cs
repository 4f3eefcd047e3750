/*
 * Serializable record holding public_ip and port, account and message text fields, nickname and
 * headimgurl, and a nested DownLoadData.
 */
using System;
using System.Security;

namespace Game
{
    [Serializable]
    public class LoginData_V1
    {
        public string public_ip;
        public int port;
        public string account;
        public string check;
        public string msg;
        public string nickname;
        public string headimgurl;

        public DownLoadData downloadData;
    }
}
