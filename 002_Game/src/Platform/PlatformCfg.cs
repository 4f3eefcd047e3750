/*
 * Platform constants and a notification interface. Chat and video share the same error sentinel,
 * video also holds default sizes, and INotifiSDK lets a caller add an alert body with a fire date,
 * getting a bool back, or clear.
 */
using System;

namespace Game.Platform
{
    public static class ChatCfg
    {
        public const int defualtError = -1000111;
    }

    public interface INotifiSDK
    {
        bool Add(string alterBody, DateTime fireDate);
        void Clear();
    }

    public static class VideoCfg
    {
        public const int defaultWidth = 360;
        public const int defaultHeight = 640;
        public const int defaultLocalWidth = 640;
        public const int defaultLocalHeight = 640;
        public const int defualtError = -1000111;
    }
}
