/*
 * Names the two hands, left and right, for battle code.
 */
namespace Game.Battles
{
    public enum eHandType
    {
        Left,
        Right,
    };
}
