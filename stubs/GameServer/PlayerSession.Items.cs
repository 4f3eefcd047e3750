// A stand-in for the game's game server, not the real one: the player's items used and given in a battle, and a seat's card.
using System;
using System.Collections.Generic;
using Game;
using Game.Data;

namespace GameServer
{
    public partial class PlayerSession
    {
        public int GiveItemC2S(Guid ply_guid, int type, int gift_id)
        {
            return (int)ByItemRetResult.RetResult_NotOwned;
        }

        public bool CostItem(int item_id)
        {
            return false;
        }

        public Dictionary<int, int> GetPlayerItem()
        {
            return Items(GameItemType.Item);
        }

        public void GetBattlePlayerInfo(Guid plyid)
        {
            PlayerSession other = mHost.FindPlayer(plyid);
            if (other != null)
            {
                client.Send("SendBattlePlayerInfo", other.ChatInfo());
            }
        }
    }
}
