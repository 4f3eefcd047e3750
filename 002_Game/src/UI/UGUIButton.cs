using System;
using UnityEngine;
using UnityEngine.UI;

namespace Game.UI
{
    /// <summary>
    /// A Button that calls one callback per click. With an interval, clicks that come sooner than
    /// interval seconds after the last handled one are ignored; with keepInteractable false the
    /// button is also made non-interactable for that time.
    /// </summary>
    public class UGUIButton : Button
    {
        private Action mCallBack;
        private float mInterval = 0f;
        private bool mKeepInteractable = true;
        private float mNextClickTime = 0f;
        private bool mLocked = false;
        private bool mListening = false;

        public void SetClickCallBack(Action callBack, float interval = 0f, bool keepInteractable = true)
        {
            mCallBack = callBack;
            mInterval = interval;
            mKeepInteractable = keepInteractable;
            if (!mListening)
            {
                mListening = true;
                onClick.AddListener(OnButtonClick);
            }
        }

        private void OnButtonClick()
        {
            if (Time.time < mNextClickTime)
            {
                return;
            }
            mNextClickTime = Time.time + mInterval;
            if (!mKeepInteractable && mInterval > 0)
            {
                interactable = false;
                mLocked = true;
            }
            if (mCallBack != null)
            {
                mCallBack();
            }
        }

        void Update()
        {
            if (mLocked && Time.time >= mNextClickTime)
            {
                mLocked = false;
                interactable = true;
            }
        }
    }
}
