/*
 * Shared constants for tolerances, intervals and timeouts, plus float comparison helpers that
 * allow a tolerance.
 */
using System;


namespace Game
{
    public static class GlobalNumber
    {
        public const float kEpsilonWithDistance = 0.005f;
        public const float kEpsilonWithVelocity = 0.001f;
        public const float kEpsilon = 0.00001f;
        public const float AsyncTrackedIntervalTime = 0.25f;
        public const float findEnemyInterval = 0.5f;        // 查找指定目标的间隔时间
        public const float fixUpdateElapsed = 0.02f;     // 逻辑运算的步长, 以秒为单位, 与运动轨迹无关
        public const float fixMaxUpdateTimeInOnce = 2.0f;
        public const float Ping_Time_Out = 10f;
        public const int first_user_id = 11111; // 测试服务器使用
        public const int active_timeout_cycle_time_scale = 3; // 客户端活着的状态超时的周期性时间倍数
        public const int IOS_PLAT_ID = 100;
        public const int client_event_time_out = 1800; // 客户端事件超时时间

        /// <summary>
        /// True when the difference is strictly below 0.00001, e.g. 1.0 and 1.000005 compare equal.
        /// </summary>
        public static bool Equals(float f1, float f2)
        {
            return Math.Abs(f1 - f2) < kEpsilon;
        }

        /// <summary>
        /// The comparison is strict, so an epsilon of 0 never matches.
        /// </summary>
        public static bool Equals(float f1, float f2, float _kEpsilon)
        {
            return Math.Abs(f1 - f2) < _kEpsilon;
        }

        //距离上比较特殊 所以单独处理
        public static bool DistanceEquals(float f1, float f2)
        {
            // Uses the looser 0.005 tolerance: 2.000 and 2.004 count as equal, but 2.000 and 2.006
            // do not.
            return Math.Abs(f1 - f2) < kEpsilonWithDistance;
        }
    }
}
