namespace Invoker
{
    /// <summary>
    /// Handle of a call queued by Game.Invoker.Invoke; Cancel keeps it from running.
    /// </summary>
    public interface IInvoke
    {
        void Cancel();
    }
}
