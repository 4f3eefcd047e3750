/*
 * Shows exactly one of two objects: the enabled button or its disabled look.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Game.UI
{
    public class ButtonItem : View
    {
        [SerializeField]
        private GameObject enableBtn;
        [SerializeField]
        private GameObject disableObj;
        public void SetEnable(bool bl)
        {
            enableBtn.SetActive(bl);
            disableObj.SetActive(!bl);
        }
    }
}
