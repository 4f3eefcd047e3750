/*
 * Keeps per-player one-time flags in PlayerPrefs. Each key string is suffixed with Player.Me.guid
 * and stored as 1 once set, so one device tracks guide and first-login state separately for each
 * account. IsFirstLogin also mirrors its result into the isFirstLogin field.
 */
using UnityEngine;

namespace Game.UI
{
    public class GuideModel : global::CSingleton<GuideModel>
    {
        public const string FirstLogin = "FirstLogin";
        public const string SixXinshou = "SixXinshou";
        public const string NineHuanle = "NineHuanle";
        public const string NineZhuanye = "NineZhuanye";
        public const string TwelveHuanle = "TwelveHuanle";
        public const string TwelveZhuanye = "TwelveZhuanye";
        public const string OpenXinshou = "OpenXinshou";
        public const string SettingChengjiu = "SettingChengjiu";
        public const string FirstBattle = "FirstBattle";
        public int isFirstLogin;
        public int isOpenGuide;
        public int Start;

        public bool IsFirstLogin()
        {
            // A key never written reads as 0, so a new player gets false until SetLogin runs.
            if (PlayerPrefs.GetInt(FirstLogin+Player.Me.guid) == 1)
            {
                isFirstLogin = 1;
                return true;
            }
            else
            {
                isFirstLogin = 0;
                return false;
            }
        }

        public void SetLogin()
        {
            PlayerPrefs.SetInt(FirstLogin + Player.Me.guid, 1);
        }

        /// <summary>
        /// Same check as IsFirstLogin for any key: IsExit(GuideModel.OpenXinshou) returns true
        /// after SetKey(GuideModel.OpenXinshou) for the same player.
        /// </summary>
        public bool IsExit(string key)
        {
            if(PlayerPrefs.GetInt(key + Player.Me.guid) == 1){
                return true;
            }else{
                return false;
            }
        }

        public void SetKey(string key)
        {
            PlayerPrefs.SetInt(key + Player.Me.guid, 1);
        }
    }
}
