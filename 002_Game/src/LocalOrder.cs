/*
 * A purchase the store has confirmed but the game server has not yet acknowledged: the buyer's
 * guid, the store receipt, the platform and the product.
 */
using System;

namespace Game
{
    [Serializable]
    public class LocalOrder
    {
        public string guid;
        public string orderParam;
        public int platid;
        public int productid;
    }
}
