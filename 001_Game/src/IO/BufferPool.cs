namespace Game.IO
{
    /// <summary>
    /// Shared pools of byte arrays, one per array size.
    /// </summary>
    public static class BufferPool
    {
        public static readonly IArrayPool<byte> BufferPool_4096 = new ArrayPool<byte>(4096, 1024);
    }
}
