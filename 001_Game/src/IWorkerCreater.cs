/*
 * Factory contract whose Create returns an IWorker.
 */
namespace Game
{
    //IWorker的创建器接口
    public interface IWorkerCreater
    {
        IWorker Create();
    }
}
