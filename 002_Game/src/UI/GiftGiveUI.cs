/*
 * Gift-giving panel with two tabs, gifts and face items. Each tab asks the server for the player's
 * owned counts. When the reply arrives, the tab clears the paged container and builds one GiftItem
 * per table row, six per page. CreateImp must create the paged container before any tab is shown,
 * because every later step uses PageRoot. The panel also shows the player's rmb balance and
 * updates it on the UpdatePlayerRmb event.
 */
using System.Collections.Generic;
using Game.Battles.Scenes;
using Game.Data;
using UI.Pagination;
using UnityEngine;
using UnityEngine.UI;

namespace Game.UI
{
    public partial class GiftGiveUI : View
    {
        public Transform root;
        public Text rmb_txt;
        public List<SelectImage> big_btn_list = new List<SelectImage>();
        private PagedRect PageRoot;
        public Image gift_img;
        public Image faceU_img;

        /// <summary>
        /// Owned counts by id from the latest server reply. This field is shared by both tabs and
        /// is replaced on each tab switch.
        /// </summary>
        private Dictionary<int, int> mGifts;
        /// <summary>
        /// Widgets currently on the pages, keyed by table id. It is emptied together with the pages
        /// in ClearContent.
        /// </summary>
        private Dictionary<int, GiftItem> mGiftItemDic = new Dictionary<int, GiftItem>();
        /// <summary>
        /// The recipient passed in as the view argument.
        /// </summary>
        private PlayerInfo ply_info;

        protected override void CreateImp(object val)
        {
            ply_info = (PlayerInfo)val;
            // If the paged container or its PagedRect cannot be created, the method returns before
            // selecting a tab. In that case nothing is requested and the balance label is not set.
            GameObject pagedObj = resources.AddGameInstanceAsSubObject("UI/Common/PageCommon" , root);
            if (pagedObj == null)
            {
                return;
            }

            PageRoot = pagedObj.GetComponentInChildren<PagedRect>();
            if (PageRoot == null)
            {
                return;
            }

            OnBtnListClick( 1 );

             rmb_txt.text = Player.Me.baseInfo.rmb.ToString();
        }

        private void GetGiftData()
        {
            // The reply can arrive after the panel has closed. The FindView check drops it in that
            // case so that no items are built into a destroyed view.
            Player.Me.SendR("GetPlayerGift").OnResult = delegate (object obj)
            {
                if (Singleton<UIMgr>.singleton.FindView<GiftGiveUI>() == null)
                {
                    return;
                }
               

                mGifts = obj as Dictionary<int , int>;
                // A reply that is not an int-to-int dictionary is ignored, and the previous pages
                // stay on screen.
                if (mGifts == null)
                {
                    return;
                }
               
                ShowGifts( 1 );

            };
        }

        private void GetFaceData()
        {
            Player.Me.SendR("GetPlayerFaceU").OnResult = delegate (object obj)
            {
                if (Singleton<UIMgr>.singleton.FindView<GiftGiveUI>() == null)
                {
                    return;
                }
               

                mGifts = obj as Dictionary<int , int>;
                if (mGifts == null)
                {
                    return;
                }
              

                ShowFaces();
            };
        }

        /// <summary>
        /// Both collections are emptied before a rebuild. This keeps the id lookup from pointing at
        /// widgets whose pages are removed.
        /// </summary>
        private void ClearContent()
        {
            mGiftItemDic.Clear();
            PageRoot.RemoveAllPages(true);
        }

        #region Gift
        /// <summary>
        /// Static fields, so they are shared by every GiftGiveUI instance.
        /// </summary>
        private static MessgeBoxRequest.MessageBoxHandle giftRechargeHandle;

        /// <summary>
        /// Opens the recharge view only when the player confirms the box with OK.
        /// </summary>
        private static void OnGiftRechargeBox( MessgeBoxRequest.eEvent _event )
        {
            if ( _event == MessgeBoxRequest.eEvent.eEventOK )
            {
                Singleton<UIMgr>.singleton.Open( "RechargeUI" );
            }
        }

        #endregion

