/*
 * Turns a purchase or gift result into a player tip and reports success.
 */
using UnityEngine;

namespace Game.UI
{
    public class ItemMgr : CSingleton<ItemMgr>
    {
        /// <summary>
        /// Logs the result and shows a tip for each of the four known failures. It returns true
        /// only for RetResult_Success; any other value returns false with no tip.
        /// </summary>
        public bool CheckItem(ByItemRetResult type)
        {
            Debug.Log(type);
            if (type == ByItemRetResult.RetResult_NotOwned)
            {
                TipMgr.singleton.ShowItem(ClientString.singleton.GetClientString(60002));
            }
            else if (type == ByItemRetResult.RetResult_AlreadyHave)
            {
                TipMgr.singleton.ShowItem(ClientString.singleton.GetClientString(60007));
            }
            else if (type == ByItemRetResult.RetResult_NotHaveItem)
            {
                TipMgr.singleton.ShowItem(ClientString.singleton.GetClientString(60000));
            }
            else if (type == ByItemRetResult.RetResult_MoneyNotEnough)
            {
                TipMgr.singleton.ShowItem(ClientString.singleton.GetClientString(60001));
            }
            else if (type == ByItemRetResult.RetResult_Success)
            {
                return true;
            }
            return false;
        }
    }
}
