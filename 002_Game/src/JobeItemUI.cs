/*
 * List-item widget whose RefreshUI writes the given string straight into its serialized txtName
 * label.
 */
using UnityEngine.UI;
using UnityEngine;

namespace Game
{
    public class JobeItemUI : Game.UI.UIItemWidget
    {
        [SerializeField]
        private Text txtName;
        
        public void RefreshUI(string name)
        {
            this.txtName.text = name;
            return;
        }
    }
}