        private void ShowGifts(int type)
        {
            ClearContent();
            int _idx = 0;
            Page _juan = null;
            foreach (Gift_TableItem _item in TableMgr.singleton.gift_table.getEnumeratorT())
            {
                // A new page starts every six shown items. _idx rises only when a widget is
                // actually created, so a failed instance does not leave a gap. Example: 13 items
                // open pages at 0, 6 and 12, which makes three pages.
                if (_idx % 6 == 0)
                {
                    _juan = PageRoot.AddPageUsingTemplate();

                }


                GameObject cur = resources.AddGameInstanceAsSubObject("UI/liwumengyan/giftItem", _juan.transform);
                if (cur == null)
                {
                    continue;
                }

                GiftItem item = cur.GetComponent<GiftItem>();
                if (item == null)
                {
                    continue;
                }


                int ownedCount;
                // Ids the server did not return are shown as owned 0, which makes the widget show
                // a price instead of a count.
                if (!mGifts.TryGetValue(_item.id, out ownedCount))
                {
                    ownedCount = 0;
                }

                item.SetGiftData(_item.id, ownedCount);
                item.OnGiftClick += OnGiftClick;

                // Indexer assignment, so a duplicate id keeps the last widget.
                mGiftItemDic[_item.id] = item;
                _idx++;

            }
        }

        private void ShowFaces()
        {
            ClearContent();
            int _idx = 0;
            Page _juan = null;
            foreach (FaceUConfig _item in TableMgr.singleton._FaceU_Config.getEnumeratorT())
            {
                //不能赠送的隔过去
                if (_item.is_give != 1)
                {
                    // Skipped rows do not advance _idx, so pages still hold six giftable faces
                    // each.
                    continue;
                }

                if (_idx % 6 == 0)
                {
                    _juan = PageRoot.AddPageUsingTemplate();

                }


                GameObject cur = resources.AddGameInstanceAsSubObject("UI/liwumengyan/giftItem", _juan.transform);
                if (cur == null)
                {
                    continue;
                }

                GiftItem item = cur.GetComponent<GiftItem>();
                if (item == null)
                {
                    continue;
                }


                int ownedCount;
                if (!mGifts.TryGetValue(_item.id, out ownedCount))
                {
                    ownedCount = 0;
                }

                item.SetMengYanData(_item.id, ownedCount);
                item.OnGiftClick += OnFaceClick;

                mGiftItemDic[_item.id] = item;
                _idx++;

            }
        }

        /// <summary>
        /// type is 1-based: button type-1 is selected and the others are cleared. Type 1 loads
        /// gifts and type 2 loads faces, and each swaps the two tab images. Any other value only
        /// changes the selection.
        /// </summary>
        public void OnBtnListClick(int type)
        {
            for (int u = 0; u < big_btn_list.Count; u++)
            {
                if (u == type - 1)
                {
                    big_btn_list[u].SetSelect(true);
                }
                else
                {
                    big_btn_list[u].SetSelect(false);
                }
            }

            
            if (type == 1)
            {
                GetGiftData();
                resources.LoadImage( gift_img , "Image/Gift/bgliwu" , string.Empty );
                resources.LoadImage( faceU_img , "Image/Gift/bgzensongnopressed" , string.Empty );
            }
            else if ( type == 2 )
            {
                GetFaceData();
                resources.LoadImage( gift_img , "Image/Gift/bgliwunopressed" , string.Empty );
                resources.LoadImage( faceU_img , "Image/Gift/bgzengsong" , string.Empty );
            }
        }

        /// <summary>
        /// Hides the selection marker on every current widget.
        /// </summary>
        private void UnselectItems()
        {
            foreach ( var item in mGiftItemDic.Values )
            {
                item.Select.SetActive( false );
            }
        }

       
        #region Face
        private static MessgeBoxRequest.MessageBoxHandle faceRechargeHandle;

        private static void OnFaceRechargeBox(MessgeBoxRequest.eEvent _event)
        {
            if (_event == MessgeBoxRequest.eEvent.eEventOK)
            {
                Singleton<UIMgr>.singleton.Open("RechargeUI");
            }
        }
        #endregion


        public override void OnEvent(string sevent, object obj)
        {
            // The base handler runs first, then the balance label is refreshed from the player
            // data.
            base.OnEvent(sevent, obj);
            switch (sevent)
            {
                case "UpdatePlayerRmb":
                    rmb_txt.text = Player.Me.baseInfo.rmb.ToString();
                    break;
            }
        }
    }
}
