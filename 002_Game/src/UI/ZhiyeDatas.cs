/*
 * Holds the parts of one stat card (icon, texts, ranking panel with its own list and scroll view,
 * and the card's RectTransform). A button press raises onClick with the card's type;
 * DatasRankingUI subscribes to it to expand the card.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

namespace Game.UI
{
    public class ZhiyeDatas : UIItemWidget
    {
        public RawImage Icon;
        public Text Level;
        public Text Title;
        public Text GameCount;
        public Text WinCount;
        public Text WinRate;
        public GameObject Ranking;
        public Transform content;
        public ScrollRect scroll;
        public RectTransform rect;

        /// <summary>
        /// Defaults to -1 until a type is assigned.
        /// </summary>
        public int type = -1;

        public event Action<int> onClick;

        public void OnBtnClick()
        {
            if(onClick != null)
            {
                onClick(type);
            }
        }
    }
}
