// A stand-in for the game's game server, not the real one: the player's gift packs, gifts, lottery, FaceU and recharge (billing answers unpaid).
// It charges and gives by the tables (ServerTables); what is short of diamonds or not owned is refused.
using System;
using System.Collections.Generic;
using Game;
using Game.Data;

namespace GameServer
{
    public partial class PlayerSession
    {
        private static Random sDraw;

        private static TableBaseMgr tables { get { return TableBaseMgr.singleton; } }

        public Dictionary<int, int> GetReceiveGift()
        {
            return data.mReceiveGift;
        }

        // a new day's first login starts the day's series of packs again, for get_gift_pack_day_count days
        public void RollGiftPackDay()
        {
            GiftPackData pack = data.giftPack;
            if (pack.nextGiftPack < 0 && pack.getDayCount < tables.values.get_gift_pack_day_count
                && TimeBaseMgr.makeTimeInfoBySecond(pack.lastGetTime).Now.Date < TimeMgr.singleton.curTime.Now.Date)
            {
                pack.nextGiftPack = 0;
            }
        }

        public GiftPackData OpenGiftPacks()
        {
            RollGiftPackDay();
            GiftPackData pack = data.giftPack;
            GiftPacks_TableItem next = tables.giftpack_table.GetPacks(pack.nextGiftPack);
            if (next == null || TimeMgr.singleton.second - pack.lastGetTime < next.time)
            {
                return null;
            }
            Packs_TableItem items = tables.packs_table.GetItemByID(next.packid);
            if (items != null)
            {
                foreach (Packs_TableItem.Item item in items.items)
                {
                    GiveFromPack(item);
                }
            }
            if (pack.nextGiftPack == 0)
            {
                pack.getDayCount++;
            }
            pack.nextGiftPack = tables.giftpack_table.GetPacks(pack.nextGiftPack + 1) != null ? pack.nextGiftPack + 1 : -1;
            pack.lastGetTime = TimeMgr.singleton.second;
            client.Send("UpdatePlayerRmb", data.baseInfo.rmb);
            client.Send("RefreshGiftPack", pack);
            return pack;
        }

        // a pack's slot by GetGiftPackType: 1 gift, 2 FaceU, 3 item, 4 avatar (kept under its own type), 15 diamonds
        private void GiveFromPack(Packs_TableItem.Item item)
        {
            if (item.type == (int)GameItemType.Diamond)
            {
                data.baseInfo.rmb += item.number;
                return;
            }
            if (item.props < 0 || item.number <= 0)
            {
                return;
            }
            GameItemType type = (GameItemType)item.type;
            if (item.type == 4)
            {
                Avatar_TableItem avatar = tables._Avatar_Table.GetItemByID(item.props);
                if (avatar == null)
                {
                    return;
                }
                type = (GameItemType)avatar.type;
            }
            Add(Items(type), item.props, item.number);
        }

        private static void Add(Dictionary<int, int> items, int id, int number)
        {
            int num;
            items.TryGetValue(id, out num);
            items[id] = num + number;
        }

        // one from the owned stock, else bought for its price; false when neither
        private bool TakeOrPay(GameItemType type, int id, int price)
        {
            int num;
            if (Items(type).TryGetValue(id, out num) && num > 0)
            {
                Items(type)[id] = num - 1;
                return true;
            }
            if (data.baseInfo.rmb < price)
            {
                return false;
            }
            data.baseInfo.rmb -= price;
            client.Send("UpdatePlayerRmb", data.baseInfo.rmb);
            return true;
        }

        public bool GivePlayerGift(Guid ply_guid, int gift_id)
        {
            PlayerSession other = mHost.FindPlayer(ply_guid);
            Gift_TableItem gift = tables.gift_table.GetItemByID(gift_id);
            if (other == null || other == this || gift == null || !TakeOrPay(GameItemType.Gift, gift_id, gift.price))
            {
                return false;
            }
            Add(other.data.mReceiveGift, gift_id, 1);
            ShowInBattle("PlayerGiveGift", other, GameItemType.Gift, gift_id);
            return true;
        }

        public Dictionary<int, int> GetPlayerGift()
        {
            return Items(GameItemType.Gift);
        }

        public Dictionary<int, int> GetItemByType(int type)
        {
            return Items((GameItemType)type);
        }

        // free and VIP FaceU are everyone's (VIP ones while VIP); a times FaceU spends one a use
        public bool UseFaceU(int face_id)
        {
            FaceUConfig face = tables._FaceU_Config.GetItemByID(face_id);
            if (face == null)
            {
                return false;
            }
            if (face.vip)
            {
                return TimeMgr.singleton.second <= data.baseInfo.vip_ent_time;
            }
            int num;
            Items(GameItemType.MengYan).TryGetValue(face_id, out num);
            if (face.price == 0 || (num > 0 && face.type == (int)FaceUType.Forever))
            {
                return true;
            }
            if (num <= 0)
            {
                return false;
            }
            Items(GameItemType.MengYan)[face_id] = num - 1;
            return true;
        }

