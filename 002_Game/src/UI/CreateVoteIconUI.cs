/*
 * Vote result widgets. VoteIcon holds the icon, the position text and the police marker for one
 * entry. VoteIconsUI shows the target's position, switches between result markers of which only
 * one is shown at a time, and makes its background taller to fit the number of entries.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Game.UI
{
    public class VoteIcon : MonoBehaviour
    {
        public RawImage Icon;
        public Text Pos;
        public GameObject Police;

        void Start()
        {

        }

        void Update()
        {

        }
    }

    public class VoteIconsUI : MonoBehaviour
    {
        public VoteIcon target_icon;
        public Text count;
        public GameObject out_icon;
        public GameObject draw_icon;
        public GameObject police_icon;
        public GameObject giveup_icon;
        public Transform content;
        public RectTransform back_img;

        public void Init(int id)
        {
        }

        public void AddTargetIcon(string _pos, Texture _icon)
        {
            target_icon.Pos.text = _pos;
        }

        /// <summary>
        /// Each Show*Icon method turns on one of the out, draw and police markers and hides the
        /// other two; none of them touches giveup_icon.
        /// </summary>
        public void ShowOutIcon()
        {
            out_icon.SetActive(true);
            draw_icon.SetActive(false);
            police_icon.SetActive(false);
        }

        public void ShowDrawIcon()
        {
            out_icon.SetActive(false);
            draw_icon.SetActive(true);
            police_icon.SetActive(false);

        }

        public void ShowPoliceIcon()
        {
            out_icon.SetActive(false);
            draw_icon.SetActive(false);
            police_icon.SetActive(true);
        }

        /// <summary>
        /// The height goes up in steps by entry count: more than 8 gives 380, 5 to 8 gives 280, and
        /// 4 or fewer keeps whatever height was set before.
        /// </summary>
        public void SetImgHeight(int count)
        {
            if (count > 8)
            {
                back_img.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 380);
            }
            else if (count > 4)
            {
                back_img.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 280);
            }
        }
    }
}
