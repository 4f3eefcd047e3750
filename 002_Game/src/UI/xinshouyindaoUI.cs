using UnityEngine;

namespace Game.UI
{
    /// <summary>
    /// The newbie guide of one room type (xinshouyindaoModel.m_roomType): shows the panel with
    /// that index. Closing it tells the room tiles of the main screen through
    /// RoomTypeItemUI.onxinshouyindaoUIClose that the first game's guide has been seen.
    /// </summary>
    public class xinshouyindaoUI : View
    {
        public GameObject[] panels;

        protected override void CreateImp(object val)
        {
            int type = (int)CSingleton<xinshouyindaoModel>.Instance.m_roomType;
            for (int i = 0; i < panels.Length; i++)
            {
                panels[i].SetActive(i == type);
            }
        }

        public void OnCloseClick()
        {
            Window main = Singleton<UIMgr>.singleton.Find("MainUI");
            if (main != null && main.view != null)
            {
                RoomTypeItemUI[] roomTypes = main.view.GetComponentsInChildren<RoomTypeItemUI>();
                if (roomTypes.Length > 0)
                {
                    roomTypes[0].onxinshouyindaoUIClose();
                }
            }
            Close();
        }
    }
}