        public Dictionary<int, int> GetPlayerFaceU()
        {
            return Items(GameItemType.MengYan);
        }

        public bool GivePlayerFaceU(Guid ply_guid, int face_id)
        {
            PlayerSession other = mHost.FindPlayer(ply_guid);
            FaceUConfig face = tables._FaceU_Config.GetItemByID(face_id);
            if (other == null || other == this || face == null || face.is_give != 1 || !TakeOrPay(GameItemType.MengYan, face_id, face.price))
            {
                return false;
            }
            Add(other.Items(GameItemType.MengYan), face_id, 1);
            ShowInBattle("PlayerGiveGift", other, GameItemType.MengYan, face_id);
            return true;
        }

        // box 3 (copper) is free once free_draw_cd_time has passed since its last free draw; the
        // others cost the draw row's price. Each of the row's count prizes takes a rarity by the
        // row's rates (rate1 for rare 1 ...), then an avatar of that rarity by its weight; one
        // already owned turns into its red money.
        public List<DrawData> DrawBox(int draw_id)
        {
            Draw_TableItem draw = tables._Draw_Table.GetItemByID(draw_id);
            if (draw == null)
            {
                return null;
            }
            long now = TimeMgr.singleton.secondL;
            if (draw_id == (int)DrawBoxType.Copper && now - data.mLastFreeDrawTime >= tables.values.free_draw_cd_time)
            {
                data.mLastFreeDrawTime = now;
            }
            else if (data.baseInfo.rmb < draw.cost)
            {
                return null;
            }
            else
            {
                data.baseInfo.rmb -= draw.cost;
                client.Send("UpdatePlayerRmb", data.baseInfo.rmb);
            }
            if (sDraw == null)
            {
                sDraw = new Random(mHost.settings.Int("draw_seed"));
            }
            var list = new List<DrawData>();
            for (int i = 0; i < draw.count; i++)
            {
                Avatar_TableItem prize = DrawPrize(draw);
                if (prize == null)
                {
                    continue;
                }
                var got = new DrawData { m_type = prize.type, m_id = prize.id, m_num = 1 };
                Dictionary<int, int> owned = Items((GameItemType)prize.type);
                got.m_is_new = !owned.ContainsKey(prize.id);
                if (got.m_is_new)
                {
                    owned[prize.id] = 1;
                }
                else
                {
                    got.m_red_money = prize.red_money;
                    data.red_money += prize.red_money;
                }
                list.Add(got);
            }
            client.Send("UpdatePlayerRedMoney", data.red_money);
            return list;
        }

        private static Avatar_TableItem DrawPrize(Draw_TableItem draw)
        {
            int rare = Pick(draw.rate_list.Length, i => draw.rate_list[i]) + 1;
            int all_right;
            List<Avatar_TableItem> items = tables._Avatar_Table.GetItemList(rare, out all_right);
            int at = Pick(items.Count, i => items[i].weight);
            return at < 0 ? null : items[at];
        }

        // an index chosen by weight with the seeded random; -1 when no weight is positive
        private static int Pick(int count, Func<int, int> weight)
        {
            int all = 0;
            for (int i = 0; i < count; i++)
            {
                all += Math.Max(0, weight(i));
            }
            if (all <= 0)
            {
                return -1;
            }
            int roll = sDraw.Next(all);
            for (int i = 0; i < count; i++)
            {
                roll -= Math.Max(0, weight(i));
                if (roll < 0)
                {
                    return i;
                }
            }
            return -1;
        }

        // a Forever FaceU is bought once; free and VIP ones are not sold
        public BuyMengyanRes ByFaceUItem(int item_id)
        {
            var res = new BuyMengyanRes { res = ByItemRetResult.RetResult_Success, mengyanDic = Items(GameItemType.MengYan) };
            FaceUConfig face = tables._FaceU_Config.GetItemByID(item_id);
            int num;
            res.mengyanDic.TryGetValue(item_id, out num);
            if (face == null || face.price <= 0 || face.vip)
            {
                res.res = ByItemRetResult.RetResult_NotHaveItem;
            }
            else if (face.type == (int)FaceUType.Forever && num > 0)
            {
                res.res = ByItemRetResult.RetResult_AlreadyHave;
            }
            else if (data.baseInfo.rmb < face.price)
            {
                res.res = ByItemRetResult.RetResult_MoneyNotEnough;
            }
            else
            {
                data.baseInfo.rmb -= face.price;
                res.mengyanDic[item_id] = num + 1;
                client.Send("UpdatePlayerRmb", data.baseInfo.rmb);
            }
            res.rmb = data.baseInfo.rmb;
            return res;
        }

        // billing answers unpaid: nothing arrives, and the client keeps its order for the next login
        public void BuyRecharge(Guid sendGuid, int platid, string orderRecepit, int productid, Guid guid)
        {
            client.Send("BuyResult", false, data.baseInfo.rmb, productid, 0, string.Empty);
        }
    }
}
