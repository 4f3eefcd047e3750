/*
 * Fills one row of a game result. It shows the position, a background loaded from the role table's
 * icon and the player's icon. The group label is client string 10065 for the local player and the
 * role's simple_name for everyone else.
 */
using UnityEngine;
using UnityEngine.UI;
using Game;
using Game.UI;

namespace Game.UI
{
    public class GameresultItemUI : View
    {
        public Text m_texPos;
        public Text _texGroup;
        public CommonPlayerIcon playerIcon;
		public RawImage bg;

		void Start () {
		
		}
		
		public void SetData(GameresultItemData data)
		{
			m_texPos.text = data.pos.ToString();
		    var roleItem = TableMgr.singleton._Player_Table.GetItemByID(data.roldId);
			resources.LoadImage(bg, roleItem.icon, string.Empty);
            if (data.info.guid == Player.Me.guid)
            {
                _texGroup.text = Singleton<ClientString>.singleton.GetClientString(10065);
            }
            else
            {
                _texGroup.text = Singleton<ClientString>.singleton.GetClientString(roleItem.simple_name);
            }
            playerIcon.SetPlayerIcon(data.info);
		}
    }
    

    public class GameresultItemData
    {
        public int pos;
        public int group;
        public Data.PlayerInfo info;
        public int roldId;
    }
}
