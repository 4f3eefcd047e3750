/*
 * An item cell in a prop list. SetData looks up item_table, loads the icon and shows either the
 * owned count, a price or a free marker. OnClick raises OnItemClick with the item id unless the
 * player owns none and cannot afford it.
 */
using UnityEngine.UI;

namespace Game.UI
{
    public class propItem : UIItemWidget
    {
        public Text Price;
        public Text Num;
        public RawImage Icon;
        public UnityEngine.GameObject Free;
        public UnityEngine.GameObject ItemCount;
        public UnityEngine.GameObject ItemPrice;
        public Button Btn;
        private Item_TableItem item_data;
        private int count;

        public Item_TableItem res { get { return item_data; } }

        public delegate void OnBtnClick(int id);
        public event OnBtnClick OnItemClick;

        public void SetData(int gift_id, int item_num) {
            item_data = TableMgr.singleton.item_table.GetItemByID(gift_id);
            if(item_data == null)
                return;

            SetNumber(item_num);
            resources.LoadImage(Icon, item_data.path, string.Empty);
        }


        /// <summary>
        /// The owned count wins: num 3 shows 3, num 0 with price 0 shows Free, and num 0 with price
        /// 50 shows 50. It reads item_data, so it must follow a lookup that succeeded.
        /// </summary>
        public void SetNumber(int num) {
            count = num;
            if(num > 0) {
                Num.text = num.ToString();
                ItemCount.SetActive(true);
                ItemPrice.SetActive(false);
                Free.SetActive(false);
            } else {
                if(item_data.price <=0) {
                    ItemCount.SetActive(false);
                    ItemPrice.SetActive(false);
                    Free.SetActive(true);
                }else {
                    Price.text = item_data.price.ToString();
                    ItemCount.SetActive(false);
                    ItemPrice.SetActive(true);
                    Free.SetActive(false);
                }
            }
        }


        public void OnClick() {
            if(item_data == null) {
                return;
            }

            // E.g. count 0, price 50 and rmb 30 show tip 32008 and stop. Any owned count skips the
            // price check.
            if(count <= 0 && item_data.price > Player.Me.baseInfo.rmb) {
                Singleton<TipMgr>.singleton.ShowItem(Singleton<ClientString>.singleton.GetClientString(32008));
                return;
            }

            if(OnItemClick != null) {
                OnItemClick(item_data.id);
            }
        }
    }
}
