/*
 * One cell in the gift panel, bound to either a gift row or a face row. SetGiftData and
 * SetMengYanData load the row and name, then call SetNumber. SetNumber shows the owned count when
 * it is positive and otherwise shows the price of whichever row is loaded. OnClick raises
 * OnGiftClick with the row id and shows the selection marker.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Game.UI
{
    public class GiftItem : UIItemWidget
    {
        public Text Name;
        //数量
        public Text Num;
       
        public RawImage Icon;
        public Text Price;
        public GameObject ItemCount;
        public GameObject ItemPrice;
        public GameObject Select;

        /// <summary>
        /// Neither setter clears the other field. Once a gift row is loaded, it takes priority over
        /// any face row in SetNumber and OnClick.
        /// </summary>
        private Gift_TableItem gift_data;
        private FaceUConfig mengyan_data;

        public delegate void OnBtnClick(int id);
        public event OnBtnClick OnGiftClick;

        public Gift_TableItem res
        {
            get { return gift_data; }
        }

        /// <summary>
        /// Returns before setting the name, count or icon if the gift id is not in the table. A
        /// missing name row only leaves the name unset.
        /// </summary>
        public void SetGiftData(int gift_id, int gift_num)
        {
            gift_data = TableMgr.singleton.gift_table.GetItemByID(gift_id);
            if (gift_data == null)
            {
                return;
            }
            Gift_s_TableItem gift_s = TableMgr.singleton.gift_s_table.GetItemByID(gift_id);
            if (gift_s != null)
            {
                Name.text = gift_s.name;
            }

            SetNumber( gift_num );

            resources.LoadImage(Icon, gift_data.path, string.Empty);
        }

        /// <summary>
        /// Sets only the count text and icon, without switching between the count and price panels.
        /// </summary>
        public void SetGiftUIData(int gift_num , string path)
        {
            Num.text = string.Format( "X{0}",gift_num.ToString() );
            resources.LoadImage( Icon , path , string.Empty );
        }

        public void SetMengYanData(int gift_id, int gift_num)
        {
            mengyan_data = TableMgr.singleton._FaceU_Config.GetItemByID(gift_id);
            if (mengyan_data == null)
            {
                return;
            }

            FaceU_s_TableItem face_s = TableMgr.singleton._FaceU_s.GetItemByID(gift_id);
            if (face_s != null)
            {
                Name.text = face_s.name;
            }

            SetNumber( gift_num );

            resources.LoadImage(Icon, mengyan_data.icon, string.Empty);
        }

        /// <summary>
        /// Example: 3 shows "3" in the count panel. 0 or a negative number hides the count and
        /// shows the price, with the gift row taking priority over the face row.
        /// </summary>
        public void SetNumber(int num)
        {
            if (num > 0)
            {
                Num.text = num.ToString();

                ItemCount.SetActive(true);
                ItemPrice.SetActive(false);

            }
            else
            {
                if (gift_data != null)
                {
                    Price.text = gift_data.price.ToString();
                }
                else if (mengyan_data != null)
                {
                    Price.text = mengyan_data.price.ToString();
                }

                ItemCount.SetActive(false);
                ItemPrice.SetActive(true);
            }
        }

        public void OnClick()
        {
            if (gift_data != null)
            {
                if (OnGiftClick != null)
                {
                    OnGiftClick(gift_data.id);
                }
            }
            else if (mengyan_data != null)
            {
                if (OnGiftClick != null)
                {
                    OnGiftClick(mengyan_data.id);
                }
            }

            // The marker is shown even when no row is loaded and no event is raised.
            Select.SetActive( true );
        }
    }

}
