/*
 * Handles the WeChat share call and launch links. ParseLaunch reads "r" and "p" digit parameters
 * from a launch URL's JSON into static room and key fields. JoinRoomByUrl later sends a join
 * request with them and clears them.
 */
using UnityEngine;
using System.Text.RegularExpressions;

namespace Game.Platform
{
    [System.Serializable]
    public class UrlInfo
    {
        public string url;
        public string sourceApplication;

        public static UrlInfo CreateFromJSON(string jsonString)
        {
            return JsonUtility.FromJson<UrlInfo> (jsonString);
        }
    }

    public static class WeChatShare
    {

        public static string room;
        public static string key;

        /// <summary>
        /// Forwards the share to the Android plugin and always returns false.
        /// </summary>
        public static bool WeChatShareCore(string url, string title, string desc, int scene,byte[] img,int imgLength)
        {
            PlatWeChatAndroid.WeChatShare (url, title, desc, scene,img,imgLength);
            return false;
        }

        public static void ParseLaunch(string json)
        {
            UrlInfo urlInfo = UrlInfo.CreateFromJSON (json);
            string patternRoom = @"(?:^|\?|&)r=(\d*)(?:&|$)";
            Match matchRoom = Regex.Match (urlInfo.url, patternRoom);
            if (matchRoom.Success) {
                Match mRoomIDMatch = Regex.Match (matchRoom.Value, @"\d*\d");
                room = mRoomIDMatch.Value;
            }
            string patternKey = @"(?:^|\?|&)p=(\d*)(?:&|$)";
            Match matchKey = Regex.Match (urlInfo.url, patternKey);
            if (matchKey.Success) {
                Match mKeyIDMatch = Regex.Match (matchKey.Value, @"\d*\d");
                key = mKeyIDMatch.Value;
            }
        }
        public static void JoinRoomByUrl()
        {
            if (!string.IsNullOrEmpty (room)) {
                if (string.IsNullOrEmpty (key)) {
                    key = string.Empty;
                }
                // A player under punishment gets the tips UI, and room and key are kept so a later
                // call can retry.
                bool isInPunish =  Player.Me.isInPunish();
                if (isInPunish)
                {
                    Singleton<Game.UI.UIMgr>.singleton.Open("TipoffTipsUI");
                }
                else
                {
                    // int.Parse throws OverflowException for a room number beyond int range. Room
                    // and key are cleared after sending, so the link joins only once.
                    Player.Me.SendR("JoinRoom", int.Parse (room), key);
                    room = null;
                    key = null;
                }
            }
        }

    }

}
