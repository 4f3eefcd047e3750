using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Game.UI
{
    /// <summary>
    /// The anchor list (param AnchorUIParam): the activity text and one AnchorItemUI row per
    /// anchor. HaveSupport tells whether the player already supports an anchor, and once he has,
    /// every row shows its enter button instead of the support one.
    /// </summary>
    public class AnchorUI : View
    {
        public Text activity_text;
        public Transform content;
        public GameObject item;

        private List<AnchorInfo> mAnchorList = new List<AnchorInfo>();
        private List<AnchorItemUI> mItems = new List<AnchorItemUI>();
        private bool mHaveSupport = false;

        public bool HaveSupport
        {
            get { return mHaveSupport; }
        }

        protected override void CreateImp(object val)
        {
            AnchorUIParam param = val as AnchorUIParam;
            if (param == null)
            {
                return;
            }
            if (param.anchorList != null)
            {
                mAnchorList = param.anchorList;
                mAnchorList.Sort((AnchorInfo x, AnchorInfo y) => x.pos.CompareTo(y.pos));
            }
            mHaveSupport = param.supportList != null && param.supportList.Count > 0;
            activity_text.text = param.text;

            item.SetActive(false);
            foreach (AnchorInfo info in mAnchorList)
            {
                GameObject go = resources.CreatItemAtParent(item, content);
                go.SetActive(true);
                AnchorItemUI row = go.GetComponent<AnchorItemUI>();
                row.init(info);
                mItems.Add(row);
            }
        }

        /// <summary>
        /// True when the player himself is one of the listed anchors (anchors may not support).
        /// </summary>
        public bool checkIsAnchor()
        {
            foreach (AnchorInfo info in mAnchorList)
            {
                if (info.playerID == Player.Me.guid)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Called after the player supported an anchor: the rows switch to their enter buttons.
        /// </summary>
        public void ChangeItemList()
        {
            mHaveSupport = true;
            foreach (AnchorItemUI row in mItems)
            {
                row.OnFinishBinding();
            }
        }

        public void OnCloseClick()
        {
            Close();
        }
    }
}
