namespace Game.Commands.Scenarios
{
    /// <summary>
    /// Marks what a scenario may yield to wait: WaitForSecond, WaitOneFrame or an IKeepWait.
    /// </summary>
    public interface IWaitable
    {
    }
}
