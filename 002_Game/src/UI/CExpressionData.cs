/*
 * Pairs one avatar table row with the ExpressionUI that builds its item.
 */
namespace Game.UI
{
    public class CExpressionData
    {
        public Avatar_TableItem data;
        public ExpressionUI expressionUI;
    }
}
