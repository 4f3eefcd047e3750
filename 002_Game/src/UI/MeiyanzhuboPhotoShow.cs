/*
 * Shows one photo at a fixed width of 1080 with the height scaled to keep its aspect ratio, then
 * activates the view, and the close button deactivates it.
 */
using DG.Tweening;
using Game;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
namespace Game.UI
{
    public class MeiyanzhuboPhotoShow : View
    {

        public RawImage m_rawPhoto;
        public Button m_btnClose;

        // Use this for initialization
        void Start()
        {
            m_btnClose.onClick.AddListener(CloseOnClick);
        }

        public void SetData(Texture tex)
        {
            float w = 1080f;
            // For a 540 by 720 texture, scale is 2, so the image becomes 1080 by 1440.
            float scale = w / tex.width;
            m_rawPhoto.rectTransform.sizeDelta = new Vector2(w, tex.height*scale);
            m_rawPhoto.texture = tex;
            gameObject.SetActive(true);
        }

        void CloseOnClick()
        {
            gameObject.SetActive(false);
        }
    }
}
