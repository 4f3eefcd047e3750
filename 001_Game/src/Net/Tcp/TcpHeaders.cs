namespace Game.Net.Tcp
{
    internal static class TcpHeaders
    {
        internal const ushort EndOfHeaders = 0;
        internal const ushort Custom = 1; // String[] headerName, String headerValue
        internal const ushort StatusCode = 2; // UInt16
        internal const ushort StatusPhrase = 3; // String                
        // request properties
        internal const ushort RequestUri = 4; // String
        // general properties
        internal const ushort CloseConnection = 5;
        internal const ushort ContentType = 6; // String
    }
}
