/*
 * A View with no creation logic; destroying it only runs the base View teardown.
 */
using Game.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Game
{
    public class GlobalMask : View
    {
        protected override void CreateImp(object val)
        {
        }

        public override void Destroy()
        {
            base.Destroy();
        }
    }
}
