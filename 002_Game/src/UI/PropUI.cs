/*
 * Battle item panel, opened with a BattleMainUI as its argument. It fetches the player's item
 * counts from the server and lists every row of the item table with its count. Each button is
 * enabled when the item can be used right now. A click checks usability again, asks the server to
 * consume the item, updates the shown count, sends the item's effect through the current scene's
 * player and closes.
 */
using DG.Tweening;
using Game.Battles.Scenes;
using System.Collections.Generic;
using UI.Pagination;
using UnityEngine;

namespace Game.UI
{
    public class PropUI : View
    {
        public Transform content;
        public UnityEngine.UI.ScrollRect scroll;
        
        private Dictionary<int , int> mItems;
        private Dictionary<int , propItem> mItemsDic = new Dictionary<int , propItem>();
        private BattleMainUI mBattleMainUI;

        public List<SelectImage> big_btn_list = new List<SelectImage>();

        protected override void CreateImp(object val)
        {
            // Without a BattleMainUI argument this is null, and CheckCanUse then rejects every
            // item.
            mBattleMainUI = val as BattleMainUI;
            GetItemData();
        }

        private void GetItemData()
        {
            Player.Me.SendR("GetPlayerItem").OnResult = delegate (object obj)
            {
                // A null or non-matching reply still builds the list, with every count at 0.
                mItems = obj as Dictionary<int , int>;
                ShowItems();
            };
        }

        private void ShowItems()
        {
            foreach (Item_TableItem _item in TableMgr.singleton.item_table.getEnumeratorT())
            {
                GameObject cur = resources.AddGameInstanceAsSubObject("UI/liwumengyan/propItem", content);
                if (cur == null)
                {
                    continue;
                }

                propItem item = cur.GetComponent<propItem>();
                if (item == null)
                {
                    continue;
                }

                int itemNum;
                if (mItems == null || !mItems.TryGetValue(_item.id , out itemNum))
                {
                    itemNum = 0;
                }

                item.SetData(_item.id, itemNum);
                item.OnItemClick += OnItemClick;
                mItemsDic[_item.id] = item;
                item.Btn.interactable = CheckCanUse( _item.id );
            }
        }

        /// <summary>
        /// Item 2 needs the battle UI to allow more time. Item 1 and any other id are allowed
        /// whenever the battle UI is present.
        /// </summary>
        private bool CheckCanUse( int item_id )
        {
            if ( mBattleMainUI == null )
            {
                return false;
            }

            switch ( item_id )
            {
                case 1:
                    break;
                case 2:
                    if ( !mBattleMainUI.IsCanAddTime() )
                    {
                        return false;
                    }
                    break;
            }
            return true;
        }

        public void OnItemClick(int id)
        {
            if ( !CheckCanUse( id ) )
            {
                return;
            }

            Player.Me.SendR( "CostItem" , id ).OnResult = delegate( object ret )
            {
                // A false reply means nothing was consumed, so the panel stays open unchanged.
                if ( !( bool ) ret )
                {
                    return;
                }

                int itemNum;
                if ( mItems == null || !mItems.TryGetValue( id , out itemNum ) )
                {
                    itemNum = 0;
                }
                else
                {
                    // Only ids present in the local counts are decremented. Example: 3 owned
                    // becomes 2 in both the dictionary and the widget. Ids that are not present
                    // are shown as 0.
                    itemNum--;
                    mItems[id] = itemNum;
                }

                propItem item;
                if ( mItemsDic.TryGetValue( id , out item ) )
                {
                    item.SetNumber( itemNum );
                }

                UseItem( id );
                Close();
            };
        }

        /// <summary>
        /// Id 1 sends ShowVote and id 2 sends AddTalkTime through the current scene's player.
        /// Without a current scene, or for other ids, nothing is sent.
        /// </summary>
        private void UseItem(int id)
        {
            if (id == 1)
            {
                if (SceneMgr.singleton.curScene != null)
                {
                    SceneMgr.singleton.curScene.player.SendR("ShowVote");
                }
            }
            else if (id == 2)
            {
                if (SceneMgr.singleton.curScene != null)
                {
                    SceneMgr.singleton.curScene.player.SendR("AddTalkTime");
                }
            }
        }
    }
}
