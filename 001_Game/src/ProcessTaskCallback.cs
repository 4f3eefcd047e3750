namespace Game
{
    //所有异步结束的回调
    public delegate void ProcessTaskCallback<TData>(IWorker woker, TData data);
}
