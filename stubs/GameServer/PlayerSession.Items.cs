// A stand-in for the game's game server, not the real one: the player's items used and given in a battle, and a seat's card.
// An item or expression is taken from the player's stock, else paid for by its table price; what he gives in a
// battle is shown to the round's seats (BattleRound.Items.cs).
using System;
using System.Collections.Generic;
using Game;
using Game.Data;

namespace GameServer
{
    public partial class PlayerSession
    {
        // an expression (type Face) flies from the player's seat to that guid's seat in his round
        public int GiveItemC2S(Guid ply_guid, int type, int gift_id)
        {
            Avatar_TableItem face = tables._Avatar_Table.GetItemByID(gift_id);
            BattleRound round = Round();
            if (type != (int)GameItemType.Face || face == null || face.type != type)
            {
                return (int)ByItemRetResult.RetResult_NotHaveItem;
            }
            if (round == null || !round.Seated(this, ply_guid) || ply_guid == guid)
            {
                return (int)ByItemRetResult.RetResult_Error;
            }
            if (!TakeOrPay(GameItemType.Face, gift_id, face.price))
            {
                return (int)ByItemRetResult.RetResult_MoneyNotEnough;
            }
            round.Give("GiveItemBattleScene", this, ply_guid, GameItemType.Face, gift_id);
            return (int)ByItemRetResult.RetResult_Success;
        }

        // the battle items (1 shows the last vote, 2 adds talk time): one from the stock, else bought
        public bool CostItem(int item_id)
        {
            Item_TableItem item = tables.item_table.GetItemByID(item_id);
            if (item == null || !TakeOrPay(GameItemType.Item, item_id, item.price))
            {
                return false;
            }
            int num;
            if (Items(GameItemType.Item).TryGetValue(item_id, out num) && num <= 0)
            {
                Items(GameItemType.Item).Remove(item_id);
            }
            return true;
        }

        public Dictionary<int, int> GetPlayerItem()
        {
            return Items(GameItemType.Item);
        }

        // a player's card, or a bot's from the seat it has in the asker's round
        public void GetBattlePlayerInfo(Guid plyid)
        {
            PlayerSession other = mHost.FindPlayer(plyid);
            BattleRound round = Round();
            ChatPlayerInfo card = other != null ? other.ChatInfo() : round != null ? round.BotCard(plyid) : null;
            if (card != null)
            {
                client.Send("SendBattlePlayerInfo", card);
            }
        }

        // what the player gives in a battle is shown there too
        private void ShowInBattle(string funName, PlayerSession other, GameItemType type, int id)
        {
            BattleRound round = Round();
            if (round != null)
            {
                round.Give(funName, this, other.guid, type, id);
            }
        }

        private BattleRound Round()
        {
            Room room = mHost.rooms.RoomOf(this);
            return room != null ? room.round : null;
        }
    }
}
