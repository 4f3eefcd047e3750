/*
 * Decides whether to show the beginner guide UI for a room type. For each of five room types, the
 * first call records a key with GuideModel and returns true, and later calls find the key and
 * return false. Any other room type sets no key and returns false. The UI opens asynchronously
 * when the key was newly set or ForceOpen is true, and m_roomType keeps the last type asked for in
 * either case.
 */
using UnityEngine;
using Game;

namespace Game.UI
{
    public class xinshouyindaoModel : CSingleton<xinshouyindaoModel>
    {
        public ERoomType m_roomType;

        public xinshouyindaoModel()
        {
        }

        public bool Open(ERoomType roomType, bool ForceOpen= false)
        {
            bool open = false;
            m_roomType = roomType;
            if (roomType == ERoomType.SixXinshou)
            {
                // Each key string equals the name of its enum member, so each room type is
                // remembered separately.
                if (CSingleton<GuideModel>.Instance.IsExit("SixXinshou") == true)
                    open = false;
                else
                {
                    CSingleton<GuideModel>.Instance.SetKey("SixXinshou");
                    open = true;
                }
            }
            else if (roomType == ERoomType.NineHuanle)
            {
                if (CSingleton<GuideModel>.Instance.IsExit("NineHuanle") == true)
                    open = false;
                else
                {
                    CSingleton<GuideModel>.Instance.SetKey("NineHuanle");
                    open = true;
                }
            }
            else if (roomType == ERoomType.NineZhuanye)
            {
                if (CSingleton<GuideModel>.Instance.IsExit("NineZhuanye") == true)
                    open = false;
                else
                {
                    CSingleton<GuideModel>.Instance.SetKey("NineZhuanye");
                    open = true;
                }
            }
            else if (roomType == ERoomType.TwelveHuanle)
            {
                if (CSingleton<GuideModel>.Instance.IsExit("TwelveHuanle") == true)
                    open = false;
                else
                {
                    CSingleton<GuideModel>.Instance.SetKey("TwelveHuanle");
                    open = true;
                }
            }
            else if (roomType == ERoomType.TwelveZhuanye)
            {
                if (CSingleton<GuideModel>.Instance.IsExit("TwelveZhuanye") == true)
                    open = false;
                else
                {
                    CSingleton<GuideModel>.Instance.SetKey("TwelveZhuanye");
                    open = true;
                }
            }

            // ForceOpen only opens the UI; the return value still reports whether this was the
            // first time for this room type.
            if(ForceOpen || open)
            {
                Singleton<UIMgr>.singleton.OpenAsync("xinshouyindaoUI");
            }

            return open;
        }

    }
}
