/*
 * Copies the passed announcements, sorts them by rowOrder, then clones the hidden tab template
 * once per entry. Each tab's click shows the entry at its own position in that sorted list, so tab
 * positions and ShowAnnouncement indices always agree.
 */
using System.Collections.Generic;
using Game.Data;
using UnityEngine;
using UnityEngine.UI;

namespace Game.UI
{
    /// <summary>
    /// Shows the announcements from GetAnnouncement (param List of Announcement) in rowOrder: one
    /// tab per announcement, and the title and content of the chosen one, the first at open.
    /// </summary>
    public class AnnouncementUI : View
    {
        public Text title_txt;
        public Text content_txt;
        public Transform tab_root;
        public GameObject tab_item;

        private List<Announcement> mAnnouncements = new List<Announcement>();

        protected override void CreateImp(object val)
        {
            List<Announcement> list = val as List<Announcement>;
            if (list != null)
            {
                // Copying into the field means the sort below reorders only this window's list,
                // not the caller's.
                mAnnouncements.AddRange(list);
            }
            // List.Sort is not stable, so announcements with equal rowOrder may appear in any
            // order.
            mAnnouncements.Sort((x, y) => x.rowOrder.CompareTo(y.rowOrder));

            tab_item.SetActive(false);
            for (int i = 0; i < mAnnouncements.Count; i++)
            {
                // Each listener needs its own copy of the index; capturing the shared i would give
                // every tab mAnnouncements.Count.
                int index = i;
                GameObject tab = resources.CreatItemAtParent(tab_item, tab_root);
                tab.SetActive(true);
                tab.GetComponentInChildren<Text>().text = mAnnouncements[i].title;
                tab.GetComponent<Button>().onClick.AddListener(() => ShowAnnouncement(index));
            }
            ShowAnnouncement(0);
        }

        public void ShowAnnouncement(int index)
        {
            // With no announcements, the ShowAnnouncement(0) call at open lands here and blanks
            // both texts.
            if (index < 0 || index >= mAnnouncements.Count)
            {
                title_txt.text = string.Empty;
                content_txt.text = string.Empty;
                return;
            }
            title_txt.text = mAnnouncements[index].title;
            content_txt.text = mAnnouncements[index].content;
        }

        public void OnCloseClick()
        {
            Close();
        }
    }
}
