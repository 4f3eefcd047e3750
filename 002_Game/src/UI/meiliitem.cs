/*
 * A gift cell. SetGiftData looks the gift up in gift_table, loads its icon and shows the count,
 * hiding the label for zero or negative counts. An unknown gift id leaves the icon and count
 * unchanged, and res then returns null.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Game.UI
{
    public class meiliitem : UIItemWidget
    {
        public RawImage Icon;
        public Text ItemCount;
        private Gift_TableItem gift_data;
        private FaceUConfig mengyan_data;

        public Gift_TableItem res { get { return gift_data; } }

        public void SetGiftData(int gift_id, int gift_num) {
            gift_data = TableMgr.singleton.gift_table.GetItemByID(gift_id);
            if(gift_data == null)
                return;

            SetNumber(gift_num);
            resources.LoadImage(Icon, gift_data.path, string.Empty);
        }


        public void SetNumber(int num) {
            if(num > 0) {
                ItemCount.text = num.ToString();
                ItemCount.gameObject.SetActive(true);
            } else {
                ItemCount.gameObject.SetActive(false);
            }
        }


        public void OnClick() {

        }
    }
}
