/*
 * One purchasable expression in ExpressionUI. Clicking it gives that expression to the player
 * stored in ExpressionModel, and ItemMgr.CheckItem shows the server's result.
 */
using Game.Data;
using UnityEngine;
using UnityEngine.UI;

namespace Game.UI
{
    public class ExpressionItemUI : UIItemWidget
    {
        public GameObject zuan;
        public UGUIButton m_btnItem;
        public Image icon;
        public Text price;
        public Text showName;

        private CExpressionData m_data;



        void Start()
        {
            m_btnItem.SetClickCallBack(ItemOnClick, 0.5f, false);
        }

        public void SetData(CExpressionData data)
        {
            m_data = data;
            price.text = m_data.data.price.ToString();
            // The display name comes from _Avatar_s_Table, looked up with the same id as the
            // Avatar row.
            showName.text = TableMgr.singleton._Avatar_s_Table.GetItemByID(m_data.data.id).name;
            zuan.SetActive(true);
            SetIcon();
        }

        public void SetIcon()
        {
            resources.LoadImage(icon, m_data.data.icon, string.Empty);

            icon.sprite = LoadImage(m_data.data.icon);
        }

        /// <summary>
        /// Returns the sprite at a Resources path, or logs the path and returns null when none
        /// exists.
        /// </summary>
        private Sprite LoadImage(string path)
        {
            Sprite s = Resources.Load<Sprite>(path);
            if (s != null)
            {
                return s;
            }
            else
                Debug.LogError(path + "  不存在");
            return null;
        }


        public void ItemOnClick()
        {
            // Two local checks run before any request: the balance must cover the price, and the
            // target must not be the player. Either failure shows a tip and sends nothing.
            if (Player.Me.baseInfo.rmb < m_data.data.price)
            {
                TipMgr.singleton.ShowItem(ClientString.singleton.GetClientString(70101));
                return;
            }

            if (ExpressionModel.Instance.playerInfo.guid == Player.Me.baseInfo.guid)
            {
                TipMgr.singleton.ShowItem(ClientString.singleton.GetClientString(60014));
                return;
            }

            Player.Me.SendR("GiveItemC2S", ExpressionModel.Instance.playerInfo.guid, 4, m_data.data.id).OnResult += (obj) =>
            {
                ItemMgr.Instance.CheckItem((ByItemRetResult)obj);
            };

        }
    }
}
