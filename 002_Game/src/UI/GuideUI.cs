/*
 * Guide choice screen with two buttons. Either one asks the server for announcements, opens
 * AnnouncementUI with the reply and closes the view. The Xinshou button first queues full-screen
 * playback of url on MainLogic and sets the player's OpenXinshou flag.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Game.UI
{
    public class GuideUI : View
    {
        public Button m_btnGaoshou;
        public Button m_btnXinshou;
        public string url;

        void Start()
        {
            m_btnGaoshou.onClick.AddListener(GaoshouOnClick);
            m_btnXinshou.onClick.AddListener(XinshouOnClick);
        }

        void GaoshouOnClick()
        {
            Exit();
        }

        void XinshouOnClick()
        {
            MainLogic.singleton.AddRun(() =>
            {
                global::CSingleton<VideoManager>.Instance.PlayVideo(url);
            });
            global::CSingleton<GuideModel>.Instance.SetKey(GuideModel.OpenXinshou);
            Exit();
        }

        public void Exit()
        {
            Player.Me.SendR("GetAnnouncement").OnResult=(obj)=>{
                Singleton<UIMgr>.singleton.Open("AnnouncementUI", obj);
            };
            Close();
        }
    }
}
