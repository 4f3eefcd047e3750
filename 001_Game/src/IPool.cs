/*
 * Generic pool contract: Pop hands out an item and Push returns one.
 */
namespace Game
{
    public interface IPool<T>
    {
        T Pop();
        void Push(T t);
    }

}
