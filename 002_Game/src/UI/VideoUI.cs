/*
 * Video list screen. VideoUI copies every anchor table row and hands a ScrollRectControl the
 * hidden item template, which shows items in pages of 20. Each page callback binds rows to item
 * objects and registers each new item's toggle with the toggle group. Clicking an item makes
 * VideoItemUI play its row's url through VideoManager.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Bellavan;


namespace Game.UI
{
    public class VideoItemUI : View, IPointerClickHandler
    {
        public UGUIToggle m_toggle;
        public AnchorItem m_data;
        public Image m_imaIcon;
        public Text m_texTitle;
        public Text m_texTime;
        void Start()
        {
        }

        /// <summary>
        /// Keeps the row so a later click can read its url.
        /// </summary>
        public void SetData(AnchorItem data)
        {
            m_data = data;
            resources.LoadImage(m_imaIcon, data.icon);
            m_texTitle.text = data.title;
            m_texTime.text = data.time;
        }

        /// <summary>
        /// Reads m_data, so SetData must have run before a click.
        /// </summary>
        public void OnPointerClick(PointerEventData eventData)
        {
            Debug.Log("url:" + m_data.url);
              CSingleton<VideoManager>.Instance.PlayVideo(m_data.url);
        }
    }


    public class VideoUI : View
    {
        public Button m_btnClose;
        public UnityEngine.UI.ScrollRect scroll;
        private ScrollRectControl scrollRect;
        public GameObject m_objItem;
        public Bellavan.UGUIToggleGroup m_ToggleGroup;

        private List<VideoItemUI> m_listItemUI = new List<VideoItemUI>();
        List<AnchorItem> anchorList = new List<AnchorItem>();

        /// <summary>
        /// One cached 0.15-second wait, reused by ResetPos.
        /// </summary>
        WaitForSeconds wa = new WaitForSeconds(0.15f);
        protected override void CreateImp(object val)
        {

            // Cleared before refilling so a repeated CreateImp does not duplicate rows.
            anchorList.Clear();
            foreach (AnchorItem item in TableMgr.singleton.Anchor_Table.getEnumeratorT())
            {
                anchorList.Add(item);
            }
            m_btnClose.onClick.AddListener(CloseOnClick);
            scrollRect = ScrollerManager.Ins.createScroll(scroll, m_objItem, addOnePage);
            // Pages of 20: with 45 rows this fills items 0–19 now, then later scrolls to the
            // bottom add 20–39 and 40–44.
            scrollRect.setItemNum(20, anchorList.Count);

            m_ToggleGroup.TabChangeHandler = ToggleSeclect;

            // Hidden only after the first page is built. Each copy is activated on its own in
            // addOnePage.
            m_objItem.SetActive(false);
            StartCoroutine(ResetPos());
        }

        void Start()
        {

        }

        private void CloseOnClick()
        {
            Close();
        }
        void addOnePage(int startIndex, int count)
        {
            for (int i = startIndex; i < startIndex + count; i++)
            {
                // Grows m_listItemUI alongside goList, so each new object's toggle joins the group
                // once, and reused objects skip this.
                if (i >= m_listItemUI.Count)
                {
                    VideoItemUI comp = scrollRect.goList[i].GetComponent<VideoItemUI>();
                    m_ToggleGroup.AddToggle(comp.m_toggle, true);
                    m_listItemUI.Add(comp);
                }

                GameObject Item = scrollRect.goList[i];
                m_listItemUI[i] = Item.GetComponent<VideoItemUI>();
                // Index i + 1 keeps items in data order behind one leading sibling.
                Item.transform.SetSiblingIndex(i + 1);

                m_listItemUI[i].SetData(anchorList[i]);
                Item.SetActive(true);
            }
        }


        void ToggleSeclect(int tab)
        {
        }

        IEnumerator ResetPos()
        {
            yield return wa;
            // Moves the items' parent back to its local origin 0.15 seconds after CreateImp.
            m_objItem.transform.parent.GetComponent<RectTransform>().localPosition = Vector3.zero;
        }
    }
}
