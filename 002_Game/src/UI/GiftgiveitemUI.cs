/*
 * Display cell for one reward. It shows an "X" before the count and loads the icon from the given
 * resource path.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Game.UI
{
    public class GiftgiveitemUI : UIItemWidget
    {
        //数量
        public Text Num;
        public RawImage Icon;

        public void SetGiftUIData(int gift_num, string path)
        {
            Num.text = string.Format("X{0}", gift_num.ToString());
            resources.LoadImage(Icon, path, string.Empty);
        }
    }
}
