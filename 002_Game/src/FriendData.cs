/*
 * Pairs a friend's info record with that friend's unread-message summary.
 */
using UnityEngine;
using Game.Data;
using Game.Platform;

namespace Game
{
    public class FriendData
    {
        public FriendInfo info;
        public UnReadMsg msg;
    }
}
