/*
 * Room tile showing its image and required level, grayed with an overlay while the player's level
 * is below that requirement.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Game.UI
{
    public class RoomIcon : View
    {
        [SerializeField]
        private RawImage image;
        [SerializeField]
        private Text levelText;
        [SerializeField]
        private GameObject obj;
        [SerializeField]
        private DisableImage disableImg;

        public void Refresh(string imgPath,int requeLevel)
        {
            resources.LoadImage(this.image, imgPath, string.Empty);
            this.levelText.text = ClientString.singleton.GetClientString(11036, requeLevel);
            // Equal levels count as enough: requirement 5 at level 5 is not grayed.
            bool levelTooLow = Player.Me.data.baseInfo.level < requeLevel;
            this.obj.SetActive(levelTooLow);
            this.disableImg.SetGray(levelTooLow);
        }
    }
}
