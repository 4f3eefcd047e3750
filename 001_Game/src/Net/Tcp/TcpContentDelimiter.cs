namespace Game.Net.Tcp
{
    internal static class TcpContentDelimiter
    {
        internal const ushort ContentLength = 0; // Byte[0]=tcp operation, UInt32[1] contentLength.
        internal const ushort Chunked = 1; // Byte[0]=tcp operation, 
    }
}
