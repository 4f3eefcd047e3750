/*
 * Shows one character entry: an icon, a count written as "x3" for 3, a name from the string table,
 * and a Disable object toggled by SetDisable.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Game.UI
{
    public class CharIcon: UIItemWidget
    {
        public RawImage Icon;
        public Text Count;
        public Text Name;

        public GameObject Disable;

        public void SetCharIcon(string icon, int count,int name_id)
        {
            this.resources.LoadImage(this.Icon, icon);
            this.Count.text = "x" + count.ToString();

            // If the string table yields null for name_id, the name text keeps its previous value.
            var val = Game.TableMgr.singleton._String[name_id];
            if (val != null)
            {
                this.Name.text = val.m_value;
            }
        }

        public void SetDisable(bool disable)
        {
            this.Disable.SetActive(disable);
        }
    }
}
