/*
 * Small flag icon widget: LoadImg passes its RawImage and the image name to the inherited
 * resources loader.
 */
using UnityEngine.UI;
using UnityEngine;

namespace Game
{
    public class RoomFlg : Game.UI.UIItemWidget
    {
        [SerializeField]
        private RawImage flgImg;
        
        public void LoadImg(string img)
        {
            this.resources.LoadImage(this.flgImg, img, string.Empty);
            return;
        }
    }
}
