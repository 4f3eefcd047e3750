/*
 * Reference-counts requests for the "connecting" view: each Open increments the count and opens
 * the view only if none is shown, and each Close decrements it, closing the view at zero, so two
 * Opens need two Closes.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace Game.UI
{
    public class LoadingUIMgr : Singleton<LoadingUIMgr>
    {
        private View curLoadUI;
        private int openUICount;
        public LoadHandel Open()
        {
            openUICount++;
            if (!curLoadUI)
            {
                curLoadUI = Singleton<UIMgr>.singleton.Open("connecting", null);   //连接中提示界面
            }

            return new LoadHandel();
        }

        public void Close()
        {
            openUICount--;
            if ((curLoadUI != null)&&(openUICount <= 0))
            {
                curLoadUI.Close();
                curLoadUI = null;
            }

            // Extra Close calls clamp the count at zero, so the next Open starts at one again.
            if (openUICount < 0)
                openUICount = 0;
        }
    }

}
