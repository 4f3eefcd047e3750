/*
 * A battle object that the scene also ticks in FixedUpdate.
 */
namespace Game.Battles.Objects
{
    public abstract class Character : BaseObject
    {
        public virtual void FixedUpdate()
        {
        }
    }
}
