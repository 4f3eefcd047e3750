namespace Game
{
    /// <summary>
    /// Message ids of the methods of INet, one per method, named after it.
    /// </summary>
    public enum GameNetMsg : ushort
    {
        Active = 0,
        RequestCloseNet = 1,
    }
}
