/*
 * Singleton holding the target player that ExpressionItemUI gives expressions to.
 */
using UnityEngine;
using Game.Data;

namespace Game.UI
{
    public class ExpressionModel : CSingleton<ExpressionModel>
    {
        public PlayerInfo playerInfo;
    }
}
