/*
 * Lists every head icon from the headIcon table as a clone of a template item, marks the one
 * matching ChooseHeadModel's stored headId, and lets the player pick another. A pick writes the id
 * back to the shared ChooseHeadModel singleton, closes this window and then calls the model's
 * callback with that id. Whoever opened the picker through ChooseHeadModel.Open receives the
 * choice this way. Upload opens a separate image window.
 */
using Game;
using UnityEngine;
using UnityEngine.UI;

namespace Game.UI
{
    public class ChooseHeadUI : View
    {
        public Transform m_tranParent;
        public GameObject m_objItem;

        public Button m_btnUpload;
        public Button m_btnClose;

        /// <summary>
        /// Currently highlighted item, kept so a new pick can clear its Ready marker.
        /// </summary>
        private PlayerIcon cur_icon;
        private int icon_id = -1;

        void Start()
        {
            m_btnUpload.onClick.AddListener(UploadOnClick);
            m_btnClose.onClick.AddListener(CloseOnClick);

            foreach (var item in TableMgr.singleton._headIcon.items)
            {
                var itemObj = resources.CreatItemAtParent(m_objItem, m_tranParent);
                if (itemObj == null) continue;

                itemObj.SetActive(true);

                PlayerIcon icon = itemObj.GetComponent<PlayerIcon>();

                // A headId of -1 means no item starts out marked as chosen.
                if (CSingleton<ChooseHeadModel>.Instance.headId != -1 && item.id == CSingleton<ChooseHeadModel>.Instance.headId)
                {
                 
                    icon.Ready.SetActive(true);
                    cur_icon = icon;
                }
                else
                {
                    icon.Ready.SetActive(false);
                }

                if (icon)
                {
                    icon._headIcon = item;
                    icon.onClickItem = ItemOnClick;

                    icon.SetByIcon(item.id);
                }
            }

            // The template is hidden after cloning so only the clones show.
            m_objItem.SetActive(false);
        }

        private void ItemOnClick(PlayerIcon icon, headIcon res)
        {
            if (cur_icon != null)
            {
                cur_icon.SetReady(false);
                cur_icon = null;
            }

            cur_icon = icon;
            icon.SetReady(true);
            this.icon_id = res.id;
            CSingleton<ChooseHeadModel>.Instance.headId = this.icon_id;

            // The window closes before the callback runs; by then the id is already stored in the
            // model.
            Singleton<UIMgr>.singleton.Close("ChooseHeadUI");
            if (CSingleton<ChooseHeadModel>.Instance.action != null)
            {
                CSingleton<ChooseHeadModel>.Instance.action.Invoke(this.icon_id);
            }
        }

        private void UploadOnClick()
        {
            Singleton<UIMgr>.singleton.Open("UploadImage");
        }

        private void CloseOnClick()
        {
            Singleton<UIMgr>.singleton.Close("ChooseHeadUI");
        }
    }
}
