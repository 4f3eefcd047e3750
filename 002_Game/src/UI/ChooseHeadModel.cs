/*
 * Shared picker state: the chosen head id plus an optional callback, and Open shows ChooseHeadUI
 * with that id.
 */
using Game;
using UnityEngine;
using Game.UI;

namespace Game.UI
{
    public class ChooseHeadModel : CSingleton<ChooseHeadModel>
    {
        public System.Action<int> action;

        public int headId = -1;

        public void Open(System.Int32 _headID ,System.Action<int> _action=null)
        {
            this.action = _action;
            headId = _headID;
            Singleton<UIMgr>.singleton.Open("ChooseHeadUI", _headID);
        }

	    /// <summary>
	    /// Reopens with the stored id; no callback is passed, so any earlier one becomes null.
	    /// </summary>
	    public void Open()
	    {
	        this.Open(headId);
	    }

	    public void SetIcon()
	    {
	        
	    }
    }
}
