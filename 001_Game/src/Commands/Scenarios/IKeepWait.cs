namespace Game.Commands.Scenarios
{
    public interface IKeepWait : IWaitable
    {
        /// <summary>
        /// 是否要一直等待
        /// </summary>
        /// <returns></returns>
        bool IsKeep();
    }
}
