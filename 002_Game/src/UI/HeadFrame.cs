/*
 * An avatar frame cell. SetByIcon looks the id up in both the Avatar and Avatar_s tables, loading
 * the image path from the first and showing the name from the second. SetLock and SetChoose toggle
 * optional overlay objects, and the onClick event fires only while can_use holds.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Game.UI
{
    public class HeadFrame : UIItemWidget
    {
        public event Action onClick;
        public RawImage Icon;
        public RawImage Back;
        public Text Name;
        public GameObject Lock;
        public GameObject Choose;
        private Avatar_TableItem frame_res;
        private Avatar_s_TableItem frame_s;
        private int frame_id = -1;
        private bool can_use = true;
		
        public void SetByIcon(int icon_id)
        {
            frame_id = icon_id;
            frame_res = TableMgr.singleton._Avatar_Table.GetItemByID(icon_id);
            // frame_id is stored even when either lookup fails; a miss leaves the previous image
            // and name on screen.
            if (frame_res == null)
            {
                return;
            }
            frame_s = TableMgr.singleton._Avatar_s_Table.GetItemByID(icon_id);
            if(frame_s == null)
            {
                return;
            }
            resources.LoadImage(Icon, frame_res.path, string.Empty); 
            // Name may be unassigned; Unity's object check skips it.
            if (Name)
            {
                Name.text = frame_s.name;
            }
        }

        public void SetLock(bool is_lock)
        {
            if (Lock)
            {
                Lock.SetActive(is_lock);
            }
        }
        private void OnClick() {
            if (!can_use)
            {
                return;
            }
            if(onClick != null)
            {
                onClick();
                return;
            }
        }

        public void SetChoose(bool is_owner)
        {
            if (Choose)
            {
                Choose.SetActive(is_owner);
            }
        }
    }
}
