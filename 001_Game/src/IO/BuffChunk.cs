namespace Game.IO
{
    /// <summary>
    /// A used part of a pooled array: size bytes starting at offset.
    /// </summary>
    public struct BuffChunk
    {
        public byte[] data;
        public int offset;
        public int size;
    }
}
