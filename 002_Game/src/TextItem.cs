/*
 * Slides a banner announcing that a player has taken a seat from right to left and destroys it
 * once it is off screen. SetPosType fills in the head icon and text, picks a row height and starts
 * the motion, but only when the player has an entrance effect. Update then moves the banner at the
 * speed read from the table in Start.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Game.Battles;
using Game.Battles.Datas;
using Game.UI;

namespace Game {
    public class TextItem : UI.UIItemWidget {
        /// <summary>
        /// Where an entrance effect runs; the value is the nType of SetPosType (height 500 - nType * 100).
        /// </summary>
        public enum POST_TYPE {
            PLAYER_INFO_UI = 5, //个人信息界面预览，居中
        }

        public Text currentText;
        public Image JoinEffectImage;
        public RawImage PlayerHeadIcon;

        public bool m_bBeginMove = false; //开始移动
        private int mTypeOffsetH;
        private int mLocalHeight = 500;

        private float tempspeed = 300;

        void Start() {
            tempspeed= Singleton<TableBaseMgr>.singleton.values.join_battleroom_move_speed;

            // This random y in [-200, 220) is only a placeholder, because SetPosType replaces y
            // with the row height before any motion starts.
            float fRank = UnityEngine.Random.Range(-200f, 220f);

            
            this.transform.localPosition = new Vector3(1000, fRank , 0);
        }

        private void RefreshView(PlayerBattleAsyncData info)
        {
            Resource360StoreHelper.GetIconTexure(resources, PlayerHeadIcon, info.info.icon_id, info.info.customIcon);
            currentText.text = info.pos+"号入座 ";
        }

        public void SetPosType(int nType,PlayerBattleAsyncData info)
        {
            if (info.customdata.m_nEnterRoomEffectId > 0)
            {
                this.RefreshView(info);
               
                // Rows are 100 units apart, counted down from 500. For example, nType 5
                // (PLAYER_INFO_UI) gives 500 - 500 = 0, the centre line.
                mTypeOffsetH = mLocalHeight - nType * 100;

                this.transform.localPosition = new Vector3(1000, mTypeOffsetH, 1);
                this.m_bBeginMove = true;
            }
            
        }

        void Update()
        {
            // A table speed of 0 leaves the banner standing at x 1000, so it is never destroyed.
            if (tempspeed != 0 && this.m_bBeginMove)
            {
                float X = this.transform.localPosition.x - tempspeed * Time.deltaTime;

                this.transform.localPosition = new Vector3(X, mTypeOffsetH, 1);
                // Starting from x 1000, the banner must travel 2500 units. At a speed of 300, that
                // takes about 8.3 seconds.
                if (this.transform.localPosition.x < -1500)
                {
                    Destroy(this.gameObject);
                }
            }
        }
    }
}
