/*
 * Selectable room entry in RoomSetUI showing a room's name, its talk flag and the characters it
 * uses. Its Check toggle picks the room sent on confirm.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Text;

namespace Game.UI
{
    public class RoomCreateItem : View
    {
        [SerializeField]
        private Text nameText;
        [SerializeField]
        private Text desText;
        [SerializeField]
        private GameObject enableInsert;
        [SerializeField]
        private Toggle mCheck;
        [SerializeField]
        private GameObject checkObj;

        private int mId;

        public bool Check
        {
            get
            {
                return this.mCheck.isOn;
            }
            // Setting Check moves the toggle and the marker together. RefreshCheck resyncs the
            // marker after the toggle is changed elsewhere.
            set
            {
                this.mCheck.isOn = value;
                this.checkObj.SetActive(value);
            }
        }

        public void RefreshCheck()
        {
            this.checkObj.SetActive(this.Check);
        }

        public int Id {
            get {
                return this.mId;
            }
        }

        public void RefreshView(ServerListSysData item)
        {
            this.mId = item.id;
            this.nameText.text = item.name;
            enableInsert.SetActive(item.can_talk==1);
            StringBuilder build = new StringBuilder();
            // Each role with a count above 0 adds its count, short name and a space. For example,
            // players {3,0,2} gives count 3 with row 1's name, then 2 with row 3's.
            for (int i = 0; i < item.players.Length; i++)
            {
                if (item.players[i] <= 0)
                {
                    continue;
                }

                Player_TableItem charInfo = TableMgr.singleton._Player_Table.GetItemByID(i + 1);
                if (charInfo == null)
                {
                    // A missing table row returns before desText is set, so it keeps its previous
                    // text.
                    return;
                }
                build.Append(item.players[i]);
                build.Append(ClientString.singleton.GetClientString(charInfo.simple_name));
                build.Append(" ");
            }
            desText.text = build.ToString();
        }

    }
}
