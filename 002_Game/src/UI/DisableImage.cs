/*
 * Grays out a graphic by swapping in a grayscale material, and for buttons follows the
 * interactable flag every frame.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Game.UI
{
    public class DisableImage : MonoBehaviour
    {
        public bool isButton = true;
        public bool isOpposite;
        bool lastGray;

        Button bt;

        Material mMat;

        /// <summary>
        /// Loaded on first use and cached; if loading fails it stays null, and graying then just
        /// clears the material.
        /// </summary>
        Material mat
        {
            get
            {
                if (!mMat)
                {
                    BaseLoadInfo info = Singleton<_ResourceMgr>.singleton.ResourceLoad("Shader/UIGrayScaleMat");
                    if (info != null)
                    {
                        mMat = info.GetResObject() as Material;
                    }
                }

                return mMat;
            }
        }

        void Awake()
        {
            bt = this.GetComponent<Button>();

            if (bt)
            {
                // The starting state matches the button: non-interactable shows gray.
                SetGray(!bt.interactable);
            }
        }

        public void SetGray(bool bGray)
        {
            // Without a MaskableGraphic nothing changes on screen, but lastGray is still recorded.
            MaskableGraphic mask = this.GetComponent<MaskableGraphic>();
            if (mask)
            {
                if (bGray)
                {
                    mask.material = mat;
                }
                else
                {
                    mask.material = null;
                }
            }

            lastGray = bGray;
        }

        void Update()
        {
            if (bt && isButton)
            {
                // Gray normally means not interactable, and isOpposite inverts that; SetGray runs
                // only when the wanted state differs from lastGray.
                bool curGray = !isOpposite ? !bt.interactable : bt.interactable;
                if (lastGray != curGray)
                {
                    SetGray(curGray);
                }
            }
        }
    }
}
