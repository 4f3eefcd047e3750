/*
 * One achievement row. SetData fills the title, description, progress text, the single active
 * button and the prize visuals from the achievement tables. OnFinishClick sends a claim request.
 * On success it shows a reward tip and moves the same row on to the next achievement of that type.
 * If there is none, it asks the owning AchievementUI to refresh and destroys itself.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Game.UI
{
    public class Achievementitem : UIItemWidget
    {
        public Text mTitle;
        public Text mDesc;
        public Text mState;
        public RawImage mIcon;
        public RawImage mQlty;

        public RawImage m_rawRMB;
        public RawImage m_rawJiashi;
        public GameObject mFinishBtn;
        public GameObject mUnFinishBtn;
        public GameObject mUseBtn;

        public Text m_texNum;

        /// <summary>
        /// The achievement this row currently shows; OnFinishClick replaces it with the next one in
        /// the chain after a claim.
        /// </summary>
        private Achieve_TableItem m_data;
        /// <summary>
        /// Text row (title, description, state format) looked up by the same id as m_data.
        /// </summary>
        Achieve_s_TableItem achivevS;

        AchievementUI m_ui;
        public void SetData(Achieve_TableItem item,AchieveState state,AchievementUI ui)
        {
            // SetData can run again on the same row, and prize types 2 and 3 hide the icon and the
            // quality image, so both are switched back on first.
            Reset();
            m_ui = ui;
            m_data = item;

            achivevS = TableMgr.singleton._Achieve_s_Table.GetItemByID(m_data.m_id);
            // Without a text row, the method returns early and the labels, buttons and prize
            // visuals keep whatever they showed before.
            if (achivevS == null)
            {
                return;
            }            
            mTitle.text = achivevS.title;
            mDesc.text = achivevS.desc;
            // The state string is a format pattern; the progress value from AchievementMgr fills
            // its {0}.
            mState.text = string.Format(achivevS.state,Singleton<AchievementMgr>.singleton.GetData(item.m_id, Player.Me));
            mFinishBtn.SetActive(false);
            mUseBtn.SetActive(false);
            mUnFinishBtn.SetActive(false);
            m_rawRMB.gameObject.SetActive(false);
            m_rawJiashi.gameObject.SetActive(false);

            // The count label is shown only above one: m_number 1 hides it, and 3 shows "3".
            m_texNum.gameObject.SetActive(item.m_number > 1) ;
            m_texNum.text = item.m_number.ToString();

            // Only the button matching the state stays active, since all three were hidden just
            // above.
            if (state == AchieveState.Finish)
            {
                mFinishBtn.SetActive(true);
            }
            else if (state == AchieveState.Over)
            {
                mUseBtn.SetActive(true);
            }
            else if (state == AchieveState.Unfinish)
            {
                mUnFinishBtn.SetActive(true);
            }

            // Prize type 1 loads a FaceU icon, 2 and 3 swap the icon for fixed images, and 4 loads
            // an avatar icon with a rarity frame. Any other value leaves the icon and the quality
            // image visible with their previous textures.
            if (m_data.m_prizetype == 1)
            {
                FaceUConfig faceUConfig = TableMgr.singleton._FaceU_Config.GetItemByID(m_data.m_prize);
                if (faceUConfig != null)
                {                   
                    // If no FaceU config is found, the icon stays visible with its previous
                    // texture.
                    resources.LoadImage(mIcon, faceUConfig.icon, string.Empty);
                }
                mQlty.gameObject.SetActive(false);
            }
            else if (m_data.m_prizetype == 2)
            {
                mIcon.gameObject.SetActive(false);
                m_rawRMB.gameObject.SetActive(true);
                mQlty.gameObject.SetActive(false);
            }
            else if (m_data.m_prizetype == 3)
            {
                mIcon.gameObject.SetActive(false);
                m_rawJiashi.gameObject.SetActive(true);
                mQlty.gameObject.SetActive(false);
            }
            else if (m_data.m_prizetype == 4)
            {
                Avatar_TableItem avatarItem = TableMgr.singleton._Avatar_Table.GetItemByID(m_data.m_prize);
                if (avatarItem != null)
                {                    
                    resources.LoadImage(mIcon, avatarItem.icon, string.Empty);
                    resources.LoadImage(mQlty, TableMgr.singleton._Avatar_Table.GetPinJiePathByRare(avatarItem.rare), string.Empty);
                }
            }
        }

        void Reset()
        {
            mIcon.gameObject.SetActive(true);
            mQlty.gameObject.SetActive(true);
        }

        public void OnFinishClick()
        {
            // The reply is read as a bool; false leaves the row unchanged.
            Player.Me.SendR("ReceiveAchieve", m_data.m_id).OnResult = (obj) =>
            {
                if (!(bool)obj)
                {
                    return;
                }
                // Types 2 and 3 show the prize count in the tip, while types 1 and 4 show the item
                // name from their text tables.
                if (m_data.m_prizetype == 2)
                {
                    Singleton<TipMgr>.singleton.ShowItem(Singleton<ClientString>.singleton.GetClientString(60017, m_data.m_number));
                }
                else if (m_data.m_prizetype == 1)
                {
                    FaceU_s_TableItem item = TableMgr.singleton._FaceU_s.GetItemByID(m_data.m_prize);
                    if (item != null)
                    {
                        Singleton<TipMgr>.singleton.ShowItem(Singleton<ClientString>.singleton.GetClientString(60020, item.name));
                    }
                }
                else if (m_data.m_prizetype == 3)
                {
                    Singleton<TipMgr>.singleton.ShowItem(Singleton<ClientString>.singleton.GetClientString(60019, m_data.m_number));
                }
                else if (m_data.m_prizetype == 4)
                {
                    Avatar_s_TableItem item = TableMgr.singleton._Avatar_s_Table.GetItemByID(m_data.m_prize);
                    if (item != null)
                    {
                        Singleton<TipMgr>.singleton.ShowItem(Singleton<ClientString>.singleton.GetClientString(60021, item.name));
                    }
                }
                // The row switches to the used state before searching for a next achievement,
                // which keeps that state if none exists.
                mFinishBtn.SetActive(false);
                mUseBtn.SetActive(true);

                //下一成就
                bool isOver = false;
                var items = TableMgr.singleton._Achieve_Table.getEnumeratorT();
                // The next achievement has the same type and an order exactly one higher. Claiming
                // order 2 looks for order 3, and the first match in the table wins. SetData is
                // entered again, which resets the visuals for the new entry.
                foreach (var item in items)
                {
                    if (m_data.m_type == item.m_type)
                    {
                        if (m_data.m_order + 1 == item.m_order)
                        {
                            m_data = item;
                            bool isFinish = Singleton<AchievementMgr>.singleton.isReach(item.m_id, Player.Me);
                            if (isFinish)
                            {
                                SetData(m_data, AchieveState.Finish, m_ui);
                            }
                            else
                            {
                                SetData(m_data, AchieveState.Unfinish, m_ui);
                            }
                            isOver = true;
                            break;
                        }
                    }
                }
                // Refreshes the main screen's achievement badge animation after the claim.
                MainUI mainUI = Singleton<UIMgr>.singleton.Find("MainUI").view as MainUI;
                mainUI.UpdateChengjiuAnim();
                // With no next achievement, the parent is asked to recheck for an empty list
                // before this row is destroyed. The parent's short delay lets Unity's end-of-frame
                // Destroy finish first.
                if (!isOver)
                {
                    m_ui.UpdataAllFinish();
                    Destroy(this.gameObject);
                }
            };
        }

        public void OnUseClick()
        {
        }
    }
}
