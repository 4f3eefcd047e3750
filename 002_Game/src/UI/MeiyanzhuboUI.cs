/*
 * Lists anchors in a scroll view. CreateImp sorts the given list by pos and builds the scroll from
 * the m_objItem template through ScrollerManager, with addOnePage as its fill callback. addOnePage
 * takes each new item GameObject, registers its toggle with the group and binds it to the
 * AnchorInfo at the same index. Clicking an item fills and shows the detail panel.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Game.UI;
using UnityEngine.UI;
using Bellavan;

namespace Game.UI
{
    public class MeiyanzhuboUI : View
    {
        /// <summary>
        /// url and the two sizes below are read by each MeiyanzhuboItemUI when it loads its icon.
        /// </summary>
        public string url;
        public int anchor_width;
        public int anchor_height;

        public MeiyanzhuboDetail m_objDetail;
        public Button m_btnClose;
        public ScrollRect scroll;
        ScrollRectControl scrollRect;
        public GameObject m_objItem;
        public UGUIToggleGroup m_ToggleGroup;
        #region
        private bool HaveSupport;

        //listUI
        private List<MeiyanzhuboItemUI> m_listItemUI = new List<MeiyanzhuboItemUI>();
        //list
        private List<AnchorInfo> anchorList = new List<AnchorInfo>();
        #endregion
        protected override void CreateImp(object val)
        {
            AnchorUIParam param = val as AnchorUIParam;
            base.CreateImp(val);
            m_btnClose.onClick.AddListener(CloseOnClick);
            anchorList = param.anchorList;
            // Sorts the same List object that anchorList refers to, so the items are bound in pos
            // order.
            param.anchorList.Sort((AnchorInfo x, AnchorInfo y)=> {
                return x.pos.CompareTo(y.pos);
            });
            scrollRect = ScrollerManager.Ins.createScroll(scroll, m_objItem, addOnePage);
            scrollRect.setItemNum(20, anchorList.Count);
            m_ToggleGroup.TabChangeHandler = new TabChangeHandler(ToggleSeclect);
            // The template stays hidden, and the detail panel stays hidden until an item is
            // clicked.
            m_objItem.SetActive(false);
            m_objDetail.gameObject.SetActive(false);
        }

        void Start()
        {
            
        }

        #region 事件
        private void CloseOnClick()
        {
            Close();
        }

        /// <summary>
        /// Binds indexes startIndex to startIndex + count - 1 of the scroll's goList to the
        /// matching anchors. For example, 0 and 20 bind items 0 to 19.
        /// </summary>
        private void addOnePage(int startIndex, int count)
        {
            for (int i = startIndex; i < startIndex + count; i++)
            {
                // Adds one entry per new index, so pages must arrive in order from zero; an index
                // past the list's end plus one would fail at the assignment below.
                if(i>=m_listItemUI.Count)
                {
                    MeiyanzhuboItemUI item = scrollRect.goList[i].GetComponent<MeiyanzhuboItemUI>();
                    item.meiyanzhuboUI = this;
                    m_ToggleGroup.AddToggle(item.m_toggle, true);
                    m_listItemUI.Add(item);
                }

                GameObject go = scrollRect.goList[i];
                m_listItemUI[i] = go.GetComponent<MeiyanzhuboItemUI>();
                // Puts the child just after position i so the display order follows the data
                // order.
                go.transform.SetSiblingIndex(i + 1);
                m_listItemUI[i].SetData(anchorList[i],ItemOnClick);
                go.SetActive(true);
            }
        }
        /// <summary>
        /// Shows the detail panel for the clicked anchor; the panel stays open until something else
        /// hides it.
        /// </summary>
        void ItemOnClick(AnchorInfo item)
        {
            m_objDetail.SetData(item);
            m_objDetail.gameObject.SetActive(true);

        }
        void ToggleSeclect(int tab)
        {

        }
        #endregion
    }
}
