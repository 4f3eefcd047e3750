/*
 * Swaps a child Image's sprite and RawImage's texture between a normal and a selected look. Awake
 * records the normal ones and, if the Button starts non-interactable, applies the selected ones;
 * SetSelect switches between them afterwards.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Game.UI
{
    public class SelectImage : UIItemWidget
    {
        bool selected = false;

        private Button bt;

        public Sprite mSprite;

        private Texture normalTexture;
        private Sprite normalSprite;


        public Texture mTexture;


        void Awake()
        {
            // Normal sprite and texture are captured only when this object has a Button; without
            // one they stay null.
            bt = GetComponent<Button>();

            if (bt)
            {
                //图片解决方法

                Image image_ = GetComponentInChildren<Image>();

                if (image_)
                {
                    normalSprite = image_.sprite;
                    // A non-interactable button counts as selected at startup.
                    if (!bt.interactable)//选中的时候
                    {
                        // Awake skips a missing mSprite, but SetSelect assigns mSprite without
                        // that check.
                        if (mSprite)
                        {
                            image_.sprite = mSprite;
                        }
                    }
                }

                //原始图解决方法
                RawImage rImage = GetComponentInChildren<RawImage>();
                if (rImage)
                {
                    normalTexture = rImage.texture;
                    if (!bt.interactable)//选中的时候
                    {
                        if (mTexture)
                        {
                            rImage.texture = mTexture;
                        }
                    }
                }
            }
        }

        public void SetSelect(bool select)
        {



            //图片解决方法
            Image image_ = GetComponentInChildren<Image>();

            if (image_)
            {
                if (!select)//不选中的时候
                {
                    image_.sprite = normalSprite;
                }
                else              //选中的时候
                {
                    image_.sprite = mSprite;
                }

            }

            //原始图解决方法
            RawImage rImage = GetComponentInChildren<RawImage>();

            if (rImage)
            {
                if (!select)//不选中的时候
                {
                    rImage.texture = normalTexture;
                }
                else              //选中的时候
                {
                    rImage.texture = mTexture;
                }
            }

            selected = select;
        }
    }

}
