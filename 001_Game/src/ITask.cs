/*
 * A unit of work that is run with the executing IWorker.
 */
namespace Game
{
    public interface ITask
    {
        void Run(IWorker worker);
    }
}
