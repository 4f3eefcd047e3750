/*
 * Displays one customization item in a settings grid and reports clicks to its owner. SetData
 * stores the item and callback, links the item back to this widget, and shows the price, name,
 * icon and rarity frame. It also decides the lock overlay and marks the entry as chosen when its
 * id equals the player's current id for that type. A click passes the stored item to the callback,
 * so SetData must run before the first click.
 */
using Game.Data;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace Game.UI
{
    public class ConfigurationUIItem : UIItemWidget
    {
        public UGUIButton m_btnItem;
        public GameObject m_objNew;
        public RawImage m_imaQuality;
        public GameObject m_objLock;
        public RawImage m_rawicon;
        public Text m_texZuan;
        public Text m_texName;
        public GameObject m_objChoose;

        private System.Action<CSettingItem> action;
        private CSettingItem item;
        public bool isShowLock = true;

        void Start()
        {
            m_btnItem.SetClickCallBack(ItemOnClick,0.5f,false);
            m_objNew.SetActive(false);
        }

        public void SetData(CSettingItem _item, System.Action<CSettingItem> _action)
        {
            action = _action;
            item = _item;
            item.itemUI = this;
            isShowLock = true;
            // The lock is hidden when flat is nonzero, when the item is free, or when it is the
            // table's VIP frame and the player is VIP. For example, price 50 and flat 0 on a
            // non-VIP frame keeps it locked.
            if (item.flat != 0 || _item.price == 0 || (item.id == TableMgr.singleton.values.vip_frame && Player.Me.IsVip == true))
            {
                isShowLock = false;
            }

            // The price panel is shown only for a positive price, but the price text is written
            // either way.
            bool isShowZuan = true;
            if (_item.price <= 0)
            {
                isShowZuan = false;
            }
            m_texZuan.transform.parent.gameObject.SetActive(isShowZuan);
            m_texZuan.text = _item.price.ToString();
            m_objLock.SetActive(isShowLock);
            m_texName.text = _item.name;
            m_rawicon.texture = Resources.Load<Texture>(item.icon);


            // Rarity 1 and rarity 2 each get their own quality image; every other value shares the
            // third.
            if (item.rare == 1)
            {
                resources.LoadImage(m_imaQuality, "Image/Equal/Equal_ss", string.Empty);
            }
            else if (item.rare == 2)
            {
                resources.LoadImage(m_imaQuality, "Image/Equal/Equal_s", string.Empty);
            }
            else
            {
                resources.LoadImage(m_imaQuality, "Image/Equal/Equal_a", string.Empty);
            }
            if (item.id == GetIdByType(_item.type))
            {
                SetChoose(true);
                // Records the currently equipped entry on the owning view.
                item.configurationUI.m_last = _item;
            }
            else
            {
                SetChoose(false);
            }
        }

        public void SetChoose(bool flat)
        {
            m_objChoose.SetActive(flat);
        }


        void ItemOnClick()
        {
            action(item);
        }



        /// <summary>
        /// Reads the player's equipped id for types 5 to 9. Any other type returns 0, so those
        /// items are marked chosen only when their id is 0.
        /// </summary>
        public int GetIdByType(int type)
        {
            int id = 0;
            switch (type)
            {
                case 5:
                    id = Player.Me.baseInfo.frame_id;
                    break;
                case 6:
                    id = Player.Me.data.customizationdata.m_nEnterRoomEffectId;
                    break;
                case 7:
                    id = Player.Me.data.customizationdata.m_nPapawId;
                    break;
                case 9:
                    id = Player.Me.data.customizationdata.m_nMicrophoneId;
                    break;
                case 8:
                    id = Player.Me.data.customizationdata.m_nHomePageId;
                    break;
            }
            return id;
        }
    }
}
