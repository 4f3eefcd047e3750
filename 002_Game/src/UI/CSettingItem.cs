/*
 * Data record for one customization entry. ConfigurationUIItem.SetData reads its display fields,
 * links itself back through itemUI, and uses flat, price, id and type to set the lock state and
 * the selection.
 */
using Game.Data;
using Game.Messages;
using UnityEngine;
namespace Game.UI
{
    public class CSettingItem
    {
        public int id;
        /// <summary>
        /// 类型，1-角色，2-角色皮肤，3-角色技能框特效，4-表情，5-头像相框，6-进入房间动画，7-语音气泡，8-主页，9-话筒
        /// </summary>
        public int type;
        public string name;
        public int res_id;
        /// <summary>
        /// 稀有度，1：传说；2：史诗；3：精良；4：普通
        /// </summary>
        public int rare;
        public int weight;
        public int red_money;
        public int price;
        public string path;
        public string icon;
        public int achieve;
        public int mirroring;
        public string path2;
        public string path3;
        /// <summary>
        /// 是否为vip领取，1.是，0.否
        /// </summary>
        public int isvip;
        public int flat;
        public int sort;
        /// <summary>
        /// SetData writes this item into configurationUI.m_last when it matches the equipped id, so
        /// this must be set before SetData runs.
        /// </summary>
        public ConfigurationUI configurationUI;
        public ConfigurationUIItem itemUI;
    }
}
