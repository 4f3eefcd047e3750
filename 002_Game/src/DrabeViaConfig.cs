/*
 * Addresses and signing values of the DrabeVia phone-login service, part of the client config.
 * DrabeViaTool builds its request URLs from them and appends token to the signed query.
 */
using System;

namespace Game
{
    [Serializable]
    public class DrabeViaConfig
    {
        public string url = string.Empty;
        public string smsLogin = string.Empty;
        public string getMobiCodeUrl = string.Empty;
        public string loginUrl = string.Empty;
        public string getCaptchaUrl = string.Empty;
        public string fastLoginUrl = string.Empty;
        public string token = string.Empty;
        public string appname = string.Empty;
        public string app = string.Empty;
    }
}
