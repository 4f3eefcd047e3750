using UnityEngine;
using UnityEngine.UI;

namespace Game.UI
{
    /// <summary>
    /// Lets the player pick his area: one AreaItemSpac row per province of the address table;
    /// a click sends SetArea with the row's id and closes the window.
    /// </summary>
    public class AreaUI : View
    {
        public Transform content;
        public AreaItemSpac item;

        protected override void CreateImp(object val)
        {
            item.gameObject.SetActive(false);
            foreach (var kv in TableMgr.singleton._Address_Table.mDic)
            {
                Address_TableItem area = kv.Value;
                if (string.IsNullOrEmpty(area.address))
                {
                    continue;
                }
                int id = kv.Key;
                GameObject go = resources.CreatItemAtParent(item.gameObject, content);
                go.SetActive(true);
                go.GetComponent<AreaItemSpac>().Init(area.address);
                go.GetComponent<Button>().onClick.AddListener(() => OnAreaClick(id));
            }
        }

        public void OnAreaClick(int id)
        {
            Player.Me.Send("SetArea", id);
            Close();
        }

        public void OnCloseClick()
        {
            Close();
        }
    }
}
