/*
 * Daily gift-pack panel. RefreshButton enables the claim button only if the player's day count is
 * not used up and the cooldown of the next pack has passed. LoadItem shows the contents of the
 * next pack, or of the first pack when none is pending. OnClickGet checks the same limits again,
 * asks the server to open the pack, and stores the returned pack state. It closes the panel and
 * shows a tip for each named reward.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Game.Data;
using PublicSys;

namespace Game.UI
{
    //签到领礼券
    public class GiftUI : View
    {
        [SerializeField]
        private Transform rootTrans;

        [SerializeField]
        private Button btnGet;
        [SerializeField]
        private DisableImage getImage = null;

        protected override void CreateImp(object val)
        {
            base.CreateImp(val);
            Init();
        }

        #region  右上角领取礼包按钮相关操作
        /// <summary>
        /// Keeps the button's interactable state and the grey image in step.
        /// </summary>
        private void SetBtnEnable(bool show)
        {
            btnGet.interactable = show;
            getImage.SetGray(!show);
        }
        
       
        #endregion

        private void Init()
        {
            //将要显示的礼包是否已经点击按钮 SetActive(true)
            RefreshButton();
               
            //礼包内容刷新
            LoadItem();
        }

        private void RefreshButton()
        {
            // Starts disabled, so any early return below leaves the button off.
            SetBtnEnable(false);
               
            // Claims are exhausted when the day count is above the configured limit, or equal to
            // it with no next pack pending (a negative id).
            if (Player.Me.data.giftPack.getDayCount > TableMgr.singleton.values.get_gift_pack_day_count ||
                (Player.Me.data.giftPack.getDayCount == TableMgr.singleton.values.get_gift_pack_day_count && Player.Me.data.giftPack.nextGiftPack < 0))
            { return; }

            if (TableMgr.singleton.giftpack_table.data_arr.Length == 0)
            {
                MyLog.LogError("TableMgr.singleton.giftpack_table.data_arr.Length == 0");
                return;
            }

            int _id = Player.Me.data.giftPack.nextGiftPack;
            
            GiftPacks_TableItem _data = TableMgr.singleton.giftpack_table.GetPacks(_id);
            if (_data == null)
            {
                return;
            }

            //是否能打开下一个礼包
            int _offset = TimeMgr.singleton.second - Player.Me.data.giftPack.lastGetTime;
            // The cooldown is counted in seconds since the last claim. Example: last claim at
            // 1000, now 1400, pack time 300 gives an offset of 400, which is above 300, so the
            // button is enabled.
            if (_offset > _data.time)
            {
                SetBtnEnable(true);
            }
        }

        private void LoadItem()
        {
            int _id = Player.Me.data.giftPack.nextGiftPack;
            if (_id < 0)
            {
                // A negative next-pack id falls back to the first pack in the table, so the panel
                // still has contents to show.
                _id = TableMgr.singleton.giftpack_table.data_arr[0].id;
            }
          
            GiftPacks_TableItem _data = TableMgr.singleton.giftpack_table.GetPacks(_id);
            if (_data == null)
            {
                MyLog.LogError("GiftUI GetPacks not fount id={0}", _id);
                return;
            }

            Packs_TableItem _packs = TableMgr.singleton.packs_table.GetItemByID(_data.packid);
            if (_packs == null)
            {
                MyLog.LogError("GiftUI packs_table not fount id={0}", _data.packid);
                return;
            }

            for (int i = 0; i < _packs.items.Length; i++)
            {
                // Rows with a negative props id are skipped, except diamonds, which use no props
                // id.
                if (_packs.items[i].type != (int)GetGiftPackType.DIAMOND && _packs.items[i].props < 0)
                {
                    continue;
                }

                GameObject gameObj = resources.AddGameInstanceAsSubObject("UI/Main/giftgiveitem", rootTrans);
                if (gameObj == null)
                {
                    continue;
                }

                GiftgiveitemUI item = gameObj.GetComponent<GiftgiveitemUI>();
                if (item == null)
                {
                    continue;
                }

                switch(_packs.items[i].type)
                {
                    case (int)GetGiftPackType.PROP:
                        Gift_TableItem gift = TableMgr.singleton.gift_table.GetItemByID(_packs.items[i].props);
                        if (gift == null)
                        {
                            gameObj.SetActive(false);
                            // This continue applies to the for loop, not the switch. A row whose
                            // lookup fails keeps its hidden instance and moves on to the next
                            // item.
                            continue;
                        }

                        item.SetGiftUIData(_packs.items[i].number, gift.path);
                        break;

                    case (int)GetGiftPackType.FACE:
                        FaceUConfig faceUConfig = TableMgr.singleton._FaceU_Config.GetItemByID(_packs.items[i].props);
                        if (faceUConfig == null)
                        {
                            gameObj.SetActive(false);
                            continue;
                        }

                        item.SetGiftUIData(_packs.items[i].number, faceUConfig.icon);
                        break;

                    case (int)GetGiftPackType.ITEM:
                        Item_TableItem item_table = TableMgr.singleton.item_table.GetItemByID(_packs.items[i].props);
                        if (item_table == null)
                        {
                            gameObj.SetActive(false);
                            continue;
                        }
                       
                        item.SetGiftUIData(_packs.items[i].number, item_table.path);
                        break;

                    case (int)GetGiftPackType.AVATAR:
                        Avatar_TableItem avatar_table = TableMgr.singleton._Avatar_Table.GetItemByID(_packs.items[i].props);
                        if (avatar_table == null)
                        {
                            gameObj.SetActive(false);
                            continue;
                        }

                        item.SetGiftUIData(_packs.items[i].number, avatar_table.icon);
                        break;

                    case (int)GetGiftPackType.DIAMOND:
                        // Diamonds have no table row and use a fixed image path.
                        item.SetGiftUIData(_packs.items[i].number, "Image/Gold/diamond");
                        break;

                    // Unknown types keep the instance with the prefab's default content.
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Returns the display name for a reward row. Gifts, faces and avatars read their name
        /// tables, while items and diamonds use fixed client strings. A missing row gives an empty
        /// string, which OnClickGet uses to skip the tip.
        /// </summary>
        private string GetName(Packs_TableItem.Item data)
        {
            switch (data.type)
            {
            case (int)GetGiftPackType.PROP:
                Gift_s_TableItem gift = TableMgr.singleton.gift_s_table.GetItemByID(data.props);
                if (gift == null)
                {
                        return string.Empty;
                }
                    return gift.name;
                 

            case (int)GetGiftPackType.FACE:
                FaceU_s_TableItem face = TableMgr.singleton._FaceU_s.GetItemByID(data.props);
                if (face == null)
                {
                    return string.Empty;
                }
                    return face.name;

            case (int)GetGiftPackType.ITEM:
                    return Singleton<ClientString>.singleton.GetClientString(60108);
                   

            case (int)GetGiftPackType.AVATAR:
                Avatar_s_TableItem avatar = TableMgr.singleton._Avatar_s_Table.GetItemByID(data.props);
                if (avatar == null)
                {
                    return string.Empty;
                }
                    return avatar.name;
                    

            case (int)GetGiftPackType.DIAMOND:
                    return Singleton<ClientString>.singleton.GetClientString(60109);
                    
                default:
                    return string.Empty;
            }
        }

        //领礼包
        public void OnClickGet()
        {
            // Disabled first so the claim cannot be sent twice. It is not re-enabled on any of the
            // early returns below.
            SetBtnEnable(false);

            // Same exhaustion rule as RefreshButton. Here the panel also closes.
            if (Player.Me.data.giftPack.getDayCount > TableMgr.singleton.values.get_gift_pack_day_count ||
                 (Player.Me.data.giftPack.getDayCount == TableMgr.singleton.values.get_gift_pack_day_count && Player.Me.data.giftPack.nextGiftPack < 0))
            {
                Close();
                MyLog.LogError("Player.Me.data.giftPack.getDayCount={0}", Player.Me.data.giftPack.getDayCount);
                return;
            }
            int packid = Player.Me.data.giftPack.nextGiftPack;
            GiftPacks_TableItem giftPacks = TableMgr.singleton.giftpack_table.GetPacks(packid);
            if (giftPacks == null)
            {
                MyLog.LogError("GiftUI GetPacks not fount id={0}", packid);
                return;
            }

            int _offset = TimeMgr.singleton.second - Player.Me.data.giftPack.lastGetTime;
            // Rejects only when the elapsed time is below the pack's cooldown.
            if (_offset < giftPacks.time)
            {
                return;
            }

            Player.Me.SendR("OpenGiftPacks").OnResult = delegate (object ret)
            {
                // A null or wrongly typed reply leaves the local pack state unchanged and the
                // panel open.
                GiftPackData _data = ret as GiftPackData;
                if (_data == null)
                {
                    MyLog.LogError( "OpenGiftPacks return null" );
                    return;
                }

                // The server's pack state replaces the local one, which moves the day count, next
                // pack and last claim time forward.
                Player.Me.data.giftPack = _data;
                Close();
                //显示物品
                Packs_TableItem _items = TableMgr.singleton.packs_table.GetItemByID(giftPacks.packid);
                if (_items == null)
                {
                    MyLog.LogError("GiftUI packs_table not fount id={0}", packid);
                    return;
                }
                for (int i = 0; i < _items.items.Length; i++)
                {
                    string _itemName = GetName(_items.items[i]);
                    if (!string.IsNullOrEmpty(_itemName))
                    {
                        Singleton<TipMgr>.singleton.ShowItem(Singleton<ClientString>.singleton.GetClientString(50077, _itemName, _items.items[i].number));
                    }
                }
            };

           
        }
    }
}
