/*
 * Pool contract: Pop hands out a T array, and Push gives one back for reuse.
 */
namespace Game
{
	public interface IArrayPool<T>
	{
		T[] Pop();

		void Push(T[] t);
	}
}
