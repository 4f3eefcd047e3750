namespace Game.NetObject
{
    public enum eNetQueueType
    {
        Net,
        Ensure,
    }
}
