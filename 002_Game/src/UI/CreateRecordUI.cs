/*
 * Text log widgets for a battle record. RecordUI keeps one Text in which each new line is put
 * before the older ones, and it scrolls to the top after each write. A CanvasGroup background
 * stays fully opaque for a set time and then fades. AddRecord(int, ...) formats a localized line
 * and restarts that timed hold through OnBackPress. AddRecord(string) and Clear change the text
 * but leave the fade alone.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Game.UI
{
    public class RecordText : UIItemWidget
    {
        public Text record;

        public void AddRecord(string text)
        {
            record.text = text;
        }
    }

    public class RecordUI : UIItemWidget
    {
        public ScrollRect scroll;
        public Transform content;
        public CanvasGroup back;
        public Text text;
        /// <summary>
        /// Seconds left at full opacity; Update counts this down before any fading starts.
        /// </summary>
        float show_time = 0;

        void Update()
        {
            if(show_time > 0)
            {
                show_time -= Time.deltaTime;
            }
            else if(back.alpha > 0.5f)
            {
                // Fades at one alpha unit per second until alpha is at or just below 0.5, so the
                // background never fades out fully; starting from 1 this takes about half a
                // second.
                back.alpha -= Time.deltaTime;
            }
        }

        public void AddRecord(int text_id, params object[] args)
        {
            // Zero or negative ids add no line and leave the fade untouched.
            if (text_id <= 0)
            {
                return;
            }
            string header = Singleton<ClientString>.singleton.GetClientString(10218);
            string msg = header + Singleton<ClientString>.singleton.GetClientString(text_id, args) + "\n";
            text.text = msg + text.text;
            // On a vertical ScrollRect, 1 is the top, where the newest line sits.
            scroll.verticalNormalizedPosition = 1;

            OnBackPress();
        }

        public void AddRecord(string day)
        {
            string msg = day + "\n";
            text.text = msg + text.text;
            scroll.verticalNormalizedPosition = 1;
        }

        public void OnBackPress()
        {
            back.alpha = 1;
            show_time = TableMgr.singleton.values.battle_record_alpha_time;
        }

        public void Clear()
        {
            text.text = string.Empty;
            scroll.verticalNormalizedPosition = 1;
        }
    }
}
