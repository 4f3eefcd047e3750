/*
 * Shows short text tips stacked on a "TipUI" view. ShowItem queues a text, dropping any text
 * already queued or shown; Update takes one per interval, and InstanceItem opens the view if
 * needed and adds the tip prefab under it. A coroutine waits for end of frame, sizes the tip and
 * restacks all tips. RemoveItem, called from a tip's timer, frees its text for reuse, destroys it,
 * and closes the view once no tips remain.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using DG.Tweening;
using Game.Data;

namespace Game.UI
{
    public class TipMgr : Singleton<TipMgr>
    {
        List<TipItem> tipList = new List<TipItem>();
        Queue<string> queueList = new Queue<string>();
        TipUI tipView;
        float lastTime;
        float inveTime = 0.05f;
        HashSet<string> hashDic = new HashSet<string>();
        public TipMgr()
        {
        }

        public void ShowItem(string item)
        {
            if (hashDic.Contains(item)) return;
            hashDic.Add(item);
            queueList.Enqueue(item);
            // The spawn gap shrinks as the backlog grows: 1 queued gives 0.5s, 5 give 0.1s; it is
            // only recomputed here.
            inveTime = 1f / (queueList.Count * 2);
        }

        void InstanceItem(string item)
        {
            if (tipView == null)
            {
                tipView = Singleton<UIMgr>.singleton.Open("TipUI", null) as TipUI;
            }
            if (tipView == null)
                return;

            GameObject obj = ResourceMgr.singleton.AddGameInstanceAsSubObject("UI/liwumengyan/tishiyu", tipView.rootTrans);
            if (obj == null)
                return;

            TipItem tip = obj.GetComponent<TipItem>();
            if (tip == null)
                return;

            if (tipList == null)
                return;

            GameMain.singleton.StartCoroutine(IE(tip, item));
        }

        IEnumerator IE(TipItem tip, string item)
        {
            tip.InitUI(item);

            // Waiting for end of frame lets the text's rect reflect its laid-out height before
            // CalSize reads it.
            yield return new WaitForEndOfFrame();

            tip.CalSize();

            if (tip)
                tipList.Add(tip);

            //显示位置
            float heigth = 0.0f;
            // The newest tip sits at y 0 and each older one above by the summed heights, e.g.
            // heights 150 then 120 put the newest at 0 and the one before at 150.
            for (int i = tipList.Count - 1; i >= 0; i--)
            {
                TipItem item_ = tipList[i];
                if (item_ && item_.transform)
                {
                    item_.SetPos(heigth);
                    heigth += item_.height;
                }
            }
        }

        public void Update()
        {
            if (queueList.Count > 0 && Time.time - lastTime > inveTime)
            {
                lastTime = Time.time;
                InstanceItem(queueList.Dequeue());
            }
        }

        public void RemoveItem(TipItem item)
        {
            if (item && item.text && hashDic != null)
            {
                // The key removed is the label's current text, the same string InitUI set and
                // ShowItem stored.
                hashDic.Remove(item.text.text);
            }

            if (tipList != null)
            {
                tipList.Remove(item);

                // When the last tip goes, the text set is cleared and the view closed; the next
                // tip opens it again.
                if (tipList.Count == 0)
                {
                    if (hashDic != null)
                        hashDic.Clear();

                    if (tipView != null)
                    {
                        tipView.Close();
                        tipView = null;
                    }
                }
            }

            if (item && item.gameObject)
            {
                ResourceMgr.singleton.DeleteInstance(item.gameObject, true);
            }
        }
    }
}
