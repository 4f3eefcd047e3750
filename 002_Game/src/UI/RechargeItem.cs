/*
 * One row in the recharge list, in either membership mode or normal mode. SetData first turns off
 * the pay button and outline. Membership mode only swaps which object is visible. Normal mode
 * loads the recharge rows and fills in the name, optional recommendation title, price and icon.
 * RefreshActive shows the double marker until the player has bought this id. OnClick raises
 * OnBuyClick with the row id.
 */
using Game.Data;
using UnityEngine;
using UnityEngine.UI;

namespace Game.UI
{
    public class RechargeItem : UIItemWidget
    {
        public Text Name;
        public Text Title;
        public Text Price;
        public RawImage Icon;

        public GameObject doubleObj;

        public Button btnPay;

        public Outline outLine;

        public GameObject itemObj;
        public GameObject itemHuiyuanObj;

        private Recharge_TableItem recharge_data;

        public delegate void OnBtnClick(int id);

        public event OnBtnClick OnBuyClick;

        public void SetData(int recharge_id , bool ismem)
        {
            btnPay.interactable = false;
            outLine.enabled = false;
            itemObj.SetActive(!ismem);
            itemHuiyuanObj.SetActive(ismem);
            // Membership mode returns before loading any data, so recharge_data keeps its previous
            // value.
            if (ismem)
            {
                return;
            }

            recharge_data = TableMgr.singleton.recharge_table.GetItemByID(recharge_id);
            if (recharge_data == null)
            {
                return;
            }

            Recharge_s_TableItem res_table = TableMgr.singleton.recharge_s_table.GetItemByID(recharge_id);

            // If either table row is missing, the row keeps its prefab texts and the double marker
            // is not refreshed.
            if (res_table == null)
            {
                return;
            }

            Name.text = res_table.title;
            RefreshActive();

            // The recommendation text is shown only when recommend equals 1.
            if (recharge_data.recommend == 1)
            {
                Title.text = res_table.rec_text;
                Title.gameObject.SetActive(true);
            }
            else
            {
                Title.gameObject.SetActive(false);
            }

            Price.text = "￥" + recharge_data.price;

            resources.LoadImage(Icon, recharge_data.path, string.Empty);
        }

        public void RefreshActive()
        {
            if (recharge_data == null)
            {
                return;
            }
            int count = 0;
            // TryGetValue leaves count at 0 for ids the player has never bought.
            Player.Me.data.rechargeDic.TryGetValue(recharge_data.id , out count);

            // Unity's object check, so a missing or destroyed marker is skipped. The marker is
            // visible while the count is 0 or less.
            if (doubleObj)
            {
                doubleObj.SetActive(count <= 0);
            }
        }

        public void ClickBuyMembery()
        {
            Singleton<UIMgr>.singleton.Open( "memberUI" );
        }

        public void OnClick()
        {
            // Nothing is raised until SetData has loaded a normal-mode row.
            if (recharge_data == null)
            {
                return;
            }

            if (OnBuyClick != null)
            {
                OnBuyClick(recharge_data.id);
            }
        }
    }
}
