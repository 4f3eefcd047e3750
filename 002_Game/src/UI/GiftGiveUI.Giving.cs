namespace Game.UI
{
    /// <summary>
    /// The giving half of GiftGiveUI: a click on a gift or FaceU gives one to the shown player.
    /// One the player owns is given from his stock; otherwise it is bought with rmb, and when the
    /// rmb is short a message box offers the recharge window instead.
    /// </summary>
    public partial class GiftGiveUI
    {
        private const int MSGBOX_RMB_SHORT = 48;

        private void OnGiftClick(int id)
        {
            UnselectItems();
            Gift_TableItem gift = TableMgr.singleton.gift_table.GetItemByID(id);
            if (gift == null || IsSelf())
            {
                return;
            }
            if (!Owns(id) && Player.Me.baseInfo.rmb < gift.price)
            {
                if (giftRechargeHandle == null)
                {
                    giftRechargeHandle = OnGiftRechargeBox;
                }
                OpenRechargeBox(giftRechargeHandle);
                return;
            }
            Player.Me.SendR("GivePlayerGift", ply_info.guid, id).OnResult = delegate (object obj)
            {
                if (!(obj is bool) || !(bool)obj)
                {
                    return;
                }
                TakeOne(id);
                Singleton<UIMgr>.singleton.BoradCast("UpdatePlayerGift", id);
            };
        }

        private void OnFaceClick(int id)
        {
            UnselectItems();
            FaceUConfig face = TableMgr.singleton._FaceU_Config.GetItemByID(id);
            if (face == null || IsSelf())
            {
                return;
            }
            if (!Owns(id) && Player.Me.baseInfo.rmb < face.price)
            {
                if (faceRechargeHandle == null)
                {
                    faceRechargeHandle = OnFaceRechargeBox;
                }
                OpenRechargeBox(faceRechargeHandle);
                return;
            }
            Player.Me.SendR("GivePlayerFaceU", ply_info.guid, id).OnResult = delegate (object obj)
            {
                if (!(obj is bool) || !(bool)obj)
                {
                    return;
                }
                TakeOne(id);
            };
        }

        /// <summary>
        /// Nobody gives to himself: a tip says so.
        /// </summary>
        private bool IsSelf()
        {
            if (ply_info.guid != Player.Me.baseInfo.guid)
            {
                return false;
            }
            Singleton<TipMgr>.singleton.ShowItem(Singleton<ClientString>.singleton.GetClientString(60014));
            return true;
        }

        private bool Owns(int id)
        {
            int ownedCount;
            return mGifts != null && mGifts.TryGetValue(id, out ownedCount) && ownedCount > 0;
        }

        private static void OpenRechargeBox(MessgeBoxRequest.MessageBoxHandle handle)
        {
            MessgeBoxRequest req = new MessgeBoxRequest(MSGBOX_RMB_SHORT, true);
            req.MessageBoxEvent += handle;
            Singleton<MessageBoxMgr>.singleton.Open(req);
        }

        /// <summary>
        /// After a give from stock the count shown drops by one; a bought one leaves it as it is.
        /// </summary>
        private void TakeOne(int id)
        {
            int ownedCount;
            if (mGifts == null || !mGifts.TryGetValue(id, out ownedCount) || ownedCount <= 0)
            {
                return;
            }
            mGifts[id] = ownedCount - 1;
            GiftItem item;
            if (mGiftItemDic.TryGetValue(id, out item) && item)
            {
                item.SetNumber(ownedCount - 1);
            }
        }
    }
}
