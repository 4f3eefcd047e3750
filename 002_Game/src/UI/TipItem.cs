/*
 * One floating tip. InitUI sets the text and schedules removal through TipMgr after disTime
 * seconds; CalSize sizes the background from the text and records height for stacking; SetPos
 * moves it vertically; ResetTime restarts the removal timer.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Game.UI
{
    public class TipItem : UIItemWidget
    {
        public float disTime = 2f;
        public float offeTop = 10f;
        public float height;
        public Text text;
        Image image;
        Invoker.IInvoke invoker;



        void Awake()
        {
            image = this.GetComponent<Image>();
            if (image == null)
                return;
        }

        public void InitUI(string txt)
        {
            if (text != null)
            {
                text.text = txt;
            }


            //disTime秒后remove
            invoker = GameMain.singleton.invoker.Invoke(disTime, () =>
            {
                // The Unity bool check skips removal if the tip was destroyed before the timer
                // fired.
                if (this && transform)
                {
                    Singleton<TipMgr>.singleton.RemoveItem(this);
                }
            });
        }

        public void CalSize()
        {
            // Background height is text height plus 100, and height adds offeTop: text 40 gives
            // background 140 and height 150.
            image.rectTransform.sizeDelta = new Vector2(image.rectTransform.sizeDelta.x, text.rectTransform.sizeDelta.y + 100);
            height = image.rectTransform.rect.height + offeTop;
        }

        public void SetPos(float posY)
        {
            if (this && transform)
            {
                Vector3 lp = transform.localPosition;
                transform.localPosition = new Vector3(lp.x, posY, lp.z);
            }
        }

        public void ResetTime()
        {
            // The old timer is cancelled so only the newest one removes the tip.
            if (invoker != null)
                invoker.Cancel();
            //disTime秒后remove
            invoker = GameMain.singleton.invoker.Invoke(disTime, () =>
            {
                if (this)
                    Singleton<TipMgr>.singleton.RemoveItem(this);
            });
        }
    }
}
