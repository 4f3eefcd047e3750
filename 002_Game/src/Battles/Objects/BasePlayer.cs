/*
 * A player seat in a battle: the server's PlayerBattleAsyncData (seat, role, video ids) and the
 * video stream number last pulled for it. PlayerObj is the local player, SimplePlayer any other.
 */
using System;
using Game.Battles.Datas;

namespace Game.Battles.Objects
{
    public abstract class BasePlayer : Character
    {
        PlayerBattleAsyncData mData;

        public PlayerBattleAsyncData data { get { return mData; } }

        public Guid guid { get { return mData.info.guid; } }

        /// <summary>
        /// The video_sn whose audio is being pulled, kept to stop that stream when the player
        /// joins the room again under a new sn.
        /// </summary>
        public string old_video_sn = string.Empty;

        public abstract bool isMainPlayer { get; }

        public override bool Create(ObjectBattleAsyncData param)
        {
            mData = param as PlayerBattleAsyncData;
            if (mData == null || mData.info == null)
                return false;
            return base.Create(param);
        }
    }
}
