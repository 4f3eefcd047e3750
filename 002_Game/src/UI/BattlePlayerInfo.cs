/*
 * Pairs a battle player object with its seat icon, police flag and room-entry time. The read-only
 * properties all read through player.data, so they reflect the player's current data and throw
 * NullReferenceException when player is null.
 */
using Game.Battles.Datas;
using Game.Battles.Objects;
using Game.Data;

namespace Game.UI
{
    public class BattlePlayerInfo
    {
        public Game.Battles.Objects.BasePlayer player;
        public BattlePlayerIcon icon;
        public bool police;
        public double enterRoomTime;
        public PlayerInfo info
        {
            get
            {
                return data.info;
            }
        }
        public PlayerBattleAsyncData data
        {
            get
            {
                return player.data;
            }
        }
        public int pos
        {
            get
            {
                return data.pos;
            }
        }
        public int ply_id
        {
            get
            {
                return data.ply_id;
            }
        }
        public bool dead
        {
            get
            {
                return data.dead;
            }
        }
    }
}
