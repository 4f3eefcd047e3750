namespace Game.Messages
{

    /// <summary>
    /// ipc 异步调用返回消息
    /// </summary>
    public interface IAsyncCall
    {
        bool hasResult { get; }

        System.Action<object> OnResult { get; set; }
    }

}
