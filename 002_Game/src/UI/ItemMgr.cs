using UnityEngine;

namespace Game.UI
{
    public class ItemMgr : CSingleton<ItemMgr>
    {
        public bool CheckItem(ByItemRetResult type)
        {
            Debug.Log(type);
            if (type == ByItemRetResult.status_notOwned)
            {
                TipMgr.singleton.ShowItem(ClientString.singleton.GetClientString(60002));
            }
            else if (type == ByItemRetResult.status_flat)
            {
                TipMgr.singleton.ShowItem(ClientString.singleton.GetClientString(60007));
            }
            else if (type == ByItemRetResult.status_item)
            {
                TipMgr.singleton.ShowItem(ClientString.singleton.GetClientString(60000));
            }
            else if (type == ByItemRetResult.status_money)
            {
                TipMgr.singleton.ShowItem(ClientString.singleton.GetClientString(60001));
            }
            else if (type == ByItemRetResult.status_ok)
            {
                return true;
            }
            return false;
        }
    }
}
