/*
 * Fills the host profile pop-up from an AnchorInfo: SetData copies the text fields, starts the
 * avatar download, and rebuilds the photo and job lists from comma-separated strings, capped at
 * three and two items. Photo cells stay hidden until their download calls LoadImaFinish, and
 * clicking one passes that cell's current texture to the MeiyanzhuboPhotoShow view. The stored
 * AnchorInfo is shared with the button handlers, so SetData must run before the home page or join
 * buttons are used. Closing only deactivates the object, so it can be filled and shown again.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
namespace Game.UI
{
    /// <summary>
    /// 每日美颜主播详细资料弹窗
    /// </summary>
    public class MeiyanzhuboDetail : View
    {
        public Text m_texName;/*str名字*/
        public Text m_texMinzu;/*str民族 */
        public Text m_texXingzuo;/*str星座 */
        public Text m_texJob;/*str职业 */
        public Text m_texShengao;/*str身高 */
        public Text m_texCity;/*str城市 */
        public Text m_texSign;/*str个性签名 */

        public RawImage m_rawIcon;/*头像*/

        public Transform m_objPhotoWallParent;
        public GameObject m_objPhotoWall;/*相片墙 */

        public Transform m_objJobsParent;
        public GameObject m_objJobs;/*主播职业 */
        
        
        public Button m_btnHomePage;/*主页*/
        public Button m_btnEnterRoom;/*进入直播*/
        public Button m_btnClose;

        public MeiyanzhuboPhotoShow photoShow;/*照片墙显示框*/

        public MeiyanzhuboUI meiyanzhuboUI;

        /// <summary>
        /// Set by SetData and read by the home page and join handlers, which use its playerID,
        /// roomID and roomKey.
        /// </summary>
        private AnchorInfo m_data;

        // Use this for initialization
        void Start()
        {
            // Listeners are added once in Start, while SetData may run many times without adding
            // more.
            m_btnHomePage.onClick.AddListener(HomePageOnClick);
            m_btnEnterRoom.onClick.AddListener(EnterRoomOnClick);
            m_btnClose.onClick.AddListener(CloseOnClick);
        }

        public void SetData(AnchorInfo _data)
        {
            m_data = _data;
            m_texName.text = m_data.gameName;
            m_texMinzu.text = m_data.minzu;
            m_texXingzuo.text = m_data.xingzuo;
            m_texJob.text = m_data.Job;
            m_texShengao.text = m_data.Shengao;
            m_texCity.text = m_data.City;
            m_texSign.text = m_data.Sign;

            Resource360StoreHelper.GetTextureNet(m_rawIcon, _data.anchorIcon, meiyanzhuboUI.url, meiyanzhuboUI.anchor_width, meiyanzhuboUI.anchor_height);
            
            // The list is shown first and hidden again in the else branch when there are no
            // photos.
            m_objPhotoWallParent.gameObject.SetActive(true);
            if (!string.IsNullOrEmpty(_data.photoWall))
            {
                DestroyTrans(m_objPhotoWallParent);
                string[] _dataStr = _data.photoWall.Split(',');
                int photoCount = _dataStr.Length;

                // For "a,b,c,d" the split gives four entries, and only the first three get a cell.
                if (photoCount > 3)
                {
                    photoCount = 3;
                }
                for (int i = 0; i < photoCount; i++)
                {
                    GameObject temp_Obj = resources.CreatItemAtParent(m_objPhotoWall, m_objPhotoWallParent);
                    RawImage ima = temp_Obj.transform.FindChild("Image").GetComponent<RawImage>();
                    Button btn = temp_Obj.GetComponent<Button>();
                    // The lambda captures this iteration's own ima, so each button shows its own
                    // photo, using whatever texture has loaded by the time of the click.
                    btn.onClick.AddListener(()=>
                    {
                        photoShow.SetData(ima.texture);
                    });
                    // The cell stays hidden until LoadImaFinish activates it after the download.
                    ima.transform.parent.gameObject.SetActive(false);
                    if (ima != null)
                    {
                        Resource360StoreHelper.GetTextureNet(ima, _dataStr[i], meiyanzhuboUI.url, meiyanzhuboUI.anchor_width, meiyanzhuboUI.anchor_height, LoadImaFinish);
                    }
                }
                // The template is hidden only after all cells have been cloned from it.
                m_objPhotoWall.SetActive(false);
            }
            else
            {
                m_objPhotoWallParent.gameObject.SetActive(false);
            }

            m_objJobsParent.gameObject.SetActive(true);
            if (!string.IsNullOrEmpty(_data.jobID))
            {
                DestroyTrans(m_objJobsParent);

                string[] _dataStr = _data.jobID.Split(',');
                int jobCount = _dataStr.Length;
                // For "1,2,3" only jobs 1 and 2 are shown.
                if (jobCount > 2)
                {
                    jobCount = 2;
                }
                for (int i = 0; i < jobCount; i++)
                {
                    GameObject temp_Obj = resources.CreatItemAtParent(m_objJobs, m_objJobsParent);
                    RawImage ima = temp_Obj.transform.FindChild("Image").GetComponent<RawImage>();
                    var jobItem = temp_Obj.GetComponent<MeiyanzhuboJobItem>();
                    // The job item receives the raw ID string, and the same string is passed as
                    // the image key below.
                    jobItem.SetData(_dataStr[i]);
                    if (ima != null)
                    {
                        Resource360StoreHelper.GetTextureNet(ima, _dataStr[i], meiyanzhuboUI.url, meiyanzhuboUI.anchor_width, meiyanzhuboUI.anchor_height);
                    }
                }
                m_objJobs.SetActive(false);
            }
            else
            {
                m_objJobsParent.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Download callback that shows the photo cell once its texture is ready.
        /// </summary>
        void LoadImaFinish(RawImage image)
        {
            image.transform.parent.gameObject.SetActive(true);
        }

        void HomePageOnClick()
        {
            Player.Me.SendToWorld("GetChatPlayerInfo", new object[] {m_data.playerID});
        }
        void EnterRoomOnClick()
        {
            // A player under penalty gets the TipoffTipsUI notice and no join request is sent.
            if (Player.Me.isInPunish())
            {
                Singleton<UIMgr>.singleton.Open("TipoffTipsUI");
            }
            else
            {
                // The room key goes out as a string after roomID.
                Player.Me.SendR("JoinRoom", new object[] { m_data.roomID, m_data.roomKey.ToString() });
            }
        }

        void CloseOnClick()
        {
            gameObject.SetActive(false);
        }
    }
}
