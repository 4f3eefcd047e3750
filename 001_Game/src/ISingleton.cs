/*
 * Contract for singletons that can clear their own state.
 */
namespace Game
{
    public interface ISingleton
    {
        void ClearSingleton();
    }

}
