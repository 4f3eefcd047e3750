/*
 * One experience star slot; SetEnable shows or hides its star child.
 */
using UnityEngine;

namespace Game.UI
{
    public class ExpIcon : UIItemWidget
    {
        public GameObject star;
        public void SetEnable(bool enable)
        {
            star.SetActive(enable);
        }
    }
}
