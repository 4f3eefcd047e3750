// A stand-in for the game's game server, not the real one: the player's gift packs, gifts, lottery, FaceU and recharge (billing answers unpaid).
using System;
using System.Collections.Generic;
using Game;
using Game.Data;

namespace GameServer
{
    public partial class PlayerSession
    {
        public Dictionary<int, int> GetReceiveGift()
        {
            return data.mReceiveGift;
        }

        public GiftPackData OpenGiftPacks()
        {
            return data.giftPack;
        }

        public bool GivePlayerGift(Guid ply_guid, int gift_id)
        {
            return false;
        }

        public Dictionary<int, int> GetPlayerGift()
        {
            return Items(GameItemType.Gift);
        }

        public Dictionary<int, int> GetItemByType(int type)
        {
            return Items((GameItemType)type);
        }

        public bool UseFaceU(int face_id)
        {
            return false;
        }

        public Dictionary<int, int> GetPlayerFaceU()
        {
            return Items(GameItemType.MengYan);
        }

        public bool GivePlayerFaceU(Guid ply_guid, int face_id)
        {
            return false;
        }

        public List<DrawData> DrawBox(int draw_id)
        {
            return new List<DrawData>();
        }

        public BuyMengyanRes ByFaceUItem(int item_id)
        {
            return new BuyMengyanRes { res = ByItemRetResult.RetResult_MoneyNotEnough, mengyanDic = Items(GameItemType.MengYan), rmb = data.baseInfo.rmb };
        }

        public void BuyRecharge(Guid sendGuid, int platid, string orderRecepit, int productid, Guid guid)
        {
            client.Send("BuyResult", false, data.baseInfo.rmb, productid, 0, string.Empty);
        }
    }
}
