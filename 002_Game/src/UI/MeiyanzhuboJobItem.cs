/*
 * Shows one job entry: a numeric id string is looked up in the Player table for its head image and
 * name, and a string that does not parse hides the entry.
 */
using UnityEngine;
using Game.UI;
using UnityEngine.UI;

namespace Game.UI
{
    public class MeiyanzhuboJobItem : View
    {
        public RawImage m_rawIcon;
        public Text m_texName;
        void Start ()
        { }

        public void SetData(string jobID)
        {
            int id;
            // For example, "3" loads table id 3, while "" or "abc" hides the GameObject.
            if (int.TryParse(jobID, out id))
            {
                Player_TableItem data = TableMgr.singleton._Player_Table.GetItemByID(id);
                resources.LoadImage(m_rawIcon, data.head, string.Empty);
                m_texName.text = Singleton<ClientString>.singleton.GetClientString(data.nameid);
                gameObject.SetActive(true);
            }
            else
            {
                gameObject.SetActive(false);
            }
        }
        
    }
}
