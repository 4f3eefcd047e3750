/*
 * A view whose rootTrans is the parent TipMgr uses for tip instances.
 */
using UnityEngine;

namespace Game.UI
{
    public class TipUI : View
    {
        public Transform rootTrans;
    }
}
